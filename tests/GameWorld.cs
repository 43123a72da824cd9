using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Text;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs on a fresh world: the engine stand-in and the game are static worlds (singletons,
/// AppInitialization's flag, the stand-ins' kept state), so the test's body runs in its own load context
/// that loads the game, the stand-ins and these tests anew, with a new save folder.
/// </summary>
public static class GameWorld
{
    class World : AssemblyLoadContext
    {
        public World() : base(isCollectible: true) { }

        protected override Assembly Load(AssemblyName name)
        {
            string file = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            // BinaryFormatter keeps the types it resolved by name in a static cache: each world loads its own.
            return name.Name is "Game" or "UnityEngine" or "Host" or "Tests" or "System.Runtime.Serialization.Formatters" ? LoadFromAssemblyPath(file) : null;
        }
    }

    /// <summary>Runs a test body (a lambda that captures nothing) in a fresh world, saving into saveFolder (a new one if null).</summary>
    public static void Run(Action body, string saveFolder = null)
    {
        saveFolder = saveFolder ?? NewSaveFolder();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
        Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", "1");
        World world = new World();
        try
        {
            using (world.EnterContextualReflection())
            {
                Assembly tests = world.LoadFromAssemblyName(typeof(GameWorld).Assembly.GetName());
                MethodBase method = tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
                object target = method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType, true);
                method.Invoke(target, null);
            }
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            world.Unload();
        }
    }

    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// The start as host/ makes it, run until the menu scene is loaded (or the time is up). The game seeds its
    /// random numbers from the clock (UNITY_RANDOM_SEED, set by Run, takes its place); after the start they are seeded anew, so a test repeats exactly.
    /// </summary>
    public static void Boot(float maxSeconds = 30f)
    {
        Program.LoadFirstScene();
        for (int frame = 0; frame < maxSeconds * 60 && Application.loadedLevelName != UserProfile.GetMenuSceneName(); frame++)
            Engine.Frame();
        UnityEngine.Random.seed = 1;
    }

    /// <summary>
    /// What the menu scene holds for popups and sounds: the main camera and NGUI_TopPanel, picked up by
    /// PopupManager.Reset as DFLMenuManager does.
    /// </summary>
    public static void MenuScene()
    {
        MainCamera();
        MenuScenes.TopPanel();
        Singleton<PopupManager>.SharedInstance().Reset();
        VoiceGroups("MasterAudio");
    }

    /// <summary>
    /// The scene's MasterAudio object (named "MasterAudio" in the menu, "LEVEL_MasterAudio" in a level) with the
    /// characters' voice groups, which VocalAudioController.Start looks up by name; the groups hold no clips.
    /// </summary>
    public static GameObject VoiceGroups(string name)
    {
        GameObject audio = GameObject.Find(name) ?? Add(null, name, typeof(DarkTonic.MasterAudio.MasterAudio));
        foreach (VocalAudioController vocals in Resources.LoadAll<VocalAudioController>("Prefabs/Player/Characters/"))
            Add(audio, vocals.soundGroup);
        return audio;
    }

    /// <summary>The main camera of a scene, tagged as Camera.main finds it.</summary>
    public static GameObject MainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>The level scene's LevelController, inactive: its Awake, which builds the whole level, does not run.</summary>
    public static LevelController InactiveLevelController()
    {
        GameObject level = new GameObject("LevelController");
        level.SetActive(false);
        return global::LevelController.instance = level.AddComponent<LevelController>();
    }

    /// <summary>The object at path under parent (made where missing; parent null for a root), then the given components, so that an Awake finds what was built before it.</summary>
    public static GameObject Add(GameObject parent, string path, params Type[] components)
    {
        GameObject go = parent;
        foreach (string name in path.Split('/'))
        {
            Transform child = go == null ? null : go.transform.Find(name);
            GameObject next = child != null ? child.gameObject : new GameObject(name);
            if (go != null)
                next.transform.parent = go.transform;
            go = next;
        }
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    /// <summary>The first object of that name under c (c itself included), active or not.</summary>
    public static GameObject Child(Component c, string name) => c.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

    /// <summary>The player's save data, as the game keeps it.</summary>
    public static PlayerSaveData Player => Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;

    /// <summary>No error or exception logged since that line of the log.</summary>
    public static void AssertNoFaultsSince(int logStart) =>
        Xunit.Assert.DoesNotContain(Engine.Log.Skip(logStart), l => l.StartsWith("Error: ") || l.StartsWith("Exception: "));

    /// <summary>A click on a button, as NGUI sends it.</summary>
    public static void Click(GameObject button) => button.SendMessage("OnClick");

    /// <summary>A field set as the scene's inspector sets it, private or not.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>
    /// A server on 127.0.0.1 that answers every request with body, as a plain HTTP server; the host that the
    /// code names is pointed at it through UNITY_WWW_HOST_MAP until it is disposed.
    /// </summary>
    public sealed class Server : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly ManualResetEventSlim Answered = new ManualResetEventSlim();

        public Server(string host, string body)
        {
            listener.Start();
            new Thread(() => Serve(Encoding.UTF8.GetBytes(body))) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST_MAP", host + "=http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST_MAP", null);
            listener.Stop();
        }

        void Serve(byte[] body)
        {
            try
            {
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        byte[] buffer = new byte[8192];
                        string request = "";
                        while (!request.Contains("\r\n\r\n"))
                            request += Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, body.Length);
                        Answered.Set();
                    }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }
    }
}
