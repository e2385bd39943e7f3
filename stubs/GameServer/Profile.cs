// Stand-in for the game's PHP server: the player's profile counters and daily tasks.
public partial class GameServer
{
    // the progress each daily task needs to be complete: wins in the run, swim and fly races and in a duel, a tree
    // planted, fruit eaten, meat eaten, coins and emeralds spent, the four crystal kinds used, a market purchase
    public static readonly int[] DailyTaskGoals = { 0, 0, 0, 0, 1, 1, 1, 1, 1, 5, 1, 500, 10, 1111, 1 };

    // a new day of daily tasks: they start from zero, and the logins of this day load them back
    string UpdateDailyTaskStartInfo(Request r)
    {
        if (r.account == null) return "error";
        r.account.dailyTasksStatus = new int[15];
        r.account.dailyTasksProgress = new int[15];
        r.account.crateDate = Now;
        return "success";
    }

    // the day's crate taken: the next crate comes with the next day's first login
    string UpdateDaileCrateDate(Request r)
    {
        if (r.account == null) return "error";
        r.account.crateDate = Now;
        return "success";
    }

    // one more minigame (0) or duel (1) played, and won
    string IncrementUserProfileAmount(Request r)
    {
        if (r.account == null) return "error";
        int kind = r.Int("sendData_0");
        r.account.profile[kind * 2]++;
        if (r["sendData_1"] == "1") r.account.profile[kind * 2 + 1]++;
        return "success";
    }

    // a daily task's progress; answers its status (0 going, 1 complete, 2 taken)
    string UpdateDailyTaskProgress(Request r)
    {
        if (r.account == null) return "error";
        int task = r.Int("sendData_0");
        r.account.dailyTasksProgress[task] = r.Int("sendData_1");
        if (r.account.dailyTasksStatus[task] == 0 && DailyTaskGoals[task] > 0 && r.account.dailyTasksProgress[task] >= DailyTaskGoals[task])
            r.account.dailyTasksStatus[task] = 1;
        return r.account.dailyTasksStatus[task].ToString();
    }
}
