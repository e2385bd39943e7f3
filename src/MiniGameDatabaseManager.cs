/*
 * Sends race minigame results and record times to the server as form posts. Update polls four
 * public flags and, for each one set, starts the matching coroutine, which clears its flag first
 * so it runs once per request. Each coroutine builds a payload that starts with the digit counts
 * of its fields, followed by nine slots: slot 4 holds the field values joined together, and the
 * other eight each hold one random entry of DatabaseManager.glyphs. CreateRandomKeyBasedOnTime
 * fills the shared codedHour and codedMinute fields, so it must run before the form's randomKey is
 * built. Only SaveGlobalGameTime reads the server reply, and it only logs it.
 */
using UnityEngine;
using System.Collections;

public class MiniGameDatabaseManager : MonoBehaviour {

	public RaceMinigame minigameScript;

	/// <summary>
	/// Setting any of these flags requests one send on the next Update; the coroutine resets it.
	/// </summary>
	[HideInInspector]
	public bool saveMinigameResults;
	[HideInInspector]
	public bool saveUserMinigameResults;
	[HideInInspector]
	public bool savePersonalGameTime;
	[HideInInspector]
	public bool saveGlobalGameTime;

	/// <summary>
	/// Written by CreateRandomKeyBasedOnTime and read right after by the coroutine that called it,
	/// so they hold only the latest call's values.
	/// </summary>
	string codedHour = string.Empty;
	string codedMinute = string.Empty;

	/// <summary>
	/// If several flags are set in one frame, several coroutines start in that frame.
	/// </summary>
	void Update (){
		if(saveMinigameResults){
			StartCoroutine(SaveMinigameResults());
		}
		if(saveUserMinigameResults){
			StartCoroutine(SaveUserMinigameResults());
		}
		if(savePersonalGameTime){
			StartCoroutine(SavePersonalGameTime());
		}
		if(saveGlobalGameTime){
			StartCoroutine(SaveGlobalGameTime());
		}
	}

	public IEnumerator SaveMinigameResults() {
		// Cleared first so the next Update does not start a second copy.
		saveMinigameResults = false;

		string[] sendData = new string[6];
		for(int i = 0; i < 6; i++){
			// Length prefix per dragon, so the receiver can split the joined digits; e.g. ID 12,
			// minigame 3, place 1, coins 105, crystals 7 gives "21131". The arrays need at least
			// six entries.
			sendData[i] = DataStorage.dragonsForMinigamesDatabaseID[i].ToString().Length.ToString() + 
				minigameScript.minigameID.ToString().Length.ToString() + 
				minigameScript.dragonWonPlace[i].ToString().Length.ToString() + 
				minigameScript.coinsCollectedByDragon[i].ToString().Length.ToString() + 
				minigameScript.crystalsCollectedByDragon[i].ToString().Length.ToString();
		}
		// Slot 4 appends the values ("12311057" in the example above) after four random entries,
		// and four more follow it.
		for(int i = 0; i < 9; i++){
			if(i == 4){
				for(int j = 0; j < 6; j++){
					sendData[j] += DataStorage.dragonsForMinigamesDatabaseID[j].ToString() +
						minigameScript.minigameID.ToString() +
						minigameScript.dragonWonPlace[j].ToString() + 
						minigameScript.coinsCollectedByDragon[j].ToString() + 
						minigameScript.crystalsCollectedByDragon[j].ToString();
				}
			}
			else{
				for(int j = 0; j < 6; j++){
					// Each dragon's string gets its own independently chosen entries.
					sendData[j] += DatabaseManager.glyphs[Random.Range(0, DatabaseManager.glyphs.Length)];
				}
			}
		}

		// Must come before the form, since the key uses codedHour and codedMinute.
		CreateRandomKeyBasedOnTime();

		WWWForm form = new WWWForm();
		form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
		for(int i = 0; i < 6; i++){
			form.AddField("sendData_" + i, sendData[i]);
		}
		
		// The reply is not read; the coroutine only waits until the request is done.
		WWW w = new WWW(DataStorage.server + "/SaveMinigameResults.php", form);
		
		while(!w.isDone) yield return new WaitForEndOfFrame();
	}

