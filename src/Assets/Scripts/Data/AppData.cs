using System;

using java.io;
using java.util;
using java.lang;

using kairo;
using kairo.common;
using kairo.common.cfg;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using game;

using Sys = System;
using KairoLib = kairo.common.util;
using KairoUnity = kairo.unity.util;

using KArrays = kairo.common.util.Arrays;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		public override void OnSaveGame(bool auto)
		{
			//すでに保存されていたら事前に退避する
			RecordStore pre_rs = null;
			try
			{
				pre_rs = RecordStore.OpenRecordStore(0);
				byte[] src = pre_rs.ReadRecord(1);
				KairoUnity.Property tmpSave = new KairoUnity.Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
				tmpSave.Load(src);
				pre_rs.WriteRecord(5, src);
			}
			catch(Exception e){}
			finally
			{
				if(pre_rs != null)
					pre_rs.CloseRecordStore();
				pre_rs = null;
			}
			
			ByteArrayOutputStream bout = null;
			RecordStore save = null;
			try
			{
				saveLine_ = 0;


				save_.ints[20] = 110;//ここのセーブは常にON
				sysSave_.ints[18] = 110;//ここのセーブは常にON

				save_.lngs[0] = money_.Get();
				save_.ints[17] = researchPoint_.Get();
				saveLine_ = 10;
				save_.pros[0].ints = eventNum_;
				saveLine_ = 20;
				strTable_ = new Vector();
				
				saveLine_ = 30;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, characters_.Length);
				for (int i = 0; i < characters_.Length; i++)
				{
					if (characters_[i] != null)
					{
						characters_[i].Serialize(bout);
					}
				}
				save_.bins[5] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 40;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, chipModels_.Length);
				for (int i = 0; i < chipModels_.Length; i++)
				{
					if (chipModels_[i] != null)
						chipModels_[i].Serialize(bout);
				}
				save_.bins[6] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 50;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, combinationData_.Length);
				for (int i = 0; i < combinationData_.Length; i++)
				{
					if (combinationData_[i] != null)
						combinationData_[i].Serialize(bout);
				}
				save_.bins[7] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 60;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, syouhinData_.Length);
				for (int i = 0; i < syouhinData_.Length; i++)
				{
					if (syouhinData_[i] != null)
						syouhinData_[i].Serialize(bout);
				}
				save_.bins[15] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 70;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, equipData_.Length);
				for (int i = 0; i < equipData_.Length; i++)
				{
					if (equipData_[i] != null)
						equipData_[i].Serialize(bout);
				}
				save_.bins[8] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 80;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, itemData_.Length);
				for (int i = 0; i < itemData_.Length; i++)
				{
					if (itemData_[i] != null)
						itemData_[i].Serialize(bout);
				}
				save_.bins[9] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 90;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, yuudouTextData_.Length);
				for (int i = 0; i < yuudouTextData_.Length; i++)
				{
					if (yuudouTextData_[i] != null)
						yuudouTextData_[i].Serialize(bout);
				}
				save_.bins[10] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 100;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, jobData_.Length);
				for (int i = 0; i < jobData_.Length; i++)
				{
					if (jobData_[i] != null)
						jobData_[i].Serialize(bout);
				}
				save_.bins[16] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 110;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, zissekiData_.Length);
				for (int i = 0; i < zissekiData_.Length; i++)
				{
					if (zissekiData_[i] != null)
						zissekiData_[i].Serialize(bout);
				}
				save_.bins[14] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 120;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, rankingData_.Length);
				for (int i = 0; i < rankingData_.Length; i++)
				{
					if (rankingData_[i] != null)
						rankingData_[i].Serialize(bout);
				}
				save_.bins[17] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 130;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, contestData_.Length);
				for (int i = 0; i < contestData_.Length; i++)
				{
					if (contestData_[i] != null)
						contestData_[i].Serialize(bout);
				}
				save_.bins[18] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 140;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, hatakeData_.Length);
				for (int i = 0; i < hatakeData_.Length; i++)
				{
					if (hatakeData_[i] != null)
						hatakeData_[i].Serialize(bout);
				}
				save_.bins[19] = bout.ToByteArray();
				bout.Close();
				saveLine_ = 150;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, zissekiShopData_.Length);
				for (int i = 0; i < zissekiShopData_.Length; i++)
				{
					if (zissekiShopData_[i] != null)
						zissekiShopData_[i].Serialize(bout);
				}
				save_.bins[20] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 160;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, taikaiData_.Length);
				for (int i = 0; i < taikaiData_.Length; i++)
				{
					if (taikaiData_[i] != null)
						taikaiData_[i].Serialize(bout);
				}
				save_.bins[29] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 170;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, charaCategoryData_.Length);
				for (int i = 0; i < charaCategoryData_.Length; i++)
				{
					if (charaCategoryData_[i] != null)
						charaCategoryData_[i].Serialize(bout);
				}
				save_.bins[13] = bout.ToByteArray();
				bout.Close();


				saveLine_ = 180;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, boushiData_.Length);
				for (int i = 0; i < boushiData_.Length; i++)
				{
					if (boushiData_[i] != null)
						boushiData_[i].Serialize(bout);
				}
				save_.bins[32] = bout.ToByteArray();
				bout.Close();

				saveLine_ = RESCOM_SEB_STR_MANZOKU;//190
				bout = new ByteArrayOutputStream();
				SerializeHumans(bout, humans_);
				save_.bins[11] = bout.ToByteArray();
				bout.Close();

				saveLine_ = RESBODY_HAND_SHAKE_U;//200
				bout = new ByteArrayOutputStream();
				SerializeHumans(bout, employHuman_);
				save_.bins[30] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 210;
				bout = new ByteArrayOutputStream();
				SerializeHumans(bout, hikitsugiHuman_);
				save_.bins[31] = bout.ToByteArray();
				bout.Close();

				saveLine_ = RESBODY_VEHICLE05_U;//220
				bout = new ByteArrayOutputStream();
				scene_.Serialize(bout);
				save_.bins[12] = bout.ToByteArray();
				bout.Close();

				saveLine_ = RESBODY_RIDE_D;//230
				bout = new ByteArrayOutputStream();
				
				for (int i = 0; i < recordReports_.Length; i++)
				{
					for (int j = 0; j < recordReports_[i].Length; j++)
					{
						for (int k = 0; k < recordReports_[i][j].Length; k++)
						{
							StreamUtil.WriteLong(bout, recordReports_[i][j][k]);
						}
					}
				}
				save_.bins[4] = bout.ToByteArray();
				bout.Close();

				saveLine_ = FRAME_TIME;
				save_.bins[3] = IntToByteArray(haveChipModels_);

				saveLine_ = 250;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, delayEvents_.Size());
				for (int i = 0; i < delayEvents_.Size(); i++)
				{
					DelayEvent de = (DelayEvent) delayEvents_.ElementAt(i);
					de.Serialize(bout);
				}
				save_.bins[2] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 260;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, strTable_.Size());
				for (int i = 0; i < strTable_.Size(); i++)
					StreamUtil.WriteString(bout, (string) strTable_.ElementAt(i));
				save_.bins[1] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 270;
				bout = new ByteArrayOutputStream();
				if (contest_ == null)
				{
					StreamUtil.WriteInt(bout, -1);
				}
				else
				{
					StreamUtil.WriteInt(bout, 0);
					contest_.Serialize(bout);
				}
				save_.bins[21] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 280;
				bout = new ByteArrayOutputStream();
				if (rankup_ == null)
				{
					StreamUtil.WriteInt(bout, -1);
				}
				else
				{
					StreamUtil.WriteInt(bout, 0);
					rankup_.Serialize(bout);
				}
				save_.bins[22] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 290;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, monthlySales_.Length);
				for (int i = 0; i < monthlySales_.Length; i++)
				{
					StreamUtil.WriteLong(bout, monthlySales_[i]);
				}
				save_.bins[23] = bout.ToByteArray();
				bout.Close();

				saveLine_ = RESBODY_KYUUKEI_U;//300
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, monthlyCustomerNum_.Length);
				for (int i = 0; i < monthlyCustomerNum_.Length; i++)
				{
					StreamUtil.WriteLong(bout, monthlyCustomerNum_[i]);
				}
				save_.bins[24] = bout.ToByteArray();
				bout.Close();

				saveLine_ = RESBODY_SYOKUZI_D;//310
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, monthlyManzoku_.Length);
				for (int i = 0; i < monthlyManzoku_.Length; i++)
				{
					StreamUtil.WriteLong(bout, monthlyManzoku_[i]);
				}
				save_.bins[25] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 320;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, weathers_.Length);
				for (int i = 0; i < weathers_.Length; i++)
				{
					StreamUtil.WriteInt(bout, weathers_[i]);
				}
				save_.bins[26] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 330;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, itemKoukaGenzai_.Size());
				for (int i = 0; i < itemKoukaGenzai_.Size(); i++)
				{
					ItemKouka ik = itemKoukaGenzai_.ElementAt(i) as ItemKouka;
					ik.Serialize(bout);
				}
				save_.bins[27] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 340;
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, itemKoukaTsuuchi_.Size());
				for (int i = 0; i < itemKoukaTsuuchi_.Size(); i++)
				{
					ItemKouka ik = itemKoukaTsuuchi_.ElementAt(i) as ItemKouka;
					ik.Serialize(bout);
				}
				save_.bins[28] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 360;
				save = RecordStore.OpenRecordStore(0);
				save.WriteRecord((auto ? 3 : 1) + currentSaveSlot_, save_.ToByteArray());
				if(GameDefines.ISSaveOut)
					Assets.Scripts.data.MonkeyData.SaveDataToAndroidExternDir(save_.ToByteArray());

				//サムネール
				saveLine_ = RESBODY_SYOKUZI_D;
				sysSave_.ints[(auto ? 8 : 6) + currentSaveSlot_]
					= save_.ints[0] * 100 * 100 + save_.ints[1] * 100 + save_.ints[2];
				sysSave_.strs[(auto ? 9 : 5) + currentSaveSlot_] = JString.ValueOf(save_.lngs[0]);
				sysSave_.strs[(auto ? 7 : 3) + currentSaveSlot_] = save_.strs[0];
				saveLine_ = 370;
				base.SaveSystem();

				saveLine_ = 380;
				if (Config.PRINT)
				{
					int size = save_.ToByteArray().Length;
					if (Config.PRINT)
						Log.Info("save:" + size + "byte (" + (size / 1024) + "." + (size % 1024 * 100 / 1024) + "kb)");
				}
				saveLine_ = 390;
				for (int i = 0; i < save_.bins.Length; i++)
				{
					save_.bins[i] = new byte[0];
				}
				return;
			}
			catch (Exception e)
			{
				Log.Info(e);
			}
			finally
			{
				if (bout != null)
					bout.Close();
				bout = null;
				RecordStore.SetListener(null);
				if (save != null)
					save.CloseRecordStore();
				save = null;
				if (Config.PRINT)
					Log.Info("saveLine_" + saveLine_);
			}
		}
		
		public void LoadGame(int slot)
		{
			LoadGame(slot,false,true);
		}
	}
}
