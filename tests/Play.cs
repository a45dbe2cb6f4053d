using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh PlayerPrefs file, the platform, network and input a player would
/// have, and NextPeerManager's static flags cleared; the log of the run is at hand.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        NextPeerManager.gameStart = NextPeerManager.npStart = NextPeerManager.NPInitialized = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Input.held.Clear();
        Input.acceleration = Vector3.zero;
        Console.SetOut(log);
        Scenes.Register();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    /// <summary>
    /// The game scene after its first frame: the main menu.
    /// </summary>
    protected static void LoadGame()
    {
        Engine.Load(1);
        Engine.Frame();
    }

    protected static string Run(params string[] commands)
    {
        string status = null;
        foreach (string command in commands)
        {
            status = Program.Run(command);
        }
        return status;
    }

    protected static string StartRun()
    {
        return Run("MainMenu_PlaySingle", "Selection_Select", "Tutorial_Back", "wait 0.1");
    }

    protected static GameObject Spawn(GameObject prefab, float x, float z)
    {
        return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);
    }

    protected static T Private<T>(object owner, string field)
    {
        return (T)owner.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
    }
}
