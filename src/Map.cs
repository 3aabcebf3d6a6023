/*
 * Opens and closes the map over the main menu and launches the game for a chosen map. Start
 * reroutes the menu's play button to OpenMap, and can open the map at once when the settings ask
 * to start with the shop. Opening and closing also swap which method the Android back key calls:
 * closing the map or confirming logout.
 */
using System.Collections.Generic;
using UnityEngine;
using TELVOVIO.Engine;

public class Map : Singleton<Map> 
{
	[HideInInspector]
	public bool isOpen;

	[HideInInspector]
	public MenuActions menuActions;

	[HideInInspector]
	public List <string> mapList = new List <string>();
	
    public TELVOVIO.Engine.Tweener mapObject;
    public List<Button> MapButtons = new List<Button>();

	void Start () 
	{
		GameObject menu = GameObject.Find ("Menu");

		if (menu != null)
		{
			menuActions = menu.GetComponent<MenuActions> ();
			// Replaces the first onClick handler rather than adding one, so the play button opens
			// the map instead of doing its previous action.
			menuActions.playButton.GetComponent<UIButton> ().onClick [0] = new EventDelegate (this, "OpenMap");

			ShopActions[] shopActionsList = menuActions.GetComponentsInChildren<ShopActions>(true);

			shopActionsList[0].m_closeButton.onClick.Add (new EventDelegate(new EventDelegate.Callback (OnCloseShop)));

			if (GlobalGameSettingsManager.Instance && GlobalGameSettingsManager.Instance.m_startMenuWithShop)
			{
				menuActions.topArea.Show (false);
				mapObject.Show (false);				
				foreach (Button b in MapButtons)
				{
					b.mapEnabled = true;
				}
				isOpen = true;
				AndroidKeysManager.RemoveMethod(menuActions.profil.ShowConfirmLogout);
				AndroidKeysManager.PushMethod(CloseMap, true);
			}
		}
	}

    public void ChooseMap(int id)
    {
        MapID.Instance.id = id;
        menuActions.topArea.Show(false);
		// Map ids are 1-based: id 1 uses MapButtons[0] as the menu's target transform.
		menuActions.GoOutMenuTargetTransform = MapButtons [id - 1].transform;
		menuActions.LaunchGameOrShowShop ();            
    }
	
	public void OnCloseShop()
	{
		menuActions.topArea.Hide (false);
	}

	public void OpenMap()
	{	
		menuActions.topArea.Hide (false);
		mapObject.Show (false);
		foreach (Button b in MapButtons)
		{
			b.mapEnabled = true;
		}
		isOpen = true;

		// The logout prompt is removed before CloseMap is pushed, and CloseMap reverses both
		// steps, so only one handler of the pair is registered at a time.
		AndroidKeysManager.RemoveMethod(menuActions.profil.ShowConfirmLogout);
		AndroidKeysManager.PushMethod(CloseMap, true);
	}

    public void CloseMap()
    {
		menuActions.topArea.Show (false);
		mapObject.Hide (false);
		isOpen = false;

		AndroidKeysManager.RemoveMethod(CloseMap);
		AndroidKeysManager.PushMethod(menuActions.profil.ShowConfirmLogout, true);
	}
}
