/*
 * Checks what logging in loads. Each test seeds an account on game.server, changes its fields,
 * logs in through the splash screen and compares DataStorage, the shown UI and the stored account.
 * The asserts on the account after login read the same object the server holds, so they show what
 * the game saved back.
 */
using System;
using UnityEngine;
using Xunit;

public class AccountLoadTests
{
    [Fact]
    public void AStoredDragonOpensTheMainSceneWithWhatTheAccountOwns()
    {
        using var game = new Game();
        Account a = game.SeedAccount("ember");
        a.coins = 321;
        // Item id 0 in slot 0 is expected to load as a single Inventory entry named Apple with an
        // amount of 3.
        a.inventoryIds[0] = 0; a.inventoryAmounts[0] = 3;
        a.crystals[2] = 7;
        game.LogInAndLoad("ember");
        Assert.Equal("MainScene_1", Engine.activeScene);
        Assert.Equal("Ember", DataStorage.dragonName);
        Assert.Equal(3, DataStorage.dragonLevel);
        Assert.Equal(321, DataStorage.userCoins);
        Assert.Equal("Apple", Assert.Single(DataStorage.Inventory).Name);
        Assert.Equal(3, DataStorage.Inventory[0].Amount);
        Assert.Equal(7, DataStorage.crystalAmount[2]);
        // 3_5 is the first of the colors SeedAccount gives the dragon, and its favoriteFood 0 is
        // expected to load as the Apple.
        Assert.Equal("3_5", DataStorage.firstMatColor);
        Assert.Equal("Apple", DataStorage.dragonFavoriteFoodName);
    }

    [Fact]
    public void TimeAwayLowersHungerRefillsEnergyAndIsSaved()
    {
        using var game = new Game();
        Account a = game.SeedAccount("ember");
        // lastActivity is 100 minutes before the server's Now. The 100..101 range below leaves
        // room for the seconds the login itself takes.
        a.lastActivity = game.server.Now.AddMinutes(-100);
        a.dragon.energy = 50;
        game.LogInAndLoad("ember");
        Assert.InRange(DataStorage.minutesFromLastLogin, 100, 101);
        // With 100 minutes, hunger is 80 - 5 = 75 and energy is 50 + 100 / 5 = 70. Integer
        // division keeps energy at 70 at 101 minutes too.
        Assert.Equal(80f - 0.05f * DataStorage.minutesFromLastLogin, DataStorage.dragonHunger, 3);
        Assert.Equal(50 + DataStorage.minutesFromLastLogin / 5, DataStorage.dragonEnergy);
        Assert.Contains(DataStorage.minutesFromLastLogin + " Minutes has passed since your last login", DataStorage.offlineNotificationDescription);
        Assert.Equal(DataStorage.dragonHunger, a.dragon.hunger, 3);
        Assert.Equal(DataStorage.dragonEnergy, a.dragon.energy);
    }

    [Fact]
    public void HungerRunningOutOfflineCostsAHeart()
    {
        using var game = new Game();
        Account a = game.SeedAccount("ember");
        a.dragon.hunger = 10f;
        a.dragon.lives = 2;
        // At the 0.05 a minute the previous test expects, 300 minutes would take 15 from a hunger
        // of 10. Hunger runs out and lives drop from 2 to 1, and the main scene still opens
        // because a heart remains.
        a.lastActivity = game.server.Now.AddMinutes(-300);
        game.LogInAndLoad("ember");
        Assert.Equal(1, DataStorage.dragonLives);
        Assert.Equal("True", game.Do("MainSceneUI.dragonLoseHeartPanel"));
        Assert.Equal(1, a.dragon.lives);
        Assert.Equal("MainScene_1", Engine.activeScene);
    }

    [Fact]
    public void AnErrorReplyWhileLoadingShowsTheLoadingErrorThenLoadsEveryPartAgain()
    {
        using var game = new Game();
        game.SeedAccount("ember");
        game.ToSplashScreen();
        game.LogIn("ember", "secret");
        // One frame after the click, the login reply has set DataStorage.randomKey, and the server
        // has stored that value as the session key.
        Engine.Frame();
        Assert.Equal(DataStorage.randomKey, game.server.accounts[0].sessionKey);
        // With the stored key changed, the loading requests that follow are expected to get error
        // replies.
        game.server.accounts[0].sessionKey = "taken by another login";
        game.Wait(2);
        Assert.Equal("SplashScreen", Engine.activeScene);
        Assert.Equal("True", game.Do("SplashScreen.errorOnLoginPanel"));
        Assert.Equal("An error occured, please try again.", game.Do("SplashScreen.errorOnLoginTextPanel"));

        // Once the key is put back, the next retry is expected to load every part and open the
        // main scene.
        game.server.accounts[0].sessionKey = DataStorage.randomKey;
        game.Wait(2);
        Assert.Equal("MainScene_1", Engine.activeScene);
    }
}
