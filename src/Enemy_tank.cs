/*
 * Runs a tank enemy that faces the player and patrols inside a band around the camera. Every
 * thinkTime seconds it randomly chooses between firing and walking. Update handles movement and
 * the decision timer, RandState picks the next mode by setting anim_now, and the shoot coroutine
 * spawns a bullet two seconds after fire mode starts. Bullet hits subtract the player's attack
 * from HP and flash the sprite red. At zero HP, the next Update spawns an explosion and destroys
 * the tank.
 */
using UnityEngine;
using System.Collections;

public class Enemy_tank : MonoBehaviour {

    public enum State
    {
        Die,
        Walk,
        Fire
    }

    public GameObject bullet;
    public GameObject explosion;
    public Transform shootPos;

    private Animator animator;
    private AnimatorStateInfo mStateInfo;
    private Transform player;
    PlayerMove playerMove;

    bool isDie = false;
    bool isCanFire = true;
    /// <summary>
    /// Holds the animator trigger for the current mode, either "walk" or "fire", and Update sets
    /// that trigger every frame.
    /// </summary>
    private string anim_now = "walk";

    public State state = State.Walk;
    public float speed = 1.5f;
    public float thinkTime = 2f;
    public int HP = 100;
    public int addScore = 40000;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        mStateInfo = animator.GetCurrentAnimatorStateInfo(0);

        // The player may not exist yet, so these can stay null until Update finds a player.
        player =  GameObject.FindGameObjectWithTag(Tag.Player)?.transform;
        playerMove = player?.GetComponent<PlayerMove>();
    }

    bool isLeft;
    bool isShowed;
    float timer;

    void Update () {
        if (GameManager._instance.state == GameState.Pause)
            return;
        if (GameObject.FindGameObjectWithTag(Tag.Player) == null)
            return;

        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag(Tag.Player).transform;
            playerMove = player.GetComponent<PlayerMove>();
        }

        // Flipping the sign of x makes the sprite face the player while keeping it at double
        // scale.
        if (player.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(2, 2, 2);

        }else
        {
            transform.localScale = new Vector3(-2, 2, 2);
        }

        if(state == State.Die)
        {
            if (!isShowed)
            {
                Instantiate(explosion, transform.position, Quaternion.identity);
                isShowed = true;
            }
            // Destroy takes effect at the end of this frame, so the explosion is spawned only
            // once.
            Destroy(gameObject);
        }
        else
        {
            animator.SetTrigger(anim_now);

            if (anim_now == "walk")
            {
                float distance = Vector3.Distance(transform.position, player.position);
                print(distance);
                // Within one unit of the player, the tank steps away from it, in addition to the
                // patrol step below.
                if (distance <= 1)
                {
                    if (transform.position.x > player.position.x)
                    {
                        transform.Translate(Vector3.right * Time.deltaTime * 2);
                    }
                    else
                    {
                        transform.Translate(-Vector3.right * Time.deltaTime * 2);
                    }
                }


                Random.Range(0, 20);
                // The patrol direction comes from isLeft. RandState re-rolls it only when
                // switching back from fire mode, and it starts false, so the tank first moves
                // right.
                if (isLeft)
                    transform.Translate(Vector3.left * Time.deltaTime * 2);
                else
                    transform.Translate( - Vector3.left * Time.deltaTime * 2);


                // Clamps x to between 3 units left and 3.2 units right of the camera. For example,
                // with the camera at x 10, a tank at 13.5 is pulled back to 13.2 and one at 6.5 is
                // pushed to 7.
                if (transform.position.x > Camera.main.transform.position.x + 3.2f)
                {
                    Vector3 p = transform.position;
                    transform.position = new Vector3(Camera.main.transform.position.x + 3.2f, p.y, p.z);
                }
                if (Camera.main.transform.position.x - transform.position.x >= 3f)
                {
                    Vector3 p = transform.position;
                    transform.position = new Vector3(Camera.main.transform.position.x - 3f, p.y, p.z);                    
                }
            }
            
            timer += Time.deltaTime;
            if(timer > thinkTime)
            {
                timer = 0;
                RandState();
            }
        }
    }

    void RandState()
    {
        // roll is 0, 1 or 2, so fire is picked about one time in three and walk otherwise.
        int roll = Random.Range(0, 3);
        if(roll == 0)
        {
            StartCoroutine(shoot());
        }else
        {
            if (anim_now != "walk")
            {
                int leftRoll = Random.Range(0, 2);
                if (leftRoll == 0)
                    isLeft = true;
                else
                    isLeft = false;
            }
            anim_now = "walk";
        }
    }

    IEnumerator shoot()
    {
        // Fire mode stops the walk movement in Update until a later RandState picks walk.
        anim_now = "fire";
        isCanFire = true;
        // The bullet is spawned at shootPos two seconds after fire mode begins, and isCanFire
        // limits this coroutine to one bullet.
        yield return new WaitForSeconds(2);
        if (isCanFire)
        {
            Instantiate(bullet, shootPos.position, Quaternion.identity);
            isCanFire = false;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Bullet)
        {
            OnDamage(playerMove.attack);
        }
    }

    /// <summary>
    /// value defaults to 10, but a bullet hit passes the player's attack instead. With HP 100 and
    /// an attack of 10, the tenth hit sets the Die state.
    /// </summary>
    public void OnDamage(int value = 10)
    {
        if (isDie)
            return;
        HP -= value;
        StartCoroutine(red());
        if (HP <= 0)
        {
            state = State.Die;
            isDie = true;
        }

    }

    /// <summary>
    /// Flashes the sprite red for 0.2 seconds, then sets it back to white.
    /// </summary>
    IEnumerator red()
    {
        GetComponent<SpriteRenderer>().color = Color.red;
        yield return new WaitForSeconds(0.2f);
        GetComponent<SpriteRenderer>().color = Color.white;
    }
}
