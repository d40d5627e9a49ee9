// Stand-in for the kairo framework's resources (ResourceManager, Seb sprite sets, SoundBase/SoundPlayer, ImageAtlasManager): the art and sound are missing, so everything is a blank placeholder.
using System;
using System.Collections.Generic;
using kairo.unity.io;

namespace kairo.unity.ui
{
	public class ResourceManager
	{
		public Seb[] seb = new Seb[0];
		public Image[] img = new Image[0];
		public SoundBase[] sound = new SoundBase[0];
		// names: [0] sebs, [1] images, [2] sounds
		public string[][] list_ = new string[][] { new string[0], new string[0], new string[0] };
		private int recordNameBits_;

		public ResourceManager(object a, object b, object c, object d, object e, object f, object g)
		{
		}

		public ResourceManager SetRecordNameBits(int bits)
		{
			recordNameBits_ = bits;
			return this;
		}

		// placeholder data: plain text, first line "sebs images [sounds]", e.g. "64 8"; each further line
		// "seb layer w h offsetX offsetY" gives that layer of that sprite set its size where the game lays things out by it,
		// "seb layer -" says the sprite set has no image on that layer (seb "*": every set of the sheet)
		public void Load(byte[] data, int flags)
		{
			if (data == null) throw new System.IO.IOException("resource data missing");
			string[] lines = System.Text.Encoding.UTF8.GetString(data).Split('\n');
			string[] v = lines[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int sebs = int.Parse(v[0]), images = v.Length > 1 ? int.Parse(v[1]) : 0, sounds = v.Length > 2 ? int.Parse(v[2]) : 0;
			seb = new Seb[sebs];
			img = new Image[images];
			sound = new SoundBase[sounds];
			list_ = new string[][] { new string[sebs], new string[images], new string[sounds] };
			for (int i = 0; i < sebs; i++) { seb[i] = new Seb(this); list_[0][i] = "seb" + i; }
			for (int l = 1; l < lines.Length; l++)
			{
				string[] r = lines[l].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (r.Length == 3 && r[2] == "-")
				{
					for (int i = 0; i < sebs; i++) if (r[0] == "*" || int.Parse(r[0]) == i) seb[i].SetLayerNone(int.Parse(r[1]));
					continue;
				}
				if (r.Length < 6) continue;
				seb[int.Parse(r[0])].SetLayerSize(int.Parse(r[1]), int.Parse(r[2]), int.Parse(r[3]), int.Parse(r[4]), int.Parse(r[5]));
			}
			for (int i = 0; i < images; i++) { img[i] = new Image(Seb.SIZE, Seb.SIZE); list_[1][i] = "img" + i; }
			for (int i = 0; i < sounds; i++) { sound[i] = new SoundBase(); list_[2][i] = "sound" + i; }
		}

		public void Load(string name, int flags)
		{
			Load(Storage.Read(3, false, name), flags);
		}

		public void DrawSeb(Graphics g, float x, float y, int index) { DrawSeb(g, x, y, index, 0); }
		public void DrawSeb(Graphics g, float x, float y, int index, int frame) { seb[index].DrawFrame(g, x, y, img, frame, -1); }

		public void Dispose()
		{
			seb = new Seb[0];
			img = new Image[0];
			sound = new SoundBase[0];
		}
	}

	// sprite set: every frame of every layer is one blank 16x16 sprite anchored at its bottom centre, unless the
	// placeholder data gives the layer a size (then the bounding rect covers the layers given)
	public class Seb
	{
		public const int SIZE = 16;
		private const int MAX_FRAME = 64;
		private const int LAYERS = 13; // the most any sheet is read with: characters use layers 0-8, the visit animations up to 12

		private readonly ResourceManager manager_;
		private int frame_;
		private readonly Dictionary<int, int[]> sizes_ = new Dictionary<int, int[]>(); // layer -> {w, h, offset x, y}

		private readonly HashSet<int> none_ = new HashSet<int>(); // layers with no image

		public void SetLayerSize(int layer, int w, int h, int offsetX, int offsetY)
		{
			sizes_[layer] = new int[] { w, h, offsetX, offsetY };
		}

		public void SetLayerNone(int layer)
		{
			none_.Add(layer);
		}

		public Seb(ResourceManager manager)
		{
			manager_ = manager;
		}

		public ResourceManager GetManager() { return manager_; }
		public int GetMaxFrame() { return MAX_FRAME; }
		public int GetLayersNum() { return LAYERS; }

