using UnityEngine;

//opens a random crate: a random item of the catalog arrives in the inventory
public class RandomCrate : MonoBehaviour
{
    public static bool getRandomItemFromCrate;

    public MainSceneUI mainSceneUIScript;

    void Update()
    {
        if (getRandomItemFromCrate)
        {
            getRandomItemFromCrate = false;

            //the item is given as the fruits of a tree are, for nothing
            DataStorage.itemSelectedOnShopID = Random.Range(0, DataStorage.InventoryItems.Count);
            DataStorage.itemSelectedOnShopAmount = Random.Range(1, 4);
            DataStorage.purchaseOnShopTotal = 0;
            DataStorage.normalItemBoughtProcess = false;
            DatabaseManager.itemPurchaseOnStoreRequest = true;

            Debug.Log("RANDOM CRATE " + DataStorage.InventoryItems[DataStorage.itemSelectedOnShopID].Name);
            mainSceneUIScript.DisplayReceivedItemPanel(0, DataStorage.itemSelectedOnShopID, DataStorage.itemSelectedOnShopAmount);
        }
    }
}
