/*
 * Fills a level-goal popup with one level's time limit and four fruit targets, and records that
 * level in PlayerPrefs for the gameplay scene to read. ShowPopup reads the number on the clicked
 * level button and compares it with LevelsCompleted + 2. It then opens an unlock popup, opens and
 * fills the goal popup, or only plays a rejection sound. SetLevelDetails_NextClicked advances
 * Currentlevel by one and refills the goal popup the same way. Both methods write IsWinterLevel,
 * which LevelController.PlayNextLevel reads to pick the scene to load.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using EnergySuite;
using UnityEngine.EventSystems;
public class LevelBuilderPlugin : MonoBehaviour {

	/// <summary>
	/// Level n is stored at index n - 1, and each entry needs at least four fruitTypes and four
	/// minFruitstoCollect values.
	/// </summary>
	public LevelObjects[] Levels;
	public Sprite[] FruitImages;

	/// <summary>
	/// ShowPopup replaces this with child 19 of the object named "Canvas", so the inspector value
	/// is overwritten on the first locked-level click.
	/// </summary>
	public GameObject OpenLockPopup;
	public GameObject LevelTargetPopup;
	public AudioSource SoundFX;
	public AudioClip soundfxs;
	public AudioClip soundfxs2;

	// Use this for initialization
	void Start () {

	}
	
	/// <summary>
	/// Moves "Currentlevel" up by one and refreshes the already-open goal popup for that level.
	/// Outside scene index 1 only, and not past the last level in Levels.
	/// </summary>
	public void SetLevelDetails_NextClicked(){
		// With Levels.Length 10, Currentlevel 9 moves on to 10, and at 10 the method does nothing.
		if(Application.loadedLevel!=1 && PlayerPrefs.GetInt("Currentlevel") < Levels.Length)
		{
			int currentLevel = PlayerPrefs.GetInt("Currentlevel");
			// Stored before the popup is filled, so the scene loaded next reads the new level.
			currentLevel = currentLevel+1;
			Debug.Log(currentLevel);
			PlayerPrefs.SetInt("Currentlevel",currentLevel);
			// The popup is read by child index: child 0 is the panel, child 2 the time box, and
			// children 3–6 the fruit rows, each with its count Text at 0 and Image at 1.
			// Reordering the hierarchy changes what gets written.
			GameObject PopupPanel = LevelTargetPopup.transform.GetChild(0).gameObject;
			GameObject TimeBox = PopupPanel.transform.GetChild(2).gameObject;
			// For example, a LevelTime of 80 plus an AddedTimeTotal of 15 gives 95 seconds, shown
			// as "01:35".
			int totaltime = Levels[currentLevel-1].LevelTime + PlayerPrefs.GetInt("AddedTimeTotal");
			TimeBox.transform.GetChild(0).gameObject.GetComponent<Text>().text = (totaltime / 60).ToString("00") +":"+ (totaltime % 60).ToString("00");
			GameObject Fruits1 = PopupPanel.transform.GetChild(3).gameObject;
			Fruits1.transform.GetChild(1).GetComponent<Image>().sprite=Levels[currentLevel - 1].fruitTypes[0].gameObject.GetComponent<Image>().sprite;
			Fruits1.transform.GetChild(0).GetComponent<Text>().text=Levels[currentLevel-1].minFruitstoCollect[0].ToString();
			GameObject Fruits2 = PopupPanel.transform.GetChild(4).gameObject;
			Fruits2.transform.GetChild(1).GetComponent<Image>().sprite=Levels[currentLevel - 1].fruitTypes[1].gameObject.GetComponent<Image>().sprite;
			Fruits2.transform.GetChild(0).GetComponent<Text>().text=Levels[currentLevel-1].minFruitstoCollect[1].ToString();
			GameObject Fruits3 = PopupPanel.transform.GetChild(5).gameObject;
			Fruits3.transform.GetChild(1).GetComponent<Image>().sprite=Levels[currentLevel - 1].fruitTypes[2].gameObject.GetComponent<Image>().sprite;
			Fruits3.transform.GetChild(0).GetComponent<Text>().text=Levels[currentLevel-1].minFruitstoCollect[2].ToString();
			GameObject Fruits4 = PopupPanel.transform.GetChild(6).gameObject;
			Fruits4.transform.GetChild(1).GetComponent<Image>().sprite=Levels[currentLevel - 1].fruitTypes[3].gameObject.GetComponent<Image>().sprite;
			Fruits4.transform.GetChild(0).GetComponent<Text>().text=Levels[currentLevel-1].minFruitstoCollect[3].ToString();
			// Stored for PlayNextLevel in LevelController, which loads a different scene for
			// winter levels.
			if(Levels[currentLevel-1].isWinterLevel == true){
				PlayerPrefs.SetInt("IsWinterLevel",1);
			}
			else{
				PlayerPrefs.SetInt("IsWinterLevel",0);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}
	public void ShowPopup(){
		
		// The clicked button's first child must hold Text that parses as an integer, or
		// Int32.Parse throws.
		GameObject SelectedLevel = EventSystem.current.currentSelectedGameObject;
		
		// With LevelsCompleted at 3, button 5 opens the unlock popup, buttons 1–4 open the goal
		// popup, and 6 or higher only plays soundfxs.
		if(Int32.Parse(SelectedLevel.transform.GetChild(0).GetComponent<Text>().text) == (PlayerPrefs.GetInt("LevelsCompleted") +2)){
			
			OpenLockPopup = GameObject.Find("Canvas").transform.GetChild(19).gameObject;
			OpenLockPopup.gameObject.SetActive(true);
			SoundFX = GameObject.Find("MenuScript").gameObject.GetComponent<AudioSource>();
			SoundFX.PlayOneShot(soundfxs2);
		}
		else if(Int32.Parse(SelectedLevel.transform.GetChild(0).GetComponent<Text>().text) < (PlayerPrefs.GetInt("LevelsCompleted") +2)){
			SoundFX = GameObject.Find("MenuScript").gameObject.GetComponent<AudioSource>();
			SoundFX.PlayOneShot(soundfxs2);
			int currentLevel = Int32.Parse(SelectedLevel.transform.GetChild(0).GetComponent<Text>().text);
			Debug.Log(currentLevel);
			PlayerPrefs.SetInt("Currentlevel",currentLevel);
			GameObject Canvas = GameObject.Find("Canvas");
			// The goal popup here is child 16 of Canvas, not the LevelTargetPopup field used by
			// SetLevelDetails_NextClicked.
			GameObject LevelTargetPopup1 = Canvas.transform.GetChild(16).gameObject;
			LevelTargetPopup1.gameObject.SetActive(true);
			GameObject PopupPanel = LevelTargetPopup1.transform.GetChild(0).gameObject;
			GameObject TimeBox = PopupPanel.transform.GetChild(2).gameObject;
			int totaltime = Levels[currentLevel-1].LevelTime + PlayerPrefs.GetInt("AddedTimeTotal");
			TimeBox.transform.GetChild(0).gameObject.GetComponent<Text>().text=(totaltime/60).ToString("00") +":"+ (totaltime%60).ToString("00");
			GameObject Fruits1 = PopupPanel.transform.GetChild(3).gameObject;
			Fruits1.transform.GetChild(1).GetComponent<Image>().sprite=Levels[currentLevel - 1].fruitTypes[0].gameObject.GetComponent<Image>().sprite;
			Fruits1.transform.GetChild(0).GetComponent<Text>().text=Levels[currentLevel-1].minFruitstoCollect[0].ToString();
			GameObject Fruits2 = PopupPanel.transform.GetChild(4).gameObject;
			Fruits2.transform.GetChild(1).GetComponent<Image>().sprite=Levels[currentLevel - 1].fruitTypes[1].gameObject.GetComponent<Image>().sprite;
			Fruits2.transform.GetChild(0).GetComponent<Text>().text=Levels[currentLevel-1].minFruitstoCollect[1].ToString();
			GameObject Fruits3 = PopupPanel.transform.GetChild(5).gameObject;
			Fruits3.transform.GetChild(1).GetComponent<Image>().sprite=Levels[currentLevel - 1].fruitTypes[2].gameObject.GetComponent<Image>().sprite;
			Fruits3.transform.GetChild(0).GetComponent<Text>().text=Levels[currentLevel-1].minFruitstoCollect[2].ToString();
			GameObject Fruits4 = PopupPanel.transform.GetChild(6).gameObject;
			Fruits4.transform.GetChild(1).GetComponent<Image>().sprite=Levels[currentLevel - 1].fruitTypes[3].gameObject.GetComponent<Image>().sprite;
			Fruits4.transform.GetChild(0).GetComponent<Text>().text=Levels[currentLevel-1].minFruitstoCollect[3].ToString();
			if(Levels[currentLevel-1].isWinterLevel == true){
				PlayerPrefs.SetInt("IsWinterLevel",1);
			}
			else{
				PlayerPrefs.SetInt("IsWinterLevel",0);
			}
		}
		else{
			SoundFX = GameObject.Find("MenuScript").gameObject.GetComponent<AudioSource>();
			SoundFX.PlayOneShot(soundfxs);
		}
	}
}
