/*
 * Drives the notification UI by polling static flags that DatabaseManager sets and by raising
 * flags that ask DatabaseManager to load or collect data. Each frame Update checks those flags and
 * clears each one it acts on. It then refreshes the badge icons, fills the minigame list after a
 * one-second delay, or shows the reward panel once a collect succeeds. Collecting takes two steps:
 * a button stores the chosen row index and raises a request flag, and the response later read in
 * Update builds the reward message from that same index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Notifications : MonoBehaviour
{
    public StoresPanel storesPanelScript;

	/// <summary>
	/// Static request flag so any code can ask for an icon refresh; Update clears it before
	/// refreshing, so each request causes one refresh.
	/// </summary>
	public static bool getNotificationIconStatus;
	[Space(5f)]
	public GameObject mainNotificationIcon;
	public GameObject notificationsPanel;
	public GameObject loadingNotificationsPanel;
	public GameObject notificationsIcon;
	public GameObject minigameNotificationIcon;
	public GameObject marketNotificationIcon;
	public GameObject dailyNotificationIcon;

	[Space(5f)]
	public GameObject minigamesNotificationsPanel;
	public GameObject offlineNotificationsPanel;
	public Button minigamesNotificationButton;
	public Button offlineNotificationsButton;

	[Space(5f)]
	[Header ("Item Received Panel")]
	public GameObject receivedItemFromNotificationPanel;
	public Image receivedItemFromNotificationCrystalImage;
	public Text receivedItemFromNotificationDescription;
	private string crystalName;

	[Space(5f)]
	[Header ("Minigame Notifications")]
	public GameObject[] minigameNotificationItemGO = new GameObject[20];
	public Text[] minigameNotificationDescription = new Text[20];
	public Text[] minigameNotificationCoinAmountTxt = new Text[20];
	public Text[] minigameNotificationCrystalAmountTxt = new Text[20];
	public Image[] minigameNotificationCrystalIcon = new Image[20];

	[Space(5f)]
	[Header ("Offline Panel")]
	public GameObject[] offlineNotificationItemGO = new GameObject[20];
	public Text[] offlineNotificationDescription = new Text[20];


	void Start ()
	{
		// The fetches run elsewhere; their results come back through the response flags polled in
		// Update.
		DatabaseManager.loadMinigamesNotificationsIds = true;
		DatabaseManager.loadMarketNotificationsIds = true;
	}


	void Update ()
	{
		if (Notifications.getNotificationIconStatus) {
			Notifications.getNotificationIconStatus = false;
			GetNotificationIconStatus ();
		}

		if (DatabaseManager.loadMinigamesNotificationSuccess) {
			DatabaseManager.loadMinigamesNotificationSuccess = false;
			// Invoke finds the method by its string name, so renaming
			// DisplayMinigameNotificationsInfo without updating this string stops the list from
			// filling.
			Invoke ("DisplayMinigameNotificationsInfo", 1.0f);
		}

		if (DatabaseManager.collectMinigameNotificationPrizeResponse) {
			DatabaseManager.collectMinigameNotificationPrizeResponse = false;
			if (DatabaseManager.collectMinigameNotificationPrizeSuccess) {
				// The loading panel stays up and any pending load result is dropped, so the list
				// waits for the full reload requested below.
				loadingNotificationsPanel.SetActive (true);
				DatabaseManager.loadMinigamesNotificationSuccess = false;

				receivedItemFromNotificationPanel.SetActive (true);

				// Crystal id 0 to 3 maps to Run, Swim, Fly or Power; e.g. id 2 with 50 coins and 3
				// crystals reads "You received 50 coins and 3 Fly Crystal".
				if (DataStorage.minigameNotificationCrystalID [DataStorage.selectedMinigameNotificationId] == 0) {
					crystalName = "Run Crystal";
				} else if (DataStorage.minigameNotificationCrystalID [DataStorage.selectedMinigameNotificationId] == 1) {
					crystalName = "Swim Crystal";
				}else if (DataStorage.minigameNotificationCrystalID [DataStorage.selectedMinigameNotificationId] == 2) {
					crystalName = "Fly Crystal";
				}else if (DataStorage.minigameNotificationCrystalID [DataStorage.selectedMinigameNotificationId] == 3) {
					crystalName = "Power Crystal";
				}

				receivedItemFromNotificationCrystalImage.sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + crystalName);
				receivedItemFromNotificationDescription.text = "You received " + 
					DataStorage.minigameNotificationCoinsAmount [DataStorage.selectedMinigameNotificationId].ToString () + " coins and " + 
					DataStorage.minigameNotificationCrystalAmout [DataStorage.selectedMinigameNotificationId].ToString () + " " + crystalName;

				DatabaseManager.loadAllMinigamesNotificationsInfo = true;
			}
		}

		if (DatabaseManager.loadMinigamesNotificationsIdsResponse) {
			DatabaseManager.loadMinigamesNotificationsIdsResponse = false;

			GetNotificationIconStatus ();
		}

		if (DatabaseManager.reloadNotificationIcon) {
			// Unlike the other flags, reloadNotificationIcon is cleared inside
			// GetNotificationIconStatus, not here.
			GetNotificationIconStatus ();
		}
	}


	public void EnableNotificationsPanel ()
	{
		notificationsPanel.SetActive (true);
		loadingNotificationsPanel.SetActive (true);
	}


	public void DisableNotificationsPanel ()
	{
		notificationsPanel.SetActive (false);
	}

	// 0 - minigames, 1 - Market, 2 - Offline
	public void ChangeNotificationsCategory (int id)
	{
		if(id == 0){
			minigamesNotificationsPanel.SetActive (true);
			offlineNotificationsPanel.SetActive (false);
		}else if(id == 1){
			// Market has no tab of its own here: this panel closes and StoresPanel opens its
			// market view, with storePanelStatus reset before EnableStorePanel runs.
			notificationsPanel.SetActive (false);
            storesPanelScript.storePanelStatus = false;
            storesPanelScript.EnableStorePanel();
            storesPanelScript.storeParentPanel.SetActive (true);
			storesPanelScript.ClickOnChangeToMarketPanel ();
		}else if(id == 2){
			// Offline rows are filled at once from DataStorage, so the loading panel is hidden
			// immediately, unlike the delayed minigame list.
			DisplayOfflineNotificationInfo ();
			loadingNotificationsPanel.SetActive (false);
			minigamesNotificationsPanel.SetActive (false);
			offlineNotificationsPanel.SetActive (true);
		}
	}

	private void DisplayMinigameNotificationsInfo ()
	{
		GetNotificationIconStatus ();

		loadingNotificationsPanel.SetActive (false);

		// All slots are hidden first so rows from a longer earlier list do not stay visible.
		for (int i = 0; i < 20; i++) {
			minigameNotificationItemGO [i].SetActive (false);
		}

		// Row count comes from minigameNotificationIDTemp, while text and amounts come from the
		// other DataStorage lists at the same index; only the first twenty rows are shown.
		for (int i = 0; i < DataStorage.minigameNotificationIDTemp.Count; i++) {
			if (i <= 19) {
				minigameNotificationItemGO [i].SetActive (true);
				minigameNotificationDescription [i].text = DataStorage.minigameNotificationDescription [i];
				minigameNotificationCoinAmountTxt [i].text = "x" + DataStorage.minigameNotificationCoinsAmount [i].ToString ();
				minigameNotificationCrystalAmountTxt [i].text = "x" + DataStorage.minigameNotificationCrystalAmout [i].ToString ();

				if (DataStorage.minigameNotificationCrystalID [i] == 0) {
					minigameNotificationCrystalIcon [i].sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + "Run Crystal");
				}else if (DataStorage.minigameNotificationCrystalID [i] == 1) {
					minigameNotificationCrystalIcon [i].sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + "Swim Crystal");
				}else if (DataStorage.minigameNotificationCrystalID [i] == 2) {
					minigameNotificationCrystalIcon [i].sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + "Fly Crystal");
				}else if (DataStorage.minigameNotificationCrystalID [i] == 3) {
					minigameNotificationCrystalIcon [i].sprite = Resources.Load<Sprite> (DataStorage.crystalsImagePath + "Power Crystal");
				}

			}
		}
	}


	public void ClickCollectMinigameNotification (int id)
	{
		// Clearing the id list makes the minigame badges read zero until the list is filled again.
		DataStorage.minigameNotificationIDTemp.Clear ();
		DataStorage.selectedMinigameNotificationId = id;
		DatabaseManager.collectMinigameNotification = true;
	}


	private void GetNotificationIconStatus ()
	{
		DatabaseManager.reloadNotificationIcon = false;

		// The main icon shows when any source is pending; e.g. no food crate, zero tasks, two
		// minigame ids and zero market items turn on the main, notifications and minigame icons
		// and leave daily and market off.
		if (DataStorage.getDailyFoodCrate || UserProfile.completeTasksAmount > 0 || DataStorage.minigameNotificationIDTemp.Count > 0
		    || DataStorage.marketNotificationsTempAmount > 0) {
			
			mainNotificationIcon.SetActive (true);

			if (DataStorage.getDailyFoodCrate || UserProfile.completeTasksAmount > 0) {
				dailyNotificationIcon.SetActive (true);
			} else {
				dailyNotificationIcon.SetActive (false);
			}

			if (DataStorage.minigameNotificationIDTemp.Count > 0 || DataStorage.marketNotificationsTempAmount > 0) {
				notificationsIcon.SetActive (true);
			} else {
				notificationsIcon.SetActive (false);
			}

		} else {
			mainNotificationIcon.SetActive (false);
			notificationsIcon.SetActive (false);
			dailyNotificationIcon.SetActive (false);
		}

		// These two sub-icons are set outside the branch above, so they follow their own counts
		// whether or not the main icon is on.
		if (DataStorage.minigameNotificationIDTemp.Count == 0) {
			minigameNotificationIcon.SetActive (false);
		} else {
			minigameNotificationIcon.SetActive (true);
		}

		if (DataStorage.marketNotificationsTempAmount > 0) {
			marketNotificationIcon.SetActive (true);
		} else {
			marketNotificationIcon.SetActive (false);
		}
	}


	public void ClickOnOkCollectMinigameNotificationPrize ()
	{
		// Only hides the reward panel; the list reload was already requested when the collect
		// succeeded.
		receivedItemFromNotificationPanel.SetActive (false);
	}


	private void DisplayOfflineNotificationInfo ()
	{
		offlineNotificationsPanel.SetActive (true);

		// The same reset-then-fill pattern as the minigame list, driven by the count of offline
		// descriptions.
		for (int i = 0; i < 20; i++) {
			offlineNotificationItemGO [i].SetActive (false);
		}

		for (int i = 0; i < DataStorage.offlineNotificationDescription.Count; i++) {
			offlineNotificationItemGO [i].SetActive (true);
			offlineNotificationDescription [i].text = DataStorage.offlineNotificationDescription [i];
		}
	}
}
