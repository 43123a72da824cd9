// Stand-in for the publisher SDK (headless): the manager base. Each manager keeps its modules' settings
// (CreateModule, SetBackendData) and the delegates added for a module identifier (null = any module).
using System;
using System.Collections.Generic;
using galrerel;

namespace miberen
{
	public abstract class AbstractManager<TManager, TConnector, TDelegate> : IManager
		where TManager : AbstractManager<TManager, TConnector, TDelegate>, new()
		where TConnector : Connector, new()
	{
		static TManager instance;
		public static TManager Instance { get { return instance ?? (instance = new TManager()); } }

		/// <summary>The modules by identifier, each with its backend, platform and backend data.</summary>
		public readonly Dictionary<string, TConnector> Modules = new Dictionary<string, TConnector>();
		readonly List<KeyValuePair<TDelegate, string>> delegates = new List<KeyValuePair<TDelegate, string>>();

		public void CreateModule(string moduleIdentifier, string backend, Platform platform)
		{
			TConnector module = GetModule(moduleIdentifier);
			module.Backend = backend;
			module.Platform = platform;
		}

		public void SetBackendData(string moduleIdentifier, string key, string value)
		{
			GetModule(moduleIdentifier).BackendData[key] = value;
		}

		protected TConnector GetModule(string moduleIdentifier)
		{
			TConnector module;
			if (!Modules.TryGetValue(moduleIdentifier, out module))
				Modules[moduleIdentifier] = module = new TConnector();
			return module;
		}

		public void Init()
		{
		}

		public void AddDelegate(TDelegate listener, string moduleIdentifier)
		{
			delegates.Add(new KeyValuePair<TDelegate, string>(listener, moduleIdentifier));
		}

		public void RemoveDelegate(TDelegate listener, string moduleIdentifier)
		{
			delegates.RemoveAll(d => Equals(d.Key, listener) && d.Value == moduleIdentifier);
		}

		/// <summary>Forgets the delegates (and what a manager kept for them); the modules stay configured.</summary>
		public virtual void Dispose()
		{
			delegates.Clear();
		}

		/// <summary>Calls back every delegate added for this module (or for any); a call for no module reaches all.</summary>
		protected void Answer(string moduleIdentifier, Action<TDelegate, string> call)
		{
			foreach (KeyValuePair<TDelegate, string> d in delegates.ToArray())
				if (moduleIdentifier == null || d.Value == null || d.Value == moduleIdentifier)
					call(d.Key, moduleIdentifier ?? d.Value);
		}
	}
}
