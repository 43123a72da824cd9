/*
 * Two touch sprite shapes: Oval, valued 0, and Rectangle, valued 1.
 */
namespace InControl
{
    public enum TouchSpriteShape
    {
        Oval,
        Rectangle
    }
}
