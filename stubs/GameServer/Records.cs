// Stand-in for the game's PHP server: the records it keeps in memory.
using System;
using System.Collections.Generic;
using System.Linq;

public class Account
{
    public int id;
    public string username, password, email;
    public int coins = GameServer.StartingCoins, emeralds = GameServer.StartingEmeralds;
    public string sessionKey;
    public DateTime? lastActivity;
    public DateTime crateDate;
    public int tutorialStep;
    public Dragon dragon, graveyard;
    public int[] inventoryIds = Enumerable.Repeat(-1, 20).ToArray(), inventoryAmounts = new int[20];
    public int[] crystals = new int[12];
    public TreeSlot[] trees = Enumerable.Range(0, 20).Select(i => new TreeSlot()).ToArray();
    public string[] recordTimes = Enumerable.Repeat(GameServer.NoRecord, 4).ToArray();
    public bool minigameTutorialShown, storesTutorialShown;
    // minigames played and won, duels played and won, coins used, emeralds used
    public int[] profile = new int[6];
    public int[] dailyTasksStatus = new int[15], dailyTasksProgress = new int[15];
}

public class Dragon
{
    public int id;
    public string name = "", bornDate = "";
    public int stage, lives = 3, energy = 100, mood, nature, gender, type, level = 1, totalExp, stamina, health;
    public float hunger = 100f;
    public bool sick, injured;
    public int powerLevel, powerExp, flyLevel, flyExp, swimLevel, swimExp, runLevel, runExp;
    public int favoriteFood, eggIndex, eyeIndex, miniGameStage;
    public string[] colors = { "", "", "", "" };
    public int skillsLevelUpAmount, forceSkillsLevelUpAmount, speedSkillsLevelUpAmount;
    public string duelMoves = "0,1,";
}

public class TreeSlot
{
    public int type = -1, secondsToFruit, fruits, secondsAlive;
    public bool dead = true;
}

public class MarketOffer
{
    public int id, sellerId, itemId, amount, pricePerUnit;
    public bool isItem;
}

public class MarketSale
{
    public int id, sellerId, itemId, amount, coins;
    public bool isItem, claimed;
    public string date;
}

public class MinigameNotification
{
    public int id, userId, coins, crystalId, crystalAmount;
    public string description;
    public bool collected;
}

public partial class GameServer
{
    public readonly List<MarketOffer> offers = new List<MarketOffer>();
    public readonly List<MarketSale> sales = new List<MarketSale>();
    public readonly List<MinigameNotification> minigameNotifications = new List<MinigameNotification>();
    int nextId = 1;
    /// <summary>A new id for a dragon, an offer, a sale or a notification.</summary>
    public int NextId() => nextId++;
}
