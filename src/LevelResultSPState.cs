/*
 * Serializable int states from INTRO at 0 through FINISHED at 4, then _UNKOWN at 5.
 */
using System;

[Serializable]
public enum LevelResultSPState : int
{
    INTRO,
    CAUGHT_FISH,
    STARS,
    RANK_INFO,
    FINISHED,
    _UNKOWN
}
