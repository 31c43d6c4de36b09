/*
 * Drives the tutorial as a chain of panels, each of which pauses time and blocks player input
 * while it is shown. tutorialStep is a shared counter: DelayedOpen, OpenChosenTutorial and
 * CloseChosenTutorial each add one, and Update opens the next panel when the counter reaches set
 * values. Static flags set from elsewhere trigger one-off explanation panels from Update, and
 * their PlayerPrefs keys are recorded. Loaded restarts the chain on each scene load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UITutorial : MonoBehaviour
{
    public static UITutorial instance;

    public GameObject blackScreen;
    public GameObject greeting;
    public GameObject shooting;
    public GameObject jumping;
    public GameObject slowmotion;
    public GameObject goal;
    public GameObject soulsCollection;
    public GameObject firstCollectedSoul;
    public GameObject flying;
    public GameObject losing;
    public GameObject unlocks, unlockedEverything, unlockedBugs;

    /// <summary>
    /// Trace: Loaded's greeting reaches 2, accept makes 4, closing shooting 5, jumping opens at 7,
    /// closes at 8, slowmotion 10, closes 11, goal 13, closes 14, soulsCollection 15, closes 16.
    /// Any other panel opened or closed in between also shifts this count.
    /// </summary>
    public static int tutorialStep;

    public static bool hasLostWeapons;
    public static bool hasCollectedSoul;
    public static bool hasDied;
    public static bool aboutBugs;
    public static bool hasUnlockedSomething;
    public static bool hasUnlockedEverything;
    /// <summary>
    /// Instance field, unlike the static flags; it is consumed at step 8.
    /// </summary>
    public bool hasJumped;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // A missing key or a zero value both mean the tutorial has not been seen.
        if (!PlayerPrefs.HasKey("Saw Tutorial") || PlayerPrefs.GetInt("Saw Tutorial") == 0)
        {
            ManagerGameplay.instance.isTutorial = true;
        }
    }

    void OnEnable()
    {
        ManagerScene.OnLoaded += Loaded;
    }

    void OnDisable()
    {
        ManagerScene.OnLoaded -= Loaded;
    }

    /// <summary>
    /// Resets the counter and cancels pending delayed opens from before the load, so a
    /// half-finished chain cannot fire into the new scene.
    /// </summary>
    void Loaded()
    {
        tutorialStep = 0;
        StopAllCoroutines();

        if (!PlayerPrefs.HasKey("Saw Tutorial") || PlayerPrefs.GetInt("Saw Tutorial") == 0)
        {
            ManagerGameplay.instance.isTutorial = true;
        }

        if (ManagerGameplay.instance.isDemo) return;

        // Hides every panel, then opens the greeting after half a second with input blocked.
        if (ManagerGameplay.instance.isTutorial)
        {
            blackScreen.SetActive(false);
            greeting.SetActive(false);
            shooting.SetActive(false);
            jumping.SetActive(false);
            slowmotion.SetActive(false);
            goal.SetActive(false);
            soulsCollection.SetActive(false);
            firstCollectedSoul.SetActive(false);
            flying.SetActive(false);
            losing.SetActive(false);
            unlocks.SetActive(false);
            unlockedEverything.SetActive(false);
            unlockedBugs.SetActive(false);

            Player.isAllowedToDoAnything = false;
            StartCoroutine(DelayedOpen(greeting, .5f));
        }
    }

    void Update()
    {
        // Each flag is cleared before its panel opens, so the panel opens once per setting of the
        // flag.
        if (hasUnlockedSomething)
        {
            hasUnlockedSomething = false;
            PlayerPrefs.SetInt("Unlocked Something", 1);
            OpenChosenTutorial(unlocks);
        }

        if (aboutBugs)
        {
            aboutBugs = false;
            OpenChosenTutorial(unlockedBugs);
        }

        if (hasUnlockedEverything)
        {
            hasUnlockedEverything = false;
            PlayerPrefs.SetInt("Unlocked Everything", 1);
            OpenChosenTutorial(unlockedEverything);
        }

        if (hasCollectedSoul)
        {
            hasCollectedSoul = false;
            PlayerPrefs.SetInt("Collected First Soul", 1);
            OpenChosenTutorial(firstCollectedSoul);
        }

        if (hasLostWeapons)
        {
            hasLostWeapons = false;
            PlayerPrefs.SetInt("Lost Weapons For The First Time", 1);
            OpenChosenTutorial(flying);
        }

        if (hasDied)
        {
            hasDied = false;
            PlayerPrefs.SetInt("Died For The First Time", 1);
            OpenChosenTutorial(losing);
        }

        // Steps below are skipped once the tutorial ends or in demo mode; the one-off panels above
        // still run.
        if (!ManagerGameplay.instance.isTutorial || ManagerGameplay.instance.isDemo) return;

        // DelayedOpen raises the step to 6 immediately, so only one coroutine starts here.
        if (tutorialStep == 5)
        {
            StartCoroutine(DelayedOpen(jumping, 4f));
        }

        // Runs every frame while the jumping panel is open at step 7.
        if (tutorialStep == 7)
        {
            ManagerUserInterface.instance.uiControls.SetActive(true);
            UIControls.instance.jumpButtons.SetActive(true);
        }

        if (tutorialStep == 8 && hasJumped)
        {
            hasJumped = false;
            StartCoroutine(DelayedOpen(slowmotion, .35f));
        }

        if (tutorialStep == 11)
        {
            StartCoroutine(DelayedOpen(goal, 2f));
        }

        if (tutorialStep == 13)
        {
            ManagerTime.instance.ResetTimeScale();
            ManagerUserInterface.instance.uiGameplay.SetActive(true);
        }

        if (tutorialStep == 14)
        {
            OpenChosenTutorial(soulsCollection);
        }

        if (tutorialStep == 16)
        {
            ManagerGameplay.instance.isTutorial = false;
            // Step 16 runs once because isTutorial is cleared here; the opponent's limbs drop to 1
            // health.
            foreach (Limb l in ManagerGameplay.instance.ai.character.activeLimbs) l.health = 1;
            PlayerPrefs.SetInt("Saw Tutorial", 1);
            UIGameplay.instance.pause.SetActive(true);
        }
    }

    public void OpenChosenTutorial(GameObject gameObject)
    {
        ManagerTime.instance.Pause(true);
        blackScreen.SetActive(true);
        gameObject.SetActive(true);
        Player.isAllowedToDoAnything = false;
        tutorialStep++;
        // Buttons stay disabled for one second so a tap cannot close the panel immediately.
        StartCoroutine(DelayedButtonInteractivity(gameObject, 1f));
    }

    public void CloseChosenTutorial(GameObject gameObject)
    {
        ManagerTime.instance.Pause(false);
        blackScreen.SetActive(false);
        gameObject.SetActive(false);
        Player.isAllowedToDoAnything = true;
        tutorialStep++;
    }

    /// <summary>
    /// Counts a step before waiting, which keeps Update's step checks from starting a second
    /// coroutine during the delay.
    /// </summary>
    IEnumerator DelayedOpen(GameObject gameObject, float seconds)
    {
        tutorialStep++;
        // Real-time wait, so the delay still ends while time is scaled or paused.
        yield return new WaitForSecondsRealtime(seconds);
        OpenChosenTutorial(gameObject);
    }

    IEnumerator DelayedButtonInteractivity(GameObject gameObject, float seconds)
    {
        foreach (Button b in gameObject.GetComponentsInChildren<Button>())
        {
            b.interactable = false;
        }
        yield return new WaitForSecondsRealtime(seconds);
        foreach (Button b in gameObject.GetComponentsInChildren<Button>())
        {
            b.interactable = true;
        }
    }

    /// <summary>
    /// Closing greeting and opening shooting move the counter from 2 to 4, and pause ends up on
    /// because the open runs last.
    /// </summary>
    public void AcceptTutorial()
    {
        ManagerGameplay.instance.isTutorial = true;
        CloseChosenTutorial(greeting);
        OpenChosenTutorial(shooting);
    }

    /// <summary>
    /// Marks the tutorial as seen and restores the full gameplay UI. The opponent's limb health is
    /// reset to the configured value.
    /// </summary>
    public void DeclineTutorial()
    {
        ManagerGameplay.instance.isTutorial = false;
        tutorialStep = 0;
        PlayerPrefs.SetInt("Saw Tutorial", 1);
        CloseChosenTutorial(greeting);

        ManagerUserInterface.instance.uiGameplay.SetActive(true);
        UIGameplay.instance.pause.SetActive(true);
        ManagerUserInterface.instance.uiControls.SetActive(true);

        foreach (Limb l in ManagerGameplay.instance.ai.character.activeLimbs) l.health = ManagerSettings.characterLimbHealth;
    }
}
