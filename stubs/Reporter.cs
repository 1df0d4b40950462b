// Stand-in for the Reporter log viewer (outside code, not rebuilt here): keeps the Debug.Log lines and shows the new ones when drawn.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    List<string> lines = new List<string>();
    int shown;

    void OnEnable() { Debug.Logged += Keep; }
    void OnDisable() { Debug.Logged -= Keep; }
    void Keep(string line) { lines.Add(line); }

    public void OnGUIDraw()
    {
        for (; shown < lines.Count; shown++) Engine.Say("log: " + lines[shown]);
    }
}
