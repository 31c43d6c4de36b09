/*
 * Pause menu that loads saved settings from PlayerPrefs into its sliders and toggles on Start,
 * then writes each change back through the UI callbacks. The same callbacks also push values into
 * the shared ManagerSettings, ManagerData and ManagerAudio state. Update refreshes the labels
 * every frame, so they follow the current slider values and language. Difficulty text is
 * re-localised both when the difficulty slider changes and when the language is switched.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIPause : MonoBehaviour
{
    public GameObject credits;

    public Slider sliderAds;
    public Slider sliderHealth;
    public Slider sliderBounce;
    public Slider sliderDifficulty;
    public Text versionText;
    public Text sliderAdsText;
    public Text sliderHealthText;
    public Text sliderBounceText;
    public Text shaking;
    public Text difficulty;

    public Toggle joystickToggle;
    public Toggle soundsToggle;
    public Toggle musicToggle;

    public GameObject blogButton;

    /// <summary>
    /// Reads saved values into the controls. Each setter here runs before the matching change
    /// handler is called by hand, so PlayerPrefs and ManagerSettings end up matching the restored
    /// slider positions.
    /// </summary>
    void Start()
    {
        // On first run the slider's inspector value becomes the stored default; after that the
        // stored value wins.
        if (!PlayerPrefs.HasKey("Rounds Before Ads")) PlayerPrefs.SetInt("Rounds Before Ads", (int)sliderAds.value);
        else sliderAds.value = PlayerPrefs.GetInt("Rounds Before Ads");
        // Missing difficulty defaults to 1, which labels as "one".
        sliderDifficulty.value = PlayerPrefs.GetInt("Difficulty", 1);
        SliderDifficultyChange();
        // Knockback is stored as 25, 50 or 100 and mapped back to slider steps 1, 2 or 3. Any
        // other stored value, including none, leaves the slider where it was and skips
        // SliderBounceChange.
        if (PlayerPrefs.GetFloat("Projectiles Knockback") == 25f)
        {
            sliderBounce.value = 1f;
            SliderBounceChange();
        }
        if (PlayerPrefs.GetFloat("Projectiles Knockback") == 50f)
        {
            sliderBounce.value = 2f;
            SliderBounceChange();
        }
        if (PlayerPrefs.GetFloat("Projectiles Knockback") == 100f)
        {
            sliderBounce.value = 3f;
            SliderBounceChange();
        }
        // Missing limb health defaults to 4, and SliderHealthChange then writes 4 into
        // ManagerSettings.
        sliderHealth.value = PlayerPrefs.GetInt("Limbs Health", 4);
        SliderHealthChange();
        if (PlayerPrefs.GetInt("Joystick") == 1) joystickToggle.isOn = true;
        else joystickToggle.isOn = false;
        if (PlayerPrefs.GetInt("Sounds") == 1) soundsToggle.isOn = true;
        else soundsToggle.isOn = false;
        if (PlayerPrefs.GetInt("Music") == 1) musicToggle.isOn = true;
        else musicToggle.isOn = false;
    }

    /// <summary>
    /// Rebuilds the version line and slider captions every frame, so language switches and slider
    /// drags show up without extra callbacks.
    /// </summary>
    void Update()
    {
        versionText.text = (ManagerSettings.language == "Russian" ? "Игра находится в разработке" : "The game is in development") +
            "\n" +
            (ManagerSettings.language == "Russian" ? "версия" : "version") +
            " " +
            Application.version;
        sliderAdsText.text = sliderAds.value.ToString();
        sliderBounceText.text = sliderBounce.value.ToString();
        sliderHealthText.text = sliderHealth.value.ToString();
        // The blog button is only offered while the language is Russian.
        if (ManagerSettings.language == "Russian") blogButton.SetActive(true);
        else blogButton.SetActive(false);
    }

    /// <summary>
    /// Any language other than "English", including an unset one, switches to English, and English
    /// switches to Russian.
    /// </summary>
    public void ChangeLanguage()
    {
        if (ManagerSettings.language == "English") ManagerSettings.language = "Russian";
        else ManagerSettings.language = "English";
        ManagerContent.instance.LoadSavedGoal();
        // Renames the opponent to the localized name of the character whose name matches its
        // English name. ToList()[0] throws if no character matches, so enemyEnglishName must match
        // an entry in characters.
        ManagerGameplay.instance.ai.name = ManagerContent.instance.characters.Where(item => item.name == ManagerGameplay.instance.ai.enemyEnglishName).ToList()[0].localizedName;
        // An empty saved name counts as no name and gets the localized placeholder.
        if (!PlayerPrefs.HasKey("Name") || string.IsNullOrEmpty(PlayerPrefs.GetString("Name")))
        {
            ManagerGameplay.instance.player.name = ManagerSettings.language == "Russian" ? "Это Вы" : "This is you";
        }
        else
        {
            ManagerGameplay.instance.player.name = PlayerPrefs.GetString("Name");
        }
        // Rewrites the difficulty label in the new language; it also re-saves the unchanged
        // difficulty.
        SliderDifficultyChange();
    }

    public void SwitchShaking()
    {
        if (ManagerSettings.isShakingEnabled) ManagerSettings.isShakingEnabled = false;
        else ManagerSettings.isShakingEnabled = true;
    }

    public void EditCharacter()
    {
        ManagerGameplay.instance.LoadCustomizationArena();
    }

    /// <summary>
    /// Hides the menu, unpauses, then starts a slow-motion effect.
    /// </summary>
    public void Continue()
    {
        gameObject.SetActive(false);
        ManagerTime.instance.Pause(false);
        ManagerTime.instance.EnableSlowMotion(true, .01f, .25f, 100f);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void AdsSliderValueChange()
    {
        PlayerPrefs.SetInt("Rounds Before Ads", (int)sliderAds.value);
    }

    /// <summary>
    /// Values 0, 1 and 2 get labels. Any other value is still saved, but the label keeps its
    /// previous text.
    /// </summary>
    public void SliderDifficultyChange()
    {
        PlayerPrefs.SetInt("Difficulty", (int)sliderDifficulty.value);
        if (sliderDifficulty.value == 0) difficulty.text = ManagerSettings.language == "Russian" ? "без потерь" : "none";
        if (sliderDifficulty.value == 1) difficulty.text = ManagerSettings.language == "Russian" ? "одна" : "one";
        if (sliderDifficulty.value == 2) difficulty.text = ManagerSettings.language == "Russian" ? "все" : "all";
    }

    public void SliderHealthChange()
    {
        ManagerSettings.characterLimbHealth = (int)sliderHealth.value;
        PlayerPrefs.SetInt("Limbs Health", (int)sliderHealth.value);
    }

    /// <summary>
    /// Maps slider step to boundary bounciness and knockback: 3 gives 2 and 100, 2 gives 1 and 50,
    /// 1 gives 0 and 25. Any other step keeps the current ManagerSettings values but still applies
    /// them below.
    /// </summary>
    public void SliderBounceChange()
    {
        if (sliderBounce.value == 3f)
        {
            ManagerSettings.boundariesBounciness = 2f;
            ManagerSettings.projectilesKnockback = 100f;
            PlayerPrefs.SetFloat("Boundaries Bounce", 2f);
            PlayerPrefs.SetFloat("Projectiles Knockback", 100f);
        }
        else if (sliderBounce.value == 2f)
        {
            ManagerSettings.boundariesBounciness = 1f;
            ManagerSettings.projectilesKnockback = 50f;
            PlayerPrefs.SetFloat("Boundaries Bounce", 1f);
            PlayerPrefs.SetFloat("Projectiles Knockback", 50f);
        }
        else if (sliderBounce.value == 1f)
        {
            ManagerSettings.boundariesBounciness = 0f;
            ManagerSettings.projectilesKnockback = 25f;
            PlayerPrefs.SetFloat("Boundaries Bounce", 0f);
            PlayerPrefs.SetFloat("Projectiles Knockback", 25f);
        }
        // Only the left collider's shared material is set, so every collider sharing that material
        // picks up the value.
        ScreenBoundaries.leftCollider.sharedMaterial.bounciness = ManagerSettings.boundariesBounciness;
        // Sleeping and then waking the attached body forces physics to pick up the changed
        // bounciness.
        ScreenBoundaries.leftCollider.attachedRigidbody.Sleep();
        ScreenBoundaries.leftCollider.attachedRigidbody.WakeUp();
    }


    /// <summary>
    /// Clearing the flag makes UITutorial treat the tutorial as unseen on its next check.
    /// </summary>
    public void ResetTutorial()
    {
        PlayerPrefs.SetInt("Saw Tutorial", 0);
        ManagerGameplay.instance.StartTutorial();
    }

    public void Open(GameObject go)
    {
        go.SetActive(true);
    }

    public void Close(GameObject go)
    {
        go.SetActive(false);
    }

    public void WatchVideoAd()
    {
        AppodealAds.Unity.Api.Appodeal.show(128);
    }

    public void Twitter()
    {
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }

    public void Blog()
    {
        Application.OpenURL("https://vk.com/examplestudio");
    }

    /// <summary>
    /// Unlike sound and music, the joystick choice is not written to PlayerPrefs here.
    /// </summary>
    public void SwitchJoystick()
    {
        if (joystickToggle.isOn) ManagerData.isUsingJoystick = true;
        else ManagerData.isUsingJoystick = false;
    }

    public void SwitchSounds()
    {
        if (soundsToggle.isOn)
        {
            ManagerAudio.instance.UnmuteSounds();
            PlayerPrefs.SetInt("Sounds", 1);
        }
        else
        {
            ManagerAudio.instance.MuteSounds();
            PlayerPrefs.SetInt("Sounds", 0);
        }
    }

    public void SwitchMusic()
    {
        if (musicToggle.isOn)
        {
            ManagerAudio.instance.UnmuteMusic();
            PlayerPrefs.SetInt("Music", 1);
        }
        else
        {
            ManagerAudio.instance.MuteMusic();
            PlayerPrefs.SetInt("Music", 0);
        }
    }

    public void NextTrack()
    {
        ManagerAudio.instance.NextMusic();
    }

    public void PrevTrack()
    {
        ManagerAudio.instance.PreviousMusic();
    }
}
