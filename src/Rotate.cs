/*
 * Spins the object about its y Euler angle at 100 degrees a second, keeping the starting x and z
 * angles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;


public class Rotate : MonoBehaviour
{
    private Vector3 angle;
    private void Start()
    {
        angle = transform.eulerAngles;

    }

    // Update is called once per frame
    private void Update()
    {
        angle.y += Time.deltaTime * 100;
        transform.eulerAngles = angle;
    }
}
