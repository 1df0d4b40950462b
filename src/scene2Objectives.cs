/*
 * Runs a two-step mission: once no Enemy-tagged object remains, the doors are re-enabled and the
 * area trigger shown, then reaching the area completes it. Every step sets changed, which opens
 * the objective panel with objsDescription[obj], plays a click and closes it after 4 seconds; once
 * obj runs past the descriptions the level is marked clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene2Objectives : MonoBehaviour {

	public Text objDisplay;
	public Animator anim;
	public string[] objsDescription = new string[]{
		"Eliminate All Enemies",
		"Find the Path to UnderGround Tunnels"
	};

	int obj;
	public bool objective1;
	public bool objective2;

	public bool changed = true;
	public AreaReachedScript area;
	public NormalDoorOpen[] doors ;

	SoundManager m;

	// Use this for initialization
	void Start () {
		m = FindObjectOfType (typeof(SoundManager)) as SoundManager;

		obj = 0;
		area.gameObject.SetActive (false);
		objDisplay = GameObject.FindWithTag ("ObjDisplayText").GetComponent<Text> ();
		anim = objDisplay.gameObject.GetComponentInParent<Animator> ();
		Disable ();
		if (doors != null) {
			// Disabling the door components stops their FixedUpdate, so no door swings until
			// enemies are cleared.
			doors [0].enabled = false;
			doors [1].enabled =false;
		}
	}

	// Update is called once per frame
	void Update () {
		if (objective1 == false) {
			
			if (GameObject.FindGameObjectWithTag ("Enemy") == null) {				//Destroy All Enemies Objective
				objective1 = true;
				doors [0].enabled = true;
				doors [1].enabled =true;
				obj = 1;
				area.gameObject.SetActive (true);
				changed = true;
			}
			
		}  
		else {
			if (objective2==false && area.areaReached==true) {
				objective2 = true;
				obj = 2;
				changed = true;

				}
		}

		if (changed == true) {
			changed = false;
			anim.SetBool ("open/close", true);
			AssignText ();
			// Cancelling first restarts the 4-second close, so a new change keeps the panel up its
			// full time.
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
