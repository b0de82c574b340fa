/*
 * Hangs two ropes, each a chain of spawned origin copies joined by spring joints from a lower
 * hinge object to an upper one. Each rope is drawn with a LineRenderer on its lower hinge, and
 * Update moves the line's points to the nodes' current positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class logoLine : MonoBehaviour
{
    public GameObject origin;
    public GameObject root, cloud, board;
    public Vector3 leftTop, leftDown;

    public Vector3 rightTop, rightDown;
    LineRenderer lineLeft, lineRight;

    List<GameObject> leftnodes = new List<GameObject>();
    List<GameObject> rightnodes = new List<GameObject>();

    public GameObject leftLineP, rightLineP,leftLineUpP,rightLineUpP;

    public float unitL;
    void Start()
    {


        addLine(leftLineP, leftLineUpP, leftnodes);
        addLine(rightLineP, rightLineUpP, rightnodes);
        
    }

    void updateLine(GameObject parent, List<GameObject> nodes)

    {
        for (int i = 0; i < nodes.Count; i++)
        {
            parent.GetComponent<LineRenderer>().SetPosition(i, nodes[i].transform.position);
        }
    }

    void configJoint(SpringJoint2D joint, GameObject target)
    {
        joint.autoConfigureDistance = false;
        // With frequency 0 and a fixed distance of unitL, each joint holds its two bodies unitL
        // apart instead of letting them bounce.
        joint.frequency = 0;
        joint.distance = unitL;
        joint.connectedBody = target.GetComponent<Rigidbody2D>();
    }

    void addLine(GameObject downHinge,GameObject upHinge, List<GameObject> nodes)
    {
        
        LineRenderer line = downHinge.AddComponent<LineRenderer>();
        line.SetColors(Color.white, Color.white);
        line.material = new Material(Shader.Find("Particles/Additive"));
        line.SetWidth(0.1f, 0.1f);
        Vector3 temp = upHinge.transform.position - downHinge.transform.position;
        // The node count is the hinge distance over unitL, rounded down; for example, a distance
        // of 2.5 with unitL 0.5 gives 5 nodes at 0, 0.2 … 0.8 of the way, with the first one on
        // the lower hinge. The joints below read nodes[0], so unitL must not exceed that distance.
        int num = (int) (temp.magnitude / unitL);
        line.SetVertexCount(num);
        for (int i = 0; i < num; i++)
        {
            GameObject node = Instantiate(origin);
            node.GetComponent<Rigidbody2D>().drag = 0;
            node.transform.position = downHinge.transform.position + temp * i / num;
            node.transform.parent = root.transform;
            nodes.Add(node);
        }

        for (int i = 0; i < num - 1; i++)
        {
            SpringJoint2D s = nodes[i].AddComponent<SpringJoint2D>();
            configJoint(s, nodes[i + 1]);
        }

        // The chain runs lower hinge, node 0, …, last node, upper hinge, with one joint per link.
        SpringJoint2D startJoint = downHinge.AddComponent<SpringJoint2D>();
        configJoint(startJoint, nodes[0]);

        SpringJoint2D endJoint = nodes[num - 1].AddComponent<SpringJoint2D>();
        configJoint(endJoint, upHinge);

        updateLine(downHinge, nodes);

    }

    // Update is called once per frame
    void Update()
    {
        updateLine(leftLineP, leftnodes);
        updateLine(rightLineP, rightnodes);


    }
}
