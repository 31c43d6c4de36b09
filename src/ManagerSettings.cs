/*
 * Holds global tuning values and user settings as static fields that other scripts read directly.
 * Awake caps the frame rate at 60, records whether the platform is mobile and loads the saved
 * settings. For the keys it reads, the loaded values replace the field initializers. SaveSettings
 * writes the same keys back on pause and on quit, and fields not loaded here keep their initial
 * values for the whole run.
 */
using UnityEngine;

public class ManagerSettings : MonoBehaviour
{
    public static bool isBatteryLifeEconomyEnabled = true;
    public static float lowBatteryLevel = 0.25f;
    public static float garbageLifetime = 1f;
    public static float delayAfterGemDestructionBeforeLoadingNextArena = 2f;

    public static bool isRunningOnMobileDevice;

    public static string language;
    public static bool isShakingEnabled;

    public static bool areSoundsEnabled = true;
    public static float soundsVolume;
    public static float minSoundsPitch = 0.95f;
    public static float maxSoundsPitch = 1.15f;

    public static bool isMusicEnabled = true;
    public static float musicVolume;

    public static float noOwnerItemShootSelfKnockBackForce = 5f;
    public static float boundariesBounciness = 2f;
    public static float projectilesKnockback = 100f;

    public static int characterLimbHealth = 4;
    public static int characterLimbSpriteSlicesAmount = 5;
    public static float characterLimbSpriteExplosionForce = 0.5f;
    public static float characterLimbSpeedToDoDamage = 10f;
    public static float characterLimbAdditionalKnockBackForce = 0f;
    public static float stuckThrowablesSpreadExplosionForceAfterLimbDestroyed = 5f;

    public static Vector2 characterJumpForce = new Vector2(5f, 1f);

    public static float playerAimingSpeed = 30f;
    public static float playerDragDistance = 1f;
    public static float playerGrabDamping = 0.1f;
    public static float playerGrabFrequency = 10f;

    public static float aiAimingDelayMin = 0.25f;
    public static float aiAimingDelayMax = 1f;
    public static float aiAimingSpeed = 5f;
    public static float aiMovingSpeed = 30f;

    public static float jumpBackForceBeforeRamMove = 5f;
    public static float slowMotionChance = 0.50f;
    public static float projectileRicochetChance = 0.10f;
    public static float projectileMissChance = 0.10f;
    public static float itemDropOnDefeatChance = 0.50f;
    public static float weaponShootsWithoutOwnerChance = 0.60f;

    void Awake()
    {
        Application.targetFrameRate = 60;
        isRunningOnMobileDevice = Application.isMobilePlatform;

        LoadSettings();
    }

    void Update()
    {
    }

    void LoadSettings()
    {
        //язык установлен в зависимости от языка устройства пользователя
        //если же он играл в игру до этого, то мы загружаем установленный им язык из памяти
        language = PlayerPrefs.GetString("Language", Application.systemLanguage.ToString());
        //русский и английский языки — едиснтвенные, которые поддерживаюся в игре
        if (language != "English" && language != "Russian") language = "English";

        // A missing key reads as 0, so shaking starts off, while sounds and music start on through
        // their default of 1.
        isShakingEnabled = PlayerPrefs.GetInt("Shaking") == 1 ? true : false;

        // These keys are separate from the Sounds and Music keys that ManagerData reads to mute
        // audio.
        areSoundsEnabled = PlayerPrefs.GetInt("Sounds Enabled", 1) == 1 ? true : false;
        isMusicEnabled = PlayerPrefs.GetInt("Music Enabled", 1) == 1 ? true : false;

        // Volumes read 0 when never stored.
        soundsVolume = PlayerPrefs.GetFloat("Sounds Volume");
        musicVolume = PlayerPrefs.GetFloat("Music Volume");

        // The defaults match the field initializers, so a first launch keeps limb health 4,
        // bounciness 2 and knockback 100.
        characterLimbHealth = PlayerPrefs.GetInt("Limbs Health", 4);
        boundariesBounciness = PlayerPrefs.GetFloat("Boundaries Bounce", 2f);
        projectilesKnockback = PlayerPrefs.GetFloat("Projectiles Knockback", 100f);
    }

    void SaveSettings()
    {
        PlayerPrefs.SetString("Language", language);

        PlayerPrefs.SetInt("Shaking", isShakingEnabled ? 1 : 0);

        PlayerPrefs.SetInt("Sounds Enabled", areSoundsEnabled ? 1 : 0);
        PlayerPrefs.SetFloat("Sounds Volume", soundsVolume);

        PlayerPrefs.SetInt("Music Enabled", isMusicEnabled ? 1 : 0);
        PlayerPrefs.SetFloat("Music Volume", musicVolume);

        PlayerPrefs.SetInt("Limbs Health", characterLimbHealth);
        PlayerPrefs.SetFloat("Boundaries Bounce", boundariesBounciness);
        PlayerPrefs.SetFloat("Projectiles Knockback", projectilesKnockback);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves only when the application goes to the background.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause) SaveSettings();
    }

    void OnApplicationQuit()
    {
        SaveSettings();
    }
}
