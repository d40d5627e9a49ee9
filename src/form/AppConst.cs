// Constants of the static map render (form/game/GameForm.cs UpdateOffscreen) that the game's own tables do not name.
namespace form
{
	public static class AppConst
	{
		// z-sort ids: modelId * RATE + yi * OFFSET + xi (as MakeZSortMain writes them); OFFSET also fills the scale slot (100 %)
		public const int ZSD_ID_HANDLE_RATE = 10000;
		public const int ZSD_ID_HANDLE_OFFSET = 100;
		// a chip is sorted one half-diamond below its top (MakeZSortMain: drawY_ + 12)
		public const int ZORDER_OFFSET_MAP = game.Map.STEP_Y;
		// height of one isometric diamond
		public const int ISOMETRIC_TILE_HEIGHT = game.Map.STEP_Y * 2;
	}

	// Chip types of the engine's other games that UpdateOffscreen still tests for.
	// No chip of this game (ChipModel.TYPE_*, 0..17) has them, so those branches never apply.
	public static class ChipModelConst
	{
		public const int MODEL_TYPE_MODEL = -1;
		public const int MODEL_TYPE_EVENT = -2;
		public const int MODEL_TYPE_AMI = -3;
		public const int MODEL_TYPE_KOUSI = -4;
		public const int MODEL_TYPE_RESOURCE = -5;
	}
}
