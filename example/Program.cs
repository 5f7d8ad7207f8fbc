/*
 * Builds a Scene from the course file named by the first argument, then reads standard input a
 * line at a time and acts on each line as the host would. A click runs its UIScript handler at
 * once. Press, release, mouse and wheel only set input for the scripts to read, and frames is the
 * only command that steps the scene. Each step clears the axes, so a mouse or wheel value lasts
 * for the next frame only, while a pressed button stays held until it is released. A line that
 * matches no command, an empty one included, prints the usage.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a course as the engine would, taking the player's clicks and mouse from stdin, one command
/// a line.
/// </summary>
public static class Program
{
    const string usage = "commands: click NAME | press B | release B | mouse DX DY | wheel D | frames N | show";

    public static void Main(string[] args)
    {
        Scene scene = new Scene(File.ReadAllText(args[0]));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = word.Length > 0 ? word[0] : "";
            float a, b;
            if (command == "click" && word.Length == 2)
            {
                if (!scene.Click(word[1]))
                {
                    Console.WriteLine("no button " + word[1] + " is shown");
                }
            }
            else if ((command == "press" || command == "release") && word.Length == 2 && float.TryParse(word[1], out a) && a >= 0 && a <= 2)
            {
                // The number is cast to an int index in 0 to 2, so press 0 holds button 0 through
                // every later frame until release 0.
                Input.SetMouseButton((int)a, command == "press");
            }
            else if (command == "mouse" && word.Length == 3 && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a) && float.TryParse(word[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b))
            {
                Input.SetAxis("Mouse X", a);
                Input.SetAxis("Mouse Y", b);
            }
            else if (command == "wheel" && word.Length == 2 && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a))
            {
                Input.SetAxis("Mouse ScrollWheel", a);
            }
            else if (command == "frames" && word.Length == 2 && float.TryParse(word[1], out a))
            {
                // A fractional count is truncated, and zero or a negative count runs no step.
                scene.Frames((int)a);
            }
            else if (command == "show")
            {
                Show(scene);
            }
            else
            {
                Console.WriteLine(usage);
            }
        }
    }

    static void Show(Scene scene)
    {
        string pose = "";
        foreach (string name in Scene.poses)
        {
            pose += Scene.Field(scene.robot, name).activeSelf ? name + " " : "";
        }
        Transform robot = scene.robot.transform;
        Console.WriteLine("robot at {0} heading {1:F0} state {2} pose {3}", robot.position, robot.eulerAngles.y, scene.robot.robotState, pose);
        string shown = "";
        foreach (string handler in scene.buttons.Keys)
        {
            shown += scene.Shown(handler) ? handler + " " : "";
        }
        string radial = "closed";
        foreach (string colour in Scene.colours)
        {
            Console.WriteLine("  {0}: {1}", colour, Scene.Field(scene.hud, colour + "Text").GetComponent<Text>().text);
            // The radial menu counts as open while the climb button's Animator has open set. It is
            // placed by the colour button whose local x it equals exactly: colour buttons sit at x
            // -250 to 250 in steps of 100, so a menu at x -150 reports blue. An open menu that
            // matches none still reads closed.
            if (scene.ui.climbButton.GetComponent<Animator>().GetBool("open") && scene.ui.radialMenu.transform.localPosition.x == Scene.Field(scene.ui, colour + "Button").transform.localPosition.x)
            {
                radial = "at " + colour;
            }
        }
        Console.WriteLine("shown: {0}", shown);
        Console.WriteLine("colour menu {0}, radial menu {1}", scene.ui.redButton.GetComponent<Animator>().GetBool("open") ? "open" : "closed", radial);
        Console.WriteLine("camera at {0} angles {1}", scene.cam.transform.position, scene.cam.transform.eulerAngles);
    }
}
