// A small replacement for NGUI (only what this game uses); it is not NGUI itself.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float value;
}
