/*
 * Loads scenes by path: openMission(3) loads "Scene/chapter1/mission3", and openHome loads the
 * welcome scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour
{
    public GameObject homeRoot;
    public GameObject levelRoot;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void openMission(int missionNum)
    {
        SceneManager.LoadScene("Scene/chapter1/mission" + missionNum);
    }


    public void openHome()
    {
        SceneManager.LoadScene("Scene/welcome");

    }
}
