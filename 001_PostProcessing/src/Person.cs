/*
 * Drives one pedestrian that spawns 12 units to one side of the tramp, walks across and destroys
 * itself 16 units away. It can be clicked to be begged from or sold a paper. A click sends the
 * tramp toward it, and when they come within 2.5 units LateUpdate asks. beggingWait or paperWait
 * then decides 1.8 seconds later from generosity, shows a reply bubble and starts talkingTimer,
 * which pays out 2.5 seconds after that. Static flags such as someoneIsTalking, talkInitiated and
 * ChoiceCount are shared by every pedestrian, so one conversation blocks clicks on all others.
 */
using UnityEngine;
using System.Collections;

public class Person : MonoBehaviour {
    
    public enum PersonStates {STATE_WALKING, STATE_TALKING, STATE_WATCHING};
    
    public float walkSpeed;
    public bool facingRight = true;

    public AudioClip clickSound;
    public AudioClip cashSound;
    public AudioClip badNewsClip;

    public Texture2D mouseTextureBeg;
    public Texture2D mouseTextureNeutral;

    /// <summary>
    /// Rolled in Start from 0 to 94 plus perk and hygiene bonuses, lowered by repeat asks, and
    /// compared against fixed bands in beggingWait and paperWait.
    /// </summary>
    private float generosity = 0;
    /// <summary>
    /// Between 1.2 and 2.1; the top generosity band hands over all of it.
    /// </summary>
    public float money = 0;
    /// <summary>
    /// Set by beggingWait: -1 for an insult, 0 for a refusal, otherwise the amount given.
    /// </summary>
    public float givingMoney;

    /// <summary>
    /// Also fixes the walking direction: true walks right, false walks left.
    /// </summary>
    private bool startsFromLeft = false;

    private Typewriter speech;

    private bool isbad = false;
    public PersonStates currentState;
    /// <summary>
    /// Number of asks so far; beggingWait and paperWait set it to 3 to close the conversation, and
    /// any value above 2 blocks further clicks.
    /// </summary>
    private int talkCount = 0;

    /// <summary>
    /// Set on click while the tramp walks over, and cleared once the tramp comes within 2.5 units.
    /// </summary>
    public bool thisIsTalking = false;
    /// <summary>
    /// Set on the people that BeggingManager sends, so that they count themselves out of its count.
    /// </summary>
    public bool sentByLoop = false;
    /// <summary>
    /// Shared by all pedestrians; true from the ask until the decision and again while a reply
    /// shows, and while set it blocks clicks and marks every walker's Interactable used.
    /// </summary>
    public static bool someoneIsTalking = false;
    /// <summary>
    /// Records a turn toward the tramp so the person can turn back when it walks on.
    /// </summary>
    public bool didFlip = false;

    public MessageBubble theMessageBubble;
    public bool isDog = false;
    /// <summary>
    /// Raised 0.2 seconds after a click and lowered when an ask resolves or the clicked walker
    /// leaves the street.
    /// </summary>
    public static bool talkInitiated = false;
    private Interactable theInteractable;
    
    private TheAnimator anim;
    public GameObject theChoiceBubbles;
    /// <summary>
    /// Counts begging asks across all pedestrians; from the fourth ask on, each ask has a 10
    /// percent chance of bringing up choice bubbles, which resets the count.
    /// </summary>
    public static int ChoiceCount = 0;

    /// <summary>
    /// Rolled once in Start with a 6 in 10 chance.
    /// </summary>
    private bool willWatchBusking = false;
    /// <summary>
    /// The first watcher to read this in LateUpdate clears it, so watchers updated later in that
    /// frame do not react.
    /// </summary>
    public static bool buskingComplete = false;
    
