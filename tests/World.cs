using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;

// The game keeps static state, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for a test: the game's static state back to its start, a new data folder, and
/// the scene "Game 1" loaded by the example's host.
/// </summary>
public sealed class World : IDisposable
{
    public readonly string DataPath;
    public readonly StringWriter Output = new StringWriter();
    public readonly GameHost Host;

    readonly bool ownsFolder;

    public World(string dataPath = null, int seed = 1)
    {
        Reset();
        ownsFolder = dataPath == null;
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Host = new GameHost(Output);
        Host.Start(DataPath, seed);
    }

    /// <summary>
    /// A fresh world with a map opened from its menu cell, as a tap on the cell does.
    /// </summary>
    public static World OpenMap(string cellPath)
    {
        World world = new World();
        world.Host.Click(cellPath, "OnClickedCell");
        Engine.Run(1f);
        return world;
    }

    public static T Get<T>() where T : MonoBehaviour
    {
        return SceneSingleton<T>.Instance;
    }

    public static GameObject Find(string name)
    {
        return GameHost.Find(name);
    }

    public static T Field<T>(object target, string name)
    {
        return (T)SceneBuilder.FieldOf(target, name).GetValue(target);
    }

    /// <summary>
    /// A restart of the app on the same data folder.
    /// </summary>
    public World Restart()
    {
        return new World(DataPath);
    }

    public void Dispose()
    {
        Engine.Reset();
        if (ownsFolder && Directory.Exists(DataPath))
            Directory.Delete(DataPath, true);
    }

    static void Reset()
    {
        Engine.Reset();
        Assembly game = typeof(GameManager).Assembly;
        foreach (Type type in game.GetTypes())
        {
            // Static fields back to their initial values; the plain singletons made anew on first use.
            if (!type.IsGenericTypeDefinition && type.TypeInitializer != null)
                type.TypeInitializer.Invoke(null, null);
            if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                type.BaseType.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        Localization.Reload();
        FB.Reset();
        AdNetwork.Reset();
        AppStore.Reset();
        ShareSheet.Reset();
    }
}
