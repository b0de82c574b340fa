// The host's part, which the engine plays for the scripts: it builds each scene's objects when the
// scene loads, with the fields the scene would set (blank objects stand for art and sound clips),
// moves the ball in place of the physics engine, reports its contacts and gives the input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Objects of the loaded scene that the ball can touch, and the lines drawn on it.</summary>
    static readonly List<GameObject> touchable = new List<GameObject>();
    /// <summary>
    /// Objects the ball overlapped after the last contact check. HashSet.Add and Remove return true
    /// only on a change, so Contact sends one enter message when an overlap starts and one exit
    /// message when it ends, not one every frame.
    /// </summary>
    static readonly HashSet<GameObject> touching = new HashSet<GameObject>();
    /// <summary>
    /// Lines drawn by Draw and not released over the UI. Frame uses only each line's x span and the
    /// y of its from point, so a sloped line acts as a flat one at its starting height.
    /// </summary>
    static readonly List<(Vector3 from, Vector3 to)> lines = new List<(Vector3, Vector3)>();

    public static void Start(string scene)
    {
        // Removing Build before adding it keeps exactly one subscription when Start is called more
        // than once. Without it, each later scene load would build its objects twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        SceneManager.LoadScene(scene);
    }

    static void Build(Scene scene)
    {
        // These lists hold objects of the previous scene, which are no longer in the new one, so
        // they are emptied before the new objects are made.
        touchable.Clear();
        touching.Clear();
        lines.Clear();
        // Every scene not named "welcome" gets the same mission layout. For example, a scene named
        // "mission2" builds the same objects as mission 1.
        if (scene.name == "welcome") Welcome(); else Mission();
    }

    /// <summary>
    /// The position is set in world coordinates at z 0 before the object is parented.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y);
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    /// <summary>
    /// Tinted white with the given alpha. Alpha 0 makes an object that exists but is not seen, such
    /// as the digit sprites.
    /// </summary>
    static GameObject Sprite(string name, float x = 0, float y = 0, GameObject parent = null, float alpha = 1)
    {
        GameObject g = Make(name, x, y, parent);
        g.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        return g;
    }

    static Button AddButton(string name, GameObject parent, Action onClick)
    {
        // The button sits at its parent's position. Button.onClick is a plain Action here, so +=
        // chains the handler onto any handler already there.
        Button button = Make(name, 0, 0, parent).AddComponent<Button>();
        button.onClick += onClick;
        return button;
    }

    /// <summary>
    /// Returns the same object, so Hidden can wrap a Make or Sprite call inside a longer
    /// expression.
    /// </summary>
    static GameObject Hidden(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// The clip carries only its name. Program prints the names of played clips, so the names are
    /// what a run can tell apart.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>The camera with the effects, and the music toggle and effect toggle of the scene.</summary>
    static void CameraAndSound(GameObject canvas, out GameObject music, out GameObject effect, Action<bool> onMusic, Action<bool> onEffect)
    {
        GameObject camera = Make("Main Camera");
        // The camera sits at z -10 looking along z, with the scene objects at z 0. It is the first
        // camera made in each scene, which is how Camera.main finds it.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        Audios audios = camera.AddComponent<Audios>();
        audios.blockExplos = new[] { Clip("blockExplo1"), Clip("blockExplo2") };
        audios.getStars = Clip("getStars");
        audios.collideGrass = Clip("collideGrass");
        audios.ballFall = Clip("ballFall");
        audios.ballExplo = Clip("ballExplo");
        audios.fail = Clip("fail");
        audios.success = Clip("success");
        audios.line = Clip("line");
        audios.lineRevert = Clip("lineRevert");
        AudioSource backgroundMusic = Make("Music Source").AddComponent<AudioSource>();
        music = Make("Music", 0, 0, canvas);
        // Combining the delegates calls the scene's own handler first, then mutes the music source
        // when the toggle turns on.
        music.AddComponent<Toggle>().onValueChanged += onMusic + (off => backgroundMusic.mute = off);
        effect = Make("Effect", 0, 0, canvas);
        effect.AddComponent<Toggle>().onValueChanged += onEffect;
    }

    static void Welcome()
    {
        GameObject canvas = Make("Canvas");
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        WelcomeUIEvents events = canvas.AddComponent<WelcomeUIEvents>();
        events.uiCanvas = canvas.AddComponent<Canvas>();
        events.settingsBoard = Make("SettingsBoard", 0, 0, canvas).AddComponent<Image>();
        // The toggles are children of the settings board, so they are hidden and shown with it.
        CameraAndSound(events.settingsBoard.gameObject, out events.music, out events.effect, events.onBGMChanged, events.onSoundChanged);
        events.logo = Make("Logo", -3, 3, canvas);
        events.logo.AddComponent<LogoMoving>();
        events.choosingBoard = Make("ChoosingBoard", 0, -12, canvas);
        events.enterArea = Make("EnterArea", 0, -2, canvas);
        AddButton("Start", events.enterArea, events.onEnterSelector);
        AddButton("Help", events.enterArea, events.onOpenHelp);
        events.settings = AddButton("Settings", canvas, events.onSetting);
        events.settingsback = AddButton("SettingsBack", events.settingsBoard.gameObject, events.onSetting);
        events.back = AddButton("Back", canvas, events.onEnterSelector);
        Hidden(events.back.gameObject);
        events.quit = AddButton("Quit", canvas, events.openQuitBoard);
        events.quitBoard = Hidden(Make("QuitBoard", 0, 0, canvas)).AddComponent<Image>();
        AddButton("QuitYes", events.quitBoard.gameObject, events.onQuit);
        AddButton("QuitNo", events.quitBoard.gameObject, events.closeQuitBoard);

        SceneSwitcher switcher = canvas.AddComponent<SceneSwitcher>();
        switcher.homeRoot = events.enterArea;
        switcher.levelRoot = events.choosingBoard;
        ShowStar showStar = canvas.AddComponent<ShowStar>();
        showStar.root = canvas;
        showStar.canvas = canvas;
        // The three prototypes sit at (50, 50). With orthographicSize 5 and a 720x1280 screen, the
        // view reaches only 2.8 units sideways and 5 up, so they are out of view.
        showStar.starsProto = Enumerable.Range(1, 3).Select(n => Sprite("Stars" + n, 50, 50)).ToList();
        showStar.missionItem = Enumerable.Range(1, 3)
            .Select(n => AddButton("Mission" + n, events.choosingBoard, () => switcher.openMission(n)).gameObject).ToList();
        // Spreads the mission buttons to x -2, 0 and 2.
        for (int i = 0; i < 3; i++) showStar.missionItem[i].transform.position = new Vector3(2 * i - 2, 0);

        logoLine ropes = Make("LogoLines").AddComponent<logoLine>();
        ropes.root = ropes.gameObject;
        ropes.unitL = 0.5f;
        ropes.origin = Make("RopeNode", 50, 50);
        ropes.origin.AddComponent<Rigidbody2D>();
        ropes.leftLineP = Make("LeftLine", -2, 1);
        ropes.leftLineUpP = Make("LeftLineUp", -2, 3.5f);
        ropes.rightLineP = Make("RightLine", 2, 1);
        ropes.rightLineUpP = Make("RightLineUp", 2, 3.5f);
        foreach (GameObject hinge in new[] { ropes.leftLineP, ropes.leftLineUpP, ropes.rightLineP, ropes.rightLineUpP })
            hinge.AddComponent<Rigidbody2D>().isKinematic = true;
        ropes.cloud = Make("Cloud", 0, 4);
        ropes.board = events.choosingBoard;
        CloudMoving cloud = ropes.cloud.AddComponent<CloudMoving>();
        cloud._speed = 0.01f;
        cloud._duration = 4;
        cloud._start_direction = 1;
        WindCloudMove wind = Make("WindCloud").AddComponent<WindCloudMove>();
        wind.wind = Make("Wind", -3, 2);
        wind.maxPathLength = 6;
        wind.duration = 3;
    }

    static void Mission()
    {
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject root = Make("root");
        GameObject logic = Make("logic", 0, 0, root);
        GameObject ball = Sprite("Ball", 0, -2, root);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>().radius = 0.25f;
        GameObject controller = Make("Controller", 0, 0, root);
        controller.AddComponent<Config>();
        lineCreator creator = controller.AddComponent<lineCreator>();
        ballMoving moving = controller.AddComponent<ballMoving>();
        playingUIEvent ui = controller.AddComponent<playingUIEvent>();
        ShowScore score = controller.AddComponent<ShowScore>();
        CameraAndSound(canvas, out ui.music, out ui.effect, ui.onBGMChanged, ui.onSoundChanged);

        creator.logic = logic;
        creator.originUnitL = 0.2f;
        creator.maxForce = 100;
        creator.maxTorge = 100;
        // The node sits at (50, 50) with a 0.1 scale, out of the camera's view.
        creator.sourceNode = Sprite("Node", 50, 50);
        creator.sourceNode.AddComponent<Rigidbody2D>();
        creator.sourceNode.AddComponent<CircleCollider2D>().radius = 0.1f;
        creator.sourceNode.transform.localScale = new Vector3(0.1f, 0.1f, 1);

        moving.ball = ball;
        moving.startVelocity = new Vector2(0, 5);
        moving.ballExplo = Sprite("BallExplo", 50, 50, root, 0);
        moving.ballExploParticles = Make("BallExploParticles", 0, 0, root);
        moving.ballExploParticles.AddComponent<ParticleSystem>();

        // The sun is at y 20 and the rainbow at y 15. Collider bounds are half the scale, so the
        // rainbow trigger spans 3 units each way in x and 0.5 in y.
        GameObject sunObject = Sprite("Sun", 0, 20, root);
        GameObject caihong = Sprite("Caihong", 0, 15, root);
        caihong.transform.localScale = new Vector3(6, 1, 1);
        caihong.AddComponent<Collider2D>().isTrigger = true;
        CaihongChecker checker = caihong.AddComponent<CaihongChecker>();
        checker.sun = sunObject;
        checker.ball = ball;
        sun sunScript = sunObject.AddComponent<sun>();
        sunScript.controller = controller;
        sunScript.ball = ball;
        sunScript.caihong = caihong;
        touchable.Add(caihong);

        ui.root = root;
        ui.logic = logic;
        ui.ball = ball;
        ui.endPoint = sunObject;
        // The star slots are at x -1, 0 and 1, at y 4.5.
        ui.starSlot = Enumerable.Range(0, 3).Select(i => Make("StarSlot" + i, i - 1, 4.5f, canvas)).ToList();
        ui.pauseBoard = Hidden(Make("PauseBoard", 0, 0, canvas)).AddComponent<Image>();
        // The failed and success boards start at y -10, below the view, and fully transparent.
        ui.failedBoard = Make("FailedBoard", 0, -10, canvas).AddComponent<Image>();
        ui.failedBoard.color = new Color(1, 1, 1, 0);
        ui.successBoard = Make("SuccessBoard", 0, -10, canvas).AddComponent<Image>();
        ui.successBoard.color = new Color(1, 1, 1, 0);
        StarManager starManager = ui.successBoard.gameObject.AddComponent<StarManager>();
        starManager.controler = controller;
        starManager.stars = Enumerable.Range(0, 3).Select(i => Sprite("SuccessStar" + i, i - 1, -9, ui.successBoard.gameObject)).ToList();
        starManager.darkStars = Enumerable.Range(0, 3).Select(i => Hidden(Sprite("DarkStar" + i, i - 1, -9, ui.successBoard.gameObject))).ToList();
        // The same list object, so both scripts see the same three stars.
        ui.finishedStars = starManager.stars;
        foreach (GameObject star in ui.finishedStars) star.transform.localScale = new Vector3(0.2f, 0.2f, 1);

        Button pause = AddButton("Pause", canvas, ui.onPause);
        Button restart = AddButton("Restart", canvas, ui.onRestart);
        AddButton("Next", canvas, ui.onNextMission);
        AddButton("Last", canvas, ui.onLastMission);
        SceneSwitcher switcher = canvas.AddComponent<SceneSwitcher>();
        AddButton("Home", canvas, switcher.openHome);
        // The three stars are above the ball's start at y -2. At scale 0.5 each box reaches 0.25
        // from its centre, so the 0.25-radius ball touches a star when both offsets are under 0.5.
        foreach (float y in new[] { 2f, 6f, 10f })
        {
            GameObject star = Sprite("Star", 0, y, root);
            star.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            star.AddComponent<Collider2D>().isTrigger = true;
            starCounter counter = star.AddComponent<starCounter>();
            counter.controler = controller;
            counter.canvas = canvas.GetComponent<Canvas>();
            counter.restart = restart;
            counter.pause = pause;
            counter.ball = ball;
            touchable.Add(star);
        }

        // The ten digit sprites have no parent, sit out of view and are transparent. Program finds
        // their "(Clone)" copies by name.
        score.nums = Enumerable.Range(0, 10).Select(d => Sprite("Digit" + d, 50, 50, null, 0)).ToList();
        score.leftSlot = Sprite("LeftSlot", -0.5f, -10, ui.failedBoard.gameObject, 0);
        score.rightSlot = Sprite("RightSlot", 0, -10, ui.failedBoard.gameObject, 0);
        score.percentSlot = Sprite("PercentSlot", 0.5f, -10, ui.failedBoard.gameObject, 0);
        score.perfactSlot = Sprite("PerfectSlot", 0, -9.5f, ui.successBoard.gameObject, 0);
        score.ball = ball;
        score.caihong = caihong;
        score.ground = Make("Ground", 0, -5, root);

        // The block has no trigger flag, so Contact sends it OnCollisionEnter2D and
        // OnCollisionExit2D.
        GameObject block = Sprite("Block", 0, 4, logic);
        block.AddComponent<Collider2D>();
        block.AddComponent<Rigidbody2D>().isKinematic = true;
        block.AddComponent<blockBehavior>();
        ExploParticleFactor burst = block.AddComponent<ExploParticleFactor>();
        burst.particleProto = Make("Burst", 50, 50);
        burst.particleProto.AddComponent<ParticleSystem>().duration = 0.5f;
        touchable.Add(block);

        // The intro trigger reaches 1.5 each way in x and 0.2 in y. Adding the 0.25 radius, it
        // touches the ball only while the ball's y lies strictly between -3.45 and -2.55, so the
        // ball starting at -2 does not touch it until it falls.
        GameObject intro = Make("Intro", 0, -3, root);
        intro.transform.localScale = new Vector3(3, 0.4f, 1);
        intro.AddComponent<Collider2D>().isTrigger = true;
        UserIntro userIntro = intro.AddComponent<UserIntro>();
        userIntro.ball = ball;
        userIntro.intromask = Hidden(Make("IntroMask", 0, 0, canvas));
        userIntro.intromask.AddComponent<Image>();
        userIntro.intromask.AddComponent<FinishIntro>();
        touchable.Add(intro);

        // The grass is not added to touchable, so Frame never reports contacts with it.
        GameObject grass = Sprite("Grass", 0, -4.5f, root);
        grass.AddComponent<onHideDestory>();
        grass.AddComponent<GrassBehavior>();
    }

    /// <summary>
    /// One frame: the ball moves as the physics engine would move it (gravity, a throw off a line it
    /// falls onto, the pull of a target joint) while time runs, its contacts are reported, then the
    /// engine runs the frame.
    /// </summary>
    public static void Frame()
    {
        // The ball is looked up by name each frame. In the welcome scene there is none, and the
        // frame goes straight to Engine.Step.
        GameObject ball = GameObject.Find("Ball");
        // While timeScale is 0 the ball and its contacts are frozen, but Engine.Step still runs,
        // so scripts can restart time.
        if (ball != null && Time.timeScale > 0)
        {
            Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
            float radius = ball.GetComponent<CircleCollider2D>().radius;
            Vector3 position = ball.transform.position;
            TargetJoint2D joint = ball.GetComponent<TargetJoint2D>();
            if (joint != null)
            {
                // With a joint the ball moves a tenth of the remaining distance each frame and its
                // velocity is not used. For example, 2 units away gives a 0.2 step, then 0.18.
                position += ((Vector3)joint.target - position) / 10;
            }
            else
            {
                // A falling ball is thrown up when its x is within a line's span, its bottom is at
                // or below the line and its centre is less than 1 unit under it. For a line at y
                // -4 and radius 0.25, that is a centre y in (-5, -3.75].
                if (body.velocity.y < 0 && lines.Any(l => Math.Min(l.from.x, l.to.x) <= position.x && position.x <= Math.Max(l.from.x, l.to.x)
                        && position.y - radius <= l.from.y && position.y > l.from.y - 1))
                    body.velocity.y = 20;
                // Gravity adds 9.8 times gravityScale per second, one sixtieth per frame, whatever
                // the timeScale. Velocity is updated before position, so this frame's change
                // already moves the ball.
                body.velocity.y -= 9.8f * body.gravityScale / 60;
                position += (Vector3)body.velocity / 60;
            }
            ball.transform.position = position;
            // Contacts are checked after the move, against the new position.
            foreach (GameObject other in touchable.ToList()) Contact(ball, radius, other);
        }
        Engine.Step();
    }

    static void Contact(GameObject ball, float radius, GameObject other)
    {
        Collider2D collider = other.GetComponent<Collider2D>();
        bool touches = false;
        // An inactive object, or one without a collider, counts as not touching. Hiding an object
        // therefore ends its contact.
        if (collider != null && other.activeInHierarchy)
        {
            Bounds bounds = collider.bounds;
            Vector3 offset = ball.transform.position - bounds.center;
            // The box is widened by the radius on each axis, so near a corner the ball counts as
            // touching even where a true circle would not.
            touches = Math.Abs(offset.x) < bounds.extents.x + radius && Math.Abs(offset.y) < bounds.extents.y + radius;
        }
        // A trigger receives the ball's own collider, the CircleCollider2D. A solid object
        // receives an empty Collision2D.
        if (touches && touching.Add(other))
            other.SendMessage(collider.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", collider.isTrigger ? ball.GetComponent<Collider2D>() : new Collision2D());
        else if (!touches && touching.Remove(other) && (collider == null || !collider.isTrigger))
            other.SendMessage("OnCollisionExit2D", new Collision2D());
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Frame();
    }

    /// <summary>Runs frames until the condition holds; false if it does not within the limit.</summary>
    public static bool RunUntil(Func<bool> condition, int limit = 1000)
    {
        // The condition is tested before each frame, so if it already holds, no frame runs. After
        // the loop it is tested once more for the result.
        for (int i = 0; i < limit && !condition(); i++) Frame();
        return condition();
    }

    static Vector3 ToScreen(Vector3 world)
    {
        Camera camera = Camera.main;
        // The world offset from the camera's centre to the top-right corner of the view. With
        // orthographicSize 5 on 720x1280, that is (2.8125, 5).
        Vector3 halfView = camera.ViewportToWorldPoint(new Vector3(1, 1)) - camera.transform.position;
        Vector3 offset = world - camera.transform.position;
        // For example, world (2.5, 4) with the camera at (0, 0) gives x = (0.889 + 1) / 2 * 720 =
        // 680 and y = (0.8 + 1) / 2 * 1280 = 1152. Depth is dropped.
        return new Vector3((offset.x / halfView.x + 1) / 2 * Screen.width, (offset.y / halfView.y + 1) / 2 * Screen.height);
    }

    /// <summary>Presses the mouse at one world point and releases it at another, a frame each.</summary>
    public static void Draw(Vector3 from, Vector3 to, bool releasedOverUI = false)
    {
        Input.mousePosition = ToScreen(from);
        Input.buttonDown = true;
        Frame();
        Input.mousePosition = ToScreen(to);
        Input.buttonUp = true;
        // The pointer counts as over the UI only during the release frame, then it is cleared for
        // later frames.
        EventSystem.current.pointerOverUI = releasedOverUI;
        Frame();
        EventSystem.current.pointerOverUI = false;
        // A line released over the UI is not recorded, so Frame never throws the ball off it.
        if (!releasedOverUI) lines.Add((from, to));
    }
}
