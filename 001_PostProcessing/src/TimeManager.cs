#pragma warning disable 0618
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour
{
    public Text timeText;
    public Text warningText;
    /// <summary>
    /// Minutes past the hour, 0 to 59; static so any script can read the clock.
    /// </summary>
    public static float minutes;
    public GameObject theSunLight;
    public ParticleSystem rainParticles1;
    public ParticleSystem rainParticles2;
    public Light lightning;
    public AudioClip thunderClip;
    /// <summary>
    /// Seconds rainWait sleeps before its next attempt at a shower.
    /// </summary>
    private float rainTimer;
    /// <summary>
    /// True from the third ramp-up step of a shower until just before its emission reaches zero.
    /// </summary>
    public static bool isRaining;
    private Light theLight;
    /// <summary>
    /// Current hour, 0 to 23, starting at 7; static, so it is shared by every instance.
    /// </summary>
    public static float hours = 7f;
    public Color dawnColour;
    public Color dawnColour2;
    public Color noonColour;
    public Color duskColour;
    public Color duskColour2;
    public Color nightColour;
    public GameObject nightEvent;
    private bool skyFadeBegan;
    public PauseMenu thePauseMenu;
    public static TimeManager theTimeManager;
    public Trash[] theTrashCans;
    public SpriteRenderer[] theSkies;
    public SpriteRenderer[] theNightSkies;
    private bool flip = true;
    void Start()
    {
        // A second TimeManager destroys itself, so only the first one runs the clock and weather
        // coroutines.
        if (theTimeManager)
        {
            Destroy(gameObject);
            return;
        }
        theTimeManager = this;
        theLight = theSunLight.GetComponent<Light>();
        // Started by name, so StopCoroutine("timerWait") can stop the clock; each tick starts the
        // next one.
        StartCoroutine("timerWait");
        // Int overload of Range, so the first shower is attempted 100 to 479 seconds after start.
        rainTimer = Random.Range(100, 480);
        StartCoroutine("rainWait");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void activatePauseMenu()
    {

        // Shows the menu object when it is hidden; otherwise starts the menu's own shopFade
        // coroutine on the menu.
        if (!PauseMenu.isShowing)
        {
            thePauseMenu.gameObject.SetActive(true);
        }
        else
        {
            // A fade-in still running would slow time again after the menu closes.
            thePauseMenu.StopCoroutine("shopFadeIn");
            thePauseMenu.StartCoroutine(thePauseMenu.shopFade());
        }

    }

    IEnumerator rainWait()
    {
        yield return new WaitForSeconds(rainTimer);
        // Next interval, 120 to 679 s, counted from when the next rainWait starts, which is after
        // this shower ends or straight after a skipped night check.
        rainTimer = Random.Range(120, 680);
        // No rain from 22:00 through 6:59; the attempt is dropped and a fresh wait begins.
        if ((hours > 21 || hours < 7))
        {
            StartCoroutine("rainWait");
            yield break;
        }
        // Ramp-up: each step raises emission and fades the AudioSource volume (iTween.AudioTo
        // takes volume, pitch, time), going from 0.05 to 0.45 over 28 s.
        rainParticles1.emissionRate = 30;
        iTween.AudioTo(gameObject, .05f, 1f, 2f);
        yield return new WaitForSeconds(4);
        rainParticles1.emissionRate = 70;
        iTween.AudioTo(gameObject, .15f, 1f, 4f);
        yield return new WaitForSeconds(8);
        isRaining = true;
        rainParticles1.emissionRate = 120;
        rainParticles2.emissionRate = 12;
        iTween.AudioTo(gameObject, .25f, 1f, 4f);
        yield return new WaitForSeconds(8);
        rainParticles1.emissionRate = 200;
        rainParticles2.emissionRate = 30;
        iTween.AudioTo(gameObject, .35f, 1f, 4f);
        yield return new WaitForSeconds(8);
        rainParticles1.emissionRate = 700;
        rainParticles2.emissionRate = 80;
        iTween.AudioTo(gameObject, .45f, 1f, 4f);
        // The peak holds for 48 s.
        yield return new WaitForSeconds(48);
        // Range(1, 5) returns 1 to 4, so 3 and 4 start a storm, a 50% chance.
        int lightningChance = Random.Range(1, 5);
        if (lightningChance > 2)
        {
            GetComponent<AudioSource>().PlayOneShot(thunderClip, 1f);
            // Two flashes of 0.07 s with 0.05 s between, then heavier rain and volume 0.5 for an
            // extra 30 s.
            lightning.enabled = true;
            yield return new WaitForSeconds(.07f);
            lightning.enabled = false;
            yield return new WaitForSeconds(.05f);
            lightning.enabled = true;
            yield return new WaitForSeconds(.07f);
            lightning.enabled = false;
            rainParticles1.emissionRate = 900;
            rainParticles2.emissionRate = 100;
            iTween.AudioTo(gameObject, .5f, 1f, 4f);
            yield return new WaitForSeconds(30);
        }
        // Ramp-down over 37 s. Without a storm a shower runs 113 s from first drops to zero
        // emission; with one it runs about 143 s.
        yield return new WaitForSeconds(20);
        rainParticles1.emissionRate = 200;
        rainParticles2.emissionRate = 30;
        iTween.AudioTo(gameObject, .35f, 1f, 2f);
        yield return new WaitForSeconds(7);
        rainParticles1.emissionRate = 120;
        rainParticles2.emissionRate = 12;
        // Volume fades to zero over 9 s while emission keeps stepping down.
        iTween.AudioTo(gameObject, 0f, 1f, 9f);
        yield return new WaitForSeconds(4);
        rainParticles1.emissionRate = 60;
        rainParticles2.emissionRate = 0;
        yield return new WaitForSeconds(3);
        rainParticles1.emissionRate = 20;
        isRaining = false;
        yield return new WaitForSeconds(3);
        rainParticles1.emissionRate = 0;
        StartCoroutine("rainWait");
    }

    IEnumerator timerWait()
    {
        yield return new WaitForSeconds(.3f);
        // Each tick adds one game minute, so an hour takes 18 s and a day 432 s at timeScale 1.
        // WaitForSeconds follows Time.timeScale, so changing it speeds up or slows the clock.
        minutes++;
        if (minutes > 59)
        {
            minutes = 0;
            hours++;
        }
        // Hours wrap at 24, so 23:59 becomes 0:00.
        if (hours > 23)
        {
            hours = 0;
        }
        // Pads each part below 10 with a zero; hours 7 and minutes 5 give "07:05".
        if (hours < 10)
        {
            if (minutes < 10)
            {
                timeText.text = "0" + hours + ":0" + minutes;
            }
            else
            {
                timeText.text = "0" + hours + ":" + minutes;
            }

        }
        else if (minutes < 10)
        {
            timeText.text = "" + hours + ":0" + minutes;
        }
        else
        {
            timeText.text = "" + hours + ":" + minutes;
        }
        // Sun rotation chain, where only the first matching branch runs. Before 5:00 the light
        // turns 4 degrees every half hour, and later half hours turn it 6. The exceptions are
        // fixed angles at 6:00 (270), 7:00 (285) and 22:00 (100). Each turn tweens over 8 s.
        if (hours < 5 && (minutes == 0 || minutes == 30))
        {
            LeanTween.rotateY(theSunLight, theSunLight.transform.localEulerAngles.y + 4, 8f);
        }
        else if (hours == 6 && minutes == 0)
        {
            LeanTween.rotateY(theSunLight, 270, 8);
        }
        else if (hours == 6 && minutes == 58)
        {
            // Day rollover at 6:58. Once dayCount passes 2, saved prefs are deleted, the
            // GameManager object is destroyed and scene 2 is loaded.
            GameManager.theGameManager.dayCount++;
            if (GameManager.theGameManager.dayCount > 2)
            {
                PlayerPrefs.DeleteAll();
                Destroy(GameManager.theGameManager.gameObject);
                UnityEngine.SceneManagement.SceneManager.LoadScene(2);
            }
            if (GameManager.theGameManager.dayCount > 4)
            {
                GameManager.theGameManager.AwardPerk(GameManager.thePerks.STREETSAVVY);
            }
            if (GameManager.theGameManager.dayCount > 14)
            {
                GameManager.theGameManager.AwardPerk(GameManager.thePerks.SURVIVOR);
            }
            // hasDog is an int flag; dogDayCount only counts rollovers where it equals 1.
            if (GameManager.theGameManager.hasDog == 1)
            {
                GameManager.theGameManager.dogDayCount++;
                if (GameManager.theGameManager.dogDayCount > 4)
                {
                    GameManager.theGameManager.AwardPerk(GameManager.thePerks.LOVE);
                }
            }
            // Deodorant is cleared on the first rollover that takes deoDays above 2.
            if (Tramp.hasDeoderant)
            {
                Tramp.deoDays++;
            }
            if (Tramp.hasDeoderant && Tramp.deoDays > 2)
            {
                Tramp.hasDeoderant = false;
            }
            // Resets time scaling, so the clock ticks at the normal 0.3 s per minute.
            Time.timeScale = 1f;

        }
        else if (hours == 7 && minutes == 0)
        {
            LeanTween.rotateY(theSunLight, 285, 8);
            Time.timeScale = 1f;
            // The trash cans are searched for only while the array is null, and their used flags
            // are reset every 7:00.
            if (theTrashCans == null)
            {
                theTrashCans = FindObjectsOfType<Trash>();
            }
            for (int i = 0; i < theTrashCans.Length; i++)
            {
                theTrashCans[i].used = false;
                theTrashCans[i].theInteractable.used = false;
            }
            // A sick tramp recovers when sickDays passes 2, which from 0 is the third morning
            // counted, and the count is reset.
            if (Tramp.theTramp.isSick)
            {
                Tramp.theTramp.sickDays++;
                if (Tramp.theTramp.sickDays > 2)
                {
                    Tramp.theTramp.isSick = false;
                    Tramp.theTramp.sickDays = 0;
                }
            }
        }
        else if (hours == 22 && minutes == 0)
        {
            LeanTween.rotateY(theSunLight, 100, 8);
        }
        else if (minutes == 0 || minutes == 30)
        {
            LeanTween.rotateY(theSunLight, theSunLight.transform.localEulerAngles.y + 6, 8f);
        }









        // Colour chain, separate from the rotation chain so both can act on the same tick. Colours
        // tween over 10 s: dawn at 6:00, dawn2 at 8:00, noon at 11:00, dusk at 16:30, dusk2 at
        // 19:00 and night at 21:00.
        if (hours == 6 && minutes == 0)
        {
            iTween.ColorTo(theLight.gameObject, dawnColour, 10);
        }
        else if (hours == 7 && minutes == 30)
        {
            // Lamps go off at 7:30 and on at 17:30, each started by name with the wanted state.
            StartCoroutine("lampSwitch", false);
        }
        else if (hours == 8 && minutes == 0)
        {
            iTween.ColorTo(theLight.gameObject, dawnColour2, 10);
        }
        else if (hours == 11 && minutes == 0)
        {
            iTween.ColorTo(theLight.gameObject, noonColour, 10);
        }
        else if (hours == 16 && minutes == 30)
        {
            iTween.ColorTo(theLight.gameObject, duskColour, 10);
        }
        else if (hours == 17 && minutes == 30)
        {
            StartCoroutine("lampSwitch", true);
        }
        else if (hours == 18 && minutes == 30 && Tramp.theTramp.theAnimator.currentState != TheAnimator.animStates.STATE_SLEEP)
        {
            string warningString = "You're feeling tired...";
            // Range(0, 6) returns 0 to 5, and 0 takes the default branch, so every value replaces
            // the first string.
            int warningChance = Random.Range(0, 6);
            switch (warningChance)
            {
                default:
                    warningString = "It's getting dark...";
                    break;
                case 1:
                    warningString = "You're exhausted...";
                    break;
                case 2:
                    warningString = "You need to find shelter...";
                    break;
                case 3:
                    warningString = "It's getting late...";
                    break;
                case 4:
                    warningString = "You need to find somewhere to rest.";
                    break;
                case 5:
                    warningString = "The day will end at 9:00PM";
                    break;
            }
            StartCoroutine(warningTextWait(warningString));
        }
        else if (hours == 19 && minutes == 0)
        {
            iTween.ColorTo(theLight.gameObject, duskColour2, 10);
        }
        else if (hours == 21 && minutes == 0)
        {
            // 21:00 ends the day: it resets time scaling, stops the player's movement and shows
            // nightEvent, while the clock keeps running.
            Time.timeScale = 1f;
            iTween.ColorTo(theLight.gameObject, nightColour, 10);
            Tramp.theTramp.isMoving = false;
            Tramp.theTramp.canMove = false;
            nightEvent.SetActive(true);
        }

        // Starts the next tick; the clock runs as a chain of one-shot coroutines.
        StartCoroutine("timerWait");
    }

    IEnumerator slowWait()
    {
        yield return new WaitForSeconds(1.5f);
        // After 1.5 s it sets timeScale to 0.0001, which nearly freezes every WaitForSeconds
        // above, the clock included.
        Time.timeScale = .0001f;
    }

    /// <summary>
    /// Lamps are found by the "lampLight" tag on every call. The sequence takes 0.8 s. changeSprite
    /// is called five times, an odd number, so at the end a sprite that does not show the state
    /// asked for is flipped once more.
    /// </summary>
    IEnumerator lampSwitch(bool switchOn)
    {

        // Find the lamp lights in the scene.
        GameObject[] theLights = GameObject.FindGameObjectsWithTag("lampLight");
        // lampLights and theLampSwitches are parallel arrays with the same indices as theLights.
        Light[] lampLights = new Light[theLights.Length];

        // Store each lamp light component.
        for (int i = 0; i < theLights.Length; i++)
        {
            lampLights[i] = theLights[i].GetComponent<Light>();
        }

        LampSprite[] theLampSwitches = new LampSprite[theLights.Length];

        for (int i = 0; i < theLights.Length; i++)
        {

            // Looks on the tagged object first, then on its ancestors.
            theLampSwitches[i] = theLights[i].GetComponentInParent<LampSprite>();

        }

        yield return new WaitForSeconds(.1f);

        // Flicker the lights a few times.
        for (int i = 0; i < lampLights.Length; i++)
        {
            lampLights[i].enabled = true;
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].changeSprite();
        }
        yield return new WaitForSeconds(.1f);
        for (int i = 0; i < lampLights.Length; i++)
        {
            lampLights[i].enabled = false;
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].changeSprite();
        }
        yield return new WaitForSeconds(.1f);
        for (int i = 0; i < lampLights.Length; i++)
        {
            lampLights[i].enabled = true;
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].changeSprite();
        }
        yield return new WaitForSeconds(.1f);
        for (int i = 0; i < lampLights.Length; i++)
        {
            lampLights[i].enabled = false;
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].changeSprite();
        }
        yield return new WaitForSeconds(.3f);
        for (int i = 0; i < lampLights.Length; i++)
        {
            lampLights[i].enabled = true;
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].changeSprite();
        }
        yield return new WaitForSeconds(.1f);

        // Depending on the state required, either enable or disable each one.
        if (switchOn)
        {
            for (int i = 0; i < lampLights.Length; i++)
            {
                lampLights[i].enabled = true;
            }
        }
        else
        {
            for (int i = 0; i < lampLights.Length; i++)
            {
                lampLights[i].enabled = false;
            }
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            // Flips any sprite that disagrees with the wanted state: with switchOn false and the
            // on sprite showing, true != false, so the sprite is changed.
            if ((theLampSwitches[i].theRenderer.sprite == theLampSwitches[i].on) != switchOn)
            {
                theLampSwitches[i].changeSprite();
            }
        }
    }

    IEnumerator warningTextWait(string s)
    {
        warningText.text = s;

        // Lerps from the current colour rather than a fixed start, so each frame closes a growing
        // share of the remaining gap. t reaches 1 after about 4 s, the text holds for 2 s, then it
        // fades out the same way.
        for (float t = 0; t < 1;)
        {
            Color newColor = Color.Lerp(warningText.color, Color.white, t);
            warningText.color = newColor;
            yield return null;
            t += Time.deltaTime / 4;
        }
        yield return new WaitForSeconds(2f);
        for (float t = 0; t < 1;)
        {
            Color newColor = Color.Lerp(warningText.color, Color.clear, t);
            warningText.color = newColor;
            yield return null;
            t += Time.deltaTime / 4;
        }
    }
}
