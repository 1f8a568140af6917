using UnityEngine;
/// <summary>
/// Follows the target from behind at a set distance and height, easing its yaw and height toward
/// the target's.
/// </summary>
public class CameraScript : MonoBehaviour
{
    [SerializeField]
    Transform target;
    [SerializeField]
	float rotationDamping;
    [SerializeField]
	float heightDamping;
    [SerializeField]
	float distance=10.0f;
    [SerializeField]
	float height=5.0f;

	// Use this for initialization
	void Start () 
    {
	}
	/// <summary>
	/// Runs in LateUpdate so the target has finished moving this frame before the camera follows.
	/// </summary>
	void LateUpdate ()
    {
	if (!target)
            return;
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,wantedRotationAngle,rotationDamping*Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight,wantedHeight,heightDamping*Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position=target.position;
		// Only yaw is used for the offset, so the camera stays level behind the target. With
		// damping 2 at 60 fps, each frame closes about 3% of the gap.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		
		// Set the height of the camera
		transform.position=new Vector3(transform.position.x, currentHeight, transform.position.z);
		
		// Always look at the target
		transform.LookAt (target);
	}
}