	public IEnumerator SaveUserMinigameResults() {
		saveUserMinigameResults = false;
		
		// Same layout as above, but for a single set of values: the minigame ID plus the coins and
		// crystals at index 2.
		string sendData = minigameScript.minigameID.ToString().Length.ToString() + 
			minigameScript.coinsCollectedByDragon[2].ToString().Length.ToString() + 
			minigameScript.crystalsCollectedByDragon[2].ToString().Length.ToString();

		for(int i = 0; i < 9; i++){
			if(i == 4){
				sendData += minigameScript.minigameID.ToString() +
					minigameScript.coinsCollectedByDragon[2].ToString() + 
					minigameScript.crystalsCollectedByDragon[2].ToString();
			}
			else{
				sendData += DatabaseManager.glyphs[Random.Range(0, DatabaseManager.glyphs.Length)];
			}
		}

		CreateRandomKeyBasedOnTime();

		WWWForm form = new WWWForm();
		form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
		form.AddField("sendData", sendData);
		
		WWW w = new WWW(DataStorage.server + "/SaveUserMinigameResults.php", form);
		
		while(!w.isDone) yield return new WaitForEndOfFrame();
	}

	public IEnumerator SavePersonalGameTime() {
		savePersonalGameTime = false;
		
		// The record time is already a string, so its Length is used directly; minigameID must be
		// a valid index into userMinigamesRecordTimes.
		string sendData = minigameScript.minigameID.ToString().Length.ToString() + 
			DataStorage.userMinigamesRecordTimes[minigameScript.minigameID].Length.ToString();
		
		for(int i = 0; i < 9; i++){
			if(i == 4){
				sendData += minigameScript.minigameID.ToString() +
					DataStorage.userMinigamesRecordTimes[minigameScript.minigameID];
			}
			else{
				sendData += DatabaseManager.glyphs[Random.Range(0, DatabaseManager.glyphs.Length)];
			}
		}
		
		CreateRandomKeyBasedOnTime();
		
		WWWForm form = new WWWForm();
		form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
		form.AddField("sendData", sendData);
		
		WWW w = new WWW(DataStorage.server + "/SavePersonalGameTime.php", form);
		
		while(!w.isDone) yield return new WaitForEndOfFrame();
	}

	public IEnumerator SaveGlobalGameTime() {
		saveGlobalGameTime = false;
		
		// Same layout as SavePersonalGameTime, using the global record times table instead.
		string sendData = minigameScript.minigameID.ToString().Length.ToString() + 
			DataStorage.globalMinigamesRecordTimes[minigameScript.minigameID].Length.ToString();
		
		for(int i = 0; i < 9; i++){
			if(i == 4){
				sendData += minigameScript.minigameID.ToString() +
					DataStorage.globalMinigamesRecordTimes[minigameScript.minigameID];
			}
			else{
				sendData += DatabaseManager.glyphs[Random.Range(0, DatabaseManager.glyphs.Length)];
			}
		}

		CreateRandomKeyBasedOnTime();
		
		WWWForm form = new WWWForm();
		form.AddField("randomKey", codedHour + codedMinute + DataStorage.randomKey);
		form.AddField("sendData", sendData);
		
		WWW w = new WWW(DataStorage.server + "/SaveGlobalGameTime.php", form);
		
		while(!w.isDone) yield return new WaitForEndOfFrame();
		string dbReply = w.text.Trim();
		
		Debug.Log("SAVING GLOBAL TIME " + dbReply);
	}

