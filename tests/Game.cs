using System;
using UnityEngine;

/// <summary>Opens the game's scenes (example/Scenes.cs) on a fresh host, as the Android player would.</summary>
static class Game
{
    public static void Open(int scene)
    {
        Host.Reset();
        Host.SetPlatform(RuntimePlatform.Android);
        Scenes.Register();
        Host.Load(scene);
    }

    /// <summary>Level 2 without its enemy wave.</summary>
    public static void Quiet()
    {
        Open(2);
        UnityEngine.Object.Destroy(GameObject.Find("wave"));
        Host.Step();
    }

    /// <summary>Makes objects in the open scene; their Awake runs once build returns.</summary>
    public static T Build<T>(Func<T> build)
    {
        T made = default;
        Host.Build(() => made = build());
        return made;
    }

    public static GameObject Player => GameObject.FindGameObjectWithTag(Tag.Player);
    public static string Score => GameObject.Find("score").GetComponent<UILabel>().text;
}
