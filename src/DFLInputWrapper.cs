/*
 * Menu and gameplay input queries over an InControl device, with a keyboard fallback. The four
 * menu direction checks fire on a D-pad press or on an analog reading past DIRECTION_TRIGGER_MIN
 * from GetInputX or GetInputY. Analog repeats are rate-limited by one static timestamp per
 * direction, compared in GetAnalogTriggerReady. Each positive check stamps
 * Time.realtimeSinceStartup, so the throttle ignores timeScale, and the Reset methods zero a stamp
 * so the next analog push fires at once. All state is static and shared by every caller.
 */
using UnityEngine;
using InControl;

public class DFLInputWrapper : MonoBehaviour
{
    const bool loggingEnabled = false;

    //--
    //-- Analog keys aka direction ke, not dpad keys.
    //--
    public static float DIRECTION_TRIGGER_MIN = 0.75f;
    /// <summary>
    /// Minimum seconds between two analog-triggered menu steps in one direction; D-pad presses are
    /// not held back by it.
    /// </summary>
    static float DIRECTION_TRIGGER_DELAY = 0.35f;

    //--
    //-- Check for meny inputs
    //--
    public static bool GetMenuReturnWasPressed(InputDevice controller) 
    {
        // && binds before ||, so Return counts whether or not a controller is passed.
        if (controller != null && controller.Action1.WasPressed || Input.GetKeyDown(KeyCode.Return)) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts at 0, so the first left step is allowed once 0.35 s of real time have passed.
    /// </summary>
    static float analogTimeLastLeft;

    public static bool GetMenuLeftWasPressed(InputDevice controller, bool handleKeyboard = true) 
    {
        // The analog branch also sees keyboard keys through GetInputX. Holding a key or a stick at
        // -0.8 therefore repeats a left step every 0.35 s.
        if (controller != null && controller.DPadLeft.WasPressed || (GetAnalogTriggerReady(analogTimeLastLeft) && GetInputX(controller, handleKeyboard) <= -DIRECTION_TRIGGER_MIN)) 
        {
            analogTimeLastLeft = Time.realtimeSinceStartup;
            return true;
        }
        return false;
    }

    static float analogTimeLastRight;

    public static bool GetMenuRightWasPressed(InputDevice controller, bool handleKeyboard = true) 
    {
        if (controller != null && controller.DPadRight.WasPressed || (GetAnalogTriggerReady(analogTimeLastRight) && GetInputX(controller, handleKeyboard) >= DIRECTION_TRIGGER_MIN)) 
        {
            analogTimeLastRight = Time.realtimeSinceStartup;
            return true;
        }
        return false;
    }

    static float analogTimeLastUp;

    public static bool GetMenuUpWasPressed(InputDevice controller, bool handleKeyboard = true) 
    {
        // Up and down go through GetInputY, which reads the keyboard only when no controller is
        // given.
        if (controller != null && controller.DPadUp.WasPressed || (GetAnalogTriggerReady(analogTimeLastUp) && GetInputY(controller, handleKeyboard) >= DIRECTION_TRIGGER_MIN)) 
        {
            analogTimeLastUp = Time.realtimeSinceStartup;
            return true;
        }
        return false;
    }

    static float analogTimeLastDown;

    public static bool GetMenuDownWasPressed(InputDevice controller, bool handleKeyboard = true) 
    {
        if (controller != null && controller.DPadDown.WasPressed || (GetAnalogTriggerReady(analogTimeLastDown) && GetInputY(controller, handleKeyboard) <= -DIRECTION_TRIGGER_MIN)) 
        {
            analogTimeLastDown = Time.realtimeSinceStartup;
            return true;
        }
        return false;
    }

    //--
    //-- Functions for getting input. Some works with analog stick aswell.
    //--
    public static float GetInputX(InputDevice controller, bool handleKeyboard = true) 
    {
        float x = 0;

        if (controller != null) 
        {
            // Priority chain: the first nonzero of D-pad left, D-pad right, left stick and right
            // stick wins, so a held D-pad overrides the sticks.
            x = controller.DPadLeft.IsPressed ? -1 : 0;
            if (x == 0) x = controller.DPadRight.IsPressed ? 1 : 0;
            if (x == 0) x = controller.LeftStick.X;
            if (x == 0) x = controller.RightStick.X;
        }

        if (handleKeyboard) 
        {
            // BOAT RIGHT
            if (x == 0 && Input.GetKey (KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) 
            {
                x = 1;
            }
            // BOAT LEFT
            if (x == 0 && Input.GetKey (KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) 
            {
                x = -1;
            }
        }
        return x;
    }

    //--
    //-- Function for getting input Y for menu
    //--
    public static float GetInputY(InputDevice controller, bool handleKeyboard = true) 
    {
        float y = 0;

        if (controller != null) 
        {
            y = controller.DPadDown.IsPressed ? -1 : 0;
            if (y == 0) y = controller.DPadUp.IsPressed ? 1 : 0;
            if (y == 0) y = controller.LeftStick.Y;
        }

        // Unlike GetInputX, the keyboard is read only when there is no controller. Only arrow keys
        // are read, and Up wins over Down.
        if (controller == null && handleKeyboard) 
        {
            // BOAT UP
            if (Input.GetKey(KeyCode.UpArrow)) 
            {
                y = 1;
            } 
            // BOAT DOWN
            else if (Input.GetKey(KeyCode.DownArrow)) 
            {
                y = -1;
            }
        }
        return y;
    }

    //--
    //-- Function for getting input Y based on the player position. E.g. Dynamite wind power
    //--
    public static float GetPlayerInputY(InputDevice controller) 
    {
        // Same chain as GetInputY, but it falls back to the right stick as well and never reads
        // the keyboard.
        float y = 0;
        if (controller != null) 
        {
            y = controller.DPadDown.IsPressed ? -1 : 0;
            if (y == 0) y = controller.DPadUp.IsPressed ? 1 : 0;
            if (y == 0) y = controller.LeftStick.Y;
            if (y == 0) y = controller.RightStick.Y;
        }
        return y;
    }

    //--
    //-- Function for getting INPUT Y based on the scroll position. (In menu list scrolling)
    //--
    public static float GetScrollInputY(InputDevice controller) 
    {
        // Reads only the right stick; a null controller gives 0.
        float y = 0;

        if (controller != null) 
        {
            y = controller.RightStick.Y;
        }
        return y;
    }

    //--
    //-- Function for getting INPUT X based on the scroll position. (In menu list scrolling)
    //--
    public static float GetScrollInputX(InputDevice controller) 
    {
        float x = 0;

        if (controller != null) 
        {
            x = controller.RightStick.X;
        }
        return x;
    }

    //--
    //-- Set different variables to 0 to get newly input from scratch. "DirectionTriggerDelay(analog)"
    //--
    public static void ResetAnalogTimeLastDown() 
    {
        // Zeroing the stamp makes the next analog down check pass immediately.
        analogTimeLastDown = 0;
    }

    public static void ResetAnalogTimeLastLeft() 
    {
        analogTimeLastLeft = 0;
    }

    public static void ResetAnalogTimeLastRight() 
    {
        analogTimeLastRight = 0;
    }

    public static void ResetAnalogTimeLastUp() 
    {
        analogTimeLastUp = 0;
    }

    static bool GetAnalogTriggerReady(float analogTime) 
    {
        // Last step at 10.0 s: a check at 10.2 s fails (0.2 < 0.35), one at 10.4 s passes.
        if (Time.realtimeSinceStartup - analogTime >= DIRECTION_TRIGGER_DELAY) 
        {
            return true;
        }
        return false;
    }
    
}
