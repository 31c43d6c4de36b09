/*
 * End-to-end xUnit scenarios that boot the game world, drive it with host command strings, taps
 * and single frames, and then assert on scene objects, scores and saved preferences. Most tests
 * start through Play, which marks the one-time hints as seen and starts a round, and then read the
 * player and enemy from World. Shots are found by scanning live Projectile objects for the firing
 * item, so shot counts only include projectiles that still exist. Each test ends by checking that
 * no exception was counted during the run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Fighting;

public partial class FightTests
{
    [Fact]
    public void BootAndDemoLoop()
    {
        World.Start();
        // The pattern accepts scene 2, 3 or 4, so the test does not fix which scene the demo
        // loads.
        Assert.Matches("scene [234] loaded", Commands.Execute("wait 3"));
        Character[] fighters = Object.FindObjectsOfType<Character>();
        Assert.Equal(2, fighters.Length);
        // Both demo fighters must be AI-driven, and neither may be the player.
        Assert.All(fighters, c => Assert.True(!c.isPlayer && c.GetComponent<AI>()));
        Assert.True(ManagerGameplay.instance.isDemo && ManagerUserInterface.instance.uiDemo.activeSelf);
        // Breaking the second fighter's gem ends the demo round, and the next wait must load a new
        // scene and report a match line with names.
        World.BreakGem(fighters[1]);
        Assert.True(fighters[1].isDefeated);
        Assert.Matches(@"scene [234] loaded \(\w+\): .+ vs ", Commands.Execute("wait 6"));
        // The old fighter now reads as false, as a destroyed Unity object does, while the new
        // scene again holds two AIs and stays in demo mode.
        Assert.True(!fighters[0] && Object.FindObjectsOfType<AI>().Length == 2 && ManagerGameplay.instance.isDemo);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void PlayerControls()
    {
        // Arms returns an Action, so it is invoked inside the prefs callback, together with
        // setting Joystick to 0, before the world starts.
        Play(() => { Arms("Pulalker", "Minipuffer")(); PlayerPrefs.SetInt("Joystick", 0); });
        Character me = World.Player;
        // The call command runs a UIControls method by name, and the jump must switch the animator
        // state and hide the jump buttons.
        Commands.Execute("call UIControls.JumpLeft");
        Assert.Equal("Jump Left", StandIn.AnimatorState(me.animator));
        Assert.False(UIControls.instance.jumpButtons.activeSelf);
        World.Run(1.5f);
        Vector3 far = World.Enemy.gem.position;
        Item back = me.backArm.item, front = me.frontArm.item;
        // The arms take turns: the first tap fires only the back item and the second fires only
        // the front one, as the counts 1/0 and then 1/1 show.
        World.Tap(far);
        Settle(me.backArm);
        Assert.True(Shots(back).Length == 1 && Shots(front).Length == 0);
        World.Tap(far);
        Settle(me.frontArm);
        Assert.True(Shots(back).Length == 1 && Shots(front).Length == 1);

        // The item is read again after GiveItem because the new item replaces the old one, and two
        // seconds of holding must yield more than two of its shots.
        me.backArm.GiveItem(Prefab("Rattatacker"));
        Commands.Execute(Screen("hold", far));
        World.Run(2);
        Commands.Execute("release");
        Assert.True(Shots(me.backArm.item).Length > 2);

        // Tapping the player's own chest drops both items, after which a hold on the gem adds a
        // TargetJoint2D to the gem's parent, targets it within 0.01 units and puts the character
        // in ragdoll.
        World.Tap(me.chest.position);
        Assert.False(me.hasItems);
        Commands.Execute(Screen("hold", me.gem.position));
        TargetJoint2D joint = me.gem.parent.GetComponent<TargetJoint2D>();
        Assert.True(Vector2.Distance(me.gem.position, joint.target) < 0.01f);
        Assert.True(me.isRagdoll);
        Commands.Execute("release");
        // On release the joint component is destroyed, so the Unity null check reads false.
        Assert.False(joint);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void AI_WakesAimsAndRams()
    {
        // Only the tutorial hint is marked as seen here, and both AIs must be awake in the demo
        // phase before StartPlaying.
        World.Start(() => PlayerPrefs.SetInt("Saw Tutorial", 1));
        World.Run(3);
        AI[] ais = Object.FindObjectsOfType<AI>();
        Assert.Equal(2, ais.Length);
        Assert.All(ais, ai => Assert.True(ai.isAwake));
        ManagerGameplay.instance.StartPlaying();
        World.Run(4);
        // Once the round starts, the enemy AI is asleep until the player taps, and a tap on the
        // enemy gem wakes it.
        AI enemy = ManagerGameplay.instance.ai;
        Assert.False(enemy.isAwake);
        World.Tap(World.Enemy.gem.position);
        Assert.True(enemy.isAwake);

        World.Enemy.backArm.GiveItem(Prefab("Pulalker"));
        World.Run(3);
        Projectile[] shots = Shots(World.Enemy.backArm.item);
        Assert.NotEmpty(shots);
        // Every enemy shot must move with negative x velocity.
        Assert.All(shots, p => Assert.True(p.rigidbody.velocity.x < 0));

        // With no items the AI rams, and after half a second it is in ragdoll with its bodies' x
        // velocities summing below -10.
        World.Enemy.DropItems();
        World.Run(0.5f);
        Assert.True(World.Enemy.isRagdoll && World.Enemy.rigidbodies.Sum(b => b.velocity.x) < -10);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void WeaponsAndThrowables()
    {
        // "Nothing" is index 0 in items, so the front slot is saved as empty.
        Play(Arms("Boomboster", "Nothing"));
        Character me = World.Player;
        Item gun = me.backArm.item;
        World.Tap(World.Enemy.gem.position);
        Until(() => Shots(gun).Length > 0);
        Projectile[] pellets = Shots(gun);
        // The shotgun fires six pellets, each with 0.5 damage and one sixth of the knockback, so
        // the knockback of the six together is 1.
        Assert.Equal(6, pellets.Length);
        Assert.All(pellets, p => Assert.True(p.damage == 0.5f && Mathf.Abs(p.knockback - 1 / 6f) < 1e-4f && p.rigidbody.velocity.x > 0));
        // The pellets ignore the shooter's first collider but not the enemy's.
        Assert.All(pellets, p => Assert.True(Physics2D.GetIgnoreCollision(Col(p), me.colliders[0]) && !Physics2D.GetIgnoreCollision(Col(p), World.Enemy.colliders[0])));
        Assert.Single(Object.FindObjectsOfType<Janitor>(), j => j.name == "Boomboster Shell(Clone)");
        Assert.True(gun.muzzleFlash.enabled);
        // The muzzle flash is on in the firing frame and off after one more frame.
        StandIn.Frame();
        Assert.False(gun.muzzleFlash.enabled);

        World.Run(0.5f);
        // A dropped gun loses its character and parent, gains a Janitor, turns dynamic and moves
        // to the "Inactive Item" layer.
        World.Tap(me.chest.position);
        Assert.True(!gun.character && !gun.transform.parent && gun.GetComponent<Janitor>() && !gun.rigidbody.isKinematic);
        Assert.Equal(LayerMask.NameToLayer("Inactive Item"), gun.gameObject.layer);
        Vector2 before = gun.rigidbody.velocity;
        // Action on an ownerless gun fires again and pushes the gun back by 5 along its right
        // axis, which takes the pellet count from 6 to 12.
        gun.Action();
        Assert.Equal(before - (Vector2)gun.transform.right * 5, gun.rigidbody.velocity);
        Assert.Equal(12, Shots(gun).Length);

        me.backArm.GiveItem(Prefab("Kunaidur"));
        Item kunai = me.backArm.item;
        World.Tap(World.Enemy.gem.position);
        Until(() => Shots(kunai).Length > 0);
        // The held kunai is hidden while its thrown projectile flies forward and spins.
        Assert.False(kunai.gameObject.activeSelf);
        Projectile thrown = Shots(kunai)[0];
        Assert.True(thrown.rigidbody.velocity.x > 0 && thrown.rigidbody.angularVelocity != 0);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void ProjectileHits()
    {
        Play(Arms("Kunaidur", "Boomboster"));
        Character me = World.Player, enemy = World.Enemy;
        Item kunai = me.backArm.item, gun = me.frontArm.item;
        World.Tap(enemy.gem.position);
        Settle(me.backArm);
        World.Tap(enemy.gem.position);
        Settle(me.frontArm);
        Projectile thrown = Shots(kunai)[0];
        Projectile[] pellets = Shots(gun);
        Vector2 flight = thrown.rigidbody.velocity;

        // A pellet hitting the kunai in flight reverses its velocity exactly and marks it as
        // returned.
        Hit(pellets[0], thrown);
        Assert.True(thrown.hasReturned && thrown.rigidbody.velocity == -flight);
        World.Run(0.1f);
        Limb chest = Part(me, "Chest");
        // Contact through the Damager child sticks the returned kunai into the thrower's own
        // chest: it is parented there, made static, and the chest health drops to 2.
        Hit(thrown.transform.Find("Damager"), chest);
        Assert.True(thrown.transform.parent == chest.transform && thrown.rigidbody.bodyType == RigidbodyType2D.Static);
        Assert.Equal(2, chest.health);

        Limb target = Part(enemy, "Chest");
        // The expected velocity is the pellet's direction times 100 added to the chest's current
        // velocity, and the 0.5 pellet damage leaves the chest at 3.5.
        Vector2 push = pellets[1].rigidbody.velocity.normalized * 100 + target.rigidbody.velocity;
        Hit(pellets[1], target);
        Assert.Equal(3.5f, target.health);
        Assert.True((push - target.rigidbody.velocity).magnitude < 0.01f);

        enemy.frontArm.GiveItem(Prefab("Bottle"));
        Item bottle = enemy.frontArm.item;
        // One pellet breaks the held bottle into pieces and empties the enemy arm. Another pellet
        // on the surface leaves a static bullet hole at alpha 0.8 and particles. Both pellets that
        // hit are gone after one frame.
        Hit(pellets[2], bottle);
        Hit(pellets[3], GameObject.Find("Surface").transform);
        StandIn.Frame();
        Assert.True(!bottle && !enemy.frontArm.item && GameObject.Find("Bottle Piece 1") && !pellets[1] && !pellets[3]);
        SpriteRenderer hole = GameObject.Find("Bullet Hole(Clone)").GetComponent<SpriteRenderer>();
        Assert.True(hole.gameObject.isStatic && hole.color.a == 0.8f && GameObject.Find("Surface Particles(Clone)"));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void LimbsAndDefeat()
    {
        // With Limbs Health at 2, the chest starts this test at 2 points.
        Play(() => PlayerPrefs.SetInt("Limbs Health", 2));
        Character enemy = World.Enemy;
        Limb fist = Part(World.Player, "Front Hand"), chest = Part(enemy, "Chest"), head = Part(enemy, "Head");
        fist.rigidbody.velocity = new Vector2(20, 0);
        StandIn.Frame();
        Hit(fist, chest);
        // The second contact in the same frame falls within the hit cooldown, so the chest loses
        // one point only, and the fist loses none.
        Hit(fist, chest);
        Assert.Equal(1, chest.health);
        Assert.Equal(2, fist.health);
        SpriteRenderer cracks = chest.transform.Find("Chest Cracks").GetComponent<SpriteRenderer>();
        Assert.True(cracks.enabled && cracks.color.a == 0.5f && GameObject.Find("Chips Particles(Clone)"));

        World.Run(0.3f);
        // After the cooldown the third contact breaks the chest: it is deactivated and sliced, and
        // the enemy's front hand is deactivated with it, while the head stays and the enemy is not
        // yet defeated.
        Hit(fist, chest);
        Assert.True(chest.isDeactivated && !chest.gameObject.activeSelf && GameObject.Find("Chest Slice 0"));
        Assert.True(Part(enemy, "Front Hand").isDeactivated && !head.isDeactivated && !enemy.isDefeated);

        World.Run(0.3f);
        // Two hits 0.3 s apart break the head, which defeats the enemy with no active limbs left
        // and grants one soul that targets the player's gem and appears on the gameplay UI three
        // seconds later.
        Hit(fist, head);
        World.Run(0.3f);
        Hit(fist, head);
        Assert.True(enemy.isDefeated && enemy.activeLimbs.Count == 0);
        Assert.Equal(1, ManagerData.souls);
        Soul soul = Object.FindObjectOfType<Soul>();
        Assert.Equal(World.Player.gem, soul.target);
        World.Run(3);
        Assert.Equal("1", ManagerUserInterface.instance.uiGameplay.GetComponent<UIGameplay>().souls.text);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void DevelopmentBuild()
    {
        // The true argument starts a development build, in which a tap command with the extra
        // argument 1 defeats the enemy outright.
        Play(() => PlayerPrefs.SetString("Language", "English"), true);
        int goal = ManagerData.goalItemID;
        Commands.Execute(Screen("tap", World.Enemy.gem.position) + " 1");
        Assert.True(World.Enemy.isDefeated);
        // Key U changes the goal item and opens the unlocks screen without spending souls.
        Commands.Execute("key U");
        Assert.NotEqual(goal, ManagerData.goalItemID);
        Assert.Equal(0, ManagerData.souls);
        Assert.StartsWith("YOU'VE UNLOCKED", ManagerUserInterface.instance.uiUnlocks.GetComponent<UIUnlocks>().title.text);
        Assert.True(ManagerUserInterface.instance.uiUnlocks.activeSelf);
        Commands.Execute("call UIPause.Close Unlocks");
        Assert.False(ManagerUserInterface.instance.uiUnlocks.activeSelf);

        // With DebugBuild off, the same tap and key leave the player undefeated and the goal
        // unchanged.
        StandIn.DebugBuild = false;
        goal = ManagerData.goalItemID;
        Commands.Execute(Screen("tap", World.Player.gem.position) + " 1");
        Commands.Execute("key U");
        Assert.True(!World.Player.isDefeated && goal == ManagerData.goalItemID);
        Assert.Equal(0, StandIn.ExceptionCount);
    }
}
