/*
 * Drives the main menu scene. On load it seeds first-run save data, converts coins to diamonds,
 * redraws counters and settings widgets from saved preferences, builds the scrolling level map and
 * opens level buttons by progress. Saved state lives in PlayerPrefs and ObscuredPrefs keys, which
 * the UI handlers write, often calling SetPlayerprefs afterwards to redraw labels and swap in
 * purchased items. Update polls the Escape key, the life count and the diamond balance every
 * frame, so button interactability follows the balance; the buy and unlock handlers deduct their
 * price without checking it and rely on that. Settings and profile handlers hold choices in fields
 * until ApplySettings or ApplyImageAndName saves them.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine.EventSystems;
using EnergySuite;

/// <summary>
/// Several handlers read EventSystem.current.currentSelectedGameObject, so they only work when
/// invoked from a clicked UI element that is still selected.
/// </summary>
public class MenuScript : MonoBehaviour
{

    /// <summary>
    /// Starting diamond balance, written to GameTotalDiamonds on the first run only.
    /// </summary>
    public int DiamondstoStart;
    /// <summary>
    /// Starting coin balance, written on the first run; at 100 or more it is partly converted in
    /// the same Start call, e.g. 150 becomes 50 coins and one extra diamond.
    /// </summary>
    public int CoinstoStart;
    public GameObject viewportContent;
    public GameObject mapsPrefab;
    public List<GameObject> Maps = new List<GameObject>();
    /// <summary>
    /// Start instantiates NumberofMapsNeeded - 1 copies of mapsPrefab and takes their sprites from
    /// MapUis[0] upward, so MapUis needs at least that many entries.
    /// </summary>
    public int NumberofMapsNeeded;
    public Sprite[] MapUis;
    /// <summary>
    /// Anchored y of the topmost map. Each added map is placed 2870 above it and then becomes the
    /// new top, so from 1445 the first copy lands at 4315 and the second at 7185.
    /// </summary>
    private float MapStartRectY = 1445;
    public Sprite BlueButton, YellowButton;
    public Button Store_AccessoryBtn, Store_DiamondBtn, Accessory_AcessoryBtn, Accessory_ElixirBtn;
    public Button LanguageSelector;
    public Image languageFlag;
    public Sprite[] flags;
    public string[] languages;
    /// <summary>
    /// Zero-based index into languages and flags; the LanguageSelected key stores this value plus
    /// one, and 0 in the key means no choice was ever confirmed.
    /// </summary>
    private int selectedlanguage;
    public bool isVibrationOn;
    /// <summary>
    /// Mirrors the CanVibrate key (1 or 0); Settings_VibrationBtn toggles it and ApplySettings
    /// saves it.
    /// </summary>
    public int canVibrate;
    public Button[] profilePhotoButtons;
    public Sprite[] profileImages;
    public GameObject Photo;
    public Text name;
    public InputField nameField;
    /// <summary>
    /// Index into both profileImages and profilePhotoButtons; chosen by selectProfileImage and
    /// saved by ApplyImageAndName.
    /// </summary>
    public int selectedimage;
    /// <summary>
    /// Pending quality choice from 1 to 3, kept until ApplySettings saves it; SetPlayerprefs
    /// reloads it from the saved key.
    /// </summary>
    private int graphicsQuality;
    public GameObject LifeFinishedPopup,LanguageButtonsContainer;
    public Text coinNumber, DiamondNumber;
    public Button ContinueBtn_energyPopup;
    public Slider MusicVolume, SoundVolume;
    public AudioSource MainMenuMusic, SoundFX;
    public GameObject[] GraphicsBtns, VibrateBtns;
    public GameObject ExitPopup;
    public GameObject healthTimer;
    public GameObject OnBoarding1;
    public Button AccessoriesHatButton, AccessoriesGlassesButton;
    public Button ElixirFlowerButton, ElixirFeatherButton, ElixirCrystalButton, ElixirLightningButton;
    public Button Store_GlassesButton, Store_HatButton;
    /// <summary>
    /// Popups closed by the Escape key; an Escape press opens ExitPopup only when none of these is
    /// active.
    /// </summary>
    public GameObject[] Popups;
    public Sprite openedLevelSprite;
    /// <summary>
    /// Level buttons in level order: index i is level i + 1. Start fills it from the maps.
    /// </summary>
    public List<GameObject> MapButtons = new List<GameObject>();
    /// <summary>
    /// Copy of the LevelsCompleted key read in Start; UnlockLevel updates the key but not this
    /// field.
    /// </summary>
    private int LevelsCompleted;
    public GameObject unlockLevelPopup;
    public Button UnlocklevelBtn;
    /// <summary>
    /// Index 2 is the click sound used by most handlers; index 0 plays after diamonds are spent.
    /// </summary>
    public AudioClip[] soundfxs;
    public GameObject LoadingCanvas;
    public GameObject MapScrollView;
    public float scrollpoint;
    public RectTransform TVButton;
    /// <summary>
    /// Order matters here: the first-run defaults are written before the balance check and the coin
    /// conversion read them, and SetPlayerprefs runs after the conversion so the counters show the
    /// converted balance.
    /// </summary>
    void Start()
    {
        // Resets the time scale in case a pause or a result popup left it at 0 before this scene
        // loaded.
        Time.timeScale = 1;
        // A missing IsFirstTime key reads as 0, so this block runs on a fresh install, then sets
        // the key to 1 so it does not run again.
        if (PlayerPrefs.GetInt("IsFirstTime") == 0)
        {
            OnBoarding1.gameObject.SetActive(true);
            // Tops lives up to the maximum by adding the gap, e.g. 2 of 5 adds 3.
            EnergySuiteManager.Add(TimeValue.Life, EnergySuiteManager.GetMaxAmount(TimeValue.Life) - EnergySuiteManager.GetAmount(TimeValue.Life));
            ObscuredPrefs.SetInt("GameTotalDiamonds", DiamondstoStart);
            ObscuredPrefs.SetInt("GameTotalCoins", CoinstoStart);
            ObscuredPrefs.GetString("CurrentName", "ANT1234");
            LevelsCompleted = 0;
            PlayerPrefs.SetInt("LevelsCompleted", LevelsCompleted);
            PlayerPrefs.SetInt("IsFirstTime", 1);
            PlayerPrefs.SetInt("AddedTimeTotal", 0);
            PlayerPrefs.SetInt("IsGlassesPurchased", 0);
            PlayerPrefs.SetInt("IsHatPurchased", 0);
            ObscuredPrefs.SetInt("GraphicsQuality", 1);
        }
        LevelsCompleted = PlayerPrefs.GetInt("LevelsCompleted");
        // Same rule that Update applies every frame: the continue button of the life popup needs
        // at least one diamond, the price AddLifeAfterEnergyPopup charges.
        if (ObscuredPrefs.GetInt("GameTotalDiamonds") <= 0)
        {
            ContinueBtn_energyPopup.interactable = false;
        }
        else
        {
            ContinueBtn_energyPopup.interactable = true;
        }
        // Converts coins to diamonds at 100 coins per diamond, once per menu load, and keeps the
        // remainder. For example, 250 coins becomes 50 coins and +2 diamonds.
        if (ObscuredPrefs.GetInt("GameTotalCoins") >= 100)
        {
            int diamonds = ObscuredPrefs.GetInt("GameTotalDiamonds");
            diamonds += ObscuredPrefs.GetInt("GameTotalCoins") / 100;
            ObscuredPrefs.SetInt("GameTotalCoins", ObscuredPrefs.GetInt("GameTotalCoins") % 100);
            ObscuredPrefs.SetInt("GameTotalDiamonds", diamonds);
        }
        SetPlayerprefs();
        // Each pass adds one map above the current ones. It moves the map to sibling index 0, then
        // shifts the content's anchored y up by 2870 and grows its height by 2870, so the
        // scrollable area gains one map height per pass.
        for (int i = 0; i < NumberofMapsNeeded - 1; i++)
        {
            GameObject go = Instantiate(mapsPrefab, viewportContent.transform);
            go.GetComponent<RectTransform>().anchoredPosition = (new Vector3(0, MapStartRectY + 2870, 0));
            go.GetComponent<Image>().sprite = MapUis[i];
            Debug.Log(go.GetComponent<RectTransform>().anchoredPosition);
            go.transform.SetSiblingIndex(0);
            MapStartRectY += 2870;
            float x = viewportContent.GetComponent<RectTransform>().anchoredPosition.x;
            float y = viewportContent.GetComponent<RectTransform>().anchoredPosition.y;
            viewportContent.GetComponent<RectTransform>().anchoredPosition = new Vector3(x, y + 2870, 0);
            float height = viewportContent.GetComponent<RectTransform>().rect.height;
            viewportContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height + 2870);
        }
        // Children are collected in sibling order. Because each new map was inserted at index 0,
        // the map added last comes first and children that existed before the loop keep their
        // place at the end.
        for (int i = 0; i < viewportContent.transform.GetChildCount(); i++)
        {
            Maps.Add(viewportContent.transform.GetChild(i).gameObject);

        }
        // Walks the maps from last sibling to first, which reverses the insertion at index 0, so
        // the maps added last get the highest level numbers. Every child not named Cloud counts as
        // a level button, in its own sibling order.
        for (int i = Maps.Count - 1; i >= 0; i--)
        {
            Debug.Log(i);
            for (int j = 0; j < Maps[i].transform.GetChildCount(); j++)
            {
                if (Maps[i].transform.GetChild(j).transform.name == "Cloud")
                    continue;
                MapButtons.Add(Maps[i].transform.GetChild(j).gameObject);
            }
        }
        PlayerPrefs.SetInt("TotalLevels", MapButtons.Count);
        for (int i = 0; i < MapButtons.Count; i++)
        {
            // Each label gets its number but stays hidden; the next loop shows labels only on
            // opened levels.
            MapButtons[i].transform.GetChild(0).gameObject.GetComponent<Text>().text = (i + 1).ToString();
            MapButtons[i].transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;

        }
        // Opens levels 1 through LevelsCompleted + 1, meaning the next unplayed level is always
        // playable, and no more than there are level buttons.
        for (int i = 0; i < LevelsCompleted + 1 && i < MapButtons.Count; i++)
        {
            MapButtons[i].GetComponent<Image>().sprite = openedLevelSprite;
            MapButtons[i].transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
        }
        // With 40 buttons and Currentlevel 13 this gives (1 / 40) * 10 = 0.25. Since 0 is the
        // bottom of a ScrollRect's vertical range and level 1 sits on the first map visited, a
        // higher level scrolls further up.
        scrollpoint = (1f / MapButtons.Count)* (PlayerPrefs.GetInt("Currentlevel")-3);
        MapScrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = scrollpoint;

        // The key is one-based, so 0 or missing means no language was confirmed, and only the
        // first language button's marker is shown. SetPlayerprefs has already set the label and
        // flag for that case through its default of 1.
        if (ObscuredPrefs.GetInt("LanguageSelected") != 0)
        {
            
            LanguageSelector.transform.GetChild(0).gameObject.GetComponent<Text>().text = languages[ObscuredPrefs.GetInt("LanguageSelected") - 1];
            languageFlag.gameObject.GetComponent<Image>().sprite = flags[ObscuredPrefs.GetInt("LanguageSelected") - 1];
            // Child 0 of each language button is its selection marker: all are cleared before the
            // saved one is shown.
            for(int i=0; i<LanguageButtonsContainer.transform.childCount; i++)
            {
                LanguageButtonsContainer.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
            }
            LanguageButtonsContainer.transform.GetChild(ObscuredPrefs.GetInt("LanguageSelected") - 1).transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            LanguageButtonsContainer.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Redraws the menu from saved values: quality level, coin and diamond counts, profile image
    /// and name, volumes, language label and flag, graphics and vibration toggles, and purchased
    /// items. It also reloads canVibrate, graphicsQuality, selectedlanguage and selectedimage, so
    /// calling it after a purchase replaces any unsaved choices in those fields with the saved
    /// ones.
    /// </summary>
    public void SetPlayerprefs()
    {
        QualitySettings.SetQualityLevel(ObscuredPrefs.GetInt("GraphicsQuality"));
        coinNumber.text = ObscuredPrefs.GetInt("GameTotalCoins").ToString();
        DiamondNumber.text = ObscuredPrefs.GetInt("GameTotalDiamonds").ToString();
        for (int i = 0; i < profilePhotoButtons.Length; i++)
        {
            profilePhotoButtons[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        // Every button's marker is cleared first, so only the saved image's button ends up marked.
        // SelectedImage defaults to 0.
        profilePhotoButtons[ObscuredPrefs.GetInt("SelectedImage", 0)].transform.GetChild(0).gameObject.SetActive(true);
        Photo.GetComponent<Image>().sprite = profileImages[ObscuredPrefs.GetInt("SelectedImage", 0)];
        name.text = ObscuredPrefs.GetString("CurrentName", "ANT1234");
        nameField.text = ObscuredPrefs.GetString("CurrentName", "ANT1234");
        // The AudioSources and the sliders take the same saved value (default 0.5), so the slider
        // callbacks start out matching the audio.
        MainMenuMusic.volume = PlayerPrefs.GetFloat("CurrentMusicVolume", 0.5f);
        SoundFX.volume = PlayerPrefs.GetFloat("CurrentSoundFXVolume", 0.5f);
        MusicVolume.value = PlayerPrefs.GetFloat("CurrentMusicVolume", 0.5f);
        SoundVolume.value = PlayerPrefs.GetFloat("CurrentSoundFXVolume", 0.5f);
        // A missing LanguageSelected key falls back to 1, the first entry of languages and flags.
        LanguageSelector.transform.GetChild(0).gameObject.GetComponent<Text>().text = languages[ObscuredPrefs.GetInt("LanguageSelected", 1) - 1];
        languageFlag.gameObject.GetComponent<Image>().sprite = flags[ObscuredPrefs.GetInt("LanguageSelected", 1) - 1];
        // GraphicsBtns[0] to [2] stand for quality 1 to 3. For a value in that range exactly one
        // of them is shown; for any other value none of them change.
        if (ObscuredPrefs.GetInt("GraphicsQuality") == 1)
        {
            GraphicsBtns[0].gameObject.SetActive(true);
            GraphicsBtns[1].gameObject.SetActive(false);
            GraphicsBtns[2].gameObject.SetActive(false);

        }
        if (ObscuredPrefs.GetInt("GraphicsQuality") == 2)
        {
            GraphicsBtns[0].gameObject.SetActive(false);
            GraphicsBtns[1].gameObject.SetActive(true);
            GraphicsBtns[2].gameObject.SetActive(false);
        }
        if (ObscuredPrefs.GetInt("GraphicsQuality") == 3)
        {
            GraphicsBtns[0].gameObject.SetActive(false);
            GraphicsBtns[1].gameObject.SetActive(false);
            GraphicsBtns[2].gameObject.SetActive(true);
        }
        // CanVibrate defaults to 1. A value of 0 shows VibrateBtns[0]; anything else shows
        // VibrateBtns[1].
        if (ObscuredPrefs.GetInt("CanVibrate", 1) == 0)
        {
            VibrateBtns[1].gameObject.SetActive(false);
            VibrateBtns[0].gameObject.SetActive(true);
        }
        else
        {
            VibrateBtns[1].gameObject.SetActive(true);
            VibrateBtns[0].gameObject.SetActive(false);
        }
        canVibrate = ObscuredPrefs.GetInt("CanVibrate", 1);
        graphicsQuality = ObscuredPrefs.GetInt("GraphicsQuality");
        selectedlanguage = ObscuredPrefs.GetInt("LanguageSelected", 1) - 1;
        selectedimage = ObscuredPrefs.GetInt("SelectedImage", 0);
        // For each owned item the buy button is hidden and its next sibling shown, so each buy
        // button needs its owned version directly after it in the hierarchy. The swap only runs
        // one way and never restores the buy button. Glasses and hat are swapped in both the
        // accessories and the store panels.
        if (PlayerPrefs.GetInt("IsFlowerPurchased") == 1)
        {
            Transform newObj = ElixirFlowerButton.transform.parent.GetChild(ElixirFlowerButton.transform.GetSiblingIndex() + 1);
            newObj.gameObject.SetActive(true);
            ElixirFlowerButton.gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("IsFeatherPurchased") == 1)
        {
            Transform newObj = ElixirFeatherButton.transform.parent.GetChild(ElixirFeatherButton.transform.GetSiblingIndex() + 1);
            newObj.gameObject.SetActive(true);
            ElixirFeatherButton.gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("IsCrystalPurchased") == 1)
        {
            Transform newObj = ElixirCrystalButton.transform.parent.GetChild(ElixirCrystalButton.transform.GetSiblingIndex() + 1);
            newObj.gameObject.SetActive(true);
            ElixirCrystalButton.gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("IsLightningPurchased") == 1)
        {
            Transform newObj = ElixirLightningButton.transform.parent.GetChild(ElixirLightningButton.transform.GetSiblingIndex() + 1);
            newObj.gameObject.SetActive(true);
            ElixirLightningButton.gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("IsGlassesPurchased") == 1)
        {
            Transform newObj = AccessoriesGlassesButton.transform.parent.GetChild(AccessoriesGlassesButton.transform.GetSiblingIndex() + 1);
            newObj.gameObject.SetActive(true);
            AccessoriesGlassesButton.gameObject.SetActive(false);
            newObj = Store_GlassesButton.transform.parent.GetChild(Store_GlassesButton.transform.GetSiblingIndex() + 1);
            newObj.gameObject.SetActive(true);
            Store_GlassesButton.gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("IsHatPurchased") == 1)
        {
            Transform newObj = AccessoriesHatButton.transform.parent.GetChild(AccessoriesHatButton.transform.GetSiblingIndex() + 1);
            newObj.gameObject.SetActive(true);
            AccessoriesHatButton.gameObject.SetActive(false);
            newObj = Store_HatButton.transform.parent.GetChild(Store_HatButton.transform.GetSiblingIndex() + 1);
            newObj.gameObject.SetActive(true);
            Store_HatButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Applies the slider value to the music at once; it is saved only by ApplySettings.
    /// </summary>
    public void MusicVolumeChanged()
    {
        MainMenuMusic.volume = MusicVolume.value;

    }
    /// <summary>
    /// Applies the slider value to the sound effects at once; it is saved only by ApplySettings.
    /// </summary>
    public void SoundFXVolumeChanged()
    {
        SoundFX.volume = SoundVolume.value;
    }
    /// <summary>
    /// The diamond thresholds below match the prices the buy methods charge: 10, 20, 30 and 40 for
    /// the elixirs, 30 and 50 for glasses and hat, 1 per life and 5 per level unlock.
    /// </summary>
    void Update()
    {

        bool Should_ActivateExitPopup = true;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // One press closes every active popup in the list, not just one.
            for (int i = 0; i < Popups.Length; i++)
            {
                if (Popups[i].gameObject.activeSelf)
                {
                    Popups[i].gameObject.SetActive(false);
                    Should_ActivateExitPopup = false;
                }
            }
            if (Should_ActivateExitPopup)
            {
                ExitPopup.gameObject.SetActive(true);
            }
        }

        // The timer shows whenever lives are below the fixed count 5.
        if (EnergySuiteManager.GetAmount(TimeValue.Life) < 5)
        {
            healthTimer.gameObject.SetActive(true);
        }
        else
        {
            healthTimer.gameObject.SetActive(false);
        }
        if (ObscuredPrefs.GetInt("GameTotalDiamonds") >= 10)
        {
            ElixirFlowerButton.interactable = true;
        }
        else
        {
            ElixirFlowerButton.interactable = false;
        }
        if (ObscuredPrefs.GetInt("GameTotalDiamonds") >= 20)
        {
            ElixirFeatherButton.interactable = true;
        }
        else
        {
            ElixirFeatherButton.interactable = false;
        }
        if (ObscuredPrefs.GetInt("GameTotalDiamonds") >= 30)
        {
            ElixirCrystalButton.interactable = true;
        }
        else
        {
            ElixirCrystalButton.interactable = false;
        }
        if (ObscuredPrefs.GetInt("GameTotalDiamonds") >= 40)
        {
            ElixirLightningButton.interactable = true;
        }
        else
        {
            ElixirLightningButton.interactable = false;
        }
        // Once glasses are owned, both buttons are locked. Before that, the store glasses button
        // stays interactable at any balance, while the accessories one needs 30 diamonds.
        if (PlayerPrefs.GetInt("IsGlassesPurchased") == 1)
        {
            AccessoriesGlassesButton.interactable = false;
            Store_GlassesButton.interactable = false;
        }
        else
        {
            if (ObscuredPrefs.GetInt("GameTotalDiamonds") >= 30)
            {
                AccessoriesGlassesButton.interactable = true;
            }
            else
            {
                AccessoriesGlassesButton.interactable = false;
            }
            Store_GlassesButton.interactable = true;
        }
        // Same scheme for the hat, with 50 diamonds needed on the accessories button.
        if (PlayerPrefs.GetInt("IsHatPurchased") == 1)
        {
            AccessoriesHatButton.interactable = false;
            Store_HatButton.interactable = false;
        }
        else
        {
            if (ObscuredPrefs.GetInt("GameTotalDiamonds") >= 50)
            {
                AccessoriesHatButton.interactable = true;
            }
            else
            {
                AccessoriesHatButton.interactable = false;
            }
            Store_HatButton.interactable = true;
        }
        if (ObscuredPrefs.GetInt("GameTotalDiamonds") >= 1)
        {
            ContinueBtn_energyPopup.interactable = true;
        }
        else
        {
            ContinueBtn_energyPopup.interactable = false;
        }
        if(ObscuredPrefs.GetInt("GameTotalDiamonds") >= 5)
        {
            UnlocklevelBtn.interactable = true;
        }
        else
        {
            UnlocklevelBtn.interactable = false;
        }
    }
    /// <summary>
    /// Needs at least one life but spends none here. It loads build index 2, or 3 when
    /// IsWinterLevel is nonzero; with no lives it opens the life popup instead.
    /// </summary>
    public void LevelButtonClicked()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        if (EnergySuiteManager.GetAmount(TimeValue.Life) > 0)
        {
            LoadingCanvas.gameObject.SetActive(true);
            if (PlayerPrefs.GetInt("IsWinterLevel") == 0)
            {
                Application.LoadLevel(2);
            }
            else
            {
                Application.LoadLevel(3);
            }
            print(EnergySuiteManager.GetAmount(TimeValue.Life));
        }
        else
        {
            LifeFinishedPopup.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Opens the life popup only below 5 lives; at 5 or more the click does nothing.
    /// </summary>
    public void ShowEnergyPopup()
    {
        if (EnergySuiteManager.GetAmount(TimeValue.Life) < 5)
        {
            SoundFX.PlayOneShot(soundfxs[2]);
            LifeFinishedPopup.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Trades one diamond for one life, e.g. 3 diamonds and 2 lives become 2 and 3. SetPlayerprefs
    /// then redraws the diamond count.
    /// </summary>
    public void AddLifeAfterEnergyPopup()
    {
        if (EnergySuiteManager.GetAmount(TimeValue.Life) < 5 && ObscuredPrefs.GetInt("GameTotalDiamonds") >= 1)
        {
            ObscuredPrefs.SetInt("GameTotalDiamonds", ObscuredPrefs.GetInt("GameTotalDiamonds") - 1);
            EnergySuiteManager.Add(TimeValue.Life, 1);
            SoundFX.PlayOneShot(soundfxs[0]);
            SetPlayerprefs();
        }
    }
    /// <summary>
    /// The clicked tab gets BlueButton and the other tab YellowButton; the three handlers below
    /// follow the same pattern.
    /// </summary>
    public void Store_AccessoryBtnClicked()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        Store_AccessoryBtn.GetComponent<Image>().sprite = BlueButton;
        Store_DiamondBtn.GetComponent<Image>().sprite = YellowButton;
    }
    public void Store_DiamondBtnClicked()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        Store_AccessoryBtn.GetComponent<Image>().sprite = YellowButton;
        Store_DiamondBtn.GetComponent<Image>().sprite = BlueButton;
    }
    public void Accessories_AccessoriesClicked()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        Accessory_AcessoryBtn.GetComponent<Image>().sprite = BlueButton;
        Accessory_ElixirBtn.GetComponent<Image>().sprite = YellowButton;
    }
    public void Accessories_ElixirClicked()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        Accessory_AcessoryBtn.GetComponent<Image>().sprite = YellowButton;
        Accessory_ElixirBtn.GetComponent<Image>().sprite = BlueButton;
    }
    public void OnExitClicked()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        Application.Quit();
    }
    /// <summary>
    /// Only flips canVibrate between 1 and 0 and sets isVibrationOn. Nothing is saved until
    /// ApplySettings writes CanVibrate, and VibrateBtns is not updated here.
    /// </summary>
    public void Settings_VibrationBtn()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        if (canVibrate == 0)
        {
            isVibrationOn = false;
            canVibrate = 1;
        }
        else
        {
            isVibrationOn = true;
            canVibrate = 0;
        }
    }
    /// <summary>
    /// Marks glasses as owned and adds 5 to AddedTimeTotal without charging diamonds. It does not
    /// call SetPlayerprefs, so the owned buttons appear on the next redraw.
    /// </summary>
    public void GlassesPurchased()
    {
        PlayerPrefs.SetInt("IsGlassesPurchased", 1);
        PlayerPrefs.SetInt("AddedTimeTotal", PlayerPrefs.GetInt("AddedTimeTotal") + 5);
        SoundFX.PlayOneShot(soundfxs[2]);
    }
    /// <summary>
    /// Same as GlassesPurchased for the hat, adding 10 to AddedTimeTotal.
    /// </summary>
    public void HatPurchases()
    {
        PlayerPrefs.SetInt("IsHatPurchased", 1);
        PlayerPrefs.SetInt("AddedTimeTotal", PlayerPrefs.GetInt("AddedTimeTotal") + 10);
        SoundFX.PlayOneShot(soundfxs[2]);
    }
    /// <summary>
    /// Clears the markers of all buttons in the clicked button's container and takes its sibling
    /// index as the language index, so the button order must match languages and flags. The name
    /// checks only decide whether the clicked button shows its marker; a button with any other name
    /// still changes selectedlanguage.
    /// </summary>
    public void SetLanguage()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        GameObject ButtonSelected = EventSystem.current.currentSelectedGameObject;
        GameObject buttonsContainer = ButtonSelected.transform.parent.gameObject;
        for (int i = 0; i < buttonsContainer.transform.childCount; i++)
        {
            buttonsContainer.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
        }
        selectedlanguage = ButtonSelected.transform.GetSiblingIndex();
        if (ButtonSelected.name == "EnglishBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("English selected");
        }
        else if (ButtonSelected.name == "TurkeyBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("Turkish selected");
        }
        else if (ButtonSelected.name == "UkranianBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("Ukranian selected");
        }
        else if (ButtonSelected.name == "RussianBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("Russian selected");
        }
        else if (ButtonSelected.name == "ArabicBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("Arabic selected");
        }
        else if (ButtonSelected.name == "GermanBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("German selected");
        }
        else if (ButtonSelected.name == "ChineseBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("Chinese selected");
        }
        else if (ButtonSelected.name == "HindiBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("Hindi selected");
        }
        else if (ButtonSelected.name == "SpanishBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("Spanish selected");
        }
        else if (ButtonSelected.name == "JapaneseBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("Japanese selected");
        }
        else if (ButtonSelected.name == "FrenchBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("French selected");
        }
        else if (ButtonSelected.name == "ItalinoBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("Italino selected");
        }
        else if (ButtonSelected.name == "PortugeseBtn")
        {
            ButtonSelected.transform.GetChild(0).gameObject.SetActive(true);
            Debug.Log("Portugese selected");
        }
    }
    /// <summary>
    /// Shows the chosen language and saves it one-based, e.g. index 2 is saved as 3.
    /// </summary>
    public void LanguageConfirmation()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        LanguageSelector.transform.GetChild(0).gameObject.GetComponent<Text>().text = languages[selectedlanguage];
        languageFlag.gameObject.GetComponent<Image>().sprite = flags[selectedlanguage];
        ObscuredPrefs.SetInt("LanguageSelected", selectedlanguage + 1);
    }
    /// <summary>
    /// The choice is held only in graphicsQuality until ApplySettings. The sibling offsets require
    /// six children: the not-selected buttons for low, medium and high, then their selected
    /// versions in the same order. For example, clicking Medium_NotSelected at index 1 hides it,
    /// shows 0, 2 and 4, and hides 3 and 5.
    /// </summary>
    public void SetGraphicsQuality()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        GameObject GraphicsButtonSelected = EventSystem.current.currentSelectedGameObject;
        Transform graphicsbtnContainer = GraphicsButtonSelected.transform.parent;

        if (GraphicsButtonSelected.transform.name == "Low_notSlected")
        {
            graphicsQuality = 1;
            GraphicsButtonSelected.gameObject.SetActive(false);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 1).gameObject.SetActive(true);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 2).gameObject.SetActive(true);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 3).gameObject.SetActive(true);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 4).gameObject.SetActive(false);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 5).gameObject.SetActive(false);

        }
        else if (GraphicsButtonSelected.transform.name == "Medium_NotSelected")
        {
            graphicsQuality = 2;
            GraphicsButtonSelected.gameObject.SetActive(false);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() - 1).gameObject.SetActive(true);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 1).gameObject.SetActive(true);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 2).gameObject.SetActive(false);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 3).gameObject.SetActive(true);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 4).gameObject.SetActive(false);
        }
        else if (GraphicsButtonSelected.transform.name == "High_Notselected")
        {
            graphicsQuality = 3;
            GraphicsButtonSelected.gameObject.SetActive(false);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() - 2).gameObject.SetActive(true);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() - 1).gameObject.SetActive(true);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 1).gameObject.SetActive(false);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 2).gameObject.SetActive(false);
            graphicsbtnContainer.GetChild(GraphicsButtonSelected.transform.GetSiblingIndex() + 3).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Writes every pending setting to prefs and applies the quality level at once.
    /// </summary>
    public void ApplySettings()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        // Without a graphics choice this visit, graphicsQuality holds the saved value.
        ObscuredPrefs.SetInt("GraphicsQuality", graphicsQuality);
        QualitySettings.SetQualityLevel(ObscuredPrefs.GetInt("GraphicsQuality"));
        ObscuredPrefs.SetInt("CanVibrate", canVibrate);
        // selectedlanguage may come from SetLanguage without LanguageConfirmation, so this also
        // saves a language that was picked but not confirmed.
        ObscuredPrefs.SetInt("LanguageSelected", selectedlanguage + 1);
        PlayerPrefs.SetFloat("CurrentMusicVolume", MusicVolume.value);
        PlayerPrefs.SetFloat("CurrentSoundFXVolume", SoundVolume.value);
    }
    /// <summary>
    /// Only plays the click; the pending fields and the live volumes stay as they are.
    /// </summary>
    public void RevertSettings()
    {
        Debug.Log("Nothing Happened");
        SoundFX.PlayOneShot(soundfxs[2]);
    }
    /// <summary>
    /// Saves the chosen image index and the name as typed in nameField.
    /// </summary>
    public void ApplyImageAndName()
    {
        Photo.GetComponent<Image>().sprite = profileImages[selectedimage];
        name.text = nameField.text;
        ObscuredPrefs.SetInt("SelectedImage", selectedimage);
        ObscuredPrefs.SetString("CurrentName", nameField.text);
        SoundFX.PlayOneShot(soundfxs[2]);
    }
    /// <summary>
    /// Matches the clicked button to profilePhotoButtons by name, so those names must be distinct.
    /// With no match, selectedimage keeps its old value while the clicked button is still marked.
    /// </summary>
    public void selectProfileImage()
    {
        GameObject imageSelectedButton = EventSystem.current.currentSelectedGameObject;
        SoundFX.PlayOneShot(soundfxs[2]);
        for (int i = 0; i < profilePhotoButtons.Length; i++)
        {
            profilePhotoButtons[i].transform.GetChild(0).gameObject.SetActive(false);
            if (profilePhotoButtons[i].transform.name == imageSelectedButton.transform.name)
            {
                selectedimage = i;
            }
        }
        imageSelectedButton.transform.GetChild(0).gameObject.SetActive(true);
    }
    /// <summary>
    /// Costs 30 diamonds and adds 5 to AddedTimeTotal. SetPlayerprefs then swaps in the owned
    /// glasses buttons.
    /// </summary>
    public void Accessories_GlassesBuy()
    {
        ObscuredPrefs.SetInt("GameTotalDiamonds", ObscuredPrefs.GetInt("GameTotalDiamonds") - 30);
        PlayerPrefs.SetInt("IsGlassesPurchased", 1);
        PlayerPrefs.SetInt("AddedTimeTotal", PlayerPrefs.GetInt("AddedTimeTotal") + 5);
        SoundFX.PlayOneShot(soundfxs[0]);
        SetPlayerprefs();

    }
    /// <summary>
    /// Costs 50 diamonds and adds 10 to AddedTimeTotal. SetPlayerprefs then swaps in the owned hat
    /// buttons.
    /// </summary>
    public void Accessories_HatBuy()
    {
        ObscuredPrefs.SetInt("GameTotalDiamonds", ObscuredPrefs.GetInt("GameTotalDiamonds") - 50);
        PlayerPrefs.SetInt("IsHatPurchased", 1);
        PlayerPrefs.SetInt("AddedTimeTotal", PlayerPrefs.GetInt("AddedTimeTotal") + 10);
        SoundFX.PlayOneShot(soundfxs[0]);
        SetPlayerprefs();
    }
    /// <summary>
    /// Costs 10 diamonds and adds 2 to AddedTimeTotal. The elixirs below follow the same pattern at
    /// 20 for 3, 30 for 4 and 40 for 6.
    /// </summary>
    public void Elixir_FlowerBuy()
    {
        ObscuredPrefs.SetInt("GameTotalDiamonds", ObscuredPrefs.GetInt("GameTotalDiamonds") - 10);
        PlayerPrefs.SetInt("AddedTimeTotal", PlayerPrefs.GetInt("AddedTimeTotal") + 2);
        PlayerPrefs.SetInt("IsFlowerPurchased", 1);
        SoundFX.PlayOneShot(soundfxs[0]);
        SetPlayerprefs();
    }
    public void Elixir_FeatherBuy()
    {
        ObscuredPrefs.SetInt("GameTotalDiamonds", ObscuredPrefs.GetInt("GameTotalDiamonds") - 20);
        PlayerPrefs.SetInt("AddedTimeTotal", PlayerPrefs.GetInt("AddedTimeTotal") + 3);
        PlayerPrefs.SetInt("IsFeatherPurchased", 1);
        SoundFX.PlayOneShot(soundfxs[0]);
        SetPlayerprefs();
    }
    public void Elixir_CrystalBuy()
    {
        ObscuredPrefs.SetInt("GameTotalDiamonds", ObscuredPrefs.GetInt("GameTotalDiamonds") - 30);
        PlayerPrefs.SetInt("AddedTimeTotal", PlayerPrefs.GetInt("AddedTimeTotal") + 4);
        PlayerPrefs.SetInt("IsCrystalPurchased", 1);
        SoundFX.PlayOneShot(soundfxs[0]);
        SetPlayerprefs();
    }
    public void Elixir_LightningBuy()
    {
        ObscuredPrefs.SetInt("GameTotalDiamonds", ObscuredPrefs.GetInt("GameTotalDiamonds") - 40);
        PlayerPrefs.SetInt("AddedTimeTotal", PlayerPrefs.GetInt("AddedTimeTotal") + 6);
        PlayerPrefs.SetInt("IsLightningPurchased", 1);
        SoundFX.PlayOneShot(soundfxs[0]);
        SetPlayerprefs();
    }
    /// <summary>
    /// Costs 5 diamonds and opens the next level. With LevelsCompleted at 4, levels 1 to 5 are
    /// open; the key becomes 5 and MapButtons[5], level 6, is opened.
    /// </summary>
    public void UnlockLevel()
    {
        SoundFX.PlayOneShot(soundfxs[2]);
        ObscuredPrefs.SetInt("GameTotalDiamonds", ObscuredPrefs.GetInt("GameTotalDiamonds") - 5);
        unlockLevelPopup.gameObject.SetActive(false);
        PlayerPrefs.SetInt("LevelsCompleted", PlayerPrefs.GetInt("LevelsCompleted") + 1);
        // Reads the key after the increment, so the index is the first level that was still
        // closed.
        MapButtons[PlayerPrefs.GetInt("LevelsCompleted")].GetComponent<Image>().sprite = openedLevelSprite;
        MapButtons[PlayerPrefs.GetInt("LevelsCompleted")].transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
        SetPlayerprefs();
    }
}
