/*
 * Static bridge to the Android host. Each method works only on Android, where it fetches the
 * current activity from UnityPlayer and calls a named Java method with one int. On other platforms
 * the calls do nothing, except that StartToJava still logs. Every call creates new Java handles;
 * nothing is cached.
 */
using UnityEngine;
//Android与Unity通讯
public class MessageToJava
{
    public static void GameOverToJava()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The method name and the int argument must match a method on the activity.
            jo.Call("gameOverv", 1);
            //调用Android自己写好的方法
        }
    }

    public static void PauseToJava()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("pausev", 1);
            //调用Android自己写好的方法
        }
    }

    public static void RestartToJava()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("restartv", 1);
            //调用Android自己写好的方法
        }
    }

    public static void PassToJava()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("passv", 1);
            //调用Android自己写好的方法
        }
    }

    public static void MoreGameToJava()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("moreGamev", 1);
            //调用Android自己写好的方法
        }
    }

    public static void StartToJava()
    {
        Debug.Log("startiv");
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // This call alone passes 0; every other one passes 1.
            jo.Call("startv", 0);
            //调用Android自己写好的方法
        }


    }
    //这两个方法与Java中对应的方法名称，参数必须保持一致

    public static void ExitToJava()
    {

        // Reached from Menu's exit button.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("exitv", 1);
            //调用Android自己写好的方法
        }


    }

    /// <summary>
    /// Reached from Menu's rate button.
    /// </summary>
    public static void RateToJava()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ratev", 1);
            //调用Android自己写好的方法
        }


    }


    /// <summary>
    /// Reached from Menu's share button.
    /// </summary>
    public static void ShareToJava()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("sharev", 1);
            //调用Android自己写好的方法
        }


    }
}
