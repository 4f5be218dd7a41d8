using UnityEngine;

/// <summary>
/// While shown, drops its bomb (a Ghost_Bullet) above the player every dropTime seconds.
/// SetState ends that: it flies up and away, and is removed.
/// </summary>
public class Enemy_FallBomb : MonoBehaviour {

    public GameObject bomb;
    public float dropTime = 2f;
    bool isLeave;
    float timer;

    void Update()
    {
        if (isLeave)
        {
            transform.Translate(Vector3.up * Time.deltaTime * 3);
            return;
        }
        GameObject player = GameObject.FindGameObjectWithTag(Tag.Player);
        if (player == null)
            return;
        timer += Time.deltaTime;
        if (timer >= dropTime)
        {
            timer = 0;
            Instantiate(bomb, new Vector3(player.transform.position.x, transform.position.y, 0), Quaternion.identity);
        }
    }

    public void SetState()
    {
        isLeave = true;
        Destroy(gameObject, 2f);
    }
}
