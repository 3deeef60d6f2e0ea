/*
 * A drifting light shaft that registers itself with the SunbeamManager singleton on Start, moves
 * right at 0.2 units per second, and loops forever fading between its own random peak alpha and
 * zero. When it drifts more than 24 units from the tramp, it is hidden and moved ahead of the
 * tramp. Once the manager's count exceeds its limit, a near-invisible beam removes itself and
 * decrements that count.
 */
using UnityEngine;
using System.Collections;

public class Sunbeam : MonoBehaviour {

    public float speed = 1f;
    /// <summary>
    /// True means the next cycle fades in; the flag flips after every cycle.
    /// </summary>
    private bool AlphaNegative = true;

    float alphaMax;
    float waitTime;

    SpriteRenderer theRenderer;

    static SunbeamManager sManager;

    Rigidbody2D theRigidbody;


    void Start () {
        sManager = SunbeamManager.theSunbeamManager;
        sManager.sunbeamCount++;
        alphaMax = Random.Range(0.04f, 0.055f);

        // The int overload gives a pause of 5 to 14 whole seconds between cycles.
        waitTime = Random.Range(5, 15);

        theRenderer = GetComponent<SpriteRenderer>();
        theRenderer.color = Color.clear;
        StartCoroutine("fadeColour");
       
	}
	
	void Update () {

        transform.position = new Vector3(transform.position.x + 0.2f * Time.deltaTime, transform.position.y, transform.position.z);
	}

    IEnumerator fadeColour()
    {
        yield return new WaitForSeconds(1f);
        Color curColor = theRenderer.color;

        while (true)
        {
            Color aValue;
            // Fades in only when hours are strictly between 6 and 19 and it isn't raining;
            // otherwise the cycle fades to zero.
            if (AlphaNegative && TimeManager.hours > 6 && TimeManager.hours < 19 && !TimeManager.isRaining)
            {
                aValue = new Color(1f, 1f, 0.8f, alphaMax);
            }
            else
            {
                aValue = new Color(1f, 1f, 0.8f, 0f);
            }          
            
            float t = 0f;
            while (t < 1f)
            {
                curColor = Color.Lerp(theRenderer.color, aValue, t);
                theRenderer.color = curColor;

                if (transform.position.x > Tramp.theTramp.transform.position.x + 24 || transform.position.x < Tramp.theTramp.transform.position.x - 24)
                {
                    theRenderer.color = new Color(1f, 1f, 0.8f, 0f);
                    int r = -10;
                    if (Tramp.theTramp.facingRight)
                    {
                        r = 10;
                    }
                    // Respawns 10 units toward the side the tramp faces, spread by 14 either way.
                    // With the tramp at x = 0 facing right, the new x lies between -4 and 24.
                    transform.position = new Vector3(Random.Range(Tramp.theTramp.transform.position.x - 14, Tramp.theTramp.transform.position.x + 14) + r, transform.position.y, transform.position.z);
                    // Set false so the flip below makes it true and the next cycle fades the beam
                    // in from zero.
                    AlphaNegative = false;
                    break;
                }

                yield return null;
                t += Time.deltaTime / 12;
            }
           
            AlphaNegative = !AlphaNegative;

            if (sManager.sunbeamCount > sManager.sunbeamLimit)
            {
                // Removal waits until the beam has faded out, so the beam does not vanish while
                // visible.
                if (theRenderer.color.a < 0.01f)
                {
                    sManager.sunbeamCount--;
                    Destroy(gameObject);
                }
            }
            yield return new WaitForSeconds(waitTime);
        }
    }
}
