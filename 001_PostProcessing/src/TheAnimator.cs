using UnityEngine;
using System.Collections;

public class TheAnimator : MonoBehaviour {

	// References to animation textures
	public Texture[] idleTextures;
	public Texture[] walkTextures;
	public Texture[] sleepTextures;
	public Texture[] washTextures;
	public Texture[] squatTextures;
	public Texture[] guitarTextures;


	// Animation speed
	public float animationSpeed;

	// I need to refer to the mesh renderer
	private Renderer theRenderer;

	// current frame
	private int currentFrame = 0;

	// The various animation states
	public enum animStates {
		STATE_IDLE,
		STATE_WALK,
		STATE_SLEEP,
		STATE_WASH,
		STATE_SQUAT,
		STATE_GUITAR,
		STATE_GUITAR_PLAY
	}

	// The overall state
	public animStates currentState;

	// Use this for initialization
	void Start () {
		theRenderer = this.GetComponent<Renderer>();
		StartCoroutine("animateTimer");
	
	}

	// Switch animations
	public void switchAnim(animStates theState) {

		if (theState != currentState) {

			// Switching to the same state keeps the frame, so repeated calls do not restart a
			// loop.
			currentFrame = 0;
			currentState = theState;
		}
	}

	// The animation timer
	IEnumerator animateTimer() {

		// wait between frames
		if (currentState == animStates.STATE_IDLE) {
			// The delay is read once per tick, so a state switch only takes its new speed after
			// the pending wait ends.
			yield return new WaitForSeconds (animationSpeed * 1.9f);
		} else if (currentState == animStates.STATE_SQUAT) {
			yield return new WaitForSeconds (animationSpeed * 1.6f);
		} else {
			yield return new WaitForSeconds (animationSpeed);
		}
		currentFrame++;

		switch (currentState) {

		case animStates.STATE_IDLE:
			if (currentFrame > idleTextures.Length - 1) {
				currentFrame = 0;
	
			}
			// The timer only wraps currentFrame, so a frame is always in range as long as
			// idleTextures has at least one entry.
			theRenderer.material.mainTexture = idleTextures[currentFrame];
			break;

		case animStates.STATE_WALK:
			if (currentFrame > walkTextures.Length - 1) {
				currentFrame = 0;

			}
			theRenderer.material.mainTexture = walkTextures[currentFrame];
			break;

		case animStates.STATE_SLEEP:
			if (currentFrame > sleepTextures.Length - 1) {
				currentFrame = 0;

			}
			theRenderer.material.mainTexture = sleepTextures[currentFrame];
			break;

		case animStates.STATE_WASH:

			// drop back to idle after one loop
			if (currentFrame > washTextures.Length - 1) {
				// The frame is not reset here; wash plays once and then stays on its last texture
				// for one tick until idle wraps it back to zero.
				currentState = animStates.STATE_IDLE;

			}

			// only set if it's not the end
			if (currentFrame < washTextures.Length && washTextures[currentFrame] != null) {
				theRenderer.material.mainTexture = washTextures[currentFrame];
			}
			break;

		case animStates.STATE_SQUAT:

			// drop back to idle after one loop
			if (currentFrame > squatTextures.Length - 1) {
				currentState = animStates.STATE_IDLE;
				
			}

			// only set if it's not the end
			if (currentFrame < squatTextures.Length && squatTextures[currentFrame] != null) {
				theRenderer.material.mainTexture = squatTextures[currentFrame];
			}
			break;

		case animStates.STATE_GUITAR:
			// Guitar holds the first frame without advancing, while currentFrame still counts up
			// until a switch resets it.
			theRenderer.material.mainTexture = guitarTextures[0];
			break;

		case animStates.STATE_GUITAR_PLAY:
			if (currentFrame > guitarTextures.Length - 1) {
				currentFrame = 0;
				
			}
			theRenderer.material.mainTexture = guitarTextures[currentFrame];
			break;
}
		
		// Each tick starts a fresh coroutine rather than looping; stopping coroutines on this
		// object ends the animation for good.
		StartCoroutine("animateTimer");

	}



}
