/*
 * Runs the player character of a street-survival game. Start caches the HUD bars and starts
 * coroutines that drain hunger, dog hunger and hygiene, refresh the cash label and watch for the
 * map edge. Update blocks walking at night, behind open menus, while busking or while canMove is
 * false, and otherwise turns mouse or arrow input into sideways movement. The change methods add
 * to a stat, rescale its bar with iTween and flash the bar before it fades back. Speech, busking
 * and paper selling spawn bubbles, notes and panels around the tramp. The static theTramp, cash
 * and item flags let other scripts read and change this state.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class Tramp : MonoBehaviour {
	
	public theSleepStates sleepState;
	
	public enum theSleepStates {
		STREET,
		BENCH,
		ALLEY,
		SHELTER,
		HOME
	};
	
	/// <summary>
	/// The one live tramp that other scripts reach through this field; Awake and Start both assign
	/// it.
	/// </summary>
	public static Tramp theTramp;
	public bool facingRight = true;
	public float moveSpeed;
	public Vector3 moveTarget;
	public bool isMoving;
	public bool isOnBench;
	public Vector3 previousBenchPosition;
	/// <summary>
	/// Static, so every script shares one balance. It starts at 5 and only changes through giveCash
	/// in this class.
	/// </summary>
	public static float cashAmount = 5.0f;
	public static bool hasGuitar;
	public static bool hasNewClothes;
	public static bool hasDeoderant = true;
	public static bool hasJob;
	public static bool hasSleepingBag;
	/// <summary>
	/// Reset to 0 each night when Update switches the tramp to sleep.
	/// </summary>
	public static int dailyIssueCount;
	public static int deoDays;
	public TheAnimator theAnimator;
	public GameObject lookTarget;
	public MessageBubble theMessageBubble;
	public Text cashText;
	
	GameObject hungerBar;
	GameObject happinessBar;
	GameObject hygieneBar;
	GameObject dogBar;
	/// <summary>
	/// A full stat of 100 matches these start scales. Each rescale multiplies the x scale by
	/// value/100, so a hunger of 60 gives a bar 0.6 times its start width.
	/// </summary>
	Vector3 startHungerScale;
	Color startHungerColor;
	Vector3 startDogHungerScale;
	Color startDogHungerColor;
	Vector3 startHappinessScale;
	Vector3 StartHygieneScale;
	public float hunger = 100f;
	public float dogHunger = 100f;
	/// <summary>
	/// Grows by 0.1 per second of walking. Past 1.75, which is about 17.5 seconds of walking, it
	/// counts one walk step and costs 3 hunger.
	/// </summary>
	float moveHungerTimer;
	public float happiness = 100f;
	public float hygiene = 100f;
	
	Camera theCamera;
	
	public bool canMove;
	
	public bool isSick;
	public int sickDays;
	public bool isCold;
	
	/// <summary>
	/// Remembers the last musing so miscSpeechWait can reroll an immediate repeat.
	/// </summary>
	int previousSpeech;
	
	public bool isInShelter;
	
	private int previousBegSpeech;
	
	public GameObject exitMessage;
	public bool canShowExit = true;
	
	public AudioSource theAudio;
	public AudioSource theOtherAudio;
	public AudioClip eatClip;
	
	public static bool isBusking;
	public CanvasGroup buskingGroup;
	public CanvasGroup papersGroup;
	/// <summary>
	/// Fills from 0 toward 100. Going over 100 pays out and raises buskingMultiplier, which is
	/// capped at 4.
	/// </summary>
	int buskingScore;
	int buskingMultiplier = 1;
	public AudioClip guitarSound;
	/// <summary>
	/// Delay before addNote spawns the next note. Each spawn picks a new delay from the current
	/// multiplier.
	/// </summary>
	float timeTillNextNote = 1f;
	public GameObject theNote;
	/// <summary>
	/// The pitch of the last hit note, which NoteHit uses to step through its pitch cycle.
	/// </summary>
	float lastPitch = 1f;
	GameObject buskingBar;
	Vector3 startBuskingScale;
	public Text buskingMultiText;
	public AudioClip cashClip;
	/// <summary>
	/// Counts hunger ticks so that dog hunger drops on every second tick, which is once per 90
	/// seconds.
	/// </summary>
	int dogHungerCount;
	
	public bool isSellingPapers;
	
	/// <summary>
	/// The trash-eating hunger bonus applies only while this is set, and every changeHunger call
	/// clears it again.
	/// </summary>
	bool eatingTrash;
	/// <summary>
	/// Walk steps counted in updateMovement. Passing 25 and 55 steps awards the two walking perks.
	/// </summary>
	int walkCount;

	/// <summary>
	/// Published before any Start, since GameManager.Start (which runs first) moves and saves the
	/// tramp.
	/// </summary>
	void Awake () {
		theTramp = this;
	}

	void Start () {
		// The bars and cash label are looked up by object name. Their start scale and colour are
		// stored before any timer runs, because every later rescale and fade goes back to these
		// values.
		hungerBar = GameObject.Find ("hungerBar");
		cashText = GameObject.Find ("CashText").GetComponent<Text>();
		happinessBar = GameObject.Find ("happinessBar");
		dogBar = GameObject.Find ("DogHungerBar");
		hygieneBar = GameObject.Find ("hygieneBar");
		buskingBar = GameObject.Find ("buskingBar");
		startBuskingScale = buskingBar.transform.localScale;
		startHappinessScale = happinessBar.transform.localScale;
		startHungerScale = hungerBar.transform.localScale;
		startHungerColor = hungerBar.GetComponent<Image>().color;
		StartHygieneScale = hygieneBar.transform.localScale;
		startDogHungerScale = dogBar.transform.localScale;
		startDogHungerColor = dogBar.GetComponent<Image>().color;
		theAnimator = GetComponent<TheAnimator>();
		theTramp = this;
		theCamera = Camera.main;
		// A talk cut short by a reset or the end of the demo must not hold the new street.
		Person.talkInitiated = false;
		Person.someoneIsTalking = false;
		// hungerTimer, hygieneTimer and updateCashText each start themselves again by name when
		// they finish, so these single calls keep them running for the life of the object.
		StartCoroutine("hungerTimer");
		StartCoroutine("startTimer");
		StartCoroutine("hygieneTimer");
		StartCoroutine("initWait");
		StartCoroutine("updateCashText");
	}
	
	/// <summary>
	/// Keeps both work panels active for the first half second, then hides them until startBusking
	/// or startSellingPapers fades one in.
	/// </summary>
	IEnumerator initWait() {
		yield return new WaitForSeconds(0.5f);
		papersGroup.gameObject.SetActive(false);
		buskingGroup.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// On a fresh save the intro waits 22.5 seconds, shows a line and starts the tutorial. Movement
	/// then unlocks 2 seconds later, so at 24.5 seconds on a fresh save and at 2 seconds otherwise.
	/// </summary>
	IEnumerator startTimer() {
		if (GameManager.isFreshSave) {
			yield return new WaitForSeconds(22.5f);
			Vector3 thePosition = new Vector3 (transform.position.x, transform.position.y + 2.5f, transform.position.z - 2);
			MessageBubble theBubble = Instantiate (theMessageBubble, thePosition, Quaternion.identity);
			theBubble.saySomething ("...Now what?");
			TutorialManager.instance.PlayTutorial ();
		}
		yield return new WaitForSeconds (2f);
		canMove = true;
		StartCoroutine ("CheckExitPosition");
	}
	
	/// <summary>
	/// Checks every 5 seconds. The popup needs canShowExit, facingRight and isMoving all true with
	/// x beyond ±1050, and it appears at most once because canShowExit is never set back here.
	/// </summary>
	IEnumerator CheckExitPosition() {
		yield return new WaitForSeconds (5f);
		if (canShowExit && facingRight && isMoving) {
			if (transform.position.x > 1050f || transform.position.x < -1050f) {
				canShowExit = false;
				GameObject theMessage = Instantiate (exitMessage, new Vector3(theTramp.transform.position.x, 1.67f, -4.85f), Quaternion.identity) as GameObject;
				theMessage.GetComponent<PopUpMessage>().thePositionObject = this.gameObject;
			}
		}
		StartCoroutine ("CheckExitPosition");
	}
	
	
	IEnumerator canMoveTimer () {
		yield return new WaitForSeconds (0.2f);
		canMove = true;
	}
	
	/// <summary>
	/// Runs every 45 seconds. The base loss is 10, perk slot 3 lowers it to 8 and being sick adds
	/// 4, so a sick tramp with the perk loses 12. Hunger is floored at 0 and never raised here.
	/// </summary>
	IEnumerator hungerTimer() {
		yield return new WaitForSeconds (45f);
		int theAmount = 10;
		dogHungerCount ++;
		if (dogHungerCount > 1) {
			dogHungerCount = 0;
			dogHunger = Mathf.Max (dogHunger - 10, 0f);
			// Dog hunger falls 10 per 90 seconds, floored at 0. The dog bar stays red below 40 and
			// returns to its start colour otherwise.
			iTween.ScaleTo (dogBar, new Vector3 (startDogHungerScale.x * dogHunger / 100f, startDogHungerScale.y, startDogHungerScale.z), 3);
			if (dogHunger < 40f) {
				dogBar.GetComponent<Image>().color = Color.red;
			}
			else {
				dogBar.GetComponent<Image>().color = startDogHungerColor;
			}
		}
		if (GameManager.theGameManager.perkCollection[3]) {
			theAmount -= 2;
		}
		if (isSick) {
			theAmount += 4;
		}
		hunger -= theAmount;
		if (hunger < 0f) {
			hunger = 0f;
		}
		iTween.ScaleTo (hungerBar, new Vector3 (startHungerScale.x * hunger / 100f, startHungerScale.y, startHungerScale.z), 3);
		// Each tick flashes the bar red and then lets fadeHungerColour ease it back to its start
		// colour.
		hungerBar.GetComponent<Image>().color = new Color (1f, 0.1f, 0.1f, hungerBar.GetComponent<Image>().color.a);
		StopCoroutine(fadeHungerColour(startHungerColor));
		StartCoroutine(fadeHungerColour(startHungerColor));
		// Below 40 hunger, every tick also costs 2 happiness, down to 0.
		if (hunger < 40) {
			happiness = Mathf.Max (happiness - 2, 0f);
			iTween.ScaleTo (happinessBar, new Vector3 (startHappinessScale.x * happiness / 100f, startHappinessScale.y, startHappinessScale.z), 3);
			happinessBar.GetComponent<Image>().color = new Color (1f, 0.1f, 0.1f, happinessBar.GetComponent<Image>().color.a);
			StopCoroutine(fadeHappinessColour(startHungerColor));
			StartCoroutine(fadeHappinessColour(startHungerColor));
		}
		StartCoroutine ("hungerTimer");
	}
	
	/// <summary>
	/// Runs every 90 seconds. Hygiene only falls, by 10, while hasDeoderant is false, yet the bar
	/// is rescaled and flashed red on every tick. Below 20 hygiene each tick also costs 2
	/// happiness.
	/// </summary>
	IEnumerator hygieneTimer() {
		yield return new WaitForSeconds (90f);
		if (!hasDeoderant) {
			hygiene -= 10;
		}
		if (hygiene < 0f) {
			hygiene = 0f;
		}
		iTween.ScaleTo (hygieneBar, new Vector3 (StartHygieneScale.x * hygiene / 100f, StartHygieneScale.y, StartHygieneScale.z), 3);
		hygieneBar.GetComponent<Image>().color = new Color (1f, 0.1f, 0.1f, hygieneBar.GetComponent<Image>().color.a);
		// Every bar's fade targets the hunger bar's start colour, not its own.
		StopCoroutine(fadeHygieneColour(startHungerColor));
		StartCoroutine(fadeHygieneColour(startHungerColor));
		if (hygiene < 20) {
			happiness = Mathf.Max (happiness - 2, 0f);
			iTween.ScaleTo (happinessBar, new Vector3 (startHappinessScale.x * happiness / 100f, startHappinessScale.y, startHappinessScale.z), 3);
			happinessBar.GetComponent<Image>().color = new Color (1f, 0.1f, 0.1f, happinessBar.GetComponent<Image>().color.a);
			StopCoroutine(fadeHappinessColour(startHungerColor));
			StartCoroutine(fadeHappinessColour(startHungerColor));
		}
		StartCoroutine ("hygieneTimer");
	}
	
	/// <summary>
	/// Perk slot 0 softens losses of 2 or more by one, so −5 becomes −4 while −1 stays −1. Perk
	/// slot 1 adds one to any gain. The result is clamped to 0–100.
	/// </summary>
	public void changeHappiness(int x) {
		if ((GameManager.theGameManager.perkCollection[0]) && x < -1) {
			x += 1;
		}
		if ((GameManager.theGameManager.perkCollection[1]) && x > 0) {
			x += 1;
		}
		happiness += x;
		if (happiness > 100) {
			happiness = 100;
		}
		if (happiness < 0f) {
			happiness = 0f;
		}
		// Stopping the running tween first keeps an older scale animation from fighting the new
		// target.
		iTween.Stop (happinessBar);
		iTween.ScaleTo (happinessBar, new Vector3 (startHappinessScale.x * happiness / 100f, startHappinessScale.y, startHappinessScale.z), 3);
		// The colour follows the adjusted x, so a change of 0 flashes red.
		if (x > 0) {
			happinessBar.GetComponent<Image>().color = new Color (0.1f, 1f, 0.1f, happinessBar.GetComponent<Image>().color.a);
		}
		else {
			happinessBar.GetComponent<Image>().color = new Color (1f, 0.1f, 0.1f, happinessBar.GetComponent<Image>().color.a);
		}
		StopCoroutine(fadeHappinessColour(startHungerColor));
		StartCoroutine(fadeHappinessColour(startHungerColor));
	}
	
	/// <summary>
	/// Perk slot 22 adds 5 to gains, so a note hit is worth 4, or 9 with the perk. Without it, 26
	/// hits are needed to pass 100, since 25 × 4 is exactly 100.
	/// </summary>
	public void changebusking(int x) {
		if (GameManager.theGameManager.perkCollection [22] && x > 0) {
			x += 5;
		}
		buskingScore += x;
		// Any overflow is dropped and the score restarts at 0. The multiplier rises before the
		// payout, so the first fill already pays double: 0.1–0.2 × 2 gives $0.20–$0.40.
		if (buskingScore > 100) {
			buskingScore = 0;
			buskingMultiplier += 1;
			if (buskingMultiplier > 4) {
				buskingMultiplier = 4;
			}
			float theAmount = Random.Range (0.1f, 0.2f);
			if (GameManager.theGameManager.perkCollection[21]) {
				theAmount += Random.Range (0.025f, 0.075f);
			}
			giveCash (theAmount * buskingMultiplier);
			Person.buskingComplete = true;
		}
		// A miss passes −100, so this clamp empties the bar.
		if (buskingScore < 0f) {
			buskingScore = 0;
		}
		iTween.Stop(buskingBar);
		iTween.ScaleTo (buskingBar, new Vector3 (startBuskingScale.x * buskingScore / 100f, startBuskingScale.y, startBuskingScale.z), 3);
		if (x > 0) {
			buskingBar.GetComponent<Image>().color = new Color (0.1f, 1f, 0.1f, buskingBar.GetComponent<Image>().color.a);
		}
		else {
			buskingBar.GetComponent<Image>().color = new Color (1f, 0.1f, 0.1f, buskingBar.GetComponent<Image>().color.a);
		}
		buskingMultiText.text = "Multiplier: X" + buskingMultiplier;
	}
	
	/// <summary>
	/// Gains get +8 in the shelter with perk slot 10 and +3 from trash with perk slot 15. The total
	/// is clamped to 0–100 and eatClip plays on each call.
	/// </summary>
	public void changeHunger(int x) {
		if (isInShelter && GameManager.theGameManager.perkCollection[10] && x > 0) {
			x += 8;
		}
		if (eatingTrash && GameManager.theGameManager.perkCollection[15] && x > 0) {
			x += 3;
		}
		hunger += x;
		if (hunger > 100) {
			hunger = 100;
		}
		if (hunger < 0f) {
			hunger = 0f;
		}
		iTween.Stop (hungerBar);
		iTween.ScaleTo (hungerBar, new Vector3 (startHungerScale.x * hunger / 100f, startHungerScale.y, startHungerScale.z), 3);
		if (x > 0) {
			hungerBar.GetComponent<Image>().color = new Color (0.1f, 1f, 0.1f, hungerBar.GetComponent<Image>().color.a);
		}
		else {
			hungerBar.GetComponent<Image>().color = new Color (1f, 0.1f, 0.1f, hungerBar.GetComponent<Image>().color.a);
		}
		// Clearing the flag here makes the trash bonus apply to a single call.
		eatingTrash = false;
		GetComponent<AudioSource>().PlayOneShot (eatClip);
		StopCoroutine(fadeHungerColour(startHungerColor));
		StartCoroutine(fadeHungerColour(startHungerColor));
	}
	
	/// <summary>
	/// Clamped to 0–100, so wash passing 100 always ends at full hygiene.
	/// </summary>
	public void changeHygiene(int x) {
		hygiene += x;
		if (hygiene > 100) {
			hygiene = 100;
		}
		if (hygiene < 0f) {
			hygiene = 0f;
		}
		iTween.Stop (hygieneBar);
		iTween.ScaleTo (hygieneBar, new Vector3 (StartHygieneScale.x * hygiene / 100f, StartHygieneScale.y, StartHygieneScale.z), 3);
		if (x > 0) {
			hygieneBar.GetComponent<Image>().color = new Color (0.1f, 1f, 0.1f, hygieneBar.GetComponent<Image>().color.a);
		}
		else {
			hygieneBar.GetComponent<Image>().color = new Color (1f, 0.1f, 0.1f, hygieneBar.GetComponent<Image>().color.a);
		}
		StopCoroutine(fadeHygieneColour(startHungerColor));
		StartCoroutine(fadeHygieneColour(startHungerColor));
	}
	
	/// <summary>
	/// The ±2 x scale encodes facing, and y is snapped to the ground height that Update also uses
	/// at 7:00.
	/// </summary>
	public void updateScale() {
		if (facingRight) {
			transform.localScale = new Vector3 (2, 2, 1);
		}
		else {
			transform.localScale = new Vector3 (-2, 2, 1);
		}
		transform.position = new Vector3 (transform.position.x, -1.04f, transform.position.z);
	}
	
	/// <summary>
	/// Polls every 0.3 seconds so changes to the static balance show up. F2 formats 5 as "$ 5.00".
	/// </summary>
	IEnumerator updateCashText() {
		yield return new WaitForSeconds(0.3f);
		cashText.text = "$ " + cashAmount.ToString ("F2");
		StartCoroutine ("updateCashText");
	}
	
	void Update () {
		
		// After hour 20 this runs once, because the state check fails once sleep is set. It also
		// closes paper selling and resets the daily paper count.
		if ((TimeManager.hours > 20) && (theAnimator.currentState != TheAnimator.animStates.STATE_SLEEP)) {
			theAnimator.currentState = TheAnimator.animStates.STATE_SLEEP;
			stopSellingPapers ();
			dailyIssueCount = 0;
		}
		// This test stays true for every frame of that game minute, so the wake-up steps below run
		// repeatedly, not just once.
		if (TimeManager.hours == 7 && TimeManager.minutes == 0) {
			if (facingRight) {
				transform.localScale = new Vector3 (2, 2, 1);
			} else {
				transform.localScale = new Vector3 (-2, 2, 1);
			}
			if (isOnBench) {
				this.gameObject.transform.position = previousBenchPosition;
				isOnBench = false;
			} else {
				transform.position = new Vector3 (transform.position.x, -1.04f, transform.position.z);
			}
			if (ShelterMenu.isShowing) {
				GameObject.FindGameObjectWithTag ("SHELTERMENU").GetComponentInChildren<ShelterMenu> ().StartCoroutine ("nightWait");
			}
		}
		
		// Hours 21 through 6, any open menu, busking or a locked tramp all skip input. A walk
		// animation is dropped to idle so the tramp does not walk in place.
		if (TimeManager.hours > 20 || TimeManager.hours < 7 || BuildingMenu.isShowing || ClinicMenu.isShowing || ShelterMenu.isShowing || JobsMenu.isShowing || PauseMenu.isShowing || isBusking || !theTramp.canMove) {
			if (theAnimator.currentState == TheAnimator.animStates.STATE_WALK) {
				theAnimator.currentState = TheAnimator.animStates.STATE_IDLE;
			}
			return;
		}
		if (!canMove) {
			return;
		}
		updateInput ();
		updateMovement ();
	}
	
	public void startSellingPapers() {
		isSellingPapers = true;
		// Both fades are stopped by name first, so a fade-in and a fade-out never pull at the
		// panel's alpha together.
		StopCoroutine ("fadePapersMenu");
		StopCoroutine ("fadePapersMenuOut");
		StartCoroutine ("fadePapersMenu");
	}
	
	public void stopSellingPapers() {
		isSellingPapers = false;
		StopCoroutine ("fadePapersMenu");
		StopCoroutine ("fadePapersMenuOut");
		StartCoroutine ("fadePapersMenuOut");
	}
	
	/// <summary>
	/// Movement stays locked for the 1.5-second wash animation. Hygiene is restored only after it
	/// ends.
	/// </summary>
	public void wash() {
		canMove = false;
		StartCoroutine("washTimer");
	}
	
	IEnumerator washTimer() {
		theAnimator.switchAnim (TheAnimator.animStates.STATE_WASH);
		yield return new WaitForSeconds (1.5f);
		theAnimator.currentState = TheAnimator.animStates.STATE_IDLE;
		canMove = true;
		changeHygiene (100);
	}

	/// <summary>
	/// Runs after Update has moved the tramp, so the camera tracks this frame's x. It stops
	/// tracking while CamMover.activated is set.
	/// </summary>
	void LateUpdate () {
		if (!CamMover.activated) {
			var cameraPos = new Vector3 (transform.position.x, theCamera.transform.position.y, theCamera.transform.position.z);
			theCamera.transform.position = cameraPos;
		}
		
	}
	
	/// <summary>
	/// Input is ignored during a conversation. The mouse wins over the arrow keys, and Left wins
	/// over Right.
	/// </summary>
	void updateInput () {
		if (Person.talkInitiated) {
			return;
		}
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// A ray that hits nothing leaves the previous target. A hit keeps the tramp's own y
			// and z and takes only the x.
			if (Physics.Raycast(ray, out hit)) {
				moveTarget = new Vector3 (hit.point.x, transform.position.y, transform.position.z);
				isMoving = true;
			}
		} else if (Input.GetKey (KeyCode.LeftArrow)) {
			// Each held frame sets the target one unit ahead, so movement stops soon after the key
			// is released.
			moveTarget = new Vector3 (transform.position.x - 1f, transform.position.y, transform.position.z);
			isMoving = true;
		} else if (Input.GetKey (KeyCode.RightArrow)) {
			moveTarget = new Vector3 (transform.position.x + 1f, transform.position.y, transform.position.z);
			isMoving = true;
		}
	}
	
	/// <summary>
	/// Speed is moveSpeed plus the perk boost plus happiness/100. Perk slot 5 replaces slot 4's
	/// boost rather than adding to it. With moveSpeed 2, slot 4 only and happiness 50, that gives 2
	/// + 0.25 + 0.5 = 2.75 units per second.
	/// </summary>
	void updateMovement() {
		if (TimeManager.hours > 20) {
			theAnimator.currentState = TheAnimator.animStates.STATE_SLEEP;
			return;
		}
		if (isMoving) {
			moveHungerTimer += Time.deltaTime*0.1f;
			if (moveHungerTimer > 1.75f) {
				walkCount ++;
				// AwardPerk is called on every step once the count passes these limits.
				if (walkCount > 25) {
					GameManager.theGameManager.AwardPerk (GameManager.thePerks.EXPLORER);
				}
				if (walkCount > 55) {
					GameManager.theGameManager.AwardPerk (GameManager.thePerks.TRAVELLER);
				}
				changeHunger (-3);
				moveHungerTimer = 0f;
			}
			theAnimator.currentState = TheAnimator.animStates.STATE_WALK;
			// The tramp stops within 0.25 units of the target. Otherwise it steps toward it along
			// x and flips to face the way it moves.
			if (Vector3.Distance (this.gameObject.transform.position, moveTarget) > 0.25f) {
				float theBoost = 0f;
				if (GameManager.theGameManager.perkCollection[4]) {
					theBoost = 0.25f;
				}
				if (GameManager.theGameManager.perkCollection[5]) {
					theBoost = 0.4f;
				}
				if (transform.position.x < moveTarget.x) {
					transform.position = new Vector3 (transform.position.x + Time.deltaTime*(moveSpeed + theBoost + (happiness/100f)), transform.position.y, transform.position.z);
					if (!facingRight) {
						flip();
					}
				} else {
					transform.position = new Vector3 (transform.position.x - Time.deltaTime*(moveSpeed + theBoost + (happiness/100f)), transform.position.y, transform.position.z);
					if (facingRight) {
						flip();
					}
				}
			} else {
				isMoving = false;
				theAnimator.currentState = TheAnimator.animStates.STATE_IDLE;
				// When idle, the tramp turns to face lookTarget if one is set.
				if (lookTarget) {
					if (transform.position.x < lookTarget.transform.position.x && !facingRight) {
						flip();
					} else if (transform.position.x > lookTarget.transform.position.x && facingRight) {
						flip();
					}
				}
			}
		} else {
			theAnimator.currentState = TheAnimator.animStates.STATE_IDLE;
			if (lookTarget) {
				if (transform.position.x < lookTarget.transform.position.x && !facingRight) {
					flip();
				} else if (transform.position.x > lookTarget.transform.position.x && facingRight) {
					flip();
				}
			}
		}
	}
	
	/// <summary>
	/// The line is silently dropped during a conversation, while movement is locked or while
	/// another bubble shows.
	/// </summary>
	public void saySomething(string s) {
		if ((Person.talkInitiated) || (!canMove) || MessageBubble.isShowing) {
			return;
		}
		Vector3 thePosition = new Vector3 (transform.position.x, transform.position.y + 2.5f, transform.position.z - 2);
		MessageBubble theBubble = Instantiate (theMessageBubble, thePosition, Quaternion.identity);
		theBubble.saySomething (s);
	}
	
	public void miscSpeechWait() {
		if ((Person.talkInitiated) || (!canMove) || MessageBubble.isShowing) {
			return;
		}
		Vector3 thePosition = new Vector3 (transform.position.x, transform.position.y + 2.5f, transform.position.z - 2);
		MessageBubble theBubble = Instantiate (theMessageBubble, thePosition, Quaternion.identity);
		// The first roll is 0–10 and up to three rerolls use 0–9, so a repeat is less likely but
		// still possible. Any value without a case, including 0, falls to the cold-weather line.
		int x = Random.Range (0, 11);
		
		if (x == previousSpeech) {
			x = Random.Range (0, 10);
		}
		
		if (x == previousSpeech) {
			x = Random.Range (0, 10);
		}
		
		if (x == previousSpeech) {
			x = Random.Range (0, 10);
		}
		previousSpeech = x;
		string theSpeech;
		switch (x) {
		case 1:
			theSpeech = "I can't believe I'm begging for change...";
			break;
		case 2:
			theSpeech = "How long have I been out here now...";
			break;
		case 3:
			theSpeech = "One day, it will get better. It has to.";
			break;
		case 4:
			theSpeech = "I miss my family...";
			break;
		case 5:
			theSpeech = "...I wonder if anyone would recognise me now.";
			break;
		case 6:
			theSpeech = "If my parents could see me now...";
			break;
		case 7:
			theSpeech = "I miss sleeping in a bed.";
			break;
		case 8:
			theSpeech = "I hate to think what this will be like in winter.";
			break;
		case 9:
			theSpeech = "Everyone just ignores me...";
			break;
		case 10:
			theSpeech = "...Now what?";
			break;
		default:
			theSpeech = "At least it's not too cold.";
			break;
		}
		// These overrides run in order, so later ones win. For x = 6 in rain after 17:00 with
		// hunger 40, the result is the food line.
		if (TimeManager.isRaining) {
			switch (x) {
			case 6:
				theSpeech = "I hope this rain doesn't keep up for too long.";
				break;
			case 7:
				theSpeech = "I'm soaked... it's refreshing I suppose.";
				break;
			case 8:
				theSpeech = "What I'd give for a new coat... Damn weather.";
				break;
			case 9:
				theSpeech = "Ugh... rain again. I hate the rain.";
				break;
			default:
				break;
			}
		}
		if (TimeManager.hours > 17) {
			switch (x) {
			case 3:
				theSpeech = "I should find shelter before it gets dark.";
				break;
			case 4:
				theSpeech = "It's gonna be dark soon...";
				break;
			case 5:
				theSpeech = "I need to find somewhere to sleep.";
				break;
			case 6:
				theSpeech = "I feel tired. I should find somewhere to rest.";
				break;
			default:
				break;
			}
		}
		if (theTramp.hunger < 50f) {
			switch (x) {
			case 3:
				theSpeech = "I'm starving.";
				break;
			case 4:
				theSpeech = "I need to eat soon...";
				break;
			case 5:
				theSpeech = "Time to look for some food.";
				break;
			case 6:
				theSpeech = "I wonder if there's anything to eat around here.";
				break;
			default:
				break;
			}
		}
		if (theTramp.happiness < 50f) {
			switch (x) {
			case 3:
				theSpeech = "There's no point in trying anymore.";
				break;
			case 4:
				theSpeech = "My life is hell.";
				break;
			case 5:
				theSpeech = "Maybe I should just end this...";
				break;
			case 6:
				theSpeech = "I don't want to go on like this....";
				break;
			default:
				break;
			}
		}
		theBubble.saySomething (theSpeech);
	}
	
	/// <summary>
	/// Must be run with StartCoroutine. The dog wags from the start, and after 0.45 seconds the
	/// tramp locks, faces the dog, squats and speaks. After 1.3 more seconds it unlocks and clears
	/// lookTarget.
	/// </summary>
	public IEnumerator helloDog() {
		if ((Person.talkInitiated) || (!canMove) || MessageBubble.isShowing) {
			yield break;
		}
		isMoving = false;
		lookTarget = Dog.theDog.gameObject;
		Dog.theDog.GetComponent<Animator>().SetBool ("wagging", true);
		yield return new WaitForSeconds(0.45f);
		Vector3 thePosition = new Vector3 (transform.position.x, transform.position.y + 2.5f, transform.position.z - 2);
		MessageBubble theBubble = Instantiate (theMessageBubble, thePosition, Quaternion.identity);
		canMove = false;
		if (transform.position.x < lookTarget.transform.position.x && !facingRight) {
			flip();
		} else if (transform.position.x > lookTarget.transform.position.x && facingRight) {
			flip();
		}
		theAnimator.switchAnim (TheAnimator.animStates.STATE_SQUAT);
		// The range gives 0–4, and 0 takes the default line.
		int x = Random.Range (0, 5);
		string theSpeech;
		switch (x) {
		case 1:
			theSpeech = "How's it going buddy?";
			break;
		case 2:
			theSpeech = "Are you hungry boy?";
			break;
		case 3:
			theSpeech = "Who's a good boy?!";
			break;
		case 4:
			theSpeech = "Come on, let's go find some food!";
			break;
		case 5:
			theSpeech = "I don't have any snacks for you...";
			break;
		default:
			theSpeech = "Good boy!";
			break;
		}
		theBubble.saySomething (theSpeech);
		yield return new WaitForSeconds(1.3f);
		Dog.theDog.GetComponent<Animator>().SetBool ("wagging", false);
		lookTarget = null;
		canMove = true;
	}

	/// <summary>
	/// Clicking the tramp's own collider plays a random musing when no bubble is up.
	/// </summary>
	void OnMouseDown () {
		if (!MessageBubble.isShowing) {
			miscSpeechWait ();	
		}
	}

	/// <summary>
	/// Shared unlock for beg and sellPaper, giving 0.2 seconds of lock after each line.
	/// </summary>
	IEnumerator begWait () {
		yield return new WaitForSeconds(0.2f);
		canMove = true;
	}

	public void sellPaper() {
		isMoving = false;
		canMove = false;
		Vector3 thePosition = new Vector3 (transform.position.x, transform.position.y + 2.5f, transform.position.z - 2);
		MessageBubble theBubble = Instantiate (theMessageBubble, thePosition, Quaternion.identity);
		// The roll is 0–6, and both 0 and 6 give the price line.
		int x = Random.Range (0, 7);
		switch (x) {
		case 1:
			theBubble.saySomething ("Daily Issue?");
			break;
		case 2:
			theBubble.saySomething("Would you like to buy today's Daily Issue?");
			break;
		case 3:
			theBubble.saySomething("Daily Issues here!");
			break;
		case 4:
			theBubble.saySomething("Excuse me, would you like to buy one?");
			break;
		case 5:
			theBubble.saySomething("Get your Daily Issue!");
			break;
		default:
			theBubble.saySomething("Just $1.50, would you like one?");
			break;
		}
		StartCoroutine ("begWait");
	}

	public void beg() {
		// While papers are being sold, a beg request becomes a sales pitch.
		if (isSellingPapers) {
			sellPaper ();
			return;
		}
		isMoving = false;
		canMove = false;
		Vector3 thePosition = new Vector3 (transform.position.x, transform.position.y + 2.5f, transform.position.z - 2);
		MessageBubble theBubble = Instantiate (theMessageBubble, thePosition, Quaternion.identity);
		// Picks 1–33, each with its own line, and rerolls up to twice against the previous pick.
		int x = Random.Range (1, 34);
		if (x == previousBegSpeech) {
			x = Random.Range (1, 34);
		}
		if (x == previousBegSpeech) {
			x = Random.Range (1, 34);
		}
		previousBegSpeech = x;
		switch (x) {
		case 1:
			theBubble.saySomething("Please...");
			break;
		case 2:
			theBubble.saySomething("Got  any  spare  change?");
			break;
		case 3:
			theBubble.saySomething("Spare  some  change?");
			break;
		case 4:
			theBubble.saySomething("I  need  help...");
			break;
		case 5:
			theBubble.saySomething("Please, any change?");
			break;
		case 6:
			theBubble.saySomething("Can you give me some change?");
			break;
		case 7:
			theBubble.saySomething("I need some change...");
			break;
		case 8:
			theBubble.saySomething("Hey, got any change?");
			break;
		case 9:
			theBubble.saySomething("I need to buy food...");
			break;
		case 10:
			theBubble.saySomething("Can you help me?");
			break;
		case 11:
			theBubble.saySomething("I need a little change...");
			break;
		case 12:
			theBubble.saySomething("Can you spare anything?");
			break;
		case 13:
			theBubble.saySomething("Hi, got any spare cash?");
			break;
		case 14:
			theBubble.saySomething("I need change...");
			break;
		case 15:
			theBubble.saySomething("Just a little change?");
			break;
		case 16:
			theBubble.saySomething("Will you help me?");
			break;
		case 17:
			theBubble.saySomething("Excuse me...");
			break;
		case 18:
			theBubble.saySomething("Excuse me, got any change?");
			break;
		case 19:
			theBubble.saySomething("Sorry to bother you...");
			break;
		case 20:
			theBubble.saySomething("I could use some help...");
			break;
		case 21:
			theBubble.saySomething("Could you spare any cash?");
			break;
		case 22:
			theBubble.saySomething("I just need a little change...");
			break;
		case 23:
			theBubble.saySomething("Hi, can you help me?");
			break;
		case 24:
			theBubble.saySomething("Hi, I don't suppose...");
			break;
		case 25:
			theBubble.saySomething("Any chance you have change?");
			break;
		case 26:
			theBubble.saySomething("Please, I need help...");
			break;
		case 27:
			theBubble.saySomething("If you could just...");
			break;
		case 28:
			theBubble.saySomething("Any spare change?");
			break;
		case 29:
			theBubble.saySomething("Please, I'm so hungry...");
			break;
		case 30:
			theBubble.saySomething("Please help...");
			break;
		case 31:
			theBubble.saySomething("Could you possibly...?");
			break;
		case 32:
			theBubble.saySomething("Change? I need a little to get by.");
			break;
		case 33:
			theBubble.saySomething("Change?");
			break;
		default:
			theBubble.saySomething("Please...");
			break;
		}
		StartCoroutine ("begWait");
	}
	
	/// <summary>
	/// Assumes the sign of the x scale matches facingRight. updateScale and Update set both to
	/// agree.
	/// </summary>
	void flip() {
		transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		facingRight = !facingRight;
	}
	
	/// <summary>
	/// The balance has no floor. A negative amount flashes the label red, while zero or more
	/// flashes it green and plays cashClip.
	/// </summary>
	public void giveCash (float amount) {
		cashAmount += amount;
		if (amount < 0) {
			cashText.color = Color.red;
			StopCoroutine("fadeTextColour");
			StartCoroutine("fadeTextColour", Color.white);
		}
		else {
			cashText.color = Color.green;
			StopCoroutine("fadeTextColour");
			StartCoroutine("fadeTextColour", Color.white);
			theOtherAudio.PlayOneShot (cashClip);
		}
	}
	
	/// <summary>
	/// Started by name with an argument, so StopCoroutine("fadeTextColour") can cancel the previous
	/// fade. t reaches 1 after 16 seconds, but each step lerps from the current colour, so the text
	/// nears white much sooner.
	/// </summary>
	public IEnumerator fadeTextColour(Color aValue) {
		
		float t = 0f;
		
		while (t < 1f) {
			Color newColor = Color.Lerp(cashText.color, aValue, t);
			cashText.color = newColor;
			yield return null;
			t += Time.deltaTime/16f;
		}
	}
	
	/// <summary>
	/// Holds the flash for 1 second, then eases toward aValue. t reaches 1 after 12 seconds.
	/// </summary>
	public IEnumerator fadeHungerColour(Color aValue) {
		yield return new WaitForSeconds(1f);
		float t = 0f;
		
		while (t < 1f) {
			Color newColor = Color.Lerp(hungerBar.GetComponent<Image>().color, aValue, t);
			hungerBar.GetComponent<Image>().color = newColor;
			yield return null;
			t += Time.deltaTime/12f;
		}
	}
	
	public IEnumerator fadeHappinessColour(Color aValue) {
		yield return new WaitForSeconds(1f);
		float t = 0f;
		
		while (t < 1f) {
			Color newColor = Color.Lerp(happinessBar.GetComponent<Image>().color, aValue, t);
			happinessBar.GetComponent<Image>().color = newColor;
			yield return null;
			t += Time.deltaTime/12f;
		}
	}
	
	public IEnumerator fadeHygieneColour(Color aValue) {
		yield return new WaitForSeconds(1f);
		float t = 0f;
		
		while (t < 1f) {
			Color newColor = Color.Lerp(hygieneBar.GetComponent<Image>().color, aValue, t);
			hygieneBar.GetComponent<Image>().color = newColor;
			yield return null;
			t += Time.deltaTime/12f;
		}
	}
	
	/// <summary>
	/// Each session starts at score 0 and multiplier 1, with movement locked. Update also treats
	/// isBusking as a block.
	/// </summary>
	public void startBusking() {
		isBusking = true;
		buskingMultiplier = 1;
		buskingScore = 0;
		canMove = false;
		StopCoroutine ("fadeBuskingMenuOut");
		StopCoroutine ("fadeBuskingMenu");
		StartCoroutine ("fadeBuskingMenu");
		StartCoroutine ("addNote");
		theAnimator.switchAnim (TheAnimator.animStates.STATE_GUITAR);
	}
	
	public void stopBusking() {
		isBusking = false;
		buskingMultiplier = 1;
		buskingScore = 0;
		canMove = true;
		theAudio.pitch = 1f;
		// Every MusicNote in the scene is told to stop, not only those spawned by this tramp.
		MusicNote[] notes = FindObjectsOfType(typeof(MusicNote)) as MusicNote[];
		for (int i = 0; i < notes.Length; i++) {
			notes[i].stop();
		}
		StopCoroutine ("fadeBuskingMenu");
		StopCoroutine ("fadeBuskingMenuOut");
		StartCoroutine ("fadeBuskingMenuOut");
		StopCoroutine ("addNote");
	}
	
	/// <summary>
	/// Waits the delay picked last time, then picks the next one. A multiplier of 1 gives 0.4–0.9
	/// seconds and 4 gives 0.15–0.5 seconds. Each note spawns within ±1.5 of the tramp's x, 1.25
	/// above it.
	/// </summary>
	IEnumerator addNote() {
		yield return new WaitForSeconds(timeTillNextNote);
		switch (buskingMultiplier) {
		case 2:
			timeTillNextNote = Random.Range (0.3f, 0.8f);
			break;
		case 3:
			timeTillNextNote = Random.Range (0.25f, 0.7f);
			break;
		case 4:
			timeTillNextNote = Random.Range (0.15f, 0.5f);
			break;
		default:
			timeTillNextNote = Random.Range (0.4f, 0.9f);
			break;
		}
		Vector3 thePosition = new Vector3 (transform.position.x + Random.Range (-1.5f, 1.5f), transform.position.y + 1.25f, transform.position.z);
		Instantiate (theNote, thePosition, Quaternion.identity);
		// The chain ends on its own once isBusking is false, in addition to stopBusking stopping
		// it by name.
		if (isBusking) {
			StartCoroutine ("addNote");
		}
	}
	
	/// <summary>
	/// Pitch steps 1 → 1.2 → 1.4, then to 1 or 0.8 at even odds. From 0.8 it goes to 1.2 (60%) or
	/// 1.6 (40%), and any other pitch restarts at 1.
	/// </summary>
	public void NoteHit() {
		StopCoroutine ("GuitarAnimPlay");
		StartCoroutine ("GuitarAnimPlay");
		int multiply = Random.Range (0,10);
		if (lastPitch == 1f) {
			theAudio.pitch = 1.2f;
		} else if (lastPitch == 1.2f) {
			theAudio.pitch = 1.4f;
		} else if (lastPitch == 1.4f) {
			if (multiply < 5) {
				theAudio.pitch = 1f;
			} else {
				theAudio.pitch = 0.8f;
			}
		} else if (lastPitch == 0.8f) {
			if (multiply < 6) {
				theAudio.pitch = 1.2f;
			} else {
				theAudio.pitch = 1.6f;
			}
		} else {
			theAudio.pitch = 1f;
		}
		lastPitch = theAudio.pitch;
		theAudio.PlayOneShot (guitarSound);
		changebusking (4);
	}
	
	/// <summary>
	/// Restarted on every hit, so a quick next hit extends the strum pose.
	/// </summary>
	IEnumerator GuitarAnimPlay() {
		theAnimator.switchAnim (TheAnimator.animStates.STATE_GUITAR_PLAY);
		yield return new WaitForSeconds(0.45f);
		theAnimator.switchAnim (TheAnimator.animStates.STATE_GUITAR);
	}
	
	/// <summary>
	/// The multiplier drops to 1 and the score empties. The sour pitch is 2.45 with 20% odds, 0.52
	/// with 30% and 0.66 with 50%, and lastPitch is left alone so the next hit continues the cycle.
	/// </summary>
	public void noteMissed() {
		buskingMultiplier = 1;
		changebusking (-100);
		int theNumber = Random.Range (0,10);
		if (theNumber < 2) {
			theAudio.pitch = 2.45f;
		} else if (theNumber < 5) {
			theAudio.pitch = 0.52f;
		} else {
			theAudio.pitch = 0.66f;
		}
		theAudio.PlayOneShot (guitarSound);
	}
	
	/// <summary>
	/// The panel is activated before it fades in. Each step lerps from the current alpha, and t
	/// reaches 1 after 2 seconds.
	/// </summary>
	public IEnumerator fadeBuskingMenu() {
		buskingGroup.gameObject.SetActive (true);
		float t = 0f;
		while (t < 1f) {
			buskingGroup.alpha = Mathf.Lerp(buskingGroup.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime/(float)2;
		}
	}
	
	/// <summary>
	/// The panel is deactivated only after the fade-out ends. A stop by name partway leaves it
	/// active at a partial alpha.
	/// </summary>
	public IEnumerator fadeBuskingMenuOut() {
		float t = 0f;
		while (t < 1f) {
			buskingGroup.alpha = Mathf.Lerp(buskingGroup.alpha, 0f, t);
			yield return null;
			t += Time.deltaTime/(float)2;
		}
		buskingGroup.gameObject.SetActive (false);
	}
	
	public IEnumerator fadePapersMenu() {
		papersGroup.gameObject.SetActive (true);
		float t = 0f;
		while (t < 1f) {
			papersGroup.alpha = Mathf.Lerp(papersGroup.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime/(float)2;
		}
	}
	
	public IEnumerator fadePapersMenuOut() {
		float t = 0f;
		while (t < 1f) {
			papersGroup.alpha = Mathf.Lerp(papersGroup.alpha, 0f, t);
			yield return null;
			t += Time.deltaTime/(float)2;
		}
		papersGroup.gameObject.SetActive (false);
	}
}
