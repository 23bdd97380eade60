/*
 * Builds and runs one gameplay level from the LevelBuilderPlugin entry at index Currentlevel - 1.
 * Start copies that level's counts, then calls AddUIElements, CreateMaps and CreateObstacles in
 * that order; CreateObstacles takes its spawn points from the roads that CreateMaps put into
 * CurrentLevelRoads. Update counts down from MapTime since StartTime and shows the time left. At
 * zero it stops the player and, after two seconds, shows a time-over or lost popup. The button
 * handlers spend lives or diamonds, reload or leave the scene, or load the next scene chosen by
 * IsWinterLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using EnergySuite;
public class LevelController : MonoBehaviour {
	
	/// <summary>
	/// Seconds allowed, counted from StartTime; reduceTwoSeconds and ContinueClicked_TimeOverMenu
	/// change it during play.
	/// </summary>
	public int MapTime;
	public int UserTime;
	public GameObject[] SummerMaps;
	public LevelBuilderPlugin levelData;
	public GameObject[] spawnPointArray;
	/// <summary>
	/// Filled by CreateMaps with every road except the finish segment; only these roads supply
	/// spawn points.
	/// </summary>
	public List<GameObject> CurrentLevelRoads;
	public Text LevelTimeText;
	public Image fruit1Image;
	public Image fruit2Image;
	public Image fruit3Image;
	public Image fruit4Image;
	public Image WinFruit1Image;
	public Image WinFruit2Image;
	public Image WinFruit3Image;
	public Image WinFruit4Image;
	public Image LostFruit1Image;
	public Image LostFruit2Image;
	public Image LostFruit3Image;
	public Image LostFruit4Image;
	public Image PauseFruit1Image;
	public Image PauseFruit2Image;
	public Image PauseFruit3Image;
	public Image PauseFruit4Image;
	public Text fruit1Text;
	public Text fruit2Text;
	public Text fruit3text;
	public Text fruit4Text;
	/// <summary>
	/// Counts of items actually placed, which can fall below the requested numbers once every spawn
	/// point is taken.
	/// </summary>
	private int currentCoinNumber;
	private int currentFruit1Number;
	private int currentFruit2Number;
	private int CurrentFruit3Number;
	private int CurrentFruit4Number;
	/// <summary>
	/// The rounded Time.time at which the countdown began; it is reset when the player continues
	/// after a time-out.
	/// </summary>
	public int StartTime = 0;
	public int TimeNow = 0;

	public int CoinNumber;
	public int fruit1Number;
	public int fruit2Number;
	public int fruit3Number;
	public int fruit4Number;
	public int minFruit1Number;
	public int minFruit2Number;
	public int minFruit3Number;
	public int minFruit4Number;
	public bool FreezeTimer;
	public GameObject Player;
	public GameObject LostPopup;
	public GameObject TimeOverPopup;
	public GameObject[] FruitObstacles;
	public GameObject[] JumpObstacles;
	public GameObject[] SummerBlockObstacles;
	public GameObject[] SummerThroughObstacles;
	public GameObject[] UnderSummer;
	public GameObject[] UnderCommon;
	public Button TimeOverContinueBtn;
	/// <summary>
	/// Number of time-outs so far: the first shows TimeOverPopup, and any later one shows
	/// LostPopup.
	/// </summary>
	private int canContinueCount;
	public Button PlayNextLevelBtn;
	// Use this for initialization
	void Start () {
		// Currentlevel is one-based and must lie between 1 and levelData.Levels.Length.
		CoinNumber = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].CoinsNumber;
		fruit1Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitNumbers[0];
		fruit2Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitNumbers[1];
		fruit3Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitNumbers[2];
		fruit4Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitNumbers[3];
		minFruit1Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].minFruitstoCollect[0];
		minFruit2Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].minFruitstoCollect[1];
		minFruit3Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].minFruitstoCollect[2];
		minFruit4Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].minFruitstoCollect[3];
		Debug.Log(fruit1Number);
		AddUIElements();
		CreateMaps();
		CreateObstacles();
		// TimeNow starts at 0, and Update stops the level once TimeNow <= 0 even before the player
		// starts, so TimeNow is set here first.
		TimeNow = Mathf.RoundToInt(MapTime - (Time.time-StartTime));
		// Time.timeScale carries over between scene loads, so it is set back to normal speed here.
		Time.timeScale=1;
	}
	void AddUIElements(){
		StartTime = Mathf.RoundToInt(Time.time);
		MapTime = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].LevelTime + PlayerPrefs.GetInt("AddedTimeTotal");
		int minute = MapTime/60;
		int seconds = MapTime%60;
		// Minutes are not padded, so 125 seconds shows as "2:05" and 65 seconds as "1:05".
		if(seconds>=10){
			LevelTimeText.text=minute.ToString() +":"+seconds.ToString();
		}
		else{
			LevelTimeText.text=minute.ToString() +":0"+seconds.ToString();
		}
		// The same four fruit sprites go into the HUD, win, lost and pause panels.
		fruit1Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[0].GetComponent<Image>().sprite;
		fruit2Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[1].GetComponent<Image>().sprite;
		fruit3Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[2].GetComponent<Image>().sprite;
		fruit4Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[3].GetComponent<Image>().sprite;
		WinFruit1Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[0].GetComponent<Image>().sprite;
		WinFruit2Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[1].GetComponent<Image>().sprite;
		WinFruit3Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[2].GetComponent<Image>().sprite;
		WinFruit4Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[3].GetComponent<Image>().sprite;
		LostFruit1Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[0].GetComponent<Image>().sprite;
		LostFruit2Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[1].GetComponent<Image>().sprite;
		LostFruit3Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[2].GetComponent<Image>().sprite;
		LostFruit4Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[3].GetComponent<Image>().sprite;
		PauseFruit1Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[0].GetComponent<Image>().sprite;
		PauseFruit2Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[1].GetComponent<Image>().sprite;
		PauseFruit3Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[2].GetComponent<Image>().sprite;
		PauseFruit4Image.sprite=levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[3].GetComponent<Image>().sprite;
	}
	void CreateMaps(){
		// Roads are placed along z, starting at 13.45 and spaced 7.19 apart.
		float LastRoad = 13.45f;
		int numberOfRoads = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].NumberofRoads;
		Debug.Log(numberOfRoads);
		// The integer Random.Range excludes its upper bound, so only indexes 0 to Length - 3 are
		// drawn here; the last element is used for the finish.
		GameObject Road = Instantiate(SummerMaps[UnityEngine.Random.Range(0,SummerMaps.Length-2)],new Vector3(0,0,13.45f),Quaternion.identity);
		CurrentLevelRoads.Add(Road);
		// For 5 roads, segments go at 13.45, 20.64, 27.83 and 35.02, and the finish at 48.47,
		// which makes five objects in all.
		for(int i=0;i<numberOfRoads-2;i++){
			GameObject Road1 = Instantiate(SummerMaps[UnityEngine.Random.Range(0,SummerMaps.Length-2)],new Vector3(0,0,13.45f+(i+1)*7.19f),Quaternion.identity);
			CurrentLevelRoads.Add(Road1);
			LastRoad = 13.45f + (i+1)*7.19f;

		}
		// If numberOfRoads is 2 or less, LastRoad stays at the first road and the finish sits at 26.9.
		Instantiate(SummerMaps[SummerMaps.Length-1],new Vector3(0,0,LastRoad+13.45f),Quaternion.identity);
	}
	public void CreateObstacles(){
		List<GameObject> FinalSpawnlist = new List<GameObject>();
		GameObject[] CurrentLevelRoadsArray = CurrentLevelRoads.ToArray();
		for(int i=0;i<CurrentLevelRoadsArray.Length;i++){
			// Each road needs a child named "SpawnPoints"; if it is missing, Find returns null and
			// reading .gameObject throws.
			GameObject SpawnPoints = CurrentLevelRoadsArray[i].transform.Find("SpawnPoints").gameObject;
			for(int j=0;j<SpawnPoints.transform.childCount;j++){
				FinalSpawnlist.Add(SpawnPoints.transform.GetChild(j).gameObject);
			}
		}
		spawnPointArray = FinalSpawnlist.ToArray();
		// Occupancy flags that run parallel to spawnPointArray, where 0 means free and 1 means
		// taken; obstacles, coins and fruits all share it.
		int[] Spawnlist = new int[spawnPointArray.Length];
		for(int k=0;k<Spawnlist.Length;k++){
			Spawnlist[k]=0;
		}
		List<GameObject> ObstacleList = new List<GameObject>();

		// Each type is repeated by its count: ObstacleNumbers {2,1} with types A and B gives A, A,
		// B before shuffling.
		for(int i=0;i<levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].ObstacleNumbers.Length;i++){
			for(int j=0;j<levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].ObstacleNumbers[i];j++){
				ObstacleList.Add(levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].ObstacleTypes[i]);
			}
		}
		GameObject[] ObstacleListArray = ObstacleList.ToArray();
		ShuffleArray(ObstacleListArray);
		Debug.Log(ObstacleList.Count);
		int count=0;
		// Spawn points are grouped in sets of nine, and each set gets at most one obstacle
		// placement. For example, 40 points give sets starting at 0, 9, 18 and 27, and points
		// 36–39 get no obstacle.
		int[] spawnsets = new int[Mathf.FloorToInt(spawnPointArray.Length / 9)];
		for(int i=0;i<spawnsets.Length;i++){
			spawnsets[i] = i*9;
		}
		ShuffleArrayInt(spawnsets);
		for(int i=0;i<spawnsets.Length;i++){
			Debug.Log(spawnsets[i]);
		}
		for(int j=0;j<spawnsets.Length;j++){
			// Stops once the shuffled obstacle list has been used up.
			if(count+1 > ObstacleListArray.Length){
				break;
			}

			// Obstacles tagged "UnderObstacles" always go on the second point of the set, at a
			// fixed height of 0.57.
			if(ObstacleListArray[count].gameObject.tag == "UnderObstacles"){
				GameObject Obstaclestoinstantiate = Instantiate(ObstacleListArray[count]);
				Obstaclestoinstantiate.transform.position = new Vector3(spawnPointArray[spawnsets[j]+1].transform.position.x,0.57f,spawnPointArray[spawnsets[j]+1].transform.position.z);
				Spawnlist[spawnsets[j]+1] = 1;
				count++;
				if(count+1 > ObstacleListArray.Length){
					break;
				}
			}
			else{
				// Random.Range(1,3) returns 1 or 2. A value of 1 places one obstacle on a random
				// point among the set's first three. A value of 2 places one obstacle on each of
				// the other two points, leaving the drawn point free. Each placement uses the next
				// obstacle in the list.
				int RandomforDoubleJump = UnityEngine.Random.Range(1,3);
				int RandomSpawnPoint = UnityEngine.Random.Range(spawnsets[j],spawnsets[j]+3);
				GameObject ObstacleInstance = new GameObject();
				for(int k=spawnsets[j];k<spawnsets[j]+3;k++){
					if(RandomforDoubleJump == 1){
						ObstacleInstance = Instantiate(ObstacleListArray[count]);
						ObstacleInstance.transform.position = spawnPointArray[RandomSpawnPoint].transform.position;
						ObstacleInstance.transform.position = new Vector3(ObstacleInstance.transform.position.x,0.57f,ObstacleInstance.transform.position.z);
						Spawnlist[RandomSpawnPoint] = 1;
						count++;
						if(count+1 > ObstacleListArray.Length){
							break;
						}
						break;
					}
					else{
						if(k != RandomSpawnPoint){
							ObstacleInstance = Instantiate(ObstacleListArray[count]);
							ObstacleInstance.transform.position = spawnPointArray[k].transform.position;
							ObstacleInstance.transform.position = new Vector3(ObstacleInstance.transform.position.x,0.57f,ObstacleInstance.transform.position.z);
							Spawnlist[k] = 1;
							count++;
							if(count+1 > ObstacleListArray.Length){
								break;
							}
						}
					}
				}
			}
		}
		// A coin takes a random spawn point, or the first free point scanning from index 0 if that
		// one is taken. If no point is free, its holder stays at the origin and is not counted.
		for(int i=0;i<CoinNumber;i++){
			GameObject CoinHolder = new GameObject();
			CoinHolder.transform.name = "Coin";
			Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].coin,CoinHolder.transform);
			int RandomNumber = UnityEngine.Random.Range(0,spawnPointArray.Length);
			if(Spawnlist[RandomNumber]==0){
				CoinHolder.transform.position = spawnPointArray[RandomNumber].transform.position;
				currentCoinNumber++;
				Spawnlist[RandomNumber] = 1;
			}
			else{
				for(int j=0;j<Spawnlist.Length;j++){
					if(Spawnlist[j]==0){
						CoinHolder.transform.position = spawnPointArray[j].transform.position;
						currentCoinNumber++;
						Spawnlist[j] = 1;
						break;
					}
				}
			}
		}
		// Fruits use the same placement as coins, with holders named fruit1 to fruit4 so each kind
		// can be told apart.
		for(int i=0;i<fruit1Number;i++){
			GameObject FruitHolder = new GameObject();
			FruitHolder.transform.name = "fruit1";
			Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[0],FruitHolder.transform);
			int RandomNumber = UnityEngine.Random.Range(0,spawnPointArray.Length);
			if(Spawnlist[RandomNumber]==0){
				FruitHolder.transform.position = spawnPointArray[RandomNumber].transform.position;
				currentFruit1Number++;
				Spawnlist[RandomNumber] = 1;
			}
			else{
				for(int j=0;j<Spawnlist.Length;j++){
					if(Spawnlist[j]==0){
						FruitHolder.transform.position = spawnPointArray[j].transform.position;
						currentFruit1Number++;
						Spawnlist[j] = 1;
						break;
					}
				}
			}
		}
		for(int i=0;i<fruit2Number;i++){
			GameObject FruitHolder = new GameObject();
			FruitHolder.transform.name = "fruit2";
			Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[1],FruitHolder.transform);
			int RandomNumber = UnityEngine.Random.Range(0,spawnPointArray.Length);
			if(Spawnlist[RandomNumber]==0){
				FruitHolder.transform.position = spawnPointArray[RandomNumber].transform.position;
				currentFruit2Number++;
				Spawnlist[RandomNumber] = 1;
			}
			else{
				for(int j=0;j<Spawnlist.Length;j++){
					if(Spawnlist[j]==0){
						FruitHolder.transform.position = spawnPointArray[j].transform.position;
						currentFruit2Number++;
						Spawnlist[j] = 1;
						break;
					}
				}
			}
		}
		for(int i=0;i<fruit3Number;i++){
			GameObject FruitHolder = new GameObject();
			FruitHolder.transform.name = "fruit3";
			Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[2],FruitHolder.transform);
			int RandomNumber = UnityEngine.Random.Range(0,spawnPointArray.Length);
			if(Spawnlist[RandomNumber]==0){
				FruitHolder.transform.position = spawnPointArray[RandomNumber].transform.position;
				CurrentFruit3Number++;
				Spawnlist[RandomNumber] = 1;
			}
			else{
				for(int j=0;j<Spawnlist.Length;j++){
					if(Spawnlist[j]==0){
						FruitHolder.transform.position = spawnPointArray[j].transform.position;
						CurrentFruit3Number++;
						Spawnlist[j] = 1;
						break;
					}
				}
			}
		}
		for(int i=0;i<fruit4Number;i++){
			GameObject FruitHolder = new GameObject();
			FruitHolder.transform.name = "fruit4";
			Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].fruitTypes[3],FruitHolder.transform);
			int RandomNumber = UnityEngine.Random.Range(0,spawnPointArray.Length);
			if(Spawnlist[RandomNumber]==0){
				FruitHolder.transform.position = spawnPointArray[RandomNumber].transform.position;
				CurrentFruit4Number++;
				Spawnlist[RandomNumber] = 1;
			}
			else{
				for(int j=0;j<Spawnlist.Length;j++){
					if(Spawnlist[j]==0){
						FruitHolder.transform.position = spawnPointArray[j].transform.position;
						CurrentFruit4Number++;
						Spawnlist[j] = 1;
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Shuffles in place with the Fisher–Yates method. The integer Random.Range excludes its upper
	/// bound, so n falls in 0..i, and arrays of length 0 or 1 are left unchanged.
	/// </summary>
	public static void ShuffleArray(GameObject[] inputArray){
		for (int i = inputArray.Length - 1; i > 0; i--) {
			int n = UnityEngine.Random.Range(0,i + 1);
			GameObject temp = inputArray[i];
			inputArray[i] = inputArray[n];
			inputArray[n] = temp;
		}
	}
	public static void ShuffleArrayInt(int[] inputArray){
		for (int i = inputArray.Length - 1; i > 0; i--) {
			int n = UnityEngine.Random.Range(0,i + 1);

			int temp = inputArray[i];
			inputArray[i] = inputArray[n];
			inputArray[n] = temp;
		}
	}
	/// <summary>
	/// TimeNow is recomputed from MapTime every frame, so this takes two seconds off the clock at
	/// once.
	/// </summary>
	public void reduceTwoSeconds(){
		MapTime = MapTime-2;
	}
	// Update is called once per frame
	void Update () {
		// For example, with MapTime 90, StartTime 5 and Time.time 40, TimeNow is 55 and shows as
		// "0:55".
		if(!FreezeTimer && Player.GetComponent<CharacterController_Own>().CanStartGame == true)
		{
			TimeNow = Mathf.RoundToInt(MapTime - (Time.time-StartTime));
			int minute = TimeNow/60;
			int seconds = TimeNow%60;
			if(seconds>=10){
				LevelTimeText.text=minute.ToString() +":"+seconds.ToString();
			}
			else{
				LevelTimeText.text=minute.ToString() +":0"+seconds.ToString();
			}
		}
		// Setting FreezeTimer makes this run once per time-out; only ContinueClicked_TimeOverMenu
		// clears it again.
		if(TimeNow <=0 && !FreezeTimer){
			FreezeTimer = true;
			Player.GetComponent<CharacterController_Own>().StopRunning = true;
			Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
			Player.GetComponent<Animator>().SetTrigger("Lost");
			canContinueCount++;
			StartCoroutine(WaitTillAnimationComplete());
		}
		// The threshold of 2 matches the diamonds that ContinueClicked_TimeOverMenu subtracts.
		if(ObscuredPrefs.GetInt("GameTotalDiamonds") >= 2){
			TimeOverContinueBtn.interactable = true;
		}
		else{
			TimeOverContinueBtn.interactable = false;
		}
		// The next-level button needs at least one life and a current level below TotalLevels.
		if(EnergySuiteManager.GetAmount(TimeValue.Life) > 0 && PlayerPrefs.GetInt("Currentlevel")<PlayerPrefs.GetInt("TotalLevels")){
			PlayNextLevelBtn.interactable = true;
		}
		else{
			PlayNextLevelBtn.interactable = false;
		}
	}
	/// <summary>
	/// Gives the "Lost" animation two seconds before the popup appears.
	/// </summary>
	IEnumerator WaitTillAnimationComplete(){
		yield return new WaitForSeconds(2f);
		if(canContinueCount==1){
			TimeOverPopup.gameObject.SetActive(true);
		}
		else{
			LostPopup.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// A life is spent first; if any remain, the same scene reloads, otherwise scene 1 loads.
	/// </summary>
	public void RetryClicked(){
		EnergySuiteManager.Use(TimeValue.Life,1);
		if(EnergySuiteManager.GetAmount(TimeValue.Life)>0){
			Application.LoadLevel(Application.loadedLevel);
		}
		else{
			Application.LoadLevel(1);
		}
	}
	/// <summary>
	/// Charges 2 diamonds and restarts the clock with 20 seconds from now. canContinueCount is not
	/// reset, so the next time-out shows LostPopup.
	/// </summary>
	public void ContinueClicked_TimeOverMenu(){
		ObscuredPrefs.SetInt("GameTotalDiamonds",ObscuredPrefs.GetInt("GameTotalDiamonds")-2);
		MapTime = 20;
		StartTime = Mathf.RoundToInt(Time.time);
		FreezeTimer = false;
		Player.GetComponent<CharacterController_Own>().StopRunning = false;
		Player.GetComponent<Animator>().SetTrigger("RunAgain");
	}
	public void GotoMainMenu(){
		EnergySuiteManager.Use(TimeValue.Life,1);
		Application.LoadLevel(1);
	}
	/// <summary>
	/// Reads the IsWinterLevel flag written by LevelBuilderPlugin: 0 loads scene 2 and any other
	/// value loads scene 3. Currentlevel is not changed here.
	/// </summary>
	public void PlayNextLevel(){
		if(PlayerPrefs.GetInt("IsWinterLevel") == 0){
			Application.LoadLevel(2);
		}
		else{
			Application.LoadLevel(3);
		}
	}
}
