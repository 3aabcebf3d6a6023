/*
 * Tests the booster framework through its public members. TestBooster writes each lifecycle hook
 * into a list, and the manager's events write into that same list, so the assertions check the
 * exact order of hooks and events together. Each test builds a fresh BoostersManager, creates
 * boosters with MakeBooster, and drives frames and clicks through Host. The UI tests link a
 * TestListUI to the manager and check where each booster's button is placed and what colour it
 * gets.
 */
using System.Collections.Generic;
using CasualUtilities;
using UnityEngine;
using Xunit;

public class BoosterFrameworkTests
{
	/// <summary>
	/// xUnit makes a new instance of the test class for every test, so this reset runs before each
	/// test.
	/// </summary>
	public BoosterFrameworkTests() { Host.Reset(); }

	/// <summary>
	/// EndOnActivate makes ActivateBooster call End at once, which the immediate-end test uses;
	/// Updates counts frames spent active.
	/// </summary>
	public class TestBooster : Booster
	{
		public List<string> Log = new List<string>();
		public bool EndOnActivate;
		public int Updates;
		protected override void InitializeBooster() { Log.Add("init"); }
		protected override void ActivateBooster() { Log.Add("activate"); if (EndOnActivate) End(); }
		protected override void UpdateBooster() { Updates++; }
		protected override void DisposeBooster() { Log.Add("dispose"); }
	}

	/// <summary>
	/// The layout tests expect each booster's transform to be placed under the button made here, so
	/// the UISprite they read sits on the booster's parent.
	/// </summary>
	public class TestListUI : BoosterListUI
	{
		protected override BoosterUI CreateBoosterUI()
		{
			GameObject go = NGUITools.AddChild(gameObject);
			go.AddComponent<UISprite>();
			return go.AddComponent<BoosterUI>();
		}
	}

	/// <summary>
	/// The object is deactivated before AddComponent, so the component's start-up messages wait
	/// until SetActive(true) and see the passive flag, icon and atlas set here.
	/// </summary>
	static TestBooster MakeBooster(bool passive = false, string icon = "bomb")
	{
		GameObject go = new GameObject("booster");
		go.SetActive(false);
		TestBooster b = go.AddComponent<TestBooster>();
		b.m_passive = passive;
		b.m_iconName = icon;
		b.m_atlas = new GameObject("atlas").AddComponent<UIAtlas>();
		go.SetActive(true);
		return b;
	}

	/// <summary>
	/// Handlers are attached before AddBooster so that the Added event is caught. They share the
	/// booster's Log, so hook calls and events land in one ordered list.
	/// </summary>
	static List<string> Listen(BoostersManager m, TestBooster b)
	{
		List<string> log = b.Log;
		m.BoosterAdded += x => log.Add("Added");
		m.BoosterActivated += x => log.Add("Activated");
		m.BoosterAborted += x => log.Add("Aborted");
		m.BoosterEnded += x => log.Add("Ended");
		m.BoosterEndedOrAborted += x => log.Add("EndedOrAborted");
		m.BoosterRemoved += x => log.Add("Removed");
		m.AddBooster(b);
		return log;
	}

	[Fact]
	public void ABoosterIsActivatedUpdatedEndedAndDisposedThroughTheManager()
	{
		BoostersManager m = new BoostersManager();
		TestBooster b = MakeBooster();
		List<string> log = Listen(m, b);
		Assert.True(b.Activate());
		Assert.Equal(new[] { b }, m.ActivatedBoosters);
		// Host.Run(0.1f) is expected to span three frames, and UpdateBooster runs once per frame
		// while the booster is active.
		Host.Run(0.1f);
		Assert.Equal(3, b.Updates);
		b.End();
		Assert.Empty(m.ActivatedBoosters);
		Assert.True(b.Used);
		// A booster that has ended counts as used, so a second Activate is refused. The next Step
		// must then leave Updates at 3.
		Assert.False(b.Activate());
		Host.Step();
		Assert.Equal(3, b.Updates);
		b.Dispose();
		Assert.Empty(m.Boosters);
		// The manager's Activated event comes before the ActivateBooster hook, and Ended and
		// EndedOrAborted both fire before disposal.
		Assert.Equal(new[] { "init", "Added", "Activated", "activate", "Ended", "EndedOrAborted", "dispose", "Removed" }, log);
	}

	[Fact]
	public void AnActivationThatEndsAtOnceStillReportsActivationFirst()
	{
		BoostersManager m = new BoostersManager();
		TestBooster b = MakeBooster();
		b.EndOnActivate = true;
		List<string> log = Listen(m, b);
		// Activate returns false when the booster ends inside its own activation, but the log must
		// still show Activated and activate before Ended.
		Assert.False(b.Activate());
		Assert.Equal(new[] { "init", "Added", "Activated", "activate", "Ended", "EndedOrAborted" }, log);
	}

