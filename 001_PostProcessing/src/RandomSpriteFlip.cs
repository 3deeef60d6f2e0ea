using UnityEngine;

public class RandomSpriteFlip : MonoBehaviour {

	void Awake () {
	
		// Values 0 to 4 out of 0 to 9, so half of all objects are mirrored.
		if (Random.Range(0,10) < 5){
	    
		    if (GetComponent<SpriteRenderer>()){
				GetComponent<SpriteRenderer>().flipX = true;
			}
			else{
				transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			}
			
			// A building's box colliders are mirrored along with the image so their centers match
			// the flipped look.
			if (GetComponent<Building>()){
				BoxCollider[] usedColliders = GetComponents<BoxCollider>();
				for (int i=0; i<usedColliders.Length; i++){
					usedColliders[i].center = new Vector3(-usedColliders[i].center.x, usedColliders[i].center.y, usedColliders[i].center.z);
				}
			}
			
		}
		
		// These set an absolute scale rather than multiplying the current one, keeping a mirror
		// flip's sign on x. The z > 220 check comes second, so for far objects 1.5 replaces 1.2.
		if (transform.position.z > 120f){
			transform.localScale = new Vector3(Mathf.Sign(transform.localScale.x)*1.2f,1.2f,1.2f);
		}
		
		if (transform.position.z > 220f){
			transform.localScale = new Vector3(Mathf.Sign(transform.localScale.x)*1.5f,1.5f,1.5f);
		}
	    
	}
}
