using System.Collections;
using UnityEngine;

/// <summary>
/// The player's state and damage. A hit kills the player and costs a life; with lives left the
/// player is back in play after reviveTime, with none the game is over.
/// </summary>
public class PlayerMove : MonoBehaviour {

    public int attack = 20;
    public PlayerStatus status = PlayerStatus.GROUND;
    public float reviveTime = 1f;

    public void OnDamage()
    {
        if (status == PlayerStatus.DIE)
            return;
        status = PlayerStatus.DIE;
        PlayerManager.main.life--;
        if (PlayerManager.main.life > 0)
            StartCoroutine(Revive());
        else
            GameManager._instance.OnGameOver();
    }

    IEnumerator Revive()
    {
        yield return new WaitForSeconds(reviveTime);
        status = PlayerStatus.GROUND;
    }
}
