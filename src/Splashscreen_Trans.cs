/*
 * Sets the splash screen's login error text by id; only id 0 has a text, and any other id leaves
 * the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

//translations of the splash screen texts
public class Splashscreen_Trans : MonoBehaviour
{
    public Text errorOnLoginText;

    public void SetErrorOnLogin(int id)
    {
        if (id == 0)
        {
            errorOnLoginText.text = "username input cannot be empty";
        }
    }
}
