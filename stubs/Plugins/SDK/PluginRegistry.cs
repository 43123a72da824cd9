// Stand-in for the publisher SDK (headless): start-up. Runs the game's generated plug-in configuration once.
using System.Reflection;
using miberen;

namespace galrerel
{
	public static class PluginRegistry
	{
		static bool started;

		/// <summary>Calls every read...Configuration method of GeneratedPluginConfigurations, on the first call only.</summary>
		public static void Startup()
		{
			if (started)
				return;
			started = true;
			foreach (MethodInfo method in typeof(GeneratedPluginConfigurations).GetMethods(BindingFlags.Public | BindingFlags.Static))
				if (method.Name.StartsWith("read") && method.Name.EndsWith("Configuration") && method.GetParameters().Length == 0)
					method.Invoke(null, null);
		}
	}
}
