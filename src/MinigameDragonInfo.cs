/*
 * Per-dragon race state: name, collected coins and crystals, finishing place, fire point.
 */
using UnityEngine;

public class MinigameDragonInfo : MonoBehaviour {

	public int coinsCollected;
	public int crystalsCollected;
	public string dragonName;
	public int dragonPlaceOnRace;
	public GameObject dragonFirePoint;
}
