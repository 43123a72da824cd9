/*
 * Serializable description of one player, NPC or local: ID, character, optional icon, name, and a
 * female-name flag that LeagueManager uses to pick the character gender.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerConfig {
	
	public PlayerID playerID;
	public CharacterConfig.CharacterID charID = CharacterConfig.CharacterID._UNKOWN;
	public string playerIcon = string.Empty;
	public string playerName = string.Empty;
	public bool isFemaleName;
	
	/// <summary>
	/// An empty playerIcon falls back to the icon of the assigned character.
	/// </summary>
	public string GetPlayerIcon() {
		if (this.playerIcon == string.Empty) {
			return CharacterCollection.GetCharacterConfig (charID).characterIcon;
		}
		else
			return this.playerIcon;
	}
}
