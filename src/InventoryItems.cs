using UnityEngine;
using UnityEngine.UI; 

public class InventoryItems : MonoBehaviour
{
	public MainSceneUI mainSceneUIScript;
	public MalbersAnimations.Animal animalScript;
	public StoresPanel storesPanelScript;
	public DragonReskin dragonReskinScript;
	
	public Animator inventoryAnimator;
	private GameObject itemToGiveInstantiatePlace, itemToGive, dragonPlayer;
	public GameObject tutorialItemToGiveInstantiatePlace; 
	public Sprite inventoryEmptySlot;
	public GameObject inventoryMainPanel, inventoryContentPanel;

	public static bool inventoryPanelStatus = false;

	private bool isCrystalSelected;
	private int selectedItemID, selectedItemAmount;
	[HideInInspector]
	public string selectedItemName;
	private string selectedItemCategory;
	private int selectedItemValue;

	private GameObject tempInstantiatedFood;
	public GameObject foodInstantiatePlace, crystalsAmountPanel;

	[Space(15)]
	[Header("Drop Item Selected Panel")]
	public GameObject deleteItemSelectedPanel;
	public Text deleteItemSelectedDescTxt;

	[Space(15)]
	[Header("Item Selected Panel")]
	public GameObject itemSelectedInfoPanel;
	public Image itemSelectedImage;
	public Text itemSelectedName, itemSelectedDescription;
	public GameObject dropItemSelectedButton;
	public Button itemSelectedUseButton;

	[Space(15)]
	[Header("Use Crystal Panel")]
	public GameObject useCrystalInfoPanel;
	public Image useCrystalImage;
	public Text useCrystalAmountText;
	public Button useCrystalDecreaseAmountButton, useCrystalIncreaseAmountButton;
	public Slider useCrystalAmountSlider;
	public int useCrystalAmount;


	[Space(15)]
	public Button itemsInventoryButton;
	public Button crystalsInventoryButton;

	//FOODS INVENTORY PANEL, INCLUDE EGGS
	[Space(15)]
	[Header("Item Inventory Elements")]
	public GameObject itemsInventoryPanel;
	public Button[] inventoryItemButton;
	public Image[] inventoryItemImage;
	public Text[] inventoryItemAmount;

	//CRYSTALS INVENTORY
	[Space(15)]
	[Header("Crystals Inventory Elements")]
	public GameObject crystalsInventoryPanel;
	public Button[] crystalItemButton;
	public Text[] crystalItemAmount;

	[Space(15)]
	public GameObject deleteInventoryItemPanel;
	public Text deleteInventoryItemDescription;

	[Space(15)]
	public GameObject warningInventoryPanel;
	public Text warningInventoryDesc;

	[Space(5)]
	public GameObject errorUsingCrystalsPanel;

	//PLANT A TREE MECHANIC VARIABLES
	[Space(15)]
	[Header("Plant a Tree Panel")]
	public GameObject plantATreePanel;
	public PlantATree plantATreeScript;
	public GameObject mainCanvas;
	public static bool plantTreeOnPlace;
	public Text plantTreeInstructions;
	public GameObject plantingProgressBar;

	GameObject tempGameObject;

