/*
 * Chains three area triggers: only the current one is active, and reaching it hides it and
 * activates the next. Each step advances obj, which opens the objective panel with the matching
 * description and a click, then closes it 4 seconds later; after the third area obj is 3, past the
 * list, so the level is marked clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene8Objectives : MonoBehaviour {

	public Text objDisplay;
	public Animator anim;
	public string[] objsDescription = new string[]{
		"Find WarHeads",
		"WarHeads are missing. Access Server room to find its location",
		"WarHeads on its way to another location. Escape the Place"
	};

	int obj;
	SoundManager m;

	public bool objective1;
	public bool objective2;
	public bool objective3;
	public AreaReachedScript area1;
	public AreaReachedScript area2;
	public AreaReachedScript area3;



	/// <summary>
	/// Starting true shows the first description on the first Update.
	/// </summary>
	public bool changed = true;

	// Use this for initialization
	void Start () {
		m = FindObjectOfType (typeof(SoundManager)) as SoundManager;
		obj = 0;
		objDisplay = GameObject.FindWithTag ("ObjDisplayText").GetComponent<Text> ();
		anim = objDisplay.gameObject.GetComponentInParent<Animator> ();
		Disable ();
		area1.gameObject.SetActive (true);
		area2.gameObject.SetActive (false);
		area3.gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		// The else-if chain checks only the current objective, so at most one step completes per
		// frame.
		if (objective1 == false) {
			
			if (area1.areaReached == true) {
				objective1 = true;
				obj = 1;
				area1.gameObject.SetActive (false);
				area2.gameObject.SetActive (true);
				changed = true;
			}

		} else if (objective2 == false) {
			if (area2.areaReached == true) {
				objective2 = true;
				obj = 2;
				area2.gameObject.SetActive (false);
				area3.gameObject.SetActive (true);
				changed = true;
			}
		} else if (objective3 == false) {
			if (area3.areaReached == true) {
				objective3 = true;
				obj = 3;
				area3.gameObject.SetActive (false);
				changed = true;
			}
		}

		if (changed == true) {
			changed = false;
			anim.SetBool ("open/close", true);
			AssignText ();
			// Cancelling first restarts the timer, so each new objective stays up the full 4
			// seconds.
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
