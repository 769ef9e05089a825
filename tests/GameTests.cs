using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in's state (PlayerPrefs, the scripts' statics, the scene) is shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the game does, each through the example's "Game" scene.</summary>
public class GameTests
{
    /// <summary>
    /// Rebound by Load after every scene load, since a load replaces these objects.
    /// </summary>
    LevelManager manager;
    Movement cannon;
    Player player;

    /// <summary>
    /// The resets come before Load, so every scene starts from empty saved data and cleared ad,
    /// quit, tower and bullet values.
    /// </summary>
    public GameTests()
    {
        GameScene.Register();
        PlayerPrefs.DeleteAll();
        Advertisement.ready = AdmobAddsCalling.ready = Application.quitRequested = false;
        Advertisement.shown = AdmobAddsCalling.shown = Player.LengthTower = Player.BulletNO = 0;
        Load();
    }

    /// <summary>
    /// asked is true when a game button has already requested the load, so only the frames and the
    /// lookups remain.
    /// </summary>
    void Load(bool asked = false)
    {
        if (!asked) SceneManager.LoadScene("Game");
        Engine.Frame();
        Engine.Frame();
        manager = UnityEngine.Object.FindObjectsOfType<LevelManager>()[0];
        cannon = GameObject.Find("Player").GetComponent<Movement>();
        player = cannon.GetComponent<Player>();
    }

    static GameObject Child(GameObject parent, int index) => parent.transform.GetChild(index).gameObject;

    static TowerPlateform Platform(string stage) => GameObject.Find(stage).transform.GetComponentInChildren<TowerPlateform>();

    /// <summary>
    /// The condition never holds, so RunUntil only stops at the time limit.
    /// </summary>
    static void Run(float seconds) => GameScene.RunUntil(() => false, seconds);

    // Of a pair of on/off buttons, only the one at index shows.
    static void Shows(GameObject[] buttons, int index) => Assert.Equal((index == 0, index == 1), (buttons[0].activeSelf, buttons[1].activeSelf));

    /// <summary>
    /// In this scene the cannon stops at the first checkpoint, near z 5 as the checkpoint test
    /// shows.
    /// </summary>
    void ReachCheckpoint()
    {
        cannon.Move();
        Assert.True(GameScene.RunUntil(() => !cannon.isMoving));
    }

    // The first bullet meets the target, as the engine reports a contact.
    Bullet Shoot(string target)
    {
        // The bullet is switched on first so that it is live when it takes the contact.
        player.bullets[0].SetActive(true);
        Bullet bullet = player.bullets[0].GetComponent<Bullet>();
        bullet.SendMessage("OnCollisionEnter", new Collision(GameObject.Find(target).transform));
        return bullet;
    }

    [Fact]
    public void SceneStart_ResetsTheLevelAndAppliesSavedSettings()
    {
        // Saved level 2 shows as Level 3, so the label is the saved level plus one; the stale
        // score and flags set next are cleared by the reload, while the best score comes back from
        // PlayerPrefs.
        PlayerPrefs.SetInt("Level", 2);
        PlayerPrefs.SetInt("BESTSCORE", 7);
        manager.enabled = false;
        LevelManager.SCORE = 5;
        LevelManager.LevelFailed = LevelManager.LevelClear = LevelManager.Fire = true;
        Load();
        Assert.False(LevelManager.LevelFailed || LevelManager.LevelClear || LevelManager.Fire);
        Assert.Equal((0, 7, "Level 3"), (LevelManager.SCORE, LevelManager.BESTSCORE, manager.levelNoText.text));
        Assert.True(manager.BG_Music.activeSelf);
        Shows(manager.Music_btn, 0);
        Shows(manager.vibration_btn, 0);
        // Sky, water colour and the single active effect are each taken from the manager's lists.
        Assert.Contains(RenderSettings.skybox, manager.skype);
        Assert.Contains(manager.water.GetComponent<MeshRenderer>().material.color, manager.color);
        Assert.Single(manager.Effect, effect => effect.activeSelf);
    }

