/*
 * Two unit choices for touch values: Percent is 0 and Pixels 1.
 */
namespace InControl
{
    public enum TouchUnitType
    {
        Percent,
        Pixels
    }
}
