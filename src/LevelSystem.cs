using UnityEngine;

public class LevelSystem {

    /// <summary>
    /// Stores whether the level is unlocked: 1 open, 0 shut.
    /// </summary>
    public static void SetLevels(string levelName, bool open)
    {
        PlayerPrefs.SetInt(levelName, open ? 1 : 0);
    }
}
