/*
 * Clicking the fountain polls every 0.2 seconds until the tramp is within 0.45 units of it on x,
 * then calls wash; a new click restarts the polling.
 */
using UnityEngine;
using System.Collections;

public class Fountain : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown(){
		StopAllCoroutines();
		StartCoroutine("wait");
	}
	
	IEnumerator wait(){
		yield return new WaitForSeconds(0.2f);
		if (transform.position.x - Tramp.theTramp.transform.position.x < 0.45f){
			if (transform.position.x - Tramp.theTramp.transform.position.x > -0.45f){
				Tramp.theTramp.wash();
			} else {
				StartCoroutine("wait");
			}
		} else {
			StartCoroutine("wait");
		}
	}
}
