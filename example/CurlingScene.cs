using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as the editor would: the objects with the names and tags that
/// the scripts look for, and every field that they read. Art is a blank placeholder. The scene is
/// built under an inactive root and then activated, so every Awake sees its fields set.
/// Distances on the ice are in metres: stones start at the origin and slide along +z.
/// </summary>
public class CurlingScene
{
    public GameObject root;
    public EventSystem eventSystem;
    public AudioSource music;

    static readonly string[] countries = { "Sweden", "Canada", "Scotland", "Switzerland" };

    // Unloads the running scene and builds a new one.
    public static CurlingScene Load()
    {
        Engine.Reset();
        var scene = new CurlingScene();
        scene.Build();
        scene.root.SetActive(true);
        return scene;
    }

    static GameObject Add(string name, GameObject parent, bool active = true, string tag = "Untagged", bool ui = true)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.parent = parent?.transform;
        go.tag = tag;
        go.SetActive(active);
        return go;
    }

    static Image AddImage(string name, GameObject parent, bool active = true)
    {
        return Add(name, parent, active).AddComponent<Image>();
    }

    static Text AddText(string name, GameObject parent, string text = "")
    {
        Text t = Add(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject AddButton(string name, GameObject parent, bool active = true, string tag = "Untagged")
    {
        GameObject go = Add(name, parent, active, tag);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        return go;
    }

    static GameObject AddTrigger<T>(string name, GameObject parent, Vector3 position, string tag = "Untagged") where T : Collider
    {
        GameObject go = Add(name, parent, true, tag, false);
        go.transform.position = position;
        go.AddComponent<T>().isTrigger = true;
        return go;
    }

    void Build()
    {
        root = Add("Scene", null, false, ui: false);
        eventSystem = Add("EventSystem", root, ui: false).AddComponent<EventSystem>();

        // Menu canvas
        GameObject canvas = Add("Canvas", root);
        Canvas menuCanvas = canvas.AddComponent<Canvas>();
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        scaler.referenceResolution = new Vector2(1080, 1920);
        scaler.matchWidthOrHeight = 0.5f;

        GameObject menu = Add("Menu", canvas);
        foreach (string name in new[] { "StartBtn", "StartBtn2", "PlayersBtn", "RulesBtn", "ResetTutorial" })
            AddButton(name, menu);

        GameObject teamSelection = Add("TeamSelection", canvas, false);
        var flags = new FlagId[countries.Length];
        for (int i = 0; i < flags.Length; i++)
        {
            GameObject flag = AddButton("Flag" + i, teamSelection, true, "Flag");
            flag.GetComponent<Image>().sprite = new Sprite { name = "flag-" + countries[i] };
            flags[i] = flag.AddComponent<FlagId>();
            flags[i].id = i;
            flags[i].countryName = countries[i];
        }
        GameObject continueBtn = AddButton("ContinueBtn", teamSelection, false);
        AddButton("BackToMenuBtn", teamSelection);

        GameObject resumeGame = Add("ResumeGame", canvas, false);
        AddButton("ContinueGameBtn", resumeGame);
        AddButton("StartOverBtn", resumeGame);

        // Players screen: cards side by side, one screen wide each
        GameObject players = Add("PlayersScreen", canvas, false);
        AddButton("CloseBtn", players);
        GameObject scrollRect = AddButton("PlayerScrollRect", players, true, "ScrollableHorizontal");
        GameObject cards = Add("PlayerCards", scrollRect);
        string[] cardTexts = { "Skip: calls the line and throws the last stones", "Third: holds the broom for the skip", "Lead and second: throw first and sweep" };
        for (int i = 0; i < cardTexts.Length; i++)
            AddText("PlayerCard" + (i + 1), cards, cardTexts[i]).transform.localPosition = new Vector3(1080 * i, 0, 0);
        Image progress = AddImage("ProgressMarker", players);
        progress.rectTransform.rect = new Rect(0, 0, 120, 12);

        GameObject rules = Add("RulesScreen", canvas, false);
        AddButton("CloseBtn", rules);
        AddText("RulesCopy", rules, "Eight stones a side, four ends. Pass the hog line, stay in the lane, and leave the guards alone for the first four stones of an end.");

        // Game canvas, shown once a game starts
        GameObject gameObjects = Add("GameCanvas", root);
        Canvas gameCanvas = gameObjects.AddComponent<Canvas>();
        gameCanvas.enabled = false;

        GameObject hud = Add("HUD", gameObjects, false);
        GameObject board = Add("Scoreboard", hud);
        var endsText = new Text[4];
        for (int i = 0; i < endsText.Length; i++) endsText[i] = AddText("End" + (i + 1), board, (i + 1).ToString());
        Text[] p1Scores = ScoreTexts("Player", board), p2Scores = ScoreTexts("Opponent", board);
        StoneUI[] playerStones = StoneIcons("PlayerStone", board), npcStones = StoneIcons("OpponentStone", board);
        Image[] hudFlags = { AddImage("PlayerFlag", board), AddImage("OpponentFlag", board) };
        Image turnImage = AddImage("TurnImage", hud);

        GameObject zoomBtn = AddButton("ZoomBtn", gameObjects, false);
        GameObject muteBtn = AddButton("muteBtn", gameObjects, false);
        Sprite[] audioSprites = { new Sprite { name = "sound-on" }, new Sprite { name = "sound-off" } };
        muteBtn.GetComponent<Image>().sprite = audioSprites[0];
        GameObject menuBtn = AddButton("MenuBtn", gameObjects, false);

        GameObject throwArea = AddButton("StoneThrowArea", gameObjects, false, "UIDrag");
        Image curlImage = AddImage("CurlBar", gameObjects, false);
        Animator curlAnimator = curlImage.gameObject.AddComponent<Animator>();
        GameObject curlStartArea = Add("CurlStartArea", gameObjects, false);
        Image powerImage = AddImage("PowerBar", gameObjects, false);
        Image powerMask = AddImage("PowerFill", powerImage.gameObject);
        GameObject sweepArea = AddButton("SweepArea", gameObjects, false, "UIDrag");

        GameObject errorPanel = Add("ErrorPanel", gameObjects, false);
        Text errorHeader = AddText("ErrorHeader", errorPanel);
        Text errorCopy = AddText("ErrorCopy", errorPanel);
        AddButton("ErrorBtn", errorPanel);

        GameObject computerStarts = Add("ComputerStartsMessage", gameObjects, false);
        AddText("ComputerStartsCopy", computerStarts, "The computer throws first.");
        AddButton("ComputerStartsBtn", computerStarts);

        // The end-of-end message is itself a button, so a tap on it closes it.
        GameObject endMessage = AddButton("ScoreboardBtn", gameObjects, false);
        Text endHeader = AddText("EndHeader", endMessage);
        Text endCopy = AddText("EndCopy", endMessage);
        AddButton("EndOverBtn", endMessage);

        GameObject finalMessage = Add("FinalMessage", gameObjects, false);
        Text finalHeader = AddText("FinalHeader", finalMessage);
        Text finalCopy = AddText("FinalCopy", finalMessage);
        AddButton("PlayAgainBtn", finalMessage);
        AddButton("ExitGameBtn", finalMessage);

        Text distanceText = AddText("DistanceText", Add("DistancePanel", gameObjects, false));

        GameObject tutorialPanel = Add("TutorialPanel", gameObjects, false);
        var tutorialSteps = new GameObject[3];
        string[] stepTexts = { "Drag sideways on the stone to set the curl.", "Drag up for power, sideways to aim.", "Drag sideways over the ice to sweep." };
        for (int i = 0; i < stepTexts.Length; i++) tutorialSteps[i] = AddText("TutorialStep" + (i + 1), tutorialPanel, stepTexts[i]).gameObject;
        GameObject nextTutorialBtn = AddButton("NextTutorialBtn", tutorialPanel, false);
        AddButton("SkipTutorialBtn", tutorialPanel);

        // The ice
        GameObject ice = Add("Ice", root, ui: false);
        Transform startPosition = Add("StartPosition", ice, ui: false).transform;
        AddTrigger<BoxCollider>("Hogline", ice, new Vector3(0, 0, 18)).GetComponent<BoxCollider>().size = new Vector3(6, 1, 0.1f);
        GameObject house = AddTrigger<SphereCollider>("House", ice, new Vector3(0, 0, 26));
        house.GetComponent<SphereCollider>().radius = 1.83f;
        AddTrigger<BoxCollider>("LeftBoard", ice, new Vector3(-3.2f, 0, 15), "OutOfBounds").GetComponent<BoxCollider>().size = new Vector3(2, 1, 40);
        AddTrigger<BoxCollider>("RightBoard", ice, new Vector3(3.2f, 0, 15), "OutOfBounds").GetComponent<BoxCollider>().size = new Vector3(2, 1, 40);
        AddTrigger<BoxCollider>("BackBoard", ice, new Vector3(0, 0, 29.5f), "OutOfBounds").GetComponent<BoxCollider>().size = new Vector3(10, 1, 2);

        // The stone prefab
        GameObject stone = new GameObject("Stone");
        Engine.MakePrefab(stone);
        Rigidbody body = stone.AddComponent<Rigidbody>();
        body.mass = 20;
        body.friction = 0.53f;
        stone.AddComponent<SphereCollider>().radius = 0.145f;
        MeshRenderer renderer = stone.AddComponent<MeshRenderer>();
        renderer.materials = new[] { new Material { name = "granite" }, new Material { name = "handle" } };
        CurlingStone curlingStone = stone.AddComponent<CurlingStone>();
        curlingStone.playerColor = new Material { name = "player", color = new Color(0.8f, 0.1f, 0.1f) };
        curlingStone.npcColor = new Material { name = "opponent", color = new Color(0.9f, 0.8f, 0.1f) };
        curlingStone.stoneMaterial = renderer;

        // Scripts
        GameEventHandler handler = Add("GameEventHandler", root, ui: false).AddComponent<GameEventHandler>();
        handler.stonePrefab = stone;
        handler.initialStonePosition = startPosition;
        handler.goal = house.transform;
        handler.distanceText = distanceText;
        handler.turnImage = turnImage;
        handler.scoreBoard = board.transform as RectTransform;
        handler.scoreBoardMessage = endMessage;
        handler.scoreBoardMessageHeader = endHeader;
        handler.scoreBoardMessageCopy = endCopy;
        handler.finalScoreBoardMessage = finalMessage;
        handler.finalScoreBoardHeader = finalHeader;
        handler.finalScoreBoardCopy = finalCopy;
        handler.endsText = endsText;
        handler.p1Scores = p1Scores;
        handler.p2Scores = p2Scores;
        handler.playerStoneImages = playerStones;
        handler.npcStoneImages = npcStones;
        handler.currentEndColor = new Color(1, 0.8f, 0);
        handler.computerStartMessage = computerStarts;
        handler.errorHeader = errorHeader;
        handler.errorCopy = errorCopy;

        music = Add("BackgroundMusic", root, ui: false).AddComponent<AudioSource>();

        CurlingClicks clicks = Add("CurlingClicks", root, ui: false).AddComponent<CurlingClicks>();
        clicks.audioBtn = muteBtn.GetComponent<Image>();
        clicks.audioSprites = audioSprites;
        clicks.bgMusic = music;
        clicks.menuCanvas = menuCanvas;
        clicks.playersCanvasPrefab = players;
        clicks.rulesCanvasPrefab = rules;
        clicks.powerStartArea = throwArea;
        clicks.powerImage = powerImage;
        clicks.powerImageMask = powerMask;
        clicks.curlStartArea = curlStartArea;
        clicks.curlImage = curlImage;
        clicks.curlAnimator = curlAnimator;
        clicks.sweepArea = sweepArea;
        clicks.zoomBtn = zoomBtn.GetComponent<Image>();
        clicks.menuBtn = menuBtn;
        clicks.HUD = hud;
        clicks.playerCards = cards.transform as RectTransform;
        clicks.maxScreens = cardTexts.Length;
        clicks.progressTangle = progress.rectTransform;
        clicks.flags = flags;
        clicks.hudFlags = hudFlags;
        clicks.flagSprites = new Sprite[flags.Length];
        clicks.continueBtn = continueBtn;
        clicks.menuParent = menu;
        clicks.teamSelectionParent = teamSelection;
        clicks.resumeGameParent = resumeGame;
        clicks.gameCanvas = gameCanvas;

        Tutorial tutorial = Add("Tutorial", root, ui: false).AddComponent<Tutorial>();
        tutorial.tutorialParent = tutorialPanel;
        tutorial.tutorialSteps = tutorialSteps;
        tutorial.nextTutorialBtn = nextTutorialBtn;

        GameObject broomHolder = Add("Brooms", root, ui: false);
        GameObject broomSet = Add("BroomSet", broomHolder, ui: false);
        Brooms brooms = broomHolder.AddComponent<Brooms>();
        brooms.broomsParent = broomSet;
        brooms.broomAnim = broomSet.AddComponent<Animator>();
        brooms.broomMaterial = new Material { name = "brooms" };
        brooms.playerColor = curlingStone.playerColor.color;
        brooms.npcColor = curlingStone.npcColor.color;

        SoundManager sound = Add("SoundManager", root, ui: false).AddComponent<SoundManager>();
        sound.cheer = sound.gameObject.AddComponent<AudioSource>();

        GameObject camera = Add("Main Camera", root, true, "MainCamera", false);
        camera.AddComponent<Camera>();
        CameraFollowScript follow = camera.AddComponent<CameraFollowScript>();
        follow.offset = new Vector3(0, 1.5f, -4);
        follow.zoomPosition = Add("HouseView", ice, ui: false).transform;
        follow.zoomPosition.position = new Vector3(0, 10, 26);
    }

    // Four ends and the total, the total in slot 4
    static Text[] ScoreTexts(string side, GameObject parent)
    {
        var texts = new Text[5];
        for (int i = 0; i < 4; i++) texts[i] = AddText(side + "End" + (i + 1), parent);
        texts[4] = AddText(side + "Total", parent);
        return texts;
    }

    static StoneUI[] StoneIcons(string side, GameObject parent)
    {
        var icons = new StoneUI[8];
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i] = AddImage(side + (i + 1), parent).gameObject.AddComponent<StoneUI>();
            icons[i].goodColor = new Color(0.2f, 0.8f, 0.2f);
            icons[i].badColor = new Color(0.9f, 0.2f, 0.2f);
        }
        return icons;
    }
}
