/*
 * Hides the renderer on 30 of 100 rolls; otherwise it picks a random sprite, rerolling while the
 * pick matches the index last chosen by any instance, which is kept in static previousInt.
 */
using UnityEngine;

public class RandomDecor : MonoBehaviour {
	
	public Sprite[] possibleSprites;
	public SpriteRenderer theRenderer;
	
	static int previousInt = 0;
	
	void Start () {
		if (Random.Range(0,100) < 30){
			theRenderer.enabled = false;
		}
		else{
			int usedInt = Random.Range(0,possibleSprites.Length);
			while (possibleSprites.Length > 1 && usedInt == previousInt){
				usedInt = Random.Range(0,possibleSprites.Length);
			}
			previousInt = usedInt;
			theRenderer.sprite = possibleSprites[usedInt];
		}
	}
	
}
