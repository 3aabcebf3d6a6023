/*
 * A booster button with on and off backgrounds, a dimmed look while the booster is Inactive, a
 * shop button and a remaining-use counter. Its Update replaces the base color tinting.
 * RegisterBooster points the tinted sprite at the Icon child instead of this object's sprite.
 */
using UnityEngine;

using CasualUtilities;

public class SIBoosterUI : BoosterUI
{
	[Space(5)]
	public UISprite Icon;
	[Space(5)]
	public UISprite BackgroundOn;
	public UISprite BackgroundOff;
	
	[Space(5)]
	public UILabel UseCounter;

	public GameObject shopButton;
	public EventDelegate m_onBuyBooster;
	public EventDelegate m_onBoosterPopupClose;

    public override void RegisterBooster(Booster booster, int width, int height)
    {
        base.RegisterBooster(booster, width, height);
		
        if (booster != null && booster.m_atlas != null && Icon != null) 
		{
			m_boosterSprite = Icon;
            m_boosterSprite.name = "Icon";
			m_boosterSprite.atlas = booster.m_atlas;
			m_boosterSprite.spriteName = booster.m_iconName;
			
			Vector3 t_pos = m_boosterSprite.transform.position;
			// Moves the icon one unit along negative world z, which separates it in depth from the
			// backgrounds.
			t_pos.z -= 1;
			m_boosterSprite.transform.position = t_pos;
		}
    }
	
	public override void Update()
	{
		if (BackgroundOn != null)
		{
			// The two backgrounds take opposite conditions, so exactly one of them shows when both
			// are assigned.
			BackgroundOn.gameObject.SetActive(m_booster.Activated || m_booster.Used || m_booster.Locked || m_booster.Inactive);
		}
		if (BackgroundOff != null)
		{
			BackgroundOff.gameObject.SetActive(!m_booster.Activated && !m_booster.Used && !m_booster.Locked && !m_booster.Inactive);
		}
		
		if (m_booster.Inactive)
		{
			// Icon and BackgroundOff are used without null checks, so both must be assigned.
			Icon.alpha = 0.5f;
			BackgroundOff.alpha = 0.5f;
		}
		else
		{
			Icon.alpha = 1f;
			BackgroundOff.alpha = 1f;
		}
        if(shopButton!=null)
        {
            shopButton.SetActive(m_booster.Inactive&&TELVOVIO.Engine.AccountManager.Instance.gameStartedWithBoostersEnabled);
        }
		//Amount Labels
		if (UseCounter != null) 
		{
			if(m_booster is MultipleUseBooster)
			{
				if (m_booster.Inactive)
				{
					UseCounter.gameObject.SetActive(false);
				}
				else
				{
					UseCounter.gameObject.SetActive(true);
					MultipleUseBooster t_booster = m_booster as MultipleUseBooster;
					UseCounter.text = t_booster.RemainingUses.ToString();
					UseCounter.gameObject.SetActive(t_booster.RemainingUses > 0);
				}
			}
			else
			{
				// A booster without a use count has no need for the label, so it is destroyed once
				// and set to null, which skips this block afterwards.
				Destroy(UseCounter.gameObject);
				UseCounter = null;
			}


		}
	}

	public void ShowBoosterPopup()
	{
		if(TELVOVIO.Engine.PopupBooster.ShowBooster(this.m_booster.m_type,m_onBuyBooster,m_onBoosterPopupClose))
		{

		}
	}

    public override void ActivationListener(Booster p_booster)
    {
    }
}
