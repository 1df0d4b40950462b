using UnityEngine;

/// <summary>
/// Shows only the gun whose index matches the saved GunSelected preference, defaulting to index 0.
/// </summary>
public class PlayerMainMenuIdle : MonoBehaviour {

	public GameObject[] guns;

	// Use this for initialization
	void Start () {
	}
	void OnEnable()
	{
		for (int i = 0; i<guns.Length ; i++){
			if (i == PlayerPrefs.GetInt ("GunSelected")) {
				guns [i].SetActive (true);
			} else {
				guns [i].SetActive (false);
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Animation event at the end of the idle clip; fires the change trigger.
	/// </summary>
	public void EndAnim()
	{
		GetComponent<Animator> ().SetTrigger ("change");
	}
}
