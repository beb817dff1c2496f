/*
 * Holds the stored maps and finds one by ID with a linear scan, returning the first map whose ID
 * matches or null when none does.
 */
using GARVINOR.Plugins.DataStorage;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
	public class MapStorageManager : ScriptableObjectFieldDataStorageManager<Map>
	{
		public static MapStorageManager Instance { get; private set; }

		public MapStorageManager()
		{
			Instance = this;
		}

		public Map GetMap( int mapID )
		{
			var maps = GetObjects();
			for (int i = 0; i < maps.Count; i++)
			{
				var map = maps[i];
				if (map.ID == mapID)
				{
					return map;
				}
			}

			return null;
		}
	}
}
