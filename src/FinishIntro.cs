using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// this script control the finish intro
/// </summary>
public class FinishIntro : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update()
    {
        // Clicks that land on UI elements do not dismiss the intro.
        if (Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            // Restores the time scale that UserIntro set to 0 when the intro appeared.
            Time.timeScale = 1;
            GameObject.Destroy(gameObject);
        }
    }
}
