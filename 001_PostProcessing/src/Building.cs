/*
 * Dresses a row of buildings with randomly chosen shop, shelter, job, house, clinic and police
 * sprites and turns clicks on them into menu openings. The four menu panels are kept in static
 * fields shared by every Building, found by tag once and hidden at start. theBuildings, theDoors,
 * theColliders and theTypes are parallel arrays matched by index. A hovered or clicked collider is
 * looked up in theColliders, and its entry in theTypes picks the cursor or the menu. A click waits
 * in OpenMenu until the tramp reaches the door, then fades the chosen panel in.
 */
using UnityEngine;
using System.Collections;
using System;

public class Building : MonoBehaviour {

	public enum buildingTypes{SHOP, JOB, SHELTER, CLINIC, HOUSE, POLICE, NOTHING};
	public BoxCollider[] theColliders;
	public buildingTypes[] theTypes;
	public GameObject[] theBuildings;
	public SpriteRenderer[] theDoors;
	public Sprite shopBuilding, shelterBuilding, jobBuilding, policeBuilding, clinicBuilding, houseBuilding, normalBuilding;
	public Sprite shopBuilding2, shelterBuilding2, jobBuilding2, policeBuilding2, clinicBuilding2, houseBuilding2, normalBuilding2;
	public Sprite shopDoor, shelterDoor, jobDoor, policeDoor, clinicDoor, houseDoor, normalDoor;

	public GameObject shoppingMenu, workingMenu, shelterMenu;
	public Texture2D workTexture;
	public Texture2D shopTexture, shelterTexture, clinicTexture;
	static BuildingMenu thePanel;
    static ShelterMenu shelterPanel;
	static CanvasGroup theShop;
    static CanvasGroup theShelter;
	static JobsMenu theJobsMenu;
	static CanvasGroup theJob;
	static ClinicMenu clinicMenu;
	static CanvasGroup theClinic;
	bool shopDone, shelterDone, WorkDone, policeDone, clinicDone, houseDone;
	private int previousType = -1;


	void Start () 
	{
		// Only the first Building to start fills these statics; later ones see them set and reuse
		// the same panels.
		if ( !thePanel ) {
			theShop = GameObject.FindGameObjectWithTag ("SHOPMENU").GetComponent<CanvasGroup> ();
			thePanel = theShop.GetComponentInChildren<BuildingMenu> ();
			// The panel's parent is deactivated here and reactivated by the matching fade
			// coroutine.
			thePanel.transform.parent.gameObject.SetActive (false);
		}
        if ( !shelterPanel ) {

            theShelter = GameObject.FindGameObjectWithTag("SHELTERMENU").GetComponent<CanvasGroup>();
            shelterPanel = theShelter.GetComponentInChildren<ShelterMenu>();
            shelterPanel.transform.parent.gameObject.SetActive(false);
        }

		if ( !theJobsMenu ) {
			theJob = GameObject.FindGameObjectWithTag ("JOBSMENU").GetComponent<CanvasGroup> ();
			theJobsMenu = theJob.GetComponentInChildren<JobsMenu> ();
			theJobsMenu.transform.parent.gameObject.SetActive (false);
		}

		if ( !clinicMenu ) {
			theClinic = GameObject.FindGameObjectWithTag ("CLINICMENU").GetComponent<CanvasGroup> ();
			clinicMenu = theClinic.GetComponentInChildren<ClinicMenu> ();
			clinicMenu.transform.parent.gameObject.SetActive (false);
		}

		generateBuildings ();
	}

