/*
 * Checks on a started game. At quality level 2, decor props and sun shadows are left out of the
 * mission world until IncreaseQuality and a reopening of the mission. Central symmetry mirrors
 * entity markers, and the Cube object's vertex colors follow its corners.
 */
using GARVINOR.Games.Gladiabots;
using UnityEngine;
using Xunit;

// Plugin parts placed by GameScene.Extras: quality filters, map symmetry, the mesh-tool example.
[Collection("Engine")]
public class SceneExtrasTests
{
	public SceneExtrasTests()
	{
		StartTests.Fresh();
		Program.Start();
	}

	[Fact]
	public void QualityFiltersApplyWhenTheWorldShows()
	{
		QualitySettings.SetQualityLevel(2, true);
		StartTests.Play(StartTests.FirstBall);
		Assert.Null(StandInEngine.Find("World/Decor/Props"));
		Assert.Equal(LightShadows.None, StandInEngine.Find("World/Sun").GetComponent<Light>().shadows);
		StartTests.Play("click Canvas/GameScreen/BackButton\nclick Canvas/ABQuestionPanel/AButton\nIncreaseQuality\n" +
			"click Canvas/OfflineMissionsScreen/MissionList/Table/First Ball/Button");
		Assert.NotNull(StandInEngine.Find("World/Decor/Props"));
	}

	[Fact]
	public void ApplySymmetryAddsTheOppositeMarkers()
	{
		UnityEngine.Transform map = MapManager.Instance.MapTfm;
		// The map's parent is activated so that the markers are active in the hierarchy, since
		// GetComponentsInChildren skips inactive ones by default.
		map.parent.gameObject.SetActive(true);
		foreach (Map.EntityData data in new[] {
			new Map.EntityData { Type = EntityType.Bot, PlayerID = 1, Position = new GARVINOR.Plugins.Vector.Vector3L(2000, 0, 3000) },
			new Map.EntityData { Type = EntityType.Ball, PlayerID = 0, Position = new GARVINOR.Plugins.Vector.Vector3L(0, 0, 0) } })
		{
			GameObject marker = (GameObject)Object.Instantiate(MapManager.Instance.EntityMarkerPfb, Vector3.zero, Quaternion.identity);
			marker.transform.SetParent(map);
			marker.GetComponent<EntityMarker>().Init(data);
		}
		new Map().ApplySymmetry(Map.SymmetryType.Central, true);
		EntityMarker[] markers = map.GetComponentsInChildren<EntityMarker>();
		// The bot at (2000, 0, 3000) gets a copy at (-2000, 0, -3000), placed at local (-2, 0, -3)
		// and named for player 2. The ball at the centre maps onto itself and gets none, so there
		// are 3 markers.
		Assert.Equal(3, markers.Length);
		Assert.Equal(new Vector3(-2f, 0f, -3f), markers[2].transform.localPosition);
		Assert.Equal("P2Bot", markers[2].name);
	}

	[Fact]
	public void HueCubePaintsEachCornerItsHue()
	{
		pb_Object cube = StandInEngine.Find("Cube").GetComponent<pb_Object>();
		// Every vertex index shared at corner 0 must be red.
		foreach (int i in cube.sharedIndices[0].array)
			Assert.Equal(new Color(1f, 0f, 0f, 1f), cube.colors[i]);
		Assert.Equal(new Color(0f, 1f, 1f, 1f), cube.colors[cube.sharedIndices[4].array[0]]);
	}
}
