/*
 * Runs one combat robot through the game's three-phase turn, driven by a graph of AI nodes.
 * PreTurn re-walks the graph once per AI period to pick an action node and its target. Turn
 * carries out that action: a move only plans where the bot ends the turn, and an attack fires
 * bullets on an aim, burst and cooldown timer. PostTurn commits the planned position and finishes
 * grabbing, scoring or capturing on arrival. It then kills the bot if it left the arena or has no
 * health, and otherwise refills its shield. Targeting is shared by conditions and actions: it
 * gathers candidates by type, narrows them with config-defined filter categories and keeps one by
 * a selector.
 */
using UnityEngine;
using System.Collections.Generic;
using GARVINOR.Plugins.Vector;
using GARVINOR.Plugins.Collection;
using GARVINOR.Plugins.DeterministGame;

namespace GARVINOR.Games.Gladiabots
{
	public class Bot : GladiabotsEntity
	{
		private bool resourceFull;
		private long nextAttackTurnTime = 0L;
		private long nextRepairTurnTime = 0L;
		/// <summary>
		/// Starts at zero, so the AI graph is evaluated on the bot's first PreTurn.
		/// </summary>
		private long nextAITurnTime = 0L;
		/// <summary>
		/// Scratch list reused by CheckCondition and GetTargets; each search overwrites it, so
		/// callers read what they need (such as ActionTarget) right away.
		/// </summary>
		private List<Entity> targetSearchEntities;
		private List<EntityFilterMethod> filterCategoryMethods;
		private Ball acquiredBall = null;
		private Hotspot capturedHotspot = null;
		private Vector3L forwardDirection;
		/// <summary>
		/// Time of the last Hit; shield refill waits ShieldRefillCooldown after it.
		/// </summary>
		private long latestHitTurnTime = 0L;
		/// <summary>
		/// Snapshot of ActionNode and ActionTarget from the end of the last turn. An attack
		/// compares against it to decide whether aiming must restart, and the CurrentlyTargeted
		/// selector uses it.
		/// </summary>
		private AINode previousActionNode = null;
		private Entity previousActionTarget = null;
		/// <summary>
		/// Counts shots fired in the current burst; it resets to zero when the burst ends or aiming
		/// restarts.
		/// </summary>
		private long bulletIndex = 0L;
		private Vector3L explorePosition = Vector3L.impossible;

		public Bot(int playerID, Vector3L position) : base(playerID, position)
		{
			// Bots of Constants.PLAYER_ID start facing +x and all others face -x, until an action
			// target gives them a heading.
			this.forwardDirection = (this.PlayerID == Constants.PLAYER_ID ? Vector3L.right : Vector3L.left);
		}

		public override void PreTurn ()
		{
			base.PreTurn ();

			// Between AI periods nothing is re-evaluated: the same ActionNode and ActionTarget are
			// reused. For example, with AIPeriod 200 and turns of 50, the graph is walked every
			// fourth turn.
			if(GladiabotsGame.Instance.GetCurrentTurnTime() >= this.nextAITurnTime)
			{
				// Statuses are reset first so results from the previous walk don't leak in; nodes
				// the search never reaches stay Unchecked.
				for(int i = 0; i < this.AI.Nodes.Count; i++)
				{
					AINode node = this.AI.Nodes[i];
					this.NodeStatusesByID[node.ID] = AINodeStatus.Unchecked;
				}

				this.ActionNode = this.GetValidActionNode(this.AI.GetRootNode());

				this.nextAITurnTime = GladiabotsGame.Instance.GetCurrentTurnTime() + Config.AIPeriod;
			}
		}

		public override void Turn ()
		{
			base.Turn ();

			// An invalid node can still be returned by GetValidActionNode when
			// ContinueOnInvalidAction is off; this status check is what keeps such a node from
			// executing.
			if(this.ActionNode != null && this.NodeStatusesByID[this.ActionNode.ID] == AINodeStatus.Valid)
			{
				this.ExecuteAction(this.ActionNode, this.ActionTarget);
			}
		}

