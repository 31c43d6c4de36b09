/*
 * Keeps the game's catalogue of unlockable weapons, poses, skins, enemies and arenas, and runs the
 * progression that unlocks them one at a time. Each Initialize pass rebuilds the five lists from
 * hard-coded entries, reading each entry's unlocked state from a PlayerPrefs key named "Unlocked "
 * plus its name. A goal is one still-locked entry, stored as ManagerData.goalItemID together with
 * its soul cost and display strings. When the player's souls reach that cost, Unlock writes the
 * key, shows a popup, zeroes the souls and picks the next goal. Because picking always re-runs
 * Initialize first, the entry just saved already reads as unlocked and cannot be picked again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ManagerContent : MonoBehaviour
{
    /// <summary>
    /// Singleton handle set in Awake; static members and other scripts reach the lists through it.
    /// </summary>
    public static ManagerContent instance;

    /// <summary>
    /// Honoured only in development builds, because Start also checks Debug.isDebugBuild.
    /// </summary>
    public bool unlockEverythingOnStart;

    /// <summary>
    /// Soul cost of the current goal, copied from the chosen entry's souls field. Update and Loaded
    /// compare ManagerData.souls against it.
    /// </summary>
    public static int goalSoulsRequired;
    /// <summary>
    /// Goal name for display. It is the entry's localizedName when the language is "Russian" and
    /// its plain name for any other language.
    /// </summary>
    public static string goalNameToShow;
    /// <summary>
    /// Category label for the goal ("Weapon", "Pose", "Clothes", "Enemy" or "Arena", or its Russian
    /// form). It is set in the same step as the name.
    /// </summary>
    public static string goalGroupToShow;

    /// <summary>
    /// These flags tell Unlock which list goalItemID belongs to. GetGoal clears all five and then
    /// sets at most one.
    /// </summary>
    public bool willUnlockItem;
    public bool willUnlockPose;
    public bool willUnlockSkin;
    public bool willUnlockCharacter;
    public bool willUnlockArena;

    /// <summary>
    /// Indexed by position in InitializeItems, with slots 0 to 8 in use. It needs at least nine
    /// entries or Initialize throws.
    /// </summary>
    public List<GameObject> itemsPrefabs = new List<GameObject>();
    /// <summary>
    /// Read at slots 0 and 2 to 8, so it also needs at least nine entries.
    /// </summary>
    public List<Sprite> itemsSprites = new List<Sprite>();
    /// <summary>
    /// Replaced by a new list on every Initialize, so changes made to it from outside are lost at
    /// the next goal pick.
    /// </summary>
    public List<ItemStruct> items = new List<ItemStruct>();

    public List<PoseStruct> poses = new List<PoseStruct>();

    /// <summary>
    /// Wrapper class so the inspector can serialize an array of sprite arrays. Unity does not
    /// serialize jagged arrays directly.
    /// </summary>
    [System.Serializable] public class SpriteArray
    {
        public Sprite[] skin;
    }
    /// <summary>
    /// Slots 0 to 3 are read, one per skin. Each inner array needs at least 19 sprites, because
    /// body parts are taken from indices up to 18.
    /// </summary>
    public SpriteArray[] skinsSprites;
    public List<SkinStruct> skins = new List<SkinStruct>();

    public GameObject characterPrefab;
    public List<CharacterStruct> characters = new List<CharacterStruct>();

    /// <summary>
    /// Only slot 0 is read, and every arena shares that single destructible.
    /// </summary>
    public List<GameObject> destructiblesPrefabs = new List<GameObject>();
    public List<DestructibleStruct> destructibles = new List<DestructibleStruct>();

    public List<ArenaStruct> arenas = new List<ArenaStruct>();

    /// <summary>
    /// Building the lists here lets other components read them in their own Start, before this
    /// object's Start loads the goal.
    /// </summary>
    void Awake()
    {
        instance = this;

        Initialize();
    }

    /// <summary>
    /// The goal is restored here rather than in Awake, presumably so the settings and saved data
    /// are in place first. The debug loop below then runs against that restored goal.
    /// </summary>
    void Start()
    {
        LoadSavedGoal();

        // Each Unlock call unlocks the current goal and then picks the next one. Calling it once
        // per catalogue entry (8+5+4+8+3 = 28 with the shown data) is therefore at least as many
        // calls as there are locked entries. Once nothing is left locked, the extra calls only
        // repick and find no goal.
        if (Debug.isDebugBuild && unlockEverythingOnStart)
        {
            int len = items.Count + poses.Count + skins.Count + characters.Count + arenas.Count;
            for (int i = 0; i < len; i++) { Unlock(); }
        }
    }

    /// <summary>
    /// The order matters. Characters copy skins[n] and items[n].prefab by position, and arenas copy
    /// destructibles[0]. Moving InitializeCharacters above the items or skins, or InitializeArenas
    /// above the destructibles, would read lists that are empty or stale.
    /// </summary>
    public void Initialize()
    {
        InitializeItems();
        InitializePoses();
        InitializeSkins();
        InitializeCharacters();
        InitializeDestructibles();
        InitializeArenas();
    }

    /// <summary>
    /// The soul count restarts from zero for each new goal, and the gameplay label is refreshed
    /// before GetGoal picks the next target.
    /// </summary>
    public void GetNewGoal()
    {
        ManagerData.souls = 0;
        ManagerUserInterface.instance.uiGameplay.GetComponent<UIGameplay>().souls.text = ManagerData.souls.ToString();

        GetGoal();
    }


    /// <summary>
    /// The subscription is tied to the enabled state, so a disabled manager misses scene-loaded
    /// events. Unsubscribing in OnDisable keeps a destroyed instance from being invoked.
    /// </summary>
    void OnEnable()
    {
        ManagerScene.OnLoaded += Loaded;
    }

    void OnDisable()
    {
        ManagerScene.OnLoaded -= Loaded;
    }

    /// <summary>
    /// Runs when a scene finishes loading. It unlocks as soon as the souls suffice, without the
    /// isReadyForNextArena check that Update applies.
    /// </summary>
    void Loaded()
    {
        if (ManagerGameplay.instance.isDemo) { return; }

        // A goalItemID of -1 means no goal. GetGoal sets it when every entry is already unlocked.
        if (ManagerData.goalItemID != -1)
        {
            if (ManagerData.souls >= goalSoulsRequired)
            {
                Unlock();
            }
        }
    }

    /// <summary>
    /// Restores the goal that ManagerData already holds, or picks a fresh one when there is none.
    /// Ids are unique across all five lists (items 0–7, 23 and 29; poses 8–10, 25 and 26; skins
    /// 11–13 and 27; characters 14–20 and 28; arenas 21, 22 and 24), so at most one loop below can
    /// match. Only a still-locked entry matches. If the saved id now reads as unlocked, no flag or
    /// cost is set here.
    /// </summary>
    public void LoadSavedGoal()
    {
        // Reloads the unlocked states from PlayerPrefs so the match below sees the current saved
        // progress.
        Initialize();

        if (ManagerData.goalItemID == -1)
        {
            GetGoal();
        }
        else
        {
            // Unlike GetGoal, this path does not clear the willUnlock flags before setting one.
            for (int i = 0; i < items.Count; i++)
            {
                if (!items[i].isUnlocked)
                {
                    if (items[i].id == ManagerData.goalItemID)
                    {
                        willUnlockItem = true;
                        goalSoulsRequired = items[i].souls;
                        // The display strings are rebuilt from the current language, so a restored
                        // goal is shown in the language active now.
                        goalNameToShow = ManagerSettings.language == "Russian" ? items[i].localizedName : items[i].name;
                        goalGroupToShow = ManagerSettings.language == "Russian" ? "Оружие" : "Weapon";
                    }
                }
            }

            for (int i = 0; i < poses.Count; i++)
            {
                if (!poses[i].isUnlocked)
                {
                    if (poses[i].id == ManagerData.goalItemID)
                    {
                        willUnlockPose = true;
                        goalSoulsRequired = poses[i].souls;
                        goalNameToShow = ManagerSettings.language == "Russian" ? poses[i].localizedName : poses[i].name;
                        goalGroupToShow = ManagerSettings.language == "Russian" ? "Поза" : "Pose";
                    }
                }
            }

            for (int i = 0; i < skins.Count; i++)
            {
                if (!skins[i].isUnlocked)
                {
                    if (skins[i].id == ManagerData.goalItemID)
                    {
                        willUnlockSkin = true;
                        goalSoulsRequired = skins[i].souls;
                        goalNameToShow = ManagerSettings.language == "Russian" ? skins[i].localizedName : skins[i].name;
                        goalGroupToShow = ManagerSettings.language == "Russian" ? "Одежда" : "Clothes";
                    }
                }
            }

            for (int i = 0; i < characters.Count; i++)
            {
                if (!characters[i].isUnlocked)
                {
                    if (characters[i].id == ManagerData.goalItemID)
                    {
                        willUnlockCharacter = true;
                        goalSoulsRequired = characters[i].souls;
                        goalNameToShow = ManagerSettings.language == "Russian" ? characters[i].localizedName : characters[i].name;
                        goalGroupToShow = ManagerSettings.language == "Russian" ? "Враг" : "Enemy";
                    }
                }
            }

            for (int i = 0; i < arenas.Count; i++)
            {
                if (!arenas[i].isUnlocked)
                {
                    if (arenas[i].id == ManagerData.goalItemID)
                    {
                        willUnlockArena = true;
                        goalSoulsRequired = arenas[i].souls;
                        goalNameToShow = ManagerSettings.language == "Russian" ? arenas[i].localizedName : arenas[i].name;
                        goalGroupToShow = ManagerSettings.language == "Russian" ? "Арена" : "Arena";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks a random still-locked entry as the next goal. The five categories are tried in a
    /// random order, and within the chosen category the entries are shuffled and the first locked
    /// one wins. A category with nothing locked is skipped and the next in the order is tried. As a
    /// result, the category is drawn with equal chance from among those that still have locked
    /// entries.
    /// </summary>
    void GetGoal()
    {
        // Needed so that an unlock just written to PlayerPrefs shows as unlocked. Without it, the
        // same entry could be picked again.
        Initialize();

        willUnlockItem = willUnlockPose = willUnlockSkin = willUnlockCharacter = willUnlockArena = false;
        // Category indices are 0 items, 1 poses, 2 skins, 3 characters and 4 arenas. After the
        // shuffle, shuffleValues[k] is the turn at which category k is tried.
        List<int> values = new List<int> { 0, 1, 2, 3, 4 };
        List<int> shuffleValues = ShuffleList(values);

        // On pass i, the category whose shuffled value equals i is tried. For example, with
        // shuffleValues = [3,0,4,1,2], poses are tried at i=0, characters at 1, arenas at 2, items
        // at 3 and skins at 4. Each category is tried exactly once.
        for (int i = 0; i < shuffleValues.Count; i++)
        {
            if (shuffleValues[0] == i)
            {
                // ShuffleList returns a reordered copy, so the stored items list keeps its order.
                List<ItemStruct> shuffledList = ShuffleList(items);

                for (int v = 0; v < shuffledList.Count; v++)
                {
                    if (!shuffledList[v].isUnlocked)
                    {
                        willUnlockItem = true;
                        goalSoulsRequired = shuffledList[v].souls;
                        ManagerData.goalItemID = shuffledList[v].id;
                        goalNameToShow = ManagerSettings.language == "Russian" ? shuffledList[v].localizedName : shuffledList[v].name;
                        goalGroupToShow = ManagerSettings.language == "Russian" ? "Оружие" : "Weapon";
                        // Returning here ends the search with exactly one flag set and the goal
                        // fields filled in.
                        return;
                    }
                }
            }

            if (shuffleValues[1] == i)
            {
                List<PoseStruct> shuffledList = ShuffleList(poses);

                for (int v = 0; v < shuffledList.Count; v++)
                {
                    if (!shuffledList[v].isUnlocked)
                    {
                        willUnlockPose = true;
                        goalSoulsRequired = shuffledList[v].souls;
                        ManagerData.goalItemID = shuffledList[v].id;
                        goalNameToShow = ManagerSettings.language == "Russian" ? shuffledList[v].localizedName : shuffledList[v].name;
                        goalGroupToShow = ManagerSettings.language == "Russian" ? "Поза" : "Pose";
                        return;
                    }
                }
            }

            if (shuffleValues[2] == i)
            {
                List<SkinStruct> shuffledList = ShuffleList(skins);

                for (int v = 0; v < shuffledList.Count; v++)
                {
                    if (!shuffledList[v].isUnlocked)
                    {
                        willUnlockSkin = true;
                        goalSoulsRequired = shuffledList[v].souls;
                        ManagerData.goalItemID = shuffledList[v].id;
                        goalNameToShow = ManagerSettings.language == "Russian" ? shuffledList[v].localizedName : shuffledList[v].name;
                        goalGroupToShow = ManagerSettings.language == "Russian" ? "Одежда" : "Clothes";
                        return;
                    }
                }
            }

            if (shuffleValues[3] == i)
            {
                List<CharacterStruct> shuffledList = ShuffleList(characters);

                for (int v = 0; v < shuffledList.Count; v++)
                {
                    if (!shuffledList[v].isUnlocked)
                    {
                        willUnlockCharacter = true;
                        goalSoulsRequired = shuffledList[v].souls;
                        ManagerData.goalItemID = shuffledList[v].id;
                        goalNameToShow = ManagerSettings.language == "Russian" ? shuffledList[v].localizedName : shuffledList[v].name;
                        goalGroupToShow = ManagerSettings.language == "Russian" ? "Враг" : "Enemy";
                        return;
                    }
                }
            }

            if (shuffleValues[4] == i)
            {
                List<ArenaStruct> shuffledList = ShuffleList(arenas);

                for (int v = 0; v < shuffledList.Count; v++)
                {
                    if (!shuffledList[v].isUnlocked)
                    {
                        willUnlockArena = true;
                        goalSoulsRequired = shuffledList[v].souls;
                        ManagerData.goalItemID = shuffledList[v].id;
                        goalNameToShow = ManagerSettings.language == "Russian" ? shuffledList[v].localizedName : shuffledList[v].name;
                        goalGroupToShow = ManagerSettings.language == "Russian" ? "Арена" : "Arena";
                        return;
                    }
                }
            }
        }

        // This is reached only when no category has a locked entry. Update and Loaded stop
        // unlocking while the id is -1.
        ManagerData.goalItemID = -1;

        // The tutorial flag is raised only while the "Unlocked Everything" key is absent from
        // PlayerPrefs.
        if (!PlayerPrefs.HasKey("Unlocked Everything")) { UITutorial.hasUnlockedEverything = true; }
    }

    /// <summary>
    /// Checks the goal every frame. An unlock also needs isReadyForNextArena, and it does not fire
    /// again on later frames because Unlock ends in GetNewGoal, which zeroes the souls.
    /// </summary>
    void Update()
    {
        if (ManagerGameplay.instance.isDemo) { return; }

        if (ManagerData.goalItemID != -1)
        {
            if (ManagerData.souls >= goalSoulsRequired)
            {
                if (ManagerGameplay.instance.isReadyForNextArena)
                {
                    Unlock();
                }
            }
        }
    }

    /// <summary>
    /// Unlocks the current goal through the one category flag that is set, then moves on to a new
    /// goal. The first three categories also raise the tutorial's first-unlock flag while the
    /// "Unlocked Something" key is absent. Character and arena unlocks do not raise it.
    /// </summary>
    public void Unlock()
    {
        if (willUnlockItem)
        {
            if (!PlayerPrefs.HasKey("Unlocked Something")) { UITutorial.hasUnlockedSomething = true; }
            UnlockItem(ManagerData.goalItemID);
        }
        if (willUnlockPose)
        {
            if (!PlayerPrefs.HasKey("Unlocked Something")) { UITutorial.hasUnlockedSomething = true; }
            UnlockPose(ManagerData.goalItemID);
        }
        if (willUnlockSkin)
        {
            if (!PlayerPrefs.HasKey("Unlocked Something")) { UITutorial.hasUnlockedSomething = true; }
            UnlockSkin(ManagerData.goalItemID);
        }
        // If every flag is false, as after a search that found nothing, no category unlock runs
        // and the call only repicks.
        if (willUnlockCharacter)
        {
            UnlockCharacter(ManagerData.goalItemID);
        }
        if (willUnlockArena)
        {
            UnlockArena(ManagerData.goalItemID);
        }

        // Zeroes the souls and re-runs Initialize inside GetGoal, which turns the key just written
        // into isUnlocked = true.
        GetNewGoal();
    }

    // Unlock
    void UnlockItem(int id)
    {
        // The list still shows the entry as locked, because Initialize has not run yet, so the
        // filter finds it. If no locked entry has this id, ToList()[0] throws
        // ArgumentOutOfRangeException.
        string name = items.Where(item => !item.isUnlocked && item.id == id).ToList()[0].name;
        // The key is built from the English name, the same one InitializeItems reads, so renaming
        // an entry orphans its saved unlock.
        PlayerPrefs.SetInt("Unlocked " + name, 1);

        string localizedName = items.Where(item => !item.isUnlocked && item.id == id).ToList()[0].localizedName;
        // The popup heading follows the language, while the body always uses localizedName.
        if (ManagerSettings.language == "Russian") { ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().ShowUnlock("ВЫ ОТКРЫЛИ НОВОЕ ОРУЖИЕ", localizedName); }
        else { ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().ShowUnlock("YOU'VE UNLOCKED NEW WEAPON", localizedName); }

        // Still shows the pre-unlock soul count. GetNewGoal zeroes the souls and rewrites this
        // label right after.
        ManagerUserInterface.instance.uiGameplay.GetComponent<UIGameplay>().souls.text = ManagerData.souls.ToString();
    }
    /// <summary>
    /// Same pattern as UnlockItem, applied to the poses list with the pose heading.
    /// </summary>
    void UnlockPose(int id)
    {
        string name = poses.Where(item => !item.isUnlocked && item.id == id).ToList()[0].name;
        PlayerPrefs.SetInt("Unlocked " + name, 1);

        string localizedName = poses.Where(item => !item.isUnlocked && item.id == id).ToList()[0].localizedName;
        if (ManagerSettings.language == "Russian") { ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().ShowUnlock("ВЫ ОТКРЫЛИ НОВУЮ ПОЗУ", localizedName); }
        else { ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().ShowUnlock("YOU'VE UNLOCKED NEW POSE", localizedName); }

        ManagerUserInterface.instance.uiGameplay.GetComponent<UIGameplay>().souls.text = ManagerData.souls.ToString();
    }
    /// <summary>
    /// Same pattern as UnlockItem, applied to the skins list. The name it writes must match the key
    /// InitializeSkins reads.
    /// </summary>
    void UnlockSkin(int id)
    {
        string name = skins.Where(item => !item.isUnlocked && item.id == id).ToList()[0].name;
        PlayerPrefs.SetInt("Unlocked " + name, 1);

        string localizedName = skins.Where(item => !item.isUnlocked && item.id == id).ToList()[0].localizedName;
        if (ManagerSettings.language == "Russian") { ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().ShowUnlock("ВЫ ОТКРЫЛИ НОВУЮ ОДЕЖДУ", localizedName); }
        else { ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().ShowUnlock("YOU'VE UNLOCKED NEW SKIN", localizedName); }

        ManagerUserInterface.instance.uiGameplay.GetComponent<UIGameplay>().souls.text = ManagerData.souls.ToString();
    }
    /// <summary>
    /// Same pattern as UnlockItem, applied to the characters list with the enemy heading.
    /// </summary>
    void UnlockCharacter(int id)
    {
        string name = characters.Where(item => !item.isUnlocked && item.id == id).ToList()[0].name;
        PlayerPrefs.SetInt("Unlocked " + name, 1);

        string localizedName = characters.Where(item => !item.isUnlocked && item.id == id).ToList()[0].localizedName;
        if (ManagerSettings.language == "Russian") { ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().ShowUnlock("ВЫ ОТКРЫЛИ НОВОГО ПРОТИВНИКА", localizedName); }
        else { ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().ShowUnlock("YOU'VE UNLOCKED NEW ENEMY", localizedName); }

        ManagerUserInterface.instance.uiGameplay.GetComponent<UIGameplay>().souls.text = ManagerData.souls.ToString();
    }
    /// <summary>
    /// Same pattern as UnlockItem, applied to the arenas list.
    /// </summary>
    void UnlockArena(int id)
    {
        string name = arenas.Where(item => !item.isUnlocked && item.id == id).ToList()[0].name;
        PlayerPrefs.SetInt("Unlocked " + name, 1);

        string localizedName = arenas.Where(item => !item.isUnlocked && item.id == id).ToList()[0].localizedName;
        if (ManagerSettings.language == "Russian") { ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().ShowUnlock("ВЫ ОТКРЫЛИ НОВУЮ АРЕНУ", localizedName); }
        else { ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().ShowUnlock("YOU'VE UNLOCKED NEW ARENA", localizedName); }

        ManagerUserInterface.instance.uiGameplay.GetComponent<UIGameplay>().souls.text = ManagerData.souls.ToString();
    }

    /// <summary>
    /// Rebuilds the weapon catalogue. The item's isUnlocked is true when its PlayerPrefs int is
    /// nonzero, and a missing key reads as 0, which means locked. localizedName takes the English
    /// text only when the language is exactly "English"; any other language gets the Russian text.
    /// </summary>
    void InitializeItems()
    {
        items = new List<ItemStruct>();

        // This entry has no souls, prefab or sprite. It starts unlocked and so never becomes a
        // goal.
        ItemStruct item0 = new ItemStruct
        {
            id = 0,
            isUnlocked = true,
            name = "Nothing",
            localizedName = ManagerSettings.language == "English" ? "Nothing" : "Ничего",
        };
        items.Add(item0);

        ItemStruct item1 = new ItemStruct
        {
            id = 1,
            isUnlocked = true,
            name = "Pulalker",
            localizedName = ManagerSettings.language == "English" ? "Pulalker" : "Пулялкер",
            isTwoHanded = false,
            prefab = itemsPrefabs[0],
            sprite = itemsSprites[0],
        };
        items.Add(item1);

        // This entry sets no sprite, so its sprite stays null, and itemsSprites[1] is never read.
        ItemStruct item2 = new ItemStruct
        {
            id = 2,
            souls = 10,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Kunaidur") == 0 ? false : true,
            name = "Kunaidur",
            localizedName = ManagerSettings.language == "English" ? "Kunaidur" : "Кунайдер",
            prefab = itemsPrefabs[1],
        };
        items.Add(item2);

        ItemStruct item3 = new ItemStruct
        {
            id = 3,
            souls = 25,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Boomboster") == 0 ? false : true,
            name = "Boomboster",
            localizedName = ManagerSettings.language == "English" ? "Boomboster" : "Бумбастер",
            isTwoHanded = true,
            prefab = itemsPrefabs[2],
            sprite = itemsSprites[2],
        };
        items.Add(item3);

        ItemStruct item4 = new ItemStruct
        {
            id = 4,
            souls = 35,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Rattatacker") == 0 ? false : true,
            name = "Rattatacker",
            localizedName = ManagerSettings.language == "English" ? "Rattatacker" : "Раттатакер",
            isTwoHanded = true,
            prefab = itemsPrefabs[3],
            sprite = itemsSprites[3],
        };
        items.Add(item4);

        ItemStruct item5 = new ItemStruct
        {
            id = 5,
            souls = 15,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Minipuffer") == 0 ? false : true,
            name = "Minipuffer",
            localizedName = ManagerSettings.language == "English" ? "Minipuffer" : "Минипафер",
            prefab = itemsPrefabs[4],
            sprite = itemsSprites[4],
        };
        items.Add(item5);

        ItemStruct item6 = new ItemStruct
        {
            id = 6,
            souls = 10,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Bottle") == 0 ? false : true,
            name = "Bottle",
            localizedName = ManagerSettings.language == "English" ? "Bottle" : "Бутылка",
            prefab = itemsPrefabs[5],
            sprite = itemsSprites[5],
        };
        items.Add(item6);

        ItemStruct item7 = new ItemStruct
        {
            id = 7,
            souls = 10,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Snowball") == 0 ? false : true,
            name = "Snowball",
            localizedName = ManagerSettings.language == "English" ? "Snowball" : "Снежок",
            prefab = itemsPrefabs[6],
            sprite = itemsSprites[6],
        };
        items.Add(item7);

        // Ids are not in list order. The list position (7) and the prefab slot (7) differ from the
        // id (23), and characters refer to items by position.
        ItemStruct item23 = new ItemStruct
        {
            id = 23,
            souls = 15,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Axe") == 0 ? false : true,
            name = "Axe",
            localizedName = ManagerSettings.language == "English" ? "Axe" : "Топорик",
            prefab = itemsPrefabs[7],
            sprite = itemsSprites[7],
        };
        items.Add(item23);

        ItemStruct item29 = new ItemStruct
        {
            id = 29,
            souls = 25,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Soroka") == 0 ? false : true,
            name = "Soroka",
            localizedName = ManagerSettings.language == "English" ? "Soroka" : "Сорока",
            isTwoHanded = true,
            prefab = itemsPrefabs[8],
            sprite = itemsSprites[8],
        };
        items.Add(item29);
    }

    /// <summary>
    /// Rebuilds the poses. The pose field runs from 1 to 5, and characters use the same numbers in
    /// their own pose field.
    /// </summary>
    void InitializePoses()
    {
        poses = new List<PoseStruct>();

        PoseStruct pose0 = new PoseStruct
        {
            id = 8,
            isUnlocked = true,

            name = "Standing",
            localizedName = ManagerSettings.language == "English" ? "Standing" : "Стоячая",
            pose = 1,
        };
        poses.Add(pose0);

        PoseStruct pose1 = new PoseStruct
        {
            id = 9,
            souls = 10,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Sitting") == 0 ? false : true,

            name = "Sitting",
            localizedName = ManagerSettings.language == "English" ? "Sitting" : "Сидячая",
            pose = 2,
        };
        poses.Add(pose1);

        PoseStruct pose2 = new PoseStruct
        {
            id = 10,
            souls = 15,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Arrogant") == 0 ? false : true,

            name = "Arrogant",
            localizedName = ManagerSettings.language == "English" ? "Arrogant" : "Высокомерная",
            pose = 3,
        };
        poses.Add(pose2);

        PoseStruct pose25 = new PoseStruct
        {
            id = 25,
            souls = 10,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Levitating") == 0 ? false : true,

            name = "Levitating",
            localizedName = ManagerSettings.language == "English" ? "Levitating" : "Левитирующая",
            pose = 4,
        };
        poses.Add(pose25);

        PoseStruct pose26 = new PoseStruct
        {
            id = 26,
            souls = 10,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Lying") == 0 ? false : true,

            name = "Lying",
            localizedName = ManagerSettings.language == "English" ? "Lying" : "Лежачая",
            pose = 5,
        };
        poses.Add(pose26);
    }

    /// <summary>
    /// Rebuilds the skins. Each body part takes a fixed index in the skin's sprite array, for
    /// example hips 16, spine 18, chest 7 and frontHead 11, so every sprite array must follow that
    /// slot layout.
    /// </summary>
    void InitializeSkins()
    {
        skins = new List<SkinStruct>();

        // The default skin is the only one that fills all 19 parts. Later skins leave some parts
        // null, such as neck and backHead.
        SkinStruct skin0 = new SkinStruct
        {
            id = 11,
            isUnlocked = true,

            name = "Nothing",
            localizedName = ManagerSettings.language == "English" ? "Nothing" : "Ничего",

            sprites = skinsSprites[0].skin,
            hips = skinsSprites[0].skin[16],
            spine = skinsSprites[0].skin[18],
            chest = skinsSprites[0].skin[7],
            neck = skinsSprites[0].skin[17],

            backHead = skinsSprites[0].skin[3],
            face = skinsSprites[0].skin[15],
            frontHead = skinsSprites[0].skin[11],

            backUpperArm = skinsSprites[0].skin[6],
            backForearm = skinsSprites[0].skin[1],
            backHand = skinsSprites[0].skin[2],
            frontUpperArm = skinsSprites[0].skin[14],
            frontForearm = skinsSprites[0].skin[9],
            frontHand = skinsSprites[0].skin[10],

            backThigh = skinsSprites[0].skin[5],
            backShin = skinsSprites[0].skin[4],
            backFoot = skinsSprites[0].skin[0],
            frontThigh = skinsSprites[0].skin[13],
            frontShin = skinsSprites[0].skin[12],
            frontFoot = skinsSprites[0].skin[8],
        };
        skins.Add(skin0);

        // Parts left out of this initializer, such as neck, face and the forearms, stay null in
        // this skin.
        SkinStruct skin1 = new SkinStruct
        {
            id = 12,
            souls = 20,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Sir Don Digidon Costume") == 0 ? false : true,

            name = "Sir Don Digidon Costume",
            localizedName = ManagerSettings.language == "English" ? "Sir Don Digidon Costume" : "Костюм Сэра Дона Дигидона",

            sprites = skinsSprites[1].skin,
            hips = skinsSprites[1].skin[16],
            spine = skinsSprites[1].skin[18],
            chest = skinsSprites[1].skin[7],

            frontHead = skinsSprites[1].skin[11],

            backUpperArm = skinsSprites[1].skin[6],
            backHand = skinsSprites[1].skin[2],
            frontUpperArm = skinsSprites[1].skin[14],
            frontHand = skinsSprites[1].skin[10],

            backThigh = skinsSprites[1].skin[5],
            backShin = skinsSprites[1].skin[4],
            backFoot = skinsSprites[1].skin[0],
            frontThigh = skinsSprites[1].skin[13],
            frontShin = skinsSprites[1].skin[12],
            frontFoot = skinsSprites[1].skin[8],
        };
        skins.Add(skin1);

        SkinStruct skin2 = new SkinStruct
        {
            id = 13,
            souls = 10,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Santa Claus Costume") == 0 ? false : true,

            name = "Santa Claus Costume",
            localizedName = ManagerSettings.language == "English" ? "Santa Claus Costume" : "Костюм Санта-Клауса",

            sprites = skinsSprites[2].skin,
            hips = skinsSprites[2].skin[16],
            spine = skinsSprites[2].skin[18],
            chest = skinsSprites[2].skin[7],

            face = skinsSprites[2].skin[15],
            frontHead = skinsSprites[2].skin[11],

            backUpperArm = skinsSprites[2].skin[6],
            backForearm = skinsSprites[2].skin[1],
            backHand = skinsSprites[2].skin[2],
            frontUpperArm = skinsSprites[2].skin[14],
            frontForearm = skinsSprites[2].skin[9],
            frontHand = skinsSprites[2].skin[10],

            backThigh = skinsSprites[2].skin[5],
            backShin = skinsSprites[2].skin[4],
            backFoot = skinsSprites[2].skin[0],
            frontThigh = skinsSprites[2].skin[13],
            frontShin = skinsSprites[2].skin[12],
            frontFoot = skinsSprites[2].skin[8],
        };
        skins.Add(skin2);

        // Sets only eight parts, leaving the head details, hands and feet null.
        SkinStruct skin3 = new SkinStruct
        {
            id = 27,
            souls = 15,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Woodpecker Costume") == 0 ? false : true,

            name = "Woodpecker Costume",
            localizedName = ManagerSettings.language == "English" ? "Woodpecker Costume" : "Костюм Дровосека",

            sprites = skinsSprites[3].skin,
            hips = skinsSprites[3].skin[16],
            spine = skinsSprites[3].skin[18],
            chest = skinsSprites[3].skin[7],

            frontHead = skinsSprites[3].skin[11],

            backUpperArm = skinsSprites[3].skin[6],
            frontUpperArm = skinsSprites[3].skin[14],

            backThigh = skinsSprites[3].skin[5],
            backShin = skinsSprites[3].skin[4],
            frontThigh = skinsSprites[3].skin[13],
            frontShin = skinsSprites[3].skin[12],
        };
        skins.Add(skin3);
    }

    /// <summary>
    /// Rebuilds the enemy roster. Each character's skin and weapons are taken by list position from
    /// skins and items, which is why this must run after InitializeItems and InitializeSkins.
    /// </summary>
    void InitializeCharacters()
    {
        characters = new List<CharacterStruct>();

        // Always unlocked. This guarantees that GetRandomUnlockedCharacter has at least one entry
        // to land on.
        CharacterStruct character0 = new CharacterStruct
        {
            id = 14,
            isUnlocked = true,

            name = "Dolly",
            localizedName = ManagerSettings.language == "English" ? "Dolly" : "Кукленок",

            pose = 3,

            skin = skins[0],

            backItem = items[1].prefab,
        };
        characters.Add(character0);

        // The copied skin is a struct, so its fields are copied at this moment. Its Sprite[]
        // reference is still shared with the skins list.
        CharacterStruct character1 = new CharacterStruct
        {
            id = 15,
            souls = 10,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Sir Don Digidon") == 0 ? false : true,

            name = "Sir Don Digidon",
            localizedName = ManagerSettings.language == "English" ? "Sir Don Digidon" : "Сэр Дон Дигидон",

            pose = 2,

            skin = skins[1],

            backItem = items[2].prefab,
            frontItem = items[2].prefab,
        };
        characters.Add(character1);

        CharacterStruct character2 = new CharacterStruct
        {
            id = 16,
            souls = 15,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Angry Dolly") == 0 ? false : true,

            name = "Angry Dolly",
            localizedName = ManagerSettings.language == "English" ? "Angry Dolly" : "Злой Кукленок",

            pose = 1,

            skin = skins[0],

            backItem = items[1].prefab,
            frontItem = items[1].prefab,
        };
        characters.Add(character2);

        CharacterStruct character3 = new CharacterStruct
        {
            id = 17,
            souls = 30,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Mister Twister") == 0 ? false : true,

            name = "Mister Twister",
            localizedName = ManagerSettings.language == "English" ? "Mister Twister" : "Мистер Твистер",

            pose = 1,

            skin = skins[0],

            backItem = items[3].prefab,
        };
        characters.Add(character3);

        CharacterStruct character4 = new CharacterStruct
        {
            id = 18,
            souls = 35,
            isUnlocked = PlayerPrefs.GetInt("Unlocked The Great Fastorio") == 0 ? false : true,

            name = "The Great Fastorio",
            localizedName = ManagerSettings.language == "English" ? "The Great Fastorio" : "Великий Фасторио",

            pose = 2,

            skin = skins[0],

            backItem = items[4].prefab,
        };
        characters.Add(character4);

        CharacterStruct character6 = new CharacterStruct
        {
            id = 19,
            souls = 30,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Santa Claus") == 0 ? false : true,

            name = "Santa Claus",
            localizedName = ManagerSettings.language == "English" ? "Santa Claus" : "Санта-Клаус",

            pose = 3,

            skin = skins[2],

            backItem = items[7].prefab,
            frontItem = items[7].prefab,
        };
        characters.Add(character6);

        CharacterStruct character7 = new CharacterStruct
        {
            id = 20,
            souls = 25,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Bottler") == 0 ? false : true,

            name = "Bottler",
            localizedName = ManagerSettings.language == "English" ? "Bottler" : "Бутыликус",

            pose = 1,

            skin = skins[0],

            backItem = items[6].prefab,
            frontItem = items[6].prefab,
        };
        characters.Add(character7);

        CharacterStruct character21 = new CharacterStruct
        {
            id = 28,
            souls = 20,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Woodcutter") == 0 ? false : true,

            name = "Woodcutter",
            localizedName = ManagerSettings.language == "English" ? "Woodcutter" : "Дровосек",

            pose = 4,

            skin = skins[3],

            backItem = items[8].prefab,
            frontItem = items[8].prefab,
        };
        characters.Add(character21);
    }

    /// <summary>
    /// A single entry. Every arena stores a copy of it.
    /// </summary>
    void InitializeDestructibles()
    {
        destructibles = new List<DestructibleStruct>();

        DestructibleStruct forest = new DestructibleStruct
        {
            prefab = destructiblesPrefabs[0],
        };
        destructibles.Add(forest);
    }

    /// <summary>
    /// Rebuilds the arenas. This must run after InitializeDestructibles, because each arena copies
    /// destructibles[0].
    /// </summary>
    void InitializeArenas()
    {
        arenas = new List<ArenaStruct>();

        // The only arena that is always unlocked, which keeps the loop in GetRandomUnlockedArena
        // from running forever.
        ArenaStruct arena0 = new ArenaStruct
        {
            id = 21,
            isUnlocked = true,

            name = "Forest",
            localizedName = ManagerSettings.language == "English" ? "Forest" : "Лес",

            buildIndex = 2,
            destructible = destructibles[0],
        };
        arenas.Add(arena0);

        ArenaStruct arena1 = new ArenaStruct
        {
            id = 22,
            souls = 20,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Mountains") == 0 ? false : true,

            name = "Mountains",
            localizedName = ManagerSettings.language == "English" ? "Mountains" : "Горы",

            buildIndex = 3,
            destructible = destructibles[0],
        };
        arenas.Add(arena1);

        ArenaStruct arena2 = new ArenaStruct
        {
            id = 24,
            souls = 15,
            isUnlocked = PlayerPrefs.GetInt("Unlocked Desert") == 0 ? false : true,

            name = "Desert",
            localizedName = ManagerSettings.language == "English" ? "Desert" : "Пустыня",

            buildIndex = 4,
            destructible = destructibles[0],
        };
        arenas.Add(arena2);
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index is always valid. An
    /// empty list would still throw.
    /// </summary>
    public CharacterStruct GetRandomCharacter()
    {
        int randomCharacterIndex = Random.Range(0, characters.Count);
        return characters[randomCharacterIndex];
    }

    /// <summary>
    /// Redraws until it lands on an unlocked character. The loop ends because the first character
    /// is always unlocked, and with three of eight unlocked each draw succeeds with probability
    /// 3/8.
    /// </summary>
    public CharacterStruct GetRandomUnlockedCharacter()
    {
        int randomCharacterIndex = Random.Range(0, characters.Count);
        while (!characters[randomCharacterIndex].isUnlocked) { randomCharacterIndex = Random.Range(0, characters.Count); }
        return characters[randomCharacterIndex];
    }

    /// <summary>
    /// Rejection sampling as in GetRandomUnlockedCharacter. It relies on the first arena being
    /// unlocked.
    /// </summary>
    public ArenaStruct GetRandomUnlockedArena()
    {
        int randomArenaIndex = Random.Range(0, arenas.Count);
        while (!arenas[randomArenaIndex].isUnlocked) { randomArenaIndex = Random.Range(0, arenas.Count); }
        return arenas[randomArenaIndex];
    }

    // One generator for every shuffle: generators made in the same tick would share a seed.
    static readonly System.Random shuffleRandom = new System.Random();

    /// <summary>
    /// Builds a new list by repeatedly moving a random element out of a copy. Every element appears
    /// exactly once, and the input list is left unchanged. Each RemoveAt shifts the remaining
    /// elements, so the cost grows with the square of the count, which is small for these lists.
    /// </summary>
    List<E> ShuffleList<E>(List<E> inputList)
    {
        List<E> randomList = new List<E>();

        List<E> tempList = new List<E>(inputList);
        int randomIndex = 0;
        while (tempList.Count > 0)
        {
            // The upper bound of Next is exclusive. With three elements left the index is 0, 1 or
            // 2, and the loop ends when the copy is empty.
            randomIndex = shuffleRandom.Next(0, tempList.Count);
            randomList.Add(tempList[randomIndex]);
            tempList.RemoveAt(randomIndex);
        }

        return randomList;
    }

    /// <summary>
    /// Value type, so list elements are copies. Changing a field of items[i] requires writing the
    /// struct back into the list.
    /// </summary>
    public struct ItemStruct
    {
        /// <summary>
        /// Unique across all five catalogues, so it alone tells which list a goal belongs to.
        /// </summary>
        public int id;
        public bool isUnlocked;
        /// <summary>
        /// Cost in souls to unlock this entry. It stays 0 for the starting entries, which never
        /// become goals.
        /// </summary>
        public int souls;
        public string name;
        public string localizedName;

        public bool isTwoHanded;

        public GameObject prefab;
        public Sprite sprite;
    }

    public struct PoseStruct
    {
        public int id;
        public bool isUnlocked;
        public int souls;
        public string name;
        public string localizedName;

        public int pose;
    }

    /// <summary>
    /// The body-part fields are filled from sprites at fixed indices in InitializeSkins. A part
    /// that is not assigned stays null.
    /// </summary>
    public struct SkinStruct
    {
        public int id;
        public bool isUnlocked;
        public int souls;
        public string name;
        public string localizedName;

        /// <summary>
        /// The whole source array for this skin. The named parts below are picked out of it.
        /// </summary>
        public Sprite[] sprites;

        public Sprite hips;
        public Sprite spine;
        public Sprite chest;
        public Sprite neck;

        public Sprite backHead;
        public Sprite face;
        public Sprite frontHead;

        public Sprite backUpperArm;
        public Sprite backForearm;
        public Sprite backHand;
        public Sprite backItemMount;
        public Sprite frontUpperArm;
        public Sprite frontForearm;
        public Sprite frontHand;
        public Sprite frontItemMount;

        public Sprite backThigh;
        public Sprite backShin;
        public Sprite backFoot;
        public Sprite frontThigh;
        public Sprite frontShin;
        public Sprite frontFoot;
    }

    /// <summary>
    /// Holds a full copy of a SkinStruct and the prefabs of the weapons the enemy carries.
    /// frontItem is null when only backItem is set.
    /// </summary>
    public struct CharacterStruct
    {
        public int id;
        public bool isUnlocked;
        public int souls;
        public string name;
        public string localizedName;

        public int pose;

        /// <summary>
        /// Copied when the character is built, so it does not follow later changes to the skins
        /// list.
        /// </summary>
        public SkinStruct skin;

        public GameObject backItem;
        public GameObject frontItem;
    }

    public struct DestructibleStruct
    {
        public GameObject prefab;
    }

    /// <summary>
    /// buildIndex holds 2, 3 or 4 for the shown arenas. destructible is a copy of destructibles[0].
    /// </summary>
    public struct ArenaStruct
    {
        public int id;
        public bool isUnlocked;
        public int souls;
        public int buildIndex;
        public string name;
        public string localizedName;

        public DestructibleStruct destructible;
    }
}
