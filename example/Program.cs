/*
 * Runs the scenes as a console program: the first argument bork picks the two-dog scene, anything
 * else or no argument the park. Then each line of standard input sets the held keys and axes, runs
 * that many frames and prints the running scene's objects. It stops when input ends or a frame
 * calls Application.Quit, and reports and skips a line it can't parse without running any frame.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds a scene, then reads lines of a frame count and what is held for
/// those frames (KeyCode names, Mouse0, Axis=value), runs them and prints the scene.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.FirstOrDefault() == "bork")
        {
            Scenes.Bork();
        }
        else
        {
            Scenes.Park();
        }
        string line;
        // Testing quit before ReadLine stops reading as soon as a frame has quit the game.
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            int frames;
            try
            {
                frames = Hold(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                // A blank line has no first word, and int.Parse of null throws
                // ArgumentNullException, which is an ArgumentException, so it ends up here too.
                Console.WriteLine("can't read: " + line);
                continue;
            }
            PlayerLoop.Run(frames);
            Print();
        }
    }

    /// <summary>Holds what the line names and runs its frames.</summary>
    public static void Play(string line) => PlayerLoop.Run(Hold(line));

    static int Hold(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = int.Parse(words.FirstOrDefault());
        // Clearing first releases whatever the line doesn't name. The sets then stay as filled for
        // all of the line's frames, so a named key reads as pressed down only on the first frame,
        // and only if the line before didn't hold it.
        Input.keys.Clear();
        Input.axes.Clear();
        foreach (string word in words.Skip(1))
        {
            string[] axis = word.Split('=');
            if (axis.Length == 2)
            {
                Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            }
            else
            {
                Input.keys.Add(Enum.Parse<KeyCode>(word));
            }
        }
        return frames;
    }

    static void Print()
    {
        foreach (GameObject o in PlayerLoop.objects)
        {
            string state = o.activeInHierarchy ? "" : " inactive";
            foreach (Component c in o.GetComponents<Component>())
            {
                state += c switch
                {
                    Animator a => string.Concat(a.values.Select(v => $" {v.Key}={v.Value}")) + (a.state == null ? "" : " played " + a.state) + (a.speed == 1 ? "" : " speed " + a.speed),
                    Text t => " text " + t.text,
                    TrailRenderer r => $" trail {(r.enabled ? "on" : "off")} time {r.time:F2}",
                    LineRenderer l => " line " + string.Join(" ", l.points),
                    Rigidbody b => b.isKinematic ? " kinematic" : "",
                    _ => "",
                };
            }
            Console.WriteLine($"{o.name} at {o.transform.position} facing {o.transform.forward}{state}");
        }
    }
}
