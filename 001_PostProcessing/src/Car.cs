/*
 * Moves a car to the right at 17 units per second and, every five seconds, checks whether to move
 * it back behind the tramp.
 */
using UnityEngine;
using System.Collections;



public class Car : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine("wait");
	}

	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(transform.position.x+(Time.deltaTime*17),transform.position.y,transform.position.z);
	}

	IEnumerator wait() {

		yield return new WaitForSeconds(5);
		if (transform.position.x > Tramp.theTramp.transform.position.x + 80) {
			// Once the car is more than 80 units past the tramp, it jumps to 300 to 1499 units
			// behind him and gets a new sound pitch.
			transform.position = new Vector3(Tramp.theTramp.transform.position.x - Random.Range(300,1500),transform.position.y,transform.position.z);
			GetComponentInChildren<AudioSource>().pitch = Random.Range(0.9f,1.1f);
		}

		StartCoroutine("wait");
	}
}
