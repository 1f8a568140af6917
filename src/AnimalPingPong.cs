/*
 * Walks the object back and forth along PathPoints: it starts on the first point, moves toward the
 * current one each frame, and on arrival picks the next index, bouncing at either end.
 */
using UnityEngine;

public class AnimalPingPong : MonoBehaviour {

    int index;
    public GameObject[] PathPoints;
    int direction = 1;
	public float speed = 10;

	// Use this for initialization
	void Start () 
    {
        transform.position = PathPoints[index].transform.position;
	}
	
	// Update is called once per frame
	void Update () 
    {
        transform.position = Vector3.MoveTowards(transform.position, PathPoints[index].transform.position, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, PathPoints[index].transform.position) <= 0.1f)
        {
            GetNextPoint();
            }
        }
    
    void GetNextPoint()
    { 
        // With three points the index runs 0, 1, 2, 1, 0, 1 and so on.
        if(index <= 0)
        {
            direction = 1;
        }
        else if(index >= PathPoints.Length-1)
	    {
        direction = -1;
        }
        
        index = index + direction;
    }
}
