/*
 * Keeps the number of sunbeams near a limit set by the hour. Each frame it spawns one beam within
 * 24 units of the tramp if the count is below the limit, then resets the limit from the hour
 * table. It only adds beams; beams above the limit remove themselves once faded, through the
 * shared sunbeamCount.
 */
using UnityEngine;
using System.Collections;

public class SunbeamManager : MonoBehaviour {

    public float sunbeamLimit = 25;
    public GameObject sunbeam;
    public int sunbeamCount;

    bool shouldUpdate = true;

    public int levelMinWidth;
    public int levelMaxWidth;
    public static SunbeamManager theSunbeamManager;

    void Awake()
    {
        levelMinWidth -= 10;
        theSunbeamManager = this;
        // 25 becomes 15, but this value only holds until the first Update past 0.2 seconds
        // replaces it from the hour table.
        sunbeamLimit *= 0.6f;

    }

    void Update () {

        if (Time.timeSinceLevelLoad < 0.2f) { return; }

        // addSunbeam clears shouldUpdate and waitUpdate sets it again on a later frame, so at most
        // one beam is added per frame.
        if (sunbeamCount < sunbeamLimit && shouldUpdate)
        {
            addSunbeam();
        }

        //update the sunbeams in the sky based on time
        switch ((int)TimeManager.hours)
        {
           
            case 7:
                sunbeamLimit = 3;
                break;

            case 8:
                sunbeamLimit = 18;
                break;
                
            case 9:
                sunbeamLimit = 21;
                break;

            case 10:
                sunbeamLimit = 24;
                break;

            case 11:
                sunbeamLimit = 28;
                break;

            case 12:
                sunbeamLimit = 32;
                break;

            case 13:
                sunbeamLimit = 36;
                break;

            case 14:
                sunbeamLimit = 40;
                break;

            case 15:
                sunbeamLimit = 44;
                break;

            case 16:
                sunbeamLimit = 36;
                break;

            case 17:
                sunbeamLimit = 25;
                break;

            case 18:
                sunbeamLimit = 18;
                break;

            // Hours outside 7 to 18 allow no beams, so the existing beams fade out and remove
            // themselves.
            default:
                sunbeamLimit = 0;
                break;
        }
    }

    void addSunbeam()
    {
        shouldUpdate = false;
        StartCoroutine("waitUpdate");
        float x = Random.Range(Tramp.theTramp.transform.position.x - 24f, Tramp.theTramp.transform.position.x + 24f);
        // Placed at y 0 and z -2, tilted 22 degrees about z.
        Instantiate(sunbeam, new Vector3(x, 0, -2), Quaternion.Euler(0, 0, 22));
    }

    IEnumerator waitUpdate()
    {
        yield return new WaitForSeconds(0.001f);
        shouldUpdate = true;
    }
}
