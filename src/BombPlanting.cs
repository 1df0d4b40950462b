using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
public class BombPlanting : MonoBehaviour {    //place this script as a parent of a LandingZone where the player should drop his bomb
    Scene scene;
    public bool bombplanted;
    public GameObject bomb;
    public GameObject ActionButton;
    public GameObject locationDisplay;
    public bool triggered;
    public Sprite bombPlanting;
    public Sprite bombDetonating;
    public bool action = false;
    void Start()
    {
        action = false;
        scene = SceneManager.GetActiveScene();
        // Child order matters: child 0 must be the bomb and child 1 the location marker.
        bomb = transform.GetChild(0).gameObject; //find the bomb and locationDisplay components
        locationDisplay = transform.GetChild(1).gameObject;
        bomb.SetActive(false);
        locationDisplay.SetActive(true);
        // The action button stays hidden until the player enters the zone.
        if (ActionButton.activeSelf)
        {
            ActionButton.SetActive(false);
        }
        triggered = false;
    }

    void Update()
    {
       bool button= CrossPlatformInputManager.GetButtonDown("Action");
        if (button)
        {
            Debug.Log("pressed");
            // A press in the zone is kept for OnTriggerStay, which runs only in frames with a
            // physics step.
            action = triggered;
        }
        // triggered must be false, so the player must have left the zone. This keeps the press
        // that plants the bomb from also setting it off. Blow is static, so every BombBehaviour
        // explodes.
        if (bombplanted && !triggered && scene.name != "scene6" && bomb.activeSelf && button)            //if jeep with bomb just goes in the landing zone and not presses action the bomb doesnt blast automatically only when action is pressed
        {
            BombBehaviour.Blow = true;
            ActionButton.SetActive(false);
            // Disabled after detonation, so the check can't fire again.
            this.enabled = false;
        }
    }

    void OnTriggerEnter(Collider coll)        //letsss check if the jeep has entered the landing zone
    {
        // Acts only when the button is hidden, so a detonate button on show is never switched back
        // to the plant sprite.
        if (!ActionButton.activeSelf)
        {
            if (coll.tag == "Player" && !bombplanted)     //if it has and the bomb has not already been placed in the scene
            {

                
                ActionButton.SetActive(true);
                ActionButton.GetComponent<Image>().sprite = bombPlanting;
            }
        }
    }
    bool ActionButtonPressed()
    {
        if (InGameCanvasMenuManager.action)
        {
            InGameCanvasMenuManager.action = false;
            return true;
        }
        return false;
    }
    void OnTriggerStay(Collider coll)                  //extra sill to make sure
    {
        if (coll.tag == "Player")
        {
            triggered = true;
            if (!bombplanted && (action || CrossPlatformInputManager.GetButtonDown("Action")))     //as long as he is in the zone and the action button is clicked and the bomb wasnt planted we
            {                                                                                //activate the bomb and destroy the whole arrow animation thing too

                bombplanted = true;
                bomb.SetActive(true);
                locationDisplay.SetActive(false);
                // In scene6 the button hides once the bomb is planted, so this script never sets
                // it off there.
                if (scene.name != "scene6")
                {
                    ActionButton.GetComponent<Image>().sprite = bombDetonating;
                }
                else
                {
                    ActionButton.SetActive(false);
                }

            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.tag == "Player")
        {
            triggered = false;
            if (!bombplanted)
            {
                ActionButton.SetActive(false);
            }else if (scene.name == "scene6")
            {
                ActionButton.SetActive(false);
            }
        }
    }
}
