/*
 * Plays the game headlessly from text. Main reads standard input line by line and hands each line
 * to a Session until the input ends or PlayerLoop reports a quit. A Session owns the built Scene
 * and turns each command into PlayerLoop input (a pointer press, a key, or a contact between two
 * colliders), a SendMessage, or a ContextMenu method called by reflection. It then advances the
 * game in fixed 1/30 s frames. Output is a diff: shown holds the label texts last printed, and
 * printChanges prints only labels that are new, changed or gone, while show prints everything and
 * resets that snapshot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: builds the scene, switches it on and plays it from one command a line, printing the
/// game's log and, after each command, the labels on screen whose text changed.
/// Usage: dotnet run --project host [-- --prefs FILE]   (PlayerPrefs file, default playerprefs.json)
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = "playerprefs.json";
        // Only a --prefs followed by a value counts, and a later one overrides an earlier one:
        // with --prefs a.json --prefs b.json the file is b.json, and a trailing --prefs alone is
        // ignored.
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--prefs") prefs = args[i + 1];

        Session session = new Session(prefs, Console.Out);
        string line;
        // HasQuit is tested before ReadLine, so after a quit command no further line is read.
        while (!PlayerLoop.HasQuit && (line = Console.ReadLine()) != null)
            session.Run(line);
        // Also reached when input runs out without a quit command, so the game is quit on both
        // exits.
        PlayerLoop.Quit();
    }
}

/// <summary>
/// One play session: the scene and the commands that play it (see README).
/// </summary>
public class Session
{
    /// <summary>
    /// Every simulated frame advances the game by this step, and wait converts seconds to frames
    /// with it.
    /// </summary>
    public const float FrameSeconds = 1f / 30f;

    public readonly Scene scene;
    readonly TextWriter output;
    /// <summary>
    /// Labels as last printed, keyed parent/name. printChanges compares against it and replaces it,
    /// and show overwrites it.
    /// </summary>
    Dictionary<string, string> shown = new Dictionary<string, string>();

    public Session(string prefsPath, TextWriter output)
    {
        this.output = output;
        // Order matters here. PlayerLoop is reset for this prefs file and its log pointed at the
        // output before the scene exists. Then the scene is switched on and one frame runs, so the
        // first printChanges, starting from an empty snapshot, prints every label on screen.
        PlayerLoop.NewSession(prefsPath);
        PlayerLoop.Log = output;
        scene = new Scene();
        scene.Start();
        PlayerLoop.RunFrame(FrameSeconds);
        printChanges();
    }

    public GameController game { get { return scene.game; } }

    public void Run(string line)
    {
        // Splits into at most two parts, the command and the rest, so arguments may hold spaces,
        // as in menu NAME ITEM.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines do nothing and are not echoed.
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1].Trim() : null;
        output.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "tap":
                GameObject target = find(arg);
                if (target == null) break;
                // The press lands at the object's own x and y, so an object outside the camera's
                // view is refused rather than pressed where no tap could reach it.
                if (!inView(target))
                {
                    output.WriteLine(arg + " is not in the camera's view");
                    break;
                }
                PlayerLoop.PressPointer(target.transform.position.x, target.transform.position.y);
                frames(1);
                break;
            case "click":
                GameObject button = find(arg);
                if (button == null) break;
                // click skips the view check and the pointer: OnClick goes straight to the named
                // object's components, so buttons without colliders can be used.
                button.SendMessage("OnClick");
                frames(1);
                break;
            case "fall":
                fall(arg);
                break;
            case "wait":
                float seconds;
                // Invariant culture, so 2.5 parses with a dot whatever the machine's locale.
                if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    output.WriteLine("wait takes seconds, e.g. wait 2.5");
                    break;
                }
                if (PlayerLoop.IsPaused) output.WriteLine("paused: no frames run");
                // Seconds round to whole frames: wait 2.5 runs 75 frames, and wait 0.01 runs none.
                frames((int)Math.Round(seconds / FrameSeconds));
                break;
            case "key":
                if (arg != "escape")
                {
                    output.WriteLine("the only key is escape");
                    break;
                }
                // A native alert on screen takes the back key itself, as on the device.
                if (!EtceteraAndroid.CancelAlert()) PlayerLoop.PressKey(KeyCode.Escape);
                frames(1);
                break;
            case "alert":
                if (!EtceteraAndroid.AnswerAlert(arg))
                {
                    output.WriteLine("no alert with the button " + arg);
                    break;
                }
                frames(1);
                break;
            case "pause":
                // Pausing runs no frame; resume runs one so the game can react.
                PlayerLoop.Pause(true);
                break;
            case "resume":
                PlayerLoop.Pause(false);
                frames(1);
                break;
            case "menu":
                menu(arg);
                break;
            case "show":
                show();
                // show has already made the snapshot match the screen, so it returns before
                // printChanges.
                return;
            case "quit":
                PlayerLoop.Quit();
                return;
            default:
                output.WriteLine("commands: tap NAME, click NAME, fall KILLER [TYPE], wait SECONDS, key escape, alert TEXT, pause, resume, show, menu NAME ITEM, quit");
                // Unknown commands print the list and skip the change report.
                return;
        }
        // Reached by every command that breaks out of the switch, including refused ones, which
        // ran no frames and so usually print nothing.
        printChanges();
    }

    void frames(int count)
    {
        // Stops early if the game quits during a long wait.
        for (int i = 0; i < count && !PlayerLoop.HasQuit; i++) PlayerLoop.RunFrame(FrameSeconds);
    }

    GameObject find(string name)
    {
        GameObject go = name == null ? null : GameObject.Find(name);
        // A missing argument gives null, which is reported here rather than looked up.
        if (go == null) output.WriteLine("nothing named " + name + " is on screen");
        return go;
    }

    // The editor's part: runs the [ContextMenu("ITEM")] command of the components of the object NAME.
    void menu(string arg)
    {
        string[] words = (arg ?? "").Split(new[] { ' ' }, 2);
        GameObject target = find(words[0]);
        if (target == null) return;
        // Everything after the object name, trimmed, is the menu item.
        string item = words.Length > 1 ? words[1].Trim() : "";
        bool ran = false;
        foreach (MonoBehaviour component in target.GetComponentsInChildren<MonoBehaviour>())
        {
            // GetComponentsInChildren also returns the children's components, so only those on the
            // named object itself are kept.
            if (component.gameObject != target) continue;
            // Non-public instance methods are searched too. Every method whose ContextMenu item
            // matches runs, on every component, so two matches both run.
            foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (ContextMenu attribute in method.GetCustomAttributes(typeof(ContextMenu), true))
                    if (attribute.menuItem == item)
                    {
                        method.Invoke(component, null);
                        ran = true;
                    }
        }
        if (!ran) output.WriteLine("no menu item \"" + item + "\" on " + words[0]);
    }

    // The camera shows what lies within 8 units across and 12 up or down of where it looks.
    static bool inView(GameObject target)
    {
        Vector3 camera = Camera.main.transform.position;
        // The z distance is ignored. With the camera at x 0, Box1 at x 50 is 50 across and out of
        // view. With the camera at camT_boxes (x 55), the boxes at 50, 55 and 60 are all within 8.
        return Math.Abs(target.transform.position.x - camera.x) <= 8 && Math.Abs(target.transform.position.y - camera.y) <= 12;
    }

    // Labels in the world (not on the UI) show only where the camera looks.
    static bool inWorld(Transform t)
    {
        while (t.parent != null && t.parent.parent != null) t = t.parent;
        // Climbs to the ancestor just below the top object. For
        // Scene/WORLD/Boxes/label_jackpotAward the loop stops at WORLD, because its parent Scene
        // has no parent.
        return t.name == "WORLD";
    }

    // The first item on the table (of the given CoinType) reaches the killer.
    void fall(string arg)
    {
        string[] words = (arg ?? "").Split(' ');
        GameObject killer = find(words[0]);
        if (killer == null) return;
        CoinController.CoinType type = CoinController.CoinType.Coin_1;
        // With no type given, any item counts and type keeps its unused default.
        bool anyType = words.Length < 2;
        // This Enum.TryParse overload is case-sensitive, so coin_2 is refused and the valid names
        // are listed.
        if (!anyType && !Enum.TryParse(words[1], out type))
        {
            output.WriteLine("no item type " + words[1] + "; types: " + string.Join(", ", Enum.GetNames(typeof(CoinController.CoinType))));
            return;
        }
        DropPoolProfile item = tableItem(type, anyType);
        if (item == null)
        {
            output.WriteLine("no " + (anyType ? "item" : words[1]) + " on the table");
            return;
        }
        // The piece, not the item object, carries the collider. The contact plus one frame lets
        // the killer react.
        PlayerLoop.Contact(item.go_item.collider, killer.collider);
        frames(1);
        printChanges();
    }

    /// <summary>
    /// Returns the first match in the container's child order and skips inactive items. On a new
    /// game, Coin_2 finds the first of the three Coin_2 items.
    /// </summary>
    public DropPoolProfile tableItem(CoinController.CoinType type, bool anyType)
    {
        foreach (Transform child in GameObject.Find("COINS").transform)
        {
            DropPoolProfile item = child.GetComponent<DropPoolProfile>();
            if (item != null && item.gameObject.activeInHierarchy && item.coinController != null && (anyType || item.coinController.coinType == type))
                return item;
        }
        return null;
    }

    // How many items of each kind are on the table.
    string tableSummary()
    {
        // Counts by type name and sorts the names, so a new game reads 20 Coin_1, 3 Coin_2. Unlike
        // tableItem, this also counts inactive children.
        SortedDictionary<string, int> counts = new SortedDictionary<string, int>();
        foreach (Transform child in GameObject.Find("COINS").transform)
        {
            DropPoolProfile item = child.GetComponent<DropPoolProfile>();
            if (item == null || item.coinController == null) continue;
            string type = item.coinController.coinType.ToString();
            int n;
            counts[type] = counts.TryGetValue(type, out n) ? n + 1 : 1;
        }
        List<string> parts = new List<string>();
        foreach (KeyValuePair<string, int> entry in counts) parts.Add(entry.Value + " " + entry.Key);
        return string.Join(", ", parts);
    }

    // The walls, the flags up, the character's clip and the effects alive.
    string movingParts()
    {
        // A flag counts as up while its local y is above -1.25. The scene builds all five at y 0,
        // so as built all read up.
        int flagsUp = 0;
        foreach (Transform flag in game.flags.flagTransforms)
            if (flag.localPosition.y > -1.25f) flagsUp++;
        string clip = "none";
        Animation animation = game.characterController.animationController;
        // If several clips play at once, the last one enumerated is reported; with none playing it
        // stays none.
        foreach (AnimationState state in animation.states)
            if (animation.IsPlaying(state.name)) clip = state.name;
        return "walls " + (game.wallController.wallUpTime > 0 ? "up" : "down") + ", flags up " + flagsUp + ", character " + clip
            + ", effects " + UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)).Length;
    }

    // The text of every label on screen, by parent/name.
    public Dictionary<string, string> labelsOnScreen()
    {
        Dictionary<string, string> labels = new Dictionary<string, string>();
        foreach (UILabel label in (UILabel[])UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
        {
            // && binds before ||, so a label is skipped when it is disabled, when it is empty, or
            // when it is in the world and out of view. UI labels are never filtered by the camera.
            if (!label.enabled || string.IsNullOrEmpty(label.text) || inWorld(label.transform) && !inView(label.gameObject)) continue;
            // Line breaks become spaces so each label prints on one line. Two labels with the same
            // parent name and name share a key, and the later one wins.
            labels[label.transform.parent.name + "/" + label.name] = label.text.Replace("\r\n", " ").Replace("\n", " ");
        }
        return labels;
    }

    void printChanges()
    {
        // If uiMain/label_coins goes from 20 to 19, this prints uiMain/label_coins: 19. A label no
        // longer found prints with (gone).
        Dictionary<string, string> now = labelsOnScreen();
        foreach (KeyValuePair<string, string> entry in now)
        {
            string before;
            if (!shown.TryGetValue(entry.Key, out before) || before != entry.Value)
                output.WriteLine("  " + entry.Key + ": " + entry.Value);
        }
        foreach (string gone in shown.Keys)
            if (!now.ContainsKey(gone)) output.WriteLine("  " + gone + " (gone)");
        // The new snapshot replaces the old one, so each change is printed once.
        shown = now;
    }

    void show()
    {
        output.WriteLine("state: " + game.gameState + (PlayerLoop.IsPaused ? " (paused)" : ""));
        // Resets the snapshot to exactly what is printed next, so the following command reports
        // changes from here.
        shown = labelsOnScreen();
        foreach (KeyValuePair<string, string> entry in shown) output.WriteLine("  " + entry.Key + ": " + entry.Value);
        foreach (string text in PlayerLoop.GuiLabels) output.WriteLine("  GUI: " + text);
        foreach (UISprite sprite in (UISprite[])UnityEngine.Object.FindObjectsOfType(typeof(UISprite)))
            if (sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName) && !(inWorld(sprite.transform) && !inView(sprite.gameObject)))
                output.WriteLine("  " + sprite.transform.parent.name + "/" + sprite.name + ": " + sprite.spriteName);
        output.WriteLine("  table: " + tableSummary());
        output.WriteLine("  moving parts: " + movingParts());
        output.WriteLine("  slots: " + game.slotMachine.SlotL.slotValue + " " + game.slotMachine.SlotM.slotValue + " " + game.slotMachine.SlotR.slotValue
            + ", credits " + game.slotMachine._credits);
        if (EtceteraAndroid.OpenAlertText != null) output.WriteLine("  alert: " + EtceteraAndroid.OpenAlertText);
    }
}