	void generateBuildings() {
		// Sized to theBuildings; theDoors and, during hover and click, theColliders are read with
		// the same index, so they need at least as many entries.
		theTypes = new buildingTypes[theBuildings.Length];
		for (int i = 0; i < theBuildings.Length; i++) {
			int r = UnityEngine.Random.Range (0, 100);

			// daha az ayni binadan ortalanmak icin
			if ( r - this.previousType > 10 || r - this.previousType < -10 || this.previousType - r > 10 || this.previousType - r < -10) {
				r = UnityEngine.Random.Range (0, 100);
			}
				

			// r runs 0 to 99. Each type is placed at most once per Building; once used, its band
			// falls through to the next type still free, so r = 20 with a shop already placed
			// gives a shelter. An r of 90 or more, or a band whose later types are all used, gives
			// NOTHING.
			if (r < 10) {
				theTypes [i] = buildingTypes.NOTHING;
                
			} else if (r < 45 && !shopDone) {

				// ShouldFlip on the building chooses the mirrored second sprite set.
				if ( !theBuildings[i].GetComponent<ShouldFlip>().shouldFlip ) {
					theBuildings [i].GetComponent<SpriteRenderer> ().sprite = shopBuilding;
				} else
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = shopBuilding2;
				
				theDoors [i].GetComponent<SpriteRenderer> ().sprite = shopDoor;
				theTypes [i] = buildingTypes.SHOP;
				shopDone = true;
			} else if (r < 55 && !shelterDone) {
				if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip)
                { 
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = shelterBuilding;
					}
                else 
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = shelterBuilding2;
				
				
                theDoors[i].GetComponent<SpriteRenderer>().sprite = shelterDoor;
                theTypes[i] = buildingTypes.SHELTER;
				shelterDone = true;
			} else if (r < 70 && !WorkDone) {

                if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip)
                {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = jobBuilding;
                }
                else
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = jobBuilding2;
				
				theDoors[i].GetComponent<SpriteRenderer>().sprite = jobDoor;
				theTypes[i] = buildingTypes.JOB;
				WorkDone = true;
			} else if (r < 80 && !houseDone) {
				
				if ( !theBuildings[i].GetComponent<ShouldFlip>().shouldFlip ) {
					theBuildings [i].GetComponent<SpriteRenderer> ().sprite = houseBuilding;
				} else {
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = houseBuilding2;
				}
				theDoors [i].GetComponent<SpriteRenderer> ().sprite = houseDoor;
				theTypes [i] = buildingTypes.HOUSE;
				houseDone = true;
			} else if (r < 85 && !clinicDone) {
				if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip)
				{
					theBuildings [i].GetComponent<SpriteRenderer> ().sprite = clinicBuilding;
				}
				else 
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = clinicBuilding2;

