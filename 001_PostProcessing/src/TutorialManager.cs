/*
 * Shows three tutorial hints in the clock's warning text once the player is free to act.
 * PlayTutorial restarts TutorialPlayer, which first waits until movement is allowed, the tramp is
 * not busking and every listed menu is closed. For each hint it then sets the next text, fades it
 * in, holds it and fades it out. yield return on each fade makes the steps run in sequence.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    private Text theTutorialText;
    private int tutorialProgress;
    public static TutorialManager instance;

    void Start()
    {
        instance = this;
        // Borrows TimeManager's warningText, so TimeManager.theTimeManager must already be set
        // when this Start runs.
        theTutorialText = TimeManager.theTimeManager.warningText;
    }

    public void PlayTutorial()
    {
        // Stopping by name first keeps only one player running; tutorialProgress is not reset, so
        // a restart carries on with the next hint.
        StopCoroutine("TutorialPlayer");
        StartCoroutine("TutorialPlayer");
    }
    IEnumerator TutorialPlayer()
    {
        while (!Tramp.theTramp.canMove ||
            BuildingMenu.isShowing ||
            ShelterMenu.isShowing ||
            JobsMenu.isShowing ||
            PauseMenu.isShowing ||
            Tramp.isBusking ||
            !Tramp.theTramp.canMove ||
            ClinicMenu.isShowing)
        {
            yield return null;
        }
        yield return new WaitForSeconds(.5f);
        SetNextText();
        yield return StartCoroutine("TextFadeIn");
        yield return new WaitForSeconds(3.5f);
        yield return StartCoroutine("TextFadeOut");
        yield return new WaitForSeconds(1.5f);
        SetNextText();
        yield return StartCoroutine("TextFadeIn");
        yield return new WaitForSeconds(3.5f);
        yield return StartCoroutine("TextFadeOut");
        yield return new WaitForSeconds(1.5f);
        SetNextText();
        yield return StartCoroutine("TextFadeIn");
        yield return new WaitForSeconds(3.5f);
        yield return StartCoroutine("TextFadeOut");
        yield return new WaitForSeconds(.5f);
    }

    void SetNextText()
    {
        switch (tutorialProgress)
        {
            case 0:
                theTutorialText.text = "Click the mouse to move, click on objects and buildings to interact with them";
                break;
            case 1:
                theTutorialText.text = "Access your inventory and other menus using the button in the top right";
                break;
            case 2:
                theTutorialText.text = "The game ends when your happiness runs out. ...What will you do now?";
                break;
            default:
                break;

        }
        // Progress keeps rising past the last hint, and from 3 on the text stays as it was.
        tutorialProgress++;

    }

    IEnumerator TextFadeIn()
    {
        for (float t = 0; t < 1;)
        {
            // Lerps from the current colour while t grows by deltaTime, so each fade takes about
            // one second.
            theTutorialText.color = Color.Lerp(theTutorialText.color, Color.white, t);
            yield return null;
            t += Time.deltaTime * 1f;
        }
    }

    IEnumerator TextFadeOut()
    {
        for (float t = 0; t < 1;)
        {
            theTutorialText.color = Color.Lerp(theTutorialText.color, Color.clear, t);
            yield return null;
            t += Time.deltaTime * 1f;
        }
    }
}
