/*
 * Nine serializable anchor points: the left column first, then center, then right, each ordered
 * top, center, bottom.
 */
using System;

namespace InControl
{
    [Serializable]
    public enum TouchControlAnchor
    {
        TopLeft,
        CenterLeft,
        BottomLeft,
        TopCenter,
        Center,
        BottomCenter,
        TopRight,
        CenterRight,
        BottomRight
    }
}
