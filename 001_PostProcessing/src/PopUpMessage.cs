/*
 * Shows an in-world pop-up for a trash bin, a bench or the city exit. Start freezes the tramp,
 * fills in the text for currentEvent and, after a second, nearly stops game time. The yes handler
 * applies the chosen action: eating found food, sleeping on the bench at high speed, or leaving
 * the city. The no handler just closes. Both restore time and run hide, which shrinks the pop-up,
 * gives movement back and destroys it.
 */
using UnityEngine;
using System.Collections;

public class PopUpMessage : MonoBehaviour {

	public TextMesh titleText;
	public TextMesh bodyText;
	public bool confirmButton;
	/// <summary>
	/// Must be set before Start runs, because Start reads it to choose the text.
	/// </summary>
	public eventType currentEvent;
	/// <summary>
	/// Holds the trash roll so yesButton knows whether there was food: 60 or more means food.
	/// </summary>
	private int x;
	/// <summary>
	/// Set only when food is eaten, so hide shows a sickness line only after eating.
	/// </summary>
	private bool ateFood;

	public GameObject yesButtonObject;
	public GameObject noButtonObject;
	public GameObject thePositionObject;

	public enum eventType
	{
		TRASH,
		BENCH,
		EXIT
	}

	void Start () {
		// Movement stops at once. hide gives it back unless the tramp lay down on the bench.
		Tramp.theTramp.canMove = false;
		iTween.PunchScale(gameObject,new Vector3(0.7f,0.7f,0.7f),0.9f);

		switch (currentEvent) {
		case PopUpMessage.eventType.TRASH:
			trashMessage();
			break;
		case PopUpMessage.eventType.BENCH:
			benchMessage();
			break;
		case PopUpMessage.eventType.EXIT:
			exitMessage();
			break;
		}

		//Pause the game after 1 second, until the pop-up is closed
		StartCoroutine("TimeWait");

	}

	IEnumerator TimeWait() {
		// A near-zero scale instead of 0 freezes play almost completely. Both buttons set it back
		// to 1.
		yield return new WaitForSeconds(1);
		Time.timeScale = 0.0001f; //These don't seem to work perfectly when the time is paused
	}


	void trashMessage() {

		// Rolls 0 to 59 out of 0 to 99 find nothing, a 60% chance. y picks one of three texts
		// either way.
		x = Random.Range (0, 100);
		int y = Random.Range (0, 10);

		titleText.text = "TRASH";
		if (x < 60) { //Floor junk
			if (y < 3) {
				bodyText.text = "Nothing here. Just trash.";
			} else if (y < 6) {
				bodyText.text = "No food in here this time.\nGuess I'll check tomorrow.";
			} else {
				bodyText.text = "Ugh, there's nothing in here.";
			}

			noButtonObject.GetComponentInChildren<TextMesh>().text = "Ok";
			yesButtonObject.SetActive(false);
			// With yes hidden, the no button is centred at x 0. The food branch moves it to -0.2
			// beside yes.
			noButtonObject.transform.localPosition = new Vector3(0,noButtonObject.transform.localPosition.y, noButtonObject.transform.localPosition.z);
		} else { //Real food
			if (y < 3) {
				bodyText.text = "Hm, found half a sandwich,\nshould I really eat this...?";
			} else if (y < 6) {
				bodyText.text = "Some Pizza crusts. They're a bit stale...\nI don't know about eating this.";
			} else {
				bodyText.text = "It's an apple with a bite out of it.\nI'm really not sure about eating it though.";
			}

			yesButtonObject.SetActive(true);
			noButtonObject.transform.localPosition = new Vector3(-0.2f,noButtonObject.transform.localPosition.y, noButtonObject.transform.localPosition.z);
			noButtonObject.GetComponentInChildren<TextMesh>().text = "Leave it";
			yesButtonObject.GetComponentInChildren<TextMesh>().text = "Eat it";
		}




	}

	void benchMessage() {

		titleText.text = "BENCH";
		bodyText.text = "It may not be great shelter, but\nI could sleep here until tomorrow morning...";

	}

	void exitMessage() {

		titleText.text = "Moving on...";
		bodyText.text = "You are approaching the outskirts of the city.\nIf you continue you will move to a new area,\nbut you won't be able to return.";
	}

