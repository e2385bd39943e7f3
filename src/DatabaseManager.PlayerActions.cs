/*
 * Coroutines that each post a WWWForm to a PHP endpoint under DataStorage.server, wait frame by
 * frame for the reply, trim it, and then update DataStorage or set status flags on this manager.
 * Most requests first call CreateRandomKeyBasedOnTime, which refills codedHour and codedMinute,
 * and then send those two strings followed by DataStorage.randomKey as the randomKey field. The
 * two recovery-key requests send no such field. EncodeSendData packs several values into one field
 * for the dragon-save and market-purchase requests. CalculateOfflineTime applies the minutes
 * between the last save and this login to the dragon's vitals and to every planted tree, and then
 * sets the scene-load flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using System;

public partial class DatabaseManager : MonoBehaviour
{
    #region Treee IDS To SAVE
    /// <summary>
    /// Holds indices into the DataStorage tree lists, not tree type ids. CalculateOfflineTime
    /// clears it at the start of its tree pass and adds the index of each tree that is still alive
    /// after the offline time is applied.
    /// </summary>
    public static List<int> treeIDsToSave = new List<int>();
    #endregion

    #region Update Dragon Values From Graveyard
    public static bool updateDragonValuesFromGraveyardResponse = true;
    #endregion

    #region ClaimMarketOffer
    /// <summary>
    /// Posts the selected market notification id and reads the reply as a whole number of coins.
    /// claimMarketOfferResponse is set true whether or not the parse works, and
    /// claimMarketOfferSuccess tells which case happened.
    /// </summary>
    public IEnumerator ClaimMarketOffer()
    {
        // Cleared before the request starts, so the flag reads false for as long as the request
        // runs.
        claimMarketOffer = false;
        // Must come before the form is built, because it refills codedHour and codedMinute, which
        // lead the randomKey field.
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", DataStorage.selectedMarketNotificationId);
        WWW w = new WWW(DataStorage.server + "/ClaimMarketOffer.php", newForm);
        // WWW downloads in the background; the loop yields once per frame until isDone, so nothing
        // below runs before the reply arrives or the request fails.
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        //the server answers the coins of the sale, paid once
        claimMarketOfferSuccess = int.TryParse(res, out DataStorage.selectedMarketNotificationCoinsAmount);
        // If TryParse fails, for example on "error", the out value is set to 0 and userCoins is
        // left unchanged. A reply of "250" adds 250 coins.
        if (claimMarketOfferSuccess)
        {
            DataStorage.userCoins += DataStorage.selectedMarketNotificationCoinsAmount;
            // Asks for the market notification ids to be loaded again.
            loadMarketNotificationsIds = true;
        }
        claimMarketOfferResponse = true;
        Debug.Log(res + " MARKET OFFER CLAIMED " + DataStorage.selectedMarketNotificationId);
    }
    #endregion

    #region CollectMinigameNotification
    //collect the prize of the minigame notification selected: the server answers the coins and the 12 crystals the player has then
    public IEnumerator CollectMinigameNotification()
    {
        collectMinigameNotification = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        // selectedMinigameNotificationId is an index into minigameNotificationID, and the id
        // stored at that index is what gets sent.
        newForm.AddField("sendData", DataStorage.minigameNotificationID[DataStorage.selectedMinigameNotificationId]);
        WWW w = new WWW(DataStorage.server + "/CollectMinigameNotification.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string res = w.text.Trim();
        string[] data = res.Split(',');
        // A valid reply is 13 comma-separated values: the coins, then one amount for each of the
        // 12 crystal types. Any other count, such as the single value "error", leaves coins and
        // crystals unchanged.
        collectMinigameNotificationPrizeSuccess = data.Length == 13;
        if (collectMinigameNotificationPrizeSuccess)
        {
            // Both coins and crystals are replaced with the server's totals, not added to.
            DataStorage.userCoins = int.Parse(data[0]);
            for (int i = 0; i < 12; i++)
            {
                DataStorage.crystalAmount[i] = int.Parse(data[i + 1]);
            }
        }
        collectMinigameNotificationPrizeResponse = true;
        Debug.Log(res + " MINIGAME NOTIFICATION COLLECTED");
    }
    #endregion

    #region Save Dragon Egg Initial Data
    /// <summary>
    /// Sends the current dragon's stats as 13 encoded fields, sendData_0 to sendData_12. Any reply
    /// other than the exact text "success" sets saveDragonEggInitialData back to true.
    /// </summary>
    public IEnumerator SaveDragonEggInitialData()
    {
        saveDragonEggInitialData = false;
        // The size 13 matches the assignments below; the loop further down posts one field per
        // element, so a new stat needs both a new slot and a larger array.
        string[] dragonStatsClean = new string[13];
        dragonStatsClean[0] = EncodeSendData(DataStorage.nature.ToString(), DataStorage.dragonGender.ToString());
        dragonStatsClean[1] = EncodeSendData(DataStorage.dragonType.ToString(), DataStorage.dragonLevel.ToString());
        dragonStatsClean[2] = EncodeSendData(DataStorage.totalExp.ToString(), DataStorage.dragonStamina.ToString());
        dragonStatsClean[3] = EncodeSendData(DataStorage.dragonHealth.ToString(), DataStorage.dragonFavoriteFood.ToString());
        dragonStatsClean[4] = EncodeSendData(DataStorage.flyLevel.ToString(), DataStorage.flyExp.ToString());
        dragonStatsClean[5] = EncodeSendData(DataStorage.powerLevel.ToString(), DataStorage.powerExp.ToString());
        dragonStatsClean[6] = EncodeSendData(DataStorage.runLevel.ToString(), DataStorage.runExp.ToString());
        dragonStatsClean[7] = EncodeSendData(DataStorage.swimLevel.ToString(), DataStorage.swimExp.ToString());
        dragonStatsClean[8] = EncodeSendData(DataStorage.eggSelectedIndex.ToString(), DataStorage.dragonEyeMaterialIndex.ToString());
        dragonStatsClean[9] = EncodeSendData(DataStorage.firstMatColor, DataStorage.secondMatColor);
        dragonStatsClean[10] = EncodeSendData(DataStorage.thirdMatColor, DataStorage.fourthMatColor);
        dragonStatsClean[11] = EncodeSendData(DataStorage.miniGameStage.ToString(), DataStorage.dragonStage.ToString());
        // A single value still gets a length prefix and padding.
        dragonStatsClean[12] = EncodeSendData(DataStorage.dragonAvailableDuelMovesSTR);

        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        // Field names follow array order, so the order of the assignments above is also the field
        // order.
        for (int i = 0; i < dragonStatsClean.Length; i++)
        {
            newForm.AddField("sendData_" + i, dragonStatsClean[i]);
        }
        WWW w = new WWW(DataStorage.server + "/SaveDragonEggInitialData.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();
        if (res != "success")
        {
            saveDragonEggInitialData = true;
        }
        Debug.Log(res + " NEW DRAGON SAVED");
    }

    //the values' lengths, 4 random glyphs, the values, 4 random glyphs
    string EncodeSendData(params string[] values)
    {
        string lengths = string.Empty;
        string padding = string.Empty;
        for (int i = 0; i < values.Length; i++)
        {
            lengths += values[i].Length.ToString();
        }
        for (int i = 0; i < 8; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so every index lands
            // inside glyphs.
            padding += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
        }
        return lengths + padding.Substring(0, 4) + string.Concat(values) + padding.Substring(4);
    }
    #endregion

    #region Save Duel Reward
    /// <summary>
    /// Posts the duel reward's id, coins, crystal type and crystal amount. Only an "error" reply or
    /// an empty reply sets saveDuelReward back to true; any other text counts as saved.
    /// </summary>
    public IEnumerator SaveDuelReward()
    {
        saveDuelReward = false;
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", DataStorage.wonIdFromDuel);
        newForm.AddField("sendData_1", DataStorage.coinsWonOnDuelReward);
        newForm.AddField("sendData_2", DataStorage.crystalWonOnDuelRewardType);
        newForm.AddField("sendData_3", DataStorage.crystalsWonOnDuelRewardAmount);

        WWW w = new WWW(DataStorage.server + "/SaveDuelReward.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (res == "error" || res == string.Empty)
        {
            saveDuelReward = true;
        }
        Debug.Log(res + " DUEL REWARD SAVED FOR " + DataStorage.wonIdFromDuel);
    }
    #endregion

    #region ReloadMainScene

    void ReloadMainScene()
    {
        ScenesLoader.loadMainScene = true;
    }

    #endregion

    #region Inventory Request
    /// <summary>
    /// usedItemFromInventoryID is sent here as a value in its own right, while InventoryItemRequest
    /// uses it as an index into the Inventory list. A reply counts as failed when it contains
    /// "error" anywhere or is empty. Success and failure set two separate flags, and neither flag
    /// is set in the other case.
    /// </summary>
    public IEnumerator InventoryCrystalRequest()
    {
        inventoryCrystalRequest = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", DataStorage.usedItemFromInventoryID);
        newForm.AddField("sendData_1", DataStorage.usedItemFromInventoryAmount);

        WWW w = new WWW(DataStorage.server + "/InventoryCrystalRequest.php", newForm);

        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (!res.Contains("error") && res != string.Empty)
        {
            // The first 12 values become the crystal totals in type order; any values after them
            // are ignored.
            string[] data = res.Split(new string[] { "," }, StringSplitOptions.None);
            for (int i = 0; i < 12; i++)
            {
                DataStorage.crystalAmount[i] = Convert.ToInt32(data[i]);
            }
            inventoryCrystalRequestResponse = true;
        }
        else
        {
            errorUsingCrystals = true;
        }
    }
    /// <summary>
    /// The Inventory entry at usedItemFromInventoryID supplies the ItemID that is sent. On success
    /// SetInventory rebuilds the whole inventory from the reply, so the local list always matches
    /// the server's view after a use.
    /// </summary>
    public IEnumerator InventoryItemRequest()
    {
        inventoryItemRequest = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData_0", DataStorage.Inventory[DataStorage.usedItemFromInventoryID].ItemID);
        newForm.AddField("sendData_1", DataStorage.usedItemFromInventoryAmount);

        WWW w = new WWW(DataStorage.server + "/InventoryItemRequest.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (!res.Contains("error") && res != string.Empty)
        {
            SetInventory(res);
            inventoryItemRequestResponse = true;
        }
        else
        {
            errorUsingItem = true;
        }
    }

    //the inventory from the 20 item id, amount pairs of a reply
    void SetInventory(string res)
    {
        // Reads 40 values, an id and an amount for each of 20 slots.
        string[] data = res.Split(new string[] { "," }, StringSplitOptions.None);
        // The list is cleared first, so it ends up holding only what this reply lists.
        DataStorage.Inventory.Clear();
        for (int i = 0; i < 20; i++)
        {
            int itemID = Convert.ToInt32(data[i * 2]);
            int amount = Convert.ToInt32(data[i * 2 + 1]);
            // Slots with a negative id or a zero amount are skipped, so the list can be shorter
            // than 20 and its indices need not match the reply's slot numbers. Example:
            // "3,2,-1,0,..." gives one item, id 3 with amount 2.
            if (itemID >= 0 && amount != 0)
            {
                Item newItem = new Item();
                newItem.ItemID = itemID;
                // Name, value, cost, description and category come from the InventoryItems catalog
                // at itemID; only the amount comes from the reply.
                newItem.Name = DataStorage.InventoryItems[itemID].Name;
                newItem.Value = DataStorage.InventoryItems[itemID].Value;
                newItem.CostToBuy = DataStorage.InventoryItems[itemID].CostToBuy;
                newItem.Description = DataStorage.InventoryItems[itemID].Description;
                newItem.Category = DataStorage.InventoryItems[itemID].Category;
                newItem.Amount = amount;
                DataStorage.Inventory.Add(newItem);
            }
        }
    }
    #endregion

    #region Send Recovery Key To An Account

    /// <summary>
    /// Sends no time-based key, only the email and DataStorage.EncryptedRecoveryKey.
    /// sendRecoveryKeyToAccountStatus is -1 while the request runs, 1 when the reply is non-empty
    /// and free of "error", and -2 otherwise.
    /// </summary>
    public IEnumerator SendRecoveryKeyToAnAccount()
    {
        sendRecoveryKeyToAnAccount = false;
        sendRecoveryKeyToAccountStatus = -1;

        WWWForm newForm = new WWWForm();
        newForm.AddField("sendData_0", DataStorage.userEmail);
        newForm.AddField("sendData_1", DataStorage.EncryptedRecoveryKey);

        WWW w = new WWW(DataStorage.server + "/SendRecoveryKeyToAnAccount.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (!res.Contains("error") && res != string.Empty)
        {
            sendRecoveryKeyToAccountStatus = 1;
        }
        else
        {
            sendRecoveryKeyToAccountStatus = -2;
        }

        Debug.Log(res + " RECOVERY STATUS ");
    }

    #endregion

    #region Verify Recovery Key Code

    /// <summary>
    /// Uses the same status scheme as SendRecoveryKeyToAnAccount: -1 while pending, 1 on an
    /// accepted reply, -2 on an empty reply or one containing "error". The code sent comes from
    /// SplashScreen.recoveryKeyCode.
    /// </summary>
    public IEnumerator VerifyRecoveryKeyCode()
    {
        verifyRecoveryKeyCode = false;
        verifyRecoveryKeyCodeStatus = -1;

        WWWForm newForm = new WWWForm();
        newForm.AddField("sendData_0", DataStorage.userEmail);
        newForm.AddField("sendData_1", SplashScreen.recoveryKeyCode);

        WWW w = new WWW(DataStorage.server + "/VerifyRecoveryKeyCode.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (!res.Contains("error") && res != string.Empty)
        {
            verifyRecoveryKeyCodeStatus = 1;
        }
        else
        {
            verifyRecoveryKeyCodeStatus = -2;
        }

        Debug.Log(res + " ACCOUNT FOUNDED STATUS ");
    }
    #endregion

    #region Save Feedback

    /// <summary>
    /// The reply is only logged; no flag records whether the feedback was stored.
    /// </summary>
    public IEnumerator SaveFeedback()
    {
        saveFeedback = false;
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("feedbackContent", Settings.feedbackContent);

        WWW w = new WWW(DataStorage.server + "/CreateFeedback.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        Debug.Log(res + " CreateFeedback");
    }

    #endregion

    #region Clear All Minigame Opponents Lists

    /// <summary>
    /// Empties all fourteen dragonsSimilarStage lists in one call, so none of them keeps entries
    /// from an earlier fill while the others are empty.
    /// </summary>
    void ClearAllMinigameOpponentsLists()
    {
        DataStorage.dragonsSimilarStageDatabaseID.Clear();
        DataStorage.dragonsSimilarStageNames.Clear();
        DataStorage.dragonsSimilarStageLevel.Clear();
        DataStorage.dragonsSimilarStageRunLevel.Clear();
        DataStorage.dragonsSimilarStageStamina.Clear();
        DataStorage.dragonsSimilarStageTotalExp.Clear();
        DataStorage.dragonsSimilarStageFlyLevel.Clear();
        DataStorage.dragonsSimilarStageSwimLevel.Clear();
        DataStorage.dragonsSimilarStageDragonType.Clear();
        DataStorage.dragonsSimilarStageFirstMatColor.Clear();
        DataStorage.dragonsSimilarStageSecondMatColor.Clear();
        DataStorage.dragonsSimilarStageThirdMatColor.Clear();
        DataStorage.dragonsSimilarStageFourthMatColor.Clear();
        DataStorage.dragonsSimilarStageEyesMaterialIndex.Clear();
    }

    #endregion

    #region Set Dragon For Duel Minigame
    void SetDragonForDuelMinigame()
    {
        loadDragonForDuelMinigame = false;
        // Starts the opponent load without waiting for it, so this method returns while the load
        // is still running.
        StartCoroutine(LoadOpponentHealthPointsForDuel(0));
    }
    #endregion

    #region Purchase With Emeralds
    //spend emeralds on coins, energy, hunger or happiness, the server answers if the player had them
    public IEnumerator PurchaseWithEmeralds()
    {
        purchaseWithEmeralds = false;
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        // purchaseWithEmeraldsIdTransaction and purchaseWithEmeraldsSpendAmount are instance
        // fields that must be set before this coroutine starts.
        newForm.AddField("sendData_0", purchaseWithEmeraldsIdTransaction);
        newForm.AddField("sendData_1", purchaseWithEmeraldsSpendAmount);

        WWW w = new WWW(DataStorage.server + "/PurchaseWithEmeralds.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();
        // Success requires the exact reply "success". The response flag is set in both cases.
        purchaseWithEmeraldsSuccess = res == "success";
        purchaseWithEmeraldsResponse = true;
        Debug.Log(res + " PURCHASE WITH EMERALDS " + purchaseWithEmeraldsIdTransaction);
    }

    #endregion

    #region Purchase on global market

    public IEnumerator PurchaseOnGlobalMarket()
    {
        purchaseOnGlobalMarketRequest = false;
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        // The purchase id and the amount travel together in one field packed by EncodeSendData.
        newForm.AddField("sendData_0", EncodeSendData(DataStorage.idOfMarketPurchase.ToString(), DataStorage.itemSelectedOnMarketAmount.ToString()));

        WWW w = new WWW(DataStorage.server + "/PurchaseOnGlobalMarket.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        //the coins go to the seller's sale, the goods to the inventory or the crystals
        purchaseOnGlobalMarketSuccess = res == "success";
        if (purchaseOnGlobalMarketSuccess)
        {
            // Waits for ReloadMarketGoods to finish, so the response flag below is raised only
            // after the goods lists have been reloaded.
            yield return StartCoroutine(ReloadMarketGoods());
        }
        purchaseOnGlobalMarketResponse = true;
        Debug.Log(res + " MARKET PURCHASE " + DataStorage.idOfMarketPurchase);
    }

    #endregion

    #region Load Dragon Highscore
    public IEnumerator LoadDragonHighscore()
    {
        loadDragonHighscore = false;
        // 0 marks the load as pending; LoadLeaderboard changes it to -1 on failure or 1 on
        // success.
        leaderboardInfoStatus = 0;
        // Waits until the shared loader finishes, so this coroutine ends only when
        // leaderboardInfoStatus is final.
        yield return StartCoroutine(LoadLeaderboard("/LoadDragonHighscore.php"));
    }
    #endregion

    #region Load User Highscores
    public IEnumerator LoadUserHighscores()
    {
        loadUserHighscores = false;
        leaderboardInfoStatus = 0;
        yield return StartCoroutine(LoadLeaderboard("/LoadUserHighscores.php"));
    }

    //the top ten of the leaderboard searched: dragon name, username, skill level and points of each (the user leaderboards give username and amount)
    IEnumerator LoadLeaderboard(string php)
    {
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData", DataStorage.leaderboardSearchValue);

        WWW w = new WWW(DataStorage.server + php, newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string pageContents = w.text.Trim();

        // On failure the four leaderboard lists keep whatever they held before.
        if (pageContents == "error" || pageContents == string.Empty)
        {
            leaderboardInfoStatus = -1;
            yield break;
        }

        DataStorage.leaderboardDragonName.Clear();
        DataStorage.leaderboardDragonLevelUsername.Clear();
        DataStorage.leaderboardDragonSkillLevel.Clear();
        DataStorage.leaderboardDragonPointsLevel.Clear();

        // Entries are separated by apostrophes and the fields within an entry by commas. Whatever
        // the reply holds, each of the four lists ends up with exactly 10 rows.
        string[] data = pageContents.Split('\'');
        for (int i = 0; i < 10; i++)
        {
            // The piece after the last apostrophe is never read. Example:
            // "Ember,ann,7,120'bob,340'" splits into 3 pieces; piece 0 gives four fields, piece 1
            // gives two, and rows 2 to 9 are empty.
            string[] information = i < data.Length - 1 ? data[i].Split(',') : new string[0];
            if (information.Length == 2)
            {
                // A two-field entry is a username and an amount. They are moved into the username
                // and points slots, so "bob,340" becomes "", "bob", "", "340".
                information = new string[] { string.Empty, information[0], string.Empty, information[1] };
            }
            else if (information.Length < 4)
            {
                // Entries with one or three fields, and rows past the end of the reply, become
                // four empty strings. Entries with more than four fields keep their first four.
                information = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
            }
            DataStorage.leaderboardDragonName.Add(information[0]);
            DataStorage.leaderboardDragonLevelUsername.Add(information[1]);
            DataStorage.leaderboardDragonSkillLevel.Add(information[2]);
            DataStorage.leaderboardDragonPointsLevel.Add(information[3]);
        }
        leaderboardInfoStatus = 1;
    }

    #endregion

    #region Get Actual Player Rank On Leaderboard

    /// <summary>
    /// Matches GetActualPlayerRankOnLeaderboard except for the endpoint and the flag. The rank is
    /// cleared to empty first and replaced by the raw reply on success. On an empty or "error"
    /// reply the flag is set back to true and the rank stays empty.
    /// </summary>
    public IEnumerator GetActualPlayerUserRankOnLeaderboard()
    {
        getActualPlayerUserRankOnLeaderboard = false;
        playerRankOnLeaderboard = string.Empty;

        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData", DataStorage.leaderboardSearchValue);

        WWW w = new WWW(DataStorage.server + "/GetPlayerUserScoreOnHighscore.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (res != string.Empty && res != "error")
        {
            playerRankOnLeaderboard = res;
        }
        else
        {
            getActualPlayerUserRankOnLeaderboard = true;
        }
    }

    public IEnumerator GetActualPlayerRankOnLeaderboard()
    {
        getActualPlayerRankOnLeaderboard = false;
        playerRankOnLeaderboard = string.Empty;

        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData", DataStorage.leaderboardSearchValue);

        WWW w = new WWW(DataStorage.server + "/GetPlayerScoreOnHighscore.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (res != string.Empty && res != "error")
        {
            playerRankOnLeaderboard = res;
        }
        else
        {
            getActualPlayerRankOnLeaderboard = true;
        }
    }

    #endregion

    #region CreateRandomUserIdCode

    /// <summary>
    /// Appends four random glyphs to otherPlayerUserID without clearing it first, so each call
    /// makes the string four characters longer.
    /// </summary>
    void CreateRandomUserIdCode()
    {
        for (int i = 0; i < 4; i++)
        {
            otherPlayerUserID += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
        }
    }

    #endregion

    #region Calculate Offline Time

    /// <summary>
    /// Both dates are read with DateTime.Parse under the current culture. Elapsed minutes are
    /// truncated and then raised to at least 1. Vitals change only when dragonStage is 1. Trees are
    /// updated only when at least one is planted. A scene flag is set at the end in every case.
    /// </summary>
    void CalculateOfflineTime()
    {
        Debug.Log("CALCULATE OFFLINE TIME");
        DataStorage.isOnLoginScreen = false;
        DataStorage.offlineNotificationDescription.Clear();

        DateTime loginDate = DateTime.Parse(DataStorage.loginDate);
        DateTime lastSavedDate = DateTime.Parse(DataStorage.lastSavedDate);
        DataStorage.minutesFromLastLogin = (int)(loginDate - lastSavedDate).TotalMinutes;

        if (DataStorage.minutesFromLastLogin <= 0)
        {
            DataStorage.minutesFromLastLogin = 1;
        }

        if (DataStorage.minutesFromLastLogin > 2)
        {
            // Example: 123 minutes adds this note. One or two minutes add nothing.
            DataStorage.offlineNotificationDescription.Add(DataStorage.minutesFromLastLogin + " Minutes has passed since your last login");
        }

        if (DataStorage.dragonStage == 1)
        {
            // Integer division, so 1 mood point is lost per full 100 minutes: 123 minutes costs 1.
            int moodLost = DataStorage.minutesFromLastLogin / 100;
            DataStorage.dragonMood -= moodLost;
            updateDragonVariables = true;
            // Hunger falls by 0.05 per minute, so 123 minutes costs 6.15.
            DataStorage.dragonHunger -= 0.05f * DataStorage.minutesFromLastLogin;

            if (0.05f * DataStorage.minutesFromLastLogin >= 1f)
            {
                DataStorage.offlineNotificationDescription.Add("Your dragon lose " + 0.05f * DataStorage.minutesFromLastLogin + " Hunger Points");
            }

            if (DataStorage.dragonEnergy < 100)
            {
                // One energy point is gained per full 5 minutes, and the partial minutes set the
                // countdown to the next point. % and * bind left to right, so 123 minutes gives
                // +24 energy and a timer of 300 - 3*60 = 120 seconds.
                DataStorage.dragonEnergy += DataStorage.minutesFromLastLogin / 5;
                DataStorage.energyFiveMinutesTimer = 300 - DataStorage.minutesFromLastLogin % 5 * 60;

                if (DataStorage.minutesFromLastLogin / 5 >= 1)
                {
                    DataStorage.offlineNotificationDescription.Add("Your dragon restores " + DataStorage.minutesFromLastLogin / 5 + " Energy Points");
                }
            }

            // The cap is applied after the offline gain, so energy can briefly go past 100 before
            // being clamped.
            if (DataStorage.dragonEnergy > 100)
            {
                DataStorage.dragonEnergy = 100;
            }

            // Hunger below zero costs one life and 50 mood. Hunger is then set to 0.1, so a single
            // login costs at most one life however long the player was away.
            if (DataStorage.dragonHunger < 0f)
            {
                DataStorage.dragonLives--;
                DataStorage.dragonMood -= 50;
                DragonMood.updateMoodPoints = true;
                DataStorage.offlineNotificationDescription.Add("Your dragon lose a heart.");

                // At zero lives the graveyard coroutine starts and the stage becomes -1, which
                // sends the player to the egg scene below.
                if (DataStorage.dragonLives <= 0)
                {
                    StartCoroutine(CreateDragonOnGraveyard());
                    DataStorage.dragonStage = -1;
                    DataStorage.dragonIsDead = true;
                    DataStorage.offlineNotificationDescription.Add("Your dragon died.");
                }

                DataStorage.dragonHunger = 0.1f;
                DataStorage.displayDragonLoseHeart = true;
            }
        }

        // Set whatever the dragon's stage, including when nothing above changed.
        saveDragonVitalsData = true;

        int offlineSeconds = DataStorage.minutesFromLastLogin * 60;

        if (DataStorage.amountOfTreesPlanted > 0)
        {
            treeIDsToSave.Clear();
            for (int i = 0; i < DataStorage.treeTypeID.Count; i++)
            {
                if (DataStorage.treeIsDead[i])
                    continue;

                // Tree type ids start at 1, while the per-type tables start at index 0.
                int treeType = DataStorage.treeTypeID[i] - 1;
                int secondsToProduceFruit = DataStorage.treeMinutesToProduceFruit[treeType] * 60;
                int secondsOfLife = DataStorage.treeMinutesOfLive[treeType] * 60;

                // A tree whose age plus the offline seconds reaches its lifespan dies and frees no
                // fruit. Its plot is marked unavailable and it is left out of treeIDsToSave.
                if (offlineSeconds + DataStorage.treeSecondsAlive[i] >= secondsOfLife)
                {
                    Debug.Log("KILL TREE BY OLD " + (offlineSeconds + DataStorage.treeSecondsAlive[i]) + " / " + secondsOfLife);
                    DataStorage.plantPlaceAvailable[i] = false;
                    DataStorage.treeIsDead[i] = true;
                }
                else
                {
                    DataStorage.treeSecondsAlive[i] += offlineSeconds;
                    treeIDsToSave.Add(i);

                    // A countdown of 0 is treated as unset and restarted from a full production
                    // period before the offline time is taken off it.
                    if (DataStorage.plantTimeToProduceFruit[i] == 0)
                    {
                        DataStorage.plantTimeToProduceFruit[i] = secondsToProduceFruit;
                    }

                    if (DataStorage.plantTimeToProduceFruit[i] > offlineSeconds)
                    {
                        Debug.Log("ADD TIME TO FRUIT PRODUCTION " + DataStorage.plantTimeToProduceFruit[i] + " - " + offlineSeconds + " = " + (DataStorage.plantTimeToProduceFruit[i] - offlineSeconds));
                        DataStorage.plantTimeToProduceFruit[i] -= offlineSeconds;
                    }
                    else
                    {
                        Debug.Log("PRODUCED FRUIT " + offlineSeconds + " - " + DataStorage.plantTimeToProduceFruit[i]);
                        // The first fruit uses up the current countdown, and each full period in
                        // what is left adds one more. Example: period 600, countdown 100, offline
                        // 1000 gives remaining 900, newFruits 1 + 900/600 = 2, and a new countdown
                        // of |900 - 1200| = 300.
                        int remainingSeconds = offlineSeconds - DataStorage.plantTimeToProduceFruit[i];
                        int newFruits = 1;
                        newFruits += remainingSeconds / secondsToProduceFruit;
                        Debug.Log("NEW FRUITS " + remainingSeconds + "/ " + secondsToProduceFruit + " = " + newFruits);

                        DataStorage.plantFruitsReady[i] += newFruits;

                        // Fruits ready never go above the tree type's capacity; any extra
                        // production is lost.
                        if (DataStorage.plantFruitsReady[i] > DataStorage.treeMaxFruitsCapacity[treeType])
                        {
                            DataStorage.plantFruitsReady[i] = DataStorage.treeMaxFruitsCapacity[treeType];
                        }

                        Debug.Log("AMOUNT OFFLINE " + remainingSeconds + " FRUITS PRODUCED " + newFruits);
                        Debug.Log("LEFT " + (remainingSeconds - secondsToProduceFruit * newFruits));
                        DataStorage.plantTimeToProduceFruit[i] = Mathf.Abs(remainingSeconds - secondsToProduceFruit * newFruits);
                        Debug.Log("TIME LEFT " + DataStorage.plantTimeToProduceFruit[i]);
                    }
                }
            }
            updateTreeInfo = true;
        }

        Debug.Log("SET LOAD SCENE");

        // A dead dragon (stage -1) or one with no lives left goes to the egg scene; otherwise the
        // main scene loads.
        if (DataStorage.dragonStage == -1 || DataStorage.dragonLives == 0)
        {
            ScenesLoader.loadEggScene = true;
        }
        else
        {
            ScenesLoader.loadMainScene = true;
        }
    }

    #endregion

    #region CreateRandomKeyBasedOnTime

    /// <summary>
    /// Fills codedHour and codedMinute with two letters each, built from the local time shifted by
    /// clientServerDiffMinutes. Each decimal digit maps to one letter through the branches below. A
    /// single-digit value first gets "f", the same letter used for digit 0, so the output always
    /// has two letters. Example: 07:45 gives "fi" and "ae", so randomKey starts with "fiae".
    /// </summary>
    void CreateRandomKeyBasedOnTime()
    {
        codedHour = string.Empty;
        codedMinute = string.Empty;
        int min = DateTime.Now.Minute;
        int hour = DateTime.Now.Hour;

        // The "HH:mm" text parses to today's date at that time with the seconds dropped.
        // AddMinutes carries over midnight into another day, so Hour stays between 0 and 23.
        DateTime serverTime = DateTime.Parse(DateTime.Now.Hour.ToString("00") + ":" + DateTime.Now.Minute.ToString("00"));
        serverTime = serverTime.AddMinutes(DataStorage.clientServerDiffMinutes);

        min = serverTime.Minute;
        hour = serverTime.Hour;

        if (hour == 24)
            hour = 0;

        if (hour.ToString().Length == 1)
        {
            codedHour = "f";

            if (hour.ToString().Substring(0, 1) == "0")
            {
                codedHour += "f";
            }
            else if (hour.ToString().Substring(0, 1) == "1")
            {
                codedHour += "b";
            }
            else if (hour.ToString().Substring(0, 1) == "2")
            {
                codedHour += "c";
            }
            else if (hour.ToString().Substring(0, 1) == "3")
            {
                codedHour += "d";
            }
            else if (hour.ToString().Substring(0, 1) == "4")
            {
                codedHour += "a";
            }
            else if (hour.ToString().Substring(0, 1) == "5")
            {
                codedHour += "e";
            }
            else if (hour.ToString().Substring(0, 1) == "6")
            {
                codedHour += "g";
            }
            else if (hour.ToString().Substring(0, 1) == "7")
            {
                codedHour += "i";
            }
            else if (hour.ToString().Substring(0, 1) == "8")
            {
                codedHour += "j";
            }
            else if (hour.ToString().Substring(0, 1) == "9")
            {
                codedHour += "h";
            }
        }
        else
        {
            // Hour tens digits can only be 0 to 2 and minute tens digits only 0 to 5, so the tens
            // branches handle just those digits.
            if (hour.ToString().Substring(0, 1) == "0")
            {
                codedHour = "f";
            }
            else if (hour.ToString().Substring(0, 1) == "1")
            {
                codedHour = "b";
            }
            else if (hour.ToString().Substring(0, 1) == "2")
            {
                codedHour = "c";
            }

            if (hour.ToString().Substring(1, 1) == "0")
            {
                codedHour += "f";
            }
            else if (hour.ToString().Substring(1, 1) == "1")
            {
                codedHour += "b";
            }
            else if (hour.ToString().Substring(1, 1) == "2")
            {
                codedHour += "c";
            }
            else if (hour.ToString().Substring(1, 1) == "3")
            {
                codedHour += "d";
            }
            else if (hour.ToString().Substring(1, 1) == "4")
            {
                codedHour += "a";
            }
            else if (hour.ToString().Substring(1, 1) == "5")
            {
                codedHour += "e";
            }
            else if (hour.ToString().Substring(1, 1) == "6")
            {
                codedHour += "g";
            }
            else if (hour.ToString().Substring(1, 1) == "7")
            {
                codedHour += "i";
            }
            else if (hour.ToString().Substring(1, 1) == "8")
            {
                codedHour += "j";
            }
            else if (hour.ToString().Substring(1, 1) == "9")
            {
                codedHour += "h";
            }
        }

        if (min.ToString().Length == 1)
        {
            codedMinute = "f";
            if (min.ToString().Substring(0, 1) == "0")
            {
                codedMinute += "f";
            }
            else if (min.ToString().Substring(0, 1) == "1")
            {
                codedMinute += "b";
            }
            else if (min.ToString().Substring(0, 1) == "2")
            {
                codedMinute += "c";
            }
            else if (min.ToString().Substring(0, 1) == "3")
            {
                codedMinute += "d";
            }
            else if (min.ToString().Substring(0, 1) == "4")
            {
                codedMinute += "a";
            }
            else if (min.ToString().Substring(0, 1) == "5")
            {
                codedMinute += "e";
            }
            else if (min.ToString().Substring(0, 1) == "6")
            {
                codedMinute += "g";
            }
            else if (min.ToString().Substring(0, 1) == "7")
            {
                codedMinute += "i";
            }
            else if (min.ToString().Substring(0, 1) == "8")
            {
                codedMinute += "j";
            }
            else if (min.ToString().Substring(0, 1) == "9")
            {
                codedMinute += "h";
            }
        }
        else
        {
            if (min.ToString().Substring(0, 1) == "0")
            {
                codedMinute = "f";
            }
            else if (min.ToString().Substring(0, 1) == "1")
            {
                codedMinute = "b";
            }
            else if (min.ToString().Substring(0, 1) == "2")
            {
                codedMinute = "c";
            }
            else if (min.ToString().Substring(0, 1) == "3")
            {
                codedMinute = "d";
            }
            else if (min.ToString().Substring(0, 1) == "4")
            {
                codedMinute = "a";
            }
            else if (min.ToString().Substring(0, 1) == "5")
            {
                codedMinute = "e";
            }

            if (min.ToString().Substring(1, 1) == "0")
            {
                codedMinute += "f";
            }
            else if (min.ToString().Substring(1, 1) == "1")
            {
                codedMinute += "b";
            }
            else if (min.ToString().Substring(1, 1) == "2")
            {
                codedMinute += "c";
            }
            else if (min.ToString().Substring(1, 1) == "3")
            {
                codedMinute += "d";
            }
            else if (min.ToString().Substring(1, 1) == "4")
            {
                codedMinute += "a";
            }
            else if (min.ToString().Substring(1, 1) == "5")
            {
                codedMinute += "e";
            }
            else if (min.ToString().Substring(1, 1) == "6")
            {
                codedMinute += "g";
            }
            else if (min.ToString().Substring(1, 1) == "7")
            {
                codedMinute += "i";
            }
            else if (min.ToString().Substring(1, 1) == "8")
            {
                codedMinute += "j";
            }
            else if (min.ToString().Substring(1, 1) == "9")
            {
                codedMinute += "h";
            }
        }
    }

    #endregion
}
