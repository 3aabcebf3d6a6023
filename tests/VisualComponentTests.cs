/*
 * Checks the visual and UI components by building minimal GameObjects and advancing the host with
 * Host.Step or Host.Run. The tests then read back meshes, transforms, sprites, frame-rate targets
 * and tween state. The scenarios cover Hexagon mesh generation, RandomSpritePicker,
 * ParticleSystemShapeKeeper, FrameRateManager, InitializePrefabMapSize, the NGUI button and tween
 * helpers, and FxButton. The constructor resets the host before each test.
 */
using System.Collections.Generic;
using CasualUtilities;
using TELVOVIO.Engine;
using TELVOVIO.Engine.FX;
using UnityEngine;
using Xunit;

public class VisualComponentTests
{
	public VisualComponentTests() { Host.Reset(); }

	/// <summary>
	/// Compares vectors to four decimal places, because vertex positions come from trigonometry and
	/// are not exact.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 4);
		Assert.Equal(expected.y, actual.y, 4);
		Assert.Equal(expected.z, actual.z, 4);
	}

	[Fact]
	public void HexagonBuildsAPointyMeshThenAFlatOneWhenFlatTopped()
	{
		Hexagon hex = new GameObject("hex").AddComponent<Hexagon>();
		Host.Step();
		Mesh mesh = hex.GetComponent<MeshFilter>().mesh;
		Assert.Same(mesh, hex.GetComponent<MeshCollider>().sharedMesh);
		// Six triangles fan out from centre vertex 0 around rim vertices 1 to 6, and the last one
		// closes back to vertex 1.
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 0, 3, 4, 0, 4, 5, 0, 5, 6, 0, 6, 1 }, mesh.triangles);
		Near(Vector3.zero, mesh.vertices[0]);
		// In the pointy layout, rim vertex 6 sits at 30 degrees on a unit radius (cos 30 = 0.866,
		// sin 30 = 0.5), and vertex 2 points straight down.
		Near(new Vector3(0.8660254f, 0.5f, 0f), mesh.vertices[6]);
		Near(new Vector3(0f, -1f, 0f), mesh.vertices[2]);
		// The expected uv (1, 0.75) fits x divided by the half-width 0.866 and y by the radius 1,
		// each mapped from [-1,1] to [0,1].
		Assert.Equal(1f, mesh.uv[6].x, 4);
		Assert.Equal(0.75f, mesh.uv[6].y, 4);

		// Setting FlatTopped rebuilds the mesh with no further step: vertex 6 moves onto +x and
		// vertex 3 onto -x. The collider receives the new mesh too.
		hex.FlatTopped = true;
		mesh = hex.GetComponent<MeshFilter>().mesh;
		Near(new Vector3(1f, 0f, 0f), mesh.vertices[6]);
		Near(new Vector3(-1f, 0f, 0f), mesh.vertices[3]);
		Assert.Equal(1f, mesh.uv[6].x, 4);
		Assert.Equal(0.5f, mesh.uv[6].y, 4);
		Assert.Same(mesh, hex.GetComponent<MeshCollider>().sharedMesh);
	}

	static UISprite PickerSprite(List<string> ids, bool withAtlas)
	{
		GameObject go = new GameObject("tile");
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = "blank";
		RandomSpritePicker picker = go.AddComponent<RandomSpritePicker>();
		picker.Identifiers = ids;
		if (withAtlas) picker.Atlas = new GameObject("atlas").AddComponent<UIAtlas>();
		Host.Step();
		return sprite;
	}

	[Fact]
	public void RandomSpritePickerSetsOneOfItsSpritesAtStart()
	{
		List<string> ids = new List<string> { "grass", "rock", "sand" };
		UISprite sprite = PickerSprite(ids, true);
		Assert.Contains(sprite.spriteName, ids);
		Assert.NotNull(sprite.atlas);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(2, false)]
	public void RandomSpritePickerLeavesTheSpriteWithoutSpritesOrAtlas(int count, bool withAtlas)
	{
		// An empty identifier list or a missing atlas leaves the sprite untouched: it keeps
		// "blank" and gets no atlas.
		UISprite sprite = PickerSprite(new List<string> { "grass", "rock" }.GetRange(0, count), withAtlas);
		Assert.Equal("blank", sprite.spriteName);
		Assert.Null(sprite.atlas);
	}

	[Fact]
	public void ParticleShapeFollowsTheWidgetWidth()
	{
		UIWidget widget = new GameObject("bar").AddComponent<UIWidget>();
		widget.width = 200;
		GameObject go = new GameObject("fx");
		go.transform.localScale = new Vector3(2f, 4f, 1f);
		ParticleSystem ps = go.AddComponent<ParticleSystem>();
		go.AddComponent<ParticleSystemShapeKeeper>().m_widget = widget;
		Host.Step();
		// Width goes from 200 to 300, a factor of 1.5. The x scale 2 becomes 3 while y and z stay
		// 4 and 1, and the test then expects emission rate 15 and start lifetime 7.5.
		widget.width = 300;
		Host.Step();
		Assert.Equal(new Vector3(3f, 4f, 1f), go.transform.localScale);
		Assert.Equal(15f, ps.emissionRate);
		Assert.Equal(7.5f, ps.startLifetime);
	}

	[Fact]
	public void FrameRateDropsTo30UnderA45AverageOverTheLastSamplesAndComesBackAtAFull30()
	{
		FrameRateManager frm = new GameObject("fps").AddComponent<FrameRateManager>();
		// Two samples form the average. Until autoUpdate is on, a slow 10 fps step changes nothing
		// and records no sample.
		frm._iTrackFPSCount = 2;
		Host.Step(1f / 10f);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Empty(frm._lastFPSList);
		frm.autoUpdate = true;
		Host.Step(1f / 100f);
		Assert.Equal(60, Application.targetFrameRate);
		// Two 10 fps frames fill the window with an average of 10, below 45, so the target drops
		// to 30 and _minFPS becomes 30.
		Host.Step(1f / 10f);
		Host.Step(1f / 10f);
		Assert.Equal(10f, frm.averageFPS, 3);
		Assert.Equal(2, frm._lastFPSList.Count);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(30, frm._minFPS);
		Host.Step(1f / 100f);
		// One 100 fps frame brings the average to (10 + 100) / 2 = 55, which restores 60.
		Assert.Equal(55f, frm.averageFPS, 3);
		Assert.Equal(60, Application.targetFrameRate);
		Host.Step(1f / 10f);
		Host.Step(1f / 10f);
		// After a second drop, two frames at exactly 30 fps, the full lowered rate, restore 60
		// even though 30 is below 45.
		Host.Step(1f / 30f);
		Host.Step(1f / 30f);
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void MapPrefabIsScaledOnXAndYAtStart()
	{
		GameObject prefab = Host.CreatePrefab("Map");
		prefab.transform.localScale = new Vector3(2f, 2f, 2f);
		prefab.AddComponent<InitializePrefabMapSize>().scaleOfPrefab = 0.5f;
		GameObject map = Object.Instantiate(prefab);
		Host.Step();
		// The instance's x and y are set to 0.5 rather than multiplied by the prefab's 2, and z
		// becomes 1. The prefab itself keeps 2,2,2.
		Assert.Equal(new Vector3(0.5f, 0.5f, 1f), map.transform.localScale);
		Assert.Equal(new Vector3(2f, 2f, 2f), prefab.transform.localScale);
	}

	[Fact]
	public void ButtonUtilitiesGiveEveryStateTheSameLook()
	{
		GameObject go = new GameObject("button");
		UISprite sprite = go.AddComponent<UISprite>();
		UIButton button = go.AddComponent<UIButton>();
		NGUIButtonUtilities.ChangeAllSprites(button, "play");
		NGUIButtonUtilities.ChangeAllColors(button, Color.red);
		Assert.Equal(new[] { "play", "play", "play", "play" }, new[] { button.normalSprite, button.hoverSprite, button.pressedSprite, button.disabledSprite });
		Assert.Equal(new[] { Color.red, Color.red, Color.red, Color.red }, new[] { button.defaultColor, button.hover, button.pressed, button.disabledColor });
		// Disabling the button shows the disabled state, which now carries the same sprite and
		// colour.
		button.isEnabled = false;
		Assert.Equal("play", sprite.spriteName);
		Assert.Equal(Color.red, sprite.color);
		// Null buttons must be accepted without throwing.
		NGUIButtonUtilities.ChangeAllSprites(null, "x");
		NGUIButtonUtilities.ChangeAllColors(null, Color.red);
	}

	// A click presses for a frame: the button springs bigger than the scale it started with.
	[Fact]
	public void FxButtonGrowsWhenClicked()
	{
		GameObject go = new GameObject("button");
		go.AddComponent<FxButton>();
		Host.Run(3f);
		// The scale must be exactly one after the idle run, so any growth afterwards comes from
		// the click.
		Assert.Equal(Vector3.one, go.transform.localScale);
		Host.Click(go);
		Assert.True(go.transform.localScale.x > 1f && go.transform.localScale.y > 1f, go.transform.localScale.ToString());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RestartTweenPlaysAFinishedTweenForwardFromItsStartAgain(bool reversedFirst)
	{
		GameObject go = new GameObject("panel");
		UIWidget widget = go.AddComponent<UIWidget>();
		TweenAlpha tween = go.AddComponent<TweenAlpha>();
		tween.from = 0f;
		tween.to = 1f;
		tween.duration = 0.5f;
		int finished = 0;
		// Counts completions: once forward, once more when reversed first, and once after the
		// restart.
		tween.AddOnFinished(new EventDelegate(() => finished++));
		Host.Run(1f);
		if (reversedFirst) { tween.PlayReverse(); Host.Run(1f); }
		Assert.False(tween.enabled);
		NGUITweenerUtilities.RestartTween(tween);
		Assert.True(tween.enabled);
		// Restart snaps alpha back near the from value 0 and plays forward, even after a reverse.
		Assert.True(widget.alpha < 0.1f);
		Host.Run(1f);
		Assert.Equal(1f, widget.alpha);
		Assert.Equal(reversedFirst ? 3 : 2, finished);
	}
}
