// The start's part of the Unity project: the loader scene and the splash screen (login, sign-up, recovery, settings).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The port of the mail server on the game server's host (RecoveryKeyEmail's settings).</summary>
    public static int mailPort;

    /// <summary>
    /// Hands the engine a builder for each of the two scenes. Program.Boot sets DataStorage.server
    /// and mailPort before it calls Scenes.Register, so both values are in place whenever a builder
    /// runs.
    /// </summary>
    static void RegisterLoaderAndSplashScreen()
    {
        Engine.RegisterScene("Loader", () =>
        {
            // kept across scenes by DataStorage.Awake
            GameObject gameManager = Obj("GameManager");
            // Puts the shared managers on one object. AudioManager plays a clip each time another
            // script raises one of its static flags.
            gameManager.AddComponent<DataStorage>();
            gameManager.AddComponent<DatabaseManager>();
            gameManager.AddComponent<ScenesLoader>();
            gameManager.AddComponent<AudioManager>();

            Loader loader = Add<Loader>("Loader");
            // Sets the build's own version from Scenes.GameVersion ("1.0").
            loader.actualVersion = GameVersion;
            // Panels are created inactive (false), so they stay hidden until a script shows them.
            // TypedInput will only click a button whose object is activeInHierarchy, so the
            // buttons under these panels answer only while the panel is shown.
            loader.noInternetPanel = Obj("NoInternetPanel", loader.transform, false);
            // Wire adds a Button named after the handler under the panel. The typed line
            // "Loader.RetryConnectionToInternet" finds this button in Scenes.buttons and clicks
            // it.
            Wire(loader, "RetryConnectionToInternet", parent: loader.noInternetPanel.transform);
            loader.upgradePanel = Obj("UpgradePanel", loader.transform, false);
            loader.newVersion = Add<Text>("NewVersion", loader.upgradePanel.transform);
            Wire(loader, "ClickOnUpgradeLink", parent: loader.upgradePanel.transform);
        });

        Engine.RegisterScene("SplashScreen", () =>
        {
            // Makes EventSystem.current exist, so InputField.Select has somewhere to record focus
            // and TypedInput can report a field as "[selected]".
            Add<EventSystem>("EventSystem");
            SplashScreen s = Add<SplashScreen>("SplashScreen");
            Transform t = s.transform;
            Splashscreen_Trans translations = Add<Splashscreen_Trans>("Translations");
            s.translations = translations;
            s.noInternetPanel = Obj("NoInternetPanel", t, false);
            Wire(s, "RetryConnectionToInternet", parent: s.noInternetPanel.transform);
            s.splashScreenParchmentAnimator = Add<Animator>("Parchment", t);
            s.splashScreenParchmentAnimator.enabled = false;
            // Objs names the dragons DisplayDragon_0 to DisplayDragon_2, all hidden at start.
            s.displayDragons = Objs("DisplayDragon", 3, t, false);

            // The login panel is the only splash panel created active, so it is what the player
            // sees first.
            s.loginPanel = Obj("LoginPanel", t);
            Transform login = s.loginPanel.transform;
            s.usernameLoginText = Add<InputField>("UsernameInput", login);
            s.passwordLoginText = Add<InputField>("PasswordInput", login);
            // Keyboard navigation moves down from username to password. The sign-up chain below
            // does the same, going username, password, email.
            s.usernameLoginText.selectOnDown = s.passwordLoginText;
            // One Text is shared by the screen and its translations, so both write to the same
            // label.
            s.errorOnLoginText = translations.errorOnLoginText = Add<Text>("ErrorOnLogin", login);
            s.rememberDataToggle = Add<Toggle>("RememberData", login);
            Wire(s, "ClickLoginButton", parent: login);
            Wire(s, "ClickDisplaySignUpPanel", parent: login);
            Wire(s, "ClickOnForgotPassword", parent: login);

            s.signUpPanel = Obj("SignUpPanel", t, false);
            Transform signUp = s.signUpPanel.transform;
            s.usernameSignUpText = Add<InputField>("UsernameInput", signUp);
            s.passwordSignUpText = Add<InputField>("PasswordInput", signUp);
            s.emailSignupText = Add<InputField>("EmailInput", signUp);
            s.usernameSignUpText.selectOnDown = s.passwordSignUpText;
            s.passwordSignUpText.selectOnDown = s.emailSignupText;
            s.registerUsernameErrorDisplay = Add<Text>("UsernameError", signUp);
            s.registerPasswordErrorDisplay = Add<Text>("PasswordError", signUp);
            s.registerEmailErrorDisplay = Add<Text>("EmailError", signUp);
            Wire(s, "ClickRegisterButton", parent: signUp);
            Wire(s, "ClickDisplayLoginPanel", parent: signUp);

            // The member name is spelled as the SplashScreen field declares it, so the assignment
            // compiles.
            s.resgisterAccountStatusPanel = Obj("RegisterAccountStatusPanel", t, false);
            s.registerAccountSuccess = Obj("RegisterAccountSuccess", s.resgisterAccountStatusPanel.transform, false);
            s.errorOnRegisteredOnDatabase = Add<Text>("ErrorOnRegister", s.resgisterAccountStatusPanel.transform);
            s.errorOnLoginPanel = Obj("ErrorOnLoginPanel", t, false);
            s.errorOnLoginTextPanel = Add<Text>("ErrorOnLoginText", s.errorOnLoginPanel.transform);
            s.loadingPanel = Obj("LoadingPanel", t, false);

            s.forgotPasswordPanel = Obj("ForgotPasswordPanel", t, false);
            s.forgotPasswordInstructions = Add<Text>("Instructions", s.forgotPasswordPanel.transform);
            s.emailToSendPasswordInput = Add<InputField>("EmailInput", s.forgotPasswordPanel.transform);
            Wire(s, "VerifyExistingEmailOnAccount", parent: s.forgotPasswordPanel.transform);
            Wire(s, "ClickOnCancelForgotPassword", parent: s.forgotPasswordPanel.transform);
            s.emailCodePanel = Obj("EmailCodePanel", t, false);
            s.emailCodeInput = Add<Text>("CodeInput", s.emailCodePanel.transform);
            s.emailCodeErrorTxt = Add<Text>("CodeError", s.emailCodePanel.transform);
            Wire(s, "ClickOnContinueEmailCode", parent: s.emailCodePanel.transform);
            s.newPasswordPanel = Obj("NewPasswordPanel", t, false);
            s.newPasswordInput = Add<Text>("NewPasswordInput", s.newPasswordPanel.transform);
            s.newPasswordVerifyInput = Add<Text>("NewPasswordVerifyInput", s.newPasswordPanel.transform);
            s.newPasswordErrorTxt = Add<Text>("NewPasswordError", s.newPasswordPanel.transform);
            Wire(s, "ClickOnContinueOnNewPassword", parent: s.newPasswordPanel.transform);
            s.newPasswordSuccessfulPanel = Obj("NewPasswordSuccessfulPanel", t, false);
            // ClickOnCancelForgotPassword now has two buttons, one on each of two panels. A typed
            // click uses the first one whose panel is shown.
            Wire(s, "ClickOnCancelForgotPassword", parent: s.newPasswordSuccessfulPanel.transform);
            RecoveryKeyEmail mail = Add<RecoveryKeyEmail>("RecoveryKeyEmail");
            mail.smtpHost = new System.Uri(DataStorage.server).Host;
            mail.smtpPort = mailPort;
            mail.senderEmail = "dragonraiser@localhost";

            SplashScreenSettings settings = Add<SplashScreenSettings>("SplashScreenSettings");
            // The opener sits directly under the splash screen, so it stays visible while the
            // settings panel is hidden.
            Wire(settings, "ClickOnDisplaySettings", parent: t);
            settings.settingsPanel = Obj("SettingsPanel", settings.transform, false);
            Transform panels = settings.settingsPanel.transform;
            Wire(settings, "ClickonHideSettings", parent: panels);
            settings.mainSettingsPanel = Obj("MainSettingsPanel", panels);
            Wire(settings, "ClickDisplayAudioPanel", parent: settings.mainSettingsPanel.transform);
            Wire(settings, "ClickDisplayGraphicsPanel", parent: settings.mainSettingsPanel.transform);
            Wire(settings, "ClickDisplayControlsPanel", parent: settings.mainSettingsPanel.transform);
            settings.audioPanel = Obj("AudioPanel", panels, false);
            settings.graphicsPanel = Obj("GraphicsPanel", panels, false);
            settings.controlPanel = Obj("ControlPanel", panels, false);
            foreach (GameObject panel in new[] { settings.audioPanel, settings.graphicsPanel, settings.controlPanel })
                Wire(settings, "ClickOnDisplaySettings", parent: panel.transform);
            // The slider runs from 0 to 100. The listener drops the new value, so the
            // parameterless handler is only told that the slider changed.
            settings.backgroundAudioSlider = Slider("BackgroundAudioSlider", settings.audioPanel.transform, 100);
            settings.backgroundAudioSlider.onValueChanged.AddListener(v => settings.backgroundAudioSliderChangeValue());
            settings.sfxAudioSlider = Slider("SFXAudioSlider", settings.audioPanel.transform, 100);
            settings.sfxAudioSlider.onValueChanged.AddListener(v => settings.sfxAudioSliderChangeValue());
            settings.graphicsQualityButton = new Button[4];
            // These are the quality levels that the four buttons pass. Wire names them
            // "ChangeGraphicsQuality 0", "... 2", "... 3" and "... 5", and the typed line
            // "SplashScreenSettings.ChangeGraphicsQuality 3" matches the third button by comparing
            // its argument as a string.
            int[] qualities = { 0, 2, 3, 5 };
            for (int i = 0; i < 4; i++) settings.graphicsQualityButton[i] = Wire(settings, "ChangeGraphicsQuality", qualities[i], settings.graphicsPanel.transform);
            settings.backgroundAudioSource = Add<AudioSource>("BackgroundMusic");
            settings.forestBackgroundAudioSource = Add<AudioSource>("ForestAmbience");
            // A null parent makes River_0 and River_1 top-level objects.
            settings.sfxRiverAudioSources = Adds<AudioSource>("River", 2, null);

            Add<Tab>("Tab");
        });
    }
}
