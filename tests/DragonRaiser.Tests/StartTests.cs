/*
 * Covers start-up and account entry: the version check in the Loader scene, sign-up checks and
 * refusals, login and what it stores, and focus moving between the login fields. Each test builds
 * a Game against a fake server, reaches the splash screen, drives the SplashScreen fields with Do,
 * and reads back the shown text and the static DataStorage values.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoaderOpensTheSplashScreenWhenTheServerHasThisVersion()
    {
        using var game = new Game();
        Assert.Equal("False", game.Do("Loader.upgradePanel"));
        game.ToSplashScreen();
        Assert.Equal("SplashScreen", Engine.activeScene);
        Assert.Equal("True", game.Do("SplashScreen.loginPanel"));
    }

    [Fact]
    public void AnotherVersionOnTheServerShowsTheUpgradePanelAndItsLink()
    {
        // A server version that differs from the client's stops the loader at the upgrade panel.
        using var game = new Game(serverVersion: "1.1");
        game.Wait(4);
        Assert.Equal("Loader", Engine.activeScene);
        Assert.Equal("New version available (1.1)", game.Do("Loader.newVersion"));
        game.Do("Loader.ClickOnUpgradeLink");
        // The link is the server URL plus the download path for the new version.
        Assert.Equal(game.server.Url + "/Download/DragonRaiser-1.1.zip", Application.openedURL);
    }

    [Fact]
    public void SignUpCreatesTheAccountAndRefusesTakenNamesAndEmailsAndAnUnreachableServer()
    {
        using var game = new Game();
        game.ToSplashScreen();
        // SignUp returns the error text shown, or "(empty)" when there is none.
        Assert.Equal("(empty)", game.SignUp("ember", "secret", "ember@example.com"));
        Assert.Equal("True", game.Do("SplashScreen.loginPanel"));
        Assert.Equal("ember", game.Do("SplashScreen.usernameLoginText"));
        Assert.Equal("Username already exists", game.SignUp("ember", "secret", "other@example.com"));
        Assert.Equal("This email is registered with another account", game.SignUp("other", "secret", "ember@example.com"));
        // After both refusals, the first account is still the only one.
        Assert.Single(game.server.accounts);

        // With the server stopped the request fails, and the typed username stays in its field.
        game.server.Stop();
        Assert.Equal("An error occurred, please try again", game.SignUp("other", "secret", "other@example.com"));
        Assert.Equal("other", game.Do("SplashScreen.usernameSignUpText"));
    }

    [Fact]
    public void SignUpChecksEachFieldAndPostsNothingOnAnError()
    {
        using var game = new Game();
        game.ToSplashScreen();
        // With every field wrong at once, each field shows its own error and no account is posted.
        game.SignUp("abc", "", "no-at-sign");
        Assert.Equal("username must have at least 4 characters", game.Do("SplashScreen.registerUsernameErrorDisplay"));
        Assert.Equal("password input cannot be empty", game.Do("SplashScreen.registerPasswordErrorDisplay"));
        Assert.Equal("this is not an email format", game.Do("SplashScreen.registerEmailErrorDisplay"));
        Assert.Empty(game.server.accounts);
    }

    [Fact]
    public void LoginLoadsTheAccountAndRemembersItsNameButNotItsPasswordForTheNextStart()
    {
        using var game = new Game();
        game.ToSplashScreen();
        game.SignUp("ember", "secret", "ember@example.com");
        game.Do("SplashScreen.rememberDataToggle = true");
        game.LogIn("ember", "secret");
        Assert.Equal(1, DataStorage.userID);
        Assert.Equal(GameServer.StartingCoins, DataStorage.userCoins);
        Assert.Equal(GameServer.StartingEmeralds, DataStorage.userEmeralds);
        Assert.Equal("ember", DataStorage.username);
        Assert.Equal(0, DataStorage.tutorialStep);
        // The stored login date must be recent, within the last minute.
        Assert.True(DateTime.Parse(DataStorage.loginDate) > DateTime.Now.AddMinutes(-1));
        game.Wait(0.1f); // the session key made after the login reply
        Assert.NotNull(game.server.accounts[0].sessionKey);
        Assert.Equal(game.server.accounts[0].sessionKey, DataStorage.randomKey);

        game.Restart();
        game.ToSplashScreen();
        Assert.Equal("ember", game.Do("SplashScreen.usernameLoginText"));
        Assert.Equal("(empty)", game.Do("SplashScreen.passwordLoginText"));
        // The saved preferences file holds the name but never the password text.
        Assert.DoesNotContain("secret", System.IO.File.ReadAllText(PlayerPrefs.path));
    }

    [Fact]
    public void LoginRefusesAWrongPasswordAnEmptyNameAndAnActiveSession()
    {
        using var game = new Game();
        game.ToSplashScreen();
        game.SignUp("ember", "secret", "ember@example.com");
        game.LogIn("ember", "wrong");
        Assert.Equal("Username or password are wrong, please verify the information provided!", game.Do("SplashScreen.errorOnLoginTextPanel"));
        game.LogIn("", "secret");
        Assert.Equal("username input cannot be empty", game.Do("SplashScreen.errorOnLoginText"));

        // Activity 20 seconds ago counts as a live session, and the message gives a wait of 30 to
        // 40 seconds.
        game.server.accounts[0].lastActivity = game.server.Now.AddSeconds(-20);
        game.LogIn("ember", "secret");
        Assert.Matches(@"^There is already an active session with this account, please try again in (3\d|40) seconds\.$", game.Do("SplashScreen.errorOnLoginTextPanel"));
        // The refused login leaves the user ID at 0.
        Assert.Equal(0, DataStorage.userID);
    }

    [Fact]
    public void TabMovesFromTheUsernameToThePasswordField()
    {
        using var game = new Game();
        game.ToSplashScreen();
        game.Do("SplashScreen.usernameLoginText = ember");
        // Tab moves focus, so the password field shows as empty and selected.
        game.Do("key Tab");
        Assert.Equal("(empty) [selected]", game.Do("SplashScreen.passwordLoginText"));
    }
}
