/*
 * Steps through tutorial panels one at a time inside a main panel. ActivateTutorial opens the
 * panel and sets the index to -1 so the first advance shows panel 0. Each ChangeTutorialIndex call
 * hides every panel and shows the next one, closing the main panel once the index reaches 12.
 */
using UnityEngine;
using UnityEngine.UI;
using MalbersAnimations;

public class OpcionalTutorial : MonoBehaviour {
    public GameObject optionalTutorialMainPanel;

    int tutorialIndex;
    public GameObject[] tutorialPanels;

    public void ActivateTutorial()
    {
        // Starting at -1 means the increment in ChangeTutorialIndex lands on panel 0.
        tutorialIndex = -1;
        optionalTutorialMainPanel.SetActive(true);
        ChangeTutorialIndex();
    }

    public void DisableTutorial()
    {
        optionalTutorialMainPanel.SetActive(false);
    }

    public void ChangeTutorialIndex()
    {
        for (int i = 0; i < tutorialPanels.Length; i++)
        {
            tutorialPanels[i].SetActive(false);
        }

        tutorialIndex++;

        // The end is fixed at 12, so tutorialPanels needs at least 12 entries (indices 0–11) to
        // show every step.
        if (tutorialIndex == 12)
        {
            tutorialIndex = -1;
            optionalTutorialMainPanel.SetActive(false);
        }
        else
        {
            tutorialPanels[tutorialIndex].SetActive(true);
        }
    }
}
