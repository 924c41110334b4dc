// The console host: starts the game, passes clicks, mouse moves and waits in from standard input, and after each
// prints the game time and the active objects.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Only these names are accepted after an object's number; any other name falls through to the
    /// "not understood" reply.
    /// </summary>
    static readonly string[] messages = { "OnMouseDown", "OnMouseUp", "OnMouseOver", "OnMouseExit", "OnMouseDrag", "OnClick" };

    public static void Main()
    {
        // Invariant culture makes float.TryParse read "1.5" with a dot and prints the time as
        // 0.02, not 0,02, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.start();
        // This frame runs the first scene's Start methods before the first listing.
        Engine.Frame();
        var listed = print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The number indexes the list printed last, counting from 1: "2 OnMouseDown" clicks
            // the second listed object. A mouse move runs no frame, and a wait runs whole frames.
            if (words.Length == 2 && int.TryParse(words[0], out int n) && n >= 1 && n <= listed.Length && messages.Contains(words[1]))
                click(listed[n - 1], words[1]);
            else if (words.Length == 3 && words[0] == "mouse" && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
                Input.mousePosition = new Vector3(x, y, 0);
            else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
                Engine.Advance(seconds);
            else
            {
                Console.WriteLine("not understood: " + line);
                // Nothing changed, so the list is not reprinted and the numbers last shown stay
                // valid.
                continue;
            }
            listed = print();
        }
    }

    // A click reaches an object only through its enabled collider, then one frame runs.
    public static void click(GameObject target, string message)
    {
        var collider = target.GetComponent<BoxCollider2D>();
        // A missing or disabled collider drops the message, yet the frame still runs, so the time
        // moves on by 0.02 either way.
        if (collider != null && collider.enabled) target.SendMessage(message);
        Engine.Frame();
    }

    static GameObject[] print()
    {
        // Inactive objects, such as the prefabs under their inactive holder, are left out, so an
        // object's number can change as others appear or vanish.
        var active = Engine.objects.Where(g => g.activeInHierarchy).ToArray();
        Console.WriteLine($"time {Engine.time:0.00}");
        for (int i = 0; i < active.Length; i++)
        {
            var g = active[i];
            var line = $"{i + 1,3} {g.name} {g.transform.position}";
            var renderer = g.GetComponent<SpriteRenderer>();
            if (renderer != null && renderer.enabled && renderer.sprite != null) line += " " + renderer.sprite.name;
            var label = g.GetComponent<UILabel>();
            if (label != null && label.enabled) line += $" \"{label.text}\"";
            var widget = g.GetComponent<UISprite>();
            if (widget != null && widget.enabled) line += " shown";
            Console.WriteLine(line);
        }
        return active;
    }
}
