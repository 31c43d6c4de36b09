/*
 * Keeps the player's progress and selections in static fields, loading them from PlayerPrefs when
 * the object wakes and writing them back on pause and on quit. Awake reads every key, fills in
 * missing defaults, applies the stored mute states and saves at once. Start then turns the
 * selected skin indices into the sprite arrays that character building reads. While enabled, it
 * listens for destroyed gems and adjusts the souls count.
 */
using UnityEngine;

public class ManagerData : MonoBehaviour
{
    //подсчитывает, сколько игрок и его противники сломали драгоценностей
    public static int souls;
    //указывает на то, какой предмет надо будет получить
    public static int goalItemID;

    public static int selectedMusicTrack;
    public static bool isUsingJoystick;

    public static int selectedBackItemIndex;
    public static int selectedFrontItemIndex;

    public static int selectedPoseIndex;

    public static int selectedHeadSkinIndex;
    public static int selectedFaceSkinIndex;
    public static int selectedTorsoSkinIndex;
    public static int selectedHandsSkinIndex;
    public static int selectedLegsSkinIndex;
    public static int selectedFeetSkinIndex;

    /// <summary>
    /// Filled only by LoadIndividualSkinsSprites. Each array holds one body part's sprites in the
    /// order that method lists them, and stays null until it first runs.
    /// </summary>
    public static Sprite[] selectedHeadSkinSprites;
    public static Sprite[] selectedFaceSkinSprites;
    public static Sprite[] selectedTorsoSkinSprites;
    public static Sprite[] selectedHandsSkinSprites;
    public static Sprite[] selectedLegsSkinSprites;
    public static Sprite[] selectedFeetSkinSprites;

    /// <summary>
    /// Paired with the removal in OnDisable, so a disabled or destroyed object is not left attached
    /// to the static event.
    /// </summary>
    void OnEnable()
    {
        Character.OnGemDestroyed += ChangeSouls;
    }

    void OnDisable()
    {
        Character.OnGemDestroyed -= ChangeSouls;
    }

    void Awake()
    {
        LoadPlayerData();
    }

    /// <summary>
    /// Sprite lookup waits for Start, which runs after the Awake calls of scene objects, and it
    /// uses the skin indices Awake has just loaded.
    /// </summary>
    void Start()
    {
        LoadIndividualSkinsSprites();
    }

    /// <summary>
    /// Called for every destroyed gem, and souls never drop below zero. With 3 souls and a player
    /// character, difficulty 1 leaves 2, difficulty 2 leaves 0 and any other difficulty leaves 3. A
    /// non-player character adds one, giving 4.
    /// </summary>
    void ChangeSouls(Character character)
    {
        //если совершается демо-забег, то никакие души с драгоценностей не получаются
        if (ManagerGameplay.instance.isDemo) return;

        //если игрок сломал драгоценность
        if (character.isPlayer)
        {
            if (souls > 0)
            {
                //на сложности 1 отнимаем одну душу
                if (PlayerPrefs.GetInt("Difficulty") == 1) souls -= 1;
                //на сложности 2 обнуляем их
                else if (PlayerPrefs.GetInt("Difficulty") == 2) souls = 0;
            }
        }
        //или же драгоценность сломал противник
        else
        {
            //и прибавлем очки
            souls += 1;
        }
    }

    /// <summary>
    /// Being public and static, it can be run again after the indices change, and it rebuilds all
    /// six arrays. Each index selects one entry of the content skins list, so an index outside that
    /// list throws here. Head gives 2 sprites, face 1, torso 7, hands 2, legs 5 and feet 2.
    /// </summary>
    public static void LoadIndividualSkinsSprites()
    {
        //после выбора скинов сохраняем ссылки на спрайты каждого самого скина
        selectedHeadSkinSprites = new Sprite[]
        {
            ManagerContent.instance.skins[selectedHeadSkinIndex].backHead,
            ManagerContent.instance.skins[selectedHeadSkinIndex].frontHead
        };

        selectedFaceSkinSprites = new Sprite[]
        {
            ManagerContent.instance.skins[selectedFaceSkinIndex].face
        };

        selectedTorsoSkinSprites = new Sprite[]
            {
                ManagerContent.instance.skins[selectedTorsoSkinIndex].spine,
                ManagerContent.instance.skins[selectedTorsoSkinIndex].chest,
                ManagerContent.instance.skins[selectedTorsoSkinIndex].neck,
                ManagerContent.instance.skins[selectedTorsoSkinIndex].backUpperArm,
                ManagerContent.instance.skins[selectedTorsoSkinIndex].backForearm,
                ManagerContent.instance.skins[selectedTorsoSkinIndex].frontUpperArm,
                ManagerContent.instance.skins[selectedTorsoSkinIndex].frontForearm,
            };

        selectedHandsSkinSprites = new Sprite[]
            {
                ManagerContent.instance.skins[selectedHandsSkinIndex].backHand,
                ManagerContent.instance.skins[selectedHandsSkinIndex].frontHand
            };

        selectedLegsSkinSprites = new Sprite[]
            {
                ManagerContent.instance.skins[selectedLegsSkinIndex].hips,
                ManagerContent.instance.skins[selectedLegsSkinIndex].backThigh,
                ManagerContent.instance.skins[selectedLegsSkinIndex].backShin,
                ManagerContent.instance.skins[selectedLegsSkinIndex].frontThigh,
                ManagerContent.instance.skins[selectedLegsSkinIndex].frontShin
            };

        selectedFeetSkinSprites = new Sprite[]
            {
                ManagerContent.instance.skins[selectedFeetSkinIndex].backFoot,
                ManagerContent.instance.skins[selectedFeetSkinIndex].frontFoot
            };
    }

