/*
 * Shows a cent amount as separate dollar and cent labels and animates it counting up to a target.
 * StartCountingTo sets a constant rate. Update moves the count toward the target each frame, snaps
 * to the target at the end and stops the looping coin sound. A banknote animation plays whenever
 * the dollar part rises, but at most once per 0.5 s.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class LevelResultsMoneyDisplay : MonoBehaviour
{
	private const float DOLLARS_ANIM_MIN_TIME_DIFF = 0.5f;
	private UILabel labelDollars;
	private UILabel labelCents;
	private UISprite centIcon;
	private UISprite dollarIcon;

	private int centsCurrent;

	private bool runCounting;
	private float counterSpeed;

	private float centsCounter;
	private int centsNew;
	private int dollarsLastChange;
	private PlaySoundResult coinCountLoopPSR;

	private MenuBanknoteAnimation menuBanknoteAnim;
	private float dollarsLastChangeTimer;
	
	void Awake ()
	{
		runCounting = false;

		labelDollars = CalriVel.GetChildByName(gameObject, "LabelDollars").GetComponent<UILabel>();
		labelCents = CalriVel.GetChildByName(gameObject, "LabelCents").GetComponent<UILabel>();
		dollarIcon = CalriVel.GetChildByName(gameObject, "DollarIcon").GetComponent<UISprite>();
		centIcon = CalriVel.GetChildByName(gameObject, "CentIcon").GetComponent<UISprite>();

		labelDollars.color = GameConfig.LabelColor.Dollar;
		labelDollars.effectColor = GameConfig.LabelColor.EffectDollar;
		labelDollars.applyGradient = false;
		labelCents.color = GameConfig.LabelColor.Coin;
		labelCents.effectColor = GameConfig.LabelColor.EffectCoin;
		labelCents.applyGradient = false;

		menuBanknoteAnim = FindObjectOfType<MenuBanknoteAnimation>();
	}


	public void StartCountingTo(float duration, int cents, bool playCoinSFX)
	{
		centsNew = cents;
		centsCounter = centsCurrent;
		dollarsLastChange = centsCurrent / 100;
		// The rate is cents per second. For example, 250 to 1000 over 3 s gives 250 cents/s. If
		// the target is not above the current value, the first Update jumps straight to it.
		counterSpeed = (centsNew - centsCurrent) / duration;
		// The timer is preset to the minimum gap, so the first dollar increase can animate at
		// once.
		dollarsLastChangeTimer = DOLLARS_ANIM_MIN_TIME_DIFF;

		if(playCoinSFX)
		{
			MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1f, null, 0, "SFX_Results_Fish_To_Gold");
			// Any earlier loop is stopped before a new one starts, so two count loops never play
			// together.
			if(coinCountLoopPSR != null)
			{
				coinCountLoopPSR.ActingVariation.Stop(false);
			}
			coinCountLoopPSR = MasterAudio.PlaySound3DAtVector3("GroupLevelSolvedSFX", Camera.main.transform.position, 1f, null, 0, "SFX_Results_CashCount_LOOP");
		}

		runCounting = true;
	}

	public void SetDisplayMoney(int cents)
	{
		// Labels are only rewritten when the rounded value changes.
		if(cents != centsCurrent)
		{
			centsCurrent = cents;
			UpdateLabels();
		}
	}
		
	private void UpdateLabels()
	{
		// For example, 1234 cents shows 12 and 34. The cent label is not zero-padded, so 5 cents
		// shows as 5.
		int cents = centsCurrent % 100;
		int dollarsInCoins = centsCurrent / 100;

		labelCents.text = cents.ToString();
		labelDollars.text = dollarsInCoins.ToString();
	}

	void Update ()
	{
		if(!runCounting)
		{
			return;
		}

		if(centsCounter < centsNew)
		{
			centsCounter += counterSpeed * Time.deltaTime;
			SetDisplayMoney(Mathf.RoundToInt(centsCounter));
		}
		else
		{
			SetDisplayMoney(centsNew);
			if(coinCountLoopPSR != null)
			{
				coinCountLoopPSR.ActingVariation.Stop(false);
				coinCountLoopPSR = null;
			}
			runCounting = false;
		}

		// This also runs on the final snapping frame, so reaching a new dollar at the very end
		// still triggers the banknote.
		HandleBanknoteAnimation(centsCurrent);
	}

	private void HandleBanknoteAnimation(int centsCurrent)
	{
		int dollars = centsCurrent / 100;

		dollarsLastChangeTimer += Time.deltaTime;

		// dollarsLastChange only advances when an animation fires, so several dollars crossed
		// within 0.5 s produce one banknote.
		if(dollars > dollarsLastChange && dollarsLastChangeTimer >= DOLLARS_ANIM_MIN_TIME_DIFF)
		{
			menuBanknoteAnim.ShowAnimation(Vector3.zero, new Vector3(-110f, 0f, 0f), 1f);

			dollarsLastChange = dollars;
			dollarsLastChangeTimer = 0f;
		}
	}
}
