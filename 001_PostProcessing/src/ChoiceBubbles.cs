/*
 * Runs one short dialogue between a passer-by and the tramp. Start spawns a question bubble and a
 * response bubble for the person, plus clickable no and yes bubbles, and rolls a dialogue.
 * choiceWait must then be started with the person: it turns them toward the tramp, places the
 * bubbles, and shows the question followed by both answers. Clicking an answer calls choiceYes or
 * choiceNo, which fade the answer bubbles and start finalChoiceWait. That coroutine shows the
 * reply, gives cash, hunger or happiness according to the roll, frees the person and the tramp,
 * and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class ChoiceBubbles : MonoBehaviour {

	private GameObject theTramp;
	public GameObject personTarget;
	public GameObject theMessageBubble;
	public GameObject thePersonMessageBubble;
	private MessageBubble MessageBubbleNo;
	private MessageBubble MessageBubbleYes;
	private MessageBubble questionBubble;
	private MessageBubble responseBubble;

	/// <summary>
	/// Picked in createChoice; together with r it selects both the lines and the reward in
	/// finalChoiceWait.
	/// </summary>
	private choiceTypes theChoiceType;
	private string personText;
	private string yesText;
	private string noText;
	private string responseYesText;
	private string responseNoText;
	/// <summary>
	/// Dialogue variant from 0 to 9: below 3 and 3 to 5 pick the two alternative scripts, while 6
	/// to 9 keeps the default lines set first.
	/// </summary>
	private int r;

	/// <summary>
	/// Set by choiceYes or choiceNo just before finalChoiceWait reads it.
	/// </summary>
	private bool chooseYes;

	// Use this for initialization
	void Start () {
		GameObject newQuestionBubble = (GameObject)Instantiate(thePersonMessageBubble, Vector3.zero, Quaternion.identity);
		questionBubble = newQuestionBubble.GetComponent<MessageBubble>();
		GameObject newResponseBubble = (GameObject)Instantiate(thePersonMessageBubble, Vector3.zero, Quaternion.identity);
		responseBubble = newResponseBubble.GetComponent<MessageBubble>();
		GameObject newBubbleNo = (GameObject)Instantiate(theMessageBubble, Vector3.zero, Quaternion.identity);
		MessageBubbleNo = newBubbleNo.GetComponent<MessageBubble>();
		GameObject newBubbleYes = (GameObject)Instantiate(theMessageBubble, Vector3.zero, Quaternion.identity);
		MessageBubbleYes = newBubbleYes.GetComponent<MessageBubble>();
		// Marking these as choice bubbles stops saySomething from starting its own
		// fade-and-destroy timer, so they stay until an answer is clicked. Enabling their
		// colliders lets their OnMouseDown receive that click.
		MessageBubbleNo.isChoiceBubble = true;
		MessageBubbleYes.isChoiceBubble = true;
		MessageBubbleNo.GetComponent<BoxCollider>().enabled = true;
		MessageBubbleYes.GetComponent<BoxCollider>().enabled = true;
		// Only this bubble reports yes; the other one calls choiceNo when clicked.
		MessageBubbleYes.isYes = true;
		createChoice();
	}
	
	public IEnumerator choiceWait(Person thePerson){
		yield return new WaitForSeconds(0.5f);
		thePerson.currentState = Person.PersonStates.STATE_TALKING;
		// Turns the person to face the tramp and records didFlip so finalChoiceWait can turn them
		// back; at equal x neither branch flips.
		if (thePerson.transform.position.x > Tramp.theTramp.transform.position.x){
			if (thePerson.facingRight){
				thePerson.flip();
				thePerson.didFlip = true;
			}
		} else if (thePerson.transform.position.x < Tramp.theTramp.transform.position.x){
			if (!thePerson.facingRight){
				thePerson.flip();
				thePerson.didFlip = true;
			}
		}
		personTarget = thePerson.gameObject;
		// The question and the reply share a spot just above the person; the answers sit 3.2 units
		// to either side of the tramp, with no on the left.
		Vector3 personPos = new Vector3(personTarget.transform.position.x - 0.2f,personTarget.transform.position.y + 1.75f,personTarget.transform.position.z - 2f);
		questionBubble.transform.position = personPos;
		responseBubble.transform.position = personPos;
		Vector3 leftPos = new Vector3(Tramp.theTramp.transform.position.x - 3.2f,Tramp.theTramp.transform.position.y + 4.75f,Tramp.theTramp.transform.position.z - 2f);
		Vector3 rightPos = new Vector3(Tramp.theTramp.transform.position.x + 3.2f,Tramp.theTramp.transform.position.y + 4.75f,Tramp.theTramp.transform.position.z - 2f);
		MessageBubbleNo.transform.position = leftPos;
		MessageBubbleYes.transform.position = rightPos;
		
		// The question appears 2.5 seconds after the call and the answers 2.2 seconds after that.
		yield return new WaitForSeconds(2f);
		questionBubble.saySomething(personText);
		yield return new WaitForSeconds(2.2f);
		MessageBubbleNo.saySomething(noText);
		MessageBubbleYes.saySomething(yesText);
	}
	
	private void createChoice(){
		// Integer Random.Range excludes the upper bound, so r2 and r run from 0 to 9 and each
		// choice type has an even chance.
		int r2 = Random.Range(0,10);
		r = Random.Range(0,10);
		if (r2 < 5){
			theChoiceType = choiceTypes.CHOICE_WHY;
		} else {
			theChoiceType = choiceTypes.CHOICE_FOOD;
		}
		switch(theChoiceType){
		case(choiceTypes.CHOICE_WHY):
			personText = "What do you need it for?";
			yesText = "I'm Hungry.";
			noText = "I need new clothes.";
			responseYesText = "Ok, here.";
			responseNoText = "What? I'm not buying clothes for you!";
			// The default lines above are overwritten when r is below 3 or from 3 to 5.
			if (r < 3){
				personText = "You seem ok to me, why?";
				yesText = "I haven't eaten for awhile.";
				noText = "Please, I need this. Sorry...";
				responseYesText = "Oh, sorry. Here, take this.";
				responseNoText = "Sorry, I don't think you really need it.";
			} else if (r < 6){
				personText = "Er, maybe? Do you really need it?";
				yesText = "I need to use a payphone.";
				noText = "I really do, I need to eat.";
				responseYesText = "Ah ok, sure. Here ya go.";
				responseNoText = "Oh, I have a little... here.";
			}
			break;
		case(choiceTypes.CHOICE_FOOD):
			personText = "I have a sandwich here, you want it?";
			yesText = "Wow, thank you so much!";
			noText = "Actually, some cash would be better.";
			responseYesText = "You're welcome, buddy.";
			responseNoText = "You're not really desperate are you? No.";
			if (r < 3){
				personText = "I have some fruit here, you want it?";
				yesText = "Yes, thank you!";
				noText = "Could I get change instead?";
				responseYesText = "Have a nice day!";
				responseNoText = "Oh... er, ok.";
			} else if (r < 6){
				personText = "I have these crisps... you can have them.";
				yesText = "Thanks man.";
				noText = "Nah, I really need change.";
				responseYesText = "That's alright.";
				responseNoText = "You need money? Ok, here.";
			}
			break;
		}
	}
	
	public void choiceYes(){
		chooseYes = true;
		// Each answer bubble fades out and destroys itself through its own choiceWait.
		MessageBubbleYes.StartCoroutine(MessageBubbleYes.choiceWait());
		MessageBubbleNo.StartCoroutine(MessageBubbleNo.choiceWait());
		
		StartCoroutine(finalChoiceWait(responseYesText));
	}
	public void choiceNo(){
		chooseYes = false;
		MessageBubbleNo.StartCoroutine(MessageBubbleNo.choiceWait());
		MessageBubbleYes.StartCoroutine(MessageBubbleYes.choiceWait());
		
		StartCoroutine(finalChoiceWait(responseNoText));
	}
	
	/// <summary>
	/// The response bubble is not a choice bubble, so saySomething also starts its own fade and
	/// destroy.
	/// </summary>
	private IEnumerator finalChoiceWait(string theText){
		yield return new WaitForSeconds(2f);
		responseBubble.saySomething(theText);
		yield return new WaitForSeconds(2f);
		// Cash rewards are the person's money times a random 0.3 to 0.6; with money 10 that gives
		// 3 to 6.
		switch(theChoiceType){
		case(choiceTypes.CHOICE_WHY):
			// A yes pays once, in the branch for r. For r from 3 to 5, cash is given whatever the
			// choice.
			if (r < 3){
				if (chooseYes){
					personTarget.GetComponent<AudioSource>().pitch = 0.6f;
					personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
					Tramp.theTramp.changeHappiness(1);
					Tramp.theTramp.giveCash(personTarget.GetComponent<Person>().money * Random.Range(0.3f,0.6f));
				}
			} else if (r < 6){
				personTarget.GetComponent<AudioSource>().pitch = 0.6f;
				personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
				Tramp.theTramp.changeHappiness(1);
				Tramp.theTramp.giveCash(personTarget.GetComponent<Person>().money * Random.Range(0.3f,0.6f));
			} else {
				if (chooseYes){
					personTarget.GetComponent<AudioSource>().pitch = 0.6f;
					personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
					Tramp.theTramp.changeHappiness(1);
					Tramp.theTramp.giveCash(personTarget.GetComponent<Person>().money * Random.Range(0.3f,0.6f));
				}
			}
			break;
		// For food, r below 6 gives 4 hunger on yes and cash on no; from 6 to 9 yes gives 8 hunger
		// and no gives nothing.
		case(choiceTypes.CHOICE_FOOD):
			if (r < 3){
				if (chooseYes){
					personTarget.GetComponent<AudioSource>().pitch = 0.6f;
					personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
					Tramp.theTramp.changeHappiness(1);
					Tramp.theTramp.changeHunger(4);
				} else {
					personTarget.GetComponent<AudioSource>().pitch = 0.6f;
					personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
					Tramp.theTramp.changeHappiness(1);
					Tramp.theTramp.giveCash(personTarget.GetComponent<Person>().money * Random.Range(0.3f,0.6f));
				}
			} else if (r < 6){
				if (chooseYes){
					personTarget.GetComponent<AudioSource>().pitch = 0.6f;
					personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
					Tramp.theTramp.changeHappiness(1);
					Tramp.theTramp.changeHunger(4);
				} else {
					personTarget.GetComponent<AudioSource>().pitch = 0.6f;
					personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
					Tramp.theTramp.changeHappiness(1);
					Tramp.theTramp.giveCash(personTarget.GetComponent<Person>().money * Random.Range(0.3f,0.6f));
				}
			} else {
				if (chooseYes){
					personTarget.GetComponent<AudioSource>().pitch = 0.6f;
					personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
					Tramp.theTramp.changeHappiness(1);
					Tramp.theTramp.changeHunger(8);
				}
			}
			break;
		}
		// Clears the shared talking flags, sends the person walking, undoes the flip from
		// choiceWait and lets the tramp move again before this object is destroyed.
		Person.someoneIsTalking = false;
		Person thePerson = personTarget.GetComponent<Person>();
		Person.talkInitiated = false;
		thePerson.currentState = Person.PersonStates.STATE_WALKING;
		if (thePerson.didFlip){
			thePerson.flip();
			thePerson.didFlip = false;
		}
		Tramp.theTramp.lookTarget = null;
		Tramp.theTramp.canMove = true;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// CHOICE_WHY asks what the money is for; CHOICE_FOOD offers food instead.
	/// </summary>
	public enum choiceTypes { CHOICE_WHY, CHOICE_FOOD};
}
