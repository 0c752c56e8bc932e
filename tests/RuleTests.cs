using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its singletons in statics, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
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
        Assert.Equal(playerThrows, Handler(playerStarts, playerStones, npcStones).playerTurn());
    }

    [Fact]
    public void TakeOutsAreAllowedFromTheFifthStoneOfAnEnd()
    {
        Assert.False(Handler(true, 2, 2).TakeOutIsAllowed());
        Assert.True(Handler(true, 3, 2).TakeOutIsAllowed());
    }
}
