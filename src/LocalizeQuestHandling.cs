/*
 * Caches the sibling UILocalize and required Quest components on Awake, and calls OnLocalize both
 * then and on every enable.
 */
using UnityEngine;

[RequireComponent(typeof(Quest))]
public class LocalizeQuestHandling : MonoBehaviour {

	private Quest quest;
	

	private UILocalize localize;

	void Awake ()
	{
		localize = GetComponent<UILocalize>();
		quest = GetComponent<Quest>();
		OnLocalize();
	}

	void OnEnable ()
	{
		OnLocalize();
	}



	void OnLocalize ()
	{
		if (quest)
		{
		}
	}
}
