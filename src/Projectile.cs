/*
 * A fired bullet or thrown object spawned by Item.Action, which sets its item, velocity and
 * collision-ignore rules in the same frame. Awake makes its own parts ignore each other and may
 * roll a miss that moves it to non-colliding layers. FixedUpdate caches heading and speed, which
 * the collision handler uses for knockback and the sticking threshold. Bullets damage limbs and
 * send a loose throwable back once. Stuckable throwables embed in limbs or the arena, and
 * everything else is broken or destroyed on impact. Resting projectiles get a Janitor, and
 * OnDestroy removes the root collider from the item's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Projectile :MonoBehaviour {

	public Item item;
	public Rigidbody2D rigidbody;
	Collider2D collider;
	SpriteRenderer[] spriteRenderers;
	public float knockback;
	[SerializeField] bool isStuckable;
	[SerializeField] bool isDestroyable;
	bool hasCollided;
	public bool hasReturned;
	float speed;
	Vector2 heading;
	[SerializeField] AudioClip[] collisionSounds;
	[SerializeField] AudioClip[] ricochetSounds;
	public float damage = 1;
	public float stuckDepth;

	void Awake () {
		rigidbody = GetComponent<Rigidbody2D> ();
		collider = GetComponent<Collider2D>();
		spriteRenderers = GetComponentsInChildren<SpriteRenderer> (true);

		isDestroyable = GetComponent<Disassembler> ();

		Collider2D[] colliders = GetComponentsInChildren<Collider2D> (true);
		foreach (Collider2D collider1 in colliders) {
			foreach (Collider2D collider2 in colliders) {
				Physics2D.IgnoreCollision (collider1, collider2);
			}
		}

		// A missed shot changes only layers and sorting, so it keeps flying but cannot hit on the
		// usual layers. Each sprite is drawn randomly in front of or behind the fighters.
		if (Random.value <= ManagerSettings.projectileMissChance) {
			Transform[] transforms = GetComponentsInChildren<Transform> (true);
			foreach (Transform mine in transforms) {
				mine.gameObject.layer = LayerMask.NameToLayer ("Missed Projectile");
			}
			foreach (SpriteRenderer sr in spriteRenderers) {
				if (Random.Range (0, 2) == 0) {
					sr.sortingLayerName = "Back Missed Projectile";
				} else {
					sr.sortingLayerName = "Front Missed Projectile";
				}
			}
			if (GetComponent<TrailRenderer>()) {
				// The trail follows the first sprite's randomly chosen layer.
				GetComponent<TrailRenderer> ().sortingLayerName = spriteRenderers [0].sortingLayerName;
			}
		}
	}

	void Start () {
		// Start runs after Action has added velocity, so the rotation matches the launch
		// direction. When moving left, 180 is added: velocity (-1, 0) gives 180 + 180, the same as
		// 0, and the negative scale.x set by Action makes the sprite face left.
		float angle = Mathf.Atan2 (rigidbody.velocity.y, rigidbody.velocity.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis (rigidbody.velocity.x < 0 ? angle + 180 : angle, Vector3.forward);
	}

	void OnBecameInvisible () {
		if (! GetComponent<Janitor> ()) {
			Destroy(gameObject);
		}
	}
	
	public void SetItem (Item item) {
		this.item = item;
	}

	/// <summary>
	/// Cached before each physics step, so the collision handler sees the approach direction and
	/// speed rather than the post-impact velocity.
	/// </summary>
	void FixedUpdate () {
		heading = rigidbody.velocity.normalized;
		speed = Mathf.Abs(rigidbody.velocity.magnitude);
	}

	void LateUpdate () {
		// A sleeping, unparented, non-static projectile is handed to Janitor once.
		if (!transform.parent && speed == 0f && rigidbody.IsSleeping() && rigidbody.bodyType != RigidbodyType2D.Static && ! GetComponent<Janitor>()) {
			gameObject.AddComponent<Janitor>();
		}

		// A throwable that has almost stopped moves to the missed layer and drops continuous
		// detection, so it no longer hits anyone.
		if (item.isThrowable && !transform.parent && speed > 0f && speed <= 0.1f) {
			Transform[] transforms = GetComponentsInChildren<Transform> (true);
			foreach (Transform mine in transforms) {
				mine.gameObject.layer = LayerMask.NameToLayer ("Missed Projectile");
			}
			rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
		}
    }

	void OnCollisionEnter2D (Collision2D collision) {
		// A throwable that has already stuck into something ignores further contacts.
		if (item.isThrowable && transform.parent) {
			return;
		}

		// Restores normal gravity on first contact, since a prefab may fly with another gravity
		// scale.
		if (rigidbody.gravityScale != 1) {
			rigidbody.gravityScale = 1;
		}

		if (collision.collider.tag == "Item") {
			// This local item is the one that was hit and shadows the field only inside this
			// block.
			Item item = collision.gameObject.GetComponent<Item> ();
			if (item.isDestroyable) {
				item.character.DropItem (item);
				item.GetComponent<Disassembler> ().Break ();
			}
		}

		if (!item.isThrowable) {
			if (collision.collider.tag == "Projectile" || collision.collider.tag == "Damager") {
				Projectile p = collision.gameObject.GetComponent<Projectile>();
				// A bullet hitting a loose thrown object breaks it if it is destroyable. Otherwise
				// hasReturned lets it bounce back only once: scale, spin and velocity are negated,
				// and collisions with the thrower's limbs and held items are turned back on so the
				// return can hit them.
				if (p.item.isThrowable && !p.transform.parent) {
					if (p.item.isDestroyable) {
						p.GetComponent<Disassembler>().Break();
					} else if (!p.hasReturned) {
						p.hasReturned = true;
						ManagerAudio.instance.MakeSound(ricochetSounds, transform.position);
						Vector3 scale = collision.transform.localScale;
						scale.x *= - 1;
						collision.transform.localScale = scale;
						collision.rigidbody.angularVelocity *= -1;
						collision.rigidbody.velocity *= -1;
						Collider2D[] colliders = p.GetComponentsInChildren<Collider2D>(true);
						foreach (Collider2D c in colliders) {
							if (p.item.character) {
								foreach (Limb limb in p.item.character.activeLimbs) {
									Collider2D lc = limb.GetComponent<Collider2D>();
									Physics2D.IgnoreCollision(c, lc, false);
								}
								if (p.item.character.backArm.item) {
									Physics2D.IgnoreCollision(c, p.item.character.backArm.item.GetComponent<Collider2D>(), false);
								}
								if (p.item.character.frontArm.item) {
									Physics2D.IgnoreCollision(c, p.item.character.frontArm.item.GetComponent<Collider2D>(), false);
								}
							}
						}
					}
				}
			}
		}

		if (collision.collider.tag == "Limb") {
			if (!item.isThrowable) {
				Limb l = collision.gameObject.GetComponent<Limb> ();
				l.Damage (transform.position, damage);
				collision.rigidbody.velocity += heading * ManagerSettings.projectilesKnockback;
			} else if (item.isThrowable && isStuckable && speed >= item.projectileVelocity / 2f && collision.otherCollider.tag == "Damager") {
				ManagerAudio.instance.MakeSound (collisionSounds, transform.position);
				Limb l = collision.gameObject.GetComponent<Limb> ();
				l.Damage (transform.position, damage);
				collision.rigidbody.velocity += heading * ManagerSettings.projectilesKnockback;
				foreach (Collider2D collider in GetComponentsInChildren<Collider2D>(true)) {
					collider.enabled = false;
				}
				rigidbody.bodyType = RigidbodyType2D.Static;
				transform.parent = collision.transform;
				// Places the embedded object relative to the limb's Skin child: one above the skin
				// if the skin draws above the limb, otherwise one below it.
				if (Tools.FindByRoughName (transform.parent, "Skin")) {
					Transform skin = Tools.FindByRoughName (transform.parent, "Skin");
					foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>()) {
						if (skin.GetComponent<SpriteRenderer> ().sortingOrder > transform.parent.GetComponent<SpriteRenderer>().sortingOrder) {
							sr.sortingOrder = skin.GetComponent<SpriteRenderer> ().sortingOrder + 1;
						} else {
							sr.sortingOrder = skin.GetComponent<SpriteRenderer> ().sortingOrder - 1;
						}
					}
				}
			} else if (item.isThrowable && !isStuckable) {
				Limb l = collision.gameObject.GetComponent<Limb> ();
				l.Damage (transform.position, damage);
				collision.rigidbody.velocity += heading * ManagerSettings.projectilesKnockback;
			} else if (item.isThrowable && isStuckable && collision.otherCollider.tag != "Damager" && !transform.parent) {
				Transform[] transforms = GetComponentsInChildren<Transform> (true);
				foreach (Transform mine in transforms) {
					mine.gameObject.layer = LayerMask.NameToLayer ("Garbage");
				}
				if (! GetComponent<Janitor> ()) {
					gameObject.AddComponent<Janitor> ();
				}
			}
		}

		if (collision.collider.tag == "Arena" && item.isThrowable && isStuckable) {
			// Only a hit with the Damager part embeds in the arena, but any arena contact turns
			// the object into garbage.
			if (collision.otherCollider.tag == "Damager") {
				foreach (Collider2D collider in GetComponentsInChildren<Collider2D>(true)) {
					collider.enabled = false;
				}
				rigidbody.bodyType = RigidbodyType2D.Static;
			}
			Transform[] transforms = GetComponentsInChildren<Transform> (true);
			foreach (Transform mine in transforms) {
				mine.gameObject.layer = LayerMask.NameToLayer ("Garbage");
			}
			if (! GetComponent<Janitor> ()) {
				gameObject.AddComponent<Janitor> ();
			}
		}

		// Any collision that got past the first check ends a non-stuckable projectile, including
		// hits on walls and other items.
		if (!isStuckable) {
			if (isDestroyable) {
				GetComponent<Disassembler>().Break();
			} else {
				Destroy (gameObject);
			}
		}
	}

	void OnDestroy () {
		// Removes only the root collider. Child colliders stay in the list and become null once
		// destroyed.
		item.allItemProjectilesColliders.Remove (collider);
	}
}
