/*
 * Builds one PlayerConfig per NPCID from 0 to _MAX - 1, naming each NPC through Language.Get.
 * LeagueManager calls this twice to get two separate lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using galrerel;

public class NPCConfigurations {

	public enum NPCID {
		_UNKOWN = -1,
		NPC_1 = 0, NPC_2 = 1, NPC_3 = 2, NPC_4 = 3, NPC_5 = 4, NPC_6 = 5,
		NPC_7 = 6, NPC_8 = 7, NPC_9 = 8, NPC_10 = 9, NPC_11 = 10, NPC_12 = 11,
		NPC_13 = 12, NPC_14 = 13, NPC_15 = 14, NPC_16 = 15, NPC_17 = 16, NPC_18 = 17,
		NPC_19 = 18, NPC_20 = 19, NPC_21 = 20, NPC_22 = 21,
		_MAX = 22
	}

	public NPCConfigurations() {
	}

	public static List<PlayerConfig> CreateNPCConfigs() {
		List<PlayerConfig> npcList = new List<PlayerConfig> ();
		
		for (int index=0; index<(int)NPCID._MAX; index++) {
			string playerName;

			// The key for index 0 is "T_CPU_NAME_1". A result that still contains "T_CPU_NAME" is
			// taken as a failed lookup, and the "_FEMALE" key is tried next.
			playerName = Language.Get("T_CPU_NAME_" + (index + 1).ToString ());

			if(playerName.Contains("T_CPU_NAME")) { // Female Name available
				playerName = Language.Get("T_CPU_NAME_" + (index + 1).ToString () + "_FEMALE");
				// If neither key resolves, the NPC is logged and left out, so the list can hold
				// fewer than 22 entries; LeagueManager.Init checks for at least five.
				if(playerName.Contains("T_CPU_NAME")) { // ERROR - Could not find one of the names
					Debug.LogError ("NPConfigurations::CreateNPCConfigs() : Couldnt Find Makro : " + playerName);
				} else {
					AddNPCConfig(new PlayerConfig { playerID = PlayerID.CreateNPCID((NPCID)index), playerName = playerName, isFemaleName = true }, npcList);
				}
			}
			else {
				PlayerConfig npc = new PlayerConfig();
				npc.playerID = PlayerID.CreateNPCID ((NPCID)index);
				npc.playerName = playerName;
				npc.isFemaleName = false;

				AddNPCConfig(npc, npcList);
			}

		}
		
		return npcList;
	}

	/// <summary>
	/// Duplicate IDs are only logged; the config is still added.
	/// </summary>
	private static void AddNPCConfig(PlayerConfig lpc, List<PlayerConfig> npcList) {
		foreach (PlayerConfig pc in npcList) {
			if (lpc.playerID.IsEqualTo(pc.playerID)) {
				Debug.LogError ("Found LeaguePlayerConfig duplicate : " + lpc.playerID.GetString());
			}
		}
		npcList.Add(lpc);
	}

}
