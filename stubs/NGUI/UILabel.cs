// A small replacement for NGUI (only what this game uses); it is not NGUI itself.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}
