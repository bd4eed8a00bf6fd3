/*
 * Eases the camera toward Target on each physics step, along the enabled axes only. With only X
 * on, Y is pinned to yOffset. With only Y on, X is pinned to xOffset. With both on, no offset
 * applies. With neither on, or no Target, the camera stays still.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    public Transform Target;
    public bool xFollow;
    public bool yFollow;
    public float xOffset;
    public float yOffset;

	private void FixedUpdate ()
	{
        if (Target != null)
        {
            if (xFollow && !yFollow)
            {
                transform.position = Vector2.Lerp(transform.position - new Vector3(xOffset, 0), Target.position, 2.5f*Time.deltaTime);
                // Lerp yields a Vector2, so z became 0 above, and z - 10 here sets it to -10.
                transform.position = new Vector3(transform.position.x + xOffset, 0 +yOffset, transform.position.z - 10);
            }
            else if (yFollow && !xFollow)
            {
                transform.position = Vector2.Lerp(transform.position - new Vector3(0, yOffset), Target.position, 2.5f * Time.deltaTime);
                transform.position = new Vector3(0 + xOffset, transform.position.y + yOffset, transform.position.z - 10);
            }
            else if (xFollow && yFollow)
            {
                transform.position = Vector2.Lerp(transform.position, Target.position, 2.5f * Time.deltaTime);
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 10);
            }
        }

        
    }

}
