using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host anew, as `dotnet run --project host` does, with no save and a fixed
/// random seed, and plays typed commands; what the host prints is kept in Out.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly StringWriter Out = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected HostTest()
    {
        if (Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
        typeof(GameData).GetField("groupToSpawn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PlayGamesPlatform.RefuseSignIn = false;
        UnityPurchasing.ApprovePurchases = false;
        Console.SetOut(Out);
        Program.Start();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>Plays the commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int start = Out.GetStringBuilder().Length;
        foreach (var c in commands) Program.Run(c);
        return Out.ToString().Substring(start);
    }

    /// <summary>From the menu's Play button into the map.</summary>
    protected void Play() => Run("tap 960 640", "wait 0.2");

    protected static GameData Data => GameData.Instance;
    protected static Player Hero => GameData.Instance.Player;
    protected static GameObject Find(string name) => Engine.World.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    protected static T[] All<T>() => Engine.World.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
    protected static int Count(string name) => Engine.World.Count(g => g.name == name);
    protected static Item ItemNamed(string name) => Data.ItemContainer.Items.Find(i => i.Name == name);

    /// <summary>A command's screen point for a world position.</summary>
    protected static string At(Vector3 world)
    {
        var p = Camera.main.WorldToScreenPoint(world);
        return $"{p.x:0} {p.y:0}";
    }
}
