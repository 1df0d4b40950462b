using UnityEngine;

/// <summary>
/// Swaps the ocean texture every seventh frame.
/// </summary>
public class OceanMovement : MonoBehaviour {

    Material mat;
    MeshRenderer rend;
	public Texture[] oceanAnim;
    public int i;
    public int j;

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<MeshRenderer>();
        mat = rend.material;
    }

    // Update is called once per frame
    void Update()
    {

		if (j>5) {
			j = 0;
			mat.mainTexture = oceanAnim[i];
			// i advances with each swap, so the textures show in order.
			i++;
			if (i >= oceanAnim.Length) {
				i = 0;
			}
		}

		j++;
        
    }
}
