/*
 * Placed on a surface. When a collider tagged Projectile touches it, plays a penetration sound,
 * spawns optional particles and places an optional tinted, static mark at the projectile's
 * position.
 */
using UnityEngine;

public class ProjectileHitsSurfaceCollisionEffect :MonoBehaviour {

	[SerializeField] GameObject particlesPrefab;
	[SerializeField] GameObject graphicsPrefab;
	[SerializeField] Color graphicsColor;
	[SerializeField] AudioClip[] penetrationSounds;

	void OnCollisionEnter2D (Collision2D collision) {
		if (collision.collider.tag != "Projectile") {
			return;
		}

		ManagerAudio.instance.MakeSound (penetrationSounds, transform.position);

		if (particlesPrefab) {
			// Keeps the prefab's own rotation rather than aligning the particles to the impact.
			Instantiate (particlesPrefab, collision.transform.position, particlesPrefab.transform.rotation);
		}

		if (graphicsPrefab) {
			GameObject graphics = Instantiate (graphicsPrefab, collision.transform.position, Quaternion.identity);
			graphics.GetComponent<SpriteRenderer> ().color = graphicsColor;
			graphics.isStatic = true;
		}
	}
}
