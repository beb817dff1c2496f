/*
 * Describes a map as a storable list of entity placements plus a camera size. Load builds each
 * stored entity and sets the game camera's orthographic size through MapManager.Instance, so a
 * MapManager must exist first. ApplySymmetry works on the editing markers under MapManager's map
 * transform instead, adding a mirrored marker for each one.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.DataStorage;
using GARVINOR.Plugins.Vector;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
	[System.Serializable]
	public class Map : StorableObject
	{
		[Newtonsoft.Json.JsonProperty()]
		public int ID;

		[Newtonsoft.Json.JsonProperty()]
		public EntityData[] Entities;

		[Newtonsoft.Json.JsonProperty()]
		public float CameraOrthoSize;

		public Map()
		{
		}

		public Map(string mapName) : base(mapName)
		{
		}



		/// <summary>
		/// Copies the base data, then takes the source's ID plus one (source 4 gives 5), a fresh
		/// array holding the source's entity entries, and its camera size.
		/// </summary>
		public override void CopyData(StorableObject originalObject)
		{
			base.CopyData(originalObject);

			var map = (Map) originalObject;
			ID = map.ID + 1;
			Entities = new EntityData[map.Entities.Length];
			map.Entities.CopyTo( Entities, 0);
			CameraOrthoSize = map.CameraOrthoSize;
		}

		public void Load()
		{
			for (int i = 0; i < Entities.Length; i++)
			{
				var entity = Entities[i];
				switch (entity.Type)
				{
					case EntityType.Bot:
						new Bot(entity.PlayerID, entity.Position);
						break;

					case EntityType.Base:
						new Base(entity.PlayerID, entity.Position);
						break;

					case EntityType.Ball:
						new Ball(entity.PlayerID, entity.Position);
						break;

					case EntityType.Hotspot:
						new Hotspot(entity.PlayerID, entity.Position);
						break;

				}
			}

			MapManager.Instance.GameCamera.orthographicSize = CameraOrthoSize;
		}

		public void ApplySymmetry( SymmetryType symmetryType, bool createOpposite )
		{
			var markers = MapManager.Instance.MapTfm.GetComponentsInChildren<EntityMarker>();

			// Keys are the rounded marker positions, built with the same arguments used below so
			// that a mirrored position can be looked up exactly; Add throws if two markers share
			// one key.
			var existingMarkerPositions = new Dictionary<Vector3L, EntityMarker>();
			for (int i = 0; i < markers.Length; i++)
			{
				var marker = markers[i];
				var cubePosition = new Vector3L( marker.transform.localPosition, 1000 );
				existingMarkerPositions.Add( cubePosition, marker );
			}

			for (int i = 0; i < markers.Length; i++)
			{
				var marker = markers[i];

				var cubePosition = new Vector3L( marker.transform.localPosition, 1000 );
				var playerID = marker.PlayerID;
				// With createOpposite, player 1 becomes 2 and any other positive ID becomes 1; an
				// ID of 0 or less is kept.
				if (createOpposite && marker.PlayerID > 0)
				{
					playerID = marker.PlayerID == 1 ? 2 : 1;
				}

				var symmetryCubePosition = Vector3L.zero;
				// Y is always kept: a marker at (5, 0, 3) goes to (-5, 0, 3) for Horizontal, (5,
				// 0, -3) for Vertical and (-5, 0, -3) for Central.
				switch (symmetryType)
				{
					case SymmetryType.Horizontal:
						symmetryCubePosition = new Vector3L(-cubePosition.x, cubePosition.y, cubePosition.z);
						break;

					case SymmetryType.Vertical:
						symmetryCubePosition = new Vector3L( cubePosition.x, cubePosition.y, -cubePosition.z);
						break;

					case SymmetryType.Central:
						symmetryCubePosition = new Vector3L( -cubePosition.x, cubePosition.y, -cubePosition.z);
						break;
				}

				// A marker lying on the mirror axis or centre maps onto itself, for example x = 0
				// under Horizontal, and gets no copy.
				if (symmetryCubePosition == cubePosition)
				{
					Debug.LogFormat( "Skipping {0} marker at {1}: central position", marker.name, cubePosition );
					continue;
				}

				// New markers are neither added to the dictionary nor visited, since the markers
				// array was read up front.
				if (existingMarkerPositions.ContainsKey(symmetryCubePosition))
				{
					Debug.LogFormat( "Skipping {0} marker at {1}: {2} already at the symmetric position", marker.name, symmetryCubePosition, existingMarkerPositions[symmetryCubePosition].name );
					continue;
				}

				var markerGO = Object.Instantiate( MapManager.Instance.EntityMarkerPfb, Vector3.zero, Quaternion.identity) as GameObject;
				markerGO.transform.SetParent(MapManager.Instance.MapTfm);
				var symmetryMarker = markerGO.GetComponent<EntityMarker>();
				symmetryMarker.Init( new EntityData()
				                     {
					                     Type = marker.Type,
					                     PlayerID = playerID,
					                     Position = symmetryCubePosition
				                     });
			}
		}

		public int GetPlayerBotCount()
		{
			var botCount = 0;
			for (int i = 0; i < Entities.Length; i++)
			{
				var entity = Entities[i];
				if (entity.Type == EntityType.Bot && entity.PlayerID == Constants.PLAYER_ID)
				{
					botCount++;
				}
			}
			return botCount;
		}

		[System.Serializable]
		public struct EntityData
		{
			[Newtonsoft.Json.JsonProperty()]
			public EntityType Type;

			[Newtonsoft.Json.JsonProperty()]
			public int PlayerID;

			[Newtonsoft.Json.JsonProperty()]
			public Vector3L Position;
		}

		public enum SymmetryType
		{
			Horizontal,
			Vertical,
			Central
		}
	}
}
