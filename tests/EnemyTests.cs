/*
 * Tests each enemy type alone in level 2 with its wave removed. Each enemy is built with sprite
 * frames and prefabs, and the test then steps the host while moving the enemy or the player by
 * hand. Fired sits on every shot prefab, so its static count tells how many shots or bombs were
 * spawned; the constructor resets the level and that count for each test. Until and Shoot are the
 * stepping helpers the boss tests also use, and ShotScoresAndDies checks the common ending: score
 * text, death frames, removal and no logged errors.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each clone of a prefab carrying this runs Awake, so count rises once per spawned shot. Because
/// count is static, it has to be zeroed before each test.
/// </summary>
public class Fired : MonoBehaviour
{
    public static int count;
    void Awake() => count++;
}

public class EnemyTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts with a freshly opened level
    /// and a zero count.
    /// </summary>
    public EnemyTests()
    {
        Game.Quiet();
        Fired.count = 0;
    }

    /// <summary>
    /// Steps one frame at a time, counting 60 steps as one second, until done holds or the time
    /// runs out, then reports done once more. With seconds 0.2 it takes at most about 12 steps and
    /// returns false if done never held.
    /// </summary>
    internal static bool Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            Host.Step();
        return done();
    }

    /// <summary>
    /// Each shot is followed by two steps before the next one, so Shoot(e, 4) takes eight steps in
    /// all.
    /// </summary>
    internal static void Shoot(Component target, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Scenes.Shoot(target.transform);
            Host.Step(2);
        }
    }

    static Sprite[] F(string path) => Scenes.Frames("enemy/" + path);
    static Sprite Shown(Component c) => c.GetComponent<SpriteRenderer>().sprite;
    static float X(Component c) => c.transform.position.x;
    static void MoveTo(Component c, float x) => c.transform.position = new Vector3(x, c.transform.position.y, 0);
    static int Lives => PlayerManager.main.life;
    /// <summary>
    /// An empty child at the enemy's own origin, used as its shooting or throwing point.
    /// </summary>
    static Transform Point(Component c) => Scenes.Make("point", 0, 0, c.transform).transform;

    // A shot scores once, shows the death frames, and the enemy is removed.
    static void ShotScoresAndDies(MonoBehaviour e, string score, Sprite[] die)
    {
        Shoot(e);
        Assert.Equal(score, Game.Score);
        Assert.Contains(Shown(e), die);
        Assert.True(Until(() => e == null, 1));
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// A template carrying Fired. Setting collider adds a 0.1-radius sphere, which the thrown wc,
    /// bomb and flower shots get.
    /// </summary>
    static GameObject Prefab(string name, bool collider = false)
    {
        GameObject p = Host.Prefab(Scenes.Make(name));
        p.AddComponent<Fired>();
        if (collider)
            p.AddComponent<SphereCollider>().radius = 0.1f;
        return p;
    }

    /// <summary>
    /// Built inside Game.Build, so setup fills the fields before the enemy's Awake runs. The body
    /// is named after the type and tagged Enemy, and stands at y −0.5 unless told otherwise. The
    /// animated flag adds AnimaController; the tank, tank killer and flower are built with it off.
    /// </summary>
    static T Enemy<T>(float x, float y = -0.5f, Action<T> setup = null, bool animated = true) where T : MonoBehaviour => Game.Build(() =>
    {
        GameObject go = Scenes.Body(typeof(T).Name, Tag.Enemy, x, y);
        if (animated)
            go.AddComponent<AnimaController>();
        T e = go.AddComponent<T>();
        setup?.Invoke(e);
        return e;
    });

    static Enemy_Walk Walker(float x) => Enemy<Enemy_Walk>(x, setup: e => { e.anima_walk = F("enemy1/walking"); e.anima_die = F("enemy1/die"); });
    static Enemy_talk Talker(float x) => Enemy<Enemy_talk>(x, setup: e => e.anim_talk = F("enemy1/idle"));
    static Enemy_Shoot2 Shoot2(float x) => Enemy<Enemy_Shoot2>(x, setup: e => (e.bullet, e.shootPos) = (Prefab("bullet"), Point(e)));
    static Enemy_Shoot3 Shoot3(float x) => Enemy<Enemy_Shoot3>(x, setup: e => (e.bullet, e.shootPos) = (Prefab("bullet"), Point(e)));

    static Enemy_Paratroopers Para(float x, float y) => Enemy<Enemy_Paratroopers>(x, y, e =>
    {
        e.gameObject.AddComponent<Rigidbody>();
        (e.anim_fall, e.anim_walk, e.anim_idle) = (F("enemy1/idle"), F("enemy1/walking"), F("enemy_shoot/idle"));
        (e.anim_shoot, e.anim_die_ground, e.anim_die_fall) = (F("enemy_shoot/shoot"), F("enemy1/die"), F("enemy7/die"));
        e.bullet = Prefab("bullet");
        e.shootPos = Point(e);
    });

    static Enemy_Shoot_Down ShootDown(float x) => Enemy<Enemy_Shoot_Down>(x, setup: e =>
    {
        (e.anim_idle, e.anim_shoot, e.anim_die) = (F("enemy_shoot/idle"), F("enemy_shoot/shoot"), F("enemy_shoot/die"));
        e.bullet = Prefab("bullet");
        e.shootPos = Point(e);
    });

    static Enemy_WC Wc(float x) => Enemy<Enemy_WC>(x, setup: e =>
    {
        e.bullet = Prefab("wc", true);
        e.bullet.AddComponent<WC_Bullet>();
        e.throwPoint = Point(e);
    });

    static Enemy_throw Thrower(float x) => Enemy<Enemy_throw>(x, setup: e =>
    {
        e.EnemyBomb = Prefab("bomb", true);
        e.EnemyBomb.AddComponent<EnemyBomb>();
        e.EnemyBomb.AddComponent<Rigidbody>();
        e.throwPos = Point(e);
    });

    /// <summary>
    /// No AnimaController here; an Animator takes its place, and the tank test reads its trigger.
    /// </summary>
    static Enemy_tank Tank(float x) => Enemy<Enemy_tank>(x, animated: false, setup: e =>
    {
        e.gameObject.AddComponent<Animator>();
        e.bullet = Prefab("bullet");
        e.explosion = Prefab("boom");
        e.shootPos = Point(e);
    });

    [Fact]
    public void WalkerPatrolsThreeUnitsScores400AndDies()
    {
        Enemy_Walk e = Walker(3);
        float min = 3, max = 3;
        for (int i = 0; i < 7 * 60; i++)
        {
            Host.Step();
            (min, max) = (Math.Min(min, X(e)), Math.Max(max, X(e)));
        }
        // Over 7 s the walker reaches about x 6 and comes back no lower than about 2.95, so it
        // patrols three units to the right of where it was built.
        Assert.InRange(max, 6, 6.05f);
        Assert.InRange(min, 2.95f, 3);
        ShotScoresAndDies(e, "400", e.anima_die);
    }

    [Fact]
    public void TalkerTalksUntilShotScores600AndDies()
    {
        Enemy_talk e = Talker(2);
        Host.Run(1);
        Assert.Contains(Shown(e), e.anim_talk);
        ShotScoresAndDies(e, "600", e.anim_die);
    }

    [Fact]
    public void MaskIdlesFarIsStartledWalksUpAttacksScores500AndDies()
    {
        Enemy_Mask e = Enemy<Enemy_Mask>(6);
        Host.Run(1);
        // Far off at x 6 it stays put. Moved to 2.5, it still stands for 0.9 s, then walks up,
        // hurts the player within 3 s and stops between x 1.15 and 1.2.
        Assert.Equal(6, X(e));
        MoveTo(e, 2.5f);
        Host.Run(0.9f);
        Assert.Equal(2.5f, X(e));
        Assert.True(Until(() => Lives == 2, 3));
        Assert.InRange(X(e), 1.15f, 1.2f);
        Shoot(e);
        // The score arrives with the shot, but the body is only removed within the following
        // second.
        Assert.Equal("500", Game.Score);
        Assert.False(e == null);
        Assert.True(Until(() => e == null, 1));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ParatrooperHangsFallsWalksShootsAndDiesOnTheGroundOrInTheAir()
    {
        Enemy_Paratroopers e = Para(5, 3);
        Host.Run(1);
        // Built at y 3, it hangs there until moved near at x 2.5, then falls below y −0.45 within
        // 2 s.
        Assert.Equal(3, e.transform.position.y);
        MoveTo(e, 2.5f);
        Assert.True(Until(() => e.transform.position.y < -0.45f, 2));
        // With the player to its left at x −1, it fires its first shot within 3 s, by then at
        // about x 2.
        Game.Player.transform.position = new Vector3(-1, -0.5f, 0);
        Assert.True(Until(() => Fired.count == 1, 3));
        Assert.InRange(X(e), 1.95f, 2.05f);
        Shoot(e);
        Assert.Contains(Shown(e), e.anim_die_ground);
        Assert.True(Until(() => e == null, 1));

        // A second trooper, shot 0.2 s after it is built and still in the air, shows the falling
        // death frames; the two kills together bring the score to 1000.
        Enemy_Paratroopers air = Para(1, 4);
        Host.Run(0.2f);
        Shoot(air);
        Assert.Contains(Shown(air), air.anim_die_fall);
        Assert.True(Until(() => air == null, 0.6f));
        Assert.Equal("1000", Game.Score);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Shoot2IdlesFarShootsOnFrame3NearCreepsUpScores500AndDies()
    {
        Enemy_Shoot2 e = Shoot2(8);
        Host.Run(2);
        Assert.Contains(Shown(e), e.anim_idle);
        MoveTo(e, 2.5f);
        Sprite firing = null;
        // Records the sprite shown on every step before the first shot exists, so firing ends up
        // as the frame on which the shot was spawned: index 3 of the shoot frames.
        Assert.True(Until(() => { bool fired = Fired.count > 0; if (!fired) firing = Shown(e); return fired; }, 3));
        Assert.Same(e.anim_shoot[3], firing);
        Host.Run(3);
        // After firing it creeps left of where it was put.
        Assert.True(X(e) < 2.5f);
        ShotScoresAndDies(e, "500", e.anim_die);
    }

    [Fact]
    public void Shoot3WalksUpThenFiresOnceAWindowScores500AndDies()
    {
        Enemy_Shoot3 e = Shoot3(5);
        Host.Run(1);
        // Built at 5, it is near x 3 after 1 s, keeps walking and fires its first shot between x
        // 1.95 and 2.
        Assert.InRange(X(e), 2.9f, 3.1f);
        Assert.True(Until(() => Fired.count == 1, 2));
        Assert.InRange(X(e), 1.95f, 2);
        // 8 shoot frames at 10 per second, then 3 s cool-down
        Host.Run(3.2f);
        // 8 frames at 10 per second is 0.8 s, plus 3 s gives 3.8 s, which falls after this 3.2 s
        // check and before the 4.0 s one.
        Assert.Equal(1, Fired.count);
        Host.Run(0.8f);
        Assert.Equal(2, Fired.count);
        ShotScoresAndDies(e, "500", e.anim_die);
    }

    [Fact]
    public void ShootDownIdlesThenFiresOneBulletACycleNearScores500AndDies()
    {
        Enemy_Shoot_Down e = ShootDown(5);
        Host.Run(2);
        Assert.Contains(Shown(e), e.anim_idle);
        Assert.Equal(0, Fired.count);
        MoveTo(e, 2.5f);
        // 8 shoot frames at 10 per second, then 2 s cool-down
        Host.Run(2.7f);
        // 0.8 s of frames plus 2 s makes a 2.8 s cycle; one shot within 2.7 s of moving near and a
        // second before 3.5 s fits that cycle.
        Assert.Equal(1, Fired.count);
        Host.Run(0.8f);
        Assert.Equal(2, Fired.count);
        ShotScoresAndDies(e, "500", e.anim_die);
    }

    [Fact]
    public void TankKillerWakesNearFiresOnFrame52HurtsCloseAndExplodesAtZeroHp()
    {
        Enemy_Tank_Killer e = Enemy<Enemy_Tank_Killer>(5, animated: false, setup: k =>
        {
            k.GetComponent<BoxCollider>().size = new Vector3(0.5f, 1, 1);
            k.enemy1SpriteRenderer = k.GetComponent<SpriteRenderer>();
            k.bullet = Prefab("bullet");
            k.dieExplosion = Prefab("boom");
            k.shootPos = Point(k);
        });
        Host.Run(3);
        // Far off, it shows no sprite at all.
        Assert.Null(Shown(e));
        MoveTo(e, 2.5f);
        Assert.True(Until(() => Fired.count == 1, 3));
        // The shot is spawned while kill frame 52 is shown.
        Assert.Same(e.enemy1KillSprites[52], Shown(e));
        MoveTo(e, 1.1f);
        // Put at x 1.1 it costs no life over two steps; at 0.9 it costs one.
        Host.Step(2);
        Assert.Equal(3, Lives);
        MoveTo(e, 0.9f);
        Host.Step(2);
        Assert.Equal(2, Lives);
        MoveTo(e, 2.5f);
        // Moved away before taking four hits, which leave 20 HP and no explosion yet.
        Shoot(e, 4);
        Assert.Equal(20, e.HP);
        Assert.Null(GameObject.Find("boom(Clone)"));
        // Console output is redirected to catch the "play tank die" line, then restored before the
        // asserts.
        System.IO.TextWriter console = Console.Out, log = new System.IO.StringWriter();
        Console.SetOut(log);
        Shoot(e);
        Console.SetOut(console);
        Assert.Contains("play tank die", log.ToString());
        Assert.NotNull(GameObject.Find("boom(Clone)"));
        Assert.True(e == null);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TankFacesThePlayerPatrolsInViewAndFiresOneBullet2sAfterDeciding()
    {
        Enemy_tank e = Tank(2);
        Transform cam = Camera.main.transform, player = Game.Player.transform;
        float min = 2, max = 2;
        for (int i = 0; i < 10 * 60; i++)
        {
            Host.Step();
            // Every one of the 600 steps checks that the tank faces the player (the sign of
            // localScale.x matches the player's side) and stays between 3 left and 3.2 right of
            // the camera. A spread above 2 shows that it moved about.
            Assert.Equal(Math.Sign(player.position.x - X(e)), Math.Sign(e.transform.localScale.x));
            Assert.InRange(X(e), cam.position.x - 3, cam.position.x + 3.2f);
            (min, max) = (Math.Min(min, X(e)), Math.Max(max, X(e)));
        }
        Assert.True(max - min > 2);
        Animator animator = e.GetComponent<Animator>();
        Assert.True(Until(() => animator.trigger == "walk", 20));
        int fired = Fired.count;
        Assert.True(Until(() => animator.trigger == "fire", 20));
        // The new shot must come 2 s after the fire trigger, about 120 steps, within ±0.05 s.
        float decided = Time.time;
        Assert.True(Until(() => Fired.count > fired, 3));
        Assert.InRange(Time.time - decided, 1.95f, 2.05f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TankSurvivesHitsAndExplodesOnceThePlayersAttackTakesItsHpToZero()
    {
        Enemy_tank e = Tank(2);
        Shoot(e);
        // One hit takes 20 HP. Three more leave it alive, and the fifth sets off the explosion and
        // removes it.
        Assert.Equal(80, e.HP);
        Shoot(e, 3);
        Assert.False(e == null);
        Shoot(e);
        Assert.NotNull(GameObject.Find("boom(Clone)"));
        Assert.True(e == null);
    }

    [Fact]
    public void WcThrowsAtThePlayerWhoIsHurtScores500AndDies()
    {
        Enemy_WC e = Wc(6);
        Host.Run(1);
        Assert.Contains(Shown(e), e.sprites_idle);
        MoveTo(e, 3);
        Assert.True(Until(() => Fired.count == 1, 3));
        WC_Bullet shot = GameObject.Find("wc(Clone)").GetComponent<WC_Bullet>();
        // Built at x 3 with the player to its left, the thrown wc heads left; it is gone within 2
        // s, and the player has lost a life.
        Assert.True(shot.isLeft);
        Assert.True(Until(() => shot == null, 2));
        Assert.Equal(2, Lives);
        ShotScoresAndDies(e, "500", e.sprites_die);
    }

    [Fact]
    public void FlowerIdlesWalksThrowsThreeWaysHurtsCloseAndDiesAfterTenHits()
    {
        Enemy_flower e = Enemy<Enemy_flower>(4, animated: false, setup: f =>
        {
            f.enemy1SpriteRenderer = f.GetComponent<SpriteRenderer>();
            (f.enemy1IdleSprites, f.enemy1PartrolSprites, f.enemy1WalkSprites) = (F("enemy1/idle"), F("enemy1/walking"), F("enemy1/walking"));
            (f.enemy1KillSprites, f.enemy1ThrowSprites, f.enemy1DeadSprites) = (F("enemy1/kill"), F("enemy2/throw"), F("enemy1/die"));
            // Three bomb prefabs, hor, down and up, each with a collider and an EnemyBulletFlower.
            f.EnemyBombs = new[] { "hor", "down", "up" }.Select(n => Prefab(n, true)).ToArray();
            foreach (GameObject bomb in f.EnemyBombs)
                bomb.AddComponent<EnemyBulletFlower>();
            (f.throwPos, f.effectPoint, f.damage_effect) = (Point(f), Point(f), Prefab("effect"));
        });
        Host.Run(1);
        Assert.Equal(4, X(e));
        Assert.Contains(Shown(e), e.enemy1IdleSprites);
        MoveTo(e, 2.8f);
        Assert.True(Until(() => Fired.count == 3, 3));
        // It walks from 2.8 to between 1.95 and 2 and throws all three bombs.
        Assert.InRange(X(e), 1.95f, 2);
        Vector3 from = e.throwPos.position;
        // Six steps after the throw, all three are left of the throw point: hor keeps the throw
        // height, down is more than 0.1 below it and up is more than 0.1 above it.
        Host.Step(6);
        Vector3 hor = GameObject.Find("hor(Clone)").transform.position, down = GameObject.Find("down(Clone)").transform.position,
            up = GameObject.Find("up(Clone)").transform.position;
        Assert.True(hor.x < from.x && Math.Abs(hor.y - from.y) < 1e-4f);
        Assert.True(down.x < from.x && down.y < from.y - 0.1f);
        Assert.True(up.x < from.x && up.y > from.y + 0.1f);
        Assert.True(Until(() => Lives == 2, 1));
        Host.Run(1.1f);
        MoveTo(e, 0.3f);
        // At x 0.3 it hurts the player by contact, taking a second life.
        Assert.True(Until(() => Lives == 1, 1));
        MoveTo(e, 4);
        // Nine hits spawn no damage effect; the tenth spawns it, and the flower is removed,
        // scoring 400.
        Shoot(e, 9);
        Assert.Null(GameObject.Find("effect(Clone)"));
        Shoot(e);
        Assert.NotNull(GameObject.Find("effect(Clone)"));
        Assert.True(Until(() => e == null, 1));
        Assert.Equal("400", Game.Score);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ThrowerWalksUpAndLobsABombThatHurtsThePlayerScores400AndDies()
    {
        Enemy_throw e = Thrower(4);
        Host.Run(1.5f);
        Assert.InRange(X(e), 2.95f, 3);
        MoveTo(e, 2);
        Assert.True(Until(() => Fired.count == 1, 2));
        Transform bomb = GameObject.Find("bomb(Clone)").transform;
        // Tracks the bomb's highest y until it is destroyed. A peak more than 0.5 above its start
        // shows it was lobbed in an arc.
        float start = bomb.position.y, top = start;
        Assert.True(Until(() =>
        {
            if (bomb == null)
                return true;
            top = Math.Max(top, bomb.position.y);
            return false;
        }, 2));
        Assert.True(top > start + 0.5f);
        Assert.Equal(2, Lives);
        Shoot(e);
        Assert.Equal("400", Game.Score);
        Assert.False(e == null);
        Assert.True(Until(() => e == null, 1));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ThrownShotsFlyTowardAPlayerOnTheRight()
    {
        // Both enemies stand left of the player, so their thrown shots must move right by more
        // than 0.05 in five steps. The name is passed as the assert message, so a failure shows
        // which shot it was.
        Wc(-3);
        Thrower(-2);
        foreach (string name in new[] { "bomb(Clone)", "wc(Clone)" })
        {
            Assert.True(Until(() => GameObject.Find(name) != null, 3));
            Transform shot = GameObject.Find(name).transform;
            float x = shot.position.x;
            Host.Step(5);
            Assert.True(shot.position.x > x + 0.05f, name);
        }
    }

    [Fact]
    public void SeveralHitsScoreOnce()
    {
        // The enemies are built 3 units apart, from x 10 to 34, and one step runs before any
        // shooting.
        var enemies = new (Component enemy, int points)[]
        {
            (Walker(10), 400), (Talker(13), 600), (Enemy<Enemy_Mask>(16), 500), (Para(19, 3), 500), (Shoot2(22), 500),
            (Shoot3(25), 500), (ShootDown(28), 500), (Wc(31), 500), (Thrower(34), 400),
        };
        Host.Step();
        int score = 0;
        foreach (var (enemy, points) in enemies)
        {
            // Three hits on each enemy, but the score rises by its points only once, so the
            // running total must match after every enemy.
            Shoot(enemy, 3);
            Assert.Equal((score += points).ToString(), Game.Score);
        }
        Assert.Empty(Host.errors);
    }
}
