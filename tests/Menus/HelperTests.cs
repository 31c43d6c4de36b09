/*
 * Checks the helper behaviours around the fighters: props breaking into pieces, the Janitor that
 * freezes idle loose bodies, screen-edge and background placement, the joystick arrow and name
 * finders, the soul that flies to the winner's gem, rope and skin followers, and the Tools search
 * and line-intersection functions. Tests share the World harness: they start a game, move objects
 * by setting positions and velocities, fake collisions with StandIn.Contact, then advance frames
 * or seconds before asserting. FastBody builds a throwaway dynamic box with a chosen velocity to
 * act as the other party in a collision or as a loose body.
 */
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Menus;

public class HelperTests : World
{
    /// <summary>
    /// Returns the collider so it can go straight to StandIn.Contact; tests reach the body again
    /// through attachedRigidbody.
    /// </summary>
    static Collider2D FastBody(Vector2 velocity)
    {
        GameObject ball = new GameObject("Ball");
        ball.AddComponent<Rigidbody2D>().velocity = velocity;
        return ball.AddComponent<BoxCollider2D>();
    }

    [Fact]
    public void PropBreaksIntoPiecesThatFreeze()
    {
        World.Play();
        Disassembler crate = Object.FindObjectsOfType<Disassembler>().First(d => d.name == "Crate");
        Collider2D box = crate.GetComponent<Collider2D>();
        // A hit at speed 5 leaves the crate whole while one at speed 12 destroys it, so the break
        // speed lies between the two.
        StandIn.Contact(box, FastBody(new Vector2(5, 0)));
        StandIn.Frame();
        Assert.True(crate);
        StandIn.Contact(box, FastBody(new Vector2(12, 0)));
        StandIn.Frame();
        // A destroyed Unity object converts to false, which is how the crate's removal is checked.
        Assert.False(crate);
        // The break is expected to leave pieces named Crate Piece 1 to 4 in the scene.
        Rigidbody2D[] pieces = Enumerable.Range(1, 4).Select(i => GameObject.Find("Crate Piece " + i).GetComponent<Rigidbody2D>()).ToArray();
        Assert.Contains(StandIn.OneShots(ManagerAudio.instance.soundsSource), c => c.name == "Crate Break");
        foreach (Rigidbody2D piece in pieces)
        {
            // Each piece must be unparented, carry an enabled Janitor and be moving or spinning;
            // zeroing its velocity then lets the Janitor see it as idle.
            Assert.Null(piece.transform.parent);
            Assert.True(piece.GetComponent<Janitor>().enabled);
            Assert.True(piece.velocity.magnitude > 0 || piece.angularVelocity != 0);
            piece.velocity = Vector2.zero;
        }
        // About 1.2 s of stillness makes each piece static with its collider off; after another
        // 1.2 s it is tinted gray and marked static.
        World.Run(1.2f);
        Assert.All(pieces, p => Assert.Equal(RigidbodyType2D.Static, p.bodyType));
        Assert.All(pieces, p => Assert.False(p.GetComponent<Collider2D>().enabled));
        World.Run(1.2f);
        Assert.All(pieces, p => Assert.Equal(Color.gray, p.GetComponent<SpriteRenderer>().color));
        Assert.All(pieces, p => Assert.True(p.gameObject.isStatic));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Disassembler_BreaksWhenItselfMovesFast()
    {
        World.Play();
        Disassembler crate = Object.FindObjectsOfType<Disassembler>().First(d => d.name == "Crate");
        // The crate itself falls at 12 against a still surface, showing its own speed can break it
        // too.
        crate.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -12);
        StandIn.Frame();
        StandIn.Contact(crate.GetComponent<Collider2D>(), GameObject.Find("Surface").GetComponent<Collider2D>());
        StandIn.Frame();
        Assert.False(crate);
        // Pieces keep the motion of the break: the first still falls faster than 6 units per
        // second.
        Assert.True(GameObject.Find("Crate Piece 1").GetComponent<Rigidbody2D>().velocity.y < -6);
    }

