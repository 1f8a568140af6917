/*
 * Each frame rotates the object's local position by Speed * deltaTime degrees about an axis
 * through the parent's origin, chosen from move_axis_target in Start. The object circles the
 * parent without changing its own rotation.
 */
using UnityEngine;

public class StarRotation : MonoBehaviour {

    float step = 0;
    Quaternion rotation;
    Vector3 position;
    Vector3 target_axis = new Vector3();
    public float Speed;
    public Axis move_axis_target;

     public enum Axis { forward, back,left,right,top, down };
     
	// Use this for initialization
	void Start () 
	{
        switch(move_axis_target)
        {
            case Axis.forward:target_axis = Vector3.forward;break;
            case Axis.back: target_axis = -Vector3.forward; break;
            case Axis.right: target_axis = Vector3.right; break;
            case Axis.left: target_axis = -Vector3.right; break;
            case Axis.top: target_axis = Vector3.up; break;
            case Axis.down: target_axis = -Vector3.up; break;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
      	step = Speed * Time.deltaTime;
        
        // Scaling a unit axis gives a turn about that axis alone; for example, Speed 30 at 0.02 s
        // per frame turns 0.6 degrees.
        rotation = Quaternion.Euler(target_axis * step);
        position = rotation * transform.localPosition;
        transform.localPosition = position;

	}
}
