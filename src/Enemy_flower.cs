/*
 * Drives an enemy that waits until the player is within 5 units on x, then on each frame chooses
 * idle, walk, throw or kill by distance and plays a hand-timed sprite loop for that state. Each
 * animation keeps its own timer, index and interval, and Start sets every interval as the
 * reciprocal of its speed, so the sprite arrays must be filled before Start runs. Update handles
 * pause, finding a new player, facing and death, and bullet collisions lower HP until Dead plays
 * out, destroys the object and awards the score.
 */
using System.Collections;
using UnityEngine;

public class Enemy_flower : MonoBehaviour
{
    private bool isGo;
    public SpriteRenderer enemy1SpriteRenderer;

    public Sprite[] enemy1WalkSprites;
    private int spriteWalkCount;
    private float animWalkSpeed = 7;
    private float animWalkInterval;
    private int walkIndex;
    private float walkTimer;

    public Sprite[] enemy1KillSprites;
    private int spriteKillCount;
    private float animKillSpeed = 6;
    private float animKillInterval;
    private float killTimer;
    private int killIndex;
    public EnemyState state = EnemyState.WALK;

    public Sprite[] enemy1ThrowSprites;
    private int spriteThrowCount;
    public float animThrowSpeed = 8f;
    private float animThrowInterval;
    private float throwTimer;
    private int throwIndex;

    public Sprite[] enemy1IdleSprites;
    private int spriteIdleCount;
    private float animIdleSpeed = 7;
    private float animIdleInterval;
    private float idleTimer;
    private int idleIndex;

    public Sprite[] enemy1PartrolSprites;
    private int spritePartrolCount;
    private float animPartrolSpeed = 10;
    private float animPartrolInterval;
    private float partrolTimer;
    private int partrolIndex;

    public Sprite[] enemy1DeadSprites;
    private int spriteDeadCount;
    private float animDeadSpeed = 15;
    private float animDeadInterval;
    private float deadTimer;
    private int deadIndex;

    public Transform throwPos;

    [HideInInspector]
    public GameObject hero;
    public GameObject[] EnemyBombs;

    private Vector3 localScale;

    public float attackDistance = 2;
    public float dis;
    private PlayerMove playerMove;
    private int groundLayerMask;
    private bool isPartrol;
    private float idleKindTimer;
    private bool partrolLeft;
    public int ScoreValue = 400;
    private bool isDie;
    public int HP = 100;

    public GameObject damage_effect;
    public Transform effectPoint;

    void Awake()
    {
        // Found in Awake so Start can read its PlayerMove. Without one, Update looks it up later.
        hero = GameObject.FindGameObjectWithTag(Tag.Player);
    }

    void Start()
    {
        groundLayerMask = LayerMask.GetMask("Ground");
        playerMove = hero?.GetComponent<PlayerMove>();
        // Example: an animWalkSpeed of 7 gives an interval of about 0.143 s, which is seven walk
        // frames per second.
        animWalkInterval = 1.0f / animWalkSpeed;
        animKillInterval = 1.0f / animKillSpeed;
        animThrowInterval = 1.0f / animThrowSpeed;
        animIdleInterval = 1.0f / animIdleSpeed;
        animDeadInterval = 1.0f / animDeadSpeed;
        animPartrolInterval = 1.0f / animPartrolSpeed;
        spriteWalkCount = enemy1WalkSprites.Length;
        spriteKillCount = enemy1KillSprites.Length;
        spriteThrowCount = enemy1ThrowSprites.Length;
        spriteIdleCount = enemy1IdleSprites.Length;
        spriteDeadCount = enemy1DeadSprites.Length;
        spritePartrolCount = enemy1PartrolSprites.Length;
    }

    public enum EnemyState
    {
        IDLE,
        WALK,
        KILL,
        DEAD,
        THROW
    }

