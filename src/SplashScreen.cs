/*
 * Drives the login screen. It checks the login, sign-up and password-recovery forms, posts login
 * and registration forms to the server with WWW coroutines, and turns the comma-separated login
 * reply into values on DataStorage. Password recovery is split between button handlers that raise
 * static request flags on DatabaseManager and RecoveryKeyEmail, and Update, which polls
 * DatabaseManager's status fields every frame and moves the panels forward. Those status fields
 * use 1 for success and -2 for failure, and Update sets them back to -1 once handled, so each
 * result acts only once. The recovery code is made locally before any email is sent, so
 * GenerateRandomRecoveryKey has to run before a typed code can be checked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;

public class SplashScreen : MonoBehaviour
{
    //SCRIPTS USED BY THIS SCRIPT-----------------------
    [Header("Extra Scripts")]
    public Splashscreen_Trans translations;






    /// <summary>
    /// DisplayParchment enables this animator one second after Start and then sets its
    /// DisplaySplashScreenParchment flag.
    /// </summary>
    public Animator splashScreenParchmentAnimator;
    public GameObject noInternetPanel;

    //LOGIN PANEL---------------------
    public GameObject loginPanel;
    public GameObject signUpPanel;

    /// <summary>
    /// ClickLoginButton resets this at the start and any failed field check sets it. A login
    /// request is made only when it stays false.
    /// </summary>
    private bool errorOnLogin;
    public InputField usernameLoginText;
    public InputField passwordLoginText;
    public Text errorOnLoginText;
    public GameObject errorOnLoginPanel;
    public Text errorOnLoginTextPanel;
    /// <summary>
    /// SuccessOnLogin reads this to decide whether the username is kept in PlayerPrefs for the next
    /// Start.
    /// </summary>
    public Toggle rememberDataToggle;

    //REGISTER PANEL----------------------
    private bool errorOnRegister;
    public InputField usernameSignUpText;
    public InputField passwordSignUpText;
    public InputField emailSignupText;
    public Text registerUsernameErrorDisplay;
    public Text registerPasswordErrorDisplay;
    public Text registerEmailErrorDisplay;
    public GameObject resgisterAccountStatusPanel;
    public GameObject registerAccountSuccess;
    public Text errorOnRegisteredOnDatabase;

    public GameObject loadingPanel;
    /// <summary>
    /// Start activates one entry chosen at random; the others keep whatever state they already had.
    /// </summary>
    public GameObject[] displayDragons;

    //FORGOT PASSWORD
    public GameObject forgotPasswordPanel;
    public Text forgotPasswordInstructions;
    public InputField emailToSendPasswordInput;

    public GameObject emailCodePanel;
    public Text emailCodeInput;
    /// <summary>
    /// Set from the typed code only after it passes the local check in ClickOnContinueEmailCode,
    /// right before DatabaseManager.verifyRecoveryKeyCode is raised.
    /// </summary>
    public static string recoveryKeyCode;
    public Text emailCodeErrorTxt;

    public GameObject newPasswordPanel;
    public Text newPasswordInput;
    public Text newPasswordVerifyInput;
    public Text newPasswordErrorTxt;
    public GameObject newPasswordSuccessfulPanel;


    private string recoveryKey;
    /// <summary>
    /// Filled by ClickOnContinueOnNewPassword only when both entries match and are long enough,
    /// just before DatabaseManager.updateNewPassword is raised.
    /// </summary>
    public static string newPasswordForUser;


    /// <summary>
    /// Eleven slots filled from the comma-separated login reply. SuccessOnLogin reads slot 0 as the
    /// user id, 1 as the login date, 2 and 3 as coins and emeralds, 6 as the last saved date, 7 as
    /// the daily crate date and 8 as the tutorial step. LoginAccount reads 4 and 5 for the session
    /// check.
    /// </summary>
    public string[] loginData = new string[11];

    /// <summary>
    /// A single static generator shared by every call to SecureRandomDigit.
    /// </summary>
    private static readonly RNGCryptoServiceProvider secureRandom = new RNGCryptoServiceProvider();


    void Start()
    {
        DataStorage.isOnLoginScreen = true;

        forgotPasswordPanel.SetActive(false);

        // Random.Range with integer arguments excludes the upper bound, so the index runs from 0
        // to Length - 1.
        displayDragons[UnityEngine.Random.Range(0, displayDragons.Length)].SetActive(true);
        DragonMood.isInitialized = false;

        // Only a stored "yes" restores the fields. SuccessOnLogin stores an empty SavedPassword in
        // both branches, so the password field comes back empty.
        if (PlayerPrefs.GetString("RememberData", string.Empty) == "yes")
        {
            this.usernameLoginText.text = PlayerPrefs.GetString("SavedUsername", string.Empty);
            this.passwordLoginText.text = PlayerPrefs.GetString("SavedPassword", string.Empty);
        }
        // Delays the parchment animation by one second.
        Invoke("DisplayParchment", 1f);
    }

    void Update()
    {
        // Runs every frame, so the no-internet panel follows DataStorage.internetConnectionStatus
        // as soon as it changes.
        if (DataStorage.internetConnectionStatus == true)
        {
            noInternetPanel.SetActive(false);
        }
        else
        {
            noInternetPanel.SetActive(true);
        }
        // The flag is cleared before the panels change, so the error is shown once and not on
        // every frame.
        if (DatabaseManager.errorLoadingAccount == true)
        {
            DatabaseManager.errorLoadingAccount = false;
            loadingPanel.SetActive(false);
            errorOnLoginPanel.SetActive(true);
            errorOnLoginTextPanel.text = "An error occured, please try again.";
        }

        // Status 1 means the email belongs to an account, so the handler moves on to the code
        // panel and requests the email. Resetting to -1 afterwards stops it from firing again on
        // the next frame.
        if (DatabaseManager.sendRecoveryKeyToAccountStatus == 1)
        {
            this.ClickOnContinueForgotPassword();
            DatabaseManager.sendRecoveryKeyToAccountStatus = -1;
        }
        else if (DatabaseManager.sendRecoveryKeyToAccountStatus == -2)
        {
            DatabaseManager.sendRecoveryKeyToAccountStatus = -1;
            forgotPasswordInstructions.text = "The provided email is not associated with an account";
        }
        // Status 1 opens the new-password panel with both fields cleared. Status -2 keeps the user
        // on the code panel and shows an error.
        if (DatabaseManager.verifyRecoveryKeyCodeStatus == 1)
        {
            DatabaseManager.verifyRecoveryKeyCodeStatus = -1;
            emailCodePanel.SetActive(false);
            newPasswordPanel.SetActive(true);
            newPasswordInput.text = string.Empty;
            newPasswordVerifyInput.text = string.Empty;
        }
        else if (DatabaseManager.verifyRecoveryKeyCodeStatus == -2)
        {
            DatabaseManager.verifyRecoveryKeyCodeStatus = -1;
            emailCodeErrorTxt.text = "Please verify the code you recive on your email.";
        }
        // Status 1 replaces the new-password panel with the success panel. Status -2 keeps the
        // panel open and shows an error.
        if (DatabaseManager.updateNewPasswordStatus == 1)
        {
            DatabaseManager.updateNewPasswordStatus = -1;
            newPasswordPanel.SetActive(false);
            newPasswordSuccessfulPanel.SetActive(true);
        }
        else if (DatabaseManager.updateNewPasswordStatus == -2)
        {
            DatabaseManager.updateNewPasswordStatus = -1;
            newPasswordErrorTxt.text = "An error ocurred, Please try again.";
        }
    }
    void DisplayParchment()
    {
        splashScreenParchmentAnimator.enabled = true;
        splashScreenParchmentAnimator.SetBool("DisplaySplashScreenParchment", true);
    }
    public void RetryConnectionToInternet()
    {
        // Only raises a flag; whatever reads DataStorage.verifyInternetConnection carries out the
        // check.
        DataStorage.verifyInternetConnection = true;
    }
    //LOGIN BUTTONS (SPLASHSCREEN)
    public void ClickDisplayLoginPanel()
    {
        loginPanel.SetActive(true);
        signUpPanel.SetActive(false);
    }

    public void ClickDisplaySignUpPanel()
    {
        loginPanel.SetActive(false);
        signUpPanel.SetActive(true);
    }

    public void ClickLoginButton()
    {
        // Every check below writes to the same errorOnLoginText, so when both fields fail, the
        // password message replaces the username message. An empty username is passed to
        // translations instead of getting a fixed text.
        errorOnLogin = false;

        if (usernameLoginText.text.Length == 0)
        {
            translations.SetErrorOnLogin(0);
            errorOnLogin = true;
        }
        else if (usernameLoginText.text.Length < 4)
        {
            errorOnLoginText.text = "username must have at least 4 characters";
            errorOnLogin = true;
        }

        if (passwordLoginText.text.Length == 0)
        {
            errorOnLoginText.text = "password input cannot be empty";
            errorOnLogin = true;
        }
        else if (passwordLoginText.text.Length < 4)
        {
            errorOnLoginText.text = "password must have at least 4 characters";
            errorOnLogin = true;
        }
        if (errorOnLogin == false)
        {
            if (DataStorage.internetConnectionStatus)
            {
                errorOnLoginText.text = string.Empty;
                loadingPanel.SetActive(true);

                // Clears all eleven slots so that no field from an earlier reply carries over into
                // this attempt.
                for(int i=0; i < loginData.Length; i++)
                {
                    loginData[i] = string.Empty;
                }
                StartCoroutine(LoginAccount());
            }
            else
            {
                errorOnLoginText.text = "There is an internet connection problem, please verify your network connection.";
                loadingPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Posts the credentials plus the host name and local IP, then waits frame by frame for the
    /// reply. It then handles three outcomes: an empty reply is a generic error, "fail" means wrong
    /// credentials, and anything else is read as comma-separated account data.
    /// </summary>
    public IEnumerator LoginAccount()
    {

        int secondsSinceLastCheck = 100;

        string hostName = Dns.GetHostName();
        string myIP = Network.player.ipAddress;

        WWWForm loginForm = new WWWForm();
        loginForm.AddField("username", this.usernameLoginText.text);
        loginForm.AddField("password", this.passwordLoginText.text);
        loginForm.AddField("sendData_1", hostName);
        loginForm.AddField("sendData_2", myIP);

        WWW w = new WWW(DataStorage.server + "/LoginAccount.php", loginForm);

        // Yields once per frame until the request finishes, so the scene keeps running while the
        // loading panel is shown.
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (w.error != null && w.error == "couldn't connect to host")
        {
            errorOnLoginText.text = "There is an internet connection problem, please verify your network connection.";
            loadingPanel.SetActive(false);
        }

        // Trimmed so that whitespace around the reply does not break the empty and "fail"
        // comparisons.
        string s = w.text.Trim();
        Debug.Log("LOGIN " + s);

        if (s == string.Empty)
        {
            loadingPanel.SetActive(false);
            this.errorOnLoginPanel.SetActive(true);
            this.errorOnLoginTextPanel.text = "An error occurred, please try again";
            this.Invoke("HideLoginErrors", 1.5f);
        }
        else
        {
            if (s == "fail")
            {
                loadingPanel.SetActive(false);
                this.errorOnLoginPanel.SetActive(true);
                this.errorOnLoginTextPanel.text = "Username or password are wrong, please verify the information provided!";
                this.Invoke("HideLoginErrors", 1.5f);
            }
            else
            {

                // Splits the reply on commas; each field is copied into loginData at the same
                // index.
                string[] _loginData = s.Split(char.Parse(","));

                for (int i = 0; i < _loginData.Length; i++)
                {
                    this.loginData[i] = _loginData[i];
                }
                // A "0" in slot 4 skips the active-session check and logs in at once.
                if (_loginData[4] == "0")
                {
                    this.SuccessOnLogin();
                }
                else
                {
                    DateTime actualDate = DateTime.Parse(_loginData[1]);
                    DateTime lastSessionCheck = DateTime.Parse(_loginData[5]);
                    // Seconds between the server time in slot 1 and the last session check in slot
                    // 5. For example, times 30 seconds apart give 30, and the user is told to wait
                    // 60 - 30 = 30 seconds.
                    secondsSinceLastCheck = (int)((actualDate - lastSessionCheck).TotalSeconds);

                    Debug.Log("LAST CHECK WAS " + secondsSinceLastCheck + " SECONDS AGO");

                    // Less than a minute since the last check counts as another session still
                    // being active. At 60 seconds or more the login goes ahead.
                    if (secondsSinceLastCheck < 60)
                    {
                        loadingPanel.SetActive(false);
                        this.errorOnLoginPanel.SetActive(true);
                        this.errorOnLoginTextPanel.text = "There is already an active session with this account, please try again in " + (60 - secondsSinceLastCheck) + " seconds.";
                        this.Invoke("HideLoginErrors", 4f);
                    }
                    else
                    {
                        this.SuccessOnLogin();
                    }
                   
                    Debug.LogError("seguro multi login");
                }
            }
        }
    }

    public void HideLoginErrors()
    {
        this.errorOnLoginPanel.SetActive(false);
    }

    /// <summary>
    /// Stores the remember choice, copies account values from loginData into DataStorage, raises
    /// the session and random-key flags, and decides whether the daily crate and tasks reset.
    /// </summary>
    private void SuccessOnLogin()
    {
        //PLAYERPREFS FOR REMEMBER DATA
        if (this.rememberDataToggle.isOn == true)
        {
            PlayerPrefs.SetString("RememberData", "yes");
            PlayerPrefs.SetString("SavedUsername", this.usernameLoginText.text);
            PlayerPrefs.SetString("SavedPassword", string.Empty);
        }
        else
        {
            PlayerPrefs.SetString("RememberData", "no");
            PlayerPrefs.SetString("SavedUsername", string.Empty);
            PlayerPrefs.SetString("SavedPassword", string.Empty);
        }

        // int.Parse throws if these slots do not hold plain integers.
        DataStorage.userID = int.Parse(loginData[0]);
        DataStorage.userCoins = int.Parse(loginData[2]);
        DataStorage.userEmeralds = int.Parse(loginData[3]);
        DataStorage.username = usernameLoginText.text;
        DataStorage.startCheckSession = true;
        DatabaseManager.createRandomKey = true;
        DataStorage.loginDate = loginData[1];


        // A reply of never_logged means there is no saved date yet, so the login date is used in
        // its place.
        if (loginData[6] != "never_logged")
        {
            DataStorage.lastSavedDate = loginData[6];
        }
        else
        {
            DataStorage.lastSavedDate = loginData[1];
        }

        DataStorage.tutorialStep = int.Parse(loginData[8]);
        DataStorage.dailyRandomCrateDate = loginData[7];

        DateTime loginDate = DateTime.Parse(DataStorage.loginDate);
        DateTime savedDate = DateTime.Parse(DataStorage.dailyRandomCrateDate);

        // Whole days, truncated toward zero. A login 36 hours after the crate date gives 1 and
        // resets the daily state; 20 hours gives 0 and does not.
        int days = (int)(loginDate - savedDate).TotalDays;

        if (days > 0)
        {
            DataStorage.getDailyFoodCrate = true;
            DataStorage.dailyTasksStatus.Clear();
            DataStorage.dailyTasksProgress.Clear();

            // The loop runs for i = 1 through 15, adding fifteen zero entries to each list.
            for (int i = 1; i < 16; i++)
            {
                DataStorage.dailyTasksStatus.Add(0);
                DataStorage.dailyTasksProgress.Add(0);
            }
            // Slot 5 is marked as loaded directly in this branch, while the other branch asks
            // DatabaseManager for task info instead.
            DataStorage.dataSuccessfullyLoaded[5] = true;
        }
        else
        {
            // On the same day, the crate date moves to one day after the login, and task info is
            // requested after a 1.5 second delay.
            DataStorage.dailyRandomCrateDate = loginDate.AddDays(1).ToString();
            Invoke("LoadDailyTasks", 1.5f);
        }

        DataStorage.dailyRandomCrateNextDate = loginDate.AddDays(1).ToString();
        // Keeps only the text before the first space, which is the date part when ToString
        // includes a time.
        string[] nextDateAndTime = DataStorage.dailyRandomCrateNextDate.Split(char.Parse(" "));
        DataStorage.dailyRandomCrateNextDate = nextDateAndTime[0];
    }

    private void LoadDailyTasks()
    {
        DatabaseManager.loadDailyTaskInfo = true;
    }

    //REGISTER BUTTONS (SPLASHSCREEN)
    public void ClickRegisterButton()
    {
        // Each field writes its own error text and clears it when valid, so all three problems can
        // be shown at once.
        errorOnRegister = false;

        if (usernameSignUpText.text.Length == 0)
        {
            registerUsernameErrorDisplay.text = "username input cannot be empty";
            errorOnRegister = true;
        }
        else if (usernameSignUpText.text.Length < 4)
        {
            registerUsernameErrorDisplay.text = "username must have at least 4 characters";
            errorOnRegister = true;
        }
        else
        {
            registerUsernameErrorDisplay.text = string.Empty;
        }

        if (passwordSignUpText.text.Length == 0)
        {
            registerPasswordErrorDisplay.text = "password input cannot be empty";
            errorOnRegister = true;
        }
        else if (passwordSignUpText.text.Length < 4)
        {
            registerPasswordErrorDisplay.text = "password must have at least 4 characters";
            errorOnRegister = true;
        }
        else
        {
            registerPasswordErrorDisplay.text = string.Empty;
        }

        if (emailSignupText.text.Length == 0)
        {
            registerEmailErrorDisplay.text = "email input cannot be empty";
            errorOnRegister = true;
        }
        else if (emailSignupText.text.Length < 6)
        {
            registerEmailErrorDisplay.text = "email must have at least 6 characters";
            errorOnRegister = true;
        }
        else if (emailSignupText.text.Contains("@"))
        {
            registerEmailErrorDisplay.text = string.Empty;
        }
        else
        {
            registerEmailErrorDisplay.text = "this is not an email format";
            errorOnRegister = true;
        }

        if (errorOnRegister == false)
        {
            // The sign-up values are copied into the login fields as soon as the request starts,
            // so they are already filled in when the login panel returns.
            StartCoroutine(RegisterNewAccount());
            usernameLoginText.text = usernameSignUpText.text;
            passwordLoginText.text = passwordSignUpText.text;
        }

    }

    /// <summary>
    /// Posts username, password and email, then sorts the trimmed reply. The two known error texts,
    /// "error" and an empty reply each show a message; any other reply counts as success and is
    /// logged as the new id.
    /// </summary>
    public IEnumerator RegisterNewAccount()
    {

        WWWForm newForm = new WWWForm();
        newForm.AddField("username", this.usernameSignUpText.text);
        newForm.AddField("password", this.passwordSignUpText.text);
        newForm.AddField("email", this.emailSignupText.text);

        WWW w = new WWW(DataStorage.server + "/RegisterAccount.php", newForm);

        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // A request error is only logged; the reply text is still evaluated below.
        if (w.error != null)
        {
            Debug.LogError(w.error);
        }

        string registerSuccessful = w.text.Trim();

        resgisterAccountStatusPanel.SetActive(true);

        switch (registerSuccessful)
        {
            case "username already exists":
                errorOnRegisteredOnDatabase.text = "Username already exists";
                registerAccountSuccess.SetActive(false);
                break;
            case "email with another account":
                errorOnRegisteredOnDatabase.text = "This email is registered with another account";
                registerAccountSuccess.SetActive(false);
                break;
            case "":
            case "error":
                errorOnRegisteredOnDatabase.text = "An error occurred, please try again";
                registerAccountSuccess.SetActive(false);
                break;
            default:
                errorOnRegisteredOnDatabase.text = string.Empty;
                registerAccountSuccess.SetActive(true);
                // Switches back to the login panel after 1.5 seconds, at the same moment the
                // status panel hides.
                Invoke("ClickDisplayLoginPanel", 1.5f);
                Debug.Log("ID " + registerSuccessful);
                this.usernameSignUpText.text = string.Empty;
                this.passwordSignUpText.text = string.Empty;
                this.emailSignupText.text = string.Empty;
                break;


        }
        // Runs for every outcome, so the status panel stays up for 1.5 seconds whether
        // registration worked or not.
        this.Invoke("HideRegisterAccountStatusPanel", 1.5f);
    }

    private void HideRegisterAccountStatusPanel()
    {
        this.resgisterAccountStatusPanel.SetActive(false);
    }
    //FORGOT PASSWORD

    public void ClickOnForgotPassword()
    {
        // A new five-digit code is made each time the recovery panel opens, replacing any earlier
        // one.
        GenerateRandomRecoveryKey();
        forgotPasswordPanel.SetActive(true);
        loginPanel.SetActive(false);
        forgotPasswordInstructions.text = string.Empty;
    }

    public void ClickOnCancelForgotPassword()
    {
        forgotPasswordPanel.SetActive(false);
        loginPanel.SetActive(true);
        emailCodePanel.SetActive(false);
        newPasswordPanel.SetActive(false);
        newPasswordSuccessfulPanel.SetActive(false);
    }

    /// <summary>
    /// Stores the email in DataStorage and raises DatabaseManager's request flag. The answer comes
    /// back through sendRecoveryKeyToAccountStatus in Update.
    /// </summary>
    public void VerifyExistingEmailOnAccount()
    {
        Debug.Log("RECOVER EMAIL " + emailToSendPasswordInput.text);
        DataStorage.userEmail = emailToSendPasswordInput.text;
        DatabaseManager.sendRecoveryKeyToAnAccount = true;
    }

    /// <summary>
    /// Update calls this once the email is found. It opens the code panel and raises
    /// RecoveryKeyEmail.sendRecoveryEmail.
    /// </summary>
    public void ClickOnContinueForgotPassword()
    {
        forgotPasswordPanel.SetActive(false);
        emailCodePanel.SetActive(true);
        emailCodeInput.text = string.Empty;
        emailCodeErrorTxt.text = string.Empty;

        RecoveryKeyEmail.sendRecoveryEmail = true;

    }

    public void ClickOnContinueEmailCode()
    {
        // The typed code must be exactly five characters and equal DataStorage.recoveryKey before
        // the database check is requested.
        if (emailCodeInput.text.Length != 5 || emailCodeInput.text != DataStorage.recoveryKey)
        {
            emailCodeErrorTxt.text = "Please verify the code you recive on your email.";
        }
        else
        {
            ClickOnVerifyRecoveryCode();
        }
    }

    /// <summary>
    /// The database's answer arrives through verifyRecoveryKeyCodeStatus in Update.
    /// </summary>
    public void ClickOnVerifyRecoveryCode()
    {
        Debug.Log("CHECKING ON DATABASE");
        recoveryKeyCode = emailCodeInput.text;
        DatabaseManager.verifyRecoveryKeyCode = true;
    }

    /// <summary>
    /// The checks run in the order empty, too short, mismatch, so only the first failure is shown.
    /// </summary>
    public void ClickOnContinueOnNewPassword()
    {
        if (newPasswordInput.text.Length == 0)
        {
            newPasswordErrorTxt.text = "password input cannot be empty";
        }
        else if (newPasswordInput.text.Length < 4)
        {
            newPasswordErrorTxt.text = "password must have at least 4 characters";
        }
        else if (newPasswordInput.text != newPasswordVerifyInput.text)
        {
            newPasswordErrorTxt.text = "Passwords doesnt match. Please verify both passwords.";
        }
        else
        {
            newPasswordForUser = newPasswordInput.text;
            DatabaseManager.updateNewPassword = true;
        }
    }

    /// <summary>
    /// Draws bytes until one is below 250, then takes it modulo 10. Because 250 is a multiple of
    /// 10, each digit 0-9 comes from exactly 25 byte values and all digits are equally likely. For
    /// example, 237 gives 7, while 253 is drawn again.
    /// </summary>
    private static int SecureRandomDigit()
    {
        byte[] buffer = new byte[1];
        do
        {
            secureRandom.GetBytes(buffer);
        } while (buffer[0] >= 250);
        return buffer[0] % 10;
    }

    /// <summary>
    /// Builds DataStorage.recoveryKey from five secure random digits and, alongside it,
    /// DataStorage.EncryptedRecoveryKey with one letter per digit. Each digit has two possible
    /// letters and UnityEngine.Random picks between them, so the same code can produce different
    /// letter strings.
    /// </summary>
    void GenerateRandomRecoveryKey()
    {
        DataStorage.EncryptedRecoveryKey = string.Empty;
        DataStorage.recoveryKey = string.Empty;
        int _randomNumber;
        for (int i = 0; i < 5; i++)
        {
            _randomNumber = SecureRandomDigit();
            DataStorage.recoveryKey += "" + _randomNumber + "";
            if (_randomNumber == 0)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    DataStorage.EncryptedRecoveryKey += "h";
                }
                else
                {
                    DataStorage.EncryptedRecoveryKey += "p";
                }
            }
            else if (_randomNumber == 1)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    DataStorage.EncryptedRecoveryKey += "x";
                }
                else
                {
                    DataStorage.EncryptedRecoveryKey += "k";
                }
            }
            else if (_randomNumber == 2)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    DataStorage.EncryptedRecoveryKey += "m";
                }
                else
                {
                    DataStorage.EncryptedRecoveryKey += "e";
                }
            }
            else if (_randomNumber == 3)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    DataStorage.EncryptedRecoveryKey += "r";
                }
                else
                {
                    DataStorage.EncryptedRecoveryKey += "g";
                }
            }
            else if (_randomNumber == 4)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    DataStorage.EncryptedRecoveryKey += "l";
                }
                else
                {
                    DataStorage.EncryptedRecoveryKey += "a";
                }
            }
            else if (_randomNumber == 5)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    DataStorage.EncryptedRecoveryKey += "w";
                }
                else
                {
                    DataStorage.EncryptedRecoveryKey += "d";
                }
            }
            else if (_randomNumber == 6)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    DataStorage.EncryptedRecoveryKey += "c";
                }
                else
                {
                    DataStorage.EncryptedRecoveryKey += "i";
                }
            }
            else if (_randomNumber == 7)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    DataStorage.EncryptedRecoveryKey += "y";
                }
                else
                {
                    DataStorage.EncryptedRecoveryKey += "b";
                }
            }
            else if (_randomNumber == 8)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    DataStorage.EncryptedRecoveryKey += "n";
                }
                else
                {
                    DataStorage.EncryptedRecoveryKey += "f";
                }
            }
            else if (_randomNumber == 9)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    DataStorage.EncryptedRecoveryKey += "q";
                }
                else
                {
                    DataStorage.EncryptedRecoveryKey += "j";
                }
            }

        }
        Debug.Log("RECOVERY KEY GENERATED");

        // Maps the letters back to digits with the same pairs and logs whether the result equals
        // recoveryKey, which checks the table above against itself.
        string _backRecoveryKey = string.Empty;

        for (int i = 0; i < 5; i++)
        {
            var c = DataStorage.EncryptedRecoveryKey[i];

            if (c == 'h' || c == 'p')
            {
                _backRecoveryKey += "0";
            }
            else if (c == 'x' || c == 'k')
            {
                _backRecoveryKey += "1";
            }
            else if (c == 'm' || c == 'e')
            {
                _backRecoveryKey += "2";
            }
            else if (c == 'r' || c == 'g')
            {
                _backRecoveryKey += "3";
            }
            else if (c == 'l' || c == 'a')
            {
                _backRecoveryKey += "4";
            }
            else if (c == 'w' || c == 'd')
            {
                _backRecoveryKey += "5";
            }
            else if (c == 'c' || c == 'i')
            {
                _backRecoveryKey += "6";
            }
            else if (c == 'y' || c == 'b')
            {
                _backRecoveryKey += "7";
            }
            else if (c == 'n' || c == 'f')
            {
                _backRecoveryKey += "8";
            }
            else if (c == 'q' || c == 'j')
            {
                _backRecoveryKey += "9";
            }

        }
        Debug.Log("RETRIEVED KEY MATCHES " + (_backRecoveryKey == DataStorage.recoveryKey));
    }

}
