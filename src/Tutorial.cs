using System.Collections;
using UnityEngine;

/// <summary>
/// Walks a new player through curl, power and sweep, one panel a step. A finished tutorial is
/// remembered in PlayerPrefs and not shown again. Only one instance is kept.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public GameObject tutorialParent;
    // Panels in order: curl, power, sweep
    public GameObject[] tutorialSteps;
    public GameObject nextTutorialBtn;
    int currentStep;

    // Singleton
    public static Tutorial instance = null;

    private void Awake()
    {
        // Only 1 Singleton can exist
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    public void StartTutorial()
    {
        // The tutorial stone is placed after this returns, so a finished tutorial ends one frame
        // later, when there is a stone to remove.
        if (PlayerPrefs.GetString("tutorialFinished", "no") == "yes")
        {
            StartCoroutine(FinishNextFrame());
            return;
        }
        currentStep = 0;
        tutorialParent.SetActive(true);
        for (int i = 0; i < tutorialSteps.Length; i++)
        {
            tutorialSteps[i].SetActive(i == currentStep);
        }
        nextTutorialBtn.SetActive(false);
        CurlingClicks.instance.EnableCurlControls();
    }

    IEnumerator FinishNextFrame()
    {
        yield return null;
        DisableTutorial();
    }

    // The action of the current step was done
    public void EnableNextTutorial()
    {
        nextTutorialBtn.SetActive(true);
    }

    public void NextTutorial()
    {
        nextTutorialBtn.SetActive(false);
        tutorialSteps[currentStep].SetActive(false);
        currentStep++;
        if (currentStep >= tutorialSteps.Length)
        {
            DisableTutorial();
            return;
        }
        tutorialSteps[currentStep].SetActive(true);
        if (currentStep == 1)
        {
            CurlingClicks.instance.CurlIsDone();
        }
        else
        {
            CurlingClicks.instance.DisablePlayerControls();
            CurlingClicks.instance.EnableSweepArea();
            Brooms.instance.EnableBrooms(CurlingClicks.instance.currentStone.transform);
        }
    }

    public void DisableTutorial()
    {
        tutorialParent.SetActive(false);
        CurlingClicks.instance.tutorial = false;
        CurlingClicks.instance.ResetGame();
        Brooms.instance.DisableBrooms();
        PlayerPrefs.SetString("tutorialFinished", "yes");
        GameEventHandler.instance.TutorialFinished();
    }
}
