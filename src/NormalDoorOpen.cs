/*
 * Swings the parent door 90 degrees, in 2-degree steps per physics step, once a Player or Enemy
 * enters this trigger; InverseDirection flips the swing.
 */
using UnityEngine;

public class NormalDoorOpen : MonoBehaviour {
	public bool InverseDirection;
	public NormalDoorOpen otherDoor;
	AudioClip DoorOpenSound;
	public bool moved;
	private bool moving;
	private float angle;
	// Use this for initialization
	void Start () {
		SoundManager m = FindObjectOfType (typeof(SoundManager)) as SoundManager;
		DoorOpenSound = m.normalDoorOpen;
		moved = false;
		angle = 0f;
	}
	
	void FixedUpdate () {
		if (moving) {
			int iD = 0;
			if (InverseDirection) {
				iD = -1;
			} else {
				iD = 1;
			}

			if (angle < 90) {
				Transform door = this.transform.parent;
				door.RotateAround (door.position, Vector3.up, iD * 2f);
				angle += 2f;
			} else {
				moving = false;
			}

		}
	}
	void OnTriggerEnter(Collider coll) {
		if (moved == false) {

			if (coll.gameObject.tag == "Player" ||coll.gameObject.tag == "Enemy") {
				moving = true;
				this.transform.parent.GetComponent<AudioSource> ().PlayOneShot (DoorOpenSound);
				moved = true;
				// This only marks otherDoor as used, so its own trigger won't open it later; it
				// does not start that door moving.
				this.otherDoor.moved = true;
			}
		}
	}
}
