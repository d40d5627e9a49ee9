/*
 * Holds one character definition parsed from a tab-separated text row, plus four per-save fields
 * (state_, num_, new_, childNum_) that Serialize and Deserialize persist in a fixed order. The
 * Draw and DrawBustup overloads all end in either fixed shared sprite sets, when talk_ is not -1,
 * or the character's own body resource. The static apdat_ is assigned only inside Load, so drawing
 * and category lookups rely on some character having been loaded first.
 */
using System;
using java.io;
using java.lang;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using java.util;

namespace data
{
	
	using Exception = System.Exception;
	
	public class Character:BaseData
	{
		public Character()
		{
		}
		
		/// <summary>
		/// sort_ takes the id argument, while id_ is read from the first column of src, so the two
		/// can differ.
		/// </summary>
		public Character(int id, System.String src)
		{
			sort_ = id;
			Load(src);
		}
		
		public const int TYPE_NORMAL = 0;
		public const int TYPE_ANIMAL = 1;
		
		public const int GENDER_MALE = 0;
		public const int GENDER_FEMALE = 1;
		public const int GENDER_END = 2;
		
		public static readonly System.String[] GENDER_TEXT = new System.String[]{Language.TranslateText("男", true), Language.TranslateText("女", true)};
		
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		
		public const int FLAG_INIT_FIND = 1;
		public const int FLAG_INIT_RESIDENT = 2;
		public const int FLAG_RESIDENT = 4;
		public const int FLAG_CUSTOMER = 8;
		public const int FLAG_INIT_EMPLOY = 16;
		public const int FLAG_DOUBUTSU_KODOMO = 32;
		public const int FLAG_TITLE = 64;
		public const int FLAG_EMPLOY_NG = 128;
		
		public const int ESTIMATION_MAX = 5;
		public const int POPULARITY_MAX = 100;
		
		public const int HISYO = 0;
		/// <summary>
		/// Draw matches these negative talk_ values to dedicated sprite sets; a talk_ of -1 means
		/// the per-character body resource is drawn instead.
		/// </summary>
		public const int RESIDENT_HISYO = - 2;
		public const int RESIDENT_HISYO_OTOKO = - 3;
		public const int RESIDENT_SHIREIKAN = - 4;
		
		public const int PARAM0 = 0;
		public const int PARAM1 = 1;
		public const int PARAM2 = 2;
		public const int PARAM3 = 3;
		public const int PARAM4 = 4;
		public const int PARAM_END = 4;
		public const int PARAM_END_ALL = 5;
		
		public static readonly System.String[] PARAM_NAME = new System.String[]{"仕事", "情熱", "ｽﾀﾐﾅ", "移動", "**画面に出さない 移動速度**"};
		
		public const int SUKINAMONO_SHISETSU = 0;
		public const int SUKINAMONO_HANA = 1;
		public const int SUKINAMONO_YASAI = 2;
		public const int SUKINAMONO_DOUBUTSU = 3;
		public const int SUKINAMONO_KUDAMONO = 4;
		public const int SUKINAMONO_KAIMONO = 5;
		public static readonly System.String[] SUKINAMONO_NAME = new System.String[]{"施設利用", "花", "野菜", "動物", "果物", "買い物"};

		public const int CHARA_INIT = 100;
		public const int CHARA_MAN = 107;
		public const int CHARA_WOMAN = 102;
		
		public const int CHARA_USHI = 300;
		public const int CHARA_BUTA = 301;
		public const int CHARA_NIWATORI = 302;

		public const int CHARA_TALK0 = 221;
		public const int CHARA_TALK1 = 107;
		public const int CHARA_TALK2 = 208;
		public const int CHARA_TOKUSYU2 = 212;
		public const int CHARA_TOKUSYU = 299;

		public const int EYE_NIKKORI = 0;
		public const int EYE_AKERU = 1;
		public const int EYE_TOZIRU = 2;
		public const int EYE_END = 3;

		public const int KASA00 = 98;
		
		/// <summary>
		/// Static and shared by every Character; filled on the first Load call.
		/// </summary>
		public static AppData apdat_;
		
		public int sort_;
		public System.String name_;
		public int type_;
		public int category_;
		public int[] group_;
		public int gender_;
		public int job_;
		public int body_;
		public int accessory1_;
		public int accessory2_;
		public int animal_;
		public int talk_;
		public int scale_;
		public int physique_;
		
		public int height_;
		public float moveSpeed_;
		
		public int offX_;
		public int offY_;
		public int kasa_;
		
		public int initParam0_;
		public int initParam1_;
		public int initParam2_;
		public int initParam3_;
		public int[][] findTermScript_;
		public int[][] execScript_;
		
		public int oyako_;
		
		public int state_;
		public int num_;
		public bool new_;
		public int childNum_;

