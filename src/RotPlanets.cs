using UnityEngine;

public class RotPlanets : MonoBehaviour {

    Vector3 Trans_Axis;
    public Axis rot_axis;
    public float rot_speed = 200f;

    public enum Axis { up, down, right, left, forward, back };
    
    // Use this for initialization
    void Start()
    {
        // The axis is captured once from this object's orientation at start.
        if(rot_axis == Axis.up){Trans_Axis = transform.up;}
        else if (rot_axis == Axis.down) { Trans_Axis = -transform.up; }
        else if (rot_axis == Axis.right) { Trans_Axis = transform.right; }
        else if (rot_axis == Axis.left) { Trans_Axis = -transform.right; }
        else if (rot_axis == Axis.forward) { Trans_Axis = transform.forward; }
        else if (rot_axis == Axis.back) { Trans_Axis = -transform.forward; }
    }

    // Update is called once per frame
    void Update()
    {
        // Turns about the world-space axis captured at start, through the object's own position.
        transform.RotateAround(transform.position, Trans_Axis, rot_speed * Time.deltaTime);
        
    }
}
