// Stand-in for the game's PHP server: the tutorials' progress.
public partial class GameServer
{
    // the step of the first-time walkthrough, given back by the login reply
    string SaveTutorialProgress(Request r)
    {
        if (r.account == null) return "error";
        r.account.tutorialStep = r.Int("tutorial_step");
        return "success";
    }

    // an advanced tutorial shown: 1 minigames, 2 stores
    string UpdateAdvancedTutorialProgress(Request r)
    {
        if (r.account == null) return "error";
        if (r["sendData_0"] == "1") r.account.minigameTutorialShown = true;
        if (r["sendData_0"] == "2") r.account.storesTutorialShown = true;
        return "success";
    }
}
