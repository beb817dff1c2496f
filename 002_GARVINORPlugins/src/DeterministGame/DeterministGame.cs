/*
 * Plays entity logic in fixed-length turns from Unity's frame time, scaled by a pace, and keeps
 * one viewer GameObject per entity. Update adds scaled milliseconds and plays as many whole turns
 * as fit. Each turn runs the PreTurn, Turn and PostTurn phases over the registered entities, then
 * the viewers are refreshed once. Entities reach the game through the static Current, which the
 * latest constructed instance sets. Random values come from a splitmix64 state that StartGame
 * resets from the seed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GARVINOR.Plugins.DeterministGame
{
	// Viewer prefab to instantiate for the entities of one type (type name, e.g. "Bot").
	[Serializable]
	public class EntityViewerPrefab
	{
		public string EntityTypeName;
		public GameObject ViewerPrefab;
	}

	// Turn-based simulation on fixed turns (milliseconds) with a seeded random, so a match replays the same.
	public abstract class DeterministGame : MonoBehaviour
	{
		// The game new entities register with.
		internal static DeterministGame Current { get; private set; }

		/// <summary>
		/// Milliseconds per turn; at 0 or below, Update plays no turn.
		/// </summary>
		[SerializeField] private long turnDuration = 100L;
		[SerializeField] private float slowMotionPace = 0.25f;
		[SerializeField] private float fastForwardPace = 3f;
		[SerializeField] private long randomSeed = 1L;
		[SerializeField] private UnityEngine.Transform entityViewersParentTfm;
		[SerializeField] private List<EntityViewerPrefab> viewerPrefabs = new List<EntityViewerPrefab>();

		/// <summary>
		/// Highest PlayerID among the registered entities; reset by ClearAllEntities.
		/// </summary>
		protected int playerCount;

		private List<Entity> entities = new List<Entity>();
		/// <summary>
		/// Reused snapshot buffer for RunPhase, so phases don't allocate.
		/// </summary>
		private List<Entity> phaseEntities = new List<Entity>();
		/// <summary>
		/// May map an ID to null when no viewer prefab matched.
		/// </summary>
		private Dictionary<int, EntityViewer> viewersByEntityID = new Dictionary<int, EntityViewer>();
		private int lastEntityID;
		/// <summary>
		/// Starts at 0, so after StartGame alone no turn plays until Resume, SlowMotion or
		/// FastForward sets a pace.
		/// </summary>
		private float pace;
		/// <summary>
		/// Unplayed milliseconds carried from frame to frame.
		/// </summary>
		private float pendingTime;
		private ulong randomState;

		public bool IsRunning { get; private set; }
		public long CurrentTurn { get; private set; }
		public long TurnDuration { get { return turnDuration; } }
		public UnityEngine.Transform EntityViewersParentTfm { get { return entityViewersParentTfm; } }

		protected DeterministGame()
		{
			Current = this;
		}

		protected virtual void Start() { }

		public virtual void StartGame()
		{
			IsRunning = true;
			CurrentTurn = 0L;
			pendingTime = 0f;
			// Resetting from the seed makes each start produce the same random sequence.
			randomState = (ulong)randomSeed;
		}

		public virtual void StopGame()
		{
			IsRunning = false;
		}

		public virtual void Resume()
		{
			if (!IsRunning)
			{
				// A stopped game restarts first, which resets the turn counter and the random
				// state.
				StartGame();
			}
			pace = 1f;
		}

		public virtual void Pause()
		{
			pace = 0f;
		}

		public virtual void SlowMotion()
		{
			pace = slowMotionPace;
		}

		public virtual void FastForward()
		{
			pace = fastForwardPace;
		}

		public long GetCurrentTurnTime()
		{
			return CurrentTurn * turnDuration;
		}

		private void Update()
		{
			if (!IsRunning || pace <= 0f)
				return;

			// Example: a 0.016 s frame at pace 1 adds 16 ms. With 100 ms turns, the 7th such frame
			// reaches 112, plays one turn and keeps 12.
			pendingTime += Time.deltaTime * 1000f * pace;
			bool turnPlayed = false;
			// IsRunning is rechecked on each pass, so StopGame inside a turn cancels the turns
			// still owed this frame.
			while (IsRunning && turnDuration > 0L && pendingTime >= turnDuration)
			{
				pendingTime -= turnDuration;
				PlayTurn();
				turnPlayed = true;
			}

			if (turnPlayed)
			{
				UpdateView();
			}
		}

		private void PlayTurn()
		{
			RunPhase(entity => entity.PreTurn());
			RunPhase(entity => entity.Turn());
			PostTurn();
			// Incremented after the phases, so during turn n the entities see CurrentTurn n.
			CurrentTurn++;
		}

		/// <summary>
		/// Overrides must call the base to run the entities' PostTurn.
		/// </summary>
		protected virtual void PostTurn()
		{
			RunPhase(entity => entity.PostTurn());
		}

		// Runs a phase on the entities registered when it starts and still registered when their turn comes.
		private void RunPhase(Action<Entity> phase)
		{
			// The snapshot makes entities registered mid-phase wait for the next phase and keeps
			// removals from shifting the loop. The game check skips entities unregistered earlier
			// in the same phase.
			phaseEntities.Clear();
			phaseEntities.AddRange(entities);
			for (int i = 0; i < phaseEntities.Count; i++)
			{
				if (phaseEntities[i].game == this)
				{
					phase(phaseEntities[i]);
				}
			}
			phaseEntities.Clear();
		}

		internal void RegisterEntity(Entity entity)
		{
			entity.game = this;
			// A preset non-zero ID is kept; otherwise IDs count up from 1.
			if (entity.ID == 0)
			{
				entity.ID = ++lastEntityID;
			}
			entities.Add(entity);
			playerCount = System.Math.Max(playerCount, entity.PlayerID);
		}

		public virtual void UnregisterEntity(Entity entity)
		{
			// Entities already removed or belonging to another game are ignored.
			if (entity.game != this)
				return;

			entity.game = null;
			entities.Remove(entity);

			EntityViewer viewer;
			if (viewersByEntityID.TryGetValue(entity.ID, out viewer))
			{
				viewersByEntityID.Remove(entity.ID);
				if (viewer != null)
				{
					viewer.RemoveFromGame();
				}
			}
		}

		public void ClearAllEntities()
		{
			foreach (EntityViewer viewer in viewersByEntityID.Values)
			{
				if (viewer != null)
				{
					viewer.gameObject.SetActive(false);
					// Destroy is deferred to the end of the frame; deactivating first hides the
					// viewer at once.
					Destroy(viewer.gameObject);
				}
			}
			viewersByEntityID.Clear();

			for (int i = 0; i < entities.Count; i++)
			{
				entities[i].game = null;
			}
			entities.Clear();
			// IDs restart from 1 after a clear.
			lastEntityID = 0;
			playerCount = 0;
		}

		public List<Entity> GetEntities<T>() where T : Entity
		{
			// Builds a new list on each call.
			return entities.FindAll(entity => entity is T);
		}

		public List<Entity> GetPlayerEntities<T>(int playerID) where T : Entity
		{
			return entities.FindAll(entity => entity is T && entity.PlayerID == playerID);
		}

		// Entities of type T of the other players (neutral ones, player 0, excluded).
		public void GetEnemyEntities<T>(int playerID, ref List<Entity> result) where T : Entity
		{
			// The ref list is reused so a caller can avoid an allocation per query; null gets a
			// fresh list.
			if (result == null)
			{
				result = new List<Entity>();
			}
			result.Clear();
			for (int i = 0; i < entities.Count; i++)
			{
				Entity entity = entities[i];
				if (entity is T && entity.PlayerID != playerID && entity.PlayerID > 0)
				{
					result.Add(entity);
				}
			}
		}

		// Creates the missing viewers (entities registered since the last view update), then updates them all.
		protected virtual void UpdateView()
		{
			for (int i = 0; i < entities.Count; i++)
			{
				Entity entity = entities[i];
				EntityViewer viewer;
				if (!viewersByEntityID.TryGetValue(entity.ID, out viewer))
				{
					viewer = CreateViewer(entity);
				}
				if (viewer != null)
				{
					viewer.UpdateViewer();
				}
			}
		}

		public EntityViewer GetEntityViewer(int entityID)
		{
			EntityViewer viewer;
			viewersByEntityID.TryGetValue(entityID, out viewer);
			return viewer;
		}

		private EntityViewer CreateViewer(Entity entity)
		{
			string typeName = entity.GetType().Name;
			// Matched by class name alone, so a derived entity type needs its own entry.
			EntityViewerPrefab viewerPrefab = viewerPrefabs.Find(p => p.EntityTypeName == typeName);
			EntityViewer viewer = null;
			if (viewerPrefab == null || viewerPrefab.ViewerPrefab == null)
			{
				Debug.LogErrorFormat("DeterministGame: no viewer prefab for {0} entities!", typeName);
			}
			else
			{
				// Spawned at the parent's pose and then parented; entityViewersParentTfm must be
				// set.
				GameObject viewerGO = Instantiate(viewerPrefab.ViewerPrefab, entityViewersParentTfm.position, entityViewersParentTfm.rotation) as GameObject;
				viewerGO.transform.SetParent(entityViewersParentTfm);
				// Null when the prefab has no EntityViewer; that null is then stored and Init is
				// skipped.
				viewer = viewerGO.GetComponent<EntityViewer>();
			}

			// Stored even when missing, so the error is logged once.
			viewersByEntityID.Add(entity.ID, viewer);
			if (viewer != null)
			{
				viewer.Init(entity);
			}
			return viewer;
		}

		// splitmix64 step.
		private ulong NextRandom()
		{
			unchecked
			{
				// Adds a fixed increment to the state, then mixes the bits. Unchecked lets the
				// sums and products wrap modulo 2^64.
				randomState += 0x9E3779B97F4A7C15UL;
				ulong z = randomState;
				z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
				z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
				return z ^ (z >> 31);
			}
		}

		// Value in [min, max).
		public long GetRandomValue(long min, long max)
		{
			if (max <= min)
				return min;

			unchecked
			{
				// Example: min 3, max 7 gives range 4, so the result is 3 plus a number from 0 to
				// 3, which is 3 to 6.
				ulong range = (ulong)(max - min);
				return min + (long)(NextRandom() % range);
			}
		}

		// True with a probability of chances / outOf.
		public bool RollDice(long chances, long outOf)
		{
			// Example: chances 1, outOf 4 draws 0 to 3 and is true only on 0. An outOf of 0 or
			// less always draws 0.
			return GetRandomValue(0L, outOf) < chances;
		}

	}
}
