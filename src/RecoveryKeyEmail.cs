using UnityEngine;

public class RecoveryKeyEmail : MonoBehaviour
{
    public static bool sendRecoveryEmail;
}
