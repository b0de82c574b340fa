// Plays one short session through the scripts' own handlers and input, the host playing the
// engine's part (see Host.cs), and prints what happens at each step.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static void Step(string what) =>
        Console.WriteLine($"== [{SceneManager.GetActiveScene().name}] {what}");

    static Button Button(string name) => GameObject.Find(name).GetComponent<Button>();

    static string Saved() => string.Join(",", GlobalStorage.current.starNums);

    static string Sounds() => string.Join(" ", Camera.main.GetComponent<AudioSource>().played.Select(clip => clip.name));

    public static void Main()
    {
        // A fresh folder under the temp path for each run, so saved stars start empty and no
        // earlier run's save is read.
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-" + Guid.NewGuid());
        // SceneManager takes the name after the last slash, "welcome", so the host builds the menu
        // layout.
        Host.Start("Scene/welcome");
        Host.Frames(60);
        Step($"welcome menu: logo at x {GameObject.Find("Logo").transform.position.x:0.00}, level board at y {GameObject.Find("ChoosingBoard").transform.position.y:0.00}, saved stars {Saved()}");
        // Calls the click handler directly; no pointer input is involved.
        Button("Start").onClick();
        Host.Frames(100);
        Step($"level board raised to y {GameObject.Find("ChoosingBoard").transform.position.y:0.00}");
        Button("Mission1").onClick();

        Step("mission opened; first try, no line drawn: the ball rises and falls");
        // Waits until something sets timeScale to 0, which this run takes as the intro pausing
        // play.
        bool intro = Host.RunUntil(() => Time.timeScale == 0);
        Step($"intro shown: {intro && GameObject.Find("IntroMask") != null}, time stopped; a click resumes it");
        // A press and release at the same point serves as a click. It is still recorded as a
        // zero-length line at y 4.
        Host.Draw(new Vector3(2.5f, 4), new Vector3(2.5f, 4));
        Host.RunUntil(() => GameObject.Find("PercentSlot(Clone)") != null);
        // The digit copies are sorted left to right, and character 5 of "Digit7(Clone)" is the
        // digit itself.
        string digits = string.Concat(Enumerable.Range(0, 10).Select(d => GameObject.Find("Digit" + d + "(Clone)")).Where(g => g != null)
            .OrderBy(g => g.transform.position.x).Select(g => g.name[5]));
        Step($"failed: the failed board shows the score {digits}%; sounds {Sounds()}");
        Button("Restart").onClick();

        Step("restarted; a line is drawn below the ball");
        Host.Frame();
        // A line at y -4 from x -1.5 to 1.5, under the ball's start at x 0, so a falling ball is
        // thrown up at 20 units per second.
        Host.Draw(new Vector3(-1.5f, -4), new Vector3(1.5f, -4));
        Host.RunUntil(() => Time.timeScale == 0);
        Host.Draw(new Vector3(2.5f, 4), new Vector3(2.5f, 4));
        Step("intro dismissed; the ball falls onto the line and is thrown up");
        bool success = Host.RunUntil(() => GameObject.Find("PerfectSlot(Clone)") != null);
        playingUIEvent ui = GameObject.Find("Controller").GetComponent<playingUIEvent>();
        Step($"success: {success}, stars taken {ui.foundedStarsNum} of {ui.totalStarNum}, saved stars {Saved()}; sounds {Sounds()}");
        Button("Home").onClick();

        // The home scene is built at once by LoadScene. One frame runs before the star copy is
        // looked for.
        Host.Frame();
        GameObject shown = GameObject.Find("Stars3(Clone)");
        Step($"back home: saved stars {Saved()}, mission 1 shows {(shown != null ? "three stars" : "no stars")}");
    }
}
