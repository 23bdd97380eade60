// Scenes 2 and 3, the level (one layout; the build index picks the ambient clip), built in code
// with every object and field that LevelController, LevelBuilderPlugin and CharacterController_Own
// read, and the road, finish, obstacle, fruit and coin prefabs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Lane x offsets, left to right. Index i pairs with LaneNames[i], and both the lane triggers
    /// and the spawn points read this array, so every lane trigger and every spawn point in a lane
    /// shares one x value.
    /// </summary>
    static readonly float[] Lanes = { -0.45f, 0, 0.45f };
    static readonly string[] LaneNames = { "LeftLane", "MiddleLane", "RightLane" };
    /// <summary>
    /// The length of one road piece along z. Each road's lane triggers run from z 0 to 7.19, and
    /// the spawn rows at z 1.5, 3.6 and 5.7 all fall inside that span.
    /// </summary>
    public const float RoadLength = 7.19f;
    /// <summary>
    /// Filled on the first BuildLevel only, because of the ??= there. Scenes 2 and 3, and every
    /// reload of them, then share the same road and finish prefabs.
    /// </summary>
    static GameObject[] roads;

    /// <summary>Road prefabs 7.19 long with lane triggers and 9 spawn points; the finish last.</summary>
    static GameObject[] BuildRoads()
    {
        // Builds one road prefab: three lane triggers plus a SpawnPoints child holding nine Point
        // children. Each call makes a separate object, so RoadA, RoadB and RoadC are distinct
        // assets.
        GameObject Road(string name)
        {
            var road = new GameObject(name);
            // With start 0 and length 7.19, each lane box sits at z 0 and has its centre shifted
            // 3.595 along z, so it covers z 0 to 7.19.
            LaneTriggers(road, 0, RoadLength);
            var points = new GameObject("SpawnPoints");
            points.transform.SetParent(road.transform);
            // The z loop is outer, so the Point children come row by row. The first three are z
            // 1.5 at x -0.45, 0 and 0.45; then z 3.6; then z 5.7.
            foreach (float z in new[] { 1.5f, 3.6f, 5.7f })
                foreach (float x in Lanes)
                {
                    var point = new GameObject("Point");
                    point.transform.SetParent(points.transform);
                    point.transform.localPosition = new Vector3(x, 0.1f, z);
                }
            return Asset(road);
        }
        // The finish has neither lane triggers nor spawn points. Its EndCollider is 2 wide and 0.5
        // deep, and its centre at y 0.5 with height 1 makes it span y 0 to 1.
        var finish = new GameObject("Finish");
        Box("EndCollider", finish, "Untagged", Vector3.zero, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 0.5f));
        // The three roads come first and the finish is the final element of the array handed to
        // LevelController as SummerMaps.
        return new[] { Road("RoadA"), Road("RoadB"), Road("RoadC"), Asset(finish) };
    }

    /// <summary>Lane triggers at x -0.45, 0, 0.45 from z start for length.</summary>
    static void LaneTriggers(GameObject parent, float start, float length)
    {
        // For each lane the box sits at z start, and its centre is moved length/2 forward, so it
        // covers start to start+length. For the start area, start -5 and length 18.45 give z -5 to
        // 13.45. Each box is 0.1 wide and spans y 0 to 1.
        for (int i = 0; i < 3; i++)
            Box(LaneNames[i], parent, "Untagged", new Vector3(Lanes[i], 0, start), new Vector3(0, 0.5f, length / 2), new Vector3(0.1f, 1, length));
    }

    /// <summary>
    /// A fruit slot whose children come in a fixed order: 0 Text, 1 Image, 2 Mark, with Mark
    /// hidden. Images reads child 1 and BuildLevel reads child 0, so inserting a child ahead of the
    /// Image would break both.
    /// </summary>
    static GameObject Slot(string name, GameObject parent)
    {
        GameObject slot = Ui(name, parent);
        Label("Text", slot, "");
        Ui("Image", slot).AddComponent<Image>();
        Picture("Mark", slot, "mark", false);
        return slot;
    }

    /// <summary>
    /// Four slots named prefix1 to prefix4, for example Fruit1 to Fruit4, in that order.
    /// </summary>
    static GameObject[] Slots(string prefix, GameObject parent) => Enumerable.Range(1, 4).Select(i => Slot(prefix + i, parent)).ToArray();

    /// <summary>
    /// Returns the Image at child 1 of each slot, in slot order.
    /// </summary>
    static Image[] Images(GameObject[] slots) => slots.Select(s => s.transform.GetChild(1).GetComponent<Image>()).ToArray();

    static void BuildLevel()
    {
        // Builds the road prefabs on the first level load and reuses them on every later load.
        roads ??= BuildRoads();
        var playerObject = new GameObject("Player");
        CharacterController_Own player = playerObject.AddComponent<CharacterController_Own>();
        playerObject.AddComponent<Rigidbody>();
        playerObject.AddComponent<AudioSource>();
        playerObject.AddComponent<CharacterController>();
        CapsuleCollider capsule = playerObject.AddComponent<CapsuleCollider>();
        // Centre y 0.14 with height 0.29 puts the capsule at about y -0.005 to 0.285; the radius
        // is 0.1.
        capsule.center = new Vector3(0, 0.14f, 0);
        capsule.height = 0.29f;
        capsule.radius = 0.1f;
        Animator animator = playerObject.AddComponent<Animator>();
        // Animation events swap the player's collider. Jump calls SetColliderJump at time 0 and
        // SetColliderDefault at 0.5; Slide calls SetColliderSlide at 0 and SetColliderDefault at
        // 0.6.
        animator.AddEvent("Jump", 0, "SetColliderJump");
        animator.AddEvent("Jump", 0.5f, "SetColliderDefault");
        animator.AddEvent("Slide", 0, "SetColliderSlide");
        animator.AddEvent("Slide", 0.6f, "SetColliderDefault");
        player.StopRunning = true;
        player.Hat = new GameObject("Hat");
        player.glasses = new GameObject("glasses");
        // Hat and glasses become children of the player with their renderers disabled, so Show
        // reports them as "renderer off" until something enables them.
        foreach (GameObject item in new[] { player.Hat, player.glasses })
        {
            item.transform.SetParent(playerObject.transform);
            item.AddComponent<SkinnedMeshRenderer>().enabled = false;
        }
        player.SoundFX = new GameObject("SoundFX").AddComponent<AudioSource>();
        player.Music = new GameObject("Music").AddComponent<AudioSource>();
        // A clip's position here is its index in SoundFxs: 0 birds, 1 hit, 2 to 7 fx2 to fx7, 8
        // win, 9 city, 10 fail.
        player.SoundFxs = Clips("birds", "hit", "fx2", "fx3", "fx4", "fx5", "fx6", "fx7", "win", "city", "fail");
        player.collectFruitSound = new AudioClip("fruit");
        player.collectCoinSound = new AudioClip("coin");
        player.WinnerSound = new AudioClip("winner");
        player.LostSound = new AudioClip("lost");
        player.ButtonPress = new AudioClip("button");

        // The start area's lane triggers cover z -5 to 13.45. The GameStarter box, tagged
        // GameStarter, sits at z 1 and is 2 wide and 0.2 deep.
        var start = new GameObject("StartArea");
        LaneTriggers(start, -5, 18.45f);
        Box("GameStarter", start, "GameStarter", new Vector3(0, 0, 1), new Vector3(0, 0.5f, 0), new Vector3(2, 1, 0.2f));

        var controllerObject = new GameObject("LevelController");
        LevelController level = controllerObject.AddComponent<LevelController>();
        // Player and controller hold references to each other. The plugin is created fresh on each
        // load, but it gets the shared level table and the player's SoundFX source.
        player.LevelController = controllerObject;
        level.Player = playerObject;
        level.SummerMaps = roads;
        // Each load starts with an empty road list.
        level.CurrentLevelRoads = new List<GameObject>();
        LevelBuilderPlugin plugin = new GameObject("LevelBuilder").AddComponent<LevelBuilderPlugin>();
        plugin.Levels = levels;
        plugin.SoundFX = player.SoundFX;
        level.levelData = plugin;

        GameObject canvas = Ui("Canvas", null);
        GameObject hud = Ui("HUD", canvas);
        level.LevelTimeText = Label("Timer", hud, "");
        player.CoinUI = Ui("CoinSlot", hud);
        Label("Text", player.CoinUI, "0");
        GameObject[] hudSlots = Slots("Fruit", hud);
        (player.Fruit1UI, player.Fruit2UI, player.Fruit3UI, player.Fruit4UI) = Four(hudSlots);
        (level.fruit1Image, level.fruit2Image, level.fruit3Image, level.fruit4Image) = Four(Images(hudSlots));
        // The Text at child 0 of each HUD slot, in slot order. Four then assigns them to
        // fruit1Text, fruit2Text, fruit3text and fruit4Text.
        Text[] texts = hudSlots.Select(s => s.transform.GetChild(0).GetComponent<Text>()).ToArray();
        (level.fruit1Text, level.fruit2Text, level.fruit3text, level.fruit4Text) = Four(texts);
        // Built inactive. The pause button's listeners run in the order given: the menu opens
        // first, then PauseClicked runs.
        player.PauseMenu = Ui("PauseMenu", canvas, false);
        Btn("PauseBtn", hud, "Pause", Open(player.PauseMenu), player.PauseClicked);
        Btn("Up", hud, "Up", player.Up);
        Btn("Down", hud, "Down", player.Down);
        Btn("Left", hud, "Left", player.Left);
        Btn("Right", hud, "Right", player.Right);

        // These slots sit under the inactive pause menu, so they stay hidden until it opens.
        GameObject[] pauseSlots = Slots("PauseFruit", player.PauseMenu);
        (player.Fruit1Pause, player.Fruit2Pause, player.Fruit3Pause, player.Fruit4Pause) = Four(pauseSlots);
        (level.PauseFruit1Image, level.PauseFruit2Image, level.PauseFruit3Image, level.PauseFruit4Image) = Four(Images(pauseSlots));
        // Continue runs PauseMenu_ContinueClicked and then hides the menu.
        Btn("Continue", player.PauseMenu, "Continue", player.PauseMenu_ContinueClicked, Close(player.PauseMenu));
        Btn("Exit", player.PauseMenu, "Exit", player.ExitClicked_PauseMenu);

        // The goal popup's Play button calls PlayNextLevel. The plugin also gets the popup, so
        // SetLevelDetails_NextClicked can fill it.
        GameObject target = GoalPopup(canvas, level.PlayNextLevel);
        plugin.LevelTargetPopup = target;

        player.VictoryPopup = Ui("VictoryPopup", canvas, false);
        // Three star images, all hidden at build time.
        player.VictoryStars = Enumerable.Range(1, 3).Select(i => Picture("Star" + i, player.VictoryPopup, "star", false).gameObject).ToArray();
        GameObject[] winSlots = Slots("WinFruit", player.VictoryPopup);
        (player.Fruit1Win, player.Fruit2Win, player.Fruit3Win, player.Fruit4Win) = Four(winSlots);
        (level.WinFruit1Image, level.WinFruit2Image, level.WinFruit3Image, level.WinFruit4Image) = Four(Images(winSlots));
        // On Next, VictoryPopup_NextClicked runs first, then the plugin fills the goal popup, then
        // that popup opens and the victory popup closes.
        level.PlayNextLevelBtn = Btn("Next", player.VictoryPopup, "Next", player.VictoryPopup_NextClicked, plugin.SetLevelDetails_NextClicked, Open(target), Close(player.VictoryPopup));
        // The goal popup covers the victory popup, which can be tapped again once it closes.
        target.transform.Find("Panel").Find("CloseTarget").GetComponent<Button>().onClick.AddListener(Open(player.VictoryPopup));
        Btn("Exit", player.VictoryPopup, "Exit", player.ExitClicked);

        // The player and the controller share this one LostPopup object.
        player.LostPopup = level.LostPopup = Ui("LostPopup", canvas, false);
        GameObject[] lostSlots = Slots("LostFruit", player.LostPopup);
        (player.Fruit1Lost, player.Fruit2Lost, player.Fruit3Lost, player.Fruit4Lost) = Four(lostSlots);
        (level.LostFruit1Image, level.LostFruit2Image, level.LostFruit3Image, level.LostFruit4Image) = Four(Images(lostSlots));
        Btn("Retry", player.LostPopup, "Retry", level.RetryClicked);
        Btn("MainMenu", player.LostPopup, "Main menu", level.GotoMainMenu);
        Btn("Exit", player.LostPopup, "Exit", player.ExitClicked);

        level.TimeOverPopup = Ui("TimeOverPopup", canvas, false);
        Label("TimeOverText", level.TimeOverPopup, "Time is up: 20 s for 2 diamonds");
        // Continue runs ContinueClicked_TimeOverMenu and then closes the time-over popup.
        level.TimeOverContinueBtn = Btn("Continue", level.TimeOverPopup, "Continue", level.ContinueClicked_TimeOverMenu, Close(level.TimeOverPopup));
        // The label's GameObject is kept and deactivated straight away. BornEffect is also built
        // hidden.
        player.TimeLostText = Label("TimeLostText", canvas, "time lost").gameObject;
        player.TimeLostText.SetActive(false);
        player.BornEffect = Picture("BornEffect", canvas, "born", false).gameObject;
    }

    /// <summary>
    /// Takes the first four items as a tuple and ignores any extra. An array shorter than four
    /// throws IndexOutOfRangeException.
    /// </summary>
    static (T, T, T, T) Four<T>(T[] items) => (items[0], items[1], items[2], items[3]);
}
