/*
 * Moves the object each frame from horizontal and vertical input.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerMovement : MonoBehaviour {
    
    public float moveSpeed;
    public PlayerMovement()
    {
        moveSpeed = 3;
    }
    public virtual void Update()
    {
        // Scaling by Time.deltaTime makes moveSpeed units per second, independent of frame rate.
        transform.Translate(Input.GetAxis("Horizontal") * moveSpeed * Time.deltaTime, 0, Input.GetAxis("Vertical") * moveSpeed * Time.deltaTime);
    }
    public virtual void Main()
    {
    }
}
