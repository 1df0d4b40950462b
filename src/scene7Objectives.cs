/*
 * Tracks two objectives: clear all Enemy-tagged objects, then reach area, which stays hidden until
 * the first is done. Each change sets changed, opening the objective panel with
 * objsDescription[obj] and a click, then closing it 4 seconds later; obj 2 runs past the list and
 * marks the level clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene7Objectives : MonoBehaviour {

	public Text objDisplay;
	public Animator anim;
	public string[] objsDescription = new string[]{
		"Eliminate All Enemies",
		"Reach the Gate"
	};

	int obj;
	SoundManager m;

	public bool objective1;
	public bool objective2;
	public AreaReachedScript area;

	/// <summary>
	/// Starting true shows the first objective on the first Update.
	/// </summary>
	public bool changed = true;

	// Use this for initialization
	void Start () {
		m = FindObjectOfType (typeof(SoundManager)) as SoundManager;
		obj = 0;
		objDisplay = GameObject.FindWithTag ("ObjDisplayText").GetComponent<Text> ();
		anim = objDisplay.gameObject.GetComponentInParent<Animator> ();
		Disable ();
		area.gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		if (objective1 == false) {
			
			if (GameObject.FindGameObjectWithTag ("Enemy") == null) {				//Destroy All Enemies Objective
				objective1 = true;
				area.gameObject.SetActive (true);
				obj = 1;
				changed = true;
			}
			
		}  else {
			if (objective2 == false && area.areaReached == true) {
				objective2 = true;
				obj = 2;
				changed = true;

			}
		}

		if (changed == true) {
			changed = false;
			anim.SetBool ("open/close", true);
			AssignText ();
			// Cancelling first restarts the close timer for each new change.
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
