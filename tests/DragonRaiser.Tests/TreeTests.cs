/*
 * Tests tree planting, fruit growth and tree ageing by driving the game through Game: each test
 * seeds a server account, logs in, sends named UI actions with Do, and reads fields back as
 * strings. Time passes in real seconds with Wait or fast with RunClock, and Restart followed by
 * server.Advance checks what a later login restores after time away. Assertions compare the
 * account's tree slots on the server with the DataStorage arrays on the client. GameSteps supplies
 * StartPlanting, which uses the first inventory item, and RunClock.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TreeTests
{
    [Fact]
    public void AnAppleTreePlantedFromTheInventoryGrowsAnAppleThatIsCollectedAndKeptForTheNextLogin()
    {
        using var game = new Game();
        Account a = game.SeedAccount("grove");
        (a.inventoryIds[0], a.inventoryAmounts[0]) = (15, 1);   // an Apple Tree
        game.LogInAndLoad("grove");
        game.StartPlanting();
        Assert.Equal("Follow the line to get to the place where you can plant your tree.", game.Do("InventoryItems.plantTreeInstructions"));
        game.Do("hold S");   // backwards, towards the nearest place (2, 20 m away)
        game.Wait(9.8f);
        game.Do("release S");
        Assert.Equal("Planting Tree", game.Do("MainSceneUI.plantTreeInstructions"));
        game.Wait(2.5f);
        Assert.Equal("True", game.Do("MainSceneUI.mainUIPanel"));
        // The new tree lands in place 2 as type 1 and alive, and the single tree in inventory slot
        // 0 is used up.
        Assert.Equal((1, false, 0), (a.trees[2].type, a.trees[2].dead, a.inventoryAmounts[0]));
        Assert.Equal(35, DataStorage.dragonMood);

        // 4530 s is one full 4500 s fruit period, the 75 * 60 that FruitStopsAtTheTreesCapacity
        // shows a type 1 tree resets to, plus 30 s. That gives exactly one fruit and about 4470 s
        // left, so the display starts "1:14:".
        game.RunClock(75 * 60 + 30);
        game.Do("TreeInfo.OnMouseDown");
        game.Wait(0.1f);
        Assert.Equal("Fruits Ready to Collect 1 / 10", game.Do("MainSceneUI.treeSelectedFruitsIndex"));
        Assert.StartsWith("1:14:", game.Do("MainSceneUI.treeSelectedTimeLeftToFruitDisplay"));
        game.Do("MainSceneUI.ClickOnCollectFruitsFromTrees");
        game.Wait(0.5f);
        Assert.Equal("You collected <color=#ffff00ff>1</color> Apple from your Tree", game.Do("MainSceneUI.receivedItemDescription"));
        // The collected fruit fills the emptied inventory slot 0 with id 0 and amount 1.
        Assert.Equal((0, 1), (a.inventoryIds[0], a.inventoryAmounts[0]));
        Assert.Equal(0, a.trees[2].fruits);
        // Kept so the next login can be checked against them after two minutes away.
        int toFruit = a.trees[2].secondsToFruit, alive = a.trees[2].secondsAlive;

        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("grove");
        Assert.Equal(2, TreePlantManager.instantiatedTrees.Single().plantPlaceIndex);
        Assert.InRange(DataStorage.plantTimeToProduceFruit[2], toFruit - 125, toFruit - 120);
        Assert.InRange(DataStorage.treeSecondsAlive[2], alive + 120, alive + 125);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void CancelledPlantingSpendsNothing()
    {
        using var game = new Game();
        Account a = game.SeedAccount("grove");
        (a.inventoryIds[0], a.inventoryAmounts[0]) = (15, 1);
        game.LogInAndLoad("grove");
        game.StartPlanting();
        // While planting, closestPoint is active; cancelling must hide it, disable the guide line
        // and close the panel.
        Assert.Equal("True", game.Do("PlantATree.closestPoint"));
        game.Do("MainSceneUI.ClickOnCancelPlantTree");
        Assert.Equal("False", game.Do("PlantATree.closestPoint"));
        Assert.False(UnityEngine.Object.FindObjectOfType<PlantATree>().lineRender.enabled);
        Assert.Equal("False", game.Do("InventoryItems.plantATreePanel"));
        // Inventory still holds the one tree and place 2 is still empty (type -1).
        Assert.Equal((1, -1), (a.inventoryAmounts[0], a.trees[2].type));
    }

    [Fact]
    public void FruitStopsAtTheTreesCapacity()
    {
        using var game = new Game();
        // The tree already holds 10 fruits, its capacity, with 63 s left before the next one.
        game.SeedAccount("grove").trees[0] = new TreeSlot { type = 1, secondsToFruit = 63, fruits = 10, secondsAlive = 100, dead = false };
        game.LogInAndLoad("grove");
        game.Wait(4);
        Assert.Equal(10, DataStorage.plantFruitsReady[0]);
        // At capacity the fruit count stays 10 and the saved countdown restarts at a full 75 * 60
        // s.
        Assert.Equal((75 * 60, 10), (game.server.accounts[0].trees[0].secondsToFruit, game.server.accounts[0].trees[0].fruits));
    }

    [Fact]
    public void TreesDeadOfAgeOfflineOrOnlineFreeTheirPlaces()
    {
        using var game = new Game();
        Account a = game.SeedAccount("grove");
        // an apple tree lives 1440 minutes: two die while away, one a few seconds after the login
        foreach (int i in new[] { 3, 4, 5 }) a.trees[i] = new TreeSlot { type = 1, secondsAlive = i < 5 ? 86390 : 86330, dead = false };
        game.LogInAndLoad("grove");
        // At login, only the tree in place 5 is still alive and shown.
        Assert.Equal(5, TreePlantManager.instantiatedTrees.Single().plantPlaceIndex);
        game.Wait(10);
        Assert.Empty(TreePlantManager.instantiatedTrees);
        // All three dead trees are cleared to type -1 on the server, and their places become
        // available again.
        Assert.All(new[] { 3, 4, 5 }, i => Assert.Equal(-1, a.trees[i].type));
        Assert.All(new[] { 3, 4, 5 }, i => Assert.True(DataStorage.plantPlaceAvailable[i]));
        // plantPlaces is dumped one entry per line; entry 5 must read False after its tree dies.
        Assert.Equal("[5] False", game.Do("PlantATree.plantPlaces").Split('\n')[5].Trim());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheOfflineCatchUpCountsAsTheSameTimeOnline()
    {
        using var game = new Game();
        Account a = game.SeedAccount("grove");
        // a blueberry tree: a fruit every 1500 s
        a.trees[0] = new TreeSlot { type = 4, secondsToFruit = 700, fruits = 3, secondsAlive = 5000, dead = false };
        game.LogInAndLoad("grove");
        int ticked = DataStorage.treeSecondsAlive[0];
        while (DataStorage.treeSecondsAlive[0] == ticked) game.Wait(0.02f);
        // Sampling mid-second keeps a tick at either end of the hour from shifting the counts by
        // one.
        game.Wait(0.5f);   // half-way between two seconds of the tree
        var start = (DataStorage.plantTimeToProduceFruit[0], DataStorage.plantFruitsReady[0], DataStorage.treeSecondsAlive[0]);
        game.RunClock(3600);
        var online = (DataStorage.plantTimeToProduceFruit[0], DataStorage.plantFruitsReady[0], DataStorage.treeSecondsAlive[0]);
        Assert.Equal(start.Item3 + 3600, online.Item3);

        game.Restart();
        (a.trees[0].secondsToFruit, a.trees[0].fruits, a.trees[0].secondsAlive) = start;
        game.server.Advance(TimeSpan.FromMinutes(60));
        game.LogInAndLoad("grove");
        // An hour offline must match the hour online exactly. For example, from about 700 s left,
        // 3600 s uses up that countdown and one full 1500 s period, adding two fruits and leaving
        // about 100 s.
        Assert.Equal(online, (a.trees[0].secondsToFruit, a.trees[0].fruits, a.trees[0].secondsAlive));
    }

    [Fact]
    public void ATreesAgeAtLogoutPlusTheTimeAwayComesBackAtTheNextLogin()
    {
        using var game = new Game();
        game.SeedAccount("grove").trees[0] = new TreeSlot { type = 1, secondsToFruit = 4000, secondsAlive = 100, dead = false };
        game.LogInAndLoad("grove");
        game.RunClock(25 * 60);
        // The client's age after 25 minutes, compared after ten minutes away.
        int alive = DataStorage.treeSecondsAlive[0];

        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(10));
        game.LogInAndLoad("grove");
        // saved each minute, away for whole minutes
        Assert.InRange(DataStorage.treeSecondsAlive[0], alive + 600 - 120, alive + 600);
    }
}

public static partial class GameSteps
{
    /// <summary>The first item of the inventory, a tree, used: the dragon is to walk to the nearest free place.</summary>
    public static void StartPlanting(this Game game)
    {
        game.Do("InventoryItems.DisplayInventoryPanel");
        game.Wait(1);
        game.Do("InventoryItems.ClickOnItemFromInventory 0");
        game.Do("InventoryItems.ClickUseItemSelectedButton");
        game.Wait(0.5f);
    }

    /// <summary>That many seconds of game time, run fast.</summary>
    public static void RunClock(this Game game, int seconds)
    {
        // At scale 60 one engine second is one game minute, so Run(seconds / 60) covers the
        // requested game seconds; for example 4530 s runs as 75.5 s.
        Time.timeScale = 60f;
        Engine.Run(seconds / 60f);
        // Restored so that later Wait calls run at normal speed.
        Time.timeScale = 1f;
    }
}
