/*
 * Sets up a controller-navigation hint for the multiplayer selection screens. The inspector-set
 * controllerNavigation value selects a localized info text and how the arrow sprites are rotated.
 */
using UnityEngine;

public class MenuControllerNavigationInfo : MonoBehaviour
{
    public enum ControllerNavigation
    {
        MP_CHOOSE_SCENARIO,
        MP_CHOOSE_LEVEL,
        MP_CHOOSE_CHARACTER,
        MP_CHOOSE_BOAT
    }

    public ControllerNavigation controllerNavigation;

    void Awake()
    {
		UISprite navigationIcon = CalriVel.GetChildByName(this.gameObject, "NavIcon").GetComponent<UISprite>();
        UISprite leftArrow = CalriVel.GetChildByName(this.gameObject, "LeftArrow").GetComponent<UISprite>();
        UISprite rightArrow = CalriVel.GetChildByName(this.gameObject, "RightArrow").GetComponent<UISprite>();

		UILabel infoLabel = CalriVel.GetChildByName(this.gameObject, "LabelInfo").GetComponent<UILabel>();

        // This runs once in Awake, so controllerNavigation must already be set on the prefab or
        // scene object, and later changes have no effect.
        switch (controllerNavigation)
        {
            case ControllerNavigation.MP_CHOOSE_SCENARIO:
				infoLabel.text = galrerel.Language.Get("T_CHOOSE_SCENARIO");
                // For scenario and character, only the right arrow turns 180°, and the left arrow
                // keeps its authored rotation.
                rightArrow.transform.Rotate(0f, 0f, 180f);
                break;
			case ControllerNavigation.MP_CHOOSE_LEVEL:
				infoLabel.text = galrerel.Language.Get("T_CHOOSE_LEVEL");
				// For level and boat, the arrows turn a quarter turn in opposite directions, left
				// by -90° and right by 90°.
				leftArrow.transform.Rotate(0f, 0f, -90f);
				rightArrow.transform.Rotate(0f, 0f, 90f);
				break;
            case ControllerNavigation.MP_CHOOSE_CHARACTER:
                infoLabel.text = galrerel.Language.Get("T_CHOOSE_CHARACTER");
                rightArrow.transform.Rotate(0f, 0f, 180f);
                break;
            case ControllerNavigation.MP_CHOOSE_BOAT:
                infoLabel.text = galrerel.Language.Get("T_CHOOSE_BOAT");
                leftArrow.transform.Rotate(0f, 0f, -90f);
                rightArrow.transform.Rotate(0f, 0f, 90f);
                break;
        }
    }

}
