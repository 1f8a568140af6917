/*
 * Stops a train animation, plays the next sound in turn, and briefly swells and shrinks the
 * matching number object. TrainStop freezes the train, mutes the engine, halts the wheels, shows
 * the play button and sets up the pulse, which Update then animates.
 */
using UnityEngine;

public class StopTrain : MonoBehaviour {
    public GameObject TrainAnim;
    public GameObject Playbtn;
    public AudioSource SoundObject;
    public AudioSource EngineSounds;
    public Animator[] wheelanimtor;
    public AudioClip[] SoundArray;
    public GameObject[] Number;
    public GameObject tempobj;
    bool growing;
    bool shrinking;
    Vector3 newScale;
    Vector3 oldScale;
    int soundIndex = 0;
    int secondIndex = 0;

    void Start() {
    }

    /// <summary>
    /// soundIndex indexes both Number and SoundArray, so Number needs at least SoundArray.Length
    /// entries. The index wraps to 0 after the last sound.
    /// </summary>
    public void TrainStop() {
        tempobj = Number[soundIndex];
        TrainAnim.GetComponent<Animation>()["TrainNewAnim"].speed = 0;
        growing = true;
        EngineSounds.mute = true;
        for (int x = 0; x < wheelanimtor.Length; x++) {
            wheelanimtor[x].SetBool("Play", false);
        }
        Playbtn.SetActive(true);
        SoundObject.clip = SoundArray[soundIndex];
        SoundObject.Play();

        oldScale = Number[soundIndex].transform.localScale;

        growing = true;
        // The target is 0.2 larger on each axis. From scale 1 the pulse travels 0.2×√3 ≈ 0.35
        // units, so at 1 unit per second growing and shrinking take about 0.35 s each.
        newScale = new Vector3(Number[soundIndex].transform.localScale.x + 0.2f, Number[soundIndex].transform.localScale.y + 0.2f, Number[soundIndex].transform.localScale.z + 0.2f);

        if (soundIndex == SoundArray.Length - 1) {
            soundIndex = 0;
        }
        else {
            soundIndex++;
        }
    }
    void Update() {

        if (growing) {

            tempobj.transform.localScale = Vector3.MoveTowards(tempobj.transform.localScale, newScale, 1 * Time.deltaTime);

            // MoveTowards lands exactly on the target, so the distance reaches 0 and the pulse
            // switches to shrinking.
            if (Vector3.Distance(tempobj.transform.localScale, newScale) <= 0) {
                growing = false;
                shrinking = true;
            }
        }


        if (shrinking) {
            tempobj.transform.localScale = Vector3.MoveTowards(tempobj.transform.localScale, oldScale, 1 * Time.deltaTime);
            if (Vector3.Distance(tempobj.transform.localScale, oldScale) <= 0) {
                shrinking = false;
            }
        }
    }
}
