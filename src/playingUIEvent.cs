/*
 * Drives the in-level UI: pause, the music and effect toggles, scene switching, and the
 * end-of-level animation. onSuccess or onFailed removes the lineCreator and sets a small state
 * machine. Update then advances that state each frame by shrinking the star slots, easing a result
 * board toward the camera while fading it in and growing its stars, and, on failure, showing the
 * score once the board is near. Scene switches destroy the ball and root before loading.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// 游戏ui事件
/// </summary>
public class playingUIEvent : MonoBehaviour
{
    public GameObject root;
    public GameObject logic;
    public GameObject endPoint;
    public Image pauseBoard;
    public GameObject music;
    public GameObject effect;

    public Image successBoard;
    public Image failedBoard;
    public List<GameObject> finishedStars;
    public GameObject ball;
    public List<GameObject> starSlot;
    public int foundedStarsNum = 0; //记录每次游戏中找到的星星的数量
    public int totalStarNum = 0; //记录每关的星星总数

    //私有变量
    private Toggle musicToggle;
    private Toggle effectToggle;

    private enum PlayingState{
        playing,    //游戏中
        success,
        successEffect,
        failed,
        failShowing,     //关卡失败弹出提示框
        successShowing,     //关卡成功弹出提示框
        end
    }
    /// <summary>
    /// Set to playing in Start, changed by onSuccess, onFailed and removeSlot, and read by Update
    /// every frame.
    /// </summary>
    private PlayingState state;

    /// <summary>
    /// Static, so all instances share it; it is set to true once the application starts quitting.
    /// </summary>
    public static bool isShuttingDown = false; //是否正在退出应用

    void OnApplicationQuit ()
    {
        isShuttingDown = true;
    }

    void Start ()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        musicToggle = music.GetComponent<Toggle>();
        effectToggle = effect.GetComponent<Toggle>();
        musicToggle.Select();
        effectToggle.Select();
        state = PlayingState.playing;
        failedBoard.gameObject.SetActive(false);
        successBoard.gameObject.SetActive(false);
        // The toggles are inverted: on means the sound is off. This matches onBGMChanged and
        // onSoundChanged, which store the negation.
        music.GetComponent<Toggle>().isOn = !Audios.openMusic;
        effect.GetComponent<Toggle>().isOn = !Audios.openEffect;
    }

    void showingBoard(Image finishedBoard)
    {
        //提示框出现
        finishedBoard.gameObject.SetActive(true);
        Vector3 dist = finishedBoard.transform.position;
        Vector3 destinationDist = Camera.main.transform.position - dist;
        destinationDist.z = 0;  
        // Each frame the board covers a twentieth of the remaining gap, so it eases in. From 10
        // units away it moves 0.5, then 0.475, and so on, and only approaches the camera without
        // reaching it.
        finishedBoard.transform.position = finishedBoard.transform.position + destinationDist/20;

        //完成的星星star成长
        Vector3 tempScale = Vector3.zero;
        for (int i = 0; i < finishedStars.Count; ++i)
        {
            tempScale = finishedStars[i].transform.localScale;
            tempScale *= 1.05f;
            // Each star grows 5% per frame, but only while the grown x scale stays under 0.5,
            // which caps the stars just below that size.
            if (tempScale.x < 0.5f)
            {
                 finishedStars[i].transform.localScale = tempScale;
            }
        }

        //提示框出现同时其显示透明度改变
        Color tempColor = finishedBoard.GetComponent<Image>().color;
        // At 0.01 per frame, alpha takes about 100 frames to go from transparent to opaque.
        if (tempColor.a < 1)               
        {
            tempColor.a += 0.01f;
        }

        finishedBoard.GetComponent<Image>().color = tempColor;
    }

    /// <summary>
    /// 星星横槽中的星星消失
    /// </summary>
    void removeSlot(Image board, PlayingState newState)
    {
        // Needs at least three slots. Each frame scales a slot by 0.9, so one starting at scale 1
        // drops below 0.1 after 22 frames (0.9^22 ≈ 0.098); newState is assigned at that point.
        for(int i = 0; i < 3; i++)
        {
            Vector3 temp = starSlot[i].transform.localScale;
            temp *= 0.9f;
            starSlot[i].transform.localScale = temp;
            if (temp.x < 0.1)
            {
                state = newState;
            }
        }
    }
    /// <summary>
    /// 改变摄像机位置使小球处于摄像机中心处
    /// </summary>
    void cameraToSun()
    {
        Vector3 dist = ball.transform.position - Camera.main.transform.position;
        dist.z = 0;
        // Uses the same one-twentieth easing to pull the camera toward the ball in x and y while
        // keeping its depth.
        dist =  dist / 20;
        Camera.main.transform.position = Camera.main.transform.position + dist; 
    }

    void Update ()
    {
        switch (state) {
            case PlayingState.success:
                removeSlot(successBoard, PlayingState.success);
                showingBoard(successBoard);
                cameraToSun();
                break;
            case PlayingState.successEffect:
                break;
            case PlayingState.failed:
                removeSlot(failedBoard, PlayingState.failed);               
                showingBoard(failedBoard);
                showFailedScore();
                break;
            case PlayingState.failShowing:
                showingBoard(failedBoard);
                showFailedScore();
                break;
            case PlayingState.successShowing:
                showingBoard(successBoard);
                break;
            case PlayingState.end:
                break;
            default:break;
        }
    }

    void showFailedScore(){
        Vector3 dist = (failedBoard.transform.position - Camera.main.transform.position);
        dist.z = 0;
        // Only x and y count. Show is called on every frame that the board stays within 0.2 units
        // of the camera.
        if(dist.magnitude < 0.2){
            gameObject.GetComponent<ShowScore>().Show();
        }
    }


    /// <summary>
    /// 进入下一关
    /// </summary>
    public void onNextMission()
    {
        // For example, Assets/Levels/level3.unity loses ".unity" (6 characters) and "Assets/" (7
        // characters) to become Levels/level3. Only the final character is parsed, giving 3, and
        // it is replaced with 4.
        string scene_name = SceneManager.GetActiveScene().path;

        //去除.unity
        scene_name = scene_name.Substring(0, scene_name.Length - 6);
        //去除Assets/
        scene_name = scene_name.Substring(7);
        //末尾递增变为下一关
        int num = int.Parse(scene_name.Substring(scene_name.Length - 1));
        int new_num = num + 1;


        //去除原来的关卡计数
        scene_name = scene_name.Substring(0, scene_name.Length - 1);
        scene_name = scene_name + new_num;
        Debug.Log(scene_name);

        SceneManager.UnloadScene(SceneManager.GetActiveScene().name);

        Destroy(ball);
        Destroy(root);

        SceneManager.LoadScene(scene_name);
    }

    /// <summary>
    /// 进入上一关
    /// </summary>
    public void onLastMission()
    {
        string scene_name = SceneManager.GetActiveScene().path;
        // Reads the single character 7 from the end, which is the digit just before ".unity", then
        // cuts the path there and appends that number minus one. A path ending "level3.unity"
        // gives a name ending "level2".
        int num = int.Parse(scene_name.Substring(scene_name.Length - 7, 1));
        int new_num = num - 1;


        scene_name = scene_name.Substring(0, scene_name.Length - 7);
        scene_name = scene_name + new_num;

        Debug.Log(SceneManager.GetSceneByName(scene_name));

        SceneManager.UnloadScene(SceneManager.GetActiveScene().name);

        Destroy(ball);
        Destroy(root);
        SceneManager.LoadScene(scene_name);
    }

    /// <summary>
    /// 关卡重玩
    /// </summary>
    public void onRestart()
    {
        Debug.Log("restart");
        SceneManager.UnloadScene(SceneManager.GetActiveScene().name);

        Destroy(ball);
        Destroy(root);

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// 完成一关后调用
    /// </summary>
    public void onSuccess()
    {
        // The guard makes the transition and the lineCreator removal happen only on the first
        // call.
        if(state != PlayingState.success)
        {
            Destroy(gameObject.GetComponent<lineCreator>());
            state = PlayingState.success;

        }
    }
    
    public void onPause()
    {
        pauseBoard.gameObject.SetActive(!pauseBoard.IsActive()); //激活pause选项卡
        // A time scale of 0 freezes physics and time-scaled motion while the board is shown.
        if(pauseBoard.IsActive())
        {
            Time.timeScale = 0;
        }else{
            Time.timeScale = 1;
        }
    }
    
    /// <summary>
    /// 完成关卡失败
    /// </summary>
    public void onFailed()
    {
        Debug.Log("on fail");
        Destroy(gameObject.GetComponent<lineCreator>());
        // Unlike onSuccess there is no guard, so every call sets the state back to failed.
        state = PlayingState.failed;
    }

    public void onBGMChanged(bool status)
    {
        if (status == false)
        {
            Debug.Log("bgm start");

        }
        else
        {
            Debug.Log("bgm end");

        }
        // The status is the toggle's isOn value, so a toggle that is on turns the music off.
        Audios.openMusic = !status;
    }

    public void onSoundChanged(bool status)
    {
        if (status == false)
        {
            Debug.Log("sound start");

        }
        else
        {
            Debug.Log("sound end");

        }

        Audios.openEffect = !status;
    }
}