	private void Update()
	{
		if (animalScript == null)
		{
			dragonPlayer = GameObject.FindGameObjectWithTag("Player");
			animalScript = dragonPlayer.GetComponent<MalbersAnimations.Animal>();
		}

		if (itemToGiveInstantiatePlace == null)
		{
			itemToGiveInstantiatePlace = GameObject.Find("InstantiatePlaceForItems");
		}

		if (DatabaseManager.inventoryCrystalRequestResponse)
		{
			CrystalUsedConfirmedOnDatabase();
		}

		if (DatabaseManager.errorUsingCrystals)
		{
			ReloadCrystalsInfo();
		}

		if (DatabaseManager.reloadCystalDataStatus)
		{
			DatabaseManager.reloadCystalDataStatus = false;
			ClickCrystalsButton();
			EnableUseSelectedItemButton();
		}

		if (plantTreeOnPlace)
		{
			plantTreeOnPlace = false;
			plantATreePanel.SetActive(false);
			mainCanvas.SetActive(true);
			if (DataStorage.mobileVersion)
			{
				mainSceneUIScript.mobileController.transform.SetParent(mainSceneUIScript.mobileControllerPivot_1.transform);
			}
		}


		if (DatabaseManager.inventoryRequestIsTree)
		{
			return;
		}
		else
		{ 
			if (DatabaseManager.inventoryItemRequestResponse)
			{
				if (DatabaseManager.inventoryItemUsed == "Dragon Re-Skin")
				{
					mainSceneUIScript.inventoryProcessingItemPanel.SetActive(false);
					inventoryContentPanel.SetActive(true);
					DatabaseManager.inventoryItemRequestResponse = false;
					mainSceneUIScript.HideAllPanels();
					dragonReskinScript.EnableDragonReSkinPanel();
				}
				else if (DatabaseManager.inventoryItemUsed != "Dragon Re-Skin" && DatabaseManager.inventoryItemUsed != "Dragon Reborn")
				{
					DatabaseManager.inventoryItemRequestResponse = false;
					mainSceneUIScript.inventoryProcessingItemPanel.SetActive(false);
					inventoryContentPanel.SetActive(true);

					if (selectedItemCategory == "Food")
					{
						AudioManager.itemUsedFromInventoryEnableAudio = true;

						DataStorage.throwObjectTarget = GameObject.Find(dragonPlayer.name + "/FoodInstantiatePlace");

						ClickCloseInventoryPanelButton(); 
						Debug.Log("SELECTED ITEM NAME " + selectedItemName);
						tempInstantiatedFood = Instantiate(Resources.Load("Prefabs/Props/Food/" + selectedItemName)) as GameObject;
						tempInstantiatedFood.transform.parent = itemToGiveInstantiatePlace.transform;
						tempInstantiatedFood.transform.position = itemToGiveInstantiatePlace.transform.position;

						DataStorage.freezeDragonMovement = true;
						itemSelectedUseButton.interactable = false;

						Invoke("EnableUseSelectedItemButton", 5.0f);
						Invoke("InitiateFeedProcess", 3.0f);

						//UPDATE DAILY QUEST CHICKEN PROGRESS
						if(selectedItemName == "Chicken Leg" || selectedItemName == "Steak" || selectedItemName == "Turkey")
						{
							DataStorage.dailyTasksProgress[10]++;
							DatabaseManager.dailyTaskToUpdateID = 10;
							DatabaseManager.updateDailyTaskProgress = true;

							//CHECK IF REMOVE SICKNESS
							if (DataStorage.dragonIsSick)
							{
								if (selectedItemName == "Chicken Leg")
								{
									DataStorage.dragonMood += 3;
									int randomSick = Random.Range(0, 11);
									int maxSick = Random.Range(0, 101);
									if (randomSick >= maxSick)
									{
										RemoveSickness();
									}
								}
								else if (selectedItemName == "Steak")
								{
									DataStorage.dragonMood += 5;
									int randomSick = Random.Range(0, 16);
									int maxSick = Random.Range(0, 101);
									if (randomSick >= maxSick)
									{
										RemoveSickness();
									}
								}
								else if (selectedItemName == "Turkey")
								{
									DataStorage.dragonMood += 8;
									int randomSick = Random.Range(0, 21);
									int maxSick = Random.Range(0, 101);
									if (randomSick >= maxSick)
									{
										RemoveSickness();
									}
								}
							}
						}

						//MAGIC FOOD
						else
						{
							//CUPCAKE
							if (selectedItemName == "Cupcake")
							{
								if (DataStorage.dragonEnergy < 100)
								{
									DataStorage.dragonEnergy += 5;
								} 
							}
							//VERIFY MAX VALUE IN DRAGON ENERGY
							if (DataStorage.dragonEnergy > 100)
							{
								DataStorage.dragonEnergy = 100;
							}

							if (selectedItemName == "Gingerbread Cookie")
							{
								DataStorage.dragonMood += 10;
							}

							if (selectedItemName == "Apple Pie")
							{
								DataStorage.freezeSpecialBoostTimer = true;
								DataStorage.activateSpecialStaminaBoost = true;
								Invoke("EnableSpecialBoostReceivedPanel", 5.0f);
								mainSceneUIScript.specialBoostReceivedIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/StaminaBoostIcon");
								mainSceneUIScript.specialBoostReceivedDescription.text = "Your dragon got a STAMINA BOOST for 5 minutes, use it in mini games";
							}

							if (selectedItemName == "Beschroom")
							{
								DataStorage.freezeSpecialBoostTimer = true;
								DataStorage.activateSpecialSpeedBoost = true;
								Invoke("EnableSpecialBoostReceivedPanel", 5.0f);
								mainSceneUIScript.specialBoostReceivedIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/SpeedBoostIcon");
								mainSceneUIScript.specialBoostReceivedDescription.text = "Your dragon got a SPEED BOOST for 5 minutes, use it in mini games";
							}

							if (selectedItemName == "Enshroom")
							{
								DataStorage.dragonEnergy += 10;
							}
							//VERIFY MAX VALUE IN DRAGON ENERGY
							if (DataStorage.dragonEnergy > 100)
							{
								DataStorage.dragonEnergy = 100;
							}

							if (selectedItemName == "Gluckshroom")
							{
								DataStorage.dragonMood += 30;

								int randomSick = Random.Range(0, 31);
								int maxSick = Random.Range(0, 101);

								if (randomSick >= maxSick)
								{ 
									DragonMood.dragonIsSick = true;
									DataStorage.dragonIsSick = true;
									DragonMood.sickTimer = 0;
								}
							}

							if (selectedItemName == "Heilenshroom")
							{
								//STIMULATE ISSUES
								DragonMood.dragonIsSick = false;
								DataStorage.dragonIsSick = false;
								DragonMood.sickTimer = 0;

								DataStorage.dragonIsInjured = false;
								DataStorage.dragonInjuredTimer = 0;
								DragonMood.dragonIsInjured = false;
								DatabaseManager.updateSickStatus = true;
							}

							if (selectedItemName == "Ausshroom")
							{
								DataStorage.freezeSpecialBoostTimer = true;
								DataStorage.activateSpecialStaminaBoost = true;
								Invoke("EnableSpecialBoostReceivedPanel", 5.0f);
								mainSceneUIScript.specialBoostReceivedIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/StaminaBoostIcon");
								mainSceneUIScript.specialBoostReceivedDescription.text = "Your dragon got a STAMINA BOOST for 5 minutes, use it in mini games";
							}

							if (selectedItemName == "Starkshroom")
							{
								DataStorage.freezeSpecialBoostTimer = true;
								DataStorage.activateSpecialPowerBoost = true;
								Invoke("EnableSpecialBoostReceivedPanel", 5.0f);
								mainSceneUIScript.specialBoostReceivedIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/PowerBoostIcon");
								mainSceneUIScript.specialBoostReceivedDescription.text = "Your dragon got a POWER BOOST for 5 minutes, use it in mini games";
							}

							//UPDATE DAILY TASK
							if (selectedItemName != "Bread" && selectedItemName != "Cupcake" && selectedItemName != "Gingerbread Cookie" && selectedItemName != "Apple Pie" && selectedItemName != "Pretzel")
							{
								DataStorage.dailyTasksProgress[9]++;
								DatabaseManager.dailyTaskToUpdateID = 9;
								DatabaseManager.updateDailyTaskProgress = true;
							}
						}

					}
					else if (selectedItemCategory == "Dragon Extra Heart")
					{ 
						mainSceneUIScript.HideAllPanels();
						mainSceneUIScript.displayRefilDragonHeartPanel = true;

						AudioManager.dragonHeartBeatEnableAudio = false;

						//INCREASE MOOD POINTS
						DataStorage.dragonMood += 25;
						DragonMood.updateMoodPoints = true;
					}
					else if (selectedItemCategory == "Random Crate")
					{
						DataStorage.normalItemBoughtProcess = false;

						mainSceneUIScript.HideAllPanels();
						RandomCrate.getRandomItemFromCrate = true;
						AudioManager.itemUsedFromInventoryEnableAudio = true;

					}
					else if (selectedItemCategory == "Pill")
					{  
						AudioManager.itemUsedFromInventoryEnableAudio = true;

						DataStorage.throwObjectTarget = GameObject.Find("FoodInstantiatePlace");
						tempInstantiatedFood = Instantiate(Resources.Load("Prefabs/Props/Food/Pill")) as GameObject;

						DataStorage.freezeDragonMovement = true;
						itemSelectedUseButton.interactable = false;

						Invoke("EnableUseSelectedItemButton", 3.0f);
						Invoke("InitiateFeedProcess", 1.5f);
					}
					else if (selectedItemCategory == "Bandage")
					{
						AudioManager.itemUsedFromInventoryEnableAudio = true;
						DragonAnimations.startDragonPetAnimation = true;
						DragonMood.dragonIsInjured = false;
						DataStorage.dragonIsInjured = false;
						DatabaseManager.updateSickStatus = true;
						DataStorage.dragonMood += 5;
					}

					SetInventoryReload();
				}
			}
		}

		if (DatabaseManager.inventoryReloadedFromDatabase)
		{
			DatabaseManager.inventoryReloadedFromDatabase = false;
			SetInventoryReload();
		}
	}

