/*
 * Fires the player's weapon when this NGUI element is pressed, passing the virtual joystick's
 * vertical axis; releases do nothing.
 */
using UnityEngine;

public class ThrowDynamiteHandlingNGUI : MonoBehaviour
{
	private PlayerInputController playerInputController;

	private VirtualJoystickNGUI joystickNGUI;

	private void Start()
	{
		playerInputController = Object.FindObjectOfType<PlayerInputController>();
		joystickNGUI = Object.FindObjectOfType<VirtualJoystickNGUI>();
	}

	private void OnPress(bool pressed)
	{
		if ((bool)playerInputController && pressed)
		{
			playerInputController.OnUseWeapon(joystickNGUI.GetAxisY());
		}
	}
}
