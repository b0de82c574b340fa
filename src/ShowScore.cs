/*
 * Shows the end-of-level result: Show turns the ball's highest height into a percentage drawn with
 * two digit sprites, and ShowSuccess places a perfect sprite instead. Both stop the ball's spin,
 * play a sound and set hasShowed, so only the first of the two calls takes effect, and Update then
 * fades in every sprite they spawned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ShowScore : MonoBehaviour {

    public List<GameObject> nums;
    public GameObject leftSlot, rightSlot, percentSlot, perfactSlot;
    public GameObject ball, caihong, ground;

    Vector3 originScale;

    public float groundY, caihongY;
	// Use this for initialization

    List<GameObject> activeTexts;

    bool hasShowed;
	void Start () {
        groundY = ground.transform.position.y;
        // The top edge of caihong's collider is the 100% height, and groundY is 0%.
        caihongY = caihong.GetComponent<Collider2D>().bounds.max.y;
        originScale = ball.transform.localScale;
        hasShowed = false;
        activeTexts = new List<GameObject>();
    }
	
	// Update is called once per frame
	void Update () {
        //随着过程逐渐显现
        if (hasShowed)
        {
            // Each frame adds 0.04 alpha to each spawned sprite, so one that starts transparent is
            // fully shown after 25 frames.
            foreach (GameObject item in activeTexts)
            {
                Color temp = item.GetComponent<SpriteRenderer>().color;
                temp.a += 0.04f;
                item.GetComponent<SpriteRenderer>().color = temp;
            }
        }
        
	}

    public void ShowSuccess()
    {
        if (!hasShowed)
        {
            Camera.main.GetComponent<Audios>().playSuccess();
            hasShowed = true;
            ball.GetComponent<Rigidbody2D>().angularVelocity = 0;
            ball.transform.localRotation = new Quaternion(0, 0, 0, 0);
            GameObject perfect = Instantiate(perfactSlot);
            attachSlot(perfactSlot, perfect);

        }
    }

    public void Show()
    {
        //计算分数
        int score = (int) (100*(gameObject.GetComponent<ballMoving>().maxBallY - groundY) / (caihongY - groundY));
        Debug.Log("score:" + score);
        
        //这句是为了安全。。。因为某些情况最后的分数会大于100，真是醉了。
        score = System.Math.Min(99, score);

        if (!hasShowed)
        {
            Camera.main.GetComponent<Audios>().playFail();
            hasShowed = true;
            ball.GetComponent<Rigidbody2D>().angularVelocity = 0;
            ball.transform.localRotation = new Quaternion(0, 0, 0, 0);
            Debug.Log("score:" + score);

            // score/10 and score%10 pick the digit prefabs from nums; for example, ground at 0,
            // caihong top at 10 and maxBallY 4.5 give score 45, so nums[4] and nums[5] are used.
            int leftOne = score / 10;
            int rightOne = score % 10;
            Debug.Log( leftOne + rightOne);
            GameObject left = Instantiate(nums[leftOne]);
            GameObject right = Instantiate(nums[rightOne]);
            GameObject percent = Instantiate(percentSlot);

            attachSlot(leftSlot, left);
            attachSlot(rightSlot, right);
            attachSlot(percentSlot, percent);

        }
    }

    void attachSlot(GameObject slot,GameObject origin)
    {
        activeTexts.Add(origin);
        origin.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
        origin.GetComponent<SpriteRenderer>().sortingOrder = 2;

        origin.transform.parent = ball.transform.parent;
        origin.transform.position = slot.transform.position;
        origin.transform.localScale = slot.transform.localScale;
        // Scales the copy by originScale.x over the ball's current x scale, so if the ball has
        // grown from 1 to 2, the text ends up at half the slot's scale.
        origin.transform.localScale = origin.transform.localScale / ball.transform.localScale.x * originScale.x;
    }
}
