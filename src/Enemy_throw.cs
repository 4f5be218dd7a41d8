/*
 * Controls a bomb-throwing enemy that walks toward the player. Within atk_distance it alternates
 * between a throw animation and an idle cool-down, and it spawns one bomb per throw on a set
 * frame. Each Update chooses a state from distance and a timer, then the switch calls the matching
 * method, which plays that state's sprite set through the animation controller. A bullet hit marks
 * it dead, adds ScoreValue and plays a sound. Later frames run the death animation until its last
 * frame and then destroy the object.
 */
using UnityEngine;

public class Enemy_throw : MonoBehaviour {

    public enum EnemyState
    {
        IDLE,
        WALK,
        KILL,
        DEAD,
        THROW
    }

    public EnemyState state = EnemyState.WALK;

    PlayerMove playerMove;

    public Transform throwPos;
    public GameObject EnemyBomb;
    public GameObject hero;

    public int ScoreValue = 400;

    AnimaController anima;

    /// <summary>
    /// Sprite sets are loaded by resource path in Awake, and the throw frames come from the enemy2
    /// folder.
    /// </summary>
    Sprite[] enemy1WalkSprites, enemy1KillSprites, enemy1ThrowSprites, enemy1IdleSprites, enemy1DeadSprites;

    /// <summary>
    /// Playback rates passed to the controller. The throw rate also fixes how long the throw phase
    /// lasts in Update.
    /// </summary>
    float animWalkSpeed = 12f, animKillSpeed = 10f, animThrowSpeed = 8f, animIdleSpeed = 10f, animDeadSpeed = 8f;

    float timer;

    bool isDie;


    public float atk_distance = 3f;
    public float coolTimer = 2f;

    void Awake()
    {
        hero = GameObject.FindGameObjectWithTag(Tag.Player);

        enemy1KillSprites = Resources.LoadAll<Sprite>("enemy/enemy1/kill");
        enemy1IdleSprites = Resources.LoadAll<Sprite>("enemy/enemy1/idle");
        enemy1WalkSprites = Resources.LoadAll<Sprite>("enemy/enemy1/walking");
        enemy1DeadSprites = Resources.LoadAll<Sprite>("enemy/enemy1/die");
        enemy1ThrowSprites = Resources.LoadAll<Sprite>("enemy/enemy2/throw");
    }

    /// <summary>
    /// Allows one bomb per throw cycle: Throw clears it after spawning, and the idle phase sets it
    /// again.
    /// </summary>
    bool canThrow = true;

    void Start () {

        anima = GetComponent<AnimaController>();
        playerMove = hero?.GetComponent<PlayerMove>();
    }

    /// <summary>
    /// When false, an enemy out of range idles instead of walking toward the player.
    /// </summary>
    public bool canWalk = true;

	public void Update ()
    {
        if (GameManager._instance.state == GameState.Pause)
            return;

        if (GameObject.FindGameObjectWithTag(Tag.Player) == null)
            return;
        
        // The player is looked up again every frame, so a replaced player object is followed.
        hero = GameObject.FindGameObjectWithTag(Tag.Player);
        playerMove = hero.GetComponent<PlayerMove>();
        if (isDie){
            Dead();
        }
        else
        {
            float distance = Vector3.Distance(transform.position, hero.transform.position);
            if (distance > atk_distance)
            {
                if (!canWalk)
                    state = EnemyState.IDLE;
                else
                    state = EnemyState.WALK;
            }else
            {
                timer += Time.deltaTime;
                // Throw phase length equals frame count divided by rate. For example, 16 frames at
                // 8 per second gives a 2-second throw, then idle until 2 + coolTimer seconds, when
                // the timer restarts.
                float throwTime = enemy1ThrowSprites.Length / animThrowSpeed;
                if (timer < throwTime)
                    state = EnemyState.THROW;
                else
                {
                    state = EnemyState.IDLE;
                    canThrow = true;
                }
                // The timer advances and resets only while in range, so leaving range mid-cycle
                // resumes from the same point on return.
                if (timer >= throwTime + coolTimer)
                    timer = 0;
            }

            if (transform.position.x < hero.transform.position.x)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }

        // Dead state has no case because the isDie branch above already ran Dead. KILL is not
        // assigned anywhere in this class.
        switch(state)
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
        anima.Play(enemy1IdleSprites, animIdleSpeed);
    }

    void Dead()
    {
        anima.Play(enemy1DeadSprites, animDeadSpeed);
        if (anima.index == enemy1DeadSprites.Length - 1)
        {
            Destroy(gameObject);
        }
    }

    void Throw()
    {
        anima.Play(enemy1ThrowSprites, animThrowSpeed);
        // The bomb is released while frame 7 of the throw shows, and canThrow prevents several
        // bombs while that frame stays up.
        if (anima.index == 7 && canThrow)
        {
            // The prefab's isLeft is set before Instantiate so the copy takes that direction.
            // Scale x of -1 means the player is to the right, so the bomb goes right.
            if(transform.localScale.x == -1)
                EnemyBomb.GetComponent<EnemyBomb>().isLeft = false;
            else
                EnemyBomb.GetComponent<EnemyBomb>().isLeft = true;

            Instantiate(EnemyBomb, new Vector3(throwPos.position.x, throwPos.position.y), Quaternion.identity);
            canThrow = false;
        }
    }

    void Kill()
    {
        anima.Play(enemy1KillSprites, animKillSpeed);
        // Damage is applied on every Update in which frame 1 of the kill animation is showing.
        if(anima.index == 1)
        {
            playerMove.OnDamage();
        }
    }

    void Walk()
    {
        anima.Play(enemy1WalkSprites, animWalkSpeed);
        // Moves one unit per second toward the player while facing it, with scale x of -1 meaning
        // facing right.
        if (transform.position.x < hero.transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            transform.Translate(Vector3.right * 1 * Time.deltaTime);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.Translate(Vector3.left * 1 * Time.deltaTime);
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == Tag.Bullet)
        {
            if(state != EnemyState.DEAD)
                OnDamage();
        }
    }

    /// <summary>
    /// value is not used, so any hit kills. The isDie guard stops repeat calls from adding score
    /// again.
    /// </summary>
    public void OnDamage(int value = 10)
    {
        if (isDie)
            return;
        state = EnemyState.DEAD;
        if (GameManager._instance.GetSoundSetting() == 1)
            AudioSource.PlayClipAtPoint(SoundManager.main.soundEnemyDie, transform.position);
        GameManager._instance.AddScore(ScoreValue);
        isDie = true;

    }
}
