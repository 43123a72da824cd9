// Stand-in for the Unity engine (headless): layers, the script execution order, small enums, audio types (nothing is played) and UnityEngine.UI.Text.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }
	public enum FontStyle { Normal = 0, Bold = 1 }

	public struct LayerMask
	{
		// Unity's built-in layers, then the project's own layers from 8 on.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "Fish", 8 }, { "DamagableObjects", 9 }, { "Obstacles", 10 }, { "Character", 11 }, { "Weapons", 12 }, { "SpecialWeapons", 13 },
			{ "Watersurface", 14 }, { "WaterGround", 15 }, { "UpperCollision", 16 }, { "ParallaxSky", 17 }, { "ParallaxCloudBack", 18 },
			{ "ParallaxLandscapeFront", 19 }, { "ParallaxUnderWater", 20 }, { "SocialCube", 21 }, { "WSALiveTile", 22 } };

		public static int NameToLayer(string layerName) => layerName != null && layers.TryGetValue(layerName, out int l) ? l : -1;
	}

	// The project's script execution order (the project settings did not come with the scripts): only the classes whose Awake or Start
	// reads another's, lower first; every other script is at 0. DFLMenuManager.Start enters the first screen before the select-scenario
	// screen's Start clears the "new level" flags that its OnEnterMenuScreen reads.
	static class ScriptOrder
	{
		static readonly Dictionary<string, int> order = new Dictionary<string, int> {
			{ "LevelController", -100 }, { "DFLMenuManager", -50 } };

		internal static int Of(MonoBehaviour mb) => order.TryGetValue(mb.GetType().Name, out int o) ? o : 0;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool loop { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public FontStyle fontStyle { get; set; }
	}
}
