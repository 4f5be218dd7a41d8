using UnityEngine;

/// <summary>
/// Keeps the score in PlayerPrefs, so it carries from level to level.
/// </summary>
public class InfoManager : MonoBehaviour {

    public static InfoManager _instance;

    public int score
    {
        get { return PlayerPrefs.GetInt("score"); }
    }

    void Awake()
    {
        _instance = this;
    }

    public void SaveScore(int value)
    {
        PlayerPrefs.SetInt("score", score + value);
    }

    public void ClearScore()
    {
        PlayerPrefs.SetInt("score", 0);
    }
}
