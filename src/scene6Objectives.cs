/*
 * Counts bomb plantings at three sites: each BombPlanting is counted once, through its objective
 * flag, and lowers remainingBombs from 3. Any count change opens the objective panel with the
 * remaining count and closes it after 4 seconds; at zero the level is marked clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene6Objectives : MonoBehaviour {

	public Text objDisplay;
	public Animator anim;
	int obj;
	public BombPlanting b1;
	public BombPlanting b2;
	public BombPlanting b3;
	public bool objective1;
	public bool objective2;
	public bool objective3;
	SoundManager m;

	public bool changed = true;
	public int remainingBombs = 3;


	// Use this for initialization
	void Start () {
		m = FindObjectOfType (typeof(SoundManager)) as SoundManager;
		// Reset here, so any inspector value is overridden.
		remainingBombs = 3;
		obj = 0;
		objDisplay = GameObject.FindWithTag ("ObjDisplayText").GetComponent<Text> ();
		anim = objDisplay.gameObject.GetComponentInParent<Animator> ();
		Disable ();
	}

	// Update is called once per frame
	void Update () {
		// Sites planted in the same frame are all counted before the single panel update below.
		if (objective1 == false && b1.bombplanted == true) {
			changed = true;
			remainingBombs--;
			objective1 = true;
		}
		if (objective2 == false && b2.bombplanted == true) {
			changed = true;
			remainingBombs--;
			objective2 = true;
		}
		if (objective3 == false && b3.bombplanted == true) {
			changed = true;
			remainingBombs--;
			objective3 = true;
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
		if (remainingBombs > 0) {
			if (remainingBombs == 3) {
				objDisplay.text = "Plant 3 Bombs at Each Reactor";
			}
			else {
				// E.g. 1 left gives "Plant Remaining 1 Bomb"; 2 adds the plural s.
				objDisplay.text = "Plant Remaining "+remainingBombs+" Bomb"+((remainingBombs>1)?"s":"");
			}
			}
		else {
			InGameCanvasMenuManager manager = FindObjectOfType (typeof(InGameCanvasMenuManager)) as InGameCanvasMenuManager;
			manager.levelClear = true;
		}
	}
}
