using UnityEngine;

/// <summary>
/// One of the boss's fans. SetLaser turns its laser on for at most the given seconds from the call
/// (the boss calls it every frame it attacks, so each attack lights it), or off; the laser hurts
/// the player it reaches below. A player's bullet breaks the fan: it stays in place
/// with its laser off, and the boss has one fan fewer.
/// </summary>
public class Fan : MonoBehaviour {

    public GameObject laser;
    public float laserLength = 10f;
    bool isBroken;
    bool isOn;
    float timer;
    float laserTime;

    public void SetLaser(bool on, float time)
    {
        timer = 0;
        isOn = on && !isBroken;
        laserTime = time;
    }

    void Update()
    {
        if (isOn)
            timer += Time.deltaTime;
        bool shining = isOn && timer < laserTime;
        laser.SetActive(shining);
        RaycastHit hit;
        if (shining && Physics.Raycast(transform.position, Vector3.down, out hit, laserLength, ~0) && hit.collider.tag == Tag.Player)
            hit.collider.SendMessage("OnDamage");
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tag.Bullet && !isBroken)
        {
            isBroken = true;
            isOn = false;
            Boss1.share.fanCount--;
        }
    }
}
