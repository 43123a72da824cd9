/*
 * Serializable menu placement for one boat: position, scale and vertical jump offset.
 */
using UnityEngine;

[System.Serializable]
public class MenuBoatConfig
{
    public BoatConfig.BoatID boatID;
    public Vector3 position;
    public Vector3 scale;
    public float jumpOffsetY;
}
