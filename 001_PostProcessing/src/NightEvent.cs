/*
 * Runs the night screen. Each time the panel is enabled it saves the game, rolls a night event,
 * writes its text and applies its effects, then fades the panel and text in. Events with a choice
 * show yes and no buttons. yesButton and noButton settle these with a coin flip and swap the body
 * text through fadeText, and the needy tramp event can ask a second question. When no choice is
 * pending, resumeButton runs hide, which sets the clock to morning and fades the panel out until
 * the object disables itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class NightEvent : MonoBehaviour {

	public Text titleText;
	public Text bodyText;
	/// <summary>
	/// True while the panel waits for a yes or no answer. It decides whether yes and no or continue
	/// is shown, and resumeButton does nothing while it is set.
	/// </summary>
	public bool choiceActive;

	public Button posButton;
	public Button conButton;
	public Button negButton;

	/// <summary>
	/// Set by setEvent and read by the button handlers and fadeColour to pick the outcome for the
	/// night's event.
	/// </summary>
	eventType currentEvent;
	private CanvasGroup theGroup;

	//Used for events with a choice element
	private bool hasExtraChoice;
	/// <summary>
	/// Outcome texts for the current choice event, filled only by the dog and needy tramp events.
	/// Indexes 0 and 1 answer yes, 2 and 3 answer no, and 4 and 5 answer the needy tramp's second
	/// question.
	/// </summary>
	private string[] extraStories;

	private AudioSource theAudio;

	/// <summary>
	/// The last three rolled event numbers, oldest first. setEvent rerolls any match, so an event
	/// does not come up again within three nights.
	/// </summary>
	private List<int> previousEvents = new List<int>();
	/// <summary>
	/// Cleared when the player cannot afford the yes answer, which makes fadeColour hide the yes
	/// button. OnEnable sets it back each night.
	/// </summary>
	private bool requirementsMet = true;


	// Use this for initialization
	void Start () {
		theGroup = GetComponent<CanvasGroup>();
		theAudio = GetComponent<AudioSource>();
	}

	//Each time the black slide screen is enabled, a new event is started
	void OnEnable() {
		// Looked up here as well as in Start, because Unity calls OnEnable before Start the first
		// time, and the group is needed at once below.
		theGroup = GetComponent<CanvasGroup>();
		theAudio = GetComponent<AudioSource>();
		choiceActive = false;
		requirementsMet = true;
		// setEvent must run before the fade starts, so the text and choiceActive are ready when
		// fadeColour picks the buttons at the end of the fade-in.
		setEvent();
		StartCoroutine(fadeColour(true));
		theGroup.interactable = true;
		theGroup.blocksRaycasts = true;
	}

	//If the event is over we hide the menu
	void OnDisable() {
		// Setting alpha back to 0 makes the next fade-in start from fully transparent, since
		// fadeColour lerps from the current alpha.
		theGroup.alpha = 0;
		theGroup.interactable = false;
		theGroup.blocksRaycasts = false;
	}

	//Event descriptions are decided based on random number that may be affected by various things, such as being in a shelter or having a sleeping bag
	void setEvent() {
		// Saves at the start of each night, before any of this night's happiness, cash or hunger
		// changes below.
		GameManager.theGameManager.saveGame();



		// The sleeping bag gives 2 happiness every night, whatever event follows.
		if (Tramp.hasSleepingBag) {
			Tramp.theTramp.changeHappiness(2);
		}
		titleText.text = "Another  day  is  over...";
		choiceActive = false;

		// r picks the event and smallChoice picks a text variant. r starts at 0 to 9, a shelter
		// adds 3 and a bag adds 2 on 30% of nights, so r can reach 14. This moves rolls away from
		// the bad events 0 to 3: in a shelter, a roll of 1 becomes 4, a quiet night.
		int r = Random.Range(0, 10);
		int smallChoice = Random.Range(0, 10);

		if (Tramp.theTramp.isInShelter) {
			r += 3;
		}
		if (Tramp.hasSleepingBag && smallChoice < 3)
			r += 2;
		// Rerolls the dog event while a dog is already owned. The repeat check below keeps to
		// that when it rerolls.
		while (r == 7 && GameManager.theGameManager.hasDog == 1) {
			r = Random.Range(0, 10);
		}
		//Make sure we don't repeat an event
		bool repeatable = true;
		// Rerolls until r is not one of the last three events, nor the dog event while a dog is
		// owned. Rerolls use 0-9 only, so the shelter and bag bonuses are lost after a repeat.
		while (repeatable) {
			bool yes = false;
			for (int i = 0; i < previousEvents.Count; i++) {
				if (r == previousEvents[i]) {
					yes = true;
				}
			}
			repeatable = yes || (r == 7 && GameManager.theGameManager.hasDog == 1);
			if (repeatable) {
				r = Random.Range(0, 10);
			}

		}
		//Store 3 previous events, and remove older events. This is to prevent repeat events happening within a certain period.
		if (previousEvents.Count > 2) {
			// Example: with [2, 5, 9] stored and an r of 6, the 2 is dropped and the list becomes
			// [5, 9, 6].
			previousEvents.RemoveAt(0);
		}
		previousEvents.Add(r);

		//Dog leaves when hungry
		if (Tramp.theTramp.dogHunger <= 0 && GameManager.theGameManager.hasDog == 1) {
			// 99 replaces the roll after it has been stored, so the stored roll still counts
			// against repeats. Perk slots 0 and 1 are cleared together with the dog.
			r = 99;
			GameManager.theGameManager.hasDog = 0;
			GameManager.theGameManager.perkCollection[0] = false;
			GameManager.theGameManager.perkCollection[1] = false;
			Dog d = FindObjectOfType<Dog>();
			d.begin();
		}

		// The cases are out of numeric order, but C# matches by value. default handles 4 and 11 to
		// 14 wherever it is placed.
		switch (r) {
		case 99:
			currentEvent = eventType.EVENT_DOG_BAD;
			bodyText.text = "The dog seems anxious tonight as you lay down with him to rest. You give his ear a scrath and he looks at you in a half loving, half pleading kinda way, before turning three times and laying next to you.\n\nYou drift into sleep.\n\nYou wake for a moment, a little before dawn, to find the dog is gone. It's hard to take care of something else when things are this way, but still, you cry harder than you've cried for a long time at the loss of your one remaining companion. Then the sky turns blue and people begin to fill the streets again. It's a new day.";
			break;
		case 0:
			currentEvent = eventType.EVENT_MUG;
			if (smallChoice < 5) {
				bodyText.text = "It's dangerous to sleep in the streets. You're woken in the night to find a man rummaging through your belongings, he catches your gaze with a desperate and wild look. Then he runs. You've been mugged.";
			} else {
				bodyText.text = "You sleep better than usual tonight, even though you're in the street. When you wake up, you find that some of your money is gone. You've been mugged.";
			}

			// Random.Range with ints leaves out the upper bound, so 3 to 7 is taken, and cash is
			// then held at zero or more.
			Tramp.cashAmount -= Random.Range(3, 8);
			if (Tramp.cashAmount < 0) {
				Tramp.cashAmount = 0;
			}

			// Happiness drops by 3 or 4, since the upper bound is left out.
			Tramp.theTramp.changeHappiness(-Random.Range(3, 5));
			break;
		case 1:
			currentEvent = eventType.EVENT_COLD;
			if (smallChoice < 5) {
				bodyText.text = "You wish you'd found better shelter tonight; the wind carries a chill, the pavement is like ice. Waking up, You try to warm your hands with your breath, but even that feels cold.";
			} else {
				bodyText.text = "It's a cold night. The chill of the wind sinks into your bones and you can feel the cold ground sapping at your body. In the morning, you feel tired and miserable.";
			}
			Tramp.theTramp.changeHappiness(-Random.Range(3, 5));
			break;
		case 2:
			currentEvent = eventType.EVENT_SAD;
			if (smallChoice < 5) {
				bodyText.text = "As you lay in the interrupted darkness among the flashing lights of the city, you think about how you are really, truly, homeless. You dream with bitter nostalgia of the person you used to be.";
			} else {
				bodyText.text = "It's been hard today. It's tough to think that things could be like this for a really long time. With a lot on your mind, it's hard to rest. Eventually you cry yourself to sleep.";
			}
			Tramp.theTramp.changeHappiness(-Random.Range(3, 5));
			break;
		case 3:
			currentEvent = eventType.EVENT_WET;
			if (smallChoice < 5) {
				bodyText.text = "Finding a secluded spot in the street, you lay to rest just as a heavy rain begins to pour down. You try to stay dry as best you can, but eventually the cold and wet saps at your body, as well as your resolve.";
			} else {
				bodyText.text = "There'll be no sleep tonight. You think how you should've found shelter as a storm blows through the city. By the end of it your clothes are soaked... and your spirits are low.";
			}
			Tramp.theTramp.changeHappiness(-Random.Range(2, 4));
			break;
		default:
			currentEvent = eventType.EVENT_NOTHING;
			// Without a dog, smallChoice values 0 to 3 fall through to the second text, which then
			// covers 0 to 5.
			if (smallChoice < 4 && GameManager.theGameManager.hasDog == 1) {
				bodyText.text = "The warmth of the dog next to you is comforting. You hold him close and he gently licks your hand before slowly closing his eyes...";

			}
			else if (smallChoice < 6) {
				bodyText.text = "You rest peacefully. You dream of your bed at your old home, and somehow it makes you feel more comfortable.";

			}
			else if (smallChoice < 8) {
				bodyText.text = "It takes a while for you to fall asleep. The bright lights. The traffic. Maybe you won't be able to sleep without them soon enough.";
			}
			else {
				bodyText.text = "As you try to rest, you're constantly disturbed by the noise in the streets. Eventually you drift into sleep...";
			}
			break;
		case 5:
			currentEvent = eventType.EVENT_NOTHING2;
			if (smallChoice < 4 && GameManager.theGameManager.hasDog == 1) {
				bodyText.text = "Time to rest. You sleep against the door of an abandoned building and the dog makes 3 circles in it's spot before laying down next to you and closing it's eyes. You're happy for the company and fall into sleep, smiling.";
			}
			else if (smallChoice < 7) {
				bodyText.text = "Another day. And then another. And Another. Is this wasted life? Is there still hope? It feels like you're wading against some invisible force every day, just to live. Things have to get better soon... You dream of a future where you find happiness.";
			}
			else {
				bodyText.text = "As you sleep, you dream of the days when you were just like everyone else. A job. A home. Friends. It all seems so far away now...";
			}
			break;
		case 6:
			currentEvent = eventType.EVENT_NOTHING3;
			if (smallChoice < 3) {
				bodyText.text = "If there's one thing you can be thankful for, it's a warm night. The air itself feels like the warm blankets of your old bed, and brings dreams of blissful nostalgia.";
			}
			else if  (smallChoice < 6) {
				bodyText.text = "You're not sure why, but today felt like a better day than usual... Maybe there's still hope. The city is relatively quiet tonight, and you sleep well.";
			}
			else {
				bodyText.text = "It's an uneventful night and you're finally able to have a peaceful sleep undisturbed. You dream of better days to come.";
			}
			Tramp.theTramp.changeHappiness(Random.Range(3, 5));
			break;
		case 7:
			//DOG
			currentEvent = eventType.EVENT_DOG;
			bodyText.text = "As you start to settle down for the night, you see a dog nearby.\n\nIt notices your gaze and turns to stare back at you with wild eyes...\n\nIt looks like a stray, maybe you could try petting it?";
			extraStories = new string[4];
			extraStories[0] = "The dog doesn't move as you get closer, it just stares anxiously.\n\nReaching out with your hand, you realise it's shaking as the dog takes a single step forwards.\n\nIt reaches with its nose to inspect your hand for a moment, then instantly calms down and starts wagging its tail.\n\nYou've made a friend.";
			extraStories[1] = "The dog seems anxious, but you move closer anyway.\n\nReaching out with your hand, you realise it's shaking as the dog takes a single step backwards.\n\nSuddenly it growls out of fear as you get too close, then runs down the street with it's tail between its legs. What a shame.";
			extraStories[2] = "You wave your hands at the dog and try to shoo it away.\n\nIt flinches back for a second, then walks away calmly.\n\nYou wonder if the dog will come back while you're asleep, and instead end up not sleeping much at all.";
			extraStories[3] = "This dog has to be a stray.\n\nYou've seen it walking around all the time, and you can't risk getting attacked or getting a disease right now.\n\nYou simply stare back until it seems to give up in some way, then it disappears down an alley.";
			// With choiceActive set, fadeColour shows yes and no instead of continue once the text
			// has faded in.
			choiceActive = true;
			break;
		case 8:
			currentEvent = eventType.EVENT_NEEDY_TRAMP;
			bodyText.text = "It's time to rest. As you start to prepare your sleeping area, another person walks over and sits next to you. They look old, probably homeless too, perhaps they have been so for a very long time.\n\n'Hey man, times are tough, I don't suppose... you could spare $1?'";
			extraStories = new string[6];
			extraStories[0] =  "'Sure thing...'\nYou fish through your precious change. Kindness is in short supply out here, and you see your possible future in this person. After you give it to them they make a kind of quiet whimpering sound, as though trying to hold back some emotion. Suddenly they hug you tightly for some time, before moving on without a word.";
			extraStories[1] = "'Um... sure.'\nYou speak hesitantly as you find the money from your pockets. For a moment, you look at the money you have in your hand and how hard it was to get it. You hand it over.\n'Actually, this might not be enough, do you have $5? Please?'\nThe stranger seems desperate, but pessimistic.";
			extraStories[2] = "'Sorry, but I really need this too.'\nThe stranger sighs and seems to slump a little, as though made weaker by the rejection. \n'I understand. Stay strong out there.'\nYou watch as they disappear out into the streets.";
			extraStories[3] = "'No, sorry, I need this for food.'\nThe stranger makes a face that says 'Typical' and then wanders away. You wonder what their story is as you fade into sleep, and you can't help but feel a slight guilt.";
			extraStories[4] = "'Ok. Here.'\nYou hand over the cash, thinking about how you might struggle to eat tomorrow. The stranger starts to cry and holds your hand with the money still in it. \n'Thank you... I was starting to lose faith in people. Whatever you do, don't lose hope.'\n You stare in wonder as the stranger walks away. You feel happier from their words. ";
			extraStories[5] = "'I can't. I need it, I'm afraid.'\nThe stranger sighs.\n'Ok. Thanks, anyway.'\nThey seem heavily disappointed as they shuffle away, probably to find somewhere to sleep for the night.";
			choiceActive = true;
			// With less than $1, the yes button stays hidden and only no is offered.
			if (Tramp.cashAmount < 1f ) {
				requirementsMet = false;
			}

			break;
		case 9:
			currentEvent = eventType.EVENT_KIND_PERSON_FOOD;
			// The alley text is only for nights outside a shelter. In a shelter, smallChoice
			// values 0 to 2 go to the second text.
			if (smallChoice < 3 && !Tramp.theTramp.isInShelter)
			{
				bodyText.text = "Couldn't make it to a shelter this time, but you find a secluded alley that'll provide a nice shelter from the cold winds at least. Using some nearby newspapers to line your coat, you even start to feel a little warm.\n\nSuddenly, something hits you in the back and you almost scream in surprise.\n\nIt's just a little box... with most of a burger inside! Someone must have been throwing it away; seems it's your lucky night.";
			}
			else if (smallChoice < 6)
			{
				bodyText.text = "Yet another day gone. Another day of wasted life. It's difficult to stay optimistic when things are like this... You try to ignore your rumbling stomach as you fall into sleep.\n\n'Uh, excuse me?'\nYou open your eyes to see a familiar looking young man.\n\n'Listen, I walk past you everyday on my way to work, and I just wanted to help out and give you this.'\n\nHe hands you a bag, inside is a container with fish and chips. The smell is instantly intoxicating and you can't help but start eating right then.\n\n'Stay safe out here, ok?' He says with a smile as he walks away.\n\n";
				// This branch adds 50 on top of the 10 to 24 that every variant gets below, so 60
				// to 74 in all.
				Tramp.theTramp.changeHunger(50);
			}
			else
			{
				bodyText.text = "Time to rest. It's been a long day; hell, it's been a long year. You feel awful and you know you look it. You wrap your coat around you tightly and turn away from the lights of the city to rest.\n\n'Hey.'\n\nA voice behind you. You turn to see a young woman. She's holding out a sandwich.\n\n'Eat this and feel better, ok?'\n\nShe leaves the sandwich next to you and walks away. It's not much, but it'll be nice to wake up to breakfast for once.";
			}
			Tramp.theTramp.changeHunger(Random.Range(10, 25));
			break;
		case 10:
			// Only reachable through the shelter or bag bonus on a roll that is not a repeat,
			// because rerolls stay within 0 to 9.
			currentEvent = eventType.EVENT_KIND_PERSON_MONEY;
			if (Tramp.theTramp.isInShelter)
			{
				bodyText.text = "You're glad you made it to a shelter tonight, a night of real rest is just what the doctor ordered. You start to make your bed when a young girl walks over, you guess she's homeless too.\n\n'Hey newbie. We look out for our own here, and you don't seem to be doing so well. Here's something to get you through a day or two.'\n\n She hands you some change from her own pocket. It's an overwhelming gesture; you hug her tightly and she hugs back. Then she simply smiles and makes her way to her own bunk.\n\nYou don't know what shocked you more, to find such kindness in a place like this, or that a girl barely old enough to buy a drink is out here too.";
			}
			else if (smallChoice < 6)
			{
				bodyText.text = "You're exhausted and sleep is easy tonight. You find a flattened box to protect yourself from the cold stone ground, and fall asleep within minutes. Maybe it's getting too easy now... at least in good weather.\n\nYou wake up to find someone has left you some change, a good start to a new day.";
			}
			else
			{
				bodyText.text = "Another day... and another day. And another day. How long has it been now? Does it matter? These thoughts toil in your head as you try to rest, but your thinking is interrupted when a man taps you on the shoulder.\n\n'Er, hey.'\n\nIt's a man in a suit. He seems like he's doing well for himself.\n\n'You look like you need this more than I do, so... here. Try and find a better place to rest ok? It's dangerous out here at night.'\n\nHe empties his pockets and gives you what he has, and walks away.";
			}
			// giveCash receives 3, 4 or 5.
			Tramp.theTramp.giveCash(Random.Range(3, 6));
			break;
		}

	}

	public void resumeButton()
	{
		theAudio.Play();

		// This is the continue button's handler. While a choice is pending it does nothing, so the
		// night cannot be skipped without an answer.
		if (!choiceActive) {
			StartCoroutine("hide");

		}

	}

	public void yesButton() {
		theAudio.Play();
		choiceActive = false;

		// The needy tramp's second round: yes pays the $5 for 10 happiness and ends the choice.
		if (hasExtraChoice) {
			switch (currentEvent) {

			case eventType.EVENT_NEEDY_TRAMP:
				StartCoroutine(fadeText(extraStories[4]));
				Tramp.theTramp.giveCash(-5f);
				Tramp.theTramp.changeHappiness(10);
				break;
			}


			// choiceActive is false here, so this hides yes and no and shows continue.
			posButton.gameObject.SetActive(choiceActive);
			negButton.gameObject.SetActive(choiceActive);
			conButton.gameObject.SetActive(!choiceActive);

			hasExtraChoice = false;
			return;
		}

		//50% chance of bad outcome for accepting a choice
		if (Random.Range(0, 10) < 5) {

			// Rolls 0 to 4 out of 0 to 9 give story 0. For the dog, it is adopted with full
			// hunger. For the needy tramp, they take $1 and give 5 happiness.
			switch (currentEvent) {

			case eventType.EVENT_DOG:
				// hasDog is the flag setEvent reads to reroll event 7 and to send the dog away
				// when its hunger reaches zero.
				GameManager.theGameManager.AwardPerk(GameManager.thePerks.DOG);
				GameManager.theGameManager.hasDog = 1;
				Dog.theDog.begin();
				Tramp.theTramp.dogHunger = 100;
				StartCoroutine(fadeText(extraStories[0]));

				break;

			case eventType.EVENT_NEEDY_TRAMP:
				Tramp.theTramp.giveCash(-1);
				Tramp.theTramp.changeHappiness(5);
				StartCoroutine(fadeText(extraStories[0]));
				break;

			default:
				StartCoroutine(fadeText(extraStories[0]));
				break;
			}
			posButton.gameObject.SetActive(choiceActive);
			negButton.gameObject.SetActive(choiceActive);
			conButton.gameObject.SetActive(!choiceActive);
		} else {

			// Rolls 5 to 9 give story 1. The dog runs off, or the needy tramp takes $1 and asks
			// for $5.
			switch (currentEvent) {

			case eventType.EVENT_NEEDY_TRAMP:
				Tramp.theTramp.giveCash(-1);
				StartCoroutine(fadeText(extraStories[1]));
				// Raises a second choice. fadeColour is not run again, so the pos button is
				// checked against the $5 here.
				choiceActive = true;
				hasExtraChoice = true;

				posButton.gameObject.SetActive(choiceActive && Tramp.cashAmount >= 5);
				negButton.gameObject.SetActive(choiceActive);
				conButton.gameObject.SetActive(!choiceActive);
				break;

			default:
				StartCoroutine(fadeText(extraStories[1]));

				posButton.gameObject.SetActive(choiceActive);
				negButton.gameObject.SetActive(choiceActive);
				conButton.gameObject.SetActive(!choiceActive);

				break;
			}
		}

	}

	public void noButton() {
		theAudio.Play();
		choiceActive = false;

		//For those events with a choice, the rest of the outcomes are here
		if (hasExtraChoice) {
			// The needy tramp's second round: turning down the $5 shows story 5 at no cost.
			switch (currentEvent) {
			case eventType.EVENT_NEEDY_TRAMP:
				StartCoroutine(fadeText(extraStories[5]));
				break;
			}
			posButton.gameObject.SetActive(choiceActive);
			negButton.gameObject.SetActive(choiceActive);
			conButton.gameObject.SetActive(!choiceActive);

			hasExtraChoice = false;
			return;
		}
		// Saying no costs nothing either way; the roll only chooses between story 2 and story 3.
		if (Random.Range(0, 10) < 5) {

			StartCoroutine(fadeText(extraStories[2]));

			posButton.gameObject.SetActive(choiceActive);
			negButton.gameObject.SetActive(choiceActive);
			conButton.gameObject.SetActive(!choiceActive);
		} else {

			StartCoroutine(fadeText(extraStories[3]));

			posButton.gameObject.SetActive(choiceActive);
			negButton.gameObject.SetActive(choiceActive);
			conButton.gameObject.SetActive(!choiceActive);
		}

	}

	IEnumerator hide() {

		// Sets the clock to 6:50 before fading, so play resumes in the morning.
		TimeManager.hours = 6;
		TimeManager.minutes = 50;
		yield return new WaitForSeconds(0.25f);
		// Started on the tramp's own component, so the timer keeps running after this panel
		// deactivates itself.
		Tramp.theTramp.StartCoroutine("canMoveTimer");
		StartCoroutine(fadeColour(false));
	}

	public IEnumerator fadeColour(bool fadeIn) {

		float t;

		float target = 1;
		if (!fadeIn) {
			target = 0;
		}

		// On fade-in, the text and every button start hidden, so nothing can be pressed before the
		// text appears.
		if (target == 1) {
			bodyText.color = Color.clear;
			titleText.color = Color.clear;
			posButton.gameObject.SetActive(false);
			negButton.gameObject.SetActive(false);
			conButton.gameObject.SetActive(false);
		}

		t = 0;
		while (t < 1)
		{
			// Lerping from the current alpha each frame gives an easing-out fade. t gains a
			// quarter of each frame's time, so the loop ends after about 4 seconds.
			float newAlpha = Mathf.Lerp(theGroup.alpha, target, t);
			theGroup.alpha = newAlpha;
			yield return null;
			t += Time.deltaTime / 4;
		}

		if (target == 1) {
			t = 0;
			// The title and then the body each fade to white over about 2 seconds, so the full
			// fade-in takes about 8 seconds.
			while (t < 1) {
				Color newColour = Color.Lerp(titleText.color, Color.white, t);
				titleText.color = newColour;
				yield return null;
				t += Time.deltaTime / 2;
			}

			t = 0;
			while (t < 1) {
				Color newColour = Color.Lerp(bodyText.color, Color.white, t);
				bodyText.color = newColour;
				yield return null;
				t += Time.deltaTime / 2;
			}
		}

		if (target == 0) {
			// Deactivating the object runs OnDisable, which resets the group for the next night.
			yield return new WaitForSeconds(2);
			//DISABLE
			gameObject.SetActive(false);

		} else {
			// For a pending second question about $5, having less than $5 hides the yes button.
			if (hasExtraChoice) {
				switch (currentEvent) {
				case eventType.EVENT_NEEDY_TRAMP:
					if (Tramp.cashAmount < 5) {
						requirementsMet = false;
					}
					break;
				}
			}

			// Without the money only no is offered. Continue stays hidden while a choice is
			// active.
			if (!requirementsMet) {
				posButton.gameObject.SetActive(false);
				negButton.gameObject.SetActive(choiceActive);
				conButton.gameObject.SetActive(!choiceActive);
			} else {
				posButton.gameObject.SetActive(choiceActive);
				negButton.gameObject.SetActive(choiceActive);
				conButton.gameObject.SetActive(!choiceActive);
			}
		}
	}

	public IEnumerator fadeText(string newText) {

		float t = 0;
		// Fades the body out over about one second, swaps the text, then fades it back in. The
		// callers set the buttons, not this coroutine.
		while (t < 1) {
			Color newColour = Color.Lerp(bodyText.color, Color.clear, t);
			bodyText.color = newColour;
			yield return null;
			t += Time.deltaTime;
		}

		bodyText.text = newText;

		t = 0;
		while (t < 1) {
			Color newColour = Color.Lerp(bodyText.color, Color.white, t);
			bodyText.color = newColour;
			yield return null;
			t += Time.deltaTime;
		}


	}

	/// <summary>
	/// Names the event setEvent chose, so the button handlers and fadeColour can branch on it.
	/// </summary>
	private enum eventType
	{
		EVENT_MUG,
		EVENT_DOG,
		EVENT_NOTHING,
		EVENT_NOTHING2,
		EVENT_NOTHING3,
		EVENT_COLD,
		EVENT_SAD,
		EVENT_WET,
		EVENT_KIND_PERSON_MONEY,
		EVENT_KIND_PERSON_FOOD,
		EVENT_CRUELGANG,
		EVENT_HUNGRY,
		EVENT_HOPE,
		EVENT_NEEDY_TRAMP,
		EVENT_DOG_BAD
	}
}
