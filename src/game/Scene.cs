/*
 * Keeps the game's maps, treating the first as the town map and currentMap_ as the visible one.
 * AddMap builds a map, loads its contents from a packed resource, sets it up and refreshes every
 * building; the first map added becomes current. The draw-position helpers turn corner lot cells
 * of the current map into isometric coordinates. Serialize writes every map and then the current
 * index; Deserialize rebuilds the list in that order, and DeserializeFinal runs a second pass over
 * each map.
 */
using System;
using java.util;
using kairo.unity.ui;
using kairo.unity;
using kairo.unity.graph;
using surface;
using game;
using main;
using data;
using kairo.unity.io;
using kairo.unity.util;
using java.io;

namespace game
{
	
	public class Scene
	{
		private AppData apdat_;

		/// <summary>
		/// Index 0 is the town map returned by GetTownMap.
		/// </summary>
		public Vector<Map> maps_;

		public Map currentMap_;

		public Scene()
		{
			Init();
		}
		
		private void Init()
		{
			apdat_ = AppData.GetInstance();
			maps_ = new Vector<Map>();
		}
		
		/// <summary>
		/// The map is added before loading, so if loading throws it stays in maps_; the finally
		/// block closes the inflater and the record store on both paths.
		/// </summary>
		public Map AddMap(MapData data)
		{
			Map map = new Map(data);
			maps_.AddElement(map);
			
			RecordStore rs = null;
			JarInflater inflater = null;
			try
			{
				rs = RecordStore.OpenRecordStore(1);
				// The map text comes from record 8 of record store 1, unpacked by JarInflater and
				// looked up by data.filename_.
				inflater = new JarInflater(rs.ReadRecord(8));
				map.LoadMap(java.lang.JString.New(inflater.GetData(data.filename_)));
			}
			catch(Exception e)
			{
				throw e;
			}
			finally
			{
				if (inflater != null)
					inflater.Close();
				inflater = null;
				
				if (rs != null)
					rs.CloseRecordStore();
				rs = null;
			}
			
			// Init and Setup run after loading; then each building refreshes its combinations and
			// syouhin with false.
			map.Init();
			map.Setup();
			
			for (int i = 0; i < map.buildings_.Size(); i ++)
			{
				Building building = map.buildings_.ElementAt(i);
				building.UpdateCombinations(false);
				building.UpdateSyouhin(false);
			}
			
			// Only the first map added becomes current; later maps need SetVisibleMap.
			if (currentMap_ == null)
				currentMap_ = map;
			
			return map;
		}
		
		/// <summary>
		/// Reads the town map's cached modelTable_ entry, whereas GetModelCount2 counts town
		/// buildings with that model id one by one.
		/// </summary>
		public int GetModelCount(int modeldId)
		{
			int count = 0;
			
			Map map = GetTownMap();
			count = map.modelTable_[modeldId];
			return count;
		}
		
		public int GetModelCount2(int modeldId)
		{
			int count = 0;
			
			Map map = GetTownMap();
			for (int i = 0; i < map.buildings_.Size(); i ++)
			{
				Building building = map.buildings_.ElementAt(i);
				if (building.GetModelId() == modeldId)
					count ++;
			}
			
			return count;
		}

		public int[] GetLeftBottomDrawPos()
		{
			Map map = currentMap_;
			
			// c0 and c1 are the same lot chip, so both cell coordinates come from the point 24
			// pixels right of its draw position before the isometric conversion; the two helpers
			// below work the same way.
			MapChip c0 = map.mapchips_[map.lotBottom_][map.lotLeft_];
			MapChip c1 = map.mapchips_[map.lotBottom_][map.lotLeft_];

			int[] pos0 = map.GetCellLocation(c0.drawX_ + 24, c0.drawY_);
			int[] pos1 = map.GetCellLocation(c1.drawX_ + 24, c1.drawY_);
			
			int[] ret = new int[2];
			ret[0] = map.GetIsometricX(pos0[0], pos1[1]);
			ret[1] = map.GetIsometricY(pos0[0], pos1[1]);
			
			return ret;
		}
		