	void EnableSpecialBoostReceivedPanel()
	{
		mainSceneUIScript.specialBoostReceivedPanel.SetActive(true);
	}

	public void GiveFoodFromTutorial()
	{
		Debug.Log("FROM TUTORIAL");
		tempInstantiatedFood = Instantiate(Resources.Load("Prefabs/Props/Food/Apple")) as GameObject;
		DataStorage.throwObjectTarget = GameObject.Find("FoodInstantiatePlace");
 
		tempInstantiatedFood.transform.parent = itemToGiveInstantiatePlace.transform;
		tempInstantiatedFood.transform.position = itemToGiveInstantiatePlace.transform.position; 

		Invoke("InitiateFeedProcess", 3.0f);
	}

/*#######################
		MAIN BUTTONS
#######################*/
	public void DisplayInventoryPanel()
	{
		inventoryAnimator.enabled = true;
		inventoryPanelStatus = !inventoryPanelStatus;
		storesPanelScript.mainStorePanel.SetActive(false);
		storesPanelScript.storePanelStatus = false;
		if (inventoryPanelStatus)
		{
			inventoryMainPanel.SetActive(true);
			inventoryAnimator.SetBool("DisplayInventory", true);
			inventoryContentPanel.SetActive(true); 
			CancelInvoke("ClickCloseInventoryPanelButton");
		}
		else
		{
			inventoryAnimator.SetBool("DisplayInventory", false);
			Invoke("ClickCloseInventoryPanelButton", 1.5f);
		}

		SetInventoryReload();
	}

