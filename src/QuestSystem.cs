/*
 * Keeps one QuestManager per level. Awake instantiates every prefab under Resources
 * Prefabs/Quests/LevelManager as a child and indexes those carrying a QuestManager by level ID.
 * The public methods then forward level events to the manager for a given ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestSystem : Singleton<QuestSystem>
{
	Dictionary<LevelConfigurations.LevelID, QuestManager> questManagerDict = new Dictionary<LevelConfigurations.LevelID, QuestManager>();



	void Awake()
	{
		//load all
		GameObject[] levelManagerGos = Resources.LoadAll<GameObject>("Prefabs/Quests/LevelManager");

		for ( int i = 0; i < levelManagerGos.Length; i++ )
		{
			GameObject go = GameObject.Instantiate(levelManagerGos[i]) as GameObject;
			go.name = levelManagerGos[i].name;
			go.transform.parent = transform;
			
			QuestManager questManager = go.GetComponent<QuestManager>();
			if (questManager)
			{
				// Add throws if two prefabs share a level ID.
				questManagerDict.Add(questManager.GetLevelID(), questManager);
			}
		}
	}


	public QuestManager GetQuestManger(LevelConfigurations.LevelID id)
	{
		QuestManager questManager = null;
		try
		{
			questManagerDict.TryGetValue(id, out questManager);
		}
		catch(System.Exception e)
		{
			Debug.LogError("QuestSystem::GetQuestManger() id: " + id);
			Debug.LogException(e);
		}
		
		// A missing ID logs an error and returns null, which the callers below skip.
		if (questManager == null)
		{
			Debug.LogError("QuestSystem::GetQuestManger() QuestManager not available! id " + id);
		}
		
		return questManager;
	}

	
	public void SelectNewQuest(LevelConfigurations.LevelID id)
	{
		QuestManager questManager = GetQuestManger(id);
		if (questManager)
		{
			questManager.SelectNewQuest();
		}
	}
	
	
	public void OnLevelStart(LevelConfigurations.LevelID id)
	{
		QuestManager questManager = GetQuestManger(id);
		if (questManager)
		{
			// Ensures a quest is selected before QuestManager.OnLevelStart reads it.
			if (!questManager.isNewQuestSelected)
			{
				questManager.SelectNewQuest();
			}
			questManager.OnLevelStart();
		}
	}
	
	
	public void OnLevelEnd(LevelConfigurations.LevelID id)
	{
		QuestManager questManager = GetQuestManger(id);
		if (questManager)
		{
			questManager.OnLevelEnd();
		}
	}
}
