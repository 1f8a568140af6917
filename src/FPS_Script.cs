/*
 * Shows frame timing in a UI text, averaged over each span of just over updateInterval seconds of
 * real time, then restarts the count.
 */
using UnityEngine;
using UnityEngine.UI;
public class FPS_Script : MonoBehaviour 
{
	public Text fpsText; 

	private float lastInterval;
	private int frames = 0;
	private float updateInterval = 1;
	
	// Use this for initialization
	void Start () 
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// For example, 60 frames over 1.0 s gives 60.00FPS and 16.7ms.
			float fps = frames / (timeNow - lastInterval);
			// The floor on fps keeps the division from reaching zero.
			float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
			fpsText.text = ms.ToString("f1") + "ms " + fps.ToString("f2") + "FPS";
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
