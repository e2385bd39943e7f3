/*
 * Drives the in-game shop and player market screens. These are a catalog store that sells items
 * and crystals for coins or emeralds, a global market for buying other players' offers, a form for
 * listing inventory items or crystals, a list of the player's own offers, and a list of sale
 * notifications to claim. User actions write request flags and values into the static
 * DatabaseManager and DataStorage classes. Update polls the matching response flags each frame,
 * clears each one, and shows the outcome in the shared processing and received-item panels.
 * ChangeStoreCategoryPanel is the hub: it switches among tabs 0 to 8, resets the detail pane and
 * starts the load each tab needs. Private fields such as receivedItemName, receivedItemAmount and
 * receivedItemCost carry values from the click that starts a request to the Update branch that
 * reports its result.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoresPanel : MonoBehaviour {
	public MainSceneUI mainSceneScript;
	public AdvancedTutorial advancedTutorialScript;

	public GameObject mainStorePanel;
	/// <summary>
	/// Whether the store is open. EnableStorePanel toggles it, and ClickOnCloseButton only plays
	/// the close animation while it is false.
	/// </summary>
	[HideInInspector]
	public bool storePanelStatus;
	public GameObject storeParentPanel;
	public GameObject storesPanel;
	public GameObject marketPanel;

	/// <summary>
	/// Panels and buttons are indexed by the tab ID that ChangeStoreCategoryPanel receives (0 to
	/// 8). Both arrays are walked with the same index, so categoriesButtons needs at least as many
	/// entries as categoriesPanels.
	/// </summary>
	[Header("Categories")]
	[Space(5)]
	public GameObject[] categoriesPanels;
	public Button[] categoriesButtons;

	/// <summary>
	/// The current tab. It decides which catalog list SelectItemOnStore maps through and which
	/// sprite folder Update uses for a store purchase result.
	/// </summary>
	[Space(5)]
	int categorySelected;
	/// <summary>
	/// Inside SelectItemOnStore this briefly holds the clicked button index. Afterwards it is the
	/// InventoryItems index for tabs 0, 2 and 3, or the InventoryCrystals index for tab 1.
	/// </summary>
	int itemOnStoreSelectedID;

	public Text storeCategoryTitle;
	public Text itemSelectedName;
	public Text itemSelectedDescription;
	/// <summary>
	/// The catalog amount chosen with the slider or the plus and minus buttons. It starts at 1 on
	/// every new selection.
	/// </summary>
	int storeItemAmount;
	/// <summary>
	/// The unit price of the selected catalog entry. storeItemTotal is recomputed from it, times
	/// storeItemAmount, whenever the amount changes.
	/// </summary>
	int itemSelectedCost;
	public Text storeItemAmountDisplay;
	public Slider storeItemAmountSlider;
	public Button increaseAmountButton;
	public Button decreaseAmountButton;
	public Image itemCurrencyImage;
	int storeItemTotal;
	public Text storeItemTotalDisplay;
	public Button storeItemBuyButton;

	[Header("Food Items Store Buttons")]
	[Space(5)]
	public Button[] foodItemStoreButtons;

	[Header("Crystals Items Store Buttons")]
	[Space(5)]
	public Button[] crystalsItemStoreButtons;

	[Header("Special Items Store Buttons")]
	[Space(5)]
	public Button[] specialItemStoreButtons;

	[Header("Trees Items Store Buttons")]
	[Space(5)]
	public Button[] treesItemStoreButtons;

	[Header("Global Offers Variables")]
	[Space(5)]
	public GameObject globalOffersAlredyLoadedPanel;
	public GameObject globalOffersLoadingPanel;
	public Button[] globalOffersItemsButton;
	public Image[] globalOffersItemImage;
	public Text[] globalOffersItemName;
	public GameObject[] globalOffersButtonsToHide;

	[Header("Create Offer")]
	[Space(5)]
	public GameObject[] inventoryItemToCreateOfferGO;
	public Image[] inventoryItemToCreateOfferImage;
	public Text[] inventoryItemToCreateOfferName;
	public GameObject[] inventoryCrystalToCreateOfferGO = new GameObject[12];
	public Image[] inventoryCrystalToCreateOfferImage = new Image[12];
	public Text[] inventoryCrystalToCreateOfferName = new Text[12];
	/// <summary>
	/// True when the offer being built is for an inventory item, false for a crystal. It picks
	/// which owned-amount source the amount buttons and the slider check against.
	/// </summary>
	bool itemSelectedToCreateMarketOffer;
	/// <summary>
	/// An index into DataStorage.Inventory for items, or into InventoryCrystals and crystalAmount
	/// for crystals; it is not a catalog item ID.
	/// </summary>
	int itemSelectedToCreateMarketOfferID;
	public GameObject objectSelectedToCreateOfferPanel;
	public GameObject notSelectedItemToCreateOfferPanel;
	public Image selectedItemToCreateMarketOfferImage;
	public Text selectedItemToCreateMarketOfferName;
	public Text selectedItemToCreateMarketOfferDescription;
	public InputField selectedItemToCreateMarketOfferPrice;
	int selectedItemToCreateMarketOfferPricePerUnit;
	public Text selectedItemToCreateMarketOfferAmountDisplay;
	int selectedItemToCreateMarketOfferAmount;
	public Button selectedItemToCreateMarketOfferDecreaseButton;
	public Button selectedItemToCreateMarketOfferIncreaseButton;
	public Slider selectedItemToCreateMarketOfferSlider;
	int selectedItemToCreateMarketOfferTotal;
	public Text selectedItemToCreateMarketOfferDisplay;
	public Button selectedItemToCreateMarketOfferBuyButton;
	public GameObject processingOfferOnMarketCreationPanel;
	public Text processingOfferOnMarketCreationTitle;
	public Text processingOfferOnMarketCreationDescription;
	public GameObject processingOfferOnMarketCreationCloseButton;
	public GameObject crystalsDivFromInventoryToMarket;

	/// <summary>
	/// globalOffersItemID maps a global market button position (0 to 34) to an InventoryItems
	/// index. Start fills it with IDs 0 to 8, 22 to 28, 9 to 14, 29 to 34 and 15 to 21, 35 entries
	/// in all. Buttons from position 35 on are crystals, at crystal index position minus 35.
	/// </summary>
	[Header("Global Offers")]
	[Space(5)]
	List<int> globalOffersItemID = new List<int>();
	/// <summary>
	/// Set on the first opening of the global market tab, so the button sprites are loaded only
	/// once.
	/// </summary>
	bool imagesLoaded;
	/// <summary>
	/// The InventoryItems index (for an item) or crystal index (for a crystal) of the entry chosen
	/// in the global market list. It is -1 until the first choice.
	/// </summary>
	int itemSelectedOnMarketOfferID;
	public Image itemSelectedOnGlobalOfferImage;
	public Text itemSelectedOnGlobalOfferName;
	public GameObject[] itemSelectedOfferGO = new GameObject[10];
	public Text[] itemSelectedOfferInfoDisplay = new Text[10];
	/// <summary>
	/// Four parallel lists that ClickOnGlobalOfferItem rebuilds with the offers for one chosen
	/// entry. The same position in each list describes one offer, and that position is the row
	/// index used by the offer rows and by ClickToSelectOfferOnMarket.
	/// </summary>
	public List<int> marketOffersID = new List<int>();
	public List<int> marketOffersItemAmount = new List<int>();
	public List<int> marketOffersPricePerUnit = new List<int>();
	public List<int> marketOffersUserID = new List<int>();
	int selectedOfferIDFromMarket;
	/// <summary>
	/// The row index into those parallel lists for the offer the player is buying from.
	/// </summary>
	int itemSelectedOnGlobalMarketID;
	/// <summary>
	/// The largest amount the market slider allows: the units the coins can pay for, capped by the
	/// offer's stock.
	/// </summary>
	int maxAmountToPurchaseOnGlobalMarket;
	public GameObject itemListOnGlobalMarket;
	public GameObject selectedItemOnGlobalOfferPanel;
	public Button decreaseItemAmountOnGlobalOffers;
	public Button increaseItemAmountOnGlobalOffers;
	public Slider itemAmountOnGlobalOffersSlider;
	public Text itemSelectedOnGlobalOffersAmountDisplay;
	int itemSelectedOnGlobalOffersAmount;
	public Text itemSelectedOnGlobalOffersTotalDisplay;
	int itemSelectedOnGlobalOffersTotal;
	public Button buyGlobalOfferOnMarketButton;
	int selectedOfferSellerID;
	public GameObject ownMarketOfferPanel;
	public GameObject confirmPurchaseOnMarketPanel;
	public Text confirmPurchaseOnMarketDescription;
	public GameObject processingPurchaseOnShopPanel;
	public GameObject closeProcessingOnShopPanelButton;
	public Text processingPurchaseOnShopDescription;

	public GameObject receivedItemPanel;
	public Image receivedItemImage;
	public Text receivedItemDescription;
	/// <summary>
	/// Text for the result panel. The click that starts a request fills these, and Update reads
	/// them when the response arrives. receivedItemCost is parsed back to an int to charge a market
	/// purchase.
	/// </summary>
	string receivedItemName;
	string receivedItemAmount;
	string receivedItemCost;

	[Header("Your Offers")]
	[Space(5)]
	public GameObject[] yourOffersButtonGo = new GameObject[25];
	public Text[] yourOffersItemDescription = new Text[25];
	public Image yourOfferItemSelectedImage;
	public Text yourOfferItemSelectedName;
	public Button deleteYourOfferButton;
	public GameObject noOffersOnMarketPanel;
	public GameObject confirmDeleteOfferFromMarketPanel;

	[Header("Market Notifications")]
	[Space(5)]
	public GameObject marketOffersLoadingNotificationPanel;
	public GameObject marketNotificationsList;
	public GameObject[] marketNotificationGoItem;
	public Text[] marketNotificationDescription;
	public Button[] marketNotificationClaimButton;
	public GameObject marketNotificationScrollbar;

	[Space(5)]
	public Animator storePanelAnimator;

	/// <summary>
	/// Each list maps a catalog button position to an InventoryItems index, one list per catalog
	/// tab. Start appends to them, so the positions are only correct if the lists start empty.
	/// </summary>
	[Space(5)]
	public List<int> foodCategoryStoreID = new List<int>();
	public List<int> specialItemCategoryStoreID = new List<int>();
	public List<int> treeCategoryStoreID = new List<int>();

	/// <summary>
	/// Builds the fixed index tables. Food gets IDs 0 to 8, 22 and 25 to 28 (14 entries, so food
	/// button 9 maps to item 22). Special items get 9 to 11 and 29 to 34 (9 entries). Trees get 15
	/// to 21 (7 entries).
	/// </summary>
	void Start () {
		storePanelStatus = false;
		// -1 marks that no global market entry has been chosen yet.
		itemSelectedOnMarketOfferID = -1;

		// Hides the offer rows and disables the market amount controls before any market data
		// exists.
		ResetValuesOnGlobalMarketOffers();

		for (int i = 0; i < 9; i++) {
			foodCategoryStoreID.Add (i);
		}
		foodCategoryStoreID.Add (22);
		for (int i = 25; i < 29; i++) {
			foodCategoryStoreID.Add (i);
		}

		for (int i = 9; i < 12; i++) {
			specialItemCategoryStoreID.Add (i);
		}

		for (int i = 29; i < 35; i++) {
			specialItemCategoryStoreID.Add (i);
		}

		for (int i = 15; i < 22; i++) {
			treeCategoryStoreID.Add (i);
		}

		//GLOBAL OFFERS INVENTORY LIST
		for (int i = 0; i < 9; i++) {
			globalOffersItemID.Add (i);
		}

		for (int i = 22; i < 29; i++) {
			globalOffersItemID.Add (i);
		}

		for (int i = 9; i < 15; i++) {
			globalOffersItemID.Add (i);
		}

		for (int i = 29; i < 35; i++) {
			globalOffersItemID.Add (i);
		}

		for (int i = 15; i < 22; i++) {
			globalOffersItemID.Add (i);
		}
	}

	/// <summary>
	/// Polls the DatabaseManager response flags once per frame. Result branches clear their own
	/// flag at once so each response is handled a single time; the load branches leave that to the
	/// Set method they call. Results swap the processing panel for the store plus the received-item
	/// panel, and several branches end in ChangeStoreCategoryPanel to refresh the tab they came
	/// from.
	/// </summary>
	void Update () {
		// A store purchase response is only handled while normalItemBoughtProcess is set, which
		// EnableStorePanel does on opening. Otherwise the flag stays set until
		// ChangeStoreCategoryPanel clears it on the next tab change.
		if (DatabaseManager.itemPurchaseOnStoreResponse) {
			if (DataStorage.normalItemBoughtProcess) {
				DatabaseManager.itemPurchaseOnStoreResponse = false;
				if (DatabaseManager.itemPurchaseOnStoreSuccess) {
					processingPurchaseOnShopPanel.SetActive (false);
					storeParentPanel.SetActive (true);
					receivedItemPanel.SetActive (true);
					// DataStorage.itemSelectedOnShopID is an InventoryItems index for tabs 0, 2
					// and 3 and an InventoryCrystals index for tab 1. The tab that is still
					// selected therefore picks both the list and the sprite folder.
					if (categorySelected == 0) {
						receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.foodItemImagePath + DataStorage.InventoryItems[(DataStorage.itemSelectedOnShopID)].Name);
					}
					else if (categorySelected == 1) {
						receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + DataStorage.InventoryCrystals[(DataStorage.itemSelectedOnShopID)].Name);
					}
					else if (categorySelected == 2) {
						receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.specialItemImagePath + DataStorage.InventoryItems [(DataStorage.itemSelectedOnShopID)].Name);
					}
					else if (categorySelected == 3) {
						receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.treeItemImagePath + DataStorage.InventoryItems [(DataStorage.itemSelectedOnShopID)].Name);
					}

					// SelectItemOnStore set coinsCurrency for the bought entry, so the message
					// names the currency that was charged.
					if (DataStorage.coinsCurrency) {
						receivedItemDescription.text = "You bought " + receivedItemAmount+ " " + receivedItemName + " for " + DataStorage.purchaseOnShopTotal.ToString() + " coins.";
					}
					else {
						receivedItemDescription.text = "You bought " + receivedItemAmount+ " " + receivedItemName + " for " + DataStorage.purchaseOnShopTotal.ToString() + " emeralds.";
					}

					// Reloading the tab clears the purchase flags and reselects the first entry,
					// which recomputes affordability from the current balance.
					ChangeStoreCategoryPanel (categorySelected);

                    AudioManager.itemBoughtAudioEnableAudio = true;
                }
                else {
					processingPurchaseOnShopPanel.SetActive (true);
					storeParentPanel.SetActive (false);
					processingPurchaseOnShopDescription.text = "<color=#F95C5CFF>An error occurred during the purchase, try again please</color>";
					closeProcessingOnShopPanelButton.SetActive (true);
				}
			}
		}

		// The offer creation result. The close button appears only now, so the processing panel
		// that CreateMarketOffer opened cannot be dismissed while the request is pending.
		if (DatabaseManager.createMarketOfferResponse) {
			DatabaseManager.createMarketOfferResponse = false;
			processingOfferOnMarketCreationCloseButton.SetActive (true);
			if (DatabaseManager.createMarketOfferSuccess) {
				processingOfferOnMarketCreationTitle.text = "OFFER CREATED";
				processingOfferOnMarketCreationDescription.text = "Your offer was created successfully.";
			}
			else {
				processingOfferOnMarketCreationTitle.text = "AN ERROR OCURRED";
				processingOfferOnMarketCreationDescription.text = "There was an error creating your offer in the market, please try again.";
			}
		}

		// SetMarketOffersInformation clears this flag itself, as the own-offers and notification
		// setters do for theirs.
		if (DatabaseManager.loadingMarketInfoResponse) {
			SetMarketOffersInformation ();
		}

		// The global market purchase result. The market tab is reloaded and the amount controls
		// reset before success is checked, so the offer list is fetched again in both outcomes.
		if (DatabaseManager.purchaseOnGlobalMarketResponse) {
			DatabaseManager.purchaseOnGlobalMarketResponse = false;

			ChangeStoreCategoryPanel (6);
			ResetValuesOnGlobalMarketOffers ();

			if (DatabaseManager.purchaseOnGlobalMarketSuccess) {
				processingPurchaseOnShopPanel.SetActive (false);
				storeParentPanel.SetActive (true);

                AudioManager.itemBoughtAudioEnableAudio = true;

				receivedItemPanel.SetActive (true);
				Debug.Log ("ITEM ID " + DataStorage.offerOnMarketItemID);
				// ClickOnGlobalOfferItem set offerOnMarketIsItem and offerOnMarketItemID. For
				// items the sprite folder is chosen by Category, and any category other than Food
				// or Special Item uses the tree folder.
				if (DataStorage.offerOnMarketIsItem) {
					if (DataStorage.InventoryItems[DataStorage.offerOnMarketItemID].Category == "Food") {
						receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.foodItemImagePath + DataStorage.InventoryItems[DataStorage.offerOnMarketItemID].Name);
					}
					else if (DataStorage.InventoryItems[DataStorage.offerOnMarketItemID].Category == "Special Item") {
						receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.specialItemImagePath + DataStorage.InventoryItems [(DataStorage.offerOnMarketItemID)].Name);
					}
					else {
						receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.treeItemImagePath + DataStorage.InventoryItems[(DataStorage.offerOnMarketItemID)].Name);
					}
				}
				else {
					receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + DataStorage.InventoryCrystals[(DataStorage.offerOnMarketItemID)].Name);
				}
				Debug.Log ("COINS TO TAKE " + receivedItemCost);
				receivedItemDescription.text = "You bought " + receivedItemAmount + " " + receivedItemName + " for " + receivedItemCost + " coins.";
				// Coins are charged locally from receivedItemCost, the total stored by
				// ClickOnBuyitemFromGlobalMarket. For 4 units at 30 each, 120 is taken from
				// userCoins and 120 is added to coinsUsedAmount.
				DataStorage.userCoins -= int.Parse (receivedItemCost);
				mainSceneScript.playerCoins.text = DataStorage.userCoins.ToString ();
				DataStorage.coinsUsedAmount += int.Parse (receivedItemCost);

				// Advances daily task 14, then asks DatabaseManager to save that one task by
				// setting its ID and the update flag.
				DataStorage.dailyTasksProgress [14]++;
				DatabaseManager.dailyTaskToUpdateID = 14;
				DatabaseManager.updateDailyTaskProgress = true;
			}
			else {
				processingPurchaseOnShopPanel.SetActive (true);
				storeParentPanel.SetActive (false);
				closeProcessingOnShopPanelButton.SetActive (true);
				processingPurchaseOnShopDescription.text = "<color=#F95C5CFF>An error occurred during the purchase, try again please</color>";
			}
		}

		if (DatabaseManager.loadingOwnMarketInfoResponse) {
			SetOwnMarketOffersInformation ();
		}

		// The offer deletion result. On success the view returns to the own-offers tab (8) and
		// shows the recovered item, using the receivedItemName and receivedItemAmount that
		// SelectYourOfferItem stored.
		if (DatabaseManager.deleteOfferFromMarketResponse) {
			DatabaseManager.deleteOfferFromMarketResponse = false;
			if (DatabaseManager.deleteOfferFromMarketSuccess) {
				storeParentPanel.SetActive (true);
				confirmDeleteOfferFromMarketPanel.SetActive (false);
				ChangeStoreCategoryPanel (8);
				receivedItemPanel.SetActive (true);
				// The sprite path is built from receivedItemName rather than a fresh lookup; it
				// matches because SelectYourOfferItem stored the same Name from the same list.
				if (DataStorage.offerOnMarketIsItem) {
					if (DataStorage.InventoryItems[DataStorage.offerOnMarketItemID].Category == "Food") {
						receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.foodItemImagePath + receivedItemName);
						Debug.Log ("ZONE 2");
					}
					else if (DataStorage.InventoryItems[DataStorage.offerOnMarketItemID].Category == "Special Item") {
						receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.specialItemImagePath + receivedItemName);
						Debug.Log ("ZONE 3");
					}
					else {
						receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.treeItemImagePath + receivedItemName);
						Debug.Log ("ZONE 5");
					}
				}
				else {
					receivedItemImage.sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + receivedItemName);
					Debug.Log ("ZONE 4");
				}
				receivedItemDescription.text = "You successfully eliminated your offer and recovered your " + receivedItemAmount + " " + receivedItemName;
			}
			else {
				processingPurchaseOnShopPanel.SetActive (true);
				storeParentPanel.SetActive (false);
				closeProcessingOnShopPanelButton.SetActive (true);
				processingPurchaseOnShopDescription.text = "<color=#F95C5CFF>An error occurred deleting your offer. Please try again</color>";
			}
		}

		if (DatabaseManager.loadMarketNotificationResponse) {
			SetMarketNotificationInfo ();
		}

		// The claim result. The coin figure shown comes from
		// selectedMarketNotificationCoinsAmount, and the view falls back to tab 4 in both
		// outcomes.
		if (DatabaseManager.claimMarketOfferResponse) {
			DatabaseManager.claimMarketOfferResponse = false;
			if (DatabaseManager.claimMarketOfferSuccess) {
				processingPurchaseOnShopPanel.SetActive (false);
				storeParentPanel.SetActive (true);
				receivedItemPanel.SetActive (true);
				receivedItemImage.sprite = Resources.Load<Sprite> ("UI/Sprites/CoinIcon");
				receivedItemDescription.text = "You successfully claimed your offer and get " + DataStorage.selectedMarketNotificationCoinsAmount.ToString () + " coins.";
			}
			else {
				processingPurchaseOnShopPanel.SetActive (true);
				storeParentPanel.SetActive (false);
				closeProcessingOnShopPanelButton.SetActive (true);
				processingPurchaseOnShopDescription.text = "<color=#F95C5CFF>An error occurred claiming your offer. Please try again</color>";
			}
			ChangeStoreCategoryPanel (4);

		}
	}

	/// <summary>
	/// Fills the detail pane for one catalog entry and prepares the amount controls. itemSelectedID
	/// is the button index inside the current tab: tabs 0, 2 and 3 translate it through their ID
	/// list, while tab 1 uses it directly as a crystal index. The amount resets to 1, and the
	/// slider maximum is the whole number of units the balance covers; for example, 250 coins at 60
	/// each gives 4. If one unit is already too dear, buying is off and the maximum is 1. For tabs
	/// above 3 only the amount reset runs.
	/// </summary>
	public void SelectItemOnStore(int itemSelectedID) {
		storeItemAmount = 1;
		storeItemAmountDisplay.text = storeItemAmount.ToString ();
		storeItemAmountSlider.value = 1;
		itemOnStoreSelectedID = itemSelectedID;
		decreaseAmountButton.interactable = false;
		switch (categorySelected) {
		case 0:
			itemSelectedName.text = DataStorage.InventoryItems[foodCategoryStoreID[(itemSelectedID)]].Name;
			itemSelectedDescription.text = DataStorage.InventoryItems[foodCategoryStoreID[(itemSelectedID)]].Description;
			storeItemTotal = DataStorage.InventoryItems[foodCategoryStoreID[(itemSelectedID)]].CostToBuy;
			itemSelectedCost = storeItemTotal;
			storeItemTotalDisplay.text = storeItemTotal.ToString ();
			decreaseAmountButton.interactable = false;
			DataStorage.coinsCurrency = true;
			itemCurrencyImage.sprite = Resources.Load<Sprite> ("UI/Sprites/CoinIcon");
			if (DataStorage.userCoins >= storeItemTotal) {
				storeItemBuyButton.interactable = true;
				storeItemAmountSlider.maxValue = DataStorage.userCoins / (DataStorage.InventoryItems[foodCategoryStoreID[(itemSelectedID)]].CostToBuy);
				increaseAmountButton.interactable = true;
			}
			else {
				storeItemBuyButton.interactable = false;
				storeItemAmountSlider.maxValue = 1;
				increaseAmountButton.interactable = false;
			}
			// Re-enables every button in the tab, then disables the chosen one to mark the
			// selection.
			for (int i = 0; i < foodItemStoreButtons.Length; i++) {
				foodItemStoreButtons [i].interactable = true;
			}
			// This must use the button index before the next line overwrites itemOnStoreSelectedID
			// with the catalog index. For example, food button 9 is disabled, then the field
			// becomes 22.
			foodItemStoreButtons [itemOnStoreSelectedID].interactable = false;
			itemOnStoreSelectedID = foodCategoryStoreID [itemSelectedID];
			break;
		case 1:
			itemSelectedName.text = DataStorage.InventoryCrystals[itemSelectedID].Name;
			itemSelectedDescription.text = DataStorage.InventoryCrystals[itemSelectedID].Description;
			storeItemTotal = DataStorage.InventoryCrystals[itemSelectedID].CostToBuy;
			itemSelectedCost = storeItemTotal;
			storeItemTotalDisplay.text = storeItemTotal.ToString ();
			decreaseAmountButton.interactable = false;
			increaseAmountButton.interactable = false;
			DataStorage.coinsCurrency = true;
			itemCurrencyImage.sprite = Resources.Load<Sprite> ("UI/Sprites/CoinIcon");
			if (DataStorage.userCoins >= storeItemTotal) {
				storeItemBuyButton.interactable = true;
				storeItemAmountSlider.maxValue = DataStorage.userCoins / (DataStorage.InventoryCrystals[itemSelectedID].CostToBuy);
				increaseAmountButton.interactable = true;
			}
			else {
				storeItemBuyButton.interactable = false;
				storeItemAmountSlider.maxValue = 1;
			}
			for (int i = 0; i < crystalsItemStoreButtons.Length; i++) {
				crystalsItemStoreButtons [i].interactable = true;
			}
			crystalsItemStoreButtons [itemOnStoreSelectedID].interactable = false;
			break;
		case 2:
			itemSelectedName.text = DataStorage.InventoryItems[specialItemCategoryStoreID[(itemSelectedID)]].Name;
			itemSelectedDescription.text = DataStorage.InventoryItems[specialItemCategoryStoreID[(itemSelectedID)]].Description;
			storeItemTotal = DataStorage.InventoryItems[specialItemCategoryStoreID[itemSelectedID]].CostToBuy;
			itemSelectedCost = storeItemTotal;
			storeItemTotalDisplay.text = storeItemTotal.ToString ();
			decreaseAmountButton.interactable = false;
			increaseAmountButton.interactable = false;
			// Special items can cost either currency. A Currency of 0 charges coins and any other
			// value charges emeralds; coinsCurrency records which, for the purchase message and
			// the balance checked here.
			if (DataStorage.InventoryItems [specialItemCategoryStoreID [itemSelectedID]].Currency == 0) {
				DataStorage.coinsCurrency = true;
				itemCurrencyImage.sprite = Resources.Load<Sprite> ("UI/Sprites/CoinIcon");
				if (DataStorage.userCoins >= storeItemTotal) {
					storeItemBuyButton.interactable = true;
					storeItemAmountSlider.maxValue = DataStorage.userCoins / (DataStorage.InventoryItems[specialItemCategoryStoreID[(itemSelectedID)]].CostToBuy);
					increaseAmountButton.interactable = true;
				}
				else {
					storeItemBuyButton.interactable = false;
					storeItemAmountSlider.maxValue = 1;
				}
			}
			else {
				DataStorage.coinsCurrency = false;
				itemCurrencyImage.sprite = Resources.Load<Sprite> ("UI/Sprites/EmeraldRender");
				if (DataStorage.userEmeralds >= storeItemTotal) {
					storeItemBuyButton.interactable = true;
					storeItemAmountSlider.maxValue = DataStorage.userEmeralds / (DataStorage.InventoryItems[specialItemCategoryStoreID[(itemSelectedID)]].CostToBuy);
					increaseAmountButton.interactable = true;
				}
				else {
					storeItemBuyButton.interactable = false;
					storeItemAmountSlider.maxValue = 1;
				}
			}
			for (int i = 0; i < specialItemStoreButtons.Length; i++) {
				specialItemStoreButtons [i].interactable = true;
			}
			// Same order as food: disable by button index, then store the catalog index from
			// specialItemCategoryStoreID. Button 3, for example, becomes item 29.
			specialItemStoreButtons [itemOnStoreSelectedID].interactable = false;
			itemOnStoreSelectedID = specialItemCategoryStoreID [itemSelectedID];
			break;
		case 3:
			itemSelectedName.text = DataStorage.InventoryItems[treeCategoryStoreID[(itemSelectedID)]].Name;
			itemSelectedDescription.text = DataStorage.InventoryItems[treeCategoryStoreID[(itemSelectedID)]].Description;
			storeItemTotal = DataStorage.InventoryItems [treeCategoryStoreID [itemSelectedID]].CostToBuy;
			itemSelectedCost = storeItemTotal;
			storeItemTotalDisplay.text = storeItemTotal.ToString ();
			decreaseAmountButton.interactable = false;
			increaseAmountButton.interactable = false;
			DataStorage.coinsCurrency = true;
			itemCurrencyImage.sprite = Resources.Load<Sprite> ("UI/Sprites/CoinIcon");
			if (DataStorage.userCoins >= storeItemTotal) {
				storeItemBuyButton.interactable = true;
				storeItemAmountSlider.maxValue = DataStorage.userCoins / (DataStorage.InventoryItems[treeCategoryStoreID[(itemSelectedID)]].CostToBuy);
				increaseAmountButton.interactable = true;
			}
			else {
				storeItemBuyButton.interactable = false;
				storeItemAmountSlider.maxValue = 1;
			}
			for (int i = 0; i < treesItemStoreButtons.Length; i++) {
				treesItemStoreButtons [i].interactable = true;
			}
			// Same order again; tree button 0 becomes item 15.
			treesItemStoreButtons [itemOnStoreSelectedID].interactable = false;
			itemOnStoreSelectedID = treeCategoryStoreID [itemSelectedID];
			break;
		}
	}

	/// <summary>
	/// Switches to tab categoryID and runs its setup. The store purchase flags are cleared first,
	/// so a response that arrives late is not shown against the new tab. Every call also runs
	/// SelectItemOnStore(0), which picks the first entry for tabs 0 to 3 and only resets the amount
	/// controls for the others. Tabs 5, 6 and 8 start a load by raising a DatabaseManager flag, and
	/// Update hands each response to the matching Set method.
	/// </summary>
	public void ChangeStoreCategoryPanel(int categoryID) {
		DatabaseManager.itemPurchaseOnStoreResponse = false;
		DatabaseManager.itemPurchaseOnStoreSuccess = false;

		for (int i = 0; i < categoriesPanels.Length; i++) {
			categoriesPanels [i].SetActive (false);
			categoriesButtons [i].interactable = true;
		}

		categorySelected = categoryID;
		categoriesPanels [categorySelected].SetActive (true);
		categoriesButtons [categorySelected].interactable = false;

		// Runs after categorySelected is updated, because SelectItemOnStore branches on it.
		SelectItemOnStore (0);
		switch (categorySelected) {
		case 0:
			for (int i = 0; i < foodItemStoreButtons.Length; i++) {
				foodItemStoreButtons [i].interactable = true;
			}
			foodItemStoreButtons [0].interactable = false;
			break;
		case 1:
			for (int i = 0; i < crystalsItemStoreButtons.Length; i++) {
				crystalsItemStoreButtons [i].interactable = true;
			}
			crystalsItemStoreButtons [0].interactable = false;
			break;
		case 2:
			for (int i = 0; i < specialItemStoreButtons.Length; i++) {
				specialItemStoreButtons [i].interactable = true;
			}
			specialItemStoreButtons [0].interactable = false;
			break;
		case 3:
			for (int i = 0; i < treesItemStoreButtons.Length; i++) {
				treesItemStoreButtons [i].interactable = true;
			}
			treesItemStoreButtons [0].interactable = false;
			break;
		case 4:
			break;
		case 5:
			// Notifications: shows the loading panel and hides the scrollbar until
			// SetMarketNotificationInfo runs on the response.
			mainStorePanel.SetActive (true);
			DatabaseManager.loadMarketNotificationIds = true;
			marketOffersLoadingNotificationPanel.SetActive (true);
			marketNotificationScrollbar.SetActive (false);
			break;
		case 6:
			// Global market: the list shows as loading and every item button is disabled until
			// SetMarketOffersInformation enables the ones that have offers.
			globalOffersAlredyLoadedPanel.SetActive (false);
			globalOffersLoadingPanel.SetActive (true);
			if (!imagesLoaded) {
				imagesLoaded = true;
				// Loops over the 35 item positions; an item whose Category is none of the three
				// names keeps its current sprite. Crystal sprites go to buttons 35 onward, so
				// globalOffersItemImage needs 35 plus the crystal count entries.
				for (int i = 0; i < globalOffersItemID.Count; i++) {
					if (DataStorage.InventoryItems [globalOffersItemID [i]].Category == "Food") {
						globalOffersItemImage [i].sprite = Resources.Load<Sprite> (DataStorage.foodItemImagePath + DataStorage.InventoryItems [globalOffersItemID [i]].Name);
					} 
					else if (DataStorage.InventoryItems [globalOffersItemID [i]].Category == "Special Item") {
						globalOffersItemImage [i].sprite = Resources.Load<Sprite> (DataStorage.specialItemImagePath + DataStorage.InventoryItems[globalOffersItemID[i]].Name);
					} 
					else if (DataStorage.InventoryItems [globalOffersItemID [i]].Category == "Tree") {
						globalOffersItemImage [i].sprite = Resources.Load<Sprite> (DataStorage.treeItemImagePath + DataStorage.InventoryItems [globalOffersItemID [i]].Name);
					}
				}

				for (int i = 35; i < (35 + DataStorage.InventoryCrystals.Count); i++) {
					globalOffersItemImage [i].sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + DataStorage.InventoryCrystals [(i - 35)].Name);
				}
			}
			itemListOnGlobalMarket.SetActive (true);
			selectedItemOnGlobalOfferPanel.SetActive (false);
			for (int i = 0; i < globalOffersItemsButton.Length; i++) {
				globalOffersItemsButton [i].interactable = false;
			}
			DatabaseManager.loadMarketOffersIds = true;
			buyGlobalOfferOnMarketButton.interactable = false;
			break;
		case 7:
			// The create-offer picker is rebuilt from the current inventory each time this tab
			// opens.
			SetInfoForInventoryOnCreateOffer ();
			break;
		case 8:
			// Own offers: rows are hidden and the selection cleared until
			// SetOwnMarketOffersInformation fills them.
			DatabaseManager.loadOwnMarketOffersIds = true;
			for (int i = 0; i < yourOffersButtonGo.Length; i++) {
				yourOffersButtonGo [i].SetActive (false);
			}
			yourOfferItemSelectedImage.enabled = false;
			yourOfferItemSelectedName.text = string.Empty;
			deleteYourOfferButton.interactable = false;
			break;
		}
			
	}
		
	/// <summary>
	/// Reads the slider as the catalog amount and recomputes the total as unit cost times amount;
	/// for example, 3 units at 60 is 180. The increase button turns off at the slider maximum, and
	/// both buy and decrease turn off at zero.
	/// </summary>
	public void ChangeStoreAmountSliderValue() {
		storeItemAmount = (int)storeItemAmountSlider.value;
		storeItemAmountDisplay.text = storeItemAmount.ToString ();
		storeItemTotal = itemSelectedCost * storeItemAmount;
		storeItemTotalDisplay.text = storeItemTotal.ToString ();

		decreaseAmountButton.interactable = true;
		increaseAmountButton.interactable = true;
		if (storeItemAmountSlider.value == storeItemAmountSlider.maxValue) {
			increaseAmountButton.interactable = false;
		}

		if (storeItemAmount == 0) {
			storeItemBuyButton.interactable = false;
			decreaseAmountButton.interactable = false;
		}
		else {
			storeItemBuyButton.interactable = true;
		}
	}

	/// <summary>
	/// An id of -1 steps down and any other value steps up. Unity's Slider clamps the value to its
	/// range, and the recomputation then uses the clamped value.
	/// </summary>
	public void ChangeStoreAmountButton(int id) {
		if (id == -1) {
			storeItemAmountSlider.value--;
		}
		else {
			storeItemAmountSlider.value++;
		}
		ChangeStoreAmountSliderValue ();
	}

	/// <summary>
	/// Starts a catalog purchase. When DataStorage.Inventory holds exactly 20 entries, an item from
	/// tabs 0, 2 or 3 can only be bought if the inventory already holds that ItemID. Otherwise the
	/// full-inventory panel is flagged and nothing is sent. Crystals skip this check. The amount,
	/// total and name are stored alongside the request flag so that Update can build the result
	/// message.
	/// </summary>
	public void ClickOnBuySelectedItem() {
		bool itemExistsOnPlayerInventory = false;

		if(DataStorage.Inventory.Count == 20) {
			if (categorySelected == 0 || categorySelected == 2 || categorySelected == 3) {
				// All three branches compare in the same way; the loop only records whether any
				// match exists.
				for (int i = 0; i < DataStorage.Inventory.Count; i++) {
					if (categorySelected == 0) {
						if (DataStorage.InventoryItems [itemOnStoreSelectedID].ItemID == DataStorage.Inventory [i].ItemID) {
							itemExistsOnPlayerInventory = true;
						}
						Debug.Log ("ID ON INVENTORY " + DataStorage.Inventory [i].ItemID);
					} 
					else if (categorySelected == 2) {
						if (DataStorage.InventoryItems [itemOnStoreSelectedID].ItemID == DataStorage.Inventory [i].ItemID) {
							itemExistsOnPlayerInventory = true;
						}
						Debug.Log ("ID ON INVENTORY " + DataStorage.Inventory [i].ItemID);
					} 
					else if (categorySelected == 3) {
						if (DataStorage.InventoryItems [itemOnStoreSelectedID].ItemID == DataStorage.Inventory [i].ItemID) {
							itemExistsOnPlayerInventory = true;
						}
						Debug.Log ("ID ON INVENTORY " + DataStorage.Inventory [i].ItemID);
					}
				}

                if (!itemExistsOnPlayerInventory) {
					MainSceneUI.displayFullInventoryPanel = true;
					return;
				}
			}
		}

		processingPurchaseOnShopPanel.SetActive (true);
		storeParentPanel.SetActive (false);

		closeProcessingOnShopPanelButton.SetActive (false);
		processingPurchaseOnShopDescription.text = "<color=#DA7817FF>Processing your purchase, please wait.</color>";

		// Amount and total go to DataStorage for the request. itemOnStoreSelectedID is the catalog
		// index that SelectItemOnStore left in place.
		DataStorage.itemSelectedOnShopAmount = storeItemAmount;
		DataStorage.purchaseOnShopTotal = storeItemTotal;

		// Items and crystals use different request flags, and receivedItemName comes from the
		// matching list.
		if (categorySelected == 0 || categorySelected == 2 || categorySelected == 3) {
			DataStorage.itemSelectedOnShopID = itemOnStoreSelectedID;
			receivedItemName = DataStorage.InventoryItems [DataStorage.itemSelectedOnShopID].Name;
			Debug.Log (DataStorage.InventoryItems [(DataStorage.itemSelectedOnShopID)].Name + " category " + categorySelected);
			DatabaseManager.itemPurchaseOnStoreRequest = true;
		} 
		else if (categorySelected == 1) {
			DataStorage.itemSelectedOnShopID = itemOnStoreSelectedID;
			DatabaseManager.crystalPurchaseOnStoreRequest = true;
			receivedItemName = DataStorage.InventoryCrystals [DataStorage.itemSelectedOnShopID].Name;
			Debug.Log ("item id from crystal store " + itemOnStoreSelectedID + " Name " + DataStorage.InventoryCrystals [itemOnStoreSelectedID].Name);
		}
			
		// Stored as strings for the result text that Update writes.
		receivedItemAmount = storeItemAmount.ToString ();
		receivedItemCost = storeItemTotal.ToString ();
	}

	/// <summary>
	/// The store view always opens on tab 0.
	/// </summary>
	public void ClickOnChangeToStorePanel() {
		storesPanel.SetActive (true);
		marketPanel.SetActive (false);
		ChangeStoreCategoryPanel (0);
	}

	/// <summary>
	/// The market view opens on the notifications tab (5).
	/// </summary>
	public void ClickOnChangeToMarketPanel() {
		storesPanel.SetActive (false);
		marketPanel.SetActive (true);
		ChangeStoreCategoryPanel (5);
	}

	/// <summary>
	/// Fills the notification rows after a load response. All 25 rows are hidden, then the first
	/// marketNotificationsAmount rows are shown. Each row names the item from InventoryItems when
	/// marketNotificationIsItem is 1, and from InventoryCrystals otherwise. The claim button is on
	/// only for status 0. receivedItemName serves as scratch here, so afterwards it holds the last
	/// row's name.
	/// </summary>
	void SetMarketNotificationInfo() {
		DatabaseManager.loadMarketNotificationResponse = false;
		marketOffersLoadingNotificationPanel.SetActive (false);
		marketNotificationScrollbar.SetActive (false);
		if (DataStorage.marketNotificationsAmount > 0) {
			marketNotificationsList.SetActive (true);
			marketNotificationScrollbar.SetActive (true);
		} 
		else {
			marketNotificationsList.SetActive (false);
		}

		for (int i = 0; i < 25; i++) {
			marketNotificationGoItem [i].SetActive (false);
		}
		for (int i = 0; i < DataStorage.marketNotificationsAmount; i++) {
			marketNotificationGoItem [i].SetActive (true);
			if (DataStorage.marketNotificationIsItem [i] == 1) {
				receivedItemName = DataStorage.InventoryItems [(DataStorage.marketNotificationItemId [i])].Name;						
			}
			else {
				receivedItemName = DataStorage.InventoryCrystals [(DataStorage.marketNotificationItemId [i])].Name;	
			}
			marketNotificationDescription [i].text = "Purchased item : " + receivedItemName + " - amount " + DataStorage.marketNotificationItemAmount [i] + " - coins " + DataStorage.marketNotificationCoinsAmount [i] + " - Date (" + DataStorage.marketNotificationDate [i] + ")";
			if (DataStorage.marketNotificationStatus [i] == 0) {
				marketNotificationClaimButton [i].interactable = true;
			}
			else {
				marketNotificationClaimButton [i].interactable = false;
			}
		}
	}

	/// <summary>
	/// id is a row index. The stored notification ID is the one the claim request uses, and
	/// Update's claim branch shows the outcome.
	/// </summary>
	public void ClickOnClaimNotificationItem(int id) {
		DataStorage.selectedMarketNotificationId = DataStorage.marketNotificationId [id];
		Debug.Log ("CLAIM ID " + id + " " + DataStorage.marketNotificationId [id]);
		DatabaseManager.claimMarketOffer = true;
		processingPurchaseOnShopPanel.SetActive (true);
		storeParentPanel.SetActive (false);
		processingPurchaseOnShopDescription.text = "<color=#DA7817FF>Loading Offer Information, please wait.</color>";
	}

	/// <summary>
	/// Toggles the store. Opening first cancels any pending HideStorePanel, so an earlier close
	/// animation cannot hide the panel after it reopens. It then sets normalItemBoughtProcess so
	/// store purchase responses are handled, shows the panels and plays the open animation. Closing
	/// hands off to ClickOnCloseButton, which acts because storePanelStatus is already false by
	/// then.
	/// </summary>
	public void EnableStorePanel() {
		storePanelStatus = !storePanelStatus;
		// Marks the inventory panel status false on every toggle.
		InventoryItems.inventoryPanelStatus = false;
		if (storePanelStatus) {
			// Shows the first stores tutorial page until DataStorage records it as displayed.
			if (!DataStorage.storesTutorialDisplayed) {
				advancedTutorialScript.storesTutorialPanel [0].SetActive (true);
			}

			CancelInvoke ("HideStorePanel");
			ClickOnChangeToStorePanel ();
			categorySelected = 0;
			DataStorage.normalItemBoughtProcess = true;
			mainSceneScript.HideAllPanels ();
			mainStorePanel.SetActive (true);
			storeParentPanel.SetActive (true);
			// Tab 0 is set up again once mainStorePanel and storeParentPanel are active.
			ChangeStoreCategoryPanel (0);
			storePanelAnimator.enabled = true;
			storePanelAnimator.SetBool ("DisplayStorePanel", true);
		}
		else {
			ClickOnCloseButton ();
		}
	}

	/// <summary>
	/// Shows one row per own offer. A type of 1 names an InventoryItems entry and any other type a
	/// crystal, followed by the amount and the price per unit. With no offers, the empty panel
	/// shows instead. The selection pane is cleared, so delete stays off until a row is chosen.
	/// </summary>
	public void SetOwnMarketOffersInformation() {
		DatabaseManager.loadingOwnMarketInfoResponse = false;
		for (int i = 0; i < yourOffersButtonGo.Length; i++) {
			yourOffersButtonGo [i].SetActive (false);
		}
		if (DataStorage.userOffersAmount > 0) {
			noOffersOnMarketPanel.SetActive (false);
			for (int i = 0; i < DataStorage.userOffersAmount; i++) {
				yourOffersButtonGo [i].SetActive (true);
				yourOffersButtonGo [i].GetComponent<Button> ().interactable = true;
				if (DataStorage.ownMarketOffersType [i] == 1) {
					yourOffersItemDescription [i].text = "Your Offer : " + DataStorage.ownMarketOffersItemAmount[i] + " " + DataStorage.InventoryItems [DataStorage.ownMarketOffersItemId [i]].Name + " for " + DataStorage.ownMarketOffersPricePerUnit [i].ToString () + " coins each unit";
				} 
				else {
					yourOffersItemDescription [i].text = "Your Offer : " + DataStorage.ownMarketOffersItemAmount[i] + " " + DataStorage.InventoryCrystals [DataStorage.ownMarketOffersItemId [i]].Name + " for " + DataStorage.ownMarketOffersPricePerUnit [i].ToString () + " coins each unit";
				}
			}
		}
		else {
			noOffersOnMarketPanel.SetActive (true);
		}
		yourOfferItemSelectedImage.enabled = false;
		yourOfferItemSelectedName.text = string.Empty;
		deleteYourOfferButton.interactable = false;
	}

	/// <summary>
	/// Marks row id as chosen and enables delete. It records the offer's ID for the delete request.
	/// It also stores offerOnMarketIsItem, offerOnMarketItemID, receivedItemName and
	/// receivedItemAmount, which Update's delete branch reads to show the recovered item.
	/// </summary>
	public void SelectYourOfferItem(int id) {
		for (int i = 0; i < DataStorage.userOffersAmount; i++) {
			yourOffersButtonGo [i].GetComponent<Button> ().interactable = true;
		}
		yourOffersButtonGo [id].GetComponent<Button> ().interactable = false;
		yourOfferItemSelectedImage.enabled = true;
		deleteYourOfferButton.interactable = true;
		DataStorage.ownMarketOfferID = DataStorage.ownMarketOffersIds [id];
		if (DataStorage.ownMarketOffersType [id] == 1) {
			DataStorage.offerOnMarketIsItem = true;
			yourOfferItemSelectedName.text = DataStorage.InventoryItems [DataStorage.ownMarketOffersItemId [id]].Name;
			if (DataStorage.InventoryItems [DataStorage.ownMarketOffersItemId [id]].Category == "Food") {
				yourOfferItemSelectedImage.sprite = Resources.Load<Sprite> (DataStorage.foodItemImagePath + DataStorage.InventoryItems [DataStorage.ownMarketOffersItemId [id]].Name);
			} 
			else if (DataStorage.InventoryItems [DataStorage.ownMarketOffersItemId [id]].Category == "Special Item") {
				yourOfferItemSelectedImage.sprite = Resources.Load<Sprite> (DataStorage.specialItemImagePath + DataStorage.InventoryItems [DataStorage.ownMarketOffersItemId [id]].Name);
			} 
			else {
				yourOfferItemSelectedImage.sprite = Resources.Load<Sprite> (DataStorage.treeItemImagePath + DataStorage.InventoryItems [DataStorage.ownMarketOffersItemId[id]].Name);
			}
			receivedItemName = DataStorage.InventoryItems [DataStorage.ownMarketOffersItemId [id]].Name;
		} 
		else {
			DataStorage.offerOnMarketIsItem = false;
			yourOfferItemSelectedName.text = DataStorage.InventoryCrystals [DataStorage.ownMarketOffersItemId [id]].Name;
			yourOfferItemSelectedImage.sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + DataStorage.InventoryCrystals [(DataStorage.ownMarketOffersItemId [id])].Name); 
			receivedItemName = DataStorage.InventoryCrystals [DataStorage.ownMarketOffersItemId [id]].Name;
		}

		DataStorage.offerOnMarketItemID = DataStorage.ownMarketOffersItemId [id];
		receivedItemAmount = DataStorage.ownMarketOffersItemAmount [id].ToString ();
	}

	/// <summary>
	/// Opens the confirmation; DeleteOwnOfferOnMarketConfirmation handles the answer.
	/// </summary>
	public void DeleteOwnOfferOnMarket() {
		confirmDeleteOfferFromMarketPanel.SetActive (true);
		storeParentPanel.SetActive (false);
	}

	/// <summary>
	/// true sends the delete request for the ownMarketOfferID that SelectYourOfferItem stored,
	/// leaving the confirmation up until Update's delete branch runs. false returns to the store.
	/// </summary>
	public void DeleteOwnOfferOnMarketConfirmation(bool stat) {
		if (stat) {
			DatabaseManager.deleteOfferFromMarket = true;
		} 
		else {
			confirmDeleteOfferFromMarketPanel.SetActive (false);
			storeParentPanel.SetActive (true);
		}
	}
		
	/// <summary>
	/// Fills the global market list after a load response. All 47 buttons get their base name and
	/// start disabled. Positions below 35 name InventoryItems[globalOffersItemID[i]], and positions
	/// from 35 name crystal i - 35. marketOffersAmountsPerItem is indexed by item ID below 35 and
	/// by 35 plus the crystal index above. Every entry with offers gets its button enabled and its
	/// offer count appended.
	/// </summary>
	public void SetMarketOffersInformation() {
		DatabaseManager.loadingMarketInfoResponse = false;
		Debug.Log ("SET MARKET INFO");
		globalOffersAlredyLoadedPanel.SetActive (true);
		globalOffersLoadingPanel.SetActive (false);
		for (int i = 0; i < 47; i++) {
			globalOffersItemsButton [i].interactable = false;
			if (i < 35) {
				globalOffersItemName [i].text = DataStorage.InventoryItems [globalOffersItemID [i]].Name;
			} 
			else {
				globalOffersItemName [i].text = DataStorage.InventoryCrystals [(i - 35)].Name;
			}
		}
		int itemToUpdate = 0;
		for (int i = 0; i < 47; i++) {
			globalOffersItemsButton[i].interactable = false;
		}
		for (int i = 0; i < 47; i++) {
			if (DataStorage.marketOffersAmountsPerItem [i] > 0) {

				// For items the count is keyed by item ID, but buttons follow globalOffersItemID
				// order, so the loop finds the position holding that ID. Item 22 sits at position
				// 9, for example, so button 9 shows the count. Crystals need no lookup.
				if (i < 35) {
                    for (int j = 0; j < globalOffersItemID.Count; j++) {
						if (i == globalOffersItemID [j]) {
							itemToUpdate = j;
						}
					}
					globalOffersItemName [itemToUpdate].text = DataStorage.InventoryItems [globalOffersItemID [itemToUpdate]].Name + " (" + DataStorage.marketOffersAmountsPerItem [i] + ")";
					globalOffersItemsButton [itemToUpdate].interactable = true;
				}
				else {
					globalOffersItemName [i].text = DataStorage.InventoryCrystals [(i - 35)].Name + " (" + DataStorage.marketOffersAmountsPerItem [(i)] + ")";
					globalOffersItemsButton [i].interactable = true;
				}
			}
		}
		for (int i = 0; i < globalOffersButtonsToHide.Length; i++) {
			globalOffersButtonsToHide [i].SetActive (false);
		}
	}

	/// <summary>
	/// Closes an error message and reloads the current tab, which also clears the store purchase
	/// flags.
	/// </summary>
	public void ClickCloseProcessingPurchasePanel() {
		processingPurchaseOnShopPanel.SetActive (false);
		storeParentPanel.SetActive (true);
		ChangeStoreCategoryPanel (categorySelected);
	}

	/// <summary>
	/// Opens the offers for one market entry. id is a button position: below 35 it maps through
	/// globalOffersItemID to an item ID, otherwise id - 35 is the crystal index. The four parallel
	/// lists are cleared and refilled, in load order, with every loaded offer whose item ID and
	/// kind match (marketOffersIsItem is 1 for items and 0 for crystals). Then as many rows are
	/// shown as marketOffersAmountsPerItem gives for the entry, so that count must not exceed the
	/// matched offers or the offer rows.
	/// </summary>
	public void ClickOnGlobalOfferItem(int id) {
		CloseSelectedOfferOnGlobalMarketPanel ();
		marketOffersItemAmount.Clear ();
		marketOffersPricePerUnit.Clear ();
		marketOffersUserID.Clear ();
		marketOffersID.Clear ();

		ResetValuesOnGlobalMarketOffers ();
		itemSelectedOnGlobalOfferImage.enabled = true;

		if (id < 35) {
			// offerOnMarketItemID and offerOnMarketIsItem are kept for Update's purchase result
			// branch.
			itemSelectedOnMarketOfferID = globalOffersItemID [id];
			DataStorage.offerOnMarketItemID = globalOffersItemID [id];
			DataStorage.offerOnMarketIsItem = true;
			itemSelectedOnGlobalOfferName.text = DataStorage.InventoryItems [(itemSelectedOnMarketOfferID)].Name;
			if (DataStorage.InventoryItems [itemSelectedOnMarketOfferID].Category == "Food") {
				itemSelectedOnGlobalOfferImage.sprite = Resources.Load<Sprite> (DataStorage.foodItemImagePath + DataStorage.InventoryItems [(itemSelectedOnMarketOfferID)].Name);
			}
			else if (DataStorage.InventoryItems [itemSelectedOnMarketOfferID].Category == "Special Item") {
				itemSelectedOnGlobalOfferImage.sprite = Resources.Load<Sprite> (DataStorage.specialItemImagePath + DataStorage.InventoryItems [(itemSelectedOnMarketOfferID)].Name);
			}
			else {
				itemSelectedOnGlobalOfferImage.sprite = Resources.Load<Sprite> (DataStorage.treeItemImagePath + DataStorage.InventoryItems[(itemSelectedOnMarketOfferID)].Name);
			}
			receivedItemName = DataStorage.InventoryItems [(itemSelectedOnMarketOfferID)].Name;

			for (int i = 0; i < DataStorage.marketOffersItemId.Count; i++) {
				if (DataStorage.marketOffersItemId [i] == itemSelectedOnMarketOfferID && DataStorage.marketOffersIsItem [i] == 1) {
					marketOffersItemAmount.Add (DataStorage.marketOffersItemAmount [i]);
					marketOffersPricePerUnit.Add (DataStorage.marketOffersPricePerUnit [i]);
					marketOffersID.Add (DataStorage.marketOffersIds [i]);
					marketOffersUserID.Add (DataStorage.marketOffersUserId [i]);
				}
			}
			for (int i = 0; i < DataStorage.marketOffersAmountsPerItem [itemSelectedOnMarketOfferID]; i++) {
				itemSelectedOfferGO [i].SetActive (true);
				// An offer priced above the player's coins, even for one unit, shows its price in
				// red and its row cannot be chosen.
				if (DataStorage.userCoins >= marketOffersPricePerUnit[i]) {
					itemSelectedOfferGO [i].GetComponent<Button> ().interactable = true;
					itemSelectedOfferInfoDisplay [i].text = marketOffersItemAmount [i] + " available | " + marketOffersPricePerUnit[i];
				}
				else {
					itemSelectedOfferGO [i].GetComponent<Button> ().interactable = false;
					itemSelectedOfferInfoDisplay [i].text = marketOffersItemAmount [i] + " available | <color=#FF0000FF>" + marketOffersPricePerUnit[i] + "</color>";
				}
			}
		}
		else {
			DataStorage.offerOnMarketIsItem = false;
			itemSelectedOnMarketOfferID = id - 35;
			DataStorage.offerOnMarketItemID = itemSelectedOnMarketOfferID;
			Debug.Log ("CRYSTAL ITEMS " + itemSelectedOnMarketOfferID);
			itemSelectedOnGlobalOfferImage.sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + DataStorage.InventoryCrystals [itemSelectedOnMarketOfferID].Name);
			itemSelectedOnGlobalOfferName.text = DataStorage.InventoryCrystals [(itemSelectedOnMarketOfferID)].Name;
			receivedItemName = DataStorage.InventoryCrystals [(itemSelectedOnMarketOfferID)].Name;

			for (int i = 0; i < DataStorage.marketOffersItemId.Count; i++) {
				Debug.Log (DataStorage.marketOffersItemId [i] + " / " + itemSelectedOnMarketOfferID);
				if (DataStorage.marketOffersItemId [i] == itemSelectedOnMarketOfferID && DataStorage.marketOffersIsItem [i] == 0) {
					Debug.Log ("ADDING " + DataStorage.marketOffersPricePerUnit [i] + " " + DataStorage.marketOffersIds [i]);
					marketOffersItemAmount.Add (DataStorage.marketOffersItemAmount [i]);
					marketOffersPricePerUnit.Add (DataStorage.marketOffersPricePerUnit [i]);
					marketOffersID.Add (DataStorage.marketOffersIds [i]);
					marketOffersUserID.Add (DataStorage.marketOffersUserId [i]);
				}
			}

			Debug.Log ("Amount " + DataStorage.marketOffersAmountsPerItem [(itemSelectedOnMarketOfferID + 35)] + " " + (itemSelectedOnMarketOfferID + 35));
			for (int i = 0; i < DataStorage.marketOffersAmountsPerItem [(itemSelectedOnMarketOfferID + 35)]; i++) {
				itemSelectedOfferGO [i].SetActive (true);
				Debug.Log ("# " + i + " " + marketOffersPricePerUnit[i]);
				if (DataStorage.userCoins >= marketOffersPricePerUnit[i]) {
					itemSelectedOfferGO [i].GetComponent<Button> ().interactable = true;
					itemSelectedOfferInfoDisplay [i].text = marketOffersItemAmount [i] + " available | " + marketOffersPricePerUnit[i];
				}
				else {
					itemSelectedOfferGO [i].GetComponent<Button> ().interactable = false;
					itemSelectedOfferInfoDisplay [i].text = marketOffersItemAmount [i] + " available | <color=#FF0000FF>" + marketOffersPricePerUnit[i] + "</color>";
				}
			}
		}
		itemAmountOnGlobalOffersSlider.value = 0;
	}

	/// <summary>
	/// Switches to the detail view for offer row id. The amount limit is the number of units the
	/// coins cover, capped by the offer's stock: 500 coins at 30 each gives 16, capped to 10 if
	/// only 10 are offered. The amount starts at 0, so buying stays off until it is raised.
	/// selectedOfferSellerID is kept to block buying one's own offer.
	/// </summary>
	public void ClickToSelectOfferOnMarket(int id) {
		selectedItemOnGlobalOfferPanel.SetActive (true);
		itemListOnGlobalMarket.SetActive (false);

		// A crystal's offer count sits at 35 plus its index, matching the layout that
		// SetMarketOffersInformation reads.
		int offersAmountIndex = DataStorage.offerOnMarketIsItem ? itemSelectedOnMarketOfferID : itemSelectedOnMarketOfferID + 35;
		for (int i = 0; i < DataStorage.marketOffersAmountsPerItem [offersAmountIndex]; i++) {
			if (DataStorage.userCoins >= marketOffersPricePerUnit [i]) {
				itemSelectedOfferGO [i].GetComponent<Button> ().interactable = true;
			}
		}

		// Disabling the chosen row marks the selection; the affordable rows were re-enabled just
		// above.
		itemSelectedOfferGO [id].GetComponent<Button> ().interactable = false;
		itemSelectedOnGlobalMarketID = id;
		maxAmountToPurchaseOnGlobalMarket = DataStorage.userCoins / marketOffersPricePerUnit [id];
		selectedOfferSellerID = marketOffersUserID [id];
		if (maxAmountToPurchaseOnGlobalMarket > marketOffersItemAmount [id]) {
			maxAmountToPurchaseOnGlobalMarket = marketOffersItemAmount [id];
		}
		buyGlobalOfferOnMarketButton.interactable = false;
		decreaseItemAmountOnGlobalOffers.interactable = false;
		if (DataStorage.userCoins >= marketOffersPricePerUnit [id]) {
			increaseItemAmountOnGlobalOffers.interactable = true;
		} 
		else {
			increaseItemAmountOnGlobalOffers.interactable = false;
		}

		itemSelectedOnGlobalOffersAmount = 0;
		itemSelectedOnGlobalOffersAmountDisplay.text = itemSelectedOnGlobalOffersAmount.ToString ();
		itemSelectedOnGlobalOffersTotal = 0;
		itemSelectedOnGlobalOffersTotalDisplay.text = itemSelectedOnGlobalOffersTotal.ToString ();

		itemAmountOnGlobalOffersSlider.value = 0;
		itemAmountOnGlobalOffersSlider.minValue = 0;
		itemAmountOnGlobalOffersSlider.maxValue = maxAmountToPurchaseOnGlobalMarket;
	}

	public void CloseSelectedOfferOnGlobalMarketPanel() {
		selectedItemOnGlobalOfferPanel.SetActive (false);
		itemListOnGlobalMarket.SetActive (true);
	}

	/// <summary>
	/// Steps the market amount by one (n of -1 goes down, 1 goes up) and syncs the slider, the
	/// display and the total. The total is the amount times the chosen offer's unit price; for
	/// example, 4 units at 30 is 120. Increase turns off once the amount equals
	/// maxAmountToPurchaseOnGlobalMarket, and buying is allowed only while the total is above 0.
	/// </summary>
	public void ChangeAmountToBuyOnGlobalMarket(int n) {
		if (n == -1) {
			itemSelectedOnGlobalOffersAmount--;
		}
		if (itemSelectedOnGlobalOffersAmount == 0) {
			decreaseItemAmountOnGlobalOffers.interactable = false;
		}
		else {
			decreaseItemAmountOnGlobalOffers.interactable = true;
		}

		if (n == 1) {
			itemSelectedOnGlobalOffersAmount++;
		}
		if (maxAmountToPurchaseOnGlobalMarket == itemSelectedOnGlobalOffersAmount) {
			increaseItemAmountOnGlobalOffers.interactable = false;
		}
		else {
			increaseItemAmountOnGlobalOffers.interactable = true;
		}

		itemSelectedOnGlobalOffersAmountDisplay.text = itemSelectedOnGlobalOffersAmount.ToString ();
		itemAmountOnGlobalOffersSlider.value = itemSelectedOnGlobalOffersAmount;
		itemSelectedOnGlobalOffersTotal = itemSelectedOnGlobalOffersAmount * marketOffersPricePerUnit [itemSelectedOnGlobalMarketID];
		itemSelectedOnGlobalOffersTotalDisplay.text = itemSelectedOnGlobalOffersTotal.ToString ();
		if (itemSelectedOnGlobalOffersTotal > 0) {
			buyGlobalOfferOnMarketButton.interactable = true;
		}
		else {
			buyGlobalOfferOnMarketButton.interactable = false;
		}
	}

	/// <summary>
	/// The slider counterpart of ChangeAmountToBuyOnGlobalMarket. The total is recomputed only
	/// while offers are loaded, because the price lookup needs a non-empty list; otherwise the
	/// previous total stays.
	/// </summary>
	public void ChangeAmountToBuyOnGlobalMarketFromSlider() {
		itemSelectedOnGlobalOffersAmount = (int)itemAmountOnGlobalOffersSlider.value;

		if (itemSelectedOnGlobalOffersAmount == 0) {
			decreaseItemAmountOnGlobalOffers.interactable = false;
		}
		else {
			decreaseItemAmountOnGlobalOffers.interactable = true;
		}

		if (maxAmountToPurchaseOnGlobalMarket == itemSelectedOnGlobalOffersAmount) {
			increaseItemAmountOnGlobalOffers.interactable = false;
		}
		else {
			increaseItemAmountOnGlobalOffers.interactable = true;
		}
		itemSelectedOnGlobalOffersAmountDisplay.text = itemSelectedOnGlobalOffersAmount.ToString ();
		if (marketOffersPricePerUnit.Count > 0) {
			itemSelectedOnGlobalOffersTotal = itemSelectedOnGlobalOffersAmount * marketOffersPricePerUnit [itemSelectedOnGlobalMarketID];
		}
		itemSelectedOnGlobalOffersTotalDisplay.text = itemSelectedOnGlobalOffersTotal.ToString ();
		if (itemSelectedOnGlobalOffersTotal > 0) {
			buyGlobalOfferOnMarketButton.interactable = true;
		}
		else {
			buyGlobalOfferOnMarketButton.interactable = false;
		}
	}

	/// <summary>
	/// If the offer belongs to the player, shows the own-offer panel and stops. Otherwise it stores
	/// the amount and total as strings for the confirmation text and for Update, which later parses
	/// receivedItemCost to charge the coins.
	/// </summary>
	public void ClickOnBuyitemFromGlobalMarket() {
		Debug.Log ("SELLER " + selectedOfferSellerID + " "+ DataStorage.userID);
		if (selectedOfferSellerID != DataStorage.userID) {
			receivedItemAmount = itemSelectedOnGlobalOffersAmount.ToString ();
			receivedItemCost = itemSelectedOnGlobalOffersTotal.ToString ();
			storeParentPanel.SetActive (false);
			confirmPurchaseOnMarketPanel.SetActive (true);
			confirmPurchaseOnMarketDescription.text = "Do you want to buy " + itemSelectedOnGlobalOffersAmount + " " + receivedItemName + " for " + receivedItemCost + " coins.";
		} 
		else {
			ownMarketOfferPanel.SetActive (true);
			storeParentPanel.SetActive (false);
		}
	}

	public void CloseOwnMarketPanel() {
		ownMarketOfferPanel.SetActive (false);
		storeParentPanel.SetActive (true);
	}

	/// <summary>
	/// Sends the purchase. The chosen amount and the offer ID go to DataStorage and the request
	/// flag is raised. The processing panel shows without a close button until Update's market
	/// branch answers.
	/// </summary>
	public void ConfirmBuyOnMarket() {
		for (int i = 0; i < itemSelectedOfferGO.Length; i++) {
			itemSelectedOfferGO [i].SetActive (false);
		}

		DataStorage.itemSelectedOnMarketAmount = itemSelectedOnGlobalOffersAmount;
		// itemSelectedOnGlobalMarketID is the row chosen in ClickToSelectOfferOnMarket, so this
		// picks that offer's ID from the rebuilt list.
		DataStorage.idOfMarketPurchase = marketOffersID [itemSelectedOnGlobalMarketID];
		DatabaseManager.purchaseOnGlobalMarketRequest = true;
		storeParentPanel.SetActive (false);
		confirmPurchaseOnMarketPanel.SetActive (false);

		processingPurchaseOnShopPanel.SetActive (true);
		storeParentPanel.SetActive (false);

		closeProcessingOnShopPanelButton.SetActive (false);
		processingPurchaseOnShopDescription.text = "<color=#DA7817FF>Processing your purchase, please wait.</color>";
	}
	/// <summary>
	/// Closes the confirmation without sending anything; the amount and chosen row stay as they
	/// were.
	/// </summary>
	public void CancelBuyOnMarket() {
		confirmPurchaseOnMarketPanel.SetActive (false);
		storeParentPanel.SetActive (true);
	}

	/// <summary>
	/// Rebuilds the create-offer picker. The 35 item slots and 12 crystal slots are hidden first.
	/// Then slot i is shown for each DataStorage.Inventory entry i, with its name and owned amount.
	/// Each crystal with an amount of at least 1 gets its slot, and the crystal section shows only
	/// if at least one does.
	/// </summary>
	public void SetInfoForInventoryOnCreateOffer() {
		storeParentPanel.SetActive (true);
		objectSelectedToCreateOfferPanel.SetActive (false);
		notSelectedItemToCreateOfferPanel.SetActive (true);
		processingOfferOnMarketCreationPanel.SetActive (false);

		for (int i = 0; i < 35; i++) {
			inventoryItemToCreateOfferGO [i].SetActive (false);
		}

		for (int i = 0; i < 12; i++) {
			inventoryCrystalToCreateOfferGO [i].SetActive (false);
		}
		crystalsDivFromInventoryToMarket.SetActive (false);

		for (int i = 0; i < DataStorage.Inventory.Count; i++) {
			inventoryItemToCreateOfferGO [i].SetActive (true);
			// An entry whose Category is none of the three names keeps whatever sprite the slot
			// already had.
			if (DataStorage.Inventory [i].Category == "Food") {
				inventoryItemToCreateOfferImage [i].sprite = Resources.Load<Sprite> (DataStorage.foodItemImagePath + DataStorage.Inventory [i].Name);
			}
			else if (DataStorage.Inventory [i].Category == "Special Item") {
				inventoryItemToCreateOfferImage [i].sprite = Resources.Load<Sprite> (DataStorage.specialItemImagePath + DataStorage.Inventory [i].Name);
			}
			else if (DataStorage.Inventory [i].Category == "Tree") {
				inventoryItemToCreateOfferImage [i].sprite = Resources.Load<Sprite> (DataStorage.treeItemImagePath + DataStorage.Inventory [i].Name);
			}
			inventoryItemToCreateOfferName [i].text = DataStorage.Inventory [i].Name + " (" + DataStorage.Inventory [i].Amount + ")";
		}

		for (int i = 0; i < 12; i++) {
			if (DataStorage.crystalAmount [i] >= 1) {
				crystalsDivFromInventoryToMarket.SetActive (true);
				inventoryCrystalToCreateOfferGO [i].SetActive (true);
				inventoryCrystalToCreateOfferImage [i].sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + DataStorage.InventoryCrystals [i].Name);
				inventoryCrystalToCreateOfferName [i].text = DataStorage.InventoryCrystals [i].Name + " (" + DataStorage.crystalAmount [i] + ")";
			}
		}
	}

	public void ClickOnCancelCreateOfferFromInventory() {
		notSelectedItemToCreateOfferPanel.SetActive (true);
		objectSelectedToCreateOfferPanel.SetActive (false);
	}

	/// <summary>
	/// Opens the offer form for inventory slot id. The amount starts at 1, the slider runs from 1
	/// to the owned amount, and increase is on only when more than one is owned. The price text
	/// resets to 0, and create stays off until the price and amount give a total above 0.
	/// </summary>
	public void ClickOnInventoryItemToCreateOffer(int id) {
		itemSelectedToCreateMarketOfferID = id;
		objectSelectedToCreateOfferPanel.SetActive (true);
		notSelectedItemToCreateOfferPanel.SetActive (false);

		Debug.Log ("SET ITEM ID " + id);
		itemSelectedToCreateMarketOffer = true;
		if (DataStorage.Inventory [id].Category == "Food") {
			selectedItemToCreateMarketOfferImage.sprite = Resources.Load<Sprite> (DataStorage.foodItemImagePath + DataStorage.Inventory [id].Name);
		}
		else if (DataStorage.Inventory [id].Category == "Special Item") {
			selectedItemToCreateMarketOfferImage.sprite = Resources.Load<Sprite> (DataStorage.specialItemImagePath + DataStorage.Inventory [id].Name);
		}
		else if (DataStorage.Inventory [id].Category == "Tree") {
			selectedItemToCreateMarketOfferImage.sprite = Resources.Load<Sprite> (DataStorage.treeItemImagePath + DataStorage.Inventory [id].Name);
		}
		selectedItemToCreateMarketOfferName.text = DataStorage.Inventory [id].Name;
		selectedItemToCreateMarketOfferDescription.text = DataStorage.Inventory [id].Description;
		if (DataStorage.Inventory [id].Amount > 1) {
			selectedItemToCreateMarketOfferIncreaseButton.interactable = true;
		} 
		else {
			selectedItemToCreateMarketOfferIncreaseButton.interactable = false;
		}
		Debug.Log ("AMOUNT " + DataStorage.Inventory [id].Amount);
		selectedItemToCreateMarketOfferSlider.maxValue = DataStorage.Inventory [id].Amount;
		selectedItemToCreateMarketOfferPrice.text = "0";
		selectedItemToCreateMarketOfferAmount = 1;
		selectedItemToCreateMarketOfferAmountDisplay.text = "1";
		selectedItemToCreateMarketOfferDecreaseButton.interactable = false;
		selectedItemToCreateMarketOfferSlider.minValue = 1;
		selectedItemToCreateMarketOfferSlider.value = 1;
		selectedItemToCreateMarketOfferBuyButton.interactable = false;
		selectedItemToCreateMarketOfferDisplay.text = selectedItemToCreateMarketOfferTotal.ToString ();
	}

	/// <summary>
	/// The crystal version of the form. id is the crystal index for both InventoryCrystals and
	/// crystalAmount, and setting itemSelectedToCreateMarketOffer to false tells the other handlers
	/// to check crystalAmount.
	/// </summary>
	public void ClickOnInventoryCrystalToCreateOffer(int id) {
		itemSelectedToCreateMarketOfferID = id;
		objectSelectedToCreateOfferPanel.SetActive (true);
		notSelectedItemToCreateOfferPanel.SetActive (false);

		Debug.Log ("CRYSTAL ID " + id);
		itemSelectedToCreateMarketOffer = false;
		selectedItemToCreateMarketOfferImage.sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + DataStorage.InventoryCrystals [id].Name);
		selectedItemToCreateMarketOfferName.text = DataStorage.InventoryCrystals [id].Name;
		selectedItemToCreateMarketOfferDescription.text = DataStorage.InventoryCrystals [id].Description;
		if (DataStorage.crystalAmount [id] > 1) {
			selectedItemToCreateMarketOfferIncreaseButton.interactable = true;
		} 
		else {
			selectedItemToCreateMarketOfferIncreaseButton.interactable = false;
		}
		Debug.Log ("AMOUNT OF CRYSTAL " + DataStorage.crystalAmount [id]);
		selectedItemToCreateMarketOfferSlider.maxValue = DataStorage.crystalAmount [id];
		Debug.Log ("ID IS " + id);
		selectedItemToCreateMarketOfferPrice.text = "0";
		selectedItemToCreateMarketOfferAmount = 1;
		selectedItemToCreateMarketOfferAmountDisplay.text = "1";
		selectedItemToCreateMarketOfferDecreaseButton.interactable = false;
		selectedItemToCreateMarketOfferSlider.minValue = 1;
		selectedItemToCreateMarketOfferSlider.value = 1;
		selectedItemToCreateMarketOfferBuyButton.interactable = false;
		selectedItemToCreateMarketOfferDisplay.text = selectedItemToCreateMarketOfferTotal.ToString ();
	}

	/// <summary>
	/// Steps the offer amount (1 goes up, -1 goes down) and updates the buttons, slider and total.
	/// Decrease turns off at 1 or below. Increase turns off when the amount equals what is owned,
	/// read from the inventory slot or from crystalAmount. The total is price per unit times
	/// amount, so 25 at 3 units is 75. Create is on only while the total is above 0, so a price of
	/// 0 keeps it off.
	/// </summary>
	public void ChangeAmountOfItemToCreateMarketOffer(int id) {
		if (id == 1) {
			selectedItemToCreateMarketOfferAmount++;
		}
		if (id == -1) {
			selectedItemToCreateMarketOfferAmount--;
		}

		if (selectedItemToCreateMarketOfferAmount <= 1) {
			selectedItemToCreateMarketOfferDecreaseButton.interactable = false;
		} 
		else {
			selectedItemToCreateMarketOfferDecreaseButton.interactable = true;
		}

		if (itemSelectedToCreateMarketOffer) {
			if (selectedItemToCreateMarketOfferAmount == DataStorage.Inventory [itemSelectedToCreateMarketOfferID].Amount) {
				selectedItemToCreateMarketOfferIncreaseButton.interactable = false;
			} 
			else {
				selectedItemToCreateMarketOfferIncreaseButton.interactable = true;
			}
		} 
		else {
			if (selectedItemToCreateMarketOfferAmount == DataStorage.crystalAmount [itemSelectedToCreateMarketOfferID]) {
				selectedItemToCreateMarketOfferIncreaseButton.interactable = false;
			} 
			else {
				selectedItemToCreateMarketOfferIncreaseButton.interactable = true;
			}
		}

		selectedItemToCreateMarketOfferSlider.value = selectedItemToCreateMarketOfferAmount;
		selectedItemToCreateMarketOfferAmountDisplay.text = selectedItemToCreateMarketOfferAmount.ToString ();
		selectedItemToCreateMarketOfferTotal = selectedItemToCreateMarketOfferPricePerUnit * selectedItemToCreateMarketOfferAmount;
		selectedItemToCreateMarketOfferDisplay.text = selectedItemToCreateMarketOfferTotal.ToString ();
		if (selectedItemToCreateMarketOfferTotal > 0) {
			selectedItemToCreateMarketOfferBuyButton.interactable = true;
		} 
		else {
			selectedItemToCreateMarketOfferBuyButton.interactable = false;
		}
	}

	/// <summary>
	/// Parses the price field. int.TryParse writes 0 when the text is not a whole number, so the
	/// total drops to 0 and create turns off. An empty field only disables create and leaves the
	/// stored price unchanged.
	/// </summary>
	public void ChangePricePerUnitOnCreateMarketOffer() {
		if (selectedItemToCreateMarketOfferPrice.text.Length > 0) {
			int.TryParse (selectedItemToCreateMarketOfferPrice.text, out selectedItemToCreateMarketOfferPricePerUnit);
			selectedItemToCreateMarketOfferTotal = selectedItemToCreateMarketOfferPricePerUnit * selectedItemToCreateMarketOfferAmount;
			selectedItemToCreateMarketOfferDisplay.text = selectedItemToCreateMarketOfferTotal.ToString ();
			if (selectedItemToCreateMarketOfferTotal > 0) {
				selectedItemToCreateMarketOfferBuyButton.interactable = true;
			} 
			else {
				selectedItemToCreateMarketOfferBuyButton.interactable = false;
			}
		}
		else {
			selectedItemToCreateMarketOfferBuyButton.interactable = false;
		}
	}

	/// <summary>
	/// The slider counterpart of ChangeAmountOfItemToCreateMarketOffer. It applies the same button
	/// and total rules to the slider's value.
	/// </summary>
	public void ChangeAmountToCreateMarketOfferPriceFomSlider() {
		selectedItemToCreateMarketOfferAmount = (int)selectedItemToCreateMarketOfferSlider.value;
		selectedItemToCreateMarketOfferDisplay.text = selectedItemToCreateMarketOfferTotal.ToString ();

		if (itemSelectedToCreateMarketOffer) {
			if (selectedItemToCreateMarketOfferAmount == DataStorage.Inventory [itemSelectedToCreateMarketOfferID].Amount) {
				selectedItemToCreateMarketOfferIncreaseButton.interactable = false;
			} 
			else {
				selectedItemToCreateMarketOfferIncreaseButton.interactable = true;
			}
		} 
		else {
			if (selectedItemToCreateMarketOfferAmount == DataStorage.crystalAmount [itemSelectedToCreateMarketOfferID]) {
				selectedItemToCreateMarketOfferIncreaseButton.interactable = false;
			} 
			else {
				selectedItemToCreateMarketOfferIncreaseButton.interactable = true;
			}
		}


		selectedItemToCreateMarketOfferTotal = selectedItemToCreateMarketOfferPricePerUnit * selectedItemToCreateMarketOfferAmount;
		selectedItemToCreateMarketOfferDisplay.text = selectedItemToCreateMarketOfferTotal.ToString ();

		if (selectedItemToCreateMarketOfferTotal > 0) {
			selectedItemToCreateMarketOfferBuyButton.interactable = true;
		} 
		else {
			selectedItemToCreateMarketOfferBuyButton.interactable = false;
		}

		if (selectedItemToCreateMarketOfferAmount <= 1) {
			selectedItemToCreateMarketOfferDecreaseButton.interactable = false;
		} 
		else {
			selectedItemToCreateMarketOfferDecreaseButton.interactable = true;
		}

		selectedItemToCreateMarketOfferAmountDisplay.text = selectedItemToCreateMarketOfferAmount.ToString ();

	}

	/// <summary>
	/// Submits the offer. For an item, the inventory slot index is turned into its catalog ItemID;
	/// for a crystal, the crystal index is sent as is. Amount and price per unit go to DataStorage
	/// and the request flag is raised. The processing panel stays without a close button until
	/// Update's offer branch reports the result.
	/// </summary>
	public void CreateMarketOffer() {
		Debug.Log("SELECTED ID TO CREATE OFFER " + itemSelectedToCreateMarketOffer);
		DataStorage.offerOnMarketIsItem = itemSelectedToCreateMarketOffer;
		if (itemSelectedToCreateMarketOffer) {
			DataStorage.offerOnMarketItemID = DataStorage.Inventory [itemSelectedToCreateMarketOfferID].ItemID;
		} 
		else {
			DataStorage.offerOnMarketItemID = itemSelectedToCreateMarketOfferID;
		}
		Debug.Log ("ID IS " + DataStorage.offerOnMarketItemID);
		// Amount and price come from the last form handler that ran, so they match what the form
		// displays.
		DataStorage.offerOnMarketItemAmount = selectedItemToCreateMarketOfferAmount;
		DataStorage.offerOnMarketItemPricePerUnit = selectedItemToCreateMarketOfferPricePerUnit;
		DatabaseManager.createMarketOffer = true;
		processingOfferOnMarketCreationPanel.SetActive (true);
		storeParentPanel.SetActive (false);
		processingOfferOnMarketCreationCloseButton.SetActive (false);
		processingOfferOnMarketCreationTitle.text = "Waiting for your offer to be created";
		processingOfferOnMarketCreationDescription.text = "PLEASE WAIT...";
	}

	/// <summary>
	/// Returns the global market detail pane to its empty state. The amount controls and buy are
	/// disabled, the counts show 0, there is no image or name, and every offer row is hidden. It is
	/// called from Start, on each entry click and after each market purchase response.
	/// </summary>
	void ResetValuesOnGlobalMarketOffers() {
		decreaseItemAmountOnGlobalOffers.interactable = false;
		increaseItemAmountOnGlobalOffers.interactable = false;
		itemAmountOnGlobalOffersSlider.value = 0;
		itemSelectedOnGlobalOffersAmountDisplay.text = "0";
		itemSelectedOnGlobalOffersTotalDisplay.text = "0";
		itemSelectedOnGlobalOfferImage.enabled = false;
		itemSelectedOnGlobalOfferName.text = string.Empty;
		buyGlobalOfferOnMarketButton.interactable = false;
		for (int i = 0; i < itemSelectedOfferGO.Length; i++) {
			itemSelectedOfferGO [i].SetActive (false);
		}
	}

	/// <summary>
	/// Acts only once storePanelStatus is false. It plays the close animation and schedules
	/// HideStorePanel for 1.2 seconds later; EnableStorePanel cancels that if the store reopens
	/// first.
	/// </summary>
	public void ClickOnCloseButton() {
		if (!storePanelStatus) {
			storePanelAnimator.enabled = true;
			storePanelAnimator.SetBool ("DisplayStorePanel", false);
			Invoke ("HideStorePanel", 1.2f);
		}
	}

	/// <summary>
	/// Turns the animator off and hides the store once the close animation has had its time.
	/// </summary>
	void HideStorePanel() {
		storePanelAnimator.enabled = false;
		mainStorePanel.SetActive (false);
	}
}