		public int[] GetRightTopDrawPos()
		{
			Map map = currentMap_;
			
			MapChip c0 = map.mapchips_[map.lotTop_][map.lotRight_];
			MapChip c1 = map.mapchips_[map.lotTop_][map.lotRight_];
			
			int[] pos0 = map.GetCellLocation(c0.drawX_ + 24, c0.drawY_);
			int[] pos1 = map.GetCellLocation(c1.drawX_ + 24, c1.drawY_);
			
			int[] ret = new int[2];
			ret[0] = map.GetIsometricX(pos0[0], pos1[1]);
			ret[1] = map.GetIsometricY(pos0[0], pos1[1]);
			
			return ret;
		}
		
		public int[] GetLeftTopDrawPos()
		{
			Map map = currentMap_;
			
			MapChip c0 = map.mapchips_[map.lotTop_][map.lotLeft_];
			MapChip c1 = map.mapchips_[map.lotTop_][map.lotLeft_];
			
			int[] pos0 = map.GetCellLocation(c0.drawX_ + 24, c0.drawY_);
			int[] pos1 = map.GetCellLocation(c1.drawX_ + 24, c1.drawY_);
			
			int[] ret = new int[2];
			ret[0] = currentMap_.GetIsometricX(pos0[0], pos1[1]);
			ret[1] = map.GetIsometricY(pos0[0], pos1[1]);
			
			return ret;
		}
		
		/// <summary>
		/// If the removed map was current, the first remaining map becomes current.
		/// </summary>
		public void RemoveMap(Map map)
		{
			maps_.RemoveElement(map);
			if (map == currentMap_)
				currentMap_ = maps_.FirstElement();
		}
		
		public Map GetCurrentMap()
		{
			return currentMap_;
		}

		public Map GetTownMap()
		{
			return maps_.FirstElement();
		}

		public Vector<Map> GetMapList()
		{
			return maps_;
		}
		
		/// <summary>
		/// Returns the same vector as GetMapList.
		/// </summary>
		public Vector<Map> GetMapListWorld()
		{
			return maps_;
		}
		
		/// <summary>
		/// Building is allowed only on the town map.
		/// </summary>
		public bool IsBuildOK(Map map)
		{
			if (map == GetTownMap())
				return true;
			else
				return false;
		}
		
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteInt(os, maps_.Size());
			for (int i = 0; i < maps_.Size(); i ++)
			{
				Map map = maps_.ElementAt(i);
				map.Serialize(os);
			}
			// The index is written as one byte, so it must fit an sbyte; IndexOf gives -1 if
			// currentMap_ is not listed.
			StreamUtil.WriteByte(os, (sbyte) maps_.IndexOf(currentMap_));
		}
		
		public void Deserialize(InputStream stream)
		{
			currentMap_ = null;
			maps_ = new Vector<Map>();
			int size = StreamUtil.ReadInt(stream);
			for(int i = 0; i < size; i ++)
			{
				Map map = new Map();
				// Each map is in the list before its own Deserialize runs.
				maps_.AddElement(map);
				map.Deserialize(stream);
			}
			
			int curId = StreamUtil.ReadByte(stream);
			currentMap_ = maps_.ElementAt(curId);
			
			// UpdateViewRange needs currentMap_, so it runs only after the index is restored.
			UpdateViewRange();
		}
		
		/// <summary>
		/// A second pass per map, run once Deserialize has built the whole list.
		/// </summary>
		public void DeserializeFinal()
		{
			for (int i = 0; i < maps_.Size(); i ++)
			{
				Map map = maps_.ElementAt(i);
				map.DeserializeFinal();
			}
		}
		
		public void SetVisibleMap(Map map)
		{
			currentMap_ = map;
		}
		
		public void UpdateViewRange()
		{
			currentMap_.UpdateViewRange();
		}
	}

}
