/*
 * Builds the six-slot opponent lineup that the minigames read from DataStorage, with slot 2 always
 * holding the player's own dragon. Other scripts set the static request flags, and Update runs the
 * matching generator once. VerifyDragonsInfoForMinigames draws five distinct real dragons from
 * DataStorage.dragonsSimilarStageDatabaseID and copies their parallel stat arrays through
 * SetDragonsInfo. When names are missing or fewer than five other dragons exist, it falls back to
 * generated opponents whose names, colours and stats are randomised around the player's own
 * values. Duel setup either fills slot 0 from the same data or randomises the opponent's duel
 * stats and moves, then reports completion through DatabaseManager flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MinigameOpponentManager : MonoBehaviour
{
    /// <summary>
    /// Request flag polled by Update. Setting it from any script makes the next frame generate fake
    /// opponents for slots 0, 1, 3, 4 and 5.
    /// </summary>
    public static bool generateTemporalFakeOpponents;
    /// <summary>
    /// Request flag polled by Update. The next frame randomises the duel opponent's health, power
    /// and run points and its list of moves.
    /// </summary>
    public static bool generateInfoForDuelOpponent;

	/// <summary>
	/// Working pool of candidate IDs with the player's ID filtered out. Drawn entries are removed,
	/// so no dragon fills two slots in one lineup.
	/// </summary>
	public List<int> availableDragonsForDuelID = new List<int>();
	/// <summary>
	/// Pool of fallback names. GetRandomNames refills it on every fake generation and then consumes
	/// it by removal.
	/// </summary>
	public List<string> randomDragonNames = new List<string>();
	public int[] matIndex = new int[6];
	/// <summary>
	/// Scratch values for GenerateRandomCombination. Each call overwrites all eight before
	/// formatting them, so nothing carries over from one opponent to the next.
	/// </summary>
	private int firstMatIndex,secondMatIndex,thirdMatIndex,fourthMatIndex;
	private int firstMatColor,secondMatColor,thirdMatColor,fourthMatColor;

    void Start()
    {
		LoadMinigamesOpponentsDragons();
    }

    /// <summary>
    /// Each handler clears its own flag, so one request is served once, unless something sets the
    /// flag again.
    /// </summary>
    void Update()
    {
        if (generateTemporalFakeOpponents)
        {
            GenerateTemporalFakeOpponents();
        }
        if (generateInfoForDuelOpponent)
        {
            GenerateInfoForDuelOpponent();
        }
    }

    /// <summary>
    /// Asks DatabaseManager to load all dragons only when both DataStorage.miniGameStage and
    /// DataStorage.dragonStage are above zero. Otherwise Start requests nothing.
    /// </summary>
    private void LoadMinigamesOpponentsDragons() {
		Debug.Log("Load OPPONENTS");
		if(DataStorage.miniGameStage > 0 && DataStorage.dragonStage >0)
		{
			DatabaseManager.loadAllDragonsInfo = true;
		}
	}

    private void GenerateTemporalFakeOpponents()
    {
		// Cleared first so Update does not repeat the work next frame.
		// VerifyDragonsInfoForMinigames also calls this method directly.
		generateTemporalFakeOpponents = false;
		DatabaseManager.forceToLoadOpponents = true;
		Debug.Log("GENERATE FROM SCRATCH ");
		// The player slot is filled first, then names for the other five slots, then colours and
		// stats per slot. Index 2 is skipped everywhere because it belongs to the player.
		SetPlayerDragonInfoForMinigames();
        GetRandomNames();
		for(int i =0; i< 6; i++)
		{
            if (i != 2)
            {
                GenerateRandomCombination(i);
                GenerateRandomAttributes(i);
            }
		}
	}

    /// <summary>
    /// Chooses real race opponents, or falls back to fakes. A single empty name among the six
    /// slots, or fewer than five dragons besides the player, sends it to
    /// GenerateTemporalFakeOpponents and returns early. Otherwise it builds a pool without the
    /// player, draws five IDs into slots 0, 1, 3, 4 and 5, and copies their rows through
    /// SetDragonsInfo.
    /// </summary>
    public void VerifyDragonsInfoForMinigames()
    {
		Debug.Log("VerifyDragonsInfoForMinigames : amount "+DataStorage.dragonsSimilarStageDatabaseID.Count);

		//check if something is empty
		for(int i=0; i<6; i++)
        {
		   // The names checked here come from the previous fill. A slot that SetDragonsInfo left
		   // empty on one pass therefore triggers fakes when MinigamesPanel's polling calls this
		   // again.
		   if(DataStorage.dragonsForMinigamesNames[i] == string.Empty)
		   {
			   Debug.Log("NAMES ARE EMPTY GetRandomDragonsToPlay");		   
			   GenerateTemporalFakeOpponents();
			   Debug.LogError ("Not enought dragons to play. GENERATE FAKES");

		       return;
		   }
	    }

		//FIVE OTHER DRAGONS ARE DRAWN, THE PLAYER'S OWN NOT AMONG THEM
		if(DataStorage.dragonsSimilarStageDatabaseID.FindAll(id => id != DataStorage.userID).Count < 5)
		{
			GenerateTemporalFakeOpponents();
			Debug.LogError ("Not enought dragons to play. GENERATE FAKES");
			return;
		}



		availableDragonsForDuelID.Clear();
		for(int i=0; i<DataStorage.dragonsSimilarStageDatabaseID.Count; i++)
        {
	       if(DataStorage.userID !=DataStorage.dragonsSimilarStageDatabaseID[i])
           {
		       availableDragonsForDuelID.Add(DataStorage.dragonsSimilarStageDatabaseID[i]);
		   }

		}

        int randomIndex;
		for(int i =0; i< 6; i++)
		{
            if (i != 2)
            {
                // With int arguments the upper bound is excluded, so the index is always within
                // the pool. With a pool of six, the first draw takes 0 to 5 and the next takes 0
                // to 4.
                randomIndex = UnityEngine.Random.Range(0, availableDragonsForDuelID.Count);
                DataStorage.dragonsForMinigamesDatabaseID[i] = availableDragonsForDuelID[randomIndex];
                availableDragonsForDuelID.RemoveAt(randomIndex);
            }		
		}

		// Slot 2 must hold the user ID before SetDragonsInfo matches rows, because that method
		// skips slot 2.
		DataStorage.dragonsForMinigamesDatabaseID[2] = DataStorage.userID;
		SetDragonsInfo();
    }

	/// <summary>
	/// Fills only duel slot 0 and the player's slot 2. With fewer than five similar-stage IDs it
	/// requests a full load and returns without choosing anyone. Only one ID is drawn, so the pool
	/// is not reduced.
	/// </summary>
	public void GetRandomDragonForDuel()
    {
		Debug.Log("GET RANDOM DRAGONS");
		if(DataStorage.dragonsSimilarStageDatabaseID.Count <5)
		{
			Debug.LogError("Error, dragons for minigames not ready");
			DatabaseManager.loadAllDragonsInfo = true;
			return;
		}

		availableDragonsForDuelID.Clear();
		for(int i=0; i<DataStorage.dragonsSimilarStageDatabaseID.Count; i++)
        {
	       if(DataStorage.userID !=DataStorage.dragonsSimilarStageDatabaseID[i])
           {
		       availableDragonsForDuelID.Add(DataStorage.dragonsSimilarStageDatabaseID[i]);
		   }
		}

        int randomIndex;
		randomIndex = UnityEngine.Random.Range(0,availableDragonsForDuelID.Count);
		DataStorage.dragonsForMinigamesDatabaseID[0] = availableDragonsForDuelID[randomIndex];

		DataStorage.dragonsForMinigamesDatabaseID[2] = DataStorage.userID;
		SetPlayerDragonInfoForMinigames();

		Debug.Log("ID PARA MINI JUEGO de duelo "+DataStorage.dragonsForMinigamesDatabaseID[0]);

		// Every dragonsSimilarStage array must be aligned by index with
		// dragonsSimilarStageDatabaseID. If the same ID appears twice, the last match wins.
		for(int i=0; i<DataStorage.dragonsSimilarStageDatabaseID.Count; i++)
		{
			if(DataStorage.dragonsForMinigamesDatabaseID[0] == DataStorage.dragonsSimilarStageDatabaseID[i])
			{
				Debug.Log("ID ENCONTRADO "+DataStorage.dragonsForMinigamesDatabaseID[0]+" "+ DataStorage.dragonsSimilarStageNames[i]);

				DataStorage.dragonsForMinigamesNames[0] = DataStorage.dragonsSimilarStageNames[i];
				DataStorage.dragonsForMinigamesLevel[0] = DataStorage.dragonsSimilarStageLevel[i];
				DataStorage.dragonsForMinigamesStamina[0] = DataStorage.dragonsSimilarStageStamina[i];
				DataStorage.dragonsForMinigamesRunLevel[0] = DataStorage.dragonsSimilarStageRunLevel[i];
				DataStorage.dragonsForMinigamesFlyLevel[0] = DataStorage.dragonsSimilarStageFlyLevel[i];
				DataStorage.dragonsForMinigamesSwimLevel[0] = DataStorage.dragonsSimilarStageSwimLevel[i];

				DataStorage.firstsMatColorForMinigames[0] = DataStorage.dragonsSimilarStageFirstMatColor[i];
				DataStorage.secondsMatColorForMinigames[0] = DataStorage.dragonsSimilarStageSecondMatColor[i];
				DataStorage.thirdsMatColorForMinigames[0] = DataStorage.dragonsSimilarStageThirdMatColor[i];
				DataStorage.fourthsMatColorForMinigames[0] = DataStorage.dragonsSimilarStageFourthMatColor[i];

				DataStorage.eyesMaterialIndexForMinigames[0] = DataStorage.dragonsSimilarStageEyesMaterialIndex[i];
				DataStorage.dragonsForMinigamesDragonType[0] = DataStorage.dragonsSimilarStageDragonType[i];
				DataStorage.dragonsForMinigamesTotalExp[0] = DataStorage.dragonsSimilarStageTotalExp[i];
			}
		}
		// Requests the duel opponent load. MinigamesPanel.Update reacts later when
		// dragonForDuelsuccessfulyLoaded is set.
		DatabaseManager.loadDragonForDuelMinigame = true;
    }

	/// <summary>
	/// Resets all six slots (names empty, numbers zero, colour strings "0") and then refills them.
	/// A slot whose ID matches no row keeps an empty name, which ValidateDragonsInfo treats as not
	/// ready and retries.
	/// </summary>
	public void SetDragonsInfo()
    {
		for(int i=0; i <6; i++)
        {
			DataStorage.dragonsForMinigamesNames[i] = string.Empty;
			DataStorage.dragonsForMinigamesLevel[i] = 0;
			DataStorage.dragonsForMinigamesStamina[i] = 0;
			DataStorage.dragonsForMinigamesRunLevel[i] = 0;
			DataStorage.dragonsForMinigamesFlyLevel[i] = 0;
			DataStorage.dragonsForMinigamesSwimLevel[i] = 0;

			DataStorage.firstsMatColorForMinigames[i] = "0";
			DataStorage.secondsMatColorForMinigames[i] ="0";
			DataStorage.thirdsMatColorForMinigames[i] = "0";
			DataStorage.fourthsMatColorForMinigames[i] = "0";

			DataStorage.eyesMaterialIndexForMinigames[i] = 0;
			DataStorage.dragonsForMinigamesTotalExp[i] = 0;
		}

		SetPlayerDragonInfoForMinigames();

		// Rows form the outer loop and slots the inner one, so N rows cost 6N comparisons.
		// Skipping slot 2 keeps the player's data even if userID appears among the rows.
		for(int i=0; i< DataStorage.dragonsSimilarStageDatabaseID.Count; i++)
        {
			for(int j=0; j<6; j++)
            {
                if (j != 2) { 
					if(DataStorage.dragonsForMinigamesDatabaseID[j] == DataStorage.dragonsSimilarStageDatabaseID[i])
                   {
				      DataStorage.dragonsForMinigamesNames[j] = DataStorage.dragonsSimilarStageNames[i]; 
				      DataStorage.dragonsForMinigamesLevel[j] = DataStorage.dragonsSimilarStageLevel[i];
				      DataStorage.dragonsForMinigamesStamina[j] = DataStorage.dragonsSimilarStageStamina[i];
				      DataStorage.dragonsForMinigamesRunLevel[j] = DataStorage.dragonsSimilarStageRunLevel[i];
				      DataStorage.dragonsForMinigamesFlyLevel[j] = DataStorage.dragonsSimilarStageFlyLevel[i];
				      DataStorage.dragonsForMinigamesSwimLevel[j] = DataStorage.dragonsSimilarStageSwimLevel[i];

				      DataStorage.firstsMatColorForMinigames[j] = DataStorage.dragonsSimilarStageFirstMatColor[i];
				      DataStorage.secondsMatColorForMinigames[j] = DataStorage.dragonsSimilarStageSecondMatColor[i];
				      DataStorage.thirdsMatColorForMinigames[j] = DataStorage.dragonsSimilarStageThirdMatColor[i];
				      DataStorage.fourthsMatColorForMinigames[j] = DataStorage.dragonsSimilarStageFourthMatColor[i];

				      DataStorage.eyesMaterialIndexForMinigames[j] = DataStorage.dragonsSimilarStageEyesMaterialIndex[i];
				      DataStorage.dragonsForMinigamesDragonType[j] = DataStorage.dragonsSimilarStageDragonType[i];
				      DataStorage.dragonsForMinigamesTotalExp[j] = DataStorage.dragonsSimilarStageTotalExp[i];
					}
				}

            }

        }

    }

	/// <summary>
	/// Copies the player's single-dragon values from DataStorage into slot 2. Every lineup path
	/// calls this so the player's slot is current.
	/// </summary>
	public void SetPlayerDragonInfoForMinigames()
    {
	   DataStorage.dragonsForMinigamesDatabaseID[2] = DataStorage.userID;
	   DataStorage.dragonsForMinigamesNames[2] = DataStorage.dragonName;
	   DataStorage.dragonsForMinigamesLevel[2] = DataStorage.dragonLevel;
	   DataStorage.dragonsForMinigamesStamina[2] = DataStorage.dragonStamina;
	   DataStorage.dragonsForMinigamesRunLevel[2] = DataStorage.runLevel;
	   DataStorage.dragonsForMinigamesFlyLevel[2] = DataStorage.flyLevel;
	   DataStorage.dragonsForMinigamesSwimLevel[2] = DataStorage.swimLevel;
	   DataStorage.dragonsForMinigamesDragonType[2] = DataStorage.dragonType;

	   DataStorage.firstsMatColorForMinigames[2] = DataStorage.firstMatColor; 
	   DataStorage.secondsMatColorForMinigames[2] = DataStorage.secondMatColor;
	   DataStorage.thirdsMatColorForMinigames[2] = DataStorage.thirdMatColor;
	   DataStorage.fourthsMatColorForMinigames[2] = DataStorage.fourthMatColor;

	   DataStorage.eyesMaterialIndexForMinigames[2] = DataStorage.dragonEyeMaterialIndex;
	   DataStorage.dragonsForMinigamesTotalExp[2] = DataStorage.totalExp;
    }

	/// <summary>
	/// Replaces the local pool with the contents of DataStorage.availableDragonsForDuelID,
	/// discarding anything left over from earlier draws.
	/// </summary>
	public void CancelLoadingDragonsForMinigame()
    {
		availableDragonsForDuelID.Clear();
		for(int i=0; i< DataStorage.availableDragonsForDuelID.Count; i++)
        {
			availableDragonsForDuelID.Add(DataStorage.availableDragonsForDuelID[i]);
        }
    }

	private void GetRandomNames()
    {
		// Cleared first because earlier draws removed entries. Refilling restores all 37 names on
		// each call.
		randomDragonNames.Clear();
		randomDragonNames.Add ("Strathclyde");
		randomDragonNames.Add ("Mayberry");
		randomDragonNames.Add ("youdaman");
		randomDragonNames.Add ("Caeruleus");
		randomDragonNames.Add ("Ghostmane");
		randomDragonNames.Add ("Arbato");
		randomDragonNames.Add ("Demodex");
		randomDragonNames.Add ("Performante");
		randomDragonNames.Add ("Redlemon");
		randomDragonNames.Add ("Atlayo");
		randomDragonNames.Add ("Kemeace");
		randomDragonNames.Add ("Foxtrot");
		randomDragonNames.Add ("Blake");
		randomDragonNames.Add ("Orion");
		randomDragonNames.Add ("Alfa");
		randomDragonNames.Add ("Beta");
		randomDragonNames.Add ("Gama");
		randomDragonNames.Add ("Maar");
		randomDragonNames.Add ("Mayar");
		randomDragonNames.Add ("Iluatar");
		randomDragonNames.Add ("Valar Aule");
		randomDragonNames.Add ("Aule");
		randomDragonNames.Add ("Revero");
		randomDragonNames.Add ("Chiron");
		randomDragonNames.Add ("Karma");
		randomDragonNames.Add ("Avitia");
		randomDragonNames.Add ("Brissa");
		randomDragonNames.Add ("Ivar");
		randomDragonNames.Add ("Gnir");
		randomDragonNames.Add ("Loth");
		randomDragonNames.Add ("Graun");
		randomDragonNames.Add ("Celsio");
		randomDragonNames.Add ("Creto");
		randomDragonNames.Add ("Carent");
		randomDragonNames.Add ("Ketill");
		randomDragonNames.Add ("Katte");
		randomDragonNames.Add ("Eyvind");

		int randomNmbr;
		// Five draws without replacement from 37 names, so the five fake opponents always get
		// different names. The first index is drawn from 0 to 36, the next from 0 to 35, and so
		// on.
		for(int i =0;i<6;i++)
		{
            if (i != 2)
            {
                randomNmbr = UnityEngine.Random.Range(0, randomDragonNames.Count);
                DataStorage.dragonsForMinigamesNames[i] = randomDragonNames[randomNmbr];
                randomDragonNames.RemoveAt(randomNmbr);
            }
		}
    }

	/// <summary>
	/// Writes four "colour_index" strings and an eye index into slot id. For example, colour 5 with
	/// index 3 gives "5_3", and colour 8 gives "8_0".
	/// </summary>
	private void GenerateRandomCombination(int id)
    {
		// The first colour is drawn from 0 to 11, while the other three are drawn from 0 to 8.
		// Colour 0 or 8 pins the index to 0; any other colour gets an index from 0 to 8.
		firstMatColor = UnityEngine.Random.Range (0,12);
		if(firstMatColor == 0 || firstMatColor == 8)
        {
			firstMatIndex = 0;
        }
        else
        {
			firstMatIndex = UnityEngine.Random.Range (0,9);
        }

		secondMatColor = UnityEngine.Random.Range (0,9);
		if(secondMatColor == 0 || secondMatColor == 8)
        {
			secondMatIndex = 0;
        }
        else
        {
			secondMatIndex = UnityEngine.Random.Range (0,9);
        }

	    thirdMatColor = UnityEngine.Random.Range (0,9);
		if(thirdMatColor == 0 || thirdMatColor == 8)
        {
			thirdMatIndex = 0;
        }
        else
        {
			thirdMatIndex = UnityEngine.Random.Range (0,9);
        }

		fourthMatColor = UnityEngine.Random.Range (0,9);
		if(fourthMatColor == 0 || fourthMatColor == 8)
        {
			fourthMatIndex = 0;
        }
        else
        {
			fourthMatIndex = UnityEngine.Random.Range (0,9);
        }

		// The eye material index is drawn from 0 to 23.
		DataStorage.eyesMaterialIndexForMinigames[id] = UnityEngine.Random.Range (0,24);

		DataStorage.firstsMatColorForMinigames[id] = firstMatColor.ToString()+"_"+ firstMatIndex.ToString();
		DataStorage.secondsMatColorForMinigames[id] = secondMatColor.ToString()+"_"+ secondMatIndex.ToString();
		DataStorage.thirdsMatColorForMinigames[id] = thirdMatColor.ToString()+"_"+ thirdMatIndex.ToString();
		DataStorage.fourthsMatColorForMinigames[id] = fourthMatColor.ToString()+"_"+ fourthMatIndex.ToString();
	}

	/// <summary>
	/// Fills the stats for one fake slot and sets its ID to -150 instead of a database ID. Levels
	/// follow miniGameStage; the other stats are spread around the player's own values and clamped
	/// from below.
	/// </summary>
	private void GenerateRandomAttributes(int id)
    {
		//Dragon Level
		DataStorage.dragonsForMinigamesDatabaseID[id] = -150;
		// Upper bounds are exclusive. Stage 1 gives levels 1 to 4, stage 4 gives 15 to 24, and
		// stage 6 gives 35 up to the player's level plus 9. Any other stage value leaves the
		// slot's level unchanged.
		if(DataStorage.miniGameStage == 1)
        {
			DataStorage.dragonsForMinigamesLevel[id] = UnityEngine.Random.Range(1,5);
        }
        else if(DataStorage.miniGameStage == 2)
        {
			DataStorage.dragonsForMinigamesLevel[id] = UnityEngine.Random.Range(5,10);
		}
        else if(DataStorage.miniGameStage == 3)
        {
			DataStorage.dragonsForMinigamesLevel[id] = UnityEngine.Random.Range(10,15);
		}
        else if(DataStorage.miniGameStage == 4)
        {
			DataStorage.dragonsForMinigamesLevel[id] = UnityEngine.Random.Range(15,25);
		}
        else if(DataStorage.miniGameStage == 5)
        {
			DataStorage.dragonsForMinigamesLevel[id] = UnityEngine.Random.Range(25,35);
		}
        else if(DataStorage.miniGameStage == 6)
        {
			DataStorage.dragonsForMinigamesLevel[id] = UnityEngine.Random.Range(35,DataStorage.dragonLevel +10);
		}

		//Dragon Stamina
		DataStorage.dragonsForMinigamesStamina[id] = UnityEngine.Random.Range((DataStorage.dragonStamina - Mathf.RoundToInt((DataStorage.dragonStamina/10))) ,DataStorage.dragonStamina + Mathf.RoundToInt((DataStorage.dragonStamina/75)) );
		// With a player stamina of 100, the draw runs from 100 - 10 = 90 up to 100 + round(100/75)
		// = 101. Any result of 30 or less is raised to 35.
		if(DataStorage.dragonsForMinigamesStamina[id] <=30)
        {
			DataStorage.dragonsForMinigamesStamina[id] =35;
        }


		//Run level
		DataStorage.dragonsForMinigamesRunLevel[id] = UnityEngine.Random.Range((DataStorage.runLevel -3) ,DataStorage.runLevel + 5 );
		// With runLevel 10 the draw covers 7 to 14. With runLevel 2 it covers -1 to 6, and every
		// value of 2 or below becomes 3. The fly and swim levels below follow the same rule.
		if(DataStorage.dragonsForMinigamesRunLevel[id] <=2)
		{
			DataStorage.dragonsForMinigamesRunLevel[id] =3;
		}

		//Fly level
		DataStorage.dragonsForMinigamesFlyLevel[id] = UnityEngine.Random.Range((DataStorage.flyLevel -3) ,DataStorage.flyLevel + 5 );
		if(DataStorage.dragonsForMinigamesFlyLevel[id] <=2)
		{
			DataStorage.dragonsForMinigamesFlyLevel[id] =3;
		}

		//Swim Level
		DataStorage.dragonsForMinigamesSwimLevel[id] = UnityEngine.Random.Range((DataStorage.swimLevel -3) ,DataStorage.swimLevel + 5);
		if(DataStorage.dragonsForMinigamesSwimLevel[id] <=2)
		{
			DataStorage.dragonsForMinigamesSwimLevel[id] =3;
		}

        // Dragon type is drawn from 0 to 2.
        DataStorage.dragonsForMinigamesDragonType[id] = UnityEngine.Random.Range(0,3);
        DataStorage.dragonsForMinigamesTotalExp[id] = UnityEngine.Random.Range((DataStorage.totalExp -Mathf.RoundToInt((DataStorage.totalExp/10))),DataStorage.totalExp  + Mathf.RoundToInt((DataStorage.totalExp/75)));
        // With totalExp 1000 the draw covers 900 to 1012. A result below 50 is raised to 50.
        if(DataStorage.dragonsForMinigamesTotalExp[id] < 50)
        {
            DataStorage.dragonsForMinigamesTotalExp[id] = 50;
        }

	}

    /// <summary>
    /// Randomises the duel opponent's stats around the player's own values, using the same spread
    /// as GenerateRandomAttributes. It then signals MinigamesPanel that the duel opponent is ready.
    /// </summary>
    private void GenerateInfoForDuelOpponent()
    {
        Debug.Log("Generate Random Duel Moves");
        generateInfoForDuelOpponent = false;

        // With dragonHealth 200, the draw starts at 200 - 20 = 180 and tops out near 200 +
        // round(200/75) = 203.
        DataStorage.opponentDragonHealthPoints = UnityEngine.Random.Range((DataStorage.dragonHealth - Mathf.RoundToInt((DataStorage.dragonHealth / 10))), DataStorage.dragonHealth + Mathf.RoundToInt((DataStorage.dragonHealth / 75)));
        DataStorage.opponentDragonPowerPoints = UnityEngine.Random.Range((DataStorage.powerExp - Mathf.RoundToInt((DataStorage.powerExp / 10))), DataStorage.powerExp + Mathf.RoundToInt((DataStorage.powerExp / 75)));
        DataStorage.opponentDragonRunPoints = UnityEngine.Random.Range((DataStorage.runExp - Mathf.RoundToInt((DataStorage.runExp / 10))), DataStorage.runExp + Mathf.RoundToInt((DataStorage.runExp / 75)));

        for (int i = 0; i < 20; i++)
        {
            // Values 36 to 100 pass, which is 65 of 101 outcomes, so each of the 20 move indices
            // is kept with about 64% chance. Indices are appended; this method does not clear the
            // list.
            if(UnityEngine.Random.Range(0,101) >35)
            {
                DataStorage.opponentDragonForDuelAvailableDuelMoves.Add(i);
            }
        }

        // MinigamesPanel.Update consumes this flag and enables the duel button if the player has
        // at least 5 energy.
        DatabaseManager.dragonForDuelsuccessfulyLoaded = true;
    }
}
