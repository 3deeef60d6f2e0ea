/*
 * Rewrites the papers-left label from Tramp.dailyIssueCount every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class papersCanvas : MonoBehaviour {

    public Text paperCountText;

    void Update() {
        paperCountText.text = "Papers left: " + Tramp.dailyIssueCount;
    }
}
