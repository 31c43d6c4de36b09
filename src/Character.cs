using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a fighter: an animated figure of limbs that turns into a ragdoll when hit or dragged,
/// holds up to two items and is defeated when its gem breaks.
/// </summary>
public class Character : MonoBehaviour
{
    public static event Action<Character> OnGemDestroyed;

    // Parts
    public Transform gem;
    public Transform hips;
    public Transform chest;
    public Transform frontHand;
    public Transform backUpperArm;
    public Transform frontUpperArm;
    public Arm backArm;
    public Arm frontArm;
    public Animator animator;

    // Prefabs
    public GameObject chipsParticlesPrefab;
    public GameObject soulPrefab;

    public Character opponent;

    // States
    public bool isPlayer;
    public bool isCustomizeable;
    public bool isDefeated;
    public bool isRagdoll;

    /// <summary>
    /// Either arm holds an item it can still use, even one hidden while it is thrown.
    /// </summary>
    public bool hasItems
    {
        get { return backArm.hasUsableItem || frontArm.hasUsableItem; }
    }

    // Limbs still in play; Limb.Deactivate takes its own entries out.
    public List<Limb> activeLimbs;
    public List<Collider2D> colliders;
    public List<Rigidbody2D> rigidbodies;
    public List<HingeJoint2D> joints;

    /// <summary>
    /// Animator state of each pose number of ManagerContent, pose n at index n-1.
    /// </summary>
    static readonly string[] poseStates = { "Standing", "Sitting", "Arrogant", "Levitating", "Lying" };

    void Awake()
    {
        // Rebuilt rather than added to, since a clone arrives with copies of the prefab's lists.
        activeLimbs = new List<Limb>();
        colliders = new List<Collider2D>();
        rigidbodies = new List<Rigidbody2D>();
        joints = new List<HingeJoint2D>();
        foreach (Limb limb in GetComponentsInChildren<Limb>())
        {
            limb.character = this;
            activeLimbs.Add(limb);
            colliders.Add(limb.GetComponent<Collider2D>());
            Rigidbody2D body = limb.GetComponent<Rigidbody2D>();
            // The animator moves the figure until Ragdoll lets the bodies loose.
            body.isKinematic = true;
            rigidbodies.Add(body);
            HingeJoint2D joint = limb.GetComponent<HingeJoint2D>();
            if (joint) joints.Add(joint);
        }
    }

    void Start()
    {
        // Both fighters exist by now, since ManagerGameplay builds them in the same load.
        if (!opponent) opponent = FindOpponent();
    }

    void Update()
    {
        if (!opponent) opponent = FindOpponent();
    }

    /// <summary>
    /// The other fighter of ManagerGameplay, or null while it lacks one (the customisation room).
    /// </summary>
    Character FindOpponent()
    {
        ManagerGameplay gameplay = ManagerGameplay.instance;
        if (!gameplay || !gameplay.leftCharacter || !gameplay.rightCharacter) return null;
        if (gameplay.leftCharacter == this) return gameplay.rightCharacter;
        if (gameplay.rightCharacter == this) return gameplay.leftCharacter;
        return null;
    }

    /// <summary>
    /// Only the first call acts: the animator lets go and every active limb body turns dynamic.
    /// </summary>
    public void Ragdoll()
    {
        if (isRagdoll) return;
        isRagdoll = true;
        animator.enabled = false;
        foreach (Rigidbody2D body in rigidbodies) body.isKinematic = false;
    }

    /// <summary>
    /// Called when the gem breaks; only the first call acts.
    /// </summary>
    public void Defeat()
    {
        if (isDefeated) return;
        isDefeated = true;

        // The "Losing" hint, once ever.
        if (isPlayer && !PlayerPrefs.HasKey("Died For The First Time")) UITutorial.hasDied = true;

        // A round ends at its first defeat, so a second gem breaking in the same round is not
        // counted again. Player.Start compares the count with "Rounds Before Ads".
        if (!ManagerGameplay.instance.isDemo && !(opponent && opponent.isDefeated))
        {
            PlayerPrefs.SetInt("Rounds Played", PlayerPrefs.GetInt("Rounds Played") + 1);
        }

        // Each held item may fall from the defeated fighter's hands.
        foreach (Arm arm in new[] { backArm, frontArm })
            if (UnityEngine.Random.value <= ManagerSettings.itemDropOnDefeatChance) arm.DropItem();

        if (OnGemDestroyed != null) OnGemDestroyed(this);
    }

    public void DropItems()
    {
        backArm.DropItem();
        frontArm.DropItem();
    }

    /// <summary>
    /// Drops the item from whichever arm holds it; an item held by neither is left alone.
    /// </summary>
    public void DropItem(Item item)
    {
        if (!item) return;
        if (backArm.item == item) backArm.DropItem();
        else if (frontArm.item == item) frontArm.DropItem();
    }

    /// <summary>
    /// Plays the animator state of a ManagerContent pose number (1 to 5); other numbers do nothing.
    /// </summary>
    public void ApplyPose(int pose)
    {
        if (pose >= 1 && pose <= poseStates.Length) animator.Play(poseStates[pose - 1]);
    }

    public void ApplySkin(Sprite[] sprites)
    {
        if (sprites == null) return;
        foreach (Sprite sprite in sprites) ApplySkinPartially(sprite);
    }

    /// <summary>
    /// Skin sprites are named after their body part, and each part has a child of that name plus
    /// " Skin", so "Front Head" goes onto "Front Head Skin". Skin 0's sprites put a part back to bare.
    /// </summary>
    public void ApplySkinPartially(Sprite sprite)
    {
        if (!sprite) return;
        Transform skin = Tools.FindByExactName(transform, sprite.name + " Skin", true);
        if (skin) skin.GetComponent<SpriteRenderer>().sprite = sprite;
    }
}
