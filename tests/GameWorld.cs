using System;
using System.IO;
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
    /// random numbers from the clock; after the start they are seeded anew, so a test repeats exactly.
    /// </summary>
    public static void Boot(float maxSeconds = 30f)
    {
        Program.LoadFirstScene();
        for (int frame = 0; frame < maxSeconds * 60 && Application.loadedLevelName != UserProfile.GetMenuSceneName(); frame++)
            Engine.Frame();
        UnityEngine.Random.seed = 1;
    }

    /// <summary>
    /// What the menu scene holds for popups and sounds (scenes are not written): the main camera and
    /// NGUI_TopPanel, picked up by PopupManager.Reset as DFLMenuManager does.
    /// </summary>
    public static void MenuScene()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        GameObject top = new GameObject("NGUI_TopPanel");
        new GameObject("DarkeningLayer").AddComponent<UISprite>().transform.parent = top.transform;
        GameObject overlay = new GameObject("SceneTransitionOverlay");
        overlay.AddComponent<UISprite>();
        overlay.transform.parent = top.transform;
        new GameObject("Label").AddComponent<UILabel>().transform.parent = overlay.transform;
        Singleton<PopupManager>.SharedInstance().Reset();
    }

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