    [Fact]
    public void Hud_ShowsScoreBestLevelAndDiamondsAndBlanksBehindTheEndPanel()
    {
        LevelManager.BESTSCORE = 3;
        LevelManager.SCORE = 5;
        PlayerPrefs.SetInt("Diamond", 2);
        // The first frame lifts the best score from 3 to the current 5; the texts are checked
        // after the second.
        Engine.Frame();
        Assert.Equal(5, LevelManager.BESTSCORE);
        Engine.Frame();
        Text[] texts = { manager.ScoreText, manager.ScoreScreenText, manager.BestScoreText, manager.levelNoText, manager.levelNoClearedText, manager.DiamondNoText };
        Assert.Equal(new[] { " 5", "5", "Best 5", "Level 1", "Level 1", "  2" }, texts.Select(t => t.text));
        // With the end panel up, the screen score and the level label become a single space.
        manager.panel.SetActive(true);
        Engine.Frame();
        Assert.Equal((" ", " "), (manager.ScoreScreenText.text, manager.levelNoText.text));
    }

    [Fact]
    public void Path_FollowsTheWaypointsAndStopsAfterTheLast()
    {
        // With both stages off nothing halts the cannon: the box shows between z 11 and 12, and it
        // stops between 29 and 30 and is still there a second later.
        GameObject.Find("Stage1").SetActive(false);
        GameObject.Find("Stage2").SetActive(false);
        LevelManager.Fire = true;
        cannon.Move();
        Assert.False(manager.playbtn.activeSelf || LevelManager.Fire);
        Assert.True(GameScene.RunUntil(() => Movement.ShowBox));
        Assert.InRange(cannon.transform.position.z, 11, 12);
        Assert.True(GameScene.RunUntil(() => !cannon.isMoving));
        Run(1);
        Assert.InRange(cannon.transform.position.z, 29, 30);
    }

    [Fact]
    public void Checkpoint_StopsTheCannonAndBuildsTheStage()
    {
        Transform face = GameObject.Find("Face").transform;
        // The face is set off to the side so the turn can be measured; y is zeroed because only
        // the turn about up is checked.
        face.localPosition = new Vector3(4, 1, 0);
        ReachCheckpoint();
        Assert.InRange(cannon.transform.position.z, 4.9f, 5.1f);
        Vector3 toFace = face.position - cannon.transform.position;
        toFace.y = 0;
        Assert.InRange(Vector3.Angle(cannon.transform.forward, toFace), 0, 0.1f);
        Assert.False(GameObject.Find("Checkpoint").GetComponent<SphereCollider>().enabled);
        Assert.NotNull(GameObject.Find("Stack"));
        // Building the stage gives a tower of 3 and 4 bullets.
        Assert.Equal((3, 4), (Player.LengthTower, Player.BulletNO));
        Assert.NotNull(GameObject.Find("WeaponArrow(Clone)"));
    }

    [Fact]
    public void Hurdles_SpinAndGoDownOnceHardeldown()
    {
        Platform("Stage1").Build();
        Transform hurdles = GameObject.Find("Hurdles").transform;
        Quaternion before = hurdles.rotation;
        // One frame spins the hurdles; once Hardeldown is set, the next frame switches them off.
        Engine.Frame();
        Assert.NotEqual(before, hurdles.rotation);
        RotateEnemyModel.Hardeldown = true;
        Engine.Frame();
        Assert.False(hurdles.gameObject.activeSelf);
    }

    // Coin form: the min or the max index only; range form: min up to max, max excluded. An empty
    // array (null here) is passed over.
    [Theory]
    [InlineData(0, "", "")]
    [InlineData(1, null, "03")]
    [InlineData(1, "03", "03")]
    [InlineData(5, "012", "03")]
    [InlineData(20, "03", "012")]
    [InlineData(60, "012", "012")]
    public void RandomWork_PicksOneHurdleEachByLevelBand(int level, string inner, string outer)
    {
        PlayerPrefs.SetInt("Level", level);
        RandomWork random = Child(Platform("Stage1").tower, 1).GetComponent<RandomWork>();
        if (inner == null) random.InnerHardel = new GameObject[0];
        Platform("Stage1").Build();
        // Each of the forty rounds re-enables the RandomWork object so it picks again, and its
        // hurdles are switched off after the check so the next round counts only new picks. At
        // level 5 the inner pick is one of 0 to 2 and the outer 0 or 3; with no inner hurdles the
        // expected count is Math.Min(0, 1), so none.
        for (int i = 0; i < 40; i++)
        {
            foreach (var (hurdles, picks) in new[] { (random.InnerHardel, inner ?? ""), (random.OuterHardel, outer) })
            {
                Assert.Equal(Math.Min(picks.Length, 1), hurdles.Count(h => h.activeSelf));
                Assert.All(Enumerable.Range(0, hurdles.Length).Where(h => hurdles[h].activeSelf), h => Assert.Contains(h.ToString(), picks));
                Array.ForEach(hurdles, h => h.SetActive(false));
            }
            random.gameObject.SetActive(false);
            random.gameObject.SetActive(true);
        }
    }