	// Use this for initialization
	void Start () 
    {
        theInteractable = GetComponent<Interactable>();
        anim = GetComponent<TheAnimator>();
        
        // Integer overload, so 0 to 94. IDENTIFIED adds 5. Without that perk, hygiene above 25
        // adds 5 percent of hygiene (80 gives +4), and lower hygiene replaces the roll with a flat
        // 10. Each of the five clothing and presentation perks then adds 5, so a roll of 70 with
        // IDENTIFIED and all five perks reaches 100.
        generosity = Random.Range(0, 95);
        
        if(GameManager.theGameManager.perkCollection[(int) GameManager.thePerks.IDENTIFIED])
        {
            generosity += 5;
        }
        else if(Tramp.theTramp.hygiene > 25f)
        {
            generosity += Tramp.theTramp.hygiene * 0.05f;
        }
        else
        {
            generosity = 10;
        }

        if(GameManager.theGameManager.perkCollection[(int) GameManager.thePerks.BASIC_CLOTHING])
        {
            generosity += 5;
        }
        if(GameManager.theGameManager.perkCollection[(int) GameManager.thePerks.CLEAN_CLOTHING])
        {
            generosity += 5;
        }
        if(GameManager.theGameManager.perkCollection[(int) GameManager.thePerks.NICE_CLOTHING])
        {
            generosity += 5;
        }
        if(GameManager.theGameManager.perkCollection[(int) GameManager.thePerks.PRESENTABLE])
        {
            generosity += 5;
        }
        if(GameManager.theGameManager.perkCollection[(int) GameManager.thePerks.DPRESENTABLE])
        {
            generosity += 5;
        }
        
        money = Random.Range(1.2f, 2.1f);
        currentState = PersonStates.STATE_WALKING;

        // Integer roll 0 to 9, shifted by 3 with the tramp's facing. Facing right gives 3 to 12,
        // so 8 in 10 people start on the right; facing left gives -3 to 6, so 8 in 10 start on the
        // left. Most pedestrians enter from the side the tramp faces.
        float facingDirection = Random.Range(0,10);

        if(Tramp.theTramp.facingRight)
        {
            facingDirection += 3;
        }
        else
        {
            facingDirection -= 3;
        }
        
        if(facingDirection >= 5)
        {
            startsFromLeft = false;
        }
        else
        {
            startsFromLeft = true;
        }

        speech = GetComponentInChildren<Typewriter>();

        if (startsFromLeft) //If starting from the left
        {
            transform.position = new Vector3(Tramp.theTramp.transform.position.x - 12, Random.Range(-1.5f, -1f), 4.4f + Random.Range(0.1f, 0.2f));
            facingRight = true;
        }
        else //If starting from the right
        {
            transform.position = new Vector3(Tramp.theTramp.transform.position.x + 12, Random.Range(-1.5f, -1f), 4.4f + Random.Range(0.1f, 0.2f));
            // Sprites face right by default, so a person starting on the right is turned to face
            // left, its walking direction.
            flip();
        }

        // Lowers z by 1.5 per unit of y; y between -1.5 and -1 takes 1.5 to 2.25 off z, so people
        // placed lower get a smaller z.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + (transform.position.y * 1.5f));
        // Randomized around the inspector value; for example 2 becomes 1.55 to 2.25.
        walkSpeed = Random.Range(walkSpeed - 0.45f, walkSpeed + 0.25f);


        if(isDog)
        {
            // The dog walks three times as fast on a fixed line, replacing the depth set above.
            walkSpeed *= 3;
            transform.position = new Vector3(transform.position.x, -1.85f, 4.5f);
        }
        
        Color skinTone = new Color(Random.Range(0.9f, 1f), Random.Range(0.9f, 1f), Random.Range(0.7f, 0.8f), 1.0f);
        GetComponent<Renderer>().material.color = skinTone;

        int accident = Random.Range(0,10);
        if(accident < 6)
        {
            willWatchBusking = true;
        }
	}
    
    public void flip()
    {
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        facingRight = !facingRight; //Flips direction because we want to track which way it is facing.
    }
	
