// The start: loads "Game" and plays it as a user would, printing what the scripts make of it.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    /// <summary>
    /// Both are looked up again by Load after each scene load, because the old scene's objects are
    /// dropped when the new one is built.
    /// </summary>
    static LevelManager manager;
    static Movement cannon;

    static void Main()
    {
        GameScene.Register();
        Load();
        ReachCheckpoint();
        HoldFire();
        Console.WriteLine($"Diamond down: the cannon moves on ({cannon.isMoving})");
        // The program waits until the cannon stops again; the print below shows this stop is the
        // checkpoint of the last box.
        GameScene.RunUntil(() => !cannon.isMoving);
        Console.WriteLine($"Checkpoint at z {cannon.transform.position.z:0.0}: the last box shown, targets {Player.BulletNO}");
        HoldFire();
        Console.WriteLine($"Last box hit: its lid opens ({GameObject.Find("Lid").GetComponent<Animator>().enabled})");
        // Child 1 of the panel is the level-clear panel, and child 0, waited for at the end, is
        // the failure panel.
        GameScene.RunUntil(() => manager.panel.transform.GetChild(1).gameObject.activeSelf);
        Console.WriteLine($"2.5 s later: level clear panel, {manager.BestScoreText.text}, saved level {PlayerPrefs.GetInt("Level")}");

        manager.next();
        Load();
        ReachCheckpoint();
        // One is taken off for the Hurdles object's own Transform, which GetComponentsInChildren
        // lists first; inactive children are not counted at all.
        Console.WriteLine($"Hurdles up: {GameObject.Find("Hurdles").GetComponentsInChildren<Transform>().Length - 1}");
        // No script of the game fires the enemy's bullets: the program launches one, as the enemy would.
        Transform enemy = GameObject.Find("EnemyBullet").transform;
        // Rigidbody.Step adds no gravity, so the bullet goes straight at the place where the
        // cannon stood at launch, at 6 units a second.
        enemy.GetComponent<Rigidbody>().velocity = (cannon.transform.position - enemy.position).normalized * 6;
        Console.WriteLine("An enemy bullet flies at the cannon");
        GameScene.RunUntil(() => manager.panel.transform.GetChild(0).gameObject.activeSelf);
        Console.WriteLine($"Level failed: failure panel shown, play button shown {manager.playbtn.activeSelf}, {manager.BestScoreText.text}");
    }

    static void Load()
    {
        SceneManager.LoadScene("Game");
        // LoadScene only records the name. The first frame ends by dropping every object and
        // building "Game", and the second sends Start to its scripts, so the lookups below find
        // the new scene ready.
        Engine.Frame();
        Engine.Frame();
        manager = UnityEngine.Object.FindObjectsOfType<LevelManager>()[0];
        cannon = GameObject.Find("Player").GetComponent<Movement>();
        Console.WriteLine($"Loaded \"Game\": {manager.levelNoText.text}, score {manager.ScoreScreenText.text}, {manager.BestScoreText.text}");
    }

    static void ReachCheckpoint()
    {
        cannon.Move();
        Console.WriteLine("Tap play: the cannon sets off along its path");
        GameScene.RunUntil(() => !cannon.isMoving);
        Console.WriteLine($"Checkpoint at z {cannon.transform.position.z:0.0}: tower shown, tower count \"{cannon.GetComponent<Player>().BulletText.text}\", targets {Player.BulletNO}");
    }

    // Press and hold fire until every target of the stage is down, then release.
    static void HoldFire()
    {
        manager.PointerDown();
        Console.WriteLine($"Fire pressed: main panel shown {manager.MainPanel.activeSelf}");
        // These snapshots are taken before the wait, so the first frame compares against the state
        // at the moment fire was pressed.
        int score = LevelManager.SCORE, targets = Player.BulletNO;
        GameScene.RunUntil(() =>
        {
            if (Player.BulletNO != targets)
            {
                Console.WriteLine($"  target down: score {LevelManager.SCORE}, tower count \"{cannon.GetComponent<Player>().BulletText.text}\", targets {Player.BulletNO}, diamonds{manager.DiamondNoText.text}");
            }
            else if (LevelManager.SCORE != score)
            {
                Console.WriteLine($"  a bullet through the bonus: score {LevelManager.SCORE}");
            }
            // The snapshots are updated every frame, so each drop in targets or rise in score is
            // printed once, on the frame it happens.
            score = LevelManager.SCORE;
            targets = Player.BulletNO;
            // The wait ends when no target of the stage is left; TowerPlateform.Build sets the
            // count when the stage's tower is shown.
            return targets == 0;
        });
        manager.PointerUp();
    }
}
