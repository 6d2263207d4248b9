// The host's part: builds the game's two scenes, "MainMenu" and "Main", from the real classes with
// prefabs made in code (what the editor's scene files hold), loads "MainMenu", and steps frames from
// commands read on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Each step advances game time by one sixtieth of a second, so the command "frames 60" moves the
/// game on by one second.
/// </summary>
public static class Program
{
    const float FRAME = 1f / 60f;
    /// <summary>
    /// Joined before each of the six shop product names to form the store id; the Premium button's
    /// id "premium" has no prefix.
    /// </summary>
    const string PRODUCT_PREFIX = "com.tordavik.";

    /// <summary>
    /// Inactive root holding every pooled prefab tree; it is built once and kept across loads.
    /// poolObjSets is the same list handed to the ObjectPoolManager of each MainMenu load.
    /// </summary>
    static GameObject prefabs;
    static List<ObjectPoolManager.PoolObjSet> poolObjSets;

    public static void Main()
    {
        // With the invariant culture, float.Parse of command arguments and the F2 positions in
        // PrintScreen always use a dot, so "down 1.5 2" parses as 1.5 on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Settings and top scores go to prefs.json beside the executable, so they carry over from
        // one run to the next.
        PlayerPrefs.UseFile(Path.Combine(AppContext.BaseDirectory, "prefs.json"));
        Boot();
        // Runs one command per line until standard input ends, when ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null;) Command(line);
    }

    /// <summary>Registers the scenes, loads "MainMenu" and steps its first frame.</summary>
    public static void Boot()
    {
        Engine.scenes["MainMenu"] = MainMenuScene;
        Engine.scenes["Main"] = MainScene;
        // LoadScene only records the scene as pending, so the scenes must be registered first; the
        // Step below then builds "MainMenu", wakes it and runs its first Start and Update.
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Engine.Step(FRAME);
    }

