/*
 * Makes a camera follow the "PlayerDragon" object at a fixed offset, starting only once
 * SetCameraPosition has run.
 */
using UnityEngine;

public class MinigameCamera : MonoBehaviour {

	public bool isMainCamera;

	GameObject dragonPlayer;
	public Vector3 offset;

	bool updateCameraOffset;

	void LateUpdate () {
		// Cameras without isMainCamera never follow.
		if(updateCameraOffset && isMainCamera){
			transform.position = dragonPlayer.transform.position + offset;
		}
	}

	/// <summary>
	/// Keeps the camera's current position relative to the dragon as the offset, then sets
	/// RaceMinigame's static flag.
	/// </summary>
	public void SetCameraPosition(){
		dragonPlayer = GameObject.Find("PlayerDragon");
		offset = transform.position - dragonPlayer.transform.position;
		updateCameraOffset = true;
		RaceMinigame.cameraAnimationFinished = true;
	}

	/// <summary>
	/// Only sets RaceMinigame's static flag.
	/// </summary>
	public void SetDragonRacePlaces(){
		RaceMinigame.setDragonWonPlaces = true;
	}
}
