/*
 * Holds one static feedback text, which starts empty, for other scripts to set and read.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
    public static string feedbackContent = string.Empty;
}
