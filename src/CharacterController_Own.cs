/*
 * Drives the player in a three-lane endless-runner level: it pushes the Rigidbody forward at a
 * constant speed, changes lanes, jumps and slides on keyboard or button input, and settles each
 * pickup, obstacle and finish through trigger callbacks. Lane changes work in two steps: Left and
 * Right start a sideways glide in Update, and a later trigger snaps the runner onto a lane and
 * ends the glide. Fruit and coin counters are shared with four sets of panels (HUD, pause, lost,
 * victory), and each panel shows "collected/minimum" against the minimums read from the
 * LevelController component. Obstacle hits pause the run through coroutines that also freeze and
 * adjust the LevelController timer. The finish trigger compares the counters with those minimums
 * and opens the victory or lost popup two seconds later, then stops the game with Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharacterController_Own : MonoBehaviour
{
    private Vector3 movement;
    private float gravity;
    public float jumpspeed = 10.0f;

    public CharacterController player;
    public Animator anim;
    /// <summary>
    /// Set only by SetColliderJump and cleared by SetColliderDefault; while it is true, Up does not
    /// restart the jump animation.
    /// </summary>
    public bool Jumping;
    private Rigidbody rb;
    public float speed = 5.0f;
    /// <summary>
    /// Set by Left/Right and read by Update to glide sideways each frame; both are cleared by any
    /// trigger except GameStarter and FruitstoCollect.
    /// </summary>
    bool MovingRight,MovingLeft;

    /// <summary>
    /// While false, Update forces the forward velocity every frame; hits, the finish and
    /// RunCharacterAgain toggle it.
    /// </summary>
    public bool StopRunning;
    /// <summary>
    /// 0 = left, 1 = middle, 2 = right, set only by the lane triggers. It starts at 0, so Left is
    /// ignored until the first lane trigger is entered.
    /// </summary>
    int lane;
    public GameObject VictoryPopup;
    public GameObject LostPopup;
    public GameObject LevelController;
    /// <summary>
    /// Added to GameTotalCoins only when one of the exit/next buttons saves the total.
    /// </summary>
    public int CollectedCoins;
    public int CollectedFruit1Num,CollectedFruit2Num,CollectedFruit3Num,CollectedFruit4Num;

    public GameObject CoinUI, Fruit1UI, Fruit2UI, Fruit3UI, Fruit4UI;
    public GameObject Fruit1Lost, Fruit2Lost, Fruit3Lost, Fruit4Lost;
    public GameObject Fruit1Win, Fruit2Win, Fruit3Win, Fruit4Win;
    public GameObject Fruit1Pause, Fruit2Pause, Fruit3Pause, Fruit4Pause;

    /// <summary>
    /// Read once in Start; the save methods add CollectedCoins to this snapshot, so saving twice
    /// writes the same total rather than doubling it.
    /// </summary>
    public int GameTotalCoins;

    public bool CanStartGame;
    public bool CanEndGame;

    /// <summary>
    /// Counts Obstacles and UnderObstacles hits only (JumpObstacle is not counted); it picks how
    /// many VictoryStars are shown.
    /// </summary>
    int ObstacleHitNumber;

    public GameObject[] VictoryStars;

    public GameObject Hat;
    public GameObject glasses;

    public AudioClip collectFruitSound;
    public AudioClip collectCoinSound;
    public AudioClip WinnerSound;
    public AudioClip LostSound;
    public AudioClip ButtonPress;
    public AudioClip[] SoundFxs;

    public AudioSource SoundFX;
    public AudioSource Music;
    AudioSource source;

    public GameObject PauseMenu;

    public GameObject BornEffect;
    public GameObject TimeLostText;

    /// <summary>
    /// Lane x used to respawn the runner after an obstacle hit; see RunCharacterAgain.
    /// </summary>
    private float newposX;

    // Use this for initialization
    void Start()
    {
        QualitySettings.SetQualityLevel(ObscuredPrefs.GetInt("GraphicsQuality"));

        GameTotalCoins = ObscuredPrefs.GetInt("GameTotalCoins");
        // Only the SoundFX and Music sources take the saved volumes (default 1); the pickup and
        // result sounds go through this object's own AudioSource, which these prefs do not set.
        SoundFX.volume = PlayerPrefs.GetFloat("CurrentSoundFXVolume",1);
        Music.volume = PlayerPrefs.GetFloat("CurrentMusicVolume",1);
        rb = GetComponent<Rigidbody>();
        source = GetComponent<AudioSource>();
        // Replaces any Animator assigned in the Inspector with the one on this GameObject.
        anim = GetComponent<Animator>();
        // Clears StopRunning half a second in, so a run that starts with the flag set stays still
        // until then.
        StartCoroutine(WaitUntilCameraStops());

        // PlayerPrefs.GetInt returns 0 for a missing key, so the cosmetics stay hidden unless a 1
        // was stored.
        if (PlayerPrefs.GetInt("IsGlassesPurchased")==1)
        {
            glasses.GetComponent<SkinnedMeshRenderer>().enabled = true;
        }
        if (PlayerPrefs.GetInt("IsHatPurchased") == 1)
        {
            Hat.GetComponent<SkinnedMeshRenderer>().enabled = true;
        }

        // Invoke timing uses scaled time, so the ambient sound first plays at 2 s, then every 7 s,
        // and does not fire while Time.timeScale is 0.
        InvokeRepeating("CallBirdSound", 2.0f, 7.0f);

    }
    void CallBirdSound()
    {
        // Scenes other than these two indexes get no ambient sound.
        if (Application.loadedLevel == 2)//first level
        {
            this.SoundFX.PlayOneShot(SoundFxs[0]);
        }
        else if (Application.loadedLevel == 3)//city
        {
            this.SoundFX.PlayOneShot(SoundFxs[9]);
        }

    }
    IEnumerator WaitUntilCameraStops()
    {

        yield return new WaitForSeconds(.5f);
        StopRunning = false;

    }

    void FixedUpdate()
    {

    }
    /// <summary>
    /// The jump itself comes from the animation; this method only blocks restarting it while
    /// Jumping is set.
    /// </summary>
    public void Up()
    {
        if (!Jumping)
        {
            anim.Play("Jump");
        }

    }
    public void Down()
    {
        anim.Play("Slide");
    }
    /// <summary>
    /// Only starts the glide; the lane index changes when a lane trigger is entered. Example: in
    /// lane 1, Left sets MovingLeft, Update moves left by speed*deltaTime each frame, and entering
    /// LeftLane sets lane 0 and snaps x.
    /// </summary>
    public void Left()
    {
        if (lane != 0)
        {
            anim.Play("LeftJump");
            MovingLeft = true;
            MovingRight = false;

        }

    }
    /// <summary>
    /// Mirror of Left, refused when already in lane 2.
    /// </summary>
    public void Right()
    {
        if (lane != 2)
        {
            anim.Play("RightJump");
            MovingRight = true;
            MovingLeft = false;

        }

    }
    void Update()
    {
        // GetKey, not GetKeyDown, so the pause menu is reopened and timeScale set to 0 on every
        // frame the key is held.
        if (Input.GetKey(KeyCode.Escape))
        {

            PauseMenu.gameObject.SetActive(true);
            PauseClicked();
        }
        if (!StopRunning)
        {
            // Sets the whole velocity vector, so any x or y velocity from physics is replaced each
            // frame; only the z speed remains.
            rb.velocity = new Vector3(0, 0, speed);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Up();

        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            Down();
       

        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            Right();
         

        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            Left();
      

        }
        // The lane check stops the glide once the runner is in the outer lane, even if no trigger
        // has cleared the flag.
        if (MovingRight && lane != 2)
        {
            transform.Translate(Vector3.right * speed * Time.deltaTime);
        }

        if (MovingLeft && lane != 0)
        {
            transform.Translate(Vector3.left * speed * Time.deltaTime);
        }
        // Update keeps running when Time.timeScale is 0, so the HUD and any open popup below are
        // refreshed every frame, including while paused.
        SetUI();

        // On the lost panel, child 2 of each fruit entry is shown when that fruit is below its
        // minimum; the HUD, pause and win panels use the opposite logic. Example: 3 collected
        // against a minimum of 5 shows "3/5" here with child 2 visible.
        if (LostPopup.gameObject.activeSelf)
        {
            Fruit1Lost.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit1Num.ToString()+"/"+LevelController.GetComponent<LevelController>().minFruit1Number;
            Fruit2Lost.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit2Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit2Number;
            Fruit3Lost.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit3Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit3Number;
            Fruit4Lost.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit4Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit4Number;


            if (CollectedFruit1Num >= LevelController.GetComponent<LevelController>().minFruit1Number)
            {
                Fruit1Lost.transform.GetChild(2).gameObject.SetActive(false);
            }
            else 
            {
                Fruit1Lost.transform.GetChild(2).gameObject.SetActive(true);
            }
            if (CollectedFruit2Num >= LevelController.GetComponent<LevelController>().minFruit2Number)
            {
                Fruit2Lost.transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                Fruit2Lost.transform.GetChild(2).gameObject.SetActive(true);
            }
            if (CollectedFruit3Num >= LevelController.GetComponent<LevelController>().minFruit3Number)
            {
                Fruit3Lost.transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                Fruit3Lost.transform.GetChild(2).gameObject.SetActive(true);
            }
            if (CollectedFruit4Num >= LevelController.GetComponent<LevelController>().minFruit4Number)
            {
                Fruit4Lost.transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                Fruit4Lost.transform.GetChild(2).gameObject.SetActive(true);
            }
        }
        // Same child layout as the lost panel (text at child 0, marker at child 2), but the marker
        // is shown when the minimum is reached.
        if (PauseMenu.gameObject.activeSelf)
        {
            Fruit1Pause.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit1Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit1Number;
            Fruit2Pause.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit2Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit2Number;
            Fruit3Pause.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit3Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit3Number;
            Fruit4Pause.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit4Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit4Number;


            if (CollectedFruit1Num >= LevelController.GetComponent<LevelController>().minFruit1Number)
            {
                Fruit1Pause.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                Fruit1Pause.transform.GetChild(2).gameObject.SetActive(false);
            }
            if (CollectedFruit2Num >= LevelController.GetComponent<LevelController>().minFruit2Number)
            {
                Fruit2Pause.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                Fruit2Pause.transform.GetChild(2).gameObject.SetActive(false);
            }
            if (CollectedFruit3Num >= LevelController.GetComponent<LevelController>().minFruit3Number)
            {
                Fruit3Pause.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                Fruit3Pause.transform.GetChild(2).gameObject.SetActive(false);
            }
            if (CollectedFruit4Num >= LevelController.GetComponent<LevelController>().minFruit4Number)
            {
                Fruit4Pause.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                Fruit4Pause.transform.GetChild(2).gameObject.SetActive(false);
            }
        
        
        }



    }


    /// <summary>
    /// Writes the coin count and the four "collected/minimum" labels, and shows child 2 of each
    /// fruit entry once its minimum is reached. It is called every frame from Update.
    /// </summary>
    void SetUI()
    {
        CoinUI.transform.GetChild(0).GetComponent<Text>().text = CollectedCoins.ToString();
        Fruit1UI.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit1Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit1Number;
        Fruit2UI.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit2Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit2Number;
        Fruit3UI.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit3Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit3Number;
        Fruit4UI.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit4Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit4Number;

        if (CollectedFruit1Num >= LevelController.GetComponent<LevelController>().minFruit1Number)
        {
            Fruit1UI.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            Fruit1UI.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (CollectedFruit2Num >= LevelController.GetComponent<LevelController>().minFruit2Number)
        {
            Fruit2UI.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            Fruit2UI.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (CollectedFruit3Num >= LevelController.GetComponent<LevelController>().minFruit3Number)
        {
            Fruit3UI.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            Fruit3UI.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (CollectedFruit4Num >= LevelController.GetComponent<LevelController>().minFruit4Number)
        {
            Fruit4UI.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            Fruit4UI.transform.GetChild(2).gameObject.SetActive(false);
        }

    }

    void OnTriggerEnter(Collider col)
    {
        // Any trigger except the game starter and pickups ends a sideways glide, so picking up
        // fruit in the middle of a lane change does not stop it.
        if (col.GetComponent<Collider>().transform.tag != "GameStarter" && col.GetComponent<Collider>().transform.tag!="FruitstoCollect")
        {
            MovingLeft = false;
            MovingRight = false;
            
        }

       // The lane triggers are matched by object name, not by tag. Each one snaps x to the
       // trigger's x so the glide overshoot is removed, and restores the standing collider.
       if (col.GetComponent<Collider>().name == "LeftLane")
        {
            lane = 0;

            transform.position = new Vector3(col.GetComponent<Collider>().transform.position.x, transform.position.y, transform.position.z);
            SetColliderDefault();
        }
       else if (col.GetComponent<Collider>().name == "MiddleLane")
        {
            transform.position = new Vector3(col.GetComponent<Collider>().transform.position.x, transform.position.y, transform.position.z);

            lane = 1;
            SetColliderDefault();
        }
        else if (col.GetComponent<Collider>().name == "RightLane")
        {
            transform.position = new Vector3(col.GetComponent<Collider>().transform.position.x, transform.position.y, transform.position.z);

            lane = 2;
            SetColliderDefault();
        }

        // StartTime holds whole seconds, e.g. Time.time 12.6 becomes 13.
        if (col.GetComponent<Collider>().transform.tag == "GameStarter")
            {
                 CanStartGame = true;
            LevelController.GetComponent<LevelController>().StartTime = Mathf.RoundToInt(Time.time);

        }

        // Obstacles and UnderObstacles are handled the same way: full stop, hit animation, hit
        // count, sound, then RunCharacterAgain respawns the runner after 2 s. Vibration is on
        // unless CanVibrate was saved as something other than 1.
        if (col.GetComponent<Collider>().transform.tag == "Obstacles")
        {
            TimeLostText.gameObject.SetActive(true);

            rb.velocity = Vector3.zero;
                StopRunning = true;
                anim.Play("HittingObstacle");
            ObstacleHitNumber++;
            this.SoundFX.PlayOneShot(SoundFxs[1]);
            SetColliderDefault();

            StartCoroutine(RunCharacterAgain(col.gameObject));
            if (ObscuredPrefs.GetInt("CanVibrate", 1) == 1)
            {
                Handheld.Vibrate();
                Debug.Log("virated");
            }
        }

        else if (col.GetComponent<Collider>().transform.tag == "UnderObstacles")
        {
            TimeLostText.gameObject.SetActive(true);

            rb.velocity = Vector3.zero;
            StopRunning = true;
            anim.Play("HittingObstacle");
            ObstacleHitNumber++;
            this.SoundFX.PlayOneShot(SoundFxs[1]);
            SetColliderDefault();

            StartCoroutine(RunCharacterAgain(col.gameObject));
            if (ObscuredPrefs.GetInt("CanVibrate", 1) == 1)
            {
                Handheld.Vibrate();
                Debug.Log("virated");
            }
        }

        else if (col.GetComponent<Collider>().transform.tag == "JumpObstacle")
        {
            transform.position = new Vector3(col.GetComponent<Collider>().transform.position.x, transform.position.y, transform.position.z);

            LevelController.GetComponent<LevelController>().MapTime-=5;
            anim.Play("FallingOff");
            this.SoundFX.PlayOneShot(SoundFxs[1]);

            TimeLostText.gameObject.SetActive(true);
            SetColliderDefault();
            StartCoroutine(Waitfor3Seconds());

        }

        else if (col.GetComponent<Collider>().transform.tag == "FruitstoCollect")//This is meant for trigger
        {

            // The counter is chosen by the parent object's name; a tagged pickup whose parent has
            // none of these names is not counted and stays active. Deactivating the pickup keeps
            // it from triggering again.
            if (col.GetComponent<Collider>().transform.parent.name == "fruit1")
            {
                CollectedFruit1Num++;
                col.gameObject.SetActive(false);
                source.PlayOneShot(collectFruitSound);
            }
           
           if (col.GetComponent<Collider>().transform.parent.name == "fruit2")
            {
                CollectedFruit2Num++;
                col.gameObject.SetActive(false);
                source.PlayOneShot(collectFruitSound);
            }
            if (col.GetComponent<Collider>().transform.parent.name == "fruit3")
            {
                CollectedFruit3Num++;
                col.gameObject.SetActive(false);
                source.PlayOneShot(collectFruitSound);
            }
            if (col.GetComponent<Collider>().transform.parent.name == "fruit4")
            {
                CollectedFruit4Num++;
                col.gameObject.SetActive(false);
                source.PlayOneShot(collectFruitSound);
            }
            if (col.GetComponent<Collider>().transform.parent.name == "Coin")
            {
                CollectedCoins++;

                col.gameObject.SetActive(false);
                source.PlayOneShot(collectCoinSound);
            }
        }

        // Finish rule: every fruit count must reach its minimum. Example: minimums 2/0/3/1 with
        // counts 2/5/2/1 fail on the third fruit and lead to the lost branch.
        if (col.GetComponent<Collider>().name == "EndCollider")
        {
           
            int fruit1Min = LevelController.GetComponent<LevelController>().minFruit1Number;
            int fruit2Min = LevelController.GetComponent<LevelController>().minFruit2Number;
            int fruit3Min = LevelController.GetComponent<LevelController>().minFruit3Number;
            int fruit4Min= LevelController.GetComponent<LevelController>().minFruit4Number;

            if (CollectedFruit1Num >= fruit1Min && CollectedFruit2Num >= fruit2Min && CollectedFruit3Num >= fruit3Min && CollectedFruit4Num >= fruit4Min)
            {

                {
                        this.SoundFX.PlayOneShot(SoundFxs[8]);
                    }

                // The progress counter only advances by one, and only when the current level is
                // past it. Example: Currentlevel 4 with LevelsCompleted 3 stores 4, while
                // replaying level 2 leaves it unchanged.
                if (PlayerPrefs.GetInt("Currentlevel") > PlayerPrefs.GetInt("LevelsCompleted"))
                {
                    PlayerPrefs.SetInt("LevelsCompleted", PlayerPrefs.GetInt("LevelsCompleted") + 1);
                }
                
                
               
                anim.Play("Winning");
                    rb.velocity = Vector3.zero;
                    StopRunning = true;
                    StartCoroutine(WaitTillAnimComplete());
                    // Stars come from the obstacle hit count: 0–1 hits give three, 2–3 give two,
                    // and 4 or more give one. They are shown at once, before the delayed popup.
                    if (ObstacleHitNumber == 0 || ObstacleHitNumber == 1)
                    {
                        VictoryStars[0].gameObject.SetActive(true);
                        VictoryStars[1].gameObject.SetActive(true);
                        VictoryStars[2].gameObject.SetActive(true);

                    }
                    else if (ObstacleHitNumber == 2 || ObstacleHitNumber == 3)
                    {
                        VictoryStars[0].gameObject.SetActive(true);
                        VictoryStars[1].gameObject.SetActive(true);

                    }
                    else if (ObstacleHitNumber>=4)
                    {
                        VictoryStars[0].gameObject.SetActive(true);

                }


                }
            else
            {
                this.SoundFX.PlayOneShot(SoundFxs[10]);
                anim.Play("Losing");
                rb.velocity = Vector3.zero;
                StopRunning = true;
                StartCoroutine(WaitTillLostAnimComplete());
            }
        }
    }
    /// <summary>
    /// Hides the time-lost text 3 scaled seconds after a JumpObstacle hit.
    /// </summary>
    IEnumerator Waitfor3Seconds()
    {
        yield return new WaitForSeconds(3);
        TimeLostText.gameObject.SetActive(false);
           
    }
    /// <summary>
    /// Respawn after an obstacle hit. It first disables the obstacle's mesh or box collider so
    /// re-entering does not trigger again, and the obstacle must have a Rigidbody or the gravity
    /// line fails. The LevelController timer is frozen during the 2 s wait and StartTime is then
    /// moved forward by those same 2 seconds.
    /// </summary>
    IEnumerator RunCharacterAgain(GameObject collidedObject)
    {
        if (collidedObject.GetComponent<MeshCollider>() != null)
        {
            collidedObject.GetComponent<MeshCollider>().enabled = false;

        }
        else if (collidedObject.GetComponent<BoxCollider>() != null)
        {
            collidedObject.GetComponent<BoxCollider>().enabled = false;
        }

        collidedObject.GetComponent<Rigidbody>().useGravity = false;
        LevelController.GetComponent<LevelController>().reduceTwoSeconds();
        LevelController.GetComponent<LevelController>().FreezeTimer = true;

        yield return new WaitForSeconds(2f);

       

        // These fixed x values are used instead of the lane triggers' positions, so they need to
        // match where the LeftLane/MiddleLane/RightLane triggers sit.
        if (lane == 0)
        {
            newposX = -.45f;
        }
        else if (lane == 1)
        {
            newposX = 0;
        }
        else if (lane == 2)
        {
            newposX = .45f;

        }
        // Respawns 2 units before the obstacle's z so the run restarts just short of it with its
        // collider already off.
        transform.position = new Vector3(newposX, transform.position.y, collidedObject.GetComponent<Collider>().transform.position.z - 2.0f);


        LevelController.GetComponent<LevelController>().FreezeTimer = false;
        LevelController.GetComponent<LevelController>().StartTime += 2;

        TimeLostText.gameObject.SetActive(false);

        // StopRunning is cleared after the animation trigger, so from the next Update the forward
        // velocity resumes.
        anim.SetTrigger("RunAgain");

        StopRunning = false;
        SetColliderDefault();
        // The effect stays visible for 3 scaled seconds after the respawn.
        BornEffect.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        BornEffect.gameObject.SetActive(false);

    }
    /// <summary>
    /// The wait uses scaled time and only then sets timeScale to 0, so the winning animation plays
    /// for 2 s before everything freezes behind the popup.
    /// </summary>
    IEnumerator WaitTillAnimComplete()
    {
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;
        VictoryPopup.gameObject.SetActive(true);
        source.PlayOneShot(WinnerSound);
        // Fills the victory panel with the same "collected/minimum" text and marker logic as the
        // HUD.
        Fruit1Win.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit1Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit1Number;
        Fruit2Win.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit2Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit2Number;
        Fruit3Win.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit3Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit3Number;
        Fruit4Win.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit4Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit4Number;

        if (CollectedFruit1Num >= LevelController.GetComponent<LevelController>().minFruit1Number)
        {
            Fruit1Win.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            Fruit1Win.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (CollectedFruit2Num >= LevelController.GetComponent<LevelController>().minFruit2Number)
        {
            Fruit2Win.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            Fruit2Win.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (CollectedFruit3Num >= LevelController.GetComponent<LevelController>().minFruit3Number)
        {
            Fruit3Win.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            Fruit3Win.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (CollectedFruit4Num >= LevelController.GetComponent<LevelController>().minFruit4Number)
        {
            Fruit4Win.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            Fruit4Win.transform.GetChild(2).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Lost counterpart of WaitTillAnimComplete. It fills the panel once here, and Update keeps
    /// refreshing it while it is active.
    /// </summary>
    IEnumerator WaitTillLostAnimComplete()
    {
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;
        LostPopup.gameObject.SetActive(true);
        source.PlayOneShot(LostSound);

        Fruit1Lost.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit1Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit1Number;
        Fruit2Lost.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit2Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit2Number;
        Fruit3Lost.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit3Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit3Number;
        Fruit4Lost.transform.GetChild(0).GetComponent<Text>().text = CollectedFruit4Num.ToString() + "/" + LevelController.GetComponent<LevelController>().minFruit4Number;


        if (CollectedFruit1Num >= LevelController.GetComponent<LevelController>().minFruit1Number)
        {
            Fruit1Lost.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            Fruit1Lost.transform.GetChild(2).gameObject.SetActive(true);
        }
        if (CollectedFruit2Num >= LevelController.GetComponent<LevelController>().minFruit2Number)
        {
            Fruit2Lost.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            Fruit2Lost.transform.GetChild(2).gameObject.SetActive(true);
        }
        if (CollectedFruit3Num >= LevelController.GetComponent<LevelController>().minFruit3Number)
        {
            Fruit3Lost.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            Fruit3Lost.transform.GetChild(2).gameObject.SetActive(true);
        }
        if (CollectedFruit4Num >= LevelController.GetComponent<LevelController>().minFruit4Number)
        {
            Fruit4Lost.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            Fruit4Lost.transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    #region POPUP_BUTTONS

    /// <summary>
    /// Persists the coin total only; it changes no scene and no time scale.
    /// </summary>
    public void VictoryPopup_NextClicked()
    {
        ObscuredPrefs.SetInt("GameTotalCoins", (GameTotalCoins + CollectedCoins));
    }

    #endregion


    #region MENU_CONTROLLERS
    /// <summary>
    /// Resumes time only; hiding PauseMenu is left to whatever else the button does.
    /// </summary>
    public void PauseMenu_ContinueClicked()
    {
        Time.timeScale = 1;

    }
    /// <summary>
    /// Freezes physics, scaled coroutines and invokes, but Update still runs, so the Escape check
    /// and the panel refresh keep working.
    /// </summary>
    public void PauseClicked()
    {
        Time.timeScale = 0;
    }
    public void ExitClicked()
    {
        // Saves coins before loading scene index 1.
        ObscuredPrefs.SetInt("GameTotalCoins", (GameTotalCoins + CollectedCoins));
        Application.LoadLevel(1);
    }
    /// <summary>
    /// Spends one Life through EnergySuite and leaves without saving the collected coins.
    /// </summary>
    public void ExitClicked_PauseMenu()
    {
        EnergySuite.EnergySuiteManager.Use(EnergySuite.TimeValue.Life, 1);

        Application.LoadLevel(1);
    }
    /// <summary>
    /// Standing collider, also used as the reset after lane snaps, hits and respawns. If the
    /// capsule radius is at most half its height it spans center ± height/2, here about -0.005 to
    /// 0.285.
    /// </summary>
    public void SetColliderDefault()
    {
        Jumping = false;
        CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
        capsule.height = .29f;
        capsule.center = new Vector3(0, .14f, 0);


    }
    /// <summary>
    /// Same height as standing but the center is raised to 0.38, so under the same radius condition
    /// the capsule spans about 0.235 to 0.525 and clears low obstacles.
    /// </summary>
    public void SetColliderJump()
    {
        Jumping = true;
        CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
        capsule.height = .29f;
        capsule.center = new Vector3(0, .38f, 0);
    }
    /// <summary>
    /// Lowers and shrinks the capsule so the runner fits under UnderObstacles; it does not change
    /// Jumping.
    /// </summary>
    public void SetColliderSlide()
    {
        Debug.Log("Sliding");
        CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
        capsule.height = .05f;
        capsule.center = new Vector3(0, .05f, 0);
    }
    #endregion



}
