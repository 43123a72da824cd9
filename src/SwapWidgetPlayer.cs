/*
 * Gives one multiplayer player a combined picker: horizontal input steps through boats, vertical
 * input steps through characters, and the chosen character is shown riding the chosen boat.
 * AddBoatItem and AddCharItem build the visuals in the UI layer. OnSelectNext advances both
 * indices, shows the result, writes it to the player's MPPlayerConfig and reports each changed
 * choice through delegateItemSelectionChanged. Pressing Action1 on this player's controller marks
 * the choice confirmed and tints the background green; the next navigation clears that.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;

public class SwapWidgetPlayer : SwapWidget
{
	private class CharItem
	{
		public CharacterConfig.CharacterID charID;

		public GameObject go;
	}

	private class BoatItem
	{
		public BoatConfig.BoatID boatID;

		public GameObject go;
	}

	/// <summary>
	/// The argument is either a BoatConfig.BoatID or a CharacterConfig.CharacterID, passed as
	/// object.
	/// </summary>
	public delegate void VoidDelegate(object itemID);

	public int mpPlayerIndex;

	public SwapWidgetPlayer.VoidDelegate delegateItemSelectionChanged;

	private List<SwapWidgetPlayer.CharItem> charItems;

	private List<SwapWidgetPlayer.BoatItem> boatItems;

	private int currentCharIndex;

	private int currentBoatIndex;

	private Color colorConfirmed;

	private Color colorNotConfirmed;

	private SpriteRenderer spriteBG;

	public bool userConfirmed
	{
		get;
		private set;
	}

	protected override void Init()
	{
		base.Init();
		this.userConfirmed = false;
		this.charItems = new List<SwapWidgetPlayer.CharItem>();
		this.boatItems = new List<SwapWidgetPlayer.BoatItem>();
		// Only this widget's own player index is registered.
		base.mpPlayerIndexList.Add(this.mpPlayerIndex);
		this.spriteBG = CalriVel.GetChildByName(base.gameObject, "BG").GetComponent<SpriteRenderer>();
		// The background's starting colour becomes the unconfirmed colour, so it is read before
		// any confirmation changes it.
		this.colorNotConfirmed = this.spriteBG.color;
		this.colorConfirmed = new Color(0f, 1f, 0f, 1f);
	}

	public void AddBoatItem(BoatConfig.BoatID boatID)
	{
		GameObject gameObject = base.CreateTemplateObject(CalriVel.GetChildByName(base.gameObject, "ItemTemplate"));
		// Each boat is wrapped in its own clone of the ItemTemplate child, placed 80 units below
		// the widget origin.
		gameObject.transform.localPosition = new Vector3(0f, -80f, 0f);
		GameObject gameObject2 = BoatCollection.CreateMenuBoat(boatID);
		gameObject2.SetActive(true);
		Animator componentInChildren = gameObject2.GetComponentInChildren<Animator>();
		// The boat's animator is disabled and its particle objects are deactivated, leaving a
		// still preview.
		if (componentInChildren != null)
		{
			componentInChildren.enabled = false;
		}
		ParticleSystem[] componentsInChildren = gameObject2.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].gameObject.SetActive(false);
		}
		gameObject2.transform.parent = CalriVel.GetChildByName(gameObject, "BoatParent").transform;
		gameObject2.transform.localPosition = Vector3.zero;
		gameObject2.transform.localScale = Vector3.one * 65f;
		CalriVel.SetSortingLayerNameRecursively(gameObject2, "UI");
		CalriVel.SetLayerRecursively(gameObject2, "UI");
		this.boatItems.Add(new SwapWidgetPlayer.BoatItem
		{
			boatID = boatID,
			go = gameObject
		});
	}

	public void AddCharItem(CharacterConfig.CharacterID charID)
	{
		GameObject gameObject = CharacterCollection.CreateMenuCharacter(charID);
		gameObject.SetActive(true);
		// Characters are first parented to itemParent; SetCurrentCharItem later moves the chosen
		// one under the current boat.
		gameObject.transform.parent = this.itemParent.transform;
		CalriVel.SetSortingLayerNameRecursively(gameObject, "UI");
		CalriVel.SetLayerRecursively(gameObject, "UI");
		this.charItems.Add(new SwapWidgetPlayer.CharItem
		{
			charID = charID,
			go = gameObject
		});
	}

	private void SetUserConfirmed(bool confirmed)
	{
		if (this.userConfirmed == confirmed)
		{
			return;
		}
		this.userConfirmed = confirmed;
		Color color = (!this.userConfirmed) ? this.colorNotConfirmed : this.colorConfirmed;
		this.spriteBG.color = color;
	}

	protected override void Update()
	{
		base.Update();
		InputDevice controller = Singleton<DFLControllerManager>.SharedInstance().GetController(this.mpPlayerIndex);
		if (controller != null && controller.Action1.WasPressed)
		{
			this.SetUserConfirmed(true);
		}
	}

	protected override void OnSelectNext(int vertical, int horizontal)
	{
		// Any navigation clears the confirmation, even a step that lands on the same items.
		this.SetUserConfirmed(false);
		CharacterConfig.CharacterID characterID = CharacterConfig.CharacterID._UNKOWN;
		BoatConfig.BoatID boatID = BoatConfig.BoatID._UNKOWN;
		int num = this.currentBoatIndex;
		int num2 = this.currentCharIndex;
		// An index is taken from each list before any check, so both lists need at least one item.
		int nextIndex = CalriVel.GetNextIndex(this.currentBoatIndex + horizontal, 0, this.boatItems.Count - 1, base.cycle);
		boatID = this.boatItems[nextIndex].boatID;
		int nextIndex2 = CalriVel.GetNextIndex(this.currentCharIndex + vertical, 0, this.charItems.Count - 1, base.cycle);
		characterID = this.charItems[nextIndex2].charID;
		if (characterID != CharacterConfig.CharacterID._UNKOWN && boatID != BoatConfig.BoatID._UNKOWN)
		{
			// The boat is set first because SetCurrentCharItem reads currentBoatIndex to decide
			// which boat the character is attached to.
			this.SetCurrentBoatItem(boatID);
			this.SetCurrentCharItem(characterID);
			this.UpdateMPPlayerConfig();
			if (this.delegateItemSelectionChanged != null)
			{
				// num and num2 hold the indices from before the change, so only the choice that
				// changed is reported. A diagonal step reports both, boat first.
				if (num != this.currentBoatIndex)
				{
					this.delegateItemSelectionChanged(boatID);
				}
				if (num2 != this.currentCharIndex)
				{
					this.delegateItemSelectionChanged(characterID);
				}
			}
		}
		else
		{
			Debug.LogError("SwapWidgetPlayer::OnSelectNext() : Item not found! charID=" + characterID + ", boatID=" + boatID);
		}
	}

	public void SetCurrentCharItem(CharacterConfig.CharacterID charID)
	{
		if (this.itemTemplate.activeSelf)
		{
			this.itemTemplate.SetActive(false);
		}
		bool flag = false;
		for (int i = 0; i < this.charItems.Count; i++)
		{
			SwapWidgetPlayer.CharItem charItem = this.charItems[i];
			if (charItem.charID.Equals(charID))
			{
				flag = true;
				charItem.go.SetActive(true);
				GameObject go = this.boatItems[this.currentBoatIndex].go;
				go.SetActive(true);
				// The attachment offset is multiplied by 50 and its z is dropped, so an offset of
				// (0.2, 0.4, 0.1) places the character at (10, 20, 0) under the boat's BoatParent,
				// at scale 55.
				Vector3 offset = go.GetComponentInChildren<PlayerAttachmentPoint>().GetOffset();
				offset *= 50f;
				charItem.go.transform.parent = CalriVel.GetChildByName(go, "BoatParent").transform;
				charItem.go.transform.localPosition = new Vector3(offset.x, offset.y, 0f);
				charItem.go.transform.localScale = Vector3.one * 55f;
				this.currentCharIndex = i;
			}
			else
			{
				charItem.go.SetActive(false);
			}
		}
		if (!flag)
		{
			Debug.LogError("SwapWidgetPlayer::SetCurrentCharItem() : Item not found! charID=" + charID);
		}
	}

	public void SetCurrentBoatItem(BoatConfig.BoatID boatID)
	{
		if (this.itemTemplate.activeSelf)
		{
			this.itemTemplate.SetActive(false);
		}
		bool flag = false;
		for (int i = 0; i < this.boatItems.Count; i++)
		{
			SwapWidgetPlayer.BoatItem boatItem = this.boatItems[i];
			if (boatItem.boatID.Equals(boatID))
			{
				flag = true;
				// Only boat cards are switched here; the character stays under the previous boat
				// until SetCurrentCharItem runs.
				boatItem.go.SetActive(true);
				this.currentBoatIndex = i;
			}
			else
			{
				boatItem.go.SetActive(false);
			}
		}
		if (!flag)
		{
			Debug.LogError("SwapWidgetPlayer::SetCurrentBoatItem() : Item not found! boatID=" + boatID);
		}
	}

	public CharacterConfig.CharacterID GetSelectedChar()
	{
		// Reads by index, so at least one character must have been added.
		return this.charItems[this.currentCharIndex].charID;
	}

	public BoatConfig.BoatID GetSelectedBoat()
	{
		return this.boatItems[this.currentBoatIndex].boatID;
	}

	public void UpdateMPPlayerConfig()
	{
		// Writes the current boat and character into the config that MPManager returns for
		// mpPlayerIndex.
		MPPlayerConfig mPPlayerConfig = Singleton<MPManager>.SharedInstance().GetMPPlayerConfig(this.mpPlayerIndex);
		mPPlayerConfig.boatID = this.GetSelectedBoat();
		mPPlayerConfig.charID = this.GetSelectedChar();
	}
}
