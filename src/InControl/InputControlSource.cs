/*
 * Reads a control's float value and its bool state from a given InputDevice.
 */
namespace InControl
{
    public interface InputControlSource
    {
        float GetValue(InputDevice inputDevice);
        bool GetState(InputDevice inputDevice);
    }
}