	public void SetInventoryReload()
	{
		mainSceneUIScript.inventoryProcessingItemPanel.SetActive(false);
		DatabaseManager.inventoryRequestIsTree = false;
		itemSelectedInfoPanel.SetActive(false);
		deleteItemSelectedPanel.SetActive(false);
		ClickItemsButton();
		UpdateInventory();
	}

	public void ClickCloseInventoryPanelButton()
	{
		if (inventoryPanelStatus == true)
		{
			return;
		}
		else
		{
			inventoryMainPanel.SetActive(false);
			ActivateDragonMovement();
		} 
	}

	void UpdateInventory()
	{ 
		if (foodInstantiatePlace == null)
		{
			if (DataStorage.dragonType == 0)
			{
				foodInstantiatePlace = GameObject.Find("Tiger/FoodInstantiatePlace");
			}
			else if (DataStorage.dragonType == 1)
			{
				foodInstantiatePlace = GameObject.Find("Sea/FoodInstantiatePlace");
			}
			else
			{
				foodInstantiatePlace = GameObject.Find("Mouse/FoodInstantiatePlace");
			}
		}

		//DESTROY ALL INVENTORY ITEM POSITIONS
		for (int i = 0; i < 20; i++)
		{
			inventoryItemButton[i].interactable = false;
			inventoryItemImage[i].sprite = inventoryEmptySlot;
			inventoryItemAmount[i].text = string.Empty;
		}

		//IF INVENTORY NOT EMPTY, SHOW IT ON THE HOT BAR ITEMS
		if (DataStorage.Inventory.Count > 0)
		{
			for (int i = 0; i < DataStorage.Inventory.Count; i++)
			{
				inventoryItemButton[i].interactable = true;
				if (DataStorage.Inventory[i].Category == "Food")
				{
					inventoryItemImage[i].sprite = Resources.Load<Sprite>(DataStorage.foodItemImagePath + DataStorage.Inventory[i].Name);
				}
				else if (DataStorage.Inventory[i].Category == "Special Item")
				{
					inventoryItemImage[i].sprite = Resources.Load<Sprite>(DataStorage.specialItemImagePath + DataStorage.Inventory[i].Name);
				}
				else if (DataStorage.Inventory[i].Category == "Tree")
				{
					inventoryItemImage[i].sprite = Resources.Load<Sprite>(DataStorage.treeItemImagePath + DataStorage.Inventory[i].Name);
				}
				inventoryItemAmount[i].text = DataStorage.Inventory[i].Amount.ToString();
			} 
		}
	}


/*#######################
	PANEL  BUTTONS 
#######################*/
	public void ClickItemsButton()
	{ 
		isCrystalSelected = false;
		dropItemSelectedButton.SetActive(true); 
		itemsInventoryButton.interactable = false;
		crystalsInventoryButton.interactable = true;
		itemsInventoryPanel.SetActive(true);
		crystalsInventoryPanel.SetActive(false);
	}

	public void ClickCrystalsButton()
	{ 
		useCrystalInfoPanel.SetActive(false);
		itemSelectedInfoPanel.SetActive(false);
		errorUsingCrystalsPanel.SetActive(false);
		inventoryContentPanel.SetActive(true);

		isCrystalSelected = true;
		dropItemSelectedButton.SetActive(false);
		itemsInventoryButton.interactable = true;
		crystalsInventoryButton.interactable = false;
		itemsInventoryPanel.SetActive(false);
		crystalsInventoryPanel.SetActive(true);

		for (int i = 0; i < 12; i++)
		{
			if (DataStorage.crystalAmount[i] == 0)
			{
				crystalItemButton[i].interactable = false;
			}
			else
			{
				crystalItemButton[i].interactable = true;
			}

			crystalItemAmount[i].text = DataStorage.crystalAmount[i].ToString();
		}
	}

/*#######################
	ON CLICK ITEM
#######################*/
	public void ClickOnItemFromInventory(int id)
	{
		itemSelectedInfoPanel.SetActive(true);

		//UPDATE IMAGE, NAME AND DESCRIPTION OF THE SELECTED ITEM
		if (DataStorage.Inventory[id].Category == "Food")
		{
			itemSelectedImage.sprite = Resources.Load<Sprite>(DataStorage.foodItemImagePath + DataStorage.Inventory[id].Name);
		}
		else if (DataStorage.Inventory[id].Category == "Special Item")
		{
			itemSelectedImage.sprite = Resources.Load<Sprite>(DataStorage.specialItemImagePath + DataStorage.Inventory[id].Name); 
		}
		else if (DataStorage.Inventory[id].Category == "Tree")
		{
			itemSelectedImage.sprite = Resources.Load<Sprite>(DataStorage.treeItemImagePath + DataStorage.Inventory[id].Name);
		}
		itemSelectedName.text = DataStorage.Inventory[id].Name;
		itemSelectedDescription.text = DataStorage.Inventory[id].Description;
		//UPDATE ITEM VALUES
		selectedItemID = id;
		selectedItemAmount = DataStorage.Inventory[selectedItemID].Amount;
		selectedItemName = DataStorage.Inventory[selectedItemID].Name; 
	}


