using UnityEngine;

/// <summary>
/// Enemy_flower's shot: flies the way shootDir says, hurts the player it hits, and is gone on the
/// player or the ground.
/// </summary>
public class EnemyBulletFlower : MonoBehaviour {

    public enum ShootDirction
    {
        Hor,
        Left_Down,
        Left_Up
    }

    public ShootDirction shootDir;
    public float speed = 3f;

    void Update()
    {
        Vector3 dir = Vector3.left;
        if (shootDir == ShootDirction.Left_Down)
            dir = new Vector3(-0.7f, -0.7f, 0);
        else if (shootDir == ShootDirction.Left_Up)
            dir = new Vector3(-0.7f, 0.7f, 0);
        transform.Translate(dir * speed * Time.deltaTime);
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Player)
            collision.gameObject.GetComponent<PlayerMove>().OnDamage();
        if (collision.gameObject.tag == Tag.Player || collision.gameObject.tag == Tag.Ground)
            Destroy(gameObject);
    }
}
