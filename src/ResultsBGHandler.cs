/*
 * Spawns the results background prefab that matches the running level's scenery, places it under
 * this object and resets its local position and scale.
 */
using UnityEngine;

public class ResultsBGHandler : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		LevelManager lm = Singleton<LevelManager>.SharedInstance();
		LevelConfigurations.LevelScenery biome = lm.GetLevelConfig(lm.GetRunningLevel()).levelScenery;
		GameObject bgObject = null;

		// Each listed scenery loads its own prefab from Resources; any other value falls back to
		// the canyon background.
		switch (biome)
		{
			case LevelConfigurations.LevelScenery.CANYON:
			{
				bgObject = Instantiate(Resources.Load("Prefabs/Menu/Results/Results_BG_Canyon")) as GameObject;
			}break;
			
			case LevelConfigurations.LevelScenery.JUNGLE:
			{
				bgObject = Instantiate(Resources.Load("Prefabs/Menu/Results/Results_BG_Jungle")) as GameObject;
			}break;
			
			case LevelConfigurations.LevelScenery.VENICE:
			{
				bgObject = Instantiate(Resources.Load("Prefabs/Menu/Results/Results_BG_Venice")) as GameObject;
			}break;

			case LevelConfigurations.LevelScenery.ANTARCTICA:
			{
				bgObject = Instantiate(Resources.Load("Prefabs/Menu/Results/Results_BG_Arctic")) as GameObject;
			}break;

			case LevelConfigurations.LevelScenery.JAPAN:
			{
				bgObject = Instantiate(Resources.Load("Prefabs/Menu/Results/Results_BG_Japan")) as GameObject;
			}break;
			
			default:
			{
				bgObject = Instantiate(Resources.Load("Prefabs/Menu/Results/Results_BG_Canyon")) as GameObject;
			}break;
		}

		// The prefab is parented first and then reset, so it sits at this object's origin at unit
		// size.
		bgObject.transform.parent = transform;
		bgObject.transform.localPosition = Vector3.zero;
		bgObject.transform.localScale = Vector3.one;
	}
}
