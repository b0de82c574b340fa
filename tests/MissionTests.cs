/*
 * Drives mission one of chapter one through the shared test base, which gives each test its own
 * save folder. Each test loads the scene, runs one frame, then sets the ball, camera, pointer or
 * buttons by hand and steps frames or physics until the outcome shows. Results are read from which
 * objects exist, their components and positions, the sounds played, and the save file's text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    public MissionTests()
    {
        // The scene is loaded after the base constructor has set the save path, so any save this
        // scene reads or writes goes to this test's folder.
        Host.Start("Scene/chapter1/mission1");
        Host.Frame();
    }

    /// <summary>
    /// Looked up again on every use, because Restart replaces the ball and a cached transform would
    /// point at a destroyed object.
    /// </summary>
    static Transform Ball => GameObject.Find("Ball").transform;

    /// <summary>
    /// Success is detected only by a PerfectSlot clone appearing in the scene.
    /// </summary>
    static bool Succeeded() => GameObject.Find("PerfectSlot(Clone)") != null;

    [Fact]
    public void PressAndReleaseDrawARopeOfNodes()
    {
        Host.Draw(new Vector3(-2.5f, -4), new Vector3(2.5f, -4));
        GameObject node = GameObject.Find("Node(Clone)");
        Assert.NotNull(node.GetComponent<lineMoving>());
        LineRenderer line = node.GetComponent<LineRenderer>();
        Assert.NotNull(line.material);
        // Count starts at 1 for the start node; each pass moves one node along the chain, and the
        // loop ends on the first node with no RelativeJoint2D, the release point.
        int count = 1;
        while (node.GetComponent<RelativeJoint2D>() != null)
        {
            Assert.Equal(9, node.layer);
            Assert.NotNull(node.GetComponent<TargetJoint2D>());
            Rigidbody2D next = node.GetComponent<RelativeJoint2D>().connectedBody;
            Assert.Same(next, node.GetComponent<DistanceJoint2D>().connectedBody);
            // Node i of the chain sits at position i of the start node's LineRenderer, so the
            // whole rope is drawn by that one renderer.
            Assert.Equal(node.transform.position, line.GetPosition(count - 1));
            node = next.gameObject;
            count++;
        }
        // 5 long in units of 0.4: 12 nodes between the two ends.
        Assert.Equal(14, count);
        Assert.Equal(count, line.positionCount);
        Assert.Equal(9, node.layer);
        Assert.Equal(2.5f, node.transform.position.x, 4);
        Assert.Equal(-4, node.transform.position.y, 4);
    }

    [Fact]
    public void ALineReleasedOverUIKeepsItsEndWhereItWasPressed()
    {
        // With the release over UI, the node joined to the start sits at the press point, a
        // zero-length line.
        Host.Draw(new Vector3(-1, 0), new Vector3(1, 0), releasedOverUI: true);
        GameObject start = GameObject.Find("Node(Clone)");
        Transform end = start.GetComponent<RelativeJoint2D>().connectedBody.transform;
        Assert.Equal(start.transform.position, end.position);
    }

    [Fact]
    public void ALineSoftensWhileStretchedThrowsTheBallThenFadesAway()
    {
        Host.Draw(new Vector3(-1.5f, -4), new Vector3(1.5f, -4));
        GameObject start = GameObject.Find("Node(Clone)");
        GameObject end = start.GetComponent<RelativeJoint2D>().connectedBody.gameObject;
        RelativeJoint2D hinge = start.GetComponent<RelativeJoint2D>();
        TargetJoint2D spring = start.GetComponent<TargetJoint2D>();
        // One step with the rope unstretched gives the resting values: maxForce 1 and frequency
        // 10.
        Engine.Step();
        Assert.Equal((1f, 10f), (hinge.maxForce, spring.frequency));

        // Start node and ball move down together and back up; at -5, one unit below the line, the
        // joints read maxForce 7 and frequency 0.1.
        foreach (float y in new[] { -4.5f, -5, -4.5f })
        {
            start.transform.position = Ball.position = new Vector3(-1.5f, y);
            Engine.Step();
            if (y == -5) Assert.Equal((7f, 0.1f), (hinge.maxForce, spring.frequency));
        }
        // After the ball comes back up to -4.5, maxForce reads 45.
        Assert.Equal(45, hinge.maxForce);
        LineRenderer line = start.GetComponent<LineRenderer>();
        // 60 steps later the line is at half alpha; it still exists after 118 steps and, with its
        // joined node, is gone after 121.
        for (int i = 0; i < 60; i++) Engine.Step();
        Assert.Equal(0.5f, line.startColor.a, 2);
        for (int i = 0; i < 58; i++) Engine.Step();
        Assert.True(start != null);
        for (int i = 0; i < 3; i++) Engine.Step();
        Assert.True(start == null && end == null);
    }

    [Theory]
    [InlineData(10, "73")]
    [InlineData(30, "99")]
    public void AFallenBallFailsAndShowsTheHeightItReached(float height, string score)
    {
        // The intro is turned off so its time stop cannot halt the frames this test runs.
        GameObject.Find("Intro").SetActive(false);
        Ball.position = new Vector3(3.5f, height);
        Host.Frame();
        // After one frame the camera sits 4 units below the ball.
        Assert.Equal(Ball.position.y - 4, Camera.main.transform.position.y, 3);
        Ball.position = new Vector3(3.5f, -20);
        // After 60 frames only the fall sound has played; the explosion and fail sounds follow
        // before the percentage appears.
        Host.Frames(60);
        Assert.Equal(new[] { "ballFall" }, Played());
        Assert.True(Host.RunUntil(() => GameObject.Find("PercentSlot(Clone)") != null));
        Assert.Equal(new[] { "ballFall", "ballExplo", "fail" }, Played());
        Assert.True(Find<Image>("FailedBoard").IsActive());
        // From y -5 to the rainbow's top at 15.5: 10.08 is 73%; 30 would be over 100%.
        string shown = string.Concat(Enumerable.Range(0, 10).Where(d => GameObject.Find("Digit" + d + "(Clone)") != null));
        // Only the set of shown digits is checked, sorted: "73" shows 3 and 7, "99" shows only 9.
        // At a height of 30 the score reads 99.
        Assert.Equal(string.Concat(score.Distinct().OrderBy(c => c)), shown);
        // The score's first digit is placed on LeftSlot.
        Assert.Equal(GameObject.Find("LeftSlot").transform.position, GameObject.Find("Digit" + score[0] + "(Clone)").transform.position);
    }

    [Fact]
    public void TheRainbowPullsTheBallToTheSunAndTheMissionSucceeds()
    {
        GameObject ball = Ball.gameObject;
        // At y 15 the ball's TargetJoint2D aims at y 20 and its gravity is switched off; the run
        // then waits for the success slot.
        Ball.position = new Vector3(0, 15);
        Host.Frame();
        Assert.Equal(20, ball.GetComponent<TargetJoint2D>().target.y);
        Assert.Equal(0, ball.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(Host.RunUntil(Succeeded));
        Assert.True(ball.transform.localScale.x >= 3);
        // Once the mission succeeds, Controller no longer has a lineCreator, so no more lines can
        // be drawn.
        Assert.Null(Find<lineCreator>("Controller"));
        Assert.Equal(new[] { "success" }, Played());
        Color sun = Find<SpriteRenderer>("Sun").color;
        Assert.True(sun.a < 1);
        Assert.Equal(sun, Find<SpriteRenderer>("Caihong").color);
    }

    [Fact]
    public void TakenStarsFlyToTheirSlotsAndOnlyTheBestCountIsSaved()
    {
        // The save is seeded with one star for mission one, lower than the two this test collects.
        File.WriteAllText(saveFile, "{\"starNums\":[1,0,0]}");
        playingUIEvent ui = Find<playingUIEvent>("Controller");
        Assert.Equal(3, ui.totalStarNum);
        GameObject first = GameObject.Find("Star");
        // Each position touches one star, one frame each, and each pickup plays getStars.
        foreach (float y in new[] { 2f, 6f })
        {
            Ball.position = new Vector3(0, y);
            Host.Frame();
        }
        Assert.Equal(2, ui.foundedStarsNum);
        Assert.Equal(new[] { "getStars", "getStars" }, Played());
        Host.Frames(100);
        // After 100 frames the first star taken has arrived at StarSlot0.
        Assert.Equal(GameObject.Find("StarSlot0").transform.position, first.transform.position);

        Ball.position = new Vector3(0, 15);
        Assert.True(Host.RunUntil(Succeeded));
        // With two stars found, SuccessStar1 is shown and SuccessStar2 is not, while DarkStar2 is
        // shown and DarkStar1 is not.
        Assert.NotNull(GameObject.Find("SuccessStar1"));
        Assert.Null(GameObject.Find("SuccessStar2"));
        Assert.NotNull(GameObject.Find("DarkStar2"));
        Assert.Null(GameObject.Find("DarkStar1"));
        Assert.Equal("{\"starNums\":[2,0,0]}", File.ReadAllText(saveFile));
        // A value set directly in GlobalStorage reaches the file after one frame.
        GlobalStorage.current.starNums[0] = 3;
        Host.Frame();
        Assert.Equal("{\"starNums\":[3,0,0]}", File.ReadAllText(saveFile));
    }

    [Fact]
    public void PauseRestartNextAndPreviousMission()
    {
        // Pause toggles: the first click shows the board and sets timeScale to 0, the second hides
        // it and sets it back to 1.
        Click("Pause");
        Assert.True(Find<Image>("PauseBoard").IsActive());
        Assert.Equal(0, Time.timeScale);
        Click("Pause");
        Assert.Null(GameObject.Find("PauseBoard"));
        Assert.Equal(1, Time.timeScale);

        GameObject ball = Ball.gameObject;
        // Restart reloads the same scene, so the old ball is destroyed and a new one is found.
        Click("Restart");
        Assert.True(ball == null);
        Assert.NotNull(GameObject.Find("Ball"));
        Assert.Equal("mission1", SceneManager.GetActiveScene().name);
        // Two Next clicks go from mission1 to mission3, and Last steps back to mission2.
        Click("Next");
        Click("Next");
        Assert.Equal("Assets/Scene/chapter1/mission3.unity", SceneManager.GetActiveScene().path);
        Click("Last");
        Assert.Equal("Assets/Scene/chapter1/mission2.unity", SceneManager.GetActiveScene().path);
    }

    [Fact]
    public void ABlockTheBallLeavesBurstsAndIsRemovedOnceTheBurstHasPlayed()
    {
        GameObject block = GameObject.Find("Block");
        // The first frame puts the ball on the block and the second moves it away, which bursts
        // the block.
        Ball.position = new Vector3(0, 4);
        Host.Frame();
        Ball.position = new Vector3(2, -2);
        Host.Frame();
        Assert.Contains(Played().Single(), new[] { "blockExplo1", "blockExplo2" });
        Assert.Null(block.GetComponent<Collider2D>());
        Assert.Null(block.GetComponent<Rigidbody2D>());
        // The block loses its collider and rigidbody and turns fully transparent, but stays until
        // the burst has played: it is still there after 20 frames, and both are gone after 40.
        Assert.Equal(0, block.GetComponent<SpriteRenderer>().color.a);
        GameObject burst = GameObject.Find("Burst(Clone)");
        Assert.Same(GameObject.Find("logic").transform, burst.transform.parent);
        Host.Frames(20);
        Assert.True(block != null);
        Host.Frames(20);
        Assert.True(burst == null && block == null);
    }

    [Fact]
    public void AnObjectSeenAndThenBelowTheViewIsDestroyed()
    {
        // Unseen starts at y -30 and never enters the view, so it survives; Grass is seen first
        // and is destroyed in the one step after the camera moves up to y 10.
        GameObject unseen = new GameObject("Unseen");
        unseen.transform.position = new Vector3(0, -30);
        unseen.AddComponent<SpriteRenderer>();
        unseen.AddComponent<onHideDestory>();
        Host.Frame();
        GameObject grass = GameObject.Find("Grass");
        Camera.main.transform.position = new Vector3(0, 10, -10);
        Engine.Step();
        Assert.True(grass == null);
        Assert.True(unseen != null);
    }

    [Fact]
    public void TheIntroStopsTimeOnceUntilAClickOffTheUI()
    {
        GameObject intro = GameObject.Find("Intro");
        // The trigger does not stop time at once: the mask appears only when timeScale reaches 0.
        // A click released over UI leaves time stopped, and a click off the UI resumes it and
        // removes the mask. A second trigger does nothing.
        intro.SendMessage("OnTriggerEnter2D", null);
        Assert.Null(GameObject.Find("IntroMask"));
        Assert.True(Host.RunUntil(() => Time.timeScale == 0));
        Assert.NotNull(GameObject.Find("IntroMask"));
        Vector3 corner = new Vector3(2.5f, 4);
        Host.Draw(corner, corner, releasedOverUI: true);
        Assert.Equal(0, Time.timeScale);
        Host.Draw(corner, corner);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("IntroMask"));
        intro.SendMessage("OnTriggerEnter2D", null);
        Assert.Equal(1, Time.timeScale);
    }
}
