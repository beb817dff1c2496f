/*
 * Works on the game's model objects directly, away from the menus, except where a duel needs the
 * engine's frames. The constructor gives each test an empty device with the game started, so the
 * shipped AIs, maps and missions are loaded. Node and Idle build small AIs by hand, and Duel pits
 * one of them against the fight tutorial's AI. The duel tests first open First Ball through typed
 * input, so the game has a mission to hand to LoadMatch, and then advance time with
 * StandInEngine.RunSeconds.
 */
using System.Collections.Generic;
using GARVINOR.Games.Gladiabots;
using UnityEngine;
using Xunit;

// The game's rules (AI trees, node choices, blueprint stats, mission unlocks, a match), on the game as the start
// builds it with the shipped data.
[Collection("Engine")]
public class GameRulesTests
{
	public GameRulesTests()
	{
		StartTests.Fresh();
		Program.Start();
	}

	/// <summary>
	/// Adds a node at (x, 0) to the AI and, when a parent is given, links the parent to it. Only x
	/// is varied, since Save orders a node's children by it. The filter list starts empty.
	/// </summary>
	static AINode Node(AI ai, AINodeType type, float x, AINode parent = null)
	{
		AINode node = new AINode(type, new Vector2(x, 0f)) { TargetFilters = new List<AINodeTargetFilter>() };
		ai.AddNode(node, false);
		if (parent != null) parent.LinkTo(node);
		return node;
	}

	[Fact]
	public void SaveDropsRepeatedAndDanglingLinksAndOrdersChildrenByX()
	{
		AI ai = new AI("AI");
		ai.AddRootNode(false);
		AINode root = ai.GetRootNode();
		AINode right = Node(ai, AINodeType.Action, 5f, root);
		AINode left = Node(ai, AINodeType.Action, -3f, root);
		// Root has ID 1, right 2 and left 3, so the root now links to 2 and 3, then to 2 again and
		// to 99, which no node has. Save must leave 3 before 2, as left sits at x -3 and right at
		// 5.
		root.OutputIDs.AddRange(new[] { right.ID, 99 });
		// A link from left back to the root is dropped as well: left ends with no outputs.
		left.LinkTo(root);

		// Children at the same x keep their order.
		AINode first = Node(ai, AINodeType.Action, 2f, right);
		AINode second = Node(ai, AINodeType.Action, 2f, right);

		ai.Save();

		Assert.Equal(new[] { left.ID, right.ID }, root.OutputIDs);
		Assert.Empty(left.OutputIDs);
		Assert.Equal(new[] { first.ID, second.ID }, right.OutputIDs);
	}

	[Fact]
	public void NextNodeIDResetAndCopyData()
	{
		// IDs count from 1: the root takes 1, the child 2, and DuplicateNode returns 3 for its
		// copy, which no link reaches.
		AI ai = new AI("AI");
		Assert.Equal(1, ai.GetNextNodeID());
		ai.AddRootNode(false);
		AINode child = Node(ai, AINodeType.Condition, 0f, ai.GetRootNode());
		Assert.Equal(3, ai.DuplicateNode(child, Vector2.one));
		ai.ContinueOnInvalidAction = false;

		AI copy = new AI("Copy");
		copy.CopyData(ai);
		// Reset comes after CopyData, so the asserts on copy show that resetting the source leaves
		// the copy whole. The source keeps only a root, and its next ID is 2, just past that root.
		ai.Reset();

		Assert.Equal(AINodeType.Root, Assert.Single(ai.Nodes).Type);
		Assert.Empty(ai.GetRootNode().OutputIDs);
		Assert.Equal(2, ai.GetNextNodeID());
		Assert.Equal(new[] { 1, 2, 3 }, copy.Nodes.ConvertAll(n => n.ID));
		Assert.Equal(new[] { 2 }, copy.GetRootNode().OutputIDs);
		Assert.False(copy.ContinueOnInvalidAction);
		// CopyData brings over nodes, links and flags, but the copy keeps its own name.
		Assert.Equal("Copy", copy.Name);
	}

