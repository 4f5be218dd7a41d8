/*
 * Moves an enemy back and forth along x between its start position and 3 units to the right, at 1
 * unit per second, while playing a walk loop. A bullet hit switches it to a death animation, which
 * destroys the object on its last frame.
 */
using UnityEngine;

public class Enemy_Walk : MonoBehaviour
{
    //动画播放
    private AnimaController animator;
    public State state;
    public Sprite[] anima_walk;
    public Sprite[] anima_die;
    private bool isDie;
    public int addScore = 400;
    private bool isLeft;
    private Vector3 startPos;
    void Start()
    {
        animator = GetComponent<AnimaController>();
        // The start position anchors the patrol range. isLeft starts false, so the first leg goes
        // right.
        startPos = transform.position;

    }
    void Update()
    {
        if (isDie)
        {
            animator.Play(anima_die, 10);
            if (animator.index == anima_die.Length - 1)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (state == State.WALK)
            {
                animator.Play(anima_walk, 10f);
                // The x scale is 1 when moving left and -1 when moving right, which mirrors the
                // sprite to match the direction of travel.
                if (isLeft == true)
                {
                    transform.localScale = new Vector3(1f, 1f, 1f);
                    transform.Translate(Vector3.left * Time.deltaTime * 1f);
                }
                else
                {
                    transform.localScale = new Vector3(-1f, 1f, 1f);
                    transform.Translate(Vector3.right * Time.deltaTime * 1f);
                }
                // The bounds are checked after moving, so the enemy can overshoot by one step
                // before it turns.
                if (transform.position.x > startPos.x + 3)
                {
                    isLeft = true;
                }
                if (transform.position.x < startPos.x)
                {
                    isLeft = false;
                }
            }
        }
    }
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Bullet)
            OnDamage();
    }
    public void OnDamage()
    {
        // Hits after death add no score or sound.
        if (isDie == true)
        {
            return;
        }
        state = State.DIE;
        if (GameManager._instance.GetSoundSetting() == 1)
            AudioSource.PlayClipAtPoint(SoundManager.main.soundEnemyDie, transform.position);
        GameManager._instance.AddScore(addScore);
        isDie = true;
    }
    public enum State
    {
        WALK,
        DIE
    }
}
