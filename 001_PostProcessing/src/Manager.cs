/*
 * Runs a two-state scene flow. While playing, a click on scene 0 or 2 after three seconds plays a
 * sound, fades a sprite to black and, five seconds later, loads scene 1 or 0. While loading, it
 * waits for the target scene, fades the sprite clear and returns to playing. Both states share
 * fadeTime as a deadline in timeSinceLevelLoad, with 0 meaning unset.
 */
using UnityEngine;
using System.Collections;

public class Manager : MonoBehaviour {
	public AutoSpriteFade fadeSprite;
	private float fadeTime = 0f;
	private enum managerStates {STATE_LOADING, STATE_PLAYING};
	private bool isLoadingLevel = false;
	private managerStates currentState;
	private int targetScene;

	public AudioClip buttonPress, sceneChangeSound;
	public bool deathsceneShowing;
	void Start () {
		currentState = managerStates.STATE_PLAYING;
		fadeTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		switch(currentState){
			case managerStates.STATE_LOADING:
			// timeSinceLevelLoad restarts with the new scene, so the clear fade is armed 0.1 s in.
			// The zero check lets it arm only once.
			if(Application.loadedLevel == targetScene && fadeTime == 0f){
				fadeTime = 0.1f + Time.timeSinceLevelLoad;
				fadeSprite.StopAllCoroutines();
				fadeSprite.StartCoroutine(fadeSprite.fadeColour(Color.clear));
			}
			// The nonzero check stops an unset timer from counting as expired; the ++ moves
			// LOADING to PLAYING, with the timer cleared so the scene's first click counts.
			if(fadeTime < Time.timeSinceLevelLoad && fadeTime != 0){
				currentState++;
				targetScene = -1;
				fadeTime = 0f;
			}
			break;
			
			case managerStates.STATE_PLAYING:
			handleInput();
			break;
		}
	}

	void handleInput(){
		// Requiring fadeTime to be 0 stops a second click from restarting the fade. A click at 4 s
		// sets a 9 s deadline, and the first frame after 9 s calls nextScene.
		if(Application.loadedLevel == 0 && Input.GetMouseButtonDown(0) && fadeTime == 0f && Time.timeSinceLevelLoad > 3f){
			GetComponent<AudioSource>().PlayOneShot(buttonPress);
			fadeTime = 5f + Time.timeSinceLevelLoad;
			fadeSprite.StopAllCoroutines();
			fadeSprite.StartCoroutine(fadeSprite.fadeColour(Color.black));
		}
		if(fadeTime < Time.timeSinceLevelLoad && fadeTime != 0 && Application.loadedLevel == 0){
			nextScene(1);
		}

		if(Application.loadedLevel == 2 && Input.GetMouseButtonDown(0) && fadeTime == 0f && Time.timeSinceLevelLoad > 3f){
			GetComponent<AudioSource>().PlayOneShot(buttonPress);
			fadeTime = 5f + Time.timeSinceLevelLoad;
			fadeSprite.StopAllCoroutines();
			fadeSprite.StartCoroutine(fadeSprite.fadeColour(Color.black));
		}
		if(fadeTime < Time.timeSinceLevelLoad && fadeTime != 0 && Application.loadedLevel == 2){
			nextScene(0);
		}

		//if the escape button is pressed
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}

	}
	/// <summary>
	/// Clearing fadeTime lets the loading state arm its own timer for the new scene.
	/// </summary>
	void nextScene(int sceneTarget){
		targetScene = sceneTarget;
		currentState = managerStates.STATE_LOADING;
		fadeTime = 0f;
		Application.LoadLevel(sceneTarget);
	}

	public void openTwitter(){
		 Application.OpenURL("https://twitter.com/ExampleGameDev");
	}
	IEnumerator deathWait(){
		yield return new WaitForSeconds(3f);
		BeggingManager b = FindObjectOfType<BeggingManager>();
		b.death();
	}
}