	[Fact]
	public void NodeOffersOnlyValidChoices()
	{
		// Lists are compared in order, so each getter must return its choices in the order written
		// here.
		AINode attack = new AINode(AINodeType.Action, Vector2.zero) { Action = AINodeAction.Attack, TargetType = AINodeTargetType.Enemy };
		Assert.Equal(new[] { AINodeTargetType.Enemy }, attack.GetValidTargetTypes());
		Assert.Equal(new[] { AINodeTargetSelector.Closest, AINodeTargetSelector.Furthest, AINodeTargetSelector.Weakest, AINodeTargetSelector.Strongest,
			AINodeTargetSelector.WeakestShield, AINodeTargetSelector.StrongestShield, AINodeTargetSelector.CurrentlyTargeted }, attack.GetValidTargetSelectors());
		Assert.Equal(new[] { AINodeTargetType.Ally, AINodeTargetType.Enemy, AINodeTargetType.AllyBase, AINodeTargetType.EnemyBase, AINodeTargetType.Ball, AINodeTargetType.Hotspot },
			new AINode(AINodeType.Action, Vector2.zero) { Action = AINodeAction.FleeFrom }.GetValidTargetTypes());
		// Idle takes no target type at all, Attack only Enemy, and FleeFrom the six listed.
		Assert.Empty(new AINode(AINodeType.Action, Vector2.zero) { Action = AINodeAction.Idle }.GetValidTargetTypes());

		// A condition's choices follow its target type. On the ball it offers range tests and
		// Exists, the Any selector and only range filters. On Self it offers state tests and no
		// selector or filter.
		AINode onBall = new AINode(AINodeType.Condition, Vector2.zero) { TargetType = AINodeTargetType.Ball };
		Assert.Equal(7, onBall.GetValidTargetTypes().Count);
		Assert.Equal(new[] { AINodeCondition.IsAtShortRange, AINodeCondition.IsAtMediumRange, AINodeCondition.IsAtLongRange, AINodeCondition.IsOutOfRange,
			AINodeCondition.IsAtShortToMediumRange, AINodeCondition.IsAtShortToLongRange, AINodeCondition.IsAtMediumToLongRange,
			AINodeCondition.IsAtMediumToOutOfRange, AINodeCondition.IsAtLongToOutOfRange, AINodeCondition.Exists }, onBall.GetValidConditions());
		Assert.Equal(new[] { AINodeTargetSelector.Any, AINodeTargetSelector.Closest, AINodeTargetSelector.Furthest, AINodeTargetSelector.CurrentlyTargeted }, onBall.GetValidTargetSelectors());
		Assert.Equal(new[] { AINodeTargetFilter.ShortRange, AINodeTargetFilter.MediumRange, AINodeTargetFilter.LongRange, AINodeTargetFilter.OutOfRange }, onBall.GetValidTargetFilters());
		Assert.Equal(new[] { AINodeTargetFilterCategory.Range }, onBall.GetValidTargetFilterCategories());

		AINode onSelf = new AINode(AINodeType.Condition, Vector2.zero) { TargetType = AINodeTargetType.Self };
		Assert.Equal(new[] { AINodeCondition.HasBall, AINodeCondition.IsOnHotspot, AINodeCondition.Health0To25Percents, AINodeCondition.Health25To50Percents,
			AINodeCondition.Health50To75Percents, AINodeCondition.Health75To100Percents, AINodeCondition.Shield0To25Percents, AINodeCondition.Shield25To50Percents,
			AINodeCondition.Shield50To75Percents, AINodeCondition.Shield75To100Percents }, onSelf.GetValidConditions());
		Assert.Empty(onSelf.GetValidTargetSelectors());
		Assert.Empty(onSelf.GetValidTargetFilters());
	}

