using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using States = GameEventHandler.States;

// Drives the example's scene as a player does.
public static class Play
{
    public static GameEventHandler Game => GameEventHandler.instance;
    public static CurlingClicks Clicks => CurlingClicks.instance;

    // A fresh scene, as a new launch: no saved preferences and a fixed seed.
    public static Host Launch()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        return new Host();
    }

    public static void Tap(Host host, params string[] names)
    {
        foreach (string name in names) Assert.True(host.Tap(name), name + " is not on screen");
    }

    // A 1-player game as Canada, past the tutorial, with the computer's first stone at rest.
    public static Host OnePlayerGame()
    {
        Host host = Launch();
        Tap(host, "StartBtn", "Flag1", "ContinueBtn", "SkipTutorialBtn", "ComputerStartsBtn");
        NextPlayerTurn(host);
        return host;
    }

    // Runs until the player's turn, closing error messages.
    public static void NextPlayerTurn(Host host) => RunUntil(() => CloseError(host) && Game.mCurrentState == States.Playerturn);

    static bool CloseError(Host host)
    {
        if (host.Shown("ErrorBtn") != null) Tap(host, "ErrorBtn");
        return true;
    }

    public static void RunUntil(Func<bool> done, Action everyFrame = null)
    {
        for (int i = 0; i < 60 * 600 && !done(); i++)
        {
            Host.Frame();
            everyFrame?.Invoke();
        }
        Assert.True(done());
    }

    // A curl drag (a tap for none), then a power and aim drag.
    public static void Throw(Host host, float curl, float aim, float power)
    {
        Assert.True(host.Drag("StoneThrowArea", curl, 0));
        Assert.True(host.Drag("StoneThrowArea", aim, power));
    }

    public static void WaitForRest() => RunUntil(() => Game.mCurrentState != States.StoneThrown);

    // Plays until the end is scored: the player throws into the house, errors are closed.
    public static void PlayEnd(Host host, Action everyFrame = null)
    {
        RunUntil(() =>
        {
            if (CloseError(host) && Game.mCurrentState == States.Playerturn) Throw(host, 0, 0, 400);
            return Game.mCurrentState == States.ShowScoreBoard || Game.mCurrentState == States.GameIsDone;
        }, everyFrame);
    }

    public static string Text(Host host, string name) => host.Shown(name).GetComponent<UnityEngine.UI.Text>().text;

    public static CurlingStone PlaceStone(bool player, float x, float z)
    {
        CurlingStone stone = UnityEngine.Object.Instantiate(Game.stonePrefab, new Vector3(x, 0, z), Quaternion.identity).GetComponent<CurlingStone>();
        stone.isPlayerStone = player;
        stone.name = "Placed" + Game.curlingStones.Count;
        Game.curlingStones.Add(stone);
        return stone;
    }

    public static void ClearStones()
    {
        foreach (CurlingStone stone in Game.curlingStones) UnityEngine.Object.Destroy(stone.gameObject);
        Game.curlingStones.Clear();
    }
}
