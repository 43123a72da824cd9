/*
 * Serializable weapon classes: DEFAULT is 0, HEAVY 1 and _MAX 2.
 */
using System;

[Serializable]
public enum WeaponType : int
{
    DEFAULT,
    HEAVY,
    _MAX
}
