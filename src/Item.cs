using UnityEngine;

//an item of the catalog (food, special item, tree, crystal) or a stack of it in the inventory
public class Item {
	public int ItemID;
	public string Name;
	public string Description;
	public string Category;
	public int Value;
	public int CostToBuy;
	public int Currency; //0 = coins | 1 = emeralds
	public int Amount;
}
