/*
 * Drives the menu and stage-select scenes through the Game and Host helpers, then checks the
 * recorded Android calls, the "sound" preference and the music button's sprite. Every test reads
 * static state such as Host.androidCalls, Host.errors and PlayerPrefs, so test parallelization is
 * turned off for the assembly.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    [Fact]
    public void MenuStartsAndTogglesMusic()
    {
        Game.Open(0);
        Host.Step();
        // Opening scene 0 and stepping once records exactly one start call and leaves sound set to
        // 1.
        Assert.Equal(new[] { "startv(0)" }, Host.androidCalls);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Menu menu = GameObject.Find("Menu").GetComponent<Menu>();
        // Each call flips music: the first stops playback, swaps the sprite and stores 0, and the
        // second restores all three.
        menu.OnChangeMusic();
        Assert.False(menu.music.isPlaying);
        Assert.Equal("声音2", menu.button_music.normalSprite);
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        menu.OnChangeMusic();
        Assert.True(menu.music.isPlaying);
        Assert.Equal("声音", menu.button_music.normalSprite);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
    }

    [Fact]
    public void MenuButtonsPlayAndCallAndroidOnlyOnAndroid()
    {
        Game.Open(0);
        Host.Step();
        Menu menu = GameObject.Find("Menu").GetComponent<Menu>();
        menu.OnRateButton();
        menu.OnShareButton();
        menu.OnExitButton();
        // Switching to LinuxPlayer makes the second round of button presses add nothing to the
        // recorded calls.
        Host.SetPlatform(RuntimePlatform.LinuxPlayer);
        menu.OnRateButton();
        menu.OnShareButton();
        menu.OnExitButton();
        Assert.Equal(new[] { "startv(0)", "ratev(1)", "sharev(1)", "exitv(1)" }, Host.androidCalls);
        // The play button takes effect on the next step, which loads level 1 containing
        // StageSelect.
        menu.OnPlayButton();
        Host.Step();
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(GameObject.Find("StageSelect"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void StageSelectMoreGameCallsAndroid()
    {
        Game.Open(1);
        Host.Step();
        GameObject.Find("StageSelect").GetComponent<StageSelect>().MoreGame();
        Assert.Equal(new[] { "moreGamev(1)" }, Host.androidCalls);
        Assert.Empty(Host.errors);
    }
}
