// Stand-in for the game's PHP server: what the client loads after login, and the save after the offline time.
using System.Globalization;
using System.Linq;

public partial class GameServer
{
    public const string NoRecord = "30:00:00";
    public readonly string[] globalRecordTimes = Enumerable.Repeat(NoRecord, 4).ToArray();

    static string Flag(bool b) => b ? "1" : "0";

    // id, name, stage, lives, hunger, energy, mood, sick, injured, nature, gender, type, level, total exp, stamina,
    // health, power/fly/swim/run level and exp, born date, favourite food, egg, 4 colours, eyes, minigame stage,
    // skill level-ups (all, force, speed); "none" without a living dragon
    string LoadDragonData(Request r)
    {
        if (r.account == null) return "error";
        Dragon d = r.account.dragon;
        if (d == null) return "none";
        return Join(new object[] { d.id, d.name, d.stage, d.lives, d.hunger.ToString(CultureInfo.InvariantCulture), d.energy, d.mood,
            Flag(d.sick), Flag(d.injured), d.nature, d.gender, d.type, d.level, d.totalExp, d.stamina, d.health,
            d.powerLevel, d.powerExp, d.flyLevel, d.flyExp, d.swimLevel, d.swimExp, d.runLevel, d.runExp, d.bornDate,
            d.favoriteFood, d.eggIndex, d.colors[0], d.colors[1], d.colors[2], d.colors[3], d.eyeIndex, d.miniGameStage,
            d.skillsLevelUpAmount, d.forceSkillsLevelUpAmount, d.speedSkillsLevelUpAmount });
    }

    // the 20 inventory slots as item id, amount pairs
    string ReloadInventory(Request r) => r.account == null ? "error" : Inventory(r.account);
    static string Inventory(Account a) => Join(Enumerable.Range(0, 20).SelectMany(i => new[] { a.inventoryIds[i], a.inventoryAmounts[i] }));

    string LoadCrystalsData(Request r) => r.account == null ? "error" : Join(r.account.crystals);

    string LoadUserGamesTimes(Request r) => r.account == null ? "error" : Join(r.account.recordTimes);

    string LoadGlobalGamesTimes(Request r) => globalRecordTimes[r.Int("sendData_0")];

    // per plant place: tree type (-1 none), seconds to the next fruit, fruits ready, seconds alive, dead
    string LoadUserTrees(Request r) => r.account == null ? "error"
        : Join(r.account.trees.SelectMany(t => new object[] { t.type, t.secondsToFruit, t.fruits, t.secondsAlive, Flag(t.dead) }));

    string LoadAdvancedTutorialProgress(Request r) => r.account == null ? "error"
        : Flag(r.account.minigameTutorialShown) + "," + Flag(r.account.storesTutorialShown);

    string LoadPlayerProfileInfo(Request r) => r.account == null ? "error" : Join(r.account.profile);

    // the 15 daily tasks' statuses, then their progress
    string LoadDailyTasks(Request r) => r.account == null ? "error" : Join(r.account.dailyTasksStatus.Concat(r.account.dailyTasksProgress));

    // hunger and energy, lives and stage, minigame stage, after the time offline
    string SaveDragonVitalAfterOfflineTimesData(Request r)
    {
        if (r.account == null) return "error";
        Dragon d = r.account.dragon;
        if (d == null) return "success";
        string[] vitals = Decode(r["sendData_0"], 2), life = Decode(r["sendData_1"], 2);
        d.hunger = float.Parse(vitals[0], CultureInfo.InvariantCulture);
        d.energy = int.Parse(vitals[1]);
        d.lives = int.Parse(life[0]);
        d.stage = int.Parse(life[1]);
        d.miniGameStage = int.Parse(Decode(r["sendData_2"], 1)[0]);
        return "success";
    }

    // the dragon died: it is kept for the graveyard and the account has no dragon
    string SaveDragonOnGraveyard(Request r)
    {
        if (r.account?.dragon == null) return "error";
        r.account.graveyard = r.account.dragon;
        r.account.dragon = null;
        return "success";
    }
}
