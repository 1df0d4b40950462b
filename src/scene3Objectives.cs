/*
 * Tracks two objectives: clear all Enemy-tagged objects, which then activates General, and clear
 * them again. Each step sets changed, which opens the objective panel, plays a click, shows
 * objsDescription[obj] and closes the panel 4 seconds on; obj 2 is past the list, so it marks the
 * level clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene3Objectives : MonoBehaviour {

	public Text objDisplay;
	public Animator anim;
	public string[] objsDescription = new string[]{
		"Eliminate All Enemies",
		"Find and Eliminate General Clyne"
	};

	int obj;
	/// <summary>
	/// Starts false, so no objective is shown at start; the panel stays closed until enemies are
	/// cleared.
	/// </summary>
	public bool changed = false;
	public bool objective1;
	public bool objective2;
	public GameObject General;

	SoundManager m;

	// Use this for initialization
	void Start () {
		m = FindObjectOfType (typeof(SoundManager)) as SoundManager;
		obj = 0;
		General.SetActive (false);
		objDisplay = GameObject.FindWithTag ("ObjDisplayText").GetComponent<Text> ();
		anim = objDisplay.gameObject.GetComponentInParent<Animator> ();
		Disable ();
	}

	// Update is called once per frame
	void Update () {
		if (objective1 == false) {
			
			if (GameObject.FindWithTag ("Enemy") == null && objective1 == false) {				//Destroy All Enemies Objective
				objective1 = true;
				obj = 1;
				General.SetActive (true);
				changed = true;
			}
		}  else if (objective2 == false) {
			
			// The second objective is met once the activated General, tagged Enemy, is gone as
			// well.
			if (GameObject.FindWithTag ("Enemy") == null) {
				objective2 = true;
				obj = 2;
				changed = true;
			}
		}

		if (changed == true) {
			changed = false;
			anim.SetBool ("open/close", true);
			AssignText ();
			// Cancelling first restarts the timer for each new change.
			CancelInvoke ("Disable");
			Invoke ("Disable", 4f);
		}

	}
	public void Disable()
	{
		anim.SetBool ("open/close", false);
	}
	void AssignText()
	{
		m.buttonClick ();
		if (obj < objsDescription.Length) {
			objDisplay.text = objsDescription [obj];
		}
		else {
			InGameCanvasMenuManager manager = FindObjectOfType (typeof(InGameCanvasMenuManager)) as InGameCanvasMenuManager;
			manager.levelClear = true;
		}
	}

}
