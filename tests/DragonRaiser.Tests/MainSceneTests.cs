/*
 * Logs out through the profile panel and checks that the client state is cleared. It then changes
 * the account on the server while logged out and logs in again, so the new coins and dragon name
 * can only come from the server and not from the client's earlier data.
 */
using UnityEngine;
using Xunit;

public class MainSceneTests
{
    [Fact]
    public void LoggingOutReturnsToTheSplashScreenAndTheNextLoginLoadsTheAccountAnew()
    {
        using var game = new Game();
        Account a = game.SeedAccount("ember");
        game.LogInAndLoad("ember");
        game.Do("MainSceneUI.ClickUserProfilePanel");
        game.Do("MainSceneUI.ClickOnForceLogOut");
        game.Wait(1);
        Assert.Equal("SplashScreen", Engine.activeScene);
        Assert.Empty(DataStorage.Inventory);
        Assert.False(DataStorage.isLogged);

        // the session seen a minute ago is over; the account changed meanwhile
        game.Wait(61);
        a.coins = 777;
        a.dragon.name = "Cinder";
        // Uses plain LogIn, so the two-second wait is what covers loading the main scene.
        game.LogIn("ember", "secret");
        game.Wait(2);
        Assert.Equal("MainScene_1", Engine.activeScene);
        Assert.Equal("777", game.Do("MainSceneUI.playerCoins"));
        Assert.Equal("Cinder", DataStorage.dragonName);
        Assert.Empty(Engine.errors);
    }
}
