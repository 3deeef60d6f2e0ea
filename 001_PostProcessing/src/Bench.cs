using UnityEngine;
using System.Collections;

public class Bench : MonoBehaviour {

	public bool used;
	public GameObject benchMessage;
	public Interactable theInteractable;
	public Texture2D cursoritem;

	// Use this for initialization
	void Start () {
		theInteractable = GetComponent<Interactable>();
	}
	
	void OnMouseDown(){
		if (!used){
			if (Tramp.theTramp.canMove){
				// Clears any earlier polling loop so that repeated clicks never leave two loops
				// running.
				StopAllCoroutines();
				StartCoroutine("wait");
			}
		}
	}
	
	void OnMouseEnter(){
		// The cursor only changes while no menu is open and the tramp is not busking. The same
		// check on exit means the cursor is left as it is if a menu opens while hovering.
		if (!used && !BuildingMenu.isShowing && !ClinicMenu.isShowing && !ShelterMenu.isShowing && !JobsMenu.isShowing && !PauseMenu.isShowing){
			if (!Tramp.isBusking){
				Cursor.SetCursor(cursoritem, new Vector2(cursoritem.width/2,cursoritem.height/2), CursorMode.ForceSoftware);
			}
		}
    }
	void OnMouseExit(){
		if (!used && !BuildingMenu.isShowing && !ClinicMenu.isShowing && !ShelterMenu.isShowing && !JobsMenu.isShowing && !PauseMenu.isShowing){
			if (!Tramp.isBusking){
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			}
		}
	}
	
	/// <summary>
	/// Polls every 0.2 seconds until the tramp is within 1.5 units on x, then shows the bench
	/// message and stops the tramp. It ends early once his walk is sent elsewhere, and another click
	/// on the bench restarts it through StopAllCoroutines.
	/// </summary>
	IEnumerator wait(){
		yield return new WaitForSeconds(0.2f);
		if (Mathf.Abs(Tramp.theTramp.moveTarget.x - transform.position.x) > 1.5f){
			yield break;
		}
		if (transform.position.x - Tramp.theTramp.transform.position.x < 1.5f){
			if (transform.position.x - Tramp.theTramp.transform.position.x > -1.5f){
				// The popup spawns at the tramp's x with a fixed height and depth, and is told to
				// follow the bench.
				GameObject newMessage = (GameObject)Instantiate(benchMessage, new Vector3(Tramp.theTramp.transform.position.x,1.67f,-4.85f), Quaternion.identity);
				newMessage.GetComponent<PopUpMessage>().thePositionObject = gameObject;
				Tramp.theTramp.canMove = false;
				Tramp.theTramp.isMoving = false;
			} else {
				StartCoroutine("wait");
			}
		} else {
			StartCoroutine("wait");
		}
	}
}
