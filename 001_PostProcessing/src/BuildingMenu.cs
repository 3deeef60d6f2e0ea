/*
 * Runs a three-item shop panel. updateShopList rolls one item for each slot from that slot's own
 * weighted pool and rerolls until the three differ. setTexts then writes each slot's name, price
 * and effect into the matching Text. The buy buttons call buyItem1 to buyItem3, which pass the
 * slot's rolled type to buyItem; a purchase goes through only if Tramp.cashAmount covers the
 * price, and it then deducts the price and applies the item's effect on Tramp or GameManager.
 * OnEnable slides the panel in and restocks once per new day, while leaveButton slides it out and
 * fades the parent CanvasGroup before deactivating the parent. isShowing, lastDay and firstShown
 * are static, so every instance shares them.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class BuildingMenu : MonoBehaviour
{

    /// <summary>
    /// Static, so other code can test whether a shop menu is open; set in OnEnable and cleared both
    /// in OnDisable and at the end of shopFade.
    /// </summary>
    public static bool isShowing = false;

    /// <summary>
    /// Every value has a case in setTexts and in buyItem. A new value needs a case in both, or
    /// choosing it leaves that slot's text unchanged and makes its purchase do nothing.
    /// </summary>
    public enum itemTypes { SANDWICH, SAUSAGEROLL, FRUIT, CRISPS, DOGFOOD, BEER, MEALDEAL, DEODORANT, CIGARETTES, NEWCLOTHES, SLEEPINGBAG, GUITAR}

    public RectTransform thePanel;

    /// <summary>
    /// Indexed by slot: elements 0, 1 and 2 of this array and of itemDescriptions receive the texts
    /// for item1Type, item2Type and item3Type, so both arrays need at least three entries.
    /// </summary>
    public Text[] items;

    public Text[] itemDescriptions;

    /// <summary>
    /// The same field feeds both the label in setTexts and the charge in buyItem, so changing a
    /// price in the Inspector changes what is shown and what is taken together.
    /// </summary>
    public float sandwichPrice, sausagePrice, fruitPrice, crispsPrice, dogfoodPrice, beerPrice, mealdealPrice, deodorantPrice, cigPrice, clothesPrice, sleepingBagPrice, guitarPrice;

    public AudioClip eatClip;

    /// <summary>
    /// Day on which the stock was last shown. OnEnable restocks only when GameManager.dayCount
    /// differs from it, so reopening the shop on the same day keeps the same three items.
    /// </summary>
    private static int lastDay;

    /// <summary>
    /// Types rolled for the three slots. buyItem1 to buyItem3 read them, so they stay in step with
    /// the texts that setTexts wrote from the same values.
    /// </summary>
    itemTypes item1Type, item2Type, item3Type;

    /// <summary>
    /// Static and false at first, so the first OnEnable after the program starts only sets it and
    /// does not show the panel.
    /// </summary>
    private static bool firstShown;

    void Start()
    {
        // Rolls the first stock; later restocks happen in OnEnable when the day has changed.
        updateShopList();
    }

    public void updateShopList()
    {
        // The int overload of Random.Range excludes its upper bound, so 0..39 gives each of the
        // four foods exactly a 10-in-40 chance; item1Type is only ever one of these four.
        int randValue = Random.Range(0, 40);
               
        if(randValue < 10)
        {
            item1Type = itemTypes.SANDWICH;
        }
        else if(randValue < 20)
        {
            item1Type = itemTypes.SAUSAGEROLL;
        }
        else if(randValue < 30)
        {
            item1Type = itemTypes.FRUIT;
        }
        else if(randValue < 40)
        {
            item1Type = itemTypes.CRISPS;
        }

        // Second slot: five bands of 20 within 0..99, so each of its five items has a one-in-five
        // chance.
        randValue = Random.Range(0, 100);

        if(randValue < 20)
        {
            item2Type = itemTypes.BEER;
        }
        else if(randValue < 40)
        {
            item2Type = itemTypes.MEALDEAL;
        }
        else if(randValue < 60)
        {
            item2Type = itemTypes.DEODORANT;
        }
        else if(randValue < 80)
        {
            item2Type = itemTypes.CIGARETTES;
        }
        else if(randValue < 100)
        {
            item2Type = itemTypes.SANDWICH;
        }

        // Third slot: bands of 10, except that DOGFOOD only counts when hasDog is 1. Example: a
        // roll of 45 gives DOGFOOD with a dog. Without a dog it falls to the next test and gives
        // GUITAR, so GUITAR then covers 20..69, a 50% chance.
        randValue = Random.Range(0, 100);

        if (randValue < 10)
        {
            item3Type = itemTypes.NEWCLOTHES;
        }
        else if (randValue < 20)
        {
            item3Type = itemTypes.SLEEPINGBAG;
        }
        else if (GameManager.theGameManager.hasDog == 1 && randValue < 60)
        {
            item3Type = itemTypes.DOGFOOD;
        }
        else if (randValue < 70)
        {
            item3Type = itemTypes.GUITAR;
        }
        else if (randValue < 80)
        {
            item3Type = itemTypes.MEALDEAL;
        }
        else if (randValue < 90)
        {
            item3Type = itemTypes.DEODORANT;
        }
        else if (randValue < 100)
        {
            item3Type = itemTypes.SANDWICH;
        }

        // The pools overlap: SANDWICH appears in all three, and MEALDEAL and DEODORANT in slots
        // two and three. When any two slots match, the whole roll is redone recursively until all
        // three differ.
        if(item1Type == item2Type || item1Type == item3Type || item2Type == item3Type)
        {
            updateShopList();
            // Return so that this call does not run setTexts a second time after the recursive
            // call has already written the final distinct set.
            return;
        }

        setTexts();
    }

    /// <summary>
    /// Three switches with identical cases, one per slot, differing only in the array index. The
    /// price is appended in float's default format, so a sandwich price of 2.5 shows as "Sandwich -
    /// $2.5" and a price of 3 as "Sandwich - $3".
    /// </summary>
    void setTexts()
    {
        switch(item1Type)
        {

            case itemTypes.SANDWICH:
                items[0].text = "Sandwich - $" + sandwichPrice;

                itemDescriptions[0].text = "++ Hunger";
                break;
            case itemTypes.SAUSAGEROLL:
                items[0].text = "Sausage Roll - $" + sausagePrice;

                itemDescriptions[0].text = "++ Hunger";
                break;
            case itemTypes.FRUIT:
                items[0].text = "Fruit - $" + fruitPrice;

                itemDescriptions[0].text = "+ Hunger, + Happiness";
                break;
            case itemTypes.CRISPS:
                items[0].text = "Crisps - $" + crispsPrice;

                itemDescriptions[0].text = "+ Hunger";
                break;
            case itemTypes.MEALDEAL:
                items[0].text = "Meal Deal - $" + mealdealPrice;

                itemDescriptions[0].text = "+++ Hunger";
                break;
            case itemTypes.DOGFOOD:
                items[0].text = "Dog Food - $" + dogfoodPrice;

                itemDescriptions[0].text = "+ Dog Hunger";
                break;
            case itemTypes.BEER:
                items[0].text = "BEER - $" + beerPrice;

                itemDescriptions[0].text = "++ Happiness, possible addiction";
                break;
            case itemTypes.DEODORANT:
                items[0].text = "Deodorant - $" + deodorantPrice;

                itemDescriptions[0].text = "Full Hygiene for two days";
                break;
            case itemTypes.CIGARETTES:
                items[0].text = "Cigarettes - $" + cigPrice;

                itemDescriptions[0].text = "++ Happiness, possible addiction";
                break;
            case itemTypes.NEWCLOTHES:
                items[0].text = "New Clothes - $" + clothesPrice;

                itemDescriptions[0].text = "++ Hygiene, + Job Success";
                break;
            case itemTypes.SLEEPINGBAG:
                items[0].text = "Sleeping Bag - $" + sleepingBagPrice;

                itemDescriptions[0].text = "+ Happiness, Better Sleep";
                break;
            case itemTypes.GUITAR:
                items[0].text = "Guitar - $" + guitarPrice;

                itemDescriptions[0].text = "Earn extra cash by busking!";
                break;
        }

        switch (item2Type)
        {

            case itemTypes.SANDWICH:
                items[1].text = "Sandwich - $" + sandwichPrice;

                itemDescriptions[1].text = "++ Hunger";
                break;
            case itemTypes.SAUSAGEROLL:
                items[1].text = "Sausage Roll - $" + sausagePrice;

                itemDescriptions[1].text = "++ Hunger";
                break;
            case itemTypes.FRUIT:
                items[1].text = "Fruit - $" + fruitPrice;

                itemDescriptions[1].text = "+ Hunger, + Happiness";
                break;
            case itemTypes.CRISPS:
                items[1].text = "Crisps - $" + crispsPrice;

                itemDescriptions[1].text = "+ Hunger";
                break;
            case itemTypes.MEALDEAL:
                items[1].text = "Meal Deal - $" + mealdealPrice;

                itemDescriptions[1].text = "+++ Hunger";
                break;
            case itemTypes.DOGFOOD:
                items[1].text = "Dog Food - $" + dogfoodPrice;

                itemDescriptions[1].text = "+ Dog Hunger";
                break;
            case itemTypes.BEER:
                items[1].text = "BEER - $" + beerPrice;

                itemDescriptions[1].text = "++ Happiness, possible addiction";
                break;
            case itemTypes.DEODORANT:
                items[1].text = "Deodorant - $" + deodorantPrice;

                itemDescriptions[1].text = "Full Hygiene for two days";
                break;
            case itemTypes.CIGARETTES:
                items[1].text = "Cigarettes - $" + cigPrice;

                itemDescriptions[1].text = "++ Happiness, possible addiction";
                break;
            case itemTypes.NEWCLOTHES:
                items[1].text = "New Clothes - $" + clothesPrice;

                itemDescriptions[1].text = "++ Hygiene, + Job Success";
                break;
            case itemTypes.SLEEPINGBAG:
                items[1].text = "Sleeping Bag - $" + sleepingBagPrice;

                itemDescriptions[1].text = "+ Happiness, Better Sleep";
                break;
            case itemTypes.GUITAR:
                items[1].text = "Guitar - $" + guitarPrice;

                itemDescriptions[1].text = "Earn extra cash by busking!";
                break;
        }

        switch (item3Type)
        {

            case itemTypes.SANDWICH:
                items[2].text = "Sandwich - $" + sandwichPrice;

                itemDescriptions[2].text = "++ Hunger";
                break;
            case itemTypes.SAUSAGEROLL:
                items[2].text = "Sausage Roll - $" + sausagePrice;

                itemDescriptions[2].text = "++ Hunger";
                break;
            case itemTypes.FRUIT:
                items[2].text = "Fruit - $" + fruitPrice;

                itemDescriptions[2].text = "+ Hunger, + Happiness";
                break;
            case itemTypes.CRISPS:
                items[2].text = "Crisps - $" + crispsPrice;

                itemDescriptions[2].text = "+ Hunger";
                break;
            case itemTypes.MEALDEAL:
                items[2].text = "Meal Deal - $" + mealdealPrice;

                itemDescriptions[2].text = "+++ Hunger";
                break;
            case itemTypes.DOGFOOD:
                items[2].text = "Dog Food - $" + dogfoodPrice;

                itemDescriptions[2].text = "+ Dog Hunger";
                break;
            case itemTypes.BEER:
                items[2].text = "BEER - $" + beerPrice;

                itemDescriptions[2].text = "++ Happiness, possible addiction";
                break;
            case itemTypes.DEODORANT:
                items[2].text = "Deodorant - $" + deodorantPrice;

                itemDescriptions[2].text = "Full Hygiene for two days";
                break;
            case itemTypes.CIGARETTES:
                items[2].text = "Cigarettes - $" + cigPrice;

                itemDescriptions[2].text = "++ Happiness, possible addiction";
                break;
            case itemTypes.NEWCLOTHES:
                items[2].text = "New Clothes - $" + clothesPrice;

                itemDescriptions[2].text = "++ Hygiene, + Job Success";
                break;
            case itemTypes.SLEEPINGBAG:
                items[2].text = "Sleeping Bag - $" + sleepingBagPrice;

                itemDescriptions[2].text = "+ Happiness, Better Sleep";
                break;
            case itemTypes.GUITAR:
                items[2].text = "Guitar - $" + guitarPrice;

                itemDescriptions[2].text = "Earn extra cash by busking!";
                break;
        }

    }

    /// <summary>
    /// Every case follows one rule. If Tramp.cashAmount is at least the price, the negated price
    /// goes to giveCash and the effect is applied; otherwise nothing changes and no message is
    /// shown. A price equal to the cash on hand is allowed and leaves zero.
    /// </summary>
    public void buyItem(itemTypes theTypes)
    {
        

        switch (theTypes)
        {

            case itemTypes.SANDWICH:

                if(Tramp.cashAmount >= sandwichPrice)
                {
                    Tramp.theTramp.giveCash(-sandwichPrice);
                    // Hunger gains are fixed per food: sandwich 40, sausage roll 30, fruit 5 (plus
                    // 5 happiness), crisps 15, meal deal 70.
                    Tramp.theTramp.changeHunger(40);
                }
                break;
            case itemTypes.SAUSAGEROLL:
                if (Tramp.cashAmount >= sausagePrice)
                {
                    Tramp.theTramp.giveCash(-sausagePrice);
                    Tramp.theTramp.changeHunger(30);
                }
                break;
            case itemTypes.FRUIT:
                if (Tramp.cashAmount >= fruitPrice)
                {
                    Tramp.theTramp.giveCash(-fruitPrice);
                    Tramp.theTramp.changeHunger(5);
                    Tramp.theTramp.changeHappiness(5);
                }
                break;
            case itemTypes.CRISPS:
                if (Tramp.cashAmount >= crispsPrice)
                {
                    Tramp.theTramp.giveCash(-crispsPrice);
                    Tramp.theTramp.changeHunger(15);
                }
                break;
            case itemTypes.MEALDEAL:
                if (Tramp.cashAmount >= mealdealPrice)
                {
                    Tramp.theTramp.giveCash(-mealdealPrice);
                    Tramp.theTramp.changeHunger(70);
                }
                break;
            case itemTypes.DOGFOOD:
                if (Tramp.cashAmount >= dogfoodPrice)
                {
                    Tramp.theTramp.giveCash(-dogfoodPrice);
                    // Dog hunger is set straight to 100 rather than added to, so one purchase
                    // fills it whatever its current value.
                    Tramp.theTramp.dogHunger = 100.0f;
                }
                break;
            case itemTypes.BEER:
                if (Tramp.cashAmount >= beerPrice)
                {
                    Tramp.theTramp.giveCash(-beerPrice);
                    Tramp.theTramp.changeHappiness(5);
                    GameManager.theGameManager.beerUseCount++;

                    // The count only grows, so AwardPerk for ALC_ADDICT is called on the third
                    // beer and again on every later one.
                    if(GameManager.theGameManager.beerUseCount >= 3)
                    {
                        GameManager.theGameManager.AwardPerk(GameManager.thePerks.ALC_ADDICT);
                    }
                }
                break;
            case itemTypes.DEODORANT:
                if (Tramp.cashAmount >= deodorantPrice)
                {
                    Tramp.theTramp.giveCash(-deodorantPrice);
                    // Deodorant, new clothes, sleeping bag and guitar only set static flags on
                    // Tramp; their effects come from wherever those flags are read.
                    Tramp.hasDeoderant = true;
                }
                break;
            case itemTypes.CIGARETTES:
                if (Tramp.cashAmount >= cigPrice)
                {
                    Tramp.theTramp.giveCash(-cigPrice);
                    Tramp.theTramp.changeHappiness(10);
                    GameManager.theGameManager.cigUseCount++;

                    // Same pattern as beer: from the third pack on, every purchase calls AwardPerk
                    // for CIG_ADDICT.
                    if (GameManager.theGameManager.cigUseCount >= 3)
                    {
                        GameManager.theGameManager.AwardPerk(GameManager.thePerks.CIG_ADDICT);
                    }
                }
                break;
            case itemTypes.NEWCLOTHES:
                if (Tramp.cashAmount >= clothesPrice)
                {
                    Tramp.theTramp.giveCash(-clothesPrice);
                    Tramp.hasNewClothes = true;
                }
                break;
            case itemTypes.SLEEPINGBAG:
                if (Tramp.cashAmount >= sleepingBagPrice)
                {
                    Tramp.theTramp.giveCash(-sleepingBagPrice);
                    Tramp.hasSleepingBag = true;
                }
                break;
            case itemTypes.GUITAR:
                if (Tramp.cashAmount >= guitarPrice)
                {
                    Tramp.theTramp.giveCash(-guitarPrice);
                    Tramp.hasGuitar = true;
                }

                break;
        }

       

    }


    /// <summary>
    /// Button handlers: each buys whatever type is currently rolled in its slot, so after a restock
    /// the same button buys a different item.
    /// </summary>
    public void buyItem1()
    {
        buyItem(item1Type);
    }

    public void buyItem2()
    {
        buyItem(item2Type);
    }

    public void buyItem3()
    {
        buyItem(item3Type);
    }

    /// <summary>
    /// StopAllCoroutines first ends a slide-in that is still running; then the slide-out and the
    /// fade run together. Both are started by string name so that StopCoroutine with the same
    /// string, inside movePanels and movePanelsBack, can stop them.
    /// </summary>
    public void leaveButton()
    {

        StopAllCoroutines();
        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }

    void OnEnable()
    {
        // The very first enable, and any enable within three seconds of a level load, only sets
        // firstShown; the panel is neither restocked nor slid in.
        if(Time.timeSinceLevelLoad < 3.0f || firstShown == false)
        {
            firstShown = true;
            return;
        }

        if (lastDay != GameManager.theGameManager.dayCount)
        {
            updateShopList();
        }

        // Recorded after the check, so the next enable on the same day skips the restock.
        lastDay = GameManager.theGameManager.dayCount;
        
        BuildingMenu.isShowing = true;

        // Cancels a slide-out or fade left over from a previous leave before sliding back in.
        StopAllCoroutines();
        StartCoroutine("movePanels");
    }

    void OnDisable()
    {
        BuildingMenu.isShowing = false;
    }

    /// <summary>
    /// Each frame moves the panel's x from where it is now toward -220 by fraction t, and t grows
    /// by deltaTime/4, so the loop lasts about four seconds. Because each step starts from the
    /// current x, early frames move little and later frames close most of the remaining gap; y and
    /// z are kept.
    /// </summary>
    IEnumerator movePanels()
    {
        StopCoroutine("movePanelsBack");

        float t = 0.0f;
        while (t < 1.0f)
        {

            float newX = thePanel.localPosition.x;
            newX = Mathf.Lerp(newX, -220.0f, t);
            thePanel.localPosition = new Vector3(newX, thePanel.localPosition.y, thePanel.localPosition.z);

            yield return null;
            t += Time.deltaTime / 4.0f;
        }

    }

    /// <summary>
    /// Same easing as movePanels but toward -520. It stops movePanels first so the two never pull
    /// the panel at the same time.
    /// </summary>
    IEnumerator movePanelsBack()
    {
        StopCoroutine("movePanels");

        float t = 0.0f;
        while (t < 1.0f)
        {

            float newX = thePanel.localPosition.x;
            newX = Mathf.Lerp(newX, -520.0f, t);
            thePanel.localPosition = new Vector3(newX, thePanel.localPosition.y, thePanel.localPosition.z);

            yield return null;
            t += Time.deltaTime / 4.0f;
        }

    }

    /// <summary>
    /// Waits 0.25 s, then lerps the parent CanvasGroup's alpha toward zero while t rises by twice
    /// deltaTime, about half a second. Alpha is then set to exactly 0, because the last lerp step
    /// runs with t below 1.
    /// </summary>
    IEnumerator shopFade()
    {

        yield return new WaitForSeconds(0.25f);

        // The parent must carry a CanvasGroup; the fade and the interactable and raycast switches
        // all act on it.
        CanvasGroup theCanvas = transform.parent.GetComponent<CanvasGroup>();

        float t = 0.0f;

        while (t < 1.0f)
        {
            theCanvas.alpha = Mathf.Lerp(theCanvas.alpha, 0.0f, t);

            yield return null;
            t += Time.deltaTime * 2.0f;
        }

        theCanvas.alpha = 0.0f;

        yield return new WaitForSeconds(0.15f);

        BuildingMenu.isShowing = false;

        theCanvas.interactable = false;
        theCanvas.blocksRaycasts = false;
        // Deactivating the parent also disables this component, which runs OnDisable, and Unity
        // stops every coroutine on it, including a movePanelsBack that is still running.
        transform.parent.gameObject.SetActive(false);
       
    }

}
