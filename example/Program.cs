// The start: one short program that does the engine's part, as the Android player would. It opens
// the menu, clicks Play, picks the level, plays it with one pause and resume, and prints what the
// game does. The engine, NGUI and DOTween are stand-ins (see README.md).
using System;
using UnityEngine;

/// <summary>
/// Drives the game from the main menu through one level and on to the next, advancing frames
/// through Host itself. Main performs the clicks, pause and resume, and between them calls Watch,
/// which steps frames and prints a one-line summary of the level whenever that summary changes. The
/// summary is empty while no GameManager exists, so nothing is printed until a level is open.
/// </summary>
static class Program
{
    /// <summary>
    /// Last summary printed; it lives across Watch calls, so a summary unchanged from the previous
    /// call is not printed again.
    /// </summary>
    static string seen = "";

    static void Say(string what)
    {
        Console.WriteLine($"-- {what}");
    }

    // Runs the game for some seconds, printing what changes in the level as it happens.
    static void Watch(float seconds)
    {
        // The step count is the duration over the frame time, rounded; with a frame time of 0.02
        // s, Watch(4) steps 200 frames.
        for (int i = 0; i < Math.Round(seconds / Host.frameTime); i++)
        {
            Host.Step();
            GameObject wave = GameObject.Find("wave");
            GameObject win = GameObject.Find("GameWin");
            string now = GameObject.Find("GameManager") == null ? "" : string.Join("  ",
                $"state={GameManager._instance.state}",
                $"score={GameObject.Find("score").GetComponent<UILabel>().text}",
                $"wave enemies={(wave == null ? "cleared" : wave.transform.childCount.ToString())}",
                $"end point x={GameObject.Find("endPoint").transform.position.x}",
                $"GO shown={GameObject.Find("GoIcon").GetComponent<SpriteRenderer>().enabled}",
                $"win panel in={win.transform.localPosition.y == 0}",
                $"ok shown={win.transform.Find("ok").gameObject.activeSelf}");
            if (now != seen)
                Console.WriteLine($"[level {Time.time:F2}s] {now}");
            seen = now;
        }
    }

    static void Main()
    {
        Host.SetPlatform(RuntimePlatform.Android);
        Scenes.Register();
        Host.Load(0);
        Host.Run(0.5f);
        Menu menu = GameObject.Find("Menu").GetComponent<Menu>();
        Say("menu: music button, twice");
        menu.OnChangeMusic();
        menu.OnChangeMusic();
        Say("menu: Play");
        menu.OnPlayButton();
        // One step lets the new scene come in before its objects are looked up by name.
        Host.Step();
        Say("select: more games");
        GameObject.Find("StageSelect").GetComponent<StageSelect>().MoreGame();
        Say("select: level 2");
        Application.LoadLevel(2);
        Host.Step();
        Watch(4);

        Say("pause");
        GameManager._instance.OnPuseMenuButton();
        Watch(0.1f);
        // Taken after 0.1 s so the pause is already in effect; comparing it again after a further
        // second shows whether enemies stayed frozen.
        Vector3 enemy = GameObject.Find("wave").transform.GetChild(0).position;
        Watch(1);
        Console.WriteLine($"time scale {Time.timeScale}, pause window at {GameObject.Find("pauseWindow").transform.localPosition}, " +
                          $"first enemy still at {enemy}: {GameObject.Find("wave").transform.GetChild(0).position == enemy}");
        Say("resume");
        GameManager._instance.OnResumeButton();
        Watch(1);

        Say("shoot each enemy of the wave");
        Transform wave = GameObject.Find("wave").transform;
        for (int i = 0; i < wave.childCount; i++)
            Scenes.Shoot(wave.GetChild(i));
        Watch(4);

        Console.WriteLine($"win count {GameObject.Find("GameWin").transform.Find("scoreCur").GetComponent<UILabel>().text}");
        Say("next level");
        GameObject.Find("LevelManager").GetComponent<LevelManager>().LoadNextLevel();
        Host.Step();
        // Score, level unlock and level index come from static or PlayerPrefs state, which carry
        // over from scene to scene.
        Console.WriteLine($"Globe.LevelIndex {Globe.LevelIndex}, Level003 open {PlayerPrefs.GetInt("Level003")}, " +
                          $"score kept {PlayerPrefs.GetInt("score")}, script errors {Host.errors.Count}");
    }
}
