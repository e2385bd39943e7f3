/*
 * Drives the login and loading screen. Start requests the game version from DatabaseManager, then
 * animates a dragon sprite by loading numbered frames every 0.3 seconds. After 3 seconds, it
 * either hands off to the splash screen through ScenesLoader or, on desktop with a version
 * mismatch, shows an upgrade panel. Update shows the no-internet panel whenever DataStorage
 * reports no connection.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
    public Loader_Trans loaderTranslationScript;

    public GameObject noInternetPanel;

    //Dragon image loading index
    public Image dragonImageLoading;
    /// <summary>
    /// Cycles through frame numbers 34 to 70 inclusive.
    /// </summary>
    int dragonImageLoadingIndex;

    public string actualVersion;
    public GameObject upgradePanel;
    public Text newVersion;

    void Start ()
    {
        DataStorage.isOnLoginScreen = true;
        DatabaseManager.loadGameVersion = true;
        DragonMood.isInitialized = false;

        //Dragon image loading
        dragonImageLoadingIndex = 34;
        // Repeats from time 0 every 0.3 seconds until CancelSplashScreen stops it.
        InvokeRepeating("ChangeDragonImageLoadingSprite", 0f, 0.3f);

        // The version check runs once after 3 seconds, and reads whatever
        // DataStorage.actualGameVersion holds by then.
        Invoke("CancelSplashScreen", 3f);
    }

    void Update()
    {
        //Check if device is connected to the internet
        if (DataStorage.internetConnectionStatus)
        {
            //Set internet connection panel not active
            noInternetPanel.SetActive(false);
        }
        else
        {
            //Set internet connection panel active
            noInternetPanel.SetActive(true);
        }
    }
    //When clicking on the internet conneciton 'Retry' button
    public void RetryConnectionToInternet()
    {
        // Only raises the request flag; whichever component handles the check reads it.
        DataStorage.verifyInternetConnection = true;
    }

    //Change the dragon image to loading from the loading panel
    void ChangeDragonImageLoadingSprite()
    {
        dragonImageLoadingIndex++;
        // Example: from 70 the increment gives 71, which wraps back to 34, so the next path ends
        // in bscap0034.
        if(dragonImageLoadingIndex > 70)
        {
            dragonImageLoadingIndex = 34;
        }
        dragonImageLoading.sprite = Resources.Load("UI/Sprites/DragonLoadingPanel/bscap00" + dragonImageLoadingIndex, typeof(Sprite)) as Sprite;
    }

    void CancelSplashScreen()
    {
        // Mobile builds go to the splash screen whatever the version. On mobile with a matching
        // version, the second branch repeats the same two steps.
        if (DataStorage.mobileVersion)
        {
            CancelInvoke("ChangeDragonImageLoadingSprite");
            ScenesLoader.loadSplashScreen = true;
        }
        if (DataStorage.actualGameVersion == actualVersion)
        {
            CancelInvoke("ChangeDragonImageLoadingSprite");
            ScenesLoader.loadSplashScreen = true;
        }
        else if (!DataStorage.mobileVersion)
        {
            Debug.Log("NOT SAME VERSION " + DataStorage.windowsDownloadLink);
            upgradePanel.SetActive(true);
            newVersion.text = "New version available (" + DataStorage.actualGameVersion + ")";
        }
    }

    public void ClickOnUpgradeLink()
    {
        Application.OpenURL(DataStorage.windowsDownloadLink);
    }
}
