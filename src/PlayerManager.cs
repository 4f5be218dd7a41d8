/*
 * Shares the player's lives, three at start, through the static main set in Awake.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

    public static PlayerManager main;
    public int life = 3;

    void Awake()
    {
        main = this;
    }
}
