/*
 * Ends rounds, toggles pause and counts games down to an ad. Any trigger entering this collider
 * ends the round: the mode's highscore method runs, fragments are removed, the lose screen appears
 * and the line count resets. gamesAvail drops by one per loss and is saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DarkTonic.MasterAudio;


public class GameController : MonoBehaviour
{
    [SerializeField] GameObject loseScreenHolder;
    [SerializeField] GameObject pauseHolder;
    public static bool paused;

    //Amount of games to play before ads show with Managers
    public static int gamesAvail;

    private void Start()
    {
        gamesAvail = SPrefs.GetInt("gamesBeforeAd");
    }

    // Death to Ball - block...ends game etc
    private void OnTriggerEnter2D(Collider2D collision)
    {

        // The scene name picks the mode, and any other name ends the round without saving a score.
        string curScene = SceneManager.GetActiveScene().name;
        if (curScene == "LevelEasy")
        {
            FindObjectOfType<BallScript>().EasyHighscore();
        }

        if (curScene == "LevelNormal")
        {
            FindObjectOfType<BallScript>().NormalHighscore();
        }

        if (curScene == "LevelHard")
        {
            FindObjectOfType<BallScript>().HardHighscore();
        }

        //To remove skin fragments
        SkinFragments[] fragments = FindObjectsOfType<SkinFragments>();
        foreach (var fragment in fragments)
        {
            fragment.RemoveMe();
        }


        MasterAudio.PlaySoundAndForget("ui_error_4");

        loseScreenHolder.SetActive(true);
        paused = true;
        BallScript.drawableLines = 3;

        //Reduce games played before ad is played
        gamesAvail--;
        SPrefs.SetInt("gamesBeforeAd", gamesAvail);

        // Example: at 1, a loss leaves 0 and an ad is requested. Each later loss requests one
        // again until a watched ad adds 5.
        if(gamesAvail <= 0)
        {
            FindObjectOfType<AdManager>().ShowAd();
        }

    }

    public void Pause()
    {
       

        // Resuming hides the pause screen, but pausing here only freezes time.
        paused = !paused;

        if (paused)
        {
            Time.timeScale = 0f;

        } else if(paused == false)
        {
            Time.timeScale = 1f;
            pauseHolder.SetActive(false);
        }
       
            


    }

    //Focused are the game panel
    void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus mid-round shows the pause screen and freezes time; before launch, nothing
        // happens.
        if(hasFocus == false)
        {
            if(BallScript.hasStarted == true)
            {
                pauseHolder.SetActive(true);
                Time.timeScale = 0;
                paused = true;


            }
        }


    }




}
