/*
 * Builds and runs one timed level: it reads the current level number from PlayerPrefs, lays a row
 * of random road pieces along z, then fills the roads' spawn points with obstacles, coins and four
 * kinds of fruit. Start fixes the order of steps. AddUIElements sets MapTime, which CreateMaps
 * needs for the road count, and CreateMaps fills CurrentLevelRoads, which CreateObstacles walks to
 * find spawn points. Inside CreateObstacles, one validCheck array is shared by every placement
 * pass, so a spawn point gets at most one item. Update counts down from MapTime, and at zero it
 * stops the player and shows the lost popup after a two-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Per-level settings. The controller reads them through levelData.Levels, using the stored level
/// number minus one as the index.
/// </summary>
[System.Serializable]
public class LevelObjects
{
    public bool isWinterLevel;
    public GameObject[] ObstacleTypes;
    /// <summary>
    /// CreateObstacles pairs ObstacleNumbers[k] with ObstacleTypes[k] by index, so the two arrays
    /// are read in step.
    /// </summary>
    public int[] ObstacleNumbers;
    /// <summary>
    /// Start, AddUIElements and CreateObstacles read indices 0 to 3 here and in fruitNumbers, so
    /// each level needs at least four entries in both arrays.
    /// </summary>
    public GameObject[] fruitTypes;
    public int[] fruitNumbers;
    public int[] minFruitstoCollect;
    public int CoinsNumber;
    public int LevelTime;
    public int NumberofRoads;
    public GameObject coin;
    public int MaximumObstacleNumber=20;


}

public class LevelController_Backup : MonoBehaviour
{
    /// <summary>
    /// Seconds on the level clock. AddUIElements copies it from the level's LevelTime, and
    /// reduceTwoSeconds lowers it while the level runs.
    /// </summary>
    public int MapTime;
    public int UserTime;

    public GameObject[] SummerMaps;

    public LevelBuilderPlugin levelData;

    public GameObject[] spawnPointArray;

    /// <summary>
    /// Holds only the random road pieces, not the end piece, so only those pieces supply spawn
    /// points.
    /// </summary>
    public List<GameObject> CurrentLevelRoads = new List<GameObject>();

    public Text LevelTimeText;

    public Image fruit1Image;

    public Image fruit2Image;

    public Image fruit3Image;

    public Image fruit4Image;

    public Text fruit1Text;

    public Text fruit2Text;

    public Text fruit3text;

    public Text fruit4Text;

    /// <summary>
    /// These counters count only the pickups that were given a free spawn point, so they can end
    /// lower than the configured numbers.
    /// </summary>
    int currentCoinNumber=0;

    int currentFruit1Number=0;
    int currentFruit2Number=0;

    int CurrentFruit3Number=0;

    int CurrentFruit4Number = 0;

    /// <summary>
    /// The rounded Time.time at level start, which Update subtracts to get elapsed seconds.
    /// </summary>
    public int StartTime;

    public  int TimeNow;

    int CoinNumber;

    int fruit1Number;

    int fruit2Number;
    int fruit3Number;
    int fruit4Number;
    /// <summary>
    /// Set to true when time runs out. After that, Update stops redrawing the clock and the loss
    /// sequence cannot start again.
    /// </summary>
    public bool FreezeTimer=false;

    public GameObject Player;

    public GameObject LostPopup;

    public GameObject[] FruitObstacles;

    public GameObject[] JumpObstacles;
    public GameObject[] SummerBlockObstacles;

    public GameObject[] SummerThroughObstacles;

    public GameObject[] UnderSummer;

    public GameObject[] UnderCommon;




    /// <summary>
    /// Every level lookup uses PlayerPrefs "Currentlevel" minus one, so level 1 reads Levels[0]; a
    /// stored value of 0 would give index -1.
    /// </summary>
    void Start()
    {
        CoinNumber = levelData.Levels[PlayerPrefs.GetInt("Currentlevel")-1].CoinsNumber;
        fruit1Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitNumbers[0];
        fruit2Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitNumbers[1];
        fruit3Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitNumbers[2];
        fruit4Number = levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitNumbers[3];
        Debug.Log(fruit1Number);
        AddUIElements();
        CreateMaps();
        CreateObstacles();

        // Resets the time scale to normal speed when the scene loads, including after RetryClicked
        // reloads it.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Shows the full level time before the first Update and copies each fruit prefab's Image
    /// sprite into the matching UI slot.
    /// </summary>
    void AddUIElements()
    {
        StartTime = Mathf.RoundToInt(Time.time);
       

        MapTime = levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].LevelTime;

        // Example: a LevelTime of 125 gives 2 minutes and 5 seconds; since 5 is below 10, the else
        // branch pads it to "2:05".
        int minutes = MapTime / 60;
        int seconds = MapTime % 60;

        if (seconds>=10)
        {
            LevelTimeText.text = minutes.ToString() + ":" + seconds.ToString();
        }
        else
        {
            LevelTimeText.text = minutes.ToString() + ":0" + seconds.ToString(); 
        }
        
        fruit1Image.sprite = levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitTypes[0].GetComponent<Image>().sprite;
        fruit2Image.sprite = levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitTypes[1].GetComponent<Image>().sprite;
        fruit3Image.sprite = levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitTypes[2].GetComponent<Image>().sprite;
        fruit4Image.sprite = levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitTypes[3].GetComponent<Image>().sprite;

      
    }

    void CreateMaps()
    {
        // Despite its name, this holds the z position of the last random road placed.
        float  posX=13.45f;

        // (MapTime - 15) / 5 is integer division before rounding. A MapTime of 60 gives 9, so the
        // loop runs 7 times, making 8 random roads. The last one sits at z 13.45 + 7 * 7.19 =
        // 63.78, and the end piece goes at 77.23.
        int MapNumbers = Mathf.RoundToInt((MapTime - 15) / 5);
        Debug.Log(MapNumbers);
        // The int overload of Random.Range excludes its upper bound, so random pieces come from
        // indices 0 to 10 and index 11 is kept for the end piece placed after the loop.
        GameObject go = Instantiate(SummerMaps[Random.Range(0,11)], new Vector3(0, 0, 13.45f), Quaternion.identity);
        CurrentLevelRoads.Add(go);

        // The loop runs MapNumbers - 2 times, so with the first piece there are MapNumbers - 1
        // random roads. When MapNumbers is 2 or less the loop is skipped and posX stays at the
        // first piece.
        for (int i=0; i  < MapNumbers-2; i++)
        {
             GameObject go1 = Instantiate(SummerMaps[Random.Range(0, 11)], new Vector3(0, 0, 13.45f + ((i + 1) * 7.19f)), Quaternion.identity);
            CurrentLevelRoads.Add(go1);
            posX = 13.45f + ((i + 1) * 7.19f);
        }

          
       
        Instantiate(SummerMaps[11], new Vector3(0,0,posX+13.45f), Quaternion.identity);

    }

    /// <summary>
    /// Gathers spawn points, marks obstacle spots in validCheck, then places coins and each fruit
    /// type in order. Obstacles go first so that pickups only land on points still marked free.
    /// </summary>
    public void CreateObstacles()
    {

        List<GameObject> AllSpawnPoints = new List<GameObject>();
        GameObject[] CurrentLevelRoadsArray = CurrentLevelRoads.ToArray();

        for (int i = 0; i < CurrentLevelRoadsArray.Length; i++)
        {
            // Each road piece needs a direct child named "SpawnPoints". Its children are appended
            // in order, so each road's points stay together in spawnPointArray.
            GameObject SpawnPointParent = CurrentLevelRoadsArray[i].transform.Find("SpawnPoints").gameObject;

            for (int j = 0; j < SpawnPointParent.transform.childCount; j++)
            {
                AllSpawnPoints.Add(SpawnPointParent.transform.GetChild(j).gameObject);
            }
        }

        spawnPointArray = AllSpawnPoints.ToArray();


        // Runs parallel to spawnPointArray: 0 means the point is free and 1 means an item has been
        // placed there.
        int[] validCheck = new int[spawnPointArray.Length];

        for(int validInitialize=0;validInitialize <validCheck.Length; validInitialize++)
        {
            validCheck[validInitialize] = 0;
        }

        // Repeats each obstacle type as many times as its paired count. Example: types {A, B} with
        // counts {2, 1} give A, A, B before the shuffle.
        List<GameObject> ObstacleList = new List<GameObject>();
        for (int k=0;k<levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].ObstacleNumbers.Length ;k++)
        {

            for(int j=0;j<levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].ObstacleNumbers[k];j++)
            {
                ObstacleList.Add(levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].ObstacleTypes[k]);
            }

        }
        GameObject[] ObstacleListArray = ObstacleList.ToArray();

        ShuffleArray(ObstacleListArray);

        // True when at least one configured type has the tag "Obstacles". The draw loops below
        // rely on it to stop rather than redraw forever.
        bool hasObstacles = System.Array.Exists(levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].ObstacleTypes, o => o.gameObject.tag == "Obstacles");
      // Spawn points are taken in groups of nine. Only the first three of each group (i to i + 2)
      // can get an obstacle, so the other six stay free for coins and fruit. Each group reads up
      // to index i + 2, so the array length must keep those indices in range.
      for(int i=0;i<spawnPointArray.Length;i+=9)
        {
            if (i+9 <= spawnPointArray.Length)
            {
                int randomObs = Random.Range(i,i + 3);
            }
            

            // One random type is drawn per group, and its tag decides whether the group gets a
            // single under-obstacle or two regular ones.
            int obstacleTypeCount = levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].ObstacleTypes.Length;

            int rand = Random.Range(0, obstacleTypeCount);
            // An "UnderObstacles" piece goes on the middle point (i + 1) at a fixed height of
            // 0.57, and that point is flagged taken.
            if (levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].ObstacleTypes[rand].gameObject.tag == "UnderObstacles")
            {
                GameObject ObstacleInstance = Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].ObstacleTypes[rand]);
                ObstacleInstance.transform.position = new Vector3(spawnPointArray[i + 1].transform.position.x, 0.57f, spawnPointArray[i + 1].transform.position.z);
                validCheck[i + 1] = 1;
            }

            else
            {
                // Picks which of the three front points stays empty. Example: with i = 9 and
                // randomObs = 10, obstacles go on points 9 and 11.
                int randomObs = Random.Range(i, i + 3);
                GameObject ObstacleInstance = new GameObject();
                for (int a = i; a < i + 3; a++)
                {
                    if (a == randomObs)
                    {
                        continue;
                    }
                    else
                    {
                        int rand1 = 0;
                        do
                        {
                            rand1 = Random.Range(0, obstacleTypeCount);
                            if (levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].ObstacleTypes[rand1].gameObject.tag == "Obstacles")
                            {
                                break;
                            }
                        } while (hasObstacles);

                        // This loop draws again until it finds a type tagged "Obstacles". When no
                        // type has that tag, both loops stop after one draw of any type.
                        do
                        {
                            rand1 = Random.Range(0, obstacleTypeCount);
                        } while (hasObstacles && levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].ObstacleTypes[rand1].gameObject.tag != "Obstacles");
                        
                        ObstacleInstance = Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].ObstacleTypes[rand1]);
                        ObstacleInstance.transform.position = spawnPointArray[a].transform.position;
                        validCheck[a] = 1;
                    }
                }

                
                
                
            }

            Debug.Log("I value" + i);

        }

      // Each coin goes on a random point if that point is free. Otherwise it takes the first free
      // point found by scanning from index 0. If no point is free, the coin keeps its parent's
      // default position and is not counted.
      for(int i=0; i<CoinNumber;i++)
        {
            GameObject coinParent = new GameObject();
            Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].coin, coinParent.transform);
            int rand = Random.Range(0, spawnPointArray.Length);
            if (validCheck[rand] == 0)
            {
                coinParent.transform.position = spawnPointArray[rand].transform.position;
                currentCoinNumber++;
                validCheck[rand] = 1;
            }
            else
            {
                for(int j=0;j <validCheck.Length;j++)
                {
                    if(validCheck[j] == 0)
                    {
                        coinParent.transform.position = spawnPointArray[j].transform.position;
                        currentCoinNumber++;
                        validCheck[j] = 1;
                        break;
                    }
                }
            }
        }

        // Same placement rule as the coins, using fruitTypes[0] and fruitNumbers[0]. The three
        // loops below repeat it for indices 1, 2 and 3, each with its own counter.
        for (int i = 0; i < fruit1Number; i++)
        {
            GameObject fruitParent = new GameObject();
            Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitTypes[0], fruitParent.transform);
            int rand = Random.Range(0, spawnPointArray.Length);
            if (validCheck[rand] == 0)
            {
                fruitParent.transform.position = spawnPointArray[rand].transform.position;
                currentFruit1Number++;
                validCheck[rand] = 1;
            }
            else
            {
                for (int j = 0; j < validCheck.Length; j++)
                {
                    if (validCheck[j] == 0)
                    {
                        fruitParent.transform.position = spawnPointArray[j].transform.position;
                        currentFruit1Number++;
                        validCheck[j] = 1;
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < fruit2Number; i++)
        {
            GameObject fruitParent = new GameObject();
            Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitTypes[1], fruitParent.transform);
            int rand = Random.Range(0, spawnPointArray.Length);
            if (validCheck[rand] == 0)
            {
                fruitParent.transform.position = spawnPointArray[rand].transform.position;
                currentFruit2Number++;
                validCheck[rand] = 1;
            }
            else
            {
                for (int j = 0; j < validCheck.Length; j++)
                {
                    if (validCheck[j] == 0)
                    {
                        fruitParent.transform.position = spawnPointArray[j].transform.position;
                        currentFruit2Number++;
                        validCheck[j] = 1;
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < fruit3Number; i++)
        {
            GameObject fruitParent = new GameObject();
            Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitTypes[2], fruitParent.transform);
            int rand = Random.Range(0, spawnPointArray.Length);
            if (validCheck[rand] == 0)
            {
                fruitParent.transform.position = spawnPointArray[rand].transform.position;
                CurrentFruit3Number++;
                validCheck[rand] = 1;
            }
            else
            {
                for (int j = 0; j < validCheck.Length; j++)
                {
                    if (validCheck[j] == 0)
                    {
                        fruitParent.transform.position = spawnPointArray[j].transform.position;
                        CurrentFruit3Number++;
                        validCheck[j] = 1;
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < fruit4Number; i++)
        {
            GameObject fruitParent = new GameObject();
            Instantiate(levelData.Levels[PlayerPrefs.GetInt("Currentlevel") - 1].fruitTypes[3], fruitParent.transform);
            int rand = Random.Range(0, spawnPointArray.Length);
            if (validCheck[rand] == 0)
            {
                fruitParent.transform.position = spawnPointArray[rand].transform.position;
                CurrentFruit4Number++;
                validCheck[rand] = 1;
            }
            else
            {
                for (int j = 0; j < validCheck.Length; j++)
                {
                    if (validCheck[j] == 0)
                    {
                        fruitParent.transform.position = spawnPointArray[j].transform.position;
                        CurrentFruit4Number++;
                        validCheck[j] = 1;
                        break;
                    }
                }
            }
        }


    }


   

    /// <summary>
    /// Shuffles in place by walking from the last index down to 1 and swapping each slot with a
    /// random index from 0 to i. Empty and one-element arrays are left unchanged.
    /// </summary>
    public static void ShuffleArray(GameObject[] inputArray)
    {
        var count = inputArray.Length;
        var last = count - 1;
        for(var i = last; i>0; --i)
        {
            var random = UnityEngine.Random.Range(0, i + 1);
            var temp = inputArray[i];
            inputArray[i] = inputArray[random];
            inputArray[random] = temp;
           

        }
    }


    public void reduceTwoSeconds()
    {
        // Update reads MapTime each frame, so the countdown moves down by 2 right away.
        MapTime -= 2;
    }

    void Update()
    {

        if (FreezeTimer == false) { 
        // Remaining seconds are rounded to the nearest whole second. Example: MapTime 90 with 30.4
        // seconds elapsed gives 59.6, shown as "0:59" only after rounding to 60, so it reads
        // "1:00".
        TimeNow = Mathf.RoundToInt(MapTime - (Time.time - StartTime));
        int minutes = TimeNow / 60;
        int seconds = TimeNow % 60;

        
            if (seconds >= 10)
            {
                LevelTimeText.text = minutes.ToString() + ":" + seconds.ToString();
            }
            else
            {
                LevelTimeText.text = minutes.ToString() + ":0" + seconds.ToString();
            }
        
               }         
    
        // Runs once, because FreezeTimer becomes true at once. It halts the player's movement
        // script, clears its velocity and fires the "Lost" animation before the popup coroutine
        // starts.
        if(TimeNow <=0 && FreezeTimer == false)
        {
            FreezeTimer = true;
            Player.GetComponent<CharacterController_Own>().StopRunning = true;
            Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Player.GetComponent<Animator>().SetTrigger("Lost");
            StartCoroutine(WaitTillAnimationComplete());
        }
    }

    /// <summary>
    /// Waits two scaled seconds so the loss animation can play before the popup appears.
    /// </summary>
    IEnumerator WaitTillAnimationComplete()
    {
        yield return new WaitForSeconds(2f);
        LostPopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reloads the scene that is currently loaded. Start then rebuilds the same level from the
    /// stored PlayerPrefs number.
    /// </summary>
    public void RetryClicked()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

}
