/*
 * Drives a background bird through a four-state loop: it waits in the air, flies down to a random
 * spot near the tramp, pecks for a while, then flies off and waits again. Timed coroutines and
 * arrival checks in Update move it between states. Every change goes through switchState, which
 * cancels the previous state's timer and tween before starting the next. A bark, or the tramp
 * walking into a pecking bird, sends it up early.
 */
using UnityEngine;
using System.Collections;

public class Bird : MonoBehaviour {

	public enum birdStates{STATE_IN_AIR, STATE_FLYING_DOWN, STATE_PECKING, STATE_FLYING_UP};
	public birdStates currentState;
	private float waitAirTimeMax;
	private float peckingTimeMax;
	private Animator anim;
	private Vector3 targetPosition;
	private SpriteRenderer theRenderer;
	private bool facingRight = true;
	private AudioSource theAudio;

	void Start () 
	{
		anim = GetComponent<Animator> ();
		theRenderer = GetComponent<SpriteRenderer> ();
		theAudio = GetComponentInChildren<AudioSource> ();
		// Integer Range excludes the maximum, so the bird waits 4 to 36 whole seconds aloft and
		// pecks for 3 to 11.
		waitAirTimeMax = Random.Range(4, 37);
		peckingTimeMax = Random.Range(3, 12);
		StartCoroutine ("airWait");
		anim.SetInteger ("state", 0);
		// t is 3 or 4; size-4 birds are drawn white and size-3 birds gray.
		int t = Random.Range (3, 5);
		transform.localScale = new Vector3 (t,t,1);

		if (t >= 4) {
			theRenderer.color = Color.white;
		} else {
			theRenderer.color = Color.gray;
		}
	}

	void Update () 
	{
		switch (currentState) {
		case birdStates.STATE_FLYING_DOWN:
			// Arrival is judged within 0.3 units of the tween target, z included.
			if (Vector3.Distance (transform.position, targetPosition) < 0.3f) {
				switchState (birdStates.STATE_PECKING);
			}
			break;

		case birdStates.STATE_FLYING_UP:
			if (Vector3.Distance (transform.position, targetPosition) < 0.3f) {
				switchState (birdStates.STATE_IN_AIR);
			}
			break;

		// This case covers both the in-air and pecking states, so either one flees as soon as
		// Dog.bark is true.
		default:
			if (Dog.bark == true) {
				switchState (birdStates.STATE_FLYING_UP);
			}
			break;
		}
	}

	IEnumerator airWait() 
	{
		yield return new WaitForSeconds(waitAirTimeMax);
		switchState (birdStates.STATE_FLYING_DOWN);
	}

	IEnumerator peckWait() 
	{
		yield return new WaitForSeconds(peckingTimeMax);
		switchState (birdStates.STATE_FLYING_UP);
	}

	void switchState(birdStates theState) 
	{
		currentState = theState;
		// Both tween libraries and the pending wait are stopped so a leftover move or timer from
		// the last state never runs alongside the new one.
		StopAllCoroutines ();
		iTween.Stop (gameObject);
		LeanTween.cancel (gameObject);
		switch (theState) {
		case birdStates.STATE_IN_AIR:	
			StartCoroutine ("airWait");
			break;
		case birdStates.STATE_FLYING_DOWN:
			targetPosition = new Vector3 (Random.Range(Tramp.theTramp.transform.position.x - 9f, Tramp.theTramp.transform.position.x + 9f), Random.Range(-2.5f, -4), 3.1f);
			// Depth follows height: a target above -2.75 is pushed back to z 4 and one below -3.5
			// is brought forward to z 2, so y -3.0 keeps z 3.1.
			if (targetPosition.y > -2.75f) {
				targetPosition = new Vector3 (targetPosition.x, targetPosition.y, 4f);
			}
			if (targetPosition.y < -3.5f) {
				targetPosition = new Vector3 (targetPosition.x, targetPosition.y, 2f);
			}
			iTween.MoveTo (gameObject, targetPosition, 2f);
			anim.SetInteger ("state", 0);
			// The sprite is mirrored only when the horizontal direction to the new target differs
			// from the way it already faces.
			if (targetPosition.x < transform.position.x && facingRight == true) {
				theRenderer.flipX = true;
				facingRight = false;
			}
			if (targetPosition.x > transform.position.x && facingRight == false) {
				theRenderer.flipX = false;
				facingRight = true;
			}
			break;

		case birdStates.STATE_PECKING:
			StartCoroutine ("peckWait");
			anim.SetInteger ("state", 1);
			break;
		case birdStates.STATE_FLYING_UP:
			// r is 1 to 9, so 4 rolls in 9 send the bird 8 to 14 units right of the tramp and the
			// rest 8 to 14 units left, always up to y 9.
			int r = Random.Range (1, 10);
			if (r < 5) {
				targetPosition = new Vector3 (Random.Range(Tramp.theTramp.transform.position.x + 8, Tramp.theTramp.transform.position.x + 14), 9, 3f);
			} else {
				targetPosition = new Vector3 (Random.Range(Tramp.theTramp.transform.position.x + -8, Tramp.theTramp.transform.position.x - 14), 9 ,3f);
			}
			theAudio.pitch = Random.Range(0.9f, 1.2f);
			theAudio.PlayOneShot (theAudio.clip);
			LeanTween.move (gameObject, targetPosition, 2.2f);



			anim.SetInteger ("state", 0);

			if (targetPosition.x < transform.position.x && facingRight == true) {
				theRenderer.flipX = true;
				facingRight = false;
			}
			if (targetPosition.x > transform.position.x && facingRight == false) {
				theRenderer.flipX = false;
				facingRight = true;
			}
			break;
		}
	}

	void OnTriggerEnter(Collider c) 
	{
		if (c.GetComponent<Tramp> ()) { 
			if (currentState == birdStates.STATE_PECKING) { 
				switchState (birdStates.STATE_FLYING_UP);

			}
		}
	}

}
