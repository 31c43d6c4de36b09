/*
 * Switches the interface panels on each scene load according to the gameplay flags, and opens the
 * pause menu on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ManagerUserInterface : MonoBehaviour
{
    public static ManagerUserInterface instance;

    public GameObject uiDemo;

    public GameObject uiTutorial;
    public GameObject uiGameplay;
    public GameObject uiControls;
    public GameObject uiUnlocks;
    public GameObject uiPause;
    public GameObject uiCustomization;

    [SerializeField]
    AudioClip buttonClickSound;

    void OnEnable()
    {
        ManagerScene.OnLoaded += Loaded;
    }

    void OnDisable()
    {
        ManagerScene.OnLoaded -= Loaded;
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The pause and unlock panels close on every load. Demo turns the demo panel on and leaves the
    /// other panels as they are. Real play shows the gameplay and controls panels, except in the
    /// tutorial, where both stay hidden.
    /// </summary>
    void Loaded()
    {
        uiPause.SetActive(false);
        uiUnlocks.SetActive(false);

        if (ManagerGameplay.instance.isDemo)
        {
            uiDemo.SetActive(true);
        }
        else
        {
            uiDemo.SetActive(false);
            if (ManagerGameplay.instance.isTutorial)
            {
                uiGameplay.SetActive(false);
                uiControls.SetActive(false);
            }
            else
            {
                uiGameplay.SetActive(true);
                uiControls.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the menu and freezes time through ManagerTime.Pause.
    /// </summary>
    public void EnablePauseMenu()
    {
        uiPause.SetActive(true);
        ManagerTime.instance.Pause(true);
    }
}
