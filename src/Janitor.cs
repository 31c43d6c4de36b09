/*
 * Recycles debris such as casings, dropped items and spent projectiles. While the object has no
 * parent, it counts how long the body moves slower than 0.1. After ManagerSettings.garbageLifetime
 * it freezes the body as static and disables its colliders. It then fades the sprite toward gray
 * over one second and marks the object static. Objects going off screen are destroyed outright in
 * scene index 1.
 */
using UnityEngine;

public class Janitor : MonoBehaviour {

    Rigidbody2D rigidbody;
    Collider2D[] colliders;
    SpriteRenderer spriteRenderer;
    Color initialSpriteColor;
    float speed;
    float idleTimer;
    float colorLerpTimer;

	void Awake () {
        rigidbody = GetComponent<Rigidbody2D> ();
        colliders = GetComponentsInChildren<Collider2D> (true);
        spriteRenderer = GetComponent<SpriteRenderer> ();
        initialSpriteColor = spriteRenderer.color;
		spriteRenderer.sortingLayerName = "Garbage";
	}

    void OnBecameInvisible () {
		if (ManagerScene.instance.currentSceneIndex == 1) {
			Destroy (gameObject);
		}
    }

    void Update () {
        speed = rigidbody.velocity.magnitude;

        // A parented object, such as a projectile stuck in a limb, moves with its parent and is
        // never frozen here.
        if (transform.parent) {
            return;
        }

        if (rigidbody.bodyType != RigidbodyType2D.Static) {
            if (speed < .1f) {
                if (idleTimer < ManagerSettings.garbageLifetime) {
                    idleTimer += Time.deltaTime;
                } else {
                    rigidbody.bodyType = RigidbodyType2D.Static;
                    foreach (Collider2D mine in colliders) {
                        mine.enabled = false;
                    }
                }
            } else {
                // Any movement restarts the idle countdown, so a piece that is knocked again gets
                // a full lifetime.
                idleTimer = 0;
            }
        } else {
            if (colorLerpTimer < 1f) {
                colorLerpTimer += Time.deltaTime;
                // Lerp clamps t at 1, so after one second the sprite is fully gray and the next
                // branch runs once.
                spriteRenderer.color = Color.Lerp (initialSpriteColor, Color.gray, colorLerpTimer);
            } else if (! gameObject.isStatic) {
				spriteRenderer.sortingLayerName = "Garbage";
				gameObject.isStatic = true;
            }
        }
    }
}
