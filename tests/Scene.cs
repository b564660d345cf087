/*
 * Test harness shared by all the tests. Scene copies the model's data into a fresh temp folder,
 * rewrites chosen Config.txt keys, resets the UserSettingManager singleton and fixes a 16×8 screen
 * with network. It then builds a screen. Run advances Engine in 0.1 s frames, and Get and Find
 * look objects up by name. The assembly attribute turns off parallel tests because all of this
 * state is static.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scipts.Model;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Gives each test its own copy of the data folder and runs the start's screens in simulated time.</summary>
static class Scene
{
    /// <summary>Copies 001_Model/src, sets the given Config.txt keys ("Key=value"), and builds the screen.</summary>
    public static string Build(string screen, params string[] config)
    {
        string src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../001_Model/src");
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        // Only files whose path contains "Assets", plus .xml files such as the root
        // UserSetting.xml, are copied.
        foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories).Where(f => f.Contains("Assets") || f.EndsWith(".xml")))
        {
            string to = Path.Combine(dir, file.Substring(src.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        Application.dataPath = Path.Combine(dir, "Assets");
        string path = Path.Combine(Application.streamingAssetsPath, "Config.txt");
        // A line is replaced whole when its text before '=' matches a given entry. Keys that
        // Config.txt does not already hold are never added.
        File.WriteAllLines(path, File.ReadAllLines(path).Select(l => config.FirstOrDefault(c => c.Split('=')[0] == l.Split('=')[0]) ?? l));
        // Clearing the private singleton makes the next Instance read UserSetting.xml from the new
        // folder rather than the previous test's folder.
        typeof(UserSettingManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Screen.width = 16;
        Screen.height = 8;
        // Clears any screen pixels that UploadTests.Shoot painted.
        Screen.pixels = null;
        Screens.Build(screen);
        Run(0.1f);
        return dir;
    }

    public static void Run(float seconds)
    {
        // The 0.01 margin absorbs float drift. Run(1) gives exactly 10 frames, Run(0.3f) gives 3,
        // and Run(0) gives none.
        for (float t = 0; t < seconds - 0.01f; t += 0.1f)
        {
            Engine.Frame(0.1f);
        }
    }

    public static T Get<T>(string name)
    {
        // If no object has the name, Find returns null and GetComponent throws
        // NullReferenceException.
        return Engine.objects.Find(o => o.name == name).GetComponent<T>();
    }

    public static GameObject Find(string name)
    {
        return Engine.objects.Find(o => o.name == name);
    }
}

static class Ports
{
    public static int Free()
    {
        // Port 0 lets the system pick a port. It is released before returning, so another process
        // could take it in between.
        System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
