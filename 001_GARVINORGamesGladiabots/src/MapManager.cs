/*
 * Keeps a singleton that owns the map transform, marker prefab and game camera, and loads a map by
 * first destroying every marker under the map transform and then letting the Map build its
 * entities.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace GARVINOR.Games.Gladiabots
{
	public class MapManager : MonoBehaviour
	{
		public static MapManager Instance { get; private set; }

		[FormerlySerializedAs("missionTfm")]
		[SerializeField]
		private Transform mapTfm;

		public Transform MapTfm
		{
			get { return mapTfm; }
		}

		[SerializeField]
		private GameObject entityMarkerPfb;

		public GameObject EntityMarkerPfb
		{
			get { return entityMarkerPfb; }
		}

		[SerializeField]
		private Camera gameCamera;

		public Camera GameCamera
		{
			get { return gameCamera; }
		}

		private Map currentMap;


		public MapManager()
		{
			Instance = this;
		}

		public void ClearScene()
		{
			if (Instance == null)
			{
				return;
			}

			var existingMarkers = Instance.MapTfm.GetComponentsInChildren<EntityMarker>();
			for (int i = 0; i < existingMarkers.Length; i++)
			{
				var existingMarker = existingMarkers[i];
				Object.DestroyImmediate(existingMarker.gameObject);
			}
		}

		public void Load( int mapID )
		{
			var map = MapStorageManager.Instance.GetMap(mapID);
			// A map ID with no stored map leaves the current scene untouched, since Load(Map) is
			// only reached on a match.
			if (map != null)
			{
				Load(map);
			}
		}

		public void Load( Map map )
		{
			ClearScene();

			currentMap = map;
			currentMap.Load();
		}
	}
}