		public override void PostTurn ()
		{
			base.PostTurn ();

			// Recorded before ActionNode may be cleared below, so the next turn's
			// attack-continuity check sees the node that actually ran.
			this.previousActionNode = this.ActionNode;
			this.previousActionTarget = this.ActionTarget;

			if(this.IsChangingPosition)
			{
				this.IsChangingPosition = false;
				// Commits whatever TurnEndPosition holds now; it has a public setter, so it can
				// differ from what UpdateMovePositionTo planned.
				this.Position = this.TurnEndPosition;

				// As in the range checks, a CompareDistance result of zero or less means the bot
				// is within the node's approach distance of its destination.
				if(this.ActionNode != null && this.ActionNode.IsMoveAction() && Vector3L.CompareDistance(this.TurnEndPosition, this.MoveDestination, this.ActionNode.GetMoveApproachDistance()) <= 0L)
				{
					if(this.ActionNode.Action == AINodeAction.Grab && this.ActionTarget is Ball && !this.HasBall())
					{
						this.TryCatchBall(this.ActionTarget as Ball);
					}

					if(this.ActionNode.Action == AINodeAction.ScoreTo && this.ActionTarget is Base && this.HasBall())
					{
						this.ScoreBall(this.ActionTarget as Base);
					}

					if(this.ActionNode.Action == AINodeAction.Capture && this.ActionTarget is Hotspot && !this.HasCapturedHotspot())
					{
						this.TryCaptureHotspot(this.ActionTarget as Hotspot);
					}

					// Clearing the node ends the move. Until the next AI evaluation, Turn does
					// nothing, and the bot uses repulsion speed and its static collision radius.
					this.ActionNode = null;
				}
			}

			// Doubling the coordinate tests |x| or |z| against half of ArenaSize without integer
			// division. For example, with ArenaSize 20000, x = 10001 gives 20002 > 20000 and the
			// bot dies.
			if((this.Position.x * 2L < -GladiabotsGame.Instance.Config.ArenaSize) || (this.Position.x * 2L > GladiabotsGame.Instance.Config.ArenaSize) || (this.Position.z * 2L < -GladiabotsGame.Instance.Config.ArenaSize) || (this.Position.z * 2L > GladiabotsGame.Instance.Config.ArenaSize))
			{
				this.Death();
			}
			else if(this.Health <= 0L)
			{
				this.Death();
			}
			else if(GladiabotsGame.Instance.GetCurrentTurnTime() >= this.latestHitTurnTime + this.Config.ShieldRefillCooldown)
			{
				// Multiplying before dividing keeps small steps from truncating to zero. For
				// example, ShieldArmor 100, TurnDuration 50 and ShieldRefillDuration 1000 give +5
				// per turn, so a full refill takes 20 turns.
				this.Shield += this.Config.ShieldArmor * GladiabotsGame.Instance.TurnDuration / this.Config.ShieldRefillDuration;
				if(this.Shield > this.Config.ShieldArmor)
				{
					this.Shield = this.Config.ShieldArmor;
				}
			}
		}

		public BotConfig Config { get; private set; }
		public long Health { get; private set; }
		public long Shield { get; private set; }
		public AINode ActionNode { get; private set; }
		public Entity ActionTarget { get; private set; }
		public bool IsChangingPosition { get; private set; }
		public Vector3L MoveDestination { get; private set; }
		public Vector3L TurnEndPosition { get; set; }
		public Vector3L MoveTempDestination { get; set; }
		public AI AI { get; private set; }
		public Dictionary<int, AINodeStatus> NodeStatusesByID { get; private set; }

		/// <summary>
		/// Must be called before any turn, since health, shield, ranges and speeds all read Config;
		/// it restores full health and shield.
		/// </summary>
		public void SetConfig(BotConfig config)
		{
			this.Config = config;
			this.Health = this.Config.MaxHealth;
			this.Shield = this.Config.ShieldArmor;
		}

		/// <summary>
		/// Must be called before PreTurn. Statuses are keyed by node ID, and Dictionary.Add throws
		/// if two nodes share an ID.
		/// </summary>
		public void SetAI(AI ai)
		{
			this.AI = ai;

			this.NodeStatusesByID = new Dictionary<int, AINodeStatus>();
			for(int i = 0; i < this.AI.Nodes.Count; i++)
			{
				AINode node = this.AI.Nodes[i];
				this.NodeStatusesByID.Add(node.ID, AINodeStatus.Unchecked);
			}
		}