    public static void Command(string line)
    {
        // Runs of spaces are dropped, so a blank line gives an empty array and FirstOrDefault
        // gives null, which matches the case that does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "frames":
                // A count of zero or less steps no frames.
                for (int i = int.Parse(words[1]); i > 0; i--) Engine.Step(FRAME);
                break;
            case "down":
                Input.Press(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "move":
                Input.Move(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "up":
                Input.Release();
                break;
            case "click":
                // GameObject.Find returns only active objects, so a button on a hidden panel such
                // as ShopPanel is reported as missing until that panel is shown.
                var target = GameObject.Find(words[1]);
                if (target == null) Console.WriteLine("No active object named " + words[1]);
                else foreach (var handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData(EventSystem.current));
                break;
            case "screen":
                PrintScreen();
                break;
            default:
                Console.WriteLine("Commands: frames N, down X Y, move X Y, up, click NAME, screen");
                break;
        }
    }

    /// <summary>Every active object with a text, a sprite or a collider: name, position, what it shows.</summary>
    static void PrintScreen()
    {
        // Objects are listed in creation order.
        foreach (var go in Engine.all.Where(o => o.activeInHierarchy))
        {
            var shown = new List<string>();
            if (go.GetComponent<Text>() is Text text) shown.Add("\"" + text.text + "\"" + (text.font ? " " + text.font.name : ""));
            if (go.GetComponent<TextMesh>() is TextMesh mesh) shown.Add("\"" + mesh.text + "\"");
            if (go.GetComponent<Image>() is Image image && image.sprite) shown.Add("[" + image.sprite.name + "]");
            // An object that shows nothing is still listed if it has a Collider2D, so the ball and
            // the rewards appear with only a name and a position.
            if (shown.Count == 0 && go.GetComponent<Collider2D>() == null) continue;
            var p = go.transform.position;
            // Prints a line such as 'PlayNow (0.00, 0.00) "PlayNow"', with the world position at
            // two decimals.
            Console.WriteLine($"{go.name} ({p.x:F2}, {p.y:F2}) {string.Join(" ", shown)}");
        }
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        // With a null parent the object is left as a scene root, which is how the scene loader
        // finds what to activate or keep.
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>Sets a serialized field, as the editor's inspector does.</summary>
    static T Set<T>(this T target, string field, object value)
    {
        // The field is looked up on the runtime type only, so a private field declared in a base
        // class is not found. The value must be assignable to the field's type (offset takes 3f, a
        // float). The target is returned so calls chain.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        // Only the text is set; the font stays unset, so PrintScreen shows no font name for these
        // labels.
        var label = Make(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button labelled with its name, which plays the click sound.</summary>
    static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        // The Text label carries the button's name, which is what PrintScreen shows, and the
        // object's name is what "click NAME" looks up.
        var button = Make(name, parent, typeof(Button), typeof(PlaySoundForClick));
        button.AddComponent<Text>().text = name;
        // StoreButton passes null here because its click goes through the IAPButton it adds
        // instead.
        if (onClick != null) button.GetComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    static IAPButton StoreButton(string name, GameObject parent, string productId)
    {
        // The IAPButton sits beside the plain Button, so "click" reaches both through
        // IPointerClickHandler. A purchase completes only if FakeStore.paid is set; otherwise it
        // reports a failure.
        var button = Button(name, parent, null).AddComponent<IAPButton>();
        button.productId = productId;
        return button;
    }

    /// <summary>Two block-group layouts, the three rewards and the burst, kept across scenes.</summary>
    static void MakePrefabs()
    {
        prefabs = Make("Prefabs", null);
        // The root is inactive, so no prefab is woken, updated or given trigger contacts; only
        // copies made from it take part in the game.
        prefabs.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(prefabs);
        poolObjSets = new List<ObjectPoolManager.PoolObjSet>();
        // Each pool is registered with the same start and maximum count.
        void Add(PoolObj prefab, int count) => poolObjSets.Add(new ObjectPoolManager.PoolObjSet { poolObjPrefab = prefab, startCount = count, maxCount = count });

        // The same three colours go to every block; Block spreads them over the values -5 to 5.
        var colors = new[] { new Color(1, 0, 0), new Color(1, 1, 1), new Color(0, 1, 0) };
        // Each layout gives the group height, the x of each of its three blocks (all at local y 1)
        // and one reward point. For layout 0 the height is 4, blocks sit at -1.8, 0 and 1.8, and
        // the reward point is at (-1.8, 3).
        var layouts = new[] { (height: 4f, blockXs: new[] { -1.8f, 0f, 1.8f }, rewardPoint: new Vector3(-1.8f, 3f)), (height: 5f, blockXs: new[] { -1.2f, 0f, 1.2f }, rewardPoint: new Vector3(1.8f, 3.5f)) };
        for (int id = 0; id < layouts.Length; id++)
        {
            var group = Make("BlockGroup" + id, prefabs);
            var blocks = layouts[id].blockXs.Select(x =>
            {
                var block = Make("Block", group, typeof(BoxCollider2D), typeof(TextMesh));
                block.transform.localPosition = new Vector3(x, 1f);
                var collider = block.GetComponent<BoxCollider2D>();
                // Blocks are 1.6 wide. In layout 0 they are 1.8 apart, leaving 0.2 gaps; in layout
                // 1 they are 1.2 apart, so neighbours overlap by 0.4. Those overlaps are ignored
                // because Block reacts only to the Player tag.
                collider.size = new Vector2(1.6f, 0.6f);
                // As triggers, blocks report contact with the ball's non-trigger circle collider
                // through OnTriggerEnter2D.
                collider.isTrigger = true;
                return block.AddComponent<Block>().Set("textMesh", block.GetComponent<TextMesh>()).Set("colors", colors);
            }).ToArray();
            var point = Make("RewardPoint", group);
            point.transform.localPosition = layouts[id].rewardPoint;
            var blockGroup = group.AddComponent<BlockGroup>().Set("_height", layouts[id].height).Set("blocks", blocks).Set("rewardPoints", new[] { point.transform });
            // The id is the layout's index, 0 or 1, and three copies of each layout are pooled.
            Add(group.AddComponent<BlockGroupPoolObj>().Set("id", id).Set("_blockGroup", blockGroup), 3);
        }
        foreach (var type in new[] { typeof(PlusReward), typeof(MinusReward), typeof(DieReward) })
        {
            var reward = Make(type.Name, prefabs, typeof(CircleCollider2D), type);
            // Each reward needs a trigger collider so that touching the ball raises
            // OnTriggerEnter2D on it.
            reward.GetComponent<CircleCollider2D>().isTrigger = true;
            Add(reward.AddComponent<RewardPoolObj>(), 2);
        }
        var burst = Make("Burst", prefabs, typeof(ParticleSystem));
        // GameCollisionHandler returns a burst to the pool once IsAlive turns false, and this
        // duration sets how long that takes.
        burst.GetComponent<ParticleSystem>().duration = 0.5f;
        Add(burst.AddComponent<ParticalPoolObject>(), 3);
    }

    static void MainMenuScene()
    {
        // Only the first MainMenu load builds the prefabs; a later return to the menu finds them
        // kept and reuses them.
        if (!prefabs) MakePrefabs();
        Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        // GameManager and AudioManager are rebuilt on each MainMenu load, but the copy made on a
        // return finds an instance already set and destroys itself in Awake.
        Make("GameManager", null, typeof(GameManager));
        var audio = Make("AudioManager", null, typeof(AudioSource));
        // The clip has a name and no sound data.
        audio.AddComponent<AudioManager>().Set("audioSource", audio.GetComponent<AudioSource>()).Set("buttonClickClip", new AudioClip { name = "click" });
        Make("ObjectPoolManager", null).AddComponent<ObjectPoolManager>().Set("poolObjSets", poolObjSets);

        // Shared UI, kept across scenes: the top-score panel and the shop.
        var shared = Make("SharedUI", null, typeof(RectTransform));
        var top = Make("TopScorePanel", shared);
        // Both shared panels start hidden and are shown through SharedUIManager.Activate, as the
        // in-game Shop button does.
        top.SetActive(false);
        var topScore = top.AddComponent<TopScorePanelScript>();
        var fonts = new[] { new Font { name = "Regular" }, new Font { name = "Bold" } };
        // There are five tiles, one for each of the best five scores PrefManager keeps per mode.
        var tiles = Enumerable.Range(1, 5).Select(i =>
        {
            var tile = Make("Tile" + i, top);
            return tile.AddComponent<TopScoreTilePanelScript>().Set("normalAndHighlightFonts", fonts)
                .Set("scoreTxt", Label("TileScore" + i, tile, "")).Set("dateTxt", Label("TileDate" + i, tile, ""))
                .Set("normalAndHighLightScoreColor", new[] { new Color(1, 1, 1), new Color(1, 1, 0) })
                .Set("normalAndHighLightDateColor", new[] { new Color(0.7f, 0.7f, 0.7f), new Color(1, 1, 0) });
        }).ToArray();
        topScore.Set("currentScoreTxt", Label("CurrentScore", top, "")).Set("timeAttackLabel", Label("TimeAttackLabel", top, "Time Attack"))
            .Set("topScoreTilePanels", tiles).Set("tryAgainButtonGO", Button("TryAgain", top, topScore.OnClickTryAgainButton));
        Button("MainMenu", top, topScore.OnClickMainMenuButton);

        var shop = Make("ShopPanel", shared);
        shop.SetActive(false);
        var shopScript = shop.AddComponent<ShopPanelScript>();
        foreach (var product in new[] { "threelife", "sixlife", "ninelife", "threehold", "sevenhold", "twelvehold" })
            StoreButton(product, shop, PRODUCT_PREFIX + product).onPurchaseComplete.AddListener(shopScript.OnProductPurchaseComplete);
        Button("Close", shop, shopScript.OnCloseWindow);
        shared.AddComponent<SharedUIManager>().Set("_topScorePanelScript", topScore).Set("_shopPanelScript", shopScript);

        var menuGO = Make("MainMenuPanel", null);
        var menu = menuGO.AddComponent<MainMenuPanelScript>();
        Button("PlayNow", menuGO, menu.OnClickPlayNow);
        Button("TimeAttack", menuGO, menu.OnClickTimeAttack);
        Button("HighScore", menuGO, menu.OnClickHighScore);
        Button("Rate", menuGO, menu.OnClickRatingButton);
        var sound = Button("Sound", menuGO, menu.OnClickSoundButton);
        var premium = StoreButton("Premium", menuGO, "premium");
        // The purchased product is discarded; the menu is only told that the purchase completed.
        premium.onPurchaseComplete.AddListener(product => menu.OnInAppPurchaseComplete());
        // The Image is added to the Sound button after it is created, so PrintScreen shows the
        // Sound button's current sprite name next to its label.
        menu.Set("soundNonSoundSprites", new[] { new Sprite { name = "SoundOn" }, new Sprite { name = "SoundOff" } })
            .Set("soundBtnImg", sound.AddComponent<Image>()).Set("premiumBtnGO", premium.gameObject);

        // The tutorial: three pages in a scroll view, one screen wide each, and a dot for each page.
        var tutorial = Make("TutorialPanel", null);
        var scroll = Make("TutorialScroll", tutorial, typeof(RectTransform), typeof(ScrollRect));
        ((RectTransform)scroll.transform).rect = new Rect(0, 0, Screen.width, 400);
        var content = (RectTransform)Make("TutorialContent", scroll, typeof(RectTransform)).transform;
        content.rect = new Rect(0, 0, 3 * Screen.width, 400);
        scroll.GetComponent<ScrollRect>().content = content;
        var pages = Enumerable.Range(0, 3).Select(i =>
        {
            var page = (RectTransform)Make("Page" + (i + 1), content.gameObject, typeof(RectTransform), typeof(LayoutElement)).transform;
            page.anchoredPosition = new Vector2(i * Screen.width, 0);
            page.gameObject.AddComponent<Text>().text = "Tutorial page " + (i + 1);
            return page;
        }).ToArray();
        var dots = Make("Dots", tutorial);
        var indicator = dots.AddComponent<StepScrollerIndicatorScript>()
            .Set("images", Enumerable.Range(1, 3).Select(i => Make("Dot" + i, dots, typeof(Image)).GetComponent<Image>()).ToArray())
            .Set("selectionAndNonSelectionSprites", new[] { new Sprite { name = "Selected" }, new Sprite { name = "Unselected" } });
        var tutorialScript = tutorial.AddComponent<TutorialPanelScript>()
            .Set("tutorialScrollPanel", scroll.AddComponent<TutorialScrollPanel>().Set("_tiles", pages).Set("scrollRect", scroll.GetComponent<ScrollRect>()))
            .Set("stepScrollerIndicator", indicator);
        Button("RestorePurchase", tutorial, tutorialScript.OnClickRestorePurchase);
    }

    static void MainScene()
    {
        var camera = Make("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        var ball = Make("Ball", null, typeof(CircleCollider2D), typeof(PlayerController));
        // Block.OnTriggerEnter2D reacts only to objects tagged "Player", so this tag is what makes
        // the ball score.
        ball.tag = "Player";
        ball.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        var player = ball.AddComponent<Player>().Set("_controller", ball.GetComponent<PlayerController>());
        var ballScore = Make("BallScore", ball, typeof(TextMesh));
        // As a child of the ball, the score text follows it one unit below.
        ballScore.transform.localPosition = new Vector3(0, -1f);
        ballScore.AddComponent<PlayerScore>().Set("textMesh", ballScore.GetComponent<TextMesh>());
        // The camera's y is set to the ball's y plus 3 on every Update.
        camera.AddComponent<CameraFollower>().Set("target", ball.transform).Set("offset", 3f);

        var input = Make("InputController", null).AddComponent<InputController>();
        var collisionHandler = Make("GameCollisionHandler", null).AddComponent<GameCollisionHandler>();
        var levelBlocks = Make("LevelBlockManager", null).AddComponent<LevelBlockManager>().Set("gameBoardExtendedHeight", 20f);
        // The block manager's own position is set after the Set call.
        levelBlocks.transform.position = new Vector3(0, 2f);

        var ui = Make("MainSceneUI", null, typeof(RectTransform));
        var hud = Make("GamePlayPanel", ui);
        var gamePlay = hud.AddComponent<GamePlayPanelScript>();
        var lives = Make("Lives", hud, typeof(Text));
        gamePlay.Set("tabToStartGO", Button("TapToStart", hud, gamePlay.OnClickTabToStartButton))
            .Set("healthUIPanel", lives.AddComponent<HealthUIPanelController>().Set("text", lives.GetComponent<Text>()))
            .Set("holdTxt", Label("Holds", hud, "")).Set("timerTxt", Label("Timer", hud, "")).Set("scoreTxt", Label("Score", hud, ""));
        Button("Pause", hud, gamePlay.OnClickPauseButton);
        Button("Resume", hud, gamePlay.OnClickResumeButton);
        Button("Shop", hud, gamePlay.OnClickShopButton);
        var gameOver = Make("GameOverPanel", ui);
        // The game-over panel starts hidden.
        gameOver.SetActive(false);
        ui.AddComponent<MainSceneUIManager>().Set("_gameOverPanelScript", gameOver.AddComponent<GameOverPanelScript>()).Set("_gamePlayPanelScript", gamePlay);

        // Every field here is set while the scene is being built, with messages held back, so each
        // Awake, OnEnable and Start already sees its references. Roots wake in creation order, so
        // LevelManager wakes last.
        Make("LevelManager", null).AddComponent<LevelManager>().Set("levelBlockManager", levelBlocks).Set("inputController", input)
            .Set("_collisionHandler", collisionHandler).Set("player", player);
    }
}
