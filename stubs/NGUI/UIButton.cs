// A small replacement for NGUI (only what this game uses); it is not NGUI itself.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public string normalSprite;
}
