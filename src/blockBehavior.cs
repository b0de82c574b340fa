/*
 * When a collider stops touching the block, it plays a break sound and removes the block's
 * collider and rigidbody. It then makes the sprite fully transparent instead of destroying the
 * object.
 */
using UnityEngine;

public class blockBehavior : MonoBehaviour
{
    private void onDestory() {
        Destroy(this.gameObject);
    }

    void OnCollisionExit2D(Collision2D coll) {
        Camera.main.GetComponent<Audios>().playBlockExplo();
        Destroy(GetComponent<Collider2D>());
        Destroy(GetComponent<Rigidbody2D>());
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
