using UnityEngine;
using UnityEngine.UI;
 
/// <summary>
/// Drives two leaderboard views that share one loading panel, one button row and one
/// DatabaseManager status. Results are polled every frame.
/// </summary>
public class Leaderboards : MonoBehaviour
{
    public GameObject dragonLevelPanel;
    public GameObject dragonLeaderboardPanel;
    public GameObject userLeaderBoardPanel;

    [Space(5)]
    [Header("Dragon Leaderboards")]
    public Text skillLevelTitle;
    public Text skillPointsTitle;
    public Text[] dragonLevelDragonName;
    public Text[] dragonLevelUsername;
    public Text[] dragonLevelSkillLevel;
    public Text[] dragonLevelSkillPoints;
    //Info of the selfplayer on the leaderboards
    public GameObject dragonLevelSelfplayerGO;
    public Text dragonLevelSelfplayerPlace;
    public Text dragonLevelSelfplayerdragonName;
    public Text dragonLevelSelfplayerUsername;
    public Text dragonLevelSelfplayerSkillLevel;
    public Text dragonLevelSelfplayerSkillPoints;

    [Space(5)]
    [Header("User Leaderboards")]
    public Text userLeaderboardTitle;
    public Text[] userUsername;
    public Text[] userLeaderboardAmountPoints;
    [Space(5)]
    //Info of the selfplayer on the leaderboards
    public GameObject userSelfplayerGO;
    public Text userSelfplayerPlace;
    public Text userSelfplayerUsername;
    public Text userSelfplayerAmountPoints;

    [Space(5)]
    public GameObject loadingPanel;
    public Button[] categoriesButtons;

    bool waitingForNewData = false;
    bool playerIsOnLeaderboard = false;
    bool waitingForUserNewData = false;