	[Fact]
	public void NodeReadsAsASentence()
	{
		AINode condition = new AINode(AINodeType.Condition, Vector2.zero) { Condition = AINodeCondition.HasBall, NegativeCondition = true, TargetType = AINodeTargetType.Enemy, TargetSelector = AINodeTargetSelector.Closest, TargetFilters = new List<AINodeTargetFilter> { AINodeTargetFilter.ShortRange } };
		AINode action = new AINode(AINodeType.Action, Vector2.zero) { Action = AINodeAction.Attack, TargetType = AINodeTargetType.Enemy, TargetSelector = AINodeTargetSelector.Weakest, TargetFilters = new List<AINodeTargetFilter>() };
		AINode self = new AINode(AINodeType.Condition, Vector2.zero) { Condition = AINodeCondition.Health0To25Percents, TargetType = AINodeTargetType.Self };

		// Words come as If, selector, filters, target type, Not when NegativeCondition is set,
		// then the condition. An action starts with its verb, and an empty filter list adds no
		// word. The Self node, given no selector, shows none, and the root reads as an empty
		// string.
		Assert.Equal("If Closest ShortRange Enemy Not HasBall", condition.ToString());
		Assert.Equal("Attack Weakest Enemy", action.ToString());
		Assert.Equal("If Self Health0To25Percents", self.ToString());
		Assert.Equal("", new AINode(AINodeType.Root, Vector2.zero).ToString());
	}

	[Fact]
	public void BlueprintStatsAddLocomotionWeaponAndArmor()
	{
		Blueprint blueprint = new Blueprint("B") { locomotionModule = LocomotionModule.UAV, weaponModule = WeaponModule.Shotgun, armorModule = ArmorModule.Carapace, capacityModule = CapacityModule.Capacity2 };

		// Only these four modules are set. The result is checked as one array: armor, mobility,
		// damages, rate of fire, precision.
		BlueprintStats stats = blueprint.GetStats();

		Assert.Equal(new[] { 1, 1, 1, 0, -2 }, new[] { stats.Armor, stats.Mobility, stats.Damages, stats.RateOfFire, stats.Precision });
	}

	[Fact]
	public void MissionUnlocksWhenThePreviousOneIsWon()
	{
		List<Mission> list = OfflineGameMissionStorageManager.Instance.GetObjects();
		Assert.Equal(new[] { true, false, false, false, false }, list.ConvertAll(m => m.IsUnlocked()));

		// A loss leaves the next mission locked, and the win after it unlocks it.
		list[0].OnGameOver(false, 1000, 0, 1);
		Assert.False(list[1].IsUnlocked());
		list[0].OnGameOver(true, 2000, 1, 0);

		Assert.Equal(new[] { true, true, false, false, false }, list.ConvertAll(m => m.IsUnlocked()));
		// The last of the five has no next mission. The first mission not complete is now the
		// second, and the test mission list is unlocked from its start.
		Assert.Same(list[1], list[0].GetNextMission());
		Assert.Null(list[4].GetNextMission());
		Assert.Same(list[1], OfflineGameMissionStorageManager.Instance.GetFirstNotCompleteMission());
		Assert.True(TestMissionStorageManager.Instance.GetObjects()[0].IsUnlocked());
	}

	// An AI whose one action is Idle, aimed at the target type given (Idle finds no target: an ally in a duel).
	static AI Idle(AINodeTargetType targetType = AINodeTargetType.Self)
	{
		AI idle = new AI("Idle");
		idle.AddRootNode(false);
		AINode node = Node(idle, AINodeType.Action, 0f, idle.GetRootNode());
		node.Action = AINodeAction.Idle;
		node.TargetType = targetType;
		return idle;
	}

	// A one against one match on the tutorial ring; the fight tutorial's AI attacks an enemy at short to long
	// range, else approaches it.
	static Match Duel(AI player2AI, GladiabotsGame.VictoryCondition victoryCondition = GladiabotsGame.VictoryCondition.KillThemAll, long timeout = 0)
	{
		GladiabotsGame game = GladiabotsGame.Instance;
		return new Match("Duel") { Map = MapStorageManager.Instance.GetMap(11), VictoryCondition = victoryCondition, Timeout = timeout,
			Player1AI = DefaultTutorialPlayerAIStorageManager.Instance.GetObject("Tutorial Fight"), Player2AI = player2AI,
			Player1BotConfig = game.GetBotConfig("Standard"), Player2BotConfig = game.GetBotConfig("Standard") };
	}