		/// <summary>
		/// Resets the character to new and unfound. If the definition carries FLAG_INIT_FIND, it is
		/// then marked found and not new. Going through ChangeState also updates the category's
		/// lastFindCharacter_.
		/// </summary>
		public void  NewGame()
		{
			new_ = true;
			ChangeState(STATE_UNFINDED);
			if (Check(FLAG_INIT_FIND))
			{
				ChangeState(STATE_FINDED);
				new_ = false;
			}
			childNum_ = 0;
		}
		
		/// <summary>
		/// Reads 27 columns in fixed order by advancing p. The order must match the data rows, and
		/// a row with fewer columns throws when the array index runs past its end. id_ and flag_
		/// are fields inherited from BaseData.
		/// </summary>
		public void  Load(System.String src)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			int p = 0;
			System.String[] param = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(param[p++]);
			name_ = param[p++];
			type_ = JInteger.ParseInt(param[p++]);
			category_ = JInteger.ParseInt(param[p++]);
			group_ = AppData.GetIntArray(param[p++]);
			gender_ = JInteger.ParseInt(param[p++]);
			job_ = JInteger.ParseInt(param[p++]);
			body_ = JInteger.ParseInt(param[p++]);
			accessory1_ = JInteger.ParseInt(param[p++]);
			accessory2_ = JInteger.ParseInt(param[p++]);
			animal_ = JInteger.ParseInt(param[p++]);
			talk_ = JInteger.ParseInt(param[p++]);
			scale_ = JInteger.ParseInt(param[p++]);
			physique_ = JInteger.ParseInt(param[p++]);
			height_ = JInteger.ParseInt(param[p++]);
			moveSpeed_ = JFloat.ParseFloat(param[p++]);
			offX_ = JInteger.ParseInt(param[p++]);
			offY_ = JInteger.ParseInt(param[p++]);
			kasa_ = JInteger.ParseInt(param[p++]);
			initParam0_ = JInteger.ParseInt(param[p++]);
			initParam1_ = JInteger.ParseInt(param[p++]);
			initParam2_ = JInteger.ParseInt(param[p++]);
			initParam3_ = JInteger.ParseInt(param[p++]);
			findTermScript_ = EventData.ReadScript(param[p++]);
			execScript_ = EventData.ReadScript(param[p++]);
			oyako_ = JInteger.ParseInt(param[p++]);
			flag_ = JInteger.ParseInt(param[p++]);
		}
		
		/// <summary>
		/// A category_ of -1 means no category, and GetCharaCategory would return null in that
		/// case. Otherwise, reaching STATE_FINDED records this id as the category's last found
		/// character.
		/// </summary>
		public void  ChangeState(int state)
		{
			state_ = state;
			if (state_ == STATE_FINDED && category_ != - 1)
			{
				GetCharaCategory().lastFindCharacter_ = id_;
			}
		}
		
