using UnityEngine;
using UnityEngine.UI;

//the daily tasks on the player's profile panel: the progress of each, and how many are complete and not taken yet;
//the day's crate and the complete tasks are taken here
public class UserProfile : MonoBehaviour
{
    public static int completeTasksAmount;

    public Text[] dailyTaskProgress = new Text[15];
    public GameObject[] dailyTaskCompleted = new GameObject[15];
    public Text completeTasksAmountTxt;
    public Button dailyCrateButton;
    public MainSceneUI mainSceneUIScript;

    void Update()
    {
        //the server answered the status of a daily task whose progress was saved
        if (DatabaseManager.updateDailyTaskProgressResponse)
        {
            DatabaseManager.updateDailyTaskProgressResponse = false;
            SetInforForDailyTasks();
        }
    }

    public void SetInforForDailyTasks()
    {
        completeTasksAmount = 0;
        for (int i = 0; i < 15; i++)
        {
            dailyTaskProgress[i].text = DataStorage.dailyTasksProgress[i].ToString();
            dailyTaskCompleted[i].SetActive(DataStorage.dailyTasksStatus[i] == 1);
            if (DataStorage.dailyTasksStatus[i] == 1)
            {
                completeTasksAmount++;
            }
        }
        completeTasksAmountTxt.text = completeTasksAmount.ToString();
        dailyCrateButton.interactable = DataStorage.getDailyFoodCrate;
        //the notification icons count the complete tasks
        DatabaseManager.reloadNotificationIcon = true;
    }

    //the day's crate: a Random Crate given for nothing, as the fruits of a tree are
    public void ClickGetDailyCrate()
    {
        DataStorage.itemSelectedOnShopID = 14;
        DataStorage.itemSelectedOnShopAmount = 1;
        DataStorage.purchaseOnShopTotal = 0;
        DataStorage.normalItemBoughtProcess = false;
        DatabaseManager.itemPurchaseOnStoreRequest = true;
        DataStorage.getDailyFoodCrate = false;
        DatabaseManager.updateDaileCrateDate = true;
        Debug.Log("DAILY CRATE");
        mainSceneUIScript.DisplayReceivedItemPanel(0, 14, 1);
        SetInforForDailyTasks();
    }

    //a complete task taken: its status saved as taken
    public void ClickTakeDailyTask(int id)
    {
        DataStorage.dailyTasksStatus[id] = 2;
        DatabaseManager.updateDailyTaskStatus = true;
        SetInforForDailyTasks();
    }
}
