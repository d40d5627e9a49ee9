// Stand-in for the kairo framework's kairo.unity.io storage (RecordStore, Storage) kept in plain files.
using System;
using System.IO;
using System.IO.Compression;

namespace kairo.unity.io
{
	// Record n of store s is the file <dir>/<s>/<n>; store 0 (saves) lives under SaveDir, the others (resources) under ResDir.
	// A record that is a directory reads as a ZIP archive of the files in it.
	public class RecordStore
	{
		public static string SaveDir = "save";
		public static string ResDir = "res";
		private static Action<int, int> listener_;
		private int store_;

		private RecordStore(int store)
		{
			store_ = store;
		}

		private static string StoreDir(int store)
		{
			return Path.Combine(store == 0 ? SaveDir : ResDir, store.ToString());
		}

		private static string RecordPath(int store, int record)
		{
			return Path.Combine(StoreDir(store), record.ToString());
		}

		public static bool Exists(int store)
		{
			return Directory.Exists(StoreDir(store));
		}

		// Creates the save store (store 0).
		public static void CreateRecordStore()
		{
			Directory.CreateDirectory(StoreDir(0));
		}

		public static RecordStore OpenRecordStore(int store)
		{
			return new RecordStore(store);
		}

		public void CloseRecordStore()
		{
		}

		// Called after every record written, with (store, record).
		public static void SetListener(Action<int, int> listener)
		{
			listener_ = listener;
		}

		public static byte[] ReadRecord(int store, int record)
		{
			string path = RecordPath(store, record);
			return Directory.Exists(path) ? ZipDirectory(path) : File.ReadAllBytes(path);
		}

		public static void WriteRecord(int store, int record, byte[] data)
		{
			Directory.CreateDirectory(StoreDir(store));
			string path = RecordPath(store, record);
			File.WriteAllBytes(path + ".tmp", data);
			File.Move(path + ".tmp", path, true);
			if (listener_ != null) listener_(store, record);
		}

		public byte[] ReadRecord(int record)
		{
			return ReadRecord(store_, record);
		}

		public void WriteRecord(int record, byte[] data)
		{
			WriteRecord(store_, record, data);
		}

		// Records are numbered from 0; the count is the highest number present + 1.
		public int GetNumRecords()
		{
			string dir = StoreDir(store_);
			if (!Directory.Exists(dir)) return 0;
			int num = 0;
			foreach (string p in Directory.EnumerateFileSystemEntries(dir))
			{
				int n;
				if (int.TryParse(Path.GetFileName(p), out n) && n >= num) num = n + 1;
			}
			return num;
		}

		// Appends an empty record and returns its number (the size is the capacity the device reserved; files need none).
		public int AddRecord(int size)
		{
			int n = GetNumRecords();
			WriteRecord(n, new byte[0]);
			return n;
		}

		internal static byte[] ZipDirectory(string dir)
		{
			MemoryStream m = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(m, ZipArchiveMode.Create, true))
			{
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					string name = Path.GetRelativePath(dir, f).Replace(Path.DirectorySeparatorChar, '/');
					using (Stream s = zip.CreateEntry(name).Open())
					{
						byte[] b = File.ReadAllBytes(f);
						s.Write(b, 0, b.Length);
					}
				}
			}
			return m.ToArray();
		}
	}

	// Named files shipped with the app (load.dat, system.dat, save.bin), read from RecordStore.ResDir.
	public static class Storage
	{
		// type 3 = a bundled asset; cache is kept for the call shape (files are read fresh each time).
		public static byte[] Read(int type, bool cache, string name)
		{
			string path = Path.Combine(RecordStore.ResDir, name);
			return Directory.Exists(path) ? RecordStore.ZipDirectory(path) : File.ReadAllBytes(path);
		}
	}
}