	//Called when pressing Yes Button: i.e. Eat rubbish, 
	public void yesButton() {
		Time.timeScale = 1;
		switch (currentEvent) {
		case eventType.TRASH: //Perk updating is done here
			GameManager.theGameManager.trashUseCount++;
			// The count goes up before the checks, so the 16th yes awards STRONG_STOMACH and the
			// 31st FORAGER.
			if (GameManager.theGameManager.trashUseCount > 15)
				GameManager.theGameManager.AwardPerk(GameManager.thePerks.STRONG_STOMACH);
			if (GameManager.theGameManager.trashUseCount > 30)
				GameManager.theGameManager.AwardPerk(GameManager.thePerks.FORAGER);
			
			if (x >= 60) { //eating real rubbish
				ateFood = true;
				if (GameManager.theGameManager.perkCollection[15]) //Forager. More hunger gain
					Tramp.theTramp.changeHunger(25);
				else
					Tramp.theTramp.changeHunger(15);

				// A roll below 40 makes the tramp sick, a 40% chance. Slot 14's perk adds 15, so
				// only rolls 0 to 24 stay below 40, a 25% chance.
				int sick = Random.Range(0, 100);
				if (GameManager.theGameManager.perkCollection[14]) { //strong stomach. fewer chances of getting sick
					sick += 15;

				}
				if (sick < 40) {
					Tramp.theTramp.isSick = true;
				}
			}
			break;
		case eventType.BENCH: //The time scale is increased by a lot when sleeping
			// Sleep runs at 50 times speed. The tramp goes to the bench's x with a fixed y and z,
			// and his old position is kept in previousBenchPosition.
			Time.timeScale = 50;
			Tramp.theTramp.previousBenchPosition = Tramp.theTramp.transform.position;
			Vector3 tempV3 = new Vector3(thePositionObject.transform.position.x,-2,1.6f);
			Tramp.theTramp.transform.position = tempV3;
			Tramp.theTramp.theAnimator.currentState = TheAnimator.animStates.STATE_SLEEP;

			if (Tramp.theTramp.isSellingPapers) {
				Tramp.dailyIssueCount = 0;
				Tramp.theTramp.stopSellingPapers();
			}
			// isOnBench stops hide from giving movement back.
			Tramp.theTramp.isOnBench = true;
			break;
		case eventType.EXIT:
			GameManager.theGameManager.MoveCity();
			break;
		}

		StartCoroutine("hide");
	}//yesbutton ends

	//Just close the pop-up
	public void noButton() {
		Time.timeScale = 1;
		StartCoroutine("hide");

		// Only declining the exit sets canShowExit back to true.
		if (currentEvent == eventType.EXIT) {
			Tramp.theTramp.canShowExit = true;
		}
	}

	//Animate the scaling down + destroy the pop-up
	IEnumerator hide() {
		StopCoroutine("TimeWait"); // closing within the first second must not pause the game afterwards
		iTween.ScaleTo(gameObject,new Vector3(0,0,0),0.3f);
		iTween.ColorTo(gameObject,Color.clear,0.3f);
		// WaitForSeconds counts scaled time, so at the bench's 50x scale this wait passes in a
		// moment of real time.
		yield return new WaitForSeconds(0.7f);


		if (!Tramp.theTramp.isOnBench) { 
			Tramp.theTramp.canMove = true;
		}

		// ateFood limits the line to a pop-up where food was just eaten.
		if (currentEvent == eventType.TRASH && ateFood && Tramp.theTramp.isSick) { //if he gets food poisoning
			string uMessage = "I don't feel so good...";
			// Random.Range(0, 4) gives 0 to 3, so one of the four cases always replaces the
			// starting text.
			switch (Random.Range(0,4)) {
			case 0:
				uMessage = "Ugh, I shouldn't have eaten that...";
				break;
			case 1:						
				uMessage = "Yuck... that was nasty.";
				break;
			case 2:
				uMessage = "I think I'm gonna be sick.";
				break;
			case 3:
				uMessage = "...That gave me a stomach ache.";
				break;
			}
			Tramp.theTramp.saySomething(uMessage);
		}


		// The pop-up is destroyed only after its 0.7 seconds of shrink and fade.
		Destroy(gameObject);
	}
}
