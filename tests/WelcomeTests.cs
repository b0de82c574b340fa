/*
 * Drives the welcome scene through the shared test base. It checks that the effect toggle's state
 * carries into a mission. It also checks the menu boards and their sliding board, the quit and
 * help buttons, the saved stars on level select, the moving clouds and wind, and the logo's rope
 * of spring joints.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WelcomeTests : GameTest
{
    [Fact]
    public void EffectsSwitchedOffOnTheWelcomeBoardStayOffInAMission()
    {
        Host.Start("Scene/welcome");
        Host.Frame();
        Click("Settings");
        // The toggle turned on silences effects: after entering mission one it is still on, and no
        // sound plays until it is switched off.
        Find<Toggle>("Effect").isOn = true;
        Click("SettingsBack");
        Click("Start");
        Click("Mission1");
        Host.Frame();
        Assert.True(Find<Toggle>("Effect").isOn);
        Audios audios = Camera.main.GetComponent<Audios>();
        audios.playFail();
        audios.playBlockExplo();
        audios.playGetStars();
        Assert.Empty(Played());

        Find<Toggle>("Effect").isOn = false;
        audios.playFail();
        audios.playBlockExplo();
        audios.playGetStars();
        audios.playSuccess();
        Assert.Equal("fail", Played()[0]);
        // The block explosion picks one of two clips, so only that slot accepts either name.
        Assert.Contains(Played()[1], new[] { "blockExplo1", "blockExplo2" });
        Assert.Equal(new[] { "getStars", "success" }, Played()[2..]);
    }

    [Fact]
    public void WelcomeMenuOpensAndClosesItsBoards()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        // Application.quitting is hooked before the scene starts and unhooked before the assert,
        // so the handler cannot outlive the test.
        Application.quitting += onQuit;
        Host.Start("Scene/welcome");
        Host.Frames(200);
        Assert.Equal(0, GameObject.Find("Logo").transform.position.x, 2);
        Transform board = GameObject.Find("ChoosingBoard").transform;
        // After 200 frames the logo has reached x 0 and ChoosingBoard rests at y -12, below the
        // view.
        Assert.Equal(-12, board.position.y, 2);

        Click("Settings");
        Assert.True(Find<Image>("SettingsBoard").IsActive());
        Assert.Null(GameObject.Find("EnterArea"));
        Click("SettingsBack");
        Assert.Null(GameObject.Find("SettingsBoard"));
        Assert.NotNull(GameObject.Find("EnterArea"));

        // Start slides the board up to y 0, hides Settings and disables Quit; Back slides it down
        // again and enables Quit.
        Click("Start");
        Host.Frames(200);
        Assert.Equal(0, board.position.y, 2);
        Assert.Null(GameObject.Find("Settings"));
        Assert.False(Find<Button>("Quit").interactable);
        Click("Back");
        Host.Frames(200);
        Assert.Equal(-12, board.position.y, 2);
        Assert.Null(GameObject.Find("Back"));
        Assert.True(Find<Button>("Quit").interactable);

        Click("Quit");
        Click("QuitNo");
        Assert.Null(GameObject.Find("QuitBoard"));
        Click("Quit");
        Click("QuitYes");
        Application.quitting -= onQuit;
        Assert.True(quit);

        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured only around the Help click and restored before the assert.
        Console.SetOut(log);
        Click("Help");
        Console.SetOut(console);
        Assert.Equal("open help", log.ToString().Trim());
    }

    [Fact]
    public void LevelSelectShowsSavedStarsAndOpensMissions()
    {
        File.WriteAllText(saveFile, "{\"starNums\":[2]}");
        Host.Start("Scene/welcome");
        Host.Frame();
        Transform button = GameObject.Find("Mission1").transform;
        // Two saved stars for mission one show as a Stars2 clone, a child of the Mission1 button
        // at an offset of +0.26 and -0.29.
        Transform star = GameObject.Find("Stars2(Clone)").transform;
        Assert.Same(button, star.parent);
        Assert.Equal(button.position.x + 0.26f, star.position.x, 4);
        Assert.Equal(button.position.y - 0.29f, star.position.y, 4);
        Assert.Null(GameObject.Find("Stars1(Clone)"));
        // Loading the welcome scene pads the one-entry save to three entries with zeros and writes
        // it back.
        Assert.Equal("{\"starNums\":[2,0,0]}", File.ReadAllText(saveFile));

        Click("Start");
        Click("Mission3");
        Assert.Equal("Assets/Scene/chapter1/mission3.unity", SceneManager.GetActiveScene().path);
        Click("Home");
        Assert.Equal("welcome", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CloudsAndWindMoveAndTheLogoRopesFollowTheirNodes()
    {
        Host.Start("Scene/welcome");
        Transform cloud = GameObject.Find("Cloud").transform, wind = GameObject.Find("Wind").transform;
        Host.Frames(100);
        // The cloud is at x 1 after 100 frames and between 0.27 and 0.31 after 210 frames, when
        // the wind is at x -2.
        Assert.Equal(1, cloud.position.x, 3);
        Host.Frames(110);
        Assert.InRange(cloud.position.x, 0.27f, 0.31f);
        Assert.Equal(-2, wind.position.x, 3);

        SpringJoint2D hinge = Find<SpringJoint2D>("LeftLine");
        Assert.Equal((0f, 0.5f, false), (hinge.frequency, hinge.distance, hinge.autoConfigureDistance));
        Rigidbody2D link = hinge.connectedBody;
        GameObject first = link.gameObject;
        // The chain from LeftLine has 5 links, 0.5 apart from y 1, and ends at LeftLineUp; the
        // LineRenderer has one position per link, and position 0 follows the first link one frame
        // after it moves.
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(1 + 0.5f * i, link.transform.position.y, 4);
            link = link.GetComponent<SpringJoint2D>().connectedBody;
        }
        Assert.Same(Find<Rigidbody2D>("LeftLineUp"), link);
        LineRenderer line = Find<LineRenderer>("LeftLine");
        Assert.Equal(5, line.positionCount);
        first.transform.position = new Vector3(-1, 1);
        Host.Frame();
        Assert.Equal(-1, line.GetPosition(0).x);
    }
}
