/*
 * Rolls a new dragon's starting stats. GenerateAttributes spreads up to twelve points over four
 * skills, draws the duel move list, then hands off to GetMaxSkillValue. That method picks one of
 * the highest skills at random and raises it by one, derives nature and dragon type from it, fills
 * levels, experience and vital stats in DataStorage, and finally asks GenerateDragonColors for a
 * color combination. The point pool and both id lists are used up by a run and are not reset in
 * this class.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenerateDragonAttributes : MonoBehaviour {

	public GenerateDragonColors dragonColorGenerator;

	/// <summary>
	/// Reused: first as a position in maxSkillCandidateIds, then as the winning skill index.
	/// </summary>
	private int randomID;
	/// <summary>
	/// Highest skill value before the bonus point is added.
	/// </summary>
	private int max;

	private int[] skillsValues = new int[4]; //INDEXES -> SWIM = 3, RUN = 2, POWER = 1 , FLY = 0

	private int skillPointsLeft = 12;
	private List<int> skillsIds = new List<int>{0, 1, 2, 3};
	private List<int> maxSkillCandidateIds = new List<int>{0, 1, 2, 3};

	public void GenerateAttributes(){
		int _value;
		int _id;

		for(int i = 0; i < 4; i++){
			// Draws 0 to the points left, caps it at 4, and assigns it to a random unset skill.
			// For example, draws of 9, 2, 6 and 1 give 4, 2, 4 and 1, leaving 1 point.
			_value = Random.Range(0, skillPointsLeft + 1);
			_id = Random.Range(0, skillsIds.Count);

			if(_value > 4){
				_value = 4;
			}

			skillsValues[skillsIds[_id]] = _value;
			skillsIds.RemoveAt(_id);

			skillPointsLeft = skillPointsLeft - _value;
		}

		max = Mathf.Max(skillsValues[0], skillsValues[1], skillsValues[2], skillsValues[3]);

		// Every winning branch of GetMaxSkillValue overwrites this type.
		DataStorage.dragonType = 0;
		DataStorage.miniGameStage = 1;
		DataStorage.displayDragonLoseHeart = false;

		GetDragonDuelMoves();

		GetMaxSkillValue();
	}

	private void GetDragonDuelMoves(){
		string _level2Moves = "2,5,9,10,12";
		string _level3Moves = "3,6,7,8,11,13,14,15,16,17,18";

		DataStorage.dragonAvailableDuelMoves.Clear();
		DataStorage.dragonAvailableDuelMovesSTR = string.Empty;

		// Moves 0 and 1 are always given.
		DataStorage.dragonAvailableDuelMoves.Add(0);
		DataStorage.dragonAvailableDuelMoves.Add(1);

		string[] _level2MovesList = _level2Moves.Split(',');
		for(int i = 0; i < _level2MovesList.Length; i++){
			// Random.Range(0,101) yields 0 to 100, so each level-2 move passes on 91 of 101
			// values, each level-3 move on 36, and move 19 on 26.
			if(Random.Range(0,101) >= 10){
				DataStorage.dragonAvailableDuelMoves.Add(int.Parse(_level2MovesList[i]));
			}
		}

		string[] _level3MovesList = _level3Moves.Split(',');
		for(int i = 0; i < _level3MovesList.Length; i++){
			if(Random.Range(0,101) >= 65){
				DataStorage.dragonAvailableDuelMoves.Add(int.Parse(_level3MovesList[i]));
			}
		}

		if(Random.Range(0,101) >= 75){
			DataStorage.dragonAvailableDuelMoves.Add(19);
		}

		for(int i = 0; i < DataStorage.dragonAvailableDuelMoves.Count; i++){
			// The stored string keeps a trailing comma, e.g. "0,1,2,5,".
			DataStorage.dragonAvailableDuelMovesSTR += DataStorage.dragonAvailableDuelMoves[i].ToString() + ",";
		}
	}

	private void GetMaxSkillValue(){
		randomID = Random.Range(0, maxSkillCandidateIds.Count);

		// A candidate below max is dropped and the draw repeats. At least one skill equals max, so
		// the recursion ends on one of the tied skills.
		if(skillsValues[maxSkillCandidateIds[randomID]] == max){
			randomID = maxSkillCandidateIds[randomID];
			skillsValues[randomID] = skillsValues[randomID] + 1;

			// Fly gives nature 0 and a random type 0 to 2, power gives nature 0 and type 0, run
			// gives nature 1 and type 2, and swim gives nature 1 and type 1.
			if(randomID == 0){
				DataStorage.nature = 0;
				DataStorage.dragonType = Random.Range(0, 3);
			}
			else if(randomID == 1){
				DataStorage.nature = 0;
				DataStorage.dragonType = 0;
			}
			else if(randomID == 2){
				DataStorage.nature = 1;
				DataStorage.dragonType = 2;
			}
			else if(randomID == 3){
				DataStorage.nature = 1;
				DataStorage.dragonType = 1;
			}

			DataStorage.flyLevel = skillsValues[0];
			// A level-0 skill starts at zero experience; other levels take the experience returned
			// for that skill index.
			if(DataStorage.flyLevel == 0){
				DataStorage.flyExp = 0;
			}
			else{
				DataStorage.flyExp = DataStorage.GetExpFromPreviousLevels(0);
			}

			DataStorage.powerLevel = skillsValues[1];
			if(DataStorage.powerLevel == 0){
				DataStorage.powerExp = 0;
			}
			else{
				DataStorage.powerExp = DataStorage.GetExpFromPreviousLevels(1);
			}

			DataStorage.runLevel = skillsValues[2];
			if(DataStorage.runLevel == 0){
				DataStorage.runExp = 0;
			}
			else{
				DataStorage.runExp = DataStorage.GetExpFromPreviousLevels(2);
			}

			DataStorage.swimLevel = skillsValues[3];
			if(DataStorage.swimLevel == 0){
				DataStorage.swimExp = 0;
			}
			else{
				DataStorage.swimExp = DataStorage.GetExpFromPreviousLevels(3);
			}

			if(DataStorage.nature == 0){
				DataStorage.dragonHealth = 20;
				DataStorage.dragonStamina = 10;
			}
			else{
				DataStorage.dragonHealth = 10;
				DataStorage.dragonStamina = 20;
			}

			DataStorage.dragonLives = 3;
			DataStorage.dragonStage = 0;
			DataStorage.dragonLevel = 1;

			DataStorage.totalExp = DataStorage.flyExp + DataStorage.powerExp + DataStorage.runExp + DataStorage.swimExp;

			DataStorage.dragonFavoriteFood = Random.Range(0,9);

			DataStorage.dragonHunger = 100;
			DataStorage.dragonEnergy = 100;

			// Gender follows the current minute: even gives 0 and odd gives 1.
			int _minutes = int.Parse(System.DateTime.Now.ToString("mm"));
			if(_minutes % 2 == 0){
				DataStorage.dragonGender = 0;
			}
			else{
				DataStorage.dragonGender = 1;
			}

			DataStorage.skillsLevelUpAmount = 0;
			DataStorage.forceSkillsLevelUpAmount = 0;
			DataStorage.speedSkillsLevelUpAmount = 0;

			dragonColorGenerator.GenerateRandomCombination();
		}
		else{
			maxSkillCandidateIds.RemoveAt(randomID);
			GetMaxSkillValue();
		}
	}
}
