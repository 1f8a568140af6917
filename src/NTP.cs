/*
 * Each frame pins the object to a fixed horizontal screen position, spritetexture.width * offset /
 * size pixels in from the right edge, while keeping its current screen height and depth under cam.
 */
using UnityEngine;

public class NTP : MonoBehaviour
{
    public Texture2D spritetexture;
    public Camera cam;
    public int size;
    public float offset;
 
    void Start()
    {
    }
 
    void Update()
    {
        float screenX = Screen.width - (spritetexture.width * offset / size);
        Vector3 screenPosition = cam.WorldToScreenPoint(gameObject.transform.position);
        Vector3 worldPosition = cam.ScreenToWorldPoint(new Vector3(screenX, screenPosition.y, screenPosition.z));
        gameObject.transform.position = worldPosition;
    }
}
