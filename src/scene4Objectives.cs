/*
 * Tracks two objectives: clear all Enemy-tagged objects, then reach area, whose object stays
 * hidden until the first is done. A change opens the objective panel, plays a click, shows
 * objsDescription[obj] and closes the panel after 4 seconds; obj 2 is past the list and marks the
 * level clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene4Objectives : MonoBehaviour {

	public Text objDisplay;
	public Animator anim;
	public string[] objsDescription = new string[]{
		"Eliminate All Enemies",
		"Find the Server Room"
	};

	int obj;

	public bool Objective1;
	public bool Objective2;

	SoundManager m;

	/// <summary>
	/// Starting true shows the first objective on the first Update.
	/// </summary>
	public bool changed = true;

	public AreaReachedScript area;

	// Use this for initialization
	void Start () {

		area.gameObject.SetActive (false);

		m = FindObjectOfType (typeof(SoundManager)) as SoundManager;
		obj = 0;
		objDisplay = GameObject.FindWithTag ("ObjDisplayText").GetComponent<Text> ();
		anim = objDisplay.gameObject.GetComponentInParent<Animator> ();
		Disable ();
	}

	// Update is called once per frame
	void Update () {
		if (Objective1 == false) {
			
			if (GameObject.FindWithTag ("Enemy") == null ) {				//Destroy All Enemies Objective
				Objective1 = true;
				obj = 1;
				area.gameObject.SetActive (true);
				changed = true;
			}
		}  else if (Objective2 == false) {
				
				// If the area has been hidden again meanwhile, it is re-shown first; reaching it
				// is checked from the next frame.
				if (area.gameObject.activeSelf == false) {
					area.gameObject.SetActive (true);
				}else if(area.areaReached == true){
					Objective2 = true;
					obj = 2;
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
