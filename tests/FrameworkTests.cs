/*
 * Checks three engine pieces through the test host: the back-key handler stack, delayed loading
 * boxes and the Tweener show and hide cycle. Time moves only through Host.Step and Host.Run, so
 * delays and tweens advance by exactly the simulated seconds given.
 */
using System.Collections.Generic;
using TELVOVIO.Engine;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	public FrameworkTests() { World.Start(); }

	public class Back : MonoBehaviour { public List<string> Log; public void Hit() { Log.Add(name); } }

	// Escape calls the top of the back-key stack; removed, re-pushed (unique) and destroyed handlers are handled.
	[Fact]
	public void BackKeyCallsTheLastPushedHandler()
	{
		List<string> log = new List<string>();
		Back a = new GameObject("a").AddComponent<Back>(), b = new GameObject("b").AddComponent<Back>(), c = new GameObject("c").AddComponent<Back>();
		a.Log = b.Log = c.Log = log;
		AndroidKeysManager.PushMethod(a.Hit);
		AndroidKeysManager.PushMethod(b.Hit);
		AndroidKeysManager.PushMethod(c.Hit);
		// Pushed again as unique, a goes to the top; the expected log shows that no older copy of
		// a stays below it.
		AndroidKeysManager.PushMethod(a.Hit, true);
		Escape();
		AndroidKeysManager.RemoveMethod(a.Hit);
		// c is still pushed but destroyed after the step, so the next Escape skips it and calls b.
		Object.Destroy(c.gameObject);
		Host.Step();
		Escape();
		AndroidKeysManager.RemoveMethod(b.Hit);
		Escape();
		Assert.Equal(new[] { "a", "b" }, log);
	}

	static void Escape() { Host.PressKey(KeyCode.Escape); Host.Step(); }

	// A delayed loading box shows after its delay unless cancelled first; closing removes it.
	[Fact]
	public void DelayedLoadingBoxShowsOnlyIfNotCancelledInTime()
	{
		PopUpToolsManager m = PopUpToolsManager.Instance;
		PopUpToolsManager.CreateBoxCall early = m.CreateDelayedLoadingBox("Early", 1f);
		Host.Run(0.5f);
		// Cancelled half way through its 1 s delay, so the box never appears, even 1.5 s in.
		m.CancelOrClosePopUp(early);
		Host.Run(1f);
		Assert.Null(World.Find("LoadingBox"));
		m.CreateDelayedLoadingBox("Late", 1f);
		Host.Run(1.1f);
		Assert.Equal("Late", World.Find("Title").GetComponent<UILabel>().text);
		// Null closes the box that is shown now.
		m.CancelOrClosePopUp(null);
		Host.Step();
		Assert.Null(World.Find("LoadingBox"));
		Assert.Empty(Host.Errors);
	}

	// Show/Hide/Toggle reach the shown/hidden state and run the callbacks, at once or when the tween ends.
	[Theory]
	[InlineData(Tweener.TweenerType.SCALE, true)]
	[InlineData(Tweener.TweenerType.SCALE, false)]
	[InlineData(Tweener.TweenerType.POSITION, false)]
	public void TweenerRunsItsCallbacksOnShowAndHide(Tweener.TweenerType type, bool instant)
	{
		GameObject go = NGUITools.AddChild(UIRoot.list[0].gameObject);
		go.transform.localScale = new Vector3(2f, 2f, 1f);
		go.transform.localPosition = new Vector3(5f, 0f, 0f);
		go.AddComponent<UISprite>();
		Tweener t = go.AddComponent<Tweener>();
		t.type = type;
		t.duration = 0.3f;
		t.hiddenOffset = new Vector3(0f, -100f, 0f);
		int shown = 0, hidden = 0;
		t.callbackOnShown.Add(new EventDelegate(() => shown++));
		t.callbackOnHidden.Add(new EventDelegate(() => hidden++));
		// The first step leaves the object inactive, in its hidden state.
		Host.Step();
		Assert.False(go.activeSelf);
		Assert.True(t.Toggle(instant));
		Assert.Equal(instant ? 1 : 0, shown);
		// 0.5 s outlasts the 0.3 s tween, so both runs end shown with the starting scale and
		// position restored.
		Host.Run(0.5f);
		Assert.Equal((1, 0, true), (shown, hidden, go.activeSelf));
		Assert.Equal((new Vector3(2f, 2f, 1f), new Vector3(5f, 0f, 0f)), (go.transform.localScale, go.transform.localPosition));
		t.Hide(instant);
		Assert.Equal(instant ? 1 : 0, hidden);
		Host.Run(0.5f);
		Assert.Equal((1, 1, false, true), (shown, hidden, go.activeSelf, t.InHiddenState));
		// Only POSITION moves it when hidden: (5, 0, 0) plus hiddenOffset (0, -100, 0).
		Assert.Equal(type == Tweener.TweenerType.POSITION ? new Vector3(5f, -100f, 0f) : new Vector3(5f, 0f, 0f), go.transform.localPosition);
		Assert.Empty(Host.Errors);
	}
}
