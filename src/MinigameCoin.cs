using UnityEngine;

//a coin on a race's coin path: the dragon that reaches it takes it
public class MinigameCoin : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		MinigameDragonInfo dragonInfo = other.GetComponent<MinigameDragonInfo>();
		if(dragonInfo == null){
			return;
		}
		dragonInfo.coinsCollected++;
		if(other.tag == "Player"){
			DataStorage.coinsCollectedOnThisRound++;
		}
		gameObject.SetActive(false);
	}
}
