/*
 * Runs a character customization screen. Start restores a saved name from PlayerPrefs, hides the
 * gameplay and controls UI, finds the Character in the scene and fills every label from the
 * selection indexes kept as static fields on ManagerData. Each Change method takes a signed step,
 * moves one of those shared indexes through a ManagerContent list, skips locked entries with
 * wraparound, then applies the result to the character and refreshes its label. The two weapon
 * slots are linked: a two-handed back item clears the front slot and greys its controls, and the
 * front selector does nothing while such an item is held. The Change methods rely on the character
 * field that Start assigns.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICustomization : MonoBehaviour
{
    /// <summary>
    /// Found once in Start with FindObjectOfType; every Change method passes its selection to this
    /// instance.
    /// </summary>
    private Character character;
    public Text backWeaponName;
    public Text frontWeaponName;
    public Text poseName;
    public Text headName;
    public Text faceName;
    public Text torsoName;
    public Text handsName;
    public Text legsName;
    public Text feetName;
    public InputField nameInput;
    public Text frontWeaponArrowLeftButton;
    public Text frontWeaponArrowRightButton;
    /// <summary>
    /// Tint used on the front weapon label and both of its arrow texts while a two-handed back item
    /// makes the front slot unusable.
    /// </summary>
    public Color inactiveColor;

    void Start()
    {
        // Only a stored, non-empty name overwrites the input field, so a blank save leaves the
        // field's default text in place.
        if(PlayerPrefs.HasKey("Name") && !string.IsNullOrEmpty(PlayerPrefs.GetString("Name"))){
            nameInput.text = PlayerPrefs.GetString("Name");
        }

        ManagerUserInterface.instance.uiGameplay.SetActive(false);
        ManagerUserInterface.instance.uiControls.SetActive(false);

        // If the scene holds more than one Character, this takes whichever one FindObjectOfType
        // returns first.
        character = FindObjectOfType<Character>();

        // Each label shows the localizedName of the entry that the stored index points to; an
        // index outside a list's range throws here.
        backWeaponName.text = ManagerContent.instance.items[ManagerData.selectedBackItemIndex].localizedName;
        frontWeaponName.text = ManagerContent.instance.items[ManagerData.selectedFrontItemIndex].localizedName;
        poseName.text = ManagerContent.instance.poses[ManagerData.selectedPoseIndex].localizedName;
        headName.text = ManagerContent.instance.skins[ManagerData.selectedHeadSkinIndex].localizedName;
        faceName.text = ManagerContent.instance.skins[ManagerData.selectedFaceSkinIndex].localizedName;
        torsoName.text = ManagerContent.instance.skins[ManagerData.selectedTorsoSkinIndex].localizedName;
        handsName.text = ManagerContent.instance.skins[ManagerData.selectedHandsSkinIndex].localizedName;
        legsName.text = ManagerContent.instance.skins[ManagerData.selectedLegsSkinIndex].localizedName;
        feetName.text = ManagerContent.instance.skins[ManagerData.selectedFeetSkinIndex].localizedName;

        // Start repeats the greying rule from ChangeBackWeapon so the front controls match the
        // saved back item when the screen opens.
        if(ManagerContent.instance.items[ManagerData.selectedBackItemIndex].isTwoHanded){
            frontWeaponName.color = frontWeaponArrowLeftButton.color = frontWeaponArrowRightButton.color = inactiveColor;
        }else{
            frontWeaponName.color = frontWeaponArrowLeftButton.color = frontWeaponArrowRightButton.color = Color.white;
        }
    }

    /// <summary>
    /// Back slot selector. Index 0 is never chosen here: a result of 0 or less wraps to the last
    /// item, and a result past the end wraps to 1. With 5 items, index 1 and step -1 gives 0, which
    /// wraps to 4; if item 4 is locked, the loop steps on to 3, then 2, until it finds an unlocked
    /// item.
    /// </summary>
    public void ChangeBackWeapon(int step){
        // Kept so the method can return early when the search lands where it started.
        int oldIndex = ManagerData.selectedBackItemIndex;

        ManagerData.selectedBackItemIndex += step;
        if(ManagerData.selectedBackItemIndex <= 0){
            ManagerData.selectedBackItemIndex = ManagerContent.instance.items.Count-1;
        }
        if(ManagerData.selectedBackItemIndex >= ManagerContent.instance.items.Count){
            ManagerData.selectedBackItemIndex = 1;
        }else{
            // Keeps stepping in the same direction past locked items; reaching the end of the list
            // inside the loop sets 1 and stops the search.
            while(!ManagerContent.instance.items[ManagerData.selectedBackItemIndex].isUnlocked){
                ManagerData.selectedBackItemIndex += step;
                if(ManagerData.selectedBackItemIndex <= 0){
                    ManagerData.selectedBackItemIndex = ManagerContent.instance.items.Count-1;
                }
                if(ManagerData.selectedBackItemIndex >= ManagerContent.instance.items.Count){
                    ManagerData.selectedBackItemIndex = 1;
                    break;
                }
            }
        }
        // For example, when only one back item is unlocked, the search comes back to it and the
        // character is not re-equipped.
        if(oldIndex == ManagerData.selectedBackItemIndex){
            return;
        }

        // The arm gets the item's prefab; what GiveItem does with it belongs to the arm's own
        // code.
        character.backArm.GiveItem(ManagerContent.instance.items[ManagerData.selectedBackItemIndex].prefab);
        backWeaponName.text = ManagerContent.instance.items[ManagerData.selectedBackItemIndex].localizedName;

        // Choosing a two-handed back weapon forces the front selection back to index 0 and drops
        // the front item, so both hands are not filled at once.
        if(ManagerContent.instance.items[ManagerData.selectedBackItemIndex].isTwoHanded){
            ManagerData.selectedFrontItemIndex = 0;
            character.frontArm.DropItem();
            frontWeaponName.text = ManagerContent.instance.items[ManagerData.selectedFrontItemIndex].localizedName;
            // A single chained assignment sets the label and both arrow texts to the same colour.
            frontWeaponName.color = frontWeaponArrowLeftButton.color = frontWeaponArrowRightButton.color = inactiveColor;
        }else{
            // Any back item that is not two-handed re-enables the front controls visually.
            frontWeaponName.color = frontWeaponArrowLeftButton.color = frontWeaponArrowRightButton.color = Color.white;
        }
    }
    /// <summary>
    /// Front slot selector. Unlike the back slot, index 0 is a valid choice and means an empty
    /// hand. A negative result wraps to the last item. For example, with 4 items, index 0 and step
    /// -1 gives -1, which becomes 3.
    /// </summary>
    public void ChangeFrontWeapon(int step){
        // Blocks all front changes while the back item is two-handed, matching the greyed
        // controls.
        if(ManagerContent.instance.items[ManagerData.selectedBackItemIndex].isTwoHanded){
            return;
        }

        ManagerData.selectedFrontItemIndex += step;
        if(ManagerData.selectedFrontItemIndex < 0){
            ManagerData.selectedFrontItemIndex = ManagerContent.instance.items.Count-1;
        }
        // Running past the end gives 0, the empty-hand entry, and skips the search loop.
        if(ManagerData.selectedFrontItemIndex >= ManagerContent.instance.items.Count){
            ManagerData.selectedFrontItemIndex = 0;
        }else{
            // Two-handed items are skipped as well as locked ones, so the front arm can only
            // receive one-handed items.
            while(!ManagerContent.instance.items[ManagerData.selectedFrontItemIndex].isUnlocked || ManagerContent.instance.items[ManagerData.selectedFrontItemIndex].isTwoHanded){
                ManagerData.selectedFrontItemIndex += step;
                if(ManagerData.selectedFrontItemIndex < 0){
                    ManagerData.selectedFrontItemIndex = ManagerContent.instance.items.Count-1;
                }
                if(ManagerData.selectedFrontItemIndex >= ManagerContent.instance.items.Count){
                    ManagerData.selectedFrontItemIndex = 0;
                    break;
                }
            }
        }

        // Index 0 drops whatever the front arm holds instead of giving it the prefab at that
        // index.
        if(ManagerData.selectedFrontItemIndex == 0){
            character.frontArm.DropItem();
        }else{
            character.frontArm.GiveItem(ManagerContent.instance.items[ManagerData.selectedFrontItemIndex].prefab);
        }
        // Unlike the back slot, there is no check for an unchanged index, so the item is given
        // again even when the selection stays the same.
        frontWeaponName.text = ManagerContent.instance.items[ManagerData.selectedFrontItemIndex].localizedName;
    }

    /// <summary>
    /// Cycles through poses with the same wrap and skip-locked search as the front weapon, and
    /// index 0 is allowed. The chosen entry's pose is applied to the character every time, even
    /// when the index has not changed.
    /// </summary>
    public void ChangePose(int step){
        ManagerData.selectedPoseIndex += step;
        if(ManagerData.selectedPoseIndex < 0){
            ManagerData.selectedPoseIndex = ManagerContent.instance.poses.Count-1;
        }
        if(ManagerData.selectedPoseIndex >= ManagerContent.instance.poses.Count){
            ManagerData.selectedPoseIndex = 0;
        }else{
            while(!ManagerContent.instance.poses[ManagerData.selectedPoseIndex].isUnlocked){
                ManagerData.selectedPoseIndex += step;
                if(ManagerData.selectedPoseIndex < 0){
                    ManagerData.selectedPoseIndex = ManagerContent.instance.poses.Count-1;
                }
                if(ManagerData.selectedPoseIndex >= ManagerContent.instance.poses.Count){
                    ManagerData.selectedPoseIndex = 0;
                    break;
                }
            }
        }

        character.ApplyPose(ManagerContent.instance.poses[ManagerData.selectedPoseIndex].pose);
        poseName.text = ManagerContent.instance.poses[ManagerData.selectedPoseIndex].localizedName;
    }

    /// <summary>
    /// Cycles head skins. The skin at index 0 is first applied as a base layer, then the chosen
    /// skin's head sprites are layered over it with ApplySkinPartially. Skins that supply no head
    /// sprite are skipped by calling the method again with the same step.
    /// </summary>
    public void ChangeHead(int step){
        int oldIndex = ManagerData.selectedHeadSkinIndex;

        // Temporarily selects skin 0 so that LoadIndividualSkinsSprites fills
        // selectedHeadSkinSprites with that skin's sprites for the base pass.
        ManagerData.selectedHeadSkinIndex = 0;
        ManagerData.LoadIndividualSkinsSprites();
        int emptyPartsCount = ManagerData.selectedHeadSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedHeadSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedHeadSkinSprites[i]);
            // Unity's implicit bool conversion treats a missing or destroyed sprite as false, so
            // only real sprites reduce the count.
            if(ManagerData.selectedHeadSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        
        // The saved index is restored before stepping, so the search starts from the previous
        // selection rather than from 0.
        ManagerData.selectedHeadSkinIndex = oldIndex;

        ManagerData.selectedHeadSkinIndex += step;
        if(ManagerData.selectedHeadSkinIndex < 0){
            ManagerData.selectedHeadSkinIndex = ManagerContent.instance.skins.Count-1;
        }
        if(ManagerData.selectedHeadSkinIndex >= ManagerContent.instance.skins.Count){
            ManagerData.selectedHeadSkinIndex = 0;
        }else{
            while(!ManagerContent.instance.skins[ManagerData.selectedHeadSkinIndex].isUnlocked){
                ManagerData.selectedHeadSkinIndex += step;
                if(ManagerData.selectedHeadSkinIndex < 0){
                    ManagerData.selectedHeadSkinIndex = ManagerContent.instance.skins.Count-1;
                }
                if(ManagerData.selectedHeadSkinIndex >= ManagerContent.instance.skins.Count){
                    ManagerData.selectedHeadSkinIndex = 0;
                    break;
                }
            }
        }

        // Reloads the sprite arrays now that the index points at the newly selected skin.
        ManagerData.LoadIndividualSkinsSprites();

        emptyPartsCount = ManagerData.selectedHeadSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedHeadSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedHeadSkinSprites[i]);
            if(ManagerData.selectedHeadSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        // All entries are empty, and an array of length 0 also counts as empty. In that case the
        // method calls itself with the same step and moves to the next skin. The label is only
        // written on the call that finds a usable skin.
        if(emptyPartsCount == ManagerData.selectedHeadSkinSprites.Length){
            ChangeHead(step);
            return;
        }

        headName.text = ManagerContent.instance.skins[ManagerData.selectedHeadSkinIndex].localizedName;
    }
    /// <summary>
    /// Same procedure as ChangeHead, applied to the face index and selectedFaceSkinSprites: apply
    /// skin 0 as a base, step with wraparound past locked skins, apply the chosen skin, and recurse
    /// when it has no face sprite.
    /// </summary>
    public void ChangeFace(int step){
        int oldIndex = ManagerData.selectedFaceSkinIndex;

        ManagerData.selectedFaceSkinIndex = 0;
        ManagerData.LoadIndividualSkinsSprites();
        int emptyPartsCount = ManagerData.selectedFaceSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedFaceSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedFaceSkinSprites[i]);
            if(ManagerData.selectedFaceSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        
        // Restoring the index before stepping keeps the search relative to the previous face
        // selection.
        ManagerData.selectedFaceSkinIndex = oldIndex;

        ManagerData.selectedFaceSkinIndex += step;
        if(ManagerData.selectedFaceSkinIndex < 0){
            ManagerData.selectedFaceSkinIndex = ManagerContent.instance.skins.Count-1;
        }
        if(ManagerData.selectedFaceSkinIndex >= ManagerContent.instance.skins.Count){
            ManagerData.selectedFaceSkinIndex = 0;
        }else{
            while(!ManagerContent.instance.skins[ManagerData.selectedFaceSkinIndex].isUnlocked){
                ManagerData.selectedFaceSkinIndex += step;
                if(ManagerData.selectedFaceSkinIndex < 0){
                    ManagerData.selectedFaceSkinIndex = ManagerContent.instance.skins.Count-1;
                }
                if(ManagerData.selectedFaceSkinIndex >= ManagerContent.instance.skins.Count){
                    ManagerData.selectedFaceSkinIndex = 0;
                    break;
                }
            }
        }

        ManagerData.LoadIndividualSkinsSprites();

        emptyPartsCount = ManagerData.selectedFaceSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedFaceSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedFaceSkinSprites[i]);
            if(ManagerData.selectedFaceSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        // A face skin with no sprites is skipped by calling again with the same direction.
        if(emptyPartsCount == ManagerData.selectedFaceSkinSprites.Length){
            ChangeFace(step);
            return;
        }

        faceName.text = ManagerContent.instance.skins[ManagerData.selectedFaceSkinIndex].localizedName;
    }
    /// <summary>
    /// Same procedure as ChangeHead for the torso index, applying skin 0's torso sprites first and
    /// the selected skin's torso sprites over them.
    /// </summary>
    public void ChangeTorso(int step){
        int oldIndex = ManagerData.selectedTorsoSkinIndex;

        ManagerData.selectedTorsoSkinIndex = 0;
        ManagerData.LoadIndividualSkinsSprites();
        int emptyPartsCount = ManagerData.selectedTorsoSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedTorsoSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedTorsoSkinSprites[i]);
            if(ManagerData.selectedTorsoSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        
        ManagerData.selectedTorsoSkinIndex = oldIndex;

        ManagerData.selectedTorsoSkinIndex += step;
        if(ManagerData.selectedTorsoSkinIndex < 0){
            ManagerData.selectedTorsoSkinIndex = ManagerContent.instance.skins.Count-1;
        }
        if(ManagerData.selectedTorsoSkinIndex >= ManagerContent.instance.skins.Count){
            ManagerData.selectedTorsoSkinIndex = 0;
        }else{
            while(!ManagerContent.instance.skins[ManagerData.selectedTorsoSkinIndex].isUnlocked){
                ManagerData.selectedTorsoSkinIndex += step;
                if(ManagerData.selectedTorsoSkinIndex < 0){
                    ManagerData.selectedTorsoSkinIndex = ManagerContent.instance.skins.Count-1;
                }
                if(ManagerData.selectedTorsoSkinIndex >= ManagerContent.instance.skins.Count){
                    ManagerData.selectedTorsoSkinIndex = 0;
                    break;
                }
            }
        }

        ManagerData.LoadIndividualSkinsSprites();

        emptyPartsCount = ManagerData.selectedTorsoSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedTorsoSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedTorsoSkinSprites[i]);
            if(ManagerData.selectedTorsoSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        // A torso skin with no sprites is skipped by calling again with the same direction.
        if(emptyPartsCount == ManagerData.selectedTorsoSkinSprites.Length){
            ChangeTorso(step);
            return;
        }

        torsoName.text = ManagerContent.instance.skins[ManagerData.selectedTorsoSkinIndex].localizedName;
    }
    /// <summary>
    /// Same procedure as ChangeHead for the hands index and selectedHandsSkinSprites.
    /// </summary>
    public void ChangeHands(int step){
        int oldIndex = ManagerData.selectedHandsSkinIndex;

        ManagerData.selectedHandsSkinIndex = 0;
        ManagerData.LoadIndividualSkinsSprites();
        int emptyPartsCount = ManagerData.selectedHandsSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedHandsSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedHandsSkinSprites[i]);
            if(ManagerData.selectedHandsSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        
        ManagerData.selectedHandsSkinIndex = oldIndex;
        
        ManagerData.selectedHandsSkinIndex += step;
        if(ManagerData.selectedHandsSkinIndex < 0){
            ManagerData.selectedHandsSkinIndex = ManagerContent.instance.skins.Count-1;
        }
        if(ManagerData.selectedHandsSkinIndex >= ManagerContent.instance.skins.Count){
            ManagerData.selectedHandsSkinIndex = 0;
        }else{
            while(!ManagerContent.instance.skins[ManagerData.selectedHandsSkinIndex].isUnlocked){
                ManagerData.selectedHandsSkinIndex += step;
                if(ManagerData.selectedHandsSkinIndex < 0){
                    ManagerData.selectedHandsSkinIndex = ManagerContent.instance.skins.Count-1;
                }
                if(ManagerData.selectedHandsSkinIndex >= ManagerContent.instance.skins.Count){
                    ManagerData.selectedHandsSkinIndex = 0;
                    break;
                }
            }
        }

        ManagerData.LoadIndividualSkinsSprites();

        emptyPartsCount = ManagerData.selectedHandsSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedHandsSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedHandsSkinSprites[i]);
            if(ManagerData.selectedHandsSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        // A hands skin with no sprites triggers another call with the same step, so the label only
        // shows a skin that changed something.
        if(emptyPartsCount == ManagerData.selectedHandsSkinSprites.Length){
            ChangeHands(step);
            return;
        }

        handsName.text = ManagerContent.instance.skins[ManagerData.selectedHandsSkinIndex].localizedName;
    }
    /// <summary>
    /// Same procedure as ChangeHead for the legs index and selectedLegsSkinSprites.
    /// </summary>
    public void ChangeLegs(int step){
        int oldIndex = ManagerData.selectedLegsSkinIndex;

        ManagerData.selectedLegsSkinIndex = 0;
        ManagerData.LoadIndividualSkinsSprites();
        int emptyPartsCount = ManagerData.selectedLegsSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedLegsSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedLegsSkinSprites[i]);
            if(ManagerData.selectedLegsSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        
        ManagerData.selectedLegsSkinIndex = oldIndex;
        
        ManagerData.selectedLegsSkinIndex += step;
        if(ManagerData.selectedLegsSkinIndex < 0){
            ManagerData.selectedLegsSkinIndex = ManagerContent.instance.skins.Count-1;
        }
        if(ManagerData.selectedLegsSkinIndex >= ManagerContent.instance.skins.Count){
            ManagerData.selectedLegsSkinIndex = 0;
        }else{
            while(!ManagerContent.instance.skins[ManagerData.selectedLegsSkinIndex].isUnlocked){
                ManagerData.selectedLegsSkinIndex += step;
                if(ManagerData.selectedLegsSkinIndex < 0){
                    ManagerData.selectedLegsSkinIndex = ManagerContent.instance.skins.Count-1;
                }
                if(ManagerData.selectedLegsSkinIndex >= ManagerContent.instance.skins.Count){
                    ManagerData.selectedLegsSkinIndex = 0;
                    break;
                }
            }
        }

        ManagerData.LoadIndividualSkinsSprites();

        emptyPartsCount = ManagerData.selectedLegsSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedLegsSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedLegsSkinSprites[i]);
            if(ManagerData.selectedLegsSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        // A legs skin with no sprites is skipped by calling again with the same direction.
        if(emptyPartsCount == ManagerData.selectedLegsSkinSprites.Length){
            ChangeLegs(step);
            return;
        }

        legsName.text = ManagerContent.instance.skins[ManagerData.selectedLegsSkinIndex].localizedName;
    }
    /// <summary>
    /// Same procedure as ChangeHead for the feet index and selectedFeetSkinSprites.
    /// </summary>
    public void ChangeFeet(int step){
        int oldIndex = ManagerData.selectedFeetSkinIndex;

        ManagerData.selectedFeetSkinIndex = 0;
        ManagerData.LoadIndividualSkinsSprites();
        int emptyPartsCount = ManagerData.selectedFeetSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedFeetSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedFeetSkinSprites[i]);
            if(ManagerData.selectedFeetSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        
        ManagerData.selectedFeetSkinIndex = oldIndex;

        ManagerData.selectedFeetSkinIndex += step;
        if(ManagerData.selectedFeetSkinIndex < 0){
            ManagerData.selectedFeetSkinIndex = ManagerContent.instance.skins.Count-1;
        }
        if(ManagerData.selectedFeetSkinIndex >= ManagerContent.instance.skins.Count){
            ManagerData.selectedFeetSkinIndex = 0;
        }else{
            while(!ManagerContent.instance.skins[ManagerData.selectedFeetSkinIndex].isUnlocked){
                ManagerData.selectedFeetSkinIndex += step;
                if(ManagerData.selectedFeetSkinIndex < 0){
                    ManagerData.selectedFeetSkinIndex = ManagerContent.instance.skins.Count-1;
                }
                if(ManagerData.selectedFeetSkinIndex >= ManagerContent.instance.skins.Count){
                    ManagerData.selectedFeetSkinIndex = 0;
                    break;
                }
            }
        }

        ManagerData.LoadIndividualSkinsSprites();

        emptyPartsCount = ManagerData.selectedFeetSkinSprites.Length;
        for(int i=0;i<ManagerData.selectedFeetSkinSprites.Length;i++){
            character.ApplySkinPartially(ManagerData.selectedFeetSkinSprites[i]);
            if(ManagerData.selectedFeetSkinSprites[i]){
                emptyPartsCount--;
            }
        }
        // A feet skin with no sprites is skipped by calling again with the same direction.
        if(emptyPartsCount == ManagerData.selectedFeetSkinSprites.Length){
            ChangeFeet(step);
            return;
        }

        feetName.text = ManagerContent.instance.skins[ManagerData.selectedFeetSkinIndex].localizedName;
    }

    /// <summary>
    /// Leaves the selections in ManagerData as they are and hands control to
    /// ManagerGameplay.StartPlaying.
    /// </summary>
    public void Apply(){
        ManagerGameplay.instance.StartPlaying();
    }
    
    /// <summary>
    /// Writes the current input text under the same "Name" key that Start reads. An empty name is
    /// saved too, but Start will not restore it.
    /// </summary>
    public void SaveCharacterName(){
        PlayerPrefs.SetString("Name", nameInput.text);
    }
}
