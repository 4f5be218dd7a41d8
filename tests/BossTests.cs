/*
 * Builds a two-fan boss in level 2 with its enemy wave removed, then steps it frame by frame using
 * the shared helpers in EnemyTests, where each shot is followed by two steps. The first test
 * follows the boss from its drop-in through its attack cycles, the loss of both fans, HP damage,
 * its death sprite and its removal, and then checks the HP bar, the fire effect, the end point and
 * the Go icon. The second test checks that shots on the boss do nothing until both fans are down
 * and it has landed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BossTests
{
    /// <summary>
    /// The hierarchy matches the paths the tests read: the fans sit under boss/Alife, each has a
    /// laser child, and there is a hidden "dead" sprite. The camera gets two positions, so once the
    /// boss dies the end point moves to the second one, x 30.
    /// </summary>
    static Boss1 Boss()
    {
        Game.Quiet();
        return Game.Build(() =>
        {
            Scenes.Make("boss_HP").AddComponent<UISlider>().value = 1;
            GameObject go = Scenes.Body("boss", Tag.Boss, 3, 4);
            Transform alife = Scenes.Make("Alife", 0, 0, go.transform).transform;
            Scenes.Make("body", 0, 0.5f, alife).AddComponent<SpriteRenderer>();
            foreach (float x in new[] { -1.2f, 1.2f })
            {
                GameObject fan = Scenes.Body(x < 0 ? "fan_left" : "fan_right", "Untagged", x, -0.3f, alife);
                fan.AddComponent<Fan>().laser = Scenes.Make("laser", 0, -1, fan.transform);
            }
            Scenes.Make("dead", 0, 0, go.transform).AddComponent<SpriteRenderer>().enabled = false;
            Boss1 b = go.AddComponent<Boss1>();
            b.HP = 100;
            b.deadSprite = Scenes.Frames("enemy/enemy7/die")[0];
            b.fireGameObject = Host.Prefab(Scenes.Make("fire"));
            MainCamera.main.pos = new[] { new Vector3(12, 0, 0), new Vector3(30, 0, 0) };
            return b;
        });
    }

    static Fan Fan(Boss1 boss, string name) => boss.transform.Find("Alife/" + name).GetComponent<Fan>();

    [Fact]
    public void BossDropsInActsByChanceLosesItsFansThenHpAndBurnsMovingTheEndPoint()
    {
        Boss1 boss = Boss();
        Fan left = Fan(boss, "fan_left"), right = Fan(boss, "fan_right");
        Host.Run(2.9f);
        // At 2.9 s it has not started, but it does within 0.2 s more (about 12 steps), so the
        // drop-in takes about 3 s and ends at y 1.5, down from the built y 4.
        Assert.False(boss.isStart);
        Assert.True(EnemyTests.Until(() => boss.isStart, 0.2f));
        Assert.Equal(1.5f, boss.transform.position.y, 3);
        var seen = new HashSet<Boss1.boss1State>();
        // 3600 steps are one simulated minute. The state is read before each step, so after a step
        // both lasers must be on exactly when the state before it was ATK.
        for (int i = 0; i < 60 * 60; i++)
        {
            bool attacking = boss.state == Boss1.boss1State.ATK;
            Host.Step();
            seen.Add(boss.state);
            Assert.Equal(attacking, left.laser.activeSelf && right.laser.activeSelf);
        }
        // Exactly three distinct states appear over the minute, and the attacks cost the player at
        // least one life.
        Assert.Equal(3, seen.Count);
        Assert.True(PlayerManager.main.life < 3);

        EnemyTests.Shoot(left);
        Assert.Equal(1, boss.fanCount);
        EnemyTests.Shoot(right);
        Assert.Equal(0, boss.fanCount);
        // Each hit takes 20: 100 − 4 × 20 = 20, and the bar shows HP / 100 = 0.2.
        EnemyTests.Shoot(boss, 4);
        UISlider bar = GameObject.Find("boss_HP").GetComponent<UISlider>();
        SpriteRenderer dead = boss.transform.Find("dead").GetComponent<SpriteRenderer>();
        Assert.Equal(20, boss.HP);
        Assert.Equal(0.2f, bar.value, 3);
        Assert.False(dead.enabled);
        // The fifth hit takes HP to 0. The bar empties, the dead sprite shows and the fans go
        // inactive, but the boss stays until one more hit.
        EnemyTests.Shoot(boss);
        Assert.Equal(0, bar.value);
        Assert.True(dead.enabled);
        Assert.False(left.gameObject.activeInHierarchy);
        EnemyTests.Shoot(boss);
        Assert.True(boss == null);
        Assert.NotNull(GameObject.Find("fire(Clone)"));
        Assert.Equal(30, GameObject.Find("endPoint").transform.position.x);
        Assert.True(GameObject.Find("GoIcon").GetComponent<SpriteRenderer>().enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BossIgnoresShotsWhileAFanStandsOrWhileDroppingIn()
    {
        Boss1 boss = Boss();
        Host.Run(3.1f);
        EnemyTests.Shoot(boss);
        // Two shots on the same fan still leave one fan standing, so each fan counts only once.
        EnemyTests.Shoot(Fan(boss, "fan_left"), 2);
        Assert.Equal(1, boss.fanCount);
        EnemyTests.Shoot(boss);
        Assert.Equal(100, boss.HP);
        EnemyTests.Shoot(Fan(boss, "fan_right"));
        EnemyTests.Shoot(boss);
        Assert.Equal(80, boss.HP);

        // A fresh boss is shot at once while still dropping in, and it keeps all 100 HP even with
        // both fans down.
        boss = Boss();
        EnemyTests.Shoot(Fan(boss, "fan_left"));
        EnemyTests.Shoot(Fan(boss, "fan_right"));
        EnemyTests.Shoot(boss);
        Assert.Equal(100, boss.HP);
        Assert.Empty(Host.errors);
    }
}
