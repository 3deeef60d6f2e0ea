/*
 * Makes a note that floats up two units while fading in, and accepts clicks only once fully
 * visible. A click reports a hit, turns it green and fades it out. Running out of time reports a
 * miss, turns it red and fades it out. Both paths destroy the object after the fade.
 */
using UnityEngine;
using System.Collections;

public class MusicNote : MonoBehaviour {
	private SpriteRenderer theRenderer;
	private BoxCollider theCollider;
	private float destroyTime = 2.0f;

	// Use this for initialization
	void Start () {
		theRenderer = GetComponent<SpriteRenderer>();
		theCollider = GetComponent<BoxCollider>();
		// The int overload returns 2 or 3, never 4.
		destroyTime = Random.Range(2,4);
		LeanTween.moveLocalY(gameObject,transform.position.y + 2f,destroyTime);
		StartCoroutine("timer");
		StartCoroutine("fadeIn");
		theCollider.enabled = false;
	}

	/// <summary>
	/// Cancelling the timer means this note never reports a miss.
	/// </summary>
	public void stop(){
		StopAllCoroutines();
		StartCoroutine("fadeOut");
	}
	
	IEnumerator timer(){
		yield return new WaitForSeconds(destroyTime);
		theRenderer.color = Color.red;
		theCollider.enabled = false;
		Tramp.theTramp.noteMissed();
		StartCoroutine("fadeOut");
	}
	IEnumerator fadeIn(){
		float t = 0f;
		while(t < 1f){
			Color newColor = Color.Lerp(theRenderer.color, Color.white, t);
			theRenderer.color = newColor;
			yield return null;
			t += Time.deltaTime * 2f;
		}
		theCollider.enabled = true;
	}
	IEnumerator fadeOut(){
		float t = 0f;
		while(t < 1f){
			Color newColor = Color.Lerp(theRenderer.color, Color.clear, t);
			theRenderer.color = newColor;
			yield return null;
			t += Time.deltaTime * 2f;
		}
		yield return new WaitForSeconds(0.25f);
		Destroy(gameObject);
	}

	/// <summary>
	/// StopAllCoroutines cancels the timer, so a hit note cannot also count as a miss.
	/// </summary>
	void OnMouseDown(){
		Tramp.theTramp.NoteHit();
		theCollider.enabled = false;
		theRenderer.color = Color.green;
		StopAllCoroutines();
		StartCoroutine("fadeOut");
	}
	// Update is called once per frame
	void Update () {
	
	}
}