		/// <summary>
		/// Depth-first search that returns the first executable action node, visiting children in
		/// OutputIDs order. Root and Neutral nodes pass straight through to their children. A false
		/// Condition returns null, which prunes its whole subtree. As a side effect, ActionTarget
		/// is set by each action node that has targeting.
		/// </summary>
		public AINode GetValidActionNode(AINode node)
		{
			switch(node.Type)
			{
			case AINodeType.Root:
			case AINodeType.Neutral:
				this.NodeStatusesByID[node.ID] = AINodeStatus.Valid;
				break;

			case AINodeType.Action:
				if(node.HasTargeting())
				{
					this.GetTargets(node, ref this.targetSearchEntities);
					if(node.RequireTarget() && this.targetSearchEntities.Count < 1)
					{
						this.ActionTarget = null;
						this.NodeStatusesByID[node.ID] = AINodeStatus.Invalid;
						// With ContinueOnInvalidAction the search moves on to siblings. Otherwise
						// the invalid node itself is returned, marked Invalid, so Turn skips it
						// and the bot stays idle until the next evaluation.
						return (this.AI.ContinueOnInvalidAction ? null : node);
					}
					// Takes the first remaining candidate. With selector Any this is the first
					// entity that survived filtering. An action without targeting leaves
					// ActionTarget as it was.
					this.ActionTarget = (this.targetSearchEntities.Count > 0 ? this.targetSearchEntities[0] : null);
				}
				switch(node.Action)
				{
				case AINodeAction.Idle:
					this.NodeStatusesByID[node.ID] = AINodeStatus.Valid;
					return node;
				case AINodeAction.Attack:
					// A bot carrying a ball can't attack; ScoreTo and DropBall below need a ball
					// instead.
					if(this.HasBall())
					{
						this.NodeStatusesByID[node.ID] = AINodeStatus.Invalid;
						return (this.AI.ContinueOnInvalidAction ? null : node);
					}
					break;
				case AINodeAction.ScoreTo:
					if(!this.HasBall())
					{
						this.NodeStatusesByID[node.ID] = AINodeStatus.Invalid;
						return (this.AI.ContinueOnInvalidAction ? null : node);
					}
					break;
				case AINodeAction.DropBall:
					if(!this.HasBall())
					{
						this.NodeStatusesByID[node.ID] = AINodeStatus.Invalid;
						return (this.AI.ContinueOnInvalidAction ? null : node);
					}
					break;
				}
				this.NodeStatusesByID[node.ID] = AINodeStatus.Valid;
				return node;

			case AINodeType.Condition:
				if(this.CheckCondition(node))
				{
					this.NodeStatusesByID[node.ID] = AINodeStatus.Valid;
				}
				else
				{
					this.NodeStatusesByID[node.ID] = AINodeStatus.Invalid;
					return null;
				}
				break;
			}

			for(int i = 0; i < node.OutputIDs.Count; i++)
			{
				AINode outputNode = this.AI.GetNode(node.OutputIDs[i]);
				if(outputNode != null)
				{
					AINode result = this.GetValidActionNode(outputNode);
					if(result != null)
					{
						return result;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// True if any target satisfies the condition, after applying NegativeCondition. The
		/// negation is applied per target, so a negated HasBall over [A with ball, B without] is
		/// true because of B.
		/// </summary>
		private bool CheckCondition(AINode conditionNode)
		{
			CollectionTools.Init(ref this.targetSearchEntities, null);
			if(conditionNode.HasTargeting())
			{
				this.GetTargets(conditionNode, ref this.targetSearchEntities);
			}
			if(this.targetSearchEntities.Count < 1)
			{
				if(conditionNode.RequireTarget())
				{
					return false;
				}
				else
				{
					// With no candidates and no target required, a plain condition fails and a
					// negated one holds; for example, a negated Exists holds when nothing was
					// found.
					return conditionNode.NegativeCondition;
				}
			}

			for(int i = 0; i < this.targetSearchEntities.Count; i++)
			{
				Entity target = this.targetSearchEntities[i];
				Bot targetBot = target as Bot;
				bool result = false;
				switch(conditionNode.Condition)
				{
				case AINodeCondition.HasBall: result = (targetBot != null && targetBot.HasBall()); break;
				case AINodeCondition.IsOnHotspot: result = (targetBot != null && targetBot.HasCapturedHotspot()); break;
				case AINodeCondition.IsAtShortRange: result = this.IsAtShortRange(target); break;
				case AINodeCondition.IsAtMediumRange: result = this.IsAtMediumRange(target); break;
				case AINodeCondition.IsAtLongRange: result = this.IsAtLongRange(target); break;
				case AINodeCondition.IsOutOfRange: result = this.IsOutOfRange(target); break;
				case AINodeCondition.IsAtShortToLongRange: result = this.IsAtShortToLongRange(target); break;
				case AINodeCondition.IsAtShortToMediumRange: result = this.IsAtShortToMediumRange(target); break;
				case AINodeCondition.IsAtMediumToOutOfRange: result = this.IsAtMediumToOutOfRange(target); break;
				case AINodeCondition.IsAtLongToOutOfRange: result = this.IsAtLongToOutOfRange(target); break;
				case AINodeCondition.IsAtMediumToLongRange: result = this.IsAtMediumToLongRange(target); break;
				case AINodeCondition.Health0To25Percents: result = (targetBot != null && targetBot.Health0To25Pct()); break;
				case AINodeCondition.Health25To50Percents: result = (targetBot != null && targetBot.Health25To50Pct()); break;
				case AINodeCondition.Health50To75Percents: result = (targetBot != null && targetBot.Health50To75Pct()); break;
				case AINodeCondition.Health75To100Percents: result = (targetBot != null && targetBot.Health75To100Pct()); break;
				case AINodeCondition.Shield0To25Percents: result = (targetBot != null && targetBot.Shield0To25Pct()); break;
				case AINodeCondition.Shield25To50Percents: result = (targetBot != null && targetBot.Shield25To50Pct()); break;
				case AINodeCondition.Shield50To75Percents: result = (targetBot != null && targetBot.Shield50To75Pct()); break;
				case AINodeCondition.Shield75To100Percents: result = (targetBot != null && targetBot.Shield75To100Pct()); break;
				case AINodeCondition.Exists: result = (target != null); break;
				}
				// Works like XOR: a positive condition needs result true, and a negated one needs
				// result false.
				if(result != conditionNode.NegativeCondition)
				{
					return true;
				}
			}
			return false;
		}

		private void ExecuteAction(AINode actionNode, Entity actionTarget)
		{
			// Guards moves and attacks that read actionTarget.Position when the search found no
			// target.
			if(actionNode.RequireTarget() && this.ActionTarget == null) return;

			// Any move first releases a captured hotspot, so holding a hotspot and moving are
			// exclusive.
			if(actionNode.IsMoveAction() && this.HasCapturedHotspot())
			{
				this.FreeHotspot();
			}

			Bot actionTargetBot = actionTarget as Bot;

			switch(actionNode.Action)
			{
			case AINodeAction.MoveToward:
			case AINodeAction.Grab:
			case AINodeAction.ScoreTo:
			case AINodeAction.Capture:
				this.UpdateMovePositionTo(actionTarget.Position, actionNode.GetMoveApproachDistance());
				break;

			case AINodeAction.FleeFrom:
				Vector3L direction = actionTarget.Position - this.Position;
				// Puts the flee point opposite the target at a distance of 10 times the move
				// speed. For example, with speed 100 and direction (300,0,400), whose length is
				// 500, the point is self minus (600,0,800), which is 1000 units away.
				Vector3L fleePosition = this.Position - direction * this.GetMaxMoveSpeed() * 10L / direction.Magnitude();
				this.UpdateMovePositionTo(fleePosition, actionNode.GetMoveApproachDistance());
				break;

			case AINodeAction.Attack:
				if(actionTargetBot == null) return;

				// A new node or target restarts aiming, and no shot is fired this turn.
				if(this.previousActionNode != this.ActionNode || this.previousActionTarget != this.ActionTarget)
				{
					this.nextAttackTurnTime = GladiabotsGame.Instance.GetCurrentTurnTime() + this.Config.AttackAimingDuration;
					this.bulletIndex = 0L;
				}
				else
				{
					if(GladiabotsGame.Instance.GetCurrentTurnTime() >= this.nextAttackTurnTime)
					{
						this.Attack(actionTargetBot);

						this.bulletIndex++;
						// Shots in a burst are AttackBulletDuration apart, and after
						// AttackBulletCount shots the next burst waits AttackCooldown. For
						// example, a count of 3 fires at t, t+BD and t+2BD, then pauses.
						if(this.bulletIndex < this.Config.AttackBulletCount)
						{
							this.nextAttackTurnTime = GladiabotsGame.Instance.GetCurrentTurnTime() + this.Config.AttackBulletDuration;
						}
						else
						{
							this.bulletIndex = 0L;
							this.nextAttackTurnTime = GladiabotsGame.Instance.GetCurrentTurnTime() + this.Config.AttackCooldown;
						}
					}
				}
				break;

			case AINodeAction.Idle:
				break;

			case AINodeAction.DropBall:
				this.DropBall();
				break;
			}

			if(this.explorePosition != Vector3L.impossible)
			{
				this.explorePosition = Vector3L.impossible;
			}
		}

		public bool IsMovingIntensionnaly()
		{
			return (this.ActionNode != null && this.ActionNode.IsMoveAction());
		}

		/// <summary>
		/// Only plans this turn's step: TurnEndPosition is one turn of travel at the current max
		/// speed, stopping short by approachDistance. PostTurn later commits it.
		/// </summary>
		public void UpdateMovePositionTo(Vector3L destination, long approachDistance = 0L)
		{
			this.MoveDestination = destination;
			this.TurnEndPosition = this.Position.GetMoveToPosition(this.MoveDestination, this.GetMaxMoveSpeed(), GladiabotsGame.Instance.TurnDuration, approachDistance);
			this.IsChangingPosition = true;
		}

		/// <summary>
		/// Fills targets with candidates of the node's target type, removes those failing its
		/// filters, and then reduces the list to the one entity chosen by its selector.
		/// </summary>
		private void GetTargets(AINode node, ref List<Entity> targets)
		{
			CollectionTools.Init(ref targets, null);

			switch (node.TargetType)
			{
			case AINodeTargetType.Self:
				targets.Add(this);
				// Self returns at once, so filters and selectors never apply to it.
				return;

			case AINodeTargetType.Ally:
				targets.AddRange(GladiabotsGame.Instance.GetPlayerEntities<Bot>(this.PlayerID));
				// GetPlayerEntities includes this bot, so it is removed to leave only allies.
				targets.Remove(this);
				break;

			case AINodeTargetType.Enemy:
				GladiabotsGame.Instance.GetEnemyEntities<Bot>(this.PlayerID, ref targets);
				break;

			case AINodeTargetType.Ball:
				targets.AddRange(GladiabotsGame.Instance.GetEntities<Ball>());
				break;

			case AINodeTargetType.AllyBase:
				targets.AddRange(GladiabotsGame.Instance.GetPlayerEntities<Base>(this.PlayerID));
				break;

			case AINodeTargetType.EnemyBase:
				GladiabotsGame.Instance.GetEnemyEntities<Base>(this.PlayerID, ref targets);
				break;

			case AINodeTargetType.Hotspot:
				targets.AddRange(GladiabotsGame.Instance.GetEntities<Hotspot>());
				for(int hotspotIndex = 0; hotspotIndex < targets.Count; hotspotIndex++)
				{
					Hotspot hotspot = targets[hotspotIndex] as Hotspot;
					if(!hotspot.IsFree())
					{
						// Decrementing the index after RemoveAt keeps the next element from being
						// skipped; only free hotspots remain.
						targets.RemoveAt(hotspotIndex--);
					}
				}
				break;
			}

			if(targets.Count == 0) return;

			// Categories come from the game config. Filters chosen within one category are ORed,
			// and separate categories are ANDed. A category with none of the node's filters does
			// not narrow the list.
			for(int categoryIndex = 0; categoryIndex < GladiabotsGame.Instance.Config.TargetFilterCategoryConfigs.Length; categoryIndex++)
			{
				AINodeTargetFilterCategoryConfig filterCategoryConfig = GladiabotsGame.Instance.Config.TargetFilterCategoryConfigs[categoryIndex];

				CollectionTools.Init(ref this.filterCategoryMethods, null);
				for(int filterIndex = 0; filterIndex < filterCategoryConfig.Filters.Length; filterIndex++)
				{
					AINodeTargetFilter filter = filterCategoryConfig.Filters[filterIndex];
					if(node.TargetFilters.Contains(filter))
					{
						EntityFilterMethod filterMethod = null;

						switch(filter)
						{
						case AINodeTargetFilter.ShortRange: filterMethod = this.IsAtShortRange; break;
						case AINodeTargetFilter.MediumRange: filterMethod = this.IsAtMediumRange; break;
						case AINodeTargetFilter.LongRange: filterMethod = this.IsAtLongRange; break;
						case AINodeTargetFilter.OutOfRange: filterMethod = this.IsOutOfRange; break;

						case AINodeTargetFilter.WithBall: filterMethod = this.WithBallEntityFilterMethod; break;
						case AINodeTargetFilter.WithoutBall: filterMethod = this.WithoutBallEntityFilterMethod; break;
						case AINodeTargetFilter.OnHotspot: filterMethod = this.OnHotspotEntityFilterMethod; break;
						case AINodeTargetFilter.NotOnHotspot: filterMethod = this.NotOnHotspotEntityFilterMethod; break;

						case AINodeTargetFilter.Health0To25Percents: filterMethod = this.Health0To25PercentsEntityFilterMethod; break;
						case AINodeTargetFilter.Health25To50Percents: filterMethod = this.Health25To50PercentsEntityFilterMethod; break;
						case AINodeTargetFilter.Health50To75Percents: filterMethod = this.Health50To75PercentsEntityFilterMethod; break;
						case AINodeTargetFilter.Health75To100Percents: filterMethod = this.Health75To100PercentsEntityFilterMethod; break;
						
						case AINodeTargetFilter.Shield0To25Percents: filterMethod = this.Shield0To25PercentsEntityFilterMethod; break;
						case AINodeTargetFilter.Shield25To50Percents: filterMethod = this.Shield25To50PercentsEntityFilterMethod; break;
						case AINodeTargetFilter.Shield50To75Percents: filterMethod = this.Shield50To75PercentsEntityFilterMethod; break;
						case AINodeTargetFilter.Shield75To100Percents: filterMethod = this.Shield75To100PercentsEntityFilterMethod; break;
						}

						if(filterMethod != null)
						{
							this.filterCategoryMethods.Add(filterMethod);
						}
					}
				}

				if(this.filterCategoryMethods.Count > 0)
				{
					for(int targetIndex = 0; targetIndex < targets.Count; targetIndex++)
					{
						Entity entity = targets[targetIndex];
						bool success = false;
						for(int methodIndex = 0; methodIndex < this.filterCategoryMethods.Count; methodIndex++)
						{
							EntityFilterMethod filterMethod = this.filterCategoryMethods[methodIndex];
							if(filterMethod(entity))
							{
								success = true;
								break;
							}
						}
						if(!success)
						{
							targets.RemoveAt(targetIndex--);
						}
					}
				}

				// Stops as soon as a category empties the list, since nothing later can add
				// targets back.
				if(targets.Count == 0) return;
			}

			Entity bestEntity = null;
			switch(node.TargetSelector)
			{
			case AINodeTargetSelector.Closest: bestEntity = this.GetBestEntity(targets, this.ClosestEntityComparer); break;
			case AINodeTargetSelector.Furthest: bestEntity = this.GetBestEntity(targets, this.FurthestEntityComparer); break;
			case AINodeTargetSelector.Weakest: bestEntity = this.GetBestEntity(targets, this.WeakestEntityComparer); break;
			case AINodeTargetSelector.Strongest: bestEntity = this.GetBestEntity(targets, this.StrongestEntityComparer); break;
			case AINodeTargetSelector.WeakestShield: bestEntity = this.GetBestEntity(targets, this.WeakestShieldEntityComparer); break;
			case AINodeTargetSelector.StrongestShield: bestEntity = this.GetBestEntity(targets, this.StrongestShieldEntityComparer); break;
			// Keeps the previous target only if it is still among the filtered candidates;
			// otherwise the list ends up empty.
			case AINodeTargetSelector.CurrentlyTargeted: if(targets.Contains(this.previousActionTarget)){ bestEntity = this.previousActionTarget; } break;
			// Any keeps every filtered candidate, in list order.
			case AINodeTargetSelector.Any: return;
			}
			targets.Clear();
			if(bestEntity != null)
			{
				targets.Add(bestEntity);
			}
		}

		private bool WithBallEntityFilterMethod(Entity entity)
		{
			// Entities that are not bots never pass, so a Ball or Base passes WithoutBall and
			// NotOnHotspot through the negated methods below.
			return (entity is Bot && (entity as Bot).HasBall());
		}
		private bool WithoutBallEntityFilterMethod(Entity entity)
		{
			return !this.WithBallEntityFilterMethod(entity);
		}
		private bool OnHotspotEntityFilterMethod(Entity entity)
		{
			return (entity is Bot && (entity as Bot).HasCapturedHotspot());
		}
		private bool NotOnHotspotEntityFilterMethod(Entity entity)
		{
			return !this.OnHotspotEntityFilterMethod(entity);
		}
		private bool Health0To25PercentsEntityFilterMethod(Entity entity)
		{
			return (entity is Bot && (entity as Bot).Health0To25Pct());
		}
		private bool Health25To50PercentsEntityFilterMethod(Entity entity)
		{
			return (entity is Bot && (entity as Bot).Health25To50Pct());
		}
		private bool Health50To75PercentsEntityFilterMethod(Entity entity)
		{
			return (entity is Bot && (entity as Bot).Health50To75Pct());
		}
		private bool Health75To100PercentsEntityFilterMethod(Entity entity)
		{
			return (entity is Bot && (entity as Bot).Health75To100Pct());
		}
		private bool Shield0To25PercentsEntityFilterMethod(Entity entity)
		{
			return (entity is Bot && (entity as Bot).Shield0To25Pct());
		}
		private bool Shield25To50PercentsEntityFilterMethod(Entity entity)
		{
			return (entity is Bot && (entity as Bot).Shield25To50Pct());
		}
		private bool Shield50To75PercentsEntityFilterMethod(Entity entity)
		{
			return (entity is Bot && (entity as Bot).Shield50To75Pct());
		}
		private bool Shield75To100PercentsEntityFilterMethod(Entity entity)
		{
			return (entity is Bot && (entity as Bot).Shield75To100Pct());
		}
		/// <summary>
		/// Distance bands are short (at most ShortRange), medium (above short, up to MediumRange),
		/// long (above medium, up to LongRange) and out of range (beyond LongRange). The combined
		/// checks below are unions of these bands.
		/// </summary>
		private bool IsAtShortRange(Entity entity)
		{
			return Vector3L.CompareDistance(this.Position, entity.Position, Config.ShortRange) <= 0L;
		}
		private bool IsAtMediumRange(Entity entity)
		{
			return Vector3L.CompareDistance(this.Position, entity.Position, Config.ShortRange) > 0L && !(Vector3L.CompareDistance(this.Position, entity.Position, Config.MediumRange) > 0L);
		}
		private bool IsAtLongRange(Entity entity)
		{
			return Vector3L.CompareDistance(this.Position, entity.Position, Config.MediumRange) > 0L && !(Vector3L.CompareDistance(this.Position, entity.Position, Config.LongRange) > 0L);
		}
		private bool IsOutOfRange(Entity entity)
		{
			return Vector3L.CompareDistance(this.Position, entity.Position, Config.LongRange) > 0L;
		}
		private bool IsAtShortToLongRange(Entity entity)
		{
			return this.IsAtShortRange(entity) || this.IsAtMediumRange(entity) || this.IsAtLongRange(entity);
		}
		private bool IsAtShortToMediumRange(Entity entity)
		{
			return this.IsAtShortRange(entity) || this.IsAtMediumRange(entity);
		}
		private bool IsAtMediumToOutOfRange(Entity entity)
		{
			return this.IsAtMediumRange(entity) || this.IsAtLongRange(entity) || this.IsOutOfRange(entity);
		}
		private bool IsAtLongToOutOfRange(Entity entity)
		{
			return this.IsAtLongRange(entity) || this.IsOutOfRange(entity);
		}
		private bool IsAtMediumToLongRange(Entity entity)
		{
			return this.IsAtMediumRange(entity) || this.IsAtLongRange(entity);
		}
		private bool Health0To25Pct()
		{
			// GetHealthRatioPct truncates in integer math before the float compare. For example,
			// Health 51 of 200 gives 5100/200 = 25, which falls in the 0–25 band; exactly 25, 50
			// or 75 belongs to the lower band.
			float healthPct = this.GetHealthRatioPct();
			return (healthPct <= 25.0f);
		}
		private bool Health25To50Pct()
		{
			float healthPct = this.GetHealthRatioPct();
			return (healthPct > 25.0f && healthPct <= 50.0f);
		}
		private bool Health50To75Pct()
		{
			float healthPct = this.GetHealthRatioPct();
			return (healthPct > 50.0f && healthPct <= 75.0f);
		}
		private bool Health75To100Pct()
		{
			float healthPct = this.GetHealthRatioPct();
			return (healthPct > 75.0f);
		}
		private bool Shield0To25Pct()
		{
			float shieldPct = this.GetShieldRatioPct();
			return (shieldPct <= 25.0f);
		}
		private bool Shield25To50Pct()
		{
			float shieldPct = this.GetShieldRatioPct();
			return (shieldPct>25.0f && shieldPct <= 50.0f);
		}
		private bool Shield50To75Pct()
		{
			float shieldPct = this.GetShieldRatioPct();
			return (shieldPct>50.0f && shieldPct <= 75.0f);
		}
		private bool Shield75To100Pct()
		{
			float shieldPct = this.GetShieldRatioPct();
			return (shieldPct > 75.0f);
		}

		/// <summary>
		/// Keeps an entity only when the comparer says it strictly beats the current best, so on a
		/// tie the earlier entity in the list wins.
		/// </summary>
		private Entity GetBestEntity(List<Entity> entities, EntityComparer comparer)
		{
			Entity bestEntity = null;
			for(int i = 0; i < entities.Count; i++)
			{
				Entity entity = entities[i];
				if(bestEntity == null || comparer(entity, bestEntity))
				{
					bestEntity = entity;
				}
			}
			return bestEntity;
		}

		private bool ClosestEntityComparer(Entity e1, Entity e2)
		{
			return (e1.Position - this.Position).SqrMagnitude() < (e2.Position - this.Position).SqrMagnitude();
		}

		private bool FurthestEntityComparer(Entity e1, Entity e2)
		{
			return (e1.Position - this.Position).SqrMagnitude() > (e2.Position - this.Position).SqrMagnitude();
		}

		/// <summary>
		/// Orders by lower health, then lower shield, then shorter distance. Both entities are read
		/// as bots.
		/// </summary>
		private bool WeakestEntityComparer(Entity e1, Entity e2)
		{
			Bot b1 = e1 as Bot;
			Bot b2 = e2 as Bot;
			if(b1.Health != b2.Health)
			{
				return b1.Health < b2.Health;
			}
			else if(b1.Shield != b2.Shield)
			{
				return b1.Shield < b2.Shield;
			}
			else
			{
				return this.ClosestEntityComparer(e1, e2);
			}
		}

		private bool StrongestEntityComparer(Entity e1, Entity e2)
		{
			// Compares health only, so equal health keeps the earlier entity.
			return (e1 as Bot).Health > (e2 as Bot).Health;
		}

		/// <summary>
		/// Orders by lower shield, then lower health, then shorter distance.
		/// </summary>
		private bool WeakestShieldEntityComparer(Entity e1, Entity e2)
		{
			Bot b1 = e1 as Bot;
			Bot b2 = e2 as Bot;
			if(b1.Shield != b2.Shield)
			{
				return b1.Shield < b2.Shield;
			}
			else if(b1.Health != b2.Health)
			{
				return b1.Health < b2.Health;
			}
			else
			{
				return this.ClosestEntityComparer(e1, e2);
			}
		}

		private bool StrongestShieldEntityComparer(Entity e1, Entity e2)
		{
			return (e1 as Bot).Shield > (e2 as Bot).Shield;
		}

		public long GetHealthRatioPct()
		{
			return 100L * this.Health / Config.MaxHealth;
		}

		/// <summary>
		/// A bot with zero ShieldArmor reports 100, so it falls in the 75–100 shield band.
		/// </summary>
		public long GetShieldRatioPct()
		{
			if(Config.ShieldArmor > 0L)
			{
				return 100L * Shield / Config.ShieldArmor;
			}
			else
			{
				return 100L;
			}
		}

		/// <summary>
		/// The shield absorbs damage first, and only the remainder reaches health. For example,
		/// Shield 30 and amount 50 give shield 0 and health −20, raising Bot_Impact; an amount of
		/// 20 leaves shield 10 and raises Bot_ShieldImpact. Every call, even with zero damage,
		/// restarts the refill cooldown.
		/// </summary>
		public void Hit(long amount, Vector3L impactPosition, Vector3L impactForward)
		{
			EntityEventType eventType = EntityEventType.Bot_ShieldImpact;
			if(this.Shield > 0L)
			{
				if(amount > this.Shield)
				{
					amount -= this.Shield;
					this.Shield = 0L;
				}
				else
				{
					this.Shield -= amount;
					amount = 0L;
				}
			}
			if(amount > 0L)
			{
				this.Health -= amount;
				eventType = EntityEventType.Bot_Impact;
				if(this.Health < 0L)
				{
					this.Health = 0L;
				}
			}
			this.latestHitTurnTime = GladiabotsGame.Instance.GetCurrentTurnTime();

			this.AddEvent(eventType, impactPosition, impactForward);
		}

		/// <summary>
		/// Clamps the stored health to between 0 and MaxHealth.
		/// </summary>
		private void SetHealth(long health)
		{
			this.Health = health;

			if(this.Health < 0L)
			{
				this.Health = 0L;
			}
			else if(this.Health > this.Config.MaxHealth)
			{
				this.Health = this.Config.MaxHealth;
			}
		}

		public void Attack(Bot targetBot)
		{
			// Precision depends on the distance band, and it is 0 beyond LongRange.
			int precision = 0;
			if(this.IsAtShortRange(targetBot))
			{
				precision = Config.ShortRangeAttackPrecision;
			}
			else if(this.IsAtMediumRange(targetBot))
			{
				precision = Config.MediumRangeAttackPrecision;
			}
			else if(this.IsAtLongRange(targetBot))
			{
				precision = Config.LongRangeAttackPrecision;
			}
			else
			{
				precision = 0;
			}

			long power = Config.AttackPower;
			if(targetBot.HasCapturedHotspot())
			{
				// Integer halving against a bot on a hotspot; for example, power 25 becomes 12.
				power /= 2L;
			}

			Vector3L startPosition = this.Position + 800L * Vector3L.up;
			Vector3L endPosition = targetBot.Position + 800L * Vector3L.up;

			// On success the aim point is jittered by ±100 on each axis and the bullet carries the
			// target. On failure it scatters wider and higher, and the target is set to null.
			if(GladiabotsGame.Instance.RollDice(precision, 100))
			{
				endPosition += new Vector3L(GladiabotsGame.Instance.GetRandomValue(-100, 100), GladiabotsGame.Instance.GetRandomValue(-100, 100), GladiabotsGame.Instance.GetRandomValue(-100, 100));
			}
			else
			{
				endPosition += new Vector3L(GladiabotsGame.Instance.GetRandomValue(-200, 200), GladiabotsGame.Instance.GetRandomValue(100, 300), GladiabotsGame.Instance.GetRandomValue(-200, 200));
				targetBot = null;
			}

			Vector3L forward = endPosition - startPosition;
			// A point 30000 units from the muzzle along the shot's direction.
			Vector3L forwardPosition = startPosition + forward * 30000L / forward.Magnitude();
			new Bullet(this.PlayerID, startPosition, endPosition, forwardPosition, targetBot, power);
			this.AddEvent(EntityEventType.Bot_Fire);
		}

		public bool HasBall()
		{
			return (this.acquiredBall != null);
		}

		/// <summary>
		/// Only registers the bot with the ball; the bot holds it once CatchBall runs.
		/// </summary>
		public void TryCatchBall(Ball ball)
		{
			if(ball.IsFree())
			{
				ball.RegisterElligibleCatcher(this);
			}
		}

		public void CatchBall(Ball ball)
		{
			// Rechecks IsFree so the ball is taken only while nobody owns it.
			if(!ball.IsFree()) return;

			ball.SetOwner(this);
			this.acquiredBall = ball;
		}

		public void DropBall()
		{
			if(!this.HasBall()) return;

			this.acquiredBall.Drop(this.Position);
			this.acquiredBall = null;
		}

		/// <summary>
		/// Scores the ball, notifies the base and adds one point to this bot's player, in that
		/// order.
		/// </summary>
		public void ScoreBall(Base scoringBase)
		{
			if(!this.HasBall()) return;

			this.acquiredBall.Score();
			this.acquiredBall = null;
			scoringBase.Score();

			GladiabotsGame.Instance.IncPlayerScore(this.PlayerID);
		}

		public bool HasCapturedHotspot()
		{
			return (this.capturedHotspot != null);
		}

		/// <summary>
		/// Only registers the bot with the hotspot; ownership comes from CaptureHotspot.
		/// </summary>
		public void TryCaptureHotspot(Hotspot hotspot)
		{
			if(hotspot.IsFree())
			{
				hotspot.RegisterElligibleOwner(this);
			}
		}

		public void CaptureHotspot(Hotspot hotspot)
		{
			if(!hotspot.IsFree()) return;

			hotspot.SetOwner(this);
			this.capturedHotspot = hotspot;
		}

		public void FreeHotspot()
		{
			if(!this.HasCapturedHotspot()) return;

			this.capturedHotspot.Free();
			this.capturedHotspot = null;
		}

		public long GetMaxMoveSpeed()
		{
			// Carrying a ball sets the speed even while moving on purpose. Repulsion speed applies
			// when there is no move action.
			if(this.HasBall())
			{
				return this.Config.WithBallmoveSpeed;
			}
			else if(this.IsMovingIntensionnaly())
			{
				return this.Config.MoveSpeed;
			}
			else
			{
				return this.Config.RepulsionMoveSpeed;
			}
		}

		public long GetCollisionRadius()
		{
			return (this.IsMovingIntensionnaly() ? this.Config.MovingCollisionRadius : this.Config.StaticCollisionRadius);
		}

		/// <summary>
		/// Negative while fleeing, and zero unless the game is running and the current node is a
		/// valid move.
		/// </summary>
		public long GetCurrentSignedMoveSpeed()
		{
			long speed = 0L;
			if(GladiabotsGame.Instance.IsRunning && this.ActionNode != null && this.NodeStatusesByID[this.ActionNode.ID] == AINodeStatus.Valid)
			{
				if(this.ActionNode.IsMoveAction())
				{
					speed = this.GetMaxMoveSpeed();
					if(this.ActionNode.Action == AINodeAction.FleeFrom)
					{
						speed = -speed;
					}
				}
			}
			return speed;
		}

		/// <summary>
		/// Lazily creates the game's per-player, per-type list and returns the stored list itself,
		/// so additions to it persist.
		/// </summary>
		private List<Entity> GetDetectedEntities<T>() where T : Entity
		{
			if(!GladiabotsGame.Instance.DetectedEntitiesByPlayer.ContainsKey(this.PlayerID))
			{
				GladiabotsGame.Instance.DetectedEntitiesByPlayer.Add(this.PlayerID, new Dictionary<System.Type, List<Entity>>());
			}
			Dictionary<System.Type, List<Entity>> typeMap = GladiabotsGame.Instance.DetectedEntitiesByPlayer[this.PlayerID];
			System.Type t = typeof(T);
			if(!typeMap.ContainsKey(t))
			{
				typeMap.Add(t, new List<Entity>());
			}
			return typeMap[t];
		}

		public override Vector3L GetForwardDirection()
		{
			// Faces the current target, not normalized. Without a target, the last heading is
			// kept.
			if(this.ActionNode != null && this.ActionTarget != null)
			{
				this.forwardDirection = this.ActionTarget.Position - this.Position;
			}
			return this.forwardDirection;
		}

		/// <summary>
		/// Releases the ball at the bot's position and frees its hotspot before it unregisters.
		/// </summary>
		private void Death()
		{
			if(this.HasBall())
			{
				this.DropBall();
			}
			if(this.HasCapturedHotspot())
			{
				this.FreeHotspot();
			}
			this.Unregister();
			this.Dispose();
		}

		/// <summary>
		/// Returns true when e1 should replace e2 as the best entity.
		/// </summary>
		private delegate bool EntityComparer(Entity e1, Entity e2);
		private delegate bool EntityFilterMethod(Entity entity);
	}
}
