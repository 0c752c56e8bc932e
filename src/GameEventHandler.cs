/*
 * Runs a curling match as a state machine: ChangeState stores the new state and at once runs its
 * handler, so a chain of transitions completes inside one call. Each turn places a stone and lets
 * it be thrown; Update then waits until all stones stop, and TurnOver judges the throw. Whose turn
 * it is follows from the two stone counts and playerStarts. CalculateTurn raises a count as each
 * turn begins, so during a throw playerTurn() already names the next thrower. After eight stones a
 * side, an end is scored by the closest stones in the house, and after four ends the totals
 * decide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameEventHandler : MonoBehaviour
{
    [Header("General")]
    public bool use2Players;
    public int playerStoneAmount;
    public int npcStoneAmount;

    /// <summary>
    /// These are the stones per side per end, the ends per game, and the total stones thrown before
    /// knocking out an opponent's guard is allowed.
    /// </summary>
    int maxStones = 8;
    int maxEnds = 4;
    int maxTurnsBeforeTakeOut = 4;
    /// <summary>
    /// Zero-based index of the end in play, raised when an end finishes.
    /// </summary>
    public int currentEnd = 0;

    public GameObject stonePrefab;
    public Transform initialStonePosition;
    public Transform goal;
    public Text distanceText;
    public Image turnImage;
    /// <summary>
    /// The side that scored the last end, or the player on a tie, throws first in the next end. It
    /// starts false, so the second side opens the first end.
    /// </summary>
    bool playerStarts = false;

    [Header("ScoreBoard")]
    public RectTransform scoreBoard;

    public GameObject scoreBoardMessage;
    public Text scoreBoardMessageCopy;
    public Text scoreBoardMessageHeader;

    public GameObject finalScoreBoardMessage;
    public Text finalScoreBoardHeader;
    public Text finalScoreBoardCopy;

    public Text[] endsText;
    public Text[] p1Scores;
    public Text[] p2Scores;

    public StoneUI[] playerStoneImages;
    public StoneUI[] npcStoneImages;

    public Color currentEndColor;

    public GameObject computerStartMessage;

    [Header("Error")]
    public Text errorHeader;
    public Text errorCopy;
    // Stone hits border
    [HideInInspector]
    public bool OutOfBounds;
    /// <summary>
    /// These three flags are set during a throw, read and cleared at turn over, and cleared again
    /// when a turn starts.
    /// </summary>
    bool illegalMove;
    [HideInInspector]
    public bool notFarEnough;


    /// <summary>
    /// Holds the stones in play this end in placement order; the last entry is the stone being
    /// thrown.
    /// </summary>
    [HideInInspector]
    public List<CurlingStone> curlingStones = new List<CurlingStone>();
    List<float> playerDistances = new List<float>();
    List<float> npcDistances = new List<float>();

    /// <summary>
    /// Each list gets one entry per finished end, and the side that did not score gets 0.
    /// </summary>
    List<int> playerScores = new List<int>();
    List<int> npcScores = new List<int>();

    // States
    public enum States
    {
        Tutorial,
        ComputerStartMessage,
        Initiliaze,
        Playerturn,
        NpcTurn,
        StoneThrown,
        TurnOver,
        CalculateTurn,
        IlligalMove,
        EndIsDone,
        ShowScoreBoard,
        GameIsDone
    }
    public States mCurrentState;

    // Singleton
    public static GameEventHandler instance = null;

    /// <summary>
    /// Equal counts go to the side that starts the end, and the other side throws while it is one
    /// behind. With playerStarts true the order is 0-0 player, 1-0 computer, 1-1 player. With it
    /// false the roles swap, so 0-0 is the computer's turn.
    /// </summary>
    public bool playerTurn()
    {
        if (playerStarts)
        {
            if (playerStoneAmount <= npcStoneAmount)
            {
                return true;
            }
            return false;
        }
        else
        {
            if (npcStoneAmount <= playerStoneAmount)
            {
                return false;
            }
            return true;
        }
    }

    public bool TakeOutIsAllowed()
    {
        // Counts are raised before each throw, so take-outs are allowed from the fifth stone of an
        // end; during the first four, two per side, they are not.
        if (playerStoneAmount + npcStoneAmount > maxTurnsBeforeTakeOut)
        {
            return true;
        }
        return false;
    }

    private void Awake()
    {
        // Only 1 Singleton can exist
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    public void StartGame()
    {
        Time.timeScale = 1;
        // Set directly rather than through ChangeState, since CheckState has no case for this
        // state.
        mCurrentState = States.Tutorial;
        CurlingClicks.instance.tutorial = true;
        Tutorial.instance.StartTutorial();
        PlaceTutorialStone();
    }

    // Tutorial was finished
    public void TutorialFinished()
    {
        // The tutorial stone is expected at index 0 of the list.
        Destroy(curlingStones[0].gameObject);
        curlingStones.Clear();

        if (use2Players)
        {
            ChangeState(States.Initiliaze);
        }
        else
        {
            ChangeState(States.ComputerStartMessage);
        }

    }

    void CheckState()
    {
        switch (mCurrentState)
        {
            case States.ComputerStartMessage:
                computerStartMessage.SetActive(true);
                break;
            case States.Initiliaze:
                CurlingClicks.instance.EnableHUD();
                PlayCheerAudio();
                PlaceStone();
                SetEndText();
                CalculateTurn();
                break;
            case States.TurnOver:
                CheckTurnOverState();
                Brooms.instance.DisableBrooms();
                break;
            case States.StoneThrown:
                CurlingClicks.instance.DisableCameraZoomElement();
                FadeStoneImage();
                break;
            case States.CalculateTurn:
                CalculateTurn();
                break;
            case States.Playerturn:
                CurlingClicks.instance.EnableCurlControls();
                break;
            case States.NpcTurn:
                // In two-player mode the second player gets the controls. Against the computer,
                // the stone is thrown automatically after a short delay.
                if (use2Players)
                {
                    CurlingClicks.instance.EnableCurlControls();
                }
                else
                {
                    CurlingClicks.instance.DisableCameraZoomElementWithoutAnimation();
                    StartCoroutine(ThrowNpcStoneWithDelay());
                }
                break;
            case States.EndIsDone:
                CalculateEndTurn();
                break;
            case States.ShowScoreBoard:
                CalculateRoundWinner();
                ShowScoreBoard();
                ShowScoreBoardMessage();
                ResetRound();
                break;
            case States.GameIsDone:
                CalculateRoundWinner();
                ShowFinalScoreBoard();
                break;
            case States.IlligalMove:
                IllegalMove();
                break;
        }
    }

    void CheckTurnOverState()
    {
        CurlingClicks.instance.DisableSweepArea();

        if (maxTurnsReached())
        {
            ChangeState(States.EndIsDone);
        }
        else
        {
            // The next stone is placed before any message is shown. Every stone's position, the
            // new one included, is then saved so that an illegal take-out on the next throw can be
            // undone.
            PlaceStone();
            GetAllStonePositions();
            // In two-player mode, or after the player has thrown against the computer, error
            // messages are shown and the player closes them to continue. After the computer's
            // throw, play goes straight on.
            if (use2Players || playerTurn() == false)
            {
                if (OutOfBounds)
                {
                    SetStoneImageState(false);
                    ShowOutOfBoundsMessage();
                    OutOfBounds = false;
                }
                else if (illegalMove)
                {
                    illegalMove = false;
                    SetStoneImageState(false);
                    ShowFreeGuardZoneRule();
                }
                else if (notFarEnough)
                {
                    notFarEnough = false;
                    SetStoneImageState(false);
                    ShowNotFarEnoughMessage();
                }
                else
                {
                    SetStoneImageState(true);
                    CalculateTurn();
                }
            }
            else
            {
                if (OutOfBounds)
                {
                    SetStoneImageState(false);
                    OutOfBounds = false;
                }
                else if (illegalMove)
                {
                    illegalMove = false;
                    SetStoneImageState(false);
                }
                else if (notFarEnough)
                {
                    notFarEnough = false;
                    SetStoneImageState(false);
                }
                else
                {
                    SetStoneImageState(true);
                }
                CalculateTurn();
            }
        }
    }

    void SetStoneImageState(bool goodThrow)
    {
        // Marks the image of the stone just thrown. The thrower is the side playerTurn() does not
        // name, and that side's count minus one is the stone's index, so a player's third stone is
        // image 2.
        if (goodThrow)
        {
            if (playerTurn() == false)
            {
                if (playerStoneAmount > 0)
                {
                    playerStoneImages[playerStoneAmount - 1].GoodTurn();
                }
            }
            else
            {
                if (npcStoneAmount > 0)
                {
                    npcStoneImages[npcStoneAmount - 1].GoodTurn();
                }
            }
        }
        else
        {
            if (playerTurn() == false)
            {
                if (playerStoneAmount > 0)
                {
                    playerStoneImages[playerStoneAmount - 1].BadTurn();
                }
            }
            else
            {
                if (npcStoneAmount > 0)
                {
                    npcStoneImages[npcStoneAmount - 1].BadTurn();
                }
            }
        }
    }

    public void ChangeState(States thisState)
    {
        mCurrentState = thisState;
        CheckState();
    }

    IEnumerator ThrowNpcStoneWithDelay()
    {
        // WaitForSeconds uses scaled time. By the time it ends, CalculateTurn has already raised
        // the computer's count, and the stone thrown is the one PlaceStone handed to
        // CurlingClicks.
        yield return new WaitForSeconds(0.5f);
        CurlingClicks.instance.currentStone.CalculateRandomThrow();
        ChangeState(States.StoneThrown);
    }

    void ResetErrorMessages()
    {
        OutOfBounds = false;
        illegalMove = false;
        notFarEnough = false;
    }

    void CalculateTurn()
    {
        ResetErrorMessages();
        // ChangeState runs the turn's handler before the count is raised, so the Playerturn and
        // NpcTurn handlers still see the old counts.
        if (playerTurn())
        {
            CurlingClicks.instance.EnableCameraZoomElement();
            ChangeState(States.Playerturn);
            playerStoneAmount++;
            // Slides the turn marker to the player's slot; -4 below marks the other side.
            turnImage.rectTransform.DOAnchorPosY(-80, 0.5f).SetEase(Ease.InOutQuad);
        }
        else
        {
            if (use2Players)
            {
                CurlingClicks.instance.EnableCameraZoomElement();
            }
            ChangeState(States.NpcTurn);
            npcStoneAmount++;
            turnImage.rectTransform.DOAnchorPosY(-4, 0.5f).SetEase(Ease.InOutQuad);
        }
    }

    void FadeStoneImage()
    {
        // The thrower's count already includes this stone, so its image index is that count minus
        // one.
        if (playerTurn() == false)
        {
            playerStoneImages[playerStoneAmount - 1].FadeStoneImage();
        }
        else
        {
            npcStoneImages[npcStoneAmount - 1].FadeStoneImage();
        }
    }

    void CalculateLatestDistanceToGoal()
    {
        // Rounds to one decimal: 2.347 becomes 23.47, then 23, then 2.3.
        float distance = Mathf.Round(curlingStones[curlingStones.Count - 1].CalculateDistanceToGoal(goal) * 10) / 10;
        distanceText.transform.parent.gameObject.SetActive(true);
        distanceText.text = "Distance to house center is:\n" + distance + " meter";
    }

    void ShowOutOfBoundsMessage()
    {
        errorCopy.transform.parent.gameObject.SetActive(true);
        errorCopy.text = "Dude.. That wasn’t supposed to happen. Please keep in the lane next time.";
        errorHeader.text = "out of the lane";
    }

    void ShowNotFarEnoughMessage()
    {
        errorCopy.transform.parent.gameObject.SetActive(true);
        errorCopy.text = "Seriously! That wasn’t even close. Next time throw harder!";
        errorHeader.text = "throw harder";
    }

    void ShowFreeGuardZoneRule()
    {
        errorCopy.transform.parent.gameObject.SetActive(true);
        errorCopy.text = "That’s a good thing! Just not in the first \ntwo throws..";
        errorHeader.text = "Oops. You hit the guards.";
    }

    void PlaceStone()
    {
        // Only the newest stone keeps isLatestStone, which CurlingStone checks before adding
        // collision pushes and when a stone leaves the lane.
        if (curlingStones.Count >= 1)
        {
            curlingStones[curlingStones.Count - 1].isLatestStone = false;
        }
        GameObject thisStone = Instantiate(stonePrefab, initialStonePosition.position, Quaternion.identity);

        CurlingStone curlingStone = thisStone.GetComponent<CurlingStone>();
        curlingStones.Add(curlingStone);

        CurlingClicks.instance.currentStone = curlingStone;
        CameraFollowScript.instance.target = curlingStone.transform;
        CameraFollowScript.instance.ReceivedNewTarget();

        // Named by the total stones thrown so far, which is what RemoveCurlingStone matches on: at
        // counts 3 and 2 the new stone is Stone5.
        thisStone.name = "Stone" + (playerStoneAmount + npcStoneAmount);

        // This runs before CalculateTurn raises a count, so playerTurn() names the side about to
        // throw this stone.
        if (playerTurn())
        {
            curlingStone.isPlayerStone = true;
            thisStone.tag = "PlayerStone";
        }
        else
        {
            curlingStone.isPlayerStone = false;
            thisStone.tag = "NPCStone";
        }

        curlingStone.SetStoneColor();
        curlingStone.isLatestStone = true;
    }

    private void Update()
    {
        if (mCurrentState == States.StoneThrown)
        {
            // Legality is checked before TurnOver, so a short stone is removed before the next
            // stone is placed.
            if (StonesMoving() == false)
            {
                if (curlingStones.Count >= 1)
                {
                    curlingStones[curlingStones.Count - 1].CheckIfStoneIsLegal();
                }

                ChangeState(States.TurnOver);
            }
        }
    }

    bool maxTurnsReached()
    {
        if (npcStoneAmount == maxStones && playerStoneAmount == maxStones)
        {
            return true;
        }

        return false;
    }

    bool maxEndsReached()
    {
        if (currentEnd == maxEnds)
        {
            return true;
        }

        return false;
    }

    void CalculateEndTurn()
    {
        // Raised first, so the finished end's scores sit at index currentEnd-1 and SetEndText
        // highlights the next end.
        currentEnd++;
        SetEndText();

        if (maxEndsReached())
        {
            ChangeState(States.GameIsDone);
        }
        else
        {
            ChangeState(States.ShowScoreBoard);
        }
    }

    void SetEndText()
    {
        for (int i = 0; i < endsText.Length; i++)
        {
            endsText[i].color = Color.white;
        }
        // Highlights the end in play. At currentEnd 4 no entry is highlighted, and the array needs
        // at least four entries.
        if (currentEnd <= 3)
        {
            endsText[currentEnd].color = currentEndColor;
        }
    }

    bool StonesMoving()
    {
        // A thrown stone still at 0.01 or faster counts as moving. Below that, any stone with a
        // speed above zero keeps the wait going, so the turn ends only when every stone reports
        // zero velocity. An empty list counts as stopped.
        if (curlingStones.Count > 0)
        {
            if (curlingStones[curlingStones.Count - 1].CurrentVelocity() < 0.01f)
            {
                for (int i = 0; i < curlingStones.Count; i++)
                {
                    if (curlingStones[i].CurrentVelocity() > 0)
                    {
                        return true;
                    }

                    if (i == curlingStones.Count - 1)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return true;
            }
        }
        else
        {
            return false;
        }

        return false;
    }

    public void RemoveCurlingStone(GameObject thisStone)
    {
        // Matches by GameObject name. Destroy takes effect at the end of the frame, so the object
        // still exists until then.
        for (int i = 0; i < curlingStones.Count; i++)
        {
            if (curlingStones[i].name == thisStone.name)
            {
                curlingStones.RemoveAt(i);
                Destroy(thisStone);
            }
        }
    }

    void CalculateRoundWinner()
    {
        if (use2Players)
        {
            PlayCheerAudio();
        }

        // Only stones inside the house trigger at this moment count, and a side with none gets
        // 9999 from GetShortestDistance.
        AddAllDistances();

        float player1ShortestDistance = GetShortestDistance(playerDistances);
        float player2ShortestDistance = GetShortestDistance(npcDistances);

        // The side with the closest stone scores one point per stone closer than the other side's
        // best. For example, player stones at 0.5, 1.2 and 2.0 against computer stones at 0.9 and
        // 1.5 give the player 1 point and the computer 0.
        if (player1ShortestDistance < player2ShortestDistance)
        {
            if (!use2Players)
            {
                PlayCheerAudio();
            }

            playerStarts = true;
            playerScores.Add(CalculateScore(playerDistances, player2ShortestDistance));
            npcScores.Add(0);
        }
        else if (player1ShortestDistance > player2ShortestDistance)
        {
            playerStarts = false;
            npcScores.Add(CalculateScore(npcDistances, player1ShortestDistance));
            playerScores.Add(0);
        }
        else
        {
            if (!use2Players)
            {
                PlayCheerAudio();
            }

            // A tie, including no stones in the house, gives the player 0 points, since only
            // strictly closer stones count, and the player starts the next end.
            playerStarts = true;
            playerScores.Add(CalculateScore(playerDistances, player2ShortestDistance));
            npcScores.Add(0);
        }
    }

    void ShowScoreBoard()
    {
        // Fills one column per finished end, and index 4 holds the total, so the arrays need five
        // entries.
        for (int i = 0; i < currentEnd; i++)
        {
            p1Scores[i].text = playerScores[i].ToString();
            p2Scores[i].text = npcScores[i].ToString();
        }

        p1Scores[4].text = CountScoresTogetherToString(playerScores);
        p2Scores[4].text = CountScoresTogetherToString(npcScores);
    }

    void ShowScoreBoardMessage()
    {
        scoreBoardMessage.SetActive(true);

        string message;
        string copy;

        // Reads the end just finished. The losing side always has 0 there, which is why the header
        // prints the score against 0.
        int endScorePlayer = playerScores[currentEnd - 1];
        int endScoreNpc = npcScores[currentEnd - 1];

        if (endScorePlayer > endScoreNpc)
        {
            // Country names come from PlayerPrefs, and a missing key gives an empty string.
            message = PlayerPrefs.GetString("playerCountry") + " won THIS END\nWITH " + endScorePlayer + " - 0";
            copy = PlayerPrefs.GetString("playerCountry");
            copy += " won this end. Who is going to win the game?";
        }
        else if (endScorePlayer < endScoreNpc)
        {
            message = PlayerPrefs.GetString("npcCountry") + " won THIS END\nWITH " + endScoreNpc + " - 0";
            copy = PlayerPrefs.GetString("npcCountry");
            copy += " won this end. Who is going to win the game?";
        }
        else
        {
            message = "it’s a draw";
            copy = "Really? Do you need bowling edges?";
        }

        scoreBoardMessageHeader.text = message;
        scoreBoardMessageCopy.text = copy;
    }

    void ShowFinalScoreBoard()
    {
        ShowScoreBoard();

        scoreBoard.DOAnchorPosY(-480, 0.5f);

        finalScoreBoardMessage.SetActive(true);

        CurlingClicks.instance.HUD.SetActive(true);
        CurlingClicks.instance.zoomBtn.gameObject.SetActive(false);
        CurlingClicks.instance.audioBtn.gameObject.SetActive(false);
        CurlingClicks.instance.menuBtn.SetActive(false);
        // Equal totals go to NPCWon; only a strictly higher player total counts as a player win.
        if (CountScoresTogether(playerScores) > CountScoresTogether(npcScores))
        {
            PlayerWon();
        }
        else
        {
            NPCWon();
        }
    }

    void PlayerWon()
    {
        finalScoreBoardHeader.text = PlayerPrefs.GetString("playerCountry") + " won \n" + CountScoresTogetherToString(playerScores) + " - " + CountScoresTogetherToString(npcScores);

        if (!use2Players)
        {
            finalScoreBoardCopy.text = "Good job! You won from the AI! ";
        }
        else
        {
            finalScoreBoardCopy.text = "Was it luck? Or was it skills? " + PlayerPrefs.GetString("playerCountry") + " won!";
        }
    }

    void NPCWon()
    {
        finalScoreBoardHeader.text = PlayerPrefs.GetString("npcCountry") + " won\n" + CountScoresTogetherToString(npcScores) + " - " + CountScoresTogetherToString(playerScores);

        if (!use2Players)
        {
            finalScoreBoardCopy.text = "Oh no! You lost.";
        }
        else
        {
            finalScoreBoardCopy.text = "Was it luck? Or was it skills? " + PlayerPrefs.GetString("npcCountry") + " won!";
        }
    }

    string ConvertScoresToString(List<int> scores)
    {
        string thisString = string.Empty;

        // Always yields maxEnds entries, padding missing ends with 0 and ending with a separator:
        // scores 2 and 0 give "2, 0, 0, 0, ".
        for (int i = 0; i < maxEnds; i++)
        {
            if (scores.Count > i)
            {
                thisString = thisString + scores[i] + ", ";
            }
            else
            {
                thisString = thisString + 0 + ", ";
            }
        }

        return thisString;
    }

    string CountScoresTogetherToString(List<int> scores)
    {
        int addedScores = 0;

        for (int i = 0; i < scores.Count; i++)
        {
            addedScores += scores[i];
        }

        return addedScores.ToString();
    }

    int CountScoresTogether(List<int> scores)
    {
        int addedScores = 0;

        for (int i = 0; i < scores.Count; i++)
        {
            addedScores += scores[i];
        }

        return addedScores;
    }

    int CalculateScore(List<float> distances, float distanceToPass)
    {
        int scorePoints = 0;
        for (int i = 0; i < distances.Count; i++)
        {
            // Counts strictly closer stones only, so a stone at exactly the other side's best
            // distance does not score.
            if (distances[i] < distanceToPass)
            {
                scorePoints++;
            }
        }

        return scorePoints;
    }

    float GetShortestDistance(List<float> distances)
    {
        // An empty list gives 9999, which any shorter distance beats.
        float shortestDistance = 9999;

        for (int i = 0; i < distances.Count; i++)
        {
            if (distances[i] < shortestDistance)
            {
                shortestDistance = distances[i];
            }
        }

        return shortestDistance;
    }

    void AddAllDistances()
    {
        for (int i = 0; i < curlingStones.Count; i++)
        {
            float distance = curlingStones[i].CalculateDistanceToGoal(goal);

            if (curlingStones[i].wentInHouse)
            {
                if (curlingStones[i].isPlayerStone)
                {
                    playerDistances.Add(distance);
                }
                else
                {
                    npcDistances.Add(distance);
                }
            }
        }
    }

    void ResetRound()
    {
        // Clears only the end's stones and counts; scores, currentEnd and playerStarts carry over
        // to the next end.
        playerStoneAmount = 0;
        npcStoneAmount = 0;
        Time.timeScale = 1;
        for (int i = 0; i < curlingStones.Count; i++)
        {
            Destroy(curlingStones[i].gameObject);
        }

        for (int i = 0; i < playerStoneImages.Length; i++)
        {
            // npcStoneImages is indexed using the player array's length, so it must be at least as
            // long.
            playerStoneImages[i].ResetState();
            npcStoneImages[i].ResetState();
        }

        curlingStones.Clear();
        playerDistances.Clear();
        npcDistances.Clear();
    }

    public void ResetGame()
    {
        ResetRound();
        ResetScores();
        // Unlike ResetRound, this also zeroes the end, lets the second side open again and empties
        // the score lists.
        currentEnd = 0;
        playerStarts = false;
        PlayerPrefs.SetString("currentGameType", "none");
        CurlingClicks.instance.ResetGame();
        scoreBoard.DOAnchorPosY(-154, 0.5f);
        scoreBoardMessage.SetActive(false);
        finalScoreBoardMessage.SetActive(false);
        errorCopy.transform.parent.gameObject.SetActive(false);
        playerScores.Clear();
        npcScores.Clear();
    }

    void ResetScores()
    {
        for (int i = 0; i < p1Scores.Length; i++)
        {
            p1Scores[i].text = string.Empty;
            p2Scores[i].text = string.Empty;
        }
        // The first end's column and the total column at index 4 show 0 at the start.
        p1Scores[0].text = "0";
        p2Scores[0].text = "0";
        p1Scores[4].text = "0";
        p2Scores[4].text = "0";
    }

    void IllegalMove()
    {
        // When CurlingStone reports an illegal take-out, it has already put the guard back. Here
        // the thrown stone is removed and the turn ends at once without waiting for stones to
        // stop, since Update only waits in StoneThrown.
        if (curlingStones[curlingStones.Count - 1].isLatestStone)
        {
            RemoveCurlingStone(curlingStones[curlingStones.Count - 1].gameObject);
        }
        // Set after the removal, so CheckTurnOverState shows the free guard zone message.
        illegalMove = true;

        ChangeState(States.TurnOver);
    }

    void GetAllStonePositions()
    {
        for (int i = 0; i < curlingStones.Count; i++)
        {
            curlingStones[i].GetPreviousPosition();
        }
    }

    void PlaceTutorialStone()
    {
        // Works like PlaceStone, but always makes a player stone named Stone0 and leaves any
        // earlier stone's flag alone.
        GameObject thisStone = Instantiate(stonePrefab, initialStonePosition.position, Quaternion.identity);

        CurlingStone curlingStone = thisStone.GetComponent<CurlingStone>();
        curlingStones.Add(curlingStone);

        CurlingClicks.instance.currentStone = curlingStone;
        CameraFollowScript.instance.target = curlingStone.transform;
        CameraFollowScript.instance.ReceivedNewTarget();

        thisStone.name = "Stone" + 0;

        curlingStone.isPlayerStone = true;
        thisStone.tag = "PlayerStone";

        curlingStone.SetStoneColor();
        curlingStone.isLatestStone = true;
    }

    void PlayCheerAudio()
    {
        SoundManager.instance.PlayCheer();
    }
}
