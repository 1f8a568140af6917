/*
 * ShowPlayBtn reveals PlayBtn and enables its Animator.
 */
using UnityEngine;

public class PlayBtnAnimTrigger : MonoBehaviour {
    public GameObject PlayBtn;

    void ShowPlayBtn()
    {
        PlayBtn.SetActive(true);
        PlayBtn.GetComponent<Animator>().enabled = true;
    }
}
