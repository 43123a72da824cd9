/*
 * A debug popup, loaded from a Resources prefab by Create, whose Awake finds each named child
 * button and binds its click to a handler. The handlers act directly on the running scene: they
 * stop audio, change or remove the boat's outfit, empty fish spawners, save, force a level end
 * with a fixed fish count, and toggle camera groups, water updates, ads and particle systems.
 * Three buttons are kept in fields so their labels can be rewritten when their toggle flips.
 * Closing fades the popup out and unpauses the level, and the back event takes the same close
 * path.
 */
using DarkTonic.MasterAudio;
using System;
using UnityEngine;

public class DebugPopup : PopupBase
{
	private GameObject buttonToggleCameraLayers1To4;

	private GameObject buttonToggleCameraLayers5To7;

	private GameObject buttonToggleWMUpdate;

	/// <summary>
	/// Instantiates a fresh copy of the prefab on every call and returns its DebugPopup component.
	/// </summary>
	public static DebugPopup Create()
	{
		GameObject original = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_LevelDebug");
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
		return gameObject.GetComponent<DebugPopup>();
	}

	/// <summary>
	/// Buttons are matched by exact child name, so the prefab's child names must equal these
	/// strings. Only the two camera-layer buttons and the water-manager button are stored, because
	/// their handlers later rewrite those buttons' labels.
	/// </summary>
	private void Awake()
	{
		GameObject childByName = CalriVel.GetChildByName(base.gameObject, "ButtonClose");
		UIEventListener.Get(childByName).onClick += new UIEventListener.VoidDelegate(this.OnClickClose);
		GameObject childByName2 = CalriVel.GetChildByName(base.gameObject, "ButtonStopAllPlaylists");
		UIEventListener.Get(childByName2).onClick += new UIEventListener.VoidDelegate(this.OnClickStopAllPlaylists);
		GameObject childByName3 = CalriVel.GetChildByName(base.gameObject, "ButtonStopAllSFX");
		UIEventListener.Get(childByName3).onClick += new UIEventListener.VoidDelegate(this.OnClickStopAllSFX);
		GameObject childByName4 = CalriVel.GetChildByName(base.gameObject, "ButtonSetRandomBoatOutfit");
		UIEventListener.Get(childByName4).onClick += new UIEventListener.VoidDelegate(this.OnClickSetRandomBoatOutfit);
		GameObject childByName5 = CalriVel.GetChildByName(base.gameObject, "ButtonRemoveBoatOutfit");
		UIEventListener.Get(childByName5).onClick += new UIEventListener.VoidDelegate(this.OnClickRemoveBoatOutfit);
		GameObject childByName6 = CalriVel.GetChildByName(base.gameObject, "ButtonRemoveAllFish");
		UIEventListener.Get(childByName6).onClick += new UIEventListener.VoidDelegate(this.OnClickRemoveAllFish);
		GameObject childByName7 = CalriVel.GetChildByName(base.gameObject, "ButtonWriteSavegame");
		UIEventListener.Get(childByName7).onClick += new UIEventListener.VoidDelegate(this.OnClickWriteSavegame);
		GameObject childByName8 = CalriVel.GetChildByName(base.gameObject, "ButtonOnPlayerReachedGoalLoose");
		UIEventListener.Get(childByName8).onClick += new UIEventListener.VoidDelegate(this.OnClickOnPlayerReachedGoalLoose);
		GameObject childByName9 = CalriVel.GetChildByName(base.gameObject, "ButtonOnPlayerReachedGoalWin");
		UIEventListener.Get(childByName9).onClick += new UIEventListener.VoidDelegate(this.OnClickOnPlayerReachedGoalWin);
		GameObject childByName10 = CalriVel.GetChildByName(base.gameObject, "ButtonDeactivateWaterBG");
		UIEventListener.Get(childByName10).onClick += new UIEventListener.VoidDelegate(this.OnClickDeactivateWaterBG);
		this.buttonToggleCameraLayers1To4 = CalriVel.GetChildByName(base.gameObject, "ButtonToggleCameraLayers1To4");
		UIEventListener.Get(this.buttonToggleCameraLayers1To4).onClick += new UIEventListener.VoidDelegate(this.OnClickToggleLayers1To4);
		this.buttonToggleCameraLayers5To7 = CalriVel.GetChildByName(base.gameObject, "ButtonToggleCameraLayers5To7");
		UIEventListener.Get(this.buttonToggleCameraLayers5To7).onClick += new UIEventListener.VoidDelegate(this.OnClickToggleLayers5To7);
		GameObject childByName11 = CalriVel.GetChildByName(base.gameObject, "ButtonAchieveQuest");
		UIEventListener.Get(childByName11).onClick += new UIEventListener.VoidDelegate(this.OnClickAchieveQuest);
		GameObject childByName12 = CalriVel.GetChildByName(base.gameObject, "ButtonToggleAds");
		UIEventListener.Get(childByName12).onClick += new UIEventListener.VoidDelegate(this.OnClickToggleAds);
		this.buttonToggleWMUpdate = CalriVel.GetChildByName(base.gameObject, "ButtonToggleWaterManagerUpdate");
		UIEventListener.Get(this.buttonToggleWMUpdate).onClick += new UIEventListener.VoidDelegate(this.OnClickToggleWMUpdate);
		GameObject childByName13 = CalriVel.GetChildByName(base.gameObject, "ButtonDisableAllPS");
		UIEventListener.Get(childByName13).onClick += new UIEventListener.VoidDelegate(this.OnClickDisableAllPS);
	}

