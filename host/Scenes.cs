// The host's scenes, built in code in place of Unity's scene files: 1 the main menu, 2 and 3 the
// level (one layout), with the level table the menu and the levels share. Sprites and clips are
// named blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The level table, built once by Register. It is shared by the menu's and the level's plugins,
    /// across every load.
    /// </summary>
    static LevelObjects[] levels;

    /// <summary>
    /// Must run before any Load, because both builders read levels. Scenes 2 and 3 use the same
    /// builder.
    /// </summary>
    public static void Register()
    {
        SceneManager.SetBuilder(1, BuildMenu);
        SceneManager.SetBuilder(2, BuildLevel);
        SceneManager.SetBuilder(3, BuildLevel);
        levels ??= BuildLevelTable();
    }

    // ---- helpers ----

    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        // A null parent leaves the object at the root. An inactive object still gets children
        // added, but they stay hidden with it.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, string sprite, bool active = true)
    {
        Image image = Ui(name, parent, active).AddComponent<Image>();
        image.sprite = new Sprite(sprite);
        return image;
    }

    /// <summary>A button with an Image and a child 0 Text label.</summary>
    static Button Btn(string name, GameObject parent, string label, params Action[] listeners)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>().sprite = new Sprite("button");
        Button button = go.AddComponent<Button>();
        Label("Text", go, label);
        foreach (Action listener in listeners)
            button.onClick.AddListener(listener);
        return button;
    }

    /// <summary>
    /// The panel is captured when the button is built, so each listener always opens or closes that
    /// same object.
    /// </summary>
    static Action Open(GameObject panel) => () => panel.SetActive(true);

    static Action Close(GameObject panel) => () => panel.SetActive(false);

    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite(n)).ToArray();

    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip(n)).ToArray();

    /// <summary>
    /// Returns its argument, so the call can wrap a constructor inline.
    /// </summary>
    static GameObject Asset(GameObject go)
    {
        SceneManager.MakeAsset(go);
        return go;
    }

    static GameObject Box(string name, GameObject parent, string tag, Vector3 position, Vector3 center, Vector3 size)
    {
        // Position, collider centre and size are all local to the parent.
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return go;
    }

    // ---- the level table ----

    static LevelObjects[] BuildLevelTable()
    {
        GameObject[] fruits = new[] { "Apple", "Banana", "Cherry", "Grape" }.Select(Collectible).ToArray();
        GameObject coin = Collectible("Coin");
        // Heights and centres, worked with the Obstacle rule: Block spans 0.57 ± 0.6, which is
        // -0.03 to 1.17; Barrier spans 0.42 ± 0.25, which is 0.17 to 0.67; Log spans 0.07 ± 0.1,
        // which is -0.03 to 0.17.
        GameObject[] obstacles =
        {
            Obstacle("Block", "Obstacles", new Vector3(0, 0, 0), 1.2f),
            Obstacle("Barrier", "UnderObstacles", new Vector3(0, -0.15f, 0), 0.5f),
            Obstacle("Log", "JumpObstacle", new Vector3(0, -0.5f, 0), 0.2f),
        };
        // Fruit arrays hold four entries matched by position to the fruits, and obstacle arrays
        // hold three matched to the obstacles.
        LevelObjects Level(bool winter, int roads, int time, int coins, int[] numbers, int[] minimums, int[] obstacleNumbers) => new LevelObjects
        {
            isWinterLevel = winter, NumberofRoads = roads, LevelTime = time, CoinsNumber = coins, coin = coin,
            fruitTypes = fruits, fruitNumbers = numbers, minFruitstoCollect = minimums,
            ObstacleTypes = obstacles, ObstacleNumbers = obstacleNumbers,
        };
        // Six levels; only the third is a winter level. For example, the second has 4 roads, 40
        // seconds, 4 coins and two of each fruit, with at least one of each to collect. The last
        // has 20 roads, 8 seconds, no minimums and no obstacles.
        return new[]
        {
            Level(false, 3, 30, 3, new[] { 1, 1, 1, 1 }, new[] { 0, 0, 0, 0 }, new[] { 1, 0, 0 }),
            Level(false, 4, 40, 4, new[] { 2, 2, 2, 2 }, new[] { 1, 1, 1, 1 }, new[] { 1, 1, 1 }),
            Level(true, 4, 40, 4, new[] { 2, 2, 1, 1 }, new[] { 1, 1, 0, 0 }, new[] { 1, 1, 1 }),
            Level(false, 5, 45, 5, new[] { 3, 3, 2, 2 }, new[] { 2, 2, 1, 1 }, new[] { 2, 1, 1 }),
            Level(false, 6, 50, 6, new[] { 3, 3, 3, 3 }, new[] { 2, 2, 2, 2 }, new[] { 2, 2, 1 }),
            Level(false, 20, 8, 10, new[] { 2, 2, 2, 2 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0 }),
        };
    }

    /// <summary>A fruit or coin: a trigger tagged FruitstoCollect with an Image sprite.</summary>
    static GameObject Collectible(string name)
    {
        // A 0.3 cube with no parent. The sprite name is the name in lower case, so Apple gives
        // apple.
        GameObject go = Box(name, null, "FruitstoCollect", Vector3.zero, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));
        go.AddComponent<Image>().sprite = new Sprite(name.ToLowerInvariant());
        return Asset(go);
    }

    /// <summary>Placed at y 0.57: its box spans 0.57 + centre ± height/2.</summary>
    static GameObject Obstacle(string name, string tag, Vector3 center, float height)
    {
        GameObject go = Box(name, null, tag, Vector3.zero, center, new Vector3(0.4f, height, 0.4f));
        // Each obstacle prefab gets a Rigidbody next to its box.
        go.AddComponent<Rigidbody>();
        return Asset(go);
    }
}
