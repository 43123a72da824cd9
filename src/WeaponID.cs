/*
 * Serializable weapon ids: _NONE is -1, DEFAULT_DYNAMITE through SUSHI_BOMB run 0 to 12, and _MAX
 * is 13. The ids after it run 14 to 21.
 */
using System;

[Serializable]
public enum WeaponID : int
{
    _NONE = -1,
    DEFAULT_DYNAMITE,
    FRIDGE,
    SQUIRREL,
    SMELLY_BOOT,
    NUKE,
    SEXYFISH,
    CAMERA,
    TOASTER,
    JUMPINGJACK,
    MINIGUN,
    CAT,
    SUBMARINE,
    SUSHI_BOMB,
    _MAX,
    _CRUSHED_ICE,
    _SUPER_POWER,
    _SUPER_POWER_LIGHTNING,
    _SUPER_POWER_UNICORN,
    _SUPER_POWER_DARK_RAIN,
    _SUPER_POWER_BULLET_STORM,
    _SUPER_POWER_AIR_STRIKE,
    _SUPER_POWER_HIP_HOP_BEAT
}
