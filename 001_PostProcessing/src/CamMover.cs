/*
 * Keyboard camera controller read in LateUpdate. C toggles free movement and puts the camera at
 * height 1.6, L toggles an eased glide when A or D is released, and Z and X make Tramp speak
 * whether or not free movement is on. While free movement is active, WASD moves the camera in x
 * and y at speed units per second, and the shift keys step speed up or down.
 */
using UnityEngine;

public class CamMover : MonoBehaviour
{
    private bool decellerate;
    private float acceleration;
    public static bool activated = false;
    public float speed = 1.0f;

	void LateUpdate()
    {
        if(Input.GetKeyDown(KeyCode.C))
        {
            activate();
        }

        if(Input.GetKeyDown(KeyCode.L))
        {
            decellerate = !decellerate;
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
            Tramp.theTramp.miscSpeechWait();
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            Tramp.theTramp.saySomething("...Now what?");
        }



        if (activated)
        {
            
            // Each press changes speed by 0.1, clamped to the range 0..10.
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                speed -= 0.1f;

                if(speed < 0.0f)
                {
                    speed = 0.0f;
                }
            }

            if (Input.GetKeyDown(KeyCode.RightShift))
            {
                speed += 0.1f;

                if (speed > 10.0f)
                {
                    speed = 10.0f;
                }
            }

            // Held keys move the camera by speed * deltaTime each frame, so speed is in units per
            // second at any frame rate.
            if (Input.GetKey(KeyCode.A))
            {

                transform.position = new Vector3(transform.position.x - (speed * Time.deltaTime), transform.position.y, transform.position.z);
            }

            if (Input.GetKey(KeyCode.D))
            {

                transform.position = new Vector3(transform.position.x + (speed * Time.deltaTime), transform.position.y, transform.position.z);
            }

            if (Input.GetKey(KeyCode.W))
            {

                transform.position = new Vector3(transform.position.x, transform.position.y + (speed * Time.deltaTime), transform.position.z);
            }

            if (Input.GetKey(KeyCode.S))
            {

                transform.position = new Vector3(transform.position.x, transform.position.y - (speed * Time.deltaTime), transform.position.z);
            }

            // On release of A or D, iTween glides the camera a further 5 * speed units over 2 *
            // speed seconds; at speed 1 that is 5 units over 2 seconds.
            if(decellerate)
            {

                if (Input.GetKeyUp(KeyCode.A))
                {

                    iTween.MoveTo(gameObject, new Vector3(transform.position.x - (speed * 5.0f), transform.position.y, transform.position.z), speed * 2.0f);
                }
                if (Input.GetKeyUp(KeyCode.D))
                {

                    iTween.MoveTo(gameObject, new Vector3(transform.position.x + (speed * 5.0f), transform.position.y, transform.position.z), speed * 2.0f);
                }

            }
            
        }
       
    }

    public void activate()
    {
        // Height is reset on every toggle, both on and off; activated is static, so every instance
        // and other code share it.
        transform.position = new Vector3(transform.position.x, 1.6f, transform.position.z);
        activated = !activated;
    }

}
