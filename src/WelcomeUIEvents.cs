/*
 * Drives the welcome screen: Update eases the logo and the level-choosing board toward target
 * positions, and the button handlers only move those targets and swap which buttons and panels are
 * shown. Opening the chooser hides settings and disables quit, and opening settings hides the
 * enter area. The two audio toggles write the static flags in Audios.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class WelcomeUIEvents : MonoBehaviour
{
    public Canvas uiCanvas;

    public Image settingsBoard;
    public GameObject choosingBoard, enterArea;
    public Button settings;
    public Button settingsback;
    public Button quit;
    public GameObject logo;
    public Button back;

    public Image quitBoard;

    public GameObject music, effect;


    private Vector3 logoStartPosition;
    private Vector3 logoTarget;

    private Vector3 boardTargetPosition;

    private bool showChoosingBoard;

    private bool isSettingBoardOpen;

    public void Start()
    {

        

        Screen.orientation = ScreenOrientation.Portrait;
        Time.timeScale = 1;

        isSettingBoardOpen = false;
        showChoosingBoard = false;

        //隐藏设置界面

        settingsBoard.gameObject.SetActive(false);

        // The board starts off-screen at y = -12, the same spot onEnterSelector sends it back to
        // when the chooser closes.
        choosingBoard.transform.position = boardTargetPosition = new Vector3(0,-12,0);

        logoStartPosition = logo.transform.position;
        // The logo keeps its height and drifts toward x = 0 from the first frame.
        logoTarget = Vector3.zero;
        logoTarget.y = logoStartPosition.y;

        Audios.openMusic = true;
        Audios.openEffect = true;

        // Both flags are reset to on at each start, so both toggles start unchecked, since a
        // checked toggle means off.
        music.GetComponent<Toggle>().isOn = !Audios.openMusic;
        effect.GetComponent<Toggle>().isOn = !Audios.openEffect;
    }

    public void Update()
    {

        updateLogo();
        updateChooseBoard();
    }

    void updateChooseBoard()
    {
        Vector3 position = choosingBoard.transform.position;
        // Each frame covers a twentieth of the remaining distance, so going from y = -12 toward 0
        // the board moves 0.6 first, then 0.57, and slows as it nears the target.
        Vector3 offset = (boardTargetPosition - position) / 20;
        choosingBoard.transform.position = position + offset;
    }

    void updateLogo()
    {

        Vector3 position = logo.transform.position;
        Vector3 offset = (logoTarget - position) / 20;
        logo.transform.position += offset;
    }

    public void onEnterSelector()
    {

        showChoosingBoard = !showChoosingBoard;
        if (showChoosingBoard)
        {

            // Showing the chooser sends the logo back toward its starting x while the board rises
            // to y = 0.
            logoTarget.x = logoStartPosition.x;

            boardTargetPosition.y = 0;
            Debug.Log("ok");

            //隐藏设置按钮
            settings.gameObject.SetActive(false);
            //显示返回按钮
            back.gameObject.SetActive(true);
            //退出按钮失效
            quit.interactable = false;
        }
        else
        {
            logoTarget.x = 0;
            boardTargetPosition.y = -12;
            settings.gameObject.SetActive(true);
            back.gameObject.SetActive(false);
            quit.interactable = true;
        }

    }

    public void openQuitBoard()
    {
        quitBoard.gameObject.SetActive(true);
    }


    public void closeQuitBoard()
    {
        quitBoard.gameObject.SetActive(false);
    }

    public void onQuit()
    {
        SceneManager.UnloadScene(SceneManager.GetActiveScene());
        Application.Quit();
    }


    public void onSetting()
    {
        // The flag flips on each call, so the same handler opens and closes the board, and the
        // last line keeps the board's visibility matched to the flag.
        isSettingBoardOpen = !isSettingBoardOpen;
        if (isSettingBoardOpen)
        {
            enterArea.SetActive(false);
            settings.gameObject.SetActive(false);
            settingsback.gameObject.SetActive(true);
        }
        else
        {
            enterArea.SetActive(true);
            settings.gameObject.SetActive(true);
            settingsback.gameObject.SetActive(false);

        }


        settingsBoard.gameObject.SetActive(isSettingBoardOpen);
    }

    public void onOpenHelp()
    {
        Debug.Log("open help");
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
        // A checked toggle means off, as in playingUIEvent.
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
        // A checked toggle means off, as in playingUIEvent.
        Audios.openEffect = !status;
    }
}
