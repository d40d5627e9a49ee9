// マップ描画の定数
namespace form
{
	public static class AppConst
	{
		// Zソートid: modelId * RATE + yi * OFFSET + xi
		public const int ZSD_ID_HANDLE_RATE = 10000;
		public const int ZSD_ID_HANDLE_OFFSET = 100;
		public const int ZORDER_OFFSET_MAP = game.Map.STEP_Y;
		public const int ISOMETRIC_TILE_HEIGHT = game.Map.STEP_Y * 2;
	}

	// 他のゲームのチップ種類(このゲームにはない)
	public static class ChipModelConst
	{
		public const int MODEL_TYPE_MODEL = -1;
		public const int MODEL_TYPE_EVENT = -2;
		public const int MODEL_TYPE_AMI = -3;
		public const int MODEL_TYPE_KOUSI = -4;
		public const int MODEL_TYPE_RESOURCE = -5;
	}
}
