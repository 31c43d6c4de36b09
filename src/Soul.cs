/*
 * A particle effect that flies from its spawn point to the opponent's gem of the given character.
 * On arrival it runs once, updates the soul counter, plays the gem animation and lets the next
 * arena begin.
 */
using UnityEngine;

public class Soul : MonoBehaviour {

	ParticleSystem ps;
	public Transform target;
	Vector2 startPosition;
	/// <summary>
	/// True when the dying character is not the player, because the soul then flies to the player's
	/// gem.
	/// </summary>
	bool toPlayer;
	public float speed = 1;
	float lerpTime;

	void Awake () {
		ps = GetComponent<ParticleSystem> ();
		// Captured at instantiation. Later moves of the object do not change the path's start.
		startPosition = transform.position;
	}

	public void SetTargetAndColor (Character character) {
		var main = ps.main;
		if (character.isPlayer) {
			toPlayer = false;
			main.startColor = Color.green;
		} else {
			toPlayer = true;
			main.startColor = Color.cyan;
		}
		target = character.opponent.gem;
	}

	void Update () {
		if (!target) {
			return;
		}
		// The trip takes 1/speed seconds, e.g. 1 second at speed 1. Lerp clamps t, so the effect
		// then rests on the target.
		lerpTime += speed * Time.deltaTime;
		transform.position = Vector2.Lerp (startPosition, target.position, lerpTime);
		// Turning emission off below acts as the done flag, so the arrival block runs only once.
		if (ps.emission.enabled && Vector2.Distance(transform.position, target.position) < 0.1f) {
			if (toPlayer && !PlayerPrefs.HasKey("Collected First Soul")) {
				UITutorial.hasCollectedSoul = true;
			}
			ManagerUserInterface.instance.uiGameplay.GetComponent<UIGameplay>().souls.text = ManagerData.souls.ToString();
			target.GetComponent<Animator>().Play("New State 0");
			ManagerGameplay.instance.isReadyForNextArena = true;
			var emission = ps.emission;
			emission.enabled = false;
		}
	}
}
