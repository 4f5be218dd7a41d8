using UnityEngine;

/// <summary>
/// The level's clock in minutes and seconds, counting down from the time set in the scene to 0:00.
/// </summary>
public class TimerManager : MonoBehaviour {

    public static TimerManager main;
    public int t_m = 3;
    public int t_s = 0;
    float timer;

    void Awake()
    {
        main = this;
    }

    void Update()
    {
        if (t_m <= 0 && t_s <= 0)
            return;
        timer += Time.deltaTime;
        if (timer >= 1f)
        {
            timer -= 1f;
            if (t_s > 0)
            {
                t_s--;
            }
            else
            {
                t_m--;
                t_s = 59;
            }
        }
    }
}
