// The player loop: the screen and the touches. Reads one command a line and runs it to its end.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class PlayerLoop
{
    /// <summary>
    /// Reads until the input ends or a line's first word is "quit", and then calls EngineHost.Quit.
    /// Lines are split on spaces with empty entries dropped, so "tap  A.B" with two spaces gives
    /// two words, and a blank line is skipped. An exception from one command is printed and the
    /// loop goes on to the next line.
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            try
            {
                Execute(words, output);
            }
            catch (Exception e)
            {
                // Exceptions thrown inside a method called through reflection in Tap arrive
                // wrapped by MethodInfo.Invoke, so the inner message is printed when there is one.
                // A missing argument, such as "wait" with no number, surfaces here as an index
                // error.
                output.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            // Flushing after each command lets the reader see the reply before it sends the next
            // line.
            output.Flush();
        }
        EngineHost.Quit();
        output.Flush();
    }

    /// <summary>
    /// words[0] picks the command and the rest are its arguments. Extra words are ignored, except
    /// by "type", which keeps them all.
    /// </summary>
    public static void Execute(string[] words, TextWriter output)
    {
        switch (words[0])
        {
            // The number is parsed as a float and passed on unchanged to EngineHost.Run.
            case "wait": EngineHost.Run(Number(words[1])); break;
            case "tap": Tap(words[1], words.Length > 2 ? words[2] : null, output); break;
            // One click sends down, up and click to the object, in that order.
            case "click": Pointer(words[1], output, "OnPointerDown", "OnPointerUp", "OnPointerClick"); break;
            // The pointer is marked pressed at its current position before the handlers run, and
            // "up" below releases it the same way.
            case "down": EngineHost.SetPointer(Input.mousePosition, true); Pointer(words[1], output, "OnPointerDown"); break;
            case "up": EngineHost.SetPointer(Input.mousePosition, false); Pointer(words[1], output, "OnPointerUp"); break;
            // The words after the field name are joined again with single spaces, so runs of
            // spaces in the text become one, and "type Name" alone sets an empty text.
            case "type": Type(words[1], string.Join(" ", words.Skip(2)), output); break;
            case "pointer": EngineHost.SetPointer(new Vector2(Number(words[1]), Number(words[2]))); break;
            case "pause": EngineHost.Pause(true); break;
            case "resume": EngineHost.Pause(false); break;
            case "show": Show(words.Length > 1 ? words[1] : null, output); break;
            default: output.WriteLine("unknown command: " + words[0]); break;
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse with a dot whatever the machine's locale is. Bad
    /// input throws, and Run prints that as an error.
    /// </summary>
    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "Card#2" is the third active object named "Card", or null if there are fewer. Only the last
    /// '#' counts, so "A#B#1" looks up "A#B". A leading '#', or a suffix that is not a number,
    /// makes the whole string the name. Without an index an active object is preferred, then any
    /// object with that name.
    /// </summary>
    static GameObject Find(string name)
    {
        // "Name#N" is the N-th (from 0) active object of that name, e.g. one card of a list.
        int n, hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
            return EngineHost.LiveObjects().Where(g => g.name == name.Substring(0, hash) && g.activeInHierarchy).ElementAtOrDefault(n);
        return EngineHost.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy)
            ?? EngineHost.LiveObjects().FirstOrDefault(g => g.name == name);
    }

    /// <summary>
    /// The target is "Class.Method". The class is matched by its short type name on the components
    /// of active objects, and the first match wins. With no dot the method name is empty, so "no
    /// method" is printed. The method is chosen by name and by parameter count: zero without an
    /// object name, one with it.
    /// </summary>
    static void Tap(string target, string objectName, TextWriter output)
    {
        int dot = target.LastIndexOf('.');
        string className = dot < 0 ? target : target.Substring(0, dot);
        string methodName = dot < 0 ? "" : target.Substring(dot + 1);
        Component instance = EngineHost.LiveObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == className);
        if (instance == null)
        {
            output.WriteLine("no active " + className);
            return;
        }
        MethodInfo method = instance.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (objectName == null ? 0 : 1));
        if (method == null)
        {
            output.WriteLine("no method " + target);
            return;
        }
        object[] args = new object[0];
        if (objectName != null)
        {
            GameObject go = Find(objectName);
            if (go == null)
            {
                output.WriteLine("no object " + objectName);
                return;
            }
            Type type = method.GetParameters()[0].ParameterType;
            // A GameObject parameter gets the found object itself. Any other parameter type gets
            // the component of that type on the object, for example its Button.
            object arg = type == typeof(GameObject) ? (object)go : go.GetComponent(type);
            if (arg == null)
            {
                output.WriteLine("no " + type.Name + " on " + objectName);
                return;
            }
            args = new[] { arg };
        }
        method.Invoke(instance, args);
    }

    /// <summary>Types a text into a field (the Text on that object), as the keyboard would.</summary>
    static void Type(string name, string text, TextWriter output)
    {
        GameObject go = Find(name);
        if (go == null || go.GetComponent<Text>() == null) output.WriteLine("no text field " + name);
        else go.GetComponent<Text>().text = text;
    }

    /// <summary>
    /// All handler names are sent, in order, to every component on this object only, never to its
    /// parents or children. One event object, at the current pointer position, is shared by all the
    /// calls.
    /// </summary>
    static void Pointer(string name, TextWriter output, params string[] handlers)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            output.WriteLine("no object " + name);
            return;
        }
        PointerEventData data = new PointerEventData(null) { position = Input.mousePosition };
        foreach (string handler in handlers)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (handler == "OnPointerDown" && c is IPointerDownHandler down) down.OnPointerDown(data);
                if (handler == "OnPointerUp" && c is IPointerUpHandler up) up.OnPointerUp(data);
                if (handler == "OnPointerClick" && c is IPointerClickHandler click) click.OnPointerClick(data);
                if (handler == "OnPointerClick" && c is Button button && !(c is IPointerClickHandler) && button.interactable) button.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// True when t is root itself or any of its ancestors is root. Reaching the top of the
    /// hierarchy gives false.
    /// </summary>
    static bool Under(Transform t, Transform root)
    {
        return t != null && (t == root || Under(t.parent, root));
    }

    /// <summary>
    /// Joins names from the top-level object down, for example "Canvas/Panel/Title".
    /// </summary>
    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// With a name, only the found object and its descendants are listed, and "Name#N" works here
    /// as it does in Find. Each active object prints one line per component shown: an enabled Text,
    /// any TextMeshPro, an enabled Image with its sprite name or "none", and an enabled
    /// SpriteRenderer that has a sprite.
    /// </summary>
    public static void Show(string name, TextWriter output)
    {
        GameObject root = name == null ? null : Find(name);
        if (name != null && root == null)
        {
            output.WriteLine("no object " + name);
            return;
        }
        foreach (GameObject go in EngineHost.LiveObjects())
        {
            if (!go.activeInHierarchy) continue;
            if (root != null && !Under(go.transform, root.transform)) continue;
            foreach (Component c in go.GetComponents<Component>())
            {
                string path = PathOf(go.transform);
                if (c is Text text && text.enabled) output.WriteLine(path + ": \"" + text.text + "\"");
                else if (c is TextMeshPro tmp) output.WriteLine(path + ": \"" + tmp.text + "\"");
                else if (c is Image image && image.enabled) output.WriteLine(path + ": [" + (image.sprite == null ? "none" : image.sprite.name) + "]");
                else if (c is SpriteRenderer sr && sr.enabled && sr.sprite != null)
                {
                    Camera camera = Camera.main;
                    // Without a main camera the world position is printed, and the int cast
                    // truncates toward zero, so (1.7, -0.4) prints "1,0".
                    Vector3 p = camera == null ? go.transform.position : camera.WorldToScreenPoint(go.transform.position);
                    output.WriteLine(path + ": <" + sr.sprite.name + "> at " + ((int)p.x) + "," + ((int)p.y));
                }
            }
        }
    }
}
