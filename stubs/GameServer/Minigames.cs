// Stand-in for the game's PHP server: a race's results (each lane's rewards, the player's) and its record times.
using System.Linq;

public partial class GameServer
{
    // the small crystal of a race (run 0, swim 1, fly 2, as a notification names it too; power 3) in the 12 crystals
    static readonly int[] RaceCrystal = { 6, 9, 0, 3 };
    static readonly string[] RaceName = { "run", "swim", "fly" };

    // per lane: the dragon's owner (user id), race, place, coins and crystals; the owner of another player's dragon
    // that won something gets a notification to collect it
    string SaveMinigameResults(Request r)
    {
        if (r.account == null) return "error";
        for (int i = 0; i < 6; i++)
        {
            int[] v = Decode(r["sendData_" + i], 5).Select(int.Parse).ToArray();
            Account owner = accounts.FirstOrDefault(a => a.id == v[0]);
            if (owner == null || owner == r.account || owner.dragon == null || v[3] + v[4] == 0) continue;
            string place = v[2] == 1 ? "1st" : v[2] == 2 ? "2nd" : v[2] == 3 ? "3rd" : v[2] + "th";
            minigameNotifications.Add(new MinigameNotification { id = NextId(), userId = owner.id, coins = v[3], crystalId = v[1], crystalAmount = v[4],
                description = "Your dragon " + owner.dragon.name + " reached the " + place + " place in a " + RaceName[v[1]] + " race" });
        }
        return "success";
    }

    // the player's race, coins and crystals
    string SaveUserMinigameResults(Request r)
    {
        if (r.account == null) return "error";
        int[] v = Decode(r["sendData"], 3).Select(int.Parse).ToArray();
        r.account.coins += v[1];
        r.account.crystals[RaceCrystal[v[0]]] += v[2];
        return "success";
    }

    // the race and the player's new record time
    string SavePersonalGameTime(Request r)
    {
        if (r.account == null) return "error";
        string[] v = Decode(r["sendData"], 2);
        r.account.recordTimes[int.Parse(v[0])] = v[1];
        return "success";
    }

    // the race and a new global record time, kept when it beats the one stored ("MM:SS:cc")
    string SaveGlobalGameTime(Request r)
    {
        if (r.account == null) return "error";
        string[] v = Decode(r["sendData"], 2);
        int race = int.Parse(v[0]);
        if (string.CompareOrdinal(v[1], globalRecordTimes[race]) >= 0) return "fail";
        globalRecordTimes[race] = v[1];
        return "success";
    }
}
