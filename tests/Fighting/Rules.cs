/*
 * Narrow rule checks on the fighting game. Each test starts a round through Play, changes a
 * setting or saved preference, triggers one action and asserts the state this leaves on arms,
 * limbs, projectiles, AI or saved data. ManagerSettings fields are assigned directly, so
 * chance-based branches become fixed at 0 or 1. Single StandIn.Frame steps line velocity reads and
 * cooldown windows up with the contacts sent by Hit. Two tests then restart with World.Start alone
 * and expect the demo to record no rounds and change no souls.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Fighting;

public partial class FightTests
{
    [Fact]
    public void Player_JoystickDragPullsGemToArrow()
    {
        Play();
        Character me = World.Player;
        GameObject joystick = ManagerInput.instance.joystick;
        // The joystick stays hidden while the player holds items and shows one frame after both
        // are dropped.
        Assert.False(joystick.activeSelf);
        me.DropItems();
        StandIn.Frame();
        Assert.True(joystick.activeSelf);
        // With the stick at 1 0, a hold must place the gem joint's target more than 0.5 units to
        // the right of the gem after 0.1 s.
        Commands.Execute("stick 1 0");
        Commands.Execute("hold 250 250");
        World.Run(0.1f);
        TargetJoint2D joint = me.gem.parent.GetComponent<TargetJoint2D>();
        Assert.True(joint.target.x > me.gem.position.x + 0.5f);
        Commands.Execute("release");
        Assert.False(joint);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Arm_Turns()
    {
        Play(Arms("Pulalker", "Minipuffer"));
        Arm back = World.Player.backArm, front = World.Player.frontArm;
        Vector3 aim = Camera.main.WorldToScreenPoint(World.Enemy.gem.position);
        // With the front arm empty, the back arm fires once, and afterwards both arms report it is
        // their turn.
        front.DropItem();
        back.AimAt(aim);
        Settle(back);
        Assert.True(back.isMyTurn && front.isMyTurn && Shots(back.item).Length == 1);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Arm_ThrowablesAndFlyingHint()
    {
        Play(Arms("Kunaidur", "Snowball"));
        // The key is deleted so that losing every weapon can raise the hint again in this round.
        PlayerPrefs.DeleteKey("Lost Weapons For The First Time");
        Arm back = World.Player.backArm, front = World.Player.frontArm;
        Item kunai = back.item, snowball = front.item;
        Vector3 aim = Camera.main.WorldToScreenPoint(World.Enemy.gem.position);
        back.AimAt(aim);
        // The held kunai is hidden while its projectile flies and is back, shown, in the back hand
        // once the arm settles, whereas the snowball leaves the arm for good.
        Until(() => Shots(kunai).Length > 0);
        Assert.False(kunai.gameObject.activeSelf);
        Settle(back);
        Assert.True(kunai.gameObject.activeSelf && back.item == kunai && kunai.transform.parent == back.hand);
        front.AimAt(aim);
        Settle(front);
        Assert.True(Shots(snowball).Length == 1 && !front.item && !snowball.character);
        // Throwing the snowball does not count as losing weapons, because the back arm still holds
        // the kunai.
        Assert.False(UITutorial.hasLostWeapons);

        // Dropping the kunai leaves both arms empty, which sets hasLostWeapons and, one frame
        // later, shows the flying hint and saves the key. After that, a second loss leaves the
        // flag false.
        back.DropItem();
        Assert.True(UITutorial.hasLostWeapons);
        StandIn.Frame();
        Assert.True(UITutorial.instance.flying.activeSelf && PlayerPrefs.HasKey("Lost Weapons For The First Time"));
        back.GiveItem(Prefab("Pulalker"));
        back.DropItem();
        Assert.False(UITutorial.hasLostWeapons);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Arm_BrokenArmGivesUpItsGunAndTurn()
    {
        Play(Arms("Pulalker", "Minipuffer"));
        Character me = World.Player;
        Item front = me.frontArm.item;
        Limb upper = Part(me, "Back Upper Arm");
        // Damage equal to its health breaks the back upper arm, and the front arm then fires on
        // both taps. Breaking the front hand afterwards leaves no items.
        upper.Damage(upper.transform.position, upper.health);
        for (int i = 0; i < 2; i++)
        {
            World.Tap(World.Enemy.gem.position);
            Settle(me.frontArm);
        }
        Assert.Equal(2, Shots(front).Length);
        Assert.True(me.hasItems);
        Limb hand = Part(me, "Front Hand");
        hand.Damage(hand.transform.position, hand.health);
        Assert.False(me.hasItems);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Defeat_DropsGunsThatGoOffAtTheirFirstContact()
    {
        // The loop covers both branches, chance 1 and chance 0, and each pass starts a fresh world
        // through Play.
        foreach (float chance in new[] { 1f, 0f })
        {
            Play(Arms("Pulalker", "Minipuffer"));
            PlayerPrefs.DeleteKey("Lost Weapons For The First Time");
            ManagerSettings.itemDropOnDefeatChance = ManagerSettings.weaponShootsWithoutOwnerChance = chance;
            Character me = World.Player;
            Item[] guns = { me.backArm.item, me.frontArm.item };
            BreakGem(me);
            // With chance 1 the defeat takes both guns off the character; with chance 0 both stay.
            Assert.Equal(chance == 0, guns.All(gun => gun.character == me));
            Assert.False(UITutorial.hasLostWeapons);
            me.DropItems();
            Collider2D surface = Col(GameObject.Find("Surface").transform);
            foreach (Item gun in guns)
            {
                Vector2 before = gun.rigidbody.velocity;
                StandIn.Contact(Col(gun), surface);
                // With chance 1 the contact fires one shot and pushes the gun back by
                // noOwnerItemShootSelfKnockBackForce along its right axis. With chance 0 the
                // product is zero, so the velocity is unchanged and no shot appears.
                Vector2 kick = before - (Vector2)gun.transform.right * ManagerSettings.noOwnerItemShootSelfKnockBackForce * chance;
                Assert.Equal((int)chance, Shots(gun).Length);
                Assert.True((gun.rigidbody.velocity - kick).magnitude < 0.001f);
            }
        }
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Character_RagdollAndDefeatOnce()
    {
        Play();
        PlayerPrefs.DeleteKey("Died For The First Time");
        Character me = World.Player, enemy = World.Enemy;
        int gems = 0;
        // The event is static, so the counter sees gem losses of both characters.
        Character.OnGemDestroyed += c => gems++;
        enemy.Ragdoll();
        Assert.True(!enemy.animator.enabled && enemy.rigidbodies.All(b => !b.isKinematic));
        enemy.animator.enabled = true;
        // Ragdoll does not run twice: the animator switched back on stays on.
        enemy.Ragdoll();
        Assert.True(enemy.animator.enabled);

        // The second Defeat raises no event. The enemy's defeat counts one round without the death
        // hint, and the player's defeat sets the hint without counting another round.
        enemy.Defeat();
        enemy.Defeat();
        Assert.True(gems == 1 && PlayerPrefs.GetInt("Rounds Played") == 1 && !UITutorial.hasDied);
        me.Defeat();
        Assert.True(gems == 2 && PlayerPrefs.GetInt("Rounds Played") == 1 && UITutorial.hasDied);

        World.Start();
        World.Run(3);
        // In the demo, a defeat records no round.
        Object.FindObjectOfType<Character>().Defeat();
        Assert.Equal(0, PlayerPrefs.GetInt("Rounds Played"));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Limb_CooldownSlowerLimbAndSpeedClamp()
    {
        Play();
        Limb fist = Part(World.Player, "Front Hand"), chest = Part(World.Enemy, "Chest");
        // Opposite speeds of 20 make the limbs equally fast, so both lose one point, from 5 to 4.
        fist.rigidbody.velocity = new Vector2(20, 0);
        chest.rigidbody.velocity = new Vector2(-20, 0);
        StandIn.Frame();
        Hit(fist, chest);
        Assert.True(fist.health == 4 && chest.health == 4);

        World.Run(0.3f);
        // With the chest slower at 15, only the chest is hurt. The contact 0.1 s later is ignored,
        // and the one 0.25 s after the counted hit lands.
        chest.rigidbody.velocity = new Vector2(-15, 0);
        StandIn.Frame();
        Hit(fist, chest);
        Assert.True(fist.health == 4 && chest.health == 3);
        World.Run(0.1f);
        Hit(fist, chest);
        Assert.Equal(3, chest.health);
        World.Run(0.15f);
        Hit(fist, chest);
        Assert.Equal(2, chest.health);

        // A fist moving at 5 takes the damage itself. A velocity of 100 is clamped to 35 in the
        // next frame, in both speed and rigidbody velocity.
        fist.rigidbody.velocity = new Vector2(5, 0);
        World.Run(0.3f);
        Hit(fist, chest);
        Assert.True(fist.health == 3 && chest.health == 2);
        fist.rigidbody.velocity = new Vector2(100, 0);
        StandIn.Frame();
        Assert.True(Mathf.Abs(fist.speed - 35) < 0.01f && Mathf.Abs(fist.rigidbody.velocity.x - 35) < 0.01f);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Projectile_StickableThrowables()
    {
        Play(Arms("Axe", "Axe"));
        // With miss chance 0, no shot is moved to the missed layer.
        ManagerSettings.projectileMissChance = 0;
        Character me = World.Player;
        Limb chest = Part(World.Enemy, "Chest");
        // The three axes are fired back, front, back, because the arms alternate.
        Projectile flat = Fire(me.backArm), wall = Fire(me.frontArm), blade = Fire(me.backArm);

        // A contact with the axe body instead of its Damager does no damage and turns the axe into
        // garbage with a Janitor. On the surface, only the Damager sticks the axe: it turns static
        // and its collider is disabled.
        Hit(flat, chest);
        Assert.True(chest.health == 4 && flat.GetComponent<Janitor>() && flat.gameObject.layer == LayerMask.NameToLayer("Garbage"));
        Transform surface = GameObject.Find("Surface").transform;
        Hit(flat, surface);
        Hit(wall.transform.Find("Damager"), surface);
        Assert.True(flat.rigidbody.bodyType == RigidbodyType2D.Dynamic && wall.rigidbody.bodyType == RigidbodyType2D.Static);
        Assert.True(!Col(wall).enabled && wall.GetComponent<Janitor>() && wall.gameObject.layer == LayerMask.NameToLayer("Garbage"));

        // At a fifth of its flight speed the blade neither damages nor sticks. At full speed it
        // takes the chest from 4 to 1 and sticks there with its collider off.
        Vector2 flight = blade.rigidbody.velocity;
        blade.rigidbody.velocity = flight / 5;
        StandIn.Frame();
        Hit(blade.transform.Find("Damager"), chest);
        Assert.True(chest.health == 4 && !blade.transform.parent);
        blade.rigidbody.velocity = flight;
        StandIn.Frame();
        Hit(blade.transform.Find("Damager"), chest);
        Assert.True(chest.health == 1 && blade.transform.parent == chest.transform && !Col(blade).enabled);

        // Breaking the chest with its last point frees the blade: it is unparented, dynamic and
        // collidable again, but remains on the Garbage layer.
        chest.Damage(chest.transform.position, 1);
        Assert.True(!blade.transform.parent && blade.rigidbody.bodyType == RigidbodyType2D.Dynamic && Col(blade).enabled);
        Assert.Equal(LayerMask.NameToLayer("Garbage"), blade.gameObject.layer);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Projectile_BulletsAndBreakables()
    {
        Play(Arms("Bottle", "Pulalker"));
        ManagerSettings.projectileMissChance = 0;
        Arm back = World.Player.backArm, front = World.Player.frontArm;
        Limb chest = Part(World.Enemy, "Chest");
        Projectile bottle = Fire(back);
        // The thrown bottle takes the chest from 4 to 2 and leaves active pieces one frame later.
        Hit(bottle, chest);
        StandIn.Frame();
        Assert.True(chest.health == 2 && !bottle && GameObject.Find("Bottle Piece 1").activeInHierarchy);

        back.GiveItem(Prefab("Bottle"));
        bottle = Fire(back);
        // A bullet breaks the thrown bottle in mid air. Two bullets on one kunai reverse its
        // flight only once, so its velocity equals minus the original.
        Hit(Fire(front), bottle);
        back.GiveItem(Prefab("Kunaidur"));
        Projectile kunai = Fire(back), first = Fire(front), second = Fire(front);
        Vector2 flight = kunai.rigidbody.velocity;
        Hit(first, kunai);
        Hit(second, kunai);
        StandIn.Frame();
        Assert.True(!bottle && !first && !second && kunai.hasReturned && kunai.rigidbody.velocity == -flight);

        // With miss chance 1, the shot moves to the Missed Projectile layer and sorting layer.
        ManagerSettings.projectileMissChance = 1;
        Projectile missed = Fire(front);
        Assert.Equal(LayerMask.NameToLayer("Missed Projectile"), missed.gameObject.layer);
        Assert.Contains("Missed Projectile", missed.GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void AI_Branches()
    {
        Play();
        ManagerSettings.aiAimingSpeed = 30;
        AI ai = ManagerGameplay.instance.ai;
        Character me = World.Player, enemy = World.Enemy;
        ai.WakeUp();
        enemy.backArm.GiveItem(Prefab("Rattatacker"));
        World.Run(1.5f);
        Assert.True(Shots(enemy.backArm.item).Length >= 2);
        enemy.backArm.GiveItem(Prefab("Pulalker"));
        enemy.frontArm.GiveItem(Prefab("Minipuffer"));
        World.Run(2.5f);
        Assert.True(Shots(enemy.backArm.item).Length > 0 && Shots(enemy.frontArm.item).Length > 0);

        // Every limb is marked as having hit the opponent. When the player drops items, the AI
        // drops its own, and exactly one limb has its flag cleared and gains x velocity.
        foreach (Limb limb in enemy.activeLimbs) limb.hasCollidedWithOpponentLimb = true;
        ai.hasDecidedToCopycatPlayerFlyingThisRound = true;
        me.DropItems();
        var before = enemy.activeLimbs.ToDictionary(l => l, l => l.rigidbody.velocity.x);
        StandIn.Frame();
        Assert.False(enemy.hasItems);
        Limb rammer = enemy.activeLimbs.Single(l => !l.hasCollidedWithOpponentLimb);
        Assert.True(rammer.rigidbody.velocity.x > before[rammer]);

        // After the player's defeat, every enemy body velocity changes by less than 0.01 over half
        // a second.
        me.Defeat();
        StandIn.Frame();
        var still = enemy.rigidbodies.Select(b => b.velocity).ToArray();
        World.Run(0.5f);
        Assert.All(enemy.rigidbodies.Select((b, i) => (b.velocity - still[i]).magnitude), d => Assert.True(d < 0.01f));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void ManagerData_SoulsByDifficulty()
    {
        Play();
        Character me = World.Player;
        ManagerData.souls = 3;
        // Resetting isDefeated lets Defeat run again on each pass. From 3 souls, difficulty 0
        // keeps 3, 1 leaves 2, 2 drops them to 0, and 1 at 0 stays at 0.
        int[] difficulty = { 0, 1, 2, 1 }, souls = { 3, 2, 0, 0 };
        for (int i = 0; i < difficulty.Length; i++)
        {
            PlayerPrefs.SetInt("Difficulty", difficulty[i]);
            me.isDefeated = false;
            me.Defeat();
            Assert.Equal(souls[i], ManagerData.souls);
        }

        // In the demo, a defeat leaves the 5 souls untouched.
        World.Start();
        World.Run(3);
        ManagerData.souls = 5;
        Object.FindObjectOfType<Character>().Defeat();
        Assert.Equal(5, ManagerData.souls);
    }
}
