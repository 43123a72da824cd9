/*
 * Fills the versus panel at level start with two portraits and names: the local player's league
 * player config from the saved profile, and the NPC opponent the league manager returns for the
 * selected cup.
 */
using UnityEngine;

public class LevelstartVersusDisplay : MonoBehaviour {
	UISprite myIcon;
	UISprite opIcon;
	
	UILabel labelMyPlayerName;
	UILabel labelOpPlayerName;

	void Start () {
		myIcon = CalriVel.GetChildByName(this.gameObject, "MyPlayerIcon").GetComponent<UISprite>();
		opIcon = CalriVel.GetChildByName(this.gameObject, "OpPlayerIcon").GetComponent<UISprite>();
		
		labelMyPlayerName = CalriVel.GetChildByName(myIcon.gameObject, "LabelPlayerName").GetComponent<UILabel>();
		labelOpPlayerName = CalriVel.GetChildByName(opIcon.gameObject, "LabelPlayerName").GetComponent<UILabel>();
		
		UserProfile user = Singleton<UserProfile>.SharedInstance();
		LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
		
		PlayerConfig player = user.GetSaveData().playerSaveData.leaguePlayerConfig;
		myIcon.spriteName = player.GetPlayerIcon();
		labelMyPlayerName.text = player.playerName;
		
		// The opponent follows whichever cup is selected at the moment Start runs.
		PlayerConfig npc = leagueManager.GetCurrentNPCOpponent(leagueManager.GetSelectedCup());
		opIcon.spriteName = npc.GetPlayerIcon();
		labelOpPlayerName.text = npc.playerName;
	}
}
