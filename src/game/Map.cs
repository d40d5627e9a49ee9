/*
 * Maintains one playable isometric map: a grid of MapChip cells indexed [y][x], the Building
 * objects placed on it, the Hatake groups that join neighbouring buildings of one kind, four
 * corners, a history list and the inclusive "lot" rectangle that bounds most play. A map is filled
 * in one of two ways. The first runs the data constructor, then LoadMap, then Init. The second
 * runs the parameterless constructor, then Deserialize, then DeserializeFinal. Setup then collects
 * gates, heights, the model table and the cached flood route map. Two searches share one
 * ring-buffer queue: a level-by-level flood from the entrance (GetRouteMapDFS) and a cost-ordered
 * search toward a target (GetRouteMap). The loading_ flag quiets table and neighbour updates
 * during bulk work.
 */
using System;
using kairo.unity.util;
using main;
using java.util;
using java.io;
using java.lang;
using data;

namespace game
{
	// マップ
	public class Map
	{

		/// <summary>
		/// GetIsometricX and GetIsometricY multiply chip indices by these steps, so chip (1,0) sits
		/// 24 pixels right and 12 down from chip (0,0), and chip (0,1) sits 24 left and 12 down.
		/// </summary>
		public const int STEP_X = 24; // 菱形の大きさX（画像サイズと同じです）
		public const int STEP_Y = 12; // 菱形の大きさY（画像サイズと同じです）
		public const int SIZE_W = 48; // 段の横幅（横長の二等辺三角形数）
		public const int SIZE_H = 23; // 段の縦幅
		/// <summary>
		/// Values stored in c3Type_. In _getRouteMap, 0 applies the full passability rules, 1 drops
		/// the blocking rules and only prices cells, and 2 also makes every ordinary step cost 1.
		/// GetRouteMap switches to 1 for its retry.
		/// </summary>
		public const int C3TYPE_DEFAULT = 0;
		public const int C3TYPE_FORCE = 1;
		public const int C3TYPE_SKY = 2;
		public const int ONE_STEP_COST = 1;
		
		private AppData apdat_;
		public int id_;
		public data.MapData data_;
		/// <summary>
		/// Rows are y and columns are x. The array stays empty until a grid is built, so
		/// GetWidthNum returns 0 before that.
		/// </summary>
		public MapChip[][] mapchips_ = new MapChip[0][];
		/// <summary>
		/// One counter per chip model id, holding the number of buildings inside the lot.
		/// UpdateModelTable rebuilds it.
		/// </summary>
		public int[] modelTable_;
		public Vector<Building> buildings_;
		public Vector<Building> childBuildings_;
		/// <summary>
		/// Each entry groups connected Hatake buildings. A member Building points back through
		/// hatake_, and DestructHatake and BuildHatake regroup members as the layout changes.
		/// </summary>
		public Vector<Hatake> hatakeList_;
		/// <summary>
		/// The constructors create four corners that point back at this map. Deserialize replaces
		/// the array with however many corners the stream holds.
		/// </summary>
		public Corner[] cornerList_;
		/// <summary>
		/// Four slots, saved as item ids with -1 for an empty slot, each paired with an int in
		/// uniqueItemFrame_.
		/// </summary>
		public ItemData[] uniqueItem_;
		public int[] uniqueItemFrame_;
		public bool update_ = true;
		/// <summary>
		/// Set during Init, LoadMap, Deserialize and the first part of Setup. While it is set,
		/// UpdateModelTable returns at once and Destruct skips refreshing the buildings around the
		/// removed one.
		/// </summary>
		public bool loading_;
		/// <summary>
		/// True only while Setup runs its table, gate, route-check and redraw steps.
		/// </summary>
		public bool setup_;
		/// <summary>
		/// Route-search overrides: c3Type_ picks the cost mode, c3xi_ and c3yi_ name one cell that
		/// is always enterable, and the last flag is also part of the set. GetRouteMap resets all
		/// four in its finally block, so an override lasts for a single search.
		/// </summary>
		public int c3Type_;
		public int c3xi_;
		public int c3yi_;
		public bool c3PriorityIndoor_;
		/// <summary>
		/// Chips whose model is TYPE_0_CHAR, gathered by Setup. ResetSideWalk, GetNearGate and
		/// GetRandomGate read from this list.
		/// </summary>
		public Vector<MapChip> gates_ = new Vector<MapChip> ();// 門
		/// <summary>
		/// Each entry is an int array read through the ITEM_POPUP_* indices below: frame, item id,
		/// character id, x and y.
		/// </summary>
		public Vector<int[]> itemPopup_;
		public const int ITEM_POPUP_FRAME = 0;
		public const int ITEM_POPUP_ITEMID = 1;
		public const int ITEM_POPUP_CHARAID = 2;
		public const int ITEM_POPUP_XI = 3;
		public const int ITEM_POPUP_YI = 4;
		
		/// <summary>
		/// One [x, y] pair per gate, rebuilt by ResetSideWalk. When GetRouteMapDFS is called with
		/// lotOnly false, it widens its bounds to cover these points.
		/// </summary>
		public int[][] appearPoints_; // スポーンポイント
		/// <summary>
		/// Inclusive lot rectangle in chip indices. CheckLot tests against it, and Serialize stores
		/// each side as a single byte.
		/// </summary>
		public int lotLeft_;
		public int lotTop_;
		public int lotRight_;
		public int lotBottom_;
		/// <summary>
		/// Its parity decides which side Enlarge grows next: even grows left, odd grows up.
		/// </summary>
		public int enlargeCount_;
		
		/// <summary>
		/// Pixel rectangle that covers the lot's diamond plus margins, set by UpdateViewRange.
		/// </summary>
		public int viewX_;
		public int viewY_;
		public int viewW_;
		public int viewH_;
		/// <summary>
		/// Cached movement scripts, each identified by the first four values of its first entry.
		/// See AddAppearMoveScript.
		/// </summary>
		public Vector<Vector<int[]>> appearMoveScript_;

		/// <summary>
		/// Node grid [y][x][8] for the flood search. Slot 0 is the round count (int.MaxValue when
		/// unreached), slots 2 and 3 hold the node's own x and y, slots 4 and 5 hold the
		/// predecessor, and slot 6 is the visited flag.
		/// </summary>
		private int[][][] _routeMapDFS;
		/// <summary>
		/// Once true, every GetRouteMapDFS call returns the cached grid without searching.
		/// RefreshRouteMapDFS clears it just long enough to run one fresh search.
		/// </summary>
		private bool _updated_route_map_dfs;
		
		/// <summary>
		/// Creates only the collections and corners. mapchips_ stays empty and data_ stays null
		/// until Deserialize fills them.
		/// </summary>
		public Map()
		{
			apdat_ = AppData.GetInstance();
			buildings_ = new Vector<Building>();
			childBuildings_ = new Vector<Building>();
			hatakeList_ = new Vector<Hatake>();
			cornerList_ = new Corner[4];
			for (int i = 0; i < cornerList_.Length; ++i) {
				cornerList_[i] = new Corner();
				cornerList_[i].map_ = this;
			}
			history_ = new Vector<MapHistory> ();
			itemPopup_ = new Vector<int[]>();
			uniqueItem_ = new ItemData[4];
			uniqueItemFrame_ = new int[4];
			appearMoveScript_ = new Vector<Vector<int[]>>();
		}
		
		/// <summary>
		/// Builds a fresh map from static map data: it picks an unused id, allocates every chip and
		/// sets the lot from the data's size fields.
		/// </summary>
		public Map(MapData data)
		{
			apdat_ = AppData.GetInstance();
			
			id_ = 0;
			Vector<Map> list = apdat_.scene_.GetMapList();
			// Restarts the scan whenever id_ is bumped and stops after a full pass finds no clash.
			// With existing ids 0, 2, 1 the value goes 0→1 (clash with 0), 1→2 (clash with 1), 2→3
			// (clash with 2), then a clean pass leaves 3.
			while(true) {
				int last = id_;
				for (int i = 0; i < list.Size(); ++i) {
					Map map = list.ElementAt(i);
					if (id_ == map.id_) {
						id_++;
						break;
					}
				}
				if (last == id_) break;
			}
			
			data_ = data;
			// The grid has ynum_ rows of xnum_ chips. Each MapChip is given its x index first and
			// its y index second.
			mapchips_ = JTool.MakeArray<MapChip[][]>(new int[]{data_.ynum_, data_.xnum_});
			for (int i = 0; i < mapchips_.Length; i++) {
				for (int j = 0; j < mapchips_[i].Length; j++) {
					mapchips_[i][j] = new MapChip(this, j, i);
				}
			}
			buildings_ = new Vector<Building>();
			childBuildings_ = new Vector<Building>();
			hatakeList_ = new Vector<Hatake>();
			cornerList_ = new Corner[4];
			for (int i = 0; i < cornerList_.Length; ++i) {
				cornerList_[i] = new Corner();
				cornerList_[i].map_ = this;
			}
			history_ = new Vector<MapHistory> ();
			itemPopup_ = new Vector<int[]>();
			uniqueItem_ = new ItemData[4];
			uniqueItemFrame_ = new int[4];
			// An xlot_ of -1 makes the whole grid the lot. Otherwise the lot is the bottom-right
			// block of xlot_ by ylot_ chips; for example, a grid 48 wide with xlot_ 20 gives left
			// 28 and right 47.
			if (data_.xlot_ == -1) {
				UpdateLot(0, 0, mapchips_[0].Length - 1, mapchips_.Length - 1);
			} else {
				UpdateLot(mapchips_[0].Length - data.xlot_, mapchips_.Length - data.ylot_, mapchips_[0].Length - 1, mapchips_.Length - 1);
			}
			appearMoveScript_ = new Vector<Vector<int[]>>();
		}

		public static readonly int[][] SIDEWALK_DIRECT = new int[][]{new int[]{ 1, 0},new int[]{-1, 0},new int[]{ 0,+1}}; // いらない
		/// <summary>
		/// Diagonal offsets. GetMergeFrame checks them for river models once all direct neighbours
		/// match.
		/// </summary>
		public static readonly int[][] RIVER_CHECK = new int[][]{new int[]{-1,-1}, new int[]{+1,-1}, new int[]{+1,+1}, new int[]{-1,+1}};
		/// <summary>
		/// Eight offsets that lie one step outside a two-by-two block whose bottom-right cell is
		/// (xi, yi). Model 18 searches for neighbours with these instead of the scaled DIRECT1
		/// steps.
		/// </summary>
		public static readonly int[][] DIRECT_SAKU = new int[][]{new int[]{-1,-2},new int[]{0,-2},new int[]{1,-1},new int[]{1,0},new int[]{0,1},new int[]{-1,1},new int[]{-2,-1},new int[]{-2,0}}; 
		
		/// <summary>
		/// Turns the model ids that LoadMap left in the chips into real buildings, Hatake groups
		/// and merged ground, then runs LoadFinish.
		/// </summary>
		public void Init()
		{
			loading_ = true;
			
			// Records which stage is running. If anything throws, the stage number and exception
			// are logged when Config.PRINT is on and the exception is rethrown; LoadFinish then
			// does not run, but loading_ is still cleared.
			int trace = 0;
			try {
				trace = 10;
				
				// 1x1の建物配置
				for (int i = 0; i < mapchips_.Length; ++i) {
					for (int j = 0; j < mapchips_[i].Length; ++j) {
						MapChip chip = mapchips_[i][j];
						ChipModel model = chip.GetModel(false);
						if(model == null) continue;
						if(model.type_ == ChipModel.TYPE_4_HATAKE) continue;

						// Single-chip buildings are placed in a full pass before any larger
						// building, so every 1x1 Build finishes before the multi-chip footprints
						// are laid over the grid.
						if (model.GetWidthNum() == 1 && model.GetHeightNum() == 1) {
							Build(model.id_, j, i, true, chip.GetFrame());
						} 
					}
				}
				trace = 20;
				
				// 複数の建物配置
				for (int i = 0; i < mapchips_.Length; ++i) {
					for (int j = 0; j < mapchips_[i].Length; ++j) {
						MapChip chip = mapchips_[i][j];
						ChipModel model = chip.GetModel(false);
						if(model == null) continue;
						if(model.type_ == ChipModel.TYPE_4_HATAKE) continue;

						if (model.GetWidthNum() > 1 || model.GetHeightNum() > 1) {
							Build(model.id_, j, i, true, chip.GetFrame());
						} 
					}
				}
				trace = 30;
				
				trace = 40;

				// 畑配置
				for (int i = 0; i < mapchips_.Length; ++i) {
					for (int j = 0; j < mapchips_[i].Length; ++j) {
						MapChip chip = mapchips_[i][j];
						ChipModel model = chip.GetModel(false);
						if(model == null) continue;
						if(model.type_ != ChipModel.TYPE_4_HATAKE) continue;
						
						// The chip model's hatakeId_ selects the HatakeData. If an existing group
						// already uses that same data object, the new building joins it (the last
						// such group wins). Otherwise the building is placed as independent and
						// starts its own group.
						HatakeData data = apdat_.hatakeData_[model.hatakeId_];
						Hatake connection = null;
						bool independent = true;
						for (int k = 0; k < hatakeList_.Size(); k++) {
							Hatake hatake = hatakeList_.ElementAt(k);
							if(hatake.data_ == data) {
								connection = hatake;
								independent = false;
							}
						}
						
						// Categories 0, 1 and 2 place chip models 19, 17 and 18. Any other
						// category places nothing for this chip.
						if(data.category_ == 0) { //野菜畑
							BuildHatake(19, j, i, true, 0, connection, independent);
						}
						if(data.category_ == 1) { //果樹園
							BuildHatake(17, j, i, true, 0, connection, independent);
						}
						if(data.category_ == 2) { //牧場
							BuildHatake(18, j, i, true, 0, connection, independent);
						}
						// The group gets its data only after the building exists, because
						// BuildHatake creates or joins the group that is updated here.
						Building building = chip.GetBuilding();
						if (building != null && building.hatake_ != null) {
							building.hatake_.SetHatakeData(data, true);
						}
					}
				}
				
				// 畑ステート変更
				for (int k = 0; k < hatakeList_.Size(); k++) {
					Hatake hatake = hatakeList_.ElementAt(k);
					hatake.ChangeState(5);
				}
				
				trace = 50;
				
				// merge
				for (int i = 0; i < mapchips_.Length; ++i) {
					for (int j = 0; j < mapchips_[i].Length; ++j) {
						MapChip chip = mapchips_[i][j];
						ChipModel model = chip.GetUnderStackTopModel();
						if(model == null) continue;
						if (model.Check(ChipModel.FLAG_CONTINUE)) {
							chip.MergeAround();
						}
					}
				}
				
				trace = 60;
				
			} catch (Exception e) {
				if (kairo.common.cfg.Config.PRINT) {
					Log.Info("trace:" + trace);
				}
				if (kairo.common.cfg.Config.PRINT) {
					Log.Info(e);
				}
				throw e;
			} finally {
				loading_ = false;
			}
			
			LoadFinish();
		}

		/// <summary>
		/// Same as Setup(false); the flag does not change what Setup does.
		/// </summary>
		public void Setup()
		{
			Setup(false);
		}

		/// <summary>
		/// Finishes a loaded or built map. The flood route map must be refreshed first, because
		/// UpdateMichiganai later reads the cached copy. loading_ must be cleared before
		/// UpdateModelTable, which returns early while it is set.
		/// </summary>
		public void Setup(bool loadgame)
		{
			loading_ = true;
			
			RefreshRouteMapDFS();

			// Adds every TYPE_0_CHAR chip to gates_ without clearing the list first.
			for (int i = 0; i < mapchips_.Length; ++i) {
				for (int j = 0; j < mapchips_[i].Length; ++j) {
					MapChip chip = mapchips_[i][j];
					ChipModel model = chip.GetModel(false);
					if(model == null) continue;
					if(model.type_ == ChipModel.TYPE_0_CHAR) {
						gates_.AddElement(chip);
					}
				}
			}
			
			loading_ = false;
			
			//高さ調整
			for (int i = 0; i < mapchips_.Length; ++i) {
				for (int j = 0; j < mapchips_[i].Length; ++j) {
					MapChip chip = mapchips_[i][j];
					chip.UpdateHeight();
				}
			}
			
			setup_ = true;

			UpdateModelTable();
			
			ResetSideWalk();
			
			UpdateMichiganai();
			
			AppData.GetInstance().frmGame_.ResetOffscreen();

			setup_ = false;
		}

		/// <summary>
		/// Parses a text map. The first line is read but its values are not kept. Each later line
		/// is one full layer: tabs separate rows, commas separate columns, and "&amp;" separates a
		/// chip model id from its frame. Layers are applied from the last line up to the second.
		/// The method returns [columns, rows] of the second line.
		/// </summary>
		public int[] LoadMap(String source)
		{
			int[] size = new int[2];
			
			loading_ = true;
			
			try {
				String[] lines = StringUtil.Split(source, "\n");
				
				AppData.GetIntArray(lines[0]);
				String[] chips = StringUtil.Split(lines[1], "\t");
				// Because the loop runs backwards, the second line is handled last: its ground
				// models are inserted into the under-stacks after those of later lines, and its
				// SetModelId calls overwrite theirs.
				for (int i = lines.Length - 1; i >= 1; i--) {
					chips = StringUtil.Split(lines[i], "\t");
					for (int j = 0; j < chips.Length; ++j) {
						String[] chip = StringUtil.Split(chips[j], ",");
						for (int k = 0; k < chip.Length; ++ k) {
							String[] chipArray = StringUtil.Split(chip[k], "&");

							short chipid = java.lang.JShort.ParseShort(chipArray[0]);
							short frame = java.lang.JShort.ParseShort(chipArray[1]);

							ChipModel model = null;
							// A negative chip id means no model, and that cell is left untouched.
							if (chipid >= 0) {
								model = apdat_.chipModels_[chipid];
							}
							if (model != null) {
								MapChip mapchip = mapchips_[j][k];
								// Ground models fill their whole structure_ footprint, with (k, j)
								// as the bottom-right anchor. Cells with a structure value get the
								// model and frame and no parent. Cells marked -1 point to the
								// anchor and copy the anchor chip's current frame.
								if (model.Check(ChipModel.FLAG_GROUND)) {
									for(int x = model.structure_.Length - 1; x >= 0; x--){
										for(int y = model.structure_[x].Length - 1; y >= 0; y--){
											int xi = k - (model.structure_[x].Length - 1) + y;
											int yi = j - (model.structure_.Length - 1) + x;
											MapChip chip1 = mapchips_[yi][xi];
											if (model.structure_[x][y] != -1) {
												chip1.InsertUnderStack(model.id_, frame, -1, -1, 0);
											} else {
												chip1.InsertUnderStack(model.id_, mapchip.GetFrame(), k, j, 0);
											}
										}
									}
								} else {
									mapchip.SetModelId(chipid, frame);
								}
							}
						}
					}
				}

				// chips still holds the split of the second line when the loop ends, so the
				// returned size comes from that line.
				String[] cols = StringUtil.Split(chips[0], ",");
				size[0] = cols.Length;
				size[1] = chips.Length;

			} finally {
				loading_ = false;
			}

			return size;
		}

