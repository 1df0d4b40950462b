/*
 * Shows a single objective and marks the level clear once area reports it was reached: obj becomes
 * 1, past the one description, so AssignText takes the level-clear branch.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene5Objectives : MonoBehaviour {

	public Text objDisplay;
	public Animator anim;
	public string[] objsDescription = new string[]{
		"Infiltrate the Nuclear Reactor Zone",
	};

	int obj;
	public bool objective1;

	SoundManager m;

	/// <summary>
	/// Starting true shows the objective on the first Update; each change opens the panel, plays a
	/// click and closes it 4 seconds later, restarting that timer.
	/// </summary>
	public bool changed = true;
	public AreaReachedScript area;

	// Use this for initialization
	void Start () {
		m = FindObjectOfType (typeof(SoundManager)) as SoundManager;

		obj = 0;
		objDisplay = GameObject.FindWithTag ("ObjDisplayText").GetComponent<Text> ();
		anim = objDisplay.gameObject.GetComponentInParent<Animator> ();
		Disable ();
	}

	// Update is called once per frame
	void Update () {

		if (objective1 == false) {
			if (area.areaReached == true) {						
				objective1 = true;
				obj = 1;
				changed = true;
			}
		}

		if (changed == true) {
			changed = false;
			anim.SetBool ("open/close", true);
			AssignText ();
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
