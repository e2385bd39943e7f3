/*
 * Drives a recoloring screen for the player's dragon. It shows a current model and a preview model
 * of the active dragon type, category buttons that choose which material slot to edit, and body,
 * eye, picker and random inputs that write into a working copy of the material array.
 * EnableDragonReSkinPanel must run first, since it finds the player renderers, clones the stored
 * materials and loads the current body and eye choices. Edits touch only the preview renderers
 * until ConfirmDragonReskin copies them to the player, writes colors and the eye index to
 * DataStorage and raises the save flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragonReskin : MonoBehaviour {

	public ColorIndicator colorIndicatorScript;

	public GameObject dragonReskinPanel;

	public GameObject mainCanvas;
	public GameObject mainCamera;

	public Text[] reskinCategoriesNames;
	public Button[] reskinCategoriesButtons;

	public GameObject backgroundPanel;

	[Space(1)]
	public GameObject colorPickerGO;
	public GameObject blackButton;

	[Space(1)]
	public GameObject bodyColorPanel;

	public GameObject[] bodyColorsPanels;
	/// <summary>
	/// Color family parsed from the stored body material name. It picks which of bodyColorsPanels
	/// the body category shows and which variant range the random button draws from.
	/// </summary>
	private int availableBodyColorID;

	[Space(1)]
	public GameObject eyesColorsPanel;

	[Header("Dragon Models")]
	public SkinnedMeshRenderer playerDragon;
	public MeshRenderer playerDragonEyes;
	public GameObject[] actualDragonsModels;
	public SkinnedMeshRenderer[] actualSkins;
	public MeshRenderer[] actualEyes;

	public GameObject[] newDragonsModels;
	public SkinnedMeshRenderer[] newSkins;
	public MeshRenderer[] newEyes;

	/// <summary>
	/// Working material array for the preview, replaced by a clone when the panel opens. Slot roles
	/// depend on dragon type: the body is slot 1 for types 0 and 2 and slot 0 for type 1.
	/// </summary>
	public Material[] selectedMaterials = new Material[6];
	/// <summary>
	/// Static, so every instance shares it. 0 is body, 1 to 3 take picker materials, and 4 is eyes.
	/// </summary>
	public static int categorySelected;

	/// <summary>
	/// Resource name under Materials/ in the form family_variant, e.g. "3_7".
	/// </summary>
	private string colorSelectedOnBody;
	private int colorSelectedOnEyes;




	// Use this for initialization
	void Start () {
		for(int i = 0; i < bodyColorsPanels.Length; i++){
			bodyColorsPanels[i].SetActive(false);
		}

		// The stored body name is family_variant, so "3_7" gives family 3. A name without a
		// numeric first part makes int.Parse throw here.
		string[] _enableColorArray = DataStorage.firstMatColor.Split('_');
		availableBodyColorID = int.Parse(_enableColorArray[0]);

		bodyColorPanel.SetActive(false);
		eyesColorsPanel.SetActive(false);

		colorPickerGO.SetActive(false);
		blackButton.SetActive(false);

		backgroundPanel.SetActive(true);


		// Labels are set only for dragon types 0 to 2; any other type keeps the labels set in the
		// scene.
		if(DataStorage.dragonType == 0){
			reskinCategoriesNames[0].text = "Wings, Eyebrows, Back horns, Head Horns";
			reskinCategoriesNames[1].text = "Feet, Chest, Head back horns";
			reskinCategoriesNames[2].text = "Body details lines, Chest details lines, Head back horns";
		}
		else if(DataStorage.dragonType == 1){
			reskinCategoriesNames[0].text = "Wings, Fins, Head Horns, Eyebrowns";
			reskinCategoriesNames[1].text = "Feet, Chest, Head back horns";
			reskinCategoriesNames[2].text = "Back horns, Head back horns";
		}
		else if(DataStorage.dragonType == 2){
			reskinCategoriesNames[0].text = "Wings, Eyebrows, Ears, Head Horns";
			reskinCategoriesNames[1].text = "Feet, Chest, Head horns";
			reskinCategoriesNames[2].text = "Chest details lines, Head back horns, Back and tail horns";
		}
	}
	
	// Update is called once per frame
	void Update () {
		// ColorIndicator raises this static flag when its picker changes, so the edit is applied
		// on the next frame instead of through a direct call.
		if(ColorIndicator.colorChanged){
			ChangeColorOnMaterial();
		}
	}

	private void ChangeColorOnMaterial(){
		// Cleared first so that one picker change is applied once, not every frame.
		ColorIndicator.colorChanged = false;

		if(DataStorage.dragonType == 0){ //ESTANDAR Y WATERBASED
			//Body
			if(categorySelected == 0){
				selectedMaterials[1] = (Material)Resources.Load("Materials/" + colorSelectedOnBody, typeof(Material));
			}
			//Air Dragons
			if(categorySelected == 1){
				// Categories 1 to 3 read indices 0 to 2 of the indicator's material list, and the
				// target slot differs by dragon type. For example, type 1 with category 2 writes
				// selectedMaterialsToChange[1] into slot 1.
				selectedMaterials[2] = colorIndicatorScript.selectedMaterialsToChange[categorySelected-1];
			}
			//Earth Dragons
			if(categorySelected == 2){
				selectedMaterials[0] = colorIndicatorScript.selectedMaterialsToChange[categorySelected-1];
			}
			//Fire Dragons
			if(categorySelected == 3){
				selectedMaterials[3] = colorIndicatorScript.selectedMaterialsToChange[categorySelected-1];
			}
		}
		else if(DataStorage.dragonType == 1){ //AQUATIC Y NIGHT BASED
			//Body
			if(categorySelected == 0){
				selectedMaterials[0] = (Material)Resources.Load("Materials/" + colorSelectedOnBody, typeof(Material));
			}
			//fire
			if(categorySelected == 1){
				selectedMaterials[2] = colorIndicatorScript.selectedMaterialsToChange[categorySelected-1];
			}
			//air
			if(categorySelected == 2){
				selectedMaterials[1] = colorIndicatorScript.selectedMaterialsToChange[categorySelected-1];
			}
			//earth
			if(categorySelected == 3){
				selectedMaterials[3] = colorIndicatorScript.selectedMaterialsToChange[categorySelected-1];
			}
		}
		else if(DataStorage.dragonType == 2){ //FORESTS DRAGON
			//Body
			if(categorySelected == 0){
				selectedMaterials[1] = (Material)Resources.Load("Materials/" + colorSelectedOnBody, typeof(Material));
			}
			//Firey
			if(categorySelected == 1){
				selectedMaterials[3] = colorIndicatorScript.selectedMaterialsToChange[categorySelected-1];
			}
			//Earthies
			if(categorySelected == 2){
				selectedMaterials[0] = colorIndicatorScript.selectedMaterialsToChange[categorySelected-1];
			}
			//Airy
			if(categorySelected == 3){
				selectedMaterials[2] = colorIndicatorScript.selectedMaterialsToChange[categorySelected-1];
			}
		}

		// Category 4 changes no slot, but the preview is still given the whole working array.
		newSkins[DataStorage.dragonType].materials = selectedMaterials;
	}

	public void EnableDragonReSkinPanel(){
		// Finds the player renderers by object name each time the panel opens; ConfirmDragonReskin
		// later writes to these references.
		playerDragon = GameObject.Find("PlayerDragonSkinnedMesh").GetComponent<SkinnedMeshRenderer>();
		playerDragonEyes = GameObject.Find("DragonEyes").GetComponent<MeshRenderer>();

		// Array.Clone gives a shallow copy, so slot swaps during editing leave
		// DataStorage.selectedDragonMaterial untouched until confirm.
		selectedMaterials = (Material[])DataStorage.selectedDragonMaterial.Clone();
		colorSelectedOnBody = DataStorage.firstMatColor;
		colorSelectedOnEyes = DataStorage.dragonEyeMaterialIndex;

		// Hides all three model pairs, then shows only the pair for the current dragon type.
		for(int i = 0; i < 3; i++){
			actualDragonsModels[i].SetActive(false);
			newDragonsModels[i].SetActive(false);
		}
		actualDragonsModels[DataStorage.dragonType].SetActive(true);
		newDragonsModels[DataStorage.dragonType].SetActive(true);

		dragonReskinPanel.SetActive(true);
		mainCanvas.SetActive(false);
		mainCamera.SetActive(false);
		DataStorage.freezeDragonMovement = true;


		// The current model keeps the stored look, and the preview starts from the same materials
		// and eye material.
		actualSkins[DataStorage.dragonType].materials = DataStorage.selectedDragonMaterial;
		actualEyes[DataStorage.dragonType].material = (Material)Resources.Load("Materials/DragonEyes/DragonEyes_" + DataStorage.dragonEyeMaterialIndex, typeof(Material));

		newSkins[DataStorage.dragonType].materials = DataStorage.selectedDragonMaterial;
		newEyes[DataStorage.dragonType].material = (Material)Resources.Load("Materials/DragonEyes/DragonEyes_" + DataStorage.dragonEyeMaterialIndex, typeof(Material));
	}

	public void ChangeReskinCategory(int id){
		categorySelected = id;

		for(int i = 0; i < reskinCategoriesButtons.Length; i++){
			reskinCategoriesButtons[i].interactable = true;
		}
		// Disabling the chosen button marks the active category. id must be a valid index into
		// reskinCategoriesButtons.
		reskinCategoriesButtons[id].interactable = false;

		// Everything is hidden first so that switching category never leaves an earlier panel
		// visible.
		colorPickerGO.SetActive(false);
		blackButton.SetActive(false);

		for(int i = 0; i < bodyColorsPanels.Length; i++){
			bodyColorsPanels[i].SetActive(false);
		}

		bodyColorPanel.SetActive(false);

		eyesColorsPanel.SetActive(false);

		if(id == 0){
			Debug.Log("COLOR DE CUERPO " + availableBodyColorID);
			bodyColorPanel.SetActive(true);
			// Only the swatch panel for the dragon's own color family is offered.
			bodyColorsPanels[availableBodyColorID].SetActive(true);
		}

		if(id == 4){
			eyesColorsPanel.SetActive(true);
		}

		// Body and eyes use fixed swatch panels over the background; categories 1 to 3 use the
		// free color picker and the black button instead.
		if(id == 0 || id == 4){
			backgroundPanel.SetActive(true);
		}
		else{
			backgroundPanel.SetActive(false);
			colorPickerGO.SetActive(true);
			blackButton.SetActive(true);
		}
	}

	public void ClickOnColorButton(string colorID){
		colorSelectedOnBody = colorID;

		// This writes the body slot only while the body category is selected, because
		// ChangeColorOnMaterial chooses the slot by categorySelected.
		ChangeColorOnMaterial();
	}

	public void ClickOnEyesColorButton(int id){
		// Eye materials come in banks of eight, and the bank of the stored eye index is kept. For
		// example, a stored index of 11 is in bank 8 to 15, so button 2 loads DragonEyes_10.
		if(DataStorage.dragonEyeMaterialIndex < 8){
			colorSelectedOnEyes = id;
		}
		else if(DataStorage.dragonEyeMaterialIndex >= 8 && DataStorage.dragonEyeMaterialIndex < 16){
			colorSelectedOnEyes = id + 8;
		}
		else if(DataStorage.dragonEyeMaterialIndex >= 16){
			colorSelectedOnEyes = id + 16;
		}

		// Updates only the preview eyes; the index is saved in ConfirmDragonReskin.
		newEyes[DataStorage.dragonType].material = (Material)Resources.Load("Materials/DragonEyes/DragonEyes_" + colorSelectedOnEyes, typeof(Material));
	}

	public void ClickOnRandomButton(){
		int randomValue = 0;
		// Families 0 and 8 have only variant 0, family 10 has variants 0 and 1, and the rest have
		// 0 to 9. The upper bound of Random.Range for ints is excluded.
		if(availableBodyColorID == 0 || availableBodyColorID == 8){ //standard and white
			randomValue = 0;
		}
		else if(availableBodyColorID == 10){ // yellow
			randomValue = Random.Range(0,2);
		}
		else{
			randomValue = Random.Range(0,10);
		}
		colorSelectedOnBody = availableBodyColorID.ToString() + "_" + randomValue.ToString();

		// Button number 0 to 7, which ClickOnEyesColorButton offsets into the current eye bank.
		randomValue = Random.Range(0,8);
		Debug.Log("EYES ID " + randomValue);
		ClickOnEyesColorButton(randomValue);

		string detailColor1 = GetRandomColor();
		string detailColor2 = GetRandomColor();
		string detailColor3 = GetRandomColor();

		// Replaces the body slot and all three detail slots, using the same body slot per type as
		// ChangeColorOnMaterial.
		if(DataStorage.dragonType == 0){
			selectedMaterials[1] = (Material)Resources.Load("Materials/" + colorSelectedOnBody, typeof(Material));
			selectedMaterials[2] = (Material)Resources.Load("Materials/" + detailColor1, typeof(Material));
			selectedMaterials[0] = (Material)Resources.Load("Materials/" + detailColor2, typeof(Material));
			selectedMaterials[3] = (Material)Resources.Load("Materials/" + detailColor3, typeof(Material));
		}
		else if(DataStorage.dragonType == 1){
			selectedMaterials[0] = (Material)Resources.Load("Materials/" + colorSelectedOnBody, typeof(Material));
			selectedMaterials[2] = (Material)Resources.Load("Materials/" + detailColor1, typeof(Material));
			selectedMaterials[1] = (Material)Resources.Load("Materials/" + detailColor2, typeof(Material));
			selectedMaterials[3] = (Material)Resources.Load("Materials/" + detailColor3, typeof(Material));
		}
		else if(DataStorage.dragonType == 2){
			selectedMaterials[1] = (Material)Resources.Load("Materials/" + colorSelectedOnBody, typeof(Material));
			selectedMaterials[2] = (Material)Resources.Load("Materials/" + detailColor1, typeof(Material));
			selectedMaterials[0] = (Material)Resources.Load("Materials/" + detailColor2, typeof(Material));
			selectedMaterials[3] = (Material)Resources.Load("Materials/" + detailColor3, typeof(Material));
		}

		newSkins[DataStorage.dragonType].materials = selectedMaterials;

		for(int i = 0; i < DataStorage.selectedDragonMaterial.Length; i++){
			Debug.Log(DataStorage.selectedDragonMaterial[i]);
		}
	}

	private string GetRandomColor(){
		int randomValue = 0;

		// Picks a color family from 0 to 10 with the same variant ranges as the body roll, giving
		// names such as "10_1" or "4_9".
		int randomColorID = Random.Range(0,11);
		if(randomColorID == 0 || randomColorID == 8){ //standard and white
			randomValue = 0;
		}
		else if(randomColorID == 10){ // yellow
			randomValue = Random.Range(0,2);
		}
		else{
			randomValue = Random.Range(0,10);
		}
		return randomColorID.ToString() + "_" + randomValue.ToString();
	}

	public void ConfirmDragonReskin(){
		DataStorage.freezeDragonMovement = false;
		// The eye index and body name are stored as chosen. The three detail slots are stored as
		// #RRGGBB strings read from the materials' colors.
		DataStorage.dragonEyeMaterialIndex = colorSelectedOnEyes;
		DataStorage.firstMatColor = colorSelectedOnBody;

		// Each type maps its three non-body slots to the second, third and fourth stored colors in
		// its own order; for example, type 0 stores slot 3 as the second color.
		if(DataStorage.dragonType == 0){
			DataStorage.thirdMatColor = "#" + ToHex(selectedMaterials[0].color.r) + ToHex(selectedMaterials[0].color.g) + ToHex(selectedMaterials[0].color.b);
			DataStorage.fourthMatColor = "#" + ToHex(selectedMaterials[2].color.r) + ToHex(selectedMaterials[2].color.g) + ToHex(selectedMaterials[2].color.b);
			DataStorage.secondMatColor = "#" + ToHex(selectedMaterials[3].color.r) + ToHex(selectedMaterials[3].color.g) + ToHex(selectedMaterials[3].color.b);
		}
		else if(DataStorage.dragonType == 1){
			DataStorage.thirdMatColor = "#" + ToHex(selectedMaterials[1].color.r) + ToHex(selectedMaterials[1].color.g) + ToHex(selectedMaterials[1].color.b);
			DataStorage.fourthMatColor = "#" + ToHex(selectedMaterials[2].color.r) + ToHex(selectedMaterials[2].color.g) + ToHex(selectedMaterials[2].color.b);
			DataStorage.secondMatColor = "#" + ToHex(selectedMaterials[3].color.r) + ToHex(selectedMaterials[3].color.g) + ToHex(selectedMaterials[3].color.b);
		}
		else if(DataStorage.dragonType == 2){
			DataStorage.secondMatColor = "#" + ToHex(selectedMaterials[2].color.r) + ToHex(selectedMaterials[2].color.g) + ToHex(selectedMaterials[2].color.b);
			DataStorage.thirdMatColor = "#" + ToHex(selectedMaterials[0].color.r) + ToHex(selectedMaterials[0].color.g) + ToHex(selectedMaterials[0].color.b);
			DataStorage.fourthMatColor = "#" + ToHex(selectedMaterials[3].color.r) + ToHex(selectedMaterials[3].color.g) + ToHex(selectedMaterials[3].color.b);
		}

		dragonReskinPanel.SetActive(false);
		mainCanvas.SetActive(true);
		mainCamera.SetActive(true);

		// The player renderer and DataStorage now get the same array reference as
		// selectedMaterials. The next EnableDragonReSkinPanel clones it again before editing.
		playerDragon.materials = selectedMaterials;
		DataStorage.selectedDragonMaterial = selectedMaterials;
		playerDragonEyes.material = (Material)Resources.Load("Materials/DragonEyes/DragonEyes_" + DataStorage.dragonEyeMaterialIndex, typeof(Material));

		Debug.Log("2 " + DataStorage.secondMatColor + " / 3 " + DataStorage.thirdMatColor + " / 4 " + DataStorage.fourthMatColor);

		// Flag read by DatabaseManager to persist the new skin.
		DatabaseManager.saveDragonNewSkin = true;

		CloseDragonReskinPanel();
	}

	public void CloseDragonReskinPanel(){
		DataStorage.freezeDragonMovement = false;
		dragonReskinPanel.SetActive(false);
		mainCanvas.SetActive(true);
		mainCamera.SetActive(true);
	}

	/// <summary>
	/// Scales a channel by 255 and truncates: 0.5 gives 127, which is "7F". PadLeft keeps small
	/// values two digits wide: 0.02 gives 5, which is "05".
	/// </summary>
	private string ToHex(float n) {
		return ((int)(n * 255)).ToString("X").PadLeft(2, '0');
	}
}
