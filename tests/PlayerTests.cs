/*
 * Checks player damage, lives, revival on Host's simulated clock, the game-over panel and skin
 * swapping, through PlayerManager.main and the player's components.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Looked up again on each access instead of being cached, so each test reads the current
    /// Game.Player.
    /// </summary>
    static PlayerMove Move => Game.Player.GetComponent<PlayerMove>();

    [Fact]
    public void HitCostsALifeIgnoresHitsWhileDeadAndRevives()
    {
        Game.Quiet();
        // One hit puts the player in DIE and lowers life to 2, and a second hit while dead leaves
        // it at 2.
        Game.Player.SendMessage("OnDamage");
        Assert.Equal(PlayerStatus.DIE, Move.status);
        Assert.Equal(2, PlayerManager.main.life);
        Game.Player.SendMessage("OnDamage");
        Assert.Equal(2, PlayerManager.main.life);
        // After 1.1 simulated seconds the player is back on GROUND, and the GameOver panel stays
        // at y 800 with no Android call.
        Host.Run(1.1f);
        Assert.Equal(PlayerStatus.GROUND, Move.status);
        Assert.Equal(new Vector3(0, 800, 0), GameObject.Find("GameOver").transform.localPosition);
        Assert.Empty(Host.androidCalls);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void LastLifeLostEndsTheGame()
    {
        Game.Quiet();
        // Two hit-and-revive cycles bring life down to 1 without any Android call, so the third
        // hit is the last life.
        for (int i = 0; i < 2; i++)
        {
            Game.Player.SendMessage("OnDamage");
            Host.Run(1.1f);
        }
        Assert.Empty(Host.androidCalls);
        Game.Player.SendMessage("OnDamage");
        Host.Run(1.1f);
        // Once life reaches 0 the player stays in DIE, GameOver moves to the origin and one
        // game-over call is recorded.
        Assert.Equal(0, PlayerManager.main.life);
        Assert.Equal(PlayerStatus.DIE, Move.status);
        Assert.Equal(Vector3.zero, GameObject.Find("GameOver").transform.localPosition);
        Assert.Equal(new[] { "gameOverv(1)" }, Host.androidCalls);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SkinChangePlaysNewFramesAndOldSkinComesBack()
    {
        Game.Open(2);
        PlayerUpGrade upGrade = Game.Player.GetComponent<PlayerUpGrade>();
        // The sprite captured before the first step is replaced during that step by frames whose
        // texture is named "00".
        Sprite loaded = upGrade.anim1_ground_hor_idle[0];
        Host.Step();
        Assert.NotSame(loaded, upGrade.anim1_ground_hor_idle[0]);
        Assert.Equal("00", upGrade.anim1_ground_hor_idle[0].texture.name);
        PlayerGround ground = Game.Player.transform.Find("PlayerGround").GetComponent<PlayerGround>();
        SpriteRenderer body = ground.GetComponent<SpriteRenderer>();
        Sprite[] old = ground.spBody_Hor_Idle;
        // The skin is saved before isChange is set, so that LoadOldSkin can later restore this
        // exact array instance.
        upGrade.SaveOldSkin();
        upGrade.isChange = true;
        Host.Step();
        Assert.Same(upGrade.anim1_ground_hor_idle, ground.spBody_Hor_Idle);
        Assert.Same(upGrade.anim1_ground_hor_idle[0], body.sprite);
        // After 0.25 seconds the idle animation is showing frame 2.
        Host.Run(0.25f);
        Assert.Same(upGrade.anim1_ground_hor_idle[2], body.sprite);
        upGrade.LoadOldSkin();
        Host.Step();
        Assert.Same(old, ground.spBody_Hor_Idle);
        Assert.Same(old[0], body.sprite);
        Assert.Empty(Host.errors);
    }
}
