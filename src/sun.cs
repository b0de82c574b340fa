using UnityEngine;

public class sun : MonoBehaviour
{
    public GameObject controller;

    public GameObject ball;

    public GameObject caihong;

    private Vector3 originScale;

    // Use this for initialization
    void Start()
    {
        originScale = ball.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame inside 0.2 units, so onSuccess is called repeatedly.
        if((ball.transform.position - gameObject.transform.position).magnitude < 0.2)
        {
            controller.GetComponent<playingUIEvent>().onSuccess();
            Debug.Log("onSuccess");
            ball.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
            ball.GetComponent<SpriteRenderer>().sortingOrder = 2;
            // Grows 4% per frame until three times its start scale, about 28 frames, then shows
            // the score each frame.
            if(ball.transform.localScale.x < 3 * originScale.x)
            {
                ball.transform.localScale *= 1.04f;
            }
            else
            {
                controller.GetComponent<ShowScore>().ShowSuccess();
            }
            // Alpha steps 0.02 and need not hit zero exactly, so fading stops once it is not above zero.
            if (GetComponent<SpriteRenderer>().color.a > 0)
            {
                Color currentColor = GetComponent<SpriteRenderer>().color;
                currentColor.a -= 0.02f;
                GetComponent<SpriteRenderer>().color = currentColor;
                caihong.GetComponent<SpriteRenderer>().color = currentColor;
            }
        }
    }
}
