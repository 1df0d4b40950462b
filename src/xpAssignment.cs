/*
 * Holds the UI pieces of one XP summary row: the row object, its heading, amount text, and XP and
 * dollar multiplier objects.
 */
using UnityEngine;

[System.Serializable]
public struct xpAssignment
{
    public GameObject gameObject;
    public GameObject heading;
    public UnityEngine.UI.Text amount;
    public GameObject XPmultiplier;
    public GameObject DollarMultiplier;

    public xpAssignment(GameObject h, GameObject a, GameObject x, GameObject o, GameObject d)
    {
        gameObject = o;
        heading = h;
        amount = a.GetComponent<UnityEngine.UI.Text>();
        XPmultiplier = x;
        DollarMultiplier = d;

    }
    /// <summary>
    /// Finds the parts by child position: 0 is the heading, 1 the amount text, 2 the XP multiplier
    /// and 4 the dollar multiplier. Child 3 is skipped, so the row's child order must match.
    /// </summary>
    public xpAssignment(GameObject obj)
    {
        gameObject = obj;

        heading = obj.transform.GetChild(0).gameObject;
        amount = obj.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>();
        XPmultiplier = obj.transform.GetChild(2).gameObject;
        DollarMultiplier = obj.transform.GetChild(4).gameObject;
    }
}
