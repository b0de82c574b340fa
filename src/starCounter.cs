/*
 * A star bobs in place until a collider enters its trigger, then flies into the next free star
 * slot of playingUIEvent. Start adds the star to totalStarNum. The first trigger claims slot
 * foundedStarsNum and increments it, so slots fill in the order stars are collected. Time advances
 * a fixed 1/15 per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class starCounter : MonoBehaviour
{
    //gameobject "controler" is needed in unity!
    public GameObject controler;
    public playingUIEvent ui;
    public Canvas canvas;
    public Button restart;
    public Button pause;
    public GameObject ball; 
    private Vector3 targetScale;
    private bool hasSetTargetScale;
    private bool hasEat;
    private float livingTime;
    private int slotIndex;

    // Use this for initialization
    void Start()
    {
        ui = controler.GetComponent<playingUIEvent>();
        ui.totalStarNum += 1;
        livingTime = 0;
        hasEat = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Camera.main.GetComponent<Audios>().playGetStars();
        if (!hasEat)
        {
            // hasEat means a second trigger replays the sound without claiming another slot.
            slotIndex = ui.foundedStarsNum;
            ui.foundedStarsNum += 1;
            gameObject.transform.parent = ui.starSlot[slotIndex].transform;
            gameObject.GetComponent<Renderer>().sortingOrder = 2;
        }
        hasEat = true;
    }

    // Update is called once per frame
    void Update()
    {
        float deltaTime = 1 / 15.0f;
        if (hasEat)
        {
            Debug.Log(ui.foundedStarsNum - 1);
            Vector3 pos = gameObject.transform.position;
            Vector3 dest = ui.starSlot[slotIndex].transform.position;
            Vector3 delta = dest - pos;
            pos += delta / 10;
            gameObject.transform.position = pos;
            Vector3 currentScale = gameObject.transform.localScale;
            if (!hasSetTargetScale)
            {
                targetScale = gameObject.transform.localScale;
                hasSetTargetScale = true;
            }
            // targetScale is captured on the first collected frame, after the re-parenting. Each
            // frame the scale eases a twentieth of the way toward 90% of that value.
            Vector3 deltaScale = (targetScale * 0.9f - currentScale) / 20;
            gameObject.transform.localScale += deltaScale;
            // The star moves a tenth of the remaining gap each frame. Below a squared gap of
            // 0.001, about 0.03 units, it snaps to the slot and the script removes itself.
            if (delta.sqrMagnitude < 0.001)
            {
                gameObject.transform.position = dest;
                Destroy(this);
            }
        }
        else
        {
            Vector3 pos = gameObject.transform.position;
            // Adding the difference of successive sines makes the offset from the start equal 0.1
            // * sin(livingTime), which is a bob of amplitude 0.1.
            pos.y += 0.1f * (Mathf.Sin(livingTime + deltaTime) - Mathf.Sin(livingTime));
            gameObject.transform.position = pos;
        }
        livingTime += deltaTime;
    }
}
