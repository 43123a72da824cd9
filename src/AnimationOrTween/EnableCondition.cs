/*
 * Three enable-condition choices, valued 0 to 2 in declaration order.
 */
namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState
    }
}
