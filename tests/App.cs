using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using SimpleFrame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the app as the example host joins it: the server stand-in on free ports, the settings,
/// scene 1 loaded, frames on the real clock, commands typed as a person would.
/// </summary>
public static class App
{
    static readonly Process server;
    static readonly HttpClient http = new HttpClient();
    static int devices;
    static readonly StringWriter log = new StringWriter();
    public static readonly string Stub;

    static App()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "stubs/server/server.js"))) root = Path.GetDirectoryName(root);
        // The app's per-user folder (persistentDataPath, the picture cache) is this run's own.
        string home = Path.Combine(Path.GetTempPath(), "vrclient-tests-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
        int port = FreePort(), voice = FreePort();
        Stub = "http://127.0.0.1:" + port;
        Environment.SetEnvironmentVariable("STUB_SERVER", Stub);
        Environment.SetEnvironmentVariable("VOICE_SERVER", "127.0.0.1:" + voice);
        var start = new ProcessStartInfo("node", Path.Combine(root, "stubs/server/server.js")) { RedirectStandardOutput = true };
        start.Environment["PORT"] = port.ToString();
        start.Environment["VOICE_PORT"] = voice.ToString();
        server = Process.Start(start);
        while (!server.StandardOutput.ReadLine().Contains("ready")) { }
        new System.Threading.Thread(() => server.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { server.Kill(); Directory.Delete(home, true); };
        Console.SetOut(new Tee(Console.Out));
    }

    /// <summary>
    /// Keeps what the app prints since the last Start, and prints it on.
    /// </summary>
    class Tee : StringWriter
    {
        readonly TextWriter on;
        public Tee(TextWriter on) { this.on = on; }
        public override void Write(char value) { on.Write(value); lock (log) log.Write(value); }
        public override void Write(string value) { on.Write(value); lock (log) log.Write(value); }
    }

    public static bool Logged(string text)
    {
        lock (log) return log.ToString().Contains(text);
    }

    static int FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public static VideoDataStorage Data => MonoSingleton<VideoDataStorage>.Instance;
    public static ViewManager Views => ViewManager.Instance;
    public static string Sn => Environment.GetEnvironmentVariable("DEVICE_SN");
    public static string CacheDir => Path.Combine(Application.persistentDataPath, "cache/texture");

    /// <summary>
    /// A fresh device (so a fresh member on the server), the app started in scene 1 with the page
    /// the_scene names, and its first replies in.
    /// </summary>
    public static void Start(int theScene = 1)
    {
        Engine.Reset();
        lock (log) log.GetStringBuilder().Clear();
        Environment.SetEnvironmentVariable("DEVICE_SN", "TEST" + (++devices) + "-" + Environment.ProcessId);
        Host.BuildScenes();
        Data.the_scene = theScene;
        SceneManager.LoadScene(1);
        Until(() => theScene > 3 || Item("Video_PanelView", 0) != null || Item("Live_PanelView", 0) != null || Item("Special_PanelView", 0) != null);
    }

    /// <summary>
    /// Runs frames until the condition holds; fails after the time-out.
    /// </summary>
    public static void Until(Func<bool> condition, float seconds = 8)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
            Engine.Run(0.02f);
        }
    }

    /// <summary>
    /// Types the lines into the host and returns what it printed.
    /// </summary>
    public static string Type(params string[] lines)
    {
        var output = new StringWriter();
        foreach (string line in lines) Host.Execute(line, output);
        return output.ToString();
    }

    /// <summary>
    /// The title of slot i of a view's list, or null when the slot is hidden or not filled.
    /// </summary>
    public static string Item(string view, int i)
    {
        GameObject slot = Host.Lookup(view + "/Items/Item" + i);
        GameObject text = Host.Lookup(view + "/Items/Item" + i + "/Text");
        string title = text == null ? "" : text.GetComponent<UnityEngine.UI.Text>().text;
        return slot != null && slot.activeSelf && title != "" ? title : null;
    }

    public static bool Open(ViewName view) => Views.IsOpen(view);

    public static int Scene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>
    /// A call to a stand-in outside service (mini-program, coin shop) for this device.
    /// </summary>
    public static string Post(string path)
    {
        return http.PostAsync(Stub + path.Replace("{sn}", Sn), null).Result.Content.ReadAsStringAsync().Result;
    }

    /// <summary>
    /// Logs this device in through the mini-program stand-in and waits for the profile.
    /// </summary>
    public static void LogIn(int coins = 0)
    {
        if (coins > 0) Post("/stub/topup?rec_no={sn}&amount=" + coins);
        // The code reaches the device once its socket has sent its login.
        Until(() => !Post("/stub/miniapp/login?rec_no={sn}").Contains("\"delivered\":0"));
        Until(() => Data.isLoginbool && !string.IsNullOrEmpty(Data.UserName));
    }
}
