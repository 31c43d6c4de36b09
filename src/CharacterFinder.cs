/*
 * Each frame outside the first two scenes, labels the player's or the AI's character, chosen by
 * isPlayerFinder, with its name and a green or cyan arrow, and slides the label to sit over that
 * character's gem; the label hides once the character is defeated.
 */
#pragma warning disable 0649
using UnityEngine;
using UnityEngine.UI;

public class CharacterFinder : MonoBehaviour
{
    // The other character finder
    public CharacterFinder otherFinder;

    // The character that this finder belongs to
    public Character character;

    // Checks to see what character to display information about
    public bool isPlayerFinder = false;

    public Image arrow;
    public Transform name;
    private Text nameText;

    private void Awake()
    {
        // Cached once here, so name must be set before Awake runs.
        nameText = name.GetComponent<Text>();
    }

    void LateUpdate()
    {
        // Scene indices 0 and 1 skip every update.
        if (ManagerScene.instance.currentSceneIndex <= 1)
        {
            return;
        }

        if (isPlayerFinder)
        {
            character = ManagerGameplay.instance.player.character;

            if (nameText.text != ManagerGameplay.instance.player.character.name)
            {
                nameText.text = ManagerGameplay.instance.player.character.name;
            }

            arrow.color = nameText.color = Color.green;
        }
        else
        {
            character = ManagerGameplay.instance.ai.character;

            if (nameText.text != ManagerGameplay.instance.ai.character.name)
            {
                nameText.text = ManagerGameplay.instance.ai.character.name;
            }

            arrow.color = nameText.color = Color.cyan;
        }

        if (!character.isDefeated)
        {
            // Keep the name above the character
            Vector3 pos = Camera.main.WorldToScreenPoint(character.gem.position);
            // Only x tracks the gem's screen position; y keeps this object's own height.
            name.position = new Vector2(pos.x, transform.position.y);
            name.gameObject.SetActive(true);
        }
        else
        {
            name.gameObject.SetActive(false);
        }
    }
}
