/*
 * Controls an enemy that idles until the player is closer than dis_attention, then faces the
 * player, loops a throw animation and spawns a bullet now and then. Update chooses a state, and
 * the switch at its end plays the matching animation. Once OnDamage sets Die, the die frames play
 * until the last one and the object is destroyed. Start loads the sprites from Resources, which
 * replaces any set in the Inspector.
 */
using UnityEngine;

public class Enemy_WC : MonoBehaviour
{
    private AnimaController anim;
    public Sprite[] sprites_idle;
    public Sprite[] sprites_throw;
    public Sprite[] sprites_die;
    [HideInInspector]
    public EnemyState state;
    public int addScore = 500;
    public float speed = 6;
    private Transform player;                   //玩家
    private bool isDie;
    public float dis_attention = 4;             //发现玩家距离
    public GameObject bullet;
    public Transform throwPoint;
    private int tickCount = 0;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<AnimaController>();
        sprites_idle = Resources.LoadAll<Sprite>("enemy/enemy7/idle");
        sprites_die = Resources.LoadAll<Sprite>("enemy/enemy7/die");
        sprites_throw = Resources.LoadAll<Sprite>("enemy/enemy7/throw");

    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager._instance.state == GameState.Pause)
            return;
        if (state == EnemyState.Die)
        {
            anim.Play(sprites_die, speed);
            if (anim.index == sprites_die.Length - 1)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (GameObject.FindGameObjectWithTag(Tag.Player) == null)
                return;
            player = GameObject.FindGameObjectWithTag(Tag.Player).transform;
            var distance = Vector3.Distance(player.position, transform.position);

            if (distance >= dis_attention)
            {
                state = EnemyState.Idle;
            }
            else
            {
                if (player == null)
                {
                    state = EnemyState.Idle;
                }
                else
                {
                    state = EnemyState.Throw;

                }
                // Flipping the x scale mirrors the sprite. The flag is written to the bullet
                // prefab itself, so the next copy made takes the current facing.
                if (transform.position.x > player.position.x)
                {
                    transform.localScale = new Vector3(2f, 2f, 2f);
                    bullet.GetComponent<WC_Bullet>().isLeft = true;
                }
                else
                {
                    transform.localScale = new Vector3(-2f, 2f, 2f);
                    bullet.GetComponent<WC_Bullet>().isLeft = false;
                }
                // A bullet spawns on the ninth Update in which the throw animation sits on frame
                // 12, counted across cycles. The spawn rate therefore depends on the frame rate
                // and on how long frame 12 is held.
                if (anim.index == 12)
                {
                    tickCount++;
                    if (tickCount == 9)
                    {
                        Instantiate(bullet, throwPoint.position, Quaternion.identity);
                        tickCount = 0;
                    }
                }
            }
        }
        // Die has no case here, so a dying enemy plays only the die frames.
        switch (state)
        {
            case EnemyState.Idle:
                anim.Play(sprites_idle, speed);
                break;
            case EnemyState.Throw:
                anim.Play(sprites_throw, 6);
                break;

        }

    }


    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Bullet)
            OnDamage();
    }

    /// <summary>
    /// The state is set on every hit, but isDie guards the sound and score so they are given only
    /// once.
    /// </summary>
    public void OnDamage()
    {
        state = EnemyState.Die;
        if (isDie == false)
        {
            if (GameManager._instance.GetSoundSetting() == 1)
                AudioSource.PlayClipAtPoint(SoundManager.main.soundEnemyDie, transform.position);

            GameManager._instance.AddScore(addScore);
            isDie = true;
        }
    }
}
