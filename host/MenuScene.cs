// Scene 1, the main menu, built in code with the names, child indices and sibling orders that
// MenuScript and LevelBuilderPlugin rely on.
using System;
using System.Linq;
using Billing;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Button names in the same order as menu.languages and menu.flags, so index i means the same
    /// language in all three arrays; there are 13 of each.
    /// </summary>
    static readonly string[] LanguageButtons =
        { "EnglishBtn", "TurkeyBtn", "UkranianBtn", "RussianBtn", "ArabicBtn", "GermanBtn", "ChineseBtn", "HindiBtn", "SpanishBtn", "JapaneseBtn", "FrenchBtn", "ItalinoBtn", "PortugeseBtn" };

    static void BuildMenu()
    {
        var menuObject = new GameObject("MenuScript");
        MenuScript menu = menuObject.AddComponent<MenuScript>();
        menu.SoundFX = menuObject.AddComponent<AudioSource>();
        menu.MainMenuMusic = new GameObject("Music").AddComponent<AudioSource>();
        // Register has to run before this, since levels must already be built. FruitImages takes
        // the sprites of the first level's fruit prefabs, which are the same prefabs that every
        // level uses.
        LevelBuilderPlugin plugin = new GameObject("LevelBuilder").AddComponent<LevelBuilderPlugin>();
        plugin.Levels = levels;
        plugin.FruitImages = levels[0].fruitTypes.Select(f => f.GetComponent<Image>().sprite).ToArray();
        plugin.SoundFX = menu.SoundFX;
        plugin.soundfxs = new AudioClip("locked");
        plugin.soundfxs2 = new AudioClip("level");
        menu.DiamondstoStart = 30;
        menu.CoinstoStart = 50;
        menu.soundfxs = Clips("purchase", "unlock", "button");
        menu.BlueButton = new Sprite("blue");
        menu.YellowButton = new Sprite("yellow");
        menu.openedLevelSprite = new Sprite("opened");
        menu.NumberofMapsNeeded = 2;
        menu.MapUis = Sprites("map-2");

        GameObject canvas = Ui("Canvas", null);
        // The trailing numbers are sibling indices under Canvas. Each Ui call appends a child, so
        // adding a line here shifts every index after it.
        Picture("Background", canvas, "background");                                   // 0

        GameObject scroll = Ui("MapScrollView", canvas);                                // 1
        menu.MapScrollView = scroll;
        scroll.AddComponent<ScrollRect>();
        menu.viewportContent = Ui("Content", Ui("Viewport", scroll));
        ((RectTransform)menu.viewportContent.transform).sizeDelta = new Vector2(0, 2870);
        // One map page is placed inside the content. A second page, with no parent and the sprite
        // "map", becomes the mapsPrefab asset.
        MapPage(menu.viewportContent, plugin, "map-1");
        menu.mapsPrefab = Asset(MapPage(null, plugin, "map"));

        GameObject top = Ui("TopBar", canvas);                                          // 2
        menu.coinNumber = Label("Coins", top, "");
        menu.DiamondNumber = Label("Diamonds", top, "");
        Btn("Lives", top, "Lives", menu.ShowEnergyPopup);
        menu.healthTimer = Label("HealthTimer", top, "refilling").gameObject;

        GameObject player = Ui("PlayerInfo", canvas);                                   // 3
        // Starts with photo-0, the first entry of profileImages.
        menu.Photo = Picture("Photo", player, "photo-0").gameObject;
        menu.name = Label("PlayerName", player, "");

        GameObject bar = Ui("MenuBar", canvas);                                         // 4
        GameObject settings = Ui("SettingsPanel", canvas, false);                       // 5
        GameObject store = Ui("StorePanel", canvas, false);                             // 6
        GameObject accessories = Ui("AccessoriesPanel", canvas, false);                 // 7
        GameObject profile = Ui("ProfilePanel", canvas, false);                         // 8
        GameObject languages = Ui("LanguagesPanel", canvas, false);                     // 9
        GameObject lives = Ui("LivesPopup", canvas, false);                             // 10
        GameObject exit = Ui("ExitPopup", canvas, false);                               // 11
        GameObject onboarding = Ui("OnBoarding", canvas, false);                        // 12
        Label("Title", canvas, "Runner");                                               // 13
        menu.TVButton = (RectTransform)Btn("TVButton", canvas, "Video").transform;     // 14: ads are not here
        menu.LoadingCanvas = Ui("LoadingCanvas", canvas, false);                        // 15
        GameObject target = GoalPopup(canvas, menu.LevelButtonClicked);                 // 16
        Picture("Decoration", canvas, "clouds");                                        // 17
        Label("Version", canvas, "1.0");                                                // 18
        GameObject unlock = Ui("UnlockPopup", canvas, false);                           // 19
        // The Loading label goes under LoadingCanvas rather than Canvas, so the Canvas indices
        // stay as numbered.
        Label("Loading", menu.LoadingCanvas, "Loading");

        // These buttons only open panels. Each panel is closed by its own buttons.
        Btn("SettingsBtn", bar, "Settings", Open(settings));
        Btn("StoreBtn", bar, "Store", Open(store));
        Btn("AccessoriesBtn", bar, "Accessories", Open(accessories));
        Btn("ProfileBtn", bar, "Profile", Open(profile));

        menu.MusicVolume = Ui("MusicVolume", settings).AddComponent<Slider>();
        // The listener drops the slider value, because both handlers take no argument.
        // GameHost.Slide sets the value and then invokes onValueChanged, so a slide command
        // reaches these handlers.
        menu.MusicVolume.onValueChanged.AddListener(v => menu.MusicVolumeChanged());
        menu.SoundVolume = Ui("SoundVolume", settings).AddComponent<Slider>();
        menu.SoundVolume.onValueChanged.AddListener(v => menu.SoundFXVolumeChanged());
        GameObject vibration = Ui("Vibration", settings);
        // Index 0 is Off and index 1 is On; Btn builds both active.
        menu.VibrateBtns = new GameObject[2];
        menu.VibrateBtns[0] = Btn("VibrationOff", vibration, "Off").gameObject;
        menu.VibrateBtns[1] = Btn("VibrationOn", vibration, "On").gameObject;
        // Pressing VibrationOff (i 0) runs Settings_VibrationBtn, hides Off and shows On; pressing
        // VibrationOn does the reverse.
        for (int i = 0; i < 2; i++)
        {
            // A toggle: the shown button hides itself and shows the other.
            Button toggle = menu.VibrateBtns[i].GetComponent<Button>();
            toggle.onClick.AddListener(menu.Settings_VibrationBtn);
            toggle.onClick.AddListener(Close(menu.VibrateBtns[i]));
            toggle.onClick.AddListener(Open(menu.VibrateBtns[1 - i]));
        }
        GameObject graphics = Ui("Graphics", settings);
        // All three quality buttons share one handler, and their names stand as written.
        Btn("Low_notSlected", graphics, "Low", menu.SetGraphicsQuality);
        Btn("Medium_NotSelected", graphics, "Medium", menu.SetGraphicsQuality);
        Btn("High_Notselected", graphics, "High", menu.SetGraphicsQuality);
        // The selected markers are appended after the buttons, so Graphics holds buttons at
        // children 0 to 2 and hidden markers at 3 to 5.
        menu.GraphicsBtns = new[] { "Low_Selected", "Medium_Selected", "High_Selected" }.Select(n => Picture(n, graphics, "selected", false).gameObject).ToArray();
        menu.LanguageSelector = Btn("LanguageSelector", settings, "", Open(languages));
        menu.languageFlag = Picture("LanguageFlag", settings, "flag");
        // Apply and Revert each run their handler before closing the panel.
        Btn("ApplySettings", settings, "Apply", menu.ApplySettings, Close(settings));
        Btn("RevertSettings", settings, "Revert", menu.RevertSettings, Close(settings));
        Btn("CloseSettings", settings, "Close", Close(settings));

        menu.LanguageButtonsContainer = Ui("LanguageButtons", languages);
        foreach (string name in LanguageButtons)
        {
            // Every language button shares SetLanguage. Moving Check to sibling 0 makes Check
            // child 0 and pushes the Text label to child 1.
            Button button = Btn(name, menu.LanguageButtonsContainer, "", menu.SetLanguage);
            Picture("Check", button.gameObject, "check", false).transform.SetSiblingIndex(0);
        }
        // Parallel to LanguageButtons. The flag sprites follow the same order, named flag-English,
        // flag-Turkish and so on.
        menu.languages = new[] { "English", "Turkish", "Ukrainian", "Russian", "Arabic", "German", "Chinese", "Hindi", "Spanish", "Japanese", "French", "Italian", "Portuguese" };
        menu.flags = Sprites(menu.languages.Select(l => "flag-" + l).ToArray());
        // Okay runs LanguageConfirmation and then closes the languages panel.
        Btn("LanguageOkay", languages, "Okay", menu.LanguageConfirmation, Close(languages));
        Btn("CloseLanguages", languages, "Close", Close(languages));

        menu.Store_AccessoryBtn = Btn("StoreAccessoryTab", store, "Accessory", menu.Store_AccessoryBtnClicked);
        menu.Store_DiamondBtn = Btn("StoreDiamondTab", store, "Diamond", menu.Store_DiamondBtnClicked);
        // Paid purchases go through the billing stand-in, which answers unpaid.
        menu.Store_GlassesButton = Btn("StoreGlasses", store, "Glasses", () => Store.Buy("Glasses", menu.GlassesPurchased));
        // The owned markers start hidden. Store.Buy calls the purchase callback only when
        // Store.Paid is set.
        Picture("StoreGlassesOwned", store, "owned", false);
        menu.Store_HatButton = Btn("StoreHat", store, "Hat", () => Store.Buy("Hat", menu.HatPurchases));
        Picture("StoreHatOwned", store, "owned", false);
        Btn("CloseStore", store, "Close", Close(store));

        menu.Accessory_AcessoryBtn = Btn("AccessoryTab", accessories, "Accessory", menu.Accessories_AccessoriesClicked);
        menu.Accessory_ElixirBtn = Btn("ElixirTab", accessories, "Elixir", menu.Accessories_ElixirClicked);
        // A local helper, separate from Store.Buy. It adds a Buy+item button labelled item, then a
        // hidden item+Bought picture right after it in the accessories panel.
        Button Buy(string item, Action buy)
        {
            Button button = Btn("Buy" + item, accessories, item, buy);
            Picture(item + "Bought", accessories, "bought", false);
            return button;
        }
        menu.AccessoriesGlassesButton = Buy("Glasses", menu.Accessories_GlassesBuy);
        menu.AccessoriesHatButton = Buy("Hat", menu.Accessories_HatBuy);
        menu.ElixirFlowerButton = Buy("Flower", menu.Elixir_FlowerBuy);
        menu.ElixirFeatherButton = Buy("Feather", menu.Elixir_FeatherBuy);
        menu.ElixirCrystalButton = Buy("Crystal", menu.Elixir_CrystalBuy);
        menu.ElixirLightningButton = Buy("Lightning", menu.Elixir_LightningBuy);
        Btn("CloseAccessories", accessories, "Close", Close(accessories));

        // Four sprites, photo-0 to photo-3, in the same order as the Photo1 to Photo4 buttons
        // below.
        menu.profileImages = Sprites("photo-0", "photo-1", "photo-2", "photo-3");
        menu.profilePhotoButtons = Enumerable.Range(1, 4).Select(i =>
        {
            Button button = Btn("Photo" + i, profile, "", menu.selectProfileImage);
            // As with the language buttons, Check becomes child 0 and the button's Text moves to
            // child 1.
            Picture("Check", button.gameObject, "check", false).transform.SetSiblingIndex(0);
            return button;
        }).ToArray();
        // GameHost.Type writes into this field's text.
        menu.nameField = Ui("NameField", profile).AddComponent<InputField>();
        Btn("ApplyProfile", profile, "Apply", menu.ApplyImageAndName, Close(profile));
        Btn("CloseProfile", profile, "Close", Close(profile));

        menu.LifeFinishedPopup = lives;
        Label("LivesText", lives, "1 diamond for 1 life");
        // Continue does not close the popup itself; only CloseLives does.
        menu.ContinueBtn_energyPopup = Btn("Continue", lives, "Continue", menu.AddLifeAfterEnergyPopup);
        Btn("CloseLives", lives, "Close", Close(lives));

        menu.ExitPopup = exit;
        Btn("Exit", exit, "Exit", menu.OnExitClicked);
        Btn("No", exit, "No", Close(exit));

        menu.OnBoarding1 = onboarding;
        Label("Welcome", onboarding, "Run and collect the fruits");
        Btn("Ok", onboarding, "Ok", Close(onboarding));

        // The menu and the plugin share this popup. Unlock does not close it; only CloseUnlock
        // does.
        menu.unlockLevelPopup = unlock;
        plugin.OpenLockPopup = unlock;
        plugin.LevelTargetPopup = target;
        Label("UnlockText", unlock, "Open the lock for 5 diamonds?");
        menu.UnlocklevelBtn = Btn("Unlock", unlock, "Open", menu.UnlockLevel);
        Btn("CloseUnlock", unlock, "Close", Close(unlock));

        // The ten popup objects, not in Canvas order. LoadingCanvas, the map and the bars are not
        // in the list.
        menu.Popups = new[] { settings, store, accessories, profile, languages, lives, exit, onboarding, target, unlock };
    }

    /// <summary>A map page: three level buttons (Image, Button, child 0 Text) and a Cloud.</summary>
    static GameObject MapPage(GameObject parent, LevelBuilderPlugin plugin, string sprite)
    {
        // Parent is null for the prefab copy. Children 0 to 2 are the level buttons and child 3 is
        // the Cloud.
        GameObject page = Picture("MapPage", parent, sprite).gameObject;
        for (int i = 0; i < 3; i++)
            Btn("Level", page, "", plugin.ShowPopup).GetComponent<Image>().sprite = new Sprite("locked");
        Picture("Cloud", page, "cloud");
        return page;
    }

    /// <summary>
    /// The level-goal popup as ShowPopup and SetLevelDetails_NextClicked read it: panel child 0;
    /// its child 2 the time box, children 3-6 the fruit goals (Text 0, Image 1), then Play.
    /// </summary>
    static GameObject GoalPopup(GameObject canvas, Action play)
    {
        // Built inactive. Panel children in order: 0 Title, 1 CloseTarget, 2 TimeBox, 3 to 6 Goal1
        // to Goal4, 7 Play.
        GameObject popup = Ui("LevelTarget", canvas, false);
        GameObject panel = Ui("Panel", popup);
        Label("Title", panel, "Target");
        // CloseTarget only hides the popup. BuildLevel finds it by the path Panel/CloseTarget and
        // adds a listener, so renaming it breaks that lookup.
        Btn("CloseTarget", panel, "Close", Close(popup));
        Label("Time", Ui("TimeBox", panel), "");
        for (int i = 1; i <= 4; i++)
        {
            GameObject goal = Ui("Goal" + i, panel);
            Label("Text", goal, "");
            Ui("Image", goal).AddComponent<Image>();
        }
        // Play runs only the given action and leaves the popup open.
        Btn("Play", panel, "Play", play);
        return popup;
    }
}
