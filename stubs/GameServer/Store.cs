// Stand-in for the game's PHP server: the store, the inventory and the crystals.
using System;
using System.Linq;

public partial class GameServer
{
    // item id and amount, total and currency (0 coins, 1 emeralds); a total of 0 gives fruit or a crate's item.
    // Answers the inventory after the purchase.
    string ItemPurchaseOnStoreRequest(Request r)
    {
        Account a = r.account;
        if (a == null) return "error";
        string[] item = Decode(r["sendData_0"], 2), price = Decode(r["sendData_1"], 2);
        int total = int.Parse(price[0]);
        bool emeralds = price[1] == "1";
        if ((emeralds ? a.emeralds : a.coins) < total || !AddItem(a, int.Parse(item[0]), int.Parse(item[1]))) return "error";
        if (emeralds) { a.emeralds -= total; a.profile[5] += total; }
        else { a.coins -= total; a.profile[4] += total; }
        return Inventory(a);
    }

    // crystal id and amount, total in coins; answers the 12 crystal counts
    string CrystalPurchaseOnStoreRequest(Request r)
    {
        Account a = r.account;
        if (a == null) return "error";
        string[] item = Decode(r["sendData_0"], 2);
        int total = int.Parse(Decode(r["sendData_1"], 1)[0]);
        if (a.coins < total) return "error";
        a.coins -= total;
        a.profile[4] += total;
        a.crystals[int.Parse(item[0])] += int.Parse(item[1]);
        return Join(a.crystals);
    }

    string UpdateUserEmeralds(Request r) => r.account == null ? "error" : r.account.emeralds.ToString();

    // an item used from the inventory: its id and amount; answers the inventory after use
    string InventoryItemRequest(Request r)
    {
        Account a = r.account;
        if (a == null || !TakeItem(a, r.Int("sendData_0"), r.Int("sendData_1"))) return "error";
        return Inventory(a);
    }

    // crystals used: the crystal's index and the amount; answers the 12 crystal counts
    string InventoryCrystalRequest(Request r)
    {
        Account a = r.account;
        int crystal = r.Int("sendData_0"), amount = r.Int("sendData_1");
        if (a == null || amount < 1 || a.crystals[crystal] < amount) return "error";
        a.crystals[crystal] -= amount;
        return Join(a.crystals);
    }

    // the whole inventory, as 20 item id, amount pairs
    string UpdateUserInventory(Request r)
    {
        if (r.account == null) return "error";
        int[] pairs = r["sendData_0"].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        for (int i = 0; i < 20; i++)
        {
            r.account.inventoryIds[i] = pairs[i * 2];
            r.account.inventoryAmounts[i] = pairs[i * 2 + 1];
        }
        return "success";
    }

    // into the item's stack, else into a free slot of the 20
    static bool AddItem(Account a, int itemId, int amount)
    {
        int slot = Array.FindIndex(a.inventoryIds, id => id == itemId);
        if (slot < 0) slot = Array.FindIndex(a.inventoryAmounts, n => n == 0);
        if (slot < 0) return false;
        a.inventoryIds[slot] = itemId;
        a.inventoryAmounts[slot] += amount;
        return true;
    }

    static bool TakeItem(Account a, int itemId, int amount)
    {
        int slot = Array.FindIndex(a.inventoryIds, id => id == itemId);
        if (slot < 0 || amount < 1 || a.inventoryAmounts[slot] < amount) return false;
        a.inventoryAmounts[slot] -= amount;
        if (a.inventoryAmounts[slot] == 0) a.inventoryIds[slot] = -1;
        return true;
    }

    // skills, exp, health and stamina, level-ups, level and rank (see DatabaseManager.SaveDragonStatsProgress)
    string SaveDragonStatsProgress(Request r)
    {
        Dragon d = r.account?.dragon;
        if (d == null) return "error";
        int[] Pair(int field) => Array.ConvertAll(Decode(r["sendData_" + field], 2), int.Parse);
        (d.skillsLevelUpAmount, d.totalExp) = (Pair(0)[0], Pair(0)[1]);
        (d.flyLevel, d.flyExp) = (Pair(1)[0], Pair(1)[1]);
        (d.powerLevel, d.powerExp) = (Pair(2)[0], Pair(2)[1]);
        (d.runLevel, d.runExp) = (Pair(3)[0], Pair(3)[1]);
        (d.swimLevel, d.swimExp) = (Pair(4)[0], Pair(4)[1]);
        (d.health, d.stamina) = (Pair(5)[0], Pair(5)[1]);
        (d.forceSkillsLevelUpAmount, d.speedSkillsLevelUpAmount) = (Pair(6)[0], Pair(6)[1]);
        (d.level, d.miniGameStage) = (Pair(7)[0], Pair(7)[1]);
        return "success";
    }
}
