/*
 * Runs a text command loop against the game scenes. It reads lines from standard input, echoes
 * each with "> ", and prints whatever Do returns, or an error message. Start registers the scene
 * builders and loads scene 0 before the first command. Do splits a line into a verb and an object
 * path, resolves the path with GameObject.Find, and hands the object to Click, Touch or Send. Send
 * picks a component method by name and turns the text arguments into parameter values through
 * Convert.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                Console.Write(Do(line));
            }
            catch (Exception e)
            {
                // Send calls methods through reflection, which wraps a thrown exception in a
                // TargetInvocationException. Printing the inner exception's message shows the
                // called method's own error.
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    public static string Do(string line)
    {
        // Empty entries are dropped, so repeated spaces collapse: "click  Start" still gives two
        // words.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        // A click or show target may contain spaces, so the words after the verb are rejoined into
        // one path: "click New Game" targets "New Game". The other verbs are not rejoined, so
        // their paths cannot contain spaces.
        if ((words[0] == "click" || words[0] == "show") && words.Length > 2)
            words = new[] { words[0], string.Join(" ", words.Skip(1)) };
        // The duration is parsed with the invariant culture, so "wait 1.5" uses a decimal point
        // whatever the machine's locale.
        if (words[0] == "wait" && words.Length == 2)
        {
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return "";
        }
        // A bare "show" calls Engine.Show with no argument. "show" with a path that matches no
        // active object returns the "no object" message instead.
        if (words[0] == "show")
            return words.Length == 1 ? Engine.Show() : Find(words[1]) ? Engine.Show(Find(words[1])) : Missing(words[1]);
        // A verb outside this list, or a listed verb with no object path, falls through to
        // "unknown line".
        if (words.Length < 2 || !new[] { "click", "enter", "exit", "hit", "send" }.Contains(words[0]))
            return "unknown line: " + line + "\n";
        var go = Find(words[1]);
        if (!go)
            return Missing(words[1]);
        // "enter" and "exit" default the second object to FPSController, the player built in
        // Scenes. For example, "enter Workshop" simulates the player stepping into the Workshop
        // trigger.
        string result = words[0] switch
        {
            "click" => Click(go),
            "hit" => Touch(go, words.Length > 2 ? words[2] : "", "OnCollisionEnter"),
            "send" => words.Length > 2 ? Send(go, words[2], words.Skip(3).ToArray()) : "send needs a method\n",
            _ => Touch(go, words.Length > 2 ? words[2] : "FPSController", words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit"),
        };
        // Step runs once for every command that reached an existing object, even when the action
        // itself returned a failure message.
        Engine.Step();
        return result;
    }

    /// <summary>
    /// GameObject.Find only returns active objects, and a path containing "/" walks the hierarchy.
    /// Children of an inactive parent such as the Scenes prefab holder therefore come back null.
    /// </summary>
    static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    static string Missing(string path)
    {
        return "no object " + path + "\n";
    }

    /// <summary>
    /// A Button fires onClick only while it is interactable. An object with an EventTrigger and no
    /// Button has every entry's callback invoked, whatever its eventID, with event data that has no
    /// EventSystem. ToArray snapshots the list, so a callback that changes the triggers cannot
    /// break the loop.
    /// </summary>
    static string Click(GameObject go)
    {
        var button = go.GetComponent<Button>();
        if (button)
        {
            if (!button.interactable)
                return go.name + " is not interactable\n";
            button.onClick.Invoke();
            return "";
        }
        var trigger = go.GetComponent<EventTrigger>();
        if (!trigger)
            return go.name + " is not a button\n";
        foreach (var entry in trigger.triggers.ToArray())
            entry.callback.Invoke(new BaseEventData(null));
        return "";
    }

    /// <summary>
    /// The message goes to both objects so each side's handler runs. DontRequireReceiver lets an
    /// object without the method ignore it. For a hit, each side receives a Collision built from
    /// the other's collider. For a trigger, each side receives the other's Collider directly.
    /// </summary>
    static string Touch(GameObject go, string otherPath, string message)
    {
        var other = Find(otherPath);
        if (!other)
            return Missing(otherPath);
        if (message == "OnCollisionEnter")
        {
            go.SendMessage(message, new Collision(other.GetComponent<Collider>()), SendMessageOptions.DontRequireReceiver);
            other.SendMessage(message, new Collision(go.GetComponent<Collider>()), SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            go.SendMessage(message, other.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
            other.SendMessage(message, go.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        }
        return "";
    }

    /// <summary>
    /// Every instance method, public or not, on every MonoBehaviour of the object is scanned. The
    /// first method accepted is the one whose name matches, whose parameters cover all the given
    /// arguments, and whose remaining parameters are all optional. For example, Foo(int a, float b
    /// = 1) called with ["2"] gets [2, 1].
    /// </summary>
    static string Send(GameObject go, string method, string[] args)
    {
        foreach (var component in go.GetComponents<MonoBehaviour>())
            foreach (var m in component.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var ps = m.GetParameters();
                if (m.Name != method || ps.Length < args.Length || ps.Skip(args.Length).Any(p => !p.IsOptional))
                    continue;
                object[] values;
                try
                {
                    values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                }
                catch (Exception)
                {
                    // A conversion failure, such as too few numbers for a Vector3, skips to the
                    // next candidate, so later overloads still get a try.
                    continue;
                }
                var result = m.Invoke(component, values);
                // A void method returns null and prints nothing; any other result is printed with
                // ToString.
                return result == null ? "" : result + "\n";
            }
        // This is reached when no method matched or every match failed to convert its arguments.
        return "no " + method + " for " + string.Join(" ", args) + " on " + go.name + "\n";
    }

    static object Convert(string text, Type type)
    {
        // Comma-separated numbers are parsed up front, and non-numeric parts become NaN. For
        // example, "1,2,3" gives [1, 2, 3], which a Vector3 parameter takes as (1,2,3) and a
        // Quaternion as Euler angles in degrees.
        var n = text.Split(',').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
        if (type.IsEnum)
            return Enum.Parse(type, text);
        // Colours are looked up by the name of a static Color property or field, such as "red". If
        // no such member exists, GetField yields null and the call throws, which Send catches.
        if (type == typeof(Color))
            return typeof(Color).GetProperty(text)?.GetValue(null) ?? typeof(Color).GetField(text).GetValue(null);
        if (type == typeof(Vector3))
            return new Vector3(n[0], n[1], n[2]);
        if (type == typeof(Quaternion))
            return Quaternion.Euler(n[0], n[1], n[2]);
        // Bounds take six numbers: the centre first, then the size.
        if (type == typeof(Bounds))
            return new Bounds(new Vector3(n[0], n[1], n[2]), new Vector3(n[3], n[4], n[5]));
        // Everything else goes through ChangeType with the invariant culture, so "2.5" becomes a
        // float and "true" a bool.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
