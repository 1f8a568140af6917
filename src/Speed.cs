/*
 * Turns a speed lever into train speed and engine sound. While the mouse is held over the 2D
 * collider named meter500, seen through levercam, SpeedArrow points at the cursor and its z angle
 * picks a speed and pitch pair. Holding the lever clears canRotate, which the orbiting camera
 * checks, and releasing the button sets it again.
 */
using UnityEngine;

public class Speed : MonoBehaviour {

    public Camera levercam;
    public Transform SpeedArrow;
    public GameObject Train;

    Quaternion rot;
    public  HeliFansRotate[] Wheels;
    public bool canRotate = true;
    public AudioSource EngineSound;

	// Use this for initialization
	void Start () 
    {
        // ChangeSpeed starts the engine sound if it is silent, so the train begins still with the
        // sound paused right after.
        ChangeSpeed(0, 0);
        EngineSound.Pause();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Input.GetMouseButton(0))
        {
            Ray ray = levercam.ScreenPointToRay(Input.mousePosition);
            // A zero direction makes the 2D raycast a point test at the ray's origin, returning
            // the collider under the cursor.
            RaycastHit2D hitobj = Physics2D.Raycast(ray.origin, Vector2.zero);

            if (hitobj.collider != null)
            {
                if (hitobj.collider.name == "meter500")
                {
                    canRotate = false;

                    Vector3 mousePos = levercam.ScreenToWorldPoint(Input.mousePosition);

                    Vector3 targetPos = new Vector3(0, 0, mousePos.y);

                    rot = Quaternion.LookRotation(-targetPos, mousePos - SpeedArrow.transform.position);
                    SpeedArrow.transform.rotation = rot;
                    
                    // Bands are 330 to 358 (speed 1), 300 to 330 (0.5), 280 to 300 (0.2) and 270
                    // to 280 (stop); any other angle leaves the speed unchanged.
                    if (SpeedArrow.transform.eulerAngles.z >= 330 && SpeedArrow.transform.eulerAngles.z < 358)
                    {
                        ChangeSpeed(1, 1.5f);
                    }
                    else if(SpeedArrow.transform.eulerAngles.z >= 300 && SpeedArrow.transform.eulerAngles.z < 330)
                    {
                        ChangeSpeed(0.5f, 1);
                    }
                    else if (SpeedArrow.transform.eulerAngles.z >= 280 && SpeedArrow.transform.eulerAngles.z < 300)
                    {
                        ChangeSpeed(0.2f, 0.8f);
                    }
                    else if(SpeedArrow.transform.eulerAngles.z >= 270 && SpeedArrow.transform.eulerAngles.z < 280)
                    {
                        ChangeSpeed(0, 0);
                    }
                }
            }
           
        }
        else if (Input.GetMouseButtonUp(0))
             {
                 canRotate = true;
             }
	}
    void ChangeSpeed(float TrainSpeed, float Pitch)
    {
        // The state name comes from this object's own Animation clip, but the speed is set on the
        // Train's Animation, so both must share that clip name.
        Train.GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = TrainSpeed;
        
        EngineSound.pitch = Pitch;
        if (!EngineSound.isPlaying)
        {
            EngineSound.Play();
        }
        
    }
}
