/*
 * Per-player multiplayer setup that counts as initialized once a character is chosen, whatever
 * boatID holds.
 */
using UnityEngine;

public class MPPlayerConfig : PlayerConfig
{
    public BoatConfig.BoatID boatID = BoatConfig.BoatID._UNKOWN;

    public int matchesWon = 0;

    public bool IsInitialized()
    {
        return charID != CharacterConfig.CharacterID._UNKOWN;
    }

    public MPPlayerConfig() {}
}
