/*
 * Plays run and fly races against seeded rival accounts and checks the countdown, places, rewards
 * and record times, together with GameSteps helpers that seed rivals and enter a race from the
 * minigames panel. EnterRace starts a race after LogInAndLoad, and Wait then advances the race in
 * game time. Results are read from the RaceMinigame component, the scene objects, and the fake
 * server's accounts, notifications and global records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void ARunRaceWonAtTheGoalPaysItsRewardsAndSavesTheRecords()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        me.dragon.stamina = 60;
        me.dragon.runLevel = 10;
        game.SeedRivals(3, 4, 5, 6, 7);
        game.LogInAndLoad("ember");
        game.EnterRace(0);
        RaceMinigame race = UnityEngine.Object.FindObjectOfType<RaceMinigame>();
        // Counts the coins placed on the player's lane, Path (2), among indices 0 to 10, to
        // compare later with the number the player collected.
        int laneCoins = Enumerable.Range(0, 11).Count(c => GameObject.Find("Path (2)/Coin (" + c + ")") != null);
        var countdown = new List<string>();
        // Polls the stage text up to 600 times and records each new non-empty value until GO
        // appears; the cap ends the loop if GO never shows.
        for (int i = 0; i < 600 && countdown.LastOrDefault() != "<color=#FFD800FF>GO</color>"; i++)
        {
            string shown = game.Do("RaceMinigame.gameStageTxt");
            if (shown != "(empty)" && shown != countdown.LastOrDefault()) countdown.Add(shown);
        }
        Assert.Equal(new[] { "3", "2", "1", "<color=#FFD800FF>GO</color>" }, countdown);

        // Held keys stay down through the waits that follow.
        game.Do("hold W");
        game.Do("hold LeftShift");   // the sprint wins it: trotting the player would come in last
        game.Wait(12);
        Assert.Equal("True", game.Do("RaceMinigame.goalImageGO"));
        // The player is shown in 1st place of 6: the player and five rivals.
        Assert.Equal("<color=#1A8DFFFF>1</color> / 6", game.Do("RaceMinigame.yourDragonPositionPlace"));
        Assert.Equal(laneCoins.ToString(), game.Do("RaceMinigame.playerCoinsCollected"));
        game.Wait(8);
        Assert.Equal("YOU WON THE 1st PLACE", game.Do("RaceMinigame.racePositionReached"));
        Assert.Equal("True", game.Do("RaceMinigame.newGlobalRecordPanel"));
        // Built from the race's minute, second and millisecond fields, each padded to two digits,
        // in the same form as the stored records.
        string time = race.playerMinutes.ToString("00") + ":" + race.playerSeconds.ToString("00") + ":" + race.playerMiliseconds.ToString("00");
        // Starting 500, plus 100 for first place, plus the lane coins, plus a further 200; for
        // example, 11 lane coins give 811.
        Assert.Equal(500 + 100 + laneCoins + 200, me.coins);
        // Run crystals: 3 for first place plus 5 more.
        Assert.Equal(3 + 5, me.crystals[6]);
        Assert.Equal(time, me.recordTimes[0]);
        Assert.Equal(time, game.server.globalRecordTimes[0]);
        // The first two profile counters each reach 1 after this single race.
        Assert.Equal(new[] { 1, 1 }, me.profile.Take(2));
        // Daily task 4 counts this race.
        Assert.Equal(1, me.dailyTasksProgress[4]);

        game.Wait(3);
        game.Do("RaceMinigame.ClickFinishRaceButton");
        Assert.Equal("MainScene_1", Engine.activeScene);
        Assert.Equal(me.coins, DataStorage.userCoins);
    }

    [Fact]
    public void AtTheTimeOutDragonsArePlacedByDistanceAndPaidByPlaceAndAnUnfinishedRunSetsNoRecord()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        // Race index 2 is fly, so record slot 2 holds the fly record.
        me.recordTimes[2] = "00:05:00";   // a better record; no global one: the player's unfinished time is none
        Account[] rivals = game.SeedRivals(3, 4, 5, 6, 7);
        UnityEngine.Random.InitState(2);   // the coins left on the path
        game.LogInAndLoad("ember");
        game.EnterRace(2);
        RaceMinigame race = UnityEngine.Object.FindObjectOfType<RaceMinigame>();
        race.timeLeftSecondsAmount = 10;   // a race too short for any dragon to finish; the player's stays at the start
        game.Wait(25);

        // Expected places put the player's dragon 6th and each rival at 8 minus its fly level;
        // with levels 3 to 7, the level-7 rival comes 1st and the level-3 rival 5th.
        Assert.Equal(DataStorage.dragonsForMinigamesDatabaseID.Select(id => id == me.id ? 6 : 8 - rivals.Single(r => r.id == id).dragon.flyLevel), race.dragonWonPlace);
        Assert.Equal("NICE TRY", game.Do("RaceMinigame.racePositionReached"));
        Assert.Equal("False", game.Do("RaceMinigame.newPersonalRecordPanel"));
        Assert.Equal("False", game.Do("RaceMinigame.newGlobalRecordPanel"));
        Assert.Equal("00:05:00", me.recordTimes[2]);
        // 30:00:00 is the global value when no record is set, and the unfinished run did not
        // replace it.
        Assert.Equal("30:00:00", game.server.globalRecordTimes[2]);
        // The player gets no coins from an unfinished race placed last.
        Assert.Equal(500, me.coins);
        int[] coins = { 100, 60, 30 }, crystals = { 3, 2, 1 };
        for (int place = 1; place <= 3; place++)
        {
            int lane = Array.IndexOf(race.dragonWonPlace, place);
            int taken = GameObject.Find("MiniGameDragon_" + lane).GetComponent<MinigameDragonInfo>().coinsCollected;
            MinigameNotification won = game.server.minigameNotifications.Single(n => n.userId == DataStorage.dragonsForMinigamesDatabaseID[lane]);
            // Each of the top three owners gets 100, 60 or 30 coins plus what that dragon picked
            // up, and 3, 2 or 1 crystals of id 2; for example, second place with 12 coins picked
            // up gets 72.
            Assert.Equal((coins[place - 1] + taken, crystals[place - 1], 2), (won.coins, won.crystalAmount, won.crystalId));
            Assert.True(taken > 0);
        }
        // The player's own result creates no notification.
        Assert.DoesNotContain(game.server.minigameNotifications, n => n.userId == me.id);
    }
}

public static partial class GameSteps
{
    /// <summary>Accounts whose dragons race against the player, with these run, swim and fly levels.</summary>
    public static Account[] SeedRivals(this Game game, params int[] levels) => levels.Select((level, i) =>
    {
        // Each rival gets its own account, named rival0, rival1 and so on in the order of the
        // levels given.
        Account a = game.SeedAccount("rival" + i);
        a.dragon.name = "Rival" + i;
        a.dragon.runLevel = a.dragon.swimLevel = a.dragon.flyLevel = level;
        a.dragon.stamina = 40;
        return a;
    }).ToArray();

    /// <summary>Enters a race (0 run, 1 swim, 2 fly) through the minigames panel: its opponents loaded, Play.</summary>
    public static void EnterRace(this Game game, int minigameId)
    {
        game.Do("MainSceneUI.ClickMinigamesPanelButton");
        game.Do("MinigamesPanel.ClickSelectMinigame " + minigameId);
        // The 1.1-second wait lets the opponents load before Play is confirmed.
        game.Wait(1.1f);
        game.Do("MinigamesPanel.ClickConfirmMinigame");
        game.Wait(0.1f);
    }
}
