/*
 * A button that shows one booster. RegisterBooster binds the booster, subscribes the listener
 * hooks to its events and sets up the sprite. Clicks toggle the booster between activated and
 * aborted, and Update tints the sprite by state each frame. Subclasses override the listeners and
 * RegisterBooster to add behavior.
 */
using System;
using UnityEngine;

namespace CasualUtilities
{
    public class BoosterUI : MonoBehaviour
    {
        protected Booster m_booster;
        protected UISprite m_boosterSprite = null;

        public virtual void BoosterClicked()
        {
			// RegisterBooster must have run first. A click on an active booster aborts it, and
			// under the default abort hook a passive booster stays active.
			if (!m_booster.Activated)
			{
				m_booster.ActivateWithoutFeedback();
			}
			else
			{
				m_booster.Abort();
			}
        }
        
        public virtual void Update()
        {
            UpdateColor();
        }
		
		protected void UpdateColor()
        {
            // The sprite stays null when the booster has no atlas or this object has no UISprite,
            // and then the color is left untouched.
            if(m_boosterSprite==null)
            {
                return;
            }
            // The checks run in priority order, so a passive booster stays blue even when locked
            // or used, and a locked booster shows grey before red.
            if (m_booster.Passive)
            {
                m_boosterSprite.color = Color.blue;
            }
            else if (m_booster.Locked)
            {
                m_boosterSprite.color = Color.grey;
            }
            else if (m_booster.Used)
            {
                m_boosterSprite.color = Color.red;
            }
            else
            {
                m_boosterSprite.color = Color.green;
            }
        }

        public virtual void ActivationListener(Booster p_booster)
        {
            if (!p_booster.Passive)
            {
               
            }
        }
        public string boosterType
        {
            get 
            { 
                return m_booster!=null?m_booster.m_type:string.Empty; 
            }
        }
        public virtual void EndOrAbortListener(Booster p_booster)
        {
        }

        public virtual void RegisterBooster(Booster booster, int width, int height)
        {
            if(booster==null)
            {
                return;
            }
            m_booster = booster;
            m_booster.OnActivation += new Booster.BoosterEventsHandler(ActivationListener);
            m_booster.OnAbortion += new Booster.BoosterEventsHandler(EndOrAbortListener);
            m_booster.OnEnd += new Booster.BoosterEventsHandler(EndOrAbortListener);

			if (m_booster.m_atlas != null)
			{
                m_boosterSprite = gameObject.GetComponent<UISprite>();
                if (m_boosterSprite)
                {
                    m_boosterSprite.atlas = m_booster.m_atlas;
                    m_boosterSprite.spriteName = m_booster.m_iconName;
                    m_boosterSprite.width = width;
                    m_boosterSprite.height = height;
                    m_boosterSprite.type = UIBasicSprite.Type.Simple;
                    m_boosterSprite.flip = UIBasicSprite.Flip.Nothing;
                    m_boosterSprite.color = Color.white;
                }
            }
        }

        public virtual void OnClick()
        {
            // Forwards a click on the button to BoosterClicked.
            BoosterClicked();
        }
    }
}
