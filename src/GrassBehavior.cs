using UnityEngine;

public class GrassBehavior : MonoBehaviour
{
    /// <summary>
    /// Looked up from the object named "Controller", which must exist in the scene.
    /// </summary>
    private ballMoving ballScript;

    /// <summary>
    /// The init and collision handlers have empty bodies.
    /// </summary>
    void init(JSONObject config)
    {
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
    }

    // Use this for initialization
    void Start()
    {
        // Fails if no "Controller" object with ballMoving is present.
        ballScript = GameObject.Find("Controller").GetComponent<ballMoving>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
