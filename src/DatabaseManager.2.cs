using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using System;

public partial class DatabaseManager : MonoBehaviour
{
    #region Treee IDS To SAVE
    public static List<int> treeIDsToSave = new List<int>();
    #endregion

    #region Update Dragon Values From Graveyard
    public static bool updateDragonValuesFromGraveyardResponse = true;
    #endregion

    #region ClaimMarketOffer
    public IEnumerator ClaimMarketOffer()
    {
        ClaimMarketOfferUpdated = false;
        ClaimMarketOfferResult = string.Empty;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("userID", DataStorage.userDatabaseID);
        WWW w = new WWW(DataStorage.server + "/ClaimOfferTest.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (res != null)
        {
            if (!res.Contains("ERROR") && !res.Contains("Error") && res != "OFFERTRIED")
            {
                ClaimMarketOfferUpdated = true;
                ClaimMarketOfferResult = res;
            }
            else
            {
                ClaimMarketOfferUpdated = true;
                ClaimMarketOfferResult = "Error, Try again.";
            }
        }
    }
    #endregion

    #region CollectMinigameNotification
    public IEnumerator CollectMinigameNotification()
    {
        saveCollectMinigameNotification = false;
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("sendData", DataStorage.minigameConnectedIDs[0]);

        WWW w = new WWW(DataStorage.server + "/UpdateMinigameAwardStatus.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (Dragon.dragonMinigameNotifications.Contains(DataStorage.minigameConnectedIDs[0]))
        {
            Dragon.dragonMinigameNotifications.Remove(DataStorage.minigameConnectedIDs[0]);
        }
    }
    #endregion

    #region Save Dragon Egg Initial Data
    public IEnumerator SaveDragonEggInitialData()
    {
        DataStorage.amountOfDragons++;
        DataStorage.currentDragonID = DataStorage.amountOfDragons;
        SaveDataStatus.saveDragonInitialData = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("dragonTime", DataStorage.dragonTime);
        WWW w = new WWW(DataStorage.server + "/CreateNewDragon.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();
        if ("DragonCreationSuccessful" == res)
        {
            SaveDataStatus.saveDragonInitialData = true;
        }
    }
    #endregion

    #region Save Duel Reward
    public IEnumerator SaveDuelReward()
    {
        saveAchievements = false;
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("achievementID", DataStorage.achievementID);
        newForm.AddField("achievementValue", DataStorage.totalDuelMinigameDuelsWon);

        WWW w = new WWW(DataStorage.server + "/SaveAchievementsProgress.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (res != null)
        {
            if (res != "ERRORSQL" && res != "MissingParameters" && res != string.Empty)
            {
                DataStorage.userQuests[9] = res;

                ReloadMainScene();
            }
            else
            {
                saveAchievements = true;
            }
        }
    }
    #endregion

    #region ReloadMainScene

    void ReloadMainScene()
    {
        ScenesLoader.loadMainScene = true;
    }

    #endregion

    #region Inventory Request
    public IEnumerator InventoryCrystalRequest()
    {
        loadInventory = false;
        inventoryUpdated = false;
        InventoryItemIDs.Clear();
        InventoryItemUnitAmount.Clear();
        InventoryItemAmounts.Clear();

        WWWForm newForm = new WWWForm();
        newForm.AddField("sendData", DataStorage.userDatabaseID);

        WWW w = new WWW(DataStorage.server + "/LoadCrystalInventory.php", newForm);

        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (res != null)
        {
            string[] data = res.Split(new string[] { "-item-" }, StringSplitOptions.None);
            foreach (string data2 in data)
            {
                string[] loadedData = data2.Split(new string[] { "," }, StringSplitOptions.None);

                if (loadedData.Length > 4)
                {
                    InventoryItemIDs.Add(Convert.ToInt32(loadedData[0]));
                    InventoryItemUnitAmount.Add(loadedData[1]);
                    InventoryItemNames.Add(loadedData[2]);
                    InventoryItemGroupIds.Add(loadedData[3]);
                    DataStorage.hasActiveMarketOffer = Convert.ToInt32(loadedData[4]);
                }
            }

            if (InventoryItemIDs.Count > 0)
            {
                DataStorage.inventoryAmountOfItems = (int)InventoryItemIDs[0];
                DataStorage.inventoryCrystalAmountOfItems = (int)InventoryItemIDs[0];
                DataStorage.inventoryItemID = InventoryItemIDs;
                DataStorage.inventoryItemIDAmount = InventoryItemUnitAmount;
                DataStorage.inventoryItemIDNames = InventoryItemNames;
                DataStorage.itemGroupId = InventoryItemGroupIds;
            }
            InventoryItemIDs.Clear();
            InventoryItemUnitAmount.Clear();
            InventoryItemNames.Clear();
            InventoryItemGroupIds.Clear();

            if (DataStorage.hasActiveMarketOffer == 1)
            {
                StartCoroutine(InventoryItemRequest());
                loadCustomQuests = true;
            }
            else
            {
                DataStorage.actualMarketOfferStock = 0;
                DataStorage.actualMarketOfferPrice = 0;
                DataStorage.actualMarketOfferSupply = 0;
                DataStorage.actualMarketOfferDemand = 0;
            }
        }
    }
    public IEnumerator InventoryItemRequest()
    {
        loadInventory = false;
        WWWForm newForm = new WWWForm();
        newForm.AddField("sendData", DataStorage.userDatabaseID);

        WWW w = new WWW(DataStorage.server + "/LoadItemInventory.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (res != null)
        {
            string[] data = res.Split(new string[] { "-item-" }, StringSplitOptions.None);
            foreach (string data2 in data)
            {
                string[] loadedData = data2.Split(new string[] { "," }, StringSplitOptions.None);

                if (loadedData.Length > 1)
                {
                    InventoryItemIDs.Add(Convert.ToInt32(loadedData[0]));
                    InventoryItemUnitAmount.Add(loadedData[1]);
                    InventoryItemAmounts.Add(loadedData[2]);
                    InventoryItemNames.Add(loadedData[3]);
                    InventoryItemGroupIds.Add(loadedData[4]);
                }
            }

            DataStorage.inventoryItemID = InventoryItemIDs;
            DataStorage.inventoryItemIDAmount = InventoryItemUnitAmount;
            DataStorage.inventoryItemAmount = InventoryItemAmounts;
            DataStorage.inventoryItemIDNames = InventoryItemNames;
            DataStorage.itemGroupId = InventoryItemGroupIds;

            yield return new WaitForSeconds(2f);
            loadInventory = true;
        }
    }
    public IEnumerator ReloadInventory()
    {
        loadInventory = false;
        inventoryUpdated = true;

        InventoryItemIDs.Clear();
        InventoryItemUnitAmount.Clear();
        InventoryItemAmounts.Clear();

        WWWForm newForm = new WWWForm();
        newForm.AddField("sendData", DataStorage.userDatabaseID);

        WWW w = new WWW(DataStorage.server + "/LoadCrystalInventory.php", newForm);

        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (res != null)
        {
            string[] data = res.Split(new string[] { "-item-" }, StringSplitOptions.None);
            foreach (string data2 in data)
            {
                string[] loadedData = data2.Split(new string[] { "," }, StringSplitOptions.None);
                if (loadedData.Length > 4)
                {
                    InventoryItemIDs.Add(Convert.ToInt32(loadedData[0]));
                    InventoryItemUnitAmount.Add(loadedData[1]);
                    InventoryItemNames.Add(loadedData[2]);
                    InventoryItemGroupIds.Add(loadedData[3]);
                    DataStorage.hasActiveMarketOffer = Convert.ToInt32(loadedData[4]);
                }
            }

            if (InventoryItemIDs.Count > 0)
            {
                DataStorage.inventoryAmountOfItems = (int)InventoryItemIDs[0];
                DataStorage.inventoryCrystalAmountOfItems = (int)InventoryItemIDs[0];
                DataStorage.inventoryItemID = InventoryItemIDs;
                DataStorage.inventoryItemIDAmount = InventoryItemUnitAmount;
                DataStorage.inventoryItemIDNames = InventoryItemNames;
                DataStorage.itemGroupId = InventoryItemGroupIds;
            }

            InventoryItemIDs.Clear();
            InventoryItemUnitAmount.Clear();
            InventoryItemNames.Clear();
            InventoryItemGroupIds.Clear();

            if (DataStorage.hasActiveMarketOffer == 1)
            {
                StartCoroutine(InventoryItemRequest());
                StartCoroutine(GetUserMarketOffer());
            }
            else
            {
                DataStorage.actualMarketOfferStock = 0;
                DataStorage.actualMarketOfferPrice = 0;
                DataStorage.actualMarketOfferSupply = 0;
                DataStorage.actualMarketOfferDemand = 0;


                yield return new WaitForSeconds(2f);
                loadInventory = true;
            }
        }
    }
    #endregion

    #region SaveDragonVitalAfterOfflineTimesData
    public IEnumerator SaveDragonVitalAfterOfflineTimesData()
    {
        SaveDataStatus.saveDragonVitalsData = false;
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("changeStage", DataStorage.dragonStage.ToString());
        newForm.AddField("dragonLives", DataStorage.dragonLives);
        newForm.AddField("dragonIsDead", DataStorage.dragonIsDead.ToString());
        newForm.AddField("moodPoints", DataStorage.dragonMood);
        newForm.AddField("hungerPoints", DataStorage.dragonHunger.ToString(CultureInfo.InvariantCulture));
        newForm.AddField("energyPoints", DataStorage.dragonEnergy);
        newForm.AddField("treeIDsToSave", treeIDsToSave.Count);

        if (treeIDsToSave.Count > 0)
        {
            for (int i = 0; i < treeIDsToSave.Count; i++)
            {
                newForm.AddField("treeID" + i, DataStorage.treeId[treeIDsToSave[i]]);
                newForm.AddField("treeTimeToProduce" + i, DataStorage.plantTimeToProduceFruit[treeIDsToSave[i]]);
                newForm.AddField("treeAmountOfFruits" + i, DataStorage.plantFruitsReady[treeIDsToSave[i]]);
            }
        }

        WWW w = new WWW(DataStorage.server + "/SaveOfflineDragonVitals.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();
        if ("SaveSuccessful" == res)
        {
            SaveDataStatus.saveDragonVitalsData = true;
        }
    }

    #endregion

    #region Send Recovery Key To An Account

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

    #region Save Dragon Stats Progress
    public IEnumerator SaveDragonStatsProgress()
    {
        SaveDataStatus.saveDragonStageData = false;
        CreateRandomKeyBasedOnTime();
        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("dragonID", DataStorage.currentDragonID);
        newForm.AddField("runLevel", DataStorage.dragonStrenght);
        newForm.AddField("flyLevel", DataStorage.dragonFly);
        newForm.AddField("swimLevel", DataStorage.dragonSwim);
        newForm.AddField("stamina", DataStorage.dragonStamina);
        newForm.AddField("dragonTotalExp", DataStorage.dragonTotalExp);

        WWW w = new WWW(DataStorage.server + "/SaveDragonExperience.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();
        if ("SaveSuccessful" == res)
        {
            SaveDataStatus.saveDragonStageData = true;
        }
    }
    #endregion

    #region Item Purchase on Store Request
    public IEnumerator ItemPurchaseOnStoreRequest()
    {
        loadPurchase = false;
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("itemID", Store.purchasedID);
        newForm.AddField("itemQty", Store.purchasedQtn);
        newForm.AddField("USERID", DataStorage.userDatabaseID);

        WWW w = new WWW(DataStorage.server + "/StorePurchase.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (res != null && res != "INSUFICIENPOINTS" && res != "INVENTORYFULL" && res != "emptyAll" && res != "")
        {
            loadPurchase = true;
            DataStorage.userMoney = int.Parse(res);
        }
        else if (res == "INSUFICIENPOINTS")
        {
            storePurchaseIssue = true;
            loadPurchase = true;
        }
        else if (res == "INVENTORYFULL")
        {
            Store.storeInventoryIsFull = true;
            storePurchaseIssue = true;
            loadPurchase = true;
        }
    }
    #endregion

    #region Crystal Purchase on Store Request
    public IEnumerator CrystalPurchaseOnStoreRequest()
    {
        loadPurchase = false;
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("itemID", Store.purchasedID);
        newForm.AddField("itemQty", Store.purchasedQtn);
        newForm.AddField("USERID", DataStorage.userDatabaseID);

        WWW w = new WWW(DataStorage.server + "/CrystalStorePurchase.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if (!res.Contains("error") && res != "" && res != "INVENTORYFULL")
        {
            String[] data = res.Split(new string[] { "," }, StringSplitOptions.None);
            DataStorage.userMoney = int.Parse(data[0]);
            DataStorage.userGems = int.Parse(data[1]);
            loadPurchase = true;
        }
        else if (!res.Contains("error") && res == "INVENTORYFULL")
        {
            Store.storeInventoryIsFull = true;
            storePurchaseIssue = true;
            loadPurchase = true;
        }
    }
    #endregion

    #region Load All Dragons With Same Stage
    public IEnumerator LoadAllDragonsWithSameStageMinigame()
    {
        loadDragonForExplorationMinigame = false;

        ClearAllMinigameOpponentsLists();

        WWWForm newForm = new WWWForm();
        newForm.AddField("sendData", DataStorage.dragonStage);

        WWW w = new WWW(DataStorage.server + "/LoadDragonWithStage.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();
        if (res != null && res != "missingValue" && res != "none" && res != string.Empty && res != "error")
        {
            string[] data = res.Split('-');

            foreach(var json in data)
            {
                string[] dataValue = json.Split(',');
                DataStorage.dragonsSimilarStageDatabaseID.Add(int.Parse(dataValue[0]));
                DataStorage.dragonsSimilarStageNames.Add(dataValue[1]);
                DataStorage.dragonsSimilarStageLevel.Add(int.Parse(dataValue[2]));
                DataStorage.dragonsSimilarStageRunLevel.Add(int.Parse(dataValue[3]));
                DataStorage.dragonsSimilarStageStamina.Add(int.Parse(dataValue[4]));
                DataStorage.dragonsSimilarStageTotalExp.Add(int.Parse(dataValue[5]));
                DataStorage.dragonsSimilarStageFlyLevel.Add(int.Parse(dataValue[6]));
                DataStorage.dragonsSimilarStageSwimLevel.Add(int.Parse(dataValue[7]));
                DataStorage.dragonsSimilarStageDragonType.Add(int.Parse(dataValue[8]));
                DataStorage.dragonsSimilarStageFirstMatColor.Add(dataValue[9]);

                DataStorage.dragonsSimilarStageSecondMatColor.Add(dataValue[10]);

                DataStorage.dragonsSimilarStageThirdMatColor.Add(dataValue[11]);

                DataStorage.dragonsSimilarStageFourthMatColor.Add(dataValue[12]);

                DataStorage.dragonsSimilarStageEyesMaterialIndex.Add(int.Parse(dataValue[13]));
            }

            SetDragonForDuelMinigame();
        }
        else
        {
            loadDragonForExplorationMinigame = true;
        }
    }

    #endregion

    #region Clear All Minigame Opponents Lists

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
        StartCoroutine(LoadOpponentHealthPointsForDuel(0));
    }
    #endregion

    #region Load Opponent Health Points For Duel
    public IEnumerator LoadOpponentHealthPointsForDuel(int id)
    {
        WWWForm newForm = new WWWForm();
        newForm.AddField("sendData", DataStorage.dragonsSimilarStageDatabaseID[id]);

        WWW w = new WWW(DataStorage.server + "/LoadDragonHealth.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();
        if (res != null && res != "missingValue" && res != "none" && res != string.Empty && res != "error")
        {
            
            string[] data = res.Split(char.Parse(","));
            
                DataStorage.dragonsSimilarStageFirstMatColor[id] = data[0];
                DataStorage.dragonsSimilarStageSecondMatColor[id] = data[1];
                DataStorage.dragonsSimilarStageThirdMatColor[id] = data[2];
                DataStorage.dragonsSimilarStageFourthMatColor[id] = data[3];
                DataStorage.dragonsSimilarStageEyesMaterialIndex[id] = int.Parse(data[4]);
           
            otherPlayerUserID = data[5];
            StartCoroutine(LoadOtherPlayerNameByUserID());
        }
        else
        {
            loadDragonForDuelMinigame = true;
        }
    }
    #endregion

    #region Purchase With Emeralds
    public IEnumerator PurchaseWithEmeralds()
    {
        loadPurchase = false;
        CreateRandomKeyBasedOnTime();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("offerID", MonetizationManager.offerID);
        newForm.AddField("userID", DataStorage.userDatabaseID);

        WWW w = new WWW(DataStorage.server + "/PaymentProcess.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string res = w.text.Trim();

        if(res != null)
        {
            if (res != "InvalidKey" && res != "Error" && res != "SendError" && res != "OFFERTRIED" && res != "NODRAGON" && res != "HAVESTARMAP")
            {
                string[] data = res.Split(char.Parse(","));
                DataStorage.userMoney = int.Parse(data[0]);
                DataStorage.userGems = int.Parse(data[1]);
                DataStorage.userStarMap = true;
                loadPurchase = true;
            }
        }
    }

    #endregion

    #region Purchase on global market

    public IEnumerator PurchaseOnGlobalMarket()
    {
        DataStorage.userItemMarketPurchaseSuccessful = false;
        CreateRandomKeyBasedOnTime();

        UpdateMarket();

        WWWForm newForm = new WWWForm();
        newForm.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        newForm.AddField("purchasedOfferID", DataStorage.itemToPurchaseOfferID);
        newForm.AddField("userID", DataStorage.userDatabaseID);

        WWW w = new WWW(DataStorage.server + "/GlobalMarketPurchaseProcess.php", newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(3f);

        PayAttentionScript.messageType = 1;

        string res = w.text.Trim();

        if (res != null)
        {
            if (res != "ERROR" && res != "INVENTORYFULL" && res != "SENDERROR" && res != "NOQTD" && res != "NOTEXISTS"
                && res != "INSUFICIENTMONEY" && res != "INSUFICIENTGEMSPOINTS" && res != "EMPTYALL" && res != "INVALIDSTOCK"
                && res != "EMPTY")
            {
                string[] data = res.Split(char.Parse(","));

                for (int i = 0; i < data.Length - 2; i++)
                {
                    string[] data2 = data[i].Split(char.Parse(":"));

                    if (data2[0] == "MONEY")
                        DataStorage.userMoney = int.Parse(data2[1]);
                    else if (data2[0] == "MARKETPOINTS")
                        DataStorage.userMarketPoints = int.Parse(data2[1]);
                    else if (data2[0] == "GEMS")
                        DataStorage.userGems = int.Parse(data2[1]);
                    else if (data2[0] == "RESTOCK")
                        DataStorage.userMarketRestockTime = int.Parse(data2[1]);
                }

                DataStorage.userItemMarketPurchaseSuccessful = true;
                PayAttentionScript.messageType = 0;

            }
            else
            {
                if (res == "ERROR")
                {
                    DataStorage.offerError = 1;
                }
                else if (res == "INVENTORYFULL")
                {
                    DataStorage.offerError = 2;
                }
                else if (res == "SENDERROR")
                {
                    DataStorage.offerError = 3;
                }
                else if (res == "NOQTD")
                {
                    DataStorage.offerError = 4;
                }
                else if (res == "NOTEXISTS")
                {
                    DataStorage.offerError = 5;
                }
                else if (res == "INSUFICIENTMONEY")
                {
                    DataStorage.offerError = 6;
                }
                else if (res == "INSUFICIENTGEMSPOINTS")
                {
                    DataStorage.offerError = 7;
                }
                else if (res == "EMPTYALL")
                {
                    DataStorage.offerError = 8;
                }
                else if (res == "INVALIDSTOCK")
                {
                    DataStorage.offerError = 9;
                }
            }
        }
    }

    #endregion

    #region Load Dragon Highscore
    public IEnumerator LoadDragonHighscore()
    {
        loadHighscore = false;

        CreateRandomUserIdCode();

        DataStorage.leaderboardOtherPlayerIsFriend = false;
        DataStorage.otherPlayerDragonRankedBy = string.Empty;
        DataStorage.leaderboardIsFavorite = 0;
        DataStorage.otherPlayerDragonUserId = string.Empty;
        DataStorage.dragonClass.Clear();
        DataStorage.dragonClassType.Clear();
        DataStorage.dragonFirstMatColor.Clear();
        DataStorage.dragonSecondMatColor.Clear();
        DataStorage.dragonThirdMatColor.Clear();
        DataStorage.dragonFourthMatColor.Clear();
        DataStorage.dragonEyesMaterialIndex.Clear();
        DataStorage.dragonHighscoreValue.Clear();

        var fullPageLinkOne = DataStorage.server + "/Leaderboard/NewHighscore/GetDragonHighscore.php?sendData=" + DataStorage.leaderboardSearchValue + "&userID=" + DataStorage.userDatabaseID;

        WWW wwwDataFirstPage = new WWW(fullPageLinkOne);
        while (!wwwDataFirstPage.isDone) yield return null;

        string pageContents = wwwDataFirstPage.text.Trim();

        if (pageContents != null && pageContents != "missingValue" && pageContents != "none" && pageContents != string.Empty &&
            pageContents != "error")
        {
            string[] data = pageContents.Split('-');

            foreach (var json in data)
            {
                string[] information = json.Split(',');
                DataStorage.dragonClass.Add(information[0]);
                DataStorage.dragonClassType.Add(information[1]);
                DataStorage.dragonHighscoreValue.Add(information[2]);
                DataStorage.dragonFirstMatColor.Add(information[3]);
                DataStorage.dragonSecondMatColor.Add(information[4]);
                DataStorage.dragonThirdMatColor.Add(information[5]);
                DataStorage.dragonFourthMatColor.Add(information[6]);
                DataStorage.dragonEyesMaterialIndex.Add(information[7]);
            }
        }

        loadHighscore = true;

        fullPageLinkOne = DataStorage.server + "/Leaderboard/NewHighscore/GetLeaderboardDragonOwnerInformation.php?sendData=" + DataStorage.leaderboardSearchValue;

        wwwDataFirstPage = new WWW(fullPageLinkOne);
        while (!wwwDataFirstPage.isDone) yield return null;

        pageContents = wwwDataFirstPage.text.Trim();

        if (pageContents != null && pageContents != "missingValue" && pageContents != "none" &&
            pageContents != string.Empty &&
            pageContents != "error")
        {
            string[] data = pageContents.Split(char.Parse(","));

            DataStorage.otherPlayerDragonRankedBy = data[0];
            DataStorage.leaderboardIsFavorite = int.Parse(data[1]);
            DataStorage.otherPlayerDragonUserId = data[2];
        }

        if (DataStorage.leaderboardKeepPlayerInformation)
        {
            StartCoroutine(LoadLeaderboardPlayerCharacterInformation(DataStorage.leaderboardSearchValue));
        }
        else
        {
            loadHighscore = true;
        }
    }
    #endregion

    #region Load User Highscores
    public IEnumerator LoadUserHighscores()
    {
        Debug.Log("Haha");
        Debug.Log(DataStorage.userDatabaseID);
        Debug.Log(DataStorage.leaderboardSearchValue);

        loadLeaderboardPlayerHighscoreList = false;
        loadLeaderboardPlayerHighscoreList2 = false;
        ClearUserHighscoreLists();

        CreateRandomUserIdCode();
        var fullPageLinkOne = DataStorage.server + "/Leaderboard/NewHighscore/GetUserHighscores.php?sendData=" + DataStorage.leaderboardSearchValue;

        WWW wwwDataFirstPage = new WWW(fullPageLinkOne);
        while (!wwwDataFirstPage.isDone) yield return null;

        string pageContents = wwwDataFirstPage.text.Trim();

        if (pageContents != null && pageContents != "missingValue" && pageContents != "none" && pageContents != string.Empty &&
            pageContents != "error")
        {
            string[] data = pageContents.Split('-');

            foreach (var json in data)
            {
                string[] information = json.Split(',');
                DataStorage.otherPlayerHighscoreDragonNames.Add(information[0]);
                DataStorage.otherPlayerHighscoreDragonFirstMatColor.Add(information[1]);
                DataStorage.otherPlayerHighscoreDragonSecondMatColor.Add(information[2]);
                DataStorage.otherPlayerHighscoreDragonThirdMatColor.Add(information[3]);
                DataStorage.otherPlayerHighscoreDragonFourthMatColor.Add(information[4]);
                DataStorage.otherPlayerHighscoreDragonEyesMaterialIndex.Add(information[5]);
                DataStorage.otherPlayerHighscoreDragonAffiliation.Add(information[6]);
                DataStorage.otherPlayerHighscoreDragonExperience.Add(information[7]);
            }

            ClearAndConfigureUserHighscore();

            loadLeaderboardPlayerHighscoreList2 = true;
            loadLeaderboardPlayerHighscoreList = true;
            PlayerStatsPanelScript.showHighscorePanel = true;
        }
    }

    #endregion

    #region Get Actual Player Rank On Leaderboard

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

        if (res != null && res != "error")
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

        if (res != null && res != "error")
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

    void CreateRandomUserIdCode()
    {
        for (int i = 0; i < 4; i++)
        {
            otherPlayerUserID += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
        }
    }

    #endregion

    #region Calculate Offline Time

    void CalculateOfflineTime()
    {
        Debug.Log("CALCULATE OFFLINE TIME");
        DataStorage.isOnLoginScreen = false;

        DateTime loginDate = DateTime.Parse(DataStorage.loginDate);
        DateTime lastSavedDate = DateTime.Parse(DataStorage.lastSavedDate);
        DataStorage.minutesFromLastLogin = (int)(loginDate - lastSavedDate).TotalMinutes;

        if (DataStorage.minutesFromLastLogin <= 0)
        {
            DataStorage.minutesFromLastLogin = 1;
        }

        if (DataStorage.minutesFromLastLogin > 2)
        {
            DataStorage.offlineNotificationDescription.Add(DataStorage.minutesFromLastLogin + " Minutes has passed since your last login");
        }

        if (DataStorage.dragonStage == 1)
        {
            int moodLost = DataStorage.minutesFromLastLogin / 100;
            DataStorage.dragonMood -= moodLost;
            DataStorage.dragonHunger -= 0.05f * DataStorage.minutesFromLastLogin;

            if (0.05f * DataStorage.minutesFromLastLogin >= 1f)
            {
                DataStorage.offlineNotificationDescription.Add("Your dragon lose " + 0.05f * DataStorage.minutesFromLastLogin + " Hunger Points");
            }

            if (DataStorage.dragonEnergy < 100)
            {
                DataStorage.dragonEnergy += DataStorage.minutesFromLastLogin / 5;
                DataStorage.energyFiveMinutesTimer = 300 - DataStorage.minutesFromLastLogin % 5 * 60;

                if (DataStorage.minutesFromLastLogin / 5 >= 1)
                {
                    DataStorage.offlineNotificationDescription.Add("Your dragon restores " + DataStorage.minutesFromLastLogin / 5 + " Energy Points");
                }
            }

            if (DataStorage.dragonEnergy > 100)
            {
                DataStorage.dragonEnergy = 100;
            }

            if (DataStorage.dragonHunger < 0f)
            {
                DataStorage.dragonLives--;
                DataStorage.dragonMood -= 50;
                DragonMood.updateMoodPoints = true;
                DataStorage.offlineNotificationDescription.Add("Your dragon lose a heart.");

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

        saveDragonVitalsData = true;

        int offlineSeconds = DataStorage.minutesFromLastLogin * 60;

        if (DataStorage.amountOfTreesPlanted > 0)
        {
            for (int i = 0; i < DataStorage.treeTypeID.Count; i++)
            {
                if (DataStorage.treeIsDead[i])
                    continue;

                int treeType = DataStorage.treeTypeID[i] - 1;
                int secondsToProduceFruit = DataStorage.treeMinutesToProduceFruit[treeType] * 60;
                int secondsOfLife = DataStorage.treeMinutesOfLive[treeType] * 60;

                if (offlineSeconds + DataStorage.treeSecondsAlive[i] >= secondsOfLife)
                {
                    Debug.Log("KILL TREE BY OLD " + (offlineSeconds + DataStorage.treeSecondsAlive[i]) + " / " + secondsOfLife);
                    DataStorage.plantPlaceAvailable[i] = false;
                    DataStorage.treeIsDead[i] = true;
                }
                else
                {
                    DataStorage.treeSecondsAlive[i] += offlineSeconds;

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
                        int remainingSeconds = offlineSeconds - DataStorage.plantTimeToProduceFruit[i];
                        int newFruits = 1;
                        newFruits += remainingSeconds / secondsToProduceFruit;
                        Debug.Log("NEW FRUITS " + remainingSeconds + "/ " + secondsToProduceFruit + " = " + newFruits);

                        DataStorage.plantFruitsReady[i] += newFruits;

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
        }

        Debug.Log("SET LOAD SCENE");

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

    void CreateRandomKeyBasedOnTime()
    {
        codedHour = string.Empty;
        codedMinute = string.Empty;
        int min = DateTime.Now.Minute;
        int hour = DateTime.Now.Hour;

        DateTime dateTime2 = DateTime.Parse(DateTime.Now.Hour.ToString("00") + ":" + DateTime.Now.Minute.ToString("00"));
        dateTime2 = dateTime2.AddMinutes(DataStorage.clientServerDiffMinutes);

        min = dateTime2.Minute;
        hour = dateTime2.Hour;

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
