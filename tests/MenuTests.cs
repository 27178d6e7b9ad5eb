/*
 * Drives the main menu through the shared host and checks panel switching, first-run setup,
 * usernames and their censoring, the fragment shop, save reset, skin choice, volume sliders and
 * scene buttons. Each test begins in the menu on a wiped save and presses buttons or sets inputs
 * by name. It then checks shown objects, saved keys, Mainmenu text fields and the sound lines in
 * the captured console output. Several buttons act only after a short delay, so tests wait past it
 * before checking.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest {

    [Fact]
    public void OpenButtonsSwitchPanelsAfterTheClickAndMainHidesTheOthers() {
        // The click sound plays at once, but the panel switch waits: main is still up at 0.05 s
        // and replaced by 0.15 s.
        Play("press OpenOptions", "wait 0.05");
        Assert.Contains("sound: ui_select_4", output.ToString());
        Assert.True(Shown("mainHolder"));
        Play("wait 0.1");
        Assert.False(Shown("mainHolder"));
        Assert.True(Shown("optionsHolder"));

        Play("press OpenHighscore", "press OpenCredits", "press OpenSelect", "press OpenStash", "press OpenFragment", "wait 0.2");
        foreach (string panel in new[] { "highscoreHolder", "creditsHolder", "selectHolder", "stashHolder", "fragmentBuyHolder" })
            Assert.True(Shown(panel), panel);

        // Opening main hides the listed panels, including the first-run username one.
        Play("press OpenMain", "wait 0.2");
        Assert.True(Shown("mainHolder"));
        foreach (string panel in new[] { "optionsHolder", "highscoreHolder", "creditsHolder", "selectHolder", "stashHolder", "startUsernameHolder" })
            Assert.False(Shown(panel), panel);
    }

    [Fact]
    public void FirstRunAsksForAUsernameMakesTheSaveAndLabelsShowIt() {
        // A wiped save shows the username prompt and creates the counters: five games before an
        // ad, and zero for each skin, for fragments and for each best.
        Assert.True(Shown("inputFieldHolderStart"));
        Assert.Equal(5, SPrefs.GetInt("gamesBeforeAd"));
        foreach (string key in new[] { "SteamrollerSkin", "HurricaneSkin", "UfoSkin", "ExtraFragments", "EasyHighscore", "NormalHighscore", "HardHighscore" })
            Assert.True(SPrefs.HasKey(key) && SPrefs.GetInt(key) == 0, key);

        SPrefs.SetInt("SteamrollerSkin", 10);
        SPrefs.SetInt("UfoSkin", 4);
        SPrefs.SetInt("HardHighscore", 42);
        // After a reload the set values show. A complete skin has an empty count and 10/10 on its
        // buy label; a partial one shows 4/10 on both.
        Play("load Mainmenu", "press OpenHighscore", "wait 0.2");
        Assert.False(Shown("inputFieldHolderStart"));
        Assert.Equal("42", TextOf("highscoreText"));
        Mainmenu menu = Object.FindObjectOfType<Mainmenu>();
        Assert.Equal(("", "10/10"), (menu.skin2Text.text, menu.skin2BuyText.text));
        Assert.Equal(("4/10", "4/10"), (menu.skin4Text.text, menu.skin4BuyText.text));
    }

    [Fact]
    public void UsernameIsCensoredSavedAndShownAndCanBeChanged() {
        // The swear word is masked letter by letter, and the masked name is what is saved and
        // shown.
        Play("set inputFieldHolderStart Big Shitlord", "press SaveUsernameStart");
        Assert.Equal("Big ****lord", SPrefs.GetString("Username"));
        Assert.Equal("Username: Big ****lord", TextOf("usernameText"));

        // Changing the name swaps the label for the input. After saving and reloading, the new
        // name shows and the input is hidden.
        Play("press ChangeUsername");
        Assert.True(Shown("usernameInput"));
        Assert.False(Shown("usernameHolder"));
        Play("set usernameInput Ann", "press SaveUsername", "load Mainmenu");
        Assert.Equal("Username: Ann", TextOf("usernameText"));
        Assert.False(Shown("usernameInput"));
    }

    [Fact]
    public void CensorMasksEachLetterWhateverTheCaseAndLeavesOtherTextAlone() {
        // Letters are masked whatever their case and punctuation stays. Text that is already
        // masked is unchanged, and a plain phrase passes through as it is.
        Censor censor = Object.FindObjectOfType<Censor>();
        Assert.Equal("a ****-*****!", censor.CensorText("a FuCk-bitch!"));
        Assert.Equal("a ****-*****!", censor.CensorText("a ****-*****!"));
        Assert.Equal("Classic Passer", censor.CensorText("Classic Passer"));
    }

    [Fact]
    public void GiveMeMoneyAndEachShopStepCostsItsPrice() {
        // The money button gives 1000, and the three steps cost 50, 100 and 150, leaving 700 on
        // both fragment labels. The last price shows as -150 and is cleared by 0.6 s.
        Play("press GiveMeMoney", "press BuyFragmentsSkin2", "press BuyFragmentsSkin3", "press BuyFragmentsSkin4");
        Assert.Equal(1000 - 50 - 100 - 150, SPrefs.GetInt("ExtraFragments"));
        Assert.Equal((1, 1, 1), (SPrefs.GetInt("SteamrollerSkin"), SPrefs.GetInt("HurricaneSkin"), SPrefs.GetInt("UfoSkin")));
        Mainmenu menu = Object.FindObjectOfType<Mainmenu>();
        Assert.Equal(("700", "700", "1/10", "-150"), (menu.fragmentText.text, menu.fragmentText2.text, menu.skin4BuyText.text, menu.showBuyText.text));
        Play("wait 0.6");
        Assert.Equal("", menu.showBuyText.text);
    }

    [Fact]
    public void ShopBuysNothingWithTooFewFragmentsOrAtTenOfTen() {
        // 149 is one short of the 150 step, so nothing changes and no sound plays.
        SPrefs.SetInt("ExtraFragments", 149);
        Play("press BuyFragmentsSkin4");
        Assert.Equal((149, 0), (SPrefs.GetInt("ExtraFragments"), SPrefs.GetInt("UfoSkin")));
        Assert.DoesNotContain("sound", output.ToString());

        // At 9 of 10 the first buy completes the skin for 50 (149 to 99); the second buy is
        // refused at 10 of 10.
        SPrefs.SetInt("SteamrollerSkin", 9);
        Play("press BuyFragmentsSkin2", "press BuyFragmentsSkin2");
        Assert.Equal((99, 10), (SPrefs.GetInt("ExtraFragments"), SPrefs.GetInt("SteamrollerSkin")));
        Mainmenu menu = Object.FindObjectOfType<Mainmenu>();
        Assert.Equal(("", "10/10"), (menu.skin2Text.text, menu.skin2BuyText.text));
    }

    [Fact]
    public void ResetWipesTheSaveAndReloadsIntoTheFirstRun() {
        // Reset removes the username, sets fragments to 0 and games before an ad back to 5, and
        // reloads into the first-run prompt.
        Play("set inputFieldHolderStart Ann", "press SaveUsernameStart", "press OpenMain", "press GiveMeMoney", "wait 0.2");
        Assert.False(Shown("inputFieldHolderStart"));
        Play("press ResetPlayerPrefs", "wait 0.2");
        Assert.False(SPrefs.HasKey("Username"));
        Assert.Equal((0, 5), (SPrefs.GetInt("ExtraFragments"), SPrefs.GetInt("gamesBeforeAd")));
        Assert.True(Shown("inputFieldHolderStart"));
        Assert.True(Shown("usernameInput"));
    }

    [Fact]
    public void SkinsTwoToFourNeedTenOfTenAndTheChosenSkinShows() {
        // A skin below ten of ten cannot be chosen, so no Skin key is written; at ten of ten its
        // number is saved.
        Play("press Skin2");
        Assert.False(SPrefs.HasKey("Skin"));
        SPrefs.SetInt("HurricaneSkin", 10);
        Play("press Skin3");
        Assert.Equal(3, SPrefs.GetInt("Skin"));

        int pressed = 0;
        // The listener counts one press, because reopening the stash clicks the chosen skin's
        // button once.
        Play("press OpenStash", "wait 0.2");
        GameObject.Find("buttonSkin3").GetComponent<Button>().onClick.AddListener(() => pressed++);
        Play("press OpenFragment", "press OpenStash", "wait 0.2");
        Assert.Equal(1, pressed);

        // In a level the chosen skin's object is shown and the default one hidden, until skin 1 is
        // chosen again.
        Play("load LevelEasy");
        Assert.True(Shown("skin3"));
        Assert.False(Shown("skin1"));
        Play("load Mainmenu", "press Skin1", "load LevelEasy");
        Assert.True(Shown("skin1"));
    }

    [Fact]
    public void SlidersSetTheMixerAndSaveTheVolumesAndTestSoundOnlyInOptions() {
        MusicManager music = Object.FindObjectOfType<MusicManager>();
        Assert.DoesNotContain("sound", output.ToString());
        // Each slider sets its mixer parameter and saves the value to PlayerPrefs, and each change
        // in options logs one sound line.
        Play("press OpenOptions", "wait 0.2", "set musicSlider -20", "set sfxSlider -30");
        music.masterMixer.GetFloat("musicVol", out float musicVolume);
        music.masterMixer.GetFloat("sfxVol", out float sfxVolume);
        Assert.Equal((-20f, -30f), (musicVolume, sfxVolume));
        Assert.Equal((-20f, -30f), (PlayerPrefs.GetFloat("MusicVolume", 0), PlayerPrefs.GetFloat("SfxVolume", 0)));
        // Occurrences of "sound" are counted by splitting the output on it and subtracting one.
        Assert.Equal(2, output.ToString().Split("sound").Length - 1);

        Play("press OpenMain", "wait 0.2");
        // Setting the value directly after returning to main raises the sound count to three.
        music.sfxSlider.value = -10;
        Assert.Equal(3, output.ToString().Split("sound").Length - 1);
    }

    [Fact]
    public void SceneButtonsLoadTheirSceneAfterATenthWithTimeRunning() {
        // At 0.05 s the scene has not changed yet; the load comes after a tenth of a second.
        Play("press LevelHard", "wait 0.05");
        Assert.Equal("Mainmenu", Scene);
        foreach ((string button, string scene) in new[] {
            ("LevelHard", "LevelHard"), ("LevelEasy", "LevelEasy"), ("Level", "LevelNormal"), ("ReloadCurrentLevel", "LevelNormal"), ("Haupt", "Mainmenu") }) {
            // Time is stopped before each press, yet the load still happens and time is set back
            // to 1. ReloadCurrentLevel follows Level, so it reloads LevelNormal.
            Time.timeScale = 0;
            Play("press " + button, "wait 0.15");
            Assert.Equal(scene, Scene);
            Assert.Equal(1, Time.timeScale);
        }
    }
}
