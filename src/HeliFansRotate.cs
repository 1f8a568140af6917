using UnityEngine;

public class HeliFansRotate : MonoBehaviour 
{	
	[SerializeField]public Vector3 _rotSpeed;
	
	// Update is called once per frame
	void Update () 
	{
		// _rotSpeed is in degrees per second per axis, so the spin does not depend on frame rate.
		transform.Rotate(_rotSpeed * Time.deltaTime);
	}
}
