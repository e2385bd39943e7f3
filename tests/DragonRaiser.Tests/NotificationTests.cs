/*
 * Checks notification features against a fake server: rewards that races and duels leave for other
 * players, the daily-task badge and profile count, the per-account daily reset, the offline tab
 * and the daily crate. Tests seed accounts on game.server, log in through the UI with
 * LogInAndLoad, act with Do commands and Wait, then compare both the shown text and the server's
 * account records. Restart followed by a two-minute Advance simulates a later session of the same
 * account, so the tests check stored state rather than values left in memory.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class NotificationTests
{
    [Fact]
    public void ARaceRewardLeftToARivalsOwnerLightsTheBadgeAndIsPaidOnceWhenCollected()
    {
        using var game = new Game();
        game.SeedAccount("ember");
        Account[] rivals = game.SeedRivals(3, 4, 5, 6, 7);
        game.LogInAndLoad("ember");
        game.EnterRace(0);
        // Ten seconds of race time leaves every dragon short of the goal, so places come from
        // distance; Wait(25) then covers the countdown, the race and the results.
        UnityEngine.Object.FindObjectOfType<RaceMinigame>().timeLeftSecondsAmount = 10;
        game.Wait(25);
        // Finds the lane whose dragon took second place; its database ID maps the lane to the
        // rival account that owns it.
        int lane = Array.IndexOf(UnityEngine.Object.FindObjectOfType<RaceMinigame>().dragonWonPlace, 2);
        Account b = rivals.Single(a => a.id == DataStorage.dragonsForMinigamesDatabaseID[lane]);
        // The stored amount includes the coins that dragon picked up, so it is read here rather
        // than computed.
        int coins = game.server.minigameNotifications.Single(n => n.userId == b.id).coins;
        // a duel won by b's dragon, its reward in power crystals, as the duel leaves it
        game.server.minigameNotifications.Add(new MinigameNotification { id = game.server.NextId(), userId = b.id, coins = 200,
            crystalId = 3, crystalAmount = 40, description = b.dragon.name + " won a duel against Ember." });

        // Restarting and logging in as b shows what b sees at the next login, with two rewards
        // waiting.
        game.Restart();
        game.LogInAndLoad(b.username);
        // Both the minigame tab badge and the main notifications badge light while uncollected
        // rewards exist.
        Assert.Equal("True", game.Do("Notifications.minigameNotificationIcon"));
        Assert.Equal("True", game.Do("Notifications.notificationsIcon"));
        game.Do("MainSceneUI.ClickNotificationsPanel");
        game.Wait(1.5f);
        Notifications panel = UnityEngine.Object.FindObjectOfType<Notifications>();
        // Index 0 is the race reward and index 1 is the duel added above, so the list keeps the
        // order of insertion.
        Assert.Equal("Your dragon " + b.dragon.name + " reached the 2nd place in a run race", panel.minigameNotificationDescription[0].text);
        Assert.Equal(new[] { "x" + coins, "x2", "Run Crystal" }, new[] { panel.minigameNotificationCoinAmountTxt[0].text,
            panel.minigameNotificationCrystalAmountTxt[0].text, panel.minigameNotificationCrystalIcon[0].sprite.name });
        Assert.Equal("Power Crystal", panel.minigameNotificationCrystalIcon[1].sprite.name);

        game.Do("Notifications.ClickCollectMinigameNotification 0");
        // A second click on the same slot before any Wait must not pay twice; the totals below
        // show a single payment.
        game.Do("Notifications.ClickCollectMinigameNotification 0");   // a double click
        game.Wait(1.5f);
        Assert.Equal("You received " + coins + " coins and 2 Run Crystal", game.Do("Notifications.receivedItemFromNotificationDescription"));
        // 500 is the seeded starting amount of coins, and run crystals are kept at index 6 of the
        // crystal array.
        Assert.Equal((500 + coins, 2), (b.coins, b.crystals[6]));
        Assert.Equal((b.coins, 2), (DataStorage.userCoins, DataStorage.crystalAmount[6]));
        // Collecting removes the entry, so only one item is still shown and the duel reward moves
        // up to slot 0.
        Assert.Equal(new[] { true, false }, panel.minigameNotificationItemGO.Take(2).Select(g => g.activeSelf));

        // The received-prize dialog is closed before the next reward is collected.
        game.Do("Notifications.ClickOnOkCollectMinigameNotificationPrize");
        game.Do("Notifications.ClickCollectMinigameNotification 0");
        game.Wait(1.5f);
        Assert.Equal("You received 200 coins and 40 Power Crystal", game.Do("Notifications.receivedItemFromNotificationDescription"));
        Assert.Equal((700 + coins, 40), (b.coins, b.crystals[3]));
        // With nothing left to collect, the main badge goes out.
        Assert.Equal("False", game.Do("Notifications.notificationsIcon"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ADailyTaskReachingItsGoalCountsOnTheProfileAndTheBadge()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");   // a day already started: its tasks are loaded
        // Progress on task 11 is set just short of its goal, so a single purchase completes it.
        me.dailyTasksProgress[11] = 450;
        game.LogInAndLoad("ember");
        Assert.Equal("False", game.Do("Notifications.mainNotificationIcon"));
        game.Do("StoresPanel.EnableStorePanel");
        game.Do("StoresPanel.ChangeStoreCategoryPanel 1");
        game.Do("StoresPanel.ClickOnBuySelectedItem");   // a Fly Crystal, 50 coins: 500 coins spent today
        game.Wait(1);
        // Status 1 marks a task as complete but not taken; status 2, set below, marks it as taken.
        Assert.Equal((500, 1), (me.dailyTasksProgress[11], me.dailyTasksStatus[11]));
        Assert.Equal("True", game.Do("Notifications.mainNotificationIcon"));
        Assert.Equal("True", game.Do("Notifications.dailyNotificationIcon"));
        game.Do("MainSceneUI.ClickUserProfilePanel");
        Assert.Equal("1", game.Do("UserProfile.completeTasksAmountTxt"));
        // The profile row shows the progress number itself.
        Assert.Equal("500", UnityEngine.Object.FindObjectOfType<UserProfile>().dailyTaskProgress[11].text);

        // the complete task taken: the badge goes out, the status is kept for the next login
        game.Do("UserProfile.ClickTakeDailyTask 11");
        game.Wait(0.1f);
        Assert.Equal(("0", "False"), (game.Do("UserProfile.completeTasksAmountTxt"), game.Do("Notifications.dailyNotificationIcon")));
        // The taken status is saved on the server, so the next login reads back 2 and keeps the
        // badge dark.
        Assert.Equal(2, me.dailyTasksStatus[11]);
        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("ember");
        Assert.Equal(2, DataStorage.dailyTasksStatus[11]);
        Assert.Equal("False", game.Do("Notifications.dailyNotificationIcon"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AnotherAccountOfTheSameRunStartsItsNewDayWithItsOwnTasks()
    {
        using var game = new Game();
        game.SeedAccount("ember").dailyTasksProgress[11] = 450;   // a day already started
        // A crateDate two days back makes ashen's login start a new day, unlike ember's.
        game.SeedAccount("ashen").crateDate = game.server.Now.AddDays(-2);
        game.LogInAndLoad("ember");
        game.Do("MainSceneUI.ClickUserProfilePanel");
        // A forced logout keeps the same game run, so loading ashen must replace ember's static
        // task arrays rather than keep them.
        game.Do("MainSceneUI.ClickOnForceLogOut");
        game.LogInAndLoad("ashen");
        // Fifteen zeroed entries mean a fresh day for ashen, with nothing carried over from
        // ember's progress of 450.
        Assert.Equal(new int[15], DataStorage.dailyTasksProgress);
        Assert.Equal(new int[15], DataStorage.dailyTasksStatus);
    }

    [Fact]
    public void TheOfflineTabListsTheNotesOfThisLoginOnly()
    {
        using var game = new Game();
        // A lastActivity ten minutes back keeps the first login from being refused as an active
        // session.
        game.SeedAccount("ember").lastActivity = game.server.Now.AddMinutes(-10);
        game.LogInAndLoad("ember");
        game.Do("MainSceneUI.ClickUserProfilePanel");
        game.Do("MainSceneUI.ClickOnForceLogOut");
        // The 180 seconds between logout and the next login are what the offline note reports as 3
        // minutes.
        game.Wait(180);
        game.LogIn("ember", "secret");
        game.Wait(2);
        game.Do("MainSceneUI.ClickNotificationsPanel");
        game.Do("Notifications.ChangeNotificationsCategory 2");
        Notifications panel = UnityEngine.Object.FindObjectOfType<Notifications>();
        Assert.Equal("3 Minutes has passed since your last login", panel.offlineNotificationDescription[0].text);
        // Only one note is listed, so the earlier login's note is not shown again.
        Assert.False(panel.offlineNotificationItemGO[1].activeSelf);
    }

    [Fact]
    public void ANewDayGivesOneCrateOnTheProfileAndStartsTheDailyTasksFromZeroAndTheNextLoginOfThatDayLoadsThemBack()
    {
        using var game = new Game();
        Account a = game.SeedAccount("ember");
        // Two days since the last crate makes this login a new day, which must clear the earlier
        // status set at index 8.
        a.crateDate = game.server.Now.AddDays(-2);
        a.dailyTasksStatus[8] = 1;
        game.LogInAndLoad("ember");
        Assert.Equal("True", game.Do("Notifications.dailyNotificationIcon"));
        // The stale status at index 8 is cleared on the server as the new day starts.
        Assert.Equal(new int[15], a.dailyTasksStatus);
        game.Do("MainSceneUI.ClickUserProfilePanel");
        game.Do("UserProfile.ClickGetDailyCrate");
        game.Wait(0.1f);
        // The crate lands in the first inventory slot as item 14 with an amount of 1.
        Assert.Equal((14, 1), (a.inventoryIds[0], a.inventoryAmounts[0]));
        Assert.Equal("You received <color=#ffff00ff>1</color> Random Crate", game.Do("MainSceneUI.receivedItemDescription"));
        Assert.Equal("False", game.Do("Notifications.dailyNotificationIcon"));

        // This is set on the server between sessions, and the second login on the same day must
        // load it back rather than reset it.
        a.dailyTasksProgress[9] = 3;
        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("ember");
        game.Do("MainSceneUI.ClickUserProfilePanel");
        // The crate button is hidden because today's crate has been taken.
        Assert.Equal("False", game.Do("UserProfile.dailyCrateButton"));
        Assert.Equal(3, DataStorage.dailyTasksProgress[9]);
        Assert.Equal(15, DataStorage.dailyTasksStatus.Count);
    }
}
