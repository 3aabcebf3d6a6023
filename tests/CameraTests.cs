/*
 * Tests CasualCamera's zoom, moves, shake and cutscene key points, along with parallax layers,
 * screen-edge placement, the off-screen check and post-render events. All run against the
 * orthographic main camera built by MainCamera. Tests that need CasualCamera go through Started,
 * which runs one frame before acting. Each animation is then given a Host.Run span long enough to
 * finish, and only the end state is asserted.
 */
using System.Collections.Generic;
using CasualUtilities;
using UnityEngine;
using Xunit;

public class CameraTests
{
	public CameraTests() { Host.Reset(); }

	/// <summary>A main camera at (0,0,-10), orthographic size 5 (1280x720 screen: the world shows x ±80/9, y ±5).</summary>
	static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		// The MainCamera tag is what lets Camera.main, and through it CasualCamera.main, find this
		// camera.
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		return cam;
	}

	/// <summary>
	/// The zoom test asserts that the CasualCamera returned here sits on Camera.main. The single
	/// Step lets its start-up run before any zoom or move is requested.
	/// </summary>
	static CasualCamera Started()
	{
		MainCamera();
		CasualCamera cc = CasualCamera.main;
		Host.Step();
		return cc;
	}

	[Theory]
	[InlineData(true, 3f)]
	[InlineData(false, 7f)]
	public void ZoomThenRestoreFiresOnInitialZoomRestoredOnce(bool zoomIn, float zoomed)
	{
		CasualCamera cc = Started();
		Assert.Same(cc, Camera.main.GetComponent<CasualCamera>());
		int restored = 0;
		cc.OnInitialZoomRestored += () => restored++;
		// With orthographic size 5, ZoomIn(2) must end at 3 and ZoomOut(2) at 7, so the amount is
		// taken from or added to the size. RestoreZoom must return to 5 and raise the event
		// exactly once.
		if (zoomIn) cc.ZoomIn(2f); else cc.ZoomOut(2f);
		Host.Run(1.1f);
		Assert.Equal(zoomed, cc.camera.orthographicSize);
		Assert.False(cc.IsAtInitialZoom());
		cc.RestoreZoom();
		Host.Run(1.5f);
		Assert.Equal(5f, cc.camera.orthographicSize);
		Assert.Equal(1, restored);
	}

	[Fact]
	public void MoveReportsOppositeDeltasKeepsZAndRestores()
	{
		CasualCamera cc = Started();
		float dx = 0f, dy = 0f;
		cc.CameraMoved += (x, y) => { dx += x; dy += y; };
		// The target's z of 99 is ignored and the camera keeps z = -10. CameraMoved reports the
		// opposite of the move, so a move of (4, 2) sums to (-4, -2). Restoring brings the sum
		// back to 0.
		cc.MoveTo(new Vector3(4f, 2f, 99f));
		Host.Run(1.2f);
		Assert.Equal(new Vector3(4f, 2f, -10f), cc.transform.position);
		Assert.Equal(-4f, dx, 4);
		Assert.Equal(-2f, dy, 4);
		Assert.False(cc.IsAtInitialPosition());
		cc.RestorePosition();
		Host.Run(1.2f);
		Assert.True(cc.IsAtInitialPosition());
		Assert.Equal(0f, dx, 4);
	}

	[Fact]
	public void ShakeCirclesThePointAtFullAmplitudeThenComesBack()
	{
		CasualCamera cc = Started();
		cc.Shake(0.2f);
		Assert.True(cc.IsShaking);
		Host.Step();
		// After the first frame of the shake, the camera is expected on a circle of radius 15
		// around its start point, in x and y only. Run(0.4f) outlasts the shake, and the camera
		// must end exactly back at (0, 0, -10).
		Vector3 p = cc.transform.position;
		Assert.Equal(15f, new Vector3(p.x, p.y, 0f).magnitude, 3);
		Assert.Equal(-10f, p.z);
		Host.Run(0.4f);
		Assert.False(cc.IsShaking);
		Assert.Equal(new Vector3(0f, 0f, -10f), cc.transform.position);
	}

	[Fact]
	public void ShakeIsRefusedWhileMovingAndAMoveCancelsAShake()
	{
		CasualCamera cc = Started();
		cc.MoveTo(new Vector3(1f, 0f, 0f));
		// Shake does nothing while a move is running. A MoveTo during a shake stops the shake, and
		// the move still ends on its target with z kept.
		cc.Shake();
		Assert.False(cc.IsShaking);
		Host.Run(1.2f);

		cc.Shake(5f);
		Host.Step();
		cc.MoveTo(new Vector3(3f, 0f, 0f));
		Host.Step();
		Assert.False(cc.IsShaking);
		Host.Run(1.2f);
		Assert.Equal(new Vector3(3f, 0f, -10f), cc.transform.position);
	}

	[Fact]
	public void CutsceneCameraVisitsTheKeyPointsLeftAfterRemoval()
	{
		CasualCamera cc = Started();
		cc.m_isCutsceneCamera = true;
		cc.CreateAndAttachCutsceneKeyPoint(new Vector3(2f, 0f, 0f));
		cc.CreateAndAttachCutsceneKeyPoint(new Vector3(7f, 7f, 0f));
		cc.CreateAndAttachCutsceneKeyPoint(new Vector3(2f, 3f, 0f));
		// A key point's IndexInKeypointsList matches its position in m_cutsceneKeyPoints.
		Assert.Equal(2, cc.m_cutsceneKeyPoints[2].IndexInKeypointsList);
		GameObject removed = cc.m_cutsceneKeyPoints[1].gameObject;
		cc.RemoveCutsceneKeyPoint(1);
		// Destroy acts only at the end of a frame, so this null check holding at once means
		// RemoveCutsceneKeyPoint destroys the key point's object right away.
		Assert.True(removed == null);
		Host.Run(1.1f);
		// With the middle point gone, the camera first reaches (2, 0) and then (2, 3). The removed
		// (7, 7) point is never visited.
		Assert.Equal(2f, cc.transform.position.x);
		Host.Run(1.5f);
		Assert.Equal(new Vector3(2f, 3f, -10f), cc.transform.position);
		GameObject prefab = Host.CreatePrefab("KeyPoint");
		prefab.AddComponent<CutsceneKeyPoint>().m_animationToNextKeyPoint = AnimationCurve.EaseInOut(0f, 0f, 2f, 1f);
		// Instantiate must carry the serialized AnimationCurve field over to the copy with both of
		// its keys.
		Assert.Equal(2, Object.Instantiate(prefab).GetComponent<CutsceneKeyPoint>().m_animationToNextKeyPoint.keys.Length);
	}

	static ParallaxLayer Layer(Transform parent, string name, float factor, float x)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x is measured in the parallax system's space.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, 0f, 0f);
		ParallaxLayer l = go.AddComponent<ParallaxLayer>();
		l.m_parallaxFactor = factor;
		return l;
	}

	static SpriteRenderer Sprite(Transform parent, int order)
	{
		GameObject go = new GameObject("sprite");
		go.transform.parent = parent;
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sortingOrder = order;
		return sr;
	}

	[Fact]
	public void ParallaxLayersFollowTheCameraByTheirFactor()
	{
		MainCamera();
		ParallaxSystem ps = new GameObject("Parallax").AddComponent<ParallaxSystem>();
		ParallaxLayer far = Layer(ps.transform, "far", 0.25f, 1f);
		ParallaxLayer still = Layer(ps.transform, "still", 1f, -3f);
		ps.BuildHierarchy();
		Host.Step();
		CasualCamera.main.MoveTo(new Vector3(8f, 4f, 0f));
		Host.Run(1.2f);
		// A layer moves by the camera's move times (1 − factor). For factor 0.25 the layer goes
		// from x = 1 to 1 + 8×0.75 = 7, and y goes to 4×0.75 = 3. Factor 1 leaves the layer at -3.
		Assert.Equal(new Vector3(7f, 3f, 0f), far.transform.localPosition);
		Assert.Equal(new Vector3(-3f, 0f, 0f), still.transform.localPosition);
	}

	[Fact]
	public void BuildHierarchyNamesLayersAndSortsWithinTheirRangeToTheDepth()
	{
		ParallaxSystem ps = new GameObject("Parallax").AddComponent<ParallaxSystem>();
		ps.HierarchyBuildSortingRangePerLayer = 100;
		ps.HierarchyBuildRecursionDepth = 1;
		Layer(ps.transform, "a", 0f, 0f);
		new GameObject("plain").transform.parent = ps.transform;
		ParallaxLayer b = Layer(ps.transform, "b", 0f, 0f);
		SpriteRenderer outside = Sprite(b.transform, 500), inside = Sprite(b.transform, 300), deep = Sprite(outside.transform, 7);
		ps.BuildHierarchy();
		// Layers are named after their sibling index: "plain" takes index 1 without being a layer,
		// so b becomes Layer-2.
		Assert.Equal(new[] { "Layer-0", "Layer-2" }, ps.m_layers.ConvertAll(l => l.name));
		// With 100 per layer, Layer-2 is expected to own orders from 200. An order of 500 becomes
		// 200 while 300 is kept. The sprite two levels deep is past recursion depth 1 and keeps 7.
		Assert.Equal(200, outside.sortingOrder);
		Assert.Equal(300, inside.sortingOrder);
		Assert.Equal(7, deep.sortingOrder);
	}

	[Theory]
	[InlineData(Placement.Position.TopRight, 80f / 9f, 5f)]
	[InlineData(Placement.Position.BottomLeft, -80f / 9f, -5f)]
	[InlineData(Placement.Position.Left, -80f / 9f, 0f)]
	[InlineData(Placement.Position.Top, 0f, 5f)]
	[InlineData(Placement.Position.Center, 0f, 0f)]
	public void PlacementPutsTheObjectOnTheScreenEdgeAtStart(Placement.Position where, float x, float y)
	{
		MainCamera();
		GameObject go = new GameObject("placed");
		go.transform.position = new Vector3(1f, 1f, 4f);
		go.AddComponent<Placement>().m_position = where;
		// Placement must move the object at start to the chosen edge or centre of the view and set
		// z to 0, whatever z it had.
		Host.Step();
		Vector3 p = go.transform.position;
		Assert.Equal(x, p.x, 4);
		Assert.Equal(y, p.y, 4);
		Assert.Equal(0f, p.z);
	}

	[Theory]
	[InlineData(0f, 5f, false)]
	[InlineData(0f, 5.01f, true)]
	[InlineData(-9f, 0f, true)]
	public void IsOutOfScreenCountsTheEdgeAsOnScreen(float x, float y, bool outside)
	{
		MainCamera();
		// The top edge at y = 5 counts as on screen and 5.01 does not. x = -9 lies past the left
		// edge at -80/9 ≈ -8.89.
		Assert.Equal(outside, ScreenWorldUtilities.IsOutOfScreen(new Vector3(x, y, 0f)));
	}

	// The engine sends OnPostRender after each frame to the scripts on an enabled camera's object.
	[Fact]
	public void PostRenderingOnACameraRaisesOnCameraRenderedEachFrame()
	{
		GameObject go = new GameObject("Camera");
		go.AddComponent<Camera>();
		go.SetActive(false);
		// The component is added while the object is inactive, so its list is set before Awake
		// runs. The list is empty, yet three frames must raise three events, because the script
		// sits on a camera's object.
		CameraPostRenderingUtilities post = go.AddComponent<CameraPostRenderingUtilities>();
		post.m_cameraToPostRender = new List<Camera>();
		go.SetActive(true);
		int rendered = 0;
		post.OnCameraRendered += () => rendered++;
		Host.Run(0.1f);
		Assert.Equal(3, rendered);
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void PostRenderingCamerasAreDisabledAtAwakeWhenAsked(bool disable, bool enabledAfter)
	{
		Camera other = new GameObject("UI Camera").AddComponent<Camera>();
		GameObject go = new GameObject("Post");
		go.SetActive(false);
		CameraPostRenderingUtilities post = go.AddComponent<CameraPostRenderingUtilities>();
		// The listed camera lives on another object. With the flag set, activating Post must
		// disable it at Awake; without the flag it stays enabled.
		post.m_disableCamerasToPostRender = disable;
		post.m_cameraToPostRender = new List<Camera> { other };
		go.SetActive(true);
		Assert.Equal(enabledAfter, other.enabled);
	}
}
