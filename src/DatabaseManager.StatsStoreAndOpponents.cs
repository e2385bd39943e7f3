/*
 * Keeps the player's inventory, dragon stats, shop purchases and minigame opponents in step with
 * the game server, with each exchange run as a coroutine that posts a form to a server script and
 * waits frame by frame for the reply. Every request carries a time-based key from
 * CreateRandomKeyBasedOnTime, which fills codedHour and codedMinute and must run before the form
 * is built. Numeric values are sent as length-prefixed strings padded with random glyphs, and
 * replies come back as comma, slash or apostrophe separated text that is parsed into DataStorage
 * and shared lists. Callers learn of completion through flags such as
 * inventoryReloadedFromDatabase, itemPurchaseOnStoreResponse and dragonForDuelsuccessfulyLoaded.
 * Some coroutines restart themselves after a one-second wait when the reply is bad, with no limit
 * on how often.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

#pragma warning disable 0219

public partial class DatabaseManager : MonoBehaviour
{

    /// <summary>
    /// Fetches the full inventory and rebuilds DataStorage.Inventory from it, retrying every second
    /// until the server sends something other than "error" or an empty reply.
    /// </summary>
    IEnumerator ReloadInventory()
    {
        Debug.Log("RELOAD INVENTORY ");
        // The key must be regenerated right before the form is built, because codedHour and
        // codedMinute are read on the next lines.
        CreateRandomKeyBasedOnTime();
        WWWForm form = new WWWForm();
        form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
 
        WWW www = new WWW((DataStorage.server + "/ReloadInventory.php"), form);
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // A transport error is only logged; the text is still read and judged by the checks below.
        if (www.error != null) Debug.LogError(www.error);
        string response = www.text.Trim();
        Debug.Log("RESPONSE from reload inventory " + response);

        if (response != "error" && response != string.Empty)
        {
            // All three lists are cleared before parsing so that index i in the ID and amount
            // lists matches slot i of this reply and not leftovers from an earlier load.
            inventoryItemID.Clear();
            inventoryItemAmount.Clear();
            DataStorage.Inventory.Clear();

            // The reply is read as alternating ID and amount pairs; exactly 40 entries are parsed,
            // so a reply with fewer throws and one with more has its extra entries ignored.
            string[] itemsStats = response.Split(new[] { "," }, StringSplitOptions.None);

            for (int i = 0; i < 40; i++)
            {
                // Even positions are item IDs and odd positions are amounts; for example
                // "3,5,-1,0" gives slot 0 as item 3 with 5 units and slot 1 as ID -1 with 0 units.
                if (i % 2 == 0)
                {
                    inventoryItemID.Add(int.Parse(itemsStats[i]));
                }
                else
                {
                    inventoryItemAmount.Add(int.Parse(itemsStats[i]));
                }
            }

            for (int i = 0; i < 20; i++)
            {
                Item newItem = new Item();
                // A slot is kept only when its ID is not negative and its amount is not zero, so
                // in the example above slot 1 is skipped and the inventory ends up holding fewer
                // than 20 items.
                if (inventoryItemID[i] >= 0 && inventoryItemAmount[i] != 0)
                {
                    newItem.ItemID = inventoryItemID[i];
                    // Name, value, cost, description and category are copied from the
                    // DataStorage.InventoryItems catalogue entry at that ID, so every ID the
                    // server returns must be a valid index there.
                    newItem.Name = DataStorage.InventoryItems[inventoryItemID[i]].Name;
                    newItem.Value = DataStorage.InventoryItems[inventoryItemID[i]].Value;
                    newItem.CostToBuy = DataStorage.InventoryItems[inventoryItemID[i]].CostToBuy;
                    newItem.Description = DataStorage.InventoryItems[inventoryItemID[i]].Description;
                    newItem.Category = DataStorage.InventoryItems[inventoryItemID[i]].Category;
                    newItem.Amount = inventoryItemAmount[i];
                    DataStorage.Inventory.Add(newItem);
                }
            }
            inventoryReloadedFromDatabase = true;
        }
        else
        {
            // On failure this run ends and a fresh instance is started after one second; the ready
            // flag stays as it was until a later run succeeds.
            yield return new WaitForSeconds(1f);
            StartCoroutine(ReloadInventory());
        }
    }

    /// <summary>
    /// Sends hunger, energy, lives, stage and minigame stage in three padded fields and resends
    /// every second until the reply is exactly "success".
    /// </summary>
    IEnumerator SaveDragonVitalAfterOfflineTimesData()
    {
        // The request flag is cleared at the start, and the retry below starts the coroutine
        // directly without setting it again.
        saveDragonVitalsData = false;
        string[] dragonStatsClean = new string[3];
        // Each field opens with the digit counts of its two values, so hunger 75 and energy 100
        // give the prefix "23".
        dragonStatsClean[0] = DataStorage.dragonHunger.ToString().Length.ToString() + DataStorage.dragonEnergy.ToString().Length;
        dragonStatsClean[1] = DataStorage.dragonLives.ToString().Length.ToString() + DataStorage.dragonStage.ToString().Length;
        dragonStatsClean[2] = DataStorage.miniGameStage.ToString().Length.ToString();

        // Of the nine passes, pass 4 appends the real values and the others append one random
        // glyph per field, so each field reads prefix, four glyphs, values, four glyphs; the
        // example gives "23" + four glyphs + "75100" + four glyphs.
        for (int i = 0; i < 9; i++)
        {
            if (i == 4)
            {
                dragonStatsClean[0] += DataStorage.dragonHunger.ToString() + DataStorage.dragonEnergy.ToString();
                dragonStatsClean[1] += DataStorage.dragonLives.ToString() + DataStorage.dragonStage.ToString();
                // This field's prefix holds only the minigame stage's digit count, while both the
                // minigame stage and the dragon stage are appended here.
                dragonStatsClean[2] += DataStorage.miniGameStage.ToString() + DataStorage.dragonStage.ToString();
            }
            else
            {
                for (int k = 0; k < 3; k++)
                {
                    dragonStatsClean[k] += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
                }
            }
        }

        CreateRandomKeyBasedOnTime();
        WWWForm form = new WWWForm();
        form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);

        for (int i = 0; i < 3; i++)
        {
            form.AddField("sendData_" + i, dragonStatsClean[i]);
        }

        WWW www = new WWW((DataStorage.server + "/SaveDragonVitalAfterOfflineTimesData.php"), form);

        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string response = www.text.Trim();

        if (response != "success")
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(SaveDragonVitalAfterOfflineTimesData());
        }
    }
    
    /// <summary>
    /// Sums the four skill experience values into totalExp, then sends eight padded fields of
    /// levels, experience and vitals, resending every second until the reply is "success".
    /// </summary>
    IEnumerator SaveDragonStatsProgress()
    {
        saveDragonStatsProgress = false;
        // totalExp is recomputed here so that the value sent always matches the four experience
        // values sent with it.
        DataStorage.totalExp = DataStorage.flyExp + DataStorage.powerExp + DataStorage.runExp + DataStorage.swimExp;
        string[] dragonStatsClean = new string[8];
        dragonStatsClean[0] = DataStorage.skillsLevelUpAmount.ToString().Length.ToString() + DataStorage.totalExp.ToString().Length;
        dragonStatsClean[1] = DataStorage.flyLevel.ToString().Length.ToString() + DataStorage.flyExp.ToString().Length;
        dragonStatsClean[2] = DataStorage.powerLevel.ToString().Length.ToString() + DataStorage.powerExp.ToString().Length;
        dragonStatsClean[3] = DataStorage.runLevel.ToString().Length.ToString() + DataStorage.runExp.ToString().Length;
        dragonStatsClean[4] = DataStorage.swimLevel.ToString().Length.ToString() + DataStorage.swimExp.ToString().Length;
        dragonStatsClean[5] = DataStorage.dragonHealth.ToString().Length.ToString() + DataStorage.dragonStamina.ToString().Length;
        dragonStatsClean[6] = DataStorage.forceSkillsLevelUpAmount.ToString().Length.ToString() + DataStorage.speedSkillsLevelUpAmount.ToString().Length;
        // Eight fields follow the same layout as the vitals save: two digit counts, then glyphs,
        // then both values, then glyphs.
        dragonStatsClean[7] = DataStorage.dragonLevel.ToString().Length.ToString() + DataStorage.miniGameStage.ToString().Length;

        for (int i = 0; i < 9; i++)
        {
            if( i == 4)
            {
                dragonStatsClean[0] += DataStorage.skillsLevelUpAmount.ToString()+ DataStorage.totalExp.ToString();
                dragonStatsClean[1] += DataStorage.flyLevel.ToString() + DataStorage.flyExp.ToString();
                dragonStatsClean[2] += DataStorage.powerLevel.ToString() + DataStorage.powerExp.ToString();
                dragonStatsClean[3] += DataStorage.runLevel.ToString() + DataStorage.runExp.ToString();
                dragonStatsClean[4] += DataStorage.swimLevel.ToString() + DataStorage.swimExp.ToString();
                dragonStatsClean[5] += DataStorage.dragonHealth.ToString() + DataStorage.dragonStamina.ToString();
                dragonStatsClean[6] += DataStorage.forceSkillsLevelUpAmount.ToString() + DataStorage.speedSkillsLevelUpAmount.ToString();
                dragonStatsClean[7] += DataStorage.dragonLevel.ToString() + DataStorage.miniGameStage.ToString();
            }
            else
            {
                // Every field gets its own random glyph on each padding pass, so the eight fields
                // end up padded differently.
                for (int k = 0; k < 8; k++)
                {
                    dragonStatsClean[k] += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
                }
            }          
        }

        CreateRandomKeyBasedOnTime();
        WWWForm form = new WWWForm();
        form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);

        for (int i = 0; i < 8; i++)
        {
            form.AddField("sendData_" + i, dragonStatsClean[i]);
        }

        WWW www = new WWW((DataStorage.server + "/SaveDragonStatsProgress.php"), form);

        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string response = www.text.Trim();
       
        Debug.Log("SAVING VITALS " + response);
        if (response != "success")
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(SaveDragonStatsProgress());
        }
    }

    /// <summary>
    /// Asks the server to buy the selected shop item, and on success rebuilds the inventory from
    /// the reply and charges the total in coins or emeralds.
    /// </summary>
    IEnumerator ItemPurchaseOnStoreRequest()
    {
        // itemPurchaseOnStoreResponse is cleared first and set again in both outcomes below, so a
        // caller waits for it to turn true and then reads itemPurchaseOnStoreSuccess.
        itemPurchaseOnStoreRequest = false;
        itemPurchaseOnStoreSuccess = false;
        itemPurchaseOnStoreResponse = false;
        string[] dragonStatsClean = new string[2];
        int crystalCurrency = 0;
        // The currency is sent as a single digit: 0 when paying with coins and 1 otherwise, which
        // later decides whether coins or emeralds are charged.
        if (DataStorage.coinsCurrency == true)
        {
            crystalCurrency = 0;
        }
        else
        {
            crystalCurrency = 1;
        }

        dragonStatsClean[0] = DataStorage.itemSelectedOnShopID.ToString().Length.ToString() + DataStorage.itemSelectedOnShopAmount.ToString().Length;
        // The second field pairs the purchase total with the currency digit; a total of 250 paid
        // in emeralds gives "31" + glyphs + "2501" + glyphs.
        dragonStatsClean[1] = DataStorage.purchaseOnShopTotal.ToString().Length.ToString() + crystalCurrency.ToString().Length;

        for (int i = 0; i < 9; i++)
        {
            if (i == 4)
            {
                dragonStatsClean[0] += DataStorage.itemSelectedOnShopID.ToString() + DataStorage.itemSelectedOnShopAmount.ToString();
                dragonStatsClean[1] += DataStorage.purchaseOnShopTotal.ToString() + crystalCurrency.ToString();
            }
            else
            {
                dragonStatsClean[0] += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
                dragonStatsClean[1] += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
            }
        }

        CreateRandomKeyBasedOnTime();
        WWWForm form = new WWWForm();
        form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        form.AddField("sendData_0", dragonStatsClean[0]);
        form.AddField("sendData_1", dragonStatsClean[1]);

        WWW www = new WWW((DataStorage.server + "/ItemPurchaseOnStoreRequest.php"), form);

        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (www.error != null) Debug.LogError(www.error);
        string response = www.text.Trim();
        Debug.Log("RESQUESt " + response);

        // Any reply containing "error" anywhere counts as failure, unlike ReloadInventory, which
        // rejects only an exact "error".
        if (!response.Contains("error") && response != string.Empty)
        {
            // On success the reply holds the updated inventory in the same 40-entry layout that
            // ReloadInventory parses.
            inventoryItemID.Clear();
            inventoryItemAmount.Clear();
            DataStorage.Inventory.Clear();

            string[] itemsStats = response.Split(new[] { "," }, StringSplitOptions.None);

            for (int i = 0; i < 40; i++)
            {
                if (i % 2 == 0)
                {
                    inventoryItemID.Add(int.Parse(itemsStats[i]));
                }
                else
                {
                    inventoryItemAmount.Add(int.Parse(itemsStats[i]));
                }                
            }

            for(int i = 0; i < 20; i++)
            {
                Item newItem = new Item();
                if (inventoryItemID[i] >= 0 && inventoryItemAmount[i] != 0)
                {
                    newItem.ItemID = inventoryItemID[i];
                    newItem.Name = DataStorage.InventoryItems[ inventoryItemID[i]].Name;
                    newItem.Value = DataStorage.InventoryItems[inventoryItemID[i]].Value;
                    newItem.CostToBuy = DataStorage.InventoryItems[inventoryItemID[i]].CostToBuy;
                    newItem.Description = DataStorage.InventoryItems[inventoryItemID[i]].Description;
                    newItem.Category = DataStorage.InventoryItems[inventoryItemID[i]].Category;
                    newItem.Amount = inventoryItemAmount[i];
                    DataStorage.Inventory.Add(newItem);
                }
            }

            // The local balance is charged only after the server accepts the purchase, using the
            // total this client computed, not a figure from the reply.
            if(DataStorage.coinsCurrency == true)
            {
                DataStorage.userCoins = DataStorage.userCoins - DataStorage.purchaseOnShopTotal;
                DataStorage.coinsUsedAmount += DataStorage.purchaseOnShopTotal ;
            }
            else
            {
                DataStorage.userEmeralds = DataStorage.userEmeralds - DataStorage.purchaseOnShopTotal;
                DataStorage.emeraldsUsedAmount += DataStorage.purchaseOnShopTotal;
            }
            
            // Purchase spending is added to daily task slot 11, and the ID plus the update flag
            // let another part of this class push that progress.
            DataStorage.dailyTasksProgress[11] += DataStorage.purchaseOnShopTotal;
            dailyTaskToUpdateID = 11;
            updateDailyTaskProgress = true;
            itemPurchaseOnStoreResponse = true;
            itemPurchaseOnStoreSuccess = true;
        }
        else
        {
            // A failed purchase is not retried; the caller only sees the response flag set with
            // success false.
            itemPurchaseOnStoreResponse = true;
            itemPurchaseOnStoreSuccess = false;
        }
    }

    /// <summary>
    /// Buys crystals with coins and loads the twelve crystal counts the server returns, sharing the
    /// purchase flags with ItemPurchaseOnStoreRequest.
    /// </summary>
    IEnumerator CrystalPurchaseOnStoreRequest()
    {
        crystalPurchaseOnStoreRequest = false;
        itemPurchaseOnStoreSuccess = false;
        itemPurchaseOnStoreResponse = false;

        string[] dragonStatsClean = new string[2];
        dragonStatsClean[0] = DataStorage.itemSelectedOnShopID.ToString().Length.ToString() + DataStorage.itemSelectedOnShopAmount.ToString().Length.ToString();
        // Only the total is sent in the second field, with no currency digit, and coins are always
        // charged on success.
        dragonStatsClean[1] = DataStorage.purchaseOnShopTotal.ToString().Length.ToString();
        Debug.Log("Sended data for purchaese " + DataStorage.itemSelectedOnShopID + " " + DataStorage.itemSelectedOnShopAmount);
        Debug.Log("Total " + DataStorage.purchaseOnShopTotal + " coins on user " + DataStorage.userCoins);
        for (int i = 0; i <  9; i++)
        {
            if (i == 4)
            {
                dragonStatsClean[0] += DataStorage.itemSelectedOnShopID.ToString() + DataStorage.itemSelectedOnShopAmount.ToString();
                dragonStatsClean[1] += DataStorage.purchaseOnShopTotal.ToString();
            }
            else
            {
                dragonStatsClean[0] += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
                dragonStatsClean[1] += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
            }
        }

        CreateRandomKeyBasedOnTime();
        WWWForm form = new WWWForm();
        form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        form.AddField("sendData_0", dragonStatsClean[0]);
        form.AddField("sendData_1", dragonStatsClean[1]);

        WWW www = new WWW((DataStorage.server + "/CrystalPurchaseOnStoreRequest.php"), form);

        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (www.error != null) Debug.LogError(www.error);
        string response = www.text.Trim();
        Debug.Log("res on purchase " + response);
        
        if (response != string.Empty && !response.Contains("error"))
        {
            // The reply must hold at least twelve comma separated counts, which replace
            // DataStorage.crystalAmount entries 0 to 11 in order.
            string[] crystalAmountsList = response.Split(new[] { "," }, StringSplitOptions.None);
            for (int i = 0; i < 12; i++)
            {
                DataStorage.crystalAmount[i] = int.Parse(crystalAmountsList[i]);
            }
            DataStorage.userCoins -= DataStorage.purchaseOnShopTotal;
            DataStorage.coinsUsedAmount += DataStorage.purchaseOnShopTotal;
            DataStorage.dailyTasksProgress[11] += DataStorage.purchaseOnShopTotal;
            dailyTaskToUpdateID = 11;
            updateDailyTaskProgress = true;
            itemPurchaseOnStoreSuccess = true;
            itemPurchaseOnStoreResponse = true;
        }
        else
        {
            itemPurchaseOnStoreSuccess = false;
            itemPurchaseOnStoreResponse = true;
        }
    }

    /// <summary>
    /// Loads the list of other players' dragons for minigames into the parallel dragonsSimilarStage
    /// lists in DataStorage.
    /// </summary>
    IEnumerator LoadAllDragonStatsForMinigames()
    {
        loadAllDragonsInfo = false;
        // The opponent lists are emptied first so that a reload does not append duplicates to
        // entries from an earlier call.
        ClearAllMinigameOpponentsLists();
        CreateRandomKeyBasedOnTime();
        WWWForm form = new WWWForm();
        form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);

        WWW www = new WWW((DataStorage.server + "/LoadAllDragonsWithSameStageMinigame.php"), form);

        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string response = www.text.Trim();
        Debug.Log("FOR MINIGAME STAGE " + DataStorage.miniGameStage);
        Debug.LogError("Data for minigames loaded from database " + response);
        if (response != string.Empty && !response.Contains("error"))
        {
            // Dragon records are separated by apostrophes and end with one, so the last, empty
            // piece is skipped by the loop bound.
            string[] dragonsList = response.Split(new[] { "'" }, StringSplitOptions.None);

            for (int i = 0; i < dragonsList.Length-1; i++)
            {
                string[] cropData = dragonsList[i].Split(new[] { "," }, StringSplitOptions.None);
                // Records with an empty name are skipped, and each kept record must have 14 comma
                // separated fields in the order written to the lists below.
                if ( cropData[1].Length > 0)
                {
                // All the lists grow by one together, so one index gives the same dragon in every
                // list.
                DataStorage.dragonsSimilarStageDatabaseID.Add(int.Parse(cropData[0]));
                DataStorage.dragonsSimilarStageNames.Add(cropData[1]);
                DataStorage.dragonsSimilarStageLevel.Add(int.Parse(cropData[2]));
                DataStorage.dragonsSimilarStageRunLevel.Add(int.Parse(cropData[3]));
                DataStorage.dragonsSimilarStageStamina.Add(int.Parse(cropData[4]));
                DataStorage.dragonsSimilarStageTotalExp.Add(int.Parse(cropData[5]));
                DataStorage.dragonsSimilarStageFlyLevel.Add(int.Parse(cropData[6]));
                DataStorage.dragonsSimilarStageSwimLevel.Add(int.Parse(cropData[7]));
                DataStorage.dragonsSimilarStageDragonType.Add(int.Parse(cropData[8]));
                DataStorage.dragonsSimilarStageFirstMatColor.Add(cropData[9]);
                DataStorage.dragonsSimilarStageSecondMatColor.Add(cropData[10]);
                DataStorage.dragonsSimilarStageThirdMatColor.Add(cropData[11]);
                DataStorage.dragonsSimilarStageFourthMatColor.Add(cropData[12]);
                DataStorage.dragonsSimilarStageEyesMaterialIndex.Add(int.Parse(cropData[13]));
                }
            }
            

            forceToLoadOpponents = false;
        }
        else
        {
            // On failure this coroutine does not restart itself; it sets loadAllDragonsInfo again
            // so that the code that reads that flag can start another load.
            Debug.Log("RELOAD ALL");
            loadAllDragonsInfo = true;
        }

        if(DataStorage.dragonsSimilarStageDatabaseID.Count < 5 && isReloadingData == true)
        {
            MinigameOpponentManager.generateTemporalFakeOpponents = true;
        }
    }
    
    /// <summary>
    /// Loads health, power, run points and duel moves for the opponent at position id in
    /// dragonsForMinigamesDatabaseID, retrying with the same id every second on failure.
    /// </summary>
    IEnumerator LoadOpponentHealthPointsForDuel(int id)
    {
        // The move list is cleared on every call, including each retry, so the moves always come
        // from a single reply.
        DataStorage.opponentDragonForDuelAvailableDuelMoves.Clear();
        otherPlayerUserID = "";
        // The opponent ID is sent as its digit count followed by the digits, so ID 4821 starts as
        // "4" and then gets "4821", with CreateRandomUserIdCode called before and after the digits
        // are added.
        otherPlayerUserID = DataStorage.dragonsForMinigamesDatabaseID[id].ToString().Length.ToString();
        CreateRandomUserIdCode();
        otherPlayerUserID += DataStorage.dragonsForMinigamesDatabaseID[id].ToString();
        CreateRandomUserIdCode();
        CreateRandomKeyBasedOnTime();
        WWWForm form = new WWWForm();
        form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
        form.AddField("randomID", otherPlayerUserID);

        WWW www = new WWW((DataStorage.server + "/LoadOpponentHealthPointsForDuel.php"), form);

        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string response = www.text.Trim();
        
        Debug.Log("HP Loaded for dragon " + DataStorage.dragonsForMinigamesDatabaseID[id] + " : "+ response);
        if (response != "error" && response != string.Empty)
        {
            // The reply is slash separated; part 0 is health, parts 2 and 3 are power and run
            // points, part 1 is not read, and part 4 holds the moves.
            string[] hpResponses = response.Split(new[] { "/" }, StringSplitOptions.None);
            DataStorage.opponentDragonHealthPoints = int.Parse(hpResponses[0]);
            DataStorage.opponentDragonPowerPoints = int.Parse(hpResponses[2]);
            DataStorage.opponentDragonRunPoints = int.Parse(hpResponses[3]);
            string[] movesList =hpResponses[4].Split(new[] { "," }, StringSplitOptions.None);
            
            // The moves list ends with a trailing comma, so its last, empty piece is dropped;
            // "3,7,12," gives moves 3, 7 and 12.
            for (int i = 0;i < movesList.Length - 1; i++)
            {
                DataStorage.opponentDragonForDuelAvailableDuelMoves.Add(int.Parse(movesList[i]));
            }
            // Set only on success; a failed load leaves this flag untouched while the retry runs.
            dragonForDuelsuccessfulyLoaded = true;
        }
        else
        {
            Debug.Log("RELOAD ID "+ id + " DATA FROM DRAGONS");
            yield return new WaitForSeconds(1f);
            StartCoroutine(LoadOpponentHealthPointsForDuel(id));
        }

    }
}
