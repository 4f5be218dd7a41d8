/*
 * Moves a flying fish that rises, waits, then dashes sideways toward where the player was relative
 * to its spawn point, destroying its parent object a few seconds later. Start picks speed and wait
 * time from TimerManager's values. Update runs the rise, wait and dash sequence or, once dead, a
 * falling red spin. Collisions hurt the player, score a kill on a bullet hit, or kill the fish
 * without score when it touches the ground.
 */
using UnityEngine;

public class FishController : MonoBehaviour {

    public bool isDie = false;
    /// <summary>
    /// Spawn position. Direction always compares the player's x against this fixed point rather
    /// than against the fish's current position.
    /// </summary>
    Vector3 oldPos;
    float timer;
    float thinkTime = 1.5f;
    Transform target;
    public int attack = 10;

    float flySpeed = 2;
    public int addScore = 400;
    void Awake()
    {
        if (GameObject.FindGameObjectWithTag(Tag.Player) == null)
            return;
        target = GameObject.FindGameObjectWithTag(Tag.Player).transform;
        oldPos = transform.position;
        if (target.position.x - oldPos.x >= 0)
            transform.localScale = new Vector3(1, 1, 1);
        else
            transform.localScale = new Vector3(-1, 1, 1);

    }

    void Start()
    {
        // For example, t_m 0 with t_s 10 matches only the third rule, giving flySpeed 15 and a
        // 0.3-second wait. If no rule matches, such as t_m 1 with t_s 45, the defaults of 2 and
        // 1.5 stay.
        if (TimerManager.main.t_m >= 1f && TimerManager.main.t_s < 30)
        {
            flySpeed = 5;
            thinkTime = 1f;
        }
        if (TimerManager.main.t_m < 1f && TimerManager.main.t_s > 30)
        {
            flySpeed = 10;
            thinkTime = 0.6f;
        }
        if (TimerManager.main.t_m < 1f && TimerManager.main.t_s < 30)
        {
            flySpeed = 15;
            thinkTime = 0.3f;
        }
    }

    // Update is called once per frame
    void Update () {
        if (isDie)
        {
            // A dead fish turns mostly transparent red, spins two turns per second, and falls
            // under gravity before its parent is destroyed.
            GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 50f / 255f);
            transform.Rotate(0, 0, 360 * Time.deltaTime * 2);
            transform.GetComponent<Rigidbody>().useGravity = true;
            Destroy(transform.parent.gameObject, 2f);
        }
        else
        {
            if (GameManager._instance.state == GameState.Win)
                Destroy(transform.parent.gameObject, 3f);
            // If no player was found in Awake, the fish just flies straight the way it faces.
            if(target == null)
            {
                if(transform.localScale.x == 1)
                    transform.Translate(Vector3.right * Time.deltaTime * flySpeed);
                else
                    transform.Translate(Vector3.left * Time.deltaTime * flySpeed);
                return;
            }
            // Rises at three units per second until its local y, relative to the parent, reaches
            // 0.5.
            if (transform.localPosition.y < 0.5f)
            {
                transform.Translate(Vector3.up * Time.deltaTime * 3);
                if (target.position.x - oldPos.x >= 0)
                    transform.localScale = new Vector3(1, 1, 1);
                else
                    transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                timer += Time.deltaTime;
                // After thinkTime it dashes every frame, and each dashing frame also requests the
                // parent's destruction three seconds later.
                if (timer >= thinkTime)
                {
                    if (target.position.x - oldPos.x >= 0)
                        transform.Translate(Vector3.right * Time.deltaTime * flySpeed);
                    else
                        transform.Translate(Vector3.left * Time.deltaTime * flySpeed);
                    Destroy(transform.parent.gameObject, 3f);
                }
            }
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Player)
        {
            collision.gameObject.GetComponent<PlayerMove>().OnDamage();
        }
        else if (collision.gameObject.tag == Tag.Bullet)
        {
            OnDamage();
        }else if(collision.gameObject.tag == Tag.Ground)
        {
            // Touching the ground kills the fish without calling OnDamage, so no score is added.
            isDie = true;
            Destroy(gameObject.transform.parent.gameObject, 0.5f);
        }else
        {
            if (isDie)
            {
                if (collision.gameObject.tag == Tag.Bullet)
                    return;
                Destroy(gameObject);
            }
        }
    }

    public void OnDamage()
    {
        if (isDie)
            return;
        GameManager._instance.AddScore(addScore);
        isDie = true;
    }
}