	/// <summary>
	/// A non-passive booster aborts and leaves the active list. A passive one refuses the abort and
	/// stays active. Used stays false in both cases, because an abort is not an end.
	/// </summary>
	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void AbortStopsOnlyNonPassiveBoosters(bool passive, bool aborted)
	{
		BoostersManager m = new BoostersManager();
		TestBooster b = MakeBooster(passive);
		List<string> log = Listen(m, b);
		b.Activate();
		Assert.Equal(aborted, b.Abort());
		Assert.Equal(!aborted, b.Activated);
		Assert.Equal(aborted ? 0 : 1, m.ActivatedBoosters.Count);
		Assert.Equal(aborted, log.Contains("Aborted") && log.Contains("EndedOrAborted"));
		Assert.False(b.Used);
	}

	[Fact]
	public void PassiveBoostersApplyAndLockAllBlocksActivationUntilUnlock()
	{
		BoostersManager m = new BoostersManager();
		TestBooster active = MakeBooster(), passive = MakeBooster(true), inactive = MakeBooster(true);
		inactive.Inactive = true;
		m.AddBooster(active);
		m.AddBooster(passive);
		m.AddBooster(inactive);
		// While the manager is locked, ApplyPassiveBoosters activates nothing. After UnlockAll it
		// activates only boosters that are passive and not Inactive; the non-passive booster is
		// never activated by it.
		m.LockAll();
		m.ApplyPassiveBoosters();
		Assert.Empty(m.ActivatedBoosters);
		m.UnlockAll();
		m.ApplyPassiveBoosters();
		Assert.Equal(new[] { passive }, m.ActivatedBoosters);
		Assert.False(active.Activated || inactive.Activated);
	}

	TestListUI ListUI(bool horizontal, BoostersManager m)
	{
		GameObject go = new GameObject("BoosterListUI");
		// The UIWidget is added before the list, because the layout assertions read the list's
		// size from this widget.
		go.AddComponent<UIWidget>();
		TestListUI list = go.AddComponent<TestListUI>();
		list.HorizontalList = horizontal;
		list.LinkBoostersManager(m);
		return list;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheListLaysItsButtonsOutCentred(bool horizontal)
	{
		BoostersManager m = new BoostersManager();
		TestListUI list = ListUI(horizontal, m);
		TestBooster[] bs = { MakeBooster(), MakeBooster(), MakeBooster() };
		foreach (TestBooster b in bs) m.AddBooster(b);
		Host.Step();
		Assert.Same(list, BoosterListUI.Instance);
		UIWidget w = list.GetComponent<UIWidget>();
		// The figures fit 50-unit buttons with 15-unit gaps. Along the list's axis 3×50+2×15 =
		// 180, and the centres are 65 apart at -65, 0 and 65, with 0 on the other axis.
		Assert.Equal(horizontal ? 180 : 50, w.width);
		Assert.Equal(horizontal ? 50 : 180, w.height);
		float[] expected = { -65f, 0f, 65f };
		for (int i = 0; i < 3; i++)
		{
			Transform button = bs[i].transform.parent;
			Assert.Same(list.transform, button.parent);
			// The booster itself sits at its button's origin; only the button is offset.
			Assert.Equal(Vector3.zero, bs[i].transform.localPosition);
			Vector3 p = button.localPosition;
			Assert.Equal(expected[i], horizontal ? p.x : p.y);
			Assert.Equal(0f, horizontal ? p.y : p.x);
		}
		Assert.Equal("bomb", bs[0].transform.parent.GetComponent<UISprite>().spriteName);
	}

	/// <summary>
	/// Expected colours: a free active booster is green; locked is grey 0.5; used is red. Passive
	/// wins over locked and used and gives blue.
	/// </summary>
	[Theory]
	[InlineData(false, false, false, 0f, 1f, 0f)]
	[InlineData(false, true, false, 0.5f, 0.5f, 0.5f)]
	[InlineData(false, false, true, 1f, 0f, 0f)]
	[InlineData(true, true, true, 0f, 0f, 1f)]
	public void TheButtonColourFollowsTheBoosterState(bool passive, bool locked, bool used, float r, float g, float b)
	{
		BoostersManager m = new BoostersManager();
		ListUI(false, m);
		TestBooster booster = MakeBooster(passive);
		m.AddBooster(booster);
		// Activate followed by End is how a booster becomes used.
		if (used) { booster.Activate(); booster.End(); }
		booster.Locked = locked;
		Host.Step();
		Assert.Equal(new Color(r, g, b, 1f), booster.transform.parent.GetComponent<UISprite>().color);
	}

	[Fact]
	public void ClickingTheButtonActivatesThenAborts()
	{
		BoostersManager m = new BoostersManager();
		ListUI(false, m);
		TestBooster booster = MakeBooster();
		m.AddBooster(booster);
		GameObject button = booster.transform.parent.gameObject;
		// The first click activates the non-passive booster. The second click on the active
		// booster takes it out of the manager's active list, as an abort does.
		Host.Click(button);
		Assert.True(booster.Activated);
		Host.Click(button);
		Assert.False(booster.Activated);
		Assert.Empty(m.ActivatedBoosters);
	}
}
