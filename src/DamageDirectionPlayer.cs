/*
 * Drives the HUD damage-direction indicator. When damageDone is set, the image is made opaque and
 * rotated toward directionDamage relative to the player. Otherwise the image fades out.
 */
using UnityEngine;
using UnityEngine.UI;
public class DamageDirectionPlayer : MonoBehaviour {
    public bool damageDone;
    public Vector3 directionDamage;
    public GameObject dummyDamageDirection;
    public InGameCanvasMenuManager manager;
    public int damageCount;
    // Use this for initialization
    void Start () {
        damageCount = 1; manager = (InGameCanvasMenuManager)FindObjectOfType(typeof(InGameCanvasMenuManager));
        Color colDrct = manager.DamageDirection.color;
        colDrct.a = 0;
        manager.DamageDirection.color = colDrct;
    }
    
	// Update is called once per frame
	void Update () {
        float val = 0;
        if (damageDone)
        {
            damageDone = false;
            Color colDrct = manager.DamageDirection.color;
            colDrct.a = 1;
            manager.DamageDirection.color = colDrct;
            // Converts the world damage direction into the player's local space, so x points right
            // and z points forward.
            Vector3 newdir = transform.InverseTransformDirection(directionDamage);
            
            // 57.3 converts radians to degrees. Traced through the branches: forward (0,0,1) gives
            // 270-90=180, right (1,0,0) gives 90, behind gives 360 and left gives 270.
            if (newdir.x > 0)
            {
                if (newdir.z > 0)
                {
                    val = Mathf.Atan2(Mathf.Abs(newdir.z), Mathf.Abs(newdir.x)) * 57.3f;
                    val = 90 + val;
                }
                else if (newdir.z <= 0)
                {
                    val=Mathf.Atan2(Mathf.Abs(newdir.z), Mathf.Abs(newdir.x)) * 57.3f;
                    val = 90 - val;
                }
            }
            else if(newdir.x <= 0)
            {
                if (newdir.z > 0)
                {
                    val = Mathf.Atan2(Mathf.Abs(newdir.z), Mathf.Abs(newdir.x)) * 57.3f;
                    val = 270 - val;
                }
                else if (newdir.z <= 0)
                {
                    val = Mathf.Atan2(Mathf.Abs(newdir.z), Mathf.Abs(newdir.x)) * 57.3f;
                    val = 270 + val;
                }

            }

            Quaternion rot = Quaternion.Euler(new Vector3(0, 0, val));
            manager.DamageDirection.transform.rotation = rot;
        }
        else
        {
            Color colDrct = manager.DamageDirection.color;
            // Each frame, alpha moves toward 0 by a deltaTime fraction, for example about 1/60 of
            // what remains at 60 frames a second.
            colDrct.a = Mathf.Lerp(manager.DamageDirection.color.a, 0, Time.deltaTime);
            manager.DamageDirection.color = colDrct;
        }

    }
}
