/*
 * Drives the game without a screen, from standard input. Main points PlayerPrefs at a file,
 * registers every scene and prefab, loads the first scene and runs one frame, then reads commands
 * until end of input or quit. Run parses one command, acts through EventSystem or Engine, and then
 * advances one frame. Find and Show walk the scene roots depth-first, Find to locate an active
 * object by name and Show to print the visible hierarchy.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: registers the scenes and prefabs, loads the first scene, runs the frame loop and
// reads a player's commands, one a line, running one frame after each.
public static class Program
{
    public static void Main(string[] args)
    {
        // The path comes from PLAYERPREFS_FILE when that is set, and otherwise is playerprefs.txt.
        PlayerPrefs.UseFile(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt");
        // Registration has to come before LoadScene, which looks the scene up by its registered
        // name; with no argument the title scene is loaded.
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "title");
        // One frame runs before any input is read, so the first command acts on a scene that has
        // already had a frame.
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Blank or whitespace-only lines are skipped without running a frame.
            if (line.Trim().Length > 0)
                Run(line.Trim());
        }
    }

    static void Run(string line)
    {
        // words[0] is the command and rest is everything after it, trimmed, so object names may
        // contain spaces: click Sir Howle gives rest Sir Howle.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                // wait parses its seconds with the invariant culture, so 0.5 works under any
                // locale, and a non-number makes float.Parse throw. It returns early, so no extra
                // frame follows.
                Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return;
            case "show":
                Console.Write(Show());
                break;
            case "click":
                // A trailing integer counts as the match number only when at least two words
                // follow click. So click Next 2 presses the second active Next button, and click
                // Next presses the first. TryParse writes 0 on failure, which is why index is set
                // back to 1.
                int index = 1;
                if (words.Length > 2 && int.TryParse(words[words.Length - 1], out index))
                    rest = rest.Substring(0, rest.LastIndexOf(' '));
                else
                    index = 1;
                GameObject button = Find(rest, index, true);
                if (button != null)
                    EventSystem.Click(button);
                break;
            case "down":
            case "up":
                // down and up look for any active object, not only buttons, and send the pointer
                // event at (0, 0).
                GameObject target = Find(rest, 1, false);
                if (target != null && words[0] == "down")
                    EventSystem.PointerDown(target, new Vector2(0, 0));
                else if (target != null)
                    EventSystem.PointerUp(target, new Vector2(0, 0));
                break;
            case "drag":
                // The last two words are the numbers, and everything between the command and them
                // is the name: drag Map 3 -1 finds Map and passes (3, -1) as the second vector.
                GameObject dragged = Find(string.Join(" ", words.Skip(1).Take(words.Length - 3)), 1, false);
                if (dragged != null)
                    EventSystem.Drag(dragged, new Vector2(0, 0), new Vector2(float.Parse(words[words.Length - 2], CultureInfo.InvariantCulture),
                        float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture)));
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                // An unknown command returns without running a frame.
                return;
        }
        Engine.Frame();
    }

    // The n-th active object of that name (with a Button, for a click).
    public static GameObject Find(string name, int n, bool button)
    {
        // The search visits each scene root in order, parents before children, and Skip(n - 1)
        // then picks the n-th match. A zero or negative n works like no skip, because LINQ's Skip
        // treats a negative count as zero.
        GameObject found = Engine.SceneRoots.SelectMany(All)
            .Where(go => go.name == name && go.activeInHierarchy && (!button || go.GetComponent<Button>() != null))
            .Skip(n - 1).FirstOrDefault();
        if (found == null)
            Console.WriteLine("no active object named '" + name + "'" + (button ? " with a button" : ""));
        return found;
    }

    static System.Collections.Generic.IEnumerable<GameObject> All(GameObject go)
    {
        yield return go;
        foreach (Transform child in go.transform)
            foreach (GameObject inner in All(child.gameObject))
                yield return inner;
    }

    // The screen's stand-in: every active object with a Text, a Button or a sprite.
    public static string Show()
    {
        // The header names the active scene and Camera.main's position, or none when there is no
        // main camera.
        StringBuilder screen = new StringBuilder("--- " + SceneManager.GetActiveScene().name + " --- camera at "
            + (Camera.main == null ? "none" : Camera.main.transform.position.ToString()) + "\n");
        foreach (GameObject root in Engine.SceneRoots)
            Show(root, "", screen);
        return screen.ToString();
    }

    static void Show(GameObject go, string path, StringBuilder screen)
    {
        // An inactive object ends the walk for its whole subtree, so active children of a hidden
        // panel are never printed.
        if (!go.activeSelf)
            return;
        path += (path.Length > 0 ? "/" : "") + go.name;
        Text text = go.GetComponent<Text>();
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        // Objects without a Text, Button or SpriteRenderer print no line, but their children are
        // still visited under their name, e.g. MainManager/PlayerLevel.
        if (text != null || sprite != null || go.GetComponent<Button>() != null)
        {
            screen.Append(path);
            if (text != null)
                screen.Append(" \"" + text.text + "\"");
            if (go.GetComponent<Button>() != null)
                screen.Append(" [button]");
            if (sprite != null)
                screen.Append(" sprite=" + sprite.sprite + (sprite.color.Equals(Color.white) ? "" : " color=" + sprite.color));
            if (go.transform.eulerAngles.z != 0)
                screen.Append(" rotation=" + go.transform.eulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture));
            screen.Append(" at " + go.transform.position + "\n");
        }
        foreach (Transform child in go.transform)
            Show(child.gameObject, path, screen);
    }
}
