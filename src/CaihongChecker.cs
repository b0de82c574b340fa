/*
 * On the first trigger entry of any collider, it pulls the ball toward the sun's position at that
 * moment. It then removes this component so the pull is set up only once.
 */
using UnityEngine;

public class CaihongChecker : MonoBehaviour
{
    public GameObject sun;
    public GameObject ball;
	// Use this for initialization
	void Start()
    {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        TargetJoint2D spring = ball.AddComponent<TargetJoint2D>();
        spring.maxForce = 10;
        spring.target = sun.transform.position;
        spring.frequency = 40;
        // With gravity at zero and drag at 1, only the joint's capped force of 10 moves the ball,
        // and the drag damps its approach.
        ball.GetComponent<Rigidbody2D>().drag = 1;
        ball.GetComponent<Rigidbody2D>().gravityScale = 0;
        Destroy(this);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
