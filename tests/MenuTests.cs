/*
 * Drives the menu scene through GameHost clicks, key presses, slider moves, typing and scene
 * loads, then checks saved prefs, lives and the text tree that GameHost.Show returns. xUnit builds
 * a new instance for each test, so every test starts from the state that the Play constructor
 * boots. Tests that need other saved values write prefs and then call GameHost.Load(1), so the
 * menu reads those values again. Printed() drains the captured console, so calling it before an
 * action isolates that action's messages. The last test runs the host as a separate process that
 * takes its commands on standard input.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Billing;
using CodeStage.AntiCheat.ObscuredTypes;
using EnergySuite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// A property rather than a field, so each access finds whichever MenuScript object exists at
    /// that moment, including after GameHost.Load.
    /// </summary>
    static MenuScript Menu => Get<MenuScript>("MenuScript");

    /// <summary>
    /// Counts the level buttons marked [opened] in the Content dump; for example, unlocking level 2
    /// from a fresh start makes it 2.
    /// </summary>
    static int Opened() => Regex.Matches(GameHost.Show("Content"), @"\[opened\]").Count;

    [Fact]
    public void FirstStartSeedsOnceAndShowsOnboarding()
    {
        Assert.True(Active("OnBoarding"));
        Assert.Equal(5, EnergySuiteManager.GetAmount(TimeValue.Life));
        Assert.Equal((30, 50), (Diamonds, Coins));
        Assert.Equal((0, 0, 0, 0), (PlayerPrefs.GetInt("LevelsCompleted"), PlayerPrefs.GetInt("IsGlassesPurchased"), PlayerPrefs.GetInt("IsHatPurchased"), PlayerPrefs.GetInt("AddedTimeTotal")));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Contains("Diamonds \"30\"", GameHost.Show("TopBar"));
        // Spending one life and then reloading must leave 4 lives, showing that the reload does
        // not seed the values a second time.
        EnergySuiteManager.Use(TimeValue.Life, 1);
        GameHost.Load(1);
        Assert.False(Active("OnBoarding"));
        Assert.Equal(4, EnergySuiteManager.GetAmount(TimeValue.Life));
    }

    [Fact]
    public void EveryFullHundredCoinsBecomesADiamond()
    {
        // With 250 coins and 3 diamonds, two full hundreds convert, giving 3 + 2 = 5 diamonds and
        // 250 - 200 = 50 coins.
        ObscuredPrefs.SetInt("GameTotalCoins", 250);
        ObscuredPrefs.SetInt("GameTotalDiamonds", 3);
        GameHost.Load(1);
        Assert.Equal((5, 50), (Diamonds, Coins));
        Assert.Contains("Coins \"50\"", GameHost.Show("TopBar"));
    }

    [Fact]
    public void MapOpensLevelsUpToTheNextAndScrollsToTheCurrentOne()
    {
        // The map holds a cloned second page above the first: level 4 on page 2 is locked with its
        // number hidden, while level 1 on page 1 is opened.
        Assert.Matches(@"MapPage\(Clone\) \[map-2\]\s+Level \[locked\]\s+Text ""4"" \(hidden\)", GameHost.Show("Content"));
        Assert.Matches(@"MapPage \[map-1\]\s+Level \[opened\]\s+Text ""1""\s+Level \[locked\]", GameHost.Show("Content"));
        Assert.Equal(6, PlayerPrefs.GetInt("TotalLevels"));
        // This is the upper edge: all 6 levels completed and level 6 current must raise no
        // exception, open 6 buttons and leave the scroll exactly halfway, to 3 decimal places.
        PlayerPrefs.SetInt("LevelsCompleted", 6);
        PlayerPrefs.SetInt("Currentlevel", 6);
        // Clears earlier output so the exception check sees only what the reload printed.
        Printed();
        GameHost.Load(1);
        Assert.DoesNotContain("Exception", Printed());
        Assert.Equal(6, Opened());
        Assert.Equal(0.5f, Get<ScrollRect>("MapScrollView").verticalNormalizedPosition, 3);
    }

    [Fact]
    public void SavedStateIsShown()
    {
        // Saved photo index 2 maps to sprite photo-2 and to the check mark on
        // profilePhotoButtons[2]. Language 6 shows German and its flag, with container child 5
        // marked. Quality 3 marks the third graphics button.
        ObscuredPrefs.SetInt("SelectedImage", 2);
        ObscuredPrefs.SetString("CurrentName", "Zed");
        ObscuredPrefs.SetInt("LanguageSelected", 6);
        ObscuredPrefs.SetInt("GraphicsQuality", 3);
        ObscuredPrefs.SetInt("CanVibrate", 0);
        PlayerPrefs.SetFloat("CurrentMusicVolume", 0.3f);
        PlayerPrefs.SetInt("IsHatPurchased", 1);
        PlayerPrefs.SetInt("IsFlowerPurchased", 1);
        GameHost.Load(1);
        MenuScript menu = Menu;
        Assert.Equal(("photo-2", "Zed", "Zed"), (menu.Photo.GetComponent<Image>().sprite.name, menu.name.text, menu.nameField.text));
        Assert.True(menu.profilePhotoButtons[2].transform.GetChild(0).gameObject.activeSelf);
        // Music follows the saved 0.3, while sound effects read 0.5 because no sound volume was
        // saved.
        Assert.Equal((0.3f, 0.3f, 0.5f), (menu.MainMenuMusic.volume, menu.MusicVolume.value, menu.SoundFX.volume));
        Assert.Equal(("German", "flag-German"), (menu.LanguageSelector.transform.GetChild(0).GetComponent<Text>().text, menu.languageFlag.sprite.name));
        Assert.True(menu.LanguageButtonsContainer.transform.GetChild(5).GetChild(0).gameObject.activeSelf);
        Assert.Equal(new[] { false, false, true }, menu.GraphicsBtns.Select(b => b.activeSelf));
        Assert.Equal(new[] { true, false }, menu.VibrateBtns.Select(b => b.activeSelf));
        // The bought hat and flower hide their buy buttons, and the sibling right after the hat
        // button turns on. The glasses, not bought, keep their button.
        Assert.False(menu.AccessoriesHatButton.gameObject.activeSelf || menu.Store_HatButton.gameObject.activeSelf || menu.ElixirFlowerButton.gameObject.activeSelf);
        Assert.True(menu.AccessoriesHatButton.transform.parent.GetChild(menu.AccessoriesHatButton.transform.GetSiblingIndex() + 1).gameObject.activeSelf);
        Assert.True(menu.AccessoriesGlassesButton.gameObject.activeSelf);
    }

    [Fact]
    public void OpenLevelShowsItsGoalsTheNextOneTheUnlockPopup()
    {
        // With 2 levels done, level 3 is the open next level, and AddedTimeTotal 35 goes into the
        // 01:15 time it shows.
        PlayerPrefs.SetInt("LevelsCompleted", 2);
        PlayerPrefs.SetInt("AddedTimeTotal", 35);
        GameHost.Load(1);
        GameHost.Click("3");
        Assert.Matches(@"Time ""01:15""\s+Goal1\s+Text ""1""\s+Image \[apple\]\s+Goal2\s+Text ""1""\s+Image \[banana\]\s+Goal3\s+Text ""0""", GameHost.Show("LevelTarget"));
        Assert.Equal((3, 1), (PlayerPrefs.GetInt("Currentlevel"), PlayerPrefs.GetInt("IsWinterLevel")));
        // Level 4 lies beyond the next level, so clicking it opens the unlock popup and leaves
        // level 3 current.
        GameHost.Click("4");
        Assert.True(Active("UnlockPopup"));
        // Drains the output so the next assertion sees only the click on level 5.
        Printed();
        GameHost.Click("5");
        Assert.Equal("sound locked", Printed().Trim());
        Assert.Equal(3, PlayerPrefs.GetInt("Currentlevel"));
    }

    [Fact]
    public void UnlockSpendsFiveDiamondsOnlyWithFive()
    {
        // Fresh start: unlocking level 2 costs 5 of the 30 diamonds, leaving 25, records 1 level
        // completed and opens 2 levels.
        GameHost.Click("2");
        GameHost.Click("Unlock");
        Assert.Equal((25, 1, 2), (Diamonds, PlayerPrefs.GetInt("LevelsCompleted"), Opened()));
        Assert.False(Active("UnlockPopup"));
        // With 4 diamonds, one short of the price, unlocking level 3 changes nothing.
        ObscuredPrefs.SetInt("GameTotalDiamonds", 4);
        GameHost.Click("3");
        GameHost.Click("Unlock");
        Assert.Equal((4, 1, 2), (Diamonds, PlayerPrefs.GetInt("LevelsCompleted"), Opened()));
    }

    [Fact]
    public void PlayLoadsTheLevelSceneOnlyWithALife()
    {
        // With all 5 lives spent, Play shows the lives popup and scene 1 stays loaded.
        EnergySuiteManager.Use(TimeValue.Life, 5);
        GameHost.Click("1");
        GameHost.Click("Play");
        Assert.True(Active("LivesPopup"));
        Assert.Equal(1, Application.loadedLevel);
        // With one life back and two levels done, playing level 3 loads scene 3.
        EnergySuiteManager.Add(TimeValue.Life, 1);
        PlayerPrefs.SetInt("LevelsCompleted", 2);
        GameHost.Load(1);
        GameHost.Click("3");
        GameHost.Click("Play");
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void ContinueTradesADiamondForALifeBelowFive()
    {
        // At full lives, the Lives button opens neither the popup nor the timer.
        GameHost.Click("Lives");
        Assert.False(Active("LivesPopup") || Active("HealthTimer"));
        EnergySuiteManager.Use(TimeValue.Life, 1);
        GameHost.Click("Lives");
        Assert.True(Active("LivesPopup") && Active("HealthTimer"));
        // The first Continue trades one diamond for the missing life. The second, now at 5 lives,
        // costs nothing, so the end state is 5 lives and 29 diamonds, with the timer hidden.
        GameHost.Click("Continue");
        GameHost.Click("Continue");
        Assert.Equal((5, 29), (EnergySuiteManager.GetAmount(TimeValue.Life), Diamonds));
        Assert.False(Active("HealthTimer"));
    }

    [Fact]
    public void BuyButtonsWorkFromTheirPriceAndAddTheirTime()
    {
        GameHost.Click("AccessoriesBtn");
        MenuScript menu = Menu;
        // Each pair is a button and its diamond price. One diamond short leaves the balance as it
        // was; the exact price spends it to 0, hides the button and shows the object named after
        // the button without its first three characters plus "Bought".
        foreach (var (button, price) in new[] { (menu.AccessoriesGlassesButton, 30), (menu.AccessoriesHatButton, 50), (menu.ElixirFlowerButton, 10), (menu.ElixirFeatherButton, 20), (menu.ElixirCrystalButton, 30), (menu.ElixirLightningButton, 40) })
        {
            ObscuredPrefs.SetInt("GameTotalDiamonds", price - 1);
            // Runs a frame between setting the balance and clicking, so per-frame menu code runs
            // with the new balance first.
            GameHost.Frame();
            GameHost.Click(button.name);
            Assert.Equal(price - 1, Diamonds);
            ObscuredPrefs.SetInt("GameTotalDiamonds", price);
            GameHost.Frame();
            GameHost.Click(button.name);
            Assert.Equal(0, Diamonds);
            Assert.False(button.gameObject.activeSelf);
            Assert.True(Active(button.name.Substring(3) + "Bought"));
        }
        // Together, the six purchases add 30 seconds of level time.
        Assert.Equal(30, PlayerPrefs.GetInt("AddedTimeTotal"));
        ObscuredPrefs.SetInt("GameTotalDiamonds", 100);
        GameHost.Frame();
        // Even with 100 diamonds, the bought glasses and hat stay non-interactable.
        Assert.False(menu.AccessoriesGlassesButton.interactable || menu.AccessoriesHatButton.interactable);
        GameHost.Click("CloseAccessories");
        GameHost.Click("1");
        // Level 1 shows 01:00 once the 30 seconds are added.
        Assert.Contains("Time \"01:00\"", GameHost.Show("LevelTarget"));
    }

    [Fact]
    public void PaidItemsComeOnlyWithAPayment()
    {
        // While Store.Paid is false, store items only log "not paid" and set no purchase flag.
        GameHost.Click("StoreBtn");
        GameHost.Click("StoreGlasses");
        GameHost.Click("StoreHat");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("IsGlassesPurchased"), PlayerPrefs.GetInt("IsHatPurchased")));
        Assert.Contains("Glasses not paid\nHat not paid", Printed());
        // Paid is static, so the finally resets it even if a click throws, keeping later tests
        // unpaid.
        Store.Paid = true;
        try
        {
            GameHost.Click("StoreGlasses");
            GameHost.Click("StoreHat");
        }
        finally
        {
            Store.Paid = false;
        }
        // Paid purchases set both flags, add 15 seconds in total and leave the 30 diamonds
        // untouched.
        Assert.Equal((1, 1, 15, 30), (PlayerPrefs.GetInt("IsGlassesPurchased"), PlayerPrefs.GetInt("IsHatPurchased"), PlayerPrefs.GetInt("AddedTimeTotal"), Diamonds));
        Assert.False(Menu.Store_GlassesButton.interactable || Menu.Store_HatButton.interactable);
    }

    [Fact]
    public void TabsSwapBlueAndYellow()
    {
        GameHost.Click("StoreBtn");
        GameHost.Click("StoreDiamondTab");
        // The clicked tab turns blue and the other yellow. (.|\n)* lets the match span the dump
        // lines between the two tabs.
        Assert.Matches(@"StoreAccessoryTab \[yellow\](.|\n)*StoreDiamondTab \[blue\]", GameHost.Show("StorePanel"));
        GameHost.Click("StoreAccessoryTab");
        Assert.Matches(@"StoreAccessoryTab \[blue\](.|\n)*StoreDiamondTab \[yellow\]", GameHost.Show("StorePanel"));
        GameHost.Click("CloseStore");
        GameHost.Click("AccessoriesBtn");
        GameHost.Click("ElixirTab");
        Assert.Matches(@"AccessoryTab \[yellow\](.|\n)*ElixirTab \[blue\]", GameHost.Show("AccessoriesPanel"));
        GameHost.Click("AccessoryTab");
        Assert.Matches(@"AccessoryTab \[blue\](.|\n)*ElixirTab \[yellow\]", GameHost.Show("AccessoriesPanel"));
    }

    [Fact]
    public void SettingsApplySavesTheChoicesAndKeepsTheUntouched()
    {
        GameHost.Click("SettingsBtn");
        // Sliders change the playing volumes at once, before any Apply.
        GameHost.Slide("MusicVolume", 0.25f);
        GameHost.Slide("SoundVolume", 0.75f);
        Assert.Equal((0.25f, 0.75f), (Menu.MainMenuMusic.volume, Menu.SoundFX.volume));
        GameHost.Click("VibrationOn");
        // Picking the unselected High button leads Apply to write quality 3 to both prefs and
        // QualitySettings.
        GameHost.Click("High_Notselected");
        GameHost.Click("LanguageSelector");
        GameHost.Click("GermanBtn");
        GameHost.Click("LanguageOkay");
        // Confirming with LanguageOkay saves German, index 6, at once, before Apply.
        Assert.Equal(6, ObscuredPrefs.GetInt("LanguageSelected"));
        Assert.Contains("LanguageSelector [button]\n    Text \"German\"\n  LanguageFlag [flag-German]", GameHost.Show("SettingsPanel"));
        GameHost.Click("ApplySettings");
        Assert.Equal((3, 3, 0), (ObscuredPrefs.GetInt("GraphicsQuality"), QualitySettings.GetQualityLevel(), ObscuredPrefs.GetInt("CanVibrate")));
        Assert.Equal((0.25f, 0.75f), (PlayerPrefs.GetFloat("CurrentMusicVolume"), PlayerPrefs.GetFloat("CurrentSoundFXVolume")));
        // After a reload, only the language changes; quality and vibration must keep their saved 3
        // and 0 through Apply.
        GameHost.Load(1);
        GameHost.Click("SettingsBtn");
        GameHost.Click("LanguageSelector");
        GameHost.Click("SpanishBtn");
        // Closing the language list with CloseLanguages still leaves Spanish, index 9, to be
        // saved.
        GameHost.Click("CloseLanguages");
        GameHost.Click("ApplySettings");
        Assert.Equal((3, 0, 9), (ObscuredPrefs.GetInt("GraphicsQuality"), ObscuredPrefs.GetInt("CanVibrate"), ObscuredPrefs.GetInt("LanguageSelected")));
        GameHost.Click("SettingsBtn");
        // Reverting with nothing changed only prints "Nothing Happened".
        GameHost.Click("RevertSettings");
        Assert.Contains("Nothing Happened", Printed());
    }

    [Fact]
    public void ProfileApplySavesPhotoAndNameAndKeepsTheSavedPhoto()
    {
        GameHost.Click("ProfileBtn");
        GameHost.Click("Photo3");
        // Photo3 is button index 2, so only its check mark shows and the applied photo becomes
        // photo-2.
        Assert.Equal(new[] { false, false, true, false }, Menu.profilePhotoButtons.Select(b => b.transform.GetChild(0).gameObject.activeSelf));
        GameHost.Type("NameField", "Zed");
        GameHost.Click("ApplyProfile");
        Assert.Contains("Photo [photo-2]\n  PlayerName \"Zed\"", GameHost.Show("PlayerInfo"));
        // After a reload, applying only a new name keeps the saved photo 2.
        GameHost.Load(1);
        GameHost.Click("ProfileBtn");
        GameHost.Type("NameField", "Amy");
        GameHost.Click("ApplyProfile");
        Assert.Contains("Photo [photo-2]\n  PlayerName \"Amy\"", GameHost.Show("PlayerInfo"));
        Assert.Equal((2, "Amy"), (ObscuredPrefs.GetInt("SelectedImage"), ObscuredPrefs.GetString("CurrentName")));
    }

    [Fact]
    public void EscapeClosesPanelsOrOpensTheExitPopup()
    {
        GameHost.Click("SettingsBtn");
        // The first Escape closes the open panel, including onboarding, without opening the exit
        // popup; the second, with nothing open, opens it.
        GameHost.Key("Escape");
        Assert.False(Active("SettingsPanel") || Active("OnBoarding") || Active("ExitPopup"));
        GameHost.Key("Escape");
        Assert.True(Active("ExitPopup"));
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        // Runs Host.dll in its own process, so ending the program ends that process rather than
        // the test runner.
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process host = Process.Start(start);
        // One command per line; the show after Exit must print no Background.
        host.StandardInput.Write("key Escape\nkey Escape\nclick Exit\nshow Canvas\n");
        // Closing standard input gives the host end of input after the last command.
        host.StandardInput.Close();
        // Reads all output before waiting, so a full output pipe cannot stall the child process.
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        Assert.Contains("sound button", output);
        Assert.DoesNotContain("Background", output);
        Assert.Equal(0, host.ExitCode);
    }
}
