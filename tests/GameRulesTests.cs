using System;
using System.Collections.Generic;
using System.Reflection;
using GARVINOR.Games.Gladiabots;
using GARVINOR.Plugins.Analytics;
using GARVINOR.Plugins.DataStorage;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Vector;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GameRulesTests
{
	const string GameConfigJson = "{\"ArenaSize\":100000,\"DefaultApproachDistance\":1000,\"BulletsMoveSpeed\":30000,\"BotsRepulsionMaxIterations\":5," +
		"\"ActionConfigs\":[{\"Action\":\"MoveToward\"},{\"Action\":\"Attack\"},{\"Action\":\"Idle\"},{\"Action\":\"DropBall\",\"Disabled\":true}]," +
		"\"ConditionConfigs\":[{\"Condition\":\"IsAtShortRange\"},{\"Condition\":\"Exists\"},{\"Condition\":\"HasBall\"},{\"Condition\":\"Health0To25Percents\"}]," +
		"\"TargetTypeConfigs\":[{\"TargetType\":\"Self\"},{\"TargetType\":\"Enemy\"},{\"TargetType\":\"Ball\"}]," +
		"\"TargetSelectorConfigs\":[{\"TargetSelector\":\"Any\"},{\"TargetSelector\":\"Closest\"},{\"TargetSelector\":\"Weakest\"}]," +
		"\"TargetFilterCategoryConfigs\":[{\"Category\":\"Range\",\"Filters\":[\"ShortRange\",\"LongRange\"]},{\"Category\":\"Health\",\"Filters\":[\"Health0To25Percents\"]}]," +
		"\"TargetFilterConfigs\":[{\"TargetFilter\":\"ShortRange\"},{\"TargetFilter\":\"LongRange\"},{\"TargetFilter\":\"Health0To25Percents\"}]}";

	public GameRulesTests()
	{
		StandInEngine.Reset();
		PlayerPrefs.DeleteAll();
	}

	static T Load<T>(string json) where T : ScriptableObject
	{
		T so = ScriptableObject.CreateInstance<T>();
		JsonUtility.FromJsonOverwrite(json, so);
		return so;
	}

	// Gives each unset serialized component field of c a child object holding such a component, as the scene would.
	static void Wire(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			if (f.IsDefined(typeof(SerializeField)) && typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
			{
				GameObject go = new GameObject(f.Name, typeof(RectTransform));
				go.transform.SetParent(c.transform);
				f.SetValue(c, typeof(Transform).IsAssignableFrom(f.FieldType) ? go.transform : go.AddComponent(f.FieldType));
			}
		}
	}

	static GladiabotsGame MakeGame(bool wired = false)
	{
		GladiabotsGame game = null;
		StandInEngine.Build(() =>
		{
			game = new GameObject("Game", typeof(RectTransform)).AddComponent<GladiabotsGame>();
			SceneKit.Set(game, "config", Load<GameConfig>(GameConfigJson));
			if (wired)
			{
				Wire(game);
				Wire(new GameObject("Map").AddComponent<MapManager>());
				new GameObject("Stats").AddComponent<GladiabotsPlayerStatManager>();
				new GameObject("Analytics").AddComponent<AnalyticsManager>();
				new GameObject("Overlay", typeof(RectTransform)).AddComponent<ScreenOverlay>();
			}
		});
		return game;
	}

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
		root.OutputIDs.AddRange(new[] { right.ID, 99 });
		left.LinkTo(root);

		ai.Save();

		Assert.Equal(new[] { left.ID, right.ID }, root.OutputIDs);
		Assert.Empty(left.OutputIDs);
	}

	[Fact]
	public void NextNodeIDResetAndCopyData()
	{
		AI ai = new AI("AI");
		Assert.Equal(1, ai.GetNextNodeID());
		ai.AddRootNode(false);
		AINode child = Node(ai, AINodeType.Condition, 0f, ai.GetRootNode());
		Assert.Equal(3, ai.DuplicateNode(child, Vector2.one));
		ai.ContinueOnInvalidAction = false;

		AI copy = new AI("Copy");
		copy.CopyData(ai);
		ai.Reset();

		Assert.Equal(AINodeType.Root, Assert.Single(ai.Nodes).Type);
		Assert.Empty(ai.GetRootNode().OutputIDs);
		Assert.Equal(2, ai.GetNextNodeID());
		Assert.Equal(new[] { 1, 2, 3 }, copy.Nodes.ConvertAll(n => n.ID));
		Assert.Equal(new[] { 2 }, copy.GetRootNode().OutputIDs);
		Assert.False(copy.ContinueOnInvalidAction);
		Assert.Equal("Copy", copy.Name);
	}

	[Fact]
	public void NodeOffersOnlyValidChoices()
	{
		MakeGame();
		AINode attack = new AINode(AINodeType.Action, Vector2.zero) { Action = AINodeAction.Attack, TargetType = AINodeTargetType.Enemy };
		Assert.Equal(new[] { AINodeAction.MoveToward, AINodeAction.Attack, AINodeAction.Idle }, attack.GetValidActions());
		Assert.Equal(new[] { AINodeTargetType.Enemy }, attack.GetValidTargetTypes());
		Assert.Equal(new[] { AINodeTargetSelector.Closest, AINodeTargetSelector.Weakest }, attack.GetValidTargetSelectors());

		AINode onBall = new AINode(AINodeType.Condition, Vector2.zero) { TargetType = AINodeTargetType.Ball };
		Assert.Equal(new[] { AINodeTargetType.Self, AINodeTargetType.Enemy, AINodeTargetType.Ball }, onBall.GetValidTargetTypes());
		Assert.Equal(new[] { AINodeCondition.IsAtShortRange, AINodeCondition.Exists }, onBall.GetValidConditions());
		Assert.Equal(new[] { AINodeTargetSelector.Any, AINodeTargetSelector.Closest }, onBall.GetValidTargetSelectors());
		Assert.Equal(new[] { AINodeTargetFilter.ShortRange, AINodeTargetFilter.LongRange }, onBall.GetValidTargetFilters());
		Assert.Equal(new[] { AINodeTargetFilterCategory.Range }, onBall.GetValidTargetFilterCategories());

		AINode onSelf = new AINode(AINodeType.Condition, Vector2.zero) { TargetType = AINodeTargetType.Self };
		Assert.Equal(new[] { AINodeCondition.HasBall, AINodeCondition.Health0To25Percents }, onSelf.GetValidConditions());
		Assert.Empty(onSelf.GetValidTargetSelectors());
		Assert.Empty(onSelf.GetValidTargetFilters());
		Assert.Empty(new AINode(AINodeType.Action, Vector2.zero) { Action = AINodeAction.Idle }.GetValidTargetTypes());
	}

	[Fact]
	public void NodeReadsAsASentence()
	{
		AINode condition = new AINode(AINodeType.Condition, Vector2.zero) { Condition = AINodeCondition.HasBall, NegativeCondition = true, TargetType = AINodeTargetType.Enemy, TargetSelector = AINodeTargetSelector.Closest, TargetFilters = new List<AINodeTargetFilter> { AINodeTargetFilter.ShortRange } };
		AINode action = new AINode(AINodeType.Action, Vector2.zero) { Action = AINodeAction.Attack, TargetType = AINodeTargetType.Enemy, TargetSelector = AINodeTargetSelector.Weakest, TargetFilters = new List<AINodeTargetFilter>() };
		AINode self = new AINode(AINodeType.Condition, Vector2.zero) { Condition = AINodeCondition.Health0To25Percents, TargetType = AINodeTargetType.Self };

		Assert.Equal("If Closest ShortRange Enemy Not HasBall", condition.ToString());
		Assert.Equal("Attack Weakest Enemy", action.ToString());
		Assert.Equal("If Self Health0To25Percents", self.ToString());
		Assert.Equal("", new AINode(AINodeType.Root, Vector2.zero).ToString());
	}

	[Fact]
	public void BlueprintStatsAddLocomotionWeaponAndArmor()
	{
		StandInEngine.Build(() => JsonUtility.FromJsonOverwrite("{" +
			"\"locomotionModuleConfigs\":[{\"Module\":\"UAV\",\"Stats\":{\"Armor\":-1,\"Mobility\":2}}]," +
			"\"weaponModuleConfigs\":[{\"Module\":\"Shotgun\",\"Stats\":{\"Damages\":2,\"Precision\":-1}}]," +
			"\"armorModuleConfigs\":[{\"Module\":\"Carapace\",\"Stats\":{\"Armor\":2,\"Mobility\":-1}}]," +
			"\"capacityModuleConfigs\":[{\"Module\":\"Capacity2\",\"Stats\":{\"Armor\":5}}]}", new GameObject("Modules").AddComponent<ModuleManager>()));
		Blueprint blueprint = new Blueprint("B") { locomotionModule = LocomotionModule.UAV, weaponModule = WeaponModule.Shotgun, armorModule = ArmorModule.Carapace, capacityModule = CapacityModule.Capacity2 };

		BlueprintStats stats = blueprint.GetStats();

		Assert.Equal(new[] { 1, 1, 2, 0, -1 }, new[] { stats.Armor, stats.Mobility, stats.Damages, stats.RateOfFire, stats.Precision });
	}

	[Fact]
	public void MissionUnlocksWhenThePreviousOneIsWon()
	{
		OfflineGameMissionStorageManager offline = null;
		TestMissionStorageManager test = null;
		string missions = "[{\"Name\":\"A\",\"ID\":1},{\"Name\":\"B\",\"ID\":2},{\"Name\":\"C\",\"ID\":3}]";
		StandInEngine.Build(() =>
		{
			new GameObject("Stats").AddComponent<GladiabotsPlayerStatManager>();
			new GameObject("Analytics").AddComponent<AnalyticsManager>();
			SceneKit.Set(offline = new GameObject("Offline").AddComponent<OfflineGameMissionStorageManager>(), "serialHolder", Load<StringHolder>("{\"str\":" + Newtonsoft.Json.JsonConvert.ToString(missions) + "}"));
			SceneKit.Set(test = new GameObject("Test").AddComponent<TestMissionStorageManager>(), "serialHolder", Load<StringHolder>("{\"str\":" + Newtonsoft.Json.JsonConvert.ToString(missions) + "}"));
		});
		List<Mission> list = offline.GetObjects();
		Assert.Equal(new[] { true, false, false }, list.ConvertAll(m => m.IsUnlocked()));

		list[0].OnGameOver(false, 1000, 0, 1);
		Assert.False(list[1].IsUnlocked());
		list[0].OnGameOver(true, 2000, 1, 0);

		Assert.Equal(new[] { true, true, false }, list.ConvertAll(m => m.IsUnlocked()));
		Assert.Same(list[1], list[0].GetNextMission());
		Assert.Null(list[2].GetNextMission());
		Assert.Same(list[1], offline.GetFirstNotCompleteMission());
		Assert.True(test.GetObjects()[2].IsUnlocked());
	}

	[Fact]
	public void BotAIMovesTowardTheEnemyThenShootsIt()
	{
		GladiabotsGame game = MakeGame(true);
		BotConfig botConfig = Load<BotConfig>("{\"MoveSpeed\":3000,\"MaxHealth\":100000,\"ShieldArmor\":500,\"ShieldRefillCooldown\":3000,\"ShieldRefillDuration\":2000," +
			"\"ShortRange\":3000,\"MediumRange\":6000,\"LongRange\":9000,\"AttackAimingDuration\":200,\"AttackBulletCount\":1,\"AttackCooldown\":500," +
			"\"AttackPower\":100,\"ShortRangeAttackPrecision\":100,\"AIPeriod\":100,\"MovingCollisionRadius\":400,\"StaticCollisionRadius\":500}");
		AI hunter = new AI("Hunter");
		hunter.AddRootNode(false);
		AINode inRange = Node(hunter, AINodeType.Condition, -1f, hunter.GetRootNode());
		inRange.Condition = AINodeCondition.IsAtShortRange;
		inRange.TargetType = AINodeTargetType.Enemy;
		AINode attack = Node(hunter, AINodeType.Action, -1f, inRange);
		attack.Action = AINodeAction.Attack;
		attack.TargetType = AINodeTargetType.Enemy;
		attack.TargetSelector = AINodeTargetSelector.Closest;
		AINode move = Node(hunter, AINodeType.Action, 1f, hunter.GetRootNode());
		move.TargetType = AINodeTargetType.Enemy;
		move.TargetSelector = AINodeTargetSelector.Closest;
		AI idle = new AI("Idle");
		idle.AddRootNode(false);
		Node(idle, AINodeType.Action, 0f, idle.GetRootNode()).Action = AINodeAction.Idle;
		Map map = new Map("Duel") { Entities = new[] {
			new Map.EntityData { Type = EntityType.Bot, PlayerID = 1, Position = new Vector3L(0, 0, 0) },
			new Map.EntityData { Type = EntityType.Bot, PlayerID = 2, Position = new Vector3L(6000, 0, 0) } } };
		Match match = new Match("Duel") { Map = map, VictoryCondition = GladiabotsGame.VictoryCondition.KillThemAll, Player1AI = hunter, Player2AI = idle, Player1BotConfig = botConfig, Player2BotConfig = botConfig };

		game.LoadMatch(match, new Mission("Duel") { ID = 7 });
		game.Resume();
		Bot player = (Bot)game.GetPlayerEntities<Bot>(1)[0];
		Bot enemy = (Bot)game.GetPlayerEntities<Bot>(2)[0];
		StandInEngine.RunSeconds(0.3f);

		Assert.Same(move, player.ActionNode);
		Assert.Equal(AINodeStatus.Invalid, player.NodeStatusesByID[inRange.ID]);
		Assert.InRange(player.Position.x, 1L, 2999L);

		StandInEngine.RunSeconds(2f);

		Assert.Same(attack, player.ActionNode);
		Assert.Same(enemy, player.ActionTarget);
		Assert.True(enemy.Shield < 500L);
		Assert.False(game.IsGameOver);
	}
}
