// The scene builders the host registers: each creates the project's own components and wires their
// fields as the scene would. Art is left blank.
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes {

    /// <summary>
    /// The level builders close over the leaderboard address and differ only in the ball's
    /// constantSpeed: 4 for easy, 5 for normal and 6 for hard. Engine.Load runs a builder each time
    /// its scene is loaded.
    /// </summary>
    public static void Register(string leaderboardUrl) {
        Engine.scenes["Mainmenu"] = Mainmenu;
        Engine.scenes["LevelEasy"] = () => Level(leaderboardUrl, 4f);
        Engine.scenes["LevelNormal"] = () => Level(leaderboardUrl, 5f);
        Engine.scenes["LevelHard"] = () => Level(leaderboardUrl, 6f);
    }

    static void Mainmenu() {
        GameObject menuObject = new GameObject("Menu");
        Mainmenu menu = menuObject.AddComponent<Mainmenu>();
        menuObject.AddComponent<Censor>();
        menuObject.AddComponent<LevelManager>();
        ChooseSkin chooseSkin = menuObject.AddComponent<ChooseSkin>();
        MusicManager music = menuObject.AddComponent<MusicManager>();
        menuObject.AddComponent<FPSDisplay>();
        Wire(menu, "myAnim", menuObject.AddComponent<Animator>());

        // Only mainHolder and inputFieldHolder start shown. Every other holder is built hidden,
        // and its contents can't be found by name until a script activates it.
        Panel(menu, "mainHolder", menuObject, true);
        GameObject options = Panel(menu, "optionsHolder", menuObject);
        Label(menu, "highscoreText", Panel(menu, "highscoreHolder", menuObject));
        Panel(menu, "selectHolder", menuObject);
        Panel(menu, "creditsHolder", menuObject);
        Label(menu, "usernameText", Panel(menu, "usernameHolder", menuObject));
        // Each field is set under its own name: usernameInput is an input field inside
        // inputFieldHolder, and inputFieldHolderStart is one inside startUsernameHolder.
        Part<InputField>(menu, "usernameInput", Panel(menu, "inputFieldHolder", menuObject, true));
        Part<InputField>(menu, "inputFieldHolderStart", Panel(menu, "startUsernameHolder", menuObject));

        GameObject stash = Panel(menu, "stashHolder", menuObject);
        foreach (string field in new[] { "skin2Text", "skin3Text", "skin4Text", "fragmentText" }) Label(menu, field, stash);
        Part<Button>(menu, "buttonSkin2", stash).onClick.AddListener(chooseSkin.Skin2);
        Part<Button>(menu, "buttonSkin3", stash).onClick.AddListener(chooseSkin.Skin3);
        Part<Button>(menu, "buttonSkin4", stash).onClick.AddListener(chooseSkin.Skin4);
        // The buy panel is nested in the stash, so it stays hidden while the stash is hidden, even
        // if the panel itself is activated.
        GameObject shop = Panel(menu, "fragmentBuyHolder", stash);
        foreach (string field in new[] { "fragmentText2", "skin2BuyText", "skin3BuyText", "skin4BuyText", "showBuyText" }) Label(menu, field, shop);

        // The sliders sit in the hidden options panel, so the host's set command reaches them only
        // once that panel is shown. Their listeners fire only when the value actually changes.
        music.masterMixer = new AudioMixer();
        music.optionsMenu = options;
        Part<Slider>(music, "musicSlider", options).onValueChanged.AddListener(music.SetMusicLvl);
        Part<Slider>(music, "sfxSlider", options).onValueChanged.AddListener(music.SetSfxLvl);
    }

    static void Level(string leaderboardUrl, float speed) {
        GameObject canvas = new GameObject("Canvas");
        // The death zone is a trigger at y -6, below every other object, and it also carries the
        // GameController, whose two holders hang on the canvas.
        GameObject deathZone = Solid("DeathZone", "Untagged", 0, -6, true);
        GameController controller = deathZone.AddComponent<GameController>();
        GameObject loseScreen = Panel(controller, "loseScreenHolder", canvas);
        Panel(controller, "pauseHolder", canvas);

        // The ball's collider is solid, not a trigger; its four skin objects are hidden children
        // of it.
        GameObject ballObject = Solid("Ball", "Untagged", 0, 0, false);
        BallScript ball = ballObject.AddComponent<BallScript>();
        ballObject.AddComponent<Rigidbody2D>();
        ballObject.AddComponent<Animator>();
        Wire(ball, "constantSpeed", speed);
        foreach (string field in new[] { "skin1", "skin2", "skin3", "skin4" }) Panel(ball, field, ballObject);
        Label(ball, "scoreText", canvas, "Score: 0");
        Label(ball, "levelText", canvas, "Level: 1");
        Label(ball, "linesText", canvas, "Lines: 3");
        Label(ball, "pointGainText", canvas);
        Label(ball, "gatherText", canvas);
        foreach (string field in new[] { "clickHere", "tutorialHolder", "materialHolder", "skin2Holder", "skin3Holder", "skin4Holder" })
            Panel(ball, field, canvas);
        // The summary labels and panels hang under the lose screen, which starts hidden, so they
        // can only be seen once it is shown.
        foreach (string field in new[] { "endScoreText", "summaryText1", "summaryText2", "summaryText3", "summaryText4" })
            Label(ball, field, loseScreen);
        foreach (string field in new[] { "materialSummary", "skin2Summary", "skin3Summary", "skin4Summary" })
            Panel(ball, field, loseScreen);

        GameObject collectEffect = Effect("CollectEffect");
        Wire(ball, "blockHit", Effect("BlockHit"));
        // Each pickup is a prefab kept out of the scene, told apart by its tag and by the one
        // SkinFragments flag set to true.
        Wire(ball, "fragmentSpawn", Pickup("Fragment", "Gatherable", "isFragment", collectEffect));
        Wire(ball, "SkinSpawn1", Pickup("SteamrollerPickup", "Gatherable2", "isSteamroller", collectEffect));
        Wire(ball, "SkinSpawn2", Pickup("HurricanePickup", "Gatherable3", "isHurricane", collectEffect));
        Wire(ball, "SkinSpawn3", Pickup("UfoPickup", "Gatherable4", "isUfo", collectEffect));

        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>();
        DrawLine drawLine = cameraObject.AddComponent<DrawLine>();
        // This reuses the Text that Label stored in ball.linesText above, so it must come after
        // that line; moved earlier, it would copy null.
        drawLine.linesText = ball.linesText;
        drawLine.lineWidth = 0.1f;
        drawLine.lineMaterial = new Material();

        GameObject managers = new GameObject("Managers");
        managers.AddComponent<AdManager>();
        managers.AddComponent<LevelManager>();
        // webURL is private, so reflection sets it to the local server's address.
        Wire(managers.AddComponent<Highscores>(), "webURL", leaderboardUrl);

        // These three triggers are told apart only by their tag. Block (under BlockParent) and
        // Wall below are solid.
        Solid("Star", "Points", -1, 2, true);
        Solid("StarMid", "PointsMid", 1, 2, true);
        Solid("StarBig", "PointsBig", 0, 3, true);
        Solid("Block", "Untagged", 1, -1, false).transform.parent = new GameObject("BlockParent").transform;
        Solid("Wall", "Unbreakable", -3, 0, false);
        Breakable("House", "isHouse", -2, -4);
        Breakable("Tree", "isTree", 2, -4);
        new GameObject("FPSDisplay").AddComponent<FPSDisplay>();
    }

    /// <summary>An object with a box collider, a trigger or solid.</summary>
    static GameObject Solid(string name, string tag, float x, float y, bool trigger) {
        // Every box built here keeps the default 1 by 1 size, which Show prints.
        GameObject solid = new GameObject(name) { tag = tag };
        solid.transform.position = new Vector3(x, y);
        solid.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return solid;
    }

    static void Breakable(string name, string kind, float x, float y) {
        // Houses and trees are triggers with a renderer, so Show can report them hidden. The kind
        // argument names which HouseHandler flag is set to true.
        GameObject building = Solid(name, "Untagged", x, y, true);
        building.AddComponent<MeshRenderer>();
        HouseHandler handler = building.AddComponent<HouseHandler>();
        Wire(handler, kind, true);
        Wire(handler, "destroyEffect", Effect(name + "DestroyEffect"));
        Wire(handler, "rubble", new GameObject(name + "Rubble").AsPrefab());
        Wire(handler, "respawnEffect", Effect(name + "RespawnEffect"));
    }

    /// <summary>An effect prefab, removed by its animation's event.</summary>
    static GameObject Effect(string name) {
        GameObject effect = new GameObject(name);
        effect.AddComponent<RemoveOnCommand>();
        return effect.AsPrefab();
    }

    static GameObject Pickup(string name, string tag, string kind, GameObject collectEffect) {
        GameObject pickup = Solid(name, tag, 0, 0, true);
        pickup.AddComponent<SpriteRenderer>();
        SkinFragments fragments = pickup.AddComponent<SkinFragments>();
        Wire(fragments, kind, true);
        Wire(fragments, "colEffect", collectEffect);
        return pickup.AsPrefab();
    }

    /// <summary>A child object named after the owner's field, which is set to it.</summary>
    static GameObject Panel(object owner, string field, GameObject parent, bool active = false) {
        GameObject panel = Child(field, parent);
        panel.SetActive(active);
        Wire(owner, field, panel);
        return panel;
    }

    /// <summary>
    /// The part's object is also named after the field and stays active itself; only its parent
    /// decides whether it can be found.
    /// </summary>
    static T Part<T>(object owner, string field, GameObject parent) where T : Component, new() {
        T part = Child(field, parent).AddComponent<T>();
        Wire(owner, field, part);
        return part;
    }

    static GameObject Child(string name, GameObject parent) {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static void Label(object owner, string field, GameObject parent, string text = "") => Part<Text>(owner, field, parent).text = text;

    /// <summary>
    /// Private fields are reached too. A field name the owner's type lacks makes GetField return
    /// null and the build throws, and a value of the wrong type throws in SetValue.
    /// </summary>
    static void Wire(object owner, string field, object value) =>
        owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, value);
}
