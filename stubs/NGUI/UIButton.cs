// Stand-in for NGUI: UIButton, runs its onClick delegates when clicked while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick delegates are running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>Sprite names per state for the target's UISprite; normalSprite defaults to its sprite.</summary>
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	UISprite mSprite;

	/// <summary>Enabled, and its collider (if it has one) enabled; setting it switches the collider (else the component).</summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = tweenTarget.GetComponent<UISprite>();
		if (mSprite != null && string.IsNullOrEmpty(normalSprite)) normalSprite = mSprite.spriteName;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (mSprite == null) return;
		string name = state == State.Disabled ? disabledSprite : state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : normalSprite;
		if (!string.IsNullOrEmpty(name)) mSprite.spriteName = name;
	}

	public virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}
