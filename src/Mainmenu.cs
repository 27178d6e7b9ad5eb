/*
 * Drives the main menu. Start seeds default keys in SPrefs on a first run, restores the saved
 * username and fills the skin-progress, fragment and highscore labels. Handlers wired to buttons
 * play the select sound at once, then switch panels through coroutines that wait 0.1 s. Buy
 * handlers spend fragments to raise a skin's progress, a count out of 10 that pickups also raise.
 * Update filters both username fields through the Censor component every frame.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Mainmenu : MonoBehaviour {

    [SerializeField] private GameObject mainHolder = null;
    [SerializeField] private GameObject optionsHolder = null;
    [SerializeField] private GameObject highscoreHolder = null;
    [SerializeField] private GameObject selectHolder = null;
    [SerializeField] private GameObject creditsHolder = null;
    [SerializeField] private GameObject usernameHolder = null;
    [SerializeField] private GameObject inputFieldHolder = null;
    [SerializeField] private GameObject fragmentBuyHolder = null;
    [SerializeField] private GameObject stashHolder = null;
    [SerializeField] private GameObject startUsernameHolder = null;
    [SerializeField] private Text highscoreText = null;
    public Text usernameText = null;
    public Text skin2Text = null;
    public Text skin3Text = null;
    public Text skin4Text = null;
    public Text fragmentText = null;
    public Text fragmentText2 = null;
    public Text skin2BuyText = null;
    public Text skin3BuyText = null;
    public Text skin4BuyText = null;
    public Text showBuyText = null;
    public InputField usernameInput = null;
    public InputField inputFieldHolderStart = null;
    [SerializeField] private Animator myAnim = null;
    [SerializeField] private Button buttonSkin2 = null;
    [SerializeField] private Button buttonSkin3 = null;
    [SerializeField] private Button buttonSkin4 = null;
    /// <summary>
    /// Fetched from this same GameObject in Start; Update uses it every frame.
    /// </summary>
    private Censor censor = null;

    private void Start() {

        censor = GetComponent<Censor>();

        // Only the key's presence is checked, not its value, so the username prompt appears only
        // while the store lacks this key.
        if (!SPrefs.HasKey("FirstTimeOpening")) {
            startUsernameHolder.SetActive(true);

            // Seeded only on a first launch; nothing in this file reads it.
            SPrefs.SetInt("gamesBeforeAd", 5);

            SPrefs.SetInt("FirstTimeOpening", 0);
        }

        //Save file creation
        if (!SPrefs.HasKey("SetSkinCounter")) {

            // All four counters are seeded together but keyed on SetSkinCounter alone, so they
            // start at zero on a fresh store and are otherwise left as saved.
            SPrefs.SetInt("SetSkinCounter", 0);

            SPrefs.SetInt("SteamrollerSkin", 0);

            SPrefs.SetInt("UfoSkin", 0);

            SPrefs.SetInt("HurricaneSkin", 0);

            SPrefs.SetInt("ExtraFragments", 0);
        }

        //Load Username
        if (SPrefs.HasKey("Username")) {
            // A saved name hides the entry field and shows the name label instead.
            inputFieldHolder.SetActive(false);
            usernameHolder.SetActive(true);
            usernameText.text = "Username: " + SPrefs.GetString("Username");
        }

        //First log in
        if (!SPrefs.HasKey("FirstLoginDone")) {
            // Highscores are seeded to 0 once; only HardHighscore is shown below.
            SPrefs.SetInt("FirstLoginDone", 1);
            SPrefs.SetInt("EasyHighscore", 0);
            SPrefs.SetInt("NormalHighscore", 0);
            SPrefs.SetInt("HardHighscore", 0);
        }

        // Progress 10 means complete, so the card label is blanked. The buy label is reassigned
        // after the branch, so it reads count/10 either way; e.g. a stored 7 shows 7/10 on both
        // labels.
        if(SPrefs.GetInt("SteamrollerSkin") == 10) {
            skin2Text.text = "";
            skin2BuyText.text = "10/10";
        } else {
            skin2Text.text = SPrefs.GetInt("SteamrollerSkin") + "/10";
        }
        skin2BuyText.text = SPrefs.GetInt("SteamrollerSkin") + "/10";

        if(SPrefs.GetInt("HurricaneSkin") == 10) {
            skin3Text.text = "";
            skin3BuyText.text = "10/10";
        } else {
            skin3Text.text = SPrefs.GetInt("HurricaneSkin") + "/10";
        }
        skin3BuyText.text = SPrefs.GetInt("HurricaneSkin") + "/10";

        if(SPrefs.GetInt("UfoSkin") == 10) {
            skin4Text.text = "";
            skin4BuyText.text = "10/10";
        } else {
            skin4Text.text = SPrefs.GetInt("UfoSkin") + "/10";
        }
        skin4BuyText.text = SPrefs.GetInt("UfoSkin") + "/10";

        fragmentText.text = SPrefs.GetInt("ExtraFragments") + "";
        fragmentText2.text = SPrefs.GetInt("ExtraFragments") + "";

        // Only the hard-mode highscore feeds this label.
        highscoreText.text = SPrefs.GetInt("HardHighscore") + "";
    }

    private void Update() {
        // Filtering every frame means text reaches SaveUsername or SaveUsernameStart already
        // passed through CensorText.
        usernameInput.text = censor.CensorText(usernameInput.text);
        inputFieldHolderStart.text = censor.CensorText(inputFieldHolderStart.text);
    }

    public void OpenMain() {

        // The sound plays immediately, while the panels change 0.1 s later.
        StartCoroutine("OpenMainDelayed");

        MasterAudio.PlaySoundAndForget("ui_select_4");
    }

    public IEnumerator OpenMainDelayed() {
        yield return new WaitForSeconds(0.1f);

        // Returning to main closes every other panel, including the first-run username prompt. The
        // fragment buy panel and the username field and label are left as they were.
        mainHolder.SetActive(true);
        optionsHolder.SetActive(false);
        highscoreHolder.SetActive(false);
        selectHolder.SetActive(false);
        creditsHolder.SetActive(false);
        stashHolder.SetActive(false);
        startUsernameHolder.SetActive(false);
    }

    public void OpenSelect() {

        StartCoroutine("OpenSelectDelayed");

        MasterAudio.PlaySoundAndForget("ui_select_4");
    }

    public IEnumerator OpenSelectDelayed() {
        yield return new WaitForSeconds(0.1f);

        // Only main is hidden here, so this is meant to be reached from the main panel.
        mainHolder.SetActive(false);
        selectHolder.SetActive(true);
    }

    public void OpenOptions() {

        StartCoroutine("OpenOptionsDelayed");

        MasterAudio.PlaySoundAndForget("ui_select_4");
    }

    public IEnumerator OpenOptionsDelayed() {
        yield return new WaitForSeconds(0.1f);

        optionsHolder.SetActive(true);
        mainHolder.SetActive(false);
        highscoreHolder.SetActive(false);
    }

    public void OpenHighscore() {

        StartCoroutine("OpenHighscoreDelayed");

        MasterAudio.PlaySoundAndForget("ui_select_4");
    }

    public IEnumerator OpenHighscoreDelayed() {
        yield return new WaitForSeconds(0.1f);

        highscoreHolder.SetActive(true);
        mainHolder.SetActive(false);
    }

    public void OpenCredits() {

        StartCoroutine("OpenCreditsDelayed");

        MasterAudio.PlaySoundAndForget("ui_select_4");
    }

    public IEnumerator OpenCreditsDelayed() {
        yield return new WaitForSeconds(0.1f);

        creditsHolder.SetActive(true);
        mainHolder.SetActive(false);
    }

    public void OpenStash() {

        StartCoroutine("OpenStashDelayed");

        MasterAudio.PlaySoundAndForget("ui_select_4");
    }

    public IEnumerator OpenStashDelayed() {
        yield return new WaitForSeconds(0.1f);

        mainHolder.SetActive(false);
        stashHolder.SetActive(true);
        // The fragment buy subpanel starts closed each time the stash opens.
        fragmentBuyHolder.SetActive(false);

        // Clicking the saved skin's button reruns its handler so the stash reflects the current
        // choice; any value other than 2, 3 or 4 clicks nothing.
        if (SPrefs.GetInt("Skin") == 2)
            buttonSkin2.onClick.Invoke();

        if (SPrefs.GetInt("Skin") == 3)
            buttonSkin3.onClick.Invoke();

        if (SPrefs.GetInt("Skin") == 4)
            buttonSkin4.onClick.Invoke();
    }

    public void OpenFragment() {

        StartCoroutine("OpenFragmentDelayed");

        MasterAudio.PlaySoundAndForget("ui_select_4");
    }

    public IEnumerator OpenFragmentDelayed() {
        yield return new WaitForSeconds(0.1f);

        fragmentBuyHolder.SetActive(true);
    }

    public void SaveUsernameStart() {

        // Stores the first-run field's text, already filtered by Update, then swaps the field for
        // the name label.
        SPrefs.SetString("Username", inputFieldHolderStart.text);
        inputFieldHolder.SetActive(false);
        usernameHolder.SetActive(true);
        usernameText.text = "Username: " + SPrefs.GetString("Username");
    }

    public void SaveUsername() {

        SPrefs.SetString("Username", usernameInput.text);
        inputFieldHolder.SetActive(false);
        usernameHolder.SetActive(true);
        usernameText.text = "Username: " + SPrefs.GetString("Username");
    }

    /// <summary>
    /// Reverses that swap so a new name can be typed into usernameInput and confirmed with
    /// SaveUsername.
    /// </summary>
    public void ChangeUsername() {

        MasterAudio.PlaySoundAndForget("ui_select_4");
        inputFieldHolder.SetActive(true);
        usernameHolder.SetActive(false);
    }

    /// <summary>
    /// One Steamroller point costs 50 fragments. With fewer the call does nothing, not even the
    /// sound. Example: 120 fragments at progress 3 become 70 fragments and 4/10, and -50 shows for
    /// 0.5 s.
    /// </summary>
    public void BuyFragmentsSkin2() {

        // A completed skin refuses further purchases, so this path never raises progress past 10.
        if (SPrefs.GetInt("SteamrollerSkin") == 10) {
            skin2BuyText.text = "10/10";
            return;
        }

        int xtraFragment = SPrefs.GetInt("ExtraFragments");
        int xtraSkin = SPrefs.GetInt("SteamrollerSkin");

        if (xtraFragment >= 50) {

            MasterAudio.PlaySoundAndForget("ui_select_4");

            xtraFragment -= 50;
            showBuyText.text = "-50";
            fragmentText.text = xtraFragment + "";
            fragmentText2.text = xtraFragment + "";
            // Fragments are saved before progress, and both fragment labels show the new total.
            SPrefs.SetInt("ExtraFragments", xtraFragment);

            xtraSkin++;
            SPrefs.SetInt("SteamrollerSkin", xtraSkin);
            skin2BuyText.text = SPrefs.GetInt("SteamrollerSkin") + "/10";

            StartCoroutine("DeactivateBuyText");

            // Reaching 10 blanks the card label, as Start does.
            if(SPrefs.GetInt("SteamrollerSkin") == 10) {
                skin2Text.text = "";
            } else {
                skin2Text.text = SPrefs.GetInt("SteamrollerSkin") + "/10";
            }
            return;
        }
    }

    /// <summary>
    /// Same flow as BuyFragmentsSkin2, for Hurricane at 100 fragments per point.
    /// </summary>
    public void BuyFragmentsSkin3() {

        if (SPrefs.GetInt("HurricaneSkin") == 10) {
            skin3BuyText.text = "10/10";
            return;
        }

        int xtraFragment = SPrefs.GetInt("ExtraFragments");
        int xtraSkin = SPrefs.GetInt("HurricaneSkin");

        if (xtraFragment >= 100) {

            MasterAudio.PlaySoundAndForget("ui_select_4");

            xtraFragment -= 100;
            showBuyText.text = "-100";
            fragmentText.text = xtraFragment + "";
            fragmentText2.text = xtraFragment + "";
            SPrefs.SetInt("ExtraFragments", xtraFragment);

            xtraSkin++;
            SPrefs.SetInt("HurricaneSkin", xtraSkin);
            skin3BuyText.text = SPrefs.GetInt("HurricaneSkin") + "/10";

            StartCoroutine("DeactivateBuyText");

            if(SPrefs.GetInt("HurricaneSkin") == 10) {
                skin3Text.text = "";
            } else {
                skin3Text.text = SPrefs.GetInt("HurricaneSkin") + "/10";
            }
            return;
        }
    }

    /// <summary>
    /// Same flow for Ufo at 150 per point; e.g. 160 fragments leave 10.
    /// </summary>
    public void BuyFragmentsSkin4() {

        if (SPrefs.GetInt("UfoSkin") == 10) {
            skin4BuyText.text = "10/10";
            return;
        }

        int xtraFragment = SPrefs.GetInt("ExtraFragments");
        int xtraSkin = SPrefs.GetInt("UfoSkin");

        if (xtraFragment >= 150) {

            MasterAudio.PlaySoundAndForget("ui_select_4");

            xtraFragment -= 150;
            showBuyText.text = "-150";
            fragmentText.text = xtraFragment + "";
            fragmentText2.text = xtraFragment + "";
            SPrefs.SetInt("ExtraFragments", xtraFragment);

            xtraSkin++;
            SPrefs.SetInt("UfoSkin", xtraSkin);
            skin4BuyText.text = SPrefs.GetInt("UfoSkin") + "/10";

            StartCoroutine("DeactivateBuyText");

            if(SPrefs.GetInt("UfoSkin") == 10) {
                skin4Text.text = "";
            } else {
                skin4Text.text = SPrefs.GetInt("UfoSkin") + "/10";
            }
            return;
        }
    }

    /// <summary>
    /// Each purchase starts its own copy, so after quick repeated buys the first copy clears the
    /// text 0.5 s after the first buy, even if a later buy set it.
    /// </summary>
    public IEnumerator DeactivateBuyText() {
        yield return new WaitForSeconds(0.5f);

        showBuyText.text = "";
    }

    public void ResetPlayerPrefs() {

        MasterAudio.PlaySoundAndForget("ui_select_4");

        // Clears every SPrefs key, then reloads this scene through a LevelManager found in the
        // scene, so Start reseeds the defaults and shows the first-run prompt again.
        SPrefs.DeleteAll();
        FindObjectOfType<LevelManager>().ReloadCurrentLevel();
    }

    public void GiveMeMoney() {

        MasterAudio.PlaySoundAndForget("ui_select_4");

        // Adds 1000 to the saved fragment total and refreshes both counters.
        int fragment = SPrefs.GetInt("ExtraFragments");
        fragment += 1000;
        SPrefs.SetInt("ExtraFragments", fragment);
        fragmentText.text = SPrefs.GetInt("ExtraFragments") + "";
        fragmentText2.text = SPrefs.GetInt("ExtraFragments") + "";
    }
}
