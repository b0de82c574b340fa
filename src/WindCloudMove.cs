/*
 * Scrolls the wind object to the right in a loop. Each frame adds maxPathLength / 60 / duration,
 * so at 60 frames a second one pass takes duration seconds. Once the distance covered exceeds
 * maxPathLength, the object jumps back by that length.
 */
using UnityEngine;

public class WindCloudMove : MonoBehaviour
{
    public GameObject wind;
    public float maxPathLength;
    public float duration;
    private float currentPathLength;
	// Use this for initialization
	void Start()
    {
        currentPathLength = 0;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = wind.transform.position;
        pos.x += maxPathLength / 60 / duration;
        currentPathLength += maxPathLength / 60 / duration;
        if (currentPathLength > maxPathLength)
        {
            pos.x -= maxPathLength;
            currentPathLength -= maxPathLength;
        }
        wind.transform.position = pos;
    }
}
