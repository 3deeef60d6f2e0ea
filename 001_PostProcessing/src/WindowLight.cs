/*
 * Makes a window light come on some evenings and go off in the morning. It polls TimeManager.hours
 * every 5 to 9 seconds through InvokeRepeating. Each toggle waits a random 0 to 14 seconds, so
 * windows switch at different moments.
 */
using UnityEngine;
using System.Collections;

public class WindowLight : MonoBehaviour
{
    private bool shouldTurnOnTonight;
    private float waitTime;
    private float otherWaitTime;
    public SpriteRenderer theRenderer;
    public Light theLight;
    private bool isOn;
    // Use this for initialization
    void Start()
    {
        waitTime = Random.Range(5, 10);
        otherWaitTime = Random.Range(0, 15);
        if (Random.Range(0, 10) < 5)
        {
            shouldTurnOnTonight = true;
        }
        else
        {
            shouldTurnOnTonight = false;
        }
        InvokeRepeating("wait", waitTime, waitTime);
    }

    IEnumerator otherWait()
    {
        yield return new WaitForSeconds(otherWaitTime);
        if (theLight)
        {
            theLight.enabled = !theLight.enabled;
        }
        theRenderer.enabled = !theRenderer.enabled;
        isOn = theRenderer.enabled;
    }


    void wait()
    {
        // isOn is set before the delayed toggle, so later polls don't start a second one;
        // otherWait toggles the state rather than setting it.
        if (shouldTurnOnTonight && TimeManager.hours > 17 && !isOn)
        {
            isOn = true;
            otherWaitTime = Random.Range(0, 15);
            StartCoroutine("otherWait");
        }
        if (isOn && TimeManager.hours == 8)
        {
            StartCoroutine("otherWait");
            isOn = false;
        }
        // Every poll during hour 7 rerolls the 50% chance for the coming night.
        if (TimeManager.hours == 7)
        {
            if (Random.Range(0, 10) < 5)
            {
                shouldTurnOnTonight = true;
            }
            else
            {
                shouldTurnOnTonight = false;
            }
        }
    }
}