	/// <summary>
	/// Takes local hour and minute, shifts them by DataStorage.clientServerDiffMinutes, and turns
	/// each into two letters through a fixed digit-to-letter table.
	/// </summary>
	void CreateRandomKeyBasedOnTime(){
		codedHour = string.Empty;
		codedMinute = string.Empty;
		
		int minute = System.DateTime.Now.Minute;
		int hour = System.DateTime.Now.Hour;
		
		System.DateTime now = System.DateTime.Now;
		// Parsing "HH:mm" gives a DateTime today at that time, so AddMinutes wraps across midnight
		// and Hour stays within 0 to 23.
		var timeNow = System.DateTime.Parse(now.Hour.ToString("00") + ":" + now.Minute.ToString("00"));
		timeNow = timeNow.AddMinutes(DataStorage.clientServerDiffMinutes);

		minute = timeNow.Minute;
		hour = timeNow.Hour;
		
		if(hour == 24){
			hour = 0;
		}
		
		// Single-digit values get a leading "f", the same letter as digit 0, so hour 9 encodes
		// like 09; e.g. 9:05 becomes "fh" + "fe".
		if(hour.ToString().Length == 1){
			codedHour = "f";
			if(hour.ToString().Substring(0, 1) == "0"){
				codedHour += "f";
			}
			else if(hour.ToString().Substring(0, 1) == "1"){
				codedHour += "b";
			}
			else if(hour.ToString().Substring(0, 1) == "2"){
				codedHour += "c";
			}
			else if(hour.ToString().Substring(0, 1) == "3"){
				codedHour += "d";
			}
			else if(hour.ToString().Substring(0, 1) == "4"){
				codedHour += "a";
			}
			else if(hour.ToString().Substring(0, 1) == "5"){
				codedHour += "e";
			}
			else if(hour.ToString().Substring(0, 1) == "6"){
				codedHour += "g";
			}
			else if(hour.ToString().Substring(0, 1) == "7"){
				codedHour += "i";
			}
			else if(hour.ToString().Substring(0, 1) == "8"){
				codedHour += "j";
			}
			else if(hour.ToString().Substring(0, 1) == "9"){
				codedHour += "h";
			}
		}
		else{
			// A two-digit hour can only start with 1 or 2.
			if(hour.ToString().Substring(0, 1) == "0"){
				codedHour = "f";
			}
			else if(hour.ToString().Substring(0, 1) == "1"){
				codedHour = "b";
			}
			else if(hour.ToString().Substring(0, 1) == "2"){
				codedHour = "c";
			}
			
			if(hour.ToString().Substring(1, 1) == "0"){
				codedHour += "f";
			}
			else if(hour.ToString().Substring(1, 1) == "1"){
				codedHour += "b";
			}
			else if(hour.ToString().Substring(1, 1) == "2"){
				codedHour += "c";
			}
			else if(hour.ToString().Substring(1, 1) == "3"){
				codedHour += "d";
			}
			else if(hour.ToString().Substring(1, 1) == "4"){
				codedHour += "a";
			}
			else if(hour.ToString().Substring(1, 1) == "5"){
				codedHour += "e";
			}
			else if(hour.ToString().Substring(1, 1) == "6"){
				codedHour += "g";
			}
			else if(hour.ToString().Substring(1, 1) == "7"){
				codedHour += "i";
			}
			else if(hour.ToString().Substring(1, 1) == "8"){
				codedHour += "j";
			}
			else if(hour.ToString().Substring(1, 1) == "9"){
				codedHour += "h";
			}
		}
		
		if(minute.ToString().Length == 1){
			codedMinute = "f";
			if(minute.ToString().Substring(0, 1) == "0"){
				codedMinute += "f";
			}
			else if(minute.ToString().Substring(0, 1) == "1"){
				codedMinute += "b";
			}
			else if(minute.ToString().Substring(0, 1) == "2"){
				codedMinute += "c";
			}
			else if(minute.ToString().Substring(0, 1) == "3"){
				codedMinute += "d";
			}
			else if(minute.ToString().Substring(0, 1) == "4"){
				codedMinute += "a";
			}
			else if(minute.ToString().Substring(0, 1) == "5"){
				codedMinute += "e";
			}
			else if(minute.ToString().Substring(0, 1) == "6"){
				codedMinute += "g";
			}
			else if(minute.ToString().Substring(0, 1) == "7"){
				codedMinute += "i";
			}
			else if(minute.ToString().Substring(0, 1) == "8"){
				codedMinute += "j";
			}
			else if(minute.ToString().Substring(0, 1) == "9"){
				codedMinute += "h";
			}
		}
		else{
			// A two-digit minute starts with 1 to 5, so these six cases cover it.
			if(minute.ToString().Substring(0, 1) == "0"){
				codedMinute = "f";
			}
			else if(minute.ToString().Substring(0, 1) == "1"){
				codedMinute = "b";
			}
			else if(minute.ToString().Substring(0, 1) == "2"){
				codedMinute = "c";
			}
			else if(minute.ToString().Substring(0, 1) == "3"){
				codedMinute = "d";
			}
			else if(minute.ToString().Substring(0, 1) == "4"){
				codedMinute = "a";
			}
			else if(minute.ToString().Substring(0, 1) == "5"){
				codedMinute = "e";
			}
			
			if(minute.ToString().Substring(1, 1) == "0"){
				codedMinute += "f";
			}
			else if(minute.ToString().Substring(1, 1) == "1"){
				codedMinute += "b";
			}
			else if(minute.ToString().Substring(1, 1) == "2"){
				codedMinute += "c";
			}
			else if(minute.ToString().Substring(1, 1) == "3"){
				codedMinute += "d";
			}
			else if(minute.ToString().Substring(1, 1) == "4"){
				codedMinute += "a";
			}
			else if(minute.ToString().Substring(1, 1) == "5"){
				codedMinute += "e";
			}
			else if(minute.ToString().Substring(1, 1) == "6"){
				codedMinute += "g";
			}
			else if(minute.ToString().Substring(1, 1) == "7"){
				codedMinute += "i";
			}
			else if(minute.ToString().Substring(1, 1) == "8"){
				codedMinute += "j";
			}
			else if(minute.ToString().Substring(1, 1) == "9"){
				codedMinute += "h";
			}
		}
	}
}
