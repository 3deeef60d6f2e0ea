/*
 * Runs one inventory slot button. setupPerks reads the item's ownership values on Tramp and either
 * shows the item's sprite and enables the button, or hides the image behind a "?" and disables it.
 * The hover handlers switch a shared description label between the item's text and a default
 * prompt. The click handlers call PauseMenu's leaveButton before starting busking or paper selling
 * on the tramp.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryButton : MonoBehaviour {
    public enum ItemType { GUITAR, SLEEPING_BAG, PAPERS }

	public Text descriptionText;
	public Text questionMarkText;
	public Image buttonImage;
	public Sprite lockedImage;
	public Sprite[] unlockedImages;
    private string theDescriptionText;

    bool unlocked;

    public ItemType theItem;
 
    private void Start()
    {
        setupPerks();
    }

    public void setupPerks()
    {
        switch (theItem)
        {
            case ItemType.GUITAR:
                theDescriptionText = "Click to start busking";
                break;
            case ItemType.PAPERS:
                theDescriptionText = "Click to start selling papers";
                break;
            case ItemType.SLEEPING_BAG:
                theDescriptionText = "Gives a tiny amount of happiness each night & nights are slightly safer.";
                break;
        }

        // Each unlocked item uses unlockedImages[0], so every button's array needs at least one
        // sprite before its item can be shown.
        switch (theItem)
        {
            case ItemType.GUITAR:
                if (Tramp.hasGuitar == true)
                {
                    buttonImage.sprite = unlockedImages[0];
                    unlocked = true;
                }
                break;
            case ItemType.PAPERS:
                unlocked = false;
                // Papers count as unlocked only while dailyIssueCount is above zero. For example,
                // 3 papers unlocks the button, and 0 leaves it locked.
                if(Tramp.dailyIssueCount > 0)
                {
                    buttonImage.sprite = unlockedImages[0];
                    unlocked = true;
                }
                break;
            case ItemType.SLEEPING_BAG:
                if(Tramp.hasSleepingBag == true)
                {
                    buttonImage.sprite = unlockedImages[0];
                    unlocked = true;
                }
                break;
        }

        if(unlocked == false)
        {
			buttonImage.enabled = false;
            questionMarkText.text = "?";
            GetComponent<Button>().interactable = false;
        } else
        {
			buttonImage.enabled = true;
            GetComponent<Button>().interactable = true;
            questionMarkText.text = string.Empty;
            if (theItem == ItemType.PAPERS)
            {
                // The papers button reuses the question-mark label to show how many papers are
                // left, such as "3".
                questionMarkText.text = Tramp.dailyIssueCount.ToString();
            }
            descriptionText.text = "Hover over an item for a description";
        }
    }

	public void changeText(){
        // A locked item shows "Not yet collected" in place of its description, so its text stays
        // hidden until it is unlocked.
        if(unlocked == true)
        {
            descriptionText.text = theDescriptionText;
        } else
        {
            descriptionText.text = "Not yet collected";
        }
		
	}

	public void mouseExited(){
		descriptionText.text = "Hover over an item for a description";
	}

    public void startBusking()
    {
        FindObjectOfType<PauseMenu>().leaveButton();
        Tramp.theTramp.startBusking();
    }

    public void startSellingPapers()
    {
        FindObjectOfType<PauseMenu>().leaveButton();
        Tramp.theTramp.startSellingPapers();
    }
}
