/*
 * Four powerup ids valued 0 to 3; _MAX is 4 and _NONE is 5.
 */
using System;

[Serializable]
public enum PowerupID : int
{
    DAMAGE_X2,
    SPEED,
    JUMP,
    SHOOT,
    _MAX,
    _NONE
}
