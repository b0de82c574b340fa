/*
 * Lets the player draw a rope between the press and release points and turns it into a chain of
 * jointed physics nodes. Pressing places two kinematic trigger end nodes at the touch point. Touch
 * moves drag the end node, and so does the release unless it happens over a UI element. The
 * release then builds the chain and hands it to a lineMoving on the start node, which animates it
 * and later removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class lineCreator : MonoBehaviour
{
    public GameObject sourceNode;

    public GameObject logic;

    public float maxForce;

    public float maxTorge;

    public float originUnitL;

    private float unitL;

    private GameObject startNode;

    private GameObject endNode;

    private GameObject[] nodes;

    private Joint2D[] springs;

    private Joint2D[] hinges;

    private bool firstCirclePlaced;

    private bool movingTouchPoint;

    private void placeFirstCircle()
    {
        Vector3 touchPosition = Utils.getWorldTouchPosition();
        startNode = Instantiate(sourceNode);
        startNode.transform.position = touchPosition;
        startNode.transform.localScale *= 2;
        endNode = Instantiate(sourceNode);
        endNode.transform.position = touchPosition;
        endNode.transform.localScale *= 2;
        // Kinematic end nodes are not moved by the joints added later, so they stay anchored where
        // the player put them.
        startNode.GetComponent<Rigidbody2D>().isKinematic = true;
        startNode.GetComponent<CircleCollider2D>().isTrigger = true;
        endNode.GetComponent<Rigidbody2D>().isKinematic = true;
        endNode.GetComponent<CircleCollider2D>().isTrigger = true;
        startNode.GetComponent<SpriteRenderer>().sortingLayerName = "elements";
        endNode.GetComponent<SpriteRenderer>().sortingLayerName = "elements";
    }

    private void moveEndNode(Vector3 nextPosition)
    {
        endNode.transform.position = nextPosition;
    }

    private void generatePhysicBody()
    {
        float length = (endNode.transform.position - startNode.transform.position).magnitude;
        // The link length grows with the line and is clamped to [originUnitL/2, 2*originUnitL].
        // With originUnitL at 1 and a length of 3, unitL is 1.5 and num is 2, so the line is split
        // into two steps of half its length.
        unitL = originUnitL * length / 2;
        unitL = Math.Min(originUnitL * 2, Math.Max(originUnitL / 2, unitL));
        Debug.Log(unitL);
        int num = (int)(length / unitL);
        List<GameObject> nodesList = new List<GameObject>();
        List<Joint2D> springsList = new List<Joint2D>();
        List<Joint2D> hingesList = new List<Joint2D>();
        nodesList.Add(startNode);
        Vector3 dir = (endNode.transform.position - startNode.transform.position) / num;
        for (int i = 0; i < num; i++)
        {
            GameObject node = Instantiate(sourceNode);
            nodesList.Add(node);
            // Intermediate nodes are laid out from startNode in steps of dir and hidden with zero
            // alpha, so only the end nodes stay visible.
            node.transform.position = startNode.transform.position + i * dir;
            node.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
        nodesList.Add(endNode);
        nodes = nodesList.ToArray();
        // nodes holds num + 2 entries, so each node except the last is joined to the next. That
        // gives springs and hinges num + 1 entries each, and lineMoving.finalizer relies on their
        // lengths being equal.
        for (int i = 0; i < num + 1; i++)
        {
            RelativeJoint2D hinge = nodes[i].AddComponent<RelativeJoint2D>();
            hinge.connectedBody = nodes[i + 1].GetComponent<Rigidbody2D>();
            hinge.maxForce = 100;
            hingesList.Add(hinge);
            // Each TargetJoint2D pulls its node back toward where it was laid. lineMoving
            // strengthens or weakens these joints as the ball touches the line.
            TargetJoint2D spring = nodes[i].AddComponent<TargetJoint2D>();
            spring.breakForce = float.MaxValue;
            spring.breakTorque = float.MaxValue;
            spring.frequency = 0.1f;
            spring.target = nodes[i].transform.position;
            springsList.Add(spring);
            DistanceJoint2D distance = nodes[i].AddComponent<DistanceJoint2D>();
            distance.distance = unitL;
            // maxDistanceOnly lets linked nodes come closer together but stops them separating
            // beyond unitL.
            distance.maxDistanceOnly = true;
            distance.connectedBody = nodes[i + 1].GetComponent<Rigidbody2D>();
        }
        springs = springsList.ToArray();
        hinges = hingesList.ToArray();
        lineMoving lineMovingScript = startNode.AddComponent<lineMoving>();
        lineMovingScript.setLineDatas(nodes, springs, hinges);
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i].layer = 9;
        }
    }

    // Use this for initialization
    void Start()
    {
        GetComponent<Config>().getConfig();
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            placeFirstCircle();
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                moveEndNode(Utils.getWorldTouchPosition());
            }
            generatePhysicBody();
        }

        //移动端
        if(Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                moveEndNode(Utils.getWorldTouchPosition());
            }
        }
    }
}
