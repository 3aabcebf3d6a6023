/*
 * Lays out booster buttons as one centered row or column and resizes the UIWidget to fit them. A
 * BoostersManager's BoosterAdded event feeds AddBooster, which creates a button through the
 * subclass's CreateBoosterUI, parents the booster under it and marks the list dirty. Update then
 * redoes the layout once per change. The layout needs a UIWidget on the same object, which Start
 * fetches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CasualUtilities
{
	[ExecuteInEditMode]
	public abstract class BoosterListUI : MonoBehaviour
	{
		private static BoosterListUI _instance = null;

		public static BoosterListUI Instance
		{
			// Found on first access by the GameObject name "BoosterListUI", then cached.
			get
			{
				BoosterListUI instance;
				if (_instance != null)
				{
					instance = _instance;
				}
				else
				{
					instance = GameObject.Find("BoosterListUI").GetComponent<BoosterListUI>();
					_instance = instance;
				}
				
				return instance;
			}
		}

		protected bool m_markedAsChanged = false;
		protected UIWidget m_widgetComponent = null;

		protected List<GameObject> m_boosterIcons = new List<GameObject>();

		public int ListItemWidth = 50;
		public int ListItemHeight = 50;
		public int ListItemSpacing = 15;
		
		public bool HorizontalList = false;
		
		public virtual void Awake()
		{
			m_markedAsChanged = true;
		}

		public virtual void Start()
		{
			m_widgetComponent = gameObject.GetComponent<UIWidget>();
			
			if (!m_widgetComponent)
			{
			}
		}
		
		public void Update()
		{
			if (m_markedAsChanged)
			{
				if (!HorizontalList)
				{
					VerticalUpdateListUI();
				}
				else 
				{
					HorizontalUpdateListUI();
				}
				m_markedAsChanged = false;
			}
		}

		public void LinkBoostersManager(BoostersManager p_manager)
		{
			p_manager.BoosterAdded += AddBooster;
		}
		
		public virtual void AddBooster(Booster booster)
		{
            BoosterUI btn = CreateBoosterUI();
            // A subclass may return null to skip a booster, which then stays unparented and
            // uncounted.
            if(btn == null)
            {
                return;
            }
			booster.transform.parent = btn.transform;
			booster.transform.localPosition = Vector3.zero;
			btn.RegisterBooster(booster, ListItemWidth, ListItemHeight);
			
			
			m_boosterIcons.Add(btn.gameObject);
			
			m_markedAsChanged = true;
		}

        protected abstract BoosterUI CreateBoosterUI();
		
		protected void VerticalUpdateListUI()
		{
			int listTotalHeight = GetListTotalHeight();
			// Starting from half the total centers the items on zero. With 3 items, height 50 and
			// spacing 15, the total is 180 and startY is 90, so the items land at y = -65, 0 and
			// 65, with the first one lowest.
			float startY = (float)listTotalHeight * 0.5f;
			
			m_widgetComponent.width = ListItemWidth;
			m_widgetComponent.height = listTotalHeight;
			if (listTotalHeight > 0)
			{
				foreach (GameObject item in m_boosterIcons)
				{
					item.transform.localPosition = new Vector3(0.0f, (float)ListItemHeight * 0.5f - startY);
					startY -= ListItemHeight + ListItemSpacing;
				}
			}
			m_widgetComponent.MarkAsChanged();
		}
		
		protected void HorizontalUpdateListUI()
		{
			int listTotalWidth = GetListTotalWidth();
			float startX = (float)listTotalWidth * 0.5f;
			
			m_widgetComponent.height = ListItemHeight;
			m_widgetComponent.width = listTotalWidth;
			if (listTotalWidth > 0)
			{
				foreach (GameObject item in m_boosterIcons)
				{
					// This uses the same stepping as the vertical case, along x, so the first item
					// sits leftmost.
					item.transform.localPosition = new Vector3((float)ListItemWidth * 0.5f - startX, 0.0f);
					startX -= ListItemWidth + ListItemSpacing;
				}
			}
		}

		private int GetListTotalHeight()
		{
			if (m_boosterIcons.Count <= 0)
				return 0;
			// Spacing sits only between items, which gives Count - 1 gaps.
			return ((m_boosterIcons.Count - 1) * ListItemSpacing) + (m_boosterIcons.Count * ListItemHeight);
		}
		
		private int GetListTotalWidth()
		{
			if (m_boosterIcons.Count <= 0)
				return 0;
			return ((m_boosterIcons.Count - 1) * ListItemSpacing) + (m_boosterIcons.Count * ListItemWidth);
		}
		
		public void MarkAsChanged()
		{
			m_markedAsChanged = true;
		}
        
	}
}
