/*
 * Drives the minigame selection screen: picking a race (IDs 0 to 2) or a duel (ID -1), showing its
 * details, and enabling play only once opponents are ready and the dragon has at least 5 energy.
 * Race opponents are requested from MinigameOpponentManager and then checked by a one-second
 * polling loop that repeats until all six opponent names are filled. Duel readiness arrives
 * instead through DatabaseManager.dragonForDuelsuccessfulyLoaded, which Update consumes.
 * Confirming sets a ScenesLoader flag for the chosen game, takes 5 energy and asks DatabaseManager
 * to save the dragon's variables.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinigamesPanel : MonoBehaviour
{
    public MainSceneUI mainSceneUIScript;
    public MinigameOpponentManager minigameOpponentsManager;


    //General Minigame Panel
    public GameObject selectedMinigamePanel;
    /// <summary>
    /// -1 means duel, and 0, 1 and 2 are the run, swim and fly races. ClickConfirmMinigame reads it
    /// to choose the scene.
    /// </summary>
    private int selectedMinigameID;
    public Text specificMinigameDescription;
    public Text specificMinigameEnergy;
    public Text specificMinigamePersonalRecordTime;
    public Text specificMinigameGlobalRecordTime;
    public Image specificMinigameImage;
    public Text loadingOpponentsTextDescription;
    public Button playMinigameButton;
    public GameObject errorLoadingOpponentsPanel;

    //Duel panel
    public GameObject duelMinigameSelectedPanel;
    public GameObject duelMinigameInfoPanel;
    public Button playDuelButton;
    public Text loadingDuelOpponentStatusTxt;
    

    public GameObject[] duelMovesGO;
    public Text[] duelMoveName;
    public Text[] duelMoveDamage;
    public Text[] duelMoveAccuracy;
    public Image[] duelElementImage;
    public GameObject[] duelMoveLockedPanel;
    public Text duelTipsTxt;


    /// <summary>
    /// Tip chosen at random each time a race is selected and appended to that race's description.
    /// </summary>
    [Header("Tips")]
    public string minigameTipsTxt;

    /// <summary>
    /// Consumes the duel-ready flag once, and enables the duel button only when the dragon has at
    /// least 5 energy.
    /// </summary>
    void Update()
    {
        if (DatabaseManager.dragonForDuelsuccessfulyLoaded)
        {
            DatabaseManager.dragonForDuelsuccessfulyLoaded = false;
            playDuelButton.interactable = DataStorage.dragonEnergy >= 5;
            loadingDuelOpponentStatusTxt.text = string.Empty;
        }
    }

    /// <summary>
    /// Shows the duel or race panel for the chosen ID and starts loading opponents, with the play
    /// button disabled until loading finishes. The ID is also stored in
    /// DataStorage.minigameSelectedID.
    /// </summary>
    public void ClickSelectMinigame(int minigameId)
    {
        selectedMinigameID = minigameId;
        DataStorage.minigameSelectedID = minigameId;

        if(selectedMinigameID == -1) //DUEL
        {
            selectedMinigamePanel.SetActive(false);
            duelMinigameSelectedPanel.SetActive(true);
            duelMinigameInfoPanel.SetActive(false);

            playDuelButton.interactable = false;
            // Duels need level 5 or more. Below that the button stays disabled, an explanation is
            // shown, and no opponent is requested.
            if(DataStorage.dragonLevel >= 5)
            {
                GetRandomDragonForDuel();
                loadingDuelOpponentStatusTxt.text = "<color=#FF0000FF>Loading opponent, please wait.</color>";
 
                // With int arguments the range gives 0 to 5, one value per tip.
                switch(Random.Range(0,6))
                {
                    case 0:
                        duelTipsTxt.text = "- New attacks can be unlocked on higher levels.";
                        break;
                    case 1:
                        duelTipsTxt.text = "- The power of all attacks its  based on your dragon's power points.";
                        break;
                    case 2:
                        duelTipsTxt.text = "- If your dragon's stamina runs out you wil lose the duel.";
                        break;
                    case 3:
                        duelTipsTxt.text = "- Some field attacks decrease the accuracy of attacks.";
                        break;
                    case 4:
                        duelTipsTxt.text = "- Some field attacks increase / decrease other attacks power.";
                        break;
                    case 5:
                        duelTipsTxt.text = "- All dragons can unlock all fire attacks but there are other attacks that are learned since the dragon is born.";
                        break;
                    default:
                        duelTipsTxt.text = "- If your dragon's stamina runs out you wil lose the duel.";
                        break;
                }
            }
            else
            {
                loadingDuelOpponentStatusTxt.text= "<color=#F95C5CFF>Duels are only available for dragons with Lv. higher than 4.</color>";
                duelTipsTxt.text = string.Empty;
            }
 
        }
        else //NORMAL MG
        {
            playMinigameButton.interactable = false;
            duelMinigameSelectedPanel.SetActive(false);
            selectedMinigamePanel.SetActive(true);
          

            //SetGeneralInfoForMinigame

            switch (Random.Range(0, 5))
            {
                case 0:
                    minigameTipsTxt = "- Some items give your dragon an special boost on minigames.";
                    break;
                case 1:
                    minigameTipsTxt = "- Try use special mushrooms to get a temporary boost of speed";
                    break;
                case 2:
                    minigameTipsTxt = "- Try use special mushrooms to get a temporary boost of stamina";
                    break;
                case 3:
                    minigameTipsTxt = "- When you  dragon runs out of stamina it will move even slower, use your acceleration wisely.";
                    break;
                case 4:
                    minigameTipsTxt = "- Press shift to increase your dragon's speed, this will drains your stamina faster.";
                    break;
                default:
                    minigameTipsTxt = "- Some items give your dragon an special boost on minigames.";
                    break;
            }

            // The ID picks the icon loaded from Resources and the race description. It also
            // indexes the record arrays below, so it must be 0, 1 or 2 here.
            if (minigameId == 0)
            {
                specificMinigameImage.sprite = Resources.Load<Sprite>("UI/Sprites/RunMinigameIcon");
                specificMinigameDescription.text = "Compete in a race on the ground. \n" + minigameTipsTxt;
            }
            else if (minigameId == 1)
            {
                specificMinigameImage.sprite = Resources.Load<Sprite>("UI/Sprites/SwimMinigameIcon");
                specificMinigameDescription.text = "Compete in a race on water. \n" + minigameTipsTxt;
            }
            else if (minigameId == 2)
            {
                specificMinigameImage.sprite = Resources.Load<Sprite>("UI/Sprites/FlyMinigameIcon");
                specificMinigameDescription.text = "Compete in a race on the air. \n" + minigameTipsTxt;
            }
            specificMinigameEnergy.text = "Energy cost 5 / " + DataStorage.dragonEnergy;
            // "30:00:00" is treated as no record stored, for both personal and global times.
            if (DataStorage.userMinigamesRecordTimes[selectedMinigameID] == "30:00:00")
            {
                specificMinigamePersonalRecordTime.text = "Personal record NO RECORD SAVED";
            }
            else
            {
                specificMinigamePersonalRecordTime.text = "Personal record " + DataStorage.userMinigamesRecordTimes[selectedMinigameID];
            }

            if (DataStorage.globalMinigamesRecordTimes[selectedMinigameID] == "30:00:00")
            {
                specificMinigameGlobalRecordTime.text = "Global record time NO RECORD SAVED";
            }
            else
            {
                specificMinigameGlobalRecordTime.text = "Global record time " + DataStorage.globalMinigamesRecordTimes[selectedMinigameID];
            }

            loadingOpponentsTextDescription.text = "<color=#FF0000FF>Loading opponents please wait.</color>";
            // Starts the request and validation loop that later enables playMinigameButton.
            GetRandomDragonsToPlay();
        }
        errorLoadingOpponentsPanel.SetActive(false);
		// Closes the main minigames panel after the detail panel is set up.
		mainSceneUIScript.ClickCloseMinigamesPanel();
    }

	void GetDragonsForMinigame()
    {
    }

	/// <summary>
	/// Forwards to the opponent manager, which fills duel slot 0 and then requests the database
	/// load.
	/// </summary>
	void GetRandomDragonForDuel()
    {
		minigameOpponentsManager.GetRandomDragonForDuel();
    }

	/// <summary>
	/// Called only from ValidateDragonsInfo once all six names are present. The button enables only
	/// with at least 5 energy, matching the cost taken in ClickConfirmMinigame.
	/// </summary>
	void GameIsReadyToLoad()
    {
		Debug.Log("GAME READY");
		errorLoadingOpponentsPanel.SetActive(false);
		loadingOpponentsTextDescription.text = string.Empty;
		playMinigameButton.interactable = DataStorage.dragonEnergy >= 5;
		DatabaseManager.isReloadingData = false;
    }

	/// <summary>
	/// Raises DatabaseManager's cancel request and restores the manager's candidate pool from
	/// DataStorage.
	/// </summary>
	public void CancelLoadingDragonsForMinigames()
    {
		DatabaseManager.cancelLoadDragonsFrorMinigames = true;
		minigameOpponentsManager.CancelLoadingDragonsForMinigame();
	}

	/// <summary>
	/// Clears the shared candidate list, requests a full reload of every dragon, and restarts the
	/// polling loop with the play button disabled.
	/// </summary>
	public void ClickOnReloadMinigameOpponents()
    {
		errorLoadingOpponentsPanel.SetActive(false);
		Debug.Log("RELOADING OPPONENTS AMOUNT "+DataStorage.availableDragonsForDuelID.Count);
		DataStorage.availableDragonsForDuelID.Clear();
        DatabaseManager.loadAllDragonsInfo = true;
        GetRandomDragonsToPlay();
        selectedMinigamePanel.SetActive(true);
		errorLoadingOpponentsPanel.SetActive(false);
		loadingOpponentsTextDescription.text = "<color=#FF0000FF>Loading opponents 2, please wait.</color>";
        playMinigameButton.interactable = false;
    }

    /// <summary>
    /// Sets the ScenesLoader flag for the selected ID, marks DragonMood as in a minigame, deducts
    /// the 5 energy cost and requests a save through DatabaseManager.updateDragonVariables.
    /// </summary>
    public void ClickConfirmMinigame()
    {
        if (selectedMinigameID == 0)
        {
            ScenesLoader.loadRunBeginnerMinigame = true;
        }
        else if(selectedMinigameID == 1)
        {
            ScenesLoader.loadSwimBeginnerMinigame = true;
        }
        else if (selectedMinigameID == 2)
        {
            ScenesLoader.loadFlyBeginnerMinigame = true;
        }
        else if (selectedMinigameID == -1)
        {
            ScenesLoader.loadDuelMinigame = true;
        }
        DragonMood.isMinigame = true;
        DataStorage.dragonEnergy -= 5;
        DatabaseManager.updateDragonVariables = true;

    }
    public void ClickContinueToDuelInfoPanel()
    {
        duelMinigameInfoPanel.SetActive(true);
        duelMinigameSelectedPanel.SetActive(false);

        // With fewer than five similar-stage dragons, both generators are requested. The opponent
        // manager runs them on its next Update.
        if (DataStorage.dragonLevel >= 5 && DataStorage.dragonsSimilarStageDatabaseID.Count <5)
        {
            MinigameOpponentManager.generateTemporalFakeOpponents = true;
            MinigameOpponentManager.generateInfoForDuelOpponent = true;
        }

        // Cleared and rebuilt so that entry i of the damage list lines up with the UI element at
        // index i.
        DataStorage.dragonAvailableDuelMovesDamage.Clear();
        for(int i=0; i< duelMovesGO.Length; i++)
        {
            duelMovesGO[i].SetActive(false);
        }
        Debug.Log("DuelInfo moves "+ DataStorage.dragonAvailableDuelMoves.Count);
        // Each UI array must be at least as long as dragonAvailableDuelMoves, because move i uses
        // element i of each one.
        for(int i=0; i<DataStorage.dragonAvailableDuelMoves.Count; i++)
        {
            duelMovesGO[i].SetActive(true);
            duelMoveName[i].text = DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Name;
            // Damage is the base damage plus a tenth of powerExp, truncated. For example, base 20
            // with powerExp 45 gives 24.5, which becomes 24.
            DataStorage.dragonAvailableDuelMovesDamage.Add((int)(DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].BaseDamage + (DataStorage.powerExp/10.0f)));
            // Moves above the dragon's level are still listed but show dashes and the lock overlay
            // instead of their numbers.
            if (DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Level <= DataStorage.dragonLevel)
            {
                duelMoveDamage[i].text = "dmg : " + DataStorage.dragonAvailableDuelMovesDamage[i].ToString();
                duelMoveAccuracy[i].text = "acc : " + DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Accuracy.ToString() + "%";
                duelMoveLockedPanel[i].SetActive(false);
            }
            else
            {
                duelMoveDamage[i].text = "dmg - ";
                duelMoveAccuracy[i].text = "acc - ";
                duelMoveLockedPanel[i].SetActive(true);
            }
            
            // The sprite path is built from the move's Element, for example "UI/Sprites/Elements/"
            // + Element + "ElementIcon".
            duelElementImage[i].sprite = Resources.Load<Sprite>("UI/Sprites/Elements/" + DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Element + "ElementIcon");
        }
    }

    public void ClickCloseButton()
    {
        errorLoadingOpponentsPanel.SetActive(false);
        selectedMinigamePanel.SetActive(false);
        duelMinigameInfoPanel.SetActive(false);
        duelMinigameSelectedPanel.SetActive(false);
		
    }

    /// <summary>
    /// Asks the manager to fill the lineup, then checks the result one second later.
    /// ValidateDragonsInfo calls back here while any name is empty, so the loop repeats once per
    /// second until the lineup is complete.
    /// </summary>
    void GetRandomDragonsToPlay()
    {
        Debug.Log("GET RANDOM OPPONENTS");
        minigameOpponentsManager.VerifyDragonsInfoForMinigames();
        // Invoke finds the method by its string name, so renaming ValidateDragonsInfo stops the
        // loop without a compile error.
        Invoke("ValidateDragonsInfo", 1.0f);
    }
    void ValidateDragonsInfo()
    {
        errorLoadingOpponentsPanel.SetActive(false);
        Debug.Log("Verifying all data for minigame");
        //check if something is empty
        int quant =0;
        for(int i=0; i<6; i++)
        {
		   if(DataStorage.dragonsForMinigamesNames[i] == string.Empty)
		   {
			   Debug.Log("NAMES ARE EMPTY GetRandomDragonsToPlay");
			   GetRandomDragonsToPlay();
		       return;
		   }
		   quant++;
	    }
		Debug.LogWarning("AMOUNT "+ quant);
		// quant reaches 6 only when no name was empty, because an empty name returns early.
		if(quant == 6)
        {
		   GameIsReadyToLoad();
        }
    }
}
