/*
 * Clinic panel with the same slide-in, slide-out and fade flow as the shop menu. OnEnable shows
 * the rest button and slides the panel in, and leaveButton slides it out to -720 and fades the
 * parent CanvasGroup before deactivating it. buy charges price only when there is something to
 * cure, then clears sickness and both the DIABETES and SMOKERS_COUGH perks in one go.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ClinicMenu : MonoBehaviour
{

    public static bool isShowing = false;

    public RectTransform thePanel;
    public Image theBackgroundRenderer;

    public float price = 5.0f;

    private static bool firstShown;

    public GameObject theRestButton;

    public Text theText;

    void Start()
    {

    }

    public void buy()
    {
        // Two guards: enough cash, and at least one condition to treat. If either fails, nothing
        // is charged or changed. Example: with 10 cash, price 5 and only DIABETES set, all three
        // conditions are cleared and 5 remains.
        if (Tramp.cashAmount >= price)
        {
            if (Tramp.theTramp.isSick || GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.DIABETES] || GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.SMOKERS_COUGH])
            {

                GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.DIABETES] = false;
                GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.SMOKERS_COUGH] = false;
                Tramp.theTramp.isSick = false;
                Tramp.theTramp.giveCash(-price);
            }
        }

    }

    public void leaveButton()
    {

        StopAllCoroutines();
        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }

    void OnEnable()
    {
        // The first enable and any enable within three seconds of a level load only set firstShown
        // and show nothing.
        if (Time.timeSinceLevelLoad < 3.0f || firstShown == false)
        {
            firstShown = true;
            return;
        }

        // Reactivated on every showing.
        theRestButton.SetActive(true);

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
        // The panel eases from its current x toward -220 over about four seconds, as in the shop.
        StopCoroutine("movePanelsBack");

        float t = 0.0f;
        while (t < 1.0f)
        {

            float newX = thePanel.localPosition.x;
            newX = Mathf.Lerp(newX, -220.0f, t);
            thePanel.localPosition = new Vector3(newX, thePanel.localPosition.y, thePanel.localPosition.z);

            yield return null;
            t += Time.deltaTime / 4.0f;
        }

    }

    IEnumerator movePanelsBack()
    {
        StopCoroutine("movePanels");

        float t = 0.0f;
        while (t < 1.0f)
        {

            float newX = thePanel.localPosition.x;
            newX = Mathf.Lerp(newX, -720.0f, t);
            thePanel.localPosition = new Vector3(newX, thePanel.localPosition.y, thePanel.localPosition.z);

            yield return null;
            t += Time.deltaTime / 4.0f;
        }

    }

    IEnumerator shopFade()
    {

        yield return new WaitForSeconds(0.25f);

        CanvasGroup theCanvas = transform.parent.GetComponent<CanvasGroup>();

        float t = 0.0f;

        while (t < 1.0f)
        {
            theCanvas.alpha = Mathf.Lerp(theCanvas.alpha, 0.0f, t);

            yield return null;
            t += Time.deltaTime * 2.0f;
        }

        theCanvas.alpha = 0.0f;

        yield return new WaitForSeconds(0.15f);

        // updateScale runs once the fade has finished, before the parent is deactivated.
        Tramp.theTramp.updateScale();

        isShowing = false;

        theCanvas.interactable = false;
        theCanvas.blocksRaycasts = false;
        transform.parent.gameObject.SetActive(false);

    }
}