    public void Update()
    {
        if (GameManager._instance.state == GameState.Pause)
            return;
        // With no player and no lives left, the flower only idles. Otherwise it retries the lookup
        // on each frame and takes playerMove from the new player.
        if (hero == null)
        {
            if (PlayerManager.main.life <= 0)
            {
                Idle();
                return;
            }
            hero = GameObject.FindGameObjectWithTag(Tag.Player);
            if (hero == null)
                return;
            playerMove = hero.GetComponent<PlayerMove>();
        }
        else
        {
            // The 0.05 margin stops the facing from flickering when the player stands almost
            // directly above. Inside that margin, the last chosen facing is kept.
            if (hero.transform.position.x > this.transform.position.x + 0.05f)
            {
                localScale = new Vector3(-1, 1, 1);
            }
            if (hero.transform.position.x < this.transform.position.x - 0.05f)
            {
                localScale = new Vector3(1, 1, 1);
            }

            transform.localScale = localScale;
        }

        float dif = Mathf.Abs(this.transform.position.x - hero.transform.position.x);
        // isGo latches: once the player has come within 5 units on x, the flower stays active even
        // if the player moves away. The HP test lets a flower that was hit before it activated
        // still die.
        if (dif < 5)
        {
            isGo = true;
        }
        if (isGo == false && HP > 0)
        {
            return;
        }
        // After the player dies, hero is cleared, so later frames go back through the lookup until
        // a new player appears.
        if (playerMove.status == PlayerStatus.DIE)
        {
            state = EnemyState.IDLE;
            Idle();
            hero = null;
        }

        //死亡
        if (HP <= 0)
        {
            state = EnemyState.DEAD;
        }
        if (state == EnemyState.DEAD)
        {
            Dead();
            return;
        }
        if (hero == null)
            return;
        //空闲
        dis = Vector3.Distance(transform.position, hero.transform.position);
        // Example with attackDistance 2: a distance of 3.5 gives IDLE, 2.5 gives WALK, 1.2 gives
        // THROW and 0.3 gives KILL. IDLE is tested first, so raising attackDistance above 3 cannot
        // start throws beyond 3 units.
        if (dis > 3)
        {
            state = EnemyState.IDLE;
        }
        //杀死玩家
        else if (dis < 0.5)
        {
            state = EnemyState.KILL;
        }
        else if (dis < attackDistance)
        {
            state = EnemyState.THROW;
        }
        else
        {
            state = EnemyState.WALK;
        }
        switch (state)
        {
            case EnemyState.IDLE:
                Idle();
                break;
            case EnemyState.WALK:
                Walk();
                break;
            case EnemyState.KILL:
                Kill();
                break;
            case EnemyState.THROW:
                Throw();
                break;
        }
    }

