// Stand-in for the game's PHP server: the minigame rewards left to a player (by the races and the duels) and their
// collection, and the daily tasks' statuses.
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    IEnumerable<MinigameNotification> Uncollected(Account a) => minigameNotifications.Where(n => n.userId == a.id && !n.collected);

    // the ids of the player's rewards not collected yet ("none" for none)
    string LoadMinigamesNotificationsIds(Request r)
    {
        if (r.account == null) return "error";
        string ids = Join(Uncollected(r.account).Select(n => n.id));
        return ids.Length > 0 ? ids : "none";
    }

    // each reward: id, coins, crystals, crystal kind (0 run, 1 swim, 2 fly, 3 power), description; each record ended by '
    string LoadAllMinigamesNotificationsInfo(Request r) => r.account == null ? "error"
        : Records(Uncollected(r.account).Select(n => Join(new object[] { n.id, n.coins, n.crystalAmount, n.crystalId, n.description })));

    // a reward paid once: its coins, and its crystals as the duel pays its kind (the small crystal); answers the
    // player's coins and 12 crystals
    string CollectMinigameNotification(Request r)
    {
        MinigameNotification n = r.account == null ? null : Uncollected(r.account).FirstOrDefault(x => x.id == r.Int("sendData"));
        if (n == null) return "error";
        n.collected = true;
        r.account.coins += n.coins;
        r.account.crystals[RaceCrystal[n.crystalId]] += n.crystalAmount;
        return Join(new[] { r.account.coins }.Concat(r.account.crystals));
    }

    // the 15 daily tasks' statuses (0 going, 1 complete, 2 taken)
    string UpdateDailyTaskStatus(Request r)
    {
        if (r.account == null) return "error";
        for (int i = 0; i < 15; i++) r.account.dailyTasksStatus[i] = r.Int("sendData_" + i);
        return "success";
    }
}
