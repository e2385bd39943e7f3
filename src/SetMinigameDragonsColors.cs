/*
 * Builds and applies material sets for six minigame dragons from the per-dragon colour settings in
 * DataStorage. Two static flags trigger the work. assignDragonColors paints the dragon models
 * found in the scene by fixed names. assigRenderDragonColors paints the dragons held in
 * instantiatedRenderedDragon. Each flag is cleared when handled, so one request paints once. Both
 * methods repeat the same steps: pick the slot map for the dragon type, load fixed and named
 * materials, tint per-dragon custom materials for hex codes, assign the array to the
 * SkinnedMeshRenderer and set the eye material.
 */
using UnityEngine;

public class SetMinigameDragonsColors : MonoBehaviour {

    /// <summary>
    /// Indexed by minigame slot 0–5. AssignDragonColors reads each entry's DragonGrowth for the eye
    /// object, so all six must be set before the flag is raised.
    /// </summary>
    public static GameObject[] instantiatedMinigameDragons = new GameObject[6];
    /// <summary>
    /// Both request flags are static so other scripts can raise them. Update handles them on the
    /// next frame.
    /// </summary>
    public static bool assignDragonColors;
	public static bool assigRenderDragonColors;
    /// <summary>
    /// Six rendered dragons. Each entry's name is used to find its model, and its DragonGrowth
    /// supplies the eyes.
    /// </summary>
    public static GameObject[] instantiatedRenderedDragon = new GameObject[6];
    SkinnedMeshRenderer dragonMesh;
    GameObject tempDragonModel;
    GameObject dragonEyes;

    /// <summary>
    /// One six-slot array reused for every dragon in the loop. The slot positions come from the
    /// dragon type's MatID map.
    /// </summary>
    Material[] tempDragonMaterial = new Material[6];

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if(assignDragonColors)
        {
            AssignDragonColors();
        }

