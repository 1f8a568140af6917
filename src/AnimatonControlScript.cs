/*
 * Drives one Animator bool parameter. It is set true at start when a name is configured, or when
 * StartAnim is called, and cleared after FinishedAnimLoop has been called more than numbOfLoops
 * times.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatonControlScript : MonoBehaviour {

    [SerializeField]
    string parameterName;
    [SerializeField]
    int numbOfLoops = 1;
    int currentLoop;
    Animator myCurrentAnim;

	// Use this for initialization
	void Start () 
    {
        myCurrentAnim = GetComponent<Animator>();
        // Empty or one-character names are skipped.
        if(parameterName.Length > 1)
        {
            myCurrentAnim.SetBool(parameterName, true);
        }
	}
	
	// Update is called once per frame


	void Update () 
    {
	}
    public void StartAnim(string _name)
    {
        parameterName = _name;
        currentLoop = 0;
        myCurrentAnim.SetBool(_name, true);
    }

    public void FinishedAnimLoop()
    {
        currentLoop++;
        // With numbOfLoops 1 the parameter clears on the second call, since the count must exceed
        // the limit.
        if(currentLoop > numbOfLoops)
        {
            myCurrentAnim.SetBool(parameterName, false);
        }
	}

    public void FinishedSplRing()
    {
        myCurrentAnim.SetBool("Scale", false);
        myCurrentAnim.SetBool("Descale", false);
    }
}
