using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Routes touch events from TouchStates to menus, flag selection, the two-phase throw (curl first,
/// then power) and sweeping. The throw drag accumulates across drag events and is consumed when
/// scrolling stops.
/// </summary>
public class CurlingClicks : TouchStates {

    //Singleton instance so we can access from other classes
    public static CurlingClicks instance;
    //Changing audio on and off sprite
    public Image audioBtn;
    public Sprite[] audioSprites;
    //Background music
    public AudioSource bgMusic;
    //Menu Canvas on startup
    public Canvas menuCanvas;
    //Current open canvas that we use in BackToMenu function to disable it
    private GameObject currentOpenCanvas;
    //Canvas that opens with scale animation in or playerBtn and rulesBtn
    public GameObject playersCanvasPrefab;
    public GameObject rulesCanvasPrefab;
    //Reference to current stone that enables for force, camera etc
    public CurlingStone currentStone;
    //Power bar object
    public GameObject powerStartArea;
    //Power bar image that is a child of background so that it could change it's value progresively while slider object
    //is in background still
    public Image powerImage;
    public Image powerImageMask;
    //Similar to the power bar, curlBar and curlImage is composed out of image background and image in front so that the
    //image could be animated separately without interference
    public GameObject curlStartArea;
    public Image curlImage;
    //Sweep area that enables after shot done
    public GameObject sweepArea;
    private bool sweeping;
    //Camera zoom object for changing between zoom and normal camera view
    public Image zoomBtn;
    //Menu btn to open menu during gameplay
    public GameObject menuBtn;
    //HUD enabled during the game
    public GameObject HUD;
    //Amount that sliced to determine y amount that stone travels
    public float yPower;
    private float yScaled;
    //xAmount is an amount that stone travels over x axis
    public float xDirection;
    //Curl amount that stone has
    public float curlPower;
    private float curlAnimPosition;
    public Animator curlAnimator;
    public bool curlDone;
    //Is tutorial activated or not
    public bool tutorial;
    //Current screen is index that shows screen where player selection is taking place
    //Since we have overflow container i can scroll between all three main container
    //that spawn side by side, and if player is on screen 1 that means he is selecting his skip/player
    //Maximum screens are custom
    public int currentScreen;
    private static float screenSize = 1080f;
    public float maxYDistance = 700f, maxXDistance = 600f, maxXRotation = 30f, maxCurlRotation = 600f;
    //contains 3 containers for country selection, player selection and team information
    public RectTransform playerCards;
    public int maxScreens = 6;
    public bool shouldSwipe;
    private float swipeSpeed = 0.5f;

    //Tangles field that needs to be updated
    public RectTransform progressTangle;

    //Class that holds all the flags, we need this so we can turning off interactiveness on clicked items etc,
    //We add this to all gameobjects named flag that has a button attached to it and Flag tag assigned
    public FlagId[] flags;
    //Array that contains 2 hud flag Icontainers
    public Image[] hudFlags;
    //Flags sprites that contains all flags available in game
    public Sprite[] flagSprites;
    //GameObject that is enabled when player chooses 1 skip, which allows him to continue
    public GameObject continueBtn;
    //Disable parent object if the teamselection phase has passed
    public GameObject menuParent;
    public GameObject teamSelectionParent;
    //Parent object that has resume game screen that shows when we want to resume or start new game
    public GameObject resumeGameParent;
    //Game info screen
    public Canvas gameCanvas;

    //Is audio muted or not
    bool muted;

    //For selecting two players
    //Is first player already selected
    bool firstPlayerHasFlag;
    //First player flag id so when selecting the second player we can disable the first player
    int firstPlayerId;

    void Awake()
    {
        base.Awake();
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Clears the saved game type on every launch, so a 1P or 2P value read by the start
        // buttons only reflects a game set up in this session, unless it is written again before
        // Awake.
        PlayerPrefs.SetString("currentGameType", "none");
        // Copies each flag button's sprite into flagSprites by the same index, so flagSprites must
        // be at least as long as flags and flags[i].id is expected to equal i for the HUD flags to
        // match.
        for (int i = 0; i < flags.Length; i++)
        {
            flagSprites[i] = flags[i].gameObject.GetComponent<Image>().sprite;
        }
    }

    /// <summary>
    /// Handles drags. On StoneThrowArea the meaning depends on curlDone: before it the horizontal
    /// drag sets curl, after it the vertical drag sets power and the horizontal drag sets
    /// direction.
    /// </summary>
    public override void ExtendedUIDrag(GameObject obj, Vector3 amount)
    {
        if (obj.name == "StoneThrowArea")
        {
            if (curlDone)
            {
                //Power control
                yPower += amount.y;
                xDirection += amount.x;
                // Power fill is linear up to maxYDistance and clamps at 1 beyond it; with 700, a
                // drag of 350 fills half the bar. yPower itself is not clamped, so the raw value
                // is passed on to the throw.
                if (yPower < maxYDistance)
                {
                    yScaled = yPower.Remap(0, maxYDistance, 0, 1);
                }
                else
                {
                    yScaled = 1;
                }
                // A net downward drag leaves yPower negative; the fill is held at 0 instead of
                // going below.
                if (yScaled > 0)
                {
                    powerImageMask.fillAmount = yScaled;
                }
                else
                {
                    powerImageMask.fillAmount = 0;
                }

                // Maps direction to a tilt in the reverse sense: with 600 and 30, xDirection 300
                // gives -15 degrees, and values beyond the range keep extrapolating past the
                // limits.
                var angle_Z = xDirection.Remap(-maxXDistance, maxXDistance, maxXRotation, -maxXRotation);
                powerImage.rectTransform.eulerAngles = new Vector3(0, 0, angle_Z);
            }
            else
            {
                //Curl Control
                curlPower += amount.x;
                // Curl is clamped to plus or minus maxCurlRotation, and the animation position is
                // capped at 0.99 rather than 1, which keeps the FillCurl clip from reaching its
                // end frame.
                if (curlPower > maxCurlRotation || curlPower < -maxCurlRotation)
                {
                    if (curlPower > 0)
                    {
                        curlPower = maxCurlRotation;
                    }
                    else
                    {
                        curlPower = -maxCurlRotation;
                    }
                    curlAnimPosition = 0.99f;
                }
                else if (curlPower > 0)
                {
                    // Both signs map to a positive position: with 600, curl 300 or -300 both give
                    // 0.495. Direction is shown by mirroring the image instead.
                    curlAnimPosition = curlPower.Remap(0, maxCurlRotation, 0, 0.99f);
                }
                else
                {
                    curlAnimPosition = curlPower.Remap(0, -maxCurlRotation, 0, 0.99f);
                }
                // Zero curl counts as negative and shows the mirrored image.
                if (curlPower > 0)
                {
                    curlImage.rectTransform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    curlImage.rectTransform.localScale = new Vector3(-1, 1, 1);
                }
                curlAnimator.Play("FillCurl", 0, curlAnimPosition);
            }
        }
        // Sweeping is started on the first horizontal drag faster than 1 unit and stopped when the
        // drag slows to 1 or less, so StartSweeping and StopSweeping are only called on a change
        // of state.
        if (obj == sweepArea)
        {
            if (Mathf.Abs(amount.x) > 1)
            {
                if (tutorial)
                {
                    Tutorial.instance.EnableNextTutorial();
                }
                if (!sweeping)
                {
                    sweeping = true;
                    Brooms.instance.StartSweeping();
                }
                currentStone.DecreaseCurl(amount.x);
            }
            else
            {
                if (sweeping)
                {
                    sweeping = false;
                    Brooms.instance.StopSweeping();
                }
            }
        }
    }

    /// <summary>
    /// Called when a drag ends. Order matters: the tutorial path returns first, then an active
    /// sweep is ended without touching the throw, and only then is curl confirmed or the stone
    /// thrown.
    /// </summary>
    public override void ExtendedStopScrolling()
    {
        if (tutorial)
        {
            CheckTutorialStopScrolling();
            return;
        }
        if (sweeping)
        {
            sweeping = false;
            Brooms.instance.StopSweeping();
            return;
        }
        // In 2-player mode the second player uses the NpcTurn state, so controls work on both
        // turns; in 1-player mode NpcTurn is ignored here.
        if (GameEventHandler.instance.mCurrentState == GameEventHandler.States.Playerturn || ((GameEventHandler.instance.mCurrentState == GameEventHandler.States.NpcTurn) && GameEventHandler.instance.use2Players))
        {
            if (!curlDone)
            {
                CurlIsDone();
            }
            else
            {
                // A throw needs positive power; a release with zero or negative power just
                // discards power and direction and keeps curl, so the player can drag again.
                if (yPower > 0)
                {
                    // Curl variables are reset only after CalculateThrow has read curlPower.
                    currentStone.CalculateThrow(yPower, xDirection, curlPower);
                    Brooms.instance.EnableBrooms(currentStone.transform);
                    EnableSweepArea();
                    DisablePlayerControls();
                    GameEventHandler.instance.ChangeState(GameEventHandler.States.StoneThrown);
                    resetCurlVariables();
                }
                ResetPowerVariables();
            }
        }
    }
    /// <summary>
    /// In the tutorial a release only advances the tutorial step; no stone is thrown here.
    /// </summary>
    private void CheckTutorialStopScrolling()
    {
        if (sweeping)
        {
            sweeping = false;
            Brooms.instance.StopSweeping();
        }
        // A curl release without any curl movement falls to the else branch, which, with yPower at
        // 0, only resets power.
        if (!curlDone && Mathf.Abs(curlPower) > 0)
        {
            Tutorial.instance.EnableNextTutorial();
        }
        else
        {
            if (yPower > 0)
            {
                Tutorial.instance.EnableNextTutorial();
            }
            ResetPowerVariables();
        }
    }
    private void ResetPowerVariables()
    {
        yPower = 0;
        xDirection = 0;
    }
    /// <summary>
    /// Replays FillCurl at position 0 so the curl bar shows empty again.
    /// </summary>
    private void resetCurlVariables()
    {
        curlPower = 0;
        curlAnimPosition = 0;
        curlAnimator.Play("FillCurl", 0, curlAnimPosition);
    }

    /// <summary>
    /// Restores every flag to full opacity and clickable, and clears the first-player pick so
    /// 2-player selection starts from the first player.
    /// </summary>
    private void OpenTeamSelectionScreen()
    {
        for (int i = 0; i < flags.Length; i++)
        {
            flags[i].SetTransparacyBack();
            flags[i].gameObject.GetComponent<Button>().enabled = true;
        }
        menuParent.SetActive(false);
        firstPlayerHasFlag = false;
        teamSelectionParent.SetActive(true);
    }

    private void OpenResumeGameScreen()
    {
        menuParent.SetActive(false);
        resumeGameParent.SetActive(true);
    }

    private void HideCurrentPlayerControls()
    {
        if (!curlDone)
        {
            curlImage.gameObject.SetActive(false);
        }
        else
        {
            powerImage.gameObject.SetActive(false);
        }
        // The start area is always hidden, but only the bar of the current phase is; curlDone
        // picks curl or power.
        powerStartArea.SetActive(false);
    }
    public void ShowCurrentPlayerControls()
    {
        if (!curlDone)
        {
            curlImage.gameObject.SetActive(true);
        }
        else
        {
            powerImage.gameObject.SetActive(true);
        }
        powerStartArea.SetActive(true);
    }

    //Mute or Unmute audio
    private void MuteAudio()
    {
        if (muted)
        {
            muted = false;
            AudioListener.pause = false;
            audioBtn.sprite = audioSprites[0];
        }
        else
        {
            muted = true;
            AudioListener.pause = true;
            audioBtn.sprite = audioSprites[1];
        }
    }
    //Back to menu function
    private void BackToMenu()
    {
        // Pauses game time while the menu is open; EnableHUD sets it back to 1.
        Time.timeScale = 0;
        bgMusic.Pause();
        SoundManager.instance.StopCheer();
        continueBtn.SetActive(false);
        menuParent.SetActive(true);
        teamSelectionParent.SetActive(false);
        CameraFollowScript.instance.ResetCamera();
    }

    //Set flags in 1 player mode
    private void SetFlagStates1P(GameObject clickedObj)
    {
        int chosenIndex = clickedObj.GetComponent<FlagId>().id;
        int diffIndex = UnityEngine.Random.Range(0, flags.Length);
        if (diffIndex == chosenIndex)
        {
            if (diffIndex > 0)
            {
                diffIndex--;
            }
            else
            {
                diffIndex++;
            }
        }
        for (int i = 0; i < flags.Length; i++)
        {
            if (i != chosenIndex)
            {
                flags[i].SetTransparacy();
                flags[i].gameObject.GetComponent<Button>().enabled = true;
            }
            if (i == chosenIndex)
            {
                // hudFlags[0] holds the player flag and hudFlags[1] the opponent.
                hudFlags[0].sprite = flagSprites[i];
                flags[i].SetTransparacyBack();
                flags[i].gameObject.GetComponent<Button>().enabled = false;
            }
            if (i == diffIndex)
            {
                hudFlags[1].sprite = flagSprites[i];
            }
        }
        string playerCountry = flags[chosenIndex].countryName;
        string npcCountry = flags[diffIndex].countryName;
        PlayerPrefs.SetString("playerCountry", playerCountry);
        PlayerPrefs.SetString("npcCountry", npcCountry);
        continueBtn.SetActive(true);
    }

    //Set flags in 2 player mode
    private void SetFlagStates2P(GameObject clickedObj)
    {
        if (!firstPlayerHasFlag)
        {
            int chosenIndex = clickedObj.GetComponent<FlagId>().id;
            firstPlayerId = chosenIndex;
            for (int i = 0; i < flags.Length; i++)
            {
                if (i != chosenIndex)
                {
                    flags[i].SetTransparacy();
                    flags[i].gameObject.GetComponent<Button>().enabled = true;
                }
                if (i == chosenIndex)
                {
                    hudFlags[1].sprite = flagSprites[i];
                    flags[i].SetTransparacyBack();
                    flags[i].gameObject.GetComponent<Button>().enabled = false;
                }
            }
            string npcCountry = flags[chosenIndex].countryName;
            PlayerPrefs.SetString("npcCountry", npcCountry);
            continueBtn.SetActive(true);
        }
        else
        {
            int chosenIndex = clickedObj.GetComponent<FlagId>().id;
            for (int i = 0; i < flags.Length; i++)
            {
                if (i != chosenIndex)
                {
                    flags[i].SetTransparacy();
                    flags[i].gameObject.GetComponent<Button>().enabled = true;
                }
                if (i == chosenIndex)
                {
                    hudFlags[0].sprite = flagSprites[i];
                    flags[i].SetTransparacyBack();
                    flags[i].gameObject.GetComponent<Button>().enabled = false;
                }
            }
            // Keeps the first player's flag unclickable, since the loop above re-enabled every
            // other flag.
            flags[firstPlayerId].gameObject.GetComponent<Button>().enabled = false;
            string playerCountry = flags[chosenIndex].countryName;
            PlayerPrefs.SetString("playerCountry", playerCountry);
            continueBtn.SetActive(true);
        }
    }

    private void SetGameType(string type)
    {
        PlayerPrefs.SetString("currentGameType", type);
    }

    //Function that changes different states of button clicks etc.
    public override void ExtendedClicks(GameObject clickedObj)
    {
        if (clickedObj != null)
        {
            //Selecting two different flags
            if (clickedObj.CompareTag("Flag"))
            {
                if (!GameEventHandler.instance.use2Players)
                {
                    SetFlagStates1P(clickedObj);
                }
                else
                {
                    SetFlagStates2P(clickedObj);
                }
            }

            //AudioBtn
            switch (clickedObj.name)
            {
                case "muteBtn":
                    {
                        MuteAudio();
                        break;
                    }
                //StartGame with 1 player
                case "StartBtn":
                    bgMusic.Play();
                    GameEventHandler.instance.use2Players = false;
                    DisableHUD();
                    // A saved game of the same type offers resume; a saved game of the other type
                    // is reset and replaced with a new team selection.
                    if (PlayerPrefs.GetString("currentGameType", "none") == "1P")
                    {
                        OpenResumeGameScreen();
                    }
                    else if (PlayerPrefs.GetString("currentGameType", "none") == "2P")
                    {
                        GameEventHandler.instance.ChangeState(GameEventHandler.States.Tutorial);
                        GameEventHandler.instance.ResetGame();
                        SetGameType("none");
                        OpenTeamSelectionScreen();
                    }
                    else
                    {
                        OpenTeamSelectionScreen();
                    }
                    break;
                //StartGame with 2 player
                case "StartBtn2":
                    bgMusic.Play();
                    GameEventHandler.instance.use2Players = true;
                    DisableHUD();
                    if (PlayerPrefs.GetString("currentGameType", "none") == "2P")
                    {
                        OpenResumeGameScreen();
                    }
                    else if (PlayerPrefs.GetString("currentGameType", "none") == "1P")
                    {
                        GameEventHandler.instance.ChangeState(GameEventHandler.States.Tutorial);
                        GameEventHandler.instance.ResetGame();
                        SetGameType("none");
                        OpenTeamSelectionScreen();
                    }
                    else
                    {
                        OpenTeamSelectionScreen();
                    }
                    break;
                //Reset tutorial, which means delete all the player prefs
                case "ResetTutorial":
                    GameEventHandler.instance.ChangeState(GameEventHandler.States.Tutorial);
                    GameEventHandler.instance.ResetGame();
                    // Deletes every saved preference, including the saved game type and countries,
                    // not just tutorial progress.
                    PlayerPrefs.DeleteAll();
                    GameEventHandler.instance.use2Players = false;
                    OpenTeamSelectionScreen();
                    break;
                case "ErrorBtn":
                    clickedObj.transform.parent.gameObject.SetActive(false);
                    GameEventHandler.instance.ChangeState(GameEventHandler.States.CalculateTurn);
                    break;
                case "ScoreboardBtn":
                    clickedObj.SetActive(false);
                    GameEventHandler.instance.ChangeState(GameEventHandler.States.Initiliaze);
                    break;
                //Back to menu
                case "MenuBtn":
                    BackToMenu();
                    break;
                case "PlayersBtn":
                    {
                        currentOpenCanvas = playersCanvasPrefab;
                        currentOpenCanvas.SetActive(true);
                    }
                    break;
                case "RulesBtn":
                    {
                        currentOpenCanvas = rulesCanvasPrefab;
                        currentOpenCanvas.SetActive(true);
                    }
                    break;
                case "CloseBtn":
                    {
                        // Assumes PlayersBtn or RulesBtn ran before; otherwise currentOpenCanvas
                        // is null.
                        currentOpenCanvas.SetActive(false);
                    }
                    break;
                //self explanatory
                case "BackToMenuBtn":
                    BackToMenu();
                    break;
                //Continue button that selects skip
                case "ContinueBtn":
                    // In 2-player mode the first Continue only locks the first player's flag, dims
                    // it and hides the button; the second Continue saves the game type and starts
                    // the game.
                    if (GameEventHandler.instance.use2Players && !firstPlayerHasFlag)
                    {
                        firstPlayerHasFlag = true;
                        clickedObj.SetActive(false);
                        for (int i = 0; i < flags.Length; i++)
                        {
                            flags[i].SetTransparacyBack();
                            if (i == firstPlayerId)
                            {
                                flags[i].SetTransparacy();
                                flags[i].gameObject.GetComponent<Button>().enabled = false;
                            }
                        }
                    }
                    else
                    {
                        if (GameEventHandler.instance.use2Players)
                        {
                            SetGameType("2P");
                        }
                        else
                        {
                            SetGameType("1P");
                        }
                        GameEventHandler.instance.StartGame();
                        teamSelectionParent.SetActive(false);
                        gameCanvas.enabled = true;
                    }
                    break;
                //Starts curling, pass curl and power bar etc.
                case "StoneThrowArea":
                    // A tap on the throw area confirms curl as is. In the tutorial that step is
                    // left to the drag release.
                    if (!curlDone && !tutorial)
                    {
                        CurlIsDone();
                    }
                    break;
                //Toggle function for camera, zoom or follow
                case "ZoomBtn":
                    // Controls are hidden before the zoom toggle; they are shown again through
                    // ShowCurrentPlayerControls.
                    HideCurrentPlayerControls();
                    CameraFollowScript.instance.CheckZoomState();
                    break;
                //Next function for tutorial, tutorial is also composed out of several scenes mixed into one with own class
                //managing their functions
                case "NextTutorialBtn":
                    Tutorial.instance.NextTutorial();
                    break;
                //Skip tutorial function
                case "SkipTutorialBtn":
                    Tutorial.instance.DisableTutorial();
                    break;
                //Play again after game has finished, returns hud down and resets score etc.
                case "PlayAgainBtn":
                    // Slides the HUD to y -154 in 0.1 s.
                    HUD.GetComponent<RectTransform>().DOAnchorPosY(-154f, 0.1f);
                    GameEventHandler.instance.finalScoreBoardMessage.SetActive(false);
                    GameEventHandler.instance.ResetGame();
                    SetGameType(GameEventHandler.instance.use2Players ? "2P" : "1P");
                    GameEventHandler.instance.ChangeState(GameEventHandler.States.Initiliaze);
                    break;
                case "ExitGameBtn":
                    GameEventHandler.instance.ResetGame();
                    BackToMenu();
                    break;
                case "StartOverBtn":
                    SetGameType("none");
                    GameEventHandler.instance.ChangeState(GameEventHandler.States.Tutorial);
                    GameEventHandler.instance.ResetGame();
                    OpenTeamSelectionScreen();
                    DisableHUD();
                    resumeGameParent.SetActive(false);
                    break;
                case "ContinueGameBtn":
                    EnableHUD();
                    resumeGameParent.SetActive(false);
                    break;
                case "ComputerStartsBtn":
                    GameEventHandler.instance.computerStartMessage.SetActive(false);
                    GameEventHandler.instance.ChangeState(GameEventHandler.States.Initiliaze);
                    break;
                case "EndOverBtn":
                    GameEventHandler.instance.scoreBoardMessage.SetActive(false);
                    GameEventHandler.instance.ChangeState(GameEventHandler.States.Initiliaze);
                    break;
            }
        }
    }

    //Curl is done so we enable power function
    public void CurlIsDone()
    {
        curlDone = true;
        curlImage.gameObject.SetActive(false);
        EnablePowerControls();
    }

    //Enables curl function
    public void EnableCurlControls()
    {
        curlImage.gameObject.SetActive(true);
        powerStartArea.gameObject.SetActive(true);
    }

    //enables powerfunction
    public void EnablePowerControls()
    {
        // The tilt and fill are reset so every power phase starts straight and empty.
        powerImage.gameObject.SetActive(true);
        powerImage.rectTransform.eulerAngles = new Vector3(0, 0, 0);
        powerImageMask.fillAmount = 0;
    }

    //Disables during stone simulation to not mess up the simulation
    public void DisablePlayerControls()
    {
        // Clearing curlDone makes the next drag on StoneThrowArea set curl again.
        curlDone = false;
        powerImage.gameObject.SetActive(false);
        curlImage.gameObject.SetActive(false);
        powerStartArea.gameObject.SetActive(false);
        curlStartArea.gameObject.SetActive(false);
    }

    //Enable sweeping on stone if it has positive velocity, can be changed
    public void EnableSweepArea()
    {
        sweepArea.SetActive(true);
    }

    //Disable sweeping after simulation etc.
    public void DisableSweepArea()
    {
        sweepArea.SetActive(false);
    }

    //Disables camera zoom button animation
    public void DisableCameraZoomElement()
    {
        zoomBtn.rectTransform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutQuad);
    }
    //Disables without animation
    public void DisableCameraZoomElementWithoutAnimation()
    {
        zoomBtn.rectTransform.localScale = Vector3.zero;
    }
    //Enables camera zoom button animation
    public void EnableCameraZoomElement()
    {
        zoomBtn.rectTransform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutQuad);
    }

    //Reset game after game is finished
    public void ResetGame()
    {
        DisableSweepArea();
        DisablePlayerControls();
        curlDone = false;
        resetCurlVariables();
        ResetPowerVariables();
    }

    //Enable HUD during gameplay
    public void EnableHUD()
    {
        Time.timeScale = 1.0f;
        HUD.SetActive(true);
        zoomBtn.gameObject.SetActive(true);
        audioBtn.gameObject.SetActive(true);
        menuBtn.SetActive(true);
    }

    //Disable during tutorial to give more screen space
    public void DisableHUD()
    {
        HUD.SetActive(false);
        zoomBtn.gameObject.SetActive(false);
        audioBtn.gameObject.SetActive(false);
        menuBtn.SetActive(false);
    }

    //Event happens only when user clicks and drags the screen in player selection phase, since using onclicks are not possible
    //we have to calculate screen size and move card with RectTransform to a certain distance, we used "if" statement so that
    //it doesn't trigger on each scroll, but rather leave it to player to scroll more if distance has been travelled
    public override void ExtendedSideScrolling(GameObject obj, float scrollAmount)
    {
        // Moves the cards with the finger and arms the swipe; the release then snaps to a screen
        // through the swipe callbacks.
        if (obj.name == "PlayerScrollRect")
        {
            shouldSwipe = true;
            playerCards.anchoredPosition = new Vector2(playerCards.anchoredPosition.x + scrollAmount, playerCards.anchoredPosition.y);
        }
    }
    //This event triggers after right/left swipe only, if the distance has not been travelled back to current screen we move card back with animations
    public override void SwipeBack()
    {
        if (shouldSwipe)
        {
            // Snaps back to the current screen's x, which is -1080 per screen index.
            // SetUpdate(true) keeps the tweens running while Time.timeScale is 0 in the menu.
            playerCards.DOLocalMoveX(screenSize * -currentScreen, swipeSpeed).SetUpdate(true).SetEase(Ease.OutQuad).OnComplete(DisableSwipe);
        }
    }
    //Left swipe
    public override void SwipeRight()
    {
        if (shouldSwipe)
        {
            PrevScreen();
        }
    }
    //Right swipe
    public override void SwipeLeft()
    {
        if (shouldSwipe)
        {
            NextScreen();
        }
    }

    //Next screen multiplies with -screensize since we animate to left right, if we animate to right we do the opposite
    private void NextScreen()
    {
        // At the last screen the index stays put and the cards only snap back; valid indices run
        // from 0 to maxScreens - 1.
        if (currentScreen < maxScreens - 1)
        {
            currentScreen++;
            playerCards.DOLocalMoveX(screenSize * -currentScreen, swipeSpeed).SetUpdate(true).SetEase(Ease.OutQuad).OnComplete(DisableSwipe);
            // The progress marker moves one of its own widths per screen, so screen 2 puts it at
            // twice its width.
            progressTangle.DOAnchorPosX(progressTangle.rect.width * currentScreen, swipeSpeed).SetUpdate(true).SetEase(Ease.InOutQuad);
        }
        else
        {
            playerCards.DOLocalMoveX(screenSize * -currentScreen, swipeSpeed).SetUpdate(true).SetEase(Ease.OutQuad).OnComplete(DisableSwipe);
        }
    }
    //Prev screen, multiplies with -screensize since we animate left-right
    private void PrevScreen()
    {
        if (currentScreen > 0)
        {
            currentScreen--;
            playerCards.DOLocalMoveX(screenSize * -currentScreen, swipeSpeed).SetUpdate(true).SetEase(Ease.OutQuad).OnComplete(DisableSwipe);
            progressTangle.DOAnchorPosX(progressTangle.rect.width * currentScreen, swipeSpeed).SetUpdate(true).SetEase(Ease.InOutQuad);
        }
        else
        {
            playerCards.DOLocalMoveX(screenSize * -currentScreen, swipeSpeed).SetUpdate(true).SetEase(Ease.OutQuad).OnComplete(DisableSwipe);
        }
    }

    //setting off swipe to false after we do the swipe animation
    private void DisableSwipe()
    {
        // Runs on tween completion, so swipes after the snap need a new drag before they act.
        shouldSwipe = false;
    }
}
