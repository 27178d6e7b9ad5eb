/*
 * Drives the ball through a round: it shows the chosen skin, launches on a click, holds a constant
 * speed, scores caught stars, breaks blocks for extra lines and spawns collectable fragments.
 * SlowStart sets the static hasStarted flag 0.1 s after a launch, and DrawLine reads that flag to
 * allow drawing. DrawLine spends drawableLines, and block hits here add to it. Score and pickup
 * totals build up in fields during the round. GameController ends the round by calling one of the
 * three highscore methods by scene name, and that method stores a new best, shows the summary and
 * freezes time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
 

public class BallScript : MonoBehaviour
{
    /// <summary>
    /// Points for the "Points", "PointsMid" and "PointsBig" tags; each amount also feeds trackLevel
    /// toward the next level.
    /// </summary>
    [SerializeField] int pointsSmall = 2;
    [SerializeField] int pointsMid = 4;
    [SerializeField] int pointsBig = 8;

    /// <summary>
    /// Thresholds for the roll in SpawnFragments, which tests them from the highest down.
    /// </summary>
    int percentDrop1 = 1;
    int percentDrop60 = 60;
    int percentDrop88 = 88;
    int percentDrop97 = 97;
    [SerializeField] GameObject mySteamroller;
    Rigidbody2D myBody;
    /// <summary>
    /// The speed the ball is held at every frame; it grows by 0.2 with each level.
    /// </summary>
    [SerializeField] float constantSpeed;
    [SerializeField] GameObject skin1;
    [SerializeField] GameObject skin2;
    [SerializeField] GameObject skin3;
    [SerializeField] GameObject skin4;
    [SerializeField] GameObject clickHere;
    [SerializeField] GameObject blockHit;
    [SerializeField] GameObject SkinSpawn1;
    [SerializeField] GameObject SkinSpawn2;
    [SerializeField] GameObject SkinSpawn3;
    [SerializeField] GameObject fragmentSpawn;
    [SerializeField] GameObject tutorialHolder;
    [SerializeField] GameObject materialHolder;
    [SerializeField] GameObject skin2Holder;
    [SerializeField] GameObject skin3Holder;
    [SerializeField] GameObject skin4Holder;


    int score;
    int level;
    int trackLevel;
    /// <summary>
    /// Static so DrawLine can read and spend it. It is set to 3 here and again by GameController on
    /// a loss, and each broken block adds one.
    /// </summary>
    public static int drawableLines;

    /// <summary>
    /// Only SlowStart sets this true, and each highscore method clears it; DrawLine draws nothing
    /// while it is false.
    /// </summary>
    public static bool hasStarted;

    public Text scoreText;
    public Text levelText;
    public Text linesText;
    public Text pointGainText;
    public Text gatherText;
    public Text endScoreText;
    [SerializeField] Text summaryText1;
    [SerializeField] Text summaryText2;
    [SerializeField] Text summaryText3;
    [SerializeField] Text summaryText4;
    [SerializeField] GameObject materialSummary;
    [SerializeField] GameObject skin2Summary;
    [SerializeField] GameObject skin3Summary;
    [SerializeField] GameObject skin4Summary;

    /// <summary>
    /// Pickup totals for the end summary: a material pickup adds 2 and each skin pickup adds 1.
    /// </summary>
    int trackSummary1;
    int trackSummary2;
    int trackSummary3;
    int trackSummary4;



    Animator myAnim;

    // Start is called before the first frame update
    void Start()
    {
        // The stored number, 1 to 4, picks which skin object is shown; ChooseSkin writes this key.
        if (SPrefs.GetInt("Skin") == 1)
        {
            skin1.SetActive(true);
           
        }

        if (SPrefs.GetInt("Skin") == 2)
        {
            skin2.SetActive(true);         
        }

        if (SPrefs.GetInt("Skin") == 3)
        {
            skin3.SetActive(true);
        }

        if (SPrefs.GetInt("Skin") == 4)
        {
            skin4.SetActive(true);
        }
        //if there is no prefInt -  set skin1
        if (!SPrefs.HasKey("Skin"))
        {
            skin1.SetActive(true);
        }
        //Check if tutorial has been done - if not click here is activated
        if(!PlayerPrefs.HasKey("tutorialDone"))
        {
            clickHere.SetActive(true);
        }


        myBody = GetComponent<Rigidbody2D>();

        // Only skin 2 turns to face its direction of travel, and only it uses the Animator for
        // diagonal facings.
        if( SPrefs.GetInt("Skin") == 2)
        {
            StartCoroutine(CheckforBallStats());
            myAnim = GetComponent<Animator>(); 
        }
       

        hasStarted = false;
        score = 0;
        level = 1;
        trackLevel = 0;
        drawableLines = 3;

        // Clears the "+n" gain text every second, so a gain stays visible for at most about a
        // second.
        InvokeRepeating("BlendOutPointGain", 0f, 1.0f);

        //Collectable ball to get new skins
        InvokeRepeating("SpawnFragments", 3, 15);

    }

   //Function to Make points dissolve from text box
   void BlendOutPointGain()
    {
        pointGainText.color = new Color(0,0,0,0);
    }



    //check mode and highscore - saves new score if higher than old
    public void EasyHighscore()
    {        
        // 0 is passed as the fallback, so with no stored best any positive score is saved.
        if(score > SPrefs.GetInt("EasyHighscore", 0))
        {
            SPrefs.SetInt("EasyHighscore", score);            
        }
        endScoreText.text = "" + score;
        scoreText.text = "";
        levelText.text = "";
        pointGainText.text = "";
        summaryText1.text = "+" + trackSummary1;
        summaryText2.text = "+" + trackSummary2;
        summaryText3.text = "+" + trackSummary3;
        summaryText4.text = "+" + trackSummary4;
        if(trackSummary1 > 0)
        {
            materialSummary.SetActive(true);
        }
        if (trackSummary2 > 0)
        {
            skin2Summary.SetActive(true);
        }
        if (trackSummary3 > 0)
        {
            skin3Summary.SetActive(true);
        }
        if (trackSummary4 > 0)
        {
            skin4Summary.SetActive(true);
        }

        DeactivateGatherText();
        // Clearing hasStarted stops DrawLine, and a time scale of 0 halts physics and scaled
        // timers.
        hasStarted = false;
        Time.timeScale = 0;
        
    }
    public void NormalHighscore()
    {
        if (score > SPrefs.GetInt("NormalHighscore", 0))
        {
            SPrefs.SetInt("NormalHighscore", score);
        }
        endScoreText.text = "" + score;
        scoreText.text = "";
        levelText.text = "";
        pointGainText.text = "";
        summaryText1.text = "+" + trackSummary1;
        summaryText2.text = "+" + trackSummary2;
        summaryText3.text = "+" + trackSummary3;
        summaryText4.text = "+" + trackSummary4;
        if (trackSummary1 > 0)
        {
            materialSummary.SetActive(true);
        }
        if (trackSummary2 > 0)
        {
            skin2Summary.SetActive(true);
        }
        if (trackSummary3 > 0)
        {
            skin3Summary.SetActive(true);
        }
        if (trackSummary4 > 0)
        {
            skin4Summary.SetActive(true);
        }
        DeactivateGatherText();
        hasStarted = false;
        Time.timeScale = 0;
        
    }
    public void HardHighscore()
    {
        // Unlike the other two modes, a new best here is also sent to Highscores.AddNewHighscore
        // with the stored username.
        if (score > SPrefs.GetInt("HardHighscore", 0))
        {
            SPrefs.SetInt("HardHighscore", score);
            // Highscore logic
            Highscores.AddNewHighscore(SPrefs.GetString("Username"), SPrefs.GetInt("HardHighscore"));
        }
        endScoreText.text = "" + score;
        scoreText.text = "";
        levelText.text = "";
        pointGainText.text = "";
        summaryText1.text = "+" + trackSummary1;
        summaryText2.text = "+" + trackSummary2;
        summaryText3.text = "+" + trackSummary3;
        summaryText4.text = "+" + trackSummary4;
        if (trackSummary1 > 0)
        {
            materialSummary.SetActive(true);
        }
        if (trackSummary2 > 0)
        {
            skin2Summary.SetActive(true);
        }
        if (trackSummary3 > 0)
        {
            skin3Summary.SetActive(true);
        }
        if (trackSummary4 > 0)
        {
            skin4Summary.SetActive(true);
        }
        DeactivateGatherText();
        hasStarted = false;
        Time.timeScale = 0;

    }

    // Update is called once per frame
    void Update()
    {
        // To keep constant speed when bouncing
        myBody.velocity = constantSpeed * myBody.velocity.normalized;
    }

    /// <summary>
    /// Every 0.1 s of scaled time, this turns the ball about the z axis to face its velocity. Atan2
    /// covers all four quadrants, so a velocity of (0, 1) gives 90 degrees. A zero velocity keeps
    /// the last rotation, and the loop stops advancing while time is frozen.
    /// </summary>
    IEnumerator CheckforBallStats()
    {
        while (true)
        {
            //Rotation of ball
            Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
            if (velocity != Vector2.zero)
            {
                float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
            yield return new WaitForSeconds(.1f);
        }
    }

    /// <summary>
    /// Fires one Animator trigger for each diagonal quadrant of the velocity. If either component
    /// is exactly zero, no branch matches and the facing stays as it was.
    /// </summary>
    void ChangeOrientation()
    {
        
        if (myBody.velocity.x > 0 && myBody.velocity.y > 0)
        {
          
            myAnim.SetTrigger("goTopRight");
        }
       
        if (myBody.velocity.x < 0 && myBody.velocity.y < 0)
        {
            myAnim.SetTrigger("goDownLeft");
        }

        if (myBody.velocity.x > 0 && myBody.velocity.y < 0)
        {
            myAnim.SetTrigger("goDownRight");
        }
     
        if (myBody.velocity.x < 0 && myBody.velocity.y > 0)
        {
            myAnim.SetTrigger("goTopLeft");
        }
        
    }






    void ChangeSideRotation()
    {
    }



    // Method to start game by clicking on ball
    private void OnMouseDown()
    {
        // This only reacts while hasStarted is false, and SlowStart sets that flag 0.1 s after the
        // launch.
        if (!hasStarted)
        {
            BallLauncher();
            Invoke("SlowStart", 0.1f);
            GameController.paused = false;

            if(!PlayerPrefs.HasKey("tutorialDone"))
            {
                tutorialHolder.SetActive(true);
                // Invoke runs on scaled time, so at a tenth speed SlowStart arrives after about 1
                // s of real time.
                Time.timeScale = 0.1f;
            }
        }

    }

    // Method to deactivate tutorial
    public void StopTutorial()
    {
        clickHere.SetActive(false);
        tutorialHolder.SetActive(false);
        // The key is stored in PlayerPrefs, which is where Start and OnMouseDown look for it.
        PlayerPrefs.SetInt("tutorialDone", 1);
    }

    //Method to give ball bounciness after it is launched
    private void SlowStart()
    {
        hasStarted = true;
        if (SPrefs.GetInt("Skin") == 2)
        {
            ChangeOrientation();
        }
    }


    //Method to Spawn a Fragment in Random place
    void SpawnFragments()
    {
        // The integer overload excludes 100, so the roll is 1 to 99. A roll of 97–99 gives the
        // third skin pickup, 88–96 the second and 60–87 the first. A roll of 2–59 gives a plain
        // fragment, and 1 gives nothing. A skin pickup becomes a plain fragment once that skin's
        // count reaches 10.
        int randomNumSpawnFragment = Random.Range(1, 100);      
        if( randomNumSpawnFragment >= percentDrop97)// 3% chance for drop
        {          
            if (SPrefs.GetInt("UfoSkin") < 10)
            {
                Instantiate(SkinSpawn3, GeneratedPosition(), Quaternion.identity);
            }
            else
            {
                Instantiate(fragmentSpawn, GeneratedPosition(), Quaternion.identity);
            }                       
        } 
        else if (randomNumSpawnFragment >= percentDrop88) // 9% chance
        {
            if (SPrefs.GetInt("HurricaneSkin") < 10)
            {
                Instantiate(SkinSpawn2, GeneratedPosition(), Quaternion.identity);
            }
            else
            {
                Instantiate(fragmentSpawn, GeneratedPosition(), Quaternion.identity);
            }
        } else if (randomNumSpawnFragment >= percentDrop60) // 29% chance
        {
            if (SPrefs.GetInt("SteamrollerSkin") < 10)
            {
                Instantiate(SkinSpawn1, GeneratedPosition(), Quaternion.identity);
            }
            else
            {
                Instantiate(fragmentSpawn, GeneratedPosition(), Quaternion.identity);
            }                     
        }else if(randomNumSpawnFragment > percentDrop1)// 60% chance
        {
            Instantiate(fragmentSpawn, GeneratedPosition(), Quaternion.identity);
        }



    }
  
    /// <summary>
    /// x uses the integer overload, so it is one of -2, -1, 0 or 1. y is a float between -3 and
    /// 4.5, and z is fixed at -3.
    /// </summary>
    Vector3 GeneratedPosition()
    {
        float x = Random.Range(-2, 2);
        float y = Random.Range(4.5f, -3f);
        float z = -3f;
        

        return new Vector3(x, y, z);
    }
    // Launch direction ball
    private void BallLauncher()
    {
        // Each component is an integer from -10 to 9. Update rescales the speed to constantSpeed,
        // so only the direction matters, and a zero pair, which has none, is rolled again.
        do
        {
            myBody.velocity = new Vector2(Random.Range(-10,10), Random.Range(-10, 10)) ;
        } while (myBody.velocity == Vector2.zero);
    }

    private void OnTriggerEnter2D(Collider2D trigger)
    {
        if(trigger.tag == "Points")
        {
            //plays sound on catch of point stars to hit
            MasterAudio.PlaySoundAndForget("beat1");         
            // Example: a "PointsMid" star at a score of 10 makes it 14 and shows "+4" fully opaque
            // until the next BlendOutPointGain tick.
            score += pointsSmall;
            trackLevel += pointsSmall;
            scoreText.text = "Score: " + score;
            pointGainText.text = "+" + pointsSmall;
            pointGainText.color = new Color(1, 1, 1, 1);
        }
        if (trigger.tag == "PointsMid")
        {
            //plays sound on catch of point stars to hit
            MasterAudio.PlaySoundAndForget("beat1");
            score += pointsMid;
            trackLevel += pointsMid;
            scoreText.text = "Score: " + score;
            pointGainText.text = "+" + pointsMid;
            pointGainText.color = new Color(1, 1, 1, 1);
        }
        if (trigger.tag == "PointsBig")
        {
            //plays sound on catch of point stars to hit
            MasterAudio.PlaySoundAndForget("beat1");
            score += pointsBig;
            trackLevel += pointsBig;
            scoreText.text = "Score: " + score;
            pointGainText.text = "+" + pointsBig;
            pointGainText.color = new Color(1, 1, 1, 1);
        }

        //method to set Level every 100 points
        if(trackLevel >= 100 )
        {
            level++;
            levelText.text = "Level: " + level;
            constantSpeed += 0.2f;
            // Resetting to 0 drops any surplus. For example, 98 plus a big star's 8 makes 106,
            // which levels up, and the next level starts from 0 rather than 6.
            trackLevel = 0;
        }

        if(trigger.tag == "Gatherable") // Material
        {
            gatherText.text = "" + SPrefs.GetInt("ExtraFragments");
            // Each pickup schedules its own hide one second later.
            Invoke("DeactivateGatherText", 1.0f);
            materialHolder.SetActive(true);
            trackSummary1 += 2;
        }
        if (trigger.tag == "Gatherable2") // Skin2
        {
            gatherText.text = "" + SPrefs.GetInt("SteamrollerSkin") + " /10";
            Invoke("DeactivateGatherText", 1.0f);
            skin2Holder.SetActive(true);
            trackSummary2 += 1;
        }
        if (trigger.tag == "Gatherable3") // Skin3
        {
            gatherText.text = "" + SPrefs.GetInt("HurricaneSkin") + " /10";
            Invoke("DeactivateGatherText", 1.0f);
            skin3Holder.SetActive(true);
            trackSummary3 += 1;
        }
        if (trigger.tag == "Gatherable4") // Skin4
        {
            gatherText.text = "" + SPrefs.GetInt("UfoSkin") + " /10";
            Invoke("DeactivateGatherText", 1.0f);
            skin4Holder.SetActive(true);
            trackSummary4 += 1;
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (SPrefs.GetInt("Skin") == 2)
        {
            ChangeOrientation();
        }
        // Any object not tagged "Unbreakable" counts as a block. It adds a drawable line and
        // destroys the collider's parent object, so the collider must sit on a child of the block.
        if (collision.gameObject.tag != "Unbreakable")
        {
            Instantiate(blockHit, this.transform.position, Quaternion.identity);
            //plays sound on collision of block to break
            MasterAudio.PlaySoundAndForget("beat3");
            drawableLines++;

            //Displayed on Canvas
            linesText.text = "Lines: " + drawableLines;

            //destroyes blocks
            Destroy(collision.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// The highscore methods call this too, so no pickup counter is left over on the summary.
    /// </summary>
    private void DeactivateGatherText()
    {
        gatherText.text = "";
        materialHolder.SetActive(false);
        skin2Holder.SetActive(false);
        skin3Holder.SetActive(false);
        skin4Holder.SetActive(false);

    }

}
