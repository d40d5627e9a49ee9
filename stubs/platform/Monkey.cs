// Stand-in for the licensed-edition save backup (Assets.Scripts.data MonkeyForBanhao, MonkeyData): a copy of the save kept outside the record store.
using System.Collections;
using System.IO;
using kairo.unity.io;

namespace Assets.Scripts.data
{
	public class MonkeyData
	{
		// Android's external files folder; here a folder beside the save store
		private static string ExternPath() { return Path.Combine(RecordStore.SaveDir, "extern", "save.dat"); }

		public static void SaveDataToAndroidExternDir(byte[] data)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(ExternPath()));
			File.WriteAllBytes(ExternPath(), data);
		}

		internal static byte[] LoadDataFromAndroidExternDir()
		{
			return File.Exists(ExternPath()) ? File.ReadAllBytes(ExternPath()) : null;
		}
	}

	public class MonkeyForBanhao
	{
		private static MonkeyForBanhao instance_ = new MonkeyForBanhao();

		// set by the boot form once it has made a fresh record store
		public static bool IsCreateRecordStoreOK;

		public static MonkeyForBanhao GetInstance() { return instance_; }

		// On a fresh store, puts the external copy of the save back into the first save slot (record 1).
		public IEnumerator FirstTimeCopyStorage()
		{
			while (!IsCreateRecordStoreOK) yield return null;
			// the boot form lays out the store's records in the same frame
			yield return null;
			byte[] data = MonkeyData.LoadDataFromAndroidExternDir();
			if (data != null)
			{
				RecordStore.WriteRecord(0, 1, data);
			}
		}
	}
}
