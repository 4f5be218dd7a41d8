// A small replacement for NGUI (only what this game uses); it is not NGUI itself.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;

    // Toggle means "not played yet"; Forward and Reverse act as a multiplier of the time step.
    public AnimationOrTween.Direction direction = AnimationOrTween.Direction.Toggle;

    float factor = 0f;

    public void PlayForward()
    {
        direction = AnimationOrTween.Direction.Forward;
    }

    public void PlayReverse()
    {
        direction = AnimationOrTween.Direction.Reverse;
    }

    void Update()
    {
        if (direction == AnimationOrTween.Direction.Toggle) return;

        // Unscaled time, so the tween still runs while the game is paused with timeScale 0.
        float next;
        if (duration > 0f)
            next = Mathf.Clamp01(factor + (int)direction * Time.unscaledDeltaTime / duration);
        else
            next = direction == AnimationOrTween.Direction.Forward ? 1f : 0f;

        if (next != factor)
        {
            factor = next;
            transform.localPosition = Vector3.Lerp(from, to, factor);
        }
    }
}
