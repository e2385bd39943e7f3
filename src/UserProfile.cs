using UnityEngine;
using UnityEngine.UI;

//the daily tasks on the player's profile panel: the progress of each, and how many are complete and not taken yet
public class UserProfile : MonoBehaviour
{
    public static int completeTasksAmount;

    public Text[] dailyTaskProgress = new Text[15];
    public GameObject[] dailyTaskCompleted = new GameObject[15];
    public Text completeTasksAmountTxt;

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
        //the notification icons count the complete tasks
        DatabaseManager.reloadNotificationIcon = true;
    }
}
