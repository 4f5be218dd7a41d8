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
        Assert.Equal(new[] { "startv(0)" }, Host.androidCalls);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Menu menu = GameObject.Find("Menu").GetComponent<Menu>();
        menu.OnChangeMusic();
        Assert.False(menu.music.isPlaying);
        Assert.Equal("声音2", menu.button_music.normalSprite);
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        menu.OnChangeMusic();
        Assert.True(menu.music.isPlaying);
        Assert.Equal("声音", menu.button_music.normalSprite);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
    }
}