				theDoors[i].GetComponent<SpriteRenderer>().sprite = clinicDoor;
				theTypes[i] = buildingTypes.CLINIC;
				clinicDone = true;
			} else if (r < 90 && !policeDone) {
				if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip)
				{
					theBuildings [i].GetComponent<SpriteRenderer> ().sprite = policeBuilding;
				}
				else 
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = policeBuilding2;
				
				
				theDoors[i].GetComponent<SpriteRenderer>().sprite = policeDoor;
				theTypes[i] = buildingTypes.POLICE;
				policeDone = true;
			}else {
				theTypes [i] = buildingTypes.NOTHING;
			}
		}
	}

	void OnMouseEnter() { // targeting

        // Hovering does nothing while any menu or the pause screen is up, while busking, or while
        // the tramp cannot move.
        if (ShelterMenu.isShowing == true || JobsMenu.isShowing == true || ClinicMenu.isShowing == true || BuildingMenu.isShowing == true || PauseMenu.isShowing == true || Tramp.isBusking == true )
        {
            return;
        }

		if ( Tramp.theTramp.canMove == false ) {
			return;
		}

		RaycastHit hit;
		hit = new RaycastHit();
		Ray theRay = Camera.main.ScreenPointToRay (Input.mousePosition);
		buildingTypes theType = buildingTypes.NOTHING;

		if (Physics.Raycast (theRay, out hit)) {
			// If several colliders matched, the last index would win; no match leaves NOTHING.
			for (int i = 0; i < theColliders.Length; i++) {
				if (hit.collider == theColliders [i]) {
					theType = theTypes [i];
				}
			}
		}

		// The cursor hotspot is the texture centre, e.g. 16,16 for a 32-pixel texture; house,
		// police and NOTHING keep the current cursor.
		switch (theType) {
		case buildingTypes.NOTHING:
			break;
		case buildingTypes.SHOP:
			Cursor.SetCursor (shopTexture, new Vector2 (shopTexture.width / 2, shopTexture.height / 2), CursorMode.ForceSoftware);
			break;
		case buildingTypes.JOB:
			Cursor.SetCursor (workTexture, new Vector2 (workTexture.width / 2, workTexture.height / 2), CursorMode.ForceSoftware);
			break;
		case buildingTypes.SHELTER:
			Cursor.SetCursor (shelterTexture, new Vector2 (shelterTexture.width / 2, shelterTexture.height / 2), CursorMode.ForceSoftware);
			break;
		case buildingTypes.CLINIC:
			Cursor.SetCursor (clinicTexture, new Vector2 (clinicTexture.width / 2, clinicTexture.height / 2), CursorMode.ForceSoftware);
			break;
		}

	}

	/// <summary>
	/// Clicks are ignored under the same conditions as hovering.
	/// </summary>
	void OnMouseDown() {

        if (ShelterMenu.isShowing == true || JobsMenu.isShowing == true || ClinicMenu.isShowing == true || BuildingMenu.isShowing == true || PauseMenu.isShowing == true || Tramp.isBusking == true)
        {
            return;
        }
		if ( Tramp.theTramp.canMove == false) { 
			return; // friendLowHappinessMenu nedense bu satirdan once calisiyor ve mouse click kullanilmayan arka plana tiklanildigi zaman
					//binalardan birine gidiyor
		}

		RaycastHit hit;
		hit = new RaycastHit();
		Ray theRay = Camera.main.ScreenPointToRay (Input.mousePosition);
		buildingTypes theType = buildingTypes.NOTHING;

		if (Physics.Raycast (theRay, out hit)) {
			for (int i = 0; i < theColliders.Length; i++) {
				if (hit.collider == theColliders [i]) {
					theType = theTypes [i];
				}
			}
		}

		// The walk target is the collider box's centre on x, with the tramp's own y and z, so
		// OpenMenu's distance test measures only horizontal travel.
		BoxCollider theBoxCollider = hit.collider as BoxCollider;
		float c = hit.collider.gameObject.transform.position.x + theBoxCollider.center.x;
		Vector3 theVect = new Vector3 (c, Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
		StartCoroutine (OpenMenu (theType, theVect));
	}

	IEnumerator OpenMenu(buildingTypes theType, Vector3 thePosition) {
		// Waits until the tramp is within 0.5 units, or ends once his walk is sent elsewhere.
		while (Vector3.Distance (Tramp.theTramp.transform.position, thePosition) > 0.5f) {
			yield return null;
			// Checked after each frame: if the tramp's moveTarget drifts more than 0.5 units from
			// this door in x, the click is abandoned and no menu opens.
			if (Mathf.Abs (Tramp.theTramp.moveTarget.x - thePosition.x) > 0.5f) {
				yield break;
			}
		}
		// Even after arriving, a tramp that can no longer move gets no menu.
		if (Tramp.theTramp.canMove == false) {
			yield break;
		}

		switch (theType) {
		case buildingTypes.NOTHING:	
			break;

		case buildingTypes.SHOP:
			// Stopping by name first means a repeated click restarts the fade instead of running
			// two at once.
			StopCoroutine ("shopFade");
			StartCoroutine ("shopFade");
			break;
		case buildingTypes.SHELTER:
			StopCoroutine ("shelterFade");
			StartCoroutine ("shelterFade");
			break;
		case buildingTypes.JOB:
			StopCoroutine ("jobFade");
			StartCoroutine ("jobFade");
			break;
		case buildingTypes.CLINIC:
			StopCoroutine ("clinicFade");
			StartCoroutine ("clinicFade");
			break;
		}
	}

	void OnMouseExit() {

		// Restores the system cursor after any of the hover cursors above.
		Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
	}

	IEnumerator shopFade() {
		// Opens after a 0.25 s pause. Alpha is lerped from its current value while t rises by 3 ×
		// deltaTime, so the fade eases out over about a third of a second and is then snapped to
		// exactly 1.
		yield return new WaitForSeconds (0.25f);
		thePanel.transform.parent.gameObject.SetActive (true);
		float t = 0;
		while (t < 1) {
			theShop.alpha = Mathf.Lerp (theShop.alpha, 1, t);
			yield return null;
			t += Time.deltaTime * 3; 
		}
		theShop.alpha = 1;
		// Input stays blocked for 0.75 s more, so the panel takes clicks about 1.33 s after
		// arrival.
		yield return new WaitForSeconds (0.75f);
		theShop.interactable = true;
		theShop.blocksRaycasts = true;
	}

    IEnumerator shelterFade()
    {
        yield return new WaitForSeconds(0.25f);
        // Same timing as shopFade, for the shelter panel.
        shelterPanel.transform.parent.gameObject.SetActive(true);
        float t = 0;
        while (t < 1)
        {
            theShelter.alpha = Mathf.Lerp(theShelter.alpha, 1, t);
            yield return null;
            t += Time.deltaTime * 3;
        }
        theShelter.alpha = 1;
        yield return new WaitForSeconds(0.75f);
        theShelter.interactable = true;
        theShelter.blocksRaycasts = true;
    }

	IEnumerator clinicFade() {
		yield return new WaitForSeconds (0.25f);
		// Same timing as shopFade, for the clinic panel.
		clinicMenu.transform.parent.gameObject.SetActive (true);
		float t = 0;
		while (t < 1) {
			theClinic.alpha = Mathf.Lerp (theClinic.alpha, 1, t);
			yield return null;
			t += Time.deltaTime * 3; 
		}
		theClinic.alpha = 1;
		yield return new WaitForSeconds (0.75f);
		theClinic.interactable = true;
		theClinic.blocksRaycasts = true;
	}

	IEnumerator jobFade() {
		yield return new WaitForSeconds (0.25f);
		// Same timing as shopFade, for the jobs panel.
		theJobsMenu.transform.parent.gameObject.SetActive (true);
		float t = 0;
		while (t < 1) {
			theJob.alpha = Mathf.Lerp (theJob.alpha, 1, t);
			yield return null;
			t += Time.deltaTime * 3; 
		}
		theJob.alpha = 1;
		yield return new WaitForSeconds (0.75f);
		theJob.interactable = true;
		theJob.blocksRaycasts = true;
	}
}
