/*
 * A serializable identity for a player that is an NPC, a local player or a remote player. Only the
 * field matching playerType carries meaning; the others keep their defaults of _UNKOWN or −1. The
 * factory methods set the type and its one field, Copy duplicates all four fields, and the
 * comparison and string methods read only the field the type selects.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerID
{
	public enum PlayerType
	{
		NPC,
		LOCAL,
		REMOTE
	}

	public PlayerID.PlayerType playerType;

	public NPCConfigurations.NPCID npcID = NPCConfigurations.NPCID._UNKOWN;

	public int localID = -1;

	public int remoteID = -1;

	public static PlayerID CreateNPCID(NPCConfigurations.NPCID npcID)
	{
		PlayerID playerID = new PlayerID();
		playerID.playerType = PlayerID.PlayerType.NPC;
		playerID.npcID = npcID;
		return playerID;
	}

	public static PlayerID CreateLocalID(int localID)
	{
		return new PlayerID
		{
			playerType = PlayerID.PlayerType.LOCAL,
			localID = localID
		};
	}

	public static PlayerID CreateRemoteID(int remoteID)
	{
		return new PlayerID
		{
			playerType = PlayerID.PlayerType.REMOTE,
			remoteID = remoteID
		};
	}

	public PlayerID Copy()
	{
		return new PlayerID
		{
			playerType = this.playerType,
			localID = this.localID,
			remoteID = this.remoteID,
			npcID = this.npcID
		};
	}

	/// <summary>
	/// Intended only for LOCAL ids; any other type logs an error and returns false instead of
	/// comparing.
	/// </summary>
	public bool IsEqualToLocalPlayer(int localPlayerID)
	{
		if (this.playerType == PlayerID.PlayerType.LOCAL)
		{
			return this.localID == localPlayerID;
		}
		UnityEngine.Debug.LogError("PlayerID::IsEqualToLocalPlayer() : playerType != PlayerType.LOCAL");
		return false;
	}

	/// <summary>
	/// Ids of different types are never equal, and same-type ids compare only their type's field.
	/// For example, two LOCAL ids with localID 2 match even if their remoteID values differ.
	/// </summary>
	public bool IsEqualTo(PlayerID id)
	{
		if (this.playerType == id.playerType)
		{
			switch (this.playerType)
			{
			case PlayerID.PlayerType.NPC:
				return this.npcID == id.npcID;
			case PlayerID.PlayerType.LOCAL:
				return this.localID == id.localID;
			case PlayerID.PlayerType.REMOTE:
				return this.remoteID == id.remoteID;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds type:value, such as LOCAL:2, or NPC: followed by the npcID name. A type outside the
	/// enum returns a fixed fallback string.
	/// </summary>
	public string GetString()
	{
		string text = this.playerType.ToString() + ":";
		switch (this.playerType)
		{
		case PlayerID.PlayerType.NPC:
			return text + this.npcID.ToString();
		case PlayerID.PlayerType.LOCAL:
			return text + this.localID.ToString();
		case PlayerID.PlayerType.REMOTE:
			return text + this.remoteID.ToString();
		default:
			return "WTF";
		}
	}
}
