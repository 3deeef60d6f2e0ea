/*
 * Shows one line of text in a bubble with a punch-scale pop. Ordinary bubbles fade and destroy
 * themselves about 2.75 seconds later. Choice bubbles stay until clicked, pass the click to a
 * ChoiceBubbles object in the scene, and are removed through choiceWait.
 */
using UnityEngine;
using System.Collections;

public class MessageBubble : MonoBehaviour {
	
	public string whatToSay;
	public bool isWhite;
	public TextMesh theText;
	public bool isChoiceBubble;
	public bool isYes;
	/// <summary>
	/// Shared by all bubbles: set when any bubble speaks and cleared when any bubble is destroyed.
	/// </summary>
	public static bool isShowing;

	// Use this for initialization
	void Start () {
	}
	
	#region custom
	public void saySomething(string someText) {
		theText.text = someText;
		// These checks are separate ifs, so the last one met wins: a 25-character line passes 18
		// and 22 and ends at size 23.
		if (theText.text.Length > 18){
			theText.fontSize = 26;
		} if (theText.text.Length > 22){
			theText.fontSize = 23;
		} if (theText.text.Length > 28){
			theText.fontSize = 22;
		} if (theText.text.Length > 30){
			theText.fontSize = 21;
		} if (theText.text.Length > 34){
			theText.fontSize = 16;
		}
		iTween.PunchScale(gameObject,new Vector3(0.35f,0.35f,0.35f),0.7f);
		GetComponent<SpriteRenderer>().color = Color.white;
		theText.color = Color.white;
		if (isWhite){
			theText.color = Color.black;
		} else {
			theText.color = Color.white;
		}
		isShowing = true;
		if (!isChoiceBubble){
			StartCoroutine("wait");
		}
	}
	
	void OnMouseDown(){
		if (isChoiceBubble){
			if (isYes){
				FindObjectOfType<ChoiceBubbles>().choiceYes();
			} else {
				FindObjectOfType<ChoiceBubbles>().choiceNo();
			}
		}
	}
	
	private IEnumerator wait(){
		yield return new WaitForSeconds(2.05f);
		iTween.ColorTo(gameObject,Color.clear,0.35f);
		iTween.ColorTo(theText.gameObject,Color.clear,0.35f);
		yield return new WaitForSeconds(0.7f);
		isShowing = false;
		Destroy(gameObject);
	}
	
	public IEnumerator choiceWait(){
		yield return new WaitForSeconds(0.2f);
		iTween.ColorTo(gameObject,Color.clear,0.35f);
		iTween.ColorTo(theText.gameObject,Color.clear,0.35f);
		yield return new WaitForSeconds(0.7f);
		isShowing = false;
		Destroy(gameObject);
	}


	#endregion
}
