/*
 * Animates a rope built by lineCreator. setLineDatas must be called once with the rope's nodes and
 * joints before Update runs, and the LineRenderer then redraws through every node each frame. Each
 * frame it compares the rope's stretch with the previous frame and checks whether the ball touches
 * it, then tunes the joints to match. After the first rebound the line fades, and two seconds
 * later its joints, nodes and material are destroyed.
 */
using UnityEngine;

public class lineMoving : MonoBehaviour
{
    private LineRenderer lineRenderer;
    
    private GameObject[] nodes;

    private ballMoving ballScript;

    private Joint2D[] springs;

    private Joint2D[] hinges;

    private Color lineColor;

    private double lastLength;

    private double livingTime;

    private double afterBounceLivingTime;

    private bool hasBounced;

    public void setLineDatas(GameObject[] nodes, Joint2D[] springs, Joint2D[] hinges)
    {
        this.nodes = nodes;
        this.springs = springs;
        this.hinges = hinges;
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.material = nodes[0].GetComponent<Renderer>().sharedMaterial;
        lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
        lineRenderer.SetVertexCount(nodes.Length);
        UpdateLine();
    }

    /// <summary>
    /// The destroyed nodes include the start node, which is this script's own GameObject, so the
    /// whole rope disappears.
    /// </summary>
    public void finalizer()
    {
        for (int i = 0; i < springs.Length; i++)
        {
            Destroy(springs[i]);
            Destroy(hinges[i]);
        }
        for (int i = 0; i < nodes.Length; i++)
        {
            Destroy(nodes[i]);
        }
        Destroy(lineRenderer.sharedMaterial);
        Destroy(this);
    }

    void Start()
    {
        ballScript = GameObject.Find("Controller").GetComponent<ballMoving>();
        lineColor = Color.white;
    }

    void UpdateLine()
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            lineRenderer.SetPosition(i, nodes[i].transform.position);
        }
        lineRenderer.SetWidth(0.1f, 0.1f);
        lineRenderer.SetColors(lineColor, lineColor);
    }

    // Update is called once per frame
    void Update()
    {
        // Game time, so the line does not age while time is stopped.
        livingTime += Time.deltaTime;
        UpdateLine();
        float length = 0;
        for (int i = 0; i < nodes.Length - 1; i++)
        {
            // Squared segment lengths are summed. The total is only compared with the previous
            // frame's, so it works as a measure of stretch, not a true length.
            float thisLength = (nodes[i].transform.position - nodes[i + 1].transform.position).sqrMagnitude;
            length += thisLength;
        }
        // 检查是否碰撞
        bool collied = false;
        // The ball counts as touching when any node except the last lies within the ball
        // collider's radius plus 0.1 of the ball's centre.
        for (int i = 0; i < nodes.Length - 1; i++)
        {
            if ((nodes[i].transform.position - ballScript.ball.transform.position).magnitude < ballScript.ball.GetComponent<CircleCollider2D>().radius + 0.1)
            {
                collied = true;
            }
        }
        if (collied)
        {
            // While the total grows, the ball is still pressing in, so the hinges stay soft at 7.
            // Once it stops growing, they stiffen to 45, and that counts as the bounce. lastLength
            // starts at 0, so the first touching frame always counts as growing.
            if (length > lastLength)
            {
                foreach (RelativeJoint2D hinge in hinges)
                {
                    hinge.maxForce = 7;
                }
            }
            else
            {
                foreach (RelativeJoint2D hinge in hinges)
                {
                    hinge.maxForce = 45;
                }
                if (!hasBounced)
                {
                    hasBounced = true;
                }
            }
            foreach (TargetJoint2D spring in springs)
            {
                spring.frequency = 0.1f;
            }
        }
        else
        {
            // Away from the ball, the hinges are nearly free and the springs pull hard at
            // frequency 10, which restores the rope's laid-out shape.
            foreach (RelativeJoint2D hinge in hinges)
            {
                hinge.maxForce = 1;
            }
            foreach (TargetJoint2D spring in springs)
            {
                spring.frequency = 10;
            }
        }
        lastLength = length;
        if (hasBounced)
        {
            afterBounceLivingTime += Time.deltaTime;
            // Alpha falls by half a unit per second of game time, reaching zero at 2, when
            // finalizer removes the line.
            lineColor.a -= Time.deltaTime / 2;
            if (afterBounceLivingTime > 2)
            {
                finalizer();
            }
        }
    }
}
