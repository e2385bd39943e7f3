// Stand-in for the game's PHP server: the graveyard, where the account's dead dragon is kept, and its recovery.
public partial class GameServer
{
    // name, born date, gender, level, egg, favourite food, exp, stamina, health, power/fly/swim/run level and points,
    // 4 colours, eyes, type, minigame stage, then the duel moves; "none" without a dead dragon
    string LoadDragonOnGraveyard(Request r)
    {
        if (r.account == null) return "error";
        Dragon d = r.account.graveyard;
        if (d == null) return "none";
        return Join(new object[] { d.name, d.bornDate, d.gender, d.level, d.eggIndex, d.favoriteFood, d.totalExp, d.stamina, d.health,
            d.powerLevel, d.powerExp, d.flyLevel, d.flyExp, d.swimLevel, d.swimExp, d.runLevel, d.runExp,
            d.colors[0], d.colors[1], d.colors[2], d.colors[3], d.eyeIndex, d.type, d.miniGameStage, d.duelMoves });
    }

    // the dead dragon lives again as the account's dragon, with its hearts back
    string UpdateDragonValuesFromGraveyard(Request r)
    {
        Dragon d = r.account?.graveyard;
        if (d == null) return "error";
        d.stage = 1;
        d.lives = 3;
        d.hunger = 100f;
        d.sick = d.injured = false;
        r.account.dragon = d;
        r.account.graveyard = null;
        return "success";
    }
}
