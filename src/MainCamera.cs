/*
 * Eases the camera right after the player, stops it 4 units short of the current end point, and
 * keeps the player within 3.6 units right of it. Boss1 calls UpdateEndPos to move the end point to
 * the next entry in pos.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MainCamera : MonoBehaviour
{
    public static MainCamera main;
    Transform player;
    public GameObject endPoint;
    AudioSource bgMusic;
    public Vector3[] pos;
    public int curPosIndex;
    float xVelocity = 0f;
    public float offsetPosX = 1f;

    // Use this for initialization
    void Awake()
    {
        player = GameObject.FindGameObjectWithTag (Tag.Player).transform;
        bgMusic = GetComponent<AudioSource> ();
        bgMusic.playOnAwake = false;
        // pos must have an entry for curPosIndex here and after each increment in UpdateEndPos.
        endPoint.transform.position = pos [curPosIndex];
        main = this;
    }

    void Start()
    {
        bgMusic.clip = SoundManager.main.soundBg;
        bgMusic.loop = true;
        if (GameManager._instance.GetSoundSetting() == 1)
            StartCoroutine(playForWait());
    }


    IEnumerator playForWait()
    {
        yield return new WaitForSeconds (2f);
        bgMusic.Play ();
    }

    public void UpdateEndPos()
    {
        curPosIndex++;
        endPoint.transform.position = pos [curPosIndex];
        GoIcon.go.ShowIcon ();
    }

    void FixedUpdate()
    {
        if (GameObject.FindGameObjectWithTag (Tag.Player) == null)
            return;
        else
            player = GameObject.FindGameObjectWithTag (Tag.Player).transform;

        if (player == null)
            return;

        //用角色位置与出场位置计算
        if (player.transform.position.x > transform.position.x - offsetPosX)
        {
            //插值(当前位置，目标位置，速率)
            float curX = Mathf.SmoothDamp (transform.position.x, player.transform.position.x + offsetPosX, ref xVelocity, 0.4f);
            Vector3 tmp = transform.localPosition;
            transform.localPosition = new Vector3 (curX, tmp.y, tmp.z);
        }
        if (endPoint.transform.position.x - transform.position.x <= 4)
        {
            //改变位置并获取改变后的位置信息
            Vector3 tmp = transform.position;
            transform.position = new Vector3 (endPoint.transform.position.x - 4, tmp.y, tmp.z);
        }
        // The player's x is set from the camera's world x, so the player cannot get ahead of the
        // view.
        if (player.position.x >= transform.position.x + 3.6f)
        {
            Vector3 tmp = transform.position;
            player.transform.localPosition = new Vector3 (tmp.x + 3.6f, player.localPosition.y, player.localPosition.z);
        }
    }
}
