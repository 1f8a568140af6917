using UnityEngine;

public class MovePlanet : MonoBehaviour {

    public Transform target;
    public float move_speed = 5f;

    // Update is called once per frame
    void Update()
    {
        // MoveTowards never overshoots, so the planet comes to rest exactly at the target.
        transform.position = Vector3.MoveTowards(transform.position, target.position, move_speed*Time.deltaTime);
    }
}
