/*
 * Holds the references for one sellable entry: its button, price label, currency sprite and
 * container widget, found by child name in Awake. When the entry is disabled, its arrow's position
 * and alpha tweens rewind and stop. They restart when it is enabled again, so each time the entry
 * appears the arrow animation plays from the beginning.
 */
using UnityEngine;

public class SellItem : MonoBehaviour
{
	[HideInInspector]
	public float activePositionX;

	[HideInInspector]
	public float inactivePositionX;

	private TweenPosition tweenPosArrow;

	private TweenAlpha tweenAlphaArrow;

	public UILabel dollarLabel { get; private set; }

	public UIWidget containerWidget { get; private set; }

	public GameObject sellButton { get; private set; }

	public UISprite currencySprite { get; private set; }

	public void SetArrowMoveDelay(float v)
	{
		// Only the position tween's delay changes; the alpha tween keeps its own.
		tweenPosArrow.delay = v;
	}

	public float GetArrowMoveDuration()
	{
		return tweenPosArrow.duration;
	}

	private void Awake()
	{
		sellButton = base.transform.Find("SellButton").gameObject;
		dollarLabel = CalriVel.GetChildByName(base.gameObject, "DollarLabel").GetComponent<UILabel>();
		containerWidget = GetComponent<UIWidget>();
		currencySprite = CalriVel.GetChildByName(base.gameObject, "DollarSprite").GetComponent<UISprite>();
		Transform transform = base.transform.Find("Arrow");
		tweenPosArrow = transform.GetComponent<TweenPosition>();
		tweenAlphaArrow = transform.GetComponent<TweenAlpha>();
	}

	private void OnDisable()
	{
		tweenPosArrow.ResetToBeginning();
		tweenAlphaArrow.ResetToBeginning();
		tweenPosArrow.enabled = false;
		tweenAlphaArrow.enabled = false;
	}

	private void OnEnable()
	{
		tweenPosArrow.enabled = true;
		tweenAlphaArrow.enabled = true;
	}
}
