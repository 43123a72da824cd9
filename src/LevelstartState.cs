/*
 * Internal serializable states: INTRO is 0, FISH_VALUE_DISPLAY 1, SIGNAL_LIGHT 2 and _UNKOWN 3.
 */
using System;

[Serializable]
internal enum LevelstartState : int
{
    INTRO,
    FISH_VALUE_DISPLAY,
    SIGNAL_LIGHT,
    _UNKOWN
}
