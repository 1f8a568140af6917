/*
 * Keeps yaw x and pitch y as running angles seeded from the current rotation. In LateUpdate, only
 * while a touch is moving and the Train's Speed component allows it, the angles are turned by the
 * mouse axes and the object is placed distance units behind target along the new rotation.
 */
using UnityEngine;

/// <summary>
/// Orbits the camera around target at a fixed distance while a touch moves.
/// </summary>
public class MouseRotating : MonoBehaviour {

    public Transform target;
    public float distance = 10.0f;
    
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;

    public GameObject Train;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    private float x = 0.0f;
    private float y = 0.0f;

    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        
        x = angles.y;
        y = angles.x;
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }

    void LateUpdate()
    {
        if (target)
        {
            // Speed clears canRotate while its lever is being dragged, so a lever drag does not
            // also orbit the camera.
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved && Train.GetComponent<Speed>().canRotate)
            {
                Rotate();
            }
        }
    }

    void Rotate()
    {
        // With xSpeed 250, an axis value of 1 adds 250 * 0.02 = 5 degrees of yaw.
        x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
        y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

        // Only pitch is clamped; yaw can grow without bound.
        y = ClampAngle(y, yMinLimit, yMaxLimit);

        Quaternion rotation = Quaternion.Euler(y, x, 0);

        Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

        transform.rotation = rotation;
        transform.position = position;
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
