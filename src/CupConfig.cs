/*
 * Holds one cup's ID, display name and ordered level IDs; the constructor creates the empty level
 * list that callers append to.
 */
using System.Collections.Generic;
using UnityEngine;

public class CupConfig 
{

    public enum CupID{
        _UNKOWN = -1,
        CANYON      = 0,
        JUNGLE      = 1,
        VENICE      = 2,
        ANTARCTICA  = 3,
        JAPAN       = 4,
        /// <summary>
        /// _MAX takes the value 5, one past JAPAN.
        /// </summary>
        _MAX,
    };


    public CupConfig.CupID cupID;
    public string cupName;
    public List<LevelConfigurations.LevelID> cupLevels;

    public CupConfig(){
        cupLevels = new List<LevelConfigurations.LevelID>();
    }

}
