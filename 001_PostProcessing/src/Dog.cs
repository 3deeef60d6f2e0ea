/*
 * Controls a companion dog that shows itself only when GameManager's hasDog is not 0. Every half
 * second it checks its distance to the tramp, and when it is too far away, or behind a moving
 * tramp, it walks along x toward the tramp until it arrives or the tramp stops. Clicking it starts
 * the tramp's greeting, then plays a random bark and briefly raises the static bark flag. init
 * decides visibility and readiness and can be rerun through begin. Update, the mouse handlers and
 * stayCloseTimer check hasDog or isReady before acting.
 */
using UnityEngine;
using System.Collections;

public class Dog : MonoBehaviour {
    public enum states {WALKING, SITTING};
    public states currentState = states.SITTING;
    private Animator anim;
    private GameObject theTramp;
    public AudioClip[] woofs;
    private AudioSource theAudio;
    /// <summary>
    /// Static, so it is shared by every Dog; it is true for 0.2 seconds, starting 2.3 seconds after
    /// a click.
    /// </summary>
    public static bool bark = false;
    public Texture2D cursoritem;

    private float sitTime = 2f;
    private bool facingRight = true;

    /// <summary>
    /// Blocks a second click until the current interaction reaches its bark.
    /// </summary>
    private bool isTalking = false;
    /// <summary>
    /// Set when stayCloseTimer sends the dog toward the tramp and cleared when Update ends the
    /// walk; wander skips choosing a random spot while it is set.
    /// </summary>
    private bool movingCloser = false;
    /// <summary>
    /// Keeps the dog's own y and z, so Update's distance test measures only the x gap.
    /// </summary>
    private Vector3 target;

    public static Dog theDog;
    /// <summary>
    /// False until init finds a dog; gates clicks and cursor changes.
    /// </summary>
    private bool isReady = false;

    void Start () 
    {
        theAudio = GetComponent<AudioSource>();
        theDog = this;
        anim = GetComponent<Animator>();
        switchAnim(states.SITTING);
    
        StartCoroutine("init");
    }
    
    /// <summary>
    /// Reruns init so visibility and the ready flag follow the current hasDog value.
    /// </summary>
    public void begin()
    {
        StartCoroutine("init");
    }
    
    IEnumerator init()
    {
        yield return new WaitForSeconds(0.25f);
        theTramp = Tramp.theTramp.gameObject;
        // A hasDog of 0 means no dog; any other value shows it and starts the half-second follow
        // checks.
        if(GameManager.theGameManager.hasDog == 0)
        {
            isReady = false;
            setVisibility(false);
        }
        else
        {
            isReady = true;
            StartCoroutine("stayCloseTimer");
            setVisibility(true);
        }
    }

    void Update () 
    {
        if (GameManager.theGameManager.hasDog == 0)
        {
            return;
        }
        
        if (currentState == states.WALKING)
        {
            // Moves 3 units per second, about 0.05 per frame at 60 frames per second, and only
            // while the tramp is moving, so a tramp that stops leaves the dog sitting where it is.
            if (Vector3.Distance(gameObject.transform.position, target) > 0.25f && Tramp.theTramp.isMoving)
            {
                if(transform.position.x < target.x)
                {
                    transform.position = new Vector3(transform.position.x + (Time.deltaTime * 3), transform.position.y, transform.position.z);
                }
                else
                {
                    transform.position = new Vector3(transform.position.x - (Time.deltaTime * 3), transform.position.y, transform.position.z);
                }
            }
            else
            {
                switchAnim(states.SITTING);
                movingCloser = false;
            }
        }
    }
    
    void OnMouseDown()
    {
        if (!isTalking && isReady)
        {
            isTalking = true;
            // The greeting runs as a coroutine on the tramp, alongside interact below.
            Tramp.theTramp.StartCoroutine(Tramp.theTramp.helloDog());
            StartCoroutine("interact");
        }
    }
    
    void OnMouseEnter()
    {
        if(isReady)
        {
            Cursor.SetCursor(cursoritem, new Vector2(cursoritem.width/2, cursoritem.height/2), CursorMode.ForceSoftware);
        }
    }
    
    void OnMouseExit()
    {
        if(isReady)
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
    
    IEnumerator interact()
    {
        yield return new WaitForSeconds(2);
        // Integer Random.Range excludes the upper bound, so every clip can be picked; woofs must
        // hold at least one clip.
        theAudio.PlayOneShot(woofs[Random.Range(0,woofs.Length)]);
        yield return new WaitForSeconds(0.3f);
        bark = true;
        isTalking = false;
        yield return new WaitForSeconds(0.2f);
        bark = false;
    }
    
    public void setVisibility(bool isVisible) 
    {
        GetComponent<SpriteRenderer>().enabled = isVisible;
    }
    
    
    void switchAnim(states theState)
    {
        // Skipping an unchanged state means repeated calls from Update do not set the animator
        // parameter again.
        if(currentState == theState)
        {
            return;
        }
        currentState = theState;

        switch(currentState)
        {

	        case states.SITTING:
	            anim.SetBool ("IsSitting", true);
                break;
         
            case states.WALKING:
                anim.SetBool("IsSitting", false);
                break;
        }
    }
    
    IEnumerator wander()
    {
        if(!movingCloser)
        {
            // Integer overload, so the pause is 4 or 5 seconds.
            sitTime = Random.Range(4,6);
            yield return new WaitForSeconds(sitTime);
            // Offset from -6 to 5 around the tramp; the dog walks toward it for 2.95 seconds, then
            // sits whether or not it arrived.
            int x = Random.Range(-6,6);
            target = new Vector3(theTramp.transform.position.x + x, transform.position.y, transform.position.z);
            switchAnim(states.WALKING);
            yield return new WaitForSeconds(2.95f);
            switchAnim(states.SITTING);
        }
        StartCoroutine("wander");
    }
    
    /// <summary>
    /// Re-launches itself each time instead of looping. When there is no dog it ends without the
    /// restart below, and leaves init, which hides a dog that has left, running.
    /// </summary>
    IEnumerator stayCloseTimer()
    {
        yield return new WaitForSeconds(0.5f);
        if(GameManager.theGameManager.hasDog == 0)
        {
            yield break;
        }
        
        // Example: with the tramp at x 10, a dog at 14.5 is more than 4 ahead and turns back; a
        // dog at 11 follows only while the tramp moves.
        if(transform.position.x > theTramp.transform.position.x + 4 || (transform.position.x > theTramp.transform.position.x && Tramp.theTramp.isMoving) )
        {
            target = new Vector3(theTramp.transform.position.x, transform.position.y, transform.position.z);
            if(facingRight)
            {
                flip();
            }
            switchAnim(states.WALKING);
            movingCloser = true;
        }
        
        // Mirror of the test above; the dog cannot be both left and right of the tramp, so at most
        // one branch fires per check.
        if(transform.position.x < theTramp.transform.position.x - 4 || (transform.position.x < theTramp.transform.position.x && Tramp.theTramp.isMoving))
        {
            target = new Vector3(theTramp.transform.position.x, transform.position.y, transform.position.z);
            if(!facingRight)
            {
                flip();
            }
            switchAnim(states.WALKING);
            movingCloser = true;
        }
        StartCoroutine("stayCloseTimer");
    }
    
    public void flip()
    {
        gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
        facingRight = !facingRight; //Flips direction because we want to track which way it is facing.
    }
}
