using System;
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using EnergySuite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    static CharacterController_Own Runner => Get<CharacterController_Own>("Player");
    static LevelController Level => Get<LevelController>("LevelController");
    static Vector3 At => GameObject.Find("Player").transform.position;

    /// <summary>Through the menu: the level's button, then Play.</summary>
    static void Choose(int level, int seed = 1)
    {
        PlayerPrefs.SetInt("LevelsCompleted", level - 1);
        GameHost.Load(1);
        GameHost.Click(level.ToString());
        UnityEngine.Random.InitState(seed);
        GameHost.Click("Play");
    }

    /// <summary>Straight into the level scene, the random generator seeded.</summary>
    static void Enter(int level, int seed, int scene = 2)
    {
        PlayerPrefs.SetInt("Currentlevel", level);
        UnityEngine.Random.InitState(seed);
        GameHost.Load(scene);
    }

    static void RunUntil(Func<bool> done, float seconds = 60)
    {
        for (int i = 0; i < seconds / GameHost.FrameSeconds && !done(); i++)
            GameHost.Frame();
        Assert.True(done());
    }

    static GameObject[] Tagged(string tag) =>
        UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.tag == tag).Select(c => c.gameObject).OrderBy(o => o.transform.position.z).ToArray();

    static void ToLane(float x)
    {
        while (Math.Abs(At.x - x) > 0.01f)
        {
            GameHost.Key(At.x < x ? "RightArrow" : "LeftArrow");
            RunUntil(() => Math.Abs(At.x * 100 % 45) < 0.01f, 1);
        }
    }

    static string Slots(string prefix) => string.Concat(Enumerable.Range(1, 4).Select(i => GameHost.Show(prefix + i)));

    [Fact]
    public void BuildLaysRoadsAndPutsEveryItemOnASpawnPoint()
    {
        PlayerPrefs.SetInt("AddedTimeTotal", 5);
        for (int seed = 1; seed <= 6; seed++)
        {
            Enter(2, seed);
            Assert.Equal("0:45", Level.LevelTimeText.text);
            Assert.Equal(new[] { 13.45f, 20.64f, 27.83f }, Level.CurrentLevelRoads.Select(r => (float)Math.Round(r.transform.position.z, 2)));
            Assert.Equal(41.28f, GameObject.Find("Finish(Clone)").transform.position.z, 2);
            Vector3[] points = Level.spawnPointArray.Select(p => p.transform.position).ToArray();
            int Point(Vector3 v) => Array.FindIndex(points, p => Math.Abs(p.x - v.x) < 1e-4 && Math.Abs(p.z - v.z) < 1e-4);
            GameObject[] obstacles = new[] { "Obstacles", "UnderObstacles", "JumpObstacle" }.SelectMany(Tagged).ToArray();
            Assert.NotEmpty(obstacles);
            Assert.All(obstacles, o => Assert.True(Point(o.transform.position) >= 0 && Math.Abs(o.transform.position.y - 0.57f) < 1e-4, o.name + " at " + o.transform.position));
            GameObject[] items = Tagged("FruitstoCollect").Select(c => c.transform.parent.gameObject).ToArray();
            Assert.Equal(new[] { ("Coin", 4), ("fruit1", 2), ("fruit2", 2), ("fruit3", 2), ("fruit4", 2) }, items.GroupBy(i => i.name).OrderBy(g => g.Key).Select(g => (g.Key, g.Count())));
            int[] used = items.Concat(obstacles).Select(i => Point(i.transform.position)).ToArray();
            Assert.Equal(used.Length, used.Where(i => i >= 0).Distinct().Count());
        }
        Assert.Equal(("apple", "banana", "cherry", "grape"), (Level.fruit1Image.sprite.name, Level.WinFruit2Image.sprite.name, Level.LostFruit3Image.sprite.name, Level.PauseFruit4Image.sprite.name));
    }

    [Fact]
    public void CountdownEndsTheRunThenContinueOrTheLostPopup()
    {
        Choose(6);
        Assert.Equal("0:08", Level.LevelTimeText.text);
        RunUntil(() => Level.FreezeTimer, 10);
        Assert.True(Runner.StopRunning);
        Assert.Equal("0:00", Level.LevelTimeText.text);
        GameHost.Wait(1.9f);
        Assert.False(Active("TimeOverPopup"));
        RunUntil(() => Active("TimeOverPopup"), 0.2f);
        GameHost.Click("Continue");
        Assert.Equal(28, Diamonds);
        Assert.False(Runner.StopRunning || Active("TimeOverPopup"));
        Assert.Equal(20, Level.MapTime);
        RunUntil(() => Active("LostPopup"), 23);
        Assert.False(Active("TimeOverPopup"));
    }

    void Lose()
    {
        Choose(2, 2);
        RunUntil(() => Active("LostPopup"));
    }

    [Fact]
    public void RetryAndMainMenuSpendALife()
    {
        Lose();
        GameHost.Click("Retry");
        Assert.Equal((4, 2), (EnergySuiteManager.GetAmount(TimeValue.Life), Application.loadedLevel));
        EnergySuiteManager.Use(TimeValue.Life, 3);
        Lose();
        GameHost.Click("Retry");
        Assert.Equal((0, 1), (EnergySuiteManager.GetAmount(TimeValue.Life), Application.loadedLevel));
        EnergySuiteManager.Add(TimeValue.Life, 2);
        Lose();
        GameHost.Click("MainMenu");
        Assert.Equal((1, 1), (EnergySuiteManager.GetAmount(TimeValue.Life), Application.loadedLevel));
    }

    [Fact]
    public void NextAfterAWinBanksCoinsAndOpensTheNextLevel()
    {
        Choose(1);
        RunUntil(() => Active("VictoryPopup"));
        PlayerPrefs.SetInt("Currentlevel", 6);
        GameHost.Frame();
        Assert.False(Get<Button>("Next").interactable);
        Get<LevelBuilderPlugin>("LevelBuilder").SetLevelDetails_NextClicked();
        Assert.Equal(6, PlayerPrefs.GetInt("Currentlevel"));
        PlayerPrefs.SetInt("Currentlevel", 1);
        GameHost.Frame();
        int coins = Coins + Runner.CollectedCoins;
        GameHost.Click("Next");
        GameHost.Click("Next");
        Assert.Equal((coins, 2, 0), (Coins, PlayerPrefs.GetInt("Currentlevel"), PlayerPrefs.GetInt("IsWinterLevel")));
        Assert.Contains("Time \"00:40\"", GameHost.Show("LevelTarget"));
        GameHost.Click("Play");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("0:40", Level.LevelTimeText.text);
    }

    [Fact]
    public void StartReadsSavedSettingsAndStartsRunningAndAmbientSound()
    {
        ObscuredPrefs.SetInt("GraphicsQuality", 3);
        ObscuredPrefs.SetInt("GameTotalCoins", 77);
        PlayerPrefs.SetFloat("CurrentMusicVolume", 0.4f);
        PlayerPrefs.SetInt("IsHatPurchased", 1);
        Enter(1, 1);
        Assert.Equal((3, 77, 0.4f, 1f), (QualitySettings.GetQualityLevel(), Runner.GameTotalCoins, Runner.Music.volume, Runner.SoundFX.volume));
        Assert.Contains("Hat renderer on\n  glasses renderer off", GameHost.Show("Player"));
        GameHost.Wait(0.4f);
        Assert.True(Runner.StopRunning);
        GameHost.Wait(0.2f);
        Assert.False(Runner.StopRunning);
        GameHost.Wait(8.5f);
        Assert.Equal(2, Regex.Matches(Printed(), "sound birds").Count);
        Enter(1, 1, 3);
        GameHost.Wait(2.1f);
        Assert.Contains("sound city", Printed());
    }

    [Fact]
    public void KeysAndButtonsJumpSlideAndChangeLane()
    {
        Enter(1, 1);
        GameHost.Wait(0.6f);
        CapsuleCollider capsule = Get<CapsuleCollider>("Player");
        GameHost.Key("LeftArrow");
        RunUntil(() => At.x == -0.45f, 1);
        GameHost.Key("LeftArrow");
        GameHost.Wait(0.3f);
        Assert.Equal(-0.45f, At.x);
        GameHost.Click("Right");
        RunUntil(() => At.x == 0, 1);
        GameHost.Key("UpArrow");
        Assert.Equal(0.38f, capsule.center.y);
        GameHost.Wait(0.2f);
        GameHost.Key("UpArrow");
        GameHost.Wait(0.3f);
        Assert.Equal(0.14f, capsule.center.y);
        GameHost.Click("Down");
        Assert.Equal(0.05f, capsule.height);
        GameHost.Wait(0.6f);
        Assert.Equal(0.29f, capsule.height);
    }

    [Fact]
    public void AJumpClearsALogAndASlidePassesUnderABarrier()
    {
        Enter(2, 5);
        GameHost.Wait(0.6f);
        foreach (GameObject obstacle in Tagged("JumpObstacle").Concat(Tagged("UnderObstacles")).OrderBy(o => o.transform.position.z))
        {
            ToLane(obstacle.transform.position.x);
            RunUntil(() => At.z >= obstacle.transform.position.z - 1);
            GameHost.Key(obstacle.tag == "JumpObstacle" ? "UpArrow" : "DownArrow");
            RunUntil(() => At.z > obstacle.transform.position.z + 0.5f);
        }
        Assert.Equal(40, Level.MapTime);
        Assert.DoesNotContain("sound hit", Printed());
    }

    [Fact]
    public void CollectedFruitsAndCoinsAreCountedHiddenAndShown()
    {
        Enter(2, 2);
        RunUntil(() => Active("LostPopup"));
        int[] counts = { Runner.CollectedFruit1Num, Runner.CollectedFruit2Num, Runner.CollectedFruit3Num, Runner.CollectedFruit4Num };
        string printed = Printed();
        Assert.True(counts.Sum() > 0 && Runner.CollectedCoins > 0);
        Assert.Equal(counts.Sum(), Regex.Matches(printed, "sound fruit").Count);
        Assert.Equal(Runner.CollectedCoins, Regex.Matches(printed, "sound coin").Count);
        var hidden = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("fruit") || t.name == "Coin").Select(t => t.GetChild(0).gameObject).Where(o => !o.activeSelf).ToArray();
        Assert.Equal(counts.Sum() + Runner.CollectedCoins, hidden.Length);
        for (int i = 0; i < 4; i++)
            Assert.Contains($"Fruit{i + 1}\n    Text \"{counts[i]}/1\"\n    Image [{Level.levelData.Levels[1].fruitTypes[i].name.ToLowerInvariant()}]" + (counts[i] >= 1 ? "\n    Mark" : "\n  "), GameHost.Show("HUD"));
        Assert.Contains($"CoinSlot\n    Text \"{Runner.CollectedCoins}\"", GameHost.Show("HUD"));
    }

    [Fact]
    public void HitsVibrateCostTwoSecondsAndRespawnBeforeTheObstacle()
    {
        Enter(2, 4);
        GameObject block = Tagged("Obstacles")[0];
        RunUntil(() => Runner.StopRunning && Runner.CanStartGame);
        int shownAtHit = Level.TimeNow;
        Assert.Equal(38, Level.MapTime);
        Assert.True(Level.FreezeTimer && Active("TimeLostText"));
        Assert.Contains("sound hit\nvibrate", Printed());
        GameHost.Wait(1.9f);
        RunUntil(() => !Runner.StopRunning, 0.2f);
        Assert.Equal((0f, block.transform.position.z - 2), (At.x, At.z));
        Assert.True(Active("BornEffect") && !Level.FreezeTimer && !Active("TimeLostText"));
        GameHost.Frame();
        Assert.Equal(shownAtHit - 2, Level.TimeNow);
        RunUntil(() => Active("TimeLostText"));
        Assert.Equal(33, Level.MapTime);
        Assert.Equal(Tagged("JumpObstacle")[0].transform.position.x, At.x);
        Assert.False(Runner.StopRunning);
        GameHost.Wait(2.9f);
        Assert.True(Active("TimeLostText"));
        RunUntil(() => !Active("TimeLostText"), 0.2f);
        Assert.False(Active("BornEffect"));
    }

    [Fact]
    public void FinishWinsWithEveryMinimumElseLoses()
    {
        Choose(1);
        RunUntil(() => Runner.StopRunning && At.z > 30);
        string printed = Printed();
        Assert.Contains("sound win", printed);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCompleted"));
        Assert.False(Active("VictoryPopup"));
        GameHost.Wait(2);
        Assert.Equal(0, Time.timeScale);
        int stars = Regex.Matches(printed, "sound hit").Count < 2 ? 3 : 2;
        Assert.Equal(stars, Regex.Matches(GameHost.Show("VictoryPopup"), "Star").Count);
        Assert.Contains($"WinFruit1\n  Text \"{Runner.CollectedFruit1Num}/0\"\n  Image [apple]\n  Mark", Slots("WinFruit"));
        Lose();
        Assert.Contains("sound fail", Printed());
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCompleted"));
        int[] counts = { Runner.CollectedFruit1Num, Runner.CollectedFruit2Num, Runner.CollectedFruit3Num, Runner.CollectedFruit4Num };
        Assert.Equal(counts.Select(c => c < 1), Enumerable.Range(1, 4).Select(i => GameHost.Show("LostFruit" + i).Contains("Mark")));
        Assert.Contains(counts.Where(c => c < 1).Count(), new[] { 1, 2, 3, 4 });
    }

    [Fact]
    public void PauseFreezesContinueRunsExitCostsALifeWithoutBanking()
    {
        Enter(2, 2);
        RunUntil(() => Runner.CollectedCoins > 0);
        GameHost.Key("Escape");
        float z = At.z;
        GameHost.Wait(1);
        Assert.Equal((0f, z), (Time.timeScale, At.z));
        Assert.Equal(Runner.CollectedFruit1Num >= 1, GameHost.Show("PauseFruit1").Contains("Mark"));
        GameHost.Click("Continue");
        GameHost.Wait(0.5f);
        Assert.True(At.z > z && !Active("PauseMenu"));
        GameHost.Click("PauseBtn");
        Assert.Equal(0, Time.timeScale);
        GameHost.Click("Exit");
        Assert.Equal((4, 1, 50, 1f), (EnergySuiteManager.GetAmount(TimeValue.Life), Application.loadedLevel, Coins, Time.timeScale));
    }

    [Fact]
    public void ExitAfterAResultBanksTheCoins()
    {
        Choose(1);
        RunUntil(() => Active("VictoryPopup"));
        Assert.True(Runner.CollectedCoins > 0);
        int coins = Coins + Runner.CollectedCoins;
        GameHost.Click("Exit");
        Assert.Equal((coins, 1), (Coins, Application.loadedLevel));
    }
}