	// Update is called once per frame
	void LateUpdate () 
    {
	    switch(currentState)
        {
            case PersonStates.STATE_WALKING:
                anim.currentState = TheAnimator.animStates.STATE_WALK;

                if (startsFromLeft)
                {
                    transform.position = new Vector3(transform.position.x + (Time.deltaTime * walkSpeed), transform.position.y, transform.position.z);
                }
                else
                {
                    transform.position = new Vector3(transform.position.x - (Time.deltaTime * walkSpeed), transform.position.y, transform.position.z);
                }

                // A willing walker within 3.5 units of a busking tramp stops to watch and turns
                // toward it, recording the turn in didFlip.
                if(Tramp.isBusking && willWatchBusking)
                {
                    if(transform.position.x - Tramp.theTramp.transform.position.x < 3.5f && transform.position.x - Tramp.theTramp.transform.position.x > -3.5f)
                    {
                        currentState = PersonStates.STATE_WATCHING;

                        if(transform.position.x > Tramp.theTramp.transform.position.x && facingRight)
                        {
                            flip();
                            didFlip = true;
                        }
                        else if(transform.position.x < Tramp.theTramp.transform.position.x && !facingRight)
                        {
                            flip();
                            didFlip = true;
                        }
                    }
                }
                
                // currentPeople counts only the street's non-dog pedestrians, the begging loop's
                // people leave its own count, and the dog frees its own slot.
                // Destroy takes effect at frame end, so the checks below still run this frame.
                if (transform.position.x > Tramp.theTramp.transform.position.x + 16 || transform.position.x < Tramp.theTramp.transform.position.x - 16)
                {
                    if(sentByLoop)
                    {
                        BeggingManager.currentPersonCount--;
                    }
                    else if(!isDog)
                    {
                        PedestrianManager.currentPeople--;
                    }

                    if (isDog)
                    {
                        PedestrianManager.dogExists = false;
                    }
                    // The talk he set out for ends with the passer-by he never reached.
                    if (thisIsTalking)
                    {
                        talkInitiated = false;
                    }
                    // Destroy runs only in the walking branch, so a watching or talking person
                    // stays until it walks again.
                    Destroy (gameObject);
                }
                // While any conversation runs, every walker is marked used; afterwards those with
                // fewer than 3 asks become usable again, and finished ones stay used.
                if(someoneIsTalking)
                {
                    theInteractable.used = true;
                }
                else if(talkCount < 3)
                {
                    gameObject.GetComponent<Interactable>().used = false;
                }
                break;

            case PersonStates.STATE_TALKING:
                anim.currentState = TheAnimator.animStates.STATE_IDLE;
                break;

            case PersonStates.STATE_WATCHING:
                anim.currentState = TheAnimator.animStates.STATE_IDLE;
                // Each watcher that reads the flag applauds on a roll of 3 or 4 out of 0 to 4, a 2
                // in 5 chance.
                if(buskingComplete)
            {
                if(Random.Range(0,5) > 2)
                {
                    buskingApplause();
                }
                buskingComplete = false;
            }
        
                // When busking ends, watchers walk on in their original direction and undo any
                // turn they made.
                if(!Tramp.isBusking)
                {
                    if(didFlip)
                    {
                        flip();
                    }
                    currentState = PersonStates.STATE_WALKING;
                }
                break;
        }

        if (thisIsTalking)
        {
            // Checked every frame after the state switch; the ask fires the first frame the gap is
            // under 2.5 units on either side.
            if (transform.position.x - Tramp.theTramp.transform.position.x < 2.5f && transform.position.x - Tramp.theTramp.transform.position.x > -2.5f)
            {
                thisIsTalking = false;
                Tramp.theTramp.beg();
                someoneIsTalking = true;
                
                // Counted before the decision, so beggingWait reads 2 and 3 as the second and
                // third asks.
                talkCount++;
                

                // Paper selling skips both the choice bubbles and the begging tally.
                if(!Tramp.theTramp.isSellingPapers)
                {
                    int newChoice = Random.Range(0,100);
                
                    ChoiceCount++;

                    // ChoiceCount has already been incremented, so rolls 0 to 9 of 0 to 99 (10
                    // percent) take effect from the fourth ask on; the choice bubbles then handle
                    // this ask and freeze the tramp, and beggingWait is not started.
                    if (newChoice < 10 && ChoiceCount > 3)
                    {
                        ChoiceCount = 0;
                        GameObject choice = (GameObject)Instantiate(theChoiceBubbles);
                        choice.GetComponent<ChoiceBubbles>().StartCoroutine(choice.GetComponent<ChoiceBubbles>().choiceWait(this));
                        Tramp.theTramp.canMove = false;
                    }
                    else
                    {
                        // Stopping by name first leaves a single pending decision if an earlier
                        // one is still waiting.
                        StopCoroutine("beggingWait");
                        StartCoroutine("beggingWait");
                    }
                }
                else
                {
                    StopCoroutine("paperWait");
                    StartCoroutine("paperWait");
                }
                Tramp.theTramp.lookTarget = gameObject;
            }
        }
	}
    IEnumerator paperWait()
    {
        yield return new WaitForSeconds(1.8f);
        bool willBuy = false;
        someoneIsTalking = false;
        // Each person gets one paper offer: setting 3 blocks further clicks whatever the outcome.
        talkCount = 3;

        // At 80 or below the person refuses silently: the look and talk flags clear, one frame
        // passes, and the closing lines below still disable the person.
        if (generosity <= 80)
        {
            Tramp.theTramp.lookTarget = null;
            talkInitiated = false;
            yield return null;
        }
        else if(generosity > 80)
        {
            willBuy = true;
        }

        // Above 80 the person buys: a reply bubble, talkingTimer for the payment, and a turn
        // toward the tramp.
        if (generosity > 80)
        {
            generatePaperResponse();
            StopCoroutine("talkingTimer");
            StartCoroutine("talkingTimer");
            currentState = PersonStates.STATE_TALKING;
            someoneIsTalking = true;
            if(transform.position.x > Tramp.theTramp.transform.position.x && facingRight)
            {
                flip();
                didFlip = true;
            }
            else if(transform.position.x < Tramp.theTramp.transform.position.x && !facingRight)
            {
                flip();
                didFlip = true;
            }
        }

        // Both outcomes end here with the collider off, so the person cannot be clicked again.
        gameObject.GetComponent<Interactable>().used = true;
        GetComponent<BoxCollider>().enabled = false;
        talkInitiated = false;
        Tramp.theTramp.lookTarget = null;
        
        
    }
    IEnumerator beggingWait()
    {
        yield return new WaitForSeconds(1.8f);
        // Every resolved ask adds to the game-wide tally; AwardPerk is called on each ask past 100
        // and again on each ask past 300.
        GameManager.theGameManager.begCount++;
        if(GameManager.theGameManager.begCount > 100)
        {
            GameManager.theGameManager.AwardPerk(GameManager.thePerks.BEGGAR);
        }
        if(GameManager.theGameManager.begCount > 300)
        {
            GameManager.theGameManager.AwardPerk(GameManager.thePerks.M_BEGGAR);
        }
        someoneIsTalking = false;

        // Random.Range(1, 10) gives 1 to 9, so 8 or 9 (a 2 in 9 chance) raises generosity by 5;
        // otherwise a second ask costs 10 and a third costs 30.
        if (talkCount == 2)
        {
            int chance = Random.Range(1, 10);
            if (chance > 7)
            {
                generosity = generosity + 5;
            }
            else
            {
                generosity = generosity - 10;
            }
        }

        if (talkCount == 3)
        {
            int chance = Random.Range(1, 10);
            if (chance > 7)
            {
                generosity = generosity + 5;
            }
            else
            {
                generosity = generosity - 30;
            }
        }

        // Below 2 the person insults (-1). From 2 to 40 there is no reply, and talkCount stays as
        // it is, so the person can be asked again. From 40 to 82 the person refuses (0). From 82
        // to 90 they give money / 2.64 and stay askable. From 90 to 97 they give money / 1.56, and
        // from 97 up they give everything. Example: money 2.0 at generosity 85 gives about 0.76.
        if (generosity < 2)
        {
            givingMoney = -1;
            talkCount = 3;
        }
        else if (generosity <= 40)
        {
            Tramp.theTramp.lookTarget = null;
            talkInitiated = false;
            yield return null;
        }
        else if (generosity < 82)
        {
            givingMoney = 0;
            talkCount = 3;
        }
        else if (generosity < 90)
        {
            givingMoney = money / 2.64f;
        }
        else if (generosity < 97)
        {
            talkCount = 3;
            givingMoney = money / 1.56f;
        }
        else
        {
            givingMoney = money;
            talkCount = 3;
        }

        // Runs for every band except the silent one from 2 to 40.
        if (generosity > 40 || generosity < 2)
        {
            StopCoroutine("talkingTimer");
            StartCoroutine("talkingTimer");
            currentState = PersonStates.STATE_TALKING;
            // givingMoney starts at 0 and holds the previous value on a repeat ask. Giving all of
            // their money gets the great reply.
            if (givingMoney == 0)
            {
                generateBadResponse();
            }
            else if (givingMoney == -1)
            {
                generateTerribleResponse();
            }
            else if (givingMoney < money)
            {
                generateGoodResponse();
            }
            else
            {
                generateGreatResponse();
            }
            someoneIsTalking = true;
            if(transform.position.x > Tramp.theTramp.transform.position.x && facingRight)
            {
                flip();
                didFlip = true;
            }
            else if(transform.position.x < Tramp.theTramp.transform.position.x && !facingRight)
            {
                flip();
                didFlip = true;
            }
        }
        // After a third ask, or any outcome that set talkCount to 3, the person stops taking
        // clicks.
        if(talkCount > 2)
        {
            gameObject.GetComponent<Interactable>().used = true;
            GetComponent<BoxCollider>().enabled = false;
        }
        talkInitiated = false;
        Tramp.theTramp.lookTarget = null;
    }
    void OnMouseDown()
    {
        // An open menu, busking, a frozen tramp, a running conversation, a dog, or a person
        // already asked three times each make the click do nothing.
        if(someoneIsTalking || talkCount > 2 || thisIsTalking || isDog || BuildingMenu.isShowing || ShelterMenu.isShowing || JobsMenu.isShowing || PauseMenu.isShowing || Tramp.isBusking || !Tramp.theTramp.canMove || ClinicMenu.isShowing)
        {
            return;
        }
        else if((transform.position.x > Tramp.theTramp.transform.position.x + 13 && startsFromLeft) || (transform.position.x < Tramp.theTramp.transform.position.x - 13 && !startsFromLeft))
        {
            return;
        }
            GetComponent<AudioSource>().pitch = 1;
            GetComponent<AudioSource>().PlayOneShot(clickSound, 0.4f);
            thisIsTalking = true;
            // The tramp heads for where the person stood at the click; the person keeps walking,
            // and LateUpdate triggers the ask once the two are within 2.5 units.
            Tramp.theTramp.moveTarget = transform.position;
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            StartCoroutine("initWait");
    }

