// Stand-in for the Unity engine (headless): Input with no device (only what a test sets through the Set... calls), Screen of 1280 x 720, SleepTimeout, KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13, Escape = 27, A = 97, D = 100, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public static class Input
	{
		// Keys are KeyCode values, mouse buttons are -1 - button.
		static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>(), nextDown = new HashSet<int>(), nextUp = new HashSet<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string nextInputString = "";

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get; private set; }
		public static string inputString { get; private set; } = "";

		public static bool GetKey(KeyCode key) => held.Contains((int)key);
		public static bool GetKeyDown(KeyCode key) => down.Contains((int)key);
		public static bool GetMouseButton(int button) => held.Contains(-1 - button);
		public static bool GetMouseButtonDown(int button) => down.Contains(-1 - button);
		public static bool GetMouseButtonUp(int button) => up.Contains(-1 - button);
		/// <summary>
		/// An axis name that no test has set gives 0 here, while Unity throws an ArgumentException
		/// for an axis not set up in its Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static string[] GetJoystickNames() => new string[0];

		// Test-facing: GetKey/GetMouseButton change at once; the Down/Up of a change is true during the next frame only.
		public static void SetKey(KeyCode key, bool pressed) => Set((int)key, pressed);
		public static void SetMouseButton(int button, bool pressed) => Set(-1 - button, pressed);
		public static void SetMousePosition(Vector3 position) => mousePosition = position;
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		public static void SetInputString(string typed) => nextInputString = typed ?? "";
		public static void SetTouchCount(int count) => touchCount = count;

		static void Set(int id, bool pressed)
		{
			if (pressed && held.Add(id)) nextDown.Add(id);
			else if (!pressed && held.Remove(id)) nextUp.Add(id);
		}

		internal static void NewFrame()
		{
			down.Clear(); down.UnionWith(nextDown); nextDown.Clear();
			up.Clear(); up.UnionWith(nextUp); nextUp.Clear();
			inputString = nextInputString; nextInputString = "";
		}

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear(); axes.Clear();
			mousePosition = Vector3.zero; touchCount = 0; inputString = nextInputString = "";
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		/// <summary>
		/// The new size shows at once and fullscreen is ignored, while Unity applies a resolution
		/// change when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}
}
