using UnityEngine;

using CasualUtilities;

/// <summary>
/// Booster list of the game screen. Each booster gets an SIBoosterUI button built here: on and off
/// backgrounds, the icon, the use counter and a shop button that offers to buy an inactive booster
/// (bought boosters are unlocked by GameManager.OnAchatBooster).
/// </summary>
public class SIBoosterListUI : BoosterListUI
{
	public override void AddBooster(Booster booster)
	{
		base.AddBooster(booster);
		// Named after its booster so each button can be told apart.
		m_boosterIcons[m_boosterIcons.Count - 1].name = "Booster_" + booster.m_type;
	}

	protected override BoosterUI CreateBoosterUI()
	{
		GameObject go = NGUITools.AddChild(gameObject);
		go.name = "Booster";
		SIBoosterUI ui = go.AddComponent<SIBoosterUI>();

		ui.BackgroundOn = AddSprite(go, "BackgroundOn", "Booster_Background_On");
		ui.BackgroundOff = AddSprite(go, "BackgroundOff", "Booster_Background_Off");
		ui.Icon = AddSprite(go, "Icon", string.Empty);

		GameObject counter = NGUITools.AddChild(go);
		counter.name = "UseCounter";
		ui.UseCounter = counter.AddComponent<UILabel>();

		ui.shopButton = AddSprite(go, "ShopButton", "Booster_Shop").gameObject;
		ui.shopButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(ui.ShowBoosterPopup));

		ui.m_onBuyBooster = new EventDelegate(() => GameManager.Instance.OnAchatBooster(ui.boosterType));
		ui.m_onBoosterPopupClose = new EventDelegate(() => GameManager.Instance.OnBoosterPopupClose());
		return ui;
	}

	private UISprite AddSprite(GameObject parent, string name, string spriteName)
	{
		GameObject go = NGUITools.AddChild(parent);
		go.name = name;
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		sprite.width = ListItemWidth;
		sprite.height = ListItemHeight;
		return sprite;
	}
}
