/*
 * A serializable int enum of damage kinds, where MAX, valued 9, ends the list.
 */
using System;

[Serializable]
public enum DamageType : int
{
    NORMAL,
    POISON,
    STUNNED,
    ELECTROSHOCK,
    HEARTATTACK,
    MINIGUN,
    CAT,
    FIRE,
    ICE,
    MAX
}
