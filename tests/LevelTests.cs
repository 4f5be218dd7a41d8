/*
 * Drives whole-level behaviour in level 2: pausing and resuming, the win and mission panels, exit,
 * retry and menu loads, score carried across a reload, next-level bookkeeping, the camera and its
 * end point, enemy waves, the falling-bomb event, and the fish with the countdown clock. Panels
 * are checked by their local position, which is zero when shown, and platform calls are checked
 * through Host.androidCalls. Most tests start from Game.Quiet; the pause, score, camera and wave
 * tests open the full level and use or remove the wave themselves.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Null once no object named wave is found, which is how the wave test sees that the wave has
    /// been cleared.
    /// </summary>
    static Transform Wave => GameObject.Find("wave")?.transform;
    static Vector3 At(string name) => GameObject.Find(name).transform.localPosition;
    static bool GoShown => GameObject.Find("GoIcon").GetComponent<SpriteRenderer>().enabled;

    // Puts the player at x with the camera beside it and the end point further on.
    static void Put(float x)
    {
        GameObject.Find("endPoint").transform.position = new Vector3(x + 10, 0, 0);
        Camera.main.transform.position = new Vector3(x, 0, 0);
        Game.Player.transform.position = new Vector3(x, -0.5f, 0);
    }

    [Fact]
    public void PauseStopsEnemiesAndTweensUntilResume()
    {
        Game.Open(2);
        Host.Run(1.5f);
        Transform enemy = Wave.GetChild(0);
        Transform box = Scenes.Make("box").transform;
        // A DOTween move of 10 units over 5 s, used to check that tweens also freeze while paused.
        box.DOMoveX(10, 5);
        GameObject btPause = GameObject.Find("bt_pause");
        GameManager._instance.OnPuseMenuButton();
        // One step lets the pause take hold before positions are recorded.
        Host.Step();
        Vector3 enemyAt = enemy.position, boxAt = box.position;
        Host.Run(0.5f);
        Assert.Equal(Vector3.zero, At("pauseWindow"));
        Assert.Equal(GameState.Pause, GameManager._instance.state);
        Assert.Equal(0, Time.timeScale);
        Assert.False(btPause.activeSelf);
        Assert.Equal(new[] { "pausev(1)" }, Host.androidCalls);
        Assert.Equal(enemyAt, enemy.position);
        Assert.Equal(boxAt, box.position);
        GameManager._instance.OnResumeButton();
        Host.Run(0.5f);
        // Resuming sends the window back up to local y 800.
        Assert.Equal(new Vector3(0, 800, 0), At("pauseWindow"));
        Assert.Equal(GameState.Game, GameManager._instance.state);
        Assert.Equal(1, Time.timeScale);
        Assert.True(btPause.activeSelf);
        Assert.NotEqual(enemyAt, enemy.position);
        Assert.NotEqual(boxAt, box.position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void GameWinCountsUpToTheScoreExactlyThenShowsOk()
    {
        Game.Quiet();
        GameManager._instance.AddScore(1000);
        GameManager._instance.OnGameWin();
        Transform win = GameObject.Find("GameWin").transform;
        UILabel count = win.Find("scoreCur").GetComponent<UILabel>();
        // At 0.45 s the panel is in place but the count is still 0. Half a second later it is
        // part-way, and after another second it has stopped and shows ok.
        Host.Run(0.45f);
        Assert.Equal(Vector3.zero, win.localPosition);
        Assert.Equal(GameState.Win, GameManager._instance.state);
        Assert.Equal(new[] { "passv(1)" }, Host.androidCalls);
        Assert.Equal("0", count.text);
        Host.Run(0.5f);
        Assert.InRange(int.Parse(count.text), 1, 999);
        Assert.False(win.Find("ok").gameObject.activeSelf);
        Host.Run(1);
        // 1000 steps by 16, so it must stop at 1000, not 1008
        Assert.Equal("1000", count.text);
        Assert.True(win.Find("ok").gameObject.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void MissionMenuTweensInAndCallsPass()
    {
        Game.Quiet();
        GameManager._instance.OnShowMissionMenu();
        Host.Run(0.4f);
        Assert.Equal(Vector3.zero, At("missionMenu"));
        Assert.Equal(new[] { "passv(1)" }, Host.androidCalls);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ExitQuitsTryAgainReloadsAndMenuLoadsTheMenu()
    {
        Game.Quiet();
        GameManager level = GameManager._instance;
        level.AddScore(500);
        level.OnExit();
        // Exit sets the host's quit flag and clears the stored score.
        Assert.True(Host.quit);
        Assert.Equal(0, InfoManager._instance.score);
        level.AddScore(500);
        level.OnPuseMenuButton();
        level.OnTryAgin();
        Assert.Equal(0, InfoManager._instance.score);
        Assert.True(level.bt_pause.activeSelf);
        Assert.Equal("restartv(1)", Host.androidCalls[^1]);
        // The reload happens on the next step: until then the same manager is current, and after
        // it a new one runs level 2.
        Assert.Same(level, GameManager._instance);
        Host.Step();
        Assert.NotSame(level, GameManager._instance);
        Assert.Equal(2, Application.loadedLevel);
        // Menu loads scene 0, which holds the Menu object.
        GameManager._instance.OnMenu();
        Host.Step();
        Assert.Equal(0, Application.loadedLevel);
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ScoreShowsOnTheHudWithAPopupAndCarriesToTheNextLoad()
    {
        Game.Open(2);
        Host.Run(1.5f);
        // The first wave enemy, shot 1.5 s in, scores 400.
        Scenes.Shoot(Wave.GetChild(0));
        Host.Step(3);
        Assert.Equal("400", Game.Score);
        // Adds 600 to the HUD total and spawns a popup labelled with the 600 alone.
        GameManager._instance.ShowScoreMessage(600, Vector3.zero);
        Assert.Equal("1000", Game.Score);
        Assert.Equal("600", GameObject.Find("scoreShow(Clone)").GetComponent<UILabel>().text);
        // After level 2 is reloaded the HUD still shows 1000, and further scores add on from
        // there.
        Application.LoadLevel(2);
        Host.Step(2);
        Assert.Equal("1000", Game.Score);
        GameManager._instance.AddScore(100);
        Assert.Equal("1100", Game.Score);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void NextLevelLoadsLoadingAndOpensLevel003ThenWraps()
    {
        Game.Quiet();
        GameManager._instance.state = GameState.Over;
        // Building the LevelManager puts the state back to Game.
        LevelManager levels = Game.Build(() => Scenes.Make("LevelManager2").AddComponent<LevelManager>());
        Assert.Equal(GameState.Game, GameManager._instance.state);
        // The first call sets Globe.LevelIndex to 3 and stores Level003 as 1. With levelIndex set
        // to 3, the index wraps to 0, yet the scene loaded on the next step is 3.
        levels.LoadNextLevel();
        Assert.Equal(3, Globe.LevelIndex);
        Assert.Equal(1, PlayerPrefs.GetInt("Level003"));
        levels.levelIndex = 3;
        levels.LoadNextLevel();
        Assert.Equal(0, Globe.LevelIndex);
        Host.Step();
        Assert.Equal(3, Application.loadedLevel);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void CameraFollowsToTheEndPointPushesThePlayerBackAndPlaysMusic()
    {
        Game.Open(2);
        // Sound is switched on through PlayerPrefs, and the wave is removed so that nothing
        // attacks.
        PlayerPrefs.SetInt("sound", 1);
        Object.Destroy(Wave.gameObject);
        MainCamera.main.pos = new[] { new Vector3(12, 0, 0), new Vector3(30, 0, 0) };
        Transform camera = Camera.main.transform, player = Game.Player.transform, end = GameObject.Find("endPoint").transform;
        AudioSource music = camera.GetComponent<AudioSource>();
        player.position = new Vector3(3, -0.5f, 0);
        Host.Run(1.9f);
        // With the player at 3 the camera settles at about 4, one ahead, and the music has not
        // started; it starts, looping the background clip, once the player reaches 10.
        Assert.Equal(4, camera.position.x, 1);
        Assert.False(music.isPlaying);
        player.position = new Vector3(10, -0.5f, 0);
        Host.Run(0.2f);
        Assert.True(music.isPlaying && music.loop);
        Assert.Same(SoundManager.main.soundBg, music.clip);
        Host.Run(2);
        player.position = new Vector3(20, -0.5f, 0);
        Host.Run(1);
        // When the player jumps to 20, the camera stops 4 short of the end point and the player is
        // pushed back to between 3.4 and 3.6 right of the camera.
        Assert.Equal(4, end.position.x - camera.position.x, 3);
        Assert.InRange(player.position.x, camera.position.x + 3.4f, camera.position.x + 3.6f);
        // The end point moves to the second camera position, x 30, Go shows, and the camera
        // follows again to one ahead of the player.
        MainCamera.main.UpdateEndPos();
        Assert.Equal(30, end.position.x);
        Assert.True(GoShown);
        Host.Run(2);
        Assert.Equal(player.position.x + 1, camera.position.x, 1);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void WaveSpawnsOnCrossingClearsWhenAllKilledAndLastTriggerWins()
    {
        Game.Open(2);
        MainCamera.main.pos = new[] { new Vector3(12, 0, 0), new Vector3(30, 0, 0) };
        Transform wave = Wave;
        Game.Player.transform.position = new Vector3(-1, -0.5f, 0);
        // At x −1 for 2 s nothing spawns. Crossing to 0 spawns the first enemy within 1.05 s near
        // x 6 or 7, and a second one comes within 3 s more.
        Host.Run(2);
        Assert.Equal(0, wave.childCount);
        Game.Player.transform.position = new Vector3(0, -0.5f, 0);
        Host.Run(1.05f);
        Assert.Equal(1, wave.childCount);
        float x = wave.GetChild(0).position.x;
        Assert.True(Mathf.Abs(x - 6) < 0.25f || Mathf.Abs(x - 7) < 0.25f);
        Host.Run(3);
        Assert.Equal(2, wave.childCount);
        Scenes.Shoot(wave.GetChild(0));
        Host.Run(1);
        Assert.Equal(1, wave.childCount);
        Assert.NotNull(Wave);
        // With one enemy left the end point stays at 12; killing the last one removes the wave and
        // moves the end point to 30.
        Assert.Equal(12, At("endPoint").x);
        Scenes.Shoot(wave.GetChild(0));
        Host.Run(1);
        Assert.Null(Wave);
        Assert.Equal(30, At("endPoint").x);
        Assert.True(GoShown);
        Assert.Equal(GameState.Game, GameManager._instance.state);
        // A trigger at x 2 with count 0 is removed and wins the game within 0.2 s.
        Game.Build(() => Scenes.Make("trigger", 2).AddComponent<EventManager>()).count = 0;
        Host.Run(0.2f);
        Assert.Null(GameObject.Find("trigger"));
        Assert.Equal(GameState.Win, GameManager._instance.state);
        Assert.Equal(new[] { "passv(1)" }, Host.androidCalls);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void FallBombShowsBetween6And20DropsBombsAndLeaves()
    {
        Game.Quiet();
        EventFallBomb fall = Game.Build(() =>
        {
            // A ghost bomb prefab tagged as an enemy bullet, with gravity off so that only its own
            // script moves it.
            GameObject bomb = Host.Prefab(Scenes.Body("ghost", Tag.Enemy_Bullet));
            bomb.AddComponent<Rigidbody>().useGravity = false;
            bomb.AddComponent<Ghost_Bullet>();
            EventFallBomb e = Scenes.Make("fallEvent").AddComponent<EventFallBomb>();
            e.enemy = Scenes.Make("fallBomb", 0, 4);
            e.enemy.AddComponent<Enemy_FallBomb>().bomb = bomb;
            return e;
        });
        GameObject enemy = fall.enemy;
        // Hidden for the first 0.5 s; with the player at 8 it appears within 2.05 s and drops a
        // bomb at the player's x.
        Host.Run(0.5f);
        Assert.False(enemy.activeSelf);
        Put(8);
        Host.Run(2.05f);
        Assert.True(enemy.activeSelf);
        Transform bomb = GameObject.Find("ghost(Clone)").transform;
        Assert.Equal(8, bomb.position.x);
        float y = bomb.position.y;
        Host.Run(0.5f);
        // The bomb falls about 1 unit in 0.5 s, is gone within 1.5 s more, and leaves the player
        // dying with one life lost.
        Assert.Equal(y - 1, bomb.position.y, 1);
        Host.Run(1.5f);
        Assert.True(bomb == null);
        Assert.Equal(PlayerStatus.DIE, Game.Player.GetComponent<PlayerMove>().status);
        Assert.Equal(2, PlayerManager.main.life);
        Put(12);
        // A bomb already exists when the player moves to 12; it is gone 2.5 s later without
        // costing a life.
        bomb = GameObject.Find("ghost(Clone)").transform;
        Host.Run(2.5f);
        Assert.True(bomb == null);
        Assert.Equal(2, PlayerManager.main.life);
        // At 21 the event object lasts between 0.9 and 1.05 s more, then its enemy rises past y 5
        // and is removed within a second.
        Put(21);
        Host.Run(0.9f);
        Assert.False(fall == null);
        Host.Run(0.15f);
        Assert.True(fall == null);
        Assert.True(enemy.transform.position.y > 5);
        Host.Run(1);
        Assert.True(enemy == null);
        Assert.Empty(Host.errors);
    }

    static FishController Fish(float x) => Game.Build(() =>
    {
        // The fish is a child of a fishJump at (x, −0.5), so its local y measures its jump;
        // gravity is off.
        GameObject fish = Scenes.Body("fish", Tag.Enemy, 0, 0, Scenes.Make("fishJump", x, -0.5f).transform);
        fish.GetComponent<BoxCollider>().size = new Vector3(1, 0.5f, 1);
        fish.AddComponent<Rigidbody>().useGravity = false;
        return fish.AddComponent<FishController>();
    });

    [Fact]
    public void ClockCountsDownAndFishFliesSoonerWhenLowHurtsAndScoresWhenShot()
    {
        Game.Quiet();
        FishController slow = Fish(4);
        Host.Run(1);
        // After 1 s the clock reads 2:59, and the fish is at x 4 with a local y of about 0.5.
        Assert.Equal((2, 59), (TimerManager.main.t_m, TimerManager.main.t_s));
        Assert.Equal(4, slow.transform.position.x);
        Assert.Equal(0.5f, slow.transform.localPosition.y, 1);
        Scenes.Shoot(slow.transform);
        Host.Run(0.3f);
        Assert.Equal("400", Game.Score);
        // a second shot on the falling fish scores nothing
        Scenes.Shoot(slow.transform);
        Host.Step(3);
        Assert.Equal("400", Game.Score);
        Assert.NotEqual(Quaternion.identity, slow.transform.localRotation);
        Assert.True(slow.transform.localPosition.y < 0.5f);
        Host.Run(2);
        Assert.True(slow == null);
        // About 3.35 s have passed (1 + 0.3 + 3 steps + 2), and the clock reads 2:57.
        Assert.Equal((2, 57), (TimerManager.main.t_m, TimerManager.main.t_s));
        TimerManager.main.t_m = 0;
        TimerManager.main.t_s = 20;
        FishController fast = Fish(4);
        // under a minute left it waits 0.3 s, not 1 s
        Host.Run(0.6f);
        // With 20 s left, the new fish is below x 3.5 within 0.6 s and hurts the player 0.3 s
        // later, while the score stays unchanged.
        Assert.True(fast.transform.position.x < 3.5f);
        Host.Run(0.3f);
        Assert.Equal(PlayerStatus.DIE, Game.Player.GetComponent<PlayerMove>().status);
        Assert.Equal("400", Game.Score);
        Assert.Empty(Host.errors);
    }
}
