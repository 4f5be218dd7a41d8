using UnityEngine;

/// <summary>
/// Enemy_WC's shot: flies left or right, hurts the player it hits, and is gone on the player or the
/// ground.
/// </summary>
public class WC_Bullet : MonoBehaviour {

    public bool isLeft = true;
    public float speed = 3f;

    void Update()
    {
        transform.Translate((isLeft ? Vector3.left : Vector3.right) * speed * Time.deltaTime);
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Player)
            collision.gameObject.GetComponent<PlayerMove>().OnDamage();
        if (collision.gameObject.tag == Tag.Player || collision.gameObject.tag == Tag.Ground)
            Destroy(gameObject);
    }
}
