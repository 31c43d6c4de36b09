/*
 * Drives the flow between arenas: it starts with a random demo arena, rebuilds the fighters each
 * time ManagerScene reports a loaded scene, and in demo mode loads another arena a fixed delay
 * after a gem is destroyed. StartPlaying and StartTutorial leave demo mode and switch arena choice
 * to unlocked arenas. Other managers read its isDemo and isTutorial flags on load, so those flags
 * must be set before a load completes. Character building takes items, poses and skins from
 * ManagerContent and the player's selections from ManagerData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManagerGameplay : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other managers reach this object through it.
    /// </summary>
    public static ManagerGameplay instance;

    public Character leftCharacter;
    public Character rightCharacter;

    public Player player;
    public AI ai;

    /// <summary>
    /// Read from ManagerSettings when the component is created, so later changes to that setting do
    /// not reach an existing instance.
    /// </summary>
    private float nextArenaDelay = ManagerSettings.delayAfterGemDestructionBeforeLoadingNextArena;
    private float timer;

    public bool isTutorial;
    public bool isDemo = true;
    public bool isReadyForNextArena;

    void Awake()
    {
        instance = this;
        timer = nextArenaDelay;
    }

    void Start()
    {
        LoadNextRandomDemoArena();
    }

    void OnEnable()
    {
        ManagerScene.OnLoaded += ClearProjectilesList;
        ManagerScene.OnLoaded += GetEverythingReady;
        Character.OnGemDestroyed += CharacterDeath;
    }

    void OnDisable()
    {
        ManagerScene.OnLoaded -= ClearProjectilesList;
        ManagerScene.OnLoaded -= GetEverythingReady;
        Character.OnGemDestroyed -= CharacterDeath;
    }

    /// <summary>
    /// The countdown runs in scaled time, so the slow motion that ManagerTime starts on gem
    /// destruction also stretches the wait. The timer is not refilled here; GetEverythingReady sets
    /// it back to the full delay when the next scene arrives.
    /// </summary>
    void Update()
    {
        if (isReadyForNextArena)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                // Cleared before loading so the load is requested once rather than every frame.
                isReadyForNextArena = false;
                if (isDemo) LoadNextRandomDemoArena();
                else LoadNextRandomUnlockedArena();
            }
        }
    }

    /// <summary>
    /// Setting isTutorial after StartPlaying works because loading only begins a fade, so the flag
    /// is in place before the scene finishes and OnLoaded handlers read it.
    /// </summary>
    public void StartTutorial()
    {
        StartPlaying();
        isTutorial = true;
    }

    /// <summary>
    /// isDemo is cleared before the load so that GetEverythingReady builds a player-controlled left
    /// character and CharacterDeath stops scheduling arenas.
    /// </summary>
    public void StartPlaying()
    {
        //прячем рекламный баннер
        AppodealAds.Unity.Api.Appodeal.hide(AppodealAds.Unity.Api.Appodeal.BANNER_TOP);

        //поднимаем демо-холст поверх остальных
        if (GameObject.Find("Demo"))
        {
            // ManagerScene orders its fade and demo canvases with the two values just below
            // short.MaxValue, and this uses the lower of them.
            GameObject.Find("Demo").GetComponent<Canvas>().sortingOrder = short.MaxValue - 2;
        }
        isDemo = false;
        ManagerUserInterface.instance.uiDemo.SetActive(false);
        LoadNextRandomUnlockedArena();
    }

    void LoadNextRandomDemoArena()
    {
        // The upper bound is exclusive, so with 6 scenes in the build this picks 2 to 5, skipping
        // build indices 0 and 1.
        ManagerScene.instance.LoadLevel(Random.Range(2, SceneManager.sceneCountInBuildSettings));
    }

    public void LoadNextRandomUnlockedArena()
    {
        ManagerScene.instance.LoadLevel(ManagerContent.instance.GetRandomUnlockedArena().buildIndex);
    }

    public void LoadCustomizationArena()
    {
        ManagerScene.instance.LoadLevel(1);
    }

    /// <summary>
    /// Only demo runs continue automatically; outside demo nothing is scheduled here.
    /// </summary>
    void CharacterDeath(Character character)
    {
        if (isDemo) isReadyForNextArena = true;
    }

    /// <summary>
    /// Runs on every scene load. References from the previous scene are cleared first, scene 0 gets
    /// no fighters, and scene 1 gets a single player figure marked customizable at its Spawn Point.
    /// </summary>
    void GetEverythingReady()
    {
        leftCharacter = null;
        rightCharacter = null;

        player = null;
        ai = null;

        if (ManagerScene.instance.currentSceneIndex == 0) return;

        isReadyForNextArena = false;

        timer = nextArenaDelay;

        if (ManagerScene.instance.currentSceneIndex == 1)
        {
            Character customizable = BuildCharacter(true, GameObject.Find("Spawn Point").transform.position);
            customizable.isCustomizeable = true;
            return;
        }

        // Both fighters stand the same random distance from the center on opposite sides, at the
        // height of the Surface object. For example, an offset of 2.5 puts them at x = -2.5 and x
        // = 2.5.
        float spawnOffset = Random.Range(1.5f, 3.5f);
        float spawnHeight = GameObject.Find("Surface").transform.position.y;

        //создаём фигуру игрока
        leftCharacter = BuildCharacter(!isDemo, new Vector2(-spawnOffset, spawnHeight));
        //создаём фигуру противника
        rightCharacter = BuildCharacter(false, new Vector2(+spawnOffset, spawnHeight));
    }

    /// <summary>
    /// Instantiates the content prefab and equips it either from the player's saved selections or
    /// from a content character. The player branch reads the ManagerData sprite arrays, so
    /// LoadIndividualSkinsSprites must have run first.
    /// </summary>
    Character BuildCharacter(bool isPlayer, Vector2 spawnPosition)
    {
        //создаём экземпляр фигуры игрока из префаба
        Character character = Instantiate(ManagerContent.instance.characterPrefab, spawnPosition, Quaternion.identity).GetComponent<Character>();

        character.isPlayer = isPlayer;
        //если эта фигура управляется игроком, то даём ей соответствующий компонент
        if (isPlayer)
        {
            //если игрок уже запускал игру и сохранил своё имя
            if (PlayerPrefs.HasKey("Name") && !string.IsNullOrEmpty(PlayerPrefs.GetString("Name")))
            {
                character.name = PlayerPrefs.GetString("Name");
            }
            else
            {
                character.name = ManagerSettings.language == "Russian" ? "Это Вы" : "This is you";
            }
            player = character.gameObject.AddComponent<Player>();

            //создаём экземпляры орудий, которыми игрок будет сражаться
            character.backArm.GiveItem(ManagerContent.instance.items[ManagerData.selectedBackItemIndex].prefab);
            character.frontArm.GiveItem(ManagerContent.instance.items[ManagerData.selectedFrontItemIndex].prefab);

            character.ApplyPose(ManagerContent.instance.poses[ManagerData.selectedPoseIndex].pose);

            // Each body part's sprites are applied one at a time, in the order ManagerData stored
            // them.
            for (int n = 0; n < ManagerData.selectedHeadSkinSprites.Length; n++)
            {
                character.ApplySkinPartially(ManagerData.selectedHeadSkinSprites[n]);
            }
            for (int n = 0; n < ManagerData.selectedFaceSkinSprites.Length; n++)
            {
                character.ApplySkinPartially(ManagerData.selectedFaceSkinSprites[n]);
            }
            for (int n = 0; n < ManagerData.selectedTorsoSkinSprites.Length; n++)
            {
                character.ApplySkinPartially(ManagerData.selectedTorsoSkinSprites[n]);
            }
            for (int n = 0; n < ManagerData.selectedHandsSkinSprites.Length; n++)
            {
                character.ApplySkinPartially(ManagerData.selectedHandsSkinSprites[n]);
            }
            for (int n = 0; n < ManagerData.selectedLegsSkinSprites.Length; n++)
            {
                character.ApplySkinPartially(ManagerData.selectedLegsSkinSprites[n]);
            }
            for (int n = 0; n < ManagerData.selectedFeetSkinSprites.Length; n++)
            {
                character.ApplySkinPartially(ManagerData.selectedFeetSkinSprites[n]);
            }
        }
        //но если управляется компьютером
        else
        {
            ManagerContent.CharacterStruct enemyCharacter;
            // Demo fights may use any character; real play draws only unlocked ones.
            if (isDemo) enemyCharacter = ManagerContent.instance.GetRandomCharacter();
            else enemyCharacter = ManagerContent.instance.GetRandomUnlockedCharacter();

            character.name = ManagerSettings.language == "Russian" ? enemyCharacter.localizedName : enemyCharacter.name;

            //создаём экземпляры орудий, которыми ИИ-враг будет сражаться
            if (enemyCharacter.backItem) character.backArm.GiveItem(enemyCharacter.backItem);
            if (enemyCharacter.frontItem) character.frontArm.GiveItem(enemyCharacter.frontItem);

            character.ApplyPose(enemyCharacter.pose);
            character.ApplySkin(enemyCharacter.skin.sprites);

            ai = character.gameObject.AddComponent<AI>();
            // Stores the untranslated name whatever language is chosen.
            ai.enemyEnglishName = enemyCharacter.name;
        }
        return character;
    }

    void ClearProjectilesList()
    {
    }
}
