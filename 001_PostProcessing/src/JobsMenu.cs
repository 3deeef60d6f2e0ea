/*
 * Drives a job board panel. Half a second after start it rolls a random job and a success chance
 * from the tramp's hygiene, happiness, perks, sickness and new clothes, then sets text and buttons
 * from the static application and job flags. Applying with no job records the current day and
 * locks the board; reopening on a later day plays a timed reveal that either grants the job
 * (counting successes toward perks) or rolls a new offer. With a job held, the same button buys
 * papers or just clicks. Opening slides the panel in; leaving slides it out, fades the parent
 * canvas and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class JobsMenu : MonoBehaviour {
	public RectTransform thePanel;
	public Image theBackgroundRenderer;
	public AudioClip buttonClip;
	public AudioClip badClip;
	/// <summary>
	/// Static, so it is shared by every instance; only the first enable ever sets it.
	/// </summary>
	static bool firstShown = false;

	public static bool isShowing = false;
	public GameObject applyButton;
	public GameObject quitButton;
	public Text jobTitleText;
	public Text theDescriptionText;
	public static bool applicationInProgress = false;
	public static bool jobQuit = false;
	public static bool applicationSuccess = false;
	/// <summary>
	/// The reveal needs a strictly later day. For example, applying on day 3 and reopening on day 3
	/// shows the "in progress" text; reopening on day 4 starts apply.
	/// </summary>
	private int applicationDay = 0;
	private AudioSource theAudio;
	public Camera theTreeCam;

	/// <summary>
	/// The starting 80 only lasts until setupJob overwrites it.
	/// </summary>
	private int jobSuccessChance = 80;
	private jobTypes currentJob;

	bool flip = true;

	enum jobTypes{BIG_ISSUE, CONSTRUCTION,  CAFE}
	// Use this for initialization
	void Start () {
		theAudio = GetComponent<AudioSource>();
		StartCoroutine("initWait");
	}
	/// <summary>
	/// setupJob reads Tramp.theTramp and GameManager.theGameManager, so the first roll waits half a
	/// second after Start instead of running in it.
	/// </summary>
	IEnumerator initWait(){
		yield return new WaitForSeconds(0.5f);
		setupJob();
	}
	// Update is called once per frame
	void Update () {
	}

	void OnEnable(){
		// The first enable, and any enable in the first three seconds of a level, only sets
		// firstShown and returns, so no slide-in, reveal or text refresh happens then.
		if(Time.timeSinceLevelLoad < 3f || !firstShown){
			firstShown = true;
			return;
		}

		theBackgroundRenderer.GetComponent<Animator>().speed = 1f;
		isShowing = true;
		// Cancels a slide-out and fade still running from leaveButton, or a pending reveal, so
		// they cannot fight the slide-in.
		StopAllCoroutines ();
		StartCoroutine("movePanels");
		if(applicationInProgress && GameManager.theGameManager.dayCount > applicationDay){
			StartCoroutine("apply");
		}else{
			updateText();
		}
	}

	void OnDisable(){
		theBackgroundRenderer.GetComponent<Animator>().speed = 0f;
		isShowing = false;
	}
	public void QuitButtonPressed(){
		applicationInProgress = false;
		jobQuit = true;
		Tramp.hasJob = false;
		leaveButton();
	}
	public void leaveButton(){
		theAudio.PlayOneShot(buttonClip);
		// Stopping everything cancels movePanels and any apply reveal before the exit slide and
		// fade start.
		StopAllCoroutines();
		StartCoroutine ("movePanelsBack");
		StartCoroutine ("shopFade");
	}
	/// <summary>
	/// With no job, this starts an application. With a job, only the paper job charges cash here;
	/// the cafe and construction jobs just play the click.
	/// </summary>
	public void applyButtonPressed(){
		if(!Tramp.hasJob){
			applicationInProgress = true;
			applicationDay = GameManager.theGameManager.dayCount;
			updateText();
			theAudio.PlayOneShot(buttonClip);
		}else{
			switch(currentJob){
				case jobTypes.BIG_ISSUE:
				// Cash of 0.4 is refused with badClip. Cash of exactly 0.5 buys one paper, leaves
				// 0.0 and raises dailyIssueCount by one.
				if(Tramp.cashAmount < 0.5f){
					theAudio.PlayOneShot(badClip);
				}else{
					theAudio.PlayOneShot(buttonClip);
					Tramp.theTramp.giveCash(-0.5f);
					Tramp.dailyIssueCount++;
				}
				break;
				
				case jobTypes.CAFE:
				theAudio.PlayOneShot(buttonClip);
				break;
				
				case jobTypes.CONSTRUCTION:
				theAudio.PlayOneShot(buttonClip);
				break;
			}
		}
	}
	/// <summary>
	/// Shows two seconds of suspense, rolls the result, then holds the result text two seconds
	/// before redrawing.
	/// </summary>
	IEnumerator apply(){
		theDescriptionText.text = "Your application was...";
		yield return new WaitForSeconds(2f);
		// Cleared at the roll, so a board closed during the reveal resolves it when reopened.
		applicationInProgress = false;
		
		// The int overload of Random.Range gives 0 to 99. A chance of 80 succeeds on rolls 0 to
		// 79. A chance at or below 0 never succeeds, and one at 100 or more always does.
		if(Random.Range(0,100) < jobSuccessChance){
			theDescriptionText.text = "Your application was... Successful!";
			// applicationsMade counts only successes. The second success awards EXPERIENCED, and
			// the fifth also awards PRO. Every later success calls AwardPerk again.
			GameManager.theGameManager.applicationsMade ++;
			if(GameManager.theGameManager.applicationsMade > 1){
				GameManager.theGameManager.AwardPerk(GameManager.thePerks.EXPERIENCED);
			}
			
			if(GameManager.theGameManager.applicationsMade > 4){
				GameManager.theGameManager.AwardPerk(GameManager.thePerks.PRO);
			}
			Tramp.hasJob = true;
			yield return new WaitForSeconds(2f);

			updateText();
		}else{
			theDescriptionText.text = "Your application was... Declined. Better luck next time.";
			yield return new WaitForSeconds(2f);
			// A decline rolls a new job and chance; setupJob also redraws the text.
			setupJob();
		}

	}

	/// <summary>
	/// Chooses text in priority order: a pending application, then a held job, then an open offer.
	/// The quit button is shown only while a job is held.
	/// </summary>
	void updateText(){
		if(applicationInProgress){
			applyButton.SetActive(false);
			theDescriptionText.text = "Your last application is in progress. Come back tomorrow.";
		}else if(Tramp.hasJob){
			applyButton.SetActive(true);
			switch(currentJob){
				case jobTypes.BIG_ISSUE:
				jobTitleText.text = "The Daily Issue";
				theDescriptionText.text = "Buy and sell papers to people\n\nSpend $0.5 for each paper, then sell them for $1.50. You must sell all copies by the end of the day.";
				applyButton.GetComponentInChildren<Text>().text = "BUY PAPER $0.5";
				break;
				
				case jobTypes.CAFE:
				jobTitleText.text = "Cafe assistant";
				theDescriptionText.text = "Cleaning dishes and washing tables\n\n$3 per hour";
				applyButton.GetComponentInChildren<Text>().text = "GO TO WORK";
				break;
				
				case jobTypes.CONSTRUCTION:
				jobTitleText.text = "Construction & Labour";
				theDescriptionText.text = "Digging, carrying heavy loads and hard labour\n\n$6 per hour";
				applyButton.GetComponentInChildren<Text>().text = "GO TO WORK";
				break;
			}

		}else{
			applyButton.SetActive(true);
			applyButton.GetComponentInChildren<Text>().text = "APPLY";
			switch(currentJob){
				case jobTypes.BIG_ISSUE:
				jobTitleText.text = "The Daily Issue";
				theDescriptionText.text = "Buy and sell papers to people\n\nSpend $0.5 for each paper, then sell them for $1.50\n\nSuccess chance:" + jobSuccessChance + "%";
				break;
				
				case jobTypes.CAFE:
				jobTitleText.text = "Cafe assistant";
				theDescriptionText.text = "Cleaning dishes and washing tables\n\n$3 per hour\n\nSuccess chance:" + jobSuccessChance + "%";
				break;
				
				case jobTypes.CONSTRUCTION:
				jobTitleText.text = "Construction & Labour";
				theDescriptionText.text = "Digging, carrying heavy loads and hard labour\n\n$6 per hour\n\nSuccess chance:" + jobSuccessChance + "%";
				break;
			}

		}
		if(Tramp.hasJob){
			quitButton.SetActive(true);
		}else{
			quitButton.SetActive(false);
		}
	}
	void setupJob(){
		
		// Rolls 0 to 9: 0 to 3 is the paper job (40%), 4 to 6 is construction (30%), and 7 to 9 is
		// the cafe (30%).
		int role = Random.Range(0,10);
		if(role < 4){
			currentJob = jobTypes.BIG_ISSUE;
		}else if(role < 7){
			currentJob = jobTypes.CONSTRUCTION;
		}else{
			currentJob = jobTypes.CAFE;
		}

		if(GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.SMART]){
			// The int cast truncates. For example, hygiene 60 and happiness 40 give (60+40)*0.2 =
			// 20 without SMART, and (30+5+40)*0.2 = 15 with it.
			jobSuccessChance = (int)((Tramp.theTramp.hygiene * 0.5f + 5 + Tramp.theTramp.happiness) * 0.20f);
		}else{
			jobSuccessChance = (int)((Tramp.theTramp.hygiene + Tramp.theTramp.happiness) * 0.20f);
		}

		// Each experience perk adds 10 whatever job was rolled. Sickness subtracts 10 to 19, and
		// new clothes add 10 to 24, because the upper bound is exclusive.
		if(GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.CAFE_EXPERIENCE]){
			jobSuccessChance += 10;
		}
		if(GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.CONSTRUCTION_EXPERIENCE]){
			jobSuccessChance += 10;
		}
		if(Tramp.theTramp.isSick){
			jobSuccessChance -= Random.Range(10,20);
		}
		if(Tramp.hasNewClothes){
			jobSuccessChance += Random.Range(10,25);
		}

		// Job modifiers come last and nothing clamps the total. For example, a base of 20 for
		// construction ends at -15, which can never succeed.
		switch(currentJob){
			case jobTypes.BIG_ISSUE:
			jobTitleText.text = "The Daily Issue";
			jobSuccessChance += 10;
			break;
			
			case jobTypes.CAFE:
			jobTitleText.text = "Cafe assistant";
			jobSuccessChance -= 20;
			break;
			
			case jobTypes.CONSTRUCTION:
			jobTitleText.text = "Construction & Labour";
			jobSuccessChance -= 35;
			break;
		}
		updateText();
	}

	/// <summary>
	/// Each frame lerps from the current x toward -220 by a fraction t that grows over about four
	/// seconds, so the slide speeds up as it goes. It stops movePanelsBack so the two never drive
	/// the panel at once.
	/// </summary>
	IEnumerator movePanels(){
		StopCoroutine("movePanelsBack");
		float t = 0f;
		while(t < 1f){
			float theX = thePanel.localPosition.x;
			theX = Mathf.Lerp(theX,-220f,t);
			thePanel.localPosition = new Vector3(theX,thePanel.localPosition.y,thePanel.localPosition.z);
			yield return null;
			t += Time.deltaTime / 4f;
		}
	}
	/// <summary>
	/// Mirrors movePanels, heading toward -720 to move the panel off screen.
	/// </summary>
	IEnumerator movePanelsBack(){
		StopCoroutine("movePanels");
		float t = 0f;
		while(t < 1f){
			float theX = thePanel.localPosition.x;
			theX = Mathf.Lerp(theX,-720f,t);
			thePanel.localPosition = new Vector3(theX,thePanel.localPosition.y,thePanel.localPosition.z);
			yield return null;
			t += Time.deltaTime / 4f;
		}
	}
	/// <summary>
	/// Waits 0.25 s, then fades the parent CanvasGroup over about half a second and forces alpha to
	/// 0. After 0.15 s more it rescales the tramp, blocks input and deactivates the parent. That
	/// deactivation fires OnDisable, which freezes the background animator.
	/// </summary>
	IEnumerator shopFade(){
		yield return new WaitForSeconds(0.25f);
		CanvasGroup theCanvas = this.transform.parent.GetComponent<CanvasGroup>();
		float t = 0f;
		while(t < 1f){
			theCanvas.alpha = Mathf.Lerp(theCanvas.alpha,0f,t);		
			yield return null;
			t += Time.deltaTime*2.0f;
		}
		theCanvas.alpha = 0f;
		yield return new WaitForSeconds(0.15f);
		Tramp.theTramp.updateScale();
		isShowing = false;
		theCanvas.interactable = false;
		theCanvas.blocksRaycasts = false;
		this.transform.parent.gameObject.SetActive(false);
	}
}
