/*
 * Runs a boss that first slides down into view, then cycles through randomly rolled states (hover,
 * laser sweep, fixed flight path) until it is destroyed. Update plays the entry tween until its
 * completion sets isStart. After that it runs the current state each frame and rolls a new one
 * whenever the previous period, randStateRate seconds, has ended. The roll weights shift toward
 * FOLLOW as HP falls. Bullet hits go through OnDamage, which ignores damage while fans remain.
 * OnDamage also updates the HP bar and, on death, advances MainCamera's end point.
 */
using UnityEngine;
using DG.Tweening;

public class Boss1 : MonoBehaviour {

    public static Boss1 share;
    public enum boss1State
    {
        IDLE,
        ATK,
        FOLLOW,
        DIE
    }

    public int addScore = 10000;    //+10000
    public float HP = 5000;
    /// <summary>
    /// Set in Start from the inspector HP; every HP threshold and the bar fraction are ratios of
    /// it.
    /// </summary>
    public float startHP;

    public boss1State state = boss1State.IDLE;  //状态机
    float speedFly = 1;
    bool isDie = false;
    bool isRandState = false;
    bool isFollow = false;
    bool isLeft;
    bool isRandDirct = false;
    /// <summary>
    /// While this is above zero, hits do nothing and the contact damage in Update is off.
    /// </summary>
    public int fanCount = 2;
    public bool isStart = false;

    /// <summary>
    /// Seconds the current state lasts; OnRandState sets it to 3, 8 or 6, and Attack passes it to
    /// the fans as laser time.
    /// </summary>
    public float randStateRate = 3;
    float timer_randState = 0;
    Tween tween_idle;
    Tween tween_start;
    Sequence tween_follow;

    public Sprite deadSprite;
    public GameObject fireGameObject;
    UISlider bossHpBar;

    void Awake()
    {
        share = this;
        // A scene object named boss_HP with a UISlider must exist when this runs.
        bossHpBar = GameObject.Find("boss_HP").GetComponent<UISlider>();
    }


	// Use this for initialization
	void Start () {
        startHP = HP;
        createTween();
        isStart = false;

	}

    void ToStart()
    {
        isStart = true;
    }

    void createTween()
    {
        // Endless yoyo between the current local y and -0.5, 1s each way; auto-kill is off so Idle
        // can Play it again after other states Pause it.
        tween_idle = transform.DOLocalMoveY(-0.5f, 1f);
        tween_idle.SetAutoKill(false);
        tween_idle.SetLoops(-1, LoopType.Yoyo);
        tween_idle.SetEase(Ease.Linear);
        tween_idle.Pause();
        
        // Target is 2.5 below the world y read now, reached in 3s; completion unlocks the state
        // machine and damage.
        tween_start = transform.DOLocalMoveY(transform.position.y - 2.5f, 3f);
        tween_start.OnComplete(ToStart);
        tween_start.Pause();
    }
	
