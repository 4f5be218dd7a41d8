/*
 * Drives a sprite enemy that loops its talk animation until a bullet hits it. It then plays a
 * mirrored death animation and destroys itself on that animation's last frame.
 */
using UnityEngine;

public class Enemy_talk : MonoBehaviour {

    private AnimaController anim;
    public Sprite[] anim_talk;
    public Sprite[] anim_die;

    private bool isDie;
    public int addScore = 600;

    void Start () {
        anim = GetComponent<AnimaController>();

        // The death frames are loaded from resources here, replacing whatever array the inspector
        // assigned.
        anim_die = Resources.LoadAll<Sprite>("enemy/enemy1/die");
    }

    void Update () {

        if(isDie)
        {
            transform.localScale = new Vector3(-1,1,1);
            anim.Play(anim_die, 15);
            if(anim.index == anim_die.Length - 1)
            Destroy(gameObject);
        }
        else
        {
            anim.Play(anim_talk, 15);
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Bullet)
        {
            OnDamage();
        }
    }

    public void OnDamage()
    {
        // The isDie guard makes repeat hits award score and play the death sound only once.
        if (isDie)
            return;
        isDie = true;
        GameManager._instance.AddScore(addScore);

        if (GameManager._instance.GetSoundSetting() == 1)
            AudioSource.PlayClipAtPoint(SoundManager.main.soundEnemyDie, transform.position);

    }
}
