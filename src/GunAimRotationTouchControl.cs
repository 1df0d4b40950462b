/*
 * Turns a touch drag on this UI panel into gun-aim rotation for the player soldier. OnPointerDown
 * records which finger owns the panel. While the player's animator has Aim set, Update reads that
 * finger's movement for this frame through myTouchVal and passes it, with the scaled
 * sensitivities, to GunAimDragRotation. OnPointerUp releases the finger, after which the reported
 * movement is zero.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.EventSystems;
public class GunAimRotationTouchControl : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

    // Use this for initialization
    private float sensX;
    private float sensY;
    private Vector3 m_PreviousMouse;
    public GameObject player;
    public TouchScreenVal touch;
    [Range(0, 3)]
    public float sensitivity = 2f;
    /// <summary>
    /// -1 means no finger owns the panel, and myTouchVal then returns zero.
    /// </summary>
    private int touchId = -1;
    public bool beginDraging; //indicates that we can start dragging!
    public SoldierBehaviour playerBehavior;
    public float deltax;
    public float deltay;
    public Vector2 startPos;
    public Vector2 currPos;
    public bool dragging;
    public RectTransform rect;
    public Vector2 touchPosition;
	public float delta;
    public UnityStandardAssets.CrossPlatformInput.TouchPad pad;
	void Start () {
        beginDraging = false;
        // Saved sensitivities are whole numbers that are later divided by 100. A stored 50 with
        // sensitivity 2 gives a factor of 2 * 50 / 100 = 1.
        sensX = PlayerPrefs.GetInt("AimXSensitivity");
        sensY = PlayerPrefs.GetInt("AimYSensitivity");
        touchId = -1;
        pad = this.gameObject.GetComponent<TouchPad>();
        rect = gameObject.GetComponent<RectTransform>();
        
    }
	
	// Update is called once per frame
	void Update () {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            playerBehavior = player.GetComponent<SoldierBehaviour>();
        }
        else
        {
            // Dragging is honoured only while the Aim animator flag is set, and this is rechecked
            // every frame.
            if (playerBehavior.m_Anim.GetBool("Aim"))
            {
                beginDraging = true;
            }


            else
            {
                beginDraging = false;
            }
        }
        
        if (beginDraging)
        {
            Vector2 touchVal = myTouchVal();
            Debug.Log("" + touchVal.x + " " + touchVal.y);
            playerBehavior.GunAimDragRotation(touchVal.x, touchVal.y, sensitivity *sensX/100, sensitivity *sensY/100);
        }
    }
    Vector2 myTouchVal()
    {
        Vector2 val = Vector2.zero;
        if (touchId != -1 && Input.touchCount>0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                if (t.fingerId != touchId)
                {
                    continue;
                }
                // Began and Stationary move the anchor to the current position, so a finger that
                // pauses produces no movement.
                if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Stationary)
                {
                    startPos = t.position;
                    currPos = startPos;

                }
                else if (t.phase == TouchPhase.Moved)
                {
                    currPos = t.position;
                    // The delta is measured from last frame's position, and then the anchor moves
                    // up, so each frame reports only new motion. For example, (100, 200) to (104,
                    // 197) gives (4, -3).
                    val = currPos - startPos;
                    startPos = currPos;
                }
                else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    currPos = t.position;
                    startPos = t.position;
                }
                // Only the finger that owns the panel is processed, and the loop stops once it is
                // found.
                break;
            }
        }
        // Movement shorter than 0.1 pixels is reported as zero.
        if (val.magnitude < .1f)
        {
            val = Vector2.zero;
        }
        return val;
    }
    /// <summary>
    /// Normalizes the drag from startPos to currPos, then squares each component while keeping its
    /// sign. For example, (0.6, -0.8) becomes (0.36, -0.64), so small components count for less
    /// than large ones.
    /// </summary>
    void myAim()
    {

        Vector2 val = Vector2.zero;
        if (beginDraging)
        {
            if (dragging)
            {
                val = new Vector2(DeltaX(), DeltaY());
            }


            val.Normalize();
            int sign = -1;
            if (val.x >= 0)
            {

                sign = 1;
            }
            else
            {
                sign = -1;
            }
            val.x *= val.x;
            val.x *= sign;

            if (val.y >= 0)
            {
                sign = 1;
            }
            else
            {
                sign = -1;
            }
            val.y *= val.y;
            val.y *= sign;
            playerBehavior.GunAimDragRotation(val.x, val.y, sensitivity * sensX / 100, sensitivity * sensY / 100);
        }

    }

    /// <summary>
    /// Both delta methods also store their result in the public deltax and deltay fields.
    /// </summary>
    public float DeltaY()
    {
        deltay = currPos.y - startPos.y;
        return currPos.y - startPos.y;
    }
    public float DeltaX()
    {
        deltax = (currPos.x - startPos.x) ;
        return currPos.x - startPos.x;

    }

    public void OnPointerUp(PointerEventData data)
    {
        dragging = false;
        touchId = -1;

        

    }

    public void OnPointerDown(PointerEventData data)
    {
        dragging = true;
        touchId = data.pointerId;
    }
}
