using UnityEngine;

/// <summary>
/// Turns the object toward the camera's position, not to match the camera's rotation. With a
/// perspective camera, sprites near the screen edges therefore tilt.
/// </summary>
public class Billboard : MonoBehaviour
{
    public Camera cameraToFace;

    void Start()
    {
        // If we didn't make the cameraToFace assignment in the Inspector,
        // set the cameraToFace as the camera that is rendering the scene.
        if (null == cameraToFace)
        {
            // Camera.main is read once here, so a camera tagged MainCamera later is never picked
            // up.
            cameraToFace = Camera.main;
        }
    }

    void Update()
    {
        // The camera is facing down its positive z-axis.
        // To make this object's visible face point at the camera,
        // point this object's z-axis regressively at the camera.
        transform.LookAt(cameraToFace.transform.position);
    }
}