	public void ClickOnCrystalFromInventory(int id)
	{
		useCrystalInfoPanel.SetActive(false);
		itemSelectedInfoPanel.SetActive(true);

		//UPDATE IMAGE, NAME AND DESCRIPTION OF THE SELECTED ITEM 
		itemSelectedImage.sprite = Resources.Load(DataStorage.crystalsImagePath + DataStorage.InventoryCrystals[id].Name, typeof(Sprite)) as Sprite; 
		itemSelectedName.text = DataStorage.InventoryCrystals[id].Name;
		itemSelectedDescription.text = DataStorage.InventoryCrystals[id].Description; 

		//UPDATE ITEM VALUES
		selectedItemID = id;
		selectedItemAmount = DataStorage.crystalAmount[selectedItemID];
		selectedItemName = DataStorage.InventoryCrystals[selectedItemID].Name;

	}

/*#######################
	USE SELECTED ITEM, USED ACTIONS ON ARRAYLIST
#######################*/
	public void ClickUseItemSelectedButton()
	{
		DatabaseManager.inventoryItemUsed = string.Empty;

		if (tempInstantiatedFood != null)
		{
			Destroy(tempInstantiatedFood);
		}

		if (isCrystalSelected)
		{
			itemSelectedInfoPanel.SetActive(false);
			useCrystalInfoPanel.SetActive(true);

			useCrystalImage.sprite = Resources.Load(DataStorage.crystalsImagePath + DataStorage.InventoryCrystals[selectedItemID].Name, typeof(Sprite)) as Sprite;
			useCrystalAmountText.text = "1";

			useCrystalDecreaseAmountButton.interactable = false;

			if (DataStorage.crystalAmount[selectedItemID] > 1)
			{
				useCrystalIncreaseAmountButton.interactable = true;
			}
			else
			{
				useCrystalIncreaseAmountButton.interactable = false;
			}

			useCrystalAmountSlider.maxValue = DataStorage.crystalAmount[selectedItemID];
			useCrystalAmountSlider.value = 1;

			useCrystalAmount = 1;
		}
		else
		{
			selectedItemCategory = DataStorage.Inventory[selectedItemID].Category;
			selectedItemValue = DataStorage.Inventory[selectedItemID].Value;


			//IF SELECTED ITEM IS FOOD
			if (DataStorage.Inventory[selectedItemID].Category == "Food")
			{ 
				if (animalScript.Fly)
				{
					warningInventoryPanel.SetActive(true);
					warningInventoryDesc.text = "Your Dragon can't eat while flying";
					Invoke("HideWarningInventoryPanel", 3.5f);
				}
				else if (animalScript.swim)
				{
					warningInventoryPanel.SetActive(true);
					warningInventoryDesc.text = "Your Dragon can't eat while swiming";
					Invoke("HideWarningInventoryPanel", 3.5f);
				}
				else if ((DataStorage.dragonHunger + 0.5) >= DataStorage.dragonMaxHungerPoints && !DataStorage.Inventory[selectedItemID].Name.Contains("hroom"))
				{
					DragonPlayNoAnimation();
				}
				//IF DRAGON ON THE FLOOR AND THERE'S PLACE TO FEED
				else
				{ 
					mainSceneUIScript.inventoryProcessingItemPanel.SetActive(true);
					inventoryContentPanel.SetActive(false);
					DataStorage.usedItemFromInventoryID = selectedItemID;
					DataStorage.usedItemFromInventoryAmount = 1;
					DatabaseManager.inventoryItemRequest = true;
				}
			}

			//IF SELECTED ITEM IS TREE
			else if (DataStorage.Inventory[selectedItemID].Category == "Tree")
			{
				if (TreePlantManager.instantiatedTrees.Count == 20)
				{
					warningInventoryPanel.SetActive(true);
					warningInventoryDesc.text = "You can't plant more trees"; 
					Invoke("HideWarningInventoryPanel", 3.5f);
				}
				else
				{
					mainSceneUIScript.inventoryProcessingItemPanel.SetActive(true);
					inventoryContentPanel.SetActive(false);
					DataStorage.usedItemFromInventoryID = selectedItemID;
					DataStorage.usedItemFromInventoryAmount = 1;
					DatabaseManager.inventoryRequestIsTree = true;

					plantingProgressBar.SetActive(false);
					plantTreeInstructions.text = "Follow the line to get to the place where you can plant your tree.";
					plantATreePanel.SetActive(true);
					plantATreeScript.enabled = true;
					plantATreeScript.calculateInitialDistances = true;
					mainCanvas.SetActive(false);
					ClickCloseInventoryPanelButton();
					inventoryMainPanel.SetActive(false);
					inventoryPanelStatus = false;

					if (DataStorage.mobileVersion)
					{
						mainSceneUIScript.mobileController.transform.SetParent(mainSceneUIScript.mobileControllerPivot_2.transform);
					}
				}
			}

			else
			{
				DataStorage.usedItemFromInventoryID = selectedItemID; 

				//OTHERS ITEMS
				switch (DataStorage.Inventory[selectedItemID].Name)
				{ 
					case "Dragon Re-Skin":
						inventoryPanelStatus = false;
						inventoryAnimator.SetBool("DisplayInventory", false);
						Invoke("ClickCloseInventoryPanelButton", 1.5f);
						selectedItemCategory = "Dragon Re-Skin";
						DatabaseManager.inventoryItemUsed = "Dragon Re-Skin";
						DataStorage.usedItemFromInventoryAmount = 1;
						DatabaseManager.inventoryItemRequest = true;
						mainSceneUIScript.inventoryProcessingItemPanel.SetActive(true);
						inventoryContentPanel.SetActive(false);
						break;

					case "Dragon Extra Heart":
						inventoryPanelStatus = false;
						inventoryAnimator.SetBool("DisplayInventory", false);
						Invoke("ClickCloseInventoryPanelButton", 1.5f);

						if (DataStorage.dragonLives == 3)
						{

							for (int i = 0; i < 3; i++)
							{
								mainSceneUIScript.refillHeartsFrames[i].sprite = Resources.Load<Sprite>("UI/Sprites/HeartIcon");
								mainSceneUIScript.heartsToRefillIcon[i].SetActive(false);

							}

							mainSceneUIScript.refillHeartDescription.text = "<color=#FF0000FF>Your dragon already had three hearts</color>";
							mainSceneUIScript.refillHeartPanel.SetActive(true);
						}
						else
						{
							Debug.Log("LIVEs " + DataStorage.dragonLives);
							selectedItemCategory = "Dragon Extra Heart";
							DataStorage.usedItemFromInventoryAmount = 1;
							DatabaseManager.inventoryItemRequest = true;
							mainSceneUIScript.inventoryProcessingItemPanel.SetActive(true);
							inventoryContentPanel.SetActive(false);
						}

						break;

					case "Dragon Reborn":
						inventoryPanelStatus = false;
						inventoryAnimator.SetBool("DisplayInventory", false);
						Invoke("ClickCloseInventoryPanelButton", 1.5f);
						DatabaseManager.loadDragonOnGraveyard = true;
						selectedItemCategory = "Dragon Reborn";
						DatabaseManager.inventoryItemUsed = "Dragon Reborn";
						break;

					case "Random Crate":
						inventoryPanelStatus = false;
						inventoryAnimator.SetBool("DisplayInventory", false);
						Invoke("ClickCloseInventoryPanelButton", 1.5f);
						if(DataStorage.Inventory.Count == 20)
						{
							MainSceneUI.displayFullInventoryPanel = true;
						}
						else
						{ 
							selectedItemCategory = "Random Crate";
							DataStorage.usedItemFromInventoryAmount = 1;
							DatabaseManager.inventoryItemRequest = true;
							mainSceneUIScript.inventoryProcessingItemPanel.SetActive(true);
							inventoryContentPanel.SetActive(false);
						}
						break;

					//PILL
					case "Pill":
						if (!DataStorage.dragonIsSick)
						{
							mainSceneUIScript.errorUsingInventoryItemPanel.SetActive(true);
							inventoryContentPanel.SetActive(false);
							mainSceneUIScript.errorUsingInventoryItemDescription.text = "<color=#FF0000FF>Your dragon is not sick</color>";
						}
						else
						{
							inventoryPanelStatus = false;
							inventoryAnimator.SetBool("DisplayInventory", false);
							Invoke("ClickCloseInventoryPanelButton", 1.5f);
							selectedItemCategory = "Pill";
							DataStorage.usedItemFromInventoryAmount = 1;
							DatabaseManager.inventoryItemRequest = true;
							mainSceneUIScript.inventoryProcessingItemPanel.SetActive(true);
							inventoryContentPanel.SetActive(false);
						}
						break;

					//BANDAGE
					case "Bandage":
						if (!DragonMood.dragonIsInjured)
						{
							mainSceneUIScript.errorUsingInventoryItemPanel.SetActive(true);
							mainSceneUIScript.errorUsingInventoryItemDescription.text = "<color=#FF0000FF>Your dragon is not injured</color>";
						}
						else
						{
							inventoryPanelStatus = false;
							inventoryAnimator.SetBool("DisplayInventory", false);
							Invoke("ClickCloseInventoryPanelButton", 1.5f);
							selectedItemCategory = "Bandage";
							DataStorage.usedItemFromInventoryAmount = 1;
							DatabaseManager.inventoryItemRequest = true;
							mainSceneUIScript.inventoryProcessingItemPanel.SetActive(true);
							inventoryContentPanel.SetActive(false);
						}
						break;
				}
			}
		}
	}

