/*
 * Displays the name and icon of the multiplayer player at mpPlayerIndex, read from MPManager's
 * player config. FadeIn plays a wobble animation and FadeOut slides the widget sideways, and both
 * set isVisible. Awake deactivates this object and destroys it.
 */
using UnityEngine;
using galrerel;
using System;

public class MenuMPPlayerDisplay : MonoBehaviour
{
	public bool isVisible { get; set; }
	public int mpPlayerIndex = 0;
	UILabel labelPlayername;
	UISprite charIcon;

	void Awake() 
	{
		this.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(this.gameObject);
	}

	void Start() 
	{
		this.UpdateDisplay();
	}
	
	public void UpdateDisplay()
	{		
		SaveDataContainer saveContainer = Singleton<UserProfile>.SharedInstance().GetSaveData ();

		LeagueManager lm = Singleton<LeagueManager>.SharedInstance();
		MPManager mpm = Singleton<MPManager>.SharedInstance();
		MPPlayerConfig mppc = mpm.GetMPPlayerConfig(mpPlayerIndex);
		
		this.labelPlayername.text = mppc.playerName;
		
		// The icon is changed only for an initialized config; otherwise the sprite keeps its
		// current name.
		if(mppc.IsInitialized()) {
			this.charIcon.spriteName = mppc.GetPlayerIcon();
		}

	}

	public void FadeIn(float duration) 
	{
		this.isVisible = true;
		AnimWobble.StartAnimation(this.gameObject, Vector3.zero, duration);
	}
		
	public void FadeOut(float duration) 
	{
		this.isVisible = false;
		// Player index 0 slides to local x -400 and every other index to +400.
		if(mpPlayerIndex == 0) 
		{
			TweenPosition.Begin(this.gameObject, duration, new Vector3(-400f, 0f, 0f));
		} 
		else 
		{
			TweenPosition.Begin(this.gameObject, duration, new Vector3(400f, 0f, 0f));
		}
	}
}
