/*
 * Plays the example's scene through a Host: each test starts from Launch or OnePlayerGame, taps
 * named buttons, drags across named areas and advances frames or seconds, then checks what the
 * game keeps in Game, Clicks and Brooms.instance, in PlayerPrefs, and in Time.timeScale and
 * AudioListener.pause. These values are shared, so every check reads the state left by the taps
 * and drags just before it, and the order of those steps is part of each test. PlayGame plays a
 * whole four-end game for the tests that need one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using States = GameEventHandler.States;

// One test for each thing the game offers, played through the example's scene.
public class GameplayTests
{
    [Fact]
    public void OnePlayerSetupGivesTheComputerAnotherCountryAndStartsTheTutorial()
    {
        // Flag1 is Canada. The computer's country can be any of the other three flags, so the test
        // accepts each of them.
        Host host = Launch();
        Tap(host, "StartBtn", "Flag1", "ContinueBtn");
        Assert.Equal("Canada", PlayerPrefs.GetString("playerCountry"));
        Assert.Contains(PlayerPrefs.GetString("npcCountry"), new[] { "Sweden", "Scotland", "Switzerland" });
        Assert.Equal("1P", PlayerPrefs.GetString("currentGameType"));
        Assert.Equal(States.Tutorial, Game.mCurrentState);
        Assert.NotNull(host.Shown("TutorialStep1"));
    }

    [Fact]
    public void TwoPlayerSetupGivesEachSideItsCountryAndKeepsTheFirstPickLocked()
    {
        Host host = Launch();
        // In two-player setup the first confirmed flag becomes npcCountry and the second becomes
        // playerCountry. Tapping Flag0 again before the second pick must not count, and that
        // button is later found disabled.
        Tap(host, "StartBtn2", "Flag0", "ContinueBtn", "Flag0");
        // Nothing is stored for the second side until that side taps its own Continue.
        Assert.Equal("", PlayerPrefs.GetString("playerCountry"));
        Tap(host, "Flag2", "ContinueBtn");
        Assert.Equal("Sweden", PlayerPrefs.GetString("npcCountry"));
        Assert.Equal("Scotland", PlayerPrefs.GetString("playerCountry"));
        Assert.Equal("2P", PlayerPrefs.GetString("currentGameType"));
        Assert.False(Clicks.flags[0].GetComponent<Button>().enabled);
        // The HUD shows the first side's flag at index 1 and the second side's flag at index 0.
        Assert.Equal("flag-Sweden", Clicks.hudFlags[1].sprite.name);
        Assert.Equal("flag-Scotland", Clicks.hudFlags[0].sprite.name);
    }

    [Fact]
    public void TheTutorialRunsOnceUntilItIsReset()
    {
        Host host = Launch();
        Tap(host, "StartBtn", "Flag1", "ContinueBtn");
        // Each tutorial step hides Next until its action is done: a sideways drag on
        // StoneThrowArea sets the curl, a forward drag throws, and a sideways drag on SweepArea
        // sweeps.
        Assert.Null(host.Shown("NextTutorialBtn"));
        host.Drag("StoneThrowArea", 200, 0);
        Tap(host, "NextTutorialBtn");
        Assert.True(Clicks.curlDone);
        host.Drag("StoneThrowArea", 0, 300);
        Tap(host, "NextTutorialBtn");
        host.Drag("SweepArea", 200, 0);
        Tap(host, "NextTutorialBtn");
        Assert.Equal(States.ComputerStartMessage, Game.mCurrentState);
        Assert.Empty(Game.curlingStones);

        // A later game, started after the tutorial was finished, skips the tutorial and opens on
        // the computer's turn.
        Tap(host, "ComputerStartsBtn", "MenuBtn", "StartBtn2", "Flag0", "ContinueBtn", "Flag1", "ContinueBtn");
        Host.Frame();
        Assert.Null(host.Shown("TutorialStep1"));
        Assert.Equal(States.NpcTurn, Game.mCurrentState);

        // Resetting the tutorial gives up the game in play: none of its stones or counts remain.
        Throw(host, 0, 0, 400);
        WaitForRest();
        List<CurlingStone> old = Game.curlingStones.ToList();
        Tap(host, "MenuBtn", "ResetTutorial", "Flag1", "ContinueBtn");
        Host.Frame();
        Assert.NotNull(host.Shown("TutorialStep1"));
        // Assert.True(stone == null) also holds for a destroyed stone, through Object's overloaded
        // equality. Every stone of the given-up game must therefore be destroyed.
        Assert.All(old, stone => Assert.True(stone == null));
        // The only stone left is the new tutorial's stone.
        Assert.Single(Game.curlingStones);
        Tap(host, "SkipTutorialBtn", "ComputerStartsBtn");
        Assert.Equal((0, 1), (Game.playerStoneAmount, Game.npcStoneAmount));
    }

    [Fact]
    public void AThrowRunsWithTheMappedPowerAndHeadingAndPassesTheTurn()
    {
        Host host = OnePlayerGame();
        // A sideways drag sets the curl from its horizontal distance: 300 pixels gives curlPower
        // 300, which is checked after the releases that throw nothing.
        host.Drag("StoneThrowArea", 300, 0);
        Assert.True(Clicks.curlDone);
        // Taps with a little jitter stay taps, however many: they throw nothing.
        for (int i = 0; i < 2; i++) host.Drag("StoneThrowArea", 0, 3, 3);
        Assert.Equal(States.Playerturn, Game.mCurrentState);
        // A release with no power throws nothing and keeps the curl.
        host.Drag("StoneThrowArea", 0, -100);
        Assert.Equal(States.Playerturn, Game.mCurrentState);
        Assert.Equal(300, Clicks.curlPower);

        // With the curl of 300 still set, a drag of 120 in x and 350 in y throws with forward
        // power 5, heading 2.2 and curl 0.535. Each value is checked to three decimals.
        host.Drag("StoneThrowArea", 120, 350);
        CurlingStone stone = Game.curlingStones.Last();
        Assert.Equal(States.StoneThrown, Game.mCurrentState);
        Assert.Equal(5, stone.forwardPower, 3);
        Assert.Equal(2.2f, stone.direction, 3);
        Assert.Equal(0.535f, stone.curlPower, 3);
        Assert.True(stone.CurrentVelocity() > 0);
        // While the stone is moving, the sweep area and the brooms take the place of the throw
        // area.
        Assert.NotNull(host.Shown("SweepArea"));
        Assert.NotNull(host.Shown("BroomSet"));
        Assert.Null(host.Shown("StoneThrowArea"));

        // Once the stone rests, play passes to the computer and npcStoneAmount reads 2.
        WaitForRest();
        Assert.Equal(0, stone.CurrentVelocity());
        Assert.Equal(States.NpcTurn, Game.mCurrentState);
        Assert.Equal(2, Game.npcStoneAmount);
    }

    [Fact]
    public void SweepingLowersTheCurlToZeroWhileTheBroomsSweep()
    {
        Host host = OnePlayerGame();
        Throw(host, 300, 0, 350);
        CurlingStone stone = Game.curlingStones.Last();
        float curl = stone.curlPower;
        Animator brooms = Brooms.instance.broomAnim;

        // Press and Move with no Release keep one drag open, so sweeping lasts across several
        // moves.
        host.Press("SweepArea");
        host.Move(300, 0);
        Assert.True(brooms.bools["isSweeping"]);
        // One move of 300 must lower the curl by at least 0.002 without reaching zero. Thirty
        // moves of 3000 then take it to exactly 0, which shows it stops there rather than going
        // negative.
        Assert.InRange(stone.curlPower, 0.0001f, curl - 0.002f);
        for (int i = 0; i < 30; i++) host.Move(3000, 0);
        Assert.Equal(0, stone.curlPower);
        host.Release();
        Assert.False(brooms.bools["isSweeping"]);
    }

    [Fact]
    public void TheComputerThrowsHalfASecondIntoItsTurn()
    {
        Host host = Launch();
        Tap(host, "StartBtn", "Flag1", "ContinueBtn", "SkipTutorialBtn", "ComputerStartsBtn");
        CurlingStone stone = Game.curlingStones.Last();
        // Waiting 0.4 s and then 0.15 s brackets the throw between 0.4 and 0.55 s into the
        // computer's turn. The computer's power varies, so only the range 4.9 to 5.6 is checked.
        host.Wait(0.4f);
        Assert.Equal(States.NpcTurn, Game.mCurrentState);
        Assert.Equal(0, stone.CurrentVelocity());
        host.Wait(0.15f);
        Assert.Equal(States.StoneThrown, Game.mCurrentState);
        Assert.InRange(stone.forwardPower, 4.9f, 5.6f);
        Assert.True(stone.CurrentVelocity() > 0);
    }

    [Fact]
    public void AnEndIsScoredFromTheStonesInTheHouseAndItsWinnerThrowsFirst()
    {
        Host host = OnePlayerGame();
        var resting = new List<(bool player, float distance)>();
        PlayEnd(host, () =>
        {
            if (Game.curlingStones.Count > 0)
                resting = Game.curlingStones.Select(s => (s.isPlayerStone, s.CalculateDistanceToGoal(Game.goal))).ToList();
        });
        // Nearest stone in the house of each side; a stone touching the house is in it.
        var inHouse = resting.Where(s => s.distance < 1.83f + 0.145f).ToList();
        Assert.NotEmpty(inHouse);
        // DefaultIfEmpty(9999) makes a side with no stone in the house lose the comparison.
        float playerBest = inHouse.Where(s => s.player).Select(s => s.distance).DefaultIfEmpty(9999).Min();
        float npcBest = inHouse.Where(s => !s.player).Select(s => s.distance).DefaultIfEmpty(9999).Min();
        // A tie in best distance goes to the player.
        bool playerWins = playerBest <= npcBest;
        // The winner scores each of its stones that lies nearer than the loser's best. Example:
        // player stones at 0.5 and 1.2 and a computer stone at 0.9 give the player 1 point.
        int points = inHouse.Count(s => s.player == playerWins && s.distance < (playerWins ? npcBest : playerBest));

        Assert.Equal(States.ShowScoreBoard, Game.mCurrentState);
        Assert.Equal(playerWins ? points : 0, int.Parse(Text(host, "PlayerEnd1")));
        Assert.Equal(playerWins ? 0 : points, int.Parse(Text(host, "OpponentEnd1")));
        Assert.NotNull(host.Shown("EndHeader"));
        Tap(host, "ScoreboardBtn");
        // The end's winner throws first in the next end, and currentEnd counts the ends finished
        // so far.
        Assert.Equal(playerWins ? States.Playerturn : States.NpcTurn, Game.mCurrentState);
        Assert.Equal(1, Game.currentEnd);
    }

    [Fact]
    public void AfterFourEndsTheWinnerIsNamedAndTheGameCanBePlayedAgainOrLeft()
    {
        Host host = OnePlayerGame();
        PlayGame(host);
        // Equal totals count as a computer win here, because the player must score strictly more.
        bool playerWon = int.Parse(Text(host, "PlayerTotal")) > int.Parse(Text(host, "OpponentTotal"));
        Assert.StartsWith(PlayerPrefs.GetString(playerWon ? "playerCountry" : "npcCountry") + " won", Text(host, "FinalHeader"));

        // Playing again clears the ends and totals and starts on the computer's turn.
        Tap(host, "PlayAgainBtn");
        Assert.Null(host.Shown("FinalMessage"));
        Assert.Equal(0, Game.currentEnd);
        Assert.Equal("0", Text(host, "PlayerTotal"));
        Assert.Equal(States.NpcTurn, Game.mCurrentState);
        // ContinueGameBtn resumes the one-player game, which is then played to the end once more.
        Tap(host, "MenuBtn", "StartBtn", "ContinueGameBtn");

        PlayGame(host);
        Tap(host, "ExitGameBtn");
        Assert.NotNull(host.Shown("StartBtn"));
        // Leaving returns to the start screen with every stone gone.
        Assert.Empty(Game.curlingStones);
    }

    /// <summary>
    /// Plays four ends. The first three each close with EndOverBtn, and the fourth must leave the
    /// game in GameIsDone.
    /// </summary>
    static void PlayGame(Host host)
    {
        for (int end = 0; end < 3; end++)
        {
            PlayEnd(host);
            Tap(host, "EndOverBtn");
        }
        PlayEnd(host);
        Assert.Equal(States.GameIsDone, Game.mCurrentState);
    }

    [Fact]
    public void TheMenuStopsTimeAndOffersToResumeTheSameGameType()
    {
        Host host = OnePlayerGame();
        // The menu pauses play by setting timeScale to 0. Continuing restores 1 and keeps both
        // stones.
        Tap(host, "MenuBtn");
        Assert.Equal(0, Time.timeScale);
        Tap(host, "StartBtn", "ContinueGameBtn");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, Game.curlingStones.Count);

        // StartOverBtn returns to flag picking with no stones and the stored game type set to
        // none.
        Tap(host, "MenuBtn", "StartBtn", "StartOverBtn");
        Assert.NotNull(host.Shown("Flag0"));
        Assert.Empty(Game.curlingStones);
        Assert.Equal("none", PlayerPrefs.GetString("currentGameType"));

        Tap(host, "Flag2", "ContinueBtn");
        Host.Frame();
        // Choosing the other game type from the menu offers no ContinueGameBtn and goes straight
        // to flag picking, and the one-player game's stones are gone.
        Tap(host, "ComputerStartsBtn", "MenuBtn", "StartBtn2");
        Assert.Null(host.Shown("ContinueGameBtn"));
        Assert.NotNull(host.Shown("Flag0"));
        Assert.Empty(Game.curlingStones);
    }

    [Fact]
    public void MuteAndZoomToggleAndComeBack()
    {
        Host host = OnePlayerGame();
        Tap(host, "muteBtn");
        Assert.True(AudioListener.pause);
        Assert.Equal("sound-off", Clicks.audioBtn.sprite.name);
        Tap(host, "muteBtn");
        Assert.False(AudioListener.pause);
        Assert.Equal("sound-on", Clicks.audioBtn.sprite.name);

        // Zooming hides the throw controls and moves the camera to z 26. Zooming back shows them
        // again at z -4.
        Tap(host, "ZoomBtn");
        Assert.Null(host.Shown("StoneThrowArea"));
        Assert.Null(host.Shown("CurlBar"));
        Assert.Equal(26, Camera.main.transform.position.z, 2);
        Tap(host, "ZoomBtn");
        Assert.NotNull(host.Shown("StoneThrowArea"));
        Assert.NotNull(host.Shown("CurlBar"));
        Assert.Equal(-4, Camera.main.transform.position.z, 2);
    }

    [Fact]
    public void PlayersAndRulesScreensOpenCloseAndSwipeOneScreenAtATime()
    {
        Host host = Launch();
        Tap(host, "PlayersBtn");
        // Three left swipes of 400 end on screen 2, which shows PlayerCard3 and hides PlayerCard2.
        for (int i = 0; i < 3; i++) host.Drag("PlayerScrollRect", -400, 0);
        Assert.Equal(2, Clicks.currentScreen);
        Assert.NotNull(host.Shown("PlayerCard3"));
        Assert.Null(host.Shown("PlayerCard2"));
        Assert.Equal(240, Clicks.progressTangle.anchoredPosition.x);
        // A short, slow drag snaps back to the same card.
        host.Drag("PlayerScrollRect", 100, 0, 20);
        // -2160 is screen 2 times the stub's 1080-pixel screen width, so the snap-back leaves the
        // cards where they were.
        Assert.Equal(-2160, Clicks.playerCards.anchoredPosition.x);
        for (int i = 0; i < 3; i++) host.Drag("PlayerScrollRect", 400, 0);
        Assert.Equal(0, Clicks.currentScreen);
        Assert.NotNull(host.Shown("PlayerCard1"));
        // A drag that ends upward swipes nothing; a short swipe beside the cards then snaps them
        // back, however fast the drag before it was.
        host.Drag("PlayerScrollRect", -400, 600);
        host.Drag("PlayerCard1", -100, 0, 5);
        Assert.Equal(0, Clicks.currentScreen);
        // CloseBtn hides the players screen. The rules screen then opens and closes the same way,
        // leaving the start screen shown.
        Tap(host, "CloseBtn");
        Assert.Null(host.Shown("PlayerScrollRect"));

        Tap(host, "RulesBtn");
        Assert.NotNull(host.Shown("RulesCopy"));
        Tap(host, "CloseBtn");
        Assert.Null(host.Shown("RulesCopy"));
        Assert.NotNull(host.Shown("StartBtn"));
    }
}
