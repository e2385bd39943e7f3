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
        me.recordTimes[0] = "00:41:07";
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
        Assert.Equal("False", game.Do("MinigamesPanel.playMinigameButton"));
        game.Wait(1.1f);
        Assert.Equal("(empty)", game.Do("MinigamesPanel.loadingOpponentsTextDescription"));
        Assert.Equal(rivals.Select(a => a.id).Append(me.id).OrderBy(id => id), DataStorage.dragonsForMinigamesDatabaseID.OrderBy(id => id));
        Assert.Equal(me.id, DataStorage.dragonsForMinigamesDatabaseID[2]);
        Assert.Equal(rivals.Single(a => a.id == DataStorage.dragonsForMinigamesDatabaseID[0]).dragon.name, DataStorage.dragonsForMinigamesNames[0]);

        game.Do("MinigamesPanel.ClickConfirmMinigame");
        game.Wait(0.1f);
        Assert.Equal("RunBeginnerMinigame", Engine.activeScene);
        Assert.Equal(85, me.dragon.energy);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WithFewerOtherDragonsFakeOpponentsFillTheLanesAndADragonUnderLevelFiveCantDuel()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        game.SeedRivals(3, 4);
        game.LogInAndLoad("ember");
        game.Do("MainSceneUI.ClickMinigamesPanelButton");
        game.Do("MinigamesPanel.ClickSelectMinigame -1");
        Assert.Equal("<color=#F95C5CFF>Duels are only available for dragons with Lv. higher than 4.</color>", game.Do("MinigamesPanel.loadingDuelOpponentStatusTxt"));
        Assert.Equal("False", game.Do("MinigamesPanel.playDuelButton"));

        game.Do("MinigamesPanel.ClickSelectMinigame 1");
        game.Wait(1.1f);
        Assert.Equal("True", game.Do("MinigamesPanel.playMinigameButton"));
        Assert.Equal(new[] { -150, -150, me.id, -150, -150, -150 }, DataStorage.dragonsForMinigamesDatabaseID);
        Assert.All(DataStorage.dragonsForMinigamesNames, name => Assert.NotEmpty(name));
        game.Do("MinigamesPanel.ClickConfirmMinigame");
        game.Wait(0.1f);
        Assert.Equal("SwimBeginnerMinigame", Engine.activeScene);
    }

    [Fact]
    public void ADuelPickedAtLevelFiveLoadsAnOpponentDrawnFromTheRankAndShowsThePlayersMoves()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        Account[] rivals = game.SeedRivals(3, 4, 5, 6, 7);
        foreach (Account a in rivals.Append(me))
        {
            a.dragon.level = 5;
            a.dragon.miniGameStage = 2;
            a.dragon.health = 100 + a.id;
        }
        me.dragon.duelMoves = "0,8,";
        game.LogInAndLoad("ember");
        game.Do("MainSceneUI.ClickMinigamesPanelButton");
        game.Do("MinigamesPanel.ClickSelectMinigame -1");
        Assert.Equal("False", game.Do("MinigamesPanel.playDuelButton"));
        game.Wait(0.1f);
        Assert.Equal("(empty)", game.Do("MinigamesPanel.loadingDuelOpponentStatusTxt"));
        Assert.Equal("True", game.Do("MinigamesPanel.playDuelButton"));
        Dragon opponent = rivals.Single(a => a.id == DataStorage.dragonsForMinigamesDatabaseID[0]).dragon;
        Assert.Equal((opponent.name, opponent.health), (DataStorage.dragonsForMinigamesNames[0], DataStorage.opponentDragonHealthPoints));
        Assert.Equal(new[] { 0, 1 }, DataStorage.opponentDragonForDuelAvailableDuelMoves);

        game.Do("MinigamesPanel.ClickContinueToDuelInfoPanel");
        string Shown(string field, int count) => string.Join(" ", game.Do("MinigamesPanel." + field).Split(System.Environment.NewLine).Take(count));
        Assert.Equal("[0] Fireball [1] Thunder [2] (empty)", Shown("duelMoveName", 3));
        Assert.Equal("[0] False [1] True", Shown("duelMoveLockedPanel", 2));
        game.Do("MinigamesPanel.ClickConfirmMinigame");
        game.Wait(0.1f);
        Assert.Equal("DuelMinigame", Engine.activeScene);
        Assert.Equal(85, me.dragon.energy);
    }
}
