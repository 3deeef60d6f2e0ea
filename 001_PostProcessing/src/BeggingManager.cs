/*
 * Runs the day-and-night loop of a begging game. During each timed day it spawns Person objects on
 * a jittered delay and drains hunger on a timer. At nightfall it stops those coroutines, shows one
 * random night event, then a shop menu, then starts the next day. Player stats live in static
 * fields that Update clamps to 0..100 and draws to the HUD every frame. The UI callbacks
 * eventConfirm and eventCancel either show a follow-up text or hide the panel, and Update watches
 * eventText.enabled to know when each night step is finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BeggingManager : MonoBehaviour 
{
	public Person personInstance;

	public Text cashText;
	public Text happiness;
	public Text hungerText;
	public Text dogText;

	/// <summary>
	/// Incremented once at each nightfall, so it counts days completed; death prints it on the end
	/// screen.
	/// </summary>
	private int totalDays;

	public AudioClip errorClip;
	public AudioClip successClip;

	/// <summary>
	/// Its fade coroutine runs once 30 s before nightfall and again when the next day begins;
	/// calling StopAllCoroutines on it first means two fades never run at once.
	/// </summary>
	public AutoSpriteFade NighttimeSprite;

	public Image textBackground1;
	public Image textBackground2;
	public Image textBackground3;
	public Image textBackground4;

	/// <summary>
	/// Night events are picked by casting a random int to this enum, so member order sets their
	/// numbers 0 to 8, and reordering changes which roll yields which event.
	/// </summary>
	private enum eventTypes
	{
		EVENT_DOG_APPEAR,
		EVENT_DOG_RUN,
		EVENT_GOOD_SAMARITAN,
		EVENT_MUGGED,
		EVENT_COLD,
		EVENT_TRASH_EAT,
		EVENT_RAINING,
		EVENT_STRANGER_TRAMP,
		EVENT_NOTHING
	}
	
	
	/// <summary>
	/// Nightfall advances the state with ++, so STATE_NIGHT must stay directly after STATE_DAY.
	/// </summary>
	enum managerStates
	{
		STATE_DAY,
		STATE_NIGHT
	}
	
	/// <summary>
	/// sendPerson holds off spawning while currentPersonCount equals this value.
	/// </summary>
	public int maxPeopleAtOnce = 3;
	/// <summary>
	/// Spawns allowed per day; sendPerson stops queuing itself once totalPersonCount reaches it.
	/// </summary>
	public int maxPeopleInDay = 11;

	/// <summary>
	/// Seconds before the next spawn. sendPerson re-rolls it on each spawn and resets anything
	/// outside 4..7 to 6, so after the first spawn it always stays within 4..7.
	/// </summary>
	public float delayBetweenPeople = 5;

	private int totalPersonCount;
	/// <summary>
	/// Static, so it can be read and changed without a reference to this manager; sendPerson
	/// increments it and the start of each day zeroes it.
	/// </summary>
	public static int currentPersonCount = 0;

	/// <summary>
	/// Player stats are static, so they are reachable without an instance. Start resets cash,
	/// happiness and both hunger values because static fields keep their values when a scene is
	/// reloaded.
	/// </summary>
	public static int currentCash;
	public static int currentHappiness;
	public static int currentHunger;
	public static int dogHunger;
	public static bool hasDog;
	public SpriteRenderer theDog;

	/// <summary>
	/// Holds an absolute deadline on the Time.timeSinceLevelLoad clock and is compared directly
	/// against it: 107 for the first day, then now + 107 each morning.
	/// </summary>
	private float timeLeftInDay = 107;

	/// <summary>
	/// Set by death. Once true, Update still refreshes the HUD but skips the day/night state
	/// machine, and eventConfirm takes the restart path.
	/// </summary>
	private bool deathShowing = false;

	public Button confirmButton;
	public Button cancelButton;
	
	public Image eventPanel;
	public Text eventText;

	public Button menuButton1;
	public Button menuButton2;
	public Button menuButton3;
	
	/// <summary>
	/// Makes the dusk fade start only once per day.
	/// </summary>
	private bool dayFadeStarted = false;
	/// <summary>
	/// Set on the first night frame so that generateEvent runs once per night.
	/// </summary>
	private bool eventShowing = false;
	/// <summary>
	/// Set once the shop menu is up; together with a hidden eventText it tells Update the menu was
	/// closed.
	/// </summary>
	private bool menuShowing = false;

	private managerStates currentState;
	private eventTypes currentEvent;
	
	void Start () 
	{
		// sendPerson waits delayBetweenPeople seconds before its first spawn, so starting it ahead
		// of the stat resets spawns nobody early.
		StartCoroutine(sendPerson());
		currentCash = 0;
		currentHappiness = 50;
		currentHunger = 100;
		dogHunger = 100;
		currentState = managerStates.STATE_DAY;
		// This starts hungerTimer by name, and hungerTimer restarts itself by name.
		// StopAllCoroutines at nightfall stops coroutines started either by name or by
		// IEnumerator.
		StartCoroutine("hungerTimer");
		// The panel, buttons and event text start hidden, because Update reads a hidden eventText
		// as the signal that the current event or menu is finished.
		eventPanel.enabled = false;
		confirmButton.enabled = false;
		cancelButton.enabled = false;
		eventText.enabled = false;
		eventText.color = Color.white;
		happiness.enabled = true;
		hungerText.enabled = true;
		dogText.enabled = true;
		cashText.enabled = true;
		textBackground1.enabled = true;
		textBackground2.enabled = true;
		textBackground3.enabled = true;
		textBackground4.enabled = true;

		// Manager.deathsceneShowing guards the death-scene start in Update's night branch;
		// clearing it lets deathWait be started once for this run.
		var manager = FindObjectOfType<Manager>();

		manager.deathsceneShowing = false;
	}

	void Update () 
	{
		// Every stat is clamped into 0..100 each frame. Other methods add and subtract freely, so
		// a value can sit outside the range until the next frame; for example, hunger 90 plus
		// buyFood's 30 reads 120 and then becomes 100 here.
		if (currentHappiness > 100)
		{
			currentHappiness = 100;
		}
		
		if (currentHunger > 100)
		{
			currentHunger = 100;
		}

		if (dogHunger > 100)
		{
			dogHunger = 100;
		}

		if (currentHappiness < 0)
		{
			currentHappiness = 0;
		}
		
		if (currentHunger < 0)
		{
			currentHunger = 0;
		}

		if (dogHunger < 0)
		{
			dogHunger = 0;
		}

		// A stat below 20 turns its label red.
		if (currentHappiness < 20)
		{
			happiness.color = Color.red;
		}
		else
		{
			happiness.color = Color.white;
		}

		if (currentHunger < 20)
		{
			hungerText.color = Color.red;
		}
		else
		{
			hungerText.color = Color.white;
		}

		// The dog label's colour is left alone when there is no dog, because its text is blanked
		// below anyway.
		if (dogHunger < 20 && hasDog)
		{
			dogText.color = Color.red;
		}
		else if (hasDog)
		{
			dogText.color = Color.white;
		}

		cashText.text = "CASH " + currentCash;
		happiness.text = "HAPPINESS " + currentHappiness;
		hungerText.text = "HUNGER " + currentHunger;

		if (hasDog)
		{
			dogText.text = "DOG " + dogHunger;
			theDog.enabled = true;
		}
		else
		{
			dogText.text = "";
			theDog.enabled = false;
		}

		// After death the HUD above still updates, but the day/night flow below stops.
		if (deathShowing)
		{
			return;
		}
		
		switch (currentState)
		{
		case managerStates.STATE_DAY:

			if (!dayFadeStarted)
			{
				// Once less than 30 s is left, the dusk fade starts; with the first deadline of
				// 107 that happens after 77 s.
				if (timeLeftInDay - Time.timeSinceLevelLoad < 30)
				{
					dayFadeStarted = true;
					NighttimeSprite.StopAllCoroutines();
					NighttimeSprite.StartCoroutine(NighttimeSprite.fade());
				}
			}

			// At the deadline this stops every coroutine on this behaviour, including sendPerson
			// and hungerTimer, so no one spawns and hunger does not drain at night. The ++ moves
			// the state from DAY to NIGHT.
			if (Time.timeSinceLevelLoad > timeLeftInDay)
			{
				StopAllCoroutines();
				currentState++;
				totalDays++;
			}
			
			break;
			
		case managerStates.STATE_NIGHT:
			// eventShowing is set even when happiness or hunger is already 0. In that case no
			// event is rolled and eventText stays hidden, so the next check goes straight to the
			// death branch.
			if (!eventShowing)
			{
				eventShowing = true;

				if (currentHappiness > 0 && currentHunger > 0)
				{
					generateEvent();
				}
			}

			// The night runs in steps keyed on eventText being hidden. Once the event is
			// dismissed, the shop menu opens, or death starts if the player has run out. Once
			// menuDone hides the text again, the next day starts.
			if (eventShowing && !eventText.enabled)
			{
				if (!menuShowing)
				{
					if (currentHappiness > 0 && currentHunger > 0)
					{
						menuShowing = true;
						eventPanel.enabled = true;
						menuButton1.enabled = true;
						menuButton3.enabled = true;
						menuButton1.GetComponent<Image>().enabled = true;
						menuButton3.GetComponent<Image>().enabled = true;
						menuButton1.GetComponentInChildren<Text>().enabled = true;
						menuButton3.GetComponentInChildren<Text>().enabled = true;
						// The second menu button is shown only when hasDog is true.
						if (hasDog)
						{
							menuButton2.enabled = true;
							menuButton2.GetComponent<Image>().enabled = true;
							menuButton2.GetComponentInChildren<Text>().enabled = true;
						}
						eventText.text = "THE DAY IS OVER\n\n SHOP";
						eventText.enabled = true;
					}
					else if (!FindObjectOfType<Manager>().deathsceneShowing)
					{
						// Setting the Manager flag before starting deathWait makes later frames
						// skip this branch, so deathWait starts only once.
						FindObjectOfType<Manager>().deathsceneShowing = true;
						FindObjectOfType<Manager>().StartCoroutine("deathWait");
					}
				}

				if (menuShowing && !eventText.enabled)
				{
					// This restarts the fade for morning, zeroes both spawn counts and sets a
					// fresh 107 s deadline from now. It also restarts the two coroutines that
					// nightfall stopped and clears the night flags, so the next nightfall repeats
					// the same sequence.
					NighttimeSprite.StopAllCoroutines();
					NighttimeSprite.StartCoroutine(NighttimeSprite.fade());
					currentPersonCount = 0;
					totalPersonCount = 0;
					currentState = managerStates.STATE_DAY;
					timeLeftInDay = Time.timeSinceLevelLoad + 107;
					StartCoroutine(sendPerson());
					StartCoroutine(hungerTimer());
					eventShowing = false;
					menuShowing = false;
					dayFadeStarted = false;

				}
			}

			break;
		}
	}
	
	void generateEvent()
	{
		// The integer Random.Range excludes its upper bound, giving 0..9. Values 0..8 map to named
		// events; 9 has no named member, so it falls to the default case, the same text as
		// EVENT_NOTHING.
		int randomNumbero = Random.Range(0, 10);

		currentEvent = (eventTypes)randomNumbero;

		// Overrides are applied in order. A dog with hunger below 1 always runs away, a dog-appear
		// roll with a dog already owned becomes nothing, and a dog-run roll without a dog becomes
		// dog-appear. For example, roll 1 with no dog becomes EVENT_DOG_APPEAR.
		if (dogHunger < 1 && hasDog)
		{
			currentEvent = eventTypes.EVENT_DOG_RUN;
		}

		if (currentEvent == eventTypes.EVENT_DOG_APPEAR && hasDog)
		{
			currentEvent = eventTypes.EVENT_NOTHING;
		}

		if (currentEvent == eventTypes.EVENT_DOG_RUN && !hasDog)
		{
			currentEvent = eventTypes.EVENT_DOG_APPEAR;
		}

		// Both buttons are shown first; each case then hides what it does not use and relabels the
		// rest.
		eventPanel.enabled = true;
		confirmButton.enabled = true;
		cancelButton.enabled = true;
		confirmButton.GetComponent<Image>().enabled = true;
		cancelButton.GetComponent<Image>().enabled = true;
		confirmButton.GetComponentInChildren<Text>().enabled = true;
		cancelButton.GetComponentInChildren<Text>().enabled = true;
		eventText.enabled = true;

		switch (currentEvent)
		{
		case eventTypes.EVENT_DOG_APPEAR:
			eventText.text = "THE DAY IS OVER\n\n During the night, you wake up at the sound of a dog nuzzling through the trash nearby. \n\n No one seems to be around... it's probably a stray.";
			// Feeding costs 5, so the offer needs cash of at least 5; otherwise only the shoo
			// option remains.
			if (currentCash > 4)
			{
				confirmButton.GetComponentInChildren<Text>().text = "GIVE FOOD $5";
			}
			else
			{
				confirmButton.enabled = false;
				confirmButton.GetComponent<Image>().enabled = false;
				confirmButton.GetComponentInChildren<Text>().enabled = false;
			}
			cancelButton.GetComponentInChildren<Text>().text = "SHOO AWAY";
			break;

		case eventTypes.EVENT_DOG_RUN:
			if (!hasDog)
			{
				eventPanel.enabled = false;
				confirmButton.enabled = false;
				cancelButton.enabled = false;
				confirmButton.GetComponent<Image>().enabled = false;
				cancelButton.GetComponent<Image>().enabled = false;
				confirmButton.GetComponentInChildren<Text>().enabled = false;
				cancelButton.GetComponentInChildren<Text>().enabled = false;
				eventText.enabled = false;
				return;
			}
			else
			{
				eventText.text = "THE DAY IS OVER\n\n The dog seems anxious as you sleep next to it tonight. \n\n When you wake up you find it has gone, probably off to find food somewhere else. You cry a little and no-one gives you a second glance.";
				confirmButton.GetComponentInChildren<Text>().text = "BEGIN DAY";
				// The dog leaves as part of rolling this event, costing 25 happiness before any
				// button is pressed.
				currentHappiness -= 25;
				hasDog = false;
				cancelButton.enabled = false;
				cancelButton.GetComponentInChildren<Text>().enabled = false;
				cancelButton.GetComponent<Image>().enabled = false;
			}
			break;

		case eventTypes.EVENT_GOOD_SAMARITAN:
			eventText.text = "THE DAY IS OVER\n\n As you are finding some good shelter for sleeping, a man in a nice warm coat walks over to you and says 'Hey, are you ok?'";
			confirmButton.GetComponentInChildren<Text>().text = "'Uh, yeah?'";
			cancelButton.GetComponentInChildren<Text>().text = "MUG HIM";
			break;

		case eventTypes.EVENT_MUGGED:
			eventText.text = "THE DAY IS OVER\n\n You feel like today has been an especially good one. You go to sleep and rest easy. \n\n But, when you wake, you find that all your cash is gone. You've been mugged.";
			// Cash is lost at the moment the event is rolled, and the player only gets a confirm
			// button to acknowledge it.
			currentCash = 0;
			confirmButton.GetComponentInChildren<Text>().text = "BEGIN DAY";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			break;

		case eventTypes.EVENT_RAINING:
			eventText.text = "THE DAY IS OVER\n\n As you're setting up to sleep, the sky suddenly turns cloudy and it starts to rain. \n\n Cold and wet, you try to curl up and stay warm as you sleep.";
			currentHappiness -= 5;
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			break;

		case eventTypes.EVENT_COLD:
			eventText.text = "THE DAY IS OVER\n\n The night feels especially cold today as you try to get some shut eye. \n\n No matter what you do, you can feel the cold stone floor seeping the heat from your very bones.";
			currentHappiness -= 5;
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			break;

		case eventTypes.EVENT_STRANGER_TRAMP:
			eventText.text = "THE DAY IS OVER\n\n As you are finding some good shelter for sleeping, another homeless person walks over. They seem to be in worse shape than you, and speak very loudly: 'HEY, BUDDY, HOW'S IT GOING?'";
			cancelButton.GetComponentInChildren<Text>().text = "'I'm ok?'";
			// Giving cash is offered only when cash is above zero.
			if (currentCash > 0)
			{
				confirmButton.GetComponentInChildren<Text>().text = "GIVE CASH";
			}
			else
			{
				confirmButton.enabled = false;
				confirmButton.GetComponentInChildren<Text>().enabled = false;
				confirmButton.GetComponent<Image>().enabled = false;
			}
			break;

		case eventTypes.EVENT_TRASH_EAT:
			eventText.text = "THE DAY IS OVER\n\n The sun is setting and the street's are emptying. You see someone throw some food into the nearby trash bin as they hurry away.";
			confirmButton.GetComponentInChildren<Text>().text = "SEARCH BIN";
			cancelButton.GetComponentInChildren<Text>().text = "LEAVE ALONE";
			break;

		default:
			eventText.text = "THE DAY IS OVER\n\n The night is uneventful as you spend another cold one on the streets.";
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			break;
		}

		// A lone confirm button is moved to x = 400, and it goes to x = 250 when cancel sits
		// beside it; only x changes.
		if (!cancelButton.enabled)
		{
			confirmButton.transform.position = new Vector3(400, confirmButton.transform.position.y, confirmButton.transform.position.z);
		}
		else
		{
			confirmButton.transform.position = new Vector3(250, confirmButton.transform.position.y, confirmButton.transform.position.z);
		}
	}

	/// <summary>
	/// Handles the confirm button for the death screen and for every night event. Events with an
	/// outcome show follow-up text and set currentEvent to EVENT_NOTHING, so the next confirm falls
	/// to the default case, which hides the panel and text that Update is waiting on. Events whose
	/// effect was already applied hide the panel at once.
	/// </summary>
	public void eventConfirm()
	{
		// Restart path: it fades the Manager's sprite to clear, destroys the GameManager object
		// and loads scene index 1. It then continues into the switch, where death had set
		// EVENT_NOTHING, so the default case hides the panel.
		if (deathShowing)
		{
			var manager = FindObjectOfType<Manager>();

			manager.fadeSprite.StopAllCoroutines();
			manager.fadeSprite.StartCoroutine(manager.fadeSprite.fadeColour(Color.clear));
			Destroy(GameManager.theGameManager.gameObject);
			Application.LoadLevel(1);
		}
		
		switch (currentEvent)
		{
		case eventTypes.EVENT_DOG_APPEAR:

			// A float in 0..3.8 below 3 gives the dog about a 79% chance (3 / 3.8) of staying.
			// Only the staying branch charges the 5 cash; the other branch costs 5 hunger and 5
			// happiness instead.
			float chanceOfDog = Random.Range(0f, 3.8f);

			if (chanceOfDog < 3)
			{
				eventText.text = "THE DAY IS OVER\n\n You immediately get the dog's attention when you show him the snack. \n\n He eats it up greedily, then lays down next to you for warmth. It looks like you made a friend, and you feel happier.";
				currentHappiness += 25;
				currentCash -= 5;
				hasDog = true;
				dogHunger = 100;
			}
			else
			{
				eventText.text = "THE DAY IS OVER\n\n You immediately get the dog's attention when you show him the snack. \n\n After snatching it away, he suddenly growls and snaps at you, before running down the street. It seems your generosity has cost you tonight's meal.";
				currentHunger -= 5;
				currentHappiness -= 5;
			}

			confirmButton.enabled = true;
			confirmButton.GetComponent<Image>().enabled = true;
			confirmButton.GetComponentInChildren<Text>().enabled = true;
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			currentEvent = eventTypes.EVENT_NOTHING;
			break;

		// Dog-run, mugged, rain and cold already applied their effects in generateEvent, so
		// confirming them just hides everything.
		case eventTypes.EVENT_DOG_RUN:

			eventPanel.enabled = false;
			confirmButton.enabled = false;
			cancelButton.enabled = false;
			confirmButton.GetComponent<Image>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			confirmButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			eventText.enabled = false;
			break;

		case eventTypes.EVENT_GOOD_SAMARITAN:
			eventText.text = "THE DAY IS OVER\n\n 'Well you don't look so great. Here, I was gonna eat this, but... you probably need it more.' \n\n He hands you a sandwich and leaves. You thank him as he goes.";
			currentHunger += 35;
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			currentEvent = eventTypes.EVENT_NOTHING;
			break;

		case eventTypes.EVENT_MUGGED:
			eventPanel.enabled = false;
			confirmButton.enabled = false;
			cancelButton.enabled = false;
			confirmButton.GetComponent<Image>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			confirmButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			eventText.enabled = false;
			break;

		case eventTypes.EVENT_RAINING:
			eventPanel.enabled = false;
			confirmButton.enabled = false;
			cancelButton.enabled = false;
			confirmButton.GetComponent<Image>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			confirmButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			eventText.enabled = false;
			break;

		case eventTypes.EVENT_COLD:
			eventPanel.enabled = false;
			confirmButton.enabled = false;
			cancelButton.enabled = false;
			confirmButton.GetComponent<Image>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			confirmButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			eventText.enabled = false;
			break;

		case eventTypes.EVENT_STRANGER_TRAMP:
			eventText.text = "THE DAY IS OVER\n\n The homeless person looks down in disbelief at the money you have just given him. Then he smiles. \n\n 'YOU PASSED THE TEST!' \n\n He hands you back the money with a little extra and walks away.";
			// The player ends up with a net +8 cash and +10 happiness; no amount is deducted here.
			currentCash += 8;
			currentHappiness += 10;
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			currentEvent = eventTypes.EVENT_NOTHING;
			break;

		case eventTypes.EVENT_TRASH_EAT:
			eventText.text = "THE DAY IS OVER\n\n Going through the trash you find some food. It doesn't look good, but you're starving. \n\n After eating it you feel full, but that you've also hit a new low.";
			currentHunger += 50;
			currentHappiness -= 5;
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			currentEvent = eventTypes.EVENT_NOTHING;
			break;

		default:
			eventPanel.enabled = false;
			confirmButton.enabled = false;
			cancelButton.enabled = false;
			confirmButton.GetComponent<Image>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			confirmButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			eventText.enabled = false;
			break;
		}

		if (!cancelButton.enabled)
		{
			confirmButton.transform.position = new Vector3(400, confirmButton.transform.position.y, confirmButton.transform.position.z);
		}
		else
		{
			confirmButton.transform.position = new Vector3(250, confirmButton.transform.position.y, confirmButton.transform.position.z);
		}
	}

	/// <summary>
	/// Handles the cancel button with the same two-step pattern as eventConfirm. An outcome sets
	/// EVENT_NOTHING and hides cancel, so the next press lands on confirm and hits its default
	/// hide.
	/// </summary>
	public void eventCancel()
	{
		switch (currentEvent)
		{
		case eventTypes.EVENT_DOG_APPEAR:

			// About 88% of the time (3 / 3.4) the dog just runs; otherwise it bites for -10
			// happiness.
			float runningDog = Random.Range(0f, 3.4f);
			
			if (runningDog < 3)
			{
				eventText.text = "THE DAY IS OVER\n\n The dog yelps and runs down an alley. \n\n You can't trust a stray.";
			}
			else
			{
				eventText.text = "THE DAY IS OVER\n\n The dog suddenly goes wild when you try to shoo it away, it gives you a nasty bite before it runs off. This has been a bad night.";
				currentHappiness -= 10;
			}
			// Confirm is shown again because generateEvent hid it when cash was under 5.
			confirmButton.enabled = true;
			confirmButton.GetComponent<Image>().enabled = true;
			confirmButton.GetComponentInChildren<Text>().enabled = true;
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			currentEvent = eventTypes.EVENT_NOTHING;
			break;

		case eventTypes.EVENT_GOOD_SAMARITAN:
			
			// About 88% of the time (3 / 3.4) the mugging fails for -15 happiness; otherwise it
			// gives -5 happiness and +10 cash.
			float mugGoneWrong = Random.Range(0f, 3.4f);
			
			if (mugGoneWrong < 3)
			{
				eventText.text = "THE DAY IS OVER\n\n You try to come across as friendly as you close the distance between you. \n\nWhen you suddenly lunge forward, you trip and fall in front of him. He walks away, and you feel ashamed of what you've become";
				currentHappiness -= 15;
			}
			else
			{
				eventText.text = "THE DAY IS OVER\n\n You're able to land a heavy blow on the man's jaw, and he falls face down in the gutter. You take his coat and money, then walk away. You're warmer, but you wonder what kind of person you've become.";
				currentHappiness -= 5;
				currentCash += 10;
			}
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			currentEvent = eventTypes.EVENT_NOTHING;
			break;

		case eventTypes.EVENT_TRASH_EAT:
			eventText.text = "THE DAY IS OVER\n\n You don't know what germs are on that food now. Best to leave it alone. At least you still have some pride.";
			// Leaving the food gives +5 happiness, against +50 hunger and -5 happiness for
			// searching.
			currentHappiness += 5;
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			currentEvent = eventTypes.EVENT_NOTHING;
			break;

		case eventTypes.EVENT_STRANGER_TRAMP:
			eventText.text = "THE DAY IS OVER\n\n 'DISSAPOINTING!' The man shouts, then he shuffles away. You're not sure what just happened.";
			// Confirm is shown again because generateEvent hid it when cash was zero.
			confirmButton.enabled = true;
			confirmButton.GetComponentInChildren<Text>().enabled = true;
			confirmButton.GetComponent<Image>().enabled = true;
			confirmButton.GetComponentInChildren<Text>().text = "SLEEP";
			cancelButton.enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			currentEvent = eventTypes.EVENT_NOTHING;
			break;

		default:
			eventPanel.enabled = false;
			confirmButton.enabled = false;
			cancelButton.enabled = false;
			confirmButton.GetComponent<Image>().enabled = false;
			cancelButton.GetComponent<Image>().enabled = false;
			confirmButton.GetComponentInChildren<Text>().enabled = false;
			cancelButton.GetComponentInChildren<Text>().enabled = false;
			eventText.enabled = false;
			break;
		}
		
		if (!cancelButton.enabled)
		{
			confirmButton.transform.position = new Vector3(400, confirmButton.transform.position.y, confirmButton.transform.position.z);
		}
		else
		{
			confirmButton.transform.position = new Vector3(250, confirmButton.transform.position.y, confirmButton.transform.position.z);
		}
	}

	/// <summary>
	/// Trades 10 cash for 30 hunger and needs cash of at least 10. For example, cash 12 and hunger
	/// 85 become 2 and 115, which Update clamps to 100. Either outcome plays a clip through the
	/// AudioSource on this GameObject.
	/// </summary>
	public void buyFood()
	{
		if (currentCash > 9)
		{
			currentCash -= 10;
			currentHunger += 30;
			GetComponent<AudioSource>().PlayOneShot(successClip);
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(errorClip);
		}
	}

	/// <summary>
	/// Trades 5 cash for 50 dog hunger and needs cash of at least 5; the hasDog flag is not checked
	/// here.
	/// </summary>
	public void buyDogFood()
	{
		if (currentCash > 4)
		{
			currentCash -= 5;
			dogHunger += 50;
			GetComponent<AudioSource>().PlayOneShot(successClip);
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(errorClip);
		}
	}

	/// <summary>
	/// Hiding eventText here is the signal Update's night branch waits for before it begins the
	/// next day.
	/// </summary>
	public void menuDone()
	{
		GetComponent<AudioSource>().PlayOneShot(successClip);
		eventPanel.enabled = false;
		menuButton1.enabled = false;
		menuButton2.enabled = false;
		menuButton3.enabled = false;
		menuButton1.GetComponent<Image>().enabled = false;
		menuButton2.GetComponent<Image>().enabled = false;
		menuButton3.GetComponent<Image>().enabled = false;
		menuButton1.GetComponentInChildren<Text>().enabled = false;
		menuButton2.GetComponentInChildren<Text>().enabled = false;
		menuButton3.GetComponentInChildren<Text>().enabled = false;
		eventText.enabled = false;
	}
	
	/// <summary>
	/// Spawn loop. Each run waits, then either re-queues itself while the count equals
	/// maxPeopleAtOnce, or spawns one Person and re-queues until maxPeopleInDay have been sent.
	/// Each run starts a fresh coroutine instead of looping, so StopAllCoroutines ends the chain.
	/// </summary>
	IEnumerator sendPerson()
	{
		yield return new WaitForSeconds(delayBetweenPeople);

		// When full, it checks again after another full delay, without re-rolling the delay.
		if (currentPersonCount == maxPeopleAtOnce)
		{
			StartCoroutine("sendPerson");
			yield break;
		}

		// The delay is jittered by up to ±1 s, and anything outside 4..7 is reset to 6. For
		// example, 5 rolls somewhere in 4..6, while 4.2 might roll 3.5, which becomes 6.
		delayBetweenPeople = Random.Range(delayBetweenPeople - 1, delayBetweenPeople + 1);

		if (delayBetweenPeople < 4)
		{
			delayBetweenPeople = 6;
		}
		if (delayBetweenPeople > 7)
		{
			delayBetweenPeople = 6;
		}
		
		Instantiate(personInstance).sentByLoop = true;
		// Both counts rise together, and only the start of a new day zeroes them.
		currentPersonCount++;
		totalPersonCount++;
		
		if (totalPersonCount < maxPeopleInDay)
		{
			StartCoroutine("sendPerson");
		}
	}
	
	/// <summary>
	/// Every 3.3 s it drains 1 hunger and 2 dog hunger, whether or not there is a dog. Over a full
	/// 107 s day that is about 32 ticks, or roughly -32 and -64 before clamping.
	/// </summary>
	IEnumerator hungerTimer()
	{
		yield return new WaitForSeconds(3.3f);
		currentHunger--;
		dogHunger-= 2;
		StartCoroutine("hungerTimer");
	}

	/// <summary>
	/// Shows the end screen. deathShowing stops Update's state machine and routes the next confirm
	/// to a restart. The message checks run in order and later ones overwrite earlier ones, so with
	/// both happiness and hunger at 0 the hunger text wins, worded by hasDog.
	/// </summary>
	public void death()
	{
		deathShowing = true;
		eventText.color = Color.black;
		currentEvent = eventTypes.EVENT_NOTHING;
		if (currentHappiness == 0)
		{
			eventText.text = "YOU HAVE DIED \n\nLife has been harsh to you. It seems the toils of living alone on the streets were just too much. Maybe taking your own life is the only quick way out of this hell.\n\nDAYS SURVIVED: " + totalDays;
		}
		if (currentHunger == 0 && !hasDog)
		{
			eventText.text = "YOU HAVE DIED \n\nLife is cruel. Without food, you have starved to death. \n\nDAYS SURVIVED: " + totalDays;
		}
		if (currentHunger == 0 && hasDog)
		{
			eventText.text = "YOU HAVE DIED \n\nFriendship was the most important thing to you. You go knowing your only companion will stay alive, since only one of you could make it. It's a small comfort in your final hours. \n\nDAYS SURVIVED: " + totalDays;
		}
		
		eventText.enabled = true;
		confirmButton.GetComponentInChildren<Text>().text = "RESTART";
		// The restart button stands alone, so it takes the same x = 400 position used for a lone
		// confirm.
		confirmButton.transform.position = new Vector3(400, confirmButton.transform.position.y, confirmButton.transform.position.z);
		confirmButton.enabled = true;
		confirmButton.GetComponentInChildren<Text>().enabled = true;
		confirmButton.GetComponent<Image>().enabled = true;

		// The HUD labels and their backgrounds are hidden, leaving only the death text and the
		// restart button.
		happiness.enabled = false;
		hungerText.enabled = false;
		cashText.enabled = false;
		dogText.enabled = false;
		textBackground1.enabled = false;
		textBackground2.enabled = false;
		textBackground3.enabled = false;
		textBackground4.enabled = false;
	}
}
