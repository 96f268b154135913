/*
 * Drives the game from standard input, one command a line. Main opens the preferences, registers
 * the scene builders, hooks the UI clock to each frame and loads scene 0, then echoes each
 * non-blank line and hands its words to Run. Run sends input through Host, which finds buttons and
 * toggles by object name among what is on screen, and then lets one second of game time pass for
 * most commands. Show, Print, List, Children and Describe write the active object tree as text.
 * Format, argument and index errors from a command are printed with a "? " prefix and the loop
 * goes on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: plays the engine's part. It loads scene 0 and reads one command a line from standard
    /// input until the input ends or the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            PlayerPrefs.Open("blockmonsters.prefs");
            // Scene 0's builder is registered here, so this has to come before LoadScene(0).
            Scenes.Register();
            tk2dUITime.Init();
            // Subscribed before the first scene loads, so the UI clock is updated from the very
            // first frame.
            Engine.FrameStarted += tk2dUITime.Update;
            Engine.LoadScene(0);
            // One frame runs before any input is read, so the start scene's objects have started
            // when the first command arrives.
            Engine.RunFrame();
            string line;
            // The quit request is checked before reading, so no further line is consumed once the
            // game asks to quit; a null from ReadLine means input has ended.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // Whitespace-only lines are skipped without an echo and without game time passing;
                // this also makes sure the split below yields at least one word.
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                // The echo lets the output be read as a transcript: each command is followed by
                // what it printed.
                Console.WriteLine("> " + line);
                // Compared after trimming, so " quit " also stops; the loop ends without running
                // another frame.
                if (line.Trim() == "quit")
                {
                    break;
                }
                try
                {
                    // Removing empty entries means "level   3" still gives the two words "level"
                    // and "3".
                    Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is IndexOutOfRangeException)
                {
                    // Only these three types are caught: a missing word gives
                    // IndexOutOfRangeException, a bad number FormatException, and an unknown key
                    // name or a lookup that finds nothing ArgumentException. Any other exception
                    // ends Main.
                    Console.WriteLine("? " + ex.Message);
                }
            }
        }

        public static void Run(string[] words)
        {
            // A missing later word, as in "swipe 2 3", throws IndexOutOfRangeException for Main to
            // print.
            switch (words[0])
            {
                case "wait":
                    // Invariant culture makes "0.5" parse with a dot whatever the machine's
                    // locale. Wait returns without the extra second below, so "wait 2" passes
                    // exactly two seconds.
                    Engine.RunSeconds(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    return;
                case "show":
                    // A name that finds nothing is an error rather than an empty listing. With no
                    // name, null makes Show start from every root and keep only what is on screen.
                    if (words.Length > 1 && Engine.Find(words[1]) == null)
                    {
                        throw new ArgumentException("no object " + words[1]);
                    }
                    Show(words.Length > 1 ? Engine.Find(words[1]) : null);
                    return;
                case "click":
                    Host.Click(words[1]);
                    break;
                case "level":
                    // "level 3" clicks the on-screen button whose levelNumber is 3, whatever its
                    // object is named.
                    Host.ClickLevel(int.Parse(words[1]));
                    break;
                case "toggle":
                    Host.Toggle(words[1]);
                    break;
                case "key":
                    // Enum.Parse<KeyCode> needs the exact member name, case and all. One frame
                    // runs with the key pressed before the common second below.
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    Engine.RunFrame();
                    break;
                case "swipe":
                    Host.Swipe(int.Parse(words[1]), int.Parse(words[2]), words[3]);
                    break;
                case "drag":
                    Host.Drag(float.Parse(words[1]));
                    break;
                case "focus":
                    Engine.Focus(true);
                    break;
                default:
                    // Unknown commands print the list and return, so no game time passes.
                    Console.WriteLine("? commands: click NAME, level N, toggle NAME, key NAME, swipe COL ROW DIR, drag PIXELS, wait SECONDS, focus, show [NAME], quit");
                    return;
            }
            // Every command that breaks out of the switch gets one second of game time before the
            // next line is read.
            Engine.RunSeconds(1);
        }

        /// <summary>
        /// Prints the active objects as a tree with the text of each text mesh: the screen, since there is
        /// no renderer. Without a name, only what stands inside the camera's view.
        /// </summary>
        private static void Show(GameObject from)
        {
            // A named object is printed whole, even when off screen, because the on-screen filter
            // is only on when no name was given.
            var roots = from != null ? new[] { from } : Engine.Roots.ToArray();
            foreach (var root in roots)
            {
                Print(root, 0, from == null);
            }
        }

        /// <summary>
        /// Children whose subtrees are at most two levels deep go on this line through List. Only
        /// deeper children get their own line, indented two spaces per depth. For a level button,
        /// number has no children and star1 has only its state objects below it, so both are
        /// inline, as in [number "3", star1 [gained], ...].
        /// </summary>
        private static void Print(GameObject o, int depth, bool onScreen)
        {
            // The tweens' hidden object is not part of the screen.
            if (!o.activeInHierarchy || o.name.StartsWith("~") || (onScreen && !Host.OnScreen(o)))
            {
                return;
            }
            // Off-screen children are dropped only when filtering, so a box waiting at x 14 is
            // left out of a plain show.
            var children = Children(o).Where(c => !onScreen || Host.OnScreen(c)).ToList();
            var inline = children.Where(c => Children(c).All(g => Children(g).Count == 0)).ToList();
            Console.WriteLine(new string(' ', 2 * depth) + Describe(o) + List(inline));
            foreach (var child in children.Except(inline))
            {
                Print(child, depth + 1, onScreen);
            }
        }

        /// <summary>
        /// Small parts, such as a star's state or a button's lock, are listed on their parent's line.
        /// </summary>
        private static string List(List<GameObject> parts)
        {
            // Each part lists its own active children in nested brackets; a part with none adds
            // nothing, since an empty list gives "".
            return parts.Count == 0 ? "" : " [" + string.Join(", ", parts.Select(c => Describe(c) + List(Children(c)))) + "]";
        }

        private static List<GameObject> Children(GameObject o)
        {
            // Inactive children are left out, so of a star's three state objects only those turned
            // on appear.
            return Enumerable.Range(0, o.transform.childCount).Select(i => o.transform.GetChild(i).gameObject).Where(c => c.activeInHierarchy).ToList();
        }

        private static string Describe(GameObject o)
        {
            var text = o.GetComponent<tk2dTextMesh>();
            var toggle = o.GetComponent<tk2dUIToggleButton>();
            // A text mesh adds its text in quotes and a toggle adds (on) or (off), so the music
            // toggle prints as music (off) when it is off.
            return o.name + (text != null ? " \"" + text.text + "\"" : "") + (toggle != null ? (toggle.IsOn ? " (on)" : " (off)") : "");
        }
    }

    /// <summary>
    /// The player's hand: taps, toggles, swipes on the board and drags, one frame apart as a device gives them.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// The item is looked up by exact object name among on-screen objects. Of several objects
        /// named back or reset, the one in view is clicked; if none is in view, an
        /// ArgumentException is thrown.
        /// </summary>
        public static void Click(string name)
        {
            var item = Active<tk2dUIItem>(name);
            if (item == null)
            {
                throw new ArgumentException("no button " + name + " on screen");
            }
            item.Click();
        }

        public static void ClickLevel(int number)
        {
            // Searches every root's descendants for an on-screen LevelButton with this number, so
            // a button on a page scrolled out of view is not found.
            var button = Engine.Roots.SelectMany(o => o.GetComponentsInChildren<LevelButton>()).FirstOrDefault(b => b.levelNumber == number && OnScreen(b.gameObject));
            if (button == null)
            {
                throw new ArgumentException("no button for level " + number);
            }
            // The level button prefab gives each button a tk2dUIItem, and the click goes through
            // it.
            button.GetComponent<tk2dUIItem>().Click();
        }

        public static void Toggle(string name)
        {
            var toggle = Active<tk2dUIToggleButton>(name);
            if (toggle == null)
            {
                throw new ArgumentException("no toggle " + name + " on screen");
            }
            // Flips the state through the IsOn setter instead of clicking an item.
            toggle.IsOn = !toggle.IsOn;
        }

        /// <summary>
        /// Presses 0.15 right of and above the cell's centre and lets go one cell further in the direction.
        /// </summary>
        public static void Swipe(int column, int row, string direction)
        {
            // Column 2, row 3 presses at (1.35, 1.95); with "up" the release is at (1.35, 2.55),
            // one Cell higher.
            var press = new Vector3(column * Scenes.Cell + 0.15f, row * Scenes.Cell + 0.15f);
            // An unknown direction throws before any mouse state is set, so nothing is pressed.
            var step = direction switch
            {
                "up" => new Vector3(0, Scenes.Cell),
                "down" => new Vector3(0, -Scenes.Cell),
                "left" => new Vector3(-Scenes.Cell, 0),
                "right" => new Vector3(Scenes.Cell, 0),
                _ => throw new ArgumentException("direction: up, down, left or right")
            };
            // Press and release go in separate frames: the first call passes true then false, the
            // second false then true, and each is followed by a frame.
            Engine.SetMouse(Camera.main.WorldToScreenPoint(press), true, false);
            Engine.RunFrame();
            Engine.SetMouse(Camera.main.WorldToScreenPoint(press + step), false, true);
            Engine.RunFrame();
        }

        public static void Drag(float pixels)
        {
            // The drag starts at the screen centre and moves only horizontally, so a positive
            // count moves right and a negative one left. Began, Moved and Ended each get their own
            // frame, and only the Moved touch carries a delta.
            var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Engine.SetTouch(new Touch { phase = TouchPhase.Began, position = start });
            Engine.RunFrame();
            Engine.SetTouch(new Touch { phase = TouchPhase.Moved, position = start + new Vector2(pixels, 0), deltaPosition = new Vector2(pixels, 0) });
            Engine.RunFrame();
            Engine.SetTouch(new Touch { phase = TouchPhase.Ended, position = start + new Vector2(pixels, 0) });
            Engine.RunFrame();
        }

        /// <summary>
        /// Inside the camera's view: a message box that waits to the side is not.
        /// </summary>
        public static bool OnScreen(GameObject o)
        {
            var camera = Camera.main;
            // With no main camera, everything counts as on screen. Otherwise only horizontal
            // distance matters: in a level the camera is at x 2.4, so a box at x 14 is 11.6 away,
            // past the 3.7 limit.
            return camera == null || Math.Abs(o.transform.position.x - camera.transform.position.x) <= 3.7f;
        }

        private static T Active<T>(string name) where T : Component
        {
            // The first match in root and hierarchy order wins; the on-screen test is what
            // separates objects that share a name.
            return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault(c => c.gameObject.name == name && OnScreen(c.gameObject));
        }
    }
}
