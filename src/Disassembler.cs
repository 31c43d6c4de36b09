/*
 * Turns a whole object into loose pieces when it is hit hard enough. Awake caches every
 * Rigidbody2D and Collider2D under it, makes those colliders ignore one another and gives each
 * piece a disabled Janitor. FixedUpdate records this body's speed. When either this body or the
 * body it hits moves faster than firmness, Break frees and launches the pieces, enables their
 * Janitors, plays a sound and destroys this object.
 */
using UnityEngine;

public class Disassembler : MonoBehaviour
{
    // bunch of rigidbodies that turns on when breaking
    Rigidbody2D body;
    Rigidbody2D[] garbage;
    Collider2D[] garbageColliders;
    [SerializeField] AudioClip[] destructionSounds;

    // firmness to trigger breaking
    [SerializeField] private float firmness;
    float garbageVelocity = 5;
    float garbageAngularVelocity = 2500;
    float speed;

    // reward
    [SerializeField] Transform tokensSpawnPoint;
    [SerializeField] int amountOfTokens;

    // stuff
    bool ignoreFirstCollision;

    // SETUP
    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        garbage = GetComponentsInChildren<Rigidbody2D>(true);
        garbageColliders = GetComponentsInChildren<Collider2D>(true);
        foreach (Collider2D a in garbageColliders)
        {
            foreach (Collider2D b in garbageColliders)
            {
                Physics2D.IgnoreCollision(a, b);
            }
        }
        // Starting at 1 passes over the first entry, which is this object's own Rigidbody2D; Break
        // skips it the same way.
        for (int i = 1; i < garbage.Length; i++)
        {
            Janitor janitor = garbage[i].gameObject.AddComponent<Janitor>();
            janitor.enabled = false;
        }
    }

    // TICK
    void FixedUpdate()
    {
        // Speed is stored in the physics step, so a collision compares against the value recorded
        // before that step's contact response.
        speed = body.velocity.magnitude;
    }

    // COLLISION
    void OnCollisionEnter2D(Collision2D collision)
    {
        // if I smash into something and it's stronger than me
        if (ignoreFirstCollision)
        {
            ignoreFirstCollision = true;
            return;
        }
        // A collider with no rigidbody counts as still. With firmness 10, a hit at own speed 12
        // breaks this object, and so does being struck at 12 while moving at 4.
        float collisionVelocity = collision.rigidbody ? collision.rigidbody.velocity.magnitude : 0;
        if (speed > firmness || collisionVelocity > firmness)
        {
            Break();
        }
    }

    // METHODS
    public void Break()
    {
        for (int i = 1; i < garbage.Length; i++)
        {
            garbage[i].transform.parent = null;
            garbage[i].gameObject.SetActive(true);
            // Each piece keeps the parent's motion plus up to ±5 per axis of velocity noise and
            // ±2500 of spin.
            Vector2 randomNoise = new Vector2(GetRandomValueFor(garbageVelocity), GetRandomValueFor(garbageVelocity));
            garbage[i].velocity += body.velocity + randomNoise;
            garbage[i].angularVelocity += body.angularVelocity + GetRandomValueFor(garbageAngularVelocity);
            garbage[i].GetComponent<Janitor>().enabled = true;
        }

        ManagerAudio.instance.MakeSound(destructionSounds, transform.position);
        Destroy(gameObject);
    }


    float GetRandomValueFor(float value)
    {
        return Random.Range(-value, value);
    }


}
