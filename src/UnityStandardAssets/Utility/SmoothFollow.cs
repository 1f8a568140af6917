using UnityEngine;

namespace UnityStandardAssets.Utility
{
	/// <summary>
	/// Keeps the camera behind and above the target, easing toward its yaw and height each frame.
	/// </summary>
	public class SmoothFollow : MonoBehaviour 
	{                
		[SerializeField]
        Transform target;
 
	    [SerializeField]
		float rotationDamping;
	    [SerializeField]
		float heightDamping;
	    [SerializeField]
		float distance = 10.0f;
	    [SerializeField]
		float height = 5.0f;	

	void Start () 
	{

	}
	/// <summary>
	/// LateUpdate runs after all Update calls, so the target's final pose for the frame is
	/// followed.
	/// </summary>
	void LateUpdate () 
	{
		if (!target)
	        return;

		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		// LerpAngle wraps correctly, e.g. going from 350 to 10 passes through 0 rather than
		// through 180.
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
		// The offset uses yaw alone, so the target's pitch and roll never tilt the camera's
		// position.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		
		// Set the height of the camera
		transform.position=new Vector3(transform.position.x, currentHeight, transform.position.z);
		
		// Always look at the target
		transform.LookAt (target);
	}
	}
}
