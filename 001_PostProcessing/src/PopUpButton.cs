/*
 * Passes a mouse click on to the parent pop-up's yes or no handler.
 */
using UnityEngine;

public class PopUpButton : MonoBehaviour {

	public bool isYes;

	void OnMouseDown() {

		if (isYes) {
			GetComponentInParent<PopUpMessage>().yesButton();
		} else {
			GetComponentInParent<PopUpMessage>().noButton();
		}
	}
}