    //Start
    void Start ()
    {
        //Dragon Leaderboards
        ClickChangeLeaderboardCategory(0);
    }
    //Update
    void Update ()
    {
        //If the database manager has finished to load the new leaderboard list, update the data on the UI
        if (waitingForNewData)
        {
            // Any status other than 1 counts as still loading, so the loading panel is shown again
            // each frame. Only one waiting flag is ever true, because each click handler sets one
            // and clears the other.
            if (DatabaseManager.leaderboardInfoStatus != 1)
            {
                loadingPanel.SetActive(true);
            }
            else
            {
                SetInfoForLeaderboard();
            }
        }
        if (waitingForUserNewData)
        {
            if (DatabaseManager.leaderboardInfoStatus != 1)
            {
                loadingPanel.SetActive(true);
            }
            else
            {
                SetInfoForUserLeaderboard();
            }
        }
        //If the selfplayer is not on the leaderboard, get the actual selfplayer rank
        if (DatabaseManager.playerRankOnLeaderboard != string.Empty)
        {
            // The rank arrives as a string and is cleared once written, so each reply is applied
            // once. Both views receive the same value.
            dragonLevelSelfplayerPlace.text = DatabaseManager.playerRankOnLeaderboard;
            userSelfplayerPlace.text = DatabaseManager.playerRankOnLeaderboard;
            DatabaseManager.playerRankOnLeaderboard = string.Empty;
        }
    }
    //Called on click on any of the leaderboard categories
    public void ClickChangeLeaderboardCategory(int id)
    {
        // Ids 0–4 select dragon categories. The id also indexes categoriesButtons, so it must be
        // within that array.
        dragonLeaderboardPanel.SetActive(true);
        userLeaderBoardPanel.SetActive(false);
        loadingPanel.SetActive(true);
        waitingForNewData = true;
        waitingForUserNewData = false;
        //Update Buttons
        for (int x = 0; x < categoriesButtons.Length; x++)
        {
            categoriesButtons[x].interactable = true;
        }
        // All buttons are re-enabled first, then the current category's button is disabled to mark
        // it as selected.
        categoriesButtons[id].interactable = false;
        //Level
        if (id == 0)
        {
            //Dragon Leaderboards
            skillLevelTitle.text = "Level";
            skillPointsTitle.text = "Exp points";
            //Update selfplayer leaderboard
            dragonLevelSelfplayerSkillLevel.text = DataStorage.dragonLevel.ToString();
            dragonLevelSelfplayerSkillPoints.text = DataStorage.totalExp.ToString();
        }
        //Run
        else if (id == 1)
        {
            //Dragon Leaderboards
            skillLevelTitle.text = "Run";
            skillPointsTitle.text = "Run points";
            //Update selfplayer leaderboard
            dragonLevelSelfplayerSkillLevel.text = DataStorage.runLevel.ToString();
            dragonLevelSelfplayerSkillPoints.text = DataStorage.runExp.ToString();
        }
        //Swim
        else if (id == 2)
        {
            //Dragon Leaderboards
            skillLevelTitle.text = "Swim";
            skillPointsTitle.text = "Swim points";
            //Update selfplayer leaderboard
            dragonLevelSelfplayerSkillLevel.text = DataStorage.swimLevel.ToString();
            dragonLevelSelfplayerSkillPoints.text = DataStorage.swimExp.ToString();
        }
        //Fly
        else if (id == 3)
        {
            //Dragon Leaderboards
            skillLevelTitle.text = "Fly";
            skillPointsTitle.text = "Fly points";
            //Update selfplayer leaderboard
            dragonLevelSelfplayerSkillLevel.text = DataStorage.flyLevel.ToString();
            dragonLevelSelfplayerSkillPoints.text = DataStorage.flyExp.ToString();
        }
        //Power
        else if (id == 4)
        {
            //Update selfplayer leaderboard
            dragonLevelSelfplayerSkillLevel.text = DataStorage.powerLevel.ToString();
            dragonLevelSelfplayerSkillPoints.text = DataStorage.powerExp.ToString();
            //Dragon Leaderboards
            skillLevelTitle.text = "Power";
            skillPointsTitle.text = "Power points";
        }
        // The search value must be set before the load flag is raised, because the load reads it.
        DataStorage.leaderboardSearchValue = id.ToString();
        //Update the leaderboards in the dabatase manager script
        DatabaseManager.loadDragonHighscore = true;
    }
    //Called on click on any of the leaderboard categories
    public void ChangeUserProfileLeaderboardCategory(int id)
    {
        // Ids 5–10 select user categories. They index the same button row, so categoriesButtons
        // needs at least 11 entries.
        dragonLeaderboardPanel.SetActive(false);
        userLeaderBoardPanel.SetActive(true);
        loadingPanel.SetActive(true);
        waitingForUserNewData = true;
        waitingForNewData = false;
        //Update Buttons
        for (int x = 0; x < categoriesButtons.Length; x++)
        {
            categoriesButtons[x].interactable = true;
        }
        categoriesButtons[id].interactable = false;
        //Minigames Played
        if (id == 5)
        {
            userLeaderboardTitle.text = "Minigames Played";
            userSelfplayerAmountPoints.text = DataStorage.minigamesPlayedAmount.ToString();
        }
        //Minigames Won
        else if (id == 6)
        {
            userLeaderboardTitle.text = "Minigames Won";
            userSelfplayerAmountPoints.text = DataStorage.minigamesWonAmount.ToString();
        }
        //Duels played
        else if (id == 7)
        {
            userLeaderboardTitle.text = "Duels Played";
            userSelfplayerAmountPoints.text = DataStorage.duelsPlayedAmount.ToString();
        }
        //Duels Won
        else if (id == 8)
        {
            userLeaderboardTitle.text = "Duels Won";
            userSelfplayerAmountPoints.text = DataStorage.duelsWonAmount.ToString();
        }
        //Coins Used
        else if (id == 9)
        {
            userLeaderboardTitle.text = "Coins Used";
            userSelfplayerAmountPoints.text = DataStorage.coinsUsedAmount.ToString();
        }
        //Emeralds Used
        else if (id == 10)
        {
            userLeaderboardTitle.text = "Emeralds Used";
            userSelfplayerAmountPoints.text = DataStorage.emeraldsUsedAmount.ToString();
        }
        DataStorage.leaderboardSearchValue = id.ToString();
        //Update the leaderboards in the dabatase manager script
        DatabaseManager.loadUserHighscores = true;
    }
    //Set the leaderboard information on the UI panel
    void SetInfoForLeaderboard()
    {
        //Start by making false to see if selfplayer is on the leaderboard
        playerIsOnLeaderboard = false;
        //Not waiting for new data on leaderboards
        waitingForNewData = false;
        loadingPanel.SetActive(false);

        // Cleared so a rank from the previous category does not show until the new rank arrives.
        dragonLevelSelfplayerPlace.text = string.Empty;

        // Always fills 10 rows. Every row Text array and every DataStorage leaderboard array needs
        // at least 10 entries.
        for (int x = 0; x < 10; x++)
        {
            //If the actual selfplayer is on the leaderboard, set different text color
            if (DataStorage.leaderboardDragonLevelUsername[x] == DataStorage.username)
            {
                playerIsOnLeaderboard = true;
                dragonLevelDragonName[x].text = "<color=#FFCC00FF>" + DataStorage.leaderboardDragonName[x] + "</color>";
                dragonLevelUsername[x].text = "<color=#FFCC00FF>" + DataStorage.leaderboardDragonLevelUsername[x] + "</color>";
                dragonLevelSkillLevel[x].text = "<color=#FFCC00FF>" + DataStorage.leaderboardDragonSkillLevel[x] + "</color>";
                dragonLevelSkillPoints[x].text = "<color=#FFCC00FF>" + DataStorage.leaderboardDragonPointsLevel[x] + "</color>";
            }
            //Else set normal color
            else
            {
                dragonLevelDragonName[x].text = DataStorage.leaderboardDragonName[x];
                dragonLevelUsername[x].text = DataStorage.leaderboardDragonLevelUsername[x];
                dragonLevelSkillLevel[x].text = DataStorage.leaderboardDragonSkillLevel[x];
                dragonLevelSkillPoints[x].text = DataStorage.leaderboardDragonPointsLevel[x];
            }
        }
        //If the doesnt exist in the leaderboard, activate the gameobject to see his position
        if (!playerIsOnLeaderboard)
        {
            // The self-player row and the rank request are used only when the player is not among
            // the 10 rows shown.
            dragonLevelSelfplayerGO.SetActive(true);
            dragonLevelSelfplayerdragonName.text = DataStorage.dragonName;
            dragonLevelSelfplayerUsername.text = DataStorage.username;
            //Try to get the actual player rank on the leaderboard
            DatabaseManager.getActualPlayerRankOnLeaderboard = true;
        }
        else
        {
            dragonLevelSelfplayerGO.SetActive(false);
        }
    }
    //Set the user leaderboard information on the UI panel
    void SetInfoForUserLeaderboard()
    {
        //Start by making false to see if selfplayer is on the leaderboard
        playerIsOnLeaderboard = false;
        //Not waiting for new data on leaderboards
        waitingForUserNewData = false;
        loadingPanel.SetActive(false);

        userSelfplayerPlace.text = string.Empty;

        for (int x = 0; x < 10; x++)
        {
            //If the actual selfplayer is on the leaderboard, set different text color
            if (DataStorage.leaderboardDragonLevelUsername[x] == DataStorage.username)
            {
                playerIsOnLeaderboard = true;
                userUsername[x].text = "<color=#FFCC00FF>" + DataStorage.leaderboardDragonLevelUsername[x] + "</color>";
                userLeaderboardAmountPoints[x].text = "<color=#FFCC00FF>" + DataStorage.leaderboardDragonPointsLevel[x] + "</color>";
            }
            //Else set normal color
            else
            {
                userUsername[x].text = DataStorage.leaderboardDragonLevelUsername[x];
                userLeaderboardAmountPoints[x].text = DataStorage.leaderboardDragonPointsLevel[x];
            }
        }
        //If the doesnt exist in the leaderboard, activate the gameobject to see his position
        if (!playerIsOnLeaderboard)
        {
            userSelfplayerGO.SetActive(true);
            userSelfplayerUsername.text = DataStorage.username;
            //Try to get the actual player rank on the leaderboard
            DatabaseManager.getActualPlayerUserRankOnLeaderboard = true;
        }
        else
        {
            userSelfplayerGO.SetActive(false);
        }
    }
}