	public void InitiateFeedProcess()
	{

		//RESTORE DRAGON ENERGY FROM FAVORITE FOOD
		if (selectedItemCategory == "Pill")
		{
			Invoke("DragonPlayHappyAnimation", 5.5f);
		}
		else if (selectedItemName == DataStorage.dragonFavoriteFoodName)
		{
			//INCREASE MOOD POINTS
			DataStorage.dragonMood += 5;
			DragonMood.updateMoodPoints = true;
			if (DataStorage.dragonEnergy < 100)
			{
				DataStorage.dragonEnergy += 1;
			}

			Invoke("DragonPlayHappyAnimation", 5.5f);
		}
		else
		{
			//INCREASE MOOD POINTS
			DataStorage.dragonMood += 3;
			DragonMood.updateMoodPoints = true;
		}

		tempInstantiatedFood.GetComponent<DestroyFoodTimer>().enabled = true;
		Invoke("StartDragonEatAnimation", 1.0f);

		if(DataStorage.dragonHunger >= 90.0f)
		{
			DragonMood.hideDisplayPanel = true;
		}
	}

	void EnableUseSelectedItemButton()
	{
		itemSelectedUseButton.interactable = true;
	}

	public void HideWarningInventoryPanel()
	{
		CancelInvoke("HideWarningInventoryPanel");
		warningInventoryPanel.SetActive(false);
	}

