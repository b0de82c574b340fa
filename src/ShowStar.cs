/*
 * Loads the saved star counts, pads them so every mission item has an entry, and attaches a
 * matching star image to each mission item that has stars. It then saves the padded list back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShowStar : MonoBehaviour {

    public GameObject root;
    public GameObject canvas;

    public List<GameObject> starsProto;
    public List<GameObject> missionItem;
    
    // Use this for initialization
    void Start () {
        SaveAndLoad.Load();
        // Zero padding keeps the index within the saved list, so a level that has never been
        // played reads as zero stars.
        while(missionItem.Count > GlobalStorage.current.starNums.Count){
            GlobalStorage.current.starNums.Add(0);
        }
        for (int i = 0; i < missionItem.Count; ++i)
        {
            int num = GlobalStorage.current.starNums[i];
            if (num > 0)
            {
                // A count of n uses prototype n-1, so counts must lie in 1..starsProto.Count.
                GameObject star = Instantiate(starsProto[num - 1]);
                star.transform.parent = missionItem[i].transform;

                //星星坐标
                Vector3 pos = missionItem[i].transform.position;
                // The offset of (26, -29) is multiplied by the canvas scale, so the star sits in
                // the same spot at any canvas scale.
                pos.x += 26 * canvas.transform.localScale.x;
                pos.y += -29 * canvas.transform.localScale.y;
                star.transform.position = pos;
            }
        }
        Debug.Log("level :" + GlobalStorage.current.starNums.Count);
        SaveAndLoad.Save();
    }

	// Update is called once per frame
	void Update () {
	
	}
}