		/// <summary>
		/// Fits the view to the lot's diamond. Left comes from the bottom-left chip, right from the
		/// top-right chip, top from the top-left chip and bottom from the bottom-right chip, each
		/// widened by 96 pixels horizontally or 92 vertically. This matches the isometric layout,
		/// where x grows with xi−yi and y grows with xi+yi.
		/// </summary>
		public void UpdateViewRange()
		{
			int viewX = int.MaxValue;
			int viewY = int.MaxValue;
			int viewRight = int.MinValue;
			int viewBottom = int.MinValue;

			int left = lotLeft_;
			int right = lotRight_;
			int top = lotTop_;
			int bottom = lotBottom_;
			
			viewX = mapchips_[bottom][left].drawX_ - 96;
			viewRight = mapchips_[top][right].drawX_ + 96;
			viewY = mapchips_[top][left].drawY_ - 92;
			viewBottom = mapchips_[bottom][right].drawY_ + 92;
			
			viewX_ = viewX;
			viewY_ = viewY;
			viewW_ = viewRight - viewX_;
			viewH_ = viewBottom - viewY_;
			
			ResetSideWalk();
		}

		public int GetWidthNum()
		{
			if (mapchips_.Length > 0) {
				return mapchips_[0].Length;
			}
			return 0;
		}
		
		public int GetHeightNum()
		{
			return mapchips_.Length;
		}

		/// <summary>
		/// Writes the whole map state. Deserialize reads the fields in exactly this order, so the
		/// two must change together.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteInt(os, data_.id_);
			// id_ and the four lot sides are written as single bytes, so they must fit in a byte
			// to round-trip.
			StreamUtil.WriteByte(os, (sbyte)id_);
			

			StreamUtil.WriteByte(os, (sbyte)lotLeft_);
			StreamUtil.WriteByte(os, (sbyte)lotTop_);
			StreamUtil.WriteByte(os, (sbyte)lotRight_);
			StreamUtil.WriteByte(os, (sbyte)lotBottom_);

			for (int i = 0; i < mapchips_.Length; ++i) {
				for (int j = 0; j < mapchips_[i].Length; ++j) {
					MapChip chip = mapchips_[i][j];
					chip.Serialize(os);
				}
			}
			
			StreamUtil.WriteShort(os, (short)buildings_.Size());
			for (int i = 0; i < buildings_.Size(); ++i) {
				Building building = buildings_.ElementAt(i);
				building.Serialize(os);
			}

			StreamUtil.WriteShort(os, (short)hatakeList_.Size());
			for (int i = 0; i < hatakeList_.Size(); ++i) {
				Hatake hatake = hatakeList_.ElementAt(i);
				hatake.Serialize(os);
			}

			StreamUtil.WriteShort (os, (short)enlargeCount_);
			
			StreamUtil.WriteShort(os, (short)history_.Size());
			for (int i = 0; i < history_.Size(); ++i) {
				MapHistory mapHistory = history_.ElementAt(i);
				mapHistory.Serialize(os);
			}

			StreamUtil.WriteShort(os, (short)cornerList_.Length);
			for (int i = 0; i < cornerList_.Length; ++ i) {
				cornerList_[i].Serialize(os);
			}

			// Unique items are saved by item id, with -1 for an empty slot, and looked up again in
			// apdat_.itemData_ when loading.
			StreamUtil.WriteShort(os, (short)uniqueItem_.Length);
			for (int i = 0; i < uniqueItem_.Length; ++i) {
				int id = -1;
				if (uniqueItem_[i] != null) {
					id = uniqueItem_[i].id_;
				}
				StreamUtil.WriteShort(os, (short)id);
			}

			StreamUtil.WriteShort(os, (short)uniqueItemFrame_.Length);
			for (int i = 0; i < uniqueItemFrame_.Length; ++i) {
				StreamUtil.WriteInt(os, uniqueItemFrame_[i]);
			}
		}
		
		/// <summary>
		/// Rebuilds the map from a stream written by Serialize. The grid size comes from the stored
		/// map data id rather than from the stream, so the saved chips must match that data's xnum_
		/// and ynum_. Links to humans are only resolved later, in DeserializeFinal.
		/// </summary>
		public void Deserialize(InputStream stream)
		{
			try {
				loading_ = true;
				int id = StreamUtil.ReadInt(stream);
				data_ = apdat_.mapData_[id];
				
				this.id_ = StreamUtil.ReadByte(stream);
			
				lotLeft_ = StreamUtil.ReadByte (stream);
				lotTop_ = StreamUtil.ReadByte (stream);
				lotRight_ = StreamUtil.ReadByte (stream);
				lotBottom_ = StreamUtil.ReadByte (stream);


				// All chips are created before any of them deserializes, so chip data that refers
				// to other cells finds them already present.
				mapchips_ = JTool.MakeArray<MapChip[][]>(new int[]{data_.ynum_, data_.xnum_});
				for (int i = 0; i < mapchips_.Length; i++) {
					for (int j = 0; j < mapchips_[i].Length; j++) {
						mapchips_[i][j] = new MapChip(this, j, i);
					}
				}
				for (int i = 0; i < mapchips_.Length; ++i) {
					for (int j = 0; j < mapchips_[i].Length; ++j) {
						mapchips_[i][j].Deserialize(stream);
					}
				}

				buildings_ = new Vector<Building>();
				int size = StreamUtil.ReadShort(stream);
				for (int i = 0; i < size; ++i) {
					// map_ is set before Deserialize runs on the building, so its reading code can
					// already reach this map.
					Building building = new Building();
					building.map_ = this;
					buildings_.AddElement(building);
					building.Deserialize(stream);
				}

				hatakeList_ = new Vector<Hatake>();
				size = StreamUtil.ReadShort(stream);
				for (int i = 0; i < size; ++i) {
					Hatake hatake = new Hatake();
					hatake.Deserialize(stream);
					hatakeList_.AddElement(hatake);
				}
				
				this.enlargeCount_ = StreamUtil.ReadShort (stream);
				size = StreamUtil.ReadShort(stream);
				history_ = new Vector<MapHistory>();
				for (int i = 0; i < size; ++i) {
					MapHistory mapHistory = new MapHistory();
					mapHistory.Deserialize(stream);
					history_.AddElement(mapHistory);
				}

				size = StreamUtil.ReadShort(stream);
				cornerList_ = new Corner[size];
				for (int i = 0; i < size; ++i) {
					cornerList_[i] = new Corner();
					// Each corner is pointed back at this map after reading, because the stream
					// does not carry that link.
					cornerList_[i].Deserialize(stream);
					cornerList_[i].map_ = this;
				}

				size = StreamUtil.ReadShort(stream);
				uniqueItem_ = new ItemData[size];
				for (int i = 0; i < size; ++i) {
					id = StreamUtil.ReadShort(stream);
					if (id != -1) {
						uniqueItem_[i] = apdat_.itemData_[id];
					}
				}

				size = StreamUtil.ReadShort(stream);
				uniqueItemFrame_ = new int[size];
				for (int i = 0; i < size; ++i) {
					uniqueItemFrame_[i] = StreamUtil.ReadInt(stream);
				}
			} finally {
				loading_ = false;
			}
		}
		
		/// <summary>
		/// Completes loading in stages. Chips and groups resolve their references first. Buildings
		/// whose cells disagree with their footprint are then marked _remove and their cells
		/// cleared. After that, buildings resolve, history entries get their humans back, Hatake
		/// frames are recomputed, stale anchors are marked for removal and Setup(true) runs.
		/// </summary>
		public void DeserializeFinal()
		{
			for (int i = 0; i < mapchips_.Length; ++i) {
				for (int j = 0; j < mapchips_[i].Length; ++j) {
					mapchips_[i][j].DeserializeFinal();
				}
			}

			for (int i = 0; i < hatakeList_.Size(); ++i) {
				Hatake hatake = hatakeList_.ElementAt(i);
				hatake.DeserializeFinal();
			}

			bool changeMapChip = false;
			for (int i = 0; i < mapchips_.Length; ++i) {
				for (int j = 0; j < mapchips_[i].Length; ++j) {
					MapChip chip = mapchips_[i][j];

					// Only cells that point to an anchor are checked. The model of such a cell is
					// compared with the model at the anchor its modelObj_ names.
					if (chip.GetParentXi() == -1) continue;

					chip = mapchips_[chip.GetParentYi()][chip.GetParentXi()];
					
					ChipModel model = mapchips_[i][j].GetModel();
					int xi = mapchips_[i][j].modelObj_.parentXi_;
					int yi = mapchips_[i][j].modelObj_.parentYi_;
					ChipModel model2 = mapchips_[yi][xi].GetModel();
					Building building = mapchips_[i][j].GetBuilding();
					if (building == null) continue;
					if (model != null && model != model2) {
						Log.Info("##### 変だ  " + (mapchips_[i][j].GetModel() == null ? "null " : mapchips_[i][j].GetModel().name_) + " " + j + " " + i + " " + (mapchips_[i][j].modelObj_ != null ? ("" + mapchips_[i][j].modelObj_.parentXi_ + " " + mapchips_[i][j].modelObj_.parentYi_) : "") + " " + (mapchips_[i][j].GetBuilding() != null) + (mapchips_[i][j].GetBuilding() == null ? "" : mapchips_[i][j].GetBuilding().GetModel().name_));

						changeMapChip = true;
						building._remove = true;
						
						if (model != null) {
							for(int y = 0; y < model.structure_.Length; y++){
								for(int x = 0; x < model.structure_[y].Length; x++){
									int xi2 = xi - (model.structure_[y].Length - 1) + x;
									int yi2 = yi - (model.structure_.Length - 1) + y;
									MapChip chip1 = mapchips_[yi2][xi2];
									Log.Info("#####  " + xi2 + " " + yi2 + " " + chip1.GetUnderStackTopModel().id_ + " " + (model2 != null ? model2.name_:"null"));
									if (chip1.GetUnderStackTopModel().id_ == 4) {
										chip1.RemoveUnderStack(0);
									}
									chip1.DestructEnd();
								}
							}
						}
					}
				}
			}
			
			// These checks run only if some mismatch was found above. Each remaining building must
			// own every in-lot cell of its width-by-height block, which extends up and left from
			// its anchor.
			if (changeMapChip) {
				for (int i = 0; i < buildings_.Size(); i++) {
					Building building = buildings_.ElementAt(i);
					if (building._remove) continue;
					ChipModel model = building.GetModel();
					if (model == null) continue;
					bool exist = true;
					for (int y = 0; y < model.GetHeightNum(); y++) {
						for (int x = 0; x < model.GetWidthNum(); x++) {
							int xi = building.xi_ - x;
							int yi = building.yi_ - y;
							if (!CheckLot(xi, yi)) continue;
							MapChip chip1 = mapchips_[yi][xi];
							if (chip1.GetBuilding() != building) {
								exist = false;
								break;
							}
						}
					}
					if (!exist ) {
						Log.Info("##### 変だマップチップのサイズがあっていない  " + (building.GetModel() != null ? building.GetModel().name_ : ""));
						building._remove = true;
						for(int y = 0; y < model.structure_.Length; y++){
							for(int x = 0; x < model.structure_[y].Length; x++){
								int xi = building.xi_ - (model.structure_[y].Length - 1) + x;
								int yi = building.yi_ - (model.structure_.Length - 1) + y;
								MapChip chip1 = mapchips_[yi][xi];
								if (chip1.GetUnderStackTopModel().id_ == 4) {
									chip1.RemoveUnderStack(0);
								}
								chip1.DestructEnd();
							}
						}
					}
				}
				// The same ownership check runs a second time over the list, after the first
				// pass's removals.
				for (int i = 0; i < buildings_.Size(); i++) {
					Building building = buildings_.ElementAt(i);
					if (building._remove) continue;
					ChipModel model = building.GetModel();
					if (model == null) continue;
					bool exist = true;
					for (int y = 0; y < model.GetHeightNum(); y++) {
						for (int x = 0; x < model.GetWidthNum(); x++) {
							int xi = building.xi_ - x;
							int yi = building.yi_ - y;
							if (!CheckLot(xi, yi)) continue;
							MapChip chip1 = mapchips_[yi][xi];
							if (chip1.GetBuilding() != building) {
								exist = false;
								break;
							}
						}
					}
					if (!exist ) {
						Log.Info("##### 変だマップチップのサイズがあっていない2  " + (building.GetModel() != null ? building.GetModel().name_ : ""));
						building._remove = true;
						for(int y = 0; y < model.structure_.Length; y++){
							for(int x = 0; x < model.structure_[y].Length; x++){
								int xi = building.xi_ - (model.structure_[y].Length - 1) + x;
								int yi = building.yi_ - (model.structure_.Length - 1) + y;
								MapChip chip1 = mapchips_[yi][xi];
								if (chip1.GetUnderStackTopModel().id_ == 4) {
									chip1.RemoveUnderStack(0);
								}
								chip1.DestructEnd();
							}
						}
					}
				}
			}
			
			for (int i = 0; i < buildings_.Size(); i++) {
				Building building = buildings_.ElementAt(i);
				building.DeserializeFinal();
			}

			for (int i = 0; i < history_.Size(); i++) {
				MapHistory mapHistory = history_.ElementAt(i);
				if (mapHistory.hid_ != -1) {
					mapHistory.human_ = apdat_.GetHuman(mapHistory.hid_);
				}
			}

			// Each Hatake building's footprint cells have their frames recomputed with model 19's
			// join rule against the building's own group.
			for (int i = 0; i < hatakeList_.Size(); i++) {
				Hatake hatake = hatakeList_.ElementAt(i);
				hatake.UpdateMySeasonBonus();

				for (int j = 0; j < hatake.buildings_.Size(); j++) {
					Building building = hatake.buildings_.ElementAt(j);
					ChipModel model = building.GetModel();
					for(int y = model.structure_.Length - 1; y >= 0; y--){
						for(int x = model.structure_[y].Length - 1; x >= 0; x--){
							int xi = building.xi_ - (model.structure_[0].Length - 1) + x;
							int yi = building.yi_ - (model.structure_.Length - 1) + y;
							if (!CheckDataRange(xi, yi)) continue;
							MapChip chip1 = mapchips_[yi][xi];
							int newFrame = GetMergeFrameHatake(xi, yi, 19, building.hatake_);
							mapchips_[yi][xi].SetFrame(newFrame);
						}
					}
				}
			}
			
			// 残骸の建物を削除
			for (int i = 0; i < buildings_.Size(); ++i) {
				Building building = buildings_.ElementAt(i);
				
				MapChip chip = mapchips_[building.yi_][building.xi_];
				if (chip.GetBuilding() != building || chip.GetModel() != building.GetModel()) {
					building._remove = true;
				}
			}
			
			Setup(true);
		}

		/// <summary>
		/// Resets the Building counters and sets up fresh exclusion lists, so every building's
		/// combination and product update during this pass shares one exclusion set. The lists are
		/// set back to null afterwards, ending that shared mode.
		/// </summary>
		public void LoadFinish()
		{
			Building._cnt_cmb = 0;
			Building._cnt_syouhin = 0;
			
			Building._exclude_combination_buildings = new Vector<Building>();
			Building._exclude_syouhin_buildings = new Vector<Building>();
			// 初期化
			for (int i = 0; i < buildings_.Size(); i++) {
				Building b = buildings_.ElementAt(i);
				b.UpdateCombinations(b, false);
				b.UpdateSyouhin(b, false, 0, null);
			}
			Log.Info("##### カウント " + Building._cnt_cmb + " " + Building._cnt_cmb2
					 + " " + Building._cnt_syouhin + " " + Building._cnt_syouhin2);
			
			Building._exclude_combination_buildings = null;
			Building._exclude_syouhin_buildings = null;

			for (int i = 0; i < hatakeList_.Size(); ++i) {
				Hatake hatake = hatakeList_.ElementAt(i);
				hatake.UpdateMySeasonBonus();
			}
		}

		/// <summary>
		/// Counts buildings per model inside the lot. Models with a refId_ count under the
		/// referenced model, and TYPE_16_KOUEN1 counts under model 78. For example, two buildings
		/// whose models both have refId_ 5 leave modelTable_[5] at 2. The table is allocated once,
		/// sized to the chip model list.
		/// </summary>
		public void UpdateModelTable()
		{
			if (loading_) return;
			
			if (modelTable_ == null) {
				modelTable_ = new int[apdat_.chipModels_.Length];
			}
			for (int i = 0; i < modelTable_.Length; ++i) {
				modelTable_[i] = 0;
			}
			for (int i = 0; i < buildings_.Size(); ++i) {
				Building building = buildings_.ElementAt(i);
				if (!CheckLot(building.xi_, building.yi_)) continue;
				
				MapChip chip = building.GetMapChip();
				ChipModel chipModel = building.GetModel();
				if (chipModel == null) continue;
				if (chipModel.refId_ != -1) chipModel = apdat_.chipModels_[chipModel.refId_];
				if(chipModel.type_ == ChipModel.TYPE_16_KOUEN1){
					chipModel=apdat_.chipModels_[78];
				}
				int idx = chipModel.id_;
				if (idx != -1) {
					modelTable_[idx]++;
				}
			}
		}
		
		/// <summary>
		/// 建物配置
		/// </summary>
		/// <param name='buildId'>
		/// Build identifier.
		/// </param>
		/// <param name='xi'>
		/// Xi.
		/// </param>
		/// <param name='yi'>
		/// Yi.
		/// </param>
		public MapChip Build(int buildId, int xi, int yi, bool skipConstruction)
		{
			ChipModel model = null;
			int frame = 0;
			if (buildId != -1) { 
				model = apdat_.chipModels_[buildId];
				frame = model.frame_;
			} 
			return Build(buildId, xi, yi, skipConstruction, frame);
		}
		
