// The game's prefabs, built once per world under an inactive holder kept across scene loads (so,
// like Unity's prefab assets, they never wake): the character, the nine items with their
// projectiles, shells and muzzle flashes, the soul, the chips particles, the destructible and the
// surface effects, and the walls' physics material (one asset, so a bounce set in the pause menu
// holds in every later arena). Art is blank placeholder sprites; skin sprites are named by body part.
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
    /// <summary>Skin parts in ManagerContent's index order 0..18.</summary>
    public static readonly string[] SkinParts =
    {
        "Back Foot", "Back Forearm", "Back Hand", "Back Head", "Back Shin", "Back Thigh", "Back Upper Arm",
        "Chest", "Front Foot", "Front Forearm", "Front Hand", "Front Head", "Front Shin", "Front Thigh",
        "Front Upper Arm", "Face", "Hips", "Neck", "Spine",
    };

    /// <summary>The limb tree: part, parent limb (null = child of the character root), local position,
    /// size, sorting order, and the skin parts the limb carries.</summary>
    static readonly (string part, string parent, float x, float y, float w, float h, int order, string[] skins)[] Limbs =
    {
        ("Hips", null, 0, 1.2f, 0.5f, 0.3f, 100, null),
        ("Spine", "Hips", 0, 0.3f, 0.35f, 0.35f, 110, null),
        ("Chest", "Spine", 0, 0.35f, 0.6f, 0.45f, 120, null),
        ("Neck", "Chest", 0, 0.35f, 0.15f, 0.3f, 130, null),
        ("Head", "Neck", 0, 0.3f, 0.6f, 0.6f, 140, new[] { "Back Head", "Face", "Front Head" }),
        ("Back Upper Arm", "Chest", 0, 0.15f, 0.18f, 0.45f, 10, null),
        ("Back Forearm", "Back Upper Arm", 0, -0.4f, 0.16f, 0.4f, 20, null),
        ("Back Hand", "Back Forearm", 0, -0.35f, 0.18f, 0.18f, 30, null),
        ("Back Thigh", "Hips", -0.05f, -0.15f, 0.22f, 0.5f, 40, null),
        ("Back Shin", "Back Thigh", 0, -0.45f, 0.2f, 0.5f, 50, null),
        ("Back Foot", "Back Shin", 0.08f, -0.45f, 0.3f, 0.15f, 60, null),
        ("Front Thigh", "Hips", 0.05f, -0.15f, 0.22f, 0.5f, 160, null),
        ("Front Shin", "Front Thigh", 0, -0.45f, 0.2f, 0.5f, 170, null),
        ("Front Foot", "Front Shin", 0.08f, -0.45f, 0.3f, 0.15f, 180, null),
        ("Front Upper Arm", "Chest", 0, 0.15f, 0.18f, 0.45f, 190, null),
        ("Front Forearm", "Front Upper Arm", 0, -0.4f, 0.16f, 0.4f, 200, null),
        ("Front Hand", "Front Forearm", 0, -0.35f, 0.18f, 0.18f, 210, null),
    };

    public static Transform Holder;
    public static GameObject Character, Soul, ChipsParticles, Destructible, SurfaceParticles, BulletHole;
    public static List<GameObject> Items = new List<GameObject>();
    public static List<Sprite> ItemSprites = new List<Sprite>();
    /// <summary>Four skins ("Nothing" and three costumes) of 19 sprites each.</summary>
    public static Sprite[][] Skins;
    public static PhysicsMaterial2D Boundaries;

    public static void Build()
    {
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        Object.DontDestroyOnLoad(holder);
        Holder = holder.transform;

        Skins = new Sprite[4][];
        for (int s = 0; s < Skins.Length; s++)
        {
            Skins[s] = new Sprite[SkinParts.Length];
            for (int p = 0; p < SkinParts.Length; p++) Skins[s][p] = StandIn.CreateSprite(SkinParts[p], 0.5f, 0.5f);
        }

        ChipsParticles = Kit.Child(Holder, "Chips Particles");
        ChipsParticles.AddComponent<ParticleSystem>();
        Soul = Kit.Child(Holder, "Soul");
        ParticleSystem.EmissionModule emission = Soul.AddComponent<ParticleSystem>().emission;
        emission.enabled = true;
        Soul.AddComponent<Soul>().speed = 1;
        SurfaceParticles = Kit.Child(Holder, "Surface Particles");
        SurfaceParticles.AddComponent<ParticleSystem>();
        BulletHole = Kit.Child(Holder, "Bullet Hole");
        Kit.Sprite(BulletHole, "Bullet Hole", 0.1f, 0.1f, -40);
        Boundaries = new PhysicsMaterial2D();
        Boundaries.bounciness = 2;

        Character = BuildCharacter();

        Items.Clear();
        ItemSprites.Clear();
        // ManagerContent's order: Pulalker, Kunaidur, Boomboster, Rattatacker, Minipuffer, Bottle,
        // Snowball, Axe, Soroka.
        Items.Add(Gun("Pulalker", 0.5f, 0.25f, 1, 0.1f, 30, 5, false, false));
        Items.Add(Throwable("Kunaidur", 0.45f, 0.1f, 20, 2, 2, true, false, false));
        Items.Add(Gun("Boomboster", 0.9f, 0.25f, 6, 0.6f, 25, 15, true, false));
        Items.Add(Gun("Rattatacker", 0.9f, 0.3f, 1, 0.3f, 35, 3, true, true));
        Items.Add(Gun("Minipuffer", 0.35f, 0.2f, 1, 0.15f, 25, 3, false, false));
        Items.Add(Throwable("Bottle", 0.15f, 0.4f, 15, 2, 2, false, true, true));
        Items.Add(Throwable("Snowball", 0.2f, 0.2f, 15, 1, 1, false, true, false));
        Items.Add(Throwable("Axe", 0.4f, 0.35f, 15, 3, 3, true, false, false));
        Items.Add(Gun("Soroka", 0.95f, 0.3f, 1, 0.25f, 30, 4, true, true));

        Destructible = Kit.Child(Holder, "Crate");
        Kit.Sprite(Destructible, "Crate", 0.8f, 0.8f, -30);
        Kit.Body(Destructible, RigidbodyType2D.Dynamic);
        Kit.Box(Destructible, 0.8f, 0.8f);
        Breakable(Destructible, "Crate", 4, 8);
        Kit.Set(Destructible.GetComponent<Disassembler>(), "tokensSpawnPoint", Kit.Child(Destructible, "Tokens Spawn Point", 0, 0.5f).transform);
    }

    static GameObject BuildCharacter()
    {
        GameObject root = Kit.Child(Holder, "Character");
        Animator animator = root.AddComponent<Animator>();
        Character character = root.AddComponent<Character>();
        Dictionary<string, Transform> limbs = new Dictionary<string, Transform>();
        int limbLayer = LayerMask.NameToLayer("Limb");

        foreach (var d in Limbs)
        {
            Transform parent = d.parent == null ? root.transform : limbs[d.parent];
            GameObject go = Kit.Child(parent, d.part, d.x, d.y);
            go.tag = "Limb";
            go.layer = limbLayer;
            Kit.Sprite(go, d.part + " Limb", d.w, d.h, d.order);
            Kit.Body(go, RigidbodyType2D.Kinematic);
            Kit.Box(go, d.w, d.h);

            // First child: the cracks overlay Limb looks for; then the skin(s) the part wears.
            Kit.Sprite(Kit.Child(go, d.part + " Cracks"), "Cracks", d.w, d.h, d.order + 1).enabled = false;
            string[] skins = d.skins ?? new[] { d.part };
            for (int i = 0; i < skins.Length; i++)
            {
                GameObject skin = Kit.Child(go, skins[i] + " Skin");
                Kit.Sprite(skin, Skins[0][System.Array.IndexOf(SkinParts, skins[i])], d.order + 2 + i);
                Kit.Body(skin, RigidbodyType2D.Kinematic);
                skin.AddComponent<SkinUprighter>();
            }

            Limb limb = go.AddComponent<Limb>();
            limb.isVital = d.part == "Head";
            Kit.Set(limb, "damageSounds", Kit.Clips("Limb Damage"));
            Kit.Set(limb, "collisionSounds", Kit.Clips("Limb Hit"));
            Kit.Set(limb, "destructionSounds", Kit.Clips("Limb Break"));
            Kit.Set(limb, "gemBreakSounds", Kit.Clips("Gem Break"));

            if (d.parent != null)
            {
                HingeJoint2D joint = go.AddComponent<HingeJoint2D>();
                joint.connectedBody = parent.GetComponent<Rigidbody2D>();
                joint.connectedAnchor = new Vector2(d.x, d.y);
            }
            limbs[d.part] = go.transform;
        }

        Transform head = limbs["Head"];
        GameObject gem = Kit.Child(head, "Gem", 0, 0.05f);
        Kit.Sprite(gem, "Gem", 0.2f, 0.2f, 150, Color.red);
        gem.AddComponent<Animator>();

        // The rope hangs the head from the neck's hinge; it shows once the hinge stretches.
        GameObject ropeObject = Kit.Child(head, "Rope");
        Kit.Sprite(ropeObject, "Rope", 0.05f, 1, 125).enabled = false;
        Rope rope = ropeObject.AddComponent<Rope>();
        rope.joint = head.GetComponent<HingeJoint2D>();
        rope.ropeEnd = Kit.Child(ropeObject, "Rope End").transform;

        character.animator = animator;
        character.gem = gem.transform;
        character.hips = limbs["Hips"];
        character.chest = limbs["Chest"];
        character.frontHand = limbs["Front Hand"];
        character.backUpperArm = limbs["Back Upper Arm"];
        character.frontUpperArm = limbs["Front Upper Arm"];
        character.backArm = Arm(root, limbs, "Back");
        character.frontArm = Arm(root, limbs, "Front");
        character.chipsParticlesPrefab = ChipsParticles;
        character.soulPrefab = Soul;
        return root;
    }

    /// <summary>Arm on the upper arm: items go to a mount in the hand, the IK target rests at arm's
    /// length in front of the shoulder, as a child of the character root.</summary>
    static Arm Arm(GameObject root, Dictionary<string, Transform> limbs, string side)
    {
        Arm arm = limbs[side + " Upper Arm"].gameObject.AddComponent<Arm>();
        arm.hand = Kit.Child(limbs[side + " Hand"], side + " Item Mount", 0, -0.05f).transform;
        arm.ik = Kit.Child(root, side + " IK", 0.8f, 2.0f).transform;
        return arm;
    }

    /// <summary>Common part of every item: tagged "Item" on the Item layer, kinematic while held.</summary>
    static Item ItemBase(string name, float w, float h)
    {
        GameObject go = Kit.Child(Holder, name);
        go.tag = "Item";
        go.layer = LayerMask.NameToLayer("Item");
        Sprite sprite = StandIn.CreateSprite(name, w, h);
        ItemSprites.Add(sprite);
        Kit.Sprite(go, sprite, 0);
        Kit.Body(go, RigidbodyType2D.Kinematic);
        Kit.Box(go, w, h);
        Item item = go.AddComponent<Item>();
        item.isWeapon = true;
        Kit.Set(item, "misfireSound", Kit.Clip("Misfire"));
        Kit.Set(item, "collisionSounds", Kit.Clips("Item Hit"));
        Kit.Child(go, "Grip", -w / 4, -h / 4);
        return item;
    }

    static GameObject Gun(string name, float w, float h, int perShot, float spread, float velocity, float recoil, bool twoHanded, bool automatic)
    {
        Item item = ItemBase(name, w, h);
        GameObject go = item.gameObject;
        Kit.Child(go, "Muzzle", w / 2, h / 4);
        Kit.Child(go, "Ejector", 0, h / 2);
        GameObject flash = Kit.Child(go, "Muzzle Flash", w / 2 + 0.15f, h / 4);
        flash.tag = "Item";
        item.muzzleFlash = Kit.Sprite(flash, "Muzzle Flash", 0.3f, 0.2f, 0, Color.yellow);
        item.projectilesPerShot = perShot;
        item.spreadAngle = spread;
        item.isTwoHanded = twoHanded;
        item.isAutomatic = automatic;
        item.projectileVelocity = velocity;
        item.recoilForce = recoil;
        Kit.Set(item, "containerVelocity", 4f);
        Kit.Set(item, "containerAngularVelocity", 1000f);
        Kit.Set(item, "actionSound", Kit.Clip(name + " Shot"));

        GameObject bullet = Projectile(name + " Bullet", "Bullet", 0.15f, 0.05f, 0, twoHanded && !automatic ? 3 : 1, false);
        bullet.AddComponent<TrailRenderer>();
        item.projectilePrefab = bullet;

        GameObject shell = Kit.Child(Holder, name + " Shell");
        shell.layer = LayerMask.NameToLayer("Garbage");
        Kit.Sprite(shell, "Shell", 0.06f, 0.03f, 0);
        Kit.Body(shell, RigidbodyType2D.Dynamic);
        Kit.Box(shell, 0.06f, 0.03f);
        item.containerPrefab = shell;
        return go;
    }

    static GameObject Throwable(string name, float w, float h, float velocity, float recoil, float damage, bool stickable, bool oneThrow, bool breakable)
    {
        Item item = ItemBase(name, w, h);
        GameObject go = item.gameObject;
        Kit.Child(go, "Muzzle", w / 2, 0);
        item.isThrowable = true;
        item.isOneThrowThrowable = oneThrow;
        item.projectilesPerShot = 1;
        item.projectileVelocity = velocity;
        item.recoilForce = recoil;
        Kit.Set(item, "actionSound", Kit.Clip("Throw"));

        GameObject projectile = Projectile(name + " Projectile", name, w, h, 1, damage, stickable);
        if (stickable)
        {
            // The blade: only this part sticks into what it hits.
            GameObject damager = Kit.Child(projectile, "Damager", w * 0.35f, 0);
            damager.tag = "Damager";
            damager.layer = projectile.layer;
            Kit.Box(damager, w * 0.3f, h);
        }
        if (breakable)
        {
            Breakable(go, name, 3, 6);
            Breakable(projectile, name, 3, 6);
        }
        item.projectilePrefab = projectile;
        return go;
    }

    static GameObject Projectile(string name, string sprite, float w, float h, float gravity, float damage, bool stickable)
    {
        GameObject go = Kit.Child(Holder, name);
        go.tag = "Projectile";
        go.layer = LayerMask.NameToLayer("Projectile");
        Kit.Sprite(go, sprite, w, h, 0);
        Kit.Body(go, RigidbodyType2D.Dynamic, gravity);
        Kit.Box(go, w, h);
        Projectile p = go.AddComponent<Projectile>();
        p.damage = damage;
        p.knockback = 1;
        p.stuckDepth = stickable ? 0.1f : 0;
        Kit.Set(p, "isStuckable", stickable);
        Kit.Set(p, "collisionSounds", Kit.Clips("Projectile Hit"));
        Kit.Set(p, "ricochetSounds", Kit.Clips("Ricochet"));
        return go;
    }

    /// <summary>A Disassembler with its pieces: inactive children with bodies that fly off on Break.</summary>
    static void Breakable(GameObject go, string name, int pieces, float firmness)
    {
        Disassembler d = go.AddComponent<Disassembler>();
        Kit.Set(d, "firmness", firmness);
        Kit.Set(d, "destructionSounds", Kit.Clips(name + " Break"));
        for (int i = 0; i < pieces; i++)
        {
            GameObject piece = Kit.Child(go, name + " Piece " + (i + 1), (i - pieces / 2) * 0.1f, 0);
            piece.layer = LayerMask.NameToLayer("Garbage");
            Kit.Sprite(piece, name + " Piece", 0.1f, 0.1f, 0);
            Kit.Body(piece, RigidbodyType2D.Dynamic);
            Kit.Box(piece, 0.1f, 0.1f);
            piece.SetActive(false);
        }
    }
}
