using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the market panel object; Start and Update do nothing.
/// </summary>
public class MarketPanel : MonoBehaviour
{
  

    public GameObject marketPanel;
	// Use this for initialization
	void Start ()
    {
      
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
