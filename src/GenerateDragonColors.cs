using UnityEngine;

//rolls the colours and eyes of a new dragon and builds the dragon materials from the colours
public class GenerateDragonColors : MonoBehaviour
{
    //the last roll of a new dragon: save it and raise it in the main scene
    public void GenerateRandomCombination()
    {
        DataStorage.firstMatColor = RandomColor(12);
        DataStorage.secondMatColor = RandomColor(9);
        DataStorage.thirdMatColor = RandomColor(9);
        DataStorage.fourthMatColor = RandomColor(9);
        DataStorage.dragonEyeMaterialIndex = Random.Range(0, 24);

        SetDragonMaterials();

        DatabaseManager.saveDragonEggInitialData = true;
        ScenesLoader.loadMainScene = true;
    }

    //a colour "C_I", the colours 0 and 8 have a single index
    string RandomColor(int colorsAmount)
    {
        int color = Random.Range(0, colorsAmount);
        int index = 0;
        if (color != 0 && color != 8)
        {
            index = Random.Range(0, 9);
        }
        return color.ToString() + "_" + index.ToString();
    }

    //the dragon materials in the slots of its type: the body colour, the three detail colours ("C_I" or a custom "#RRGGBB") and the two fixed ones
    public static void SetDragonMaterials()
    {
        int[] matID = DataStorage.mouseDragonMatID;
        if (DataStorage.dragonType == 0)
        {
            matID = DataStorage.tigerDragonMatID;
        }
        else if (DataStorage.dragonType == 1)
        {
            matID = DataStorage.seaDragonMatID;
        }

        Material[] dragonMaterial = new Material[6];
        string[] detailColors = { DataStorage.secondMatColor, DataStorage.thirdMatColor, DataStorage.fourthMatColor };
        string[] customMaterials = { "MinigameSecondMat_0", "MinigameThirdMat_0", "MinigameFourthMat_0" };

        dragonMaterial[matID[5]] = (Material)Resources.Load("Materials/" + DataStorage.firstMatColor, typeof(Material));
        dragonMaterial[matID[3]] = (Material)Resources.Load("Materials/5_3", typeof(Material));
        dragonMaterial[matID[4]] = (Material)Resources.Load("Materials/7_3", typeof(Material));
        for (int i = 0; i < 3; i++)
        {
            if (detailColors[i].Substring(0, 1) == "#")
            {
                Color tempColor;
                ColorUtility.TryParseHtmlString(detailColors[i], out tempColor);
                dragonMaterial[matID[i]] = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/" + customMaterials[i], typeof(Material));
                dragonMaterial[matID[i]].color = tempColor;
            }
            else
            {
                dragonMaterial[matID[i]] = (Material)Resources.Load("Materials/" + detailColors[i], typeof(Material));
            }
        }
        DataStorage.selectedDragonMaterial = dragonMaterial;
    }
}
