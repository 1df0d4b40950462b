using UnityEngine;

/// <summary>
/// Start and Update also run in the editor. Start spawns a container only while none is set, so one
/// kept in the scene or from an earlier Start is not doubled.
/// </summary>
[ExecuteInEditMode]
public class ContainerSwap : MonoBehaviour {
    public MeshRenderer mesh;
    public Material mat;
    public GameObject prefabRedContainer;
    public GameObject prefabGreenContainer;
    public bool noteTransform;
    public bool assign;
    /// <summary>
    /// These statics are shared by all instances. The one marked notAssignthisObject records its
    /// transform, and every other one copies it.
    /// </summary>
    public static bool assignTransform;
    public bool notAssignthisObject;
    public static Vector3 pos;
    public static Vector3 scale;
    public static Quaternion rot;
    public GameObject Container;
    public GameObject obj;
    public bool changed=false;
    
    // Use this for initialization
    void Start () {
        mesh = gameObject.GetComponent<MeshRenderer>();
        mat = mesh.sharedMaterial;
        if (!notAssignthisObject && Container == null)
        {
            // Only these two material names spawn a container. Any other name leaves obj null and
            // the crate without one.
            if (mat.name == "crate UV 1 (Instance)")
            {
                obj = Instantiate(prefabGreenContainer) as GameObject;

            }
            else if (mat.name == "crate UV 2 (Instance)")
            {
                obj = Instantiate(prefabRedContainer) as GameObject;
            }
            Container = obj;
            if (Container != null)
            {
                Container.transform.SetParent(transform);
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (notAssignthisObject)
        {
            // noteTransform and assign act as one-shot inspector buttons and clear as soon as they
            // are handled.
            if (noteTransform)
            {
                noteTransform = false;
                pos = this.transform.localPosition;
                scale = this.transform.localScale;
                rot = this.transform.localRotation;
            }


            if (assign)
            {
                assign = false;
                assignTransform = true;
            }
        }
        else
        {
            // changed makes each copy apply once. Transforms noted later are not copied again.
            if (assignTransform && !changed && Container != null)
            {
                changed = true;
                Container.transform.localPosition = pos;
                Container.transform.localScale = scale;
                Container.transform.localRotation = rot;
            }
        }
	}
}
