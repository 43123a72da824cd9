/*
 * Records which tutorial hints are finished, as a list without duplicates, plus whether the
 * tutorial level was finished.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TutorialSaveData 
{
	public List<TutorialHint.HintID> finishedHints;
	
	public bool tutorialLevelFinished = false;
	
	public TutorialSaveData()
	{
		finishedHints = new List<TutorialHint.HintID>();
	}
	
	/// <summary>
	/// The sentinel IDs _MAX and _UNKOWN only trigger a warning; they are still added like any
	/// other ID.
	/// </summary>
	public void SetHintFinished(TutorialHint.HintID hintID)
	{
		if (hintID == TutorialHint.HintID._MAX || hintID == TutorialHint.HintID._UNKOWN)
		{
			Debug.LogWarning("TutotialSaveData::SetHintFinished() : wrong HintID : " + hintID);
		}
		for (int i=0; i<finishedHints.Count; i++)
		{
			if (finishedHints[i] == hintID)
			{
				return;
			}
		}
		finishedHints.Add(hintID);
	}
	
	/// <summary>
	/// Linear search; sentinel IDs trigger a warning but are still looked up.
	/// </summary>
	public bool GetHintFinished(TutorialHint.HintID hintID)
	{
		if (hintID == TutorialHint.HintID._MAX || hintID == TutorialHint.HintID._UNKOWN)
		{
			Debug.LogWarning("TutotialSaveData::GetHintFinished() : wrong HintID : " + hintID);
		}
		for (int i=0; i<finishedHints.Count; i++)
		{
			if (finishedHints[i] == hintID)
			{
				return true;
			}
		}
		return false;
	}
}
