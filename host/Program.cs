/*
 * Reads commands from standard input one line at a time until input ends or a quit is requested,
 * and turns each into engine calls: mouse moves and presses, key presses, menu and title-cat
 * actions, runs of frames, or a printed look at the scene. The mouse position and button state
 * live in two locals shared with MoveMouse, so "move" drags while the button is held and "up"
 * releases where the pointer already is. Mouse, key and menu commands each run at least one frame.
 * An exception from any command is printed and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Does the Unity player's part: loads scene 0 and runs frames, 60 a second, from typed commands.
Scenes.Register();
// Scenes.Register has to run first, because Load looks the builder up by index and an unregistered
// index throws.
Engine.Load(0);
var mouse = new Vector2(0, 0);
bool held = false;
string line;
// The quit flag is tested before reading, so after a "quit" command the loop ends without waiting
// for more input.
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    // Arguments that do not parse become NaN rather than being dropped, so positions stay aligned:
    // "move 3 x" gives [3, NaN], fails HasNumbers(2) and falls to the help message. The invariant
    // culture makes "1.5" parse in any locale.
    var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
    bool HasNumbers(int count) => numbers.Length >= count && numbers.Take(count).All(n => !float.IsNaN(n));
    try
    {
        switch (words[0])
        {
            case "wait" when HasNumbers(1):
                // Seconds become a rounded frame count: "wait 0.5" runs 30 frames, while "wait
                // 0.001" or a negative time runs none.
                for (int i = 0; i < Math.Round(numbers[0] * 60); i++)
                {
                    Engine.Frame();
                }
                break;
            case "move" when HasNumbers(2):
                MoveMouse(new Vector2(numbers[0], numbers[1]), held);
                break;
            case "down" when HasNumbers(2):
                MoveMouse(new Vector2(numbers[0], numbers[1]), true);
                break;
            case "up":
                MoveMouse(mouse, false);
                break;
            case "click" when HasNumbers(2):
                // A click needs two frames, because the engine sees presses and releases only as
                // button changes between frames; pressing and releasing before one frame would
                // send neither OnMouseDown nor OnMouseUp.
                MoveMouse(new Vector2(numbers[0], numbers[1]), true);
                // By now `mouse` holds the point just pressed, so the release lands on the same
                // object.
                MoveMouse(mouse, false);
                break;
            case "key" when words.Length > 1 && Enum.TryParse<KeyCode>(words[1], true, out var key):
                Engine.Key(key);
                // The engine clears the key at the end of each frame, so this frame is the one in
                // which GetKeyDown reports it.
                Engine.Frame();
                break;
            // The guard covers both words: with no live SceneManagerScript, play and quit fall
            // through to the help message.
            case "play" or "quit" when UnityEngine.Object.FindObjectOfType<SceneManagerScript>() is var menu && menu:
                if (words[0] == "play")
                {
                    menu.BeginGame();
                }
                else
                {
                    menu.QuitGame();
                }
                // A scene load asked for by the menu takes effect only at the end of a frame, so
                // this frame completes it.
                Engine.Frame();
                break;
            // Calls the title cat directly and runs no frame.
            case "hover" when words.Length > 1 && UnityEngine.Object.FindObjectOfType<TitleCat>() is var titleCat && titleCat:
                if (words[1] == "play")
                {
                    titleCat.SetHappy();
                }
                else if (words[1] == "quit")
                {
                    titleCat.SetAngry();
                }
                else
                {
                    // Any other word, such as none, resets the cat.
                    titleCat.SetNeutral();
                }
                break;
            case "look":
                Look();
                break;
            default:
                Console.WriteLine($"can't do \"{line.Trim()}\" here: the commands are wait S, move X Y, down X Y, up, click X Y, key K, play, quit, hover play|quit|none, look");
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}

// The mouse takes a frame to be seen, as a real one does.
void MoveMouse(Vector2 to, bool press)
{
    mouse = to;
    held = press;
    Engine.Mouse(to, press);
    Engine.Frame();
}

// Prints one line per active object, with a part for each listed component it carries. Then, when
// a live player exists, it prints HP, tool and playing music, and last the score and cursor state,
// which appear in every scene.
void Look()
{
    foreach (var go in Engine.Objects)
    {
        var parts = new List<string> { go.name + " at " + go.transform.position };
        // GetComponent gives null for a missing component, and the Unity bool test also rejects
        // destroyed ones.
        if (go.GetComponent<SpriteRenderer>() is var renderer && renderer)
        {
            parts.Add($"sprite {renderer.sprite?.name}, colour {renderer.material.color}");
        }
        if (go.GetComponent<Image>() is var image && image)
        {
            parts.Add("image " + image.sprite?.name);
        }
        if (go.GetComponent<Text>() is var text && text)
        {
            parts.Add($"text \"{text.text}\"");
        }
        if (go.GetComponent<Slider>() is var slider && slider)
        {
            parts.Add("value " + slider.value.ToString("0.##"));
        }
        if (go.GetComponent<RectTransform>() is var rect && rect)
        {
            parts.Add("width " + rect.sizeDelta.x);
        }
        Console.WriteLine(string.Join(", ", parts));
    }
    var pc = PlayerController.instance;
    if (pc)
    {
        // Chill is checked first, so it is reported if both sources play.
        var music = MusicController.instance.chill.isPlaying ? "chill" : MusicController.instance.aggro.isPlaying ? "aggro" : "none";
        Console.WriteLine($"HP {pc.currentHP}, tool {(pc.currentTool ? pc.currentTool.name : "none")}, music {music}");
    }
    Console.WriteLine($"score {PlayerController.score}, cursor {(Cursor.visible ? "shown" : "hidden")}");
}
