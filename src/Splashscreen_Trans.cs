using UnityEngine;
using UnityEngine.UI;

//translations of the splash screen texts
public class Splashscreen_Trans : MonoBehaviour
{
    public void SetErrorOnLogin(int id)
    {
    }
}