		/// <summary>
		/// 建物配置
		/// </summary>
		/// <param name='buildId'>
		/// Build identifier.
		/// </param>
		/// <param name='xi'>
		/// Xi.
		/// </param>
		/// <param name='yi'>
		/// Yi.
		/// </param>
		public MapChip Build(int buildId, int xi, int yi, bool skipConstruction, int frame)
		{
			// Id -1 only clears the model of the chip at (xi, yi).
			if (buildId == -1) {
				MapChip chip = mapchips_[yi][xi];
				chip.SetModelId(-1);
				return chip;
			}
			
			ChipModel model = apdat_.chipModels_[buildId];
			// The footprint is anchored at its bottom-right cell (xi, yi): structure cell (x, y)
			// lands on xi−(w−1)+x and yi−(h−1)+y, so a 2x2 model at (10, 5) covers x 9–10 and y
			// 4–5. The loops start at the anchor, so when -1 cells copy the anchor's building,
			// that building already exists. Cells off the grid are skipped.
			for(int y = model.structure_.Length - 1; y >= 0; y--){
				for(int x = model.structure_[y].Length - 1; x >= 0; x--){
					int xi2 = xi - (model.structure_[0].Length - 1) + x;
					int yi2 = yi - (model.structure_.Length - 1) + y;
					if (!CheckDataRange(xi2, yi2)) continue;
					MapChip chip = mapchips_[yi2][xi2];
					// A structure value names the sub-model for that cell. Cells whose sub-model
					// differs from the main model take their frame from structureFrame_ instead of
					// the frame argument.
					if (model.structure_[y][x] != -1) {
						ChipModel model2 = apdat_.chipModels_[model.structure_[y][x]];
						int frame2 = frame;
						if (model2 != model) {
							frame2 = model.structureFrame_[y][x];
						}
						// Each building sub-model gets its own Building, added to buildings_. Only
						// the anchor cell is marked as parentless and records that Building as
						// structBuilding_. Every other cell records the anchor as its parent.
						if (model2.Check(ChipModel.FLAG_BUILDING)) {
							Building building = new Building(this, xi2, yi2);
							building.SetModelId(model2.id_, frame2);
							building.buildWait_ = building.buildMaxWait_ = model2.GetBuildWait();
							buildings_.AddElement(building);
							
							//売店だった時は商品を設定
							if(model2.IsHanbaiShisetsu() && model2.syouhin_!=-1){
								building.syouhin_.RemoveAllElements();
								building.syouhin_.AddElement(new int[]{model2.syouhin_,0});
							}
							mapchips_[yi2][xi2].SetBuilding(building);
							
							if (xi2 == xi && yi2 == yi) {
								mapchips_[yi2][xi2].modelObj_.parentXi_ = -1;
								mapchips_[yi2][xi2].modelObj_.parentYi_ = -1;
								mapchips_[yi2][xi2].modelObj_.structBuilding_ = building;
							} else {
								mapchips_[yi2][xi2].modelObj_.parentXi_ = xi;
								mapchips_[yi2][xi2].modelObj_.parentYi_ = yi;
							}
							// skipConstruction sets the wait to zero so that BuildEnd runs
							// immediately. Otherwise the building keeps its full build wait.
							if (skipConstruction) {
								building.buildWait_ = 0;
							}
							
							if (building.buildWait_ == 0) {
								building.BuildEnd(skipConstruction);
							} 
						} else {
							chip.SetModelId(model2.id_, frame2);
							chip.BuildEnd(true);
							if (model.Check(ChipModel.FLAG_CONTINUE)) {
								chip.SetFrame(GetMergeFrameHatake(xi2, yi2, buildId, null));
							}
						}
					} else {
						Building building = mapchips_[yi][xi].GetBuilding();
						mapchips_[yi2][xi2].modelObj_ = new ModelObject();
						mapchips_[yi2][xi2].modelObj_.parentXi_ = xi;
						mapchips_[yi2][xi2].modelObj_.parentYi_ = yi;
						mapchips_[yi2][xi2].SetBuilding(building);
					}
				}
			}
			// Unique models use up one owned copy, clamped at zero. TYPE_16_KOUEN1 uses slot 78, a
			// model with refId_ uses the referenced slot, and any other model uses its own id.
			// Destruct adds back to the same slot.
			if (model.Check(ChipModel.FLAG_UNIQUE)) {
				if (model.type_ == ChipModel.TYPE_16_KOUEN1) {
					apdat_.haveChipModels_[78] = AppData.ClampMin(apdat_.haveChipModels_[78] - 1, 0);
				} else if (model.refId_ != -1) {
					apdat_.haveChipModels_[model.refId_] = AppData.ClampMin(apdat_.haveChipModels_[model.refId_] - 1, 0);
				} else {
					apdat_.haveChipModels_[model.id_] = AppData.ClampMin(apdat_.haveChipModels_[model.id_] - 1, 0);
				}
			}
			
			// michiZidou_ decides which ground is laid automatically. Values 0 and 1 put
			// ID_4_MERGE_MICHI under the whole footprint. Value 3 lays model 1 along both side
			// edges. Values 2 and 3 also lay model 1 along the centre line(s).
			if (model.michiZidou_ != -1) {
				if (model.michiZidou_ == 0 || model.michiZidou_ == 1) {
					for(int y = 0; y < model.structure_.Length; y++){
						for(int x = 0; x < model.structure_[0].Length; x++){
							int xi2 = xi - (x);
							int yi2 = yi - (y);
							BuildGround(ChipModel.ID_4_MERGE_MICHI, xi2, yi2, true);
						}
					}
				}
				if (model.michiZidou_ == 3) {
					// Frames 0 and 2 run the side strips along y on columns xi and xi−(w−1), from
					// two rows above the anchor to the far edge. The other frames run them along x
					// in the same way.
					if (frame == 0 || frame == 2) {
						for (int i = 2; i < model.structure_.Length; ++i) {
							int xi2 = xi;
							int yi2 = yi - i;
							BuildGround(1, xi2, yi2, true);
							xi2 = xi - (model.GetWidthNum() - 1);
							BuildGround(1, xi2, yi2, true);
						}
					} else {
						for (int i = 2; i < model.structure_[0].Length; ++i) {
							int xi2 = xi - i;
							int yi2 = yi;
							BuildGround(1, xi2, yi2, true);
							yi2 = yi - (model.GetHeightNum() - 1);
							BuildGround(1, xi2, yi2, true);
						}
					}
				}
				if (model.michiZidou_ == 2 || model.michiZidou_ == 3) {
					// With frame 0 or 2 the centre strip runs along y. An odd width uses the
					// single middle column xi−w/2; an even width uses two columns, so width 4
					// covers xi−2 and xi−1. For TYPE_6_EKI2, destructible ground just outside the
					// strip, inside the lot, is removed.
					if (frame == 0 || frame == 2) {
						for(int y = 0; y < model.structure_.Length; y++){
							if (model.GetWidthNum() % 2 != 0) {
								int xi2 = xi - model.GetWidthNum() / 2;
								int yi2 = yi - (y);
								BuildGround(1, xi2, yi2, true);
								if (model.type_ == ChipModel.TYPE_6_EKI2 && (CheckLot(xi2-1, yi2) && mapchips_[yi2][xi2-1].GetUnderStackTopModel().Check(ChipModel.FLAG_DESTRUCT))) DestructGround(mapchips_[yi2][xi2-1]);
								if (model.type_ == ChipModel.TYPE_6_EKI2 && (CheckLot(xi2+1, yi2) && mapchips_[yi2][xi2+1].GetUnderStackTopModel().Check(ChipModel.FLAG_DESTRUCT))) DestructGround(mapchips_[yi2][xi2+1]);
							} else {
								int xi2 = xi - model.GetWidthNum() / 2;
								int yi2 = yi - (y);
								BuildGround(1, xi2, yi2, true);
								if (model.type_ == ChipModel.TYPE_6_EKI2 && (CheckLot(xi2-1, yi2) && mapchips_[yi2][xi2-1].GetUnderStackTopModel().Check(ChipModel.FLAG_DESTRUCT))) DestructGround(mapchips_[yi2][xi2-1]);
								xi2++;
								BuildGround(1, xi2, yi2, true);
								if (model.type_ == ChipModel.TYPE_6_EKI2 && (CheckLot(xi2+1, yi2) && mapchips_[yi2][xi2+1].GetUnderStackTopModel().Check(ChipModel.FLAG_DESTRUCT))) DestructGround(mapchips_[yi2][xi2+1]);
							}
						}
					} else {
						// The same centre-strip rule is applied across y for the other frames,
						// using the height and clearing destructible ground above and below the
						// strip.
						for(int y = 0; y < model.structure_[0].Length; y++){
							if (model.GetHeightNum() % 2 != 0) {
								int xi2 = xi - (y);
								int yi2 = yi - model.GetHeightNum() / 2;
								BuildGround(1, xi2, yi2, true);
								if (model.type_ == ChipModel.TYPE_6_EKI2 && (CheckLot(xi2, yi2-1) && mapchips_[yi2-1][xi2].GetUnderStackTopModel().Check(ChipModel.FLAG_DESTRUCT))) DestructGround(mapchips_[yi2-1][xi2]);
								if (model.type_ == ChipModel.TYPE_6_EKI2 && (CheckLot(xi2, yi2+1) && mapchips_[yi2+1][xi2].GetUnderStackTopModel().Check(ChipModel.FLAG_DESTRUCT))) DestructGround(mapchips_[yi2+1][xi2]);
							} else {
								int xi2 = xi - (y);
								int yi2 = yi - model.GetHeightNum() / 2;
								BuildGround(1, xi2, yi2, true);
								if (model.type_ == ChipModel.TYPE_6_EKI2 && (CheckLot(xi2, yi2-1) && mapchips_[yi2-1][xi2].GetUnderStackTopModel().Check(ChipModel.FLAG_DESTRUCT))) DestructGround(mapchips_[yi2-1][xi2]);
								yi2++;
								BuildGround(1, xi2, yi2, true);
								if (model.type_ == ChipModel.TYPE_6_EKI2 && (CheckLot(xi2, yi2+1) && mapchips_[yi2+1][xi2].GetUnderStackTopModel().Check(ChipModel.FLAG_DESTRUCT))) DestructGround(mapchips_[yi2+1][xi2]);
							}
						}
					}
				}
			}
			 
			return mapchips_[yi][xi];
		}
		
		/// <summary>
		/// 建物配置
		/// </summary>
		/// <param name='buildId'>
		/// Build identifier.
		/// </param>
		/// <param name='xi'>
		/// Xi.
		/// </param>
		/// <param name='yi'>
		/// Yi.
		/// </param>
		public MapChip BuildHatake(int buildId, int xi, int yi, bool skipConstruction, int frame, Hatake connection = null, bool independent = false)
		{
			if (buildId == -1) {
				MapChip chip = mapchips_[yi][xi];
				chip.SetModelId(-1);
				return chip;
			}
			
			ChipModel model = apdat_.chipModels_[buildId];
			if(!model.Check(ChipModel.FLAG_BUILDING)){
				return mapchips_[yi][xi];
			}
			for(int y = model.structure_.Length - 1; y >= 0; y--){
				for(int x = model.structure_[y].Length - 1; x >= 0; x--){
					int xi2 = xi - (model.structure_[0].Length - 1) + x;
					int yi2 = yi - (model.structure_.Length - 1) + y;
					if (!CheckDataRange(xi2, yi2)) continue;
					MapChip chip = mapchips_[yi2][xi2];
					if (model.structure_[y][x] != -1) {
						ChipModel model2 = apdat_.chipModels_[model.structure_[y][x]];
						int frame2 = frame;
						if (model2 != model) {
							frame2 = model.structureFrame_[y][x];
						}
						if (model2.Check(ChipModel.FLAG_BUILDING)) {
							Building building = new Building(this, xi2, yi2);
							building.SetModelId(model2.id_, frame2);
							building.buildWait_ = building.buildMaxWait_ = model2.GetBuildWait();
							buildings_.AddElement(building);
							mapchips_[yi2][xi2].SetBuilding(building);
							// Only the anchor gets model_ set here, along with the parentless
							// marks and structBuilding_.
							if (xi2 == xi && yi2 == yi) {
								mapchips_[yi2][xi2].modelObj_.model_ = model2;
								mapchips_[yi2][xi2].modelObj_.parentXi_ = -1;
								mapchips_[yi2][xi2].modelObj_.parentYi_ = -1;
								mapchips_[yi2][xi2].modelObj_.structBuilding_ = building;
							} else {
								mapchips_[yi2][xi2].modelObj_.parentXi_ = xi;
								mapchips_[yi2][xi2].modelObj_.parentYi_ = yi;
							}
							if (skipConstruction) {
								building.buildWait_ = 0;
							}
							if (building.buildWait_ == 0) {
								building.BuildEnd(skipConstruction);
							} 
							
							// The frame is joined against connection when one is given. An
							// independent building is then forced to frame 14.
							building.SetFrame(GetMergeFrameHatake(xi2, yi2, buildId, connection));

							//孤立
							if (independent) {
								building.SetFrame(14);
							}

							//つなぐ
							if (connection != null) {
								connection.AddBuilding(building);
							} else {
								Building testBuilding = GetMergeTestBuilding(xi2, yi2, buildId, building.hatake_);
								if (independent) {
									Log.Info("########### c " + building.GetName());
									Hatake newHatake = new Hatake();
									newHatake.AddBuilding(building);
									hatakeList_.AddElement(newHatake);
									Log.Info("########### c " + building.GetName() + " " + hatakeList_.Size() + " " + newHatake.buildings_.Size());
								} else if (testBuilding != null) {
									Log.Info("########### d " + building.GetName());
									Hatake connection2 = testBuilding.hatake_;
									testBuilding.hatake_.AddBuilding(building);
									Log.Info("########### d " + building.GetName() + " " + hatakeList_.Size() + " " + connection2.buildings_.Size());
								}
							}
						} 
					} else {
						Building building = mapchips_[yi][xi].GetBuilding();
						mapchips_[yi2][xi2].modelObj_ = new ModelObject();
						mapchips_[yi2][xi2].modelObj_.parentXi_ = xi;
						mapchips_[yi2][xi2].modelObj_.parentYi_ = yi;
						mapchips_[yi2][xi2].SetBuilding(building);
					}
				}
			}
			// Every footprint cell's chip frame is recomputed with model 19's rule against the
			// anchor building's group.
			for(int y = model.structure_.Length - 1; y >= 0; y--){
				for(int x = model.structure_[y].Length - 1; x >= 0; x--){
					int xi2 = xi - (model.structure_[0].Length - 1) + x;
					int yi2 = yi - (model.structure_.Length - 1) + y;
					if (!CheckDataRange(xi2, yi2)) continue;
					MapChip chip = mapchips_[yi2][xi2];
					Building building = mapchips_[yi][xi].GetBuilding();
					int newFrame = GetMergeFrameHatake(xi2, yi2, 19, building.hatake_);
					Log.Info("##### " + newFrame + " " + (building.hatake_ == null));
					mapchips_[yi2][xi2].SetFrame(newFrame);
				}
			}

			
			//まわりの畑も、なるかもしれ
			if (mapchips_[yi][xi].GetBuilding().hatake_ != null && !independent) {
				Vector<Hatake> hatakeList = GetAroundHatake(xi, yi, buildId);
				if (!hatakeList.Contains(mapchips_[yi][xi].GetBuilding().hatake_)) {
					hatakeList.AddElement(mapchips_[yi][xi].GetBuilding().hatake_);
				}
				
				for (int i = 0; i < hatakeList.Size(); ++i) {
					Hatake hatake = hatakeList.ElementAt(i);
					for (int j = 0; j < hatake.buildings_.Size(); ++j) {
						Building building = hatake.buildings_.ElementAt(j);
						building.SetFrame(GetMergeFrameHatake(building.xi_, building.yi_, buildId, building.hatake_));
						for(int y = model.structure_.Length - 1; y >= 0; y--){
							for(int x = model.structure_[y].Length - 1; x >= 0; x--){
								int xi2 = building.xi_ - (model.structure_[0].Length - 1) + x;
								int yi2 = building.yi_ - (model.structure_.Length - 1) + y;
								if (!CheckDataRange(xi2, yi2)) continue;
								MapChip chip = mapchips_[yi2][xi2];
								int newFrame = GetMergeFrameHatake(xi2, yi2, 19, building.hatake_);
								mapchips_[yi2][xi2].SetFrame(newFrame);
							}
						}
					}
				}
			}
			
			// Uses up one unique copy like Build, but has no special case for TYPE_16_KOUEN1.
			if (model.Check(ChipModel.FLAG_UNIQUE)) {
				if (model.refId_ != -1) {
					apdat_.haveChipModels_[model.refId_] = AppData.ClampMin(apdat_.haveChipModels_[model.refId_] - 1, 0);
				} else {
					apdat_.haveChipModels_[model.id_] = AppData.ClampMin(apdat_.haveChipModels_[model.id_] - 1, 0);
				}
			}
			 
			return mapchips_[yi][xi];
		}
		
		/// <summary>
		/// 地面建物
		/// </summary>
		/// <param name='buildId'>
		/// Build identifier.
		/// </param>
		/// <param name='xi'>
		/// Xi.
		/// </param>
		/// <param name='yi'>
		/// Yi.
		/// </param>
		public MapChip BuildGround(int buildId, int xi, int yi, bool skipConstruction)
		{
			ChipModel model = null;
			int frame = 0;
			if (buildId != -1) { 
				model = apdat_.chipModels_[buildId];
				frame = model.frame_;
			} 
			
			return BuildGround(buildId, xi, yi, skipConstruction, frame);
		}
		
		/// <summary>
		/// 建物配置
		/// </summary>
		/// <param name='buildId'>
		/// Build identifier.
		/// </param>
		/// <param name='xi'>
		/// Xi.
		/// </param>
		/// <param name='yi'>
		/// Yi.
		/// </param>
		public MapChip BuildGround(int buildId, int xi, int yi, bool skipConstruction, int frame)
		{
			// Id -1 returns the chip without changes. An anchor outside the lot also leaves the
			// map untouched.
			if (buildId == -1) {
				MapChip chip = mapchips_[yi][xi];
				return chip;
			}
			
			ChipModel model = apdat_.chipModels_[buildId];
			if (!CheckLot(xi, yi)) return mapchips_[yi][xi];
			for(int y = model.structure_.Length - 1; y >= 0; y--){
				for(int x = model.structure_[y].Length - 1; x >= 0; x--){
					int xi2 = xi - (model.structure_[0].Length - 1) + x;
					int yi2 = yi - (model.structure_.Length - 1) + y;
					
					if (!CheckDataRange(xi2, yi2)) continue;
					
					MapChip chip = mapchips_[yi2][xi2];
					ModelObject groundObj = chip.GetUnderStackTop();
					ChipModel bottomGround = chip.GetUnderStackTopModel();
					// If a cell's top ground is an anchor of the same non-lowest model, that
					// ground is destroyed first. Building the same ground twice therefore replaces
					// it instead of stacking a second copy.
					if (groundObj.parentXi_ == -1 && !bottomGround.Check(ChipModel.FLAG_LOWEST) && buildId == bottomGround.id_) {
						//下地と同じ地面の場合は、下地を壊します
						ModelObject bottom = chip.GetUnderStackTop();
						if (bottom.parentXi_ != -1) {
							DestructGround(mapchips_[bottom.parentYi_][bottom.parentXi_]);
						} else {
							DestructGround(chip);
						}
					}
					
					// This reads the old top before the insert. If the old top was a continuing
					// ground, the cell re-merges with its neighbours afterwards, so the joined
					// edges update.
					bool nearMerge = bottomGround != null && bottomGround.Check(ChipModel.FLAG_CONTINUE);
					if (model.structure_[y][x] != -1) {
						chip.InsertUnderStack(buildId, frame, -1, -1, 0);
						// For continuing ground, the frame comes from the anchor's neighbours
						// through GetMergeFrame and is written onto the anchor's new top object.
						if (model.Check(ChipModel.FLAG_CONTINUE)) {
							ModelObject mo = mapchips_[yi][xi].GetUnderStackTop();
							int newFrame = GetMergeFrame(xi, yi, buildId);
							mo = mapchips_[yi][xi].GetUnderStackTop();
							mo.frame_ = newFrame;
						}
					} else {
						chip.InsertUnderStack(buildId, frame, xi, yi, 0);
					}
					
					if (nearMerge) {
						chip.MergeAround();
					}
				}
			}
			
			// Only the anchor re-merges unconditionally at the end. Other cells re-merge only when
			// their old top was continuing.
			mapchips_[yi][xi].MergeAround();
			
			return mapchips_[yi][xi];
		}

