/*
 * Highlights an object while the pointer is over it. Sprites turn white, other renderers get their
 * emission colour raised by 0.2 per channel, and leaving restores the colour saved in Start. No
 * highlight is applied while used is set, while busking, or while any listed menu is showing.
 */
using UnityEngine;
using System.Collections;

public class Interactable : MonoBehaviour {

	public string interactWord;
	private Renderer theRenderer;
	private SpriteRenderer theSpriteRenderer;
	private Color highlightColor;
	private Color initialColor;
	/// <summary>
	/// Makes the highlight apply once per hover, and makes exit restore only a colour that was
	/// actually changed.
	/// </summary>
	private bool mouseIsOn;
	public bool used;
	private float fadeTime = 4f;

	// Use this for initialization
	void Start () {
		theRenderer = GetComponent<Renderer>();
		theSpriteRenderer = GetComponent<SpriteRenderer>();
		if (theSpriteRenderer){
			initialColor = theSpriteRenderer.color;
			highlightColor = Color.white;
		} else {
			initialColor = theRenderer.material.GetColor("_EmissionColor");
			highlightColor = new Color(initialColor.r + 0.2f,initialColor.g + 0.2f,initialColor.b + 0.2f,1f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnMouseOver(){
		if (!mouseIsOn){
			if (!used){
				if (!BuildingMenu.isShowing && !ShelterMenu.isShowing && !JobsMenu.isShowing && !PauseMenu.isShowing){
					if (!Tramp.isBusking){
						if (!ClinicMenu.isShowing){
							if (theSpriteRenderer){
								theSpriteRenderer.color = highlightColor;
							} else {
								theRenderer.material.SetColor("_EmissionColor", highlightColor);
							}
							mouseIsOn = true;
						}
					}
				}
			}
		}
	}
	
	void OnMouseExit(){
		if (mouseIsOn){
			if (theSpriteRenderer){
				theSpriteRenderer.color = initialColor;
			} else {
				theRenderer.material.SetColor ("_EmissionColor", initialColor);
			}
			mouseIsOn = false;
		}
	}
	
	/// <summary>
	/// Each frame blends the current emission a fraction t toward aValue, with t rising by
	/// deltaTime over fadeTime so it reaches 1 after about 4 seconds. It stops as soon as the
	/// pointer is no longer marked as on.
	/// </summary>
	public IEnumerator fadeColour(Color aValue) {
       float t = 0;
	   
       while (t < 1){
            Color newColor = Color.Lerp(theRenderer.material.GetColor("_EmissionColor"), aValue, t);
            theRenderer.material.SetColor("_EmissionColor", newColor);
			if (!mouseIsOn){
				yield break;
			}
			yield return null;
			t+=Time.deltaTime / fadeTime;
        }	
	}
	
	void showText(){
	}
}