		if(assigRenderDragonColors)
		{
			AssigRenderDragonColors();
		}
    }

    void AssignDragonColors()
    {
        assignDragonColors = false;
        Material tempMatForColor;

        Color auxCol;
        auxCol = new Color();

        
        // Slot indices for the second, third and fourth colours, taken from the type's map. If a
        // type is not 0–2 they keep the previous dragon's values.
        int secondCol = 0;
        int thirdCol = 0;
        int fourthCol = 0;
        

        // The fixed count of 6 matches the DataStorage per-dragon arrays and the static dragon
        // arrays.
        for (int i = 0; i < 6; i++)
        {
            // Type 0, 1 and 2 select the tiger, sea and mouse maps. In each map, entries 0–2 hold
            // the colour slots, 3 and 4 get fixed materials and 5 gets the first colour.
            if(DataStorage.dragonsForMinigamesDragonType[i] == 0)
            {
                // The first colour is always a material name loaded from the Materials folder.
                tempDragonMaterial[DataStorage.tigerDragonMatID[5]] = Resources.Load("Materials/" + DataStorage.firstsMatColorForMinigames[i], typeof(Material)) as Material;
                secondCol = DataStorage.tigerDragonMatID[0];
                thirdCol = DataStorage.tigerDragonMatID[1];
                fourthCol = DataStorage.tigerDragonMatID[2];

                // These two slots get the same fixed materials for every dragon type.
                tempDragonMaterial[DataStorage.tigerDragonMatID[3]] = Resources.Load("Materials/5_3", typeof(Material)) as Material;
                tempDragonMaterial[DataStorage.tigerDragonMatID[4]] = Resources.Load("Materials/7_3", typeof(Material)) as Material;
            }
            else if (DataStorage.dragonsForMinigamesDragonType[i] == 1)
            {
                tempDragonMaterial[DataStorage.seaDragonMatID[5]] = Resources.Load("Materials/" + DataStorage.firstsMatColorForMinigames[i], typeof(Material)) as Material;
                secondCol = DataStorage.seaDragonMatID[0];
                thirdCol = DataStorage.seaDragonMatID[1];
                fourthCol = DataStorage.seaDragonMatID[2];

                tempDragonMaterial[DataStorage.seaDragonMatID[3]] = Resources.Load("Materials/5_3", typeof(Material)) as Material;
                tempDragonMaterial[DataStorage.seaDragonMatID[4]] = Resources.Load("Materials/7_3", typeof(Material)) as Material;
            }
            else if (DataStorage.dragonsForMinigamesDragonType[i] == 2)
            {
                tempDragonMaterial[DataStorage.mouseDragonMatID[5]] = Resources.Load("Materials/" + DataStorage.firstsMatColorForMinigames[i], typeof(Material)) as Material;
                secondCol = DataStorage.mouseDragonMatID[0];
                thirdCol = DataStorage.mouseDragonMatID[1];
                fourthCol = DataStorage.mouseDragonMatID[2];

                tempDragonMaterial[DataStorage.mouseDragonMatID[3]] = Resources.Load("Materials/5_3", typeof(Material)) as Material;
                tempDragonMaterial[DataStorage.mouseDragonMatID[4]] = Resources.Load("Materials/7_3", typeof(Material)) as Material;
            }

            // A value starting with "#" is a hex colour, for example "#00FF00" for green. Any
            // other value names a material in the Materials folder.
            if (DataStorage.secondsMatColorForMinigames[i].Substring(0, 1) == "#")
            {
                // The return value of TryParseHtmlString is not checked, so the tint is whatever
                // auxCol holds afterwards.
                ColorUtility.TryParseHtmlString(DataStorage.secondsMatColorForMinigames[i], out auxCol);
                // Each dragon index has its own tintable material asset, for example
                // MinigameSecondMat_3 for dragon 3, so tinting one dragon leaves the others
                // unchanged.
                tempMatForColor = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameSecondMat_" + i, typeof(Material));
                tempMatForColor.color = auxCol;
                tempDragonMaterial[secondCol] = tempMatForColor;
            }
            else
            {
                tempDragonMaterial[secondCol] = Resources.Load("Materials/" + DataStorage.secondsMatColorForMinigames[i], typeof(Material)) as Material;
            }

            if (DataStorage.thirdsMatColorForMinigames[i].Substring(0, 1) == "#")
            {
                ColorUtility.TryParseHtmlString(DataStorage.thirdsMatColorForMinigames[i], out auxCol);
                tempMatForColor = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameThirdMat_" + i, typeof(Material));
                tempMatForColor.color = auxCol;
                tempDragonMaterial[thirdCol] = tempMatForColor;
            }
            else
            {
                tempDragonMaterial[thirdCol] = Resources.Load("Materials/" + DataStorage.thirdsMatColorForMinigames[i], typeof(Material)) as Material;
            }

            if (DataStorage.fourthsMatColorForMinigames[i].Substring(0, 1) == "#")
            {
                ColorUtility.TryParseHtmlString(DataStorage.fourthsMatColorForMinigames[i], out auxCol);
                tempMatForColor = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameFourthMat_" + i, typeof(Material));
                tempMatForColor.color = auxCol;
                tempDragonMaterial[fourthCol] = tempMatForColor;
            }
            else
            {
                tempDragonMaterial[fourthCol] = Resources.Load("Materials/" + DataStorage.fourthsMatColorForMinigames[i], typeof(Material)) as Material;
            }

			// Slot 2 uses the model under "PlayerDragon". Every other slot uses "MiniGameDragon_"
			// plus its index.
			if (i != 2) {
				tempDragonModel = GameObject.Find ("MiniGameDragon_" + i + "/DragonModel");
			} 
			else 
			{
				tempDragonModel = GameObject.Find ("PlayerDragon/DragonModel");
			}
			
            // The renderer gets the whole array at once, replacing all of its materials.
            dragonMesh = tempDragonModel.GetComponent<SkinnedMeshRenderer>();
            dragonMesh.materials = tempDragonMaterial;

			// The eyes always come from instantiatedMinigameDragons[i], including slot 2, whose
			// body model was found under "PlayerDragon".
			dragonEyes = instantiatedMinigameDragons[i].GetComponent<DragonGrowth>().dragonEyes;
            dragonEyes.GetComponent<MeshRenderer>().material = Resources.Load("Materials/DragonEyes/DragonEyes_" + DataStorage.eyesMaterialIndexForMinigames[i], typeof(Material)) as Material;
        }
    }

	/// <summary>
	/// Builds the materials the same way as AssignDragonColors. Only the source of the model and
	/// eyes differs.
	/// </summary>
	void AssigRenderDragonColors()
	{
		assigRenderDragonColors = false;
		Material tempMatForColor;

		Color auxCol;
		auxCol = new Color();


		int secondCol = 0;
		int thirdCol = 0;
		int fourthCol = 0;


		for (int i = 0; i < 6; i++)
		{
			if(DataStorage.dragonsForMinigamesDragonType[i] == 0)
			{
				tempDragonMaterial[DataStorage.tigerDragonMatID[5]] = Resources.Load("Materials/" + DataStorage.firstsMatColorForMinigames[i], typeof(Material)) as Material;
				secondCol = DataStorage.tigerDragonMatID[0];
				thirdCol = DataStorage.tigerDragonMatID[1];
				fourthCol = DataStorage.tigerDragonMatID[2];

				tempDragonMaterial[DataStorage.tigerDragonMatID[3]] = Resources.Load("Materials/5_3", typeof(Material)) as Material;
				tempDragonMaterial[DataStorage.tigerDragonMatID[4]] = Resources.Load("Materials/7_3", typeof(Material)) as Material;
			}
			else if (DataStorage.dragonsForMinigamesDragonType[i] == 1)
			{
				tempDragonMaterial[DataStorage.seaDragonMatID[5]] = Resources.Load("Materials/" + DataStorage.firstsMatColorForMinigames[i], typeof(Material)) as Material;
				secondCol = DataStorage.seaDragonMatID[0];
				thirdCol = DataStorage.seaDragonMatID[1];
				fourthCol = DataStorage.seaDragonMatID[2];

				tempDragonMaterial[DataStorage.seaDragonMatID[3]] = Resources.Load("Materials/5_3", typeof(Material)) as Material;
				tempDragonMaterial[DataStorage.seaDragonMatID[4]] = Resources.Load("Materials/7_3", typeof(Material)) as Material;
			}
			else if (DataStorage.dragonsForMinigamesDragonType[i] == 2)
			{
				tempDragonMaterial[DataStorage.mouseDragonMatID[5]] = Resources.Load("Materials/" + DataStorage.firstsMatColorForMinigames[i], typeof(Material)) as Material;
				secondCol = DataStorage.mouseDragonMatID[0];
				thirdCol = DataStorage.mouseDragonMatID[1];
				fourthCol = DataStorage.mouseDragonMatID[2];

				tempDragonMaterial[DataStorage.mouseDragonMatID[3]] = Resources.Load("Materials/5_3", typeof(Material)) as Material;
				tempDragonMaterial[DataStorage.mouseDragonMatID[4]] = Resources.Load("Materials/7_3", typeof(Material)) as Material;
			}

			if (DataStorage.secondsMatColorForMinigames[i].Substring(0, 1) == "#")
			{
				ColorUtility.TryParseHtmlString(DataStorage.secondsMatColorForMinigames[i], out auxCol);
				tempMatForColor = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameSecondMat_" + i, typeof(Material));
				tempMatForColor.color = auxCol;
				tempDragonMaterial[secondCol] = tempMatForColor;
			}
			else
			{
				tempDragonMaterial[secondCol] = Resources.Load("Materials/" + DataStorage.secondsMatColorForMinigames[i], typeof(Material)) as Material;
			}

			if (DataStorage.thirdsMatColorForMinigames[i].Substring(0, 1) == "#")
			{
				ColorUtility.TryParseHtmlString(DataStorage.thirdsMatColorForMinigames[i], out auxCol);
				tempMatForColor = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameThirdMat_" + i, typeof(Material));
				tempMatForColor.color = auxCol;
				tempDragonMaterial[thirdCol] = tempMatForColor;
			}
			else
			{
				tempDragonMaterial[thirdCol] = Resources.Load("Materials/" + DataStorage.thirdsMatColorForMinigames[i], typeof(Material)) as Material;
			}

			if (DataStorage.fourthsMatColorForMinigames[i].Substring(0, 1) == "#")
			{
				ColorUtility.TryParseHtmlString(DataStorage.fourthsMatColorForMinigames[i], out auxCol);
				tempMatForColor = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameFourthMat_" + i, typeof(Material));
				tempMatForColor.color = auxCol;
				tempDragonMaterial[fourthCol] = tempMatForColor;
			}
			else
			{
				tempDragonMaterial[fourthCol] = Resources.Load("Materials/" + DataStorage.fourthsMatColorForMinigames[i], typeof(Material)) as Material;
			}


			// Finds the model by the rendered dragon's name plus "/DragonModel", so that name has
			// to pick out the right object in the scene.
			tempDragonModel = GameObject.Find (instantiatedRenderedDragon[i].transform.name + "/DragonModel");
			dragonMesh = tempDragonModel.GetComponent<SkinnedMeshRenderer>();
			dragonMesh.materials = tempDragonMaterial;

			// The eye material comes from the per-dragon index, for example index 3 loads
			// "Materials/DragonEyes/DragonEyes_3".
			dragonEyes = instantiatedRenderedDragon[i].GetComponent<DragonGrowth>().dragonEyes;
			dragonEyes.GetComponent<MeshRenderer>().material = Resources.Load("Materials/DragonEyes/DragonEyes_" + DataStorage.eyesMaterialIndexForMinigames[i], typeof(Material)) as Material;
		}
	}
}
