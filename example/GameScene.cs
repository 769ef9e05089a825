// The engine's part for the game's scripts: builds the "Game" scene in code, as the scene file would
// (art is blank placeholders), and sends contacts where colliders really meet in the frames run.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameScene
{
    static readonly Color[] Colours =
    {
        new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 0), new Color(1, 0, 1), new Color(0, 1, 1)
    };
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    public static void Register()
    {
        SceneManager.scenes["Game"] = Build;
        Engine.contacts = Contacts;
    }

    /// <summary>Runs frames until done, for at most the given game seconds; false if it never was.</summary>
    public static bool RunUntil(Func<bool> done, float seconds = 30)
    {
        for (float time = 0; time < seconds; time += 0.02f)
        {
            Engine.Frame();
            if (done()) return true;
        }
        return false;
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent ? parent.transform : null);
        obj.transform.localPosition = new Vector3(x, y, z);
        obj.SetActive(active);
        return obj;
    }

    static GameObject Body(GameObject obj, float radius, bool trigger = false, bool moving = false)
    {
        SphereCollider collider = obj.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        if (moving) obj.AddComponent<Rigidbody>();
        return obj;
    }

    static GameObject Target(string name, GameObject parent, float y, CustomTag tag)
    {
        GameObject target = Body(Obj(name, parent, 0, y, 0), 0.5f);
        target.AddComponent<Description>().customTag = tag;
        return target;
    }

    // A stage: its checkpoint on the path at z, its platform 4 further on with the hidden tower.
    static GameObject Stage(string name, float z, GameObject arrowPrefab)
    {
        GameObject stage = Obj(name);
        GameObject checkpoint = Body(Obj("Checkpoint", stage, 0, 0, z), 0.5f, trigger: true);
        checkpoint.AddComponent<Description>().customTag = CustomTag.Checkpoint;
        Obj("Face", checkpoint, 0, 1, 4);
        TowerPlateform platform = Obj("Platform", stage, 0, 0, z + 4).AddComponent<TowerPlateform>();
        platform.arrow = arrowPrefab;
        platform.tower = Obj("Tower", platform.gameObject, active: false);
        return platform.tower;
    }

    static void Build()
    {
        GameObject canvas = Obj("Canvas");
        Text Label(string name, GameObject parent = null) => Obj(name, parent ?? canvas).AddComponent<Text>();
        LevelManager manager = Obj("LevelManager").AddComponent<LevelManager>();
        manager.panel = Obj("EndPanel", canvas, active: false);
        Obj("Failed", manager.panel, active: false);
        manager.levelNoClearedText = Label("LevelCleared", Obj("Cleared", manager.panel, active: false));
        manager.ScoreScreenText = Label("ScoreScreen");
        manager.ScoreText = Label("Score");
        manager.BestScoreText = Label("Best");
        manager.levelNoText = Label("Level");
        manager.DiamondNoText = Label("Diamonds");
        manager.playbtn = Obj("PlayButton", canvas);
        manager.SettingPanel = Obj("SettingPanel", canvas, active: false);
        manager.BG_Music = Obj("BackgroundMusic");
        manager.BG_Music.AddComponent<AudioSource>();
        manager.Music_btn = new[] { Obj("MusicOn", canvas), Obj("MusicOff", canvas) };
        manager.vibration_btn = new[] { Obj("VibrationOn", canvas), Obj("VibrationOff", canvas) };
        manager.skype = new[] { new Material(), new Material(), new Material() };
        manager.color = Colours;
        manager.water = Obj("Water", y: -1);
        manager.water.AddComponent<MeshRenderer>();
        manager.Effect = Enumerable.Range(0, 3).Select(i => Obj("Effect" + i, active: false)).ToArray();
        manager.MainPanel = Obj("MainPanel", canvas);
        manager.rateGame = Obj("RateGame", canvas).AddComponent<RateGame>();

        // The cannon: moves on y = 0 and fires from y = 1, so what it shoots never meets it.
        GameObject cannon = Body(Obj("Player"), 0.5f, trigger: true, moving: true);
        Movement movement = cannon.AddComponent<Movement>();
        movement.positions = new List<Transform> { Obj("Waypoint1", z: 12).transform, Obj("Waypoint2", z: 24).transform, Obj("Waypoint3", z: 30).transform };
        movement.arrow = Obj("Arrow", canvas);
        movement.destroypartical = Obj("DestroyBurst", cannon, active: false);
        movement.PlayBtn = manager.playbtn;
        Player player = cannon.AddComponent<Player>();
        player.barrel = Obj("Barrel", cannon, 0, 1, 1.5f).transform;
        player.BulletText = Label("TowerCount");
        player.BulletImg = Obj("Gauge", canvas).AddComponent<Image>();
        player.Anim = cannon.AddComponent<Animator>();
        player.firePartical = Obj("FireBurst", cannon, active: false);
        GameObject burst = Obj("BlockBurst"), diamondBurst = Obj("DiamondBurst");
        burst.AddComponent<ParticleSystem>();
        burst.AddComponent<ParticleSystemRenderer>();
        diamondBurst.AddComponent<ParticleSystem>();
        AudioSource blockHit = Obj("BlockHit").AddComponent<AudioSource>(), diamondHit = Obj("DiamondHit").AddComponent<AudioSource>(),
            boxHit = Obj("BoxHit").AddComponent<AudioSource>();
        player.bullets = Enumerable.Range(0, 8).Select(i =>
        {
            Bullet bullet = Body(Obj("Bullet" + i, player.barrel.gameObject, active: false), 0.25f, moving: true).AddComponent<Bullet>();
            bullet.Partical = burst;
            bullet.DiamondPartical = diamondBurst;
            bullet.DesHit = blockHit;
            bullet.DiamondHit = diamondHit;
            bullet.BoxHit = boxHit;
            return bullet.gameObject;
        }).ToArray();

        // A bonus floating in the line of fire before the first tower: each bullet through it scores.
        ExtraScore extra = Body(Obj("ExtraScore", null, 0, 1, 8), 0.3f, trigger: true).AddComponent<ExtraScore>();
        extra.ImgExtra = Obj("ExtraImage", canvas, active: false);
        Obj("Icon", extra.ImgExtra);
        Label("Amount", extra.ImgExtra);

        // Stage 1: three blocks stacked 0.8 apart with the diamond on top, the lowest in the line of
        // fire; hurdles around them; an enemy bullet beside the path.
        GameObject arrowPrefab = Obj("WeaponArrow", null, 0, 0, -100);
        GameObject tower = Stage("Stage1", 6, arrowPrefab);
        GameObject stack = Obj("Stack", tower, 0, 1, 0);
        for (int i = 0; i < 3; i++)
        {
            GameObject block = Target("Block" + i, stack, i * 0.8f, CustomTag.Combination);
            block.AddComponent<MeshRenderer>();
            block.AddComponent<CombinationColor>().color = Colours;
        }
        Target("Diamond", stack, 2.4f, CustomTag.Diamond);
        GameObject hurdles = Obj("Hurdles", tower);
        hurdles.AddComponent<RotateEnemyModel>().model = hurdles;
        RandomWork random = hurdles.AddComponent<RandomWork>();
        random.InnerHardel = Enumerable.Range(0, 4).Select(i => Obj("Inner" + i, hurdles, 1.5f, 0, i, false)).ToArray();
        random.OuterHardel = Enumerable.Range(0, 4).Select(i => Obj("Outer" + i, hurdles, 3, 0, i, false)).ToArray();
        random.maxinner = random.maxouter = 3;
        Body(Obj("EnemyBullet", tower, 2, 0, 0), 0.25f, moving: true).AddComponent<Description>().customTag = CustomTag.EnemyBullet;

        // Stage 2: the last box, whose lid opens by its animator.
        GameObject box = Target("LastBox", Stage("Stage2", 22, arrowPrefab), 1, CustomTag.LastBox);
        Obj("Lid", box).AddComponent<Animator>().enabled = false;
    }

    // As the engine's physics: a contact where two enabled colliders meet and at least one has a
    // Rigidbody, sent once as they start to touch, to both; a trigger on either side makes it a trigger.
    static void Contacts()
    {
        var now = new HashSet<(Collider, Collider)>();
        SphereCollider[] all = UnityEngine.Object.FindObjectsOfType<SphereCollider>();
        for (int i = 0; i < all.Length; i++)
        {
            for (int j = i + 1; j < all.Length; j++)
            {
                SphereCollider a = all[i], b = all[j];
                if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                if (!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>()) continue;
                if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                now.Add((a, b));
                if (touching.Contains((a, b))) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    a.SendMessage("OnTriggerEnter", b);
                    b.SendMessage("OnTriggerEnter", a);
                }
                else
                {
                    a.SendMessage("OnCollisionEnter", new Collision(b.transform));
                    b.SendMessage("OnCollisionEnter", new Collision(a.transform));
                }
            }
        }
        touching = now;
    }
}
