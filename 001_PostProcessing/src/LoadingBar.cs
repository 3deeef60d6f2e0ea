using UnityEngine;

/// <summary>
/// Keeps the bar's x at its starting x scale each frame.
/// </summary>
public class LoadingBar : MonoBehaviour {
	private Vector3 startScale;
	// Use this for initialization
	void Start () {
		startScale = transform.localScale;
		// The offset set here is replaced by the first Update, which puts x at the scale value
		// alone.
		transform.position = new Vector3(transform.position.x + startScale.x, transform.position.y, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(startScale.x, transform.position.y, transform.position.z);
	}
}