    [Fact]
    public void BlockColour_IsOneOfTheSix()
    {
        Platform("Stage1").Build();
        // The frame lets the built blocks take their colours before they are checked.
        Engine.Frame();
        CombinationColor[] blocks = GameObject.Find("Stack").GetComponentsInChildren<CombinationColor>();
        Assert.Equal(3, blocks.Length);
        Assert.All(blocks, block => Assert.Contains(block.GetComponent<MeshRenderer>().material.color, block.color));
    }

    [Fact]
    public void Fire_ShootsTheNextBulletEachTickAndDrainsTheGauge()
    {
        Platform("Stage1").Build();
        Engine.Frame();
        Assert.Equal("3", player.BulletText.text);
        // Holding fire hides the main panel; within 0.2 s the first bullet flies and the gauge
        // falls from 1 to 0.93, holds for 0.1 s, then the second bullet takes it to 0.86, 0.07 a
        // shot.
        manager.PointerDown();
        Assert.False(manager.MainPanel.activeSelf);
        Assert.True(GameScene.RunUntil(() => player.bullets[0].activeSelf, 0.2f));
        Assert.Equal(0.93f, player.BulletImg.fillAmount, 3);
        Run(0.1f);
        Assert.Equal(0.93f, player.BulletImg.fillAmount, 3);
        Assert.True(GameScene.RunUntil(() => player.bullets[1].activeSelf, 0.1f));
        Assert.Equal(0.86f, player.BulletImg.fillAmount, 3);
    }

    [Fact]
    public void Gauge_StaysWithinZeroToOneAndFireNeedsTargetsAndGauge()
    {
        // With no stage built there are no targets, so the gauge stays full. Setting BulletNO to
        // 100 lets it drain to 0 within 3 s, after which no bullet is out and the count is blank;
        // releasing refills it to 1 within 3 s.
        manager.PointerDown();
        Run(0.5f);
        Assert.Equal(1, player.BulletImg.fillAmount);
        Player.BulletNO = 100;
        Run(3);
        Assert.Equal(0, player.BulletImg.fillAmount);
        Run(1);
        Assert.All(player.bullets, bullet => Assert.False(bullet.activeSelf));
        Assert.Equal("", player.BulletText.text);
        manager.PointerUp();
        Run(3);
        Assert.Equal(1, player.BulletImg.fillAmount);
    }

    [Fact]
    public void BulletFlight_PastRangeSwitchesOffBackAtItsPose()
    {
        GameObject bullet = player.bullets[0];
        Vector3 start = bullet.transform.localPosition;
        // Fired twice to show that the reset pose and zero velocity also hold for the next shot.
        for (int shot = 0; shot < 2; shot++)
        {
            bullet.SetActive(true);
            Engine.Frame();
            Assert.True(bullet.transform.localPosition.z > start.z);
            Assert.True(GameScene.RunUntil(() => !bullet.activeSelf, 2));
            Assert.Equal(start, bullet.transform.localPosition);
            Assert.Equal(Vector3.zero, bullet.GetComponent<Rigidbody>().velocity);
        }
    }

    // At saved level 0 a block scores 1, above it the saved level.
    [Theory]
    [InlineData(0, 1)]
    [InlineData(2, 2)]
    public void BlockHit_DestroysTheBlockScoresAndDropsTheTower(int level, int points)
    {
        PlayerPrefs.SetInt("Level", level);
        Platform("Stage1").Build();
        Engine.Frame();
        GameObject block = GameObject.Find("Block0");
        // Colour and place are read before the hit, as the block is destroyed and the burst must
        // reuse both.
        Color colour = block.GetComponent<MeshRenderer>().material.color;
        Vector3 at = block.transform.position;
        Bullet bullet = Shoot("Block0");
        Engine.Frame();
        Assert.False(block || bullet.gameObject.activeSelf);
        // One block takes the tower from 3 to 2 and the bullets from 4 to 3, and the stack sinks
        // to y 0.2.
        Assert.Equal((points, 2, 3), (LevelManager.SCORE, Player.LengthTower, Player.BulletNO));
        Assert.Equal(0.2f, GameObject.Find("Stack").transform.position.y, 3);
        ParticleSystem burst = bullet.Partical.GetComponent<ParticleSystem>();
        Assert.True(burst.isPlaying && bullet.DesHit.isPlaying);
        Assert.Equal(at, bullet.Partical.transform.position);
        Assert.Equal(colour, burst.startColor);
        Assert.Equal(colour, bullet.Partical.GetComponent<ParticleSystemRenderer>().material.GetColor("_TintColor"));
    }

