// Stand-in for the game's PHP server: the duel's opponent and the duel's reward.
using System.Linq;

public partial class GameServer
{
    // the duel's crystal kinds (fly, power, run, swim) as the minigame notifications name crystals (run 0, swim 1,
    // fly 2), power as 3
    static readonly int[] DuelCrystalNotificationIds = { 2, 3, 0, 1 };

    // the chosen opponent, by its owner's user id: "health/stamina/power/run/moves" (moves comma separated)
    string LoadOpponentHealthPointsForDuel(Request r)
    {
        string owner = Decode(r["randomID"], 1)[0];
        Dragon d = accounts.FirstOrDefault(a => a.id.ToString() == owner)?.dragon;
        if (r.account == null || d == null) return "error";
        return d.health + "/" + d.stamina + "/" + d.powerExp + "/" + d.runExp + "/" + d.duelMoves;
    }

    // the duel's reward (the winner's user id, coins, crystal kind and amount): paid to the player who won, or left to
    // the opponent's owner among their minigame notifications
    string SaveDuelReward(Request r)
    {
        if (r.account == null) return "error";
        int winner = r.Int("sendData_0"), coins = r.Int("sendData_1"), kind = r.Int("sendData_2"), amount = r.Int("sendData_3");
        Account owner = accounts.FirstOrDefault(a => a.id == winner);
        if (owner == r.account)
        {
            owner.coins += coins;
            owner.crystals[kind * 3] += amount;
        }
        else if (owner != null)
            minigameNotifications.Add(new MinigameNotification { id = NextId(), userId = winner, coins = coins,
                crystalId = DuelCrystalNotificationIds[kind], crystalAmount = amount,
                description = owner.dragon?.name + " won a duel against " + r.account.dragon?.name + "." });
        return "success";
    }
}
