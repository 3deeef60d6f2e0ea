using UnityEngine;
using System.Collections;
public class AutoSpriteFade : MonoBehaviour {

	SpriteRenderer theRenderer;
	public bool fadeOnce;
	public float fadeRate = 1.0f;
	public Color fadeToColour = Color.white;
	Color fadeFromColour;
	bool isFading;
    public bool isNightSprite;

	void Start()
	{
		theRenderer = GetComponent<SpriteRenderer> ();
		fadeFromColour = theRenderer.color;

        // Night sprites do not start fading here.
        if (!isNightSprite)
        {
            StartCoroutine("fade");
        }

    }



	public IEnumerator fade()
	{
		//switch the fade state - if in to out etc
		isFading = !isFading;

		//check the fade state and set the appropriate target value for the colour
		if (isFading) StartCoroutine ("fadeColour", fadeToColour);
		else StartCoroutine ("fadeColour", fadeFromColour);
		yield return new WaitForSeconds (fadeRate);
		//if fading is still allowed, start cycling through the values
		if (!fadeOnce) StartCoroutine ("fade");
	}

	/// <summary>
	/// fadeRate is the length of the fade in seconds.
	/// </summary>
	public IEnumerator fadeColour(Color aValue)
	{
		float t = 0.0f;
		// Lerps from the current colour, so each frame closes a share of the remaining gap. With
		// fadeRate 1 the loop ends after about one second.
		while (t < 1.0f) {
			Color newColor = Color.Lerp(theRenderer.color, aValue,t);
			theRenderer.color = newColor;
			yield return null;
			t += Time.deltaTime / fadeRate;
		}
	}
}
