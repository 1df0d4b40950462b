/*
 * Shows this scene's objective text in a popup. When the linked area is reached, it advances obj
 * and ends the level by setting the menu manager's levelClear. Setting changed opens the popup,
 * writes the text for obj and makes Disable close it four seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class scene1Objectives : MonoBehaviour
{
    public Text objDisplay;
    public Animator anim;
    int obj;
    public bool changed;
    public bool objective1;
    public AreaReachedScript area;
    private SoundManager m;
    public string[] objsDescription = {"Reach the Gate"};

    // Use this for initialization
    void Start()
    {
        m = (SoundManager)FindObjectOfType(typeof(SoundManager));
        
        obj = 0;
        objDisplay = GameObject.FindWithTag("ObjDisplayText").GetComponent<Text>();
        anim = objDisplay.gameObject.GetComponentInParent<Animator>();
        Disable();
    }

    public void Disable()
    {
        anim.SetBool("open/close", false);
    }
    void Update()
    {
     
        if (!objective1 && area.areaReached)
        {
            objective1 = true;
            obj = 1;
            changed = true;
        }
        if(changed)
        {
            changed = false;

            anim.SetBool("open/close", true);

            AssignText();
            // Cancelling first restarts the four-second timer if changed is set again while the
            // popup is open.
            CancelInvoke("Disable");
            Invoke("Disable", 4.0f);
        }
    }
    void AssignText()
    {
        m.buttonClick();
        // An obj past the last description means all objectives are done; with one entry, reaching
        // the area gives obj 1 and clears the level.
        if (obj < objsDescription.Length)
        {
            objDisplay.text = objsDescription[obj];
        }
        else
        {
            InGameCanvasMenuManager manager = (InGameCanvasMenuManager)FindObjectOfType(typeof(InGameCanvasMenuManager));
            manager.levelClear = true;

        }
    }
}
