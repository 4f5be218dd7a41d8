/*
 * Cycles the player's body sprite at animSpeed frames per second through one of five arrays, the
 * one that bodyStatus picks. Start caches each array's length. Update then advances one shared
 * index on a timer and wraps it by the current array's cached length. A change of bodyStatus
 * therefore keeps the running index, wrapped to the new array, unless SetIndexToZero is called.
 * Arrays replaced after Start need SetLenght to refresh the cached lengths.
 */
using UnityEngine;

/// <summary>
/// Plays the player's body frames on its SpriteRenderer: the array that bodyStatus selects.
/// </summary>
public class PlayerGround : MonoBehaviour {

    public Sprite[] spBody_Hor_Idle;
    public Sprite[] spBody_Hor_Shoot;
    public Sprite[] spBody_Hor_Throw;
    public Sprite[] spBody_Up_Idle;
    public Sprite[] spBody_Up_Shoot;
    public BodyStatus bodyStatus = BodyStatus.Hor_Idle;
    public float animSpeed = 10f;

    int index;
    float timer;
    int[] lengths;

    void Start()
    {
        SetLenght();
    }

    void Update()
    {
        int body = Body();
        timer += Time.deltaTime;
        // At animSpeed 10 a frame lasts 0.1 s; subtracting keeps the remainder, so a 0.13 s total
        // leaves 0.03 toward the next frame.
        if (timer >= 1f / animSpeed)
        {
            timer -= 1f / animSpeed;
            index++;
        }
        // Every array needs at least one frame: a cached length of 0 makes this modulo throw a
        // division by zero.
        index %= lengths[body];
        GetComponent<SpriteRenderer>().sprite = Bodies()[body][index];
    }

    Sprite[][] Bodies()
    {
        // The order here must match the numbers that Body returns, 0 for Hor_Idle through 4 for
        // Up_Shoot.
        return new Sprite[][] { spBody_Hor_Idle, spBody_Hor_Shoot, spBody_Hor_Throw, spBody_Up_Idle, spBody_Up_Shoot };
    }

    int Body()
    {
        switch (bodyStatus)
        {
            case BodyStatus.Hor_Shoot:
                return 1;
            case BodyStatus.Hor_Throw:
                return 2;
            case BodyStatus.Up_Idle:
                return 3;
            case BodyStatus.Up_Shoot:
                return 4;
            default:
                return 0;
        }
    }

    public void SetIndexToZero()
    {
        index = 0;
        timer = 0;
    }

    public void SetLenght()
    {
        Sprite[][] bodies = Bodies();
        lengths = new int[bodies.Length];
        for (int i = 0; i < bodies.Length; i++)
            lengths[i] = bodies[i].Length;
    }
}
