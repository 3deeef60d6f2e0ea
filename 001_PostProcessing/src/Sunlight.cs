/*
 * Turns the light about its y axis at 0.49 degrees per second while its yaw is between 80 and 250,
 * and at 5.49 otherwise.
 */
using UnityEngine;

public class Sunlight : MonoBehaviour {

    Light theLight;

    int lightStage;
	
    void Start() {
        theLight = GetComponent<Light>();
    }

    void Update () {
        if (transform.rotation.eulerAngles.y < 250 && transform.rotation.eulerAngles.y > 80)
        {
            transform.Rotate(0, 0.49f * Time.deltaTime, 0);
        }
        else
        {
            transform.Rotate(0, 5.49f * Time.deltaTime, 0);
        } 
	}
}
