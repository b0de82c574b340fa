/*
 * Each frame shows dark stars in place of the ones not yet found and records the best star count
 * for the current level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StarManager : MonoBehaviour
{
    public GameObject controler;
    public List<GameObject> stars;
    public List<GameObject> darkStars;

    void Start()
    {
        SaveAndLoad.Load();
    }

    // Update is called once per frame
    void Update()
    {
        int numOfStar = controler.GetComponent<playingUIEvent>().foundedStarsNum;
        //根据被发现的星星次序进行更新
        for (int i = numOfStar; i < 3; i++)
        {

            stars[i].SetActive(false);
            darkStars[i].SetActive(true);
            darkStars[i].transform.localScale = stars[i].transform.localScale;
        }
        //存储星星状态
        string sceneName = SceneManager.GetActiveScene().name;

        // The level index comes from the scene name's last character, so "mission3" maps to index
        // 2. An entry is updated only when starNums already holds that index, and the stored count
        // never decreases.
        int level = int.Parse(sceneName.Substring(sceneName.Length - 1)) - 1;
        Debug.Log("level :" + level);

        if (level < GlobalStorage.current.starNums.Count)
        {
            Debug.Log("current num:" + numOfStar);
            GlobalStorage.current.starNums[level] = Mathf.Max(numOfStar, GlobalStorage.current.starNums[level]);
            SaveAndLoad.Save();
        }



    }
}
