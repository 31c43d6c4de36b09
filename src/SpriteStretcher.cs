#pragma warning disable 0649
using UnityEngine;

/// <summary>
/// This script causes the attached sprite to always match in size with the screen.
/// Useful for side background images.
/// </summary>
public class SpriteStretcher : MonoBehaviour
{
	private void OnEnable()
	{
		// Stretches again when a scene finishes loading, so the sprite fits a new camera size
		// before the next LateUpdate.
		ManagerScene.OnLoaded += Stretch;
	}

	private void OnDisable()
	{
		ManagerScene.OnLoaded -= Stretch;
	}

	// Always keep the background elements stretched to the screen
	// Applied in LateUpdate to allow for screen resizing as well
	private void LateUpdate()
	{
		Stretch();
	}

	private void Stretch()
	{
		// Needs a SpriteRenderer with a sprite assigned, otherwise this throws a null exception.
		SpriteRenderer sr = GetComponent<SpriteRenderer>();

		// Height is simply set to the camera's scale
		float worldScreenHeight = Camera.main.orthographicSize * 2.0f;

		// Width is determined from the aspect ratio of the screen
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		// Sprite bounds are taken at scale 1, so dividing gives the scale needed. Example:
		// orthographicSize 5 gives a height of 10, and a 2-unit sprite gets y scale 5.
		transform.localScale =
			new Vector3(worldScreenWidth / sr.sprite.bounds.size.x, worldScreenHeight / sr.sprite.bounds.size.y, 1);

		// Ensure the background is always the same distance
		// from the camera
		transform.position = Camera.main.transform.position;
	}
}
