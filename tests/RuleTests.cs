/*
 * Checks the game's rules in two ways. Turn order and take-out checks build a bare handler through
 * Handler. The other tests launch the scene through Play, drive it with taps and drags, set up
 * stones directly, then read the state, the stone list and the text on screen.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using States = GameEventHandler.States;

// The game keeps its singletons in statics, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    /// <summary>
    /// Engine.Reset runs before the new handler is added. playerStarts is not public, so it is set
    /// through reflection; renaming that field makes GetField return null and SetValue throw.
    /// </summary>
    static GameEventHandler Handler(bool playerStarts, int playerStones, int npcStones)
    {
        Engine.Reset();
        GameEventHandler handler = new GameObject("GameEventHandler").AddComponent<GameEventHandler>();
        typeof(GameEventHandler).GetField("playerStarts", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, playerStarts);
        handler.playerStoneAmount = playerStones;
        handler.npcStoneAmount = npcStones;
        return handler;
    }

    [Theory]
    [InlineData(true, 0, 0, true)]
    [InlineData(true, 1, 0, false)]
    [InlineData(false, 0, 0, false)]
    [InlineData(false, 0, 1, true)]
    public void TheStarterThrowsWhileNotAheadOnStones(bool playerStarts, int playerStones, int npcStones, bool playerThrows)
    {
        // For example, (true, 1, 0) gives false: the player starts but is already a stone ahead,
        // so the computer throws.
        Assert.Equal(playerThrows, Handler(playerStarts, playerStones, npcStones).playerTurn());
    }

    [Fact]
    public void TakeOutsAreAllowedFromTheFifthStoneOfAnEnd()
    {
        // Stone counts of 2 and 2 total four, so take-outs are refused; 3 and 2 total five, so
        // they are allowed.
        Assert.False(Handler(true, 2, 2).TakeOutIsAllowed());
        Assert.True(Handler(true, 3, 2).TakeOutIsAllowed());
    }

    [Theory]
    [InlineData(0, 50, "throw harder")]
    [InlineData(400, 430, "out of the lane")]
    public void AStoneShortOfTheHogLineOrOutOfTheLaneIsRemovedAndMarkedBad(float aim, float power, string header)
    {
        Host host = OnePlayerGame();
        Throw(host, 0, aim, power);
        // The stone is taken before WaitForRest because a bad throw is removed from the list once
        // it stops.
        CurlingStone stone = Game.curlingStones[Game.curlingStones.Count - 1];
        WaitForRest();
        Assert.DoesNotContain(stone, Game.curlingStones);
        Assert.Equal(header, Text(host, "ErrorHeader"));
        // The first player stone image must turn to its badColor.
        Assert.Equal(Game.playerStoneImages[0].badColor, Game.playerStoneImages[0].GetComponent<Image>().color);
        Tap(host, "ErrorBtn");
        Assert.Equal(States.NpcTurn, Game.mCurrentState);
    }

    [Fact]
    public void AGuardKnockedOutBeforeTakeOutsAreAllowedIsPutBackAndTheThrowIsIllegal()
    {
        Host host = OnePlayerGame();
        CurlingStone guard = Game.curlingStones[0];
        // The computer's stone is moved to z 20, and GetPreviousPosition is then called so that z
        // 20 is the spot it is put back to.
        guard.transform.position = new Vector3(0, 0, 20);
        guard.GetPreviousPosition();
        host.Wait(0.1f);
        Throw(host, 0, 0, 700);
        // Index 1 is the player's stone, because index 0 is the computer's first stone.
        CurlingStone thrown = Game.curlingStones[1];
        WaitForRest();
        Assert.Equal(20, guard.transform.position.z);
        Assert.Contains(guard, Game.curlingStones);
        Assert.DoesNotContain(thrown, Game.curlingStones);
        Assert.Equal("Oops. You hit the guards.", Text(host, "ErrorHeader"));
    }

    [Fact]
    public void AStoneRunningStraightSendsTheStoneItHitsStraightOn()
    {
        Host host = OnePlayerGame();
        ClearStones();
        CurlingStone struck = PlaceStone(false, 0, 20);
        CurlingStone runner = PlaceStone(true, 0, 18);
        // isLatestStone is set so the runner counts as the thrown stone, as a real throw would.
        runner.isLatestStone = true;
        runner.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
        host.Wait(3);
        // With nothing else on the ice, the struck stone must move past 20.5 and stay at x 0 to
        // three decimals.
        Assert.True(struck.transform.position.z > 20.5f);
        Assert.Equal(0, struck.transform.position.x, 3);
    }

    // Stones at these distances from the centre, player's on one side of it, the computer's on
    // the other; 3 is outside the house.
    [Theory]
    [InlineData(new[] { 0.3f, 1f }, new[] { 0.6f }, 1, 0, States.Playerturn)]
    [InlineData(new[] { 1.2f }, new[] { 0.4f, 0.8f, 3f }, 0, 2, States.NpcTurn)]
    [InlineData(new[] { 0.5f }, new[] { 0.5f }, 0, 0, States.Playerturn)]
    [InlineData(new[] { 3f }, new float[0], 0, 0, States.Playerturn)]
    public void AnEndScoresEachStoneNearerThanTheOpponentsNearestAndTiesGoToThePlayer(float[] player, float[] npc, int playerPoints, int npcPoints, States next)
    {
        Host host = OnePlayerGame();
        ClearStones();
        // Player stones go at +d and computer stones at -d on the same row. In the first case, 0.3
        // beats the computer's 0.6 but 1 does not, so the player scores 1.
        foreach (float d in player) PlaceStone(true, d, 26);
        foreach (float d in npc) PlaceStone(false, -d, 26);
        // The short wait lets the placed stones settle before the end is scored.
        host.Wait(0.1f);
        Game.ChangeState(States.EndIsDone);
        Assert.Equal(playerPoints.ToString(), Text(host, "PlayerEnd1"));
        Assert.Equal(npcPoints.ToString(), Text(host, "OpponentEnd1"));
        Tap(host, "EndOverBtn");
        Assert.Equal(next, Game.mCurrentState);
    }

    [Fact]
    public void TheLastStoneOfAnEndScoresWhereItComesToRest()
    {
        Host host = OnePlayerGame();
        // Only the stone to throw is left, and it is the sixteenth.
        Object.Destroy(Game.curlingStones[0].gameObject);
        Game.curlingStones.RemoveAt(0);
        // Eight stones each means the stone about to be thrown is the end's sixteenth.
        Game.playerStoneAmount = 8;
        Game.npcStoneAmount = 8;
        host.Drag("StoneThrowArea", 0, 0);
        // With a power of 420 and no aim, the stone stops in the house and scores 1.
        host.Drag("StoneThrowArea", 0, 420);
        WaitForRest();
        Assert.Equal(States.ShowScoreBoard, Game.mCurrentState);
        Assert.Equal("1", Text(host, "PlayerEnd1"));
    }

    [Fact]
    public void CurlIsClampedASmallCurlIsReplacedAndPowerPastTheBarIsFull()
    {
        Host host = OnePlayerGame();
        host.Drag("StoneThrowArea", -800, 0);
        // The -800 drag is clamped to -600, the full curl.
        Assert.Equal(-600, Clicks.curlPower);
        Assert.Equal(0.99f, Clicks.curlAnimator.normalizedTime);
        host.Drag("StoneThrowArea", 0, 900);
        Assert.Equal(1, Clicks.powerImageMask.fillAmount);
        // Full power gives a forward power of 6, and the full -600 curl gives a curl power of
        // -1.07.
        Assert.Equal(6, Game.curlingStones[1].forwardPower);
        Assert.Equal(-1.07f, Game.curlingStones[1].curlPower, 3);
        NextPlayerTurn(host);

        Throw(host, 50, 0, 350);
        CurlingStone stone = Game.curlingStones[Game.curlingStones.Count - 1];
        // A curl drag of 50 is too small to be used as it is, so it is replaced by a value within
        // a quarter of full curl.
        Assert.NotEqual(50f.Remap(-600, 600, -1.07f, 1.07f), stone.curlPower);
        Assert.InRange(stone.curlPower, -1.07f / 4, 1.07f / 4);
    }
}
