/*
 * Turns the local player's touch or mouse input into actions for its Character each frame. Update
 * returns early while the game is paused, input is blocked by the static flag or the character is
 * defeated. Otherwise a tap away from the chest aims the arm whose turn it is, a tap near the
 * chest drops both items, and holding fires automatic back-arm items. With no items the character
 * is dragged: Drag adds a TargetJoint2D to a grabbed limb and moves its target to the joystick or
 * pointer each frame, destroying it on release or once the limb leaves activeLimbs. Aiming or
 * holding wakes the AI outside the tutorial.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Player : MonoBehaviour {

    /// <summary>
    /// Static, so this one switch blocks input for every Player at once.
    /// </summary>
    public static bool isAllowedToDoAnything = true;
    public Character character;
    public GameObject grabbedLimb;
    public TargetJoint2D targetJoint;

    void Awake()
    {

        character = GetComponent<Character>();

        // Set up gem color
        character.gem.GetComponent<SpriteRenderer>().color = Color.green;

    }
    void Start()
    {
        // Set up layers
        foreach (SpriteRenderer spr in GetComponentsInChildren<SpriteRenderer>(true))
        {
            // Raising every sprite's sortingOrder by 1000, inactive sprites included, draws this
            // character above others in the same sorting layer.
            spr.sortingOrder += 1000;
        }
        foreach (Rope rope in GetComponentsInChildren<Rope>())
        {
            rope.GetComponent<SpriteRenderer>().color = Color.green;
        }

        // Appodeal ads
        if(!ManagerGameplay.instance.isDemo && PlayerPrefs.HasKey("Rounds Before Ads") && PlayerPrefs.GetInt("Rounds Played") >= PlayerPrefs.GetInt("Rounds Before Ads"))
        {

            // An ad shows only outside demo mode, when a "Rounds Before Ads" threshold is stored
            // and "Rounds Played" has reached it; the counter goes back to 0 first.
            PlayerPrefs.SetInt("Rounds Played", 0);
            AppodealAds.Unity.Api.Appodeal.show(3);
        }

    }

    // Tick
    void Update()
    {

        // Guard
        bool pointerIsOverUI = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(ManagerSettings.isRunningOnMobileDevice ? 0 : -1);



            // pointerIsOverUI checks touch 0 on mobile and the mouse (-1) elsewhere; with
            // timeScale at 0 or input disallowed, nothing below runs.
            if (Time.timeScale == 0 || !isAllowedToDoAnything)
            {
                return;
            }

            // Delete targetjoint when defeated
            if (character.isDefeated && targetJoint)
            {
                // On defeat the drag joint is destroyed, and the guard below then turns the
                // joystick off every frame.
                Destroy(targetJoint);
            }


            // Guard
            if (character.isDefeated)
            {
                ManagerInput.instance.DisableJoystick();
                return;
            }

            // Use items
            if (!pointerIsOverUI && ManagerInput.hasTap && character.hasItems)
            {
                // The tap is measured from the chest in world units: more than 1 aims; within 1
                // drops the items in both arms, except for customizeable characters and in the
                // tutorial.
                float distance = Vector2.Distance(character.chest.position, ManagerInput.worldPoint);
                if (distance > 1)
                {
                    // The back arm wins when both arms hold an item and it is the back arm's turn.
                    if (character.backArm.item && character.backArm.isMyTurn)
                    {

                        // Aim and fire item at target point with back arm
                        character.backArm.AimAt(ManagerInput.screenPoint);

                        // Provoke AI
                        if (ManagerGameplay.instance.ai && !ManagerGameplay.instance.isTutorial)
                            ManagerGameplay.instance.ai.WakeUp();

                    }
                    else if (character.frontArm.item && character.frontArm.isMyTurn)
                    {

                        // Aim and fire item at target point with front arm
                        character.frontArm.AimAt(ManagerInput.screenPoint);

                        // Provoke AI
                        if (ManagerGameplay.instance.ai && !ManagerGameplay.instance.isTutorial)
                            ManagerGameplay.instance.ai.WakeUp();

                    }
                }
                else if (!character.isCustomizeable && !ManagerGameplay.instance.isTutorial)
                {
                    character.backArm.DropItem();
                    character.frontArm.DropItem();
                }
            }

            // Use automatic items
            if (!pointerIsOverUI && ManagerInput.hasHold && character.backArm.item && character.backArm.item.isAutomatic && !character.backArm.isAiming && !character.backArm.isRecoiling && !character.backArm.isRestoring)
            {
                // A held automatic back-arm item fires again only while the arm is not aiming,
                // recoiling or restoring.
                float distance = Vector2.Distance(character.chest.position, ManagerInput.worldPoint);
                if (distance > 1)
                {
                    character.backArm.AimAt(ManagerInput.screenPoint);

                    // Provoke AI
                    if (ManagerGameplay.instance.ai && !ManagerGameplay.instance.isTutorial)
                        ManagerGameplay.instance.ai.WakeUp();

                }

            }

            // Drag character limbs
            if (!character.isDefeated && !character.hasItems && !character.isCustomizeable)
            {
                // The joystick shows only while dragging is possible and the stored setting asks
                // for it.
                if (ManagerData.isUsingJoystick)
                    ManagerInput.instance.EnableJoystick();
                else
                    ManagerInput.instance.DisableJoystick();

                Drag();
            }
            else
            {
                ManagerInput.instance.DisableJoystick();
            }

    }
    void Drag()
    {

        // Provoke AI once the player touches
        if (ManagerInput.hasHold && ManagerGameplay.instance.ai && !ManagerGameplay.instance.isTutorial)
            ManagerGameplay.instance.ai.WakeUp();

        // Disable ragdoll while dragging
        character.Ragdoll();

        // Stop drag if I get defeated
        if (character.isDefeated && grabbedLimb)
        {
            Destroy(targetJoint);
            targetJoint = null;
            grabbedLimb = null;
            return;
        }

        // Joystick Drag
        if (ManagerData.isUsingJoystick)
        {

            // The joystick counts as in use while its first child is active; the gem's limb is
            // then always the one grabbed, and the target follows the joystickDrag object.
            if (ManagerInput.instance.joystick.transform.GetChild(0).gameObject.activeSelf && ManagerInput.hasHold)
            {
                grabbedLimb = character.gem.parent.gameObject;
                // One joint is reused across frames; it is created only when none exists, anchored
                // at the limb's local origin.
                if (!targetJoint)
                {
                    targetJoint = grabbedLimb.AddComponent<TargetJoint2D>();
                    targetJoint.autoConfigureTarget = false;
                    targetJoint.anchor = Vector2.zero;
                    targetJoint.dampingRatio = ManagerSettings.playerGrabDamping;
                    targetJoint.frequency = ManagerSettings.playerGrabFrequency;
                }
                targetJoint.target = ManagerInput.instance.joystickDrag.transform.position;
            }

            // Drop limb on release
            if (ManagerInput.hasRelease || (grabbedLimb && !character.activeLimbs.Contains(grabbedLimb.GetComponent<Limb>())))
            {
                Destroy(targetJoint);
                grabbedLimb = null;
            }
        }

        // Tap Drag 
        else
        {

            // Grab the limb closest to the target point if it's not too far
            if (ManagerInput.hasTap)
            {
                // Once the opponent is down, the nearest active limb is taken, but only within
                // playerDragDistance; with nothing in range, grabbedLimb keeps its previous value.
                Dictionary<Limb, float> availableLimbs = new Dictionary<Limb, float>();
                List<Limb> limbs = character.activeLimbs;
                // If enemy is defeated, grab the closest limb
                if (character.opponent.isDefeated)
                {
                    foreach (Limb limb in limbs)
                    {
                        availableLimbs.Add(limb, Vector2.Distance(limb.transform.position, ManagerInput.worldPoint));
                    }
                    foreach (KeyValuePair<Limb, float> limb in availableLimbs.OrderBy(dict => dict.Value).Take(1))
                    {
                        if (limb.Value <= ManagerSettings.playerDragDistance)
                        {
                            grabbedLimb = limb.Key.gameObject;
                        }

                    }
                }
                // Otherwise we only drag the gem
                else
                {
                    // While the opponent still stands, only the gem's parent limb can be grabbed,
                    // by tapping within playerDragDistance of the gem.
                    if (Vector2.Distance(character.gem.position, ManagerInput.worldPoint) <= ManagerSettings.playerDragDistance)
                    {
                        grabbedLimb = character.gem.parent.gameObject;
                    }
                }
            }

            // Drag accordingly
            if (grabbedLimb)
            {
                if (ManagerInput.hasHold)
                {
                    character.Ragdoll();
                    if (!targetJoint)
                    {
                        // The anchor is in the limb's local space: at the gem for the gem limb,
                        // otherwise at the point of the sprite's bounds nearest the touch, which
                        // is the touch itself when it falls inside.
                        targetJoint = grabbedLimb.AddComponent<TargetJoint2D>();
                        targetJoint.autoConfigureTarget = false;
                        // for gem
                        if (grabbedLimb == character.gem.parent.gameObject)
                        {
                            targetJoint.anchor = targetJoint.transform.InverseTransformPoint(character.gem.position);
                        }
                        // hook it to wherever you touch the sprite
                        else
                        {
                            targetJoint.anchor = targetJoint.transform.InverseTransformPoint(grabbedLimb.GetComponent<SpriteRenderer>().bounds.ClosestPoint(ManagerInput.worldPoint));
                        }
                        targetJoint.dampingRatio = ManagerSettings.playerGrabDamping;
                        targetJoint.frequency = ManagerSettings.playerGrabFrequency;
                    }
                    // While held, the joint pulls toward the pointer every frame, with damping and
                    // frequency from ManagerSettings.
                    targetJoint.target = ManagerInput.worldPoint;
                }

                // Drop limb on release
                if (ManagerInput.hasRelease || !character.activeLimbs.Contains(grabbedLimb.GetComponent<Limb>()))
                {
                    Destroy(targetJoint);
                    grabbedLimb = null;
                }
            }

        }
    }
}
