using UnityEngine;

/// <summary>
/// Enemy_throw's bomb: thrown left or right in an arc (its Rigidbody falls under gravity), hurts
/// the player it hits, and is gone on the player or the ground.
/// </summary>
public class EnemyBomb : MonoBehaviour {

    public bool isLeft = true;
    public float speed = 2f;
    public float upSpeed = 4f;

    void Start()
    {
        rigidbody.useGravity = true;
        rigidbody.velocity = new Vector3(isLeft ? -speed : speed, upSpeed, 0);
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Player)
            collision.gameObject.GetComponent<PlayerMove>().OnDamage();
        if (collision.gameObject.tag == Tag.Player || collision.gameObject.tag == Tag.Ground)
            Destroy(gameObject);
    }
}
