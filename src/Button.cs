/*
 * Drives one level button on the map. Start reads its required level from MapID, and each time
 * mapEnabled is raised, Update checks the player's Experience level once, then either shows the
 * lock label or unlocks the button. GoToLvlX stores the level in PlayerPrefs and asks Map to open
 * it only once the button is unlocked.
 */
using UnityEngine;
using TELVOVIO.Engine;

public class Button : MonoBehaviour
{
    public GameObject container;
    public GameObject level;
    public int levelOfButton;
    public UILabel buttonLabel;
    public UILabel lockLabel;
    int requiredLevel;
    public bool mapEnabled = false;
    bool locked = true;

    public void GoToLvlX()
    {
        if (!locked)
        {
            PlayerPrefs.SetInt("Level", levelOfButton);
            Singleton<Map>.Instance.ChooseMap(levelOfButton);
        }
    }

    public void GoToMenu()
    {
        Singleton<SceneManager>.Instance.xpBar.SetActive(false);
        Application.LoadLevel("Menu Principal");
    }

    public void GoToMap()
    {
        Application.LoadLevel("Creation_Patterns");
    }

    void Start()
    {
        // levelOfButton must be a valid index into requiredLevels.
        requiredLevel = Singleton<MapID>.Instance.requiredLevels[levelOfButton];
    }

    void Update()
    {
        if (!mapEnabled)
            return;

        if (locked)
        {
            if (Singleton<Experience>.Instance.Level < requiredLevel)
            {
                buttonLabel.enabled = false;
                lockLabel.enabled = true;
            }
            else
            {
                locked = false;
                buttonLabel.enabled = true;
                lockLabel.enabled = false;
            }
            // Dropping the flag limits the check to one frame per raise. Unlocking is permanent,
            // since locked is never set back to true.
            mapEnabled = false;
        }
    }
}
