using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One arm of a character, on its upper-arm limb. It holds an item in its hand and fires it by
/// moving its IK target onto the aim point, taking the recoil and returning to rest. When both
/// hands hold items, the arms fire in turns, the back arm first.
/// </summary>
public class Arm : MonoBehaviour
{
    public Transform hand;
    public Transform ik;
    public Item item;
    public List<Rigidbody2D> rigidbodies;

    // States
    public bool isMyTurn;
    public bool isAiming;
    public bool isRecoiling;
    public bool isRestoring;

    Character character;
    /// <summary>
    /// Set while the item's Action runs. A drop asked for meanwhile (a one-throw throwable) waits
    /// until the shot is done, since Action still reads this arm's item.
    /// </summary>
    bool isFiring;
    bool willDropAfterFiring;

    /// <summary>
    /// Holds an item that can still be fired: its upper arm and hand are in play. A throwable
    /// hidden by its own throw counts.
    /// </summary>
    public bool hasUsableItem
    {
        get { return item && gameObject.activeInHierarchy && hand.gameObject.activeInHierarchy; }
    }

    void Awake()
    {
        character = GetComponentInParent<Character>();
        rigidbodies = new List<Rigidbody2D>();
        foreach (Limb limb in GetComponentsInChildren<Limb>()) rigidbodies.Add(limb.GetComponent<Rigidbody2D>());
        isMyTurn = this == character.backArm;
    }

    /// <summary>
    /// The held item goes; a null prefab leaves the hand empty.
    /// </summary>
    public void GiveItem(GameObject prefab)
    {
        if (item) Destroy(item.gameObject);
        item = null;

        if (prefab)
        {
            // Set before the owner, since SetOwnerAndSortingOrder asks which arm holds it.
            item = Instantiate(prefab, hand).GetComponent<Item>();
            item.SetOwnerAndSortingOrder(character);
            // A held item never collides with its own holder.
            foreach (Collider2D itemCollider in item.GetComponentsInChildren<Collider2D>(true))
                foreach (Collider2D characterCollider in character.colliders)
                    Physics2D.IgnoreCollision(itemCollider, characterCollider);
        }
        SettleTurns();
    }

    /// <summary>
    /// A hand or upper arm may break at any time; the turns follow at once.
    /// </summary>
    void Update()
    {
        SettleTurns();
    }

    /// <summary>
    /// Tosses the held item away; nothing when the hand is empty.
    /// </summary>
    public void DropItem()
    {
        if (!item) return;
        if (isFiring)
        {
            willDropAfterFiring = true;
            return;
        }
        Item droppedItem = item;
        item = null;
        droppedItem.Drop();
        SettleTurns();

        // The "Flying" hint, once ever, when the player is left unarmed in play.
        if (character.isPlayer && !character.isCustomizeable && !character.isDefeated && !character.hasItems && !PlayerPrefs.HasKey("Lost Weapons For The First Time"))
            UITutorial.hasLostWeapons = true;
    }

    /// <summary>
    /// Aims at a screen point, fires, recoils and restores. Ignored while a shot is under way or
    /// without a usable item.
    /// </summary>
    public void AimAt(Vector3 screenPoint)
    {
        if (isAiming || isRecoiling || isRestoring || !hasUsableItem) return;
        // The IK target lives under the character root, so both moves happen in the root's space.
        Vector3 aimPoint = ik.parent.InverseTransformPoint(Camera.main.ScreenToWorldPoint(screenPoint));
        aimPoint.z = ik.localPosition.z;
        StartCoroutine(Shoot(aimPoint));
    }

    IEnumerator Shoot(Vector3 aimPoint)
    {
        float speed = character.isPlayer ? ManagerSettings.playerAimingSpeed : ManagerSettings.aiAimingSpeed;
        // Rest is wherever the pose left the target.
        Vector3 restPoint = ik.localPosition;

        isAiming = true;
        while (ik.localPosition != aimPoint)
        {
            ik.localPosition = Vector3.MoveTowards(ik.localPosition, aimPoint, speed * Time.deltaTime);
            yield return null;
        }
        isAiming = false;

        // The item may have been dropped, swapped or lost with the hand while aiming; whatever is
        // held and usable now fires.
        isRecoiling = true;
        Item firedItem = item;
        if (hasUsableItem)
        {
            isFiring = true;
            firedItem.Action();
            isFiring = false;
            // Pushed back along the line from the aim point to the shoulder.
            Vector2 recoil = (Vector2)(transform.position - ik.position).normalized * firedItem.recoilForce;
            foreach (Rigidbody2D body in rigidbodies) body.AddForce(recoil);
        }
        if (willDropAfterFiring)
        {
            willDropAfterFiring = false;
            DropItem();
        }
        yield return null;
        isRecoiling = false;

        isRestoring = true;
        while (ik.localPosition != restPoint)
        {
            ik.localPosition = Vector3.MoveTowards(ik.localPosition, restPoint, speed * Time.deltaTime);
            yield return null;
        }
        isRestoring = false;

        // A re-usable throwable, hidden by its throw, is back in the hand.
        if (item && !item.gameObject.activeSelf) item.gameObject.SetActive(true);

        Arm otherArm = this == character.backArm ? character.frontArm : character.backArm;
        if (otherArm.item)
        {
            isMyTurn = false;
            otherArm.isMyTurn = true;
        }
        SettleTurns();
    }

    /// <summary>
    /// With both hands holding usable items exactly one arm has the turn (the back arm on a tie).
    /// Otherwise every arm but one whose item went with its hand or upper arm has it, so an arm
    /// whose partner is empty or broken can always fire.
    /// </summary>
    void SettleTurns()
    {
        Arm back = character.backArm;
        Arm front = character.frontArm;
        if (!back.hasUsableItem || !front.hasUsableItem)
        {
            back.isMyTurn = !back.item || back.hasUsableItem;
            front.isMyTurn = !front.item || front.hasUsableItem;
        }
        else if (back.isMyTurn == front.isMyTurn)
        {
            back.isMyTurn = true;
            front.isMyTurn = false;
        }
    }
}