	/// <summary>
	/// Besides fading the popup out, this calls SetPause(false, true) on the level, so closing
	/// always resumes play.
	/// </summary>
	public void OnClickClose(GameObject go)
	{
		Singleton<PopupManager>.SharedInstance().FadeOutPopup(this, true);
		LevelController.instance.SetPause(false, true);
	}

	public void OnClickStopAllPlaylists(GameObject go)
	{
		MasterAudio.StopAllPlaylists();
	}

	public void OnClickStopAllSFX(GameObject go)
	{
		// StopMixer is the MasterAudio call used here to silence sound effects. Playlists are
		// stopped by the separate button.
		MasterAudio.StopMixer();
	}

	/// <summary>
	/// Acts on the first BoatController found in the scene.
	/// </summary>
	public void OnClickSetRandomBoatOutfit(GameObject go)
	{
		BoatController boatController = UnityEngine.Object.FindObjectOfType<BoatController>();
		boatController.SetRandomCustomizations();
	}

	public void OnClickRemoveBoatOutfit(GameObject go)
	{
		BoatController boatController = UnityEngine.Object.FindObjectOfType<BoatController>();
		boatController.RemoveCustomizations(true);
	}

	/// <summary>
	/// Sets spawnerBlocked and clears spawnerActive on every FishSpawnerBase before destroying its
	/// fish, so each spawner is stopped as well as emptied.
	/// </summary>
	public void OnClickRemoveAllFish(GameObject go)
	{
		FishSpawnerBase[] array = UnityEngine.Object.FindObjectsOfType<FishSpawnerBase>();
		FishSpawnerBase[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			FishSpawnerBase fishSpawnerBase = array2[i];
			fishSpawnerBase.spawnerBlocked = true;
			fishSpawnerBase.spawnerActive = false;
			fishSpawnerBase.DestroyAllFishes();
		}
	}

	public void OnClickWriteSavegame(GameObject go)
	{
		Singleton<UserProfile>.SharedInstance().GetSaveData().Save();
	}

	/// <summary>
	/// Clears the level's collected fish, adds 10 BASS, then finishes the level. The Win handler
	/// below does the same with 500 BASS and the same OnLevelFinished arguments, so the fish count
	/// is the only difference between the two buttons.
	/// </summary>
	public void OnClickOnPlayerReachedGoalLoose(GameObject go)
	{
		Singleton<UserProfile>.SharedInstance().collectedLevelFish.Clear();
		Singleton<UserProfile>.SharedInstance().AddCollectedFish(null, FishController.FishID.BASS, 10);
		LevelController.instance.OnLevelFinished(true, false);
	}

	public void OnClickOnPlayerReachedGoalWin(GameObject go)
	{
		Singleton<UserProfile>.SharedInstance().collectedLevelFish.Clear();
		Singleton<UserProfile>.SharedInstance().AddCollectedFish(null, FishController.FishID.BASS, 500);
		LevelController.instance.OnLevelFinished(true, false);
	}

	/// <summary>
	/// Deactivates every WATER_Graphics child under LEVEL_Base. No handler here turns them back on.
	/// </summary>
	public void OnClickDeactivateWaterBG(GameObject go)
	{
		GameObject gameObject = GameObject.Find("LEVEL_Base");
		GameObject[] childrenByName = CalriVel.GetChildrenByName(gameObject, "WATER_Graphics");
		for (int i = 0; i < childrenByName.Length; i++)
		{
			childrenByName[i].SetActive(false);
		}
	}

