/*
 * Runs the ball's lifecycle and the main camera as a four-state machine from Update. Live follows
 * the ball upward, and Fall tracks it downward once it drops below the view. Dead moves the camera
 * onto the explosion, and Stop holds the ball still. Leaving the view plays the fall sound. The
 * explosion plays its sound and reports failure to playingUIEvent on this object. Fall and Dead
 * share fallingTime, which only grows.
 */
using System;
using UnityEngine;

public class ballMoving : MonoBehaviour
{
    public GameObject ball;

    public GameObject ballExplo;

    public GameObject ballExploParticles;

    public Vector2 startVelocity;

    public float maxBallY;

    private float radius;

    /// <summary>
    /// This is the world position of the viewport's top-right corner, taken at Start. Its x and y
    /// are used as the view's half-width and half-height.
    /// </summary>
    private Vector3 screenSize;

    private float screenWidth;

    private double fallingTime;

    public enum State
    {
        Live, Fall, Dead, Stop
    };

    private State currentState;

    private JSONObject lineConfig;

    public GameObject getBall()
    {
        return ball;
    }

    public void stop()
    {
        ball.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        ball.GetComponent<Rigidbody2D>().gravityScale = 0;
    }

    void Start()
    {
        fallingTime = 0;
        maxBallY = ball.transform.position.y;
        ball = GameObject.Find("Ball");
        radius = ball.GetComponent<CircleCollider2D>().radius;
        screenSize = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, -10));
        screenWidth = screenSize.x * 2;
        ball.GetComponent<Rigidbody2D>().velocity = startVelocity;
    }

    private void deadUpdate()
    {
        Vector3 pos = ball.transform.position;
        pos.z = 0;
        ballExplo.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
        ballExplo.GetComponent<SpriteRenderer>().sortingOrder = 1;
        ballExplo.transform.position = pos;
        ballExplo.GetComponent<SpriteRenderer>().color = Color.white;
        fallingTime += 1.0 / 60;
        Vector3 nextPosition = Camera.main.transform.position;
        Vector3 dest = ball.transform.position;
        Vector3 delta = dest - nextPosition;
        delta.z = 0;
        // The camera closes a tenth of the remaining gap each frame, so a gap of 2 becomes 1.8,
        // then 1.62. Once the gap is within 0.1 the state becomes Stop.
        if (delta.magnitude > 0.1)
        {
            delta /= 10;
        } else
        {
            currentState = State.Stop;
        }
        Camera.main.transform.position += delta;
    }

    private void fallUpdate()
    {
        fallingTime += 1.0 / 60;
        Vector3 nextPosition = Camera.main.transform.position;
        // orthographicSize is half the view height, so this keeps the ball on the bottom edge of
        // the screen while it falls.
        nextPosition.y = ball.transform.position.y + Camera.main.orthographicSize;
        Camera.main.transform.position = nextPosition;
    }

    private void liveUpdate()
    {
        maxBallY = Math.Max(ball.transform.position.y, maxBallY);
        // The camera only moves up. It follows once the ball rises past 80% of the half-height
        // above the camera's centre, and then holds the ball on that line.
        if (ball.transform.position.y > Camera.main.transform.position.y + screenSize.y * 0.8)
        {
            Vector3 nextPosition = Camera.main.transform.position;
            nextPosition.y = ball.transform.position.y - screenSize.y * 0.8f;
            Camera.main.transform.position = nextPosition;
        }
    }

    private void changeState(State state)
    {
        currentState = state;
    }

    void Update()
    {
        switch (currentState)
        {
            case State.Live:
                liveUpdate();
                // Dropping below the bottom edge starts Fall. The state changes at once, so the
                // fall sound plays only once.
                if (ball.transform.position.y < Camera.main.transform.position.y - screenSize.y)
                {
                    Camera.main.GetComponent<Audios>().playBallFall();
                    changeState(State.Fall);
                }
                break;
            case State.Fall:
                fallUpdate();
                // fallingTime grows by 1/60 each Fall frame, so the explosion fires after just
                // over 60 frames in Fall.
                if (fallingTime > 1.0)
                {
                    Camera.main.GetComponent<Audios>().playBallExplo();
                    GetComponent<playingUIEvent>().onFailed();
                    ballExploParticles.GetComponent<ParticleSystem>().Play();
                    changeState(State.Dead);
                    stop();
                }
                break;
            case State.Dead:
                deadUpdate();
                break;
            case State.Stop:
                // Stop is never left, because changeState is private and is only called from Live
                // and Fall. From here on, the ball's velocity and gravity are zeroed every frame.
                stop();
                break;
        }
    }
}
