using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel that tells the player what was just unlocked. ManagerUserInterface hides it on every scene
/// load, and its close button is the pause menu's Close.
/// </summary>
public class UIUnlocks : MonoBehaviour
{
    public Text title;
    public Text itemName;

    /// <summary>
    /// Fills in the heading (what kind of thing) and the name, then shows the panel.
    /// </summary>
    public void ShowUnlock(string unlockTitle, string unlockedName)
    {
        title.text = unlockTitle;
        itemName.text = unlockedName;
        gameObject.SetActive(true);
    }
}
