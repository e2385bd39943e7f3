/*
 * Covers password recovery by e-mailed code and the splash-screen settings that must persist
 * across a restart, with GameSteps helpers for each recovery step. The recovery path is
 * AskRecoveryCode, then EnterCode, then NewPassword; each step types into SplashScreen fields
 * through Do and waits a second for the server reply. The fake server's mail outbox holds the sent
 * message, and the five-digit code is read from its text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RecoveryTests
{
    [Fact]
    public void TheMailedCodeLetsThePlayerSetANewPassword()
    {
        using var game = new Game();
        game.ToSplashScreen();
        game.SignUp("ember", "secret", "ember@example.com");
        game.AskRecoveryCode("ember@example.com");
        Assert.Equal("True", game.Do("SplashScreen.emailCodePanel"));
        // Exactly one message is expected in the outbox.
        string mail = game.server.mail.messages.Single();
        Assert.Contains("To: ember@example.com", mail);
        // Reads the five digits that follow "code is" in the mail body.
        game.EnterCode(Regex.Match(mail, @"code is (\d{5})").Groups[1].Value);
        Assert.Equal("True", game.Do("SplashScreen.newPasswordPanel"));
        game.NewPassword("dragon1", "dragon1");
        Assert.Equal("True", game.Do("SplashScreen.newPasswordSuccessfulPanel"));

        game.Do("SplashScreen.ClickOnCancelForgotPassword");
        game.LogIn("ember", "secret");
        Assert.Equal("Username or password are wrong, please verify the information provided!", game.Do("SplashScreen.errorOnLoginTextPanel"));
        game.LogIn("ember", "dragon1");
        // The first account created gets user ID 1, so a successful login sets that ID.
        Assert.Equal(1, DataStorage.userID);
    }

    [Fact]
    public void AnUnknownEmailAWrongCodeAndDifferentPasswordsAreRefused()
    {
        using var game = new Game();
        game.ToSplashScreen();
        game.SignUp("ember", "secret", "ember@example.com");
        game.AskRecoveryCode("nobody@example.com");
        Assert.Equal("The provided email is not associated with an account", game.Do("SplashScreen.forgotPasswordInstructions"));
        // An unknown address sends no mail.
        Assert.Empty(game.server.mail.messages);

        game.Do("SplashScreen.emailToSendPasswordInput = ember@example.com");
        game.Do("SplashScreen.VerifyExistingEmailOnAccount");
        game.Wait(1);
        // The wrong code is derived from the real one by adding 1 and wrapping within five digits;
        // for example, 99999 gives 00000.
        string code = DataStorage.recoveryKey, wrong = ((int.Parse(code) + 1) % 100000).ToString("D5");
        game.EnterCode(wrong);
        Assert.Equal("Please verify the code you recive on your email.", game.Do("SplashScreen.emailCodeErrorTxt"));
        // a code that the server did not keep is refused there too
        DataStorage.recoveryKey = wrong;
        // Clears the shown error so the next assertion sees a fresh message.
        game.Do("SplashScreen.emailCodeErrorTxt =");
        game.EnterCode(wrong);
        Assert.Equal("Please verify the code you recive on your email.", game.Do("SplashScreen.emailCodeErrorTxt"));
        // The new-password panel never opens for either wrong code.
        Assert.Equal("False", game.Do("SplashScreen.newPasswordPanel"));

        // Restoring the real key lets the correct code through.
        DataStorage.recoveryKey = code;
        game.EnterCode(code);
        game.NewPassword("dragon1", "dragon2");
        Assert.Equal("Passwords doesnt match. Please verify both passwords.", game.Do("SplashScreen.newPasswordErrorTxt"));
        // The stored password stays unchanged when the two fields differ.
        Assert.Equal("secret", game.server.accounts[0].password);
    }

    [Fact]
    public void SfxVolumeAndGraphicsQualityAreKeptForTheNextStart()
    {
        using var game = new Game();
        game.ToSplashScreen();
        game.Do("SplashScreenSettings.ClickOnDisplaySettings");
        game.Do("SplashScreenSettings.ClickDisplayAudioPanel");
        game.Do("SplashScreenSettings.sfxAudioSlider = 40");
        // A slider value of 40 sets each river audio source to a volume of 0.03, compared to four
        // decimal places.
        Assert.All(RiverVolumes(), v => Assert.Equal(0.03f, v, 4));
        game.Do("SplashScreenSettings.ClickOnDisplaySettings");
        game.Do("SplashScreenSettings.ClickDisplayGraphicsPanel");
        game.Do("SplashScreenSettings.ChangeGraphicsQuality 2");
        // Lists each quality button's state on its own line by index; carriage returns are
        // stripped so the comparison works with either line ending.
        Assert.Equal("[0] True\n[1] False\n[2] True\n[3] True", game.Do("SplashScreenSettings.graphicsQualityButton").Replace("\r", ""));

        // Setting level 3 before Restart shows that level 2 is reloaded from saved settings rather
        // than left over in the engine.
        QualitySettings.SetQualityLevel(3);
        game.Restart();
        game.ToSplashScreen();
        Assert.Equal("40", game.Do("SplashScreenSettings.sfxAudioSlider"));
        Assert.All(RiverVolumes(), v => Assert.Equal(0.03f, v, 4));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
    }

    /// <summary>
    /// Reads the volume of every river audio source held by the single SplashScreenSettings
    /// component.
    /// </summary>
    static float[] RiverVolumes() =>
        ((SplashScreenSettings)Engine.AllComponents(typeof(SplashScreenSettings)).Single()).sfxRiverAudioSources.Select(a => a.volume).ToArray();
}

public static partial class GameSteps
{
    /// <summary>Forgot password: the e-mail typed and sent.</summary>
    public static void AskRecoveryCode(this Game game, string email)
    {
        game.Do("SplashScreen.ClickOnForgotPassword");
        game.Do("SplashScreen.emailToSendPasswordInput = " + email);
        game.Do("SplashScreen.VerifyExistingEmailOnAccount");
        game.Wait(1);
    }

    public static void EnterCode(this Game game, string code)
    {
        game.Do("SplashScreen.emailCodeInput = " + code);
        game.Do("SplashScreen.ClickOnContinueEmailCode");
        game.Wait(1);
    }

    public static void NewPassword(this Game game, string password, string again)
    {
        game.Do("SplashScreen.newPasswordInput = " + password);
        game.Do("SplashScreen.newPasswordVerifyInput = " + again);
        game.Do("SplashScreen.ClickOnContinueOnNewPassword");
        game.Wait(1);
    }
}
