/*
 * Runs the shelter panel. On enable it uses the curfew hour and perk slot 11 to pick the message
 * and to show or hide the rest button, then slides the panel in. Resting counts shelter uses,
 * awards perks, ends paper selling, changes hunger by 10, runs time 50 times faster and slides the
 * panel out. Leaving slides the panel out, fades the parent CanvasGroup and then deactivates the
 * parent. Each slide stops the other first, so only the latest direction moves the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShelterMenu : MonoBehaviour
{
    public RectTransform thePanel;
    public Image theBackgroundRenderer;
    public static bool isShowing = false;
    private static bool firstShown;
    public GameObject theRestButton;
    public Text theText;

    /// <summary>
    /// Entry is refused from this hour on unless perk slot 11 is owned; with 20, hours up to 19
    /// still allow entry.
    /// </summary>
    public int curfewHour = 20;

    void Start()
    {

    }

    public void restButton()
    {
        // Repeats the OnEnable curfew test in case the hour reaches curfew while the panel is
        // already open.
        if (!GameManager.theGameManager.perkCollection[11] && TimeManager.hours >= curfewHour)
        {
            return;
        }
   
        GameManager.theGameManager.shelterUseCount++;
       
        // The comparisons are strict: SHELTERED comes from the 4th use and SHELTER_REG from the
        // 11th, and AwardPerk is called again on every later use.
        if (GameManager.theGameManager.shelterUseCount > 3)
        {
            GameManager.theGameManager.AwardPerk(GameManager.thePerks.SHELTERED);
        }
        if (GameManager.theGameManager.shelterUseCount > 10)
        {
            GameManager.theGameManager.AwardPerk(GameManager.thePerks.SHELTER_REG);
        }
        Tramp.theTramp.isInShelter = true;
        if (Tramp.theTramp.isSellingPapers)
        {
            Tramp.theTramp.stopSellingPapers();
            Tramp.dailyIssueCount = 0;
        }
        Tramp.theTramp.changeHunger(10);
        Time.timeScale = 50f;
        theBackgroundRenderer.color = Color.blue;
        StopAllCoroutines();
        StartCoroutine("movePanelsBack");
    }

    public IEnumerator nightWait()
    {
        theBackgroundRenderer.color = Color.white;
        yield return new WaitForSeconds(0.75f);
        leaveButton();
    }

    public void leaveButton()
    {
        StopAllCoroutines();
        StartCoroutine("movePanelsBack");

        StartCoroutine("shopFade");
        Tramp.theTramp.updateScale();
        Tramp.theTramp.isInShelter = false;
    }

    void OnEnable()
    {
        // The first enable, and any enable in the first 3 seconds of a level, return early without
        // updating or sliding the panel.
        if (Time.timeSinceLevelLoad < 3f || !firstShown)
        {
            firstShown = true;
            return;
        }
       
        if (TimeManager.hours >= curfewHour && !GameManager.theGameManager.perkCollection[11])
        {
            theRestButton.SetActive(false);
            theText.text = "You can't enter the shelter after curfew.";
        }
        else if (!GameManager.theGameManager.perkCollection[11] && TimeManager.hours < curfewHour){
            theRestButton.SetActive(true);
            theText.text = "Curfew: "+curfewHour+":00\n\nRest safely through the night and get some free food.\n\nMust enter before curfew.";
        }
        else
        {
            theRestButton.SetActive(true);
            theText.text = "\n\nRest safely through the night and get some free food.\n\n";
        }

        isShowing = true;
        StopAllCoroutines();
        StartCoroutine("movePanels");
    }

    void OnDisable()
    {
        isShowing = false;
    }

    IEnumerator movePanels()
    {
        StopCoroutine("movePanelsBack");
        float t = 0f;
        while (t < 1f)
        {
            float newX = thePanel.localPosition.x;
            // Lerps from the current x, so each frame covers a growing share of the remaining gap
            // (at t = 0.5, half of it); t takes about 4 seconds to reach 1.
            newX = Mathf.Lerp(newX, -220f, t);
            thePanel.localPosition = new Vector3(newX, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;
            t += Time.deltaTime/4;
        }
    }

    IEnumerator movePanelsBack()
    {
        StopCoroutine("movePanels");
        float t = 0f;
        while (t < 1f)
        {
            float newX = thePanel.localPosition.x;
            newX = Mathf.Lerp(newX, -720f, t);
            thePanel.localPosition = new Vector3(newX, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;
            t += Time.deltaTime / 4;
        }
    }

    IEnumerator shopFade()
    {
        yield return new WaitForSeconds(0.25f);
        CanvasGroup theCanvas = transform.parent.GetComponent<CanvasGroup>();

        float t = 0f;
        while (t < 1f)
        {

            theCanvas.alpha = Mathf.Lerp(theCanvas.alpha, 0f, t);
            yield return null;
            t += Time.deltaTime * 2;
        }
        theCanvas.alpha = 0f;
        yield return new WaitForSeconds(0.15f);
        Tramp.theTramp.updateScale();
        isShowing = false;
        theCanvas.interactable = false;
        theCanvas.blocksRaycasts = false;
        // Deactivating the parent stops this coroutine and triggers OnDisable, so this must remain
        // the last step.
        transform.parent.gameObject.SetActive(false);
    }
}