	public void DragonPlayNoAnimation()
	{
		DragonAnimations.startDragonNoAnimation = true;
	}


	void RemoveSickness()
	{
		DataStorage.dragonMood += 10;
		DragonMood.sickTimer = 0;
		DragonMood.dragonIsSick = false;
		DataStorage.dragonIsSick = false;
		DatabaseManager.updateSickStatus = true;
	}

	void StartDragonEatAnimation()
	{
		DragonAnimations.startDragonEatAnimation = true;

		//REMOVE SICK? ONLY FOR MAGIC PILL
		if (selectedItemCategory == "Pill")
		{
			Debug.Log("Remove Sick ");
			RemoveSickness();
		}

		//INCREASE ENERGY
		else{
			if (DataStorage.dragonHunger < DataStorage.dragonMaxHungerPoints)
			{
				DataStorage.dragonHunger += selectedItemValue;
			}
			if (DataStorage.dragonHunger > DataStorage.dragonMaxHungerPoints)
			{
				DataStorage.dragonHunger = DataStorage.dragonMaxHungerPoints;
			}

			DatabaseManager.updateDragonVariables = true;
		}

		Invoke("ActivateDragonMovement", 0.5f);

		Invoke("PlayEatingAudio", 0.9f);


		mainSceneUIScript.VerifySpecialBoostInfo(); 
	}

	void PlayEatingAudio()
	{
		AudioManager.dragonEatingEnableAudio = true;
	}

	void DragonPlayHappyAnimation()
	{
		DragonAnimations.startDragonHappyAnimation = true;
	}

