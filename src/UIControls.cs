/*
 * Shows the left and right jump buttons on start and after each ManagerScene.OnLoaded, and hides
 * them once one is tapped or the player's character turns ragdoll. Either jump plays its
 * animation, starts slow motion, and wakes the AI, or in the tutorial marks the jump step as done.
 */
using UnityEngine;

public class UIControls : MonoBehaviour
{
	public static UIControls instance;

	public GameObject jumpButtons;

	private bool disabledOnce;

	private void Awake()
	{
		instance = this;
	}

	private void OnEnable()
	{
		ManagerScene.OnLoaded += Start;
	}

	private void OnDisable()
	{
		ManagerScene.OnLoaded -= Start;
	}

	private void Start()
	{
		disabledOnce = false;
		jumpButtons.SetActive(true);
	}

	private void Update()
	{
		// disabledOnce keeps this check from hiding the buttons again each frame; Start clears it
		// on the next load.
		if (!disabledOnce && ManagerGameplay.instance.player.character.isRagdoll)
		{
			disabledOnce = true;
			jumpButtons.SetActive(false);
		}
	}

	public void JumpLeft()
	{
		jumpButtons.SetActive(false);
		if (!ManagerGameplay.instance.isTutorial)
		{
			ManagerGameplay.instance.ai.WakeUp();
		}
		else
		{
			UITutorial.instance.hasJumped = true;
		}
		ManagerGameplay.instance.player.character.animator.Play("Jump Left");
		ManagerTime.instance.EnableSlowMotion(true, 0.1f, 1f, 5f);
	}

	public void JumpRight()
	{
		jumpButtons.SetActive(false);
		if (!ManagerGameplay.instance.isTutorial)
		{
			ManagerGameplay.instance.ai.WakeUp();
		}
		else
		{
			UITutorial.instance.hasJumped = true;
		}
		ManagerGameplay.instance.player.character.animator.Play("Jump Right");
		ManagerTime.instance.EnableSlowMotion(true, 0.1f, 1f, 5f);
	}
}
