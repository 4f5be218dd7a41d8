// The start's part of the engine: the game's scenes as the engine would load them, built through
// the host stand-in, with blank placeholder frames from Resources/. The example and the tests use them.
using UnityEngine;

/// <summary>
/// Builds every scene's objects in code: Register gives Host one builder per scene, and the other
/// public methods are helpers for building objects and for firing the player's shot.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // A scene is found either way: Application.LoadLevel(int) matches this index and
        // LoadLevel(string) matches this name.
        Host.AddScene(0, "Menu", BuildMenu);
        Host.AddScene(1, "Select", () => Make("StageSelect").AddComponent<StageSelect>());
        Host.AddScene(2, "Level002", BuildLevel);
        // The Loading scene builds no objects at all.
        Host.AddScene(3, "Loading", () => { });
    }

    /// <summary>
    /// The parent is set before the local position, so x and y are relative to parent when one is
    /// given and are world coordinates when it is null; z is always 0.
    /// </summary>
    public static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Frames come back sorted by file name, and a folder that does not exist gives an empty array.
    /// </summary>
    public static Sprite[] Frames(string path)
    {
        return Resources.LoadAll<Sprite>(path);
    }

    /// <summary>An object with a collider and a sprite, as the game's enemies and shots are.</summary>
    public static GameObject Body(string name, string tag, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject go = Make(name, x, y, parent);
        go.tag = tag;
        // AnimaController and PlayerGround draw on this SpriteRenderer, fetching it on every frame
        // they show.
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>The player's shot (the game has no script for it): a Bullet that touches target.</summary>
    public static GameObject Shoot(Transform target)
    {
        // The shot starts at target's position, so its collider overlaps target at once; the
        // Rigidbody lets the contact reach scripts such as Fan.OnCollisionEnter, which checks for
        // the Bullet tag.
        GameObject shot = Make("shot", target.position.x, target.position.y);
        shot.tag = Tag.Bullet;
        shot.AddComponent<SphereCollider>().radius = 0.1f;
        shot.AddComponent<Rigidbody>().useGravity = false;
        // 0.05 s spans two to three fixed physics steps of 0.02 s, enough for the contact to be
        // reported before the shot is gone.
        Object.Destroy(shot, 0.05f);
        return shot;
    }

    static void BuildMenu()
    {
        GameObject go = Make("Menu");
        Menu menu = go.AddComponent<Menu>();
        menu.music = go.AddComponent<AudioSource>();
        menu.music.clip = new AudioClip("menu music");
        menu.music.Play();
        menu.button_music = Make("bt_music").AddComponent<UIButton>();
    }

    static TweenPosition Panel(string name)
    {
        // Each panel waits at y 800: its TweenPosition starts with direction Toggle and does
        // nothing until PlayForward slides it to the origin over 0.3 unscaled seconds, even with
        // timeScale 0; PlayReverse slides it back.
        TweenPosition tween = Make(name, 0, 800).AddComponent<TweenPosition>();
        tween.from = new Vector3(0, 800, 0);
        tween.to = Vector3.zero;
        tween.duration = 0.3f;
        return tween;
    }

    /// <summary>Level 2: the HUD and managers that GameManager finds by name, the camera, the player and one wave.</summary>
    static void BuildLevel()
    {
        Make("score").AddComponent<UILabel>().text = "0";
        Panel("pauseWindow");
        Panel("missionMenu");
        Panel("GameOver");
        Transform win = Panel("GameWin").transform;
        // ok and scoreCur are children of GameWin, so they slide in with that panel; ok sits 100
        // below its centre.
        Make("ok", 0, -100, win);
        Make("scoreCur", 0, 0, win).AddComponent<UILabel>();
        Make("bt_pause");

        GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.ScoreShowPre = Host.Prefab(Make("scoreShow"));
        gameManager.ScoreShowPre.AddComponent<UILabel>();
        Make("InfoManager").AddComponent<InfoManager>();
        SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
        sound.soundBg = new AudioClip("level music");
        sound.soundEnemyDie = new AudioClip("enemy die");
        sound.soundTankDie = new AudioClip("tank die");
        sound.soundBoomMoving = new AudioClip("bomb falling");
        Make("LevelManager").AddComponent<LevelManager>();
        Make("TimerManager").AddComponent<TimerManager>();
        Make("PlayerManager").AddComponent<PlayerManager>();

        GameObject ground = Body("ground", Tag.Ground, 20, -1.5f);
        ground.layer = LayerMask.NameToLayer("Ground");
        // The collider is 80 wide around x 20, so the ground spans x -20 to 60; at y -1.5 with
        // height 1 its top is at -1.
        ground.GetComponent<BoxCollider>().size = new Vector3(80, 1, 1);

        // At y -0.5 a unit box collider's bottom is at -1, on the ground's top; the Rigidbody
        // below uses gravity by default, so the player rests there.
        GameObject player = Body("Player", Tag.Player, 0, -0.5f);
        player.AddComponent<Rigidbody>();
        player.AddComponent<PlayerMove>();
        PlayerUpGrade upGrade = player.AddComponent<PlayerUpGrade>();
        upGrade.anim1_ground_hor_idle = Frames("change1/ground/ground_hor_idle");
        upGrade.anim1_ground_hor_shoot = Frames("enemy/enemy_shoot/shoot");
        upGrade.anim1_ground_hor_throw = Frames("enemy/enemy2/throw");
        upGrade.anim1_ground_up_idle = Frames("enemy/enemy1/idle");
        upGrade.anim1_ground_up_shoot = Frames("enemy/enemy_shoot2/shoot");
        // The body is a child at local 0,0, so it follows the player.
        GameObject body = Make("PlayerGround", 0, 0, player.transform);
        body.AddComponent<SpriteRenderer>();
        PlayerGround playerGround = body.AddComponent<PlayerGround>();
        // PlayerGround caches these arrays' lengths in Start, which runs after this builder has
        // assigned them; each folder must give at least one frame, or PlayerGround's Update
        // divides by zero.
        playerGround.spBody_Hor_Idle = Frames("enemy/enemy1/idle");
        playerGround.spBody_Hor_Shoot = Frames("enemy/enemy_shoot/shoot");
        playerGround.spBody_Hor_Throw = Frames("enemy/enemy1/kill");
        playerGround.spBody_Up_Idle = Frames("enemy/enemy7/idle");
        playerGround.spBody_Up_Shoot = Frames("enemy/enemy_shoot/idle");
        body.AddComponent<PlayerJump>();
        body.AddComponent<PlayerDown>();

        GameObject endPoint = Make("endPoint");
        endPoint.AddComponent<EndPointManager>();
        GameObject camera = Make("Main Camera");
        // This tag is what Camera.main looks up.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        MainCamera mainCamera = camera.AddComponent<MainCamera>();
        mainCamera.endPoint = endPoint;
        // With one position, CostEndPoint's test curPosIndex + 1 < pos.Length is false for any
        // index of 0 or more, so the first cleared wave wins the stage instead of moving the
        // camera on.
        mainCamera.pos = new[] { new Vector3(12, 0, 0) };
        // The GO sign is a sprite only, with no collider to stop rays such as the boss's lasers.
        Make("GoIcon").AddComponent<SpriteRenderer>().gameObject.AddComponent<GoIcon>();

        // The wave object stands at x 3, and its spawn points at x 6 and 7 share the player's
        // height of -0.5.
        EventManager wave = Make("wave", 3, 0).AddComponent<EventManager>();
        wave.spawnPoints = new[] { Make("spawn0", 6, -0.5f).transform, Make("spawn1", 7, -0.5f).transform };
        wave.count = 2;
        wave.spawnSpeed = 1;
        GameObject walker = Host.Prefab(Body("enemy_walk", Tag.Enemy));
        // AnimaController.Play draws on the SpriteRenderer that Body added to the walker.
        walker.AddComponent<AnimaController>();
        Enemy_Walk enemyWalk = walker.AddComponent<Enemy_Walk>();
        enemyWalk.anima_walk = Frames("enemy/enemy1/walking");
        enemyWalk.anima_die = Frames("enemy/enemy1/die");
        wave.enemys = new[] { walker };
    }
}
