/*
 * Drives one held or loose item, either a firearm or a throwable. Awake caches the Muzzle, Ejector
 * and Grip children, the body and all child colliders. SetOwnerAndSortingOrder links the item to a
 * character after it has been put in an arm. Action fires it: it plays a sound, and for
 * non-throwables it ejects a container and flashes the muzzle. It then spawns projectilesPerShot
 * projectiles, splits their damage and sets which colliders ignore each other. Drop and
 * MakeInactive turn the item into loose garbage. The colliders of fired projectiles are kept in
 * allItemProjectilesColliders, and each Projectile removes its own entry when destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item :MonoBehaviour {

	/// <summary>
	/// Null while the item lies loose; LateUpdate, OnCollisionEnter2D and Action each branch on it.
	/// </summary>
	[HideInInspector] public Character character;
	[HideInInspector] public Transform muzzle;
	[HideInInspector] public Transform ejector;
	[HideInInspector] public Transform grip;
	public SpriteRenderer muzzleFlash;
	/// <summary>
	/// Base scale captured in Awake, so each shot randomizes the flash from this value instead of
	/// compounding the previous shot's scale.
	/// </summary>
	Vector3 muzzleOriginalScale;
	/// <summary>
	/// Grows with every shot. Destroyed child colliders can linger as null entries, which is why
	/// the pairwise loop in Action checks for null.
	/// </summary>
	public List<Collider2D> allItemProjectilesColliders;
	[HideInInspector] public Rigidbody2D rigidbody;
	Collider2D[] itemColliders;
	SpriteRenderer spriteRenderer;
	public int projectilesPerShot;
	public float spreadAngle;
	public bool isWeapon;
	public bool isTwoHanded;
	public bool isAutomatic;
	public bool isThrowable;
	public bool isOneThrowThrowable;
	public bool isDestroyable;
	/// <summary>
	/// Set on the first loose collision and never cleared here, so the self-fire chance is rolled
	/// at most once per item instance.
	/// </summary>
	bool hasHitSurface;
	public GameObject projectilePrefab;
	public GameObject containerPrefab;
	public float projectileVelocity;
	[SerializeField] float containerVelocity;
	[SerializeField] float containerAngularVelocity;
	public float recoilForce;
	[SerializeField] AudioClip actionSound;
	[SerializeField] AudioClip misfireSound;
	[SerializeField] AudioClip[] collisionSounds;
	/// <summary>
	/// Range for the random spin, in degrees per second, given to a thrown projectile.
	/// </summary>
	public float throwableMinAngularVelocity = 750;
	public float throwableMaxAngularVelocity = 3500;

	void Awake () {
		// Only non-throwable weapons use muzzleFlash, and it must be assigned in the inspector for
		// them.
		if (isWeapon && ! isThrowable) {
			muzzleFlash.enabled = false;
			muzzleOriginalScale = muzzleFlash.transform.localScale;
		}

		// Snaps a pre-parented item onto its holder's origin.
		if (transform.parent) {
			transform.localPosition = Vector2.zero;
			transform.localRotation = Quaternion.identity;
		}

		muzzle = transform.Find ("Muzzle");
		ejector = transform.Find ("Ejector");
		grip = transform.Find ("Grip");
		rigidbody = GetComponent<Rigidbody2D> ();
		itemColliders = GetComponentsInChildren<Collider2D> (true);
		spriteRenderer = GetComponent<SpriteRenderer> ();
		// Overrides any inspector value: the item counts as destroyable exactly when it has a
		// Disassembler.
		isDestroyable = GetComponent<Disassembler> ();
	}

	/// <summary>
	/// Action deactivates throwables with SetActive(false), so this runs again each time a held
	/// throwable reappears, keeping it from hitting its owner's body.
	/// </summary>
	void OnEnable () {
		if (character && isThrowable) {
			foreach (Collider2D itemCollider in itemColliders) {
				foreach (Collider2D characterCollider in character.colliders) {
					Physics2D.IgnoreCollision (itemCollider, characterCollider);
				}
			}
		}
	}

	/// <summary>
	/// Re-pins the item to the hand after animation and physics have moved things this frame.
	/// </summary>
	void LateUpdate () {
		if (character) {
			transform.localPosition = Vector2.zero;
			transform.localRotation = Quaternion.identity;
		}
	}

	void OnCollisionEnter2D (Collision2D collision) {
		if (character || hasHitSurface) {
			return;
		}

		hasHitSurface = true;

		// A loose weapon may go off by itself; Action's unowned branch then kicks it back.
		if (isWeapon && ! isThrowable && Random.value <= ManagerSettings.weaponShootsWithoutOwnerChance) {
			Action ();
		}
	}

	/// <summary>
	/// Precondition: the item must already be assigned to backArm.item or frontArm.item. Otherwise
	/// a one-handed item keeps its old sorting order.
	/// </summary>
	public void SetOwnerAndSortingOrder (Character character) {
		this.character = character;
		if (isTwoHanded) {
			// Two-handed items sit just under the front hand, so if the hand's order is 10 the
			// item gets 9.
			spriteRenderer.sortingOrder = this.character.frontHand.GetComponent<SpriteRenderer> ().sortingOrder - 1;
		} else {
			if (this.character.backArm.item == this) {
				spriteRenderer.sortingOrder = this.character.backUpperArm.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder + 1;
			}
			if (this.character.frontArm.item == this) {
				spriteRenderer.sortingOrder = this.character.frontHand.GetComponent<SpriteRenderer> ().sortingOrder - 1;
			}
		}

		if (!character.isPlayer) {
			spriteRenderer.sortingLayerName = "AI Limb";
		}

		if (isWeapon && ! isThrowable) {
			muzzleFlash.sortingOrder = spriteRenderer.sortingOrder;
		}

		// Multiplies rather than assigns. An item with scale.x 1 held by a character whose hips.x
		// is -1 becomes -1, and a second call on the same mirrored owner flips it back.
		transform.localScale = new Vector3 (transform.localScale.x * Mathf.Sign (character.hips.localScale.x), transform.localScale.y, transform.localScale.z);
	}

	public void Action () {
		// Runs on every call, including an unowned misfire from OnCollisionEnter2D.
		ManagerAudio.instance.MakeSound (new AudioClip[] { actionSound }, transform.position);

		List<Collider2D> newProjectileColliders = new List<Collider2D> ();

		if (! isThrowable) {
			if (ManagerSettings.isShakingEnabled) {
				Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.Shake (0);
			}

			// The ejected container gets a Janitor at once, so it is cleaned up like other debris.
			GameObject container = Instantiate (containerPrefab, ejector.transform.position, ejector.transform.rotation);
			container.AddComponent<Janitor> ();
			Collider2D[] containerColliders = container.GetComponentsInChildren<Collider2D> (true);
			foreach (Collider2D mine in containerColliders) {
				foreach (Collider2D itemCollider in itemColliders) {
					Physics2D.IgnoreCollision (mine, itemCollider);
				}
			}
			SpriteRenderer containerSr = container.GetComponent<SpriteRenderer> ();
			containerSr.color = spriteRenderer.color;
			Vector3 scale = container.transform.localScale;
			scale.x *= Mathf.Sign (transform.lossyScale.x);
			container.transform.localScale = scale;
			Rigidbody2D containerRb = container.GetComponent<Rigidbody2D> ();
			// Random kick: x in [-v, v], y in [v/4, v]. With v = 4 that is x from -4 to 4 and y
			// from 1 to 4, so casings always fly upward.
			Vector2 containerForce = new Vector2 (Random.Range (-containerVelocity, containerVelocity), Random.Range (containerVelocity / 4f, containerVelocity));
			containerRb.velocity += containerForce;
			float containerAngularForce = Random.Range (-containerAngularVelocity, containerAngularVelocity);
			containerRb.angularVelocity += containerAngularForce;
		}

		if (isWeapon && ! isThrowable) {
			muzzleFlash.enabled = true;
			muzzleFlash.flipY = Random.Range (0, 2) == 0 ? true : false;
			Vector3 muzzleScale = muzzleFlash.transform.localScale;
			muzzleScale.x = muzzleOriginalScale.x * Random.Range (0.85f, 2f);
			muzzleScale.y = muzzleOriginalScale.y * Random.Range (0.85f, 2f);
			muzzleFlash.transform.localScale = muzzleScale;
			// Cancels a pending flash shutoff so rapid shots keep the flash on. It also stops any
			// other coroutine running on this item.
			StopAllCoroutines ();
			// Uses realtime seconds, so the flash lasts the same regardless of Time.timeScale.
			StartCoroutine (DisableMuzzleFlash (0.01f));
		}

		// With projectilesPerShot at 0 nothing spawns and the recoil path below still runs.
		for (int i = 0; i < projectilesPerShot; i++) {
			GameObject projectile = Instantiate (projectilePrefab, muzzle.transform.position, muzzle.transform.rotation);
			Vector3 scale = projectile.transform.localScale;
			scale.x *= Mathf.Sign (transform.lossyScale.x);
			projectile.transform.localScale = scale;
			Projectile p = projectile.GetComponent<Projectile> ();
			p.SetItem (this);
			// Splits the prefab's damage and knockback across pellets: damage 1 with 4 pellets
			// gives 0.25 each, so a full hit totals the prefab value.
			p.damage /= projectilesPerShot;
			p.knockback /= projectilesPerShot;

			// A throwable hides itself because the projectile now stands in for it. This branch
			// and the spin at the end read character without a null check, so throwables assume an
			// owner.
			if (isThrowable) {
				if (isOneThrowThrowable) {
					character.DropItem (this);
				}
				gameObject.SetActive (false);
			}

			Collider2D[] projectileColliders = projectile.GetComponentsInChildren<Collider2D> (true);
			foreach (Collider2D projectileCollider in projectileColliders) {
				newProjectileColliders.Add (projectileCollider);
				allItemProjectilesColliders.Add (projectileCollider);
				foreach (Collider2D itemCollider in itemColliders) {
					Physics2D.IgnoreCollision (projectileCollider, itemCollider);
				}
			}

			// Stops every projectile this item has ever fired from colliding with any other, so
			// pellets and stuck throwables do not block later shots.
			foreach (Collider2D itemProjectileCollider in allItemProjectilesColliders) {
				foreach (Collider2D itemProjectileCollider2 in allItemProjectilesColliders) {
					if (itemProjectileCollider != null && itemProjectileCollider2 != null) {
						Physics2D.IgnoreCollision (itemProjectileCollider, itemProjectileCollider2);
					}
				}
			}

			// newProjectileColliders is declared outside the loop, so it covers every projectile
			// fired by this call.
			foreach (Collider2D newProjectileCollider in newProjectileColliders) {
				foreach (Collider2D newProjectileCollider2 in newProjectileColliders) {
					Physics2D.IgnoreCollision (newProjectileCollider, newProjectileCollider2);
				}
			}

			// When dual-wielding, shots from one hand pass through the item in the other hand.
			if (character && character.backArm.item == this && character.frontArm.item) {
				foreach (Collider2D projectileCollider in projectileColliders) {
					foreach (Collider2D itemCollider in character.frontArm.item.itemColliders) {
						Physics2D.IgnoreCollision (projectileCollider, itemCollider);
					}
				}
			}

			if (character && character.frontArm.item == this && character.backArm.item) {
				foreach (Collider2D projectileCollider in projectileColliders) {
					foreach (Collider2D itemCollider in character.backArm.item.itemColliders) {
						Physics2D.IgnoreCollision (projectileCollider, itemCollider);
					}
				}
			}

			if (character) {
				foreach (Collider2D projectileCollider in projectileColliders) {
					foreach (Collider2D characterCollider in character.colliders) {
						Physics2D.IgnoreCollision (projectileCollider, characterCollider);
					}
				}
			}

			if (character) {
				if (character.backArm.item == this) {
					// The aim runs from the upper arm toward the IK target. Spread is a random
					// vertical offset in world units added before normalizing: with the target 3
					// units ahead and spreadAngle 0.5, the direction is (3, ±0.5) normalized and
					// scaled by projectileVelocity.
					p.rigidbody.velocity += (Vector2) (character.backArm.ik.position + new Vector3 (0, Random.Range (- spreadAngle, spreadAngle)) - character.backUpperArm.position).normalized * projectileVelocity;
				}
				if (character.frontArm.item == this) {
					p.rigidbody.velocity += (Vector2)(character.frontArm.ik.position + new Vector3(0, Random.Range(- spreadAngle, spreadAngle)) - character.frontUpperArm.position).normalized * projectileVelocity;
				}
			}

			if (isThrowable) {
				// The spin sign is opposite to the hips' x sign, so a character facing +x throws
				// with negative angular velocity.
				p.rigidbody.angularVelocity += Random.Range (throwableMinAngularVelocity, throwableMaxAngularVelocity) * - Mathf.Sign (character.hips.localScale.x);
			}
		}

		if (! character) {
			// An unowned item recoils backward along its own -right axis.
			rigidbody.velocity += - (Vector2) transform.right * ManagerSettings.noOwnerItemShootSelfKnockBackForce;
		}
	}

	public void Drop () {
		if (isWeapon && ! isThrowable) {
			// Keeps the coroutine from running after the flash is forcibly hidden.
			StopAllCoroutines();
			muzzleFlash.enabled = false;
		}
		MakeInactive();
		character = null;
		transform.parent = null;
		int maxLinearVelocty = 5;
		// The int overload of Random.Range excludes its max, so x is -5 to 4. The float overload
		// gives y from 0 to 5, so the item always pops upward or sideways.
		Vector2 newVelocity = new Vector2 (Random.Range(-maxLinearVelocty, maxLinearVelocty), Random.Range (0f, maxLinearVelocty));
		int maxAngularVelocty = 2500;
		int newAngularVelocity = Random.Range(-maxAngularVelocty, maxAngularVelocty);
		// Must be turned off before adding velocity, otherwise the kinematic body would ignore the
		// toss.
		rigidbody.isKinematic = false;
		rigidbody.velocity += newVelocity;
		rigidbody.angularVelocity += newAngularVelocity;
	}

	public void MakeInactive () {
		gameObject.layer = LayerMask.NameToLayer("Inactive Item");
		// The guard keeps repeated drops from stacking Janitors.
		if (! gameObject.GetComponent<Janitor>()) {
			gameObject.AddComponent<Janitor>();
		}
	}

	IEnumerator DisableMuzzleFlash (float length) {
		yield return new WaitForSecondsRealtime (length);
		muzzleFlash.enabled = false;
	}
}
