/*
 * Scene navigation singleton. NextLevel increments the Level saved in PlayerPrefs, wrapping 3 back
 * to 1, then zeroes Score and loads the pattern scene. The other methods return to the map or the
 * menu, or quit.
 */
using UnityEngine;
using TELVOVIO.Engine;

public class SceneManager : Singleton<SceneManager>
{
    public GameObject xpBar;

    public void NextLevel()
    {
        // Example: a saved Level of 2 becomes 3, and 3 becomes 1.
        if (PlayerPrefs.GetInt("Level") == 3)
            PlayerPrefs.SetInt("Level", 1);
        else
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);

        PlayerPrefs.SetInt("Score", 0);
        Application.LoadLevel("Creation_Patterns");
    }

    public void BackToMap()
    {
        Application.LoadLevel("Creation_Patterns");
    }

    public void RetourAuMenu()
    {
        PlayerPrefs.SetInt("Score", 0);
        Application.LoadLevel("Menu Principal");
    }

    public void QuitTheGame()
    {
        Application.Quit();
    }

    public void GoToWin()
    {

    }

    void Start()
    {
        PlayerPrefs.SetInt("NextLevel", 2);
    }

    void Update()
    {

    }

}