		/// <summary>
		/// Computes the joined frame of a continuing ground at (xi, yi) from its direct neighbours'
		/// top ground. Only anchors count; cells pointing to a parent and cells off the grid count
		/// as different. It returns -1 for non-continuing models.
		/// </summary>
		public int GetMergeFrame(int xi, int yi, int modelId)
		{
			MapChip chip = mapchips_[yi][xi];
			if (chip == null) return 0;
			 
			ChipModel model = apdat_.chipModels_[modelId];
			int frame = 0; 
			if (!model.Check(ChipModel.FLAG_CONTINUE)) return -1;
			// 自分自身の方角を見る
			int myFrameCheck = 0;
			for (int d = 0; d < AppData.DIRECT1.Length; ++d) {
				int xi2 = xi + AppData.DIRECT1[d][0];
				int yi2 = yi + AppData.DIRECT1[d][1];
				int myId = model.id_;
				int friendId = -1;
				if(CheckDataRange(xi2, yi2)) {
					ModelObject mo = mapchips_[yi2][xi2].GetUnderStackTop();
					if (mo != null && mo.parentXi_ == -1) {
						friendId = mo.GetModelId();
					}else {
						friendId = -1;
					}
				}
				// Ids 7 and 8 are compared as if they were 1, on both sides, so those grounds join
				// with model 1.
				if (myId == 7 || myId == 8) myId = 1;
				if (friendId == 7 || friendId == 8) friendId = 1;
				// Bit d is set in myFrameCheck when neighbour d differs, and in frame when it
				// matches.
				if (myId != friendId) {
					myFrameCheck |= 1 << d;
				} else {
					frame |= 1 << d;
				}
			}
			
			// For non-river models the result is myFrameCheck−1, or 15 when every neighbour
			// matches. If neighbours 0 and 2 alone differ, myFrameCheck is 5 and the frame is 4.
			if(model.type_ != ChipModel.TYPE_3_MERGE_KAWA){
				{
				int test = 0;
				if(myFrameCheck == 0){
					test = 15;
				}else {
					test = myFrameCheck - 1;
				}
				return test;
				}
			}

			// A river surrounded by matching direct neighbours also checks the diagonals. Each
			// matching diagonal d clears bit d, and the result is 15 plus what remains. With four
			// matching directions, frame starts at 15; if diagonals 0 and 1 also match, that
			// leaves 12, giving 27, while all four matching gives 15.
			if (myFrameCheck == 0) {
				myFrameCheck = 15;
				for (int d = 0; d < RIVER_CHECK.Length; ++ d) {
					int xi2 = xi + RIVER_CHECK[d][0];
					int yi2 = yi + RIVER_CHECK[d][1];
					int myId = model.id_;
					int friendId = -1;
					if(CheckDataRange(xi2, yi2)) {
						ModelObject mo = mapchips_[yi2][xi2].GetUnderStackTop();
						if (mo != null && mo.parentXi_ == -1) {
							friendId = mo.GetModelId();
						} else {
							friendId = -1;
						}
					}
					if (myId == friendId) {
						frame &= ~(1 << d);
					}
				}
				myFrameCheck += frame;
			} else {
				myFrameCheck--;
			}
			return myFrameCheck;

		}

		/// <summary>
		/// Same bit rule as GetMergeFrame, but over buildings. Neighbours are one footprint away in
		/// each direction. Without a connection, neighbours match on chip model id; with one, they
		/// match when their hatake_ or hatakeTemp_ is that group. A result of 15 means every side
		/// matched.
		/// </summary>
		public int GetMergeFrameHatake(int xi, int yi, int modelId, Hatake connection = null)
		{
			MapChip chip = mapchips_[yi][xi];
			if (chip == null) return 0;
			 
			ChipModel model = apdat_.chipModels_[modelId];
			if (!model.Check(ChipModel.FLAG_CONTINUE)) return -1;
			// 自分自身の方角を見る
			int myFrameCheck = 0;
			for (int d = 0; d < AppData.DIRECT1.Length; ++d) {
				int xi2 = xi + AppData.DIRECT1[d][0] * model.GetWidthNum();
				int yi2 = yi + AppData.DIRECT1[d][1] * model.GetHeightNum();
				int myId = model.id_;
				int friendId = -1;
				if(CheckDataRange(xi2, yi2)) {
					Building b = mapchips_[yi2][xi2].GetBuilding();
					if (b == null) {
						friendId = -1;
					} else if (connection == null) {
						friendId = mapchips_[yi2][xi2].GetModelId();
					} else if (b.hatake_ == connection) {
						friendId = myId;
					} else if (b.hatakeTemp_ == connection) {
						friendId = myId;
					}
				}
				if (myId != friendId) {
					myFrameCheck |= 1 << d;
				}
			}
			if (myFrameCheck == 0) {
				return 15;
			}
			return myFrameCheck - 1;
		}

