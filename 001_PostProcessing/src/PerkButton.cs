/*
 * Shows one perk slot in a perk menu, with the inspector-set thePerk choosing which perk. Half a
 * second after Start, setupPerks picks the perk's description and then waits in further
 * half-second steps until GameManager.theGameManager exists. It then reads that perk's flag from
 * perkCollection. If the flag is set, it swaps in the matching sprite, enables the button and
 * marks the perk unlocked; otherwise it hides the image, shows a question mark and disables the
 * button. updateInfo and ResetText then switch descriptionText between this perk's description and
 * the generic prompt, and updateInfo only does so for an unlocked perk.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PerkButton : MonoBehaviour {

	public Text descriptionText, questionMarkText;
	public Image buttonImage;
	public Sprite lockedImage;
	public Sprite[] unlockedImages;

	/// <summary>
	/// Filled by setupPerks as the perk name, a newline, then its effect; updateInfo copies it to
	/// descriptionText only once unlocked is true.
	/// </summary>
	private string theDescriptionText;
	/// <summary>
	/// Only ever set to true in setupPerks and never cleared here, so a later setupPerks call keeps
	/// an unlocked perk unlocked.
	/// </summary>
	private bool unlocked;
	
	/// <summary>
	/// Declaration order matters, because each member's position (DOG 0 through HOME 23) is the
	/// index setupPerks uses into perkCollection and unlockedImages; inserting or reordering
	/// members changes which flag and sprite each perk reads.
	/// </summary>
	public enum perkType{DOG, LOVE, STREETSAVVY, SURVIVOR, EXPLORER, TRAVELLER, WORKETHICS, EMPLOYEE, EXPERIENCED, PRO, SHELTERED, SHELTER_REG, BEGGAR, M_BEGGAR, STRONG_STOMACH, FORAGER, HEALTHY, CIG_ADDICT, ALC_ADDICT, CHARISMA, CHARM, AMATEUR, PERFORMER, HOME};
	
	public perkType thePerk;
	
	private void Start () {
	
		// The coroutine is started by its string name, so renaming init breaks this call and the
		// retry in setupPerks without any compile error.
		StartCoroutine("init");
	
	}
	
	private IEnumerator init(){
		
		// This delay comes before the first lookup, and also between retries while the game
		// manager is not there yet.
		yield return new WaitForSeconds(0.5f);
		
		setupPerks();
		
	}
	
	
	public void setupPerks(){
		
		switch (thePerk)
		{
			case perkType.DOG:
				theDescriptionText = "DOG\nIncreased begging success rate, happiness decays slower";
			break;
			
			case perkType.LOVE:
				theDescriptionText = "LOVE\nIncreased cash from begging, Happiness recovers faster";
			break;
			
			case perkType.STREETSAVVY:
				theDescriptionText = "STREET SAVVY\nIncreased begging success rate";
			break;
			
			case perkType.SURVIVOR:
				theDescriptionText = "SURVIVOR\nIncreased begging success rate. Hunger decays slower";
			break;
			
			case perkType.EXPLORER:
				theDescriptionText = "EXPLORER\nIncreased walk speed";
			break;
			
			case perkType.TRAVELLER:
				theDescriptionText = "TRAVELLER\nHighly increased walk speed";
			break;
			
			case perkType.WORKETHICS:
				theDescriptionText = "WORK ETHICS\nMore cash earned from jobs";
			break;
			
			case perkType.EMPLOYEE:
				theDescriptionText = "EMPLOYEE\nCan miss a day of work without getting fired";
			break;
			
			case perkType.EXPERIENCED:
				theDescriptionText = "EXPERIENCED\nIncreased Job application success rate";
			break;
			
			case perkType.PRO:
				theDescriptionText = "PRO\nApplications for low-wage jobs are always successful.";
			break;
			
			case perkType.SHELTERED:
				theDescriptionText = "SHELTERED\nIncreased hunger recovery in shelters";
			break;
			
			case perkType.SHELTER_REG:
				theDescriptionText = "SHELTER REGULAR\nNo curfew for shelters";
			break;
			
			case perkType.BEGGAR:
				theDescriptionText = "BEGGAR\nIncreased begging success rate";
			break;
			
			case perkType.M_BEGGAR:
				theDescriptionText = "MASTER BEGGAR\nReduced chance of people becoming angry or irritated";
			break;
			
			case perkType.STRONG_STOMACH:
				theDescriptionText = "STRONG STOMACH\nReduced chance of illness from food found in trash";
			break;
			
			case perkType.FORAGER:
				theDescriptionText = "FORAGER\nFood found in trash restores more hunger";
			break;
			
			case perkType.HEALTHY:
				theDescriptionText = "HEALTHY\nIllnesses are cured after 2 days instead of 3";
			break;
			
			case perkType.CIG_ADDICT:
				theDescriptionText = "SMOKING ADDICTION\nHappiness decays unless you've smoked today";
			break;
			
			case perkType.ALC_ADDICT:
				theDescriptionText = "ALCOHOL ADDICTION\nHappiness decays unless you've been drinking today";
			break;
			
			case perkType.CHARISMA:
				theDescriptionText = "CHARISMA\nLow Hygiene has less effect on begging success";
			break;
			
			case perkType.CHARM:
				theDescriptionText = "CHARM\nLow Hygiene has less effect on job application success";
			break;
			
			case perkType.AMATEUR:
				theDescriptionText = "AMATEUR\nMore cash earned from busking";
			break;
			
			case perkType.PERFORMER:
				theDescriptionText = "PERFORMER\nBusking gives cash faster";
			break;
			
			case perkType.HOME:
				theDescriptionText = "HOME\nHygiene and thirst no longer decay. Recover some happiness each day";
			break;
		}
		
		// Unity's bool check treats a missing or destroyed manager as false. In that case the
		// coroutine waits another 0.5 s and calls setupPerks again, rerunning the description
		// switch, and this repeats until the manager appears.
		if(!GameManager.theGameManager){
			StartCoroutine("init");
			return;
		}
		
		// Each case tests perkCollection at its enum index and uses the sprite at the same index;
		// for example, CHARISMA reads perkCollection[19] and shows unlockedImages[19]. Both arrays
		// therefore need an entry at the perk's index, which is index 23 for HOME.
		switch (thePerk)
		{
			case perkType.DOG:
				if (GameManager.theGameManager.perkCollection[0]){
					buttonImage.sprite = unlockedImages[0];
					unlocked = true;
				}
				
			break;
			
			case perkType.LOVE:
				if (GameManager.theGameManager.perkCollection[1]){
					buttonImage.sprite = unlockedImages[1];
					unlocked = true;
				}
			break;
			
			case perkType.STREETSAVVY:
				if (GameManager.theGameManager.perkCollection[2]){
					buttonImage.sprite = unlockedImages[2];
					unlocked = true;
				}
			break;
			
			case perkType.SURVIVOR:
				if (GameManager.theGameManager.perkCollection[3]){
					buttonImage.sprite = unlockedImages[3];
					unlocked = true;
				}
			break;
			
			case perkType.EXPLORER:
				if (GameManager.theGameManager.perkCollection[4]){
					buttonImage.sprite = unlockedImages[4];
					unlocked = true;
				}
			break;
			
			case perkType.TRAVELLER:
				if (GameManager.theGameManager.perkCollection[5]){
					buttonImage.sprite = unlockedImages[5];
					unlocked = true;
				}
			break;
			
			case perkType.WORKETHICS:
				if (GameManager.theGameManager.perkCollection[6]){
					buttonImage.sprite = unlockedImages[6];
					unlocked = true;
				}
			break;
			
			case perkType.EMPLOYEE:
				if (GameManager.theGameManager.perkCollection[7]){
					buttonImage.sprite = unlockedImages[7];
					unlocked = true;
				}
			break;
			
			case perkType.EXPERIENCED:
				if (GameManager.theGameManager.perkCollection[8]){
					buttonImage.sprite = unlockedImages[8];
					unlocked = true;
				}
			break;
			
			case perkType.PRO:
				if (GameManager.theGameManager.perkCollection[9]){
					buttonImage.sprite = unlockedImages[9];
					unlocked = true;
				}
			break;
			
			case perkType.SHELTERED:
				if (GameManager.theGameManager.perkCollection[10]){
					buttonImage.sprite = unlockedImages[10];
					unlocked = true;
				}
			break;
			
			case perkType.SHELTER_REG:
				if (GameManager.theGameManager.perkCollection[11]){
					buttonImage.sprite = unlockedImages[11];
					unlocked = true;
				}
			break;
			
			case perkType.BEGGAR:
				if (GameManager.theGameManager.perkCollection[12]){
					buttonImage.sprite = unlockedImages[12];
					unlocked = true;
				}
			break;
			
			case perkType.M_BEGGAR:
				if (GameManager.theGameManager.perkCollection[13]){
					buttonImage.sprite = unlockedImages[13];
					unlocked = true;
				}
			break;
			
			
			case perkType.STRONG_STOMACH:
				if (GameManager.theGameManager.perkCollection[14]){
					buttonImage.sprite = unlockedImages[14];
					unlocked = true;
				}
			break;
			
			case perkType.FORAGER:
				if (GameManager.theGameManager.perkCollection[15]){
					buttonImage.sprite = unlockedImages[15];
					unlocked = true;
				}
			break;
			
			case perkType.HEALTHY:
				if (GameManager.theGameManager.perkCollection[16]){
					buttonImage.sprite = unlockedImages[16];
					unlocked = true;
				}
			break;
			
			case perkType.CIG_ADDICT:
				if (GameManager.theGameManager.perkCollection[17]){
					buttonImage.sprite = unlockedImages[17];
					unlocked = true;
				}
			break;
			
			case perkType.ALC_ADDICT:
				if (GameManager.theGameManager.perkCollection[18]){
					buttonImage.sprite = unlockedImages[18];
					unlocked = true;
				}
			break;
			
			case perkType.CHARISMA:
				if (GameManager.theGameManager.perkCollection[19]){
					buttonImage.sprite = unlockedImages[19];
					unlocked = true;
				}
			break;
			
			case perkType.CHARM:
				if (GameManager.theGameManager.perkCollection[20]){
					buttonImage.sprite = unlockedImages[20];
					unlocked = true;
				}
			break;
			
			case perkType.AMATEUR:
				if (GameManager.theGameManager.perkCollection[21]){
					buttonImage.sprite = unlockedImages[21];
					unlocked = true;
				}
			break;
			
			case perkType.PERFORMER:
				if (GameManager.theGameManager.perkCollection[22]){
					buttonImage.sprite = unlockedImages[22];
					unlocked = true;
				}
			break;
			
			case perkType.HOME:
				if (GameManager.theGameManager.perkCollection[23]){
					buttonImage.sprite = unlockedImages[23];
					unlocked = true;
				}
			break;
		}
		
		// When locked, the image is hidden rather than swapped to another sprite, the "?" stands
		// in for it and the Button stops being interactable; descriptionText is left as it was.
		// GetComponent<Button> expects a Button on this same GameObject.
		if(!unlocked){
			buttonImage.enabled = false;
			
			questionMarkText.text = "?";
			
			GetComponent<Button>().interactable = false;
		}else{
			// When unlocked, this resets the prompt, shows the unlocked sprite and clears the "?".
			descriptionText.text = "Hover over a perk for a description";
			
			buttonImage.enabled = true;
			
			GetComponent<Button>().interactable = true;
			
			questionMarkText.text = string.Empty;
		}
		
	}
	
	/// <summary>
	/// Nothing is written for a locked perk, so descriptionText keeps whatever it last showed.
	/// </summary>
	public void updateInfo(){
		if(unlocked){
			descriptionText.text = theDescriptionText;
		}
	}
	
	/// <summary>
	/// Writes the same prompt that setupPerks writes for unlocked buttons, whether or not this perk
	/// is unlocked.
	/// </summary>
	public void ResetText(){
		
		descriptionText.text = "Hover over a perk for a description";
		
	}
	

}
