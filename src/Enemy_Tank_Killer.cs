/*
 * Runs a stationary enemy that stays inert until the player is no more than 3 units to its left on
 * x. Once active, it cycles a sprite sheet loaded from Resources, fires a bullet on one frame and
 * damages any player touching a small sphere below it. Bullet collisions feed OnDamage, which
 * subtracts HP, flashes the sprite red and explodes the object at 0 HP.
 */
using System.Collections;
using UnityEngine;

public class Enemy_Tank_Killer : MonoBehaviour
{
    public SpriteRenderer enemy1SpriteRenderer;
    public Sprite[] enemy1KillSprites;
    private int spriteKillCount;
    public float animKillSpeed = 20;
    private float animKillInterval;
    private float killTimer;
    private int killIndex;
    public int HP = 100;
    private bool isATK;
    public GameObject dieExplosion;
    public Transform shootPos;
    public GameObject bullet;
    private Transform player;
    private bool isDie;

    // Use this for initialization
    void Start()
    {
        enemy1KillSprites = Resources.LoadAll<Sprite>("enemy/enemy8");
        // At the default speed of 20, each frame lasts 0.05 s.
        animKillInterval = 1.0f / animKillSpeed;
        spriteKillCount = enemy1KillSprites.Length;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.FindGameObjectWithTag(Tag.Player) == null)
            return;
        player = GameObject.FindGameObjectWithTag(Tag.Player).transform;
        // Example: with the enemy at x 10, a player at 6.5 gives 9.5 < 10, so it waits; a player
        // at 7.5 activates it.
        if (player.transform.position.x + 3 < transform.position.x)
            return;
        killTimer += Time.deltaTime;
        if (killTimer > animKillInterval)
        {
            // Subtracting the interval instead of zeroing the timer keeps leftover time, so the
            // frame rate does not drift.
            killTimer -= animKillInterval;
            killIndex++;
            killIndex %= spriteKillCount;
            enemy1SpriteRenderer.sprite = enemy1KillSprites[killIndex];
            // The bullet spawns only when frame 52 comes up. A sheet with 52 frames or fewer never
            // reaches it.
            if (killIndex == 52)
            {
                Instantiate(bullet, shootPos.position, Quaternion.identity);
            }
        }

        Vector3 center = transform.position;
        // The sphere has radius 0.5 and is centred 0.2 below the enemy at z 0. Every player
        // collider inside it is sent OnDamage on each frame, so contact deals repeated hits.
        Collider[] hits = Physics.OverlapSphere(new Vector3(center.x, center.y - 0.2f, 0), 0.5f);
        // 检测范围没有目标对象时直接返回
        if (hits.Length == 0)
        {
            return;
        }

        foreach (Collider hit in hits)
        {
            // 检测到玩家时触发玩家受伤事件
            if (hit.gameObject.tag == Tag.Player)
            {
                hit.gameObject.SendMessage("OnDamage");
                print("aaaaaaaaaaaaaa");
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Bullet)
        {
            // Damage comes from the player's attack value, not from the bullet. OnDamage explodes
            // the killer with the tank sound at 0 HP.
            OnDamage(GameObject.FindGameObjectWithTag(Tag.Player).GetComponent<PlayerMove>().attack);
        }
        if (collision.gameObject.tag == Tag.Player)
        {
            collision.gameObject.GetComponent<PlayerMove>().OnDamage();
        }
    }

    IEnumerator red()
    {
        enemy1SpriteRenderer.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        enemy1SpriteRenderer.color = Color.white;
    }

    public void OnDamage(int value = 10)
    {
        HP -= value;
        // isDie keeps the explosion and sound to one, since Destroy only takes effect at the end
        // of the frame.
        if (HP <= 0 && isDie == false)
        {
            Vector3 pos = transform.position;
            Instantiate(dieExplosion, new Vector3(pos.x + 0.5f, pos.y - 0.5f, pos.z), Quaternion.identity);
            AudioSource.PlayClipAtPoint(SoundManager.main.soundTankDie, transform.position);
            Destroy(gameObject);
            isDie = true;
        }
        StartCoroutine(red());
    }


}