    IEnumerator initWait()
    {
        yield return new WaitForSeconds(0.2f);
        talkInitiated = true;
    }

    void OnMouseEnter()
    {
        // Shows the begging cursor under the same conditions as a click, except the 13-unit
        // distance check.
        if(!(someoneIsTalking || talkCount > 2 || isDog || !Tramp.theTramp.canMove ||
        thisIsTalking || ClinicMenu.isShowing || BuildingMenu.isShowing || ShelterMenu.isShowing || JobsMenu.isShowing || PauseMenu.isShowing || Tramp.isBusking || !Tramp.theTramp.canMove))
        {
            Cursor.SetCursor(mouseTextureBeg, new Vector2(mouseTextureBeg.width / 2, mouseTextureBeg.height / 2), CursorMode.ForceSoftware);
        }
    }

    void OnMouseExit()
    {
        // Resets the cursor every time, including for persons that never changed it.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
    
    void buskingApplause()
    {
        // Bubbles appear 1.75 above the person, 0.2 to the left and 2 lower in z; every reply
        // method uses the same offset.
        Vector3 speechAdj = new Vector3(transform.position.x - 0.2f, transform.position.y + 1.75f, transform.position.z - 2);    
        MessageBubble myBubble = (MessageBubble) Instantiate(theMessageBubble, speechAdj, Quaternion.identity);

        // Random.Range(1, 6) gives 1 to 5, so the default line covers 5.
        switch(Random.Range(1, 6))
        {
            case 1:
                myBubble.saySomething("Nice!");
                break;
            case 2:
                myBubble.saySomething("This is pretty good.");
                break;
            case 3:
                myBubble.saySomething("Wow...");
                break;
            case 4:
                myBubble.saySomething("Cool.");
                break;
            default:
                myBubble.saySomething("Awesome!");
                break;
        }
    }

    void generatePaperResponse()
    {
        Vector3 speechAdj = new Vector3(transform.position.x - 0.2f, transform.position.y + 1.75f, transform.position.z - 2);    
        MessageBubble myBubble = (MessageBubble) Instantiate(theMessageBubble, speechAdj, Quaternion.identity);

        // 0 to 7; 0 falls to the default line.
        switch(Random.Range(0, 8))
        {
            case 1:
                myBubble.saySomething("Ok, sure.");
                break;
            case 2:
                myBubble.saySomething("Ah ok, here you go.");
                break;
            case 3:
                myBubble.saySomething("Alright.");
                break;
            case 4:
                myBubble.saySomething("I'll take one.");
                break;
            case 5:
                myBubble.saySomething("Ok.");
                break;
            case 6:
                myBubble.saySomething("Sure, have a nice day!");
                break;
            case 7:
                myBubble.saySomething("Yeah, I'll buy one.");
                break;
            default:
                myBubble.saySomething("Sure, I'll take one.");
                break;
        }
        isbad = true;
    }

    void generateTerribleResponse()
    {
            Vector3 speechAdj = new Vector3(transform.position.x - 0.2f, transform.position.y + 1.75f, transform.position.z - 2);    
            MessageBubble myBubble = (MessageBubble) Instantiate(theMessageBubble, speechAdj, Quaternion.identity);

            // 1 to 16; each value has its own line.
            switch(Random.Range(1, 17))
            {
                case 1:
                    myBubble.saySomething("Leave  me  alone!");
                    break;
                case 2:
                    myBubble.saySomething("Get  away  from  me!");
                    break;
                case 3:
                    myBubble.saySomething("Ugh.");
                    break;
                case 4:
                    myBubble.saySomething("You  got  yourself  in  this  mess.");
                    break;
                case 5:
                    myBubble.saySomething("Get  a  job!");
                    break;
                case 6:
                    myBubble.saySomething("Pathetic...");
                    break;
                case 7:
                    myBubble.saySomething("No,  you'll  just  buy  drugs.");
                    break;
                case 8:
                    myBubble.saySomething("Pff, no way.");
                    break;
                case 9:
                    myBubble.saySomething("Stop pestering me!");
                    break;
                case 10:
                    myBubble.saySomething("Stop bothering me!");
                    break;
                case 11:
                    myBubble.saySomething("Go bother someone else!");
                    break;
                case 12:
                    myBubble.saySomething("Why should I give you anything?");
                    break;
                case 13:
                    myBubble.saySomething("Ugh, you stink.");
                    break;
                case 14:
                    myBubble.saySomething("Haha, you must be joking.");
                    break;
                case 15:
                    myBubble.saySomething("No way am I giving you anything.");
                    break;
                case 16:
                    myBubble.saySomething("You people never give up...");
                    break;
                default:
                    myBubble.saySomething("Get  a  job!");
                    break;
            }
        // Only the insult and paper replies set isbad; on the begging path talkingTimer turns it
        // into a sound and lost happiness.
        isbad = true;
    }

    void generateBadResponse()
    {
        Vector3 speechAdj = new Vector3(transform.position.x - 0.2f, transform.position.y + 1.75f, transform.position.z - 2);    
        MessageBubble myBubble = (MessageBubble) Instantiate(theMessageBubble, speechAdj, Quaternion.identity);

            // 0 to 24 with cases 1 to 17, so 0 and 18 to 24, 8 rolls in 25, give the default line.
            switch(Random.Range(0, 25))
            {
                case 1:
                    myBubble.saySomething("Sorry,  I  don't  have  anything.");
                    break;
                case 2:
                    myBubble.saySomething("Sorry,  no  change.");
                    break;
                case 3:
                    myBubble.saySomething("I  don't  carry  change,  sorry.");
                    break;
                case 4:
                    myBubble.saySomething("No,  sorry.");
                    break;
                case 5:
                    myBubble.saySomething("Sorry,  I'm  a  bit  short  myself!");
                    break;
                case 6:
                    myBubble.saySomething("I  got  nothin'");
                    break;
                case 7:
                    myBubble.saySomething("Can't,  I'm  in  a  rush!");
                    break;
                case 8:
                    myBubble.saySomething("Nope,  no  cash  I'm  afraid.");
                    break;
                case 9:
                    myBubble.saySomething("I  don't  have  any  change.");
                    break;
                case 10:
                    myBubble.saySomething("Not  now,  I'm  in  a  hurry.");
                    break;
                case 11:
                    myBubble.saySomething("I've  got  nothing  to  spare.");
                    break;
                case 12:
                    myBubble.saySomething("...");
                    break;
                case 13:
                    myBubble.saySomething("Nothing on me right now, sorry.");
                    break;
                case 14:
                    myBubble.saySomething("I've got no change for ya.");
                    break;
                case 15:
                    myBubble.saySomething("Nope, sorry buddy.");
                    break;
                case 16:
                    myBubble.saySomething("Sorry, can't stop, I'm late for work!");
                    break;
                case 17:
                    myBubble.saySomething("I've only got card, sorry.");
                    break;
                default:
                    myBubble.saySomething(".....");
                    break;
            }
    }

    void generateGoodResponse()
    {
        Vector3 speechAdj = new Vector3(transform.position.x - 0.2f, transform.position.y + 1.75f, transform.position.z - 2);    
        MessageBubble myBubble = (MessageBubble) Instantiate(theMessageBubble, speechAdj, Quaternion.identity);

            // 0 to 13; 0 gives the default line.
            switch(Random.Range(0, 14))
            {
                case 1:
                    myBubble.saySomething("Oh,  sure,  I  have  something...");
                    break;
                case 2:
                    myBubble.saySomething("Ok,  here.");
                    break;
                case 3:
                    myBubble.saySomething("You  seem  like  you  need  this.");
                    break;
                case 4:
                    myBubble.saySomething("Hm?  Yeah,  I  have  a  little...");
                    break;
                case 5:
                    myBubble.saySomething("Get  something  to  eat,  ok?");
                    break;
                case 6:
                    myBubble.saySomething("Oh,  er,  yeah...  here.");
                    break;
                case 7:
                    myBubble.saySomething("Sure,  ok.");
                    break;
                case 8:
                    myBubble.saySomething("This is all I have...");
                    break;
                case 9:
                    myBubble.saySomething("Let  me  check...  ok.");
                    break;
                case 10:
                    myBubble.saySomething("Oh, alright, yeah.");
                    break;
                case 11:
                    myBubble.saySomething("Here you go, buddy.");
                    break;
                case 12:
                    myBubble.saySomething("Oh right, here.");
                    break;
                case 13:
                    myBubble.saySomething("Yeah, I have some change...");
                    break;
                default:
                    myBubble.saySomething("Yeah, here,  have  this  change.");
                    break;
            }
    }

    void generateGreatResponse()
    {
        Vector3 speechAdj = new Vector3(transform.position.x - 0.2f, transform.position.y + 1.75f, transform.position.z - 2);    
        MessageBubble myBubble = (MessageBubble) Instantiate(theMessageBubble, speechAdj, Quaternion.identity);

            // 0 to 6; 0 gives the default line.
            switch(Random.Range(0, 7))
            {
                case 1:
                    myBubble.saySomething("Stay somewhere warm tonight!");
                    break;
                case 2:
                    myBubble.saySomething("Here,  get  some  new  clothes.");
                    break;
                case 3:
                    myBubble.saySomething("Here,  it's  everything  I  have.");
                    break;
                case 4:
                    myBubble.saySomething("Of  course!  Have  a  nice  day!");
                    break;
                case 5:
                    myBubble.saySomething("Yeah, I really hope this helps.");
                    break;
                case 6:
                    myBubble.saySomething("Sure, have a nice day!");
                    break;
                default:
                    myBubble.saySomething("Yeah,  here,  have  this.");
                    break;
            }
    }

    IEnumerator talkingTimer()
    {
        yield return new WaitForSeconds(2.5f);
        // Clears the shared flag 2.5 seconds after the reply, which reopens clicks on all
        // pedestrians.
        someoneIsTalking = false;
        // A sale pays a fixed 1.5, or 1.75 with the CAN perk, and ends paper selling when the
        // day's issue count reaches 0.
        if(Tramp.theTramp.isSellingPapers)
        {
            GetComponent<AudioSource>().pitch = 0.6f;
            GetComponent<AudioSource>().PlayOneShot(cashSound, 0.2f);
            Tramp.theTramp.changeHappiness(1);
            if(GameManager.theGameManager.perkCollection[(int) GameManager.thePerks.CAN])
            {
                Tramp.theTramp.giveCash(1.75f);
            }
            else
            {
                Tramp.theTramp.giveCash(1.5f);
            }
            Tramp.dailyIssueCount--;
            if (Tramp.dailyIssueCount == 0)
            {
                Tramp.theTramp.stopSellingPapers();
            }
            currentState = PersonStates.STATE_WALKING;
            if(didFlip)
            {
                flip();
                didFlip = false;
            }
            Tramp.theTramp.lookTarget = null;
            yield break;
        }

        if(isbad) //If the message was just "Shut Up!" or something
        {
            GetComponent<AudioSource>().PlayOneShot(badNewsClip, 0.35f);
            Tramp.theTramp.changeHappiness(-Random.Range(1, 3)); //Lose 1-2 happiness randomly
        }

        if(givingMoney > 0) //if the bum actually gave you any money...
        {
            GetComponent<AudioSource>().pitch = 0.6f;
            GetComponent<AudioSource>().PlayOneShot(cashSound, 0.2f);
            Tramp.theTramp.changeHappiness(1);
            Tramp.theTramp.giveCash(givingMoney);
            // The begging loop counts whole dollars.
            BeggingManager.currentCash += Mathf.CeilToInt(givingMoney);
            BeggingManager.currentHappiness += 1;
        }
        // Both paths resume walking and undo any turn toward the tramp, so the person carries on
        // in its spawn direction.
        currentState = PersonStates.STATE_WALKING;
        if(didFlip)
        {
            flip();
            didFlip = false;
        }
        Tramp.theTramp.lookTarget = null;
    }
}