		/// <summary>
		/// The write order (short, int, bool, int) must stay identical to Deserialize. state_ is
		/// narrowed to a short here.
		/// </summary>
		public void  Serialize(OutputStream os)
		{
			StreamUtil.WriteShort(os, (short) state_);
			StreamUtil.WriteInt(os, num_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteInt(os, childNum_);
		}
		
		public void  Deserialize(InputStream stream)
		{
			state_ = StreamUtil.ReadShort(stream);
			num_ = StreamUtil.ReadInt(stream);
			new_ = StreamUtil.ReadBoolean(stream);
			childNum_ = StreamUtil.ReadInt(stream);
		}
		
		public void  Draw(Graphics g, int x, int y, int seb, int frame)
		{
			Draw(g, x, y, seb, frame, - 1);
		}
		
		public void  Draw(Graphics g, int x, int y, int seb, int frame, int eye)
		{
			// Uses both stored accessories at scale 100.
			Draw(g, x, y, seb, frame, height_, body_, accessory1_, accessory2_, eye, 100, null);
		}
		
		/// <summary>
		/// The given accessory replaces accessory1_, and the second slot is passed as -1.
		/// </summary>
		public void  Draw(Graphics g, int x, int y, int seb, int frame, int eye, int accessory)
		{
			Draw(g, x, y, seb, frame, height_, body_, accessory, - 1, eye, 100, null);
		}
		
		public void  Draw(Graphics g, int x, int y, int seb, int frame, int eye, int accessory, int scale)
		{
			Draw(g, x, y, seb, frame, height_, body_, accessory, - 1, eye, scale, null);
		}
		
		/// <summary>
		/// Only the body-resource path uses height, body, acs1, acs2, eye, scale and matrix; the
		/// talk_ paths ignore them.
		/// </summary>
		public void  Draw(Graphics g, int x, int y, int seb, int frame, int height, int body, int acs1, int acs2, int eye, int scale = 100, Vector<Matrix> matrix = null)
		{
			if (talk_ != - 1)
			{
				if (talk_ == RESIDENT_HISYO)
				{
					// A seb whose remainder by 4 is 2 picks the alternate sprite. For example, seb
					// 6 gives 6 % 4 = 2 (alternate), and seb 5 gives 1 (default).
					if ((seb % 4) == 2)
					{
						// Taking frame modulo the sequence length keeps the index in range. For
						// example, frame 13 on a 4-frame sequence draws frame 1.
						apdat_.resCom_.seb[96].DrawFrame(g, x, y, apdat_.resCom_.img, frame % apdat_.resCom_.seb[96].GetMaxFrame(), - 1);
					}
					else
					{
						apdat_.resCom_.seb[95].DrawFrame(g, x, y, apdat_.resCom_.img, frame % apdat_.resCom_.seb[95].GetMaxFrame(), - 1);
					}
				}
				else if (talk_ == RESIDENT_HISYO_OTOKO)
				{
					if ((seb % 4) == 2)
					{
						apdat_.resCom_.seb[105].DrawFrame(g, x, y, apdat_.resCom_.img, frame % apdat_.resCom_.seb[105].GetMaxFrame(), - 1);
					}
					else
					{
						apdat_.resCom_.seb[104].DrawFrame(g, x, y, apdat_.resCom_.img, frame % apdat_.resCom_.seb[104].GetMaxFrame(), - 1);
					}
				}
				else if (talk_ == RESIDENT_SHIREIKAN)
				{
					if ((seb % 4) == 2)
					{
						apdat_.resCom_.seb[119].DrawFrame(g, x, y, apdat_.resCom_.img, frame % apdat_.resCom_.seb[119].GetMaxFrame(), - 1);
					}
					else
					{
						apdat_.resCom_.seb[118].DrawFrame(g, x, y, apdat_.resCom_.img, frame % apdat_.resCom_.seb[118].GetMaxFrame(), - 1);
					}
				}
				else
				{
					if ((seb % 4) == 2)
					{
						// Any other talk_ value is handed on to DrawCommonCharacter as its last
						// argument.
						apdat_.DrawCommonCharacter(g, x, y, 51, talk_);
					}
					else
					{
						apdat_.DrawCommonCharacter(g, x, y, 57, talk_);
					}
				}
			}
			else
			{
				ResourceManager res = apdat_.GetBodyResource(id_);
				// The frame is wrapped by the length of sequence seb in this character's own body
				// resource.
				apdat_.DrawCharacter(g, id_, x, y, seb, frame % res.seb[seb].GetMaxFrame(), height, body, acs1, acs2, eye, - 1, scale, null, false, matrix, null);
			}
		}
		
		public int GetShadowFrame()
		{
			int info = 0;
			
			return info;
		}
		
		public void  DrawBustup(Graphics g, int x, int y)
		{
			DrawBustup(g, x, y, - 1);
		}
		
		/// <summary>
		/// Clips drawing to the area from (0,0) that is 240 wide and y high, so nothing below y
		/// appears. The PopClip at the end must stay paired with this ClipRect.
		/// </summary>
		public void  DrawBustup(Graphics g, int x, int y, int eye)
		{
			g.ClipRect(0, 0, 240, y, true);
			if (talk_ != - 1)
			{
				if (talk_ == RESIDENT_HISYO)
				{
					apdat_.resCom_.seb[95].DrawFrame(g, x, y + 12, apdat_.resCom_.img, 0, - 1);
				}
				else
				{
					// Only RESIDENT_HISYO has its own bust-up sprite here. The other non -1 talk_
					// values, including RESIDENT_HISYO_OTOKO and RESIDENT_SHIREIKAN, go through
					// DrawCommonCharacter.
					apdat_.DrawCommonCharacter(g, x, y + 12, 57, talk_);
				}
			}
			else
			{
				int seb = 9;
				int yoffset = 0;
				// Draws sequence 9, frame 0, with the baseline moved down by 6 plus height_. For
				// example, y 100 and height_ 20 place it at 126, and the clip then trims it at y.
				Draw(g, x, (y + 6) + height_ + yoffset, seb, 0, eye);
			}
			g.PopClip();
		}
		
		public int GetAge()
		{
			return 99;
		}
		
		public System.String GetName()
		{
			return name_;
		}
		
		public int GetScale()
		{
			return scale_;
		}
		
		public int GetBodyWidth()
		{
			return 100;
		}
		
		/// <summary>
		/// Only PARAM0 to PARAM3 map to loaded values. PARAM4 and any other value return 0.
		/// </summary>
		public int GetParam(int p)
		{
			if (p == PARAM0)
				return initParam0_;
			if (p == PARAM1)
				return initParam1_;
			if (p == PARAM2)
				return initParam2_;
			if (p == PARAM3)
				return initParam3_;
			return 0;
		}
		
		public CharaCategoryData GetCharaCategory()
		{
			if (category_ == - 1)
			{
				return null;
			}
			return apdat_.charaCategoryData_[category_];
		}
		
		/// <summary>
		/// Returns -1 when there is no category, which avoids dereferencing the null from
		/// GetCharaCategory.
		/// </summary>
		public int GetSukinamono()
		{
			if (category_ == - 1)
			{
				return - 1;
			}
			return GetCharaCategory().sukinamono_;
		}
	}
}
