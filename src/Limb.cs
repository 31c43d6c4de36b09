/*
 * Manages one body part of a fighting character: its health, the hits it deals to other limbs, and
 * its breakup. Update caps speed, keeps a quarter of the velocity for slice pieces, fades a
 * deactivated limb to gray and runs the hit cooldown. A collision with a Limb-tagged collider
 * damages the other limb only when this one is faster. Damage deepens the cracks overlay until
 * health runs out, then DestroyLimb sheds stuck projectiles and skins, detaches child limbs,
 * deactivates limbs cut off from the gem and, for a vital limb, defeats the character. Deactivate
 * removes the limb from the character's lists and the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections;

public class Limb : MonoBehaviour
{
    // Components
    public Character character;
    public Rigidbody2D rigidbody;
    new Collider2D collider;
    SpriteRenderer spriteRenderer;
    SpriteRenderer cracksSpriteRenderer;
    Color initialColor;
    float colorFadeTimer;

    // Movement
    public float health;
    public float speed;
    Vector2 someOfVelocity;

    // States
    public bool isVital;
    public bool isDeactivated;
    public bool hasCollidedWithOpponentLimb;
    bool hasCollided;
    float damageTimer = 0.2f;
    float damageDelay = 0.2f;

    // SFX
    [SerializeField] AudioClip[] damageSounds;
    [SerializeField] AudioClip[] collisionSounds;
    [SerializeField] AudioClip[] destructionSounds;
    [SerializeField] AudioClip[] gemBreakSounds;
    public float minSpeedToPlayCollisionSound = 5;

    // SETUP
    // -------------------------------------------------------------------------
    void Awake()
    {
        // Every limb starts at the shared ManagerSettings value, which Damage also treats as the
        // maximum when computing crack opacity.
        health = ManagerSettings.characterLimbHealth;
        rigidbody = GetComponent<Rigidbody2D>();
        collider = GetComponent<Collider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        initialColor = spriteRenderer.color;
        // The cracks overlay copies this sprite's sorting layer so both draw in the same layer.
        cracksSpriteRenderer = Tools.FindByRoughName(transform, "Cracks").GetComponent<SpriteRenderer>();
        cracksSpriteRenderer.sortingLayerName = spriteRenderer.sortingLayerName;
    }
    void Start()
    {
        // CAMERA
        if (!character.isCustomizeable)
        {
            // Only limbs of characters that are not customizeable are followed by the camera;
            // RemoveFromCamera and OnDisable take them off again.
            ProCamera2D.Instance.AddCameraTarget(transform, 1, 1, 0, new Vector2());
        }
    }

    // TICK
    // -------------------------------------------------------------------------
    void Update()
    {

        // LIMIT SPEED
        rigidbody.velocity = Vector2.ClampMagnitude(rigidbody.velocity, 35);

        // MOVEMENT
        someOfVelocity = rigidbody.velocity / 4;
        // speed is read after the 35-unit cap, and both the collision sound and the damage checks
        // compare against it.
        speed = rigidbody.velocity.magnitude;

        // STATES
        if (isDeactivated && colorFadeTimer < 1)
        {
            colorFadeTimer += Time.deltaTime;
            // colorFadeTimer is the lerp factor, so the fade to gray takes about one second and
            // stops once the timer reaches 1.
            spriteRenderer.color = Color.Lerp(initialColor, Color.gray, colorFadeTimer);
            foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
            {
                // Crack overlays and Item-tagged sprites keep their own colors; every other child
                // sprite copies the fading color.
                if (sprite.name.Contains("Cracks") || sprite.tag == "Item")
                {
                    continue;
                }
                sprite.color = spriteRenderer.color;
            }
        }

        // Decrement damage timer
        if (damageTimer > 0 && damageTimer < damageDelay)
        {
            // The timer counts down only while strictly between 0 and damageDelay, so it rests at
            // damageDelay until a hit pushes it below, then runs down to 0 or less and stays
            // there.
            damageTimer -= Time.deltaTime;
        }
    }

    // COLLISIONS
    // -------------------------------------------------------------------------
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Tutorial AI limbs knockability fix
        if (ManagerGameplay.instance.isTutorial && character.GetComponent<AI>() && !character.GetComponent<AI>().isAwake)
            return;

        // FX
        if (collision.collider.tag == "Arena" && speed >= minSpeedToPlayCollisionSound)
        {
            // The impact sound plays only against Arena colliders at or above
            // minSpeedToPlayCollisionSound, 5 by default.
            ManagerAudio.instance.MakeSound(collisionSounds, transform.position);
        }
        if (collision.collider.tag == "Limb")
        {
            // Set for any Limb-tagged collider, before the speed and defeat checks; Deactivate
            // clears it.
            hasCollidedWithOpponentLimb = true;
        }

        // DAMAGE
        if (character.isDefeated || speed < ManagerSettings.characterLimbSpeedToDoDamage)
        {
            // From here on a hit counts only if this character is still standing and the limb
            // moves at least the damage speed from ManagerSettings.
            return;
        }
        switch (collision.collider.tag)
        {
            // Damage limb
            case "Limb":

                // Implements timer
                if (damageTimer <= 0)
                    damageTimer = damageDelay;

                // Worked through with a 0.2 delay: the timer starts at 0.2, so the first hit
                // passes; the subtraction after the hit drops it to, say, 0.18, which blocks
                // further hits while Update counts it down; once it is 0 or below, the next hit
                // resets it to 0.2 and passes. So hits land at most about once per 0.2 seconds.
                if (damageTimer != damageDelay)
                    return;

                Limb otherLimb = collision.collider.GetComponent<Limb>();
                // Only the faster limb deals damage; at equal speeds neither does. The struck limb
                // is also pushed along this limb's direction of travel by the extra knockback
                // value.
                if (speed > otherLimb.speed)
                {
                    otherLimb.rigidbody.velocity += rigidbody.velocity.normalized * ManagerSettings.characterLimbAdditionalKnockBackForce;
                    // Chips appear at the first contact point, or at the other collider's position
                    // when no contacts are reported.
                    Vector2 chipsPosition = collision.contacts.Length > 0 ? collision.contacts[0].point : (Vector2) collision.transform.position;
                    otherLimb.Damage(chipsPosition, 1);
                }


                // This starts the cooldown, and it also runs when this limb was the slower one.
                damageTimer -= Time.deltaTime;
                break;
        }
    }

    // DAMAGE
    // -------------------------------------------------------------------------
    public void Damage(Vector2 chipsPosition, float damage = 0)
    {
        // Every call ragdolls the character first, even one that deals no damage.
        character.Ragdoll();

        // Break limb
        if (health - damage > 0)
        {
            // Health above zero after the hit keeps the limb: with 1 damage, health 2 becomes 1,
            // while health 1 goes to the destroy branch. With the default damage of 0, a healthy
            // limb only gets the sound, the chips and the cracks.
            ManagerAudio.instance.MakeSound(damageSounds, transform.position);
            health -= damage;
            GameObject chipsParticles = Instantiate(character.chipsParticlesPrefab);
            // LookRotation around the forward axis turns the particles' up axis to point from the
            // limb's centre toward the hit point.
            chipsParticles.transform.rotation = Quaternion.LookRotation(Vector3.forward, chipsPosition - (Vector2) transform.position);
            chipsParticles.transform.position = chipsPosition;
            cracksSpriteRenderer.enabled = true;
            Color cracksColor = cracksSpriteRenderer.color;
            // Crack opacity is the share of health lost: with a maximum of 4 and health 3 left,
            // alpha is 0.25.
            cracksColor.a = 1 - (health / ManagerSettings.characterLimbHealth);
            cracksSpriteRenderer.color = cracksColor;
        }

        // Destroy limb && deactivate
        else
        {
            health = 0;
            DestroyLimb();
        }
    }

    // METHODS
    // -------------------------------------------------------------------------
    public void DestroyLimb()
    {
        // Projectiles and skins are unparented before this limb is disabled at the end, so they
        // are not deactivated along with it.
        ManagerAudio.instance.MakeSound(destructionSounds, transform.position);

        // Deactivate and slice projectiles
        foreach (Projectile projectile in GetComponentsInChildren<Projectile>())
        {
            foreach (Transform transf in projectile.GetComponentsInChildren<Transform>(true))
            {
                // Every transform of a stuck projectile, inactive ones included, moves to the
                // Garbage layer.
                transf.gameObject.layer = LayerMask.NameToLayer("Garbage");
            }

            projectile.transform.parent = null;

            // Become a dynamic rigidbody and add some explosion force

            projectile.rigidbody.bodyType = RigidbodyType2D.Dynamic;

            float explosionForce = ManagerSettings.stuckThrowablesSpreadExplosionForceAfterLimbDestroyed;
            // Each freed projectile gets a random push of up to the spread force per axis, and
            // spin of up to 1000 times that value.
            projectile.rigidbody.velocity += new Vector2(Random.Range(-explosionForce, explosionForce), Random.Range(-explosionForce, explosionForce));
            projectile.rigidbody.angularVelocity += Random.Range(-explosionForce, explosionForce) * 1000;

            // The projectile's colliders, including ones on inactive objects, are switched on for
            // it as loose debris.
            foreach (Collider2D col in projectile.GetComponentsInChildren<Collider2D>(true))
            {
                col.enabled = true;
            }
        }
        // Slice skin
        int ammount = ManagerSettings.characterLimbSpriteSlicesAmount;
        float forceRange = ManagerSettings.characterLimbSpriteExplosionForce;
        List<SpriteSlicer2DSliceInfo> slicesInfo = new List<SpriteSlicer2DSliceInfo>();
        // Skins without a sprite stay attached; each other skin is unparented, made non-kinematic,
        // grayed, moved to the Inactive Limb layer and split into pieces.
        foreach (Transform skin in Tools.FindAllByRoughName(this.transform, "Skin"))
        {
            // Ignore null skins
            if (skin.GetComponent<SpriteRenderer>().sprite)
            {

                // Dissaemble skin
                skin.transform.parent = null;
                skin.GetComponent<Rigidbody2D>().isKinematic = false;
                skin.GetComponent<SpriteRenderer>().color = Color.gray;
                skin.GetComponent<SpriteRenderer>().sortingLayerName = "Inactive Limb";

                // Slice Skin
                SpriteSlicer2D.ExplodeSprite(skin.gameObject, ammount, forceRange, true, ref slicesInfo);

                // As slicing doesn't do much by itself, add limb velocity to make it feel more intended
                foreach (SpriteSlicer2DSliceInfo piece in slicesInfo)
                {
                    foreach (GameObject obj in piece.ChildObjects)
                    {
                        // someOfVelocity is a quarter of the limb's last capped velocity from
                        // Update.
                        obj.GetComponent<Rigidbody2D>().velocity += someOfVelocity;
                    }
                }
            }
        }

        // Detach children limbs if it has them
        List<HingeJoint2D> joints = GetComponentsInChildren<HingeJoint2D>().ToList();
        foreach (HingeJoint2D joint in joints)
        {
            // Only joints on direct children are released, and those limbs are reparented to the
            // character root.
            if (joint.transform.parent == transform)
            {
                joint.enabled = false;
                joint.transform.parent = character.transform;
            }
        }

        // Deactivate sub limbs in case this was a vital limb, but gem is safe
        foreach (Limb limb in character.transform.GetComponentsInChildren<Limb>())
        {
            // A limb hanging straight off the character root with no Gem child counts as cut off
            // from the core, so it and every limb under it go inactive. This includes the children
            // reparented just above.
            if (limb.transform.parent == character.transform && !Tools.FindByExactName(limb.transform, "Gem"))
            {
                foreach (Limb sublimb in limb.GetComponentsInChildren<Limb>())
                {
                    sublimb.Deactivate();
                }
            }
        }

        // Break gem if it's a vital limb
        if (isVital)
        {

            // Spawn soul
            if (!ManagerGameplay.instance.isDemo)
            {
                // In demo mode no soul is spawned, but the character is still defeated.
                GameObject soul = Instantiate(character.soulPrefab, transform.position, Quaternion.identity);
                soul.GetComponent<Soul>().SetTargetAndColor(character);
            }

            // Deactivate limbs
            foreach (Limb limb in character.transform.GetComponentsInChildren<Limb>())
            {
                // Deactivate returns early for limbs that are already inactive, so calling it on
                // every limb here and again below repeats no work.
                limb.Deactivate();
            }

            // Defeat
            character.Defeat();
        }

        // Finally deactivate limb 
        Deactivate();
        spriteRenderer.color = Color.gray;

        // Then after deactivating, slice it
        SpriteSlicer2D.ExplodeSprite(this.gameObject, ammount, forceRange, false, ref slicesInfo);

        // As slicing doesn't do much by itself, add limb velocity to make it feel more intended
        foreach (SpriteSlicer2DSliceInfo piece in slicesInfo)
        {
            foreach (GameObject obj in piece.ChildObjects)
            {
                obj.GetComponent<Rigidbody2D>().velocity += someOfVelocity;
                // Slice pieces are unparented before the limb is disabled, so they stay active.
                obj.transform.parent = null;
            }
        }

        this.gameObject.SetActive(false);

    }
    void Deactivate()
    {

        // Fit limb as inactive, without further code execution

        if (isDeactivated)
            return;

        // Setting the flag first makes any later call stop at the guard.
        isDeactivated = true;
        hasCollidedWithOpponentLimb = false;

        // Position
        foreach (Transform sublimb in GetComponentsInChildren<Transform>())
        {
            SpriteRenderer[] allSprites = GetComponentsInChildren<SpriteRenderer>(true);
            foreach (SpriteRenderer sprite in allSprites)
            {
                if (sprite.tag == "Item")
                {
                    continue;
                }

                // The chained assignment also moves the cracks overlay to the Inactive Limb
                // sorting layer; Item-tagged sprites keep theirs.
                sprite.sortingLayerName = cracksSpriteRenderer.sortingLayerName = "Inactive Limb";
            }

            // An inactive limb no longer collides with the top and side screen boundaries.
            Physics2D.IgnoreCollision(collider, ScreenBoundaries.topCollider);
            Physics2D.IgnoreCollision(collider, ScreenBoundaries.leftCollider);
            Physics2D.IgnoreCollision(collider, ScreenBoundaries.rightCollider);

            // Character camera target
            StartCoroutine("RemoveFromCamera", 0.5f);
        }

        // Character lists
        character.activeLimbs.Remove(this);
        // Leaving activeLimbs also ends a Player drag on this limb, because Drag drops a grabbed
        // limb once it is missing from that list.
        character.rigidbodies.Remove(GetComponent<Rigidbody2D>());
        character.colliders.Remove(GetComponent<Collider2D>());
        character.backArm.rigidbodies.Remove(GetComponent<Rigidbody2D>());
        character.frontArm.rigidbodies.Remove(GetComponent<Rigidbody2D>());
        character.joints.Remove(GetComponent<HingeJoint2D>());
        gameObject.layer = LayerMask.NameToLayer("Inactive Limb");
    }
    /// <summary>
    /// Deactivate starts this by name with 0.5, so a deactivated limb stays framed by the camera
    /// for half a second before it is removed.
    /// </summary>
    IEnumerator RemoveFromCamera(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        OnDisable();
    }
    void OnDisable()
    {
        // Removing from camera
        try
        {
            // Removal runs only while a camera instance exists, and any exception from it is
            // ignored; the coroutine above also calls this method directly.
            if (ProCamera2D.Instance != null)
            {
                ProCamera2D.Instance.RemoveCameraTarget(transform, 0);
            }
        }
        catch { }
    }
}
