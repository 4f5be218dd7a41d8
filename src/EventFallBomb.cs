/*
 * Triggers a falling-bomb enemy by player position. The enemy is hidden at start and shown once
 * the player's x passes 6 while below 20. Past 20, the enemy is told to change state and this
 * trigger object is destroyed one second later.
 */
using UnityEngine;

public class EventFallBomb : MonoBehaviour {

    public GameObject enemy;
    Transform player;

    void Start()
    {
        enemy.SetActive(false);
        player = GameObject.FindGameObjectWithTag(Tag.Player)?.transform;
    }

    void Update()
    {
        if (GameObject.FindGameObjectWithTag(Tag.Player) == null)
            return;
        player = GameObject.FindGameObjectWithTag(Tag.Player).transform;
        if (enemy == null)
            return;

        if(player.transform.position.x < 20)
        {
            if (player.position.x > 6f)
            {
                enemy.SetActive(true);
            }
        }

        if(player.transform.position.x > 20)
        {
            enemy.GetComponent<Enemy_FallBomb>().SetState();
            Destroy(gameObject, 1);
        }
    }

    public void SetEnemyToFalse()
    {
        enemy.SetActive(false);
    }
}
