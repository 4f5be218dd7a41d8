using UnityEngine;

/// <summary>
/// Plays an array of sprites on this object's SpriteRenderer, looping. A different array starts
/// again from frame 0; index is the frame shown.
/// </summary>
public class AnimaController : MonoBehaviour {

    public int index;
    Sprite[] frames;
    float timer;

    public void Play(Sprite[] sprites, float fps)
    {
        if (sprites != frames)
        {
            frames = sprites;
            index = 0;
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
            if (timer >= 1f / fps)
            {
                timer -= 1f / fps;
                index = (index + 1) % frames.Length;
            }
        }
        GetComponent<SpriteRenderer>().sprite = frames[index];
    }
}