	void ActivateDragonMovement()
	{ 
		DataStorage.freezeDragonMovement = false;
		DataStorage.freezeDragonFly = false;
	}

/*#######################
	DELETING ACTIONS
#######################*/
	public void ClickDropSelectedItemButton()
	{
		itemSelectedInfoPanel.SetActive(false);
		deleteItemSelectedPanel.SetActive(true);
		deleteItemSelectedDescTxt.text = "Do you want to drop " + selectedItemAmount + " " + selectedItemName;

	}
	public void ClickCancelDropSelectedItemButton()
	{
		deleteItemSelectedPanel.SetActive(false);
	}
	public void ClickConfirmDropSelectedItemButton()
	{ 
		DataStorage.Inventory.RemoveAt(selectedItemID);
		DatabaseManager.updateUserInventory = true;
		itemSelectedInfoPanel.SetActive(true);
		SetInventoryReload();
	}
/*#######################
	USE CRYSTALS
#######################*/

//CHANGE AMOUNT
	public void ChangeAmountOfCrystalsToUse(int buttonID)
	{
		if (buttonID == -1)
		{
			useCrystalAmount--;
		} 
		if (buttonID == 1)
		{
			useCrystalAmount++;
		}

		if (useCrystalAmount == 1)
		{
			useCrystalDecreaseAmountButton.interactable = false;
		}
		else
		{
			useCrystalDecreaseAmountButton.interactable = true;
		}

		if (useCrystalAmount == DataStorage.crystalAmount[selectedItemID])
		{ 
			useCrystalIncreaseAmountButton.interactable = false;
		}
		else
		{ 
			useCrystalIncreaseAmountButton.interactable = true;
		} 

		useCrystalAmountSlider.value = useCrystalAmount;
		useCrystalAmountText.text = useCrystalAmount.ToString();
	}

	public void UpdateValuesOnCrystalAmountFromSlider()
	{
		useCrystalAmount = (int)useCrystalAmountSlider.value;
		useCrystalAmountText.text = useCrystalAmount.ToString();

		//SHOW BUTTONS INTERACTABLE OR NOT
		if (useCrystalAmount <= 1)
		{
			useCrystalDecreaseAmountButton.interactable = false;
		}
		else
		{
			useCrystalDecreaseAmountButton.interactable = true;
		}
		if (useCrystalAmount == DataStorage.crystalAmount[selectedItemID])
		{ 
			useCrystalIncreaseAmountButton.interactable = false;
		}
		else
		{ 
			useCrystalIncreaseAmountButton.interactable = true;
		}
	}


//USING CRYSTALS
	public void ClickCancelUseCrystalAmountPanel()
	{
		useCrystalInfoPanel.SetActive(false);
		itemSelectedInfoPanel.SetActive(true);
	}

	public void ClickConfirmUseCrystalAmountPanel()
	{
		useCrystalInfoPanel.SetActive(false);

		mainSceneUIScript.inventoryProcessingItemPanel.SetActive(true);
		inventoryContentPanel.SetActive(false);
		DataStorage.usedItemFromInventoryID = selectedItemID;
		DataStorage.usedItemFromInventoryAmount = useCrystalAmount;
		DatabaseManager.inventoryCrystalRequest = true;
		itemSelectedUseButton.interactable = false;
	} 

	void CrystalUsedConfirmedOnDatabase()
	{
		mainSceneUIScript.inventoryProcessingItemPanel.SetActive(false);
		DatabaseManager.inventoryCrystalRequestResponse = false;
		AudioManager.itemUsedFromInventoryEnableAudio = true;

		DataStorage.throwObjectTarget = GameObject.Find(dragonPlayer.name + "/CrystalPivotPoint");

		//DEBUG
		Debug.Log(DataStorage.InventoryCrystals[selectedItemID].Name);
		//ASSIGN FOODS
		tempInstantiatedFood = Instantiate(Resources.Load("Prefabs/Props/Crystal/" + DataStorage.InventoryCrystals[selectedItemID].Name)) as GameObject;

		tempInstantiatedFood.transform.parent = itemToGiveInstantiatePlace.transform;
		tempInstantiatedFood.transform.position = itemToGiveInstantiatePlace.transform.position;

		Invoke("SendInfoFromCrystalsUsedToMainUI", 2.5f);
		tempInstantiatedFood.GetComponent<DestroyFoodTimer>().enabled = true;
	}

	void SendInfoFromCrystalsUsedToMainUI()
	{
		mainSceneUIScript.useInventoryCrystal = true;
	}

	void ReloadCrystalsInfo()
	{
		DatabaseManager.reloadCrystalsData = true;
		DatabaseManager.errorUsingCrystals = false;
		errorUsingCrystalsPanel.SetActive(true);
		inventoryContentPanel.SetActive(false);
	}

	void InventoryItemUsedConfirmedOnDatabase()
	{
		DatabaseManager.inventoryCrystalRequestResponse = false;
		mainSceneUIScript.useInventoryCrystal = true;
		DataStorage.freezeDragonMovement = true;
		itemSelectedUseButton.interactable = false;

		Invoke("EnableUseSelectedItemButton", 3.0f);
		Invoke("InitiateFeedProcess", 1.5f);
	}

	void ReloadInventoryInfo()
	{
		DatabaseManager.reloadCrystalsData = true;
		DatabaseManager.errorUsingCrystals = false;
		errorUsingCrystalsPanel.SetActive(true);
		inventoryContentPanel.SetActive(false);
	}
}
