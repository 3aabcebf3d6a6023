/*
 * Pause-menu handlers that stop time by setting Time.timeScale to 0, and restore it to 1 on resume
 * or when leaving for another scene. Pause is registered with AndroidKeysManager for the object's
 * lifetime. An application pause triggers it only while time is running, and Pause acts only while
 * the active pattern can still be played.
 */
using UnityEngine;
using TELVOVIO.Engine;

public class PauseButton : MonoBehaviour {

    public void BackToMap()
    {
        Application.LoadLevel("Creation_Patterns");
        Time.timeScale = 1;
    }

    public void Exit()
    {
        Application.LoadLevel("EcranStart");
        Time.timeScale = 1;
    }

    public void Resume()
    {
        Time.timeScale = 1;
    }

    public void Pause()
    {
        if (Singleton<GameManager>.Instance.GetActivePattern().stillCanPlay)
        {
            Time.timeScale = 0;
            PopupPause.Toggle(Resume);
        }
    }


    public void Toggle()
    {
    }

    public void Start()
    {
        AndroidKeysManager.PushMethod(Pause);	
    }

    public void OnDestroy()
    {
        AndroidKeysManager.RemoveMethod(Pause);
    }

    public void OnApplicationPause(bool pStatus)
    {
        // A time scale of zero means the game is already paused, so nothing more is done.
        if (Mathf.Abs(Time.timeScale) < float.Epsilon)
            return;

        if (pStatus)
        {
            Pause();
        }
    }
}
