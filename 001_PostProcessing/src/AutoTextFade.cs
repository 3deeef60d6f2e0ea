using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class AutoTextFade : MonoBehaviour {

	Text theText;
	public bool fadeOnce;
	public float fadeRate = 1.0f;
	public Color fadeToColour = Color.white;
	Color fadeFromColour;
	public bool isMenuText;
	public AudioClip clip;

    bool isFading;

	void Start()
	{
		theText = GetComponent<Text>(); //Gets the text object
		// The colour to fade back to is the Text's own starting colour.
		fadeFromColour = theText.color;
		if (!isMenuText) { //fades in and out if it's not a menu text
			StartCoroutine ("fade");
        }
        else { //waits before fading if it's a menu text
			StartCoroutine ("wait");
		}
		// In scene 0 these run after the coroutines start. fadeOnce text is stopped and shown
		// solid white; other text starts fully clear.
		if (SceneManager.GetActiveScene().buildIndex == 0 && fadeOnce) { //made specifically for 0 scene after death and chocking
			StopAllCoroutines ();
			theText.color = Color.white;
		} 
		if (SceneManager.GetActiveScene().buildIndex == 0 && !fadeOnce) {
			theText.color = Color.clear;
		}
	}

	void Update() 
	{
		// In scene 0, a left click after the first 3 seconds cancels every fade and fades this
		// text to clear over 2.5 seconds.
		if (SceneManager.GetActiveScene ().buildIndex == 0 && Input.GetMouseButtonDown (0) && Time.timeSinceLevelLoad >3) {
			StopAllCoroutines ();
			fadeRate = 2.5f;
			StartCoroutine ("fadeColour", Color.clear);
		}
	}

	IEnumerator fade()
	{
        // The wait comes first, so the text holds its colour for fadeRate seconds before each
        // change of direction.
        yield return new WaitForSeconds(fadeRate);
        //switch the fade state - if in to out etc
        isFading = !isFading;
        //if fading is still allowed, start cycling through the values
        if (!fadeOnce) StartCoroutine("fade");
        //check the fade state and set the appropriate target value for the colour
        if (isFading) StartCoroutine("fadeColour", fadeToColour);
        else StartCoroutine("fadeColour", fadeFromColour);

		
	}

	IEnumerator fadeColour(Color aValue)
	{	

		float t = 0.0f;
		while (t < 1.0f) {
			Color newColor = Color.Lerp(theText.color, aValue,t);
			theText.color = newColor;
			yield return null;
			t += Time.deltaTime / fadeRate;
		}
    }
	IEnumerator wait()
	{	
		// Menu text holds still for 3 seconds before its cycle begins.
		yield return new WaitForSeconds (3f);
		StartCoroutine ("fade");
		
	}

}
