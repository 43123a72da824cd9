/*
 * Base for swap widgets that poll the controller of each listed multiplayer player every frame and
 * turn menu direction presses into OnSelectNext calls, which subclasses override. The index list
 * starts empty, so no controller is read until something adds to it.
 */
using UnityEngine;
using System.Collections.Generic;
using galrerel;

public class SwapWidget : MonoBehaviour
{
	protected GameObject itemParent;
	protected GameObject itemTemplate;
    protected List<int> mpPlayerIndexList;
	protected bool cycle;

    public bool handleInput { get; set; }

    void Awake()
	{
		Init();
	}

	protected virtual void Init()
	{
        handleInput = true;
		cycle = true;

		itemParent = CalriVel.GetChildByName(gameObject, "ItemParent");
		itemTemplate = CalriVel.GetChildByName(gameObject, "ItemTemplate");

        mpPlayerIndexList = new List<int>();
    }

    /// <summary>
    /// Clones a template under itemParent and resets its local transform, so the copy sits at the
    /// parent's origin with unit scale.
    /// </summary>
    protected GameObject CreateTemplateObject(GameObject template)
	{
		GameObject go = (GameObject)Object.Instantiate(template);

		go.transform.parent = itemParent.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;

		return go;
	}

    protected virtual void Update()
    {
        for (int i = 0; i < mpPlayerIndexList.Count; i++)
        {
            InControl.InputDevice controller = Singleton<DFLControllerManager>.SharedInstance().GetController(mpPlayerIndexList[i]);
            if (controller != null)
            {
                HandleControllerInput(controller);
            }
        }
    }

    void HandleControllerInput(InControl.InputDevice controller)
    {
        if (!handleInput)
            return;

        // Directions map to (vertical, horizontal) steps: left (0,-1), right (0,1), up (1,0), down
        // (-1,0). Each check is separate, so several presses in one frame all fire.
        if (DFLInputWrapper.GetMenuLeftWasPressed(controller, true))
        {
            OnSelectNext(0, -1);
        }
        if (DFLInputWrapper.GetMenuRightWasPressed(controller, true))
        {
            OnSelectNext(0, 1);
        }
        if (DFLInputWrapper.GetMenuUpWasPressed(controller, true))
        {
            OnSelectNext(1, 0);
        }
        if (DFLInputWrapper.GetMenuDownWasPressed(controller, true))
        {
            OnSelectNext(-1, 0);
        }
    }

    protected virtual void OnSelectNext(int vertical, int horizontal)
    {

    }  
}
