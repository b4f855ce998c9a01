/*
 * Runs the game from standard input with no engine. Main starts the game and passes each typed
 * line to command, which turns it into a mouse change, a run of frames, a button handler call, a
 * network switch or a printout. Mouse commands only change Input's state, so the game sees them
 * only when frames run, and a press needs a following wait before scripts react. A button handler
 * is reached through a live object that the scene builders named, so it works only in the scene
 * that holds that object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The start, standing in for the engine's player: opens the Title scene, then takes the player's
/// input as typed commands, one a line, until the input ends.
/// </summary>
public static class hostProgram
{
    /// <summary>
    /// Each button's on-click handler, as the scenes' buttons would call it.
    /// </summary>
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>
    {
        ["start"] = () => on<titleScript>("Canvas").startButton(),
        ["special"] = () => on<titleScript>("Canvas").specialStartButton(),
        ["continue"] = () => on<bokuScript>("boku").continuedButton(),
        ["replay"] = () => on<mainCanvasScript>("Canvas").replayButton(),
        ["title"] = () => on<mainCanvasScript>("Canvas").titleButton(),
        ["specialReplay"] = () => on<bokuScript>("boku").specielReplay(),
        ["tweet"] = () => on<bokuScript>("boku").tweetButton(),
    };

    public static void Main(string[] args)
    {
        start(Array.IndexOf(args, "auto") >= 0);
        string line;
        while ((line = Console.ReadLine()) != null) command(line);
    }

    /// <summary>
    /// Registers the scenes and prefabs and opens Title; auto ticks the monster's demo box.
    /// </summary>
    public static void start(bool auto)
    {
        // The Main scene builder copies this into the monster's script when it runs, so it must be
        // set before that scene loads.
        gameScenes.auto = auto;
        gameScenes.register();
        SceneManager.LoadScene("Title");
        // LoadScene only records the name; this frame lets the pending load destroy, build and
        // start the Title scene.
        frameLoop.step();
    }

    public static void command(string line)
    {
        // Runs of spaces are dropped, so a blank line gives no words and reaches usage through the
        // empty-string case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "wait": frameLoop.run(number(words[1])); break;
                // Screen pixels, which the camera maps about the centre: (712, 360) becomes world
                // (1, 0). The press edge shows in the next frame only.
                case "press": Input.mousePosition = point(words); Input.setButton(0, true); break;
                case "move": Input.mousePosition = point(words); break;
                case "release": Input.setButton(0, false); break;
                // Holding the right button across exactly one frame makes its Down edge visible to
                // that frame; the Up edge shows in the frame after.
                case "rclick": Input.setButton(1, true); frameLoop.step(); Input.setButton(1, false); break;
                case "click": click(words[1]); break;
                // The ad and store stubs both check this reachability.
                case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
                case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
                case "look": look(); break;
                default: usage(); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            // A missing argument, as in a bare wait, or a word that is not a number lands here;
            // other exceptions are not caught.
            usage();
        }
    }

    static void usage() => Console.WriteLine("commands: wait S | press X Y | move X Y | release | rclick | click NAME | offline | online | look");

    /// <summary>
    /// Invariant culture, so 0.5 parses whatever the machine's locale is, and 0,5 fails.
    /// </summary>
    static float number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static Vector3 point(string[] words) => new Vector3(number(words[1]), number(words[2]), 0);

    static T on<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Like a tap, a click reaches only a button inside the 1280x720 canvas.
    /// </summary>
    static void click(string name)
    {
        GameObject button = GameObject.Find(name);
        // A button must be live in the current scene and have a handler. Positions are canvas
        // pixels about the centre, so the Main scene's end buttons, built at y -820, count as off
        // screen until their group moves up.
        if (button == null || !buttons.ContainsKey(name))
            Console.WriteLine("no button " + name + " here");
        else if (Math.Abs(button.transform.position.x) > 640 || Math.Abs(button.transform.position.y) > 360)
            Console.WriteLine(name + " is off screen");
        else
            buttons[name]();
    }

    static void look()
    {
        foreach (GameObject obj in frameLoop.liveObjects)
        {
            // The position prints with two decimals through Vector3.ToString.
            string line = obj.name + " [" + obj.tag + "] " + obj.transform.position;
            if (obj.GetComponent<Text>() is Text text) line += " text \"" + text.text + "\"";
            if (obj.GetComponent<Slider>() is Slider slider) line += " value " + slider.value.ToString("F2", CultureInfo.InvariantCulture);
            if (obj.GetComponent<CanvasGroup>() is CanvasGroup group) line += " alpha " + group.alpha.ToString("F2", CultureInfo.InvariantCulture);
            Console.WriteLine(line);
        }
    }
}
