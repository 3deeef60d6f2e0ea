/*
 * Each changeSprite call toggles the lamp; since isOn starts false, the first call shows the on
 * sprite.
 */
using UnityEngine;

public class LampSprite : MonoBehaviour {

	public SpriteRenderer theRenderer;
	public Sprite off;
	public Sprite on;
	private bool isOn;
	
	public void changeSprite() {
		isOn = !isOn;
		if (isOn){
			theRenderer.sprite = on;
		} else {
			theRenderer.sprite = off;
		}
	}
}
