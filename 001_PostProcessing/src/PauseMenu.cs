/*
 * Runs the pause and shop overlay: on each activation after the first, it refreshes the perk and
 * item buttons, fades the canvas in and slides three columns to their shown positions, then stops
 * the TimeManager's timerWait and sets game time to 0.001. Leaving reverses this and deactivates
 * the object. The column and options positions recorded in Start are the hidden targets used when
 * sliding panels away. Each button stops all running coroutines before starting its own, so only
 * one fade or slide runs at a time. The options sliders store volumes in GameManager and adjust
 * the SFX-tagged sources, the MUSIC-tagged source and the global listener, and a toggle switches
 * the post-processing behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; it is set true by every OnEnable after the first and set false when
    /// the fade-out ends or the object is disabled.
    /// </summary>
    public static bool isShowing = false;

    PostProcessingBehaviour theGrain;

    public PerkButton[] perks;
    public InventoryButton[] items;
    public GameObject leftColumn;
    public GameObject centreColumn;
    public GameObject rightColumn;
    public Vector3 leftPosition;
    public Vector3 centrePosition;
    public Vector3 rightPosition;
    private Vector3 leftPositionOff;
    private Vector3 centrePositionOff;
    private Vector3 rightPositionOff;

    int resetButtonCount = 0;
    public Text theResetText;

    public GameObject optionsObject;
    public Vector3 optionsPosition;
    private Vector3 optionsPositionOff;

    public Slider SFXSlider;
    public Slider MusicSlider;
    public Slider MasterSlider;
    public Toggle grainToggle;

    AudioSource[] SFXAudio;
    AudioSource musicAudio;

    float[] origSFXVolumes;
    float origMusicVolume;

    AudioSource theAudio;

    /// <summary>
    /// Lets OnEnable skip the first activation, which Unity runs before Start, so the menu does not
    /// fade in when the scene loads.
    /// </summary>
    bool firstEnable = false;

    // Use this for initialization
    void Start()
    {
        // Within the first 3 seconds after a level load, init deactivates the menu 1.5 s later;
        // the caching below still runs first.
        if (Time.timeSinceLevelLoad < 3)
        {
            StartCoroutine("init");
        }
        // These starting local positions become the hidden positions that shopFade and
        // MoveOptionsIn slide the panels back to.
        leftPositionOff = leftColumn.transform.localPosition;
        centrePositionOff = centreColumn.transform.localPosition;
        rightPositionOff = rightColumn.transform.localPosition;
        optionsPositionOff = optionsObject.transform.localPosition;
        theAudio = GetComponent<AudioSource>();

        SFXSlider.onValueChanged.AddListener((delegate { SFXSliderChanged(); }));
        MusicSlider.onValueChanged.AddListener((delegate { MusicSliderChanged(); }));
        MasterSlider.onValueChanged.AddListener((delegate { MasterSliderChanged(); }));
        grainToggle.onValueChanged.AddListener((delegate { GrainToggleChanged(); }));
        // Volumes are read only once, here; origSFXVolumes[i] is the cap for SFXAudio[i], and SFX
        // sources created later are not in the array.
        GameObject[] sfxObjects = GameObject.FindGameObjectsWithTag("SFX");
        SFXAudio = new AudioSource[sfxObjects.Length];
        origSFXVolumes = new float[SFXAudio.Length];
        for (int i = 0; i < SFXAudio.Length; i++)
        {
            SFXAudio[i] = sfxObjects[i].GetComponent<AudioSource>();
            origSFXVolumes[i] = SFXAudio[i].volume;
        }

        // Without a MUSIC-tagged object, musicAudio stays null, and MusicSliderChanged checks for
        // that.
        if (GameObject.FindGameObjectWithTag("MUSIC"))
        {
            musicAudio = GameObject.FindGameObjectWithTag("MUSIC").GetComponent<AudioSource>();
            origMusicVolume = musicAudio.volume;

        }
        theGrain = FindObjectOfType<PostProcessingBehaviour>();
    }


    //Return to Main Menu
    public void leaveButton()
    {
        theAudio.Play();
        // Stopping first cancels any fade-in or options slide still running, which would otherwise
        // keep pulling the columns the other way.
        StopAllCoroutines();
        StartCoroutine("shopFade");
        resetButtonCount = 0;
        theResetText.text = "RESET GAME";
    }
  

  
    //Show Options Menu
    public void OptionsButton()
    {
        StopAllCoroutines();
        StartCoroutine("MoveOptionsIn");
    }

    //Reset Player Prefs and return to title
    public void ResetButton()
    {
        // Two presses are needed: the first only changes the label, and the second deletes all
        // PlayerPrefs, destroys the GameManager's object and loads scene 0. leaveButton and
        // BackButton set the count back to 0.
        resetButtonCount++;
        if(resetButtonCount == 1)
        {
            theResetText.text = "Really Reset?!";
        }
        if (resetButtonCount == 2)
        {
            // Time scale is restored before loading because the menu holds it at 0.001, and the
            // value carries over into the new scene.
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
            Destroy(GameManager.theGameManager.gameObject);
            SceneManager.LoadScene(0);
        }
    }


    //Return To Main Menu From Options
    public void BackButton()
    {
        StopAllCoroutines();
        StartCoroutine("MoveOptionsOut");
        resetButtonCount = 0;
        theResetText.text = "RESET GAME";
    }

    public void quit()
    {
        // Restores normal time first; Application.Quit does nothing in the editor, so play can
        // continue there.
        Time.timeScale = 1;
        theAudio.Play();
        Application.Quit();
    }

 
    private void OnEnable()
    {
        if (!firstEnable)
        {
            firstEnable = true;
        }
        else
        {
            // Every reopening refreshes each perk and inventory button before the fade-in starts.
            for (int i = 0; i < perks.Length; i++)
            {
                perks[i].setupPerks();

            }
            for (int i = 0; i < items.Length; i++)
            {
                items[i].setupPerks();

            }

            isShowing = true;
            StopAllCoroutines();
            StartCoroutine("shopFadeIn");
        }


    }

    private void OnDisable()
    {
        isShowing = false;
    }

    IEnumerator init()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }



    //Fades Shop Out
    public IEnumerator shopFade()
    {
        // Normal time must return before the loop because t advances by the scaled Time.deltaTime,
        // and at 0.001 the fade would take about a thousand times longer.
        Time.timeScale = 1;
        CanvasGroup theCanvas = GetComponent<CanvasGroup>();

        for (float t = 0.0f; t < 1f; t += (Time.deltaTime * 1))
        {
            // Each frame lerps from the current value toward the target with t rising toward 1, so
            // the motion eases out as each frame closes a growing share of the remaining gap.
            // Alpha is snapped to 0 after the loop, but the positions are not snapped.
            theCanvas.alpha = Mathf.Lerp(theCanvas.alpha, 0, t);
            leftColumn.transform.localPosition = Vector3.Lerp(leftColumn.transform.localPosition, leftPositionOff, t);
            centreColumn.transform.localPosition = Vector3.Lerp(centreColumn.transform.localPosition, centrePositionOff, t);
            rightColumn.transform.localPosition = Vector3.Lerp(rightColumn.transform.localPosition, rightPositionOff, t);
            yield return null;
        }

        theCanvas.alpha = 0;
        yield return new WaitForSeconds(0.15f);

        // Restarts the timerWait that shopFadeIn stopped, then blocks input and deactivates the
        // menu, which runs OnDisable.
        TimeManager.theTimeManager.StartCoroutine("timerWait");
        isShowing = false;
        theCanvas.interactable = false;
        theCanvas.blocksRaycasts = false;
        gameObject.SetActive(false);
    }

    IEnumerator shopFadeIn()
    {
        CanvasGroup theCanvas = GetComponent<CanvasGroup>();

        for (float t = 0.0f; t < 1f; t += (Time.deltaTime * 1))
        {
            theCanvas.alpha = Mathf.Lerp(theCanvas.alpha, 1, t);
            leftColumn.transform.localPosition = Vector3.Lerp(leftColumn.transform.localPosition, leftPosition, t);
            centreColumn.transform.localPosition = Vector3.Lerp(centreColumn.transform.localPosition, centrePosition, t);
            rightColumn.transform.localPosition = Vector3.Lerp(rightColumn.transform.localPosition, rightPosition, t);


            yield return null;
        }

        theCanvas.alpha = 1;
        yield return new WaitForSeconds(0.15f);

        // Input is enabled and timerWait stopped only after the fade has finished.
        TimeManager.theTimeManager.StopCoroutine("timerWait");
        theCanvas.interactable = true;
        theCanvas.blocksRaycasts = true;
        // A scale of 0.001 rather than 0 keeps Time.deltaTime above zero, so the options slide
        // loops still advance.
        Time.timeScale = 0.001f;

    }

    IEnumerator MoveOptionsIn()
    {

        // The ×300 factor offsets the 0.001 time scale: at 60 fps, deltaTime is about 0.0000167,
        // and times 300 this is about 0.005 per frame, so the slide takes roughly 200 frames. The
        // options panel slides in while the columns return to their hidden positions.
        for (float t = 0.0f; t < 1f; t += (Time.deltaTime * 300))
        {
            optionsObject.transform.localPosition = Vector3.Lerp(optionsObject.transform.localPosition, optionsPosition, t);
            leftColumn.transform.localPosition = Vector3.Lerp(leftColumn.transform.localPosition, leftPositionOff, t);
            centreColumn.transform.localPosition = Vector3.Lerp(centreColumn.transform.localPosition, centrePositionOff, t);
            rightColumn.transform.localPosition = Vector3.Lerp(rightColumn.transform.localPosition, rightPositionOff, t);

            yield return null;
        }
    }

    IEnumerator MoveOptionsOut()
    {

        // Mirrors MoveOptionsIn: the options panel returns to its starting position and the
        // columns return to their shown positions.
        for (float t = 0.0f; t < 1f; t += (Time.deltaTime * 300))
        {
            optionsObject.transform.localPosition = Vector3.Lerp(optionsObject.transform.localPosition, optionsPositionOff, t);
            leftColumn.transform.localPosition = Vector3.Lerp(leftColumn.transform.localPosition, leftPosition, t);
            centreColumn.transform.localPosition = Vector3.Lerp(centreColumn.transform.localPosition, centrePosition, t);
            rightColumn.transform.localPosition = Vector3.Lerp(rightColumn.transform.localPosition, rightPosition, t);

            yield return null;
        }
    }

    void SFXSliderChanged()
    {
        GameManager.SFXVolume = SFXSlider.value;
        // A source follows the slider up to its starting volume, which caps it. The stored setting
        // is the slider's value.
        for (int i = 0; i < SFXAudio.Length; i++)
        {
            if (GameManager.SFXVolume < origSFXVolumes[i])
            {
                SFXAudio[i].volume = GameManager.SFXVolume;
            }
            else
            {
                SFXAudio[i].volume = origSFXVolumes[i];
            }
        }
    }

    void MusicSliderChanged()
    {
        // When there is no music source, the slider value is not stored in GameManager either.
        if (!musicAudio)
        {
            return;
        }
        GameManager.MusicVolume = MusicSlider.value;
        if (GameManager.MusicVolume < origMusicVolume)
        {

            musicAudio.volume = GameManager.MusicVolume;


        }
        else
        {
            musicAudio.volume = origMusicVolume;
        }
    }

    void MasterSliderChanged()
    {
        // Scales all audio through the global listener, on top of the per-source volumes set by
        // the other two sliders.
        AudioListener.volume = MasterSlider.value;

    }

    void GrainToggleChanged()
    {
        // theGrain is whichever PostProcessingBehaviour Start found, so this enables or disables
        // that whole behaviour.
        if (grainToggle.isOn)
        {
            theGrain.enabled = true;
        }
        else
        {
            theGrain.enabled = false;
        }

    }
}
