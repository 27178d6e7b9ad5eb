/*
 * Plays rounds of the three difficulty scenes through the shared host and checks ball launch, line
 * drawing, scoring, breakable objects, pickups, round end, high scores, ads, pause and the frame
 * display. Each test starts from the wiped save its base class sets up. It then issues text
 * commands such as load, click, draw, hit and wait, and reads the outcome from scene objects,
 * saved keys, static fields and captured console output. Waits are often split around a threshold,
 * so each check pins a timing to a window: a pickup is absent at 2.9 s but present by 3.1 s.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LevelTests : GameTest {

    /// <summary>
    /// Null when no drawn line exists, which is how the tests tell whether a draw was accepted.
    /// </summary>
    static GameObject Line => GameObject.Find("newLine");
    static Vector2 Velocity => GameObject.Find("Ball").GetComponent<Rigidbody2D>().velocity;

    [Fact]
    public void TappingTheBallLaunchesItAndAFirstPlayShowsTheTutorialInSlowTime() {
        UnityEngine.Random.InitState(57); // the first roll is (0, 0)
        Play("load LevelNormal", "click Ball");
        // The launch gives the ball a speed of 5 on this level. The tutorial then drops time to a
        // tenth, and a draw right after the click is refused until 1.1 s of waiting has passed.
        Assert.Equal(5f, Velocity.magnitude, 3);
        Assert.True(Shown("tutorialHolder"));
        Assert.Equal(0.1f, Time.timeScale);
        Play("draw 340 760 740 1060");
        Assert.Null(Line);
        Play("wait 1.1", "draw 340 760 740 1060");
        Assert.NotNull(Line);
    }

    [Fact]
    public void ADrawnLineCostsOneLineBlinksAndGoesGivingItBackAndEndsTheTutorial() {
        // With no tutorialDone key the tutorial runs here too. The first accepted draw ends it,
        // restores time to 1 and writes the key. The easy level starts with three lines, so one
        // drawn line leaves 2.
        Play("load LevelEasy", "click Ball", "wait 1.1", "draw 340 760 740 1060");
        Assert.Equal("Lines: 2", TextOf("linesText"));
        Assert.False(Shown("tutorialHolder"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(PlayerPrefs.HasKey("tutorialDone"));

        // The renderer is held because the line object itself is gone by the last check. It is
        // hidden at 6.1 s, shown again 0.25 s later and removed before 8.35 s, after which the
        // count is back at 3.
        LineRenderer renderer = Line.GetComponent<LineRenderer>();
        Play("wait 6.1");
        Assert.False(renderer.enabled);
        Play("wait 0.25");
        Assert.True(renderer.enabled);
        Play("wait 2");
        Assert.Null(Line);
        Assert.Equal(3, BallScript.drawableLines);
    }

    [Fact]
    public void ALineColliderIsAsLongAsTheLineAtItsMiddleAndTurnedToItsAngle() {
        StartRound("LevelEasy");
        // The swipe from (340, 760) to (740, 1060) has dx 400 and dy 300, so its length is 500 and
        // its angle is atan2(300, 400) = 36.87 degrees. Its midpoint (540, 910) lands at x 0 and y
        // -50/192, and the collider is 500/192 long and 0.1 thick.
        Play("wait 0.2", "draw 340 760 740 1060");
        Transform collider = GameObject.Find("Collider").transform;
        Vector2 size = collider.GetComponent<BoxCollider2D>().size;
        Assert.Equal(500f / 192, size.x, 4);
        Assert.Equal(0.1f, size.y);
        Assert.Equal(0f, collider.position.x, 4);
        Assert.Equal(-50f / 192, collider.position.y, 4);
        // For a rotation about z alone, the angle is twice atan2(z, w) of the quaternion.
        Assert.Equal(36.87f, 2 * Mathf.Atan2(collider.rotation.z, collider.rotation.w) * Mathf.Rad2Deg, 2);

        // The same swipe drawn downward gives the mirrored angle; the newest collider is taken as
        // the last one found.
        Play("draw 340 1060 740 760");
        Transform falling = Object.FindObjectsOfType<BoxCollider2D>().Last().transform;
        Assert.Equal(-36.87f, 2 * Mathf.Atan2(falling.rotation.z, falling.rotation.w) * Mathf.Rad2Deg, 2);
    }

    [Fact]
    public void NoLineIsDrawnBeforeTheStartAtZeroLinesWhilePausedOrForATap() {
        // Each draw below is refused for a different reason: before the ball is launched, while
        // paused, a zero-length tap, and with no lines left.
        PlayerPrefs.SetInt("tutorialDone", 1);
        Play("load LevelEasy", "draw 340 760 740 1060");
        Assert.Null(Line);
        Play("click Ball", "wait 0.2", "press Pause", "draw 340 760 740 1060");
        Assert.Null(Line);
        Play("press Pause", "draw 500 500 500 500");
        Assert.Null(Line);
        // The unchanged count of 3 shows that none of the refused draws used a line.
        Assert.Equal(3, BallScript.drawableLines);
        BallScript.drawableLines = 0;
        Play("draw 340 760 740 1060");
        Assert.Null(Line);
    }

    [Fact]
    public void StarsScoreAndEachHundredPointsRaiseTheLevelAndSpeed() {
        StartRound("LevelEasy");
        // Star, StarMid and StarBig are worth 2, 4 and 8, so the score is 14, and the gain text
        // shows the last hit. That gain text fades to zero alpha within a second.
        Play("hit Star", "hit StarMid", "hit StarBig");
        Assert.Equal(("Score: 14", "+8"), (TextOf("scoreText"), TextOf("pointGainText")));
        Play("wait 1");
        Assert.Equal(0f, GameObject.Find("pointGainText").GetComponent<UnityEngine.UI.Text>().color.a);

        // Eleven more big stars add 88, for 102 points. Crossing 100 raises the level to 2, and
        // the ball's speed then reads 4.2.
        for (int i = 0; i < 11; i++) Play("hit StarBig");
        Assert.Equal("Level: 2", TextOf("levelText"));
        Assert.Equal(4.2f, Velocity.magnitude, 3);
    }

    [Fact]
    public void BlocksBreakAndGiveALineWallsStayAndHousesComeBack() {
        StartRound("LevelEasy");
        // The block's parent goes and a line is gained (3 to 4), while the wall is untouched.
        Play("hit Block", "hit Wall");
        Assert.False(Shown("BlockParent"));
        Assert.True(Shown("Wall"));
        Assert.Equal("Lines: 4", TextOf("linesText"));

        // A house disables its collider and renderer and leaves rubble plus a destroy effect; a
        // tree leaves rubble but no effect.
        Play("hit House", "hit Tree");
        Assert.False(GameObject.Find("House").GetComponent<BoxCollider2D>().enabled);
        Assert.False(GameObject.Find("House").GetComponent<MeshRenderer>().enabled);
        Assert.True(Shown("HouseRubble(Clone)") && Shown("HouseDestroyEffect(Clone)"));
        Assert.True(Shown("TreeRubble(Clone)") && !Shown("TreeDestroyEffect(Clone)"));
        // The house is still down at 9.9 s and back, with a respawn effect, by 16.1 s.
        Play("wait 9.9");
        Assert.False(GameObject.Find("House").GetComponent<BoxCollider2D>().enabled);
        Play("wait 6.2");
        Assert.True(GameObject.Find("House").GetComponent<BoxCollider2D>().enabled);
        Assert.True(GameObject.Find("House").GetComponent<MeshRenderer>().enabled);
        Assert.True(Shown("HouseRespawnEffect(Clone)"));
    }

    [Fact]
    public void PickupsSpawnBlinkAndGoAndCollectingOneCountsIt() {
        // With all three skins at ten of ten, the pickup that appears is a Fragment.
        foreach (string skin in new[] { "SteamrollerSkin", "HurricaneSkin", "UfoSkin" }) SPrefs.SetInt(skin, 10);
        StartRound("LevelEasy");
        // It appears between 2.9 and 3.1 s, blinks off by 11.1 s and is gone by 13.1 s; a new one
        // is out by 18.1 s.
        Play("wait 2.9");
        Assert.False(Shown("Fragment(Clone)"));
        Play("wait 0.2");
        SpriteRenderer sprite = GameObject.Find("Fragment(Clone)").GetComponent<SpriteRenderer>();
        Play("wait 8");
        Assert.False(sprite.enabled);
        Play("wait 2");
        Assert.False(Shown("Fragment(Clone)"));
        Play("wait 5");
        Assert.True(Shown("Fragment(Clone)"));

        // One fragment adds 2 to the saved count, and the gathered panel shows for about a second.
        Play("hit Fragment(Clone)");
        Assert.Equal(2, SPrefs.GetInt("ExtraFragments"));
        Assert.Equal("2", TextOf("gatherText"));
        Assert.True(Shown("materialHolder"));
        Play("wait 1.1");
        Assert.False(Shown("materialHolder"));
    }

    [Fact]
    public void ASkinPickupCountsOneOnTopOfAnotherOutAtTheSameTime() {
        // With this seed the first pickup is a Steamroller one. A copy is placed on top so that
        // two are out at once.
        UnityEngine.Random.InitState(7);
        StartRound("LevelEasy");
        Play("wait 3.1");
        GameObject pickup = Object.FindObjectOfType<SkinFragments>().gameObject;
        Assert.Equal("SteamrollerPickup(Clone)", pickup.name);
        Object.Instantiate(pickup, pickup.transform.position, Quaternion.identity);
        // Each hit adds one to the saved skin count, and the gather text shows progress against
        // ten.
        Play("wait 0.1", "hit SteamrollerPickup(Clone)");
        Assert.Equal((1, "1 /10"), (SPrefs.GetInt("SteamrollerSkin"), TextOf("gatherText")));
        Play("hit SteamrollerPickup(Clone)(Clone)");
        Assert.Equal(2, SPrefs.GetInt("SteamrollerSkin"));
    }

    [Fact]
    public void TheDeathZoneEndsTheRoundWithItsSummary() {
        foreach (string skin in new[] { "SteamrollerSkin", "HurricaneSkin", "UfoSkin" }) SPrefs.SetInt(skin, 10);
        // The round scores 8, collects one fragment and draws one line before the ball dies.
        StartRound("LevelNormal");
        Play("hit StarBig", "wait 3.1", "hit Fragment(Clone)", "wait 3.1", "draw 340 760 740 1060", "hit DeathZone");
        Assert.Equal(8, SPrefs.GetInt("NormalHighscore"));
        // The summary shows the fragment gain of 2, and the in-round score text is cleared.
        // Leftover pickups are removed, lines reset to 3 though one was drawn, the games-before-ad
        // counter drops from 5 to 4 and time stops. With games still left, no ad is asked for.
        Assert.True(Shown("loseScreenHolder") && Shown("materialSummary") && !Shown("skin2Summary"));
        Assert.Equal(("8", "+2", ""), (TextOf("endScoreText"), TextOf("summaryText1"), TextOf("scoreText")));
        Assert.Empty(Object.FindObjectsOfType<SkinFragments>());
        Assert.Equal((3, 4), (BallScript.drawableLines, SPrefs.GetInt("gamesBeforeAd")));
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("ad:", output.ToString());
    }

    [Fact]
    public void EachDifficultyKeepsItsOwnBestAndOnlyAHardBestIsSent() {
        // Captured first because the leaderboard list is static and may already hold entries from
        // earlier tests.
        int sent = Host.leaderboard.highscores.Count;
        Play("set inputFieldHolderStart Ann", "press SaveUsernameStart");
        StartRound("LevelHard");
        // The first hard round sets a best of 8 and sends it under the saved name.
        Play("hit StarBig", "hit DeathZone");
        Assert.Equal(new Highscore("Ann", 8), Host.leaderboard.highscores.Last());
        Assert.Contains("leaderboard: Ann 8", output.ToString());

        // A later hard score of 2 is below the best, and easy scores keep their own key. Neither
        // is sent, so the list grows by one only.
        StartRound("LevelHard");
        Play("hit Star", "hit DeathZone");
        StartRound("LevelEasy");
        Play("hit StarMid", "hit DeathZone");
        Assert.Equal((8, 4, 0), (SPrefs.GetInt("HardHighscore"), SPrefs.GetInt("EasyHighscore"), SPrefs.GetInt("NormalHighscore")));
        Assert.Equal(sent + 1, Host.leaderboard.highscores.Count);
    }

    [Fact]
    public void TheLastGameBeforeAnAdAsksForOneWhichAddsFive() {
        // With one game left, ending the round asks for a rewarded video. After the finished
        // result, both the saved counter and the available games are 5.
        SPrefs.SetInt("gamesBeforeAd", 1);
        StartRound("LevelEasy");
        Play("hit DeathZone");
        Assert.Contains("ad: rewardedVideo", output.ToString());
        Assert.Equal((5, 5), (SPrefs.GetInt("gamesBeforeAd"), GameController.gamesAvail));
    }

    [Fact]
    public void AWatchedAdAddsFiveGamesAndSavesThemAndASkippedOneNone() {
        // A skipped ad leaves the default of 5; a finished one adds five, for 10.
        Advertisement.result = ShowResult.Skipped;
        Play("load LevelEasy", "press ShowAd");
        Assert.Equal(5, SPrefs.GetInt("gamesBeforeAd"));
        Advertisement.result = ShowResult.Finished;
        Play("press ShowAd");
        Assert.Equal(10, SPrefs.GetInt("gamesBeforeAd"));
    }

    [Fact]
    public void PauseTogglesTimeAndLosingFocusInARoundPauses() {
        PlayerPrefs.SetInt("tutorialDone", 1);
        // Losing focus before the ball is launched does not open the pause panel. During a round
        // it does and stops time, and Pause closes it again.
        Play("load LevelEasy", "focus off");
        Assert.False(Shown("pauseHolder"));
        Play("click Ball", "wait 0.2", "press Pause");
        Assert.Equal(0f, Time.timeScale);
        Play("press Pause");
        Assert.Equal(1f, Time.timeScale);
        Play("focus off");
        Assert.True(Shown("pauseHolder"));
        Assert.Equal(0f, Time.timeScale);
        Play("press Pause");
        Assert.False(Shown("pauseHolder"));
    }

    [Fact]
    public void FpsDisplayShowsFrameTimeAndFramesPerSecond() {
        Play("wait 2");
        // At 60 frames per second a frame takes 1000/60 = 16.7 ms, shown in the single label
        // drawn.
        Assert.Equal("16.7 ms (60 fps)", GUI.labels.Single());
    }

    [Fact]
    public void RemoveOnCommandRemovesItsObject() {
        StartRound("LevelEasy");
        // Hitting a block spawns a BlockHit clone, which the DestroyThisObject command removes.
        Play("hit Block", "press DestroyThisObject");
        Assert.False(Shown("BlockHit(Clone)"));
    }
}
