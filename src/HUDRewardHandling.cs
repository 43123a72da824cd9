/*
 * Moves a quest reward widget to the HUD's top-center anchor and shows its gift box effect when
 * the quest is achieved, then fades the widget and destroys it. Components are looked up in Start,
 * so OnQuestAchieved and OnQuestFadeOut assume Start has already run.
 */
using UnityEngine;

public class HUDRewardHandling : MonoBehaviour 
{
	private UIWidget parentContainer;
	private TweenAlpha parentAlpha;
	[SerializeField] private float giftShakeTime = 0.75f;

	private HUDRewardInfo rewardInfo;
	private UIWidget icon;
	private Transform centerTop;
	private UIWidget background;
	private TweenRotation backgroundRotation;
	private ParticleSystem glowy;
	private GameObject giftBoxFX;
	
	private void Start()
	{
		parentContainer = GetComponent<UIWidget>();
		parentAlpha = GetComponent<TweenAlpha>();
		rewardInfo = GetComponent<HUDRewardInfo>();
		icon = transform.Find("Icon").GetComponent<UIWidget>();
		background = transform.Find("Background").GetComponent<UIWidget>();
		backgroundRotation = background.GetComponent<TweenRotation>();
		
		giftBoxFX = transform.Find("FX_Giftbox").gameObject;
		glowy = giftBoxFX.transform.Find("coin/Particle glowy").GetComponent<ParticleSystem>();
		
		
		// The anchor is found through the scene object names HUDLayer and NGUICenterTop.
		centerTop = GameObject.Find("HUDLayer").transform.Find("NGUICenterTop");
		
		parentAlpha.enabled = false;
		giftBoxFX.SetActive(false);
	}
	
	public void OnQuestAchieved()
	{
		
		rewardInfo.OnReceiveReward();
		
		// After reparenting, the local position is set explicitly so that the widget's top edge
		// sits on the anchor.
		transform.parent = centerTop;
		
		icon.transform.localScale = new Vector3(0.018f,0.018f,0.018f);
		parentContainer.transform.localPosition = new Vector3(0,-parentContainer.height * 0.5f,0);
		parentContainer.alpha = 1;
		giftBoxFX.SetActive(true);

		icon.alpha = 1;

		background.alpha = 0;
		
	}
	
	public void OnQuestFadeOut()
	{
		
		// Adds a callback on every call. The callback destroys this object once the fade finishes.
		parentAlpha.AddOnFinished(new EventDelegate.Callback(OnQuestFadeOutDone));
		parentAlpha.PlayForward();
		// Stops new glow particles from spawning while the widget fades.
		glowy.emissionRate = 0;
	}
	
	void OnQuestFadeOutDone()
	{
		GameObject.Destroy(gameObject);
	}

}
