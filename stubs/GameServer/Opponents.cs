// Stand-in for the game's PHP server: the other players' dragons at the player's rank, for the minigames.
using System.Linq;

public partial class GameServer
{
    // per dragon (owner's user id, name, level, run level, stamina, total exp, fly level, swim level, type, 4 colours,
    // eyes), each record ended by '; "none" when there is none
    string LoadAllDragonsWithSameStageMinigame(Request r)
    {
        Dragon own = r.account?.dragon;
        if (own == null) return "error";
        return Records(accounts.Where(a => a != r.account && a.dragon != null && a.dragon.miniGameStage == own.miniGameStage)
            .Select(a => Join(new object[] { a.id, a.dragon.name, a.dragon.level, a.dragon.runLevel, a.dragon.stamina, a.dragon.totalExp,
                a.dragon.flyLevel, a.dragon.swimLevel, a.dragon.type, a.dragon.colors[0], a.dragon.colors[1], a.dragon.colors[2],
                a.dragon.colors[3], a.dragon.eyeIndex })));
    }
}
