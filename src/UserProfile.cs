using UnityEngine;

public class UserProfile : MonoBehaviour
{
    public static int completeTasksAmount;

    public void SetInforForDailyTasks()
    {
    }
}
