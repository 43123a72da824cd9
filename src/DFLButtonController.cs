/*
 * Drives one menu button for both touch and gamepad input. Awake caches its selected, unselected
 * and grayed-out colors. The button then registers with the DFLControllerManager singleton, either
 * by hand through SetEnabled or automatically on enable. While registered, the manager calls it
 * each frame for direct shortcut presses, directional moves and highlight changes. Every click
 * path ends in OnClick, which plays the sound and haptic. The controllerButtonGFX child holds the
 * pad-button icon, which is shown, hidden, scaled and recolored as the input mode changes and
 * popups open or close.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using InControl;
using DarkTonic.MasterAudio;

public class DFLButtonController : MonoBehaviour
{
	#region Members

	/// <summary>
	/// Pad button that clicks this button directly, checked in OnCheckDirectTrigger; with NONE no
	/// shortcut ever fires.
	/// </summary>
	public DFLControllerManager.ButtonID directButtonTrigger;
	public bool playClickSound = true;
	/// <summary>
	/// Sound variation name in the GroupMenuSFX group; when empty, OnClick plays
	/// SFX_Generic_Button.
	/// </summary>
	public string specificClickSound = string.Empty;
	public bool playClickHaptic = true;
	public bool handleButtonGFX;
	/// <summary>
	/// Recolors only the child UILabels instead of the root UISprite, for highlight and gray-out
	/// alike.
	/// </summary>
	public bool handleLabelColorsOnly;
	public bool touchGfxStayVisible;
	public bool fadeOutOnPopups;
	public bool requestFocus;
	public bool triggerClickOnSelected;
	/// <summary>
	/// Keeps the touch highlight after a tap, through the manager's SetHighlightedTouchButton.
	/// </summary>
	public bool staySelectedAfterTouch;
	/// <summary>
	/// When set, Awake caches no colors and SetHighlighted does nothing.
	/// </summary>
	public bool ignoreButtonColors;

	[Tooltip("Automatic Register / Unregister with OnEnable() / OnDisable()")] 
	public bool autoRegisterUnregister;

	/// <summary>
	/// Neighbor links for pad navigation; each needs a DFLButtonController whose component is
	/// enabled, or the move fails.
	/// </summary>
	public GameObject nextLeft;
	public GameObject nextRight;
	public GameObject nextUp;
	public GameObject nextDown;

	public bool setHighlightColorRecursive;

	public bool useCustomSelectedColor = false;
	public Color customSelectedColor = Color.magenta;
	public Color customUnselectedColor = Color.white;

	private Color colorUnselected;
	private Color colorSelected;
	/// <summary>
	/// White at half alpha, set in Awake and used by SetGrayedOut.
	/// </summary>
	private Color colorGrayedOut;

	/// <summary>
	/// While true, SetHighlighted leaves colors alone, so a grayed button keeps its gray.
	/// </summary>
	private bool isGrayedOut;
	private bool appIsQuitting;

	private UILabel labelButtonAction;
	private UILabel[] labels;
	#endregion

	void Awake()
	{
		// Picks the color pair by priority: labels-only first, then the custom colors, then the
		// UIButtonColor default and pressed colors, then the root sprite color.
		if (!ignoreButtonColors)
		{
			if (handleLabelColorsOnly)
			{
				colorUnselected = GetComponentInChildren<UILabel>().color;
				colorSelected = Color.white;
			}
			else if (useCustomSelectedColor)
			{
				colorSelected = customSelectedColor;
				colorUnselected = customUnselectedColor;
			}
			else
			{
				UIButtonColor buttonColor = GetComponent<UIButtonColor>();

				if (buttonColor)
				{
					// might be null if no UIButtonColor component is there.
					colorUnselected = buttonColor.defaultColor;
					colorSelected = buttonColor.pressed;
				}
				else
				{
					colorUnselected = GetComponent<UISprite>().color;
					// Color times float scales all four channels, alpha included; for example
					// (0.4, 0.4, 0.4, 1) becomes (0.6, 0.6, 0.6, 1.5).
					colorSelected = colorUnselected*1.5f;
				}
			}
		}

		GameObject buttonGfxObject = CalriVel.GetChildByName(gameObject, "ControllerButtonGFX", false);

		if (buttonGfxObject != null)
		{
			GameObject buttonIcongameObject = CalriVel.GetChildByName(buttonGfxObject, "ButtonIcon", false);

			if (buttonIcongameObject != null)
			{
				// Shows the icon for this button's trigger in the pad style the manager currently
				// holds.
				buttonIcongameObject.GetComponent<UISprite>().spriteName =
					DFLControllerManager.SharedInstance().GetButtonSpriteName(directButtonTrigger);
			}
		}

		colorGrayedOut = new Color(1f, 1f, 1f, 0.5f);

		if (handleLabelColorsOnly)
		{
			// Filled only in labels-only mode; SetHighlighted and SetGrayedOut read it only in
			// that mode.
			labels = gameObject.GetComponentsInChildren<UILabel>();
		}

		if (handleButtonGFX)
		{
			controllerButtonGFX = CalriVel.GetChildByName(gameObject, "ControllerButtonGFX");
			// Matches the touch or controller visuals to the input mode at startup.
			SetControllerButtonGFXEnabled(DFLControllerManager.SharedInstance().UsingController());
		}

		GameObject labelObject = CalriVel.GetChildByName(gameObject, "LabelButtonAction", false);

		if (labelObject != null)
		{
			labelButtonAction = labelObject.GetComponent<UILabel>();
			labelButtonAction.SetDimensions(200, 80);
			labelButtonAction.fontSize = 30;
		}
	}

	void OnEnable()
	{
		if (autoRegisterUnregister)
		{
			SetEnabled(true);
		}

		if (handleButtonGFX)
		{
			// Refreshes the visuals because the input mode may have changed while the object was
			// inactive and missed the broadcast.
			SetControllerButtonGFXEnabled(DFLControllerManager.SharedInstance().UsingController());
		}
	}

	void OnDisable()
	{
		if (autoRegisterUnregister)
		{
			SetEnabled(false);
		}
	}

	#region Public Methods.

	public bool isSelected { get; private set; }
	public GameObject controllerButtonGFX { get; set; }

	public void SetEnabled(bool enabled)
	{
		if (enabled)
		{
			// The manager ignores repeated adds and gives focus right away if requestFocus is set.
			DFLControllerManager.SharedInstance().AddButton(this);
		}
		else
		{
			// Note: will be null if app quit
			if (!appIsQuitting)
			{
				DFLControllerManager.SharedInstance().RemoveButton(this);
			}
		}
	}

	private void OnApplicationQuit()
	{
		// Set at shutdown so the disable calls that follow skip the manager.
		appIsQuitting = true;
	}

	/// <summary>
	/// Moves the selection along one neighbor link. It returns false and leaves the selection
	/// unchanged when the link is empty, lacks the component or points at a disabled one. The
	/// manager uses that false to reset its analog repeat timing.
	/// </summary>
	public bool OnSelectNextButton(DFLControllerManager.CycleDirection cycleDirection)
	{
		DFLButtonController nextControllerButton = null;

		switch (cycleDirection)
		{
			case (DFLControllerManager.CycleDirection.UP):

				if (nextUp != null)
				{
					nextControllerButton = nextUp.GetComponent<DFLButtonController>();
				}

				break;

			case (DFLControllerManager.CycleDirection.DOWN):

				if (nextDown != null)
				{
					nextControllerButton = nextDown.GetComponent<DFLButtonController>();
				}

				break;

			case (DFLControllerManager.CycleDirection.LEFT):

				if (nextLeft != null)
				{
					nextControllerButton = nextLeft.GetComponent<DFLButtonController>();
				}

				break;

			case (DFLControllerManager.CycleDirection.RIGHT):

				if (nextRight != null)
				{
					nextControllerButton = nextRight.GetComponent<DFLButtonController>();
				}

				break;
		}

		if (nextControllerButton != null && nextControllerButton.enabled)
		{
			OnButtonUnselected();
			// Passing true lets the neighbor click itself on arrival when it has
			// triggerClickOnSelected and a controller is in use.
			nextControllerButton.OnButtonSelected(true);

			return true;
		}

		return false;
	}

	public void OnButtonSelected(bool triggerClick)
	{
		if (DFLControllerManager.SharedInstance().UsingController() && triggerClick && triggerClickOnSelected)
		{
			// The click runs before the highlight, so the click handlers still see the old
			// isSelected value.
			OnButtonClick();
		}

		isSelected = true;
		SetHighlighted(true);
	}

	public void OnButtonUnselected()
	{
		isSelected = false;
		SetHighlighted(false);
	}

	public void OnClick()
	{
		if (!enabled)
		{
			return;
		}

		// Sound plays only after the disclaimer has been shown and more than one second after the
		// level loaded.
		if (playClickSound && UserProfile.SharedInstance().disclaimerShown && Time.timeSinceLevelLoad > 1f)
		{
			if (specificClickSound != string.Empty)
			{
				// Plays at the main camera's position, so the 3D position adds no offset.
				MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position, 1f, null, 0f,
					specificClickSound);
			}
			else
			{
				MasterAudio.PlaySound3DAtVector3("GroupMenuSFX", Camera.main.transform.position, 1f, null, 0f,
					"SFX_Generic_Button");
			}
		}

		if (playClickHaptic)
		{
			HapticEffects.SharedInstance().PlayButtonPressed();
		}

		if (staySelectedAfterTouch)
		{
			DFLControllerManager.SharedInstance().SetHighlightedTouchButton(this);
		}
	}

	public void OnButtonClick()
	{
		// Ignore taps and presses while a popup is in transition, to avoid double firing.
		if (!enabled)
		{
			return;
		}

		if (PopupManager.SharedInstance().isInTransition)
		{
			return;
		}

		// SendMessage calls OnClick on every component of this GameObject that defines it, this
		// class's own OnClick included.
		SendMessage("OnClick");
	}

	/// <summary>
	/// Called each frame by the manager for every registered button. WasPressed holds only on the
	/// frame of the press, so holding a button clicks once.
	/// </summary>
	public void OnCheckDirectTrigger()
	{
		InputDevice controller = DFLControllerManager.SharedInstance().GetActiveController();

		if (controller == null)
		{
			return;
		}

		switch (directButtonTrigger)
		{
			case (DFLControllerManager.ButtonID.ACTION1):

				if (controller.Action1.WasPressed)
				{
					OnButtonClick();
				}

				break;

			case (DFLControllerManager.ButtonID.ACTION2):

				if (controller.Action2.WasPressed)
				{
					OnButtonClick();
				}

				break;

			case (DFLControllerManager.ButtonID.ACTION3):

				if (controller.Action3.WasPressed)
				{
					OnButtonClick();
				}

				break;

			case (DFLControllerManager.ButtonID.ACTION4):

				if (controller.Action4.WasPressed)
				{
					OnButtonClick();
				}

				break;

			case (DFLControllerManager.ButtonID.BUMPER_LEFT):

				if (controller.LeftBumper.WasPressed)
				{
					OnButtonClick();
				}

				break;

			case (DFLControllerManager.ButtonID.BUMPER_RIGHT):

				if (controller.RightBumper.WasPressed)
				{
					OnButtonClick();
				}

				break;
		}
	}

	/// <summary>
	/// A selected button keeps its highlight and takes the new color when it is next unselected.
	/// </summary>
	public void SetUnselectedColor(Color c)
	{
		colorUnselected = c;

		if (!isSelected)
		{
			SetHighlighted(false);
		}
	}

	public void ResetUnselectedColorToCustomColor()
	{
		if (useCustomSelectedColor)
		{
			colorUnselected = customUnselectedColor;

			if (!isSelected)
			{
				SetHighlighted(false);
			}
		}
	}

	#endregion

	#region Private Methods.

	/// <summary>
	/// Reached through the manager's SendMessage broadcast to every active GameObject when the
	/// input mode changes.
	/// </summary>
	private void OnInputDeviceChanged()
	{
		bool isUsingController = DFLControllerManager.SharedInstance().UsingController();

		if (isSelected && staySelectedAfterTouch)
		{
			SetHighlighted(true);
		}

		if (handleButtonGFX)
		{
			SetControllerButtonGFXEnabled(isUsingController);
		}
	}

	/// <summary>
	/// Passing true means controller mode. The first loop hides every widget under the button,
	/// those inside controllerButtonGFX included. The second loop then re-enables those, so it must
	/// run after the first.
	/// </summary>
	private void SetControllerButtonGFXEnabled(bool enabled)
	{
		// show / hide "touch sprites" -- keep big gradient in background

		if (!touchGfxStayVisible)
		{
			UIWidget[] touchWidgets = gameObject.GetComponentsInChildren<UIWidget>();

			foreach (UIWidget widget in touchWidgets)
			{
				// Marker widgets are skipped and keep whatever state they already had.
				if (widget.name != "NewMarkerTouch" && widget.name != "NewMarkerController")
				{
					widget.enabled = !enabled;
				}
			}
		}

		// show / hide "controller button sprites"
		if (controllerButtonGFX != null)
		{
			UIWidget[] gfxWidgets = controllerButtonGFX.GetComponentsInChildren<UIWidget>();

			foreach (UIWidget widget in gfxWidgets)
			{
				if (widget.name != "NewMarkerController")
				{
					widget.enabled = enabled;

					if (widget.gameObject.name == "ButtonIcon")
					{
						// Refreshed on each switch so the icon follows the pad style, which may
						// have changed since Awake.
						string spriteName = DFLControllerManager.SharedInstance().
							GetButtonSpriteName(directButtonTrigger);
						widget.GetComponent<UISprite>().spriteName = spriteName;
					}
				}
			}
		}
	}

	// Called from PopupManager
	public void OnPopupsActive()
	{
		if (!enabled)
		{
			return;
		}

		if (handleButtonGFX && controllerButtonGFX != null)
		{
			if (fadeOutOnPopups)
			{
				// Fades out faster than the 0.4 second fade-in used when popups close.
				FadeOut(0.2f);
			}
		}
	}

	// Called from PopupManager
	public void OnPopupsInactive()
	{
		if (!enabled)
		{
			return;
		}

		if (handleButtonGFX && controllerButtonGFX != null)
		{
			if (fadeOutOnPopups)
			{
				FadeIn(0.4f);
			}
		}
	}

	public void FadeIn(float duration)
	{
		if (!enabled)
		{
			return;
		}

		if (handleButtonGFX && controllerButtonGFX != null)
		{
			StartCoroutine(CoroutineFadeInAnim(duration));
		}
	}

	public void FadeOut(float duration)
	{
		if (!enabled)
		{
			return;
		}

		if (handleButtonGFX && controllerButtonGFX != null)
		{
			TweenScale.Begin(controllerButtonGFX, duration, Vector3.zero);
		}
	}

	/// <summary>
	/// Pops the icon in from zero with an overshoot. For duration 0.4 it grows to 1.1 over 0.28
	/// seconds, then settles to 1 over 0.12 seconds.
	/// </summary>
	private IEnumerator CoroutineFadeInAnim(float duration)
	{
		controllerButtonGFX.transform.localScale = new Vector3(0f, 0f, 0f);
		TweenScale.Begin(controllerButtonGFX, duration*0.7f, new Vector3(1.1f, 1.1f, 1f));
		yield return new WaitForSeconds(duration*0.7f);
		TweenScale.Begin(controllerButtonGFX, duration*0.3f, new Vector3(1f, 1f, 1f));
	}

	public void SetControllerButtonDescription(string s)
	{
		if (labelButtonAction != null)
		{
			labelButtonAction.text = s;
		}
	}

	public void SetHighlighted(bool highlighted)
	{
		if (ignoreButtonColors || isGrayedOut)
		{
			return;
		}

		Color spriteColor;

		if (highlighted)
		{
			spriteColor = colorSelected;
		}
		else
		{
			spriteColor = colorUnselected;
		}

		if (handleLabelColorsOnly)
		{
			for (int i = 0; i < labels.Length; i++)
			{
				labels[i].color = spriteColor;
			}
		}
		else
		{
			// The root UISprite is required in this branch; the recursive pass also covers the
			// root, because GetComponentsInChildren includes it.
			GetComponent<UISprite>().color = spriteColor;

			if (setHighlightColorRecursive)
			{
				UISprite[] sprites = GetComponentsInChildren<UISprite>();

				for (int i = 0; i < sprites.Length; i++)
				{
					sprites[i].color = spriteColor;
				}
			}
		}
	}

	public void SetGrayedOut(bool grayedOut)
	{
		// Set first, so SetHighlighted stops touching colors at once while grayed.
		isGrayedOut = grayedOut;

		Color spriteColor;
		UISprite sprite = GetComponent<UISprite>();
		UIWidget[] widgets = controllerButtonGFX != null
			? controllerButtonGFX.GetComponentsInChildren<UIWidget>()
			: new UIWidget[0];

		if (grayedOut)
		{
			spriteColor = colorGrayedOut;
		}
		else
		{
			// Ungraying restores the unselected color even for a selected button. Without a root
			// sprite it restores opaque white.
			if (sprite == null)
			{
				spriteColor = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				spriteColor = colorUnselected;
			}
		}

		if (handleLabelColorsOnly)
		{
			for (int i = 0; i < labels.Length; i++)
			{
				labels[i].color = spriteColor;
			}
		}
		else if (sprite != null)
		{
			sprite.color = spriteColor;
		}
		else
		{
			// Without a root sprite, the controller icon widgets carry the gray instead.
			for (int i = 0; i < widgets.Length; i++)
			{
				widgets[i].color = spriteColor;
			}
		}
	}

	#endregion
}
