/*
 * While the left mouse button is held, horizontal mouse motion turns the object about its local y
 * axis. The angle accumulates in rotx and is kept within plus or minus rot_angle degrees, while
 * the local x and z angles are preserved.
 */
using UnityEngine;

public class InsideViewRotation : MonoBehaviour 
{
    RaycastHit hit;
    Ray ray;
    float rotx;
    public float xSpeed;
    public float rot_angle;
	
	// Update is called once per frame
	void Update () 
    {
        if (Input.GetMouseButton(0))
        {
            rotx += Input.GetAxis("Mouse X") * -xSpeed * Time.deltaTime;
            rotx = ClampAngle(rotx, -rot_angle, rot_angle);
            Quaternion rotation = Quaternion.Euler(transform.localEulerAngles.x, rotx, transform.localEulerAngles.z);
            transform.localRotation = rotation;
        }
	}
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
