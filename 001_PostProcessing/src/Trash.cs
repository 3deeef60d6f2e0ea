using UnityEngine;
using System.Collections;

public class Trash : MonoBehaviour {

	// It can only be used once
	public bool used;

	// Reference to the message
	public GameObject trashMessage;

	// The auto interactable
	public Interactable theInteractable;

	// The zoom in cursor
	public Texture2D cursoritem;
	
	// Use this for initialization
	void Start () {
	
		// set it up
		theInteractable = this.GetComponent<Interactable>();
	}

	// Start checking the distance to the player
	void OnMouseDown() {

		// Clicks are ignored while the player is frozen, so the message cannot stack.
		if (!used && Tramp.theTramp.canMove) {

			// Stopping first means repeated clicks never leave more than one distance check
			// running.
			StopAllCoroutines();

			StartCoroutine("wait");
			
		}

	}

	IEnumerator wait() {
		yield return new WaitForSeconds(0.2f);
		// A walk sent elsewhere ends the polling.
		if (Mathf.Abs(Tramp.theTramp.moveTarget.x - transform.position.x) > 1.5f) {
			yield break;
		}

		// See if I am close enough
		if ((transform.position.x - Tramp.theTramp.transform.position.x) < 1.5f) {		
			if ((transform.position.x - Tramp.theTramp.transform.position.x) > -1.5f) {
			
				// show the message
				Instantiate (trashMessage, new Vector3(Tramp.theTramp.transform.position.x, 1.67f, -4.85f), Quaternion.identity);
			
				// Indicate that this one is gone
				used = true;
			
				// make the interactable no longer do things
				theInteractable.used = true;

				// the zoom cursor goes now, since OnMouseExit skips a used bin
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
								
				// Indicate that the player can no longer move around
				Tramp.theTramp.canMove = false;
			
				// indicate that they are no longer moving
				Tramp.theTramp.isMoving = false;
				// Breaking here ends the polling; otherwise it restarts every 0.2 seconds until
				// the player comes within 1.5 units on x or walks elsewhere.
				yield break;
			}
		}

		StartCoroutine("wait");

		}



	// Use the zoom in cursor
	void OnMouseEnter() {
		if (!used) {
			if (!BuildingMenu.isShowing) {
				if (!ClinicMenu.isShowing) {
					if (!ShelterMenu.isShowing) {
						if (!JobsMenu.isShowing) {
							if (!PauseMenu.isShowing) {
								if (!Tramp.isBusking) {
									// The hotspot is the texture centre, e.g. a 32 by 32 cursor
									// uses (16, 16).
									Cursor.SetCursor(cursoritem, new Vector2(cursoritem.width / 2, cursoritem.height / 2), CursorMode.ForceSoftware);
								
								}
							}
						}
					}
				}
			}
		}
	}

	// Set the cursor back
	void OnMouseExit() {
		if (!used) {
			if (!BuildingMenu.isShowing) {
				if (!ClinicMenu.isShowing) {
					if (!ShelterMenu.isShowing) {
						if (!JobsMenu.isShowing) {
							if (!PauseMenu.isShowing) {
								if (!Tramp.isBusking) {
									// Restores the default cursor only under the same conditions
									// that set the zoom cursor.
									Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
									
								}
							}
						}
					}
				}
			}
		}
	}

}