    [Fact]
    public void DiamondHit_CountsTheDiamondDownsTheHurdlesAndMovesOn()
    {
        // The checkpoint stop builds the stage holding the diamond; the hit saves one diamond,
        // spends a bullet (4 to 3), lowers the hurdles and sets the cannon moving again.
        ReachCheckpoint();
        Vector3 at = GameObject.Find("Diamond").transform.position;
        Bullet bullet = Shoot("Diamond");
        Engine.Frame();
        Assert.True(bullet.DiamondHit.isPlaying && bullet.DiamondPartical.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(at, bullet.DiamondPartical.transform.position);
        Assert.True(RotateEnemyModel.Hardeldown && cannon.isMoving);
        Assert.Equal((1, 3), (PlayerPrefs.GetInt("Diamond"), Player.BulletNO));
        Assert.Null(GameObject.Find("Diamond"));
    }

    [Fact]
    public void LastBoxHit_OpensTheBoxAndClearsTheLevelLater()
    {
        Platform("Stage2").Build();
        Bullet bullet = Shoot("LastBox");
        Assert.True(bullet.BoxHit.isPlaying && GameObject.Find("Lid").GetComponent<Animator>().enabled && RotateEnemyModel.Hardeldown);
        Assert.False(bullet.gameObject.activeSelf);
        // Bullets drop to 0 at once, but the clear comes only between 2.4 and 2.6 s after the hit.
        Assert.Equal(0, Player.BulletNO);
        Run(2.4f);
        Assert.False(LevelManager.LevelClear);
        Assert.True(GameScene.RunUntil(() => LevelManager.LevelClear, 0.2f));
    }

    [Fact]
    public void Miss_OnlySwitchesTheBulletOff()
    {
        Platform("Stage1").Build();
        Bullet bullet = Shoot("Hurdles");
        Engine.Frame();
        Assert.False(bullet.gameObject.activeSelf);
        // A hit on a hurdle changes neither the score, the tower, the bullet count nor the stack's
        // children.
        Assert.Equal((0, 3, 4, 4), (LevelManager.SCORE, Player.LengthTower, Player.BulletNO, GameObject.Find("Stack").transform.childCount));
    }

    [Fact]
    public void ExtraScore_AddsTenPerLevelAndShowsItForABit()
    {
        PlayerPrefs.SetInt("Level", 2);
        Load();
        player.bullets[0].SetActive(true);
        // At saved level 2 the score jumps by 30, ten times the shown level 3; the bonus image
        // stays up for 1.4 s and is gone within the next 0.2 s.
        Assert.True(GameScene.RunUntil(() => LevelManager.SCORE > 0, 1));
        GameObject image = GameObject.Find("ExtraScore").GetComponent<ExtraScore>().ImgExtra;
        Assert.Equal((30, " + 30"), (LevelManager.SCORE, Child(image, 1).GetComponent<Text>().text));
        Run(1.4f);
        Assert.True(image.activeSelf);
        Assert.True(GameScene.RunUntil(() => !image.activeSelf, 0.2f));
    }

    [Fact]
    public void LevelFailed_ByAnEnemyBulletShowsTheFailurePanelOnce()
    {
        AdmobAddsCalling.ready = true;
        ReachCheckpoint();
        LevelManager.SCORE = 4;
        Transform enemy = GameObject.Find("EnemyBullet").transform;
        // Aimed straight at the stopped cannon at speed 6.
        enemy.GetComponent<Rigidbody>().velocity = (cannon.transform.position - enemy.position).normalized * 6;
        Assert.True(GameScene.RunUntil(() => Child(manager.panel, 0).activeSelf, 2));
        Assert.False(cannon.isMoving || manager.playbtn.activeSelf || cannon.arrow.activeSelf || enemy.gameObject.activeSelf);
        Assert.True(cannon.destroypartical.activeSelf && manager.panel.activeSelf);
        Assert.Equal((4, 1), (PlayerPrefs.GetInt("BESTSCORE"), AdmobAddsCalling.shown));
        // The best score has saved the 4; a clear flagged afterwards changes nothing: unityAd
        // stays 1, the level stays 0 and the failure child stays shown.
        LevelManager.LevelClear = true;
        Engine.Frame();
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("unityAd"), PlayerPrefs.GetInt("Level")));
        Shows(new[] { Child(manager.panel, 0), Child(manager.panel, 1) }, 0);
    }

    [Fact]
    public void LevelClear_ShowsTheClearPanelOnceAndAdvancesTheLevel()
    {
        AdmobAddsCalling.ready = true;
        LevelManager.SCORE = 6;
        LevelManager.LevelClear = true;
        // Two frames: the second child of the panel shows, the best score saves 6, the level goes
        // from 0 to 1, AdmobAd reaches 1 and AdMob's ready ad is shown.
        Engine.Frame();
        Engine.Frame();
        Assert.True(manager.panel.activeSelf);
        Shows(new[] { Child(manager.panel, 0), Child(manager.panel, 1) }, 1);
        Assert.Equal((6, 1, 1, 1), (PlayerPrefs.GetInt("BESTSCORE"), PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("AdmobAd"), AdmobAddsCalling.shown));
    }

    // Failures and clears each keep a counter; an ad is tried when it is a multiple of 3, AdMob
    // first, else Unity Ads.
    [Fact]
    public void Ads_AreTriedOnTheFirstAndFourthFailureAndCountedApartFromClears()
    {
        // The unityAd counter stands at 0, 1, 2 and 3 at the four failures, and only 0 and 3 are
        // multiples of 3, so Unity Ads goes 1, 1, 1, 2; the clear then uses AdmobAd at 0 and, with
        // AdMob not ready, Unity Ads shows the third.
        Advertisement.ready = true;
        int[] shown = new int[4];
        for (int i = 0; i < 4; i++)
        {
            Load();
            LevelManager.LevelFailed = true;
            Engine.Frame();
            shown[i] = Advertisement.shown;
        }
        Assert.Equal(new[] { 1, 1, 1, 2 }, shown);
        Assert.Equal((4, 0), (PlayerPrefs.GetInt("unityAd"), PlayerPrefs.GetInt("AdmobAd")));
        Load();
        LevelManager.LevelClear = true;
        Engine.Frame();
        Assert.Equal(3, Advertisement.shown);
    }

    [Fact]
    public void SceneButtons_LoadTheGameAfresh()
    {
        Application.openedURL = null;
        // Each button must leave a new manager and a zero score; rate is expected to set openedURL
        // as well.
        foreach (Action<LevelManager> press in new Action<LevelManager>[] { m => m.Restart(), m => m.home(), m => m.next(), m => m.rate() })
        {
            LevelManager before = manager;
            LevelManager.SCORE = 9;
            press(manager);
            Load(asked: true);
            // The old manager tests false once the scene is replaced, as a destroyed object does
            // in Unity.
            Assert.False(before);
            Assert.Equal(0, LevelManager.SCORE);
        }
        Assert.NotNull(Application.openedURL);
    }

    [Fact]
    public void Settings_TogglesThePanelAndAsksBeforeQuitting()
    {
        // The button toggles the panel; exit shows a Unity ad, No leaves the quit flag off and Yes
        // sets it.
        manager.SettingBtn();
        Assert.True(manager.SettingPanel.activeSelf);
        manager.SettingBtn();
        Assert.False(manager.SettingPanel.activeSelf);
        Advertisement.ready = true;
        manager.exitbtn();
        Assert.Equal(1, Advertisement.shown);
        manager.Nobtn();
        Assert.False(Application.quitRequested);
        manager.yesbtn();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Music_IsSavedSwitchedAndReappliedAtTheNextStart()
    {
        // SounOn saves Music 1, and the next start turns background music off and shows the second
        // button; SoundOff reverses both and saves 0.
        manager.SounOn();
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Load();
        Assert.False(manager.BG_Music.activeSelf);
        Shows(manager.Music_btn, 1);
        manager.SoundOff();
        Assert.True(manager.BG_Music.activeSelf && PlayerPrefs.GetInt("Music") == 0);
        Shows(manager.Music_btn, 0);
    }

    [Fact]
    public void Vibration_IsSavedSwitchedAndReappliedAtTheNextStart()
    {
        // Cleared first because the constructor does not reset it; the three entries of 5 come
        // from VibrateOn, the reload and VibrateOff.
        Vibration.vibrations.Clear();
        manager.VibrateOn();
        Assert.Equal(1, PlayerPrefs.GetInt("Vibration"));
        Load();
        Shows(manager.vibration_btn, 1);
        manager.VibrateOff();
        Assert.Equal(0, PlayerPrefs.GetInt("Vibration"));
        Shows(manager.vibration_btn, 0);
        Assert.Equal(new long[] { 5, 5, 5 }, Vibration.vibrations);
    }
}