		// {layer, image, src x, y, w, h, offset x, y, flip x, flip y}; image -1 when there is none
		public int[] GetSprite(int frame, int layer)
		{
			int[] r = Rect(layer);
			return new int[] { layer, manager_.img.Length > 0 && !none_.Contains(layer) ? 0 : -1, 0, 0, r[2], r[3], r[0], r[1], 0, 0 };
		}

		// {x, y, w, h} of a layer relative to the draw point
		private int[] Rect(int layer)
		{
			int[] s;
			if (sizes_.TryGetValue(layer, out s)) return new int[] { s[2], s[3], s[0], s[1] };
			return new int[] { -SIZE / 2, -SIZE, SIZE, SIZE };
		}

		public int[] GetSprite(int index) { return GetSprite(0, 0); }

		public int[][] GetSprites(int frame)
		{
			int[][] sprites = new int[LAYERS][];
			for (int i = 0; i < LAYERS; i++) sprites[i] = GetSprite(frame, i);
			return sprites;
		}

		public short[] GetBoundingRect(int frame)
		{
			int[] b = GetBoundingRect();
			return new short[] { (short)b[0], (short)b[1], (short)b[2], (short)b[3] };
		}

		public int[] GetBoundingRect()
		{
			if (sizes_.Count == 0) return Rect(0);
			int x0 = int.MaxValue, y0 = int.MaxValue, x1 = int.MinValue, y1 = int.MinValue;
			foreach (int layer in sizes_.Keys)
			{
				int[] r = Rect(layer);
				x0 = Math.Min(x0, r[0]); y0 = Math.Min(y0, r[1]);
				x1 = Math.Max(x1, r[0] + r[2]); y1 = Math.Max(y1, r[1] + r[3]);
			}
			return new int[] { x0, y0, x1 - x0, y1 - y0 };
		}

		// animation: Frame() steps the current frame that Draw shows
		public void Frame() { frame_ = (frame_ + 1) % MAX_FRAME; }
		public void Draw(Graphics g, float x, float y, Image[] images) { DrawFrame(g, x, y, images, frame_, -1); }
		public void Draw(Graphics g, float x, float y, Image[] images, int layer) { DrawFrame(g, x, y, images, frame_, layer); }

		public void DrawFrame(Graphics g, float x, float y, Image[] images, int frame) { DrawFrame(g, x, y, images, frame, -1); }

		// layer -1: all layers
		public void DrawFrame(Graphics g, float x, float y, Image[] images, int frame, int layer)
		{
			for (int i = 0; i < LAYERS; i++)
			{
				if (layer != -1 && layer != i) continue;
				int[] s = GetSprite(frame, i);
				if (s[1] < 0) continue;
				g.DrawImage(images[s[1]], x + s[6], y + s[7], s[2], s[3], s[4], s[5]);
			}
		}
	}

	// a silent sound: state 0 idle, 2 playing (a looping sound until stopped), 3 ended / stopped
	public class SoundBase
	{
		private int state_;
		private int loop_;
		private int soundType_;

		public void SetLoop(int loop) { loop_ = loop; }
		public void SetSoundType(int type) { soundType_ = type; }
		public int GetState() { return state_; }
		public void Stop() { state_ = 3; }

		// there is no audio: a one-shot sound is over as soon as it starts
		internal void Start() { state_ = loop_ != 0 ? 2 : 3; }
	}

	public class SoundPlayer
	{
		private static SoundPlayer instance_;
		private readonly int[] volumes_ = { 255, 255 };

		public static SoundPlayer GetInstance()
		{
			if (instance_ == null) instance_ = new SoundPlayer();
			return instance_;
		}

		public void Play(SoundBase sound) { sound.Start(); }
		public void SetVolume(int channel, int volume) { volumes_[channel] = volume; }
	}

	// packs images into atlases; with no art loaded there are none
	public class ImageAtlasManager
	{
		private static ImageAtlasManager instance_;
		private readonly List<ImageAtlas> atlases_ = new List<ImageAtlas>();

		public static ImageAtlasManager GetInstance()
		{
			if (instance_ == null) instance_ = new ImageAtlasManager();
			return instance_;
		}

		public int GetAtlasCount() { return atlases_.Count; }
		public ImageAtlas GetAtlas(int index) { return atlases_[index]; }
	}

	public class ImageAtlas
	{
		private readonly Image image_;

		public ImageAtlas(Image image)
		{
			image_ = image;
		}

		public Image GetImage() { return image_; }

		// pixels of the atlas, pixels used, free rectangles left, images asked for, images packed
		public void GetAtlasInfo(out int pixels, out int usedPixels, out int freeRects, out int requested, out int packed)
		{
			pixels = usedPixels = image_.GetWidth() * image_.GetHeight();
			freeRects = 0;
			requested = packed = 1;
		}
	}
}