    void Idle()
    {
        // Every 5 s, two separate coin flips may reverse the patrol direction and may switch
        // between standing and patrolling.
        idleKindTimer += Time.deltaTime;
        if (idleKindTimer > 5)
        {
            idleKindTimer -= 5;
            if (Random.Range(0, 2) == 1)
                partrolLeft = !partrolLeft;
            if (Random.Range(0, 2) == 1)
                isPartrol = !isPartrol;
        }
        if (isPartrol == false)
        {
            try
            {
                idleTimer += Time.deltaTime;
                if (idleTimer > animIdleInterval)
                {
                    idleTimer -= animIdleInterval;
                    idleIndex++;
                    // An empty idle array makes this integer modulo throw. The catch prints the
                    // message, and Update carries on.
                    idleIndex %= spriteIdleCount;
                    enemy1SpriteRenderer.sprite = enemy1IdleSprites[idleIndex];
                }
            }
            catch (System.Exception e)
            {
                print(e.Message);
            }
        }
        else
        {
            partrolTimer += Time.deltaTime;
            if (partrolTimer > animPartrolInterval)
            {
                partrolTimer -= animPartrolInterval;
                partrolIndex++;
                partrolIndex %= spritePartrolCount;
                enemy1SpriteRenderer.sprite = enemy1PartrolSprites[partrolIndex];
            }
            // Only a leftward patrol moves the flower; when partrolLeft is false, the patrol
            // frames play in place. Movement stops when Ground lies within 0.2 units to the left.
            if (partrolLeft)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
                RaycastHit hit;
                if (!Physics.Raycast(transform.position, Vector3.left, out hit, 0.2f, groundLayerMask))
                {
                    transform.Translate(Vector3.left * 1f * Time.deltaTime);
                }
            }
        }
    }

    void Dead()
    {
        deadTimer += Time.deltaTime;
        if (deadTimer > animDeadInterval)
        {
            deadTimer -= animDeadInterval;
            deadIndex++;
            deadIndex %= spriteDeadCount;
            // The sound plays on the first frame after death starts. When the index wraps back to
            // 0 the loop is done, so the object is destroyed and the score awarded. Example: 4
            // dead sprites at 15 fps run through indices 1, 2, 3, 0, so the flower is destroyed
            // after about 0.27 s.
            if (deadIndex == 1 && GameManager._instance.GetSoundSetting() == 1)
                AudioSource.PlayClipAtPoint(SoundManager.main.soundEnemyDie, transform.position);
            if (deadIndex == 0)
            {
                Destroy(gameObject);
                GameManager._instance.AddScore(ScoreValue);
            }
            enemy1SpriteRenderer.sprite = enemy1DeadSprites[deadIndex];
        }

    }

    void Throw()
    {
        throwTimer += Time.deltaTime;
        if (throwTimer > animThrowInterval)
        {
            throwTimer -= animThrowInterval;
            throwIndex++;
            throwIndex %= spriteThrowCount;
            enemy1SpriteRenderer.sprite = enemy1ThrowSprites[throwIndex];
            // Bombs spawn once per throw loop, when frame 4 comes up. Each entry in EnemyBombs
            // spawns one copy at throwPos, with z set to 0.
            if (throwIndex == 4)
            {
                for (int i = 0; i < EnemyBombs.Length; i++)
                {
                    // The direction is written to the prefab before the copy is made, so the bomb carries it.
                    if (i == 0)
                    {
                        EnemyBombs[i].GetComponent<EnemyBulletFlower>().shootDir = EnemyBulletFlower.ShootDirction.Hor;
                    }
                    else if (i == 1)
                    {
                        EnemyBombs[i].GetComponent<EnemyBulletFlower>().shootDir = EnemyBulletFlower.ShootDirction.Left_Down;
                    }
                    else
                    {
                        EnemyBombs[i].GetComponent<EnemyBulletFlower>().shootDir = EnemyBulletFlower.ShootDirction.Left_Up;
                    }
                    Instantiate(EnemyBombs[i], new Vector3(throwPos.position.x, throwPos.position.y), Quaternion.identity);
                }
            }
        }
    }

    void Kill()
    {
        killTimer += Time.deltaTime;
        if (killTimer > animKillInterval)
        {
            killTimer -= animKillInterval;
            killIndex++;
            killIndex %= spriteKillCount;
            enemy1SpriteRenderer.sprite = enemy1KillSprites[killIndex];
            // The player is damaged once per kill loop, on frame 2. While in range, the flower
            // also creeps 0.1 units per second in its patrol direction.
            if (killIndex == 2)
            {
                playerMove.OnDamage();
            }
        }
        if (partrolLeft)
        {
            transform.Translate(Vector3.left * 0.1f * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.right * 0.1f * Time.deltaTime);
        }

    }

    void Walk()
    {
        walkTimer += Time.deltaTime;
        if (walkTimer > animWalkInterval)
        {
            walkTimer -= animWalkInterval;
            walkIndex++;
            walkIndex %= spriteWalkCount;
            enemy1SpriteRenderer.sprite = enemy1WalkSprites[walkIndex];
        }
        // Moves toward the player at 1 unit per second unless Ground is within 0.2 units in that
        // direction, and turns the sprite to face the way it walks.
        if (transform.position.x >= hero.transform.position.x)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            RaycastHit hit;
            if (!Physics.Raycast(transform.position, Vector3.left, out hit, 0.2f, groundLayerMask))
            {
                transform.Translate(Vector3.left * 1f * Time.deltaTime);
            }
        }
        else
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
            RaycastHit hit;
            if (!Physics.Raycast(transform.position, Vector3.right, out hit, 0.2f, groundLayerMask))
            {
                transform.Translate(Vector3.right * 1f * Time.deltaTime);
            }
        }

    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Bullet)
        {
            // Once the state is DEAD, bullets no longer deal damage, so the hit feedback does not
            // repeat during the death animation.
            if (state != EnemyState.DEAD)
                OnDamage();
        }
    }

    public void OnDamage(int value = 10)
    {
        HP -= value;
        // The default damage of 10 means 10 hits from 100 HP. isDie makes the damage effect spawn
        // only once, and Update switches to DEAD once it sees HP at or below 0.
        if (HP <= 0 && isDie == false)
        {
            isDie = true;
            Instantiate(damage_effect, effectPoint.position, Quaternion.identity);
        }
        StartCoroutine(damageSprite());
    }
    IEnumerator damageSprite()
    {
        // Shows the first dead sprite as hit feedback. The next tick of the running animation
        // replaces it.
        enemy1SpriteRenderer.sprite = enemy1DeadSprites[0];
        yield return new WaitForSeconds(1);
    }
}