	// Update is called once per frame
	void Update () {
        //给敌人hp控制位置
        bossHpBar.transform.localPosition = new Vector3(-115, 267, 0);
        if(!isStart)
        {
            tween_start.Play();
            return;
        }
        else
        {
            // Runs before any roll, so the first frame after the entry uses the initial IDLE.
            OnState();
        }

        if(isDie)
        {
        }
        else
        {
            if(!isRandState)
            {
                // Example with startHP 5000: above 2500 the weights are 30/50/20; from 1000 to
                // 2500 they are 1/50/49 and speedFly becomes 2 or 3, because the integer
                // Random.Range excludes its max; below 1000 they are 1/20/70 with speed 3 or 4.
                if (HP > startHP * 0.5f)
                {
                    OnRandState(30, 50, 20);
                }
                else if (HP >= startHP * 0.2f && HP <= startHP * 0.5f)
                {
                    OnRandState(1, 50, 49);
                    speedFly = Random.Range(2, 4);
                }
                else
                {
                    OnRandState(1, 20, 70);
                    speedFly = Random.Range(3, 5);
                }
                isRandState = true;
            }
            if (fanCount <= 0)
            {
                // Every Player-tagged collider within radius 1 gets OnDamage each frame, so damage
                // repeats while the two overlap.
                Collider[] colliders = Physics.OverlapSphere(transform.position, 1.0f);
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i].tag == Tag.Player)
                    {
                        colliders[i].SendMessage("OnDamage");
                    }
                }        
            }

        }
        if(isRandState)
        {
            timer_randState += Time.deltaTime;
            if(timer_randState > randStateRate)
            {
                // Clearing these makes the next frame reroll the state, rebuild the follow path
                // and repick the attack direction.
                isRandState = false;
                isFollow = false;
                isRandDirct = false;
                timer_randState = 0;
            }
        }
	}

    //状态
    void OnState()
    {
        switch(state)
        {
            case boss1State.IDLE:
                Idle();
                break;
            case boss1State.ATK:
                Attack();
                break;
            case boss1State.FOLLOW:
                Follow();
                break;
            case boss1State.DIE:
                break;
            default:
                break;
        }
    }

    //静止
    void Idle()
    {
        tween_idle.Play();
        tween_follow.Pause();
        transform.Find("Alife/fan_left").GetComponent<Fan>().SetLaser(false, 8);
        transform.Find("Alife/fan_right").GetComponent<Fan>().SetLaser(false, 8);
    }
    //攻击
    void Attack()
    {
        tween_idle.Pause();
        tween_follow.Pause();
        transform.Find("Alife/fan_left").GetComponent<Fan>().SetLaser(true, randStateRate);
        transform.Find("Alife/fan_right").GetComponent<Fan>().SetLaser(true, randStateRate);
        // Uses the direction from the previous frame, so the first attack frame keeps the last
        // attack's direction.
        if (isLeft)
            transform.Translate(Vector3.left * speedFly * Time.deltaTime);
        else
            transform.Translate(Vector3.right * speedFly * Time.deltaTime);
        if (!isRandDirct)
        {
            if (Random.Range(0, 2) == 1)
            {
                isLeft = true;
            }
            else
                isLeft = false;
            isRandDirct = true;
        }
        // Reverses 3.5 units either side of the camera x, so the boss sweeps across the view.
        if (transform.position.x > Camera.main.transform.position.x + 3.5f)
        {
            isLeft = true;
        }
        if (transform.position.x < Camera.main.transform.position.x - 3.5f)
        {
            isLeft = false;
        }

    }
    //跟随
    void Follow()
    {
        tween_idle.Pause();
        if (transform.Find("Alife/fan_left").gameObject != null || transform.Find("Alife/fan_right").gameObject != null)
        {
            transform.Find("Alife/fan_left").GetComponent<Fan>().SetLaser(false, 8);
            transform.Find("Alife/fan_right").GetComponent<Fan>().SetLaser(false, 8);
        }
        if (!isFollow)
        {
            // Fixed world-space path of five 1s moves with four 0.1s pauses, 5.4s in all, which
            // fits inside the 6s FOLLOW period.
            tween_follow = DOTween.Sequence();

            tween_follow.Append(transform.DOMoveX(19.8f, 1));
            tween_follow.AppendInterval(0.1f);
            tween_follow.Append(transform.DOMoveY(-1, 1));
            tween_follow.AppendInterval(0.1f);
            tween_follow.Append(transform.DOMoveX(9, 1));
            tween_follow.AppendInterval(0.1f);
            tween_follow.Append(transform.DOMoveY(0.43f, 1));
            tween_follow.AppendInterval(0.1f);
            tween_follow.Append(transform.DOMoveX(16.3f, 1));

            tween_follow.Pause();
            if (isDie) return;
            tween_follow.Play();
            isFollow = true;
        }

        Collider[] colliders = Physics.OverlapSphere(transform.position, 1.0f);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].tag == Tag.Player)
            {
                colliders[i].SendMessage("OnDamage");
            }
        }        
    }

    //随机状态
    void OnRandState(int idle  = 20, int atk = 50, int follow = 30)
    {
        // Integer Random.Range(0,101) gives 0 to 100, 101 outcomes. With the defaults, 0-19 is
        // IDLE, 20-69 is ATK and 70-100 is FOLLOW, so FOLLOW takes whatever the first two bands
        // leave.
        int roll = Random.Range(0,101);
        if(roll >= 0 && roll < idle)
        {
            state = boss1State.IDLE;
            randStateRate = 3;
        }   //Idle  20%
        else if(roll >= idle && roll < atk + idle)
        {
            state = boss1State.ATK;
            randStateRate = 8;
        }    //Attack  50%
        else
        {
            state = boss1State.FOLLOW;
            randStateRate = 6;
        }   //Follow 30%
    }
    //碰撞
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == Tag.Bullet)
        {
            OnDamage();
        }
    }

    //伤害
    public void OnDamage(int value = 20)
    {
        // Hits are ignored before the entry ends, after death, and while any fan remains.
        if (!isStart)
            return;
        if (isDie || fanCount > 0)
            return;
        // Example with startHP 5000 and 20 per hit: above 1000 the live parts flash; from 1000
        // down to just above 500 the damaged sprite replaces them; at 500 or below only it
        // flashes. Death comes on the first hit that finds HP already at or below 0.
        if (HP > startHP * 0.2f)
        {
            HP -= value;
            red(0);
        }      
        else if (HP > startHP * 0.1f && HP <= startHP * 0.2f)
        {
            HP -= value;
            red(1);

            transform.Find("Alife").gameObject.SetActive(false);
            transform.Find("dead").GetComponent<SpriteRenderer>().enabled = true;
        }
        else if (HP > 0f && HP <= startHP * 0.1f)
        {
            HP -= value;
            red(1);
        }
        else
        {
            isDie = true;
            state = boss1State.DIE;
            Instantiate(fireGameObject, transform.position, Quaternion.identity);
            transform.Find("dead").GetComponent<SpriteRenderer>().sprite = deadSprite;
            Destroy(gameObject);
            MainCamera.main.UpdateEndPos();
        }
        // Also runs after the death branch, leaving the bar at 0 or below.
        bossHpBar.value = HP / startHP;
    }

    void red(int n = 0)
    {
        // Each flash is 0.2s to red, a 0.01s hold, then 0.2s back to white; it runs independently
        // per sprite.
        if (n == 0)
        {
            for (int i = 0; i < transform.Find("Alife").childCount; i++)
            {
                Sequence red = DOTween.Sequence();
                red.Append(transform.Find("Alife").GetChild(i).GetComponent<SpriteRenderer>().DOColor(Color.red, 0.2f));
                red.AppendInterval(0.01f);
                red.Append(transform.Find("Alife").GetChild(i).GetComponent<SpriteRenderer>().DOColor(Color.white, 0.2f));
            }
        }
        else
        {
            Sequence red = DOTween.Sequence();
            red.Append(transform.Find("dead").GetComponent<SpriteRenderer>().DOColor(Color.red, 0.2f));
            red.AppendInterval(0.01f);
            red.Append(transform.Find("dead").GetComponent<SpriteRenderer>().DOColor(Color.white, 0.2f));
        }

    }

}
