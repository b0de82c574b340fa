/*
 * A component with empty Start and Update, so attaching it has no effect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
	void Start()
    {
    }

    void Update()
    {

    }
}
