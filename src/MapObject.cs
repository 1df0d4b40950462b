/*
 * Holds a UI Image and a GameObject together as one record.
 */
using UnityEngine;
using UnityEngine.UI;
public class MapObject
{
    public Image icon { get; set; }
    public GameObject owner { get; set; }
}
