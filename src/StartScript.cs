/*
 * Runs the start screen and its move into play. Playbtn_Clicked hides the menu, shows banner ads
 * and sets start, after which Update turns the main camera toward newrot; on arrival it enables
 * the orbit camera, space animation, panel and music. Escape and Back lead to a level reload or
 * the exit panel, and the static flags coordinate this with ButtonIconScript's interstitial ads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartScript : MonoBehaviour 
{
	bool start;
	Quaternion newrot;

    /// <summary>
    /// Static, so its value is shared across instances, and Start resets it on each scene load.
    /// </summary>
    public static bool isplaybtnclicked =false;
	public GameObject PlayTrainbtn;
	public AudioSource EngineSounds;
	public Animator[] wheelanimtor;
	public GameObject MainScreenPanel;
	public GameObject Audio;
	public Animation SpaceAnim;
	public GameObject TrainAnim;
	public MouseRotating camerafollow;
	public GameObject startAsteroid;
	public GameObject Logo;
	public float rotspeeed = 5;
	public GameObject ReplayBtn;
	public AudioSource HornSound;
	public GameObject HornBtn;
	public GameObject LocalLogo;
	public float time;
	public GameObject XmlCanvas;
	public bool exited = false;
	public GameObject exitPanel;
	public GameObject playbtn;
    public GameObject backbtn;
	public GameObject bannerAds;
	
	/// <summary>
	/// exitapp is set by Escape below and consumed by the check at the end of Update.
	/// </summary>
	static public bool exitapp = false;
	static public bool backpressed = false;


	// Use this for initialization
	void Start () 
	{	isplaybtnclicked = false;
		exitapp = false;
		backpressed = false;
		// Target for the intro camera turn: pitch -70, yaw 180.
		newrot = Quaternion.Euler(new Vector3(-70,180,0));
		SpaceAnim.Stop();
		
	}

	public void PlayTrain()
	{
		TrainAnim.GetComponent<Animation>()["TrainNewAnim"].speed = 1;
		PlayTrainbtn.SetActive(false);

		for(int i = 0; i< wheelanimtor.Length; i++)
		{
			wheelanimtor[i].SetBool("Play", true);
		}
		EngineSounds.mute = false;
	}
	
	public void PausePlayTemp()
	{
		// Any scale other than 1, not just 0, switches back to 1.
		Time.timeScale = (Time.timeScale == 1 ? 0 : 1);
	}
	


    public void Playbtn_Clicked()
    {
        isplaybtnclicked = true;

        XmlCanvas.SetActive(false);
        playbtn.SetActive(false);
        backbtn.SetActive(true);
		bannerAds.SetActive (true);
		bannerAds.GetComponent<BannerAdsScript> ().DisplayBannerAds ();
		Camera.main.farClipPlane = 200f;
        start = true;

        if (LocalLogo.activeInHierarchy)
           { LocalLogo.SetActive(false); };

        Audio.GetComponent<AudioSource>().Stop();
        PlayTrainbtn.SetActive(false);
    }

         
	public void Horn()
	{
		if(!HornSound.isPlaying)
		{
			HornSound.Play();
		}
	}

	/// <summary>
	/// While the play button is hidden the scene is reloaded; otherwise the exit panel opens once,
	/// and exited blocks repeats until CancelExit clears it.
	/// </summary>
	public void Back()
	{
        if(!playbtn.activeInHierarchy)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else
        {
            if (exited == false)
            {
                exited = true;
                ShowExitScreen();
            }
        }
	}


	// Update is called once per frame
	void Update () 
	{
		if(start)
		{
			// Each step is capped at rotspeeed * deltaTime degrees; at 5 and 60 fps that is about
			// 0.083 degrees per frame.
			Camera.main.transform.localRotation = Quaternion.RotateTowards(Camera.main.transform.localRotation, newrot, (rotspeeed * Time.deltaTime));
		}
		
		// This check runs every frame, not only while start is set, so once the camera matches
		// newrot the same objects are switched on each frame.
		if (Quaternion.Angle (Camera.main.transform.localRotation, newrot) <= .1f) 
		{
			start = false;
			camerafollow.enabled = true;
			SpaceAnim.Play();
			MainScreenPanel.SetActive (true);
			if (!Audio.GetComponent<AudioSource> ().isPlaying) {
				Audio.GetComponent<AudioSource> ().Play ();
			}
			 startAsteroid.SetActive(false);
			Logo.SetActive(false);
		}
		
		// On build index 0, Escape before Play either closes a showing interstitial, marking
		// backpressed, or requests the exit panel; after Play, Escape reloads level 0.
		if (Input.GetKeyDown (KeyCode.Escape) && !isplaybtnclicked && Application.loadedLevel < 1) 
    { 
			if(ButtonIconScript.interstitialAdsShowing)
			{
				backpressed = true;
				XmlCanvas.GetComponent<ButtonIconScript>().InterstialAdClickedOrClosed(false);
			}
			else
			{
          		  	exitapp = true;
			}  
    }
    else if(isplaybtnclicked && Input.GetKeyDown (KeyCode.Escape) && Application.loadedLevel < 1)
    {
     Application.LoadLevel(0);
    }
		
		// The flags are cleared first so a request is handled only once, and the panel opens only
		// if it is not already open.
		if(exitapp)
		{
			exitapp = false;
			backpressed = false;
			if(exited == false)
			{
				exited = true;
				exitPanel.SetActive(true);
				XmlCanvas.GetComponent<ButtonIconScript>().InterstialAdClickedOrClosed(false);
			}
		}
	}
	
	void ShowExitScreen()
	{
		exitPanel.SetActive(true);
	}
	
	public void Exit()
	{
		Application.Quit();
	}

	public void CancelExit()
	{
		exited = false;	
		exitPanel.SetActive(false);
	}

}
