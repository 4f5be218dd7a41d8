/*
 * Handles the main menu buttons and the music toggle, sending rate, exit and share requests to the
 * Android host.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public AudioSource music;
    public UIButton button_music;

    void Awake()
    {
        MessageToJava.StartToJava ();
    }

    void Start()
    {
        // Resets to sound on at every menu start, so OnChangeMusic's first press always stops the
        // music.
        PlayerPrefs.SetInt ("sound", 1);
    }

    //音乐
    public void OnChangeMusic()
    {
        int soundOpen=PlayerPrefs.GetInt("sound");
        if(soundOpen==1)
        {
            music.Stop();
            button_music.normalSprite="声音2";
            PlayerPrefs.SetInt("sound",0);
        }
        else
        {
            music.Play();
            button_music.normalSprite="声音";
            PlayerPrefs.SetInt("sound",1);
        }
    }

    //开始
    public void OnPlayButton()
    {
        Application.LoadLevel ("Select");
    }

    //评分
    public void OnRateButton()
    {
        MessageToJava.RateToJava ();
    }

    //退出
    public void OnExitButton()
    {
        MessageToJava.ExitToJava ();
    }

    //分享
    public void OnShareButton()
    {
        MessageToJava.ShareToJava ();
    }
}
