using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Resets the engine, builds the scene on a fresh save folder and runs the first frame; every test ends with no error logged.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saves = Path.Combine(Path.GetTempPath(), "space-miner-tests", Guid.NewGuid().ToString("N"));
    protected readonly Host host;

    protected GameTest()
    {
        UnityEngine.Random.InitState(7);
        host = new Host(saves);
    }

    public void Dispose()
    {
        Assert.Empty(StandIn.Errors);
        if (Directory.Exists(saves)) Directory.Delete(saves, true);
    }

    protected GameObject Root { get { return host.Root; } }
    protected SaveMan Save { get { return Root.GetComponent<SaveMan>(); } }
    protected InvMan Inv { get { return Root.GetComponent<InvMan>(); } }
    protected PlMan Ship { get { return GameObject.Find("LvMan/player").GetComponent<PlMan>(); } }

    protected string SaveFile(int file) { return Path.Combine(Application.persistentDataPath, "savedGame" + file + ".gd"); }

    /// <summary>What slot 1's save file holds.</summary>
    protected SaveMan.GameVars Saved() { return JsonUtility.FromJson<SaveMan.GameVars>(File.ReadAllText(SaveFile(1))); }

    protected void Click(string path) { Assert.Null(host.Click(path)); }

    protected static void Wait(float seconds) { StandIn.Run(seconds); }

    /// <summary>The first object under the scene whose path ends with path, inactive ones included.</summary>
    protected Transform Part(string path) { return Part(Root.transform, path); }

    static Transform Part(Transform t, string path)
    {
        Transform found = t.Find(path);
        for (int i = 0; found == null && i < t.childCount; i++) found = Part(t.GetChild(i), path);
        return found;
    }

    protected T Find<T>(string path) { return Part(path).GetComponent<T>(); }

    protected string Text(string path) { return Find<Text>(path).text; }

    /// <summary>The notes on screen, pending removal included.</summary>
    protected string[] Notes()
    {
        return Root.transform.Find("Menu/NoteHolder").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }

    /// <summary>Puts the ship at position with the view on it, as if flown there, so the Boundary keeps it.</summary>
    protected void Place(Vector2 position)
    {
        Ship.transform.position = position;
        Part("Camera").position = new Vector3(position.x, position.y, -10);
    }

    protected AstSpawn Spawner { get { return Root.GetComponentInChildren<AstSpawn>(); } }

    /// <summary>An asteroid split off at position, as AstMan does, moving at velocity.</summary>
    protected AstMan Asteroid(Vector2 position, float area, Vector2 velocity)
    {
        Spawner.Spawn(position, new Vector2(0, 1), area, 400);
        AstMan a = Spawner.GetComponentsInChildren<AstMan>().Last();
        a.GetComponent<Rigidbody2D>().velocity = velocity;
        return a;
    }

    /// <summary>A new game on slot 1, played until the first quest has set the hull and opened its log.</summary>
    protected void StartGame()
    {
        Click("Play/BtnStart");
        Wait(1);
    }
}
