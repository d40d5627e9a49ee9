/*
 * Turns the running game state into one save record and rebuilds it from one, and reads and writes
 * the separate system save. OnSaveGame puts scalars into save_ and serializes each table, list and
 * object into its own numbered byte block of save_.bins. It writes the whole property to the
 * slot's record, then updates thumbnail fields in sysSave_ and writes that too. LoadGame first
 * calls InitGameData to reset everything to new-game values, then reads the same blocks back in an
 * order that mirrors the writer. Block numbers, null positions and array dimensions must match on
 * both sides.
 */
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
		/// <summary>
		/// Saves the current slot; auto picks the autosave record range instead of the manual one.
		/// Any exception is logged and swallowed, so a caller cannot tell a failed save from a good
		/// one except through the saveLine_ value logged in the finally block.
		/// </summary>
		public override void OnSaveGame(bool auto)
		{
			//すでに保存されていたら事前に退避する
			RecordStore pre_rs = null;
			try
			{
				pre_rs = RecordStore.OpenRecordStore(0);
				byte[] src = pre_rs.ReadRecord(1);
				KairoUnity.Property tmpSave = new KairoUnity.Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
				// Loading into a throwaway Property acts as a check: if the bytes do not parse,
				// Load throws and the backup write below is skipped.
				tmpSave.Load(src);
				pre_rs.WriteRecord(5, src);
			}
			catch(Exception e){}
			finally
			{
				if(pre_rs != null)
					pre_rs.CloseRecordStore();
				// Errors in the backup step are ignored on purpose so that a missing or damaged
				// previous save never blocks the new one.
				pre_rs = null;
			}
			
			ByteArrayOutputStream bout = null;
			RecordStore save = null;
			try
			{
				// saveLine_ is moved forward before each stage so the finally block can log how
				// far a failed save got.
				saveLine_ = 0;


				save_.ints[20] = 110;//ここのセーブは常にON
				sysSave_.ints[18] = 110;//ここのセーブは常にON

				save_.lngs[0] = money_.Get();
				save_.ints[17] = researchPoint_.Get();
				saveLine_ = 10;
				save_.pros[0].ints = eventNum_;
				saveLine_ = 20;
				// The string table is emptied before the serializers run and is written to bins[1]
				// only after all of them. LoadGame reads bins[1] before anything else, so whatever
				// the earlier steps put into strTable_ is present when they are read back.
				strTable_ = new Vector();
				
				saveLine_ = 30;
				bout = new ByteArrayOutputStream();
				// Each table is written as its full array length, nulls included, followed only by
				// the non-null entries. DeserializeData reads it by walking the same indices and
				// skipping the same nulls, so the null pattern of the live array must match the
				// one at save time.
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

				saveLine_ = 190;//190
				bout = new ByteArrayOutputStream();
				// The three human lists go into separate blocks 11, 30 and 31; LoadGame reads each
				// back with DeserializeHumans from the same block.
				SerializeHumans(bout, humans_);
				save_.bins[11] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 200;//200
				bout = new ByteArrayOutputStream();
				SerializeHumans(bout, employHuman_);
				save_.bins[30] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 210;
				bout = new ByteArrayOutputStream();
				SerializeHumans(bout, hikitsugiHuman_);
				save_.bins[31] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 220;//220
				bout = new ByteArrayOutputStream();
				scene_.Serialize(bout);
				save_.bins[12] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 230;//230
				bout = new ByteArrayOutputStream();
				
				// The report cube is written with no length prefix. Loading works only because
				// InitGameData rebuilds recordReports_ with the same REPORTTERM_END ×
				// REPORTTYPE_END × REPORT_END shape before reading.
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

				saveLine_ = 240;
				// LoadGame copies only as many entries as both the stored and the current array
				// hold, so a changed chip count still loads.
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
				// A leading -1 marks "no contest"; 0 means a serialized Contest follows. LoadGame
				// treats any value other than -1 as present.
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
				// The monthly arrays carry their own length, and ReadLongArray allocates from it,
				// so the loaded size follows the file rather than the 12 set by InitGameData.
				StreamUtil.WriteInt(bout, monthlySales_.Length);
				for (int i = 0; i < monthlySales_.Length; i++)
				{
					StreamUtil.WriteLong(bout, monthlySales_[i]);
				}
				save_.bins[23] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 300;//300
				bout = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bout, monthlyCustomerNum_.Length);
				for (int i = 0; i < monthlyCustomerNum_.Length; i++)
				{
					StreamUtil.WriteLong(bout, monthlyCustomerNum_[i]);
				}
				save_.bins[24] = bout.ToByteArray();
				bout.Close();

				saveLine_ = 310;//310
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
					// The as cast yields null for a non-ItemKouka element, and the Serialize call
					// would then throw into the catch below.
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
				// Record number is base plus slot: a manual save of slot 0 goes to record 1 and
				// slot 1 to record 2; autosaves use base 3, so slot 1 goes to record 4.
				save.WriteRecord((auto ? 3 : 1) + currentSaveSlot_, save_.ToByteArray());
				if(GameDefines.ISSaveOut)
					Assets.Scripts.data.MonkeyData.SaveDataToAndroidExternDir(save_.ToByteArray());

				//サムネール
				saveLine_ = 310;
				// Packs three values into one int, two decimal digits each for the last two. For
				// example 3, 5 and 12 give 3*10000 + 5*100 + 12 = 30512; values of 100 or more in
				// ints[1] or ints[2] would spill into the digits above them.
				sysSave_.ints[(auto ? 8 : 6) + currentSaveSlot_]
					= save_.ints[0] * 100 * 100 + save_.ints[1] * 100 + save_.ints[2];
				sysSave_.strs[(auto ? 9 : 5) + currentSaveSlot_] = JString.ValueOf(save_.lngs[0]);
				sysSave_.strs[(auto ? 7 : 3) + currentSaveSlot_] = save_.strs[0];
				saveLine_ = 370;
				// The system save holding these thumbnail fields is written only after the slot
				// record write has succeeded.
				SaveSystem();

				saveLine_ = 380;
				if (Config.PRINT)
				{
					int size = save_.ToByteArray().Length;
					if (Config.PRINT)
						Log.Info("save:" + size + "byte (" + (size / 1024) + "." + (size % 1024 * 100 / 1024) + "kb)");
				}
				saveLine_ = 390;
				// The blocks are emptied after writing to drop the serialized copies; every save
				// rebuilds them from the live data.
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
				// The record store listener is cleared and the store closed whether the save
				// succeeded or threw.
				RecordStore.SetListener(null);
				if (save != null)
					save.CloseRecordStore();
				save = null;
				if (Config.PRINT)
					Log.Info("saveLine_" + saveLine_);
			}
		}
		
		/// <summary>
		/// Loads a manual save of the slot, never an autosave.
		/// </summary>
		public void LoadGame(int slot)
		{
			LoadGame(slot,false,true);
		}

		// slotのゲームを開く. auto:オートセーブ側のレコード, load:falseなら読み込まずに新しいゲームを始める
		public void LoadGame(int slot, bool auto, bool load)
		{
			// The slot is stored first so later saves go back to the same slot, even when a new
			// game is started.
			currentSaveSlot_ = slot;
			loadLine_ = 0;
			InitGameData();
			if (!load)
			{
				// A new game starts with the first map added to the scene and the view range
				// updated; nothing is read from storage.
				scene_.AddMap(mapData_[0]);
				scene_.UpdateViewRange();
				return;
			}
			loadLine_ = 10;
			// There is no try block here, so a missing or malformed record throws to the caller,
			// leaving the game partly reset by InitGameData.
			save_.Load(RecordStore.ReadRecord(0, (auto ? 3 : 1) + slot));
			money_ = new SecureLong(save_.lngs[0]);
			researchPoint_ = new SecureInt(save_.ints[17]);
			int[] eventNum = save_.pros[0].ints;
			// Copies only the overlap: if 50 counters were saved and eventNum_ holds 60, the first
			// 50 are loaded and the last 10 stay zero. Reattaching eventNum_ to save_ afterwards
			// keeps the two pointing at the same array, which Load had replaced.
			JSystem.Arraycopy(eventNum, 0, eventNum_, 0, Sys.Math.Min(eventNum.Length, eventNum_.Length));
			save_.pros[0].ints = eventNum_;

			loadLine_ = 20;
			// The string table is restored before any table is deserialized, the reverse of the
			// write order.
			ByteArrayInputStream bin = new ByteArrayInputStream(save_.bins[1]);
			int num = StreamUtil.ReadInt(bin);
			for (int i = 0; i < num; i++)
				strTable_.AddElement(StreamUtil.ReadString(bin));
			bin.Close();

			loadLine_ = 30;
			// Each line reads the block written for the same table in OnSaveGame; block numbers
			// must stay paired with the writer.
			DeserializeData(save_.bins[5], characters_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[6], chipModels_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[7], combinationData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[15], syouhinData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[8], equipData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[9], itemData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[10], yuudouTextData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[16], jobData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[14], zissekiData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[17], rankingData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[18], contestData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[19], hatakeData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[20], zissekiShopData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[29], taikaiData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[13], charaCategoryData_, (d, s) => d.Deserialize(s));
			DeserializeData(save_.bins[32], boushiData_, (d, s) => d.Deserialize(s));

			loadLine_ = 40;
			// ByteArrayToIntArray reverses IntToByteArray. Chips absent from the file keep the
			// haveNum_ defaults set in InitGameData.
			int[] have = ByteArrayToIntArray(save_.bins[3]);
			JSystem.Arraycopy(have, 0, haveChipModels_, 0, Sys.Math.Min(have.Length, haveChipModels_.Length));

			loadLine_ = 50;
			bin = new ByteArrayInputStream(save_.bins[4]);
			for (int i = 0; i < recordReports_.Length; i++)
			{
				for (int j = 0; j < recordReports_[i].Length; j++)
				{
					for (int k = 0; k < recordReports_[i][j].Length; k++)
					{
						recordReports_[i][j][k] = StreamUtil.ReadLong(bin);
					}
				}
			}
			bin.Close();

			loadLine_ = 60;
			bin = new ByteArrayInputStream(save_.bins[2]);
			num = StreamUtil.ReadInt(bin);
			for (int i = 0; i < num; i++)
			{
				DelayEvent de = new DelayEvent();
				de.Deserialize(bin);
				delayEvents_.AddElement(de);
			}
			bin.Close();

			loadLine_ = 70;
			bin = new ByteArrayInputStream(save_.bins[11]);
			// These lists are replaced outright rather than filled in, unlike the fixed tables
			// above.
			humans_ = DeserializeHumans(bin);
			bin.Close();
			bin = new ByteArrayInputStream(save_.bins[30]);
			employHuman_ = DeserializeHumans(bin);
			bin.Close();
			bin = new ByteArrayInputStream(save_.bins[31]);
			hikitsugiHuman_ = DeserializeHumans(bin);
			bin.Close();

			loadLine_ = 80;
			bin = new ByteArrayInputStream(save_.bins[12]);
			scene_.Deserialize(bin);
			bin.Close();

			loadLine_ = 90;
			bin = new ByteArrayInputStream(save_.bins[21]);
			if (StreamUtil.ReadInt(bin) != -1)
			{
				contest_ = new Contest();
				contest_.Deserialize(bin);
			}
			bin.Close();
			bin = new ByteArrayInputStream(save_.bins[22]);
			if (StreamUtil.ReadInt(bin) != -1)
			{
				rankup_ = new Rankup();
				rankup_.Deserialize(bin);
			}
			bin.Close();

			loadLine_ = 100;
			monthlySales_ = ReadLongArray(save_.bins[23]);
			monthlyCustomerNum_ = ReadLongArray(save_.bins[24]);
			monthlyManzoku_ = ReadLongArray(save_.bins[25]);
			bin = new ByteArrayInputStream(save_.bins[26]);
			weathers_ = new int[StreamUtil.ReadInt(bin)];
			for (int i = 0; i < weathers_.Length; i++)
				weathers_[i] = StreamUtil.ReadInt(bin);
			bin.Close();

			loadLine_ = 110;
			itemKoukaGenzai_ = ReadItemKouka(save_.bins[27]);
			itemKoukaTsuuchi_ = ReadItemKouka(save_.bins[28]);

			// 参照をつなぐ
			loadLine_ = 120;
			// Cross-references are linked only after every block has been read, so scene objects
			// and humans can resolve each other regardless of read order.
			scene_.DeserializeFinal();
			for (int i = 0; i < humans_.Size(); i++)
				humans_.ElementAt(i).Deserialize2();

			loadLine_ = 130;
			// Releases the raw blocks as OnSaveGame does; the data now lives only in the rebuilt
			// objects.
			for (int i = 0; i < save_.bins.Length; i++)
			{
				save_.bins[i] = new byte[0];
			}
		}

		// 新しいゲームの状態にする(セーブデータは初期値、各データはNewGame)
		private void InitGameData()
		{
			save_ = new KairoUnity.Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
			money_ = new SecureLong(save_.lngs[0]);
			researchPoint_ = new SecureInt(save_.ints[17]);
			eventNum_ = new int[eventData_.Length];
			// The new counter array is shared with save_ so that updates to eventNum_ show up in
			// the property without copying.
			save_.pros[0].ints = eventNum_;
			// 設置できる数の初期値(chips.txtのhaveNum)
			haveChipModels_ = new int[chipModels_.Length];
			for (int i = 0; i < chipModels_.Length; i++)
			{
				if (chipModels_[i] != null)
					haveChipModels_[i] = chipModels_[i].haveNum_;
			}
			// Builds the three-dimensional report array whose shape the unprefixed save block
			// depends on.
			recordReports_ = KairoUnity.JTool.MakeArray<long[][][]>(new int[] { REPORTTERM_END, REPORTTYPE_END, REPORT_END });
			monthlySales_ = new long[12];
			monthlyCustomerNum_ = new long[12];
			monthlyManzoku_ = new long[12];
			weathers_ = new int[12];
			ArrayInit(_zaiko_sub_temp, 0);
			humans_ = new Vector<Human>();
			employHuman_ = new Vector<Human>();
			hikitsugiHuman_ = new Vector<Human>();
			residents_customers_ = new Vector<Human>();
			residents_ = new Vector<Human>();
			customers_ = new Vector<Human>();
			animals_ = new Vector<Human>();
			itemKoukaGenzai_ = new Vector<ItemKouka>();
			itemKoukaTsuuchi_ = new Vector<ItemKouka>();
			delayEvents_ = new Vector();
			delayForms_.RemoveAllElements();
			effect_.RemoveAllElements();
			destructSmokes_.RemoveAllElements();
			strTable_ = new Vector();
			contest_ = null;
			rankup_ = null;
			scene_ = new Scene();
			ResetCacheNum();

			ForEachData(characters_, d => d.NewGame());
			ForEachData(chipModels_, d => d.NewGame());
			ForEachData(itemData_, d => d.NewGame());
			ForEachData(equipData_, d => d.NewGame());
			ForEachData(vehicleData_, d => d.NewGame());
			ForEachData(mapData_, d => d.NewGame());
			ForEachData(visitAnimeData_, d => d.NewGame());
			ForEachData(combinationData_, d => d.NewGame());
			ForEachData(syouhinData_, d => d.NewGame());
			ForEachData(yuudouTextData_, d => d.NewGame());
			ForEachData(jobData_, d => d.NewGame());
			ForEachData(zissekiData_, d => d.NewGame());
			ForEachData(hatakeData_, d => d.NewGame());
			ForEachData(rankingData_, d => d.NewGame());
			ForEachData(contestData_, d => d.NewGame());
			ForEachData(cornerData_, d => d.NewGame());
			ForEachData(zissekiShopData_, d => d.NewGame());
			ForEachData(taikaiData_, d => d.NewGame());
			ForEachData(boushiData_, d => d.NewGame());
			ForEachData(nameData_, d => d.NewGame());
			ForEachData(charaCategoryData_, d => d.NewGame());
		}

		private static void ForEachData<T>(T[] list, Sys.Action<T> action) where T : class
		{
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i] != null)
					action(list[i]);
			}
		}

		// OnSaveGameの表の書き出し(件数、nullでない要素を順に)の読み込み
		private static void DeserializeData<T>(byte[] bytes, T[] list, Sys.Action<T, InputStream> deserialize) where T : class
		{
			// Reads the stored count and walks that many indices of list. A count larger than
			// list.Length throws, and an entry that is null now but was present at save time
			// leaves its bytes unread, which shifts every entry after it.
			ByteArrayInputStream bin = new ByteArrayInputStream(bytes);
			int num = StreamUtil.ReadInt(bin);
			for (int i = 0; i < num; i++)
			{
				if (list[i] != null)
					deserialize(list[i], bin);
			}
			bin.Close();
		}

		private static long[] ReadLongArray(byte[] bytes)
		{
			ByteArrayInputStream bin = new ByteArrayInputStream(bytes);
			// The array length comes from the leading int, so an empty block with count 0 yields a
			// zero-length array.
			long[] list = new long[StreamUtil.ReadInt(bin)];
			for (int i = 0; i < list.Length; i++)
				list[i] = StreamUtil.ReadLong(bin);
			bin.Close();
			return list;
		}

		private static Vector<ItemKouka> ReadItemKouka(byte[] bytes)
		{
			ByteArrayInputStream bin = new ByteArrayInputStream(bytes);
			// Entries are created fresh, so the result holds exactly the stored count in stored
			// order.
			Vector<ItemKouka> list = new Vector<ItemKouka>();
			int num = StreamUtil.ReadInt(bin);
			for (int i = 0; i < num; i++)
			{
				ItemKouka ik = new ItemKouka();
				ik.Deserialize(bin);
				list.AddElement(ik);
			}
			bin.Close();
			return list;
		}

		// システムセーブを書く(ミラーにも)
		public void SaveSystem()
		{
			// The same bytes go to both the main and the mirror record, so the two stay identical
			// after each call.
			byte[] bytes = sysSave_.ToByteArray();
			RecordStore.WriteRecord(0, RSSYS_SYSSAVE, bytes);
			RecordStore.WriteRecord(0, RSSYS_SYSSAVE_MIRROR, bytes);
		}

		// bytesがnullならレコードストアから読む. まだ保存されていなければfalse
		public bool LoadSystem(byte[] bytes)
		{
			if (bytes == null)
			{
				// The store is closed in the finally block even on the early false return.
				RecordStore rs = RecordStore.OpenRecordStore(0);
				try
				{
					// If the store has no more than RSSYS_SYSSAVE records, the system record was
					// never written.
					if (rs.GetNumRecords() <= RSSYS_SYSSAVE)
						return false;
					bytes = rs.ReadRecord(RSSYS_SYSSAVE);
				}
				finally
				{
					rs.CloseRecordStore();
				}
				if (bytes.Length == 0)
					return false;
			}
			KairoUnity.Property p = new KairoUnity.Property(defSysSaveP_, defSysSaveI_, defSysSaveL_, defSysSaveS_, defSysSaveB_);
			p.Load(bytes);
			// sysSave_ is replaced only after Load succeeds, so a parse failure throws and leaves
			// the current system save in place.
			sysSave_ = p;
			return true;
		}

		public void InitSystemSaveData()
		{
			// Resets the system save to its defaults without touching storage; SaveSystem must be
			// called to persist it.
			sysSave_ = new KairoUnity.Property(defSysSaveP_, defSysSaveI_, defSysSaveL_, defSysSaveS_, defSysSaveB_);
		}

		// 読み込んだ表をid_の位置に並べ直す(sort_には読み込み順が残る). type:DATA_*
		public object[] AdjustDataList(object[] list, int type)
		{
			// The result is sized by the largest id, not the entry count. Ids 3, 0 and 7 give a
			// length-8 array with 1, 2, 4, 5 and 6 left null. An empty or all-null list gives max
			// = -1 and a zero-length array. Duplicate ids keep the later entry, and a negative id
			// throws.
			int max = -1;
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i] != null && GetDataId(list[i], type) > max)
					max = GetDataId(list[i], type);
			}
			// The array is created with the input's element type, so a caller can cast the result
			// back to the typed array it passed in.
			object[] result = (object[])Sys.Array.CreateInstance(list.GetType().GetElementType(), max + 1);
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i] != null)
					result[GetDataId(list[i], type)] = list[i];
			}
			return result;
		}

		private static int GetDataId(object obj, int type)
		{
			// Chip and combination entries are read through their own types; every other type is
			// cast to data.BaseData, which throws for an object that is not one.
			switch (type)
			{
			case DATA_CHIP:
				return ((data.ChipModel)obj).id_;
			case DATA_COMBINATION:
				return ((data.CombinationData)obj).id_;
			}
			return ((data.BaseData)obj).id_;
		}
	}
}
