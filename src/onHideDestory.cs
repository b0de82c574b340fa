/*
 * Destroys its object once it has been seen on screen at least once and is now off screen below
 * the camera's centre. The visibility flag keeps objects that start off screen from being removed
 * before they ever appear.
 */
using UnityEngine;

public class onHideDestory : MonoBehaviour
{
    private bool hasLoaded;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(!Camera.main)
        {
            return;
        }
        if (gameObject.GetComponent<SpriteRenderer>().isVisible)
        {
            hasLoaded = true;
        }
        if (!gameObject.GetComponent<SpriteRenderer>().isVisible && gameObject.transform.position.y < Camera.main.gameObject.transform.position.y)
        {
            if (hasLoaded)
            {
                Debug.Log("onHideDestroy");
                Destroy(this);
                Destroy(gameObject);
            }
        }
	}
}
