/*
 * Orbits the object around target's position about one of target's six local directions, chosen by
 * rot_axis, at rot_speed degrees per second. The direction is read once in Start, so later turns
 * of target do not change the orbit axis.
 */
using UnityEngine;

public class RotAround : MonoBehaviour {

    public Transform target;
    Vector3 target_axis;
    public Axis rot_axis;
    public float rot_speed = 10f;
    public enum Axis { up, down, right, left, forward, back };
    
    // Use this for initialization
    void Start()
    {
        if(rot_axis == Axis.up){target_axis = target.up;}
        else if (rot_axis == Axis.down) { target_axis = -target.up; }
        else if (rot_axis == Axis.right) { target_axis = target.right; }
        else if (rot_axis == Axis.left) { target_axis = -target.right; }
        else if (rot_axis == Axis.forward) { target_axis = target.forward; }
        else if (rot_axis == Axis.back) { target_axis = -target.forward; }
    }

    // Update is called once per frame
    void Update()
    {
        transform.RotateAround(target.position, target_axis, rot_speed * Time.deltaTime);
    }
}
