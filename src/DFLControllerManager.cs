/*
 * Runs as a singleton that tracks which input mode is in use (touch, controller, or mouse and
 * keyboard) and maps attached pads to per-player slots. Each frame Update detects mode switches
 * and broadcasts OnInputDeviceChanged to every active GameObject. While handleButtons is true, it
 * also drives every registered DFLButtonController: direct shortcut triggers first, then confirm
 * and directional navigation from the selected button. The pad style, PlayStation or Xbox, is
 * taken from the device name and picks icon sprite names from the SOLVERIAControllerButtonConfig
 * table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using InControl;

public class DFLControllerManager : Singleton<DFLControllerManager>
{
	#region Members

	public enum InputType
	{
		TOUCHSCREEN,
		CONTROLLER,
		MOUSE_AND_KEYBOARD,
	}

	public enum CycleDirection
	{
		UP,
		DOWN,
		LEFT,
		RIGHT
	}

	public enum ButtonGFXType
	{
		PLAYSTATION,
		XBOX
	}

	public enum ButtonID
	{
		NONE,
		ACTION1,
		ACTION2,
		ACTION3,
		ACTION4,
		BUMPER_LEFT,
		BUMPER_RIGHT
	}

	/// <summary>
	/// Sized once in Awake to the multiplayer count; a null entry is a free slot.
	/// </summary>
	private InputDevice[] mpControllers; // One for each player

	/// <summary>
	/// Registered buttons in registration order; the selected-button lookup returns the first
	/// selected one in this order.
	/// </summary>
	private List<DFLButtonController> buttons;
	private ButtonGFXType currentButtonGFXType = ButtonGFXType.XBOX;
	private List<SOLVERIAControllerButtonConfig> buttonConfigs;
	
	#endregion

	#region Functions.

	public InputType currentInputType { get; private set; }

	public bool handleButtons { get; set; }

	// Use this for initialization
	private void Awake()
	{
		handleButtons = true;
		currentInputType = InputType.TOUCHSCREEN;
		buttonConfigs = SOLVERIAControllerButtonConfigurations.CreateConfigurations();
		// Slot count is fixed here, so pads beyond it are never stored.
		mpControllers = new InputDevice[MPManager.SharedInstance().GetMultiplayerCount()];
		buttons = new List<DFLButtonController>();

		SetEventHandlers();
		AddMPController(InputManager.ActiveDevice);
	}

	private void SetEventHandlers()
	{
		InputManager.OnDeviceAttached += OnDeviceAttached;
		InputManager.OnDeviceDetached += OnDeviceDetached;
		InputManager.OnActiveDeviceChanged += OnActiveDeviceChanged;
	}

	void OnLevelWasLoaded(int level)
	{
		// Subscribes the handlers again and re-adds every current device. Pads already held are
		// matched by Meta and keep their slots.
		SetEventHandlers();

		ReadOnlyCollection<InputDevice> controllers = InputManager.Devices;

		for (int i = 0; i < controllers.Count; i++)
		{
			AddMPController(controllers[i]);
		}
	}

	public InputDevice GetActiveController()
	{
		return InputManager.ActiveDevice;
	}

	public bool UsingController()
	{
		return currentInputType == InputType.CONTROLLER;
	}

	public bool ControllerAttached()
	{
		return Input.GetJoystickNames().Length > 0;
	}

	public InputDevice GetController(int mpPlayerIndex)
	{
		// Index must lie between 0 and the multiplayer count minus 1, and the result is null for
		// an empty slot.
		return mpControllers[mpPlayerIndex];
	}

	public void AddButton(DFLButtonController buttonController)
	{
		if (buttons.Contains(buttonController))
		{
			return;
		}

		buttons.Add(buttonController);

		if (buttonController.requestFocus)
		{
			SetFocus(buttonController);
		}
	}

	public void RemoveButton(DFLButtonController buttonController)
	{
		if (buttons.Contains(buttonController))
		{
			buttons.Remove(buttonController);
		}
	}

	public void RemoveAllButtons()
	{
		buttons.Clear();
	}

	private void SendInputDeviceChangedNotification()
	{
		// FindObjectsOfType returns only active objects, so buttons on inactive objects catch up
		// in their own OnEnable.
		GameObject[] gameObjects = (GameObject[]) FindObjectsOfType(typeof (GameObject));

		foreach (GameObject gameObject in gameObjects)
		{
			gameObject.SendMessage("OnInputDeviceChanged", SendMessageOptions.DontRequireReceiver);
		}
	}

	void InitButtonGFXType(InputDevice controller)
	{
		// Case-sensitive match; every other name falls back to Xbox icons.
		if (controller.Name.Contains("Playstation"))
		{
			currentButtonGFXType = ButtonGFXType.PLAYSTATION;
		}
		else
		{
			currentButtonGFXType = ButtonGFXType.XBOX;
		}
	}

	void OnDeviceAttached(InputDevice controller)
	{
		InitButtonGFXType(controller);
		AddMPController(controller);
		// Attaching a pad switches straight to controller mode, while detaching leaves the mode
		// unchanged.
		currentInputType = InputType.CONTROLLER;
		SendInputDeviceChangedNotification();
	}

	private void OnDeviceDetached(InputDevice controller)
	{
		RemoveMPController(controller);
		SendInputDeviceChangedNotification();
	}

	void OnActiveDeviceChanged(InputDevice controller)
	{
		InitButtonGFXType(controller);
		AddMPController(controller);
	}

	private void AddMPController(InputDevice controller)
	{
		// Devices with empty Meta, unknown or unsupported ones are never stored.
		if (controller == null || controller.Meta.Equals(string.Empty) || !controller.IsKnown ||
		    !controller.IsSupportedOnThisPlatform)
		{
			return;
		}

		for (int i = 0; i < mpControllers.Length; i++)
		{
			// A device whose Meta is already held replaces itself in the same slot, so one pad
			// never takes two slots.
			if (mpControllers[i] != null && mpControllers[i].Meta.Equals(controller.Meta))
			{
				SetController(i, controller);
				return;
			}
		}

		for (int i = 0; i < mpControllers.Length; i++)
		{
			// Otherwise takes the first empty slot.
			if (mpControllers[i] == null)
			{
				SetController(i, controller);
				return;
			}
		}
	}

	private void SetController(int mpPlayerIndex, InputDevice controller)
	{
		mpControllers[mpPlayerIndex] = controller;
	}

	private void RemoveMPController(InputDevice controller)
	{
		// Clears only the first slot with a matching Meta.
		for (int i = 0; i < mpControllers.Length; i++)
		{
			if (mpControllers[i] != null && mpControllers[i].Meta.Equals(controller.Meta))
			{
				mpControllers[i] = null;
				break;
			}
		}
	}

	private void Update()
	{
		// Check if any controller pressed anything -- if so, we're in controller mode
		if (currentInputType != InputType.CONTROLLER)
		{
			InputDevice controller = GetActiveController();

			if (controller != null)
			{
				// The checks below run in order within one frame. A touch can therefore override a
				// mouse switch made moments earlier, and each switch broadcasts once.
				if (controller.AnyButton.WasPressed || controller.DPad.HasChanged || controller.LeftStick.HasChanged ||
				    controller.RightStick.HasChanged
				    || controller.LeftBumper.HasChanged || controller.RightBumper.HasChanged)
				{
					currentInputType = InputType.CONTROLLER;
					SendInputDeviceChangedNotification();
				}
			}
		}

		// Check if mouse pressed
		if (currentInputType != InputType.MOUSE_AND_KEYBOARD)
		{
			// Unity also reports touches as mouse button 0, so a zero touch count is needed to
			// count the event as a real mouse click.
			if (Input.GetMouseButtonDown(0) && Input.touchCount == 0)
				// If mouse clicked --and there are no touches (to attempt at differentiating mouse up vs. touch up)
			{
				currentInputType = InputType.MOUSE_AND_KEYBOARD;
				SendInputDeviceChangedNotification();
			}
		}

		// Check if a touch has been registered
		if (currentInputType != InputType.TOUCHSCREEN)
		{
			if (Input.touchCount > 0) // If there are touches
			{
				currentInputType = InputType.TOUCHSCREEN;
				SendInputDeviceChangedNotification();
			}
		}

		if (handleButtons)
		{
			UpdateButtons();
		}
	}

	public DFLButtonController GetSelectedButton()
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			DFLButtonController controllerButton = buttons[i];

			if (controllerButton.isSelected)
			{
				return controllerButton;
			}
		}

		return null;
	}

	/// <summary>
	/// Unselects every selected button, then selects the target. If the target is not registered,
	/// nothing stays selected.
	/// </summary>
	public void SetFocus(DFLButtonController buttonController)
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			DFLButtonController controllerButton = buttons[i];

			if (controllerButton.isSelected)
			{
				controllerButton.OnButtonUnselected();
			}

			if (controllerButton == buttonController)
			{
				// Make sure we pass "false" here, so we don't trigger a button click at this point
				controllerButton.OnButtonSelected(false);
			}
		}
	}

	/// <summary>
	/// Callers must ensure some button is selected; UpdateButtons checks this before navigating.
	/// </summary>
	private bool SelectNextButton(CycleDirection cycleDirection)
	{
		bool buttonSelected = GetSelectedButton().OnSelectNextButton(cycleDirection);
		return buttonSelected;
	}

	private void UpdateButtons()
	{
		// Check direct (shortcut) button presses
		for (int i = 0; i < buttons.Count; i++)
		{
			DFLButtonController controllerButton = buttons[i];
			controllerButton.OnCheckDirectTrigger();
		}

		// If buttons are set up as "shortcuts" no button should be marked as selected
		if ((buttons.Count > 0) && (GetSelectedButton() != null))
		{
			UpdateNextSelection();
		}
	}

	private void UpdateNextSelection()
	{
		InputDevice controller = GetActiveController();

		// Confirm is handled before the directional checks, so both a click and a move can happen
		// in one frame.
		if (DFLInputWrapper.GetMenuReturnWasPressed(controller))
		{
			DFLButtonController controllerButton = GetSelectedButton();
			controllerButton.OnButtonClick();
		}

		// The else-if chain allows one move per frame, with up taking priority, then down, left
		// and right.
		if (DFLInputWrapper.GetMenuUpWasPressed(controller, true))
		{
			if (!SelectNextButton(CycleDirection.UP))
			{
				// A failed move resets that direction's analog timing in DFLInputWrapper.
				DFLInputWrapper.ResetAnalogTimeLastUp();
			}
		}
		else if (DFLInputWrapper.GetMenuDownWasPressed(controller, true))
		{
			if (!SelectNextButton(CycleDirection.DOWN))
			{
				DFLInputWrapper.ResetAnalogTimeLastDown();
			}
		}
		else if (DFLInputWrapper.GetMenuLeftWasPressed(controller, true))
		{
			if (!SelectNextButton(CycleDirection.LEFT))
			{
				DFLInputWrapper.ResetAnalogTimeLastLeft();
			}
		}
		else if (DFLInputWrapper.GetMenuRightWasPressed(controller, true))
		{
			if (!SelectNextButton(CycleDirection.RIGHT))
			{
				DFLInputWrapper.ResetAnalogTimeLastRight();
			}
		}
	}

	/// <summary>
	/// Linear scan returning the first entry that matches both the current pad style and the
	/// button. NONE has no entries and yields an empty string. For example, PLAYSTATION with
	/// BUMPER_LEFT gives hud_ngui_button_controller_ps_bl.
	/// </summary>
	public string GetButtonSpriteName(ButtonID buttonID)
	{
		for (int i = 0; i < buttonConfigs.Count; i++)
		{
			SOLVERIAControllerButtonConfig config = buttonConfigs[i];

			if (config.buttonGFXType == currentButtonGFXType && config.buttonID == buttonID)
			{
				return config.spriteName;
			}
		}

		return string.Empty;
	}

	public void SetHighlightedTouchButton(DFLButtonController buttonController)
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			DFLButtonController controllerButton = buttons[i];

			// Only enabled buttons that keep their touch highlight take part; others keep their
			// colors.
			if (controllerButton.enabled && controllerButton.staySelectedAfterTouch)
			{
				if (controllerButton == buttonController)
				{
					// special case for a button where we want the sprite to stay highlighted
					controllerButton.GetComponent<UIButtonColor>().enabled = false;
					controllerButton.SetHighlighted(true);
				}
				else
				{
					controllerButton.GetComponent<UIButtonColor>().enabled = true;
					controllerButton.SetHighlighted(false);
				}
			}
		}
	}

	public void BlockControllerButtonsWithDuration(float blockDuration)
	{
		StartCoroutine(CoroutineBlockControllerButtons(blockDuration));
	}

	/// <summary>
	/// Stops UpdateButtons for the given seconds; input mode detection in Update keeps running.
	/// </summary>
	private IEnumerator CoroutineBlockControllerButtons(float blockDuration)
	{
		handleButtons = false;
		yield return new WaitForSeconds(blockDuration);
		handleButtons = true;
	}
	
	public ButtonGFXType GetControllerType()
	{
		return currentButtonGFXType;
	}

	#endregion
}
