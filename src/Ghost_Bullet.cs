/*
 * Moves a falling projectile downward each frame and destroys it when it hits the ground, or when
 * it hits the player after damaging them.
 */
using UnityEngine;

public class Ghost_Bullet : MonoBehaviour {
    public float FallSpeed = 10f;

    // Use this for initialization
    void Start () {
        if (GameManager._instance.GetSoundSetting() == 1)
            AudioSource.PlayClipAtPoint(SoundManager.main.soundBoomMoving, new Vector3(0,0,0));
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 pos = transform.localPosition;
        // Each frame it moves FallSpeed times deltaTime times 0.01 of the way toward a point 20
        // units below. At the default of 10, that is a constant 2 units per second.
        transform.localPosition = Vector3.Lerp(pos, new Vector3(pos.x, pos.y - 20, pos.z), FallSpeed * Time.deltaTime * 0.01f);
	}

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Player)
        {
            collision.gameObject.GetComponent<PlayerMove>().OnDamage();
			Destroy(gameObject);
        }else if(collision.gameObject.tag == Tag.Ground)
        {
            Destroy(gameObject);
        }
    }
}
