/*
 * Pulses the font size of the child Text while its text equals Manager.instanca's selected level,
 * and selects that button; otherwise the size returns to the value captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTextFlash : MonoBehaviour {

	public Image okImage;
	private int initsize;
	private float scaler;
	private bool directionUP;

	// Use this for initialization
	void Start () {
		initsize = GetComponentInChildren<Text> ().fontSize;
		// Starting at 0 makes the first pulse grow from size 0 up to initsize + 2, at 100 points
		// per second.
		scaler = 0;
		directionUP = true;
	}
	
	// Update is called once per frame
	void Update () {


		if (GetComponentInChildren<Text> ().text.Equals (Manager.instanca.GetLevelSelected ())) {
			GetComponent<Button> ().Select ();
	
			if (directionUP) {
				scaler += Time.deltaTime * 100;
				GetComponentInChildren<Text> ().fontSize = (int)scaler;
				if (scaler >= initsize + 2) {
					directionUP = false;
				}
			} else {
				
				scaler -= Time.deltaTime * 100;
				GetComponentInChildren<Text> ().fontSize = (int)scaler;
				// The lower bound is a fixed 8, not initsize, so later pulses swing between 8 and
				// initsize + 2.
				if (scaler <= 8f) {
					directionUP = true;
				}
			}
		} else {
			GetComponentInChildren<Text> ().fontSize = initsize;
		}

	}
}
