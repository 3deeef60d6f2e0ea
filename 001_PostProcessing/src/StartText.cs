/*
 * Shows one randomly chosen backstory in a Text on the intro overlay, then either plays the intro
 * sequence or skips it. On a fresh save, fadeOne fades the story in and holds it. fadeTwo then
 * fades it out and swaps in the goals and a random tip, and fadeThree fades that in, plays the
 * door sound and destroys the parent overlay. Otherwise StartSoon plays the door sound and
 * destroys the overlay after 0.75 seconds. Each fade stage is started by name from the one before,
 * so the stages run strictly in sequence.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartText : MonoBehaviour {

    int textNumber;
    Text theText;

    public AudioClip doorClip;

    void Start () {
        theText = GetComponent<Text>();
        // The int overload excludes the maximum, so textNumber is 0 to 14. Both 0 and 14 fall to
        // default, making that story twice as likely as each numbered case, and case 8 shows
        // nearly the same text.
        textNumber = Random.Range(0, 15);
        // Starts fully transparent so the story stays hidden until fadeOne, and stays hidden on
        // the StartSoon path.
        theText.color = Color.clear;

        switch (textNumber)
        {
            default:
                theText.text = "I never knew it could be this easy.\n\nMiss a couple of repayments on the house, and that's it.\n\nThe banks took everything.\n\n How can I get back to my life...?";
                break;

            case 1:
                theText.text = "It all happened so fast...\n\nI missed a rent payment, and I just came home to find the locks had changed.\n\nFor the first time in my life I have no idea where I'm going to sleep.";
                break;

            case 2:
                theText.text = "I can't believe it.\n\nWe were supposed to have a life together... But they kicked me out.\n\nI have no family or anyone to rely on here... Where can I go?";
                break;

            case 3:
                theText.text = "Everything was fine. I had a job, I had a home.\n\nThen I got a huge medical bill after that sudden illness...\n\nI guess that's all it takes.";
                break;

            case 4:
                theText.text = "I never thought this could happen.\n\nI had it all planned out...\n\nThen, out of nowhere, the company I worked at went bankrupt.\n\nI couldn't get a new job in time and so... so I suppose this is it now.";
                break;

            case 5:
                theText.text = "I used to walk by these people everyday before work.\n\nNow I'm one of them.\n\nHow... How will I survive out here...?";
                break;

            case 6:
                theText.text = "So... this is how things are.\n\nI joined the military straight after school.\n\nBut, when I came home... I never felt so alone.\n\nWho knew getting a civ job was so tough. I'm not made for this life anymore.\n\nI have to change the way things are going.";
                break;

            case 7:
                theText.text = "I can't believe it... I'm really going to have to sleep in the streets.\n\nI was living with my parents while I worked; it let me save for my own place.\n\nBut then I had to spent it all on care after they were in a car accident.\n\nThe hospital couldn't help them anyway... so here I am.";
                break;

            case 8:
                theText.text = "I never knew it could be this easy.\n\nMiss a couple of repayments on the house, and that's it.\n\nThe banks took everything.\n\nHow can I get back to my life...?";
                break;

            case 9:
                theText.text = "I used to be such a big shot.\n\nI Started my own business and had things going pretty well for a time.\n\nA few bad choices and the company went bankrupt, taking me down with it.\n\n...I've lost everything.";
                break;

            case 10:
                theText.text = "Things were always hard at home.\n\nI was never really a great kid. Eventually my parents just snapped.\n\nI never thought my family would just kick me out like that...\n\nI guess they meant it this time.\n\nWhat do I do now? ";
                break;

            case 11:
                theText.text = "This country is going to hell.\n\nIt's impossible to keep up the rent with a minimum wage in this city...\n\nHow the hell is that justified?!\n\nI feel so angry. But mostly... mostly I'm just scared.";
                break;

            case 12:
                theText.text = "I know this is my fault.\n\nIt was the drink.\n\nThe drink lost me my job. Then my family.... and now my home.\n\nThis is my last chance to turn things around.\n\nThe other option is... well, I don't want to think about it.";
                break;

            case 13:
                theText.text = "That was it.\n\nThe last straw.\n\nI just couldn't stay with them anymore...\n\nI thought one day we'd get married, have kids, the whole thing.\n\nTurns out you can never really know a person I guess.\n\nI had to get out of there, but... what do I do now? ";
                break;
        }

        // A fresh save gets the full intro; otherwise the overlay is removed after a short pause.
        if (GameManager.isFreshSave)
        {
            StartCoroutine("fadeOne");
        }
        else
        {
            StartCoroutine("StartSoon");
        }
	}

    IEnumerator StartSoon()
    {
        Tramp.theTramp.GetComponent<AudioSource>().PlayOneShot(doorClip);
        yield return new WaitForSeconds(0.75f);
        // Destroys the parent, taking this component and its coroutines with it.
        Destroy(transform.parent.gameObject);
    }

    IEnumerator fadeOne()
    {
        yield return new WaitForSeconds(0.1f);
        float t = 0f;
        while(t < 1f)
        {
            // Lerps from the current colour rather than a fixed start, so the fade speeds up as t
            // grows (at t = 0.5 the colour moves half the remaining way that frame). t advances by
            // deltaTime/5, about 5 seconds in all.
            Color newColor = Color.Lerp(theText.color, Color.white, t);
            theText.color = newColor;

            yield return null;
            t += Time.deltaTime / 5f;
        }
        // Holds the fully visible story for 5.6 seconds before fadeTwo fades it out.
        yield return new WaitForSeconds(5.6f);
        StartCoroutine("fadeTwo");
    }

    IEnumerator fadeTwo()
    {
        float t = 0f;
        while (t < 1f)
        {
            Color newColor = Color.Lerp(theText.color, Color.clear, t);
            theText.color = newColor;

            yield return null;
            // Dividing by 2 makes this fade to clear take about 2 seconds.
            t += Time.deltaTime / 2f;
        }

        // fadeThree is started before the text swap below. It first waits 0.1 seconds, so the new
        // text is already in place, still transparent, when the fade-in begins.
        StartCoroutine("fadeThree");

        // Appended after the tip, so the demo note always ends the text.
        string demoText =  "\n\n\nNOTE: This is an alpha demo, many features are not included and as such this version does not represent the final game.";

        // The int overload gives 0 to 11; case 11 has no entry, so it falls to the default tip.
        int x = Random.Range(0, 12);
        string tipText = string.Empty;

        switch (x)
        {
                default:
                    tipText = "TIP: Explore the city to find what you need.";
                break;

                case 0:
                    tipText = "TIP: Begging from someone multiple times may anger them.";
                break;

                case 1:
                    tipText = "TIP: Shelters won't let you in if it's too late.";
                break;

                case 2:
                    tipText = "TIP: It's hard to get a job or beg if you drink or have poor hygiene.";
                break;

                case 3:
                    tipText = "TIP: Don't let your happiness get too low.";
                break;

                case 4:
                    tipText = "TIP: Being hungry will affect your happiness.";
                break;

                case 5:
                    tipText = "TIP: It's best to beg at certain times when more people are out.";
                break;

                case 6:
                    tipText = "TIP: Make sure to find a safe place to sleep at night.";
                break;

                case 7:
                    tipText = "TIP: Don't let yourself get too cold.";
                break;

                case 8:
                    tipText = "TIP: Find a shop to buy food and other things.";
                break;

                case 9:
                    tipText = "TIP: You can find food in trash, but you might become ill.";
                break;

                case 10:
                    tipText = "TIP: Most people ignore the homeless.";
                break;

        }

        tipText += demoText;
        // The goals and the tip replace the story while the text is clear.
        theText.text = "SURVIVE THE STREETS \n \n \n 1: Get a Job. \n\n 2: Find a permanent home. \n\n 3: Keep them for 3 days.\n\n\n\n"+tipText;
    }

    IEnumerator fadeThree()
    {
        yield return new WaitForSeconds(0.1f);

        float t = 0f;
        while (t < 1f)
        {
            Color newColor = Color.Lerp(theText.color, Color.white, t);
            theText.color = newColor;

            yield return null;
            t += Time.deltaTime / 5f;
        }
        // Holds the goals for 2 seconds, plays the door sound, and removes the overlay 1.2 seconds
        // later.
        yield return new WaitForSeconds(2f);
        Tramp.theTramp.GetComponent<AudioSource>().PlayOneShot(doorClip);
        yield return new WaitForSeconds(1.2f);
        Destroy(transform.parent.gameObject);
    }

    void Update () {
        
	}
}
