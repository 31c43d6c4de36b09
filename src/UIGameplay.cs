/*
 * Drives the in-game HUD: the soul count, the unlock goal text and whether the pause control is
 * shown. Awake publishes the component through a static instance. OnEnable and OnDisable keep
 * Loaded subscribed to ManagerScene.OnLoaded only while the component is active, so the soul count
 * refreshes after a scene load. Update rebuilds the goal texts every frame in Russian or English,
 * treating a goalItemID of -1 as nothing left to unlock. It also shows pause only while the match
 * can still be paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameplay : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances exist, the one that woke last is stored.
    /// </summary>
    public static UIGameplay instance;

    public GameObject pause;
    public Text souls;
    public Text goal;
    public Text goalDescription;
    public GameObject goalResetButton;

    private void Awake(){
        instance = this;
    }

    void OnEnable(){
        ManagerScene.OnLoaded += Loaded;
    }
    /// <summary>
    /// Unsubscribing here stops Loaded from firing on a disabled or destroyed HUD.
    /// </summary>
    void OnDisable(){
        ManagerScene.OnLoaded -= Loaded;
    }

    void Start()
    {
        // Shows the souls value at startup; afterwards it only changes when Loaded runs.
        souls.text = ManagerData.souls.ToString();
    }

    void Update()
    {
        if(ManagerData.goalItemID != -1){
            // The text is rebuilt every frame, so a change of ManagerSettings.language or of the
            // goal shows up without any extra call. Any language other than "Russian" gets the
            // English text.
            goalDescription.text = (ManagerSettings.language == "Russian"? "Соберите достаточно душ и Вы откроете: " : "Collect enough souls & you'll unlock: ") + ManagerContent.goalNameToShow + " (" + ManagerContent.goalGroupToShow + ")";
            goalResetButton.SetActive(true);
        }else{
            goalDescription.text = ManagerSettings.language == "Russian"? "Весь контент открыт, дождитесь следующего обновления игры" : "Everything is unlocked, wait for the next game update"; 
            goalResetButton.SetActive(false);
        }
        
        if(ManagerData.goalItemID != -1){
            // For example, when 300 souls are required, goal shows " / 300".
            goal.text = " / " + ManagerContent.goalSoulsRequired;
        }else{
            goal.text = string.Empty;
        }

        // Pause is hidden during the tutorial and once either the left or the right character is
        // defeated.
        if(ManagerGameplay.instance.isTutorial || ManagerGameplay.instance.leftCharacter.isDefeated || ManagerGameplay.instance.rightCharacter.isDefeated){
            pause.SetActive(false);
        }else{
            pause.SetActive(true);
        }
    }

    /// <summary>
    /// Handler for ManagerScene.OnLoaded. It refreshes the souls text from ManagerData after a
    /// load.
    /// </summary>
    private void Loaded(){
        souls.text = ManagerData.souls.ToString();
    }
}
