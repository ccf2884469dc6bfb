/*
 * Turns one line of text into the input a player would give, runs the frames that input triggers
 * and returns a text answer. Execute splits the line into words and dispatches it. tap finds a
 * component by type name and calls a handler through reflection, press finds a Button by name, the
 * pointer commands set mouse state and step frames, wait runs a number of frames, and screen sums
 * up the UI, map, battle and sounds. Every action runs at least one frame of Scene.STEP after it.
 * Scene.wiredButtons, filled while the scene is built, decides whether a tap goes through its
 * button.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The player's commands, one a line: each runs the call a tap or a pointer would make, then the
/// frames that follow it, and returns what it has to say.
/// </summary>
public static class Commands
{
    #region Fields
    public const string HELP =
        "tap <Component>[@<object>] <Method> [args...]  call a handler on a shown object (args: int, float, bool, string, enum name)\n" +
        "press <button>[/...]                          press a shown Button by its object name (or a path ending in it)\n" +
        "down <x> <y> | up <x> <y>                      press / release the pointer at a screen point\n" +
        "drag <x1> <y1> <x2> <y2>                       press, move and release\n" +
        "wait <seconds>                                 run the game for that long\n" +
        "screen                                         what the screen shows\n" +
        "help | quit";

    /// <summary>
    /// Numbers parse the same on every locale, so "0.5" is a half even where the system decimal
    /// separator is a comma.
    /// </summary>
    static readonly CultureInfo sInv = CultureInfo.InvariantCulture;
    #endregion

    #region Execute
    /// <summary>
    /// Runs one command line and returns its output (empty when it has nothing to say).
    /// </summary>
    public static string Execute(string line)
    {
        // Spaces and tabs separate words, and a run of them counts as one; a blank line, or one
        // starting with #, returns nothing.
        string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return "";
        }
        try
        {
            switch (w[0])
            {
                case "tap":
                    return Tap(w);
                case "press":
                    return Press(w);
                case "down":
                    // exactArgs is true only with exactly two numbers. Too few fail first in Num,
                    // which runs while the arguments are evaluated, before Pointer; too many fail
                    // in Pointer.
                    Pointer(Num(w, 1), Num(w, 2), true, w.Length == 3);
                    return "";
                case "up":
                    Pointer(Num(w, 1), Num(w, 2), false, w.Length == 3);
                    return "";
                case "drag":
                    Drag(Num(w, 1), Num(w, 2), Num(w, 3), Num(w, 4), w.Length == 5);
                    return "";
                case "wait":
                    // Seconds become whole frames: wait 0.5 is 0.5 / (1/30) = 15 frames. A count
                    // of zero or less runs no frame.
                    Frames((int)Math.Round(Num(w, 1) / Scene.STEP), w.Length == 2);
                    return "";
                case "screen":
                    return Screen();
                case "help":
                    return HELP;
                default:
                    return "unknown command '" + w[0] + "' (try help)";
            }
        }
        catch (ArgumentException e)
        {
            return e.Message;
        }
        catch (TargetInvocationException e)
        {
            return Error(e.InnerException);
        }
        catch (Exception e)
        {
            return Error(e);
        }
    }

    static string Error(Exception e)
    {
        // Keeps only the first stack line, which names the frame that threw; with no trace the
        // location is left empty.
        string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
        return "error: " + e.GetType().Name + ": " + e.Message + " " + at;
    }

    static float Num(string[] w, int i)
    {
        float v;
        // A missing word and an unparsable one give the same message, naming the argument's
        // position: "down 5" yields "down: expected a number as argument 2".
        if (i >= w.Length || !float.TryParse(w[i], NumberStyles.Float, sInv, out v))
        {
            throw new ArgumentException(w[0] + ": expected a number as argument " + i);
        }
        return v;
    }

    static void Frames(int count, bool exactArgs)
    {
        if (!exactArgs)
        {
            throw new ArgumentException("too many arguments");
        }
        // Each frame advances the game by Scene.STEP.
        for (int i = 0; i < count; i++)
        {
            EngineLoop.RunFrame(Scene.STEP);
        }
    }
    #endregion

    #region Pointer
    static void Pointer(float x, float y, bool down, bool exactArgs)
    {
        if (!exactArgs)
        {
            throw new ArgumentException("usage: down|up <x> <y>");
        }
        // The mouse state is set before the frame, so the components read the new position and
        // button 0 state during it.
        Input.SetMousePosition(new Vector3(x, y, 0));
        Input.SetMouseButton(0, down);
        EngineLoop.RunFrame(Scene.STEP);
    }

    static void Drag(float x1, float y1, float x2, float y2, bool exactArgs)
    {
        if (!exactArgs)
        {
            throw new ArgumentException("usage: drag <x1> <y1> <x2> <y2>");
        }
        // A drag takes twelve frames: one for the press at the start, ten moves of a tenth of the
        // way each (the last ending on x2, y2), and one for the release there. drag 0 0 100 50
        // passes (10, 5), (20, 10) … (100, 50).
        Pointer(x1, y1, true, true);
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMousePosition(new Vector3(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f, 0));
            EngineLoop.RunFrame(Scene.STEP);
        }
        Pointer(x2, y2, false, true);
    }
    #endregion

    #region Tap
    static string Tap(string[] w)
    {
        if (w.Length < 3)
        {
            throw new ArgumentException("usage: tap <Component>[@<object>] <Method> [args...]");
        }
        // "Component@object" limits the search to objects of that name; without @, every object is
        // searched.
        string[] target = w[1].Split('@');
        Component c = Find(target[0], target.Length > 1 ? target[1] : null);
        MethodInfo method = null;
        object[] args = null;
        // Each rejected candidate overwrites problem, so the message reports the last reason
        // found; it starts as the no-match message.
        string problem = "no method " + w[2] + " with " + (w.Length - 3) + " argument(s) on " + target[0];
        foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            ParameterInfo[] ps = m.GetParameters();
            // A candidate needs the name and at least as many parameters as words given. Extra
            // words rule it out, while missing trailing ones may still be filled from defaults
            // below.
            if (m.Name != w[2] || ps.Length < w.Length - 3)
            {
                continue;
            }
            // A scene's button calls only public methods; the editor's context menu calls its tools.
            if (!m.IsPublic && !m.IsDefined(typeof(ContextMenu), false))
            {
                problem = w[2] + " on " + target[0] + " is not a handler a button can call";
                continue;
            }
            object[] values = new object[ps.Length];
            bool ok = true;
            // Stops at the first word that fails to convert, or at a required parameter with no
            // word, leaving ok false so the next overload is tried.
            for (int i = 0; i < ps.Length && ok; i++)
            {
                if (i + 3 < w.Length)
                {
                    ok = Convert(w[i + 3], ps[i].ParameterType, out values[i]);
                    if (!ok)
                    {
                        problem = "bad argument '" + w[i + 3] + "' for " + ps[i].Name + " (" + ps[i].ParameterType.Name + ")";
                    }
                }
                else if (ps[i].HasDefaultValue)
                {
                    values[i] = ps[i].DefaultValue;
                }
                else
                {
                    ok = false;
                }
            }
            // The first overload, in GetMethods order, whose arguments all convert is the one
            // taken.
            if (ok)
            {
                method = m;
                args = values;
                break;
            }
        }
        if (method == null)
        {
            throw new ArgumentException(problem);
        }
        // A handler that the scene wires to a button is reached through that button.
        foreach (KeyValuePair<Button, UnityEngine.Events.UnityAction> wired in Scene.wiredButtons)
        {
            // The same target instance and the same method mean this handler is the one wired to a
            // button, so the tap is answered as a press of that button, with its shown and
            // interactable checks.
            if (ReferenceEquals(wired.Value.Target, c) && wired.Value.Method == method)
            {
                return Press(wired.Key);
            }
        }
        // Direct calls on hidden objects are refused, just as a press is.
        if (!c.gameObject.activeInHierarchy)
        {
            throw new ArgumentException(c.name + " is not shown");
        }
        object result = method.Invoke(c, args);
        EngineLoop.RunFrame(Scene.STEP);
        // A void handler answers nothing; otherwise the result follows "->", as in "-> True".
        return method.ReturnType == typeof(void) ? "" : "-> " + result;
    }

    static string Press(string[] w)
    {
        if (w.Length != 2)
        {
            throw new ArgumentException("usage: press <button>[/...]");
        }
        // A path such as panelHome/btnSetting must match the object's name and its parents' names
        // going upward; a single name matches any object of that name.
        string[] path = w[1].Split('/');
        Button found = null;
        foreach (GameObject go in EngineLoop.AllGameObjects)
        {
            Button b = go.GetComponent<Button>();
            // An active button replaces an earlier inactive match, never the other way round. The
            // first active match in AllGameObjects order therefore wins; if none is active, the
            // first match wins.
            if (b != null && Ends(go.transform, path, path.Length - 1) && (found == null || (!found.gameObject.activeInHierarchy && go.activeInHierarchy)))
            {
                found = b;
            }
        }
        if (found == null)
        {
            throw new ArgumentException("no button named " + w[1] + " in the scene");
        }
        return Press(found);
    }

    /// <summary>A button answers only while it is shown and interactable, as on screen.</summary>
    static string Press(Button button)
    {
        // These failures are returned as text, not thrown, so a wired tap and a press report them
        // the same way.
        if (!button.gameObject.activeInHierarchy)
        {
            return button.name + " is not shown";
        }
        if (!button.interactable)
        {
            return button.name + " is disabled";
        }
        // Invoking onClick runs every listener on it; one frame follows.
        button.onClick.Invoke();
        EngineLoop.RunFrame(Scene.STEP);
        return "";
    }

    static bool Ends(Transform t, string[] path, int i)
    {
        // Compares the path from its last element backwards, climbing one parent per step. It
        // succeeds once every element is used, and fails if it runs out of parents first.
        return i < 0 || (t != null && t.name == path[i] && Ends(t.parent, path, i - 1));
    }

    static Component Find(string typeName, string objectName)
    {
        Component found = null;
        foreach (GameObject go in EngineLoop.AllGameObjects)
        {
            if (objectName != null && go.name != objectName)
            {
                continue;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                // Matches types by their short name, without namespace; c != null skips missing
                // components. The active-over-inactive rule is the same as in Press.
                if (c != null && c.GetType().Name == typeName && (found == null || (!found.gameObject.activeInHierarchy && go.activeInHierarchy)))
                {
                    found = c;
                }
            }
        }
        if (found == null)
        {
            throw new ArgumentException("no " + typeName + (objectName != null ? " on an object named " + objectName : "") + " in the scene");
        }
        return found;
    }

    /// <summary>
    /// Handles string, int, float, bool and enum parameters; any other type is refused.
    /// </summary>
    static bool Convert(string s, Type t, out object value)
    {
        value = null;
        if (t == typeof(string))
        {
            value = s;
            return true;
        }
        if (t == typeof(int))
        {
            int i;
            // On a failed parse, value holds 0, but the false result makes the caller reject the
            // candidate.
            bool ok = int.TryParse(s, NumberStyles.Integer, sInv, out i);
            value = i;
            return ok;
        }
        if (t == typeof(float))
        {
            float f;
            bool ok = float.TryParse(s, NumberStyles.Float, sInv, out f);
            value = f;
            return ok;
        }
        if (t == typeof(bool))
        {
            bool b;
            // bool.TryParse accepts True or False in any letter case.
            bool ok = bool.TryParse(s, out b);
            value = b;
            return ok;
        }
        // Enum values are accepted only by exact name: Enum.IsDefined on a string is
        // case-sensitive, and a numeric string fails it.
        if (t.IsEnum && Enum.IsDefined(t, s))
        {
            value = Enum.Parse(t, s);
            return true;
        }
        return false;
    }
    #endregion

    #region Screen
    /// <summary>
    /// The shown panels, each active Text under the canvas with its content, the disabled buttons,
    /// the map's nodes, the army selection, the battle figures, the units on the field with their
    /// states, and the sounds.
    /// </summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        UIManager ui = UIManager.Instance;
        GameManager gm = GameManager.Instance;
        List<string> panels = new List<string>();
        // GetComponentsInChildren(false) skips inactive objects, so only shown objects whose name
        // starts with "panel" are listed.
        foreach (Transform t in ui.GetComponentsInChildren<Transform>(false))
        {
            if (t.name.StartsWith("panel"))
            {
                panels.Add(t.name);
            }
        }
        // The world map is not under the canvas, so it is added on its own active flag.
        if (gm.worldMap.gameObject.activeInHierarchy)
        {
            panels.Add("worldMap");
        }
        sb.AppendLine("panels: " + string.Join(", ", panels));
        foreach (Text text in ui.GetComponentsInChildren<Text>(false))
        {
            if (!string.IsNullOrEmpty(text.text))
            {
                // The path is relative to the canvas, and line breaks inside a text become " / "
                // so each text stays on one line.
                sb.AppendLine("  " + Path(text.transform, ui.transform) + ": " + text.text.Replace("\n", " / "));
            }
        }
        foreach (Button button in ui.GetComponentsInChildren<Button>(false))
        {
            if (!button.interactable)
            {
                sb.AppendLine("  " + Path(button.transform, ui.transform) + ": (disabled)");
            }
        }
        if (gm.worldMap.gameObject.activeInHierarchy)
        {
            sb.Append("map:");
            foreach (ButtonLevel node in gm.worldMap.GetComponentsInChildren<ButtonLevel>(false))
            {
                int stars = 0;
                foreach (GameObject star in node.arrayStar)
                {
                    stars += star.activeSelf ? 1 : 0;
                }
                // The animator's current state gives the node's state: CurrentMap is current,
                // MapLockAnim is locked, and any other is open. Each active star adds an asterisk,
                // as in " 3 open **,".
                string state = node.animator.currentState == "CurrentMap" ? "current" : node.animator.currentState == "MapLockAnim" ? "locked" : "open";
                sb.Append(" " + node.level + " " + state + (stars > 0 ? " " + new string('*', stars) : "") + ",");
            }
            // Drops the comma after the last node.
            sb.Length--;
            sb.AppendLine();
        }
        ArmySelectControl select = ui.panelSelectArmy;
        if (select.gameObject.activeInHierarchy)
        {
            List<string> offered = new List<string>();
            foreach (ButtonArmySelect button in select.arrayButtonArmySelect)
            {
                if (button.gameObject.activeInHierarchy)
                {
                    offered.Add(button.type.ToString());
                }
            }
            List<string> slots = new List<string>();
            foreach (ButtonArmyIsSelected slot in select.arrayButtonArmyIsSelected)
            {
                // A slot shows "locked" and its price while its lock sprite is active; otherwise
                // "empty" for TYPE_ARMY.NULL, or else its type.
                slots.Add(slot.spriteLock.gameObject.activeSelf ? "locked " + slot.price : slot.type == TYPE_ARMY.NULL ? "empty" : slot.type.ToString());
            }
            sb.AppendLine("army: offered " + string.Join(", ", offered) + "; slots " + string.Join(", ", slots));
        }
        sb.AppendLine("gold " + gm.gold + "  mana " + gm.mana + "  spirit " + gm.spiritNumber + "  state " + gm.gameState +
                      "  level " + (gm.level + 1) + "  speed " + gm.gameSpeed);
        sb.Append("castles:");
        Unit(sb, gm.castle);
        Unit(sb, gm.castleEnemy);
        sb.AppendLine();
        // The count covers both lists, but Unit prints only active entries, so there can be fewer
        // brackets than the count.
        sb.Append("units (" + (gm.listArmyActive.Count + gm.listEnemyActive.Count) + "):");
        foreach (Army army in gm.listArmyActive)
        {
            Unit(sb, army);
        }
        foreach (Army army in gm.listEnemyActive)
        {
            Unit(sb, army);
        }
        sb.AppendLine();
        AudioSource music = SoundManager.Instance.mMusicSource;
        AudioSource sfx = SoundManager.Instance.mSfxSource;
        sb.AppendLine("music: " + (music.clip != null ? music.clip.name : "none") + (music.isPlaying ? " playing" : " stopped") +
                      " (volume " + music.volume.ToString(sInv) + ")");
        // Lists only the last three sounds: with five entries, from is 2 and entries 2 to 4 are
        // shown.
        int from = Math.Max(0, sfx.history.Count - 3);
        sb.Append("sfx (volume " + sfx.volume.ToString(sInv) + "): " + string.Join(", ", sfx.history.GetRange(from, sfx.history.Count - from)));
        return sb.ToString();
    }

    static void Unit(StringBuilder sb, Army army)
    {
        // A null or inactive unit prints nothing. The bracket holds the army type, object type,
        // health, the current state's type, and each effect's type after a plus.
        if (army != null && army.gameObject.activeInHierarchy)
        {
            string states = army.currentState == null ? "" : " " + army.currentState.GetTypeState();
            foreach (ArmyStateBase effect in army.currentEffect)
            {
                states += "+" + effect.GetTypeState();
            }
            sb.Append(" [" + army.GetTypeArmy() + " " + army.GetObjectType() + " " + army.mHealth + states + "]");
        }
    }

    static string Path(Transform t, Transform root)
    {
        string path = t.name;
        // Walks up to but not including root, so the canvas's own name is left off.
        for (Transform p = t.parent; p != null && p != root; p = p.parent)
        {
            path = p.name + "/" + path;
        }
        return path;
    }
    #endregion
}
