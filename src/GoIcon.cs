using System.Collections;
using UnityEngine;

/// <summary>
/// The GO sign: ShowIcon shows it for showTime seconds.
/// </summary>
public class GoIcon : MonoBehaviour {

    public static GoIcon go;
    public float showTime = 3f;

    void Awake()
    {
        go = this;
        GetComponent<SpriteRenderer>().enabled = false;
    }

    public void ShowIcon()
    {
        StartCoroutine(Show());
    }

    IEnumerator Show()
    {
        GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(showTime);
        GetComponent<SpriteRenderer>().enabled = false;
    }
}
