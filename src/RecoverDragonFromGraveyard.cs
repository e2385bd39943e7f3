/*
 * Drives the graveyard-recovery screen by polling static flags on DatabaseManager every frame.
 * When a graveyard load answers, Update picks a panel by status. On success, SetDragonsInformation
 * fills side-by-side stat texts and models for the dead and the current dragon, then
 * SetDragonsColors dresses both models. The confirm button raises an inventory request. Once its
 * response arrives for the item "Dragon Reborn", Update copies every graveyard field over the
 * current dragon in DataStorage, rebuilds its materials through SetColorsToActualDragon and raises
 * DatabaseManager.updateDragonValuesFromGraveyard. The six-slot material array is shared scratch
 * space for all three material methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecoverDragonFromGraveyard : MonoBehaviour {
	 
	/// <summary>
	/// Outer screen. Update opens it whenever a graveyard load answers, and
	/// ClickCloseRecoverDragonPanel is the only code here that hides it.
	/// </summary>
	public GameObject recoverDragonFromGraveyardPanel;
	/// <summary>
	/// Shown for both status -1 and status 0, with notSavedOrErrorDescription telling the two cases
	/// apart.
	/// </summary>
	public GameObject noSavedDragonOnGraveyardPanel;
	public Text notSavedOrErrorDescription;
	public GameObject recoverDragonPanel;
	public GameObject warningRecoverDragonPanel;

	[Header("Actual Dragon")]
	public Text actualName;
	/// <summary>
	/// Two entries indexed by gender value. SetDragonsInformation activates only the entry whose
	/// index equals the gender, so a value outside 0 to 1 leaves both hidden.
	/// </summary>
	public GameObject[] actualGender; 
	public Text actualLevel;
	public Text actualExp;
	public Text actualStamina;
	public Text actualHealth;
	public Text actualPowerLevel;
	public Text actualPowerPoints;
	public Text actualFlyLevel;
	public Text actualFlyPoints;
	public Text actualSwimLevel;
	public Text actualSwimPoints;
	public Text actualRunLevel;
	public Text actualRunPoints;
	/// <summary>
	/// Three models indexed by dragon type 0 to 2. The active one is remembered in
	/// actualTempDragonModel for SetDragonsColors.
	/// </summary>
	public GameObject[] actualDragonModels;

	[Space(5f)]
	[Header("Death Dragon")]
	public Text deathName;
	public GameObject[] deathGender;
	public Text deathLevel;
	public Text deathExp;
	public Text deathStamina; 
	public Text deathHealth;
	public Text deathPowerLevel;
	public Text deathPowerPoints;
	public Text deathFlyLevel;
	public Text deathFlyPoints;
	public Text deathSwimLevel;
	public Text deathSwimPoints;
	public Text deathRunLevel;
	public Text deathRunPoints;
	/// <summary>
	/// Three models indexed by graveyard dragon type 0 to 2. The active one is remembered in
	/// tempDragonModel.
	/// </summary>
	public GameObject[] deathDragonModels;

	/// <summary>
	/// Set by SetDragonsInformation to the active graveyard model and read by SetDragonsColors to
	/// find its renderer. It keeps its previous value, or null on first use, when the type matches
	/// no model.
	/// </summary>
	GameObject tempDragonModel;
	GameObject actualTempDragonModel;

	/// <summary>
	/// Six renderer material slots reused by all three material methods. SetColorsToActualDragon
	/// hands this same array reference to DataStorage.selectedDragonMaterial, so later fills write
	/// through to it.
	/// </summary>
	Material[] tempDragonMaterial = new Material[6];
	/// <summary>
	/// Shown by Update when updateDragonValuesFromGraveyardResponse is found false.
	/// </summary>
	public GameObject errorPanel;

	/// <summary>
	/// Polls three independent flag sets each frame: the graveyard load response, a failed value
	/// update, and the inventory response that performs the actual swap.
	/// </summary>
	void Update(){
		if(DatabaseManager.loadDragonOnGraveyardResponse == true){
			recoverDragonFromGraveyardPanel.SetActive(true);
			// Clearing the flag makes this block run once per response instead of every frame.
			DatabaseManager.loadDragonOnGraveyardResponse = false;
			warningRecoverDragonPanel.SetActive(false);
			recoverDragonPanel.SetActive(false);
			noSavedDragonOnGraveyardPanel.SetActive(false);
			// Resetting this to true here means a false left over from earlier will not open
			// errorPanel in the same frame.
			DatabaseManager.updateDragonValuesFromGraveyardResponse = true;

			// Any status other than -1, 0 or 1 leaves all three inner panels hidden with only the
			// outer panel open.
			switch(DatabaseManager.loadDragonOnGraveyardStatus){
				case -1:
					noSavedDragonOnGraveyardPanel.SetActive(true);
					notSavedOrErrorDescription.text = "An error occurred, Please try again.";
					break;
				case 0:
					noSavedDragonOnGraveyardPanel.SetActive(true);
					notSavedOrErrorDescription.text = "There are no Dragons on your graveyard";
					break;
				case 1:
					recoverDragonPanel.SetActive(true);
					SetDragonsInformation();
					break;
			}
		}

		// One-shot: the flag is put back to true before errorPanel is shown, so the panel opens
		// once per false rather than every frame.
		if(DatabaseManager.updateDragonValuesFromGraveyardResponse == false){
			DatabaseManager.updateDragonValuesFromGraveyardResponse = true;
			errorPanel.SetActive(true);
		}

		// Runs once per response for the item "Dragon Reborn". A response for any other item is
		// left set and is not consumed here.
		if(DatabaseManager.inventoryItemRequestResponse && DatabaseManager.inventoryItemUsed == "Dragon Reborn"){
			DatabaseManager.inventoryItemRequestResponse = false;
			// Overwrites each field of the current dragon with its graveyard counterpart,
			// including colours, eye material, egg index, minigame stage and duel moves.
			DataStorage.dragonName = DataStorage.graveyardName;
			DataStorage.dragonGender = DataStorage.graveyardGender;
			DataStorage.dragonType = DataStorage.graveyardDragonType;
			DataStorage.dragonLevel = DataStorage.graveyardLevel;
			DataStorage.totalExp = DataStorage.graveyardExp;
			DataStorage.dragonStamina = DataStorage.graveyardStamina;
			DataStorage.dragonHealth = DataStorage.graveyardHealth;
			DataStorage.powerLevel = DataStorage.graveyardPowerLevel;
			DataStorage.powerExp = DataStorage.graveyardPowerPoints;
			DataStorage.flyLevel = DataStorage.graveyardFlyLevel;
			DataStorage.flyExp = DataStorage.graveyardFlyPoints;
			DataStorage.swimLevel = DataStorage.graveyardSwimLevel;
			DataStorage.swimExp = DataStorage.graveyardSwimPoints;
			DataStorage.runLevel = DataStorage.graveyardRunLevel;
			DataStorage.runExp = DataStorage.graveyardRunPoints;
			DataStorage.dragonBornDate = DataStorage.graveyardBornDate;
			DataStorage.dragonFavoriteFood = DataStorage.graveyardFavoriteFood;
			DataStorage.eggSelectedIndex = DataStorage.graveyardEggIndex;
			DataStorage.firstMatColor = DataStorage.graveyardFirstMatColor;
			Debug.LogError("MATERIAL " +  DataStorage.firstMatColor + " " + DataStorage.graveyardFirstMatColor );
			DataStorage.secondMatColor = DataStorage.graveyardSecondMatColor;
			DataStorage.thirdMatColor = DataStorage.graveyardThirdMatColor;
			DataStorage.fourthMatColor = DataStorage.graveyardFourthMatColor;
			DataStorage.dragonEyeMaterialIndex = DataStorage.graveyardEyeMaterialIndex;
			DataStorage.miniGameStage = DataStorage.graveyardDragonMinigameStage;
			DataStorage.dragonAvailableDuelMovesSTR = DataStorage.graveyardDuelMoves;

			// Pending skill level-ups are zeroed rather than carried over from either dragon.
			DataStorage.skillsLevelUpAmount = 0;
			DataStorage.forceSkillsLevelUpAmount = 0;
			DataStorage.speedSkillsLevelUpAmount = 0;

			// Must run after the copy above, because it reads dragonType and the colour strings
			// that were just replaced.
			SetColorsToActualDragon();
			Debug.Log("REEPLACE");
			// Raised last, once DataStorage and selectedDragonMaterial both hold the recovered
			// dragon.
			DatabaseManager.updateDragonValuesFromGraveyard = true;
		}
	}

	/// <summary>
	/// Fills the graveyard column, then the current-dragon column, choosing the gender icon and
	/// model in each. It calls SetDragonsColors last, because that method needs the model fields
	/// chosen here and needs those models to be active.
	/// </summary>
	void SetDragonsInformation(){
		// Graveyard Dragon
		deathName.text = "name : " + DataStorage.graveyardName;
		// For graveyardGender 1, entry 0 is hidden and entry 1 shown.
		for(int i = 0; i < 2; i++){
			if(i == DataStorage.graveyardGender){
				deathGender[i].SetActive(true);
			}else{
				deathGender[i].SetActive(false);
			}
		}
		// For type 2, entries 0 and 1 are hidden, and entry 2 is shown and becomes
		// tempDragonModel.
		for(int i = 0; i < 3; i++){
			if(DataStorage.graveyardDragonType == i){
				deathDragonModels[i].SetActive(true);
				tempDragonModel = deathDragonModels[i];
			}else{
				deathDragonModels[i].SetActive(false);
			}
		}

		deathLevel.text = "level : " + DataStorage.graveyardLevel;
		deathExp.text = "exp : " + DataStorage.graveyardExp;
		deathStamina.text = "stamina : " + DataStorage.graveyardStamina;
		deathHealth.text = "health : " + DataStorage.graveyardHealth;
		deathPowerLevel.text = "Lv : " + DataStorage.graveyardPowerLevel;
		deathPowerPoints.text = "points : " + DataStorage.graveyardPowerPoints;
		deathFlyLevel.text = "Lv : " + DataStorage.graveyardFlyLevel;
		deathFlyPoints.text = "points : " + DataStorage.graveyardFlyPoints;
		deathSwimLevel.text = "Lv : " + DataStorage.graveyardSwimLevel;
		deathSwimPoints.text = "points : " + DataStorage.graveyardSwimPoints;
		deathRunLevel.text = "Lv : " + DataStorage.graveyardRunLevel;
		deathRunPoints.text = "points : " + DataStorage.graveyardRunPoints;

		// Actual Dragon
		actualName.text = "name : " + DataStorage.dragonName;
		for(int i = 0; i < 2; i++){
			if(i == DataStorage.dragonGender){
				actualGender[i].SetActive(true);
			}else{
				actualGender[i].SetActive(false);
			}
		}
		for(int i = 0; i < 3; i++){
			if(DataStorage.dragonType == i){
				actualDragonModels[i].SetActive(true);
				actualTempDragonModel = actualDragonModels[i];
			}else{
				actualDragonModels[i].SetActive(false);
			}
		}

		actualLevel.text = "level : " + DataStorage.dragonLevel;
		actualExp.text = "exp : " + DataStorage.totalExp;
		actualStamina.text = "stamina : " + DataStorage.dragonStamina;
		actualHealth.text = "health : " + DataStorage.dragonHealth;
		actualPowerLevel.text = "Lv : " + DataStorage.powerLevel;
		actualPowerPoints.text = "points : " + DataStorage.powerExp;
		actualFlyLevel.text = "Lv : " + DataStorage.flyLevel;
		actualFlyPoints.text = "points : " + DataStorage.flyExp;
		actualSwimLevel.text = "Lv : " + DataStorage.swimLevel;
		actualSwimPoints.text = "points : " + DataStorage.swimExp;
		actualRunLevel.text = "Lv : " + DataStorage.runLevel;
		actualRunPoints.text = "points : " + DataStorage.runExp;
		
		SetDragonsColors();
	}

	/// <summary>
	/// Fills the shared material array for the graveyard dragon and assigns it with its eye
	/// material, then refills the same array for the current dragon and assigns that. Both passes
	/// follow the same slot rules.
	/// </summary>
	void SetDragonsColors(){
		GameObject tempGameO;
		SkinnedMeshRenderer tempMesh;
		Material tempMat;
		Color tempColor = new Color();

		// Graveyard Dragon
		int secondMatIndex = 0;
		int thirdMatIndex = 0;
		int fourthMatIndex = 0;
		// Each type has its own ID table mapping roles to renderer slots. Entry 5 takes the first
		// colour as a named material, entries 0 to 2 give the slots for the other colours, and
		// entries 3 and 4 always get the fixed materials "5_3" and "7_3".
		if(DataStorage.graveyardDragonType == 0){
			tempDragonMaterial[DataStorage.tigerDragonMatID[5]] = (Material)Resources.Load("Materials/" + DataStorage.graveyardFirstMatColor, typeof(Material));
			secondMatIndex = DataStorage.tigerDragonMatID[0];
			thirdMatIndex = DataStorage.tigerDragonMatID[1];
			fourthMatIndex = DataStorage.tigerDragonMatID[2];
			tempDragonMaterial[DataStorage.tigerDragonMatID[3]] = (Material)Resources.Load("Materials/5_3", typeof(Material));
			tempDragonMaterial[DataStorage.tigerDragonMatID[4]] = (Material)Resources.Load("Materials/7_3", typeof(Material));
		}else if(DataStorage.graveyardDragonType == 1){
			tempDragonMaterial[DataStorage.seaDragonMatID[5]] = (Material)Resources.Load("Materials/" + DataStorage.graveyardFirstMatColor, typeof(Material));
			secondMatIndex = DataStorage.seaDragonMatID[0];
			thirdMatIndex = DataStorage.seaDragonMatID[1];
			fourthMatIndex = DataStorage.seaDragonMatID[2];
			tempDragonMaterial[DataStorage.seaDragonMatID[3]] = (Material)Resources.Load("Materials/5_3", typeof(Material));
			tempDragonMaterial[DataStorage.seaDragonMatID[4]] = (Material)Resources.Load("Materials/7_3", typeof(Material));
		}else if(DataStorage.graveyardDragonType == 2){
			tempDragonMaterial[DataStorage.mouseDragonMatID[5]] = (Material)Resources.Load("Materials/" + DataStorage.graveyardFirstMatColor, typeof(Material));
			secondMatIndex = DataStorage.mouseDragonMatID[0];
			thirdMatIndex = DataStorage.mouseDragonMatID[1];
			fourthMatIndex = DataStorage.mouseDragonMatID[2];
			tempDragonMaterial[DataStorage.mouseDragonMatID[3]] = (Material)Resources.Load("Materials/5_3", typeof(Material));
			tempDragonMaterial[DataStorage.mouseDragonMatID[4]] = (Material)Resources.Load("Materials/7_3", typeof(Material));
		}

		// A value starting with "#" is read as an HTML colour, and a copy of the minigame base
		// material is made and tinted with it. Any other value names a material under
		// Resources/Materials. An empty string makes Substring(0,1) throw.
		if(DataStorage.graveyardSecondMatColor.Substring(0,1) == "#"){
			ColorUtility.TryParseHtmlString(DataStorage.graveyardSecondMatColor, out tempColor);
			tempMat = new Material((Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameSecondMat_0", typeof(Material)));
			tempMat.color = tempColor;
			tempDragonMaterial[secondMatIndex] = tempMat;
		}else{
			tempDragonMaterial[secondMatIndex] = (Material)Resources.Load("Materials/" + DataStorage.graveyardSecondMatColor, typeof(Material));
		}

		if(DataStorage.graveyardThirdMatColor.Substring(0,1) == "#"){
			ColorUtility.TryParseHtmlString(DataStorage.graveyardThirdMatColor, out tempColor);
			tempMat = new Material((Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameThirdMat_0", typeof(Material)));
			tempMat.color = tempColor;
			tempDragonMaterial[thirdMatIndex] = tempMat;
		}else{
			tempDragonMaterial[thirdMatIndex] = (Material)Resources.Load("Materials/" + DataStorage.graveyardThirdMatColor, typeof(Material));
		}

		if(DataStorage.graveyardFourthMatColor.Substring(0,1) == "#"){
			ColorUtility.TryParseHtmlString(DataStorage.graveyardFourthMatColor, out tempColor);
			tempMat = new Material((Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameFourthMat_0", typeof(Material)));
			tempMat.color = tempColor;
			tempDragonMaterial[fourthMatIndex] = tempMat;
		}else{
			tempDragonMaterial[fourthMatIndex] = (Material)Resources.Load("Materials/" + DataStorage.graveyardFourthMatColor, typeof(Material));
		}

		// With a slash in the name, GameObject.Find walks the hierarchy as a path and returns only
		// active objects. This relies on SetDragonsInformation having activated tempDragonModel.
		tempGameO = GameObject.Find(tempDragonModel.name + "/DragonGraveyardModel");
		tempMesh = tempGameO.GetComponent<SkinnedMeshRenderer>();
		// Hands the whole six-slot array to the renderer in one assignment.
		tempMesh.materials = tempDragonMaterial;

		// The eye material is loaded by index from Materials/DragonEyes onto the eye mesh that the
		// model's DragonGrowth points to.
		GameObject dragonEyes = tempDragonModel.GetComponent<DragonGrowth>().dragonEyes;
		dragonEyes.GetComponent<MeshRenderer>().material = (Material)Resources.Load("Materials/DragonEyes/DragonEyes_" + DataStorage.graveyardEyeMaterialIndex, 
			typeof(Material));


		// Actual Dragon
		if(DataStorage.dragonType == 0){
			tempDragonMaterial[DataStorage.tigerDragonMatID[5]] = (Material)Resources.Load("Materials/" + DataStorage.firstMatColor, typeof(Material));
			secondMatIndex = DataStorage.tigerDragonMatID[0];
			thirdMatIndex = DataStorage.tigerDragonMatID[1];
			fourthMatIndex = DataStorage.tigerDragonMatID[2];
			tempDragonMaterial[DataStorage.tigerDragonMatID[3]] = (Material)Resources.Load("Materials/5_3", typeof(Material));
			tempDragonMaterial[DataStorage.tigerDragonMatID[4]] = (Material)Resources.Load("Materials/7_3", typeof(Material));
		}else if(DataStorage.dragonType == 1){
			tempDragonMaterial[DataStorage.seaDragonMatID[5]] = (Material)Resources.Load("Materials/" + DataStorage.firstMatColor, typeof(Material));
			secondMatIndex = DataStorage.seaDragonMatID[0];
			thirdMatIndex = DataStorage.seaDragonMatID[1];
			fourthMatIndex = DataStorage.seaDragonMatID[2];
			tempDragonMaterial[DataStorage.seaDragonMatID[3]] = (Material)Resources.Load("Materials/5_3", typeof(Material));
			tempDragonMaterial[DataStorage.seaDragonMatID[4]] = (Material)Resources.Load("Materials/7_3", typeof(Material));
		}else if(DataStorage.dragonType == 2){
			tempDragonMaterial[DataStorage.mouseDragonMatID[5]] = (Material)Resources.Load("Materials/" + DataStorage.firstMatColor, typeof(Material));
			secondMatIndex = DataStorage.mouseDragonMatID[0];
			thirdMatIndex = DataStorage.mouseDragonMatID[1];
			fourthMatIndex = DataStorage.mouseDragonMatID[2];
			tempDragonMaterial[DataStorage.mouseDragonMatID[3]] = (Material)Resources.Load("Materials/5_3", typeof(Material));
			tempDragonMaterial[DataStorage.mouseDragonMatID[4]] = (Material)Resources.Load("Materials/7_3", typeof(Material));
		}

		// Unlike the graveyard pass, the base material returned by Resources.Load is tinted
		// directly instead of being copied, so the colour is set on the loaded asset itself.
		if(DataStorage.secondMatColor.Substring(0,1) == "#"){
			ColorUtility.TryParseHtmlString(DataStorage.secondMatColor, out tempColor);
			tempMat = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameSecondMat_0", typeof(Material));
			tempMat.color = tempColor;
			tempDragonMaterial[secondMatIndex] = tempMat;
		}else{
			tempDragonMaterial[secondMatIndex] = (Material)Resources.Load("Materials/" + DataStorage.secondMatColor, typeof(Material));
		}

		if(DataStorage.thirdMatColor.Substring(0,1) == "#"){
			ColorUtility.TryParseHtmlString(DataStorage.thirdMatColor, out tempColor);
			tempMat = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameThirdMat_0", typeof(Material));
			tempMat.color = tempColor;
			tempDragonMaterial[thirdMatIndex] = tempMat;
		}else{
			tempDragonMaterial[thirdMatIndex] = (Material)Resources.Load("Materials/" + DataStorage.thirdMatColor, typeof(Material));
		}

		if(DataStorage.fourthMatColor.Substring(0,1) == "#"){
			ColorUtility.TryParseHtmlString(DataStorage.fourthMatColor, out tempColor);
			tempMat = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameFourthMat_0", typeof(Material));
			tempMat.color = tempColor;
			tempDragonMaterial[fourthMatIndex] = tempMat;
		}else{
			tempDragonMaterial[fourthMatIndex] = (Material)Resources.Load("Materials/" + DataStorage.fourthMatColor, typeof(Material));
		}

		// Looks for the child AliveModel under the active current-dragon model. The same
		// active-only rule of GameObject.Find applies.
		tempGameO = GameObject.Find(actualTempDragonModel.name + "/AliveModel");
		Debug.Log(actualTempDragonModel.name + "/AliveModel");
		tempMesh = tempGameO.GetComponent<SkinnedMeshRenderer>();
		tempMesh.materials = tempDragonMaterial;

		dragonEyes = actualTempDragonModel.GetComponent<DragonGrowth>().dragonEyes;
		dragonEyes.GetComponent<MeshRenderer>().material = (Material)Resources.Load("Materials/DragonEyes/DragonEyes_" + DataStorage.dragonEyeMaterialIndex, 
			typeof(Material));
	}

	/// <summary>
	/// Builds the current dragon's material set with the same slot rules as the second half of
	/// SetDragonsColors, but touches no renderer. Update calls it right after the graveyard values
	/// are copied in.
	/// </summary>
	void SetColorsToActualDragon(){
		Material tempMat;
		Color tempColor = new Color();
		int secondMatIndex = 0;
		int thirdMatIndex = 0;
		int fourthMatIndex = 0;

		if(DataStorage.dragonType == 0){
			tempDragonMaterial[DataStorage.tigerDragonMatID[5]] = (Material)Resources.Load("Materials/" + DataStorage.firstMatColor, typeof(Material));
			secondMatIndex = DataStorage.tigerDragonMatID[0];
			thirdMatIndex = DataStorage.tigerDragonMatID[1];
			fourthMatIndex = DataStorage.tigerDragonMatID[2];
			tempDragonMaterial[DataStorage.tigerDragonMatID[3]] = (Material)Resources.Load("Materials/5_3", typeof(Material));
			tempDragonMaterial[DataStorage.tigerDragonMatID[4]] = (Material)Resources.Load("Materials/7_3", typeof(Material));
		}else if(DataStorage.dragonType == 1){
			tempDragonMaterial[DataStorage.seaDragonMatID[5]] = (Material)Resources.Load("Materials/" + DataStorage.firstMatColor, typeof(Material));
			secondMatIndex = DataStorage.seaDragonMatID[0];
			thirdMatIndex = DataStorage.seaDragonMatID[1];
			fourthMatIndex = DataStorage.seaDragonMatID[2];
			tempDragonMaterial[DataStorage.seaDragonMatID[3]] = (Material)Resources.Load("Materials/5_3", typeof(Material));
			tempDragonMaterial[DataStorage.seaDragonMatID[4]] = (Material)Resources.Load("Materials/7_3", typeof(Material));
		}else if(DataStorage.dragonType == 2){
			tempDragonMaterial[DataStorage.mouseDragonMatID[5]] = (Material)Resources.Load("Materials/" + DataStorage.firstMatColor, typeof(Material));
			secondMatIndex = DataStorage.mouseDragonMatID[0];
			thirdMatIndex = DataStorage.mouseDragonMatID[1];
			fourthMatIndex = DataStorage.mouseDragonMatID[2];
			tempDragonMaterial[DataStorage.mouseDragonMatID[3]] = (Material)Resources.Load("Materials/5_3", typeof(Material));
			tempDragonMaterial[DataStorage.mouseDragonMatID[4]] = (Material)Resources.Load("Materials/7_3", typeof(Material));
		}

		if(DataStorage.secondMatColor.Substring(0,1) == "#"){
			ColorUtility.TryParseHtmlString(DataStorage.secondMatColor, out tempColor);
			tempMat = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameSecondMat_0", typeof(Material));
			tempMat.color = tempColor;
			tempDragonMaterial[secondMatIndex] = tempMat;
		}else{
			tempDragonMaterial[secondMatIndex] = (Material)Resources.Load("Materials/" + DataStorage.secondMatColor, typeof(Material));
		}

		if(DataStorage.thirdMatColor.Substring(0,1) == "#"){
			ColorUtility.TryParseHtmlString(DataStorage.thirdMatColor, out tempColor);
			tempMat = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameThirdMat_0", typeof(Material));
			tempMat.color = tempColor;
			tempDragonMaterial[thirdMatIndex] = tempMat;
		}else{
			tempDragonMaterial[thirdMatIndex] = (Material)Resources.Load("Materials/" + DataStorage.thirdMatColor, typeof(Material));
		}

		if(DataStorage.fourthMatColor.Substring(0,1) == "#"){
			ColorUtility.TryParseHtmlString(DataStorage.fourthMatColor, out tempColor);
			tempMat = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameFourthMat_0", typeof(Material));
			tempMat.color = tempColor;
			tempDragonMaterial[fourthMatIndex] = tempMat;
		}else{
			tempDragonMaterial[fourthMatIndex] = (Material)Resources.Load("Materials/" + DataStorage.fourthMatColor, typeof(Material));
		}

		// Stores a reference to the shared array, not a copy, so a later SetDragonsColors call
		// rewrites what selectedDragonMaterial holds.
		DataStorage.selectedDragonMaterial = tempDragonMaterial;
	}

	/// <summary>
	/// Close button handler. It hides the whole screen but leaves the inner panels as they were,
	/// and Update resets them on the next load response.
	/// </summary>
	public void ClickCloseRecoverDragonPanel(){
		recoverDragonFromGraveyardPanel.SetActive(false);
	}

	/// <summary>
	/// Moves from the notice panel to the confirmation warning.
	/// </summary>
	public void ContinueToRecover(){
		noSavedDragonOnGraveyardPanel.SetActive(false);
		warningRecoverDragonPanel.SetActive(true);
	}

	public void CancelOnWarningPanel(){
		warningRecoverDragonPanel.SetActive(false);
	}

	/// <summary>
	/// Confirm handler that asks DatabaseManager to use one inventory item. The item name is not
	/// set here, and Update acts on the response only when it reports "Dragon Reborn".
	/// </summary>
	public void ConfirmRecoverDragonOnGraveyard(){
		DataStorage.usedItemFromInventoryAmount = 1;
		DatabaseManager.inventoryItemRequest = true;
	}
}
