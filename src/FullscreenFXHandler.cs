using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections.Generic;

/// <summary>
/// Base for full-screen effects: slows the game to gameSpeed, counts its own time from real time so
/// slow motion does not stretch it, and removes itself when duration runs out.
/// </summary>
public class FullscreenFXHandler : MonoBehaviour {

	[SerializeField]
	private SpriteRenderer background;
	[SerializeField]
	private GameObject createObjectOnDestroy;

	[SerializeField]
	protected float duration = 4f;

	[SerializeField]
	private string explosionSoundGroup;

	[SerializeField]
	private string soundInGroup;

	[SerializeField]
	[Range(0f, 1f)]
	private float gameSpeed;


	[Header("Camera")]
	[SerializeField]
	private Camera myCamera;
	[SerializeField]
	private bool hideGame = true;
	[SerializeField]
	[Range(0f, 15f)]
	private float cameraDepth = 15f;

	//VARIABLES FOR OUR DELTA TIME VIA REAL TIME SINCE STARTUP
	private float dtTimer = 0f;
	private float rtTimer = 0f;
	protected float deltaTime = 0f;
	private float lastTime = 0f;
	private float timeScale = 0f;
	private float camSize = 0f;

	//Music Player
	private Camera[] cameras;
	private GameObject cam;
	MasterAudio masterAudio;
	List<MasterAudio.Playlist> playLists;

	protected virtual void Start(){

		//do not instantiate if player has won a level
		if(LevelController.instance != null){
			if (LevelController.instance.playerReachedGoal) {
				Destroy(this.gameObject);
			}
		}


		if (myCamera != null) {
			myCamera.depth = cameraDepth;
		}

		cam = Camera.main.gameObject;


		//hide the game behind or in front of the fullsreen (make sure the camera depths are set correctly)
		if (hideGame) {
			// Vector3.back times -2000 points forward, placing the effect 2000 units in front of
			// the origin away from the game view.
			transform.position = Vector3.back * -2000f;
			cameras = cam.GetComponentsInChildren<Camera>();

		} else {
			transform.position = cam.transform.position + Vector3.forward * 3f;
		}


		masterAudio = GameObject.Find ("LEVEL_MasterAudio").GetComponent<MasterAudio>();
		playLists = masterAudio.musicPlaylists;


		// Min keeps an already lower time scale, such as a pause at 0, from being raised.
		Time.timeScale = Mathf.Min (Time.timeScale, gameSpeed);	
		lastTime = Time.realtimeSinceStartup;

		//start explosion sounds
		if (explosionSoundGroup != string.Empty && soundInGroup != string.Empty) {
			MasterAudio.PlaySound3DAtVector3 (explosionSoundGroup, Camera.main.transform.position, 1f, null, 0f, soundInGroup);
		}
	}

	protected virtual void Update(){

		// Real time between frames, unaffected by Time.timeScale, so an effect at gameSpeed 0.2
		// still lasts its full duration in seconds.
		deltaTime = Time.realtimeSinceStartup - lastTime;

		dtTimer += Time.deltaTime;
		rtTimer += deltaTime;

		//counter continues for some reason, even when game paused, so this is a quick fix 
		if (LevelController.instance == null || !LevelController.instance.isPaused) {
			duration -= deltaTime;
		}

		if (duration <= 0) {

			//in some cases, extra object might be spawned afterwards (e.g. gamblerlady though at the moment not used?)
			if(createObjectOnDestroy != null){
				GameObject o = Instantiate(createObjectOnDestroy) as GameObject;
			}

			//fade up all tracks again (only if there are any tracks playing or fading...)
			MasterAudio.FadeAllPlaylistsToVolume (1f, 1f);

			Destroy (this.gameObject);
		}

		// Stamped after the checks so the next frame measures from this one.
		lastTime = Time.realtimeSinceStartup;
	}

	protected virtual void OnDestroy(){
		
		// Time scale is not restored while paused, so the pause keeps its own time scale.
		if (LevelController.instance == null || !LevelController.instance.isPaused) {
			if (gameSpeed != 1f) {
				//fixing timescale - might be problematic on multiple script...
				Time.timeScale = 1f;	
			}
		}
	}


}
