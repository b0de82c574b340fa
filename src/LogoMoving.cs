using UnityEngine;

public class LogoMoving : MonoBehaviour
{
    Vector3 startPosition;
    Vector3 target;
    
    // Start is called before the first frame update
    void Start()
    {
        startPosition = gameObject.transform.position;
        target = Vector3.zero;
        target.y = startPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 position = gameObject.transform.position;
        // Moves a twentieth of the remaining gap each frame, easing toward x = 0 at the starting
        // height.
        Vector3 offset = (target - position)/20;
        gameObject.transform.position += offset;
    }
}
