#pragma warning disable 0649

using CnControls;
using UnityEngine;

/// <summary>
/// This script keeps the associated gameObject within the
/// edges of the screen.
/// Useful for player indicators.
/// </summary>
public class StayInsideOfScreen : MonoBehaviour
{
	private void Update()
	{
		// Only runs while joystick input is enabled; otherwise the object stays wherever it was
		// left.
		if (!ManagerData.isUsingJoystick)
		{
			return;
		}

		// Keep the arrow at the current player's gem position
		if (ManagerGameplay.instance.player && !ManagerGameplay.instance.player.character.isDefeated
		                                    && !ManagerGameplay.instance.player.character.isCustomizeable)
		{
			// Without a hold, the arrow snaps back onto the gem. During a hold it keeps its last
			// position and drifts from there.
			if (!ManagerInput.hasHold)
			{
				transform.position = ManagerGameplay.instance.player.character.gem.position;
			}

			// If the player is using the joystick, move around a bit
			if (ManagerInput.hasHold && !ManagerGameplay.instance.player.character.hasItems)
			{
				// Move the arrow based on joystick position
				transform.position += ((Vector3)new Vector2(CnInputManager.GetAxis("Horizontal"),
					                       CnInputManager.GetAxis("Vertical")) * ManagerInput.instance.joystickForce);

				// Test if the arrow is still within the screen bounds
				// If not, ensure it is placed back in at the edge of the screen
				if (transform.position.x >
				    Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x)
				{
					// Each axis is clamped on its own, so a corner overshoot is pulled back onto
					// both edges. Building a Vector2 resets z to 0.
					transform.position = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x,
						transform.position.y);
				}

				if (transform.position.x <
				    Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x)
				{
					transform.position = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x,
						transform.position.y);
				}

				if (transform.position.y >
				    Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y)
				{
					transform.position = new Vector2(transform.position.x,
						Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y);
				}

				if (transform.position.y <
				    Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y)
				{
					transform.position = new Vector2(transform.position.x,
						Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y);
				}
			}
		}
	}
}
