/*
 * Runs two click-through tutorials, one over the minigame panels and one over the store panels,
 * each driven by its own counter. Every continue click advances the counter, hides all panels of
 * that set and shows only the panel at the new index. Once the counter passes the last step, it
 * stops showing panels and raises static flags on DataStorage and DatabaseManager so the finished
 * tutorial's progress can be saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvancedTutorial : MonoBehaviour
{
    public GameObject[] minigamesTutorialPanels;
    /// <summary>
    /// Starts at 0, so the first click shows panel 1, not panel 0.
    /// </summary>
    int minigameTutorialIndex;

    [Space(10)]
    public GameObject[] storesTutorialPanel;
    int storeTutorialIndex;

    void Start ()
    {
        //Deactivate panels
        for (int x = 0; x < minigamesTutorialPanels.Length; x++)
        {
            minigamesTutorialPanels[x].SetActive(false);
        }
    }

    //Click on continue in the minigames tutorial windows
    public void ClickContinueOnMinigamesTutorialPanel()
    {
        minigameTutorialIndex++;
        //Deactivate panels
        for (int x = 0; x < minigamesTutorialPanels.Length; x++)
        {
            minigamesTutorialPanels[x].SetActive(false);
        }
        // Five clicks take the index from 0 to 5 and end this tutorial, so panels 1 to 4 are the
        // ones a click can show here.
        if (minigameTutorialIndex >= 5)
        {
            DataStorage.minigameTutorialDisplayed = true;
            // 1 marks the minigame tutorial; the store tutorial uses 2.
            DataStorage.tutorialIDToUpdate = 1;
            DatabaseManager.updateAdvancedTutorialProgress = true;
        }
        else
        {
            minigamesTutorialPanels[minigameTutorialIndex].SetActive(true);
        }
    }

    //Click on continue in the stores tutorial windows
    public void ClickContinueOnStoresTutorialPanel()
    {
        storeTutorialIndex++;
        //Deactivate panels
        for (int x = 0; x < storesTutorialPanel.Length; x++)
        {
            storesTutorialPanel[x].SetActive(false);
        }
        // Six clicks end the store tutorial, so only panels 1 to 5 are shown by a click.
        if (storeTutorialIndex >= 6)
        {
            DataStorage.storesTutorialDisplayed = true;
            DataStorage.tutorialIDToUpdate = 2;
            DatabaseManager.updateAdvancedTutorialProgress = true;
        }
        else
        {
            storesTutorialPanel[storeTutorialIndex].SetActive(true);
        }
    }
}
