/*
 * Drives a stationary enemy that idles until the player is within dis_atk, then loops a shoot
 * animation followed by a cooldown and fires one bullet per cycle. FixedUpdate finds the player
 * again on every step and picks the animation. Shoot spawns the bullet on a fixed frame. OnDamage,
 * reached from a bullet collision, sets isDie, so later steps play the death frames and then
 * destroy the object; isDie also keeps the score and optional sound to one award.
 */
using UnityEngine;

public class Enemy_Shoot_Down : MonoBehaviour
{
    private AnimaController anim;
    private Transform player;
    public Sprite[] anim_die;
    public Sprite[] anim_shoot;
    public Sprite[] anim_idle;
    private float shootTime;
    public float shootSpeed = 10f;
    public float idleSpeed = 10f;
    public float shootCoolTime = 2f;
    public GameObject bullet;
    public Transform shootPos;
    public int addScore = 500;
    public float dis_atk = 3f;
    private float z_rotation;
    private float timer;
    private bool isDie;
    private bool canShoot = true;
    private State state;
    void Start()
    {
        anim = GetComponent<AnimaController>();
        player = GameObject.FindGameObjectWithTag(Tag.Player)?.transform;
        // One shoot cycle lasts as long as the shoot frames take to play: 6 frames at shootSpeed
        // 10 gives 0.6 s.
        shootTime = anim_shoot.Length / shootSpeed;
    }
    void FixedUpdate()
    {
        if (GameManager._instance.state == GameState.Pause)
            return;
        if (GameObject.FindGameObjectWithTag(Tag.Player) == null)
            return;
        player = GameObject.FindGameObjectWithTag(Tag.Player).transform;
        if (isDie)
        {
            anim.Play(anim_die, 10);
            if (anim.index == anim_die.Length - 1)
            {
                Object.Destroy(gameObject);
            }
        }
        else
        {
            var distance = Vector3.Distance(player.transform.position, transform.position);
            if (distance > dis_atk)
            {
                anim.Play(anim_idle, idleSpeed);
            }
            else
            {
                // The timer only advances while the player is in range. Example with shootTime 0.6
                // and shootCoolTime 2: from 0 to 0.6 s it shoots, from 0.6 to 2.6 s it idles, and
                // then the cycle restarts.
                timer += Time.deltaTime;
                if (timer < shootTime)
                {
                    Shoot();
                }
                else
                {
                    anim.Play(anim_idle, idleSpeed);
                    // Re-arming here lets Shoot fire again in the next cycle.
                    canShoot = true;
                }
                if (timer >= shootTime + shootCoolTime)
                {
                    timer = 0;
                }
            }
        }
    }
    void Shoot()
    {
        anim.Play(anim_shoot, shootSpeed);
        // canShoot stops repeated spawns while the animation stays on frame 2 across several
        // steps.
        if (anim.index == 2 && canShoot == true)
        {
            Instantiate(bullet, shootPos.position, Quaternion.Euler(0, 0, z_rotation));
            canShoot = false;
        }
    }
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Bullet)
            OnDamage();
    }
    public void OnDamage()
    {
        if (!isDie)
        {
            isDie = true;
            GameManager._instance.AddScore(addScore);
            if (GameManager._instance.GetSoundSetting() == 1)
                AudioSource.PlayClipAtPoint(SoundManager.main.soundEnemyDie, transform.position);
        }
    }
    enum State
    {
        Idle,
        Shoot
    }
}
