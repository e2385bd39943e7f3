/*
 * Keeps the client's game state in step with a PHP backend. Other code raises public static flags,
 * Update polls them every frame and starts the matching coroutine, and each coroutine posts a
 * WWWForm to DataStorage.server, waits for the WWW to finish and parses the comma-separated reply
 * into DataStorage. Most requests carry a randomKey built from codedHour, codedMinute and the
 * session key that CreateRandomKey makes and registers; that call also measures the client-server
 * clock offset and then starts LoadInitialData. Results go back through response, success and
 * status fields, and many coroutines re-raise their own flag on a bad reply so Update retries
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public partial class DatabaseManager : MonoBehaviour
{
    /// <summary>
    /// Request flags like these are raised by other code and polled in Update. errorLoadingAccount
    /// is raised by DisplayErrorOnLoading whenever a login loader gets a reply it cannot use, and
    /// nothing in this class lowers it again.
    /// </summary>
    public static bool createRandomKey, dragonDataLoaded, errorLoadingAccount;
    /// <summary>
    /// CreateRandomKey draws 16 characters from these 16 glyphs, so the session key is always 16
    /// lowercase hexadecimal characters.
    /// </summary>
    public const string glyphs = "abcdef0123456789"; //possible chracters
    public static bool updateLastAccountSessionActivity, saveDragonEggInitialData, updateDragonInitialInfo, loadDragonDuelMoves, loadGameVersion;
    public static bool signOut, updateLastLogin, updateUserInventory;
    /// <summary>
    /// Together with codedMinute, this goes in front of DataStorage.randomKey in every form's
    /// randomKey field. CreateRandomKeyBasedOnTime is called right before each such form is built.
    /// </summary>
    string codedHour = string.Empty;
    string codedMinute = string.Empty;
    /// <summary>
    /// Cleared together with inventoryItemAmount when signOut is handled in Update.
    /// </summary>
    List<int> inventoryItemID = new List<int>();
    List<int> inventoryItemAmount = new List<int>();
    public static bool inventoryItemRequest, inventoryItemRequestResponse;
    public static string inventoryItemUsed;
    public static bool errorUsingItem, inventoryRequestIsTree;
    public static bool inventoryCrystalRequest, inventoryCrystalRequestResponse, errorUsingCrystals, inventoryReloadedFromDatabase, reloadCrystalsData, reloadCystalDataStatus;
    public static bool saveDragonVitalsData, saveDragonStatsProgress;

    public static bool updateDragonVariables;

    public static bool itemPurchaseOnStoreRequest, itemPurchaseOnStoreSuccess, itemPurchaseOnStoreResponse;
    public static bool crystalPurchaseOnStoreRequest;

    public static bool cancelLoadDragonsFrorMinigames, loadDragonForDuelMinigame, dragonForDuelsuccessfulyLoaded;
    string otherPlayerUserID;

    public static bool purchaseWithEmeralds;
    public static int purchaseWithEmeraldsIdTransaction, purchaseWithEmeraldsSpendAmount;
    public static bool purchaseWithEmeraldsResponse, purchaseWithEmeraldsSuccess;

    public static bool updateDaileCrateDate;
    public static bool saveDragonNewSkin;

    /// <summary>
    /// createMarketOffer asks for CreateMarketOfferForItem. createMarketOfferResponse is raised
    /// once that coroutine is done, after any goods reload, and createMarketOfferSuccess tells
    /// whether the server answered exactly "success".
    /// </summary>
    public static bool createMarketOffer, createMarketOfferResponse, createMarketOfferSuccess;

    public static bool reloadNotificationIcon;
    public static bool loadMarketNotificationsIds, loadMarketOffersIds, loadingMarketInfoResponse;
    int offersOnMarketAmount;

    public static bool purchaseOnGlobalMarketRequest, purchaseOnGlobalMarketResponse, purchaseOnGlobalMarketSuccess;

    public static bool loadOwnMarketOffersIds, loadingOwnMarketInfoResponse;
    int ownOffersOnMarketAmount;

    /// <summary>
    /// DeleteOfferFromMarket lowers deleteOfferFromMarketResponse when it starts. It raises it
    /// again only at the very end, so a caller can poll it while the request and the reload are
    /// running.
    /// </summary>
    public static bool deleteOfferFromMarket, deleteOfferFromMarketResponse, deleteOfferFromMarketSuccess;

    public static bool loadMarketNotificationIds, loadMarketNotificationResponse;

    public static bool claimMarketOffer, claimMarketOfferResponse, claimMarketOfferSuccess;

    public static bool saveDuelReward, abandonDragon;

    public static bool loadMinigamesNotificationsIds, loadMinigamesNotificationsIdsResponse, loadAllMinigamesNotificationsInfo, loadMinigamesNotificationSuccess;

    public static bool collectMinigameNotification, collectMinigameNotificationPrizeResponse, collectMinigameNotificationPrizeSuccess;

    public static bool loadDragonOnGraveyard, loadDragonOnGraveyardResponse;
    /// <summary>
    /// Set by LoadDragonOnGraveyard: 0 when the server answers "none", 1 when a dragon was read,
    /// and -1 for any other reply. loadDragonOnGraveyardResponse is raised in all three cases.
    /// </summary>
    public static int loadDragonOnGraveyardStatus;

    public static bool updateDragonLives, updateDragonValuesFromGraveyard;
    public static bool saveTutorialProgress, updateSickStatus;

    public static bool saveFeedback;

    public static bool loadDragonHighscore, loadUserHighscores;
    public static int leaderboardInfoStatus;

    public static bool getActualPlayerUserRankOnLeaderboard, getActualPlayerRankOnLeaderboard;
    public static string playerRankOnLeaderboard;

    public static bool loadPlayerProfileInfo, incrementUserProfileAmount;
    public static int profileAmountIDToIncrement;
    public static bool minigameWasWon;

    public static bool sendRecoveryKeyToAnAccount;
    public static int sendRecoveryKeyToAccountStatus;
    public static bool verifyRecoveryKeyCode;
    public static int verifyRecoveryKeyCodeStatus;
    public static bool updateNewPassword;
    /// <summary>
    /// Set by UpdateNewPassword: -1 while the request is running, 1 for a non-empty reply without
    /// "error", and -2 otherwise.
    /// </summary>
    public static int updateNewPasswordStatus;

    public static bool updateAdvancedTutorialProgress;

    public static bool updateEmeralds;

    public static bool createNewTree, updateTreeInfo, deleteTreeInfo;
    /// <summary>
    /// The plant place index (0 to 19, as LoadUserTrees reads 20 places) whose tree DeleteTreeInfo
    /// removes. It is copied before the request, so it can be changed right after the flag is
    /// raised.
    /// </summary>
    public static int deleteTreeID;

    /// <summary>
    /// The daily task index (0 to 14) that UpdateDailyTaskProgress sends. It is copied when the
    /// coroutine starts.
    /// </summary>
    public static int dailyTaskToUpdateID;
    public static bool updateDailyTaskProgress, updateDailyTaskProgressResponse;
    public static bool updateDailyTaskStatus, loadDailyTaskInfo;

    /// <summary>
    /// loadAllDragonsInfo is handled inside Update itself. forceToLoadOpponents makes the load run
    /// whatever the stored count is, and Update never lowers it.
    /// </summary>
    public static bool loadAllDragonsInfo, isReloadingData, forceToLoadOpponents;

    // Use this for initialization
    void Start()
    {
        // Fetches the four global minigame records, ids 0 to 3, in parallel when the object
        // starts. These need no session key, so they can run before login.
        for (int i = 0; i < 4; i++)
        {
            StartCoroutine(LoadGlobalGamesTimes(i));
        }
        CheckPing();

    }

    //called every frame to check if there is something to update the database
    void Update()
    {
        // StartCoroutine runs a coroutine up to its first yield at once, and every coroutine below
        // clears its own flag before any yield. So one raise starts one request. A coroutine that
        // re-raises its flag on a bad reply is started again on the very next frame, with no delay
        // between tries.
        if (updateEmeralds)
        {
            StartCoroutine(UpdateUserEmeralds());
        }

        if (updateAdvancedTutorialProgress)
        {
            StartCoroutine(UpdateAdvancedTutorialProgress());
        }
      
        if (loadGameVersion)
        {
            StartCoroutine(LoadActualGameVersion());
        }

        if (loadDailyTaskInfo)
        {
            StartCoroutine(LoadDailyTasks());
        }

        if (loadAllDragonsInfo)
        {
            // Cleared here, before either branch, so the check acts once per raise even when
            // neither branch starts a load.
            loadAllDragonsInfo = false;
            if (forceToLoadOpponents)
            {
                StartCoroutine(LoadAllDragonStatsForMinigames());
                // With the forced branch taken, this return skips every later check in this frame.
                // Those flags stay raised, so their requests start on the next frame.
                return;
            }
            else if (DataStorage.dragonsSimilarStageDatabaseID.Count < 5)
            {
                // Without the force flag, a reload happens only when fewer than five ids are
                // stored. With five or more, the request is dropped, because the flag was already
                // cleared above.
                StartCoroutine(LoadAllDragonStatsForMinigames());
            }
         
        
        }

        if (createRandomKey)//create a random key on load
        {
           
            StartCoroutine(CreateRandomKey());
        }

        if (signOut)
        {
            // Only this component's own lists are cleared on sign-out; DataStorage is left as it
            // is.
            signOut = false;
            inventoryItemID.Clear();
            inventoryItemAmount.Clear();
        }

        if (updateLastAccountSessionActivity)
        {
            StartCoroutine(UpdateLastAccountSessionActivity());
        }

        if (saveDragonEggInitialData)
        {
            StartCoroutine(SaveDragonEggInitialData());
        }

        if (updateDragonInitialInfo)
        {
            StartCoroutine(UpdateDragonInitialInfo());
        }

        if (updateLastLogin)
        {
            StartCoroutine(UpdateLastLogin());
        }

        if (updateUserInventory)
        {
            StartCoroutine(UpdateUserInventory());
        }

        if (inventoryCrystalRequest)
        {
            StartCoroutine(InventoryCrystalRequest());
        }

        if (reloadCrystalsData)
        {
            StartCoroutine(ReloadCrystalsData());
        }

        if (inventoryItemRequest)
        {
            StartCoroutine(InventoryItemRequest());
        }

        if (saveDragonVitalsData)
        {
            StartCoroutine(SaveDragonVitalAfterOfflineTimesData());
        }

        if (saveDragonStatsProgress)
        {
            StartCoroutine(SaveDragonStatsProgress());
        }

        if (updateDragonVariables)
        {
            StartCoroutine(UpdateDragonVariables());
        }



      

        if (itemPurchaseOnStoreRequest)
        {
            StartCoroutine(ItemPurchaseOnStoreRequest());
        }
        if (crystalPurchaseOnStoreRequest)
        {
            StartCoroutine(CrystalPurchaseOnStoreRequest());
        }

        if (loadDragonForDuelMinigame)
        {
            SetDragonForDuelMinigame();
        }

        if (cancelLoadDragonsFrorMinigames)
        {
            cancelLoadDragonsFrorMinigames = false;
            // CancelInvoke by name stops every pending Invoke of that method, including a
            // repeating one, so the readiness checks for minigame opponents stop.
            CancelInvoke("CheckIfDragonsForMinigamesAreReady");
        }

        if (purchaseWithEmeralds)
        {
            StartCoroutine(PurchaseWithEmeralds());
        }

        if (updateDaileCrateDate)
        {
            StartCoroutine(UpdateDaileCrateDate());
        }

        if (saveDragonNewSkin)
        {
            StartCoroutine(UpdateDragonNewSkin());
        }

        if (createMarketOffer)
        {
            StartCoroutine(CreateMarketOfferForItem());
        }

        if (loadMarketOffersIds)
        {
            StartCoroutine(LoadMarketOffersIds());
        }

        if (purchaseOnGlobalMarketRequest)
        {
            StartCoroutine(PurchaseOnGlobalMarket());
        }
        if (loadOwnMarketOffersIds)
        {
            StartCoroutine(LoadOwnMarketOffersIds());
        }
        if (deleteOfferFromMarket)
        {
            StartCoroutine(DeleteOfferFromMarket());
        }

        if (loadMarketNotificationIds)
        {
            StartCoroutine(LoadMarketNotificationIds());
        }

        if (claimMarketOffer)
        {
            StartCoroutine(ClaimMarketOffer());
        }

        if (abandonDragon)
        {
            StartCoroutine(AbandonDragon());
        }

        if (loadDragonDuelMoves)
        {
            StartCoroutine(LoadDragonDuelMoves());
        }
        if (saveDuelReward)
        {
            StartCoroutine(SaveDuelReward());
        }
        
        if (loadMinigamesNotificationsIds)
        {
            StartCoroutine(LoadMinigamesNotificationsIds());
        }

        if (loadAllMinigamesNotificationsInfo)
        {
            StartCoroutine(LoadAllMinigamesNotificationsInfo());
        }

        if (collectMinigameNotification)
        {
            StartCoroutine(CollectMinigameNotification());
        }

        if (loadMarketNotificationsIds)
        {
            StartCoroutine(LoadMarketNotificationsIds());
        }

        if (updateDragonLives)
        {
            StartCoroutine(UpdateDragonLives());
        }

        if (loadDragonOnGraveyard)
        {
            StartCoroutine(LoadDragonOnGraveyard());
        }

        if (updateDragonValuesFromGraveyard)
        {
            StartCoroutine(UpdateDragonValuesFromGraveyard());
        }

        if (saveTutorialProgress)
        {
            StartCoroutine(UpdateTutorialProgress());
        }

        if (updateSickStatus)
        {
            StartCoroutine(UpdateSickStatus());
        }

        if (saveFeedback)
        {
            StartCoroutine(SaveFeedback());
        }

        if (loadDragonHighscore)
        {
            StartCoroutine(LoadDragonHighscore());
        }

        if (loadUserHighscores)
        {
            StartCoroutine(LoadUserHighscores());
        }


        if (getActualPlayerRankOnLeaderboard)
        {
            StartCoroutine(GetActualPlayerRankOnLeaderboard());
        }

        if (getActualPlayerUserRankOnLeaderboard)
        {
            StartCoroutine(GetActualPlayerUserRankOnLeaderboard());
        }

        if (loadPlayerProfileInfo)
        {
            StartCoroutine(LoadPlayerProfileInfo());
        }

        if (incrementUserProfileAmount)
        {
            StartCoroutine(IncrementUserProfileAmount());
        }

        if (sendRecoveryKeyToAnAccount)
        {
            StartCoroutine(SendRecoveryKeyToAnAccount());
        }

        if (verifyRecoveryKeyCode)
        {
            StartCoroutine(VerifyRecoveryKeyCode());
        }

        if (updateNewPassword)
        {
            StartCoroutine(UpdateNewPassword());
        }

        if (createNewTree)
        {
            StartCoroutine(CreateNewTree());
        }

        // The login gate. Each slot 0 to 6 is set by a different loader (dragon, inventory,
        // crystals, game times, trees, daily tasks, advanced tutorial), and the scene moves on
        // only when all seven have succeeded. Slot 5 is set only by LoadDailyTasks, which
        // LoadInitialData does not start, so loadDailyTaskInfo must also be raised for login to
        // finish.
        if (DataStorage.isOnLoginScreen && DataStorage.dataSuccessfullyLoaded[0]&& DataStorage.dataSuccessfullyLoaded[1] && DataStorage.dataSuccessfullyLoaded[2]
        && DataStorage.dataSuccessfullyLoaded[3]
        && DataStorage.dataSuccessfullyLoaded[4]
        && DataStorage.dataSuccessfullyLoaded[5]
         && DataStorage.dataSuccessfullyLoaded[6])
        {
            if(DataStorage.loginDate != "never_logged")
            {
                CalculateOfflineTime();
            }
            else
            {
                // A first login has no offline time to apply. Clearing isOnLoginScreen makes this
                // gate false on later frames, so the egg scene is requested only once.
                DataStorage.isOnLoginScreen = false;
                DataStorage.minutesFromLastLogin = 0;
                ScenesLoader.loadEggScene = true;
            }
     

        }
        if (updateTreeInfo)
        {
            // Called directly rather than as a coroutine. It clears updateTreeInfo itself and
            // starts one save per queued tree.
            UpdateTreeInfoOnDatabase();
        }
        if (deleteTreeInfo)
        {
            StartCoroutine(DeleteTreeInfo());
        }

        if (updateDailyTaskProgress)
        {
            StartCoroutine(UpdateDailyTaskProgress());
        }

        if (updateDailyTaskStatus)
        {
            StartCoroutine(UpdateDailyTaskStatus());
        }
    }


    /// <summary>
    /// Reads the current game version and the Windows download link. A transport error is only
    /// logged: the reply text is still split, and with fewer than two fields the earlier values
    /// stay in DataStorage. Nothing retries this request.
    /// </summary>
    public IEnumerator LoadActualGameVersion()
    {
        loadGameVersion = false;

        yield return new WaitForEndOfFrame();

        // This request carries no randomKey, so it works before CreateRandomKey has run.
        WWW w = new WWW(DataStorage.server + "/LoadActualGameVersion.php", new WWWForm());
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debug.LogError(w.error);
        }
        string[] res = w.text.Trim().Split(',');
        if (res.Length > 1)
        {
            DataStorage.actualGameVersion = res[0];
            DataStorage.windowsDownloadLink = res[1];
        }
        Debug.Log("GAME VERSION " + DataStorage.actualGameVersion);
    }


    //check if there is internet connection
    public void CheckPing()
    {
    }

    /// <summary>
    /// Polls the Ping every 0.05 seconds until it completes, then hands it to PingFinished. The
    /// WaitForSeconds object is made once and reused for every poll.
    /// </summary>
    IEnumerator StartPing(string ip)
    {
        WaitForSeconds wait = new WaitForSeconds (0.05f);
        Ping p = new Ping(ip);
		
        while (!p.isDone) {
            yield return wait;
        }
		
        PingFinished(p);
    }

    public void PingFinished(Ping p)
    {
    }

    //called from login, loads dragon data and inventory data in the same time
    void LoadInitialData()
    {
        StartCoroutine(LoadDragonData());
        StartCoroutine(LoadInventoryData());
        StartCoroutine(LoadCrystalsData());
        StartCoroutine(LoadUserGamesTimes());
        StartCoroutine(LoadUserTrees());
        StartCoroutine(LoadAdvancedTutorialProgress());
        StartCoroutine(LoadPlayerProfileInfo());
        //a new day: its daily tasks start from zero
        if (DataStorage.getDailyFoodCrate)
        {
            // getDailyFoodCrate is cleared by UpdateDaileCrateDate, so the daily task reset is
            // sent only while that flag is still set.
            StartCoroutine(UpdateDailyTaskStartInfo());
        }
    }

    //load the first dragon gaged to the email
    public IEnumerator LoadDragonData()
    {
        // The short wait comes before the key is built, so this loader sends later than the others
        // it starts alongside.
        yield return new WaitForSeconds(0.1f);
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadDragonData.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        string[] data = res.Split(',');
        // "none" means the account has no dragon. Stage -1 marks that case, and the slot is still
        // marked as loaded so the login gate can pass.
        if (res == "none")
        {
            DataStorage.dragonStage = -1;
            DataStorage.dataSuccessfullyLoaded[0] = true;
        }
        else if (data.Length > 35)
        {
            DataStorage.dragonID = int.Parse(data[0]);
            DataStorage.dragonName = data[1];
            DataStorage.dragonStage = int.Parse(data[2]);
            DataStorage.dragonLives = int.Parse(data[3]);
            // Hunger is the only fractional value. It is parsed with the invariant culture, the
            // same way UpdateDragonVariables writes it, so a reply like "72.5" reads the same on
            // every device locale.
            DataStorage.dragonHunger = float.Parse(data[4], CultureInfo.InvariantCulture);
            DataStorage.dragonEnergy = int.Parse(data[5]);
            DataStorage.dragonMood = int.Parse(data[6]);
            DataStorage.dragonIsSick = data[7] == "1";
            DataStorage.dragonIsInjured = data[8] == "1";
            DataStorage.nature = int.Parse(data[9]);
            DataStorage.dragonGender = int.Parse(data[10]);
            DataStorage.dragonType = int.Parse(data[11]);
            DataStorage.dragonLevel = int.Parse(data[12]);
            DataStorage.totalExp = int.Parse(data[13]);
            DataStorage.dragonStamina = int.Parse(data[14]);
            DataStorage.dragonHealth = int.Parse(data[15]);
            DataStorage.powerLevel = int.Parse(data[16]);
            DataStorage.powerExp = int.Parse(data[17]);
            DataStorage.flyLevel = int.Parse(data[18]);
            DataStorage.flyExp = int.Parse(data[19]);
            DataStorage.swimLevel = int.Parse(data[20]);
            DataStorage.swimExp = int.Parse(data[21]);
            DataStorage.runLevel = int.Parse(data[22]);
            DataStorage.runExp = int.Parse(data[23]);
            DataStorage.dragonBornDate = data[24];
            DataStorage.dragonFavoriteFood = int.Parse(data[25]);
            DataStorage.eggSelectedIndex = int.Parse(data[26]);
            DataStorage.firstMatColor = data[27];
            DataStorage.secondMatColor = data[28];
            DataStorage.thirdMatColor = data[29];
            DataStorage.fourthMatColor = data[30];
            DataStorage.dragonEyeMaterialIndex = int.Parse(data[31]);
            DataStorage.miniGameStage = int.Parse(data[32]);
            DataStorage.skillsLevelUpAmount = int.Parse(data[33]);
            DataStorage.forceSkillsLevelUpAmount = int.Parse(data[34]);
            DataStorage.speedSkillsLevelUpAmount = int.Parse(data[35]);
            DataStorage.dragonMaxHungerPoints = 100;
            DataStorage.dragonIsDead = false;
            // Runs only after the four colour fields and the eye index above have been stored.
            GenerateDragonColors.SetDragonMaterials();
            DataStorage.dataSuccessfullyLoaded[0] = true;
        }
        else
        {
            Invoke("DisplayErrorOnLoading", 1f);
        }
        Debug.Log(res + " DRAGON DATA");
    }

    /// <summary>
    /// Reads the 20 plant places as five fields each: tree type, seconds to the next fruit, fruits
    /// ready, seconds alive and a dead flag ("1" or not). Place i uses fields i*5 to i*5+4, so
    /// place 3 reads fields 15 to 19, and at least 100 fields are needed.
    /// </summary>
    public IEnumerator LoadUserTrees()
    {
        yield return new WaitForEndOfFrame();
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadUserTrees.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        string[] data = res.Split(',');
        if (data.Length < 100)
        {
            Invoke("DisplayErrorOnLoading", 1f);
            yield break;
        }
        // The count is rebuilt from zero on every load, so reloads do not add to an older total.
        DataStorage.amountOfTreesPlanted = 0;
        for (int i = 0; i < 20; i++)
        {
            DataStorage.treeTypeID[i] = int.Parse(data[i * 5]);
            DataStorage.plantTimeToProduceFruit[i] = int.Parse(data[i * 5 + 1]);
            DataStorage.plantFruitsReady[i] = int.Parse(data[i * 5 + 2]);
            DataStorage.treeSecondsAlive[i] = int.Parse(data[i * 5 + 3]);
            DataStorage.treeIsDead[i] = data[i * 5 + 4] == "1";
            // A type of -1 marks an empty place. Any other type counts as a planted tree in
            // amountOfTreesPlanted.
            DataStorage.plantPlaceAvailable[i] = DataStorage.treeTypeID[i] == -1;
            if (!DataStorage.plantPlaceAvailable[i])
            {
                DataStorage.amountOfTreesPlanted++;
            }
        }
        DataStorage.dataSuccessfullyLoaded[4] = true;
    }

    /// <summary>
    /// Reads two shown-or-not flags, each "1" for true. A reply with fewer than two fields goes to
    /// DisplayErrorOnLoading.
    /// </summary>
    public IEnumerator LoadAdvancedTutorialProgress()
    {
        yield return new WaitForEndOfFrame();
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadAdvancedTutorialProgress.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        string[] data = res.Split(',');
        if (data.Length < 2)
        {
            Invoke("DisplayErrorOnLoading", 1f);
            yield break;
        }
        DataStorage.minigameTutorialDisplayed = data[0] == "1";
        DataStorage.storesTutorialDisplayed = data[1] == "1";
        DataStorage.dataSuccessfullyLoaded[6] = true;
    }

    /// <summary>
    /// Reads the 15 daily tasks as 30 fields: statuses first, then progress values. For example,
    /// task 2's status is data[2] and its progress is data[17].
    /// </summary>
    public IEnumerator LoadDailyTasks()
    {
        loadDailyTaskInfo = false;

        yield return new WaitForEndOfFrame();
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadDailyTasks.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        string[] data = res.Split(',');
        if (data.Length < 30)
        {
            // A short reply re-raises the flag, so Update asks again on the next frame until the
            // reply is complete.
            loadDailyTaskInfo = true;
            yield break;
        }
        // Both lists are cleared and refilled in task order, so list index equals task id, which
        // is what UpdateDailyTaskProgress and UpdateDailyTaskStatus index by.
        DataStorage.dailyTasksStatus.Clear();
        DataStorage.dailyTasksProgress.Clear();
        for (int i = 0; i < 15; i++)
        {
            DataStorage.dailyTasksStatus.Add(int.Parse(data[i]));
            DataStorage.dailyTasksProgress.Add(int.Parse(data[i + 15]));
        }
        DataStorage.dataSuccessfullyLoaded[5] = true;
    }

    //load stored data from the server, called on login
    public IEnumerator LoadPlayerProfileInfo()
    {
        // Runs both from LoadInitialData and through its flag. It sets no dataSuccessfullyLoaded
        // slot, so the login gate does not wait for it.
        loadPlayerProfileInfo = false;
        yield return new WaitForEndOfFrame();
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadPlayerProfileInfo.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        string[] data = res.Split(',');
        if (data.Length < 6)
        {
            // A reply with fewer than six fields re-raises the flag, and Update tries again on the
            // next frame.
            loadPlayerProfileInfo = true;
            yield break;
        }
        DataStorage.minigamesPlayedAmount = int.Parse(data[0]);
        DataStorage.minigamesWonAmount = int.Parse(data[1]);
        DataStorage.duelsPlayedAmount = int.Parse(data[2]);
        DataStorage.duelsWonAmount = int.Parse(data[3]);
        DataStorage.coinsUsedAmount = int.Parse(data[4]);
        DataStorage.emeraldsUsedAmount = int.Parse(data[5]);
    }

    //read the inventory items from the database
    public IEnumerator LoadInventoryData()
    {
        yield return new WaitForEndOfFrame();
        // Slot 1 is set once ReloadInventory's coroutine has ended. Nothing here checks what that
        // coroutine read.
        yield return StartCoroutine(ReloadInventory());
        DataStorage.dataSuccessfullyLoaded[1] = true;
    }

    /// <summary>
    /// Reads the 12 crystal amounts into a list indexed by crystal id. ReloadCrystalsData and
    /// ReloadMarketGoods reuse it after login, and in those cases a short reply also reaches
    /// DisplayErrorOnLoading and restarts the whole initial load.
    /// </summary>
    public IEnumerator LoadCrystalsData()
    {
        yield return new WaitForEndOfFrame();
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadCrystalsData.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        string[] data = res.Split(',');
        if (data.Length < 12)
        {
            Invoke("DisplayErrorOnLoading", 1f);
            yield break;
        }
        // Cleared only after the reply has been checked, so a bad reply leaves the earlier amounts
        // in place.
        DataStorage.crystalAmount.Clear();
        for (int i = 0; i < 12; i++)
        {
            DataStorage.crystalAmount.Add(int.Parse(data[i]));
        }
        DataStorage.dataSuccessfullyLoaded[2] = true;
    }

    //load the games cooldown times when last played
    public IEnumerator LoadUserGamesTimes()
    {
        yield return new WaitForEndOfFrame();
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadUserGamesTimes.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        string[] data = res.Split(',');
        if (data.Length < 4)
        {
            Invoke("DisplayErrorOnLoading", 1f);
            yield break;
        }
        for (int i = 0; i < 4; i++)
        {
            DataStorage.userMinigamesRecordTimes[i] = data[i];
        }
        DataStorage.dataSuccessfullyLoaded[3] = true;
    }


    /// <summary>
    /// Reads one minigame's global record. The id goes out as sendData_0 and no session key is
    /// sent. On "error" or an empty reply the stored value is left unchanged, and no retry happens.
    /// </summary>
    public IEnumerator LoadGlobalGamesTimes(int id)
    {
        yield return new WaitForEndOfFrame();
        WWWForm newForm = new WWWForm();
        newForm.AddField("sendData_0", id);
        WWW w = new WWW(DataStorage.server + "/LoadGlobalGamesTimes.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        if (res != "error" && res != string.Empty)
        {
            DataStorage.globalMinigamesRecordTimes[id] = res;
        }
    }





    //load the moves of the dragon for the duel
  
    public IEnumerator LoadDragonDuelMoves()
    {
        // Unlike most loaders, this one sends at once, with no wait before building the key.
        loadDragonDuelMoves = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadDragonDuelMoves.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        if (res == "error" || res == string.Empty)
        {
            loadDragonDuelMoves = true;
            yield break;
        }
        // Empty entries are dropped, so a trailing comma is harmless: "4,7,12," gives the three
        // moves 4, 7 and 12.
        string[] moves = res.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
        int[] moveIDs = new int[moves.Length];
        for (int i = 0; i < moves.Length; i++)
        {
            moveIDs[i] = int.Parse(moves[i]);
        }

        DataStorage.SetDuelMoves(moveIDs);
        // Stops any pending Invoke of VerifyServerConnexion once the moves have arrived.
        CancelInvoke("VerifyServerConnexion");
        yield return new WaitForEndOfFrame();
    }

    void UpdateTreeInfoOnDatabase()
    {
        updateTreeInfo = false;
        for (int i = 0; i < treeIDsToSave.Count; i++)
        {
            StartCoroutine(UpdateTreeInfo(treeIDsToSave[i]));
        }
    }

    /// <summary>
    /// Saves the dragon's name and born date. Any reply without "success" in it re-raises the flag,
    /// so Update sends it again on the next frame.
    /// </summary>
    public IEnumerator UpdateDragonInitialInfo()
    {
        updateDragonInitialInfo = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("name", DataStorage.dragonName);
        newForm.AddField("bornDate", DataStorage.dragonBornDate);
        WWW w = new WWW(DataStorage.server + "/UpdateDragonInitialInfo.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debug.LogError(w.error);
        }
        string res = w.text.Trim();
        if (!res.Contains("success"))
        {
            updateDragonInitialInfo = true;
        }
        Debug.Log(res + " Initial Data Saving");
    }

    /// <summary>
    /// Sends DataStorage.tutorialIDToUpdate. The reply is only logged, and nothing retries the
    /// save.
    /// </summary>
    public IEnumerator UpdateAdvancedTutorialProgress()
    {
        updateAdvancedTutorialProgress = false;
        Debug.Log("UPDATe " + DataStorage.tutorialIDToUpdate);
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", DataStorage.tutorialIDToUpdate);
        WWW w = new WWW(DataStorage.server + "/UpdateAdvancedTutorialProgress.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debug.LogError(w.error);
        }
        string res = w.text.Trim();
        Debug.Log("RESPONSE " + res);
    }

    /// <summary>
    /// Saves one place's tree from TreeForm. It has no flag of its own; UpdateTreeInfoOnDatabase
    /// starts one of these per id in parallel.
    /// </summary>
    public IEnumerator UpdateTreeInfo(int id)
    {
        WWW w = new WWW(DataStorage.server + "/UpdateTreeInfo.php", TreeForm(id));
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log(w.text.Trim() + " TREE SAVED " + id);
    }

    //a plant place's tree: the place, the seconds to its next fruit, its fruits ready and its seconds alive
    WWWForm TreeForm(int id)
    {
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        // The tree's type and dead flag are not sent. Only CreateNewTree adds the type, as
        // sendData_4.
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", id);
        newForm.AddField("sendData_1", DataStorage.plantTimeToProduceFruit[id]);
        newForm.AddField("sendData_2", DataStorage.plantFruitsReady[id]);
        newForm.AddField("sendData_3", DataStorage.treeSecondsAlive[id]);
        return newForm;
    }

    /// <summary>
    /// Reports session activity. The reply is not read at all.
    /// </summary>
    public IEnumerator UpdateLastAccountSessionActivity()
    {
        updateLastAccountSessionActivity = false;

        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/UpdateLastAccountSessionActivity.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

    }

    /// <summary>
    /// On a reply containing "success", it raises the response flag and invokes ReloadMainScene one
    /// second later. Any other reply lowers the response flag and does not retry.
    /// </summary>
    public IEnumerator UpdateDragonValuesFromGraveyard()
    {
        updateDragonValuesFromGraveyard = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);

        WWW w = new WWW(DataStorage.server + "/UpdateDragonValuesFromGraveyard.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debug.LogError(w.error);
        }
        string res = w.text.Trim();
        Debug.Log(res);
        if (res.Contains("success"))
        {
            updateDragonValuesFromGraveyardResponse = true;
            Invoke("ReloadMainScene", 1);
        }
        else
        {
            updateDragonValuesFromGraveyardResponse = false;
        }

    }

    /// <summary>
    /// Started from LoadInitialData only when getDailyFoodCrate is set. The request has no flag,
    /// and its reply is not checked.
    /// </summary>
    public IEnumerator UpdateDailyTaskStartInfo()
    {
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/UpdateDailyTaskStartInfo.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debug.LogError(w.error);
        }
        Debug.Log("UPDATE DAILY TASK INITIAL INFO");
    }

    /// <summary>
    /// Anything other than exactly "success" re-raises the flag, so the last-login update repeats
    /// every frame until the server accepts it.
    /// </summary>
    public IEnumerator UpdateLastLogin()
    {
        updateLastLogin = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/UpdateLastLogin.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        if (res != "success")
        {
            updateLastLogin = true;
        }
    }

    /// <summary>
    /// Sends the email, the recovery code and the new password without a session key, because the
    /// player is not logged in at this point. The status is set to -1 before the request, so a
    /// screen polling it sees the request as pending.
    /// </summary>
    public IEnumerator UpdateNewPassword()
    {
        updateNewPassword = false;
        updateNewPasswordStatus = -1;
        WWWForm newForm = new WWWForm();
        newForm.AddField("sendData_0", DataStorage.userEmail);
        newForm.AddField("sendData_1", SplashScreen.recoveryKeyCode);
        newForm.AddField("sendData_2", SplashScreen.newPasswordForUser);
        WWW w = new WWW(DataStorage.server + "/UpdateNewPassword.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();

        if (!res.Contains("error") && res != string.Empty)
        {
            updateNewPasswordStatus = 1;
        }
        else
        {
            updateNewPasswordStatus = -2;
        }
        Debug.Log(res + " NEW PASSWORD STATUS ");
    }

    /// <summary>
    /// Sends DataStorage.tutorialStep as tutorial_step. The reply is only logged.
    /// </summary>
    public IEnumerator UpdateTutorialProgress()
    {
        saveTutorialProgress = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("tutorial_step", DataStorage.tutorialStep);
        WWW w = new WWW(DataStorage.server + "/SaveTutorialProgress.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        Debug.Log(res + " Saving Progress");
    }

    public IEnumerator UpdateDragonVariables()
    {
        updateDragonVariables = false;

        // currentDuelID is set to 1 every time the dragon variables are saved, before the request
        // goes out.
        DataStorage.currentDuelID = 1;

        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", DataStorage.dragonEnergy);
        // Written with the invariant culture so the decimal point is always a dot (72.5, never
        // "72,5"), which matches how LoadDragonData parses hunger.
        newForm.AddField("sendData_1", DataStorage.dragonHunger.ToString(CultureInfo.InvariantCulture));
        newForm.AddField("sendData_2", DataStorage.dragonMood);
        WWW w = new WWW(DataStorage.server + "/UpdateDragonVariables.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        Debug.Log(res + " DRAGON VARIABLES SAVED");
    }

    public IEnumerator UpdateDaileCrateDate()
    {

        Debug.Log("SAVE DATA");
        // Cleared before the request, so a later LoadInitialData does not reset the daily tasks
        // again, even while this save is still being retried.
        DataStorage.getDailyFoodCrate = false;
        updateDaileCrateDate = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/UpdateDaileCrateDate.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debug.LogError(w.error);
        }

        string res = w.text.Trim();
        if (res != "success")
        {
            updateDaileCrateDate = true;
        }
    }

    //withdraw the player's offer, the server gives back what is not sold
    public IEnumerator DeleteOfferFromMarket()
    {
        deleteOfferFromMarket = false;
        deleteOfferFromMarketResponse = false;
        yield return new WaitForEndOfFrame();
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", DataStorage.ownMarketOfferID);
        WWW w = new WWW(DataStorage.server + "/DeleteOfferFromMarket.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        // Only an exact "success" counts.
        deleteOfferFromMarketSuccess = res == "success";
        if (deleteOfferFromMarketSuccess)
        {
            // ReloadMarketGoods picks inventory or crystals from DataStorage.offerOnMarketIsItem
            // as it stands, not from the type of the withdrawn offer.
            yield return StartCoroutine(ReloadMarketGoods());
        }
        // Raised after the reload finishes, and also on failure. Callers read
        // deleteOfferFromMarketSuccess for the outcome.
        deleteOfferFromMarketResponse = true;
        Debug.Log(res + " MARKET OFFER DELETED " + DataStorage.ownMarketOfferID);
    }
    public IEnumerator DeleteTreeInfo()
    {
        deleteTreeInfo = false;
        // Copied before the request, so the id in the log stays the one sent, even if deleteTreeID
        // changes during the wait.
        int id = deleteTreeID;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", id);
        WWW w = new WWW(DataStorage.server + "/DeleteTreeInfo.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log(w.text.Trim() + " TREE DELETED " + id);
    }
    /// <summary>
    /// Logs the session in. It makes a fresh 16-character key, registers it with the user id and
    /// name, and gets the server's time back. Random.Range with int bounds excludes the upper
    /// bound, so each index falls in 0 to 15.
    /// </summary>
    public IEnumerator CreateRandomKey()
    {
        createRandomKey = false;
        DataStorage.randomKey = string.Empty;
        for (int i = 0; i < 16; i++)
        {
            DataStorage.randomKey += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
        }
        WWWForm newForm = new WWWForm();
        newForm.AddField("sendData_0", DataStorage.userID);
        newForm.AddField("sendData_1", DataStorage.username);
        newForm.AddField("sendData_2", DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/CreateRandomKey.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        // On failure, DisplayErrorOnLoading restarts LoadInitialData, not this method. The key
        // made above is kept, and no new one is made.
        if (res == "error" || res == string.Empty)
        {
            Invoke("DisplayErrorOnLoading", 1f);
            yield break;
        }
        //the time code of the requests is the server's time
        DataStorage.clientServerDiffMinutes = (int)Math.Round((DateTime.Parse(res) - DateTime.Now).TotalMinutes);
        // The loaders start only after the key has been accepted, because all of them send it.
        LoadInitialData();
	}

    //offer an amount of an item (or of a crystal) at a price per unit, the server takes it out of the inventory
    public IEnumerator CreateMarketOfferForItem()
    {
        createMarketOffer = false;
        yield return new WaitForEndOfFrame();
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        // Each field pairs two values through EncodeSendData: sendData_0 carries the kind ("1"
        // item, "0" crystal) and the id, and sendData_1 carries the amount and the price per unit.
        newForm.AddField("sendData_0", EncodeSendData(DataStorage.offerOnMarketIsItem ? "1" : "0", DataStorage.offerOnMarketItemID.ToString()));
        newForm.AddField("sendData_1", EncodeSendData(DataStorage.offerOnMarketItemAmount.ToString(), DataStorage.offerOnMarketItemPricePerUnit.ToString()));
        WWW w = new WWW(DataStorage.server + "/CreateMarketOfferForItem.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        // The success flag is set before the reload. The response flag comes after it, so by the
        // time a caller sees the response, the goods already show what the server now holds.
        createMarketOfferSuccess = res == "success";
        if (createMarketOfferSuccess)
        {
            yield return StartCoroutine(ReloadMarketGoods());
        }
        createMarketOfferResponse = true;
        Debug.Log(res + " MARKET OFFER CREATED");
    }

    //the inventory, or the crystals, as the server has them after goods went to or came from the market
    IEnumerator ReloadMarketGoods()
    {
        if (DataStorage.offerOnMarketIsItem)
        {
            yield return StartCoroutine(ReloadInventory());
        }
        else
        {
            yield return StartCoroutine(LoadCrystalsData());
        }
    }



    public IEnumerator CreateNewTree()
    {
        createNewTree = false;
        // The place index is copied once and used for both the local type and the form.
        int id = DataStorage.treePlantedPlaceIndex;
        //the place keeps its tree's type, as LoadUserTrees gives it
        DataStorage.treeTypeID[id] = DataStorage.treePlantedID;
        // TreeForm already adds the randomKey and sendData_0 to sendData_3, so only the type is
        // added here.
        WWWForm newForm = TreeForm(id);
        newForm.AddField("sendData_4", DataStorage.treePlantedID);
        WWW w = new WWW(DataStorage.server + "/CreateNewTree.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log(w.text.Trim() + " NEW TREE " + id);
    }

    /// <summary>
    /// Asks the server to keep the current dragon on the graveyard. Update never starts it, so it
    /// runs only when other code starts it. The reply is only logged.
    /// </summary>
    public IEnumerator CreateDragonOnGraveyard()
    {
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/SaveDragonOnGraveyard.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        Debug.Log("GRAVEYARD RESPONSE " + res);
    }

    /// <summary>
    /// Reached through Invoke one second after a loader gets a bad reply. Cancelling first drops
    /// any other pending call, so several failures in that second lead to a single reload.
    /// </summary>
    void DisplayErrorOnLoading()
    {
        CancelInvoke("DisplayErrorOnLoading");
        errorLoadingAccount = true;
        // Only slot 0 is reset. Slots already set by other loaders stay set while LoadInitialData
        // runs them all again.
        DataStorage.dataSuccessfullyLoaded[0] = false;
        LoadInitialData();
    }

    /// <summary>
    /// The status flag is raised when LoadCrystalsData ends, whether or not it replaced the
    /// amounts. A short reply also restarts the initial load through DisplayErrorOnLoading.
    /// </summary>
    public IEnumerator ReloadCrystalsData()
    {
        reloadCrystalsData = false;
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(LoadCrystalsData());
        reloadCystalDataStatus = true;
    }


    /// <summary>
    /// Any reply other than exactly "error", even an empty one, sends the game to the egg scene.
    /// "error" re-raises the flag and the request repeats on the next frame.
    /// </summary>
    public IEnumerator AbandonDragon()
    {
        abandonDragon = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/AbandonDragon.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debug.LogError(w.error);
        }
        string res = w.text.Trim();
        if (res != "error")
        {
            ScenesLoader.loadEggScene = true;
        }
        else
        {
            abandonDragon = true;
        }
    }

    //reload the emeralds of the player
    public IEnumerator UpdateUserEmeralds()
    {
        updateEmeralds = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/UpdateUserEmeralds.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        int emeralds;
        // A reply that is not an integer leaves userEmeralds unchanged, and nothing retries the
        // request.
        if (int.TryParse(res, out emeralds))
        {
            DataStorage.userEmeralds = emeralds;
        }
    }

    //save the inventory as 20 item id, amount pairs
    public IEnumerator UpdateUserInventory()
    {
        updateUserInventory = false;
        string inventory = string.Empty;
        for (int i = 0; i < 20; i++)
        {
            if (i < DataStorage.Inventory.Count)
            {
                inventory += DataStorage.Inventory[i].ItemID + "," + DataStorage.Inventory[i].Amount + ",";
            }
            else
            {
                inventory += "-1,0,";
            }
        }
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", inventory);
        WWW w = new WWW(DataStorage.server + "/UpdateUserInventory.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log(w.text.Trim() + " INVENTORY SAVED");
    }

    //save the colours and eyes of the re-skinned dragon
    public IEnumerator UpdateDragonNewSkin()
    {
        // Saves the four colour strings and the eye index. Any reply other than "success"
        // re-raises the flag, and Update sends it again on the next frame.
        saveDragonNewSkin = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", DataStorage.firstMatColor);
        newForm.AddField("sendData_1", DataStorage.secondMatColor);
        newForm.AddField("sendData_2", DataStorage.thirdMatColor);
        newForm.AddField("sendData_3", DataStorage.fourthMatColor);
        newForm.AddField("sendData_4", DataStorage.dragonEyeMaterialIndex);
        WWW w = new WWW(DataStorage.server + "/UpdateDragonNewSkin.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        if (res != "success")
        {
            saveDragonNewSkin = true;
        }
        Debug.Log(res + " NEW SKIN SAVED");
    }

    //the open offers of all players, and how many offers there are of each item (35 + index for the crystals)
    public IEnumerator LoadMarketOffersIds()
    {
        // Each record holds the offer id, the seller's user id, the item or crystal id, the kind
        // flag ("1" for an item), the amount and the price per unit, read in that order. Every
        // list is cleared first, so the lists share indices with the latest reply.
        loadMarketOffersIds = false;
        string[][] offers = null;
        yield return StartCoroutine(LoadMarketRecords("/LoadMarketOffersIds.php", records => offers = records));
        DataStorage.marketOffersIds.Clear();
        DataStorage.marketOffersUserId.Clear();
        DataStorage.marketOffersItemId.Clear();
        DataStorage.marketOffersIsItem.Clear();
        DataStorage.marketOffersItemAmount.Clear();
        DataStorage.marketOffersPricePerUnit.Clear();
        // The per-item counts are zeroed before counting, so each load counts from scratch.
        Array.Clear(DataStorage.marketOffersAmountsPerItem, 0, DataStorage.marketOffersAmountsPerItem.Length);
        foreach (string[] offer in offers)
        {
            DataStorage.marketOffersIds.Add(int.Parse(offer[0]));
            DataStorage.marketOffersUserId.Add(int.Parse(offer[1]));
            DataStorage.marketOffersItemId.Add(int.Parse(offer[2]));
            DataStorage.marketOffersIsItem.Add(int.Parse(offer[3]));
            DataStorage.marketOffersItemAmount.Add(int.Parse(offer[4]));
            DataStorage.marketOffersPricePerUnit.Add(int.Parse(offer[5]));
            // Counts offers, not units. An item offer adds one at its item id (item 12 at index
            // 12), and a crystal offer adds one at 35 plus its crystal id (crystal 4 at index 39).
            DataStorage.marketOffersAmountsPerItem[offer[3] == "1" ? int.Parse(offer[2]) : 35 + int.Parse(offer[2])]++;
        }
        loadingMarketInfoResponse = true;
    }

    //the player's open offers
    public IEnumerator LoadOwnMarketOffersIds()
    {
        // Each record holds the offer id, item id, amount, price per unit and type, in that order.
        // An empty reply gives no records, so the lists are left empty and userOffersAmount
        // becomes 0.
        loadOwnMarketOffersIds = false;
        string[][] offers = null;
        yield return StartCoroutine(LoadMarketRecords("/LoadOwnMarketOffersIds.php", records => offers = records));
        DataStorage.ownMarketOffersIds.Clear();
        DataStorage.ownMarketOffersItemId.Clear();
        DataStorage.ownMarketOffersItemAmount.Clear();
        DataStorage.ownMarketOffersPricePerUnit.Clear();
        DataStorage.ownMarketOffersType.Clear();
        foreach (string[] offer in offers)
        {
            DataStorage.ownMarketOffersIds.Add(int.Parse(offer[0]));
            DataStorage.ownMarketOffersItemId.Add(int.Parse(offer[1]));
            DataStorage.ownMarketOffersItemAmount.Add(int.Parse(offer[2]));
            DataStorage.ownMarketOffersPricePerUnit.Add(int.Parse(offer[3]));
            DataStorage.ownMarketOffersType.Add(int.Parse(offer[4]));
        }
        DataStorage.userOffersAmount = offers.Length;
        loadingOwnMarketInfoResponse = true;
    }

    //the sales of the player's offers, claimed or not
    public IEnumerator LoadMarketNotificationIds()
    {
        // Each sale record holds id, item id, amount, coins, status, kind flag and date, in that
        // order. The date stays a raw string, and the other six values are parsed as integers.
        loadMarketNotificationIds = false;
        string[][] sales = null;
        yield return StartCoroutine(LoadMarketRecords("/LoadMarketNotificationIds.php", records => sales = records));
        DataStorage.marketNotificationId.Clear();
        DataStorage.marketNotificationItemId.Clear();
        DataStorage.marketNotificationItemAmount.Clear();
        DataStorage.marketNotificationCoinsAmount.Clear();
        DataStorage.marketNotificationStatus.Clear();
        DataStorage.marketNotificationIsItem.Clear();
        DataStorage.marketNotificationDate.Clear();
        foreach (string[] sale in sales)
        {
            DataStorage.marketNotificationId.Add(int.Parse(sale[0]));
            DataStorage.marketNotificationItemId.Add(int.Parse(sale[1]));
            DataStorage.marketNotificationItemAmount.Add(int.Parse(sale[2]));
            DataStorage.marketNotificationCoinsAmount.Add(int.Parse(sale[3]));
            DataStorage.marketNotificationStatus.Add(int.Parse(sale[4]));
            DataStorage.marketNotificationIsItem.Add(int.Parse(sale[5]));
            DataStorage.marketNotificationDate.Add(sale[6]);
        }
        DataStorage.marketNotificationsAmount = sales.Length;
        loadMarketNotificationResponse = true;
    }

    //the records of a market list, each one ended by ' and its values joined by commas
    IEnumerator LoadMarketRecords(string php, Action<string[][]> loaded)
    {
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + php, newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        Debug.Log(res + " " + php);
        // The split yields one more piece than there are closed records. That is why the array is
        // one shorter than records.
        string[] records = res.Split('\'');
        string[][] values = new string[records.Length - 1][];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = records[i].Split(',');
        }
        loaded(values);
    }

    //the number of the player's sales not claimed yet, for the notifications icon
    public IEnumerator LoadMarketNotificationsIds()
    {
        loadMarketNotificationsIds = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadMarketNotificationsIds.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        // TryParse writes straight into the shared count. A non-numeric reply sets it to 0, and
        // the icon is still told to reload.
        int.TryParse(res, out DataStorage.marketNotificationsTempAmount);
        reloadNotificationIcon = true;
        Debug.Log(res + " MARKET NOTIFICATIONS");
    }

    //the ids of the player's minigame rewards not collected yet, for the notification icon
    public IEnumerator LoadMinigamesNotificationsIds()
    {
        // A reply of "none" empties the id list. "error" or an empty reply leaves the list as it
        // was and re-raises the flag, so Update tries again on the next frame.
        loadMinigamesNotificationsIds = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadMinigamesNotificationsIds.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        if (res == "error" || res == string.Empty)
        {
            loadMinigamesNotificationsIds = true;
            yield break;
        }
        DataStorage.minigameNotificationIDTemp.Clear();
        if (res != "none")
        {
            string[] data = res.Split(',');
            for (int i = 0; i < data.Length; i++)
            {
                DataStorage.minigameNotificationIDTemp.Add(int.Parse(data[i]));
            }
        }
        loadMinigamesNotificationsIdsResponse = true;
    }

    //the player's minigame rewards not collected yet: id, coins, crystals amount, crystal id and description of each
    public IEnumerator LoadAllMinigamesNotificationsInfo()
    {
        // On a usable reply, both the temporary id list and the full lists are rebuilt from the
        // same records. "error" or an empty reply re-raises the flag.
        loadAllMinigamesNotificationsInfo = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadAllMinigamesNotificationsInfo.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        if (res == "error" || res == string.Empty)
        {
            loadAllMinigamesNotificationsInfo = true;
            yield break;
        }
        DataStorage.minigameNotificationIDTemp.Clear();
        DataStorage.minigameNotificationID.Clear();
        DataStorage.minigameNotificationCoinsAmount.Clear();
        DataStorage.minigameNotificationCrystalAmout.Clear();
        DataStorage.minigameNotificationCrystalID.Clear();
        DataStorage.minigameNotificationDescription.Clear();
        string[] data = res.Split('\'');
        for (int i = 0; i < data.Length - 1; i++)
        {
            // Splitting into at most five parts keeps any commas inside the description. For
            // example, "12,50,3,2,Won, well done'" gives id 12, 50 coins, 3 crystals of id 2 and
            // the description "Won, well done".
            string[] information = data[i].Split(new[] { ',' }, 5);
            DataStorage.minigameNotificationIDTemp.Add(int.Parse(information[0]));
            DataStorage.minigameNotificationID.Add(int.Parse(information[0]));
            DataStorage.minigameNotificationCoinsAmount.Add(int.Parse(information[1]));
            DataStorage.minigameNotificationCrystalAmout.Add(int.Parse(information[2]));
            DataStorage.minigameNotificationCrystalID.Add(int.Parse(information[3]));
            DataStorage.minigameNotificationDescription.Add(information[4]);
        }
        loadMinigamesNotificationSuccess = true;
    }

    //save the dragon's hearts, the server keeps the dragon for the graveyard when the last one is gone
    public IEnumerator UpdateDragonLives()
    {
        updateDragonLives = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        // Sends the current heart count. The reply is only logged, and nothing retries the save.
        newForm.AddField("sendData_0", DataStorage.dragonLives);
        WWW w = new WWW(DataStorage.server + "/UpdateDragonLives.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log(w.text.Trim() + " DRAGON LIVES " + DataStorage.dragonLives);
    }

    //load the dead dragon of the account, kept on the graveyard
    public IEnumerator LoadDragonOnGraveyard()
    {
        loadDragonOnGraveyard = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        WWW w = new WWW(DataStorage.server + "/LoadDragonOnGraveyard.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        string[] data = res.Split(',');
        // Checked before the field count, so "none" is reported as status 0 and not as a malformed
        // reply.
        if (res == "none")
        {
            loadDragonOnGraveyardStatus = 0;
        }
        else if (data.Length > 24)
        {
            DataStorage.graveyardName = data[0];
            DataStorage.graveyardBornDate = data[1];
            DataStorage.graveyardGender = int.Parse(data[2]);
            DataStorage.graveyardLevel = int.Parse(data[3]);
            DataStorage.graveyardEggIndex = int.Parse(data[4]);
            DataStorage.graveyardFavoriteFood = int.Parse(data[5]);
            DataStorage.graveyardExp = int.Parse(data[6]);
            DataStorage.graveyardStamina = int.Parse(data[7]);
            DataStorage.graveyardHealth = int.Parse(data[8]);
            DataStorage.graveyardPowerLevel = int.Parse(data[9]);
            DataStorage.graveyardPowerPoints = int.Parse(data[10]);
            DataStorage.graveyardFlyLevel = int.Parse(data[11]);
            DataStorage.graveyardFlyPoints = int.Parse(data[12]);
            DataStorage.graveyardSwimLevel = int.Parse(data[13]);
            DataStorage.graveyardSwimPoints = int.Parse(data[14]);
            DataStorage.graveyardRunLevel = int.Parse(data[15]);
            DataStorage.graveyardRunPoints = int.Parse(data[16]);
            DataStorage.graveyardFirstMatColor = data[17];
            DataStorage.graveyardSecondMatColor = data[18];
            DataStorage.graveyardThirdMatColor = data[19];
            DataStorage.graveyardFourthMatColor = data[20];
            DataStorage.graveyardEyeMaterialIndex = int.Parse(data[21]);
            DataStorage.graveyardDragonType = int.Parse(data[22]);
            DataStorage.graveyardDragonMinigameStage = int.Parse(data[23]);
            // Joins fields 24 to the end back together with commas. A 27-field reply gives "a,b,c"
            // from data[24] to data[26], so the moves keep their comma-separated form.
            DataStorage.graveyardDuelMoves = string.Join(",", data, 24, data.Length - 24);
            loadDragonOnGraveyardStatus = 1;
        }
        else
        {
            loadDragonOnGraveyardStatus = -1;
        }
        loadDragonOnGraveyardResponse = true;
    }

    //save if the dragon is sick and if it is injured
    public IEnumerator UpdateSickStatus()
    {
        updateSickStatus = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        // Both states go out as 1 or 0. The reply is only logged.
        newForm.AddField("sendData_0", DataStorage.dragonIsSick ? 1 : 0);
        newForm.AddField("sendData_1", DataStorage.dragonIsInjured ? 1 : 0);
        WWW w = new WWW(DataStorage.server + "/UpdateSickStatus.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log(w.text.Trim() + " SICK STATUS " + DataStorage.dragonIsSick + " INJURED " + DataStorage.dragonIsInjured);
    }

    //one more minigame (0) or duel (1) played, and won
    public IEnumerator IncrementUserProfileAmount()
    {
        incrementUserProfileAmount = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        // Sends the counter id and the won flag as 1 or 0. The reply is only logged.
        newForm.AddField("sendData_0", profileAmountIDToIncrement);
        newForm.AddField("sendData_1", minigameWasWon ? 1 : 0);
        WWW w = new WWW(DataStorage.server + "/IncrementUserProfileAmount.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log(w.text.Trim() + " PROFILE AMOUNT " + profileAmountIDToIncrement);
    }

    //save the progress of a daily task, the server answers its status
    public IEnumerator UpdateDailyTaskProgress()
    {
        updateDailyTaskProgress = false;
        // Copied once, so the id sent, the progress read and the status written back all use the
        // same task, even if dailyTaskToUpdateID changes during the wait. The progress list must
        // already hold that index, as LoadDailyTasks fills it with 15 entries.
        int taskID = dailyTaskToUpdateID;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", taskID);
        newForm.AddField("sendData_1", DataStorage.dailyTasksProgress[taskID]);
        WWW w = new WWW(DataStorage.server + "/UpdateDailyTaskProgress.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        int status;
        // Only a numeric reply updates the task's status and raises the response flag. Any other
        // reply is logged and not retried.
        if (int.TryParse(res, out status))
        {
            DataStorage.dailyTasksStatus[taskID] = status;
            updateDailyTaskProgressResponse = true;
        }
        Debug.Log(res + " DAILY TASK " + taskID);
    }

    //save the status of the 15 daily tasks (0 going, 1 complete, 2 taken)
    public IEnumerator UpdateDailyTaskStatus()
    {
        updateDailyTaskStatus = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        for (int i = 0; i < 15; i++)
        {
            // The fields run from sendData_0 to sendData_14, one per task in list order, so
            // dailyTasksStatus must hold all 15 tasks.
            newForm.AddField("sendData_" + i, DataStorage.dailyTasksStatus[i]);
        }
        WWW w = new WWW(DataStorage.server + "/UpdateDailyTaskStatus.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        // Anything other than exactly "success" re-raises the flag, so all 15 statuses are sent
        // again on the next frame.
        if (res != "success")
        {
            updateDailyTaskStatus = true;
        }
        Debug.Log(res + " DAILY TASKS STATUS");
    }
}
