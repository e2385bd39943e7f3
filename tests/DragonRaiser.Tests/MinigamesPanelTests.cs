/*
 * Checks the minigames panel. Choosing a minigame shows its cost, records and a loading message.
 * About a second later six lane ids are filled, with the player at index 2 and opponents around
 * them, and -150 marks a made-up opponent. Confirming loads the minigame's scene and takes five
 * energy on the server. Under five energy, confirming is disabled and both scene and energy stay
 * as they were.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MinigamesPanelTests
{
    [Fact]
    public void ARacePickedWithFiveOtherDragonsAtTheRankRacesThemAndSpendsFiveEnergyOnTheServer()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        // The personal record from recordTimes[0] appears on the first minigame's panel.
        me.recordTimes[0] = "00:41:07";
        // Besides five rivals, one account at miniGameStage 2 is seeded. The lineup below holds
        // just the rivals and the player, so that account is left out.
        Account[] rivals = game.SeedRivals(3, 4, 5, 6, 7);
        game.SeedAccount("higher").dragon.miniGameStage = 2;
        game.LogInAndLoad("ember");
        game.Do("MainSceneUI.ClickMinigamesPanelButton");
        game.Do("MinigamesPanel.ClickSelectMinigame 0");
        Assert.Equal("RunMinigameIcon", game.Do("MinigamesPanel.specificMinigameImage"));
        Assert.StartsWith("Compete in a race on the ground. \n- ", game.Do("MinigamesPanel.specificMinigameDescription"));
        Assert.Equal("Energy cost 5 / 90", game.Do("MinigamesPanel.specificMinigameEnergy"));
        Assert.Equal("Personal record 00:41:07", game.Do("MinigamesPanel.specificMinigamePersonalRecordTime"));
        Assert.Equal("Global record time NO RECORD SAVED", game.Do("MinigamesPanel.specificMinigameGlobalRecordTime"));
        Assert.Equal("<color=#FF0000FF>Loading opponents please wait.</color>", game.Do("MinigamesPanel.loadingOpponentsTextDescription"));
        // Play stays hidden until the opponents have loaded.
        Assert.Equal("False", game.Do("MinigamesPanel.playMinigameButton"));
        game.Wait(1.1f);
        Assert.Equal("(empty)", game.Do("MinigamesPanel.loadingOpponentsTextDescription"));
        // Comparing sorted ids checks who is in the race regardless of lane, while index 2 is
        // pinned to the player.
        Assert.Equal(rivals.Select(a => a.id).Append(me.id).OrderBy(id => id), DataStorage.dragonsForMinigamesDatabaseID.OrderBy(id => id));
        Assert.Equal(me.id, DataStorage.dragonsForMinigamesDatabaseID[2]);
        Assert.Equal(rivals.Single(a => a.id == DataStorage.dragonsForMinigamesDatabaseID[0]).dragon.name, DataStorage.dragonsForMinigamesNames[0]);

        game.Do("MinigamesPanel.ClickConfirmMinigame");
        game.Wait(0.1f);
        Assert.Equal("RunBeginnerMinigame", Engine.activeScene);
        // The seeded 90 energy minus 5 gives 85 on the server.
        Assert.Equal(85, me.dragon.energy);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WithFewerOtherDragonsFakeOpponentsFillTheLanes()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        game.SeedRivals(3, 4);
        game.LogInAndLoad("ember");
        game.Do("MainSceneUI.ClickMinigamesPanelButton");
        game.Do("MinigamesPanel.ClickSelectMinigame 1");
        game.Wait(1.1f);
        Assert.Equal("True", game.Do("MinigamesPanel.playMinigameButton"));
        // With two seeded rivals, every lane except the player's holds a made-up opponent, and
        // each has a non-empty name.
        Assert.Equal(new[] { -150, -150, me.id, -150, -150, -150 }, DataStorage.dragonsForMinigamesDatabaseID);
        Assert.All(DataStorage.dragonsForMinigamesNames, name => Assert.NotEmpty(name));
        game.Do("MinigamesPanel.ClickConfirmMinigame");
        game.Wait(0.1f);
        Assert.Equal("SwimBeginnerMinigame", Engine.activeScene);
    }

    [Fact]
    public void UnderFiveEnergyPlayStaysDisabledAndNoEnergyIsSpent()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        me.dragon.energy = 3;
        me.dragon.level = 12;
        game.LogInAndLoad("ember");
        game.Do("MainSceneUI.ClickMinigamesPanelButton");
        game.Do("MinigamesPanel.ClickSelectMinigame 0");
        Assert.Equal("Energy cost 5 / 3", game.Do("MinigamesPanel.specificMinigameEnergy"));
        game.Wait(1.1f);
        Assert.Equal("(empty)", game.Do("MinigamesPanel.loadingOpponentsTextDescription"));
        // The button is disabled, so the harness reports that it can't be clicked and nothing
        // changes.
        Assert.Equal("(the ClickConfirmMinigame button can't be clicked: disabled)", game.Do("MinigamesPanel.ClickConfirmMinigame"));
        game.Wait(0.1f);
        Assert.Equal(("MainScene_1", 3), (Engine.activeScene, me.dragon.energy));

        game.Do("MainSceneUI.ClickMinigamesPanelButton");
        // Index -1 picks the duel. Its made-up opponent loads at once, yet play stays off at 3
        // energy.
        game.Do("MinigamesPanel.ClickSelectMinigame -1");
        game.Do("MinigamesPanel.ClickContinueToDuelInfoPanel");   // a made-up opponent, loaded at once
        game.Wait(0.1f);
        Assert.Equal("(empty)", game.Do("MinigamesPanel.loadingDuelOpponentStatusTxt"));
        Assert.Equal("False", game.Do("MinigamesPanel.playDuelButton"));
    }
}
