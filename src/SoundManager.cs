/*
 * Holds the level's sound clips, which Scenes assigns; they are reached through the static main
 * once Awake has run.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager main;
    public AudioClip soundBg;
    public AudioClip soundEnemyDie;
    public AudioClip soundTankDie;
    public AudioClip soundBoomMoving;

    void Awake()
    {
        main = this;
    }
}