	[Fact]
	public void BotAIMovesTowardTheEnemyThenShootsIt()
	{
		// Opening First Ball gives the game a mission, which LoadMatch is handed below.
		StartTests.Play(StartTests.FirstBall);
		GladiabotsGame game = GladiabotsGame.Instance;
		AI idle = Idle(AINodeTargetType.Ally);
		Match match = Duel(idle);
		AI fighter = match.Player1AI;

		game.LoadMatch(match, game.Mission);
		game.Resume();
		Bot player = (Bot)game.GetPlayerEntities<Bot>(1)[0];
		Bot enemy = (Bot)game.GetPlayerEntities<Bot>(2)[0];
		// After 0.3 s the fighter's node 2 has failed, so it runs node 4, the approach, and its x
		// has moved into -4999 to -4001. The idle enemy runs its node 2 with no target.
		StandInEngine.RunSeconds(0.3f);

		Assert.Same(idle.GetNode(2), enemy.ActionNode);
		Assert.Null(enemy.ActionTarget);
		Assert.Same(fighter.GetNode(4), player.ActionNode);
		Assert.Equal(AINodeStatus.Invalid, player.NodeStatusesByID[2]);
		Assert.InRange(player.Position.x, -4999L, -4001L);

		// Two seconds later node 3, the attack, holds the enemy as its target and has brought its
		// shield under 500, yet the match goes on.
		StandInEngine.RunSeconds(2f);

		Assert.Same(fighter.GetNode(3), player.ActionNode);
		Assert.Same(enemy, player.ActionTarget);
		Assert.True(enemy.Shield < 500L);
		Assert.False(game.IsGameOver);
	}

	[Fact]
	public void AMatchEndsOnceAtItsTimeoutAndNeedsNoMission()
	{
		StartTests.Play(StartTests.FirstBall);
		GladiabotsGame game = GladiabotsGame.Instance;
		Mission mission = game.Mission;
		game.LoadMatch(Duel(Idle()), mission);
		game.Resume();
		// Thirty seconds are enough for the fighter to win. The game's turn time then stands where
		// this duel ended, and the next duel reads it.
		StandInEngine.RunSeconds(30f);
		Assert.Equal("VICTORY", StartTests.Label("Canvas/GameOverPanel/Title"));
		// Time runs out on the turn the enemy falls: the timeout alone ends the match, once.
		game.LoadMatch(Duel(Idle(), GladiabotsGame.VictoryCondition.KillThemAll, game.GetCurrentTurnTime() - game.TurnDuration), mission);
		game.Resume();
		StandInEngine.RunSeconds(30f);
		Assert.Equal("DEFEAT", StartTests.Label("Canvas/GameOverPanel/Title"));
		// The count stays at 1, from the first duel: the timeout gives a defeat, and the fall on
		// that same turn adds no second victory.
		Assert.Equal(1, GladiabotsPlayerStatManager.Instance.GetStatInt(mission.GetVictoryCountStatKey()));

		// A match with no mission: its bots are selected in deployment, then it plays to its end.
		GARVINOR.Plugins.UI.UIScreenManager.Instance.GetScreen<GameScreen>().Init(Duel(Idle()));
		StartTests.Play("wait 0.1\nclick World/EntityViewers/P1Bot1");
		// Selecting the bot lists the player's AIs. The screen title is the match name
		// upper-cased.
		Assert.NotNull(StandInEngine.Find("Canvas/GameScreen/GameScreenAIListPanel/List/Table/Fighter"));
		Assert.Equal("DUEL", StartTests.Label("Canvas/ScreenTitle/Label"));
		StartTests.Play("click Canvas/GameScreen/DeploymentPhase/ReadyButton\nclick Canvas/GameScreen/Playback/FastForwardButton\nwait 30");
		Assert.Equal("VICTORY", StartTests.Label("Canvas/GameOverPanel/Title"));
		StartTests.Play("click World/Ground\nclick Canvas/GameScreen/EditAIButton");
		Assert.NotNull(StandInEngine.Find("Canvas/AIEditorScreen/AIListPanel"));
	}
}
