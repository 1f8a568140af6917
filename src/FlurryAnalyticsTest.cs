/*
 * Draws a two-row grid of six immediate-mode buttons, each making one analytics call through
 * FlurryAnalytics.Instance(), and quits the application on Escape. Every event name gets the
 * platform name appended, so the end buttons rebuild exactly the names that the timed-event
 * buttons started.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tester for all the unity api to native actions for event based
/// analytics
/// </summary>
public class FlurryAnalyticsTest : MonoBehaviour 
{
	/// <summary>
	/// The smaller screen side, less 40 pixels of margin, is split into three columns; a 1080-pixel
	/// side gives about 346.67 px. As a field initializer it is computed once when the component is
	/// created, so later screen-size changes are not reflected.
	/// </summary>
	private float _buttonWidth = (Mathf.Min (Screen.height, Screen.width)-40)/3;
	private float _buttonHeight = 60f;
	void OnGUI()
	{
		// Columns start at x = 10, 20 + width and 30 + 2 * width, leaving 10-pixel gaps; the two
		// rows sit at y = 100 and y = 200.
		if (GUI.Button (new Rect (10f, 100f, _buttonWidth, _buttonHeight), "Log Event")) 
		{
			FlurryAnalytics.Instance().LogEvent ("TEST_EVENT_NO_PARAMS_" + Application.platform.ToString ());
		}
		
		if (GUI.Button (new Rect (20f + _buttonWidth, 100f, _buttonWidth, _buttonHeight), "Log Event\n(With params)")) 
		{
			Dictionary<string, string> _eventParameters = new Dictionary<string, string> ();
			_eventParameters.Add ("key0", "val0");
			_eventParameters.Add ("key1", "val1");
			_eventParameters.Add ("key2", "val2");
			FlurryAnalytics.Instance().LogEvent ("TEST_EVENT_WITH_PARAMS_" + Application.platform.ToString (), _eventParameters, false);
		}
		
		if (GUI.Button (new Rect (30f + (2 * _buttonWidth), 100f, _buttonWidth, _buttonHeight), "Log Timed Event")) 
		{
			FlurryAnalytics.Instance().LogTimedEvent ("TEST_EVENT_TIMED_" + Application.platform.ToString ());
		}
		
		if (GUI.Button (new Rect (10f, 200f, _buttonWidth, _buttonHeight), "Log Timed Event\n(With params)")) 
		{
			Dictionary<string, string> _eventParameters = new Dictionary<string, string> ();
			_eventParameters.Add ("key0", "val0");
			_eventParameters.Add ("key1", "val1");
			_eventParameters.Add ("key2", "val2");
			FlurryAnalytics.Instance().LogTimedEvent ("TEST_EVENT_TIMED_WITH_PARAMS_" + Application.platform.ToString (), _eventParameters);
		}
		
		// Closes the event started by the plain Log Timed Event button, since both build the same
		// name.
		if (GUI.Button (new Rect (20f + _buttonWidth, 200f, _buttonWidth, _buttonHeight), "End Timed Event")) 
		{
			FlurryAnalytics.Instance().EndTimedEvent ("TEST_EVENT_TIMED_" + Application.platform.ToString ());
		}
		
		// Closes the timed event that was started with parameters, attaching its own separate set
		// of end parameters.
		if (GUI.Button (new Rect (30f + (2 * _buttonWidth), 200f, _buttonWidth, _buttonHeight), "End Timed Event\n(With params)")) 
		{
			Dictionary<string, string> _endEventParameters = new Dictionary<string, string> ();
			_endEventParameters.Add ("end_key0", "end_val0");
			_endEventParameters.Add ("end_key1", "end_val1");
			_endEventParameters.Add ("end_key2", "end_val2");
			FlurryAnalytics.Instance().EndTimedEvent ("TEST_EVENT_TIMED_WITH_PARAMS_" + Application.platform.ToString (), _endEventParameters);
		}
		
	}


	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			Application.Quit ();
		}
	}
}
