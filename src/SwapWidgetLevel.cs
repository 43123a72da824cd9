/*
 * Lets the player pick a multiplayer scenario and one of its levels, showing one card at a time.
 * AddItem builds a card per level from itemTemplate and groups it under its scenario; the first
 * level added to a scenario becomes its selectedLevel. SetCurrentItem must run before
 * OnSelectNext, getSelectedLevel or GetSelectedScenario, since they all read currentScenarioItem.
 * OnSelectNext moves vertically between scenarios and horizontally between levels, then shows the
 * result through SetCurrentItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SwapWidgetLevel : SwapWidget
{
	/// <summary>
	/// Pairs a level ID with the card object that displays it.
	/// </summary>
	private class LevelItem
	{
		public LevelConfigurations.LevelID levelID;

		public GameObject go;
	}

	/// <summary>
	/// Holds one scenario's levels in the order they were added and remembers which one was last
	/// selected.
	/// </summary>
	private class ScenarioItem
	{
		public MPScenarioConfig.MPScenarioID mpScenarioID;

		public SwapWidgetLevel.LevelItem selectedLevel;

		public List<SwapWidgetLevel.LevelItem> levelList = new List<SwapWidgetLevel.LevelItem>();
	}

	private List<SwapWidgetLevel.ScenarioItem> scenarioItems;

	private SwapWidgetLevel.ScenarioItem currentScenarioItem;

	protected override void Init()
	{
		base.Init();
		this.scenarioItems = new List<SwapWidgetLevel.ScenarioItem>();
		// Every multiplayer index from 0 to the count minus one is added, so this widget is tied
		// to all players rather than to one.
		for (int i = 0; i < Singleton<MPManager>.SharedInstance().GetMultiplayerCount(); i++)
		{
			base.mpPlayerIndexList.Add(i);
		}
	}

	public void AddItem(MPScenarioConfig.MPScenarioID mpScenarioID, LevelConfigurations.LevelID levelID)
	{
		GameObject gameObject = base.CreateTemplateObject(this.itemTemplate);
		LevelConfig levelConfig = Singleton<LevelManager>.SharedInstance().GetLevelConfig(levelID);
		CalriVel.GetChildByName(gameObject, "LabelLevelname").GetComponent<UILabel>().text = levelConfig.levelName;
		CalriVel.GetChildByName(gameObject, "LabelScenarioname").GetComponent<UILabel>().text = Singleton<MPManager>.SharedInstance().GetMPScenarioConfig(mpScenarioID).mpScenarioName;
		CalriVel.GetChildByName(gameObject, "LevelIcon").GetComponent<UISprite>().spriteName = levelConfig.levelPreviewGFX;
		// Scenarios are matched by ID. A level for a known scenario is appended and leaves that
		// scenario's selectedLevel unchanged.
		for (int i = 0; i < this.scenarioItems.Count; i++)
		{
			SwapWidgetLevel.ScenarioItem scenarioItem = this.scenarioItems[i];
			if (scenarioItem.mpScenarioID.Equals(mpScenarioID))
			{
				SwapWidgetLevel.LevelItem levelItem = new SwapWidgetLevel.LevelItem();
				levelItem.levelID = levelID;
				levelItem.go = gameObject;
				scenarioItem.levelList.Add(levelItem);
				return;
			}
		}
		SwapWidgetLevel.ScenarioItem scenarioItem2 = new SwapWidgetLevel.ScenarioItem();
		SwapWidgetLevel.LevelItem item = new SwapWidgetLevel.LevelItem
		{
			levelID = levelID,
			go = gameObject
		};
		scenarioItem2.levelList.Add(item);
		scenarioItem2.mpScenarioID = mpScenarioID;
		scenarioItem2.selectedLevel = item;
		this.scenarioItems.Add(scenarioItem2);
	}

	protected override void OnSelectNext(int vertical, int horizontal)
	{
		MPScenarioConfig.MPScenarioID mpScenarioID = MPScenarioConfig.MPScenarioID._UNKOWN;
		LevelConfigurations.LevelID levelID = LevelConfigurations.LevelID._UNKOWN;
		for (int i = 0; i < this.scenarioItems.Count; i++)
		{
			SwapWidgetLevel.ScenarioItem scenarioItem = this.scenarioItems[i];
			for (int j = 0; j < scenarioItem.levelList.Count; j++)
			{
				SwapWidgetLevel.LevelItem levelItem = scenarioItem.levelList[j];
				// The current position is found by reference to the selected LevelItem, so i and j
				// are its scenario and level indices.
				if (scenarioItem.mpScenarioID.Equals(this.currentScenarioItem.mpScenarioID) && levelItem == this.currentScenarioItem.selectedLevel)
				{
					// The vertical step is bounded by 0 and the last scenario index and passes
					// base.cycle to CalriVel.GetNextIndex.
					int nextIndex = CalriVel.GetNextIndex(i + vertical, 0, this.scenarioItems.Count - 1, base.cycle);
					mpScenarioID = this.scenarioItems[nextIndex].mpScenarioID;
					// The horizontal bound uses the level count of the target scenario, not the
					// current one. Example: moving from a scenario with 3 levels at index 2 to one
					// with 2 levels stays within the list of length 2.
					int nextIndex2 = CalriVel.GetNextIndex(j + horizontal, 0, this.scenarioItems[nextIndex].levelList.Count - 1, base.cycle);
					levelID = this.scenarioItems[nextIndex].levelList[nextIndex2].levelID;
					break;
				}
			}
		}
		// If the current item was not found, both IDs stay _UNKOWN and the selection is left as it
		// was.
		if (mpScenarioID != MPScenarioConfig.MPScenarioID._UNKOWN && levelID != LevelConfigurations.LevelID._UNKOWN)
		{
			this.SetCurrentItem(mpScenarioID, levelID);
		}
		else
		{
			Debug.LogError("SwapWidgetLevel::OnSelectNext() : Item not found! mpScenarioID=" + mpScenarioID + ", levelID=" + levelID);
		}
	}

	public void SetCurrentItem(MPScenarioConfig.MPScenarioID mpScenarioID, LevelConfigurations.LevelID levelID)
	{
		// The template is hidden here so it is never shown beside a card.
		if (this.itemTemplate.activeSelf)
		{
			this.itemTemplate.SetActive(false);
		}
		bool flag = false;
		for (int i = 0; i < this.scenarioItems.Count; i++)
		{
			SwapWidgetLevel.ScenarioItem scenarioItem = this.scenarioItems[i];
			for (int j = 0; j < scenarioItem.levelList.Count; j++)
			{
				SwapWidgetLevel.LevelItem levelItem = scenarioItem.levelList[j];
				// Every card in every scenario is visited; the matching one is shown and all
				// others are hidden. A missing pair therefore hides every card and leaves
				// currentScenarioItem unchanged.
				if (scenarioItem.mpScenarioID.Equals(mpScenarioID) && levelItem.levelID.Equals(levelID))
				{
					flag = true;
					levelItem.go.SetActive(true);
					scenarioItem.selectedLevel = levelItem;
					this.currentScenarioItem = scenarioItem;
				}
				else
				{
					levelItem.go.SetActive(false);
				}
			}
		}
		if (!flag)
		{
			Debug.LogError("SwapWidgetLevel::SetCurrentItem() : Item not found! mpScenarioID=" + mpScenarioID + ", levelID=" + levelID);
		}
	}

	public LevelConfigurations.LevelID getSelectedLevel()
	{
		for (int i = 0; i < this.currentScenarioItem.levelList.Count; i++)
		{
			// Returns _UNKOWN only when selectedLevel is not in the scenario's own list.
			if (this.currentScenarioItem.selectedLevel == this.currentScenarioItem.levelList[i])
			{
				return this.currentScenarioItem.levelList[i].levelID;
			}
		}
		return LevelConfigurations.LevelID._UNKOWN;
	}

	public MPScenarioConfig.MPScenarioID GetSelectedScenario()
	{
		return this.currentScenarioItem.mpScenarioID;
	}
}
