/*
 * Holds one public per-object flag, set in the Inspector or by other scripts.
 */
using UnityEngine;

public class ShouldFlip : MonoBehaviour {

    public bool shouldFlip;
}