		/// <summary>
		/// Returns the first neighbour building that could join (xi, yi): it must have a group,
		/// either hatake_ or hatakeTemp_, and must match on model id when no connection is given,
		/// or on the group itself when one is. Returns null when there is none or the model does
		/// not continue.
		/// </summary>
		public Building GetMergeTestBuilding(int xi, int yi, int modelId, Hatake connection = null)
		{
			MapChip chip = mapchips_[yi][xi];
			if (chip == null) return null;
			 
			ChipModel model = apdat_.chipModels_[modelId];
			if (!model.Check(ChipModel.FLAG_CONTINUE)) return null;
			// 自分自身の方角を見る
			if (model.id_ == 18) {
				for (int d = 0; d < DIRECT_SAKU.Length; ++d) {
					int xi2 = xi + DIRECT_SAKU[d][0];
					int yi2 = yi + DIRECT_SAKU[d][1];
					if(!CheckDataRange(xi2, yi2)) continue;

					Building b = mapchips_[yi2][xi2].GetBuilding();
					if (b == null) continue;
						
					// どっちかくっつけばよし
					if (b.hatake_ == null && b.hatakeTemp_ == null) continue;
					if (connection == null) {
						if (model.id_ == mapchips_[yi2][xi2].GetModelId()) {
							return b;
						}
					} else if (connection == b.hatake_ || connection == b.hatakeTemp_) {
						return b;
					}
				}
			} else {
				for (int d = 0; d < AppData.DIRECT1.Length; ++d) {
					int xi2 = xi + AppData.DIRECT1[d][0] * model.GetWidthNum();
					int yi2 = yi + AppData.DIRECT1[d][1] * model.GetHeightNum();
					if(!CheckDataRange(xi2, yi2)) continue;

					Building b = mapchips_[yi2][xi2].GetBuilding();
					if (b == null) continue;
						
					// どっちかくっつけばよし
					if (b.hatake_ == null && b.hatakeTemp_ == null) continue;
					if (connection == null) {
						if (model.id_ == mapchips_[yi2][xi2].GetModelId()) {
							return b;
						}
					} else if (connection == b.hatake_ || connection == b.hatakeTemp_) {
						return b;
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Collects the distinct groups of neighbouring buildings that share the model id. The
		/// neighbour offsets are chosen the same way as in GetMergeTestBuilding.
		/// </summary>
		public Vector<Hatake> GetMergeTestHatakeList(int xi, int yi, int modelId)
		{
			Vector<Hatake> retList = new Vector<Hatake>();
			MapChip chip = mapchips_[yi][xi];
			if (chip == null) return null;
			 
			ChipModel model = apdat_.chipModels_[modelId];
			if (!model.Check(ChipModel.FLAG_CONTINUE)) return null;
			// 自分自身の方角を見る
			if (model.id_ == 18) {
				for (int d = 0; d < DIRECT_SAKU.Length; ++d) {
					int xi2 = xi + DIRECT_SAKU[d][0];
					int yi2 = yi + DIRECT_SAKU[d][1];
					if(!CheckDataRange(xi2, yi2)) continue;
					
					Building b = mapchips_[yi2][xi2].GetBuilding();
					if (b == null) continue;
					
					if (b.hatake_ == null) continue;
					if (model.id_ == mapchips_[yi2][xi2].GetModelId() && !retList.Contains(b.hatake_)) {
						retList.AddElement(b.hatake_);
					}
				}
			} else {
				for (int d = 0; d < AppData.DIRECT1.Length; ++d) {
					int xi2 = xi + AppData.DIRECT1[d][0] * model.GetWidthNum();
					int yi2 = yi + AppData.DIRECT1[d][1] * model.GetHeightNum();
					if(!CheckDataRange(xi2, yi2)) continue;
					
					Building b = mapchips_[yi2][xi2].GetBuilding();
					if (b == null) continue;
						
					// どっちかくっつけばよし
					if (b.hatake_ == null && b.hatakeTemp_ == null) continue;
					if (model.id_ == mapchips_[yi2][xi2].GetModelId() && !retList.Contains(b.hatake_)) {
						retList.AddElement(b.hatake_);
					}
				}
			}
			return retList;
		}

		public void Destruct(MapChip chip)
		{
			Destruct(chip, true);
		}
		
		/// <summary>
		/// Removes the whole structure that the chip belongs to. A cell that points to a parent is
		/// redirected to its anchor first, and a structure building's model sets the footprint
		/// size.
		/// </summary>
		public void Destruct(MapChip chip, bool smoke)
		{
			if(chip.modelObj_ != null && chip.modelObj_.parentXi_ != -1) {
				chip = mapchips_[chip.modelObj_.parentYi_][chip.modelObj_.parentXi_];
			}
			
			int frame = chip.GetFrame();
			ChipModel model = chip.GetModel();
			
			if (chip.GetStructBuilding() != null) {
				model = chip.GetStructBuilding().GetModel();
			}
			
			if (model != null) {
				for(int y = 0; y < model.structure_.Length; y++){
					for(int x = 0; x < model.structure_[y].Length; x++){
						int xi = chip.xi_ - (model.structure_[y].Length - 1) + x;
						int yi = chip.yi_ - (model.structure_.Length - 1) + y;
						MapChip chip1 = mapchips_[yi][xi];
						// The structure's own Building is removed from buildings_. Each cell's
						// building (or the bare chip) then runs DestructEnd with the smoke flag.
						if (chip1.modelObj_ != null && chip1.modelObj_.structBuilding_ != null) {
							buildings_.RemoveElement(chip1.modelObj_.structBuilding_);
						}
						Building building = chip1.GetBuilding();
						if (building != null) {
							building.DestructEnd(smoke);
						} else {
							chip1.DestructEnd(smoke);
						}
					}
				}
				// Undoes the automatic ground that Build laid. Value 3 removes its side strips.
				// Values other than 2 and 3 remove the ground under the whole footprint. The
				// centre strips of values 2 and 3 are left in place.
				if (model.michiZidou_ != -1) {
					if (model.michiZidou_ == 3) {
						if (frame == 0 || frame == 2) {
							for (int i = 2; i < model.structure_.Length; ++i) {
								int xi = chip.xi_;
								int yi = chip.yi_ - i;
								DestructGround(mapchips_[yi][xi]);
								xi = chip.xi_ - (model.GetWidthNum() - 1);
								DestructGround(mapchips_[yi][xi]);
							}
						} else {
							for (int i = 2; i < model.structure_[0].Length; ++i) {
								int xi = chip.xi_ - i;
								int yi = chip.yi_;
								DestructGround(mapchips_[yi][xi]);
								yi = chip.yi_ - (model.GetHeightNum() - 1);
								DestructGround(mapchips_[yi][xi]);
							}
						}
					}
					if (model.michiZidou_ == 2 || model.michiZidou_ == 3) {
					} else {
						for(int y = 0; y < model.structure_.Length; y++){
							for(int x = 0; x < model.structure_[y].Length; x++){
								int xi = chip.xi_ - (x);
								int yi = chip.yi_ - (y);
								DestructGround(mapchips_[yi][xi]);
							}
						}
					}
				}
				// Returns one unique copy to the same slot that Build took it from.
				if (model.Check(ChipModel.FLAG_UNIQUE)) {
					if (model.type_ == ChipModel.TYPE_16_KOUEN1) {
						apdat_.haveChipModels_[78]++;
					} else if (model.refId_ != -1) {
						apdat_.haveChipModels_[model.refId_]++;
					} else {
						apdat_.haveChipModels_[model.id_]++;
					}
				}
				
			}
			// Outside loading, buildings within range 2 refresh their combinations and products,
			// skipping the removed anchor's cell. Hatake removals skip this here, because
			// DestructHatake refreshes its surroundings itself.
			if (!loading_) {
				// まわりの物件をUpdateCombinationsする
				if (model == null || model.type_ != ChipModel.TYPE_4_HATAKE) {
					FastVector around = apdat_.GetAroundBuilding(chip.map_, chip.xi_, chip.yi_, 2, chip.GetModel());
					if (around != null) {
						for (int i = 0; i < around.Size(); ++ i) {
							Building b = (Building)around.ElementAt(i);
							if (chip.xi_ == b.xi_ && chip.yi_ == b.yi_) {
								continue;
							}
							b.UpdateCombinations(null, false);
							b.UpdateSyouhin(false);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Pops the top ground from every cell of its footprint, after redirecting to the ground's
		/// anchor. Each cell and its direct neighbours re-merge using the model's width, so the
		/// joined edges around the hole update.
		/// </summary>
		public void DestructGround(MapChip chip)
		{
			ModelObject groundObj = chip.GetUnderStackTop();
			
			if (groundObj.parentXi_ != -1) {
				chip = mapchips_[groundObj.parentYi_][groundObj.parentXi_];
			}
			ChipModel model = chip.GetUnderStackTopModel();
			if (model != null) {
				for(int y = 0; y < model.structure_.Length; y++){
					for(int x = 0; x < model.structure_[y].Length; x++){
						int xi = chip.xi_ - (model.structure_[y].Length - 1) + x;
						int yi = chip.yi_ - (model.structure_.Length - 1) + y;
						MapChip chip1 = mapchips_[yi][xi];
						chip1.RemoveUnderStack(0);
						chip1.MergeAround(model.GetWidthNum());
						for(int d = 0; d < AppData.DIRECT1.Length; ++d){
							int xi2 = xi + AppData.DIRECT1[d][0];
							int yi2 = yi + AppData.DIRECT1[d][1];
							if (CheckDataRange(xi2, yi2)) {
								mapchips_[yi2][xi2].MergeAround(model.GetWidthNum());
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the Hatake cells listed as [x, y] pairs and splits what is left of their group
		/// into connected groups. The first pair must be an anchor, or nothing happens. Humans
		/// whose camera building is being destroyed lose that link first.
		/// </summary>
		public void DestructHatake(Vector pos_list, bool changechip = true)
		{
			int[] pos = (int[])pos_list.FirstElement();
			
			MapChip c = mapchips_[pos[1]][pos[0]];
			
			if (c.GetParentXi() != -1) return;
			
			ChipModel model = c.GetModel();
			if (c.GetBuilding() != null) {
				model = c.GetBuilding().GetModel();
			}
			
			Hatake hatake = null;
			if (c.GetBuilding() != null) {
				hatake = c.GetBuilding().hatake_;
			}
			
			//全部のマップチップを破壊する
			for (int k = 0; k < pos_list.Size(); k++) {
				int[] p = (int[])pos_list.ElementAt(k);
				MapChip chip = mapchips_[p[1]][p[0]];
				Building building = chip.GetBuilding();
				for (int q = 0; q < apdat_.humans_.Size(); q++) {
					Human human = apdat_.humans_.ElementAt(q);
					if (human.cameraBuilding_ == building) {
						human.cameraBuilding_ = null;
					}
				}
				Destruct(chip);
			}
			
			//他の畑を破壊させない
			Vector<Building> hatakeBuildings = new Vector<Building>();
			// Surviving members keep a link to the old group through hatakeTemp_. RemoveHatake
			// clears every hatake_, so without this the neighbour searches that accept hatakeTemp_
			// could not find the survivors.
			for (int i = 0; i < hatake.buildings_.Size(); i++) {
				Building b = hatake.buildings_.ElementAt(i);
				
				bool match = true;
				for (int k = 0; k < pos_list.Size(); k++) {
					int[] p = (int[])pos_list.ElementAt(k);
					if (b.xi_ == p[0] && b.yi_ == p[1]) {
						match = false;
						break;
					}
				}
				if (!match) continue;
				
				hatakeBuildings.AddElement(b);
				b.hatakeTemp_ = hatake;
				Log.Info("###### faaa " + i + " " + b.xi_ + " " + b.yi_ + " " + b.GetFrame());
			}
			
			RemoveHatake(hatake);
			
			// Survivor frames are redrawn against the old group through hatakeTemp_, so they show
			// the gap left by the removed pieces.
			for (int i = 0; i < hatakeBuildings.Size(); i++) {
				Building b = hatakeBuildings.ElementAt(i);
				int newFrame = GetMergeFrameHatake(b.xi_, b.yi_, b.GetModelId(), hatake);
				Log.Info("###### fbbb " + i + " " + b.xi_ + " " + b.yi_ + " " + newFrame);
				b.GetMapChip().SetFrame(newFrame);
				b.SetFrame(newFrame);
			}

			//畑を作る
			for (int i = 0; i < hatakeBuildings.Size(); i++) {
				Building b = hatakeBuildings.ElementAt(i);
				int frame = b.GetFrame();
				Log.Info("###### fbbb " + i + " " + b.xi_ + " " + b.yi_ + " " + frame);
				Building testBuilding = GetMergeTestBuilding(b.xi_, b.yi_, model.id_, hatake);
				
				// A survivor with no grouped neighbour gets a new group copying the old data,
				// state, frame and kenkou_.
				if (testBuilding == null) {
					Log.Info("########### e " + b.GetName() + " " + JSystem.CurrentTimeMillis());
					
					Hatake newHatake = new Hatake();
					newHatake.SetHatakeData(hatake.data_, true);
					newHatake.state_ = hatake.state_;
					newHatake.frame_ = hatake.frame_;
					newHatake.kenkou_ = hatake.kenkou_;
					
					newHatake.buildings_.AddElement(b);
					b.hatake_ = newHatake;
					hatakeList_.AddElement(newHatake);
					Log.Info("########### e " + b.GetName() + " " + hatakeList_.Size() + " " + newHatake.buildings_.Size() + " " + JSystem.CurrentTimeMillis());
				} else {
					Hatake connection = null;
					if (testBuilding != null) {
						connection = testBuilding.hatake_;
					}
					// Otherwise a neighbour's group is reused. If the neighbour has only the
					// temporary link, a breadth-first walk over adjacent survivors of the same
					// model looks for one already given a new group, and a new group is created if
					// none is found. Survivors that touch therefore end up sharing one group.
					if (connection == null) {
						Vector<Building> processedBuildings = new Vector<Building>();
						Vector<Building> processBuildings = new Vector<Building>();
						processBuildings.AddElement(b);
						while (processBuildings.Size() > 0 && connection == null) {
							Building b2 = processBuildings.FirstElement();
							processBuildings.RemoveElementAt(0);
							processedBuildings.AddElement(b2);

							if (b2.GetModelId() != model.id_) continue;

							Vector<Building> around2 = GetAroundHatakeBuilding(b2.xi_, b2.yi_, model.id_, processedBuildings, hatake);
							for (int j = 0; j < around2.Size(); j++) {
								Building b3 = around2.ElementAt(j);
								if (b3.hatake_ != null) {
									connection = b3.hatake_;
									break;
								} else {
									if (!processBuildings.Contains(b3)) {
										processBuildings.AddElement(b3);
									}
								}
							}
						}
						if (connection == null) {
							connection = new Hatake();
							connection.SetHatakeData(hatake.data_, true);
							connection.state_ = hatake.state_;
							connection.frame_ = hatake.frame_;
							connection.kenkou_ = hatake.kenkou_;
						}
					}
					Log.Info("########### f " + b.GetName() + " " + JSystem.CurrentTimeMillis());
					
					connection.buildings_.AddElement(b);
					b.hatake_ = connection;
					if (!hatakeList_.Contains(connection)) {
						hatakeList_.AddElement(connection);
					}
					
					Log.Info("########### f " + b.GetName() + " " + hatakeList_.Size() + " " + connection.buildings_.Size() + " " + JSystem.CurrentTimeMillis());
				}
			}
			
			Log.Info("########### f " + hatakeBuildings.Size() + " " + JSystem.CurrentTimeMillis());

			// The temporary links are dropped only after every survivor has a group, so the walks
			// above can still follow them.
			for (int i = 0; i < hatakeBuildings.Size(); i++) {
				Building b = hatakeBuildings.ElementAt(i);
				b.hatakeTemp_ = null;
			}
			
			Vector<Hatake> list = new Vector<Hatake>();
			
			for (int i = 0; i < hatakeBuildings.Size(); i++) {
				Building b = hatakeBuildings.ElementAt(i);
				if (!list.Contains(b.hatake_)) {
					list.AddElement(b.hatake_);
				}
				ChipModel model2 = b.GetModel();
				for (int d = model2.structure_.Length - 1; d >= 0; --d) {
					for (int j = model2.structure_[d].Length - 1; j >= 0; --j) {
						int xi2 = b.xi_ - (model2.structure_[0].Length - 1) + j;
						int yi2 = b.yi_ - (model2.structure_.Length - 1) + d;
						if (!CheckDataRange(xi2, yi2)) continue;
						MapChip chip1 = mapchips_[yi2][xi2];
						int newFrame = GetMergeFrameHatake(xi2, yi2, 19, b.hatake_);
						mapchips_[yi2][xi2].SetFrame(newFrame);
					}
				}
			}

			// Shared exclusion lists are in place while survivors and every building within range
			// 2 of each removed cell refresh their combinations and products.
			Building._exclude_combination_buildings = new Vector<Building>();
			Building._exclude_syouhin_buildings = new Vector<Building>();
			// 初期化
			for (int i = 0; i < hatakeBuildings.Size(); i++) {
				Building b = hatakeBuildings.ElementAt(i);
				b.UpdateCombinations(null, false);
				b.UpdateSyouhin(false);
			}
			
			Vector<Building> around = new Vector<Building>();
			for (int k = 0; k < pos_list.Size(); k++) {
				int[] p = (int[])pos_list.ElementAt(k);
				MapChip chip = mapchips_[p[1]][p[0]];
				int[] t = apdat_.GetAroundRect2(this, p[0], p[1], 2, null);
				around.RemoveAllElements();
				//移送固定のまわりも更新
				for(int j = t[1]; j <= t[3]; j++){
					for(int i = t[0]; i <= t[2]; i++){
						int xi = i;
						int yi = j;
						if (!CheckLot(xi, yi)) continue;
						MapChip c2 = mapchips_[yi][xi];
						Building b = c2.GetBuilding(true);
						if (b != null && !around.Contains(b)) {
							around.AddElement(b);
						}
						
					}
				}
				for (int i = 0; i < around.Size(); i++) {
					Building b = around.ElementAt(i);
					b.UpdateCombinations(null, false);
					b.UpdateSyouhin(false);
				}
			}
			
			Building._exclude_combination_buildings = null;
			Building._exclude_syouhin_buildings = null;

			{
				// The old group's animals lose their home and are dismissed. The loop runs
				// backwards because Dismissal may remove entries from the list.
				for (int i = hatake.animals_.Size() - 1; i >= 0; i--) {
					Human animal = hatake.animals_.ElementAt(i);
					animal.home_ = null;
					animal.Dismissal();
				}
			}
		}
		
		/// <summary>
		/// Returns the distinct groups of the buildings that GetAroundHatakeBuilding finds.
		/// </summary>
		public Vector<Hatake> GetAroundHatake(int xi, int yi, int modelId, Vector<Building> exclude = null, Hatake connection = null)
		{
			Vector<Hatake> ret = new Vector<Hatake>();
			Vector<Building> buildings = GetAroundHatakeBuilding(xi, yi, modelId, exclude, connection);
			for (int i = 0; i < buildings.Size(); i++) {
				Building b = buildings.ElementAt(i);
				if (!ret.Contains(b.hatake_)) {
					ret.AddElement(b.hatake_);
				}
			}
			return ret;
		}
		
		//周りの畑を取得
		public Vector<Building> GetAroundHatakeBuilding(int xi, int yi, int modelId, Vector<Building> exclude = null, Hatake connection = null)
		{
			Vector<Building> retList = new Vector<Building>();
			MapChip chip = mapchips_[yi][xi];
			if (chip == null) return null;
			 
			ChipModel model = apdat_.chipModels_[modelId];
			if (!model.Check(ChipModel.FLAG_CONTINUE)) return null;
			 
			 
			int[][] direct = AppData.DIRECT1;
			if (model.id_ == 18) direct = DIRECT_SAKU; 
			for (int d = 0; d < direct.Length; ++d) {
				int xi2 = xi + direct[d][0];
				int yi2 = yi + direct[d][1];
				
				if(!CheckDataRange(xi2, yi2)) continue;
					
				Building b = mapchips_[yi2][xi2].GetBuilding();
				if (b == null) continue;
					
				// どっちかくっつけばよし
				if (b.hatake_ == null && b.hatakeTemp_ == null) continue;
					
				if (retList.Contains(b)) continue;
					
				if (connection == null) {
					if (model.id_ == mapchips_[yi2][xi2].GetModelId()) {
						if (exclude == null || !exclude.Contains(b)) {
							retList.AddElement(b);
						}
					}
				} else if (connection == b.hatake_ || connection == b.hatakeTemp_) {
					if (exclude == null || !exclude.Contains(b)) {
						retList.AddElement(b);
					}
				}
			}
			return retList;
		}
		
		/// <summary>
		/// Allocates the flood grid once for the current size, resets every node, then floods from
		/// the entrance building nearest (0, 0) inside the lot. The cached flag is set around the
		/// search, so every later call returns this result until the next refresh.
		/// </summary>
		public void RefreshRouteMapDFS()
		{
			int width = GetWidthNum();
			int height = GetHeightNum();
			if (_routeMapDFS == null) {
				_routeMapDFS = JTool.MakeArray<int[][][]>(new int[]{height, width, 8});
			}
			for (int j = 0; j < height; ++j) {
				for (int i = 0; i < width; ++i) {
					int[] node = _routeMapDFS[j][i];
					node[0] = int.MaxValue;
					node[2] = i;
					node[3] = j;
					node[4] = -1;
					node[5] = -1;
					node[6] = 0;
				}
			}
			
			Building b = GetNearIriguchi(0,0);
			_updated_route_map_dfs = false;
			GetRouteMapDFS(b.xi_, b.yi_, true);
			_updated_route_map_dfs = true;
		}
		
		//試験栽培状態の時とか、マップの外から始めて入口のルートを調べる用
		public int[][][] GetRouteMapDFS(int xi, int yi)
		{
			return GetRouteMapDFS(xi, yi, true);
		}
		public int[][][] GetRouteMapDFS(int xi, int yi, bool lotOnly)
		{
			return GetRouteMapDFS(xi, yi, int.MaxValue, null, lotOnly, false);
		}
		public int[][][] GetRouteMapDFS(int xi, int yi, bool lotOnly, bool force)
		{
			return GetRouteMapDFS(xi, yi, int.MaxValue, null, lotOnly, force);
		}
		/// <summary>
		/// Level-by-level flood despite the name. Each outer pass drains the current frontier, so
		/// node[0] becomes the number of rounds needed to reach that cell. A cell is marked visited
		/// when first inspected, pass or fail. A cell refused from one neighbour therefore stays
		/// closed even if another neighbour's rules would let it in.
		/// </summary>
		public int[][][] GetRouteMapDFS(int xi, int yi, int max, int[][][] nodeMap, bool lotOnly, bool force)
		{
			if (nodeMap == null) {
				nodeMap = _routeMapDFS;
			}
			
			if (_updated_route_map_dfs) {
				return _routeMapDFS;
			}

			nodeMap[yi][xi][0] = 0;
			nodeMap[yi][xi][6] = 1;
			int cost = 1;
				
			// routeQueue_ is a 256-slot ring shared with _getRouteMap. Both searches reset its
			// index and size on entry, and the frontier must fit in those slots.
			routeQueueIndex_ = 0;
			routeQueue_[routeQueueIndex_] = nodeMap[yi][xi];
			routeQueueSize_ = 1;

			int[] lot = new int[]{lotLeft_, lotTop_, lotRight_, lotBottom_};
			// With lotOnly false, the bounds grow to include every appear point, so gates outside
			// the lot can be reached.
			if (!lotOnly) {
				for (int j = 0; j < appearPoints_.Length; ++j) {
					int[] pos = appearPoints_[j];
					if (pos[0] < lot[0]) lot[0] = pos[0];
					if (pos[0] > lot[2]) lot[2] = pos[0];
					if (pos[1] < lot[1]) lot[1] = pos[1];
					if (pos[1] > lot[3]) lot[3] = pos[1];
				}
			}
			
			while (routeQueueSize_ > 0) {
				int size = routeQueueSize_;
				for (int j = 0; j < size; ++j) {
					int[] current = routeQueue_[routeQueueIndex_];
					routeQueueIndex_ = (routeQueueIndex_ + 1) % routeQueue_.Length;
					routeQueueSize_--;
					
					Building building2 = mapchips_[current[3]][current[2]].GetBuilding(true);
					for (int d = 0; d < AppData.DIRECT1.Length; ++d) {
						int xi2 = current[2] + AppData.DIRECT1[d][0];
						int yi2 = current[3] + AppData.DIRECT1[d][1];
						if (xi2 < lot[0] || lot[2] < xi2 || yi2 < lot[1] || lot[3] < yi2) continue;
						int[] node = nodeMap[yi2][xi2];
						
						if (node[6] == 1) continue;
						
						MapChip chip = mapchips_[yi2][xi2];

						Building b = chip.GetBuilding();
						ChipModel chipModel = chip.GetModel();
						if (chipModel == null) {
							chipModel = chip.GetUnderStackTopModel();
						}
						// A cell under construction blocks unless it is the c3 override cell. The
						// default rule needs FLAG_WALK on the chip model or, with no chip model,
						// on the top ground. The branches below override both.
						bool ok = !((c3xi_ != xi2 || c3yi_ != yi2) && chip.IsConstructing());
						
						if(chipModel==null || !chipModel.Check(ChipModel.FLAG_WALK)) {
							ok = false;
						}
						// TYPE_6_EKI2 buildings are passable except on their two edge columns
						// (frame 0) or edge rows (other frames).
						if (chipModel != null && (chipModel.type_ == ChipModel.TYPE_6_EKI2)) {
							ok = true;
							if (b.GetFrame() == 0) {
								if (xi2 == b.xi_ || xi2 == b.xi_ - (chipModel.GetWidthNum() - 1)) {
									//地面（坂とか駅とか)はとおらない
									ok = false;
								}
							} else {
								if (yi2 == b.yi_ || yi2 == b.yi_ - (chipModel.GetHeightNum() - 1)) {
									//地面（坂とか駅とか)はとおらない
									ok = false;
								}
							}
						} else if (chipModel != null && chipModel.michiZidou_ == 3) {
							ok = true;
							if (b.GetFrame() == 0) {
								if (xi2 == b.xi_ || xi2 == b.xi_ - (chipModel.GetWidthNum() - 1)) {
									if (yi2 == b.yi_ || yi2 == b.yi_ - 1) {
										//地面（坂とか駅とか)はとおらない
										ok = false;
									}
								}
							} else {
								if (yi2 == b.yi_ || yi2 == b.yi_ - (chipModel.GetHeightNum() - 1)) {
									if (xi2 == b.xi_ || xi2 == b.xi_ - 1) {
										ok = false;
									}
								}
							}
						} else if (chipModel != null && !chip.IsConstructing() && b == building2 && chipModel.michiZidou_ == 0) {
							//歩道だけ
							ok = true;
							if (xi2 != b.xi_ && yi2 != b.yi_ && xi2 != b.xi_ - 1 && yi2 != b.yi_ - 1) {
								ok = false;
							}
						} else if (chipModel != null && chipModel.michiZidou_ == 0) {
							//歩道だけ
							ok = true;
							if (xi2 != b.xi_ && yi2 != b.yi_) {
								ok = false;
							}
						} else if (chipModel != null && chipModel.michiZidou_ == 1) {
							ok = true;
							if (b.GetFrame() == 3) {
								if (xi2 != b.xi_) {
									ok = false;
								}
							} else if (b.GetFrame() == 0) {
								if (yi2 != b.yi_) {
									ok = false;
								}
							} else if (b.GetFrame() == 1) {
								if (xi2 != b.xi_ - (chipModel.GetWidthNum() - 1)) {
									ok = false;
								}
							} else if (b.GetFrame() == 2) {
								if (yi2 != b.yi_ - (chipModel.GetHeightNum() - 1)) {
									ok = false;
								}
							}
							
						} else if(chipModel != null && chipModel.Check(ChipModel.FLAG_BUILD_ON_ROAD)) {
							//地下道発生装置
							ok = true;
						} else if (b != null && b.hatake_ != null && building2 != null) {
							//繋がっているかチェック
							if (building2.hatake_ != null && building2.hatake_ == b.hatake_) {
								ok = true;
							}
						}
						
						if (ok) {
							node[4] = current[2];
							node[5] = current[3];
								
							node[0] = cost * 1;
							node[6] = 1;
							
							routeQueue_[(routeQueueIndex_ + routeQueueSize_) % routeQueue_.Length] = node;
							routeQueueSize_++;
							
						} else {
							node[6] = 1;
							node[0] = int.MaxValue;
						}
					}
				}
				// cost is the round number given to cells found in the next pass. With max at
				// int.MaxValue, the loop ends only when the frontier empties.
				cost++;
				if(cost >= max) break;
			}

			// A start cell that is not itself walkable is reported as unreached.
			if (!mapchips_[yi][xi].Check(ChipModel.FLAG_WALK)) {
				nodeMap[yi][xi][0] = int.MaxValue;
			}
			
			return nodeMap;
		}

		/// <summary>
		/// Node grid for the cost-ordered search: slot 0 is the cost so far, slot 1 that cost plus
		/// the estimate, slots 2–5 are position and predecessor, slot 6 marks popped nodes and slot
		/// 7 marks queued nodes.
		/// </summary>
		private int[][][] routeMap_;
		private int[][] routeQueue_ = new int[256][];
		private int routeQueueIndex_;
		private int routeQueueSize_;
		public Vector<MapHistory> history_;
		/// <summary>
		/// One history line: text, a human, an optional yuudou id and an amount. frame_ counts from
		/// the fade start at 100 to the end at 116, and HISTORY_LIMIT is how many entries stay
		/// without fading.
		/// </summary>
		public class MapHistory
		{
			public int frame_;
			public String text_;
			public Human human_;
			public int hid_;
			public int yuudouId_;
			public int money_;
			public const int FRAME_FEEDOUT_START = 100;
			public const int FRAME_END = 100 + 16;
			public const int HISTORY_LIMIT = 4;
			
			public MapHistory()
			{
			}
			/// <summary>
			/// A yuudouId_ of -1 means the entry is not tied to anything. The insert and remove
			/// methods below use it as a key.
			/// </summary>
			public MapHistory(String text, Human human, int yuudouId = -1, int money = 0)
			{
				this.text_ = text;
				this.human_ = human;
				this.yuudouId_ = yuudouId;
				this.money_ = money;
			}
			/// <summary>
			/// The human is saved by id, or -1 when there is none. Deserialize only fills hid_, and
			/// DeserializeFinal looks the human up again.
			/// </summary>
			public void Serialize(OutputStream os)
			{
				StreamUtil.WriteString(os, text_);
				StreamUtil.WriteInt(os, frame_);
				int hid = -1;
				if (human_ != null) hid = human_.id_;
				StreamUtil.WriteInt(os, hid);
				StreamUtil.WriteInt(os, yuudouId_);
				StreamUtil.WriteInt(os, money_);
			}
			public void Deserialize(InputStream stream)
			{
				text_ = StreamUtil.ReadString(stream);
				frame_ = StreamUtil.ReadInt(stream);
				hid_ = StreamUtil.ReadInt(stream);
				yuudouId_ = StreamUtil.ReadInt(stream);
				money_ = StreamUtil.ReadInt(stream);
			}
		}

		/// <summary>
		/// Runs the cost-ordered search. If force is set and the finished map leaves no reachable
		/// cell next to the target, it logs the endpoints (queueType and human appear only in this
		/// log), prints the cost grid and searches once more with c3Type_ 1. The finally block
		/// restores every c3 field.
		/// </summary>
		public int[][][] GetRouteMap(int xi1, int yi1, int xi2, int yi2, int priorityDir, bool force, int queueType, Human human = null, int searchLeft = -1, int searchTop = -1, int searchRight = -1, int searchBottom = -1)
		{
			try {
				int[][][] ret = _getRouteMap(xi1, yi1, xi2, yi2, priorityDir);
				if (force && xi2 != -1 && yi2 != -1) {
					int[] next = apdat_.GetNearNeighborNode(ret, xi2, yi2);
					if (next == null) {
						MapChip c1 = mapchips_[yi1][xi1];
						MapChip c2 = mapchips_[yi2][xi2];
						if (c1.GetModel() != null && c2.GetModel() != null) {
							Log.Info("### 失敗 ### " + c1.GetModel().name_ + " " + c2.GetModel().name_ + " " + xi1 + " " + yi1 + " " + xi2 + " " + yi2 + " " + queueType + " " + (human != null ? human.name_ : ""));
						} else if (c2.GetModel() != null) {
							Log.Info("### 失敗 ### " + c2.GetModel().name_ + " " + xi1 + " " + yi1 + " " + xi2 + " " + yi2 + " " + queueType + " " + (human != null ? human.name_ : ""));
						} else {
							Log.Info("### 失敗 ### " + xi1 + " " + yi1 + " " + xi2 + " " + yi2 + " " + queueType + " " + (human != null ? human.name_ : ""));
						}
						PrintRouteNode(ret);
						c3Type_ = 1;
						ret = _getRouteMap(xi1, yi1, xi2, yi2, priorityDir);
					}
				}
				return ret;
			} finally {
				c3Type_ = 0;
				c3xi_ = -1;
				c3yi_ = -1;
				c3PriorityIndoor_ = false;
			}
		}
		
		/// <summary>
		/// Best-first search ordered by node[1]. When a target is given, the estimate is the
		/// Manhattan distance to it. Nodes are reset only inside the lot, or the given bounds, so
		/// nodes outside keep old values. Popping the target ends the search early.
		/// </summary>
		private int[][][] _getRouteMap(int xi1, int yi1, int xi2, int yi2, int priorityDir, int searchLeft = -1, int searchTop = -1, int searchRight = -1, int searchBottom = -1)
		{
			int width = GetWidthNum();
			int height = GetHeightNum();
			if (routeMap_ == null) {
				routeMap_ = JTool.MakeArray<int[][][]>(new int[]{height, width, 8});
			}
			
			int left = lotLeft_;
			int top = lotTop_;
			int right = lotRight_;
			int bottom = lotBottom_;
			if (searchLeft != -1) {
				left = searchLeft;
				top = searchTop;
				right = searchRight;
				bottom = searchBottom;
			}
				
			for (int j = top; j <= bottom; ++j) {
				for (int i = left; i <= right; ++i) {
					int[] node = routeMap_[j][i];
					node[0] = int.MaxValue;
					node[1] = int.MaxValue;
					node[2] = i;
					node[3] = j;
					node[4] = -1;
					node[5] = -1;
					node[6] = 0;
					node[7] = 0;
				}
			}
			
			routeMap_[yi1][xi1][0] = 0;
			routeMap_[yi1][xi1][1] = 0;
				
			routeQueueIndex_ = 0;
			routeQueue_[routeQueueIndex_] = routeMap_[yi1][xi1];
			routeQueueSize_ = 1;
				
			
			MapChip chip = mapchips_[yi1][xi1];


			int[] lot = new int[]{lotLeft_, lotTop_, lotRight_, lotBottom_};
			// When the start and target lie in the same building, the search is kept inside that
			// building's footprint.
			if (xi2 != -1) {
				Building b = mapchips_[yi1][xi1].GetBuilding(true);
				Building b2 = mapchips_[yi2][xi2].GetBuilding(true);
				if (b != null && b == b2) {
					ChipModel m = b.GetModel();
					if (m == null) {
						m = mapchips_[yi1][xi1].GetModel();
					}
					if (m != null) {
						lot[0] = b.xi_ - (m.GetWidthNum() - 1);
						lot[1] = b.yi_ - (m.GetHeightNum() - 1);
						lot[2] = b.xi_;
						lot[3] = b.yi_;
					}
				}
			}
			while (routeQueueSize_ > 0) {
				int[] current = routeQueue_[routeQueueIndex_];
				routeQueueIndex_ = (routeQueueIndex_ + 1) % routeQueue_.Length;
				routeQueueSize_--;
				
				current[7] = 0;
				current[6] = 1;
				
				// The queue is sorted by estimated total cost, so reaching an unreached node ends
				// the search.
				if (current[0] == int.MaxValue) break;
				if (xi2 == current[2] && yi2 == current[3]) {
					return routeMap_;
				}
				Building building = null;
				Building building2 = null;
				if (xi1 != -1) {
					building2 = mapchips_[yi1][xi1].GetBuilding();
				}
				if (xi2 != -1) {
					building = mapchips_[yi2][xi2].GetBuilding();
				}
				
				for (int d = 0; d < AppData.DIRECT4.Length; ++d) {
					int xi3 = current[2] + AppData.DIRECT4[d][0];
					int yi3 = current[3] + AppData.DIRECT4[d][1];
					if (xi3 < lot[0] || lot[2] < xi3 || yi3 < lot[1] || lot[3] < yi3) continue;
					
					Building b = mapchips_[yi3][xi3].GetBuilding();
					MapChip c = mapchips_[yi3][xi3];
					
					int cost;
					MapChip c2 = mapchips_[current[3]][current[2]];
					// Stepping onto the start or target costs 1 and ignores every passability
					// rule. So does any step when c3Type_ is 2, or onto the c3 cell.
					if ((xi1 == xi3 && yi1 == yi3) || (xi2 == xi3 && yi2 == yi3)) {
						cost = 1;
					} else {
						cost = int.MaxValue;
						if (c3Type_ == 2 || (xi3 == c3xi_ && yi3 == c3yi_)) {
					    	cost = 1;
						} else {
							ChipModel cm = c.GetModel();
							ModelObject mo = c.GetUnderStackTop();
							
							if (cm == null) {
								cm = mo.model_;
							}
							
							// A cell with neither a chip model nor a ground model cannot be
							// entered.
							if (cm == null) continue;
							
							int nextCost = 1;
							bool ok = true;
							int parentXi;
							int parentYi;
							switch(c3Type_){
							case 0:
							// Mode 0 blocks non-walkable lowest ground and the forbidden cells of
							// michiZidou_ 2 and 3 buildings. Each break leaves the switch with
							// cost still int.MaxValue, so the neighbour is skipped below.
							if(!cm.Check(ChipModel.FLAG_WALK) && cm.Check(ChipModel.FLAG_LOWEST)) {
								cost = int.MaxValue;
								ok = false;
						  	} else {
								bool hatakeGTroad = false;
								if (cm.michiZidou_ == 2) {
									if (b.GetFrame() == 0) {
										if (xi3 == b.xi_ || xi3 == b.xi_ - (cm.GetWidthNum() - 1)) {
											cost = int.MaxValue;
											ok = false;
											break;
										}
									} else {
										if (yi3 == b.yi_ || yi3 == b.yi_ - (cm.GetHeightNum() - 1)) {
											cost = int.MaxValue;
											ok = false;
											break;
										}
									}
								} else if (cm.michiZidou_ == 3) {
									if (b.GetFrame() == 0) {
										if (xi3 == b.xi_ || xi3 == b.xi_ - (cm.GetWidthNum() - 1)) {
											if (yi3 == b.yi_ || yi3 == b.yi_ - (1)) {
												cost = int.MaxValue;
												ok = false;
												break;
											}
										}
									} else {
										if (yi3 == b.yi_ || yi3 == b.yi_ - (cm.GetHeightNum() - 1)) {
											if (xi3 == b.xi_ || xi3 == b.xi_ - (1)) {
												cost = int.MaxValue;
												ok = false;
												break;
											}
										}
									}
								} else if (!cm.Check(ChipModel.FLAG_WALK)) {
									// A non-walkable Hatake cell may be crossed only when it is in
									// the start's or target's group, and this permits the interior
									// moves below. Other non-walkable cells without michiZidou_
									// need FLAG_TANSAKU_TOKUSYU and must belong to a finished
									// start or target building.
									if (cm.type_ == ChipModel.TYPE_4_HATAKE) {
										if (building != null && b != null && building.hatake_ != null && building.hatake_ == b.hatake_) {
											hatakeGTroad = true;
										} else if (building2 != null && b != null && building2.hatake_ != null && building2.hatake_ == b.hatake_) {
											hatakeGTroad = true;
										} else {
									    	cost = int.MaxValue;
											ok = false;
											break;
										}
									} else if (cm.michiZidou_ == -1) {
										if (!c.IsConstructing() && b != null && (b == building || b == building2) && cm.Check(ChipModel.FLAG_TANSAKU_TOKUSYU)) {
										} else {
									    	cost = int.MaxValue;
											ok = false;
											break;
										}
									}
							    }
								parentXi = c.GetParentXi();
								parentYi = c.GetParentYi();
							
								
								// Station types and FLAG_BUILD_ON_ROAD cells add their model
								// cost_. michiZidou_ 1 cells are limited to the edge that the
								// building's frame picks.
								if (cm.type_ == ChipModel.TYPE_5_EKI3 || cm.type_ == ChipModel.TYPE_6_EKI2) {
									nextCost += cm.cost_ * 1;
								} else if (cm.michiZidou_ == 1) {
									if (b.GetFrame() == 3) {
										if (xi3 != b.xi_) {
											cost = int.MaxValue;
											ok = false;
											break;
										}
									} else if (b.GetFrame() == 0) {
										if (yi3 != b.yi_) {
											cost = int.MaxValue;
											ok = false;
											break;
										}
									} else if (b.GetFrame() == 1) {
										if (xi3 != b.xi_ - (cm.GetWidthNum() - 1)) {
											cost = int.MaxValue;
											ok = false;
											break;
										}
									} else if (b.GetFrame() == 2) {
										if (yi3 != b.yi_ - (cm.GetHeightNum() - 1)) {
											cost = int.MaxValue;
											ok = false;
											break;
										}
									}
								} else if (cm.Check(ChipModel.FLAG_BUILD_ON_ROAD)) {
									nextCost += cm.cost_ * 1;
								} else if (parentXi != -1 && (xi3 != parentXi || yi3 != parentYi)) {
									//建物の中ぬけようとしている
									int moveCost = cm.cost_ * 1;
									if (building == b) {moveCost = 1;} 
									if (building == b && cm.michiZidou_ == 0) {
										if (c.GetFrame() == 0) {
											if (yi3 != parentYi && xi3 == parentXi - 1) {
												cost = int.MaxValue;
												ok = false;
												break;
											}
										} else {
											if (xi3 != parentXi && yi3 == parentYi - 1) {
												cost = int.MaxValue;
												ok = false;
												break;
											}
										}
									} else if (cm.michiZidou_ == 0) {
										ok = true;
										if (xi3 != parentXi && yi3 != parentYi) {
											cost = int.MaxValue;
											ok = false;
											break;
										}
									} else if (!hatakeGTroad) {
										if (!c.IsConstructing() && b != null && (b == building || b == building2) && cm.Check(ChipModel.FLAG_TANSAKU_TOKUSYU)) {
										} else {
											if(!cm.Check(ChipModel.FLAG_WALK)) {
												cost = int.MaxValue;
												ok = false;
												break;
											}
										}
									}
									// For michiZidou_ 0, cells on the anchor's row or column cost
									// just moveCost. A step whose direction matches the building's
									// frame adds 2×moveCost on top of the squared charge.
									if (cm.michiZidou_ == 0) {
										if (xi3 == parentXi) {
											nextCost += moveCost;
										} else if (yi3 == parentYi) {
											nextCost += moveCost;
										} else {
											int p = JMath.Abs(parentXi - xi3);
											int p2 = JMath.Abs(parentYi - yi3);
											nextCost += (p+p2)*(p+p2)*moveCost * 10;
											if (b.GetFrame() == AppData.DIRECT4_DIR[d]) {
												nextCost += moveCost * 2;
											}
										}
									} else {
										int p = JMath.Abs(parentXi - xi3);
										int p2 = JMath.Abs(parentYi - yi3);
										nextCost += (p+p2)*(p+p2)*moveCost * 10;
									}
							   	} else {
									nextCost += cm.cost_ * 1;
								}
								// A turn costs cost_ again. From (3, 3) with predecessor (2, 3),
								// moving to (4, 3) keeps direction and adds nothing, while moving
								// to (3, 4) adds cost_.
								if (current[4] != -1 && current[5] != -1) {
									if ((xi3-current[2]) != (current[2]-current[4]) || (yi3-current[3]) != (current[3]-current[5])) {
								    	nextCost += cm.cost_ * 1;
									}
								}
							}
							break;
							// Modes 1 and 2 never block. They only price cells: the same squared
							// charge inside buildings, cost_ for cells passing Check(2) and ten
							// times cost_ for others, plus cost_ once more.
							case 1:
							case 2:
								parentXi = c.GetParentXi();
								parentYi = c.GetParentYi();
							    if (parentXi != -1 && (xi3 != parentXi || yi3 != parentYi)) {
									int moveCost = cm.cost_ * 1;
									if (building == b) {moveCost = 1;} 
								    if (xi3 == parentXi) {
										nextCost += moveCost;
								    } else if (yi3 == parentYi) {
										nextCost += moveCost;
								    } else {
										int p = JMath.Abs(parentXi - xi3);
										int p2 = JMath.Abs(parentYi - yi3);
										nextCost += (p+p2)*(p+p2)*moveCost * 10;
								    }
							   	} else {
							    	if(cm.Check (2)) {
								       	nextCost += cm.cost_ * 1;
									}else{
								       	nextCost += cm.cost_ * 1*10;
									}
								}
								nextCost += cm.cost_ * 1;
								break;
							}
							
							if (ok) cost = nextCost;
					    }
						if (cost == int.MaxValue) continue;
						cost += current[0];
					}
					// When a priority direction is given, a first step from the start in any other
					// direction costs 1 more.
					if (priorityDir != -1 && current[4] == -1 && AppData.DIRECT4_DIR[d] != priorityDir) {
						cost+=1;
					}
					int heuristic = 0;
					if (xi2 != -1) {
						int p = xi3 - xi2;
						if (p < 0) p = -p;
						int p2 = yi3 - yi2;
						if (p2 < 0) p2 = -p2;
						heuristic = (p+p2) * 1;
					}
					int[] node = routeMap_[yi3][xi3];
					// A node takes the new path only if it lowers the estimated total. It is
					// queued once, through node[7], by shifting later entries back until it sits
					// in ascending order of node[1].
					if (cost + heuristic < node[1]) {
						node[4] = current[2];
						node[5] = current[3];
						
						node[0] = cost;
						node[1] = cost + heuristic;
						
						if (node[7] == 0) {
							int i = routeQueueSize_-1;
							for (; i >= 0; --i) {
							    int[] n = routeQueue_[(routeQueueIndex_ + i) % routeQueue_.Length];
							    if (node[1] >= n[1]) break;
							    routeQueue_[(routeQueueIndex_ + i + 1) % routeQueue_.Length] = n;
							}
							routeQueue_[(routeQueueIndex_ + i+1) % routeQueue_.Length] = node;
							routeQueueSize_++;
							
							node[7] = 1;
						}
					}
				}
			}
			// In mode 0, a start cell that is not walkable is reported as unreached once the queue
			// empties.
			if (c3Type_ == 0 && !mapchips_[yi1][xi1].Check(ChipModel.FLAG_WALK)) {
				routeMap_[yi1][xi1][0] = int.MaxValue;
			}
			
			return routeMap_;
		}
		
		/// <summary>
		/// Inclusive bounds of the lot.
		/// </summary>
		public bool CheckLot(int xi, int yi)
		{
			return lotTop_ <= yi && yi <= lotBottom_ && lotLeft_ <= xi && xi <= lotRight_;
		}
		
		/// <summary>
		/// Inclusive bounds of the allocated grid, checked row by row.
		/// </summary>
		public bool CheckDataRange(int xi, int yi)
		{
			return 0 <= yi && yi < mapchips_.Length && 0 <= xi && xi < mapchips_[yi].Length;
		}
		
		/// <summary>
		/// Converts a pixel position to a chip, or returns null when it falls outside the grid.
		/// </summary>
		public MapChip GetMapChip(float x, float y)
		{
			int[] pos = GetCellLocation((int)x, (int)y);
			if (CheckDataRange(pos[0], pos[1])) {
				return mapchips_[pos[1]][pos[0]];
			}
			return null;
		}
		
		public void PurchaseLot()
		{
			ResetSideWalk();
		}

		private int[] getStructRect_tmp = new int[4];
		/// <summary>
		/// Returns a shared array with [left, top, right, bottom] of the footprint of the structure
		/// building at that chip, or null. The next call overwrites it, so callers must copy what
		/// they keep.
		/// </summary>
		public int[] GetStructRect(int xi, int yi)
		{
			MapChip chip = mapchips_[yi][xi];
			Building building = chip.GetStructBuilding();
			if (building == null) return null;
			
			ChipModel model = building.GetModel();
			getStructRect_tmp[0] = building.xi_ - (model.structure_[0].Length - 1);
			getStructRect_tmp[2] = building.xi_;
			getStructRect_tmp[1] = building.yi_ - (model.structure_.Length - 1);
			getStructRect_tmp[3] = building.yi_;
			return getStructRect_tmp;
		}

		/// <summary>
		/// Collects the buildings inside a structure's footprint whose flags pass flag. The cell
		/// must belong to a structure, because a null rectangle is not handled.
		/// </summary>
		public Building[] GetStructMapChips(int flag, int xi, int yi)
		{
			Vector<Building> list = new Vector<Building>();
			int[] rect = GetStructRect(xi, yi);
			for (int j = rect[1]; j <= rect[3]; j++) {
				for (int i = rect[0]; i <= rect[2]; i++) {
					Building b = mapchips_[j][i].GetBuilding();
					if (b != null && b.Check(flag)) {
						list.AddElement(b);
					}
				}
			}
			return apdat_.BuildingVectorToArray(list);
		}

		/// <summary>
		/// Same as GetStructMapChips but matches each building's model type.
		/// </summary>
		public Building[] GetStructTypeMapChips(int type, int xi, int yi)
		{
			Vector<Building> list = new Vector<Building>();
			int[] rect = GetStructRect(xi, yi);
			for (int j = rect[1]; j <= rect[3]; j++) {
				for (int i = rect[0]; i <= rect[2]; i++) {
					Building b = mapchips_[j][i].GetBuilding();
					if (b != null && b.GetModel().type_ == type) {
						list.AddElement(b);
					}
				}
			}
			return apdat_.BuildingVectorToArray(list);
		}

		/// <summary>
		/// Resolves a non-anchor cell to its anchor's structure building. An anchor cell itself
		/// returns null here.
		/// </summary>
		public Building GetStructBuilding(int xi, int yi)
		{
			MapChip chip = mapchips_[yi][xi];
			if (chip.GetParentXi() == -1) return null;
			
			chip = mapchips_[chip.GetParentYi()][chip.GetParentXi()];
			if (chip.modelObj_ == null) return null;
			
			return chip.modelObj_.structBuilding_;
		}

		/// <summary>
		/// Rebuilds appearPoints_ from gates_, one [x, y] per gate in list order.
		/// </summary>
		public void ResetSideWalk()
		{
			appearPoints_ = new int[gates_.Size()][];
			for (int i = 0; i < appearPoints_.Length; i++) {
				appearPoints_[i] = new int[2];
				int[] pos = appearPoints_[i];
				MapChip gate = gates_.ElementAt(i);
				pos[0] = gate.xi_;
				pos[1] = gate.yi_;
			}
		}

		/// <summary>
		/// Any side given as -1 keeps its current value.
		/// </summary>
		public void UpdateLot(int left, int top, int right, int bottom)
		{
			if (left != -1) lotLeft_ = left;
			if (top != -1) lotTop_ = top;
			if (right != -1) lotRight_ = right;
			if (bottom != -1) lotBottom_ = bottom;
		}
		
		/// <summary>
		/// In DEBUG builds, logs node[0] as a grid, one row per line, with -1 for unreached cells.
		/// </summary>
		public static void PrintRouteNode(int[][][] nodes)
		{
			if (kairo.common.cfg.Config.DEBUG) {
				String str = String.Empty;
				for (int j = 0; j < nodes.Length; ++j) {
					for (int i = 0; i < nodes[j].Length; ++i) {
						if (nodes[j][i][0] == int.MaxValue) {
							str+= "-1,";
						} else {
							str+=nodes[j][i][0] + ",";
						}
					}
					str += "\n";
				}
				Log.Info(str + " " + JSystem.CurrentTimeMillis());
			}
		}

		public void PrintUnderStack()
		{
			if (kairo.common.cfg.Config.DEBUG) {
				Log.Info("@@@ " + "printUnderStack");
				for (int j = 0; j < mapchips_.Length; ++j) {
					for (int i = 0; i < mapchips_[j].Length; ++i) {
						Log.Info("@@@ " + i + " " + j);
						for (int k = 0; k < mapchips_[j][i].GetUnderStackSize(); ++k) {
							ModelObject mo = mapchips_[j][i].GetUnderStack(k);
							Log.Info("@@@ " + i + " " + j + " " + mo.model_.name_);
						}
					}
				}
			}
		}
		// pos to view
		public int GetIsometricX(int xi, int yi)
		{
			// Chip (3, 1) maps to x = 72−24 = 48 and y = 36+12 = 48.
			return xi * STEP_X - yi * STEP_X;
		}
		
		public int GetIsometricY(int xi, int yi)
		{
			return yi * STEP_Y + xi * STEP_Y;
		}
		
		private int[] getIsometricView_tmp = new int[2];
		/// <summary>
		/// Returns a shared array that the next call overwrites.
		/// </summary>
		public int[] GetIsometric(int xi, int yi)
		{
			getIsometricView_tmp[0] = GetIsometricX(xi, yi);
			getIsometricView_tmp[1] = GetIsometricY(xi, yi);
			return getIsometricView_tmp;
		}
		
		private int[] getCellCenter_tmp = new int[2];
		/// <summary>
		/// Returns the chip's centre pixel, moved by ofsx and ofsy. Each unit of ofsx shifts the
		/// point 2 right and 1 down; each unit of ofsy shifts it 2 left and 1 down. Chip (1, 0)
		/// with no offset gives (48, 24). The array is shared between calls.
		/// </summary>
		public int[] GetCellCenter(int xi, int yi, int ofsx, int ofsy)
		{
			getCellCenter_tmp[0] = GetIsometricX(xi, yi) + Map.STEP_X + (ofsx - ofsy) * 2;
			getCellCenter_tmp[1] = GetIsometricY(xi, yi) + Map.STEP_Y + (ofsx+ofsy) * 1;
			
			return getCellCenter_tmp;
		}
		
		public int[] GetCellCenter(int xi, int yi)
		{
			return GetCellCenter(xi, yi, 0, 0);
		}

		private int[] getCellLocation_tmp = new int[2];
		public int[] GetCellLocation(float x, float y)
		{
			return GetCellLocation((int)x, (int)y);
		}
		//800x600画面でのタップ位置タイル全体基準ではなく、ひし形それぞれの位置基準です
		public int[] GetCellLocation(int x, int y)
		{
			//地形x y 12で刻んでて、24で割ったあまり
			int add=100;//上の地形サイズの矢印の何倍位置にスクロールしているかで決まります
			getCellLocation_tmp = new int[2];
			getCellLocation_tmp[0] = (x + y*Map.STEP_X/Map.STEP_Y - Map.STEP_X + Map.STEP_X*add);
			getCellLocation_tmp[1] = (y - x*Map.STEP_Y/Map.STEP_X + Map.STEP_Y + Map.STEP_Y*add);
			getCellLocation_tmp[0] = (getCellLocation_tmp[0]/Map.STEP_X-add)/2;
			getCellLocation_tmp[1] = (getCellLocation_tmp[1]/Map.STEP_Y-add)/2;
			return getCellLocation_tmp;
		}
		
		//dirに一番かかりの位置情報詰め、toHomeが0なら左上に向かう門を探す
		private Vector _gates = new Vector();
		/// <summary>
		/// Keeps gates on one map edge chosen by dir, with toHome picking the opposite edge. It
		/// returns [x, y, squared distance] of the nearest one after a bubble sort, and expects at
		/// least one match. _gates is shared with the other gate methods.
		/// </summary>
		public int[] GetNearGate(int xi, int yi, int dir, bool toHome)
		{
			_gates.RemoveAllElements();
			for (int i = 0; i < gates_.Size(); ++i) {
				MapChip gate = gates_.ElementAt(i);
				
				if (!toHome) {
					if (dir == 0 && gate.yi_ != 0) continue;
					if (dir == 1 && gate.xi_ != gate.map_.GetWidthNum() - 1) continue;
					if (dir == 2 && gate.yi_ != gate.map_.GetHeightNum() - 1) continue;
					if (dir == 3 && gate.xi_ != 0) continue;
				} else {
					if (dir == 0 && gate.yi_ != gate.map_.GetHeightNum() - 1) continue;
					if (dir == 1 && gate.xi_ != 0) continue;
					if (dir == 2 && gate.yi_ != 0) continue;
					if (dir == 3 && gate.xi_ != gate.map_.GetWidthNum() - 1) continue;
				}
				
				int dx = gate.xi_ - xi;
				int dy = gate.yi_ - yi;
				_gates.AddElement(new int[]{gate.xi_, gate.yi_, dx*dx + dy*dy});
			}
			for (int i = 0; i < _gates.Size() - 1; ++i) {
				for (int j = _gates.Size() - 1; j > i; --j) {
					if (((int[])_gates.ElementAt(j-1))[2] > ((int[])_gates.ElementAt(j))[2]) {
						object swap = _gates.ElementAt(j); 
						_gates.SetElementAt(_gates.ElementAt(j-1), j);
						_gates.SetElementAt(swap, j-1);
					}
				}
			}
			
			int[] gate2 = (int[])_gates.FirstElement();
			return gate2;
		}
		
		/// <summary>
		/// Nearest gate inside the lot, returned as [x, y, squared distance]. At least one such
		/// gate is expected.
		/// </summary>
		public int[] GetNearGate(int xi, int yi)
		{
			_gates.RemoveAllElements();
			for (int i = 0; i < gates_.Size(); ++i) {
				MapChip gate = gates_.ElementAt(i);
				if (!CheckLot(gate.xi_, gate.yi_)) continue;
				
				int dx = gate.xi_ - xi;
				int dy = gate.yi_ - yi;
				_gates.AddElement(new int[]{gate.xi_, gate.yi_, dx*dx + dy*dy});
			}
			for (int i = 0; i < _gates.Size() - 1; ++i) {
				for (int j = _gates.Size() - 1; j > i; --j) {
					if (((int[])_gates.ElementAt(j-1))[2] > ((int[])_gates.ElementAt(j))[2]) {
						object swap = _gates.ElementAt(j); 
						_gates.SetElementAt(_gates.ElementAt(j-1), j);
						_gates.SetElementAt(swap, j-1);
					}
				}
			}
			
			int[] gate2 = (int[])_gates.FirstElement();
			return gate2;
		}
		
		/// <summary>
		/// Picks a random gate inside the lot. Humans skip gates whose ground is TYPE_7_HATAKE.
		/// Returns null when none is left.
		/// </summary>
		public int[] GetRandomGate(bool isHuman = true)
		{
			if (_gates == null) return null;
			
			_gates.RemoveAllElements();
			for (int i = 0; i < gates_.Size(); ++i) {
				MapChip gate = gates_.ElementAt(i);
				if (!CheckLot(gate.xi_, gate.yi_)) continue;
				
				ChipModel m = gate.GetUnderStackTopModel();
				if (isHuman && m.type_ == ChipModel.TYPE_7_HATAKE) continue;

				_gates.AddElement(new int[]{gate.xi_, gate.yi_});
			}
			if (_gates.Size() == 0) return null;
			
			int[] gate2 = (int[])_gates.ElementAt(AppData.Random(_gates.Size()));
			return gate2;
		}

		/// <summary>
		/// Returns the building of model type 5 nearest (xi, yi) by squared distance; the earlier
		/// one in buildings_ wins a tie. Returns null when there is no such building.
		/// </summary>
		public Building GetNearIriguchi(int xi, int yi)
		{
			Building r = null;
			for (int i = 0; i < buildings_.Size(); ++i) {
				Building building = buildings_.ElementAt(i);
				if (building.GetModel().type_ != 5) continue;
				
				if (r == null) {
					r = building;
				} else {
					int dx1 = r.xi_ - xi;
					int dy1 = r.yi_ - yi;
					int d2 = dx1 * dx1 + dy1 * dy1; 
					
					int dx2 = building.xi_ - xi;
					int dy2 = building.yi_ - yi;
					int d3 = dx2 * dx2 + dy2 * dy2; 
					if (d3 < d2) {
						r = building;
					}
				}
			}
			return r;
		}

		/// <summary>
		/// Takes the first limit visible humans of the type (any type when -1) on this map. Each
		/// later human is put in front of the first kept human who is farther from (xi, yi), and
		/// that human is dropped, so the list never grows past limit.
		/// </summary>
		public Vector<Human> GetNearHumans(int xi, int yi, int type, int limit)
		{
			Vector<Human> ret = new Vector<Human>();
			
			for (int i = 0; i < apdat_.humans_.Size(); i++) {
				Human human = apdat_.humans_.ElementAt(i);
				if (type != -1 && human.type_ != type) continue;
				if (human.map_ != this) continue;
				if (!human.Visible()) continue;
				
				if (ret.Size() < limit) {
					ret.AddElement(human);
				} else {
					int[] xy2 = GetCellLocation((int)human.x_, (int)human.y_);
					for (int j = 0; j < ret.Size(); j++) {
						Human human2 = ret.ElementAt(j);
						int[] xy3 = GetCellLocation((int)human2.x_, (int)human2.y_);
						
						int a = ((xi - xy2[0]) * (xi - xy2[0]) + (yi - xy2[1]) * (yi - xy2[1]));
						int b = ((xi - xy3[0]) * (xi - xy3[0]) + (yi - xy3[1]) * (yi - xy3[1]));
						if (a < b) {
							ret.InsertElementAt(human, j);
							ret.RemoveElement(human2);
							break;
						}
					}
				}
			}
			
			return ret;
		}
		/// <summary>
		/// Finds residents (type 0) on this map whose home's walk-range rectangle contains (xi,
		/// yi). They are first ordered by home distance and then reinserted in ascending id order,
		/// so the result is ordered by id.
		/// </summary>
		public Vector<Human> GetInRangeResident(int xi, int yi)
		{
			Vector<Human> list = new Vector<Human>();
			
			for (int i = 0; i < apdat_.humans_.Size(); i++) {
				Human human = apdat_.humans_.ElementAt(i);
				
				if (human.type_ != 0) continue;
				if (human.map_ != this) continue;

				int[] rects = apdat_.GetAroundRect2(human.map_, human.home_.xi_, human.home_.yi_, human.GetWalkRange(), human.home_.GetModel());
				if (!(xi >= rects[0] && xi <= rects[2] && yi >= rects[1] && yi <= rects[3])) continue;
				
				bool added = false;
				for (int j = 0; j < list.Size(); j++) {
					Human human2 = list.ElementAt(j);
					int a = ((xi - human.home_.xi_) * (xi - human.home_.xi_) + (yi - human.home_.yi_) * (yi - human.home_.yi_));
					int b = ((xi - human2.home_.xi_) * (xi - human2.home_.xi_) + (yi - human2.home_.yi_) * (yi - human2.home_.yi_));
					if (a < b) {
						list.InsertElementAt(human, j);
						added = true;
						break;
					}
				}
				if (!added) {
					list.AddElement(human);
				}
			}
			
			
			Vector<Human> list2 = new Vector<Human>();
			for (int i = 0; i < list.Size(); i++) {
				Human human = list.ElementAt(i);
				bool added = false;
				for (int j = 0; j < list2.Size(); j++) {
					Human human2 = list2.ElementAt(j);
					if (human.id_ < human2.id_) {
						list2.InsertElementAt(human, j);
						added = true;
						break;
					}
				}
				if (!added) {
					list2.AddElement(human);
				}
			}
			
			return list2;
		}

		/// <summary>
		/// あたらしいマップ可能になったら
		/// </summary>
		public void Enlarge()
		{
			apdat_.frmGame_.ResetOffscreen();
			int w = 4;
			int h = 4;
			int oldLeft = lotLeft_;
			int oldTop = lotTop_;
			int l = enlargeCount_ % 2 == 0 ? AppData.ClampMin(lotLeft_ - w, 0) : lotLeft_;
			int t = enlargeCount_ % 2 == 1 ? AppData.ClampMin(lotTop_ - h, 0) : lotTop_;
			  
			UpdateLot(l, t, lotRight_, lotBottom_);

			// 壁消し
			if (enlargeCount_ % 2 == 0) {
				for (int j = oldTop; j <= lotBottom_; ++j) {
					int x = oldLeft;

					ChipModel m = mapchips_[j][x].GetModel();
					if (m == null) continue;

					if (m.type_ == ChipModel.TYPE_0_CHAR) {
						mapchips_[j][x].SetModelId(-1);
					}
				}
			} else {
				for (int j = oldLeft; j <= lotRight_; ++j) {
					int y = oldTop;

					ChipModel m = mapchips_[y][j].GetModel();
					if (m == null) continue;

					if (m.type_ == ChipModel.TYPE_0_CHAR) {
						mapchips_[y][j].SetModelId(-1);
					}
				}
			}
			
			// Along the old edge up to the search limit, model 2 chips are cleared. The corner
			// chip instead shifts its frame by −6 (left growth) or −3 (top growth).
			if (oldLeft != lotLeft_) {
				for (int i = oldTop; i <= data_.ySearchLot_-1; ++i) {
					int x = oldLeft; 
					ChipModel m = mapchips_[i][x].GetModel();
					if (m == null) continue;
					if (m.id_ == 2) {
						if (i == oldTop) {
							mapchips_[i][x].SetFrame(mapchips_[i][x].GetFrame() - 6);
						} else {
							mapchips_[i][x].SetModelId(-1);
						}
					}
				}
			}
			if (oldTop != lotTop_) {
				for (int i = oldLeft; i <= data_.xSearchLot_-1; ++i) {
					int y = oldTop; 
					ChipModel m = mapchips_[y][i].GetModel();
					if (m == null) continue;
					if (m.id_ == 2) {
						if (i == oldLeft) {
							mapchips_[y][i].SetFrame(mapchips_[y][i].GetFrame() - 3);
						} else {
							mapchips_[y][i].SetModelId(-1);
						}
					}
				}
			}

			// 煙
			int delay = 0;
			if (t != oldTop) {
				for (int y = t; y <= oldTop; y++) {
					delay = 0;
					for (int x = oldLeft+1; x <= data_.xSearchLot_; x++) {
						apdat_.destructSmokes_.AddElement(new int[]{mapchips_[y][x].drawX_, mapchips_[y][x].drawY_, delay*-4});
						delay++;
					}
				}
			}

			delay = 0;
			if (l != oldLeft) {
				for (int y = oldTop+1; y <= data_.ySearchLot_; y++) {
					for (int x = l; x <= oldLeft; x++) {
						apdat_.destructSmokes_.AddElement(new int[]{mapchips_[y][x].drawX_, mapchips_[y][x].drawY_, delay*-4});
					}
					delay++;
				}
			}

			// The model table, view, gate points, cached move scripts and corner ranges all depend
			// on the lot, so they are refreshed after it changes.
			UpdateModelTable();
			UpdateViewRange();
			ResetSideWalk();
			ClearMoveScript();
			
			for (int i = 0; i < cornerList_.Length; i++) {
				if(cornerList_[i] == null) continue;
				cornerList_[i].UpdateRange();
			}
			
			enlargeCount_++;
		}
		
		//迷路になっていないか
		public void UpdateMichiganai()
		{
			Building entrance = GetNearIriguchi(0,0);
			int[][][] mapp = GetRouteMapDFS(entrance.xi_, entrance.yi_, true);
			
			bool strong = false;

			for (int i = 0; i < hatakeList_.Size(); i++) {
				Hatake hatake = hatakeList_.ElementAt(i);
				hatake.michiganai_ = true;
			}
				
			for (int i = 0; i < buildings_.Size(); i++) {
				Building b = buildings_.ElementAt(i);
				b.michiganai_ = false;
				// Only models with FLAG_ROAD_CHECK are tested. The flag of every other building is
				// reset to false.
				if (!b.GetModel().Check(ChipModel.FLAG_ROAD_CHECK)) continue;
				
				ChipModel model = b.GetModel();
				bool hadai = true;
				
				if (model.michiZidou_ != -1) {
					hadai = false;
					//地上型
					if (model.michiZidou_ == 0 || (model.michiZidou_ == 1 && b.GetFrame() == 0)) {
						for (int j = 0; j < model.GetWidthNum(); j++) {
							if (!CheckDataRange(b.xi_ -j , b.yi_)) continue;
							
							int[] p = apdat_.GetNearNeighborNode(mapp, b.xi_ -j, b.yi_);
							if (p != null) {
								hadai = true;
								break;
							}
						}
					}
					if (model.michiZidou_ == 0 || (model.michiZidou_ == 1 && b.GetFrame() == 3)) {
						for (int j = 0; j < model.GetHeightNum(); j++) {
							if (!CheckDataRange(b.xi_, b.yi_ - j)) continue;
							
							int[] p = apdat_.GetNearNeighborNode(mapp, b.xi_ , b.yi_ - j);
							if (p != null) {
								hadai = true;
								break;
							}
						}
					}
					if (model.michiZidou_ == 1 && b.GetFrame() == 1) {
						for (int j = 0; j < model.GetHeightNum(); j++) {
							if (!CheckDataRange(b.xi_ - (model.GetWidthNum() - 1), b.yi_ - j)) continue;
							
							int[] p = apdat_.GetNearNeighborNode(mapp, b.xi_ - (model.GetWidthNum() - 1), b.yi_ - j);
							if (p != null) {
								hadai = true;
								break;
							}
						}
					}
					if (model.michiZidou_ == 1 && b.GetFrame() == 2) {
						for (int j = 0; j < model.GetWidthNum(); j++) {
							if (!CheckDataRange(b.xi_ - j, b.yi_ - (model.GetHeightNum() - 1))) continue;
							
							int[] p = apdat_.GetNearNeighborNode(mapp, b.xi_ - j, b.yi_ - (model.GetHeightNum() - 1));
							if (p != null) {
								hadai = true;
								break;
							}
						}
					}
					
					//t字型
					if (model.michiZidou_ == 2 && b.GetFrame() == 0) {
						for (int j = 0; j < model.GetWidthNum(); j++) {
							if (!CheckDataRange(b.xi_ -j , b.yi_)) continue;
							
							int[] p = apdat_.GetNearNeighborNode(mapp, b.xi_ -j, b.yi_);
							if (p != null) {
								hadai = true;
								break;
							}
						}
					}
					if (model.michiZidou_ == 2 && b.GetFrame() == 3) {
						for (int j = 0; j < model.GetHeightNum(); j++) {
							if (!CheckDataRange(b.xi_, b.yi_ - j)) continue;
							
							int[] p = apdat_.GetNearNeighborNode(mapp, b.xi_ , b.yi_ - j);
							if (p != null) {
								hadai = true;
								break;
							}
						}
					}
					
				} else {
					// Other buildings first test the cell under their use position. If that fails,
					// they try every other cell of the footprint.
					hadai = false;
					
					MapChip chip = b.GetMapChip();
					int[] io = chip.GetUsePos();
					int[] xy = GetCellLocation(io[0], io[1]);
					
					int[] p = apdat_.GetNearNeighborNode(mapp, xy[0] , xy[1]);
					if (p != null) {
						hadai = true;
					}
					
					if (!hadai) {
						for(int y = model.structure_.Length - 1; y >= 0; y--){
							for(int x = model.structure_[y].Length - 1; x >= 0; x--){
								int xi = b.xi_ - (model.structure_[y].Length - 1) + x;
								int yi = b.yi_ - (model.structure_.Length - 1) + y;
								
								if (xi == xy[0] && yi == xy[1]) continue;
								MapChip chip1 = mapchips_[yi][xi];
									
								p = apdat_.GetNearNeighborNode(mapp, xi, yi);
								if (p != null) {
									hadai = true;
									break;
								}
							}
							if (hadai) break;
						}
					}
				}

				b.michiganai_ = !hadai;
				// Buildings under construction are never marked unreachable.
				if (b.IsConstructing()) {
					b.michiganai_ = false;		// おぶらーと
				}
				if (b.hatake_ != null && !b.michiganai_) {
					b.hatake_.michiganai_ = false;
				}
				if (!hadai && model.Check(ChipModel.FLAG_ROAD_CHECK) && model.type_ != ChipModel.TYPE_4_HATAKE) {
					if(!b.IsConstructing()) strong = true;
					Log.Info("### 道がない" + model.name_);
				}
			}
			
			// A group with any reachable member clears the flag on all of its buildings.
			for (int i = 0; i < hatakeList_.Size(); i++) {
				Hatake hatake = hatakeList_.ElementAt(i);
				if (hatake.michiganai_) {
					strong = true;
				} else {
					for (int j = 0; j < hatake.buildings_.Size(); j++) {
						Building b = hatake.buildings_.ElementAt(j);
						b.michiganai_ = false;
					}
				}
			}
			
			if (strong && !apdat_.CheckAlreadyEvent(75)) {
				apdat_.ExecEvent(75, null, null);
			}
		}
		
		/// <summary>
		/// Recomputes which walkable cells border reachable Hatake groups in state 5. Each such
		/// cell gets bit 1&lt;&lt;data_.type_ in tonariHatakeFlag_. If a member has camera_ set and
		/// no cameraHuman_, the cell also gets the bit in tonariKirakiraHatakeFlag_ and camera_ is
		/// increased. A cell bordering two footprint cells is counted twice.
		/// </summary>
		public void UpdateCameraOK()
		{
			Building entrance = GetNearIriguchi(0, 0);
			int[][][] mapp = GetRouteMapDFS(entrance.xi_, entrance.yi_, true);

			for (int i = lotTop_; i <= data_.ySearchLot_; ++i) {
				for (int j = lotLeft_; j <= data_.xSearchLot_; ++j) {
					mapchips_[i][j].tonariHatakeFlag_ = 0;
					mapchips_[i][j].tonariKirakiraHatakeFlag_ = 0;
				}
			}
			
			for (int h = 0; h < hatakeList_.Size(); ++h) {
				Hatake hatake = hatakeList_.ElementAt(h);
				hatake.camera_ = 0;
				if (hatake.data_ == null) continue;
				
				//収穫済のみ
				if (hatake.state_ != 5) continue;
				
				bool hadai = false;
				for (int i = 0; i < hatake.buildings_.Size(); i++) {
					Building b = hatake.buildings_.ElementAt(i);
					
					if (b.camera_ && b.cameraHuman_ == null) {
						hadai = true; break;
					}
				}
				
				for (int i = 0; i < hatake.buildings_.Size(); i++) {
					Building b = hatake.buildings_.ElementAt(i);
					
					ChipModel model = b.GetModel();
					
					for(int y = model.structure_.Length - 1; y >= 0; y--) {
						for(int x = model.structure_[y].Length - 1; x >= 0; x--) {
							int xi = b.xi_ - (model.structure_[y].Length - 1) + x;
							int yi = b.yi_ - (model.structure_.Length - 1) + y;
							MapChip chip = mapchips_[yi][xi];
							int[] p = apdat_.GetNearNeighborNode(mapp, xi, yi);
							if (p == null) continue;
							
							for (int d = 0; d < AppData.DIRECT1.Length; ++ d) {
								int xi2 = xi + AppData.DIRECT1[d][0];
								int yi2 = yi + AppData.DIRECT1[d][1];
								if(!CheckSearchLot(xi2, yi2)) continue;

								p = apdat_.GetNearNeighborNode(mapp, xi2, yi2);
								if (p == null) continue;
								
								
								MapChip chip2 = mapchips_[yi2][xi2];
								
								ChipModel chip2Model = chip2.GetUnderStackTopModel();
								if (chip2Model != null && chip2Model.Check(ChipModel.FLAG_WALK)) {
									chip2.tonariHatakeFlag_ = BitUtil.On(chip2.tonariHatakeFlag_, 1 << hatake.data_.type_);
									if (hadai) {
										chip2.tonariKirakiraHatakeFlag_ = BitUtil.On(chip2.tonariKirakiraHatakeFlag_, 1 << hatake.data_.type_);
										hatake.camera_++;
									} 
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Buildings whose anchor lies inside the lot.
		/// </summary>
		public Vector<Building> GetLotBuildings()
		{
			Vector<Building> ret = new Vector<Building>();
			for (int i = 0; i < buildings_.Size(); i++) {
				Building b = buildings_.ElementAt(i);
				if (!CheckLot(b.xi_, b.yi_)) continue;
				ret.AddElement(b);
			}
			return ret;
		}
		
		/// <summary>
		/// The first entry with this yuudou id is untied and starts fading.
		/// </summary>
		public void RemoveYuudouHistory(int yuudouId)
		{
			for (int i = 0; i < history_.Size(); i++) {
				MapHistory mapHistory = history_.ElementAt(i);
				if (mapHistory.yuudouId_ == yuudouId) {
					mapHistory.yuudouId_ = -1;
					mapHistory.frame_ = MapHistory.FRAME_FEEDOUT_START;
					break;
				}
			}
		}

		/// <summary>
		/// Deletes the first entry with this yuudou id at once, without fading.
		/// </summary>
		public void RemoveYuudouHistoryForce(int yuudouId)
		{
			for (int i = 0; i < history_.Size(); i++) {
				MapHistory mapHistory = history_.ElementAt(i);
				if (mapHistory.yuudouId_ == yuudouId) {
					history_.RemoveElement (mapHistory);
					return;
				}
			}
		}

		/// <summary>
		/// Inserts at index, then starts fading every entry before the newest HISTORY_LIMIT that is
		/// not already fading and is not tied to a yuudou id. With six entries, indices 0 and 1 are
		/// candidates.
		/// </summary>
		public void InsertMapHistory(String text, Human human, int index, int yuudouId = -1, int money = 0)
		{
			MapHistory mapHistory = new MapHistory(text, human, yuudouId, money);
			
			history_.InsertElementAt(mapHistory, index);
			
			for (int i = 0; i < history_.Size() - MapHistory.HISTORY_LIMIT; ++i) {
				MapHistory mapHistory2 = history_.ElementAt(i);
				if (mapHistory2.frame_ >= MapHistory.FRAME_FEEDOUT_START) continue;
				
				if (mapHistory2.yuudouId_ != -1) {
					//消しっちゃだめ
					continue;
				}
				mapHistory2.frame_ = MapHistory.FRAME_FEEDOUT_START;
			}
		}
		/// <summary>
		/// Appends, then starts fading every entry before the newest HISTORY_LIMIT, including
		/// entries tied to a yuudou id.
		/// </summary>
		public void AddMapHistory(String text, Human human, int yuudouId = -1, int money = 0)
		{
			MapHistory mapHistory = new MapHistory(text, human, yuudouId, money);
			
			history_.AddElement(mapHistory);
			
			for (int i = 0; i < history_.Size() - MapHistory.HISTORY_LIMIT; ++i) {
				MapHistory mapHistory2 = history_.ElementAt(i);

				if (mapHistory2.frame_ >= MapHistory.FRAME_FEEDOUT_START) continue;
				mapHistory2.frame_ = MapHistory.FRAME_FEEDOUT_START;
			}
		}
		
		/// <summary>
		/// True when any entry's text compares equal to text.
		/// </summary>
		public bool ExistSameTextHistory(String text)
		{
			for (int i = 0; i < history_.Size(); i++) {
				MapHistory h = history_.ElementAt(i);
				if (text.CompareTo(h.text_) == 0) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Scanning groups from the end, removes the building from the group that holds it, drops
		/// that group if it becomes empty and clears the building's link.
		/// </summary>
		public void RemoveHatakeBuilding(Building building)
		{
			bool removed = false;
			for (int i = hatakeList_.Size() - 1; i >= 0; i--) {
				Hatake hatake = hatakeList_.ElementAt(i);
				for (int j = hatake.buildings_.Size() - 1; j >= 0; j--) {
					Building b = hatake.buildings_.ElementAt(j);
					if (building == b) {
						hatake.buildings_.RemoveElementAt(j);
						removed = true;
					}
					if (hatake.buildings_.Size() == 0) {
						hatakeList_.RemoveElementAt(i);
					}
					if (removed) break;
				}
			}
			building.hatake_ = null;
		}

		/// <summary>
		/// Clears hatake_ on every member and removes the group from the map. The group's own
		/// buildings_ list is left as it is, which DestructHatake relies on when it reads the old
		/// group afterwards.
		/// </summary>
		public void RemoveHatake(Hatake hatake)
		{
			if (hatake == null) return;
			for (int j = hatake.buildings_.Size() - 1; j >= 0; j--) {
				Building b = hatake.buildings_.ElementAt(j);
				b.hatake_ = null;
			}
			hatakeList_.RemoveElement(hatake);
		}
		
		//ひきょく
		public void CheckAnimals()
		{
			for (int i = 0; i < hatakeList_.Size(); i++) {
				Hatake hatake = hatakeList_.ElementAt(i);
				if (hatake.data_ == null) continue;
				if (hatake.data_.category_ != HatakeData.CATEGORY_2_KATICHIKU) continue;

				for (int j = 0; j < hatake.buildings_.Size(); j++) {
					Building building = hatake.buildings_.ElementAt(j);

					// The scan runs backwards, so the first match found from the end is kept and
					// later duplicates for the same home are dismissed.
					int n = 0;
					for (int k = hatake.animals_.Size() - 1; k >= 0; k--) {
						Human human = hatake.animals_.ElementAt(k);
						if (human.home_ == building) {
							n++;
							if (n > 1) {
								human.Dismissal();
								hatake.animals_.RemoveElementAt(k);
							}
						}
					}
				}
				
				if (hatake.animals_.Size() < hatake.buildings_.Size()) {
					hatake.AppearAnimal(hatake.buildings_.Size() - hatake.animals_.Size());
				}
				
				for (int j = 0; j < hatake.animals_.Size(); j++) {
					Human human = hatake.animals_.ElementAt(j);
					
					if (human.groupChildren_ != null && human.groupChildren_.Size() > 0) continue;

					// Counts type-2 humans without flag 8 whose character has flag 32 and matches
					// this animal's oyako_. For example, with childNum_ 2 and none existing, one
					// child is created now. The parent then has groupChildren_ and is skipped on
					// later calls.
					int childNum = 0;
					for (int k = 0; k < apdat_.humans_.Size(); k++) {
						Human human2 = apdat_.humans_.ElementAt(k);
						if (human2.type_ != 2) continue;
						if (BitUtil.Check(human2.flag_, 8)) continue;
						
						Character c = human2.GetCharacter();
						if (c.Check(32) && c.id_ == human.GetCharacter().oyako_) {
							childNum++;
						}
					}
					
					if (childNum < human.GetCharacter().childNum_) {
						human.groupType_ = 3;
						human.groupChildren_ = new Vector<Human>();
						Human child = new Human(2, human.GetCharacter().oyako_);
						apdat_.humans_.Add(child);
						human.groupChildren_.AddElement(child);
						child.groupOwner_ = human;
						child.groupType_ = 3;
						child.map_ = human.map_;
						child.x_ = human.x_;
						child.y_ = human.y_;
						child.ChangeState(Human.STATE_11);
						child.AddCommandWait(20, false);
						child.AddCommandState(Human.STATE_0);
					}
				}
			}
		}

		/// <summary>
		/// Like CheckLot, but the right and bottom limits come from the map data's search bounds.
		/// </summary>
		public bool CheckSearchLot(int xi, int yi)
		{
			return lotTop_ <= yi && yi <= data_.ySearchLot_ && lotLeft_ <= xi && xi <= data_.xSearchLot_;
		}
		
		/// <summary>
		/// Caches ExistCombinationItem for every building and group.
		/// </summary>
		public void UpdateExistCombinationItem()
		{
			for (int i = 0; i < buildings_.Size(); ++i) {
				Building b = buildings_.ElementAt(i);
				b.existCombinationItem_ = b.ExistCombinationItem();
			}
			for (int i = 0; i < hatakeList_.Size(); ++i) {
				Hatake h = hatakeList_.ElementAt(i);
				h.existCombinationItem_ = h.ExistCombinationItem();
			}
		}

		private int[] _unique_item_pos = new int[2];
		
		/// <summary>
		/// Returns a shared array with positions on the row of the entrance nearest the first
		/// resident's home. Index 0 gives anchor x+1, 1 gives x−w, 2 gives x+2 and 3 gives x−w−1;
		/// with width 3 and x 20 that is 21, 17, 22 and 16. Other indices leave the previous x.
		/// </summary>
		public int[] GetUniqueItemPos(int index)
		{
			//城下街
			Human r = apdat_.GetFirstResident();
			Building b = GetNearIriguchi(r.home_.xi_, r.home_.yi_);
			
			_unique_item_pos[1] = b.yi_;
			if (index == 0) {
				_unique_item_pos[0] = b.xi_ + 1;
			} else if (index == 1) {
				_unique_item_pos[0] = b.xi_ - b.GetModel().GetWidthNum();
			} else if (index == 2) {
				_unique_item_pos[0] = b.xi_ + 2;
			} else if (index == 3) {
				_unique_item_pos[0] = b.xi_ - b.GetModel().GetWidthNum() - 1;
			}
			
			return _unique_item_pos;
		}

		/// <summary>
		/// Starts a catch on row 44, column 50, so the grid must be at least that large. It then
		/// adds smoke, delay −14, on every chip whose top ground is model 7 or 8.
		/// </summary>
		public void DensyaOpen()
		{
			apdat_.frmGame_.ResetOffscreen();
			apdat_.frmGame_.StartCatch(mapchips_[44][50], false);
			for(int i = 0; i < mapchips_.Length; ++i){
				for(int j = 0; j < mapchips_[i].Length; ++j){
					MapChip c=mapchips_[i][j];
					ModelObject m=c.GetUnderStackTop();
					if(m!=null)
					if(m.model_!=null)
					{
						ChipModel cm=m.model_;
						if (cm==null)continue;
						if(cm.id_==7
						 ||cm.id_==8){
							apdat_.destructSmokes_.AddElement(new int[]{c.drawX_, c.drawY_, -14});
						}
					}
				}
			}
		}
		
		public void ClearMoveScript()
		{
			appearMoveScript_.RemoveAllElements();
		}

		/// <summary>
		/// Empty scripts are ignored. A script whose first entry matches an existing script's first
		/// four values is ignored too, so each key is stored at most once.
		/// </summary>
		public void AddAppearMoveScript(Vector<int[]> script)
		{
			if (script.Size() == 0) return;
			
			int[] move = script.FirstElement();
			for (int i = 0; i < appearMoveScript_.Size(); i++) {
				Vector<int[]> s = appearMoveScript_.ElementAt(i);
				int[] move2 = s.FirstElement();
				if (move[0] == move2[0] && move[1] == move2[1] && move[2] == move2[2] && move[3] == move2[3]) {
					return;
				}
			}
			
			appearMoveScript_.AddElement(script);
		}
		
		/// <summary>
		/// Finds the script whose first entry starts with fromX, fromY, toX and toY, or returns
		/// null when there is none.
		/// </summary>
		public Vector<int[]> GetAppearMoveScript(int fromX, int fromY, int toX, int toY)
		{
			for (int i = 0; i < appearMoveScript_.Size(); i++) {
				Vector<int[]> script = appearMoveScript_.ElementAt(i);
				
				int[] move = script.FirstElement();
				if (move[0] == fromX && move[1] == fromY && move[2] == toX && move[3] == toY) {
					return script;
				}
			}
			return null;
		}
	}
}
