// The console host: builds the scene, runs the first frame, then plays commands one a line and
// prints, as `path: text`, each Text on an active object whose text changed since the last print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// A Text with no entry here is skipped while its text is empty, so a blank label is first
    /// printed only once it gets content.
    /// </summary>
    readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

    public GameObject Root { get; private set; }

    public Host(string saveFolder)
    {
        StandIn.Reset();
        Application.persistentDataPath = saveFolder;
        Root = Scene.Build();
        StandIn.RunFrame();
    }

    static string PathOf(Transform t)
    {
        // Recurses to the root and joins names with slashes, e.g. the energy readout gives
        // LvMan/HUD/Energy/TextHolder/Text.
        return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
    }

    /// <summary>Clicks the Button on the active object at path, unless a CanvasGroup on it or above it is not interactable.</summary>
    public string Click(string path)
    {
        GameObject g = GameObject.Find(path);
        if (g == null || g.GetComponent<Button>() == null) return "no active button at " + path;
        // Checks the button and then each ancestor, so a non-interactable group anywhere above
        // blocks the click even if a nearer group is interactable.
        for (Transform t = g.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.interactable) return path + " is not interactable";
        }
        // A listener that throws is logged, and null is still returned, so the command prints no
        // problem and the run goes on.
        try
        {
            g.GetComponent<Button>().onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return null;
    }

    /// <summary>Sends a pointer press, drag or release to the handlers on the active object at path.</summary>
    public string Pointer(string action, string path, Vector2? position = null)
    {
        GameObject g = GameObject.Find(path);
        if (g == null) return "no active object at " + path;
        // With no position the event carries the object's world position; only drag passes typed
        // coordinates.
        var data = new PointerEventData { position = position ?? (Vector2)g.transform.position };
        try
        {
            // Only the handlers for the matching action are called; any other action string calls
            // nothing and still returns null.
            if (action == "press") foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            if (action == "drag") foreach (IDragHandler h in g.GetComponents<IDragHandler>()) h.OnDrag(data);
            if (action == "release") foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return null;
    }

    public void Command(string line, TextWriter output)
    {
        // Repeated spaces give no empty words; a blank line or one starting with # is neither
        // echoed nor followed by Print.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        output.WriteLine("> " + line.Trim());
        string problem = null;
        try
        {
            switch (w[0])
            {
                // A missing argument throws IndexOutOfRangeException and a bad number
                // FormatException; both become the cannot-read message below, e.g. "drag Foo 3"
                // with no y.
                case "click": problem = Click(w[1]); break;
                case "wait": StandIn.Run(Number(w[1])); break;
                case "axis": Input.SetAxis(w[1], Number(w[2])); break;
                case "button": Input.SetButton(w[1], w[2] == "down"); break;
                case "press":
                case "release": problem = Pointer(w[0], w[1]); break;
                case "drag": problem = Pointer(w[0], w[1], new Vector2(Number(w[2]), Number(w[3]))); break;
                default: problem = "unknown command " + w[0]; break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            problem = "cannot read: " + line.Trim();
        }
        if (problem != null) output.WriteLine(problem);
        // Runs after every command that was echoed, failed or not, so changes from partial work
        // still show.
        Print(output);
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any system locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public void Print(TextWriter output)
    {
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            bool seen = shown.TryGetValue(t, out string last);
            // A Text seen before is skipped when unchanged; one never printed is skipped only
            // while empty.
            if (seen ? last == t.text : t.text == "") continue;
            shown[t] = t.text;
            // Newlines become " / " so each label stays on one output line.
            output.WriteLine(PathOf(t.transform) + ": " + t.text.Replace("\n", " / "));
        }
    }
}
