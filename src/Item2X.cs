/*
 * Busy flag for one 2X display: Play shows it and sets state 1, and Trigger_Animation_Finish hides
 * it and frees it again.
 */
using UnityEngine;
using DG.Tweening;

public class Item2X : MonoBehaviour {

    public int state = 0;

    public void Play() {
        gameObject.SetActive(true);
        state = 1;
    }

    public void Trigger_Animation_Finish() {
        state = 0;
        gameObject.SetActive(false);
    }
}