    /// <summary>
    /// Needs ManagerAudio.instance to be assigned already, because the stored sound and music flags
    /// are applied right away.
    /// </summary>
    void LoadPlayerData()
    {
        souls = PlayerPrefs.GetInt("Souls");
        // Reads -1 when the key has never been stored.
        goalItemID = PlayerPrefs.GetInt("Goal Item Name", -1);

        // Difficulty, Sounds and Music are written only when missing, so a stored choice survives
        // while a first launch gets 1 for each.
        if (!PlayerPrefs.HasKey("Difficulty"))
        {
            PlayerPrefs.SetInt("Difficulty", 1);
        }

        selectedMusicTrack = PlayerPrefs.GetInt("Music Track", 0);
        // A missing key reads as 1, so the joystick starts on.
        isUsingJoystick = PlayerPrefs.GetInt("Joystick", 1) == 0 ? false : true;

        if (!PlayerPrefs.HasKey("Sounds"))
        {
            PlayerPrefs.SetInt("Sounds", 1);
        }
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 1);
        }

        if (PlayerPrefs.GetInt("Sounds") == 0) ManagerAudio.instance.MuteSounds();
        else ManagerAudio.instance.UnmuteSounds();

        if (PlayerPrefs.GetInt("Music") == 0) ManagerAudio.instance.MuteMusic();
        else ManagerAudio.instance.UnmuteMusic();

        // Without stored values, the back slot starts with item 1 and the front slot with item 0;
        // pose and skin indices start at 0.
        selectedBackItemIndex = PlayerPrefs.GetInt("Selected B Item", 1);
        selectedFrontItemIndex = PlayerPrefs.GetInt("Selected F Item", 0);

        selectedPoseIndex = PlayerPrefs.GetInt("Selected Pose");

        selectedHeadSkinIndex = PlayerPrefs.GetInt("Selected Head Skin");
        selectedFaceSkinIndex = PlayerPrefs.GetInt("Selected Face Skin");
        selectedTorsoSkinIndex = PlayerPrefs.GetInt("Selected Torso Skin");
        selectedHandsSkinIndex = PlayerPrefs.GetInt("Selected Hands Skin");
        selectedLegsSkinIndex = PlayerPrefs.GetInt("Selected Legs Skin");
        selectedFeetSkinIndex = PlayerPrefs.GetInt("Selected Feet Skin");

        // Writing back at once stores the defaults chosen above, so every key exists from the
        // first launch.
        SavePlayerData();
    }

    void SavePlayerData()
    {
        PlayerPrefs.SetInt("Souls", souls);
        PlayerPrefs.SetInt("Goal Item Name", goalItemID);
        PlayerPrefs.SetInt("Music Track", selectedMusicTrack);
        PlayerPrefs.SetInt("Joystick", isUsingJoystick ? 1 : 0);

        PlayerPrefs.SetInt("Selected B Item", selectedBackItemIndex);
        PlayerPrefs.SetInt("Selected F Item", selectedFrontItemIndex);
        PlayerPrefs.SetInt("Selected Pose", selectedPoseIndex);
        PlayerPrefs.SetInt("Selected Head Skin", selectedHeadSkinIndex);
        PlayerPrefs.SetInt("Selected Face Skin", selectedFaceSkinIndex);
        PlayerPrefs.SetInt("Selected Torso Skin", selectedTorsoSkinIndex);
        PlayerPrefs.SetInt("Selected Hands Skin", selectedHandsSkinIndex);
        PlayerPrefs.SetInt("Selected Legs Skin", selectedLegsSkinIndex);
        PlayerPrefs.SetInt("Selected Feet Skin", selectedFeetSkinIndex);

        PlayerPrefs.Save();
    }

    void OnApplicationPause(bool pause)
    {
        // Saves only when the application goes to the background, not when it returns.
        if (pause) SavePlayerData();
    }

    void OnApplicationQuit()
    {
        SavePlayerData();
    }
}