    [Fact]
    public void Janitor_WaitsForAnIdleLooseBody()
    {
        World.Play();
        Rigidbody2D loose = FastBody(new Vector2(1, 0)).attachedRigidbody;
        // Each test body gets a SpriteRenderer beside its Janitor.
        loose.gameObject.AddComponent<SpriteRenderer>();
        loose.gameObject.AddComponent<Janitor>();
        Rigidbody2D held = FastBody(Vector2.zero).attachedRigidbody;
        held.gameObject.AddComponent<SpriteRenderer>();
        held.gameObject.AddComponent<Janitor>();
        // Parented under the player, this body must never be frozen, keeping a dynamic type and an
        // enabled collider.
        held.transform.parent = World.Player.transform;
        World.Run(1.5f);
        // Stops for 0.6 s, moves for one frame, then stops again: still dynamic 0.6 s later but
        // static after 1.2 s, so one moving frame restarts the idle wait.
        loose.velocity = Vector2.zero;
        World.Run(0.6f);
        loose.velocity = new Vector2(1, 0);
        StandIn.Frame();
        loose.velocity = Vector2.zero;
        World.Run(0.6f);
        Assert.Equal(RigidbodyType2D.Dynamic, loose.bodyType);
        World.Run(0.6f);
        Assert.Equal(RigidbodyType2D.Static, loose.bodyType);
        Assert.Equal(RigidbodyType2D.Dynamic, held.bodyType);
        Assert.True(held.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void ScreenHelpers()
    {
        World.Play(() => PlayerPrefs.SetString("Language", "English"));
        // After setting the screen width to 2160, the edges sit 10 units left and right and 5 up
        // from the camera centre, and the background is scaled to (10, 5, 1) at the camera
        // position.
        StandIn.ScreenWidth = 2160;
        StandIn.Frame();
        Vector3 cam = Camera.main.transform.position;
        Assert.Equal(cam.x - 10, GameObject.Find("Left").transform.position.x, 3);
        Assert.Equal(cam.x + 10, GameObject.Find("Right").transform.position.x, 3);
        Assert.Equal(cam.y + 5, GameObject.Find("Top").transform.position.y, 3);
        Transform background = GameObject.Find("Background").transform;
        Assert.Equal(new Vector3(10, 5, 1), background.localScale);
        Assert.Equal(cam, background.position);

        // The arrow starts on the player's gem; with both axes held at 1 for 2 s it is expected
        // pinned to the top-right corner, 10 right and 5 up of the camera.
        Transform arrow = GameObject.Find("Joystick Arrow").transform;
        Assert.Equal(World.Player.gem.position, arrow.position);
        World.Player.DropItems();
        StandIn.Frame();
        StandIn.SetMousePosition(new Vector3(900, 300, 0));
        StandIn.PressMouse(0);
        CnInputManager.SetAxis("Horizontal", 1);
        CnInputManager.SetAxis("Vertical", 1);
        World.Run(2);
        CnInputManager.SetAxis("Horizontal", 0);
        CnInputManager.SetAxis("Vertical", 0);
        StandIn.ReleaseMouse(0);
        cam = Camera.main.transform.position;
        Assert.Equal(cam.x + 10, arrow.position.x, 3);
        Assert.Equal(cam.y + 5, arrow.position.y, 3);

        // The player's finder shows the self label in green at the gem's screen x; the enemy
        // finder shows the enemy's name.
        Text name = World.Find<CharacterFinder>("Player Finder").name.GetComponent<Text>();
        Assert.Equal("This is you", name.text);
        Assert.Equal(Color.green, name.color);
        Assert.Equal(Camera.main.WorldToScreenPoint(World.Player.gem.position).x, name.transform.position.x, 3);
        Assert.Equal("Dolly", World.Find<CharacterFinder>("Enemy Finder").name.GetComponent<Text>().text);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Soul_FliesToTheOpponentsGemAndHidesTheDefeatedName()
    {
        World.Play();
        Transform gem = World.Player.gem;
        // Breaking the enemy's gem spawns a cyan Soul aimed at the player's gem and hides the
        // enemy's finder name; the next arena stays not ready meanwhile.
        World.BreakGem(World.Enemy);
        StandIn.Frame();
        Soul soul = Object.FindObjectOfType<Soul>();
        Assert.Equal(gem, soul.target);
        Assert.Equal(Color.cyan, soul.GetComponent<ParticleSystem>().main.startColor.color);
        Assert.False(World.Find<CharacterFinder>("Enemy Finder").name.gameObject.activeSelf);
        Assert.False(ManagerGameplay.instance.isReadyForNextArena);
        // After 2.5 s the soul is within 0.1 of the gem and has stopped emitting, the souls label
        // reads 1, the gem animator is in its default state, the arena is ready and the first-soul
        // flag is saved.
        World.Run(2.5f);
        Assert.True(Vector2.Distance(soul.transform.position, gem.position) < 0.1f);
        Assert.False(soul.GetComponent<ParticleSystem>().emission.enabled);
        Assert.Equal("1", World.Find<UIGameplay>("Gameplay").souls.text);
        Assert.Equal("New State 0", StandIn.AnimatorState(gem.GetComponent<Animator>()));
        Assert.True(ManagerGameplay.instance.isReadyForNextArena);
        Assert.Equal(1, PlayerPrefs.GetInt("Collected First Soul"));
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Rope_TurnsTowardItsEnd()
    {
        World.Play();
        Transform rope = World.Enemy.gem.parent.Find("Rope");
        // A (0.6, 0.8) move is a unit-length offset; the rope's local y axis, flipped when its y
        // scale is negative, must then point at its end within 0.01.
        rope.parent.position += new Vector3(0.6f, 0.8f, 0);
        StandIn.Frame();
        Vector3 toEnd = (rope.GetComponent<Rope>().ropeEnd.position - rope.position).normalized;
        Vector3 axis = rope.rotation * new Vector3(0, Mathf.Sign(rope.localScale.y), 0);
        Assert.True((axis - toEnd).magnitude < 0.01f);
    }

    [Fact]
    public void Rope_AndSkinUprighter_FollowTheLimbs()
    {
        World.Play();
        Transform head = World.Enemy.gem.parent;
        Transform rope = head.Find("Rope");
        SpriteRenderer ropeSprite = rope.GetComponent<SpriteRenderer>();
        // The rope end hangs under the head's parent, so moving the head stretches the rope, and
        // the sprite stays hidden while the head is at rest.
        Assert.Equal(head.parent, rope.GetComponent<Rope>().ropeEnd.parent);
        Assert.False(ropeSprite.enabled);
        // One unit right shows the rope with y scale 1, two left (net one left) flips it to -1,
        // and returning to the start hides it.
        head.position += new Vector3(1, 0, 0);
        StandIn.Frame();
        Assert.True(ropeSprite.enabled);
        Assert.Equal(1f, rope.localScale.y, 3);
        head.position += new Vector3(-2, 0, 0);
        StandIn.Frame();
        Assert.Equal(-1f, rope.localScale.y, 3);
        head.position += new Vector3(1, 0, 0);
        StandIn.Frame();
        Assert.False(ropeSprite.enabled);

        // While parented, the chest skin is put back to its stored local position and identity
        // rotation each frame; once unparented it stays where it is placed.
        Transform skin = World.Player.chest.Find("Chest Skin");
        Vector3 rest = skin.localPosition;
        skin.localPosition += new Vector3(0.3f, 0.2f, 0);
        skin.localRotation = Quaternion.Euler(0, 0, 40);
        StandIn.Frame();
        Assert.Equal(rest, skin.localPosition);
        Assert.Equal(Quaternion.identity, skin.localRotation);
        skin.parent = null;
        skin.position = new Vector3(7, 7, 0);
        StandIn.Frame();
        Assert.Equal(new Vector3(7, 7, 0), skin.position);
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void Tools_FindByNameAndIntersect()
    {
        World.Play();
        Transform root = World.Player.transform;
        // FindByExactName searches the whole hierarchy below the root but matches only whole
        // names, so Skin finds nothing though 19 names contain it.
        Assert.Equal(World.Player.gem.parent, Tools.FindByExactName(root, "Head"));
        Transform face = Tools.FindByExactName(root, "Face Skin");
        Assert.Equal(World.Player.gem.parent.Find("Face Skin"), face);
        Assert.Null(Tools.FindByExactName(root, "Skin"));
        Assert.Equal(19, Tools.FindAllByRoughName(root, "Skin").Count);
        // An inactive object is skipped by default and found when true is passed, giving 18
        // against 19 rough matches.
        face.gameObject.SetActive(false);
        Assert.Null(Tools.FindByExactName(root, "Face Skin"));
        Assert.Equal(face, Tools.FindByExactName(root, "Face Skin", true));
        Assert.Equal(18, Tools.FindAllByRoughName(root, "Skin").Count);
        Assert.Equal(19, Tools.FindAllByRoughName(root, "Skin", true).Count);
        // FindByRoughName returns the first name containing the text, here Hips Skin; text found
        // nowhere gives null or an empty list.
        Assert.Equal("Hips Skin", Tools.FindByRoughName(root, "Skin").name);
        Assert.Equal(face, Tools.FindByRoughName(root, "Face S", true));
        Assert.Null(Tools.FindByRoughName(root, "Wing"));
        Assert.Empty(Tools.FindAllByRoughName(root, "Wing"));
        // The square's diagonals meet at (1,1); the second pair, y=x and x=3, meet at (3,3) beyond
        // all given points, so the lines count as unbounded.
        Assert.Equal(new Vector2(1, 1), Tools.GetIntersectionPoint(new Vector2(0, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0)));
        Assert.Equal(new Vector2(3, 3), Tools.GetIntersectionPoint(new Vector2(0, 0), new Vector2(1, 1), new Vector2(3, 0), new Vector2(3, 1)));
    }
}
