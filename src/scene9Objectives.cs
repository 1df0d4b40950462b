/*
 * Runs a four-part mission in order: plant the bomb, stop the tank, clear all enemies, then reach
 * destReach. Each completed part advances obj and sets changed, which opens the objective panel
 * with objsDescription[obj], plays a click and closes it 4 seconds later; obj 4 runs past the list
 * and marks the level clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene9Objectives : MonoBehaviour {

	public Text objDisplay;
	public Animator anim;
	int obj;
	public bool changed;
	SoundManager m;
	BombPlanting bPlanting;
	public SeekSteer tank;

	public bool obj1complete;
	public bool obj2complete;
	public bool obj3complete;

	public GameObject destReach;

	public MainGateBehavior GateScript;
	public string[] objsDescription = new string[]{
		"Plant the Bomb at Designated Position",
		"Detonate the Tank to Stop the Convoy from Reaching Destination",
		"Kill all Enemies",
		"Retrieve WarHeads"
	};


	// Use this for initialization
	void Start () {
		m = FindObjectOfType (typeof(SoundManager)) as SoundManager;

		objDisplay = GameObject.FindWithTag ("ObjDisplayText").GetComponent<Text> ();
		anim = objDisplay.gameObject.GetComponentInParent<Animator> ();
		Disable ();

		// Only the first BombPlanting found is watched.
		bPlanting = FindObjectOfType (typeof(BombPlanting)) as BombPlanting;
		obj1complete = false;
		obj2complete = false;
		destReach.SetActive(false);

		obj = 0;
	}

	// Update is called once per frame
	void Update () {
		// Checked every frame, ahead of the objectives: a disabled gate script sets game over.
		if (GateScript.enabled == false) {
			InGameCanvasMenuManager.gameOver = true;
		}
	
		if (obj1complete == false) {															//Bomb Planting Obj
			if (bPlanting.bombplanted == true) {
				obj1complete = true;
				obj = 1;
				changed = true;
			}
		}  else if (obj2complete == false) {													//Tank Convoy Obj
			// The tank counts as stopped when its SeekSteer component is disabled, not merely when
			// it stops driving.
			if (tank.enabled == false) {
				obj2complete = true;
				obj = 2;
				changed = true;
			}
		}else if (obj3complete == false) {														//Kill All Enemies
			if (GameObject.FindWithTag ("Enemy") == null) {
				// The destination is activated once, showing the last description; reaching it is
				// checked from then on, still only while no enemy is left.
				if (destReach.activeSelf == false) {
					destReach.SetActive (true); 
					obj = 3;
					changed = true;
				}
				if (destReach.GetComponent<AreaReachedScript> ().areaReached == true) {
					obj3complete = true;
					changed = true;
					obj = 4;
				}

			}
		} else {																				//Mission Complete
			Debug.Log ("You Win");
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
