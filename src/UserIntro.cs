/*
 * The first time this trigger is entered while the ball is falling (negative vertical velocity),
 * shows the intro mask and freezes the game; later entries do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// this script control the first intro win
/// </summary>
public class UserIntro : MonoBehaviour {
    public GameObject ball;
    public GameObject intromask;
    private bool hasIntro;
    void OnTriggerEnter2D(Collider2D other)
    {
        if(ball.GetComponent<Rigidbody2D>().velocity.y < 0 && hasIntro == false)
        {
            hasIntro = true;
            intromask.SetActive(true);
            Time.timeScale = 0;
        }
    }
}