	/// <summary>
	/// The sky camera's current state is the reference: it and the clouds-back, clouds-front and
	/// landscape-back cameras are all set to the opposite, so the four end up in step even if they
	/// started out of sync. The label then names the next action; for example, if the cameras were
	/// on, it now reads Enable.
	/// </summary>
	public void OnClickToggleLayers1To4(GameObject go)
	{
		bool enabled = GameObject.FindWithTag("CameraSky").GetComponent<UnityEngine.Camera>().enabled;
		GameObject.FindWithTag("CameraSky").GetComponent<UnityEngine.Camera>().enabled = !enabled;
		GameObject.FindWithTag("CameraCloudsBack").GetComponent<UnityEngine.Camera>().enabled = !enabled;
		GameObject.FindWithTag("CameraCloudsFront").GetComponent<UnityEngine.Camera>().enabled = !enabled;
		GameObject.FindWithTag("CameraLandscapeBack").GetComponent<UnityEngine.Camera>().enabled = !enabled;
		if (enabled)
		{
			this.buttonToggleCameraLayers1To4.GetComponentInChildren<UILabel>().text = "Enable LAYERS 1-4";
		}
		else
		{
			this.buttonToggleCameraLayers1To4.GetComponentInChildren<UILabel>().text = "Disable LAYERS 1-4";
		}
	}

	/// <summary>
	/// Same pattern for the background-water, underwater and landscape-front cameras, with the
	/// background-water camera as the reference.
	/// </summary>
	public void OnClickToggleLayers5To7(GameObject go)
	{
		bool enabled = GameObject.FindWithTag("CameraBackgroundWater").GetComponent<UnityEngine.Camera>().enabled;
		GameObject.FindWithTag("CameraBackgroundWater").GetComponent<UnityEngine.Camera>().enabled = !enabled;
		GameObject.FindWithTag("CameraUnderWater").GetComponent<UnityEngine.Camera>().enabled = !enabled;
		GameObject.FindWithTag("CameraLandscapeFront").GetComponent<UnityEngine.Camera>().enabled = !enabled;
		if (enabled)
		{
			this.buttonToggleCameraLayers5To7.GetComponentInChildren<UILabel>().text = "Enable LAYERS 5-7";
		}
		else
		{
			this.buttonToggleCameraLayers5To7.GetComponentInChildren<UILabel>().text = "Disable LAYERS 5-7";
		}
	}

	/// <summary>
	/// Marks a quest as achieved in the quest manager of whichever level LevelManager reports as
	/// running.
	/// </summary>
	public void OnClickAchieveQuest(GameObject go)
	{
		QuestManager questManager = null;
		questManager = Singleton<QuestSystem>.SharedInstance().GetQuestManger(Singleton<LevelManager>.SharedInstance().GetRunningLevel());
		questManager.AchieveQuest();
	}

	public void OnClickToggleAds(GameObject go)
	{
		// Does nothing when there is no AdHandler in the scene.
		AdHandler adHandler = UnityEngine.Object.FindObjectOfType<AdHandler>();
		if (adHandler != null)
		{
			adHandler.ToggleAds();
		}
	}

	public void OnClickToggleWMUpdate(GameObject go)
	{
		// The first WaterManager's runUpdate decides the new value, which is then written to every
		// manager. For example, if the first is running, all are stopped. The label reads WM
		// UPDATE OFF while updates now run and WM UPDATE ON while they are stopped, naming the
		// next action.
		WaterManager[] array = UnityEngine.Object.FindObjectsOfType<WaterManager>();
		bool flag = !array[0].runUpdate;
		foreach (WaterManager waterManager in array)
		{
			waterManager.runUpdate = flag;
		}
		UILabel component = CalriVel.GetChildByName(this.buttonToggleWMUpdate, "LabelButton").GetComponent<UILabel>();
		if (flag)
		{
			component.text = "WM UPDATE OFF";
		}
		else
		{
			component.text = "WM UPDATE ON";
		}
	}

	/// <summary>
	/// Deactivates the whole GameObject of each active ParticleSystem, which also switches off any
	/// other components on those objects.
	/// </summary>
	public void OnClickDisableAllPS(GameObject go)
	{
		ParticleSystem[] array = UnityEngine.Object.FindObjectsOfType<ParticleSystem>();
		ParticleSystem[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			ParticleSystem particleSystem = array2[i];
			particleSystem.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs the base back handling, then the close path. Null is passed because OnClickClose
	/// ignores its argument.
	/// </summary>
	public override void OnBackEvent()
	{
		base.OnBackEvent();
		this.OnClickClose(null);
	}
}
