/*
 * Calls Advance on this object's Typewriter when an enabled trigger fires: the chosen key or mouse
 * button pressed this frame.
 */
using UnityEngine;

public class AdvanceOnKeypressOrMouseInput : MonoBehaviour
{
    public bool useKeyCode;
    public KeyCode keyCode;
    public bool useMouseButton;
    public int mouseButton;

    private void Update()
    {
        if ((useKeyCode && Input.GetKeyDown(keyCode)) || (useMouseButton && Input.GetMouseButtonDown(mouseButton)))
        {
            GetComponent<Typewriter>().Advance();
        }
    }
}
