/*
 * Runs the egg choice screen. Start resets lives, the minigame stage and the opponent lists, shows
 * the tutorial and plants a starter tree when the tutorial step is 0, and selects the first egg.
 * Arrow buttons and EggClicker change eggIndex, and SetEggInfo shows the matching sprite and
 * writes the index to DataStorage. Confirming sets the dragon stage to 0 and starts the camera
 * exit animation behind a loading panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EggSelector : MonoBehaviour {

	[HideInInspector]
	public int eggIndex;

	//0 black
	//1 blue
	//2 green
	//3 grey
	//4 orange
	//5 pink
	//6 purple
	//7 red
	//8 white
	//9 yellow

	public Image eggImage;
	private string eggName;

	public GameObject eggSelectorPanel;
	public GameObject loadingPanel;

	public Animator cameraExitAnim;

	public GameObject tutorialPanel;
	public GameObject selectEggPanel;

	// Use this for initialization
	void Start () {
		DragonMood.isInitialized = false;

		loadingPanel.SetActive(false);
		eggSelectorPanel.SetActive(true);

		// Starting at 9 and stepping +1 wraps to 0, so the screen opens on the black egg.
		eggIndex = 9;

		ClickChangeEggIndex(1);

		DataStorage.dragonIsDead = false;
		DataStorage.dragonLives = 3;
		DataStorage.miniGameStage = 0;

		if(DataStorage.tutorialStep == 0){
			tutorialPanel.SetActive(true);
			selectEggPanel.SetActive(false);

			CreateInitialTree();
		}
		else{
			tutorialPanel.SetActive(false);
			selectEggPanel.SetActive(true);
		}

		ClearAllMinigameOpponentsLists();
	}

	/// <summary>
	/// Empties each parallel opponent list so that no entries from before this screen remain.
	/// </summary>
	private void ClearAllMinigameOpponentsLists(){
		DataStorage.dragonsSimilarStageDatabaseID.Clear();
		DataStorage.dragonsSimilarStageNames.Clear();
		DataStorage.dragonsSimilarStageLevel.Clear();
		DataStorage.dragonsSimilarStageRunLevel.Clear();
		DataStorage.dragonsSimilarStageStamina.Clear();
		DataStorage.dragonsSimilarStageTotalExp.Clear();
		DataStorage.dragonsSimilarStageFlyLevel.Clear();
		DataStorage.dragonsSimilarStageSwimLevel.Clear();
		DataStorage.dragonsSimilarStageDragonType.Clear();
		DataStorage.dragonsSimilarStageFirstMatColor.Clear();
		DataStorage.dragonsSimilarStageSecondMatColor.Clear();
		DataStorage.dragonsSimilarStageThirdMatColor.Clear();
		DataStorage.dragonsSimilarStageFourthMatColor.Clear();
		DataStorage.dragonsSimilarStageEyesMaterialIndex.Clear();
	}

	private void CreateInitialTree(){
		Debug.Log("CREATE INITIAL TREES");

		// Seeds one tree of type 1 at place 11, marks that place as taken, and raises the
		// createNewTree and plantTreesFromDatabase flags.
		DataStorage.amountOfTreesPlanted = 1;
		DataStorage.treePlantedID = 1;
		DataStorage.treePlantedPlaceIndex = 11;
		DataStorage.plantPlaceAvailable[11] = false;
		DataStorage.plantTimeToProduceFruit[11] = 360;
		DataStorage.treeTypeID[11] = 1;
		DataStorage.plantFruitsReady[11] = 5;
		DataStorage.treeSecondsAlive[11] = 5;
		DataStorage.treeIsDead[11] = false;

		DatabaseManager.createNewTree = true;
		DataStorage.plantTreesFromDatabase = true;
	}

	public void ClickChangeEggIndex(int n){
		// Steps of -1 and +1 wrap through the ten eggs 0 to 9; any other n only refreshes the
		// current egg.
		if(n == -1){
			if(eggIndex == 0){
				eggIndex = 9;
			}
			else{
				eggIndex = eggIndex - 1;
			}
		}
		else if(n == 1){
			if(eggIndex == 9){
				eggIndex = 0;
			}
			else{
				eggIndex = eggIndex + 1;
			}
		}

		SetEggInfo();
	}

	public void SetEggInfo(){
		// An index outside 0 to 9 keeps the previous eggName.
		if(eggIndex == 0){
			eggName = "Black Egg";
		}
		else if(eggIndex == 1){
			eggName = "Blue Egg";
		}
		else if(eggIndex == 2){
			eggName = "Green Egg";
		}
		else if(eggIndex == 3){
			eggName = "Grey Egg";
		}
		else if(eggIndex == 4){
			eggName = "Orange Egg";
		}
		else if(eggIndex == 5){
			eggName = "Pink Egg";
		}
		else if(eggIndex == 6){
			eggName = "Purple Egg";
		}
		else if(eggIndex == 7){
			eggName = "Red Egg";
		}
		else if(eggIndex == 8){
			eggName = "White Egg";
		}
		else if(eggIndex == 9){
			eggName = "Yellow Egg";
		}

		// The sprite is loaded by its display name from UI/Eggs Images, so the names above must
		// match the resource names.
		eggImage.sprite = Resources.Load("UI/Eggs Images/" + eggName, typeof(Sprite))as Sprite;
		DataStorage.eggSelectedIndex = eggIndex;
	}

	public void ClickConfirmEggSelected(){
		DataStorage.eggSelectedIndex = eggIndex;
		DataStorage.dragonStage = 0;

		eggSelectorPanel.SetActive(false);
		loadingPanel.SetActive(true);

		cameraExitAnim.Play("EggSelectorExitCamera");
	}

	public void ClickOnContinueToEggSelectionPanel(){
		tutorialPanel.SetActive(false);
		selectEggPanel.SetActive(true);
	}
}
