/*
 * Drives a scene from a line-based text script. Main registers the built scenes and opens the
 * chosen one, then reads standard input until it ends, a `quit` line arrives or the scene asks to
 * quit. Each line loses anything after `#`, is echoed, and goes to Do. Do maps the first word to a
 * helper that feeds keys, pointer moves or UI calls to Engine and steps frames. After every
 * command, Look prints the screen as text: visible UI texts, world objects near the camera,
 * buttons and images. It also prints sounds, the cursor, opened URLs and errors, keeping two
 * static counters so each sound and error is printed once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player: opens a scene as the editor's Play does, reads typed commands, one a line, and prints
/// the screen after each. It ends on Application.Quit, `quit` or the end of input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Do also returns this text for an unknown command word, a missing argument or an unparsable
    /// number.
    /// </summary>
    const string Help = "commands: wait S | press KEY | hold KEY S | click NAME | clickat X Y | mouse NAME | button NAME | hover NAME | unhover NAME | slide NAME V | toggle NAME | look | quit";

    /// <summary>
    /// How many Engine.Heard and Engine.Errors entries have already been printed. Look prints only
    /// the entries past these counts and then raises the counts.
    /// </summary>
    static int s_HeardShown, s_ErrorsShown;

    public static int Main(string[] args)
    {
        // Makes any code run by the scenes that parses or formats with the current culture behave
        // the same on every machine, for example using '.' as the decimal point.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int scene = 0;
        // Only the first argument is read. A non-number ends the run with exit code 2, and a
        // number goes to Engine.Open without a range check here.
        if (args.Length > 0 && !int.TryParse(args[0], out scene))
        {
            Console.Error.WriteLine("usage: dotnet run --project Game [-- SCENE]   (SCENE 0-4, default 0)");
            return 2;
        }
        Scenes.Register();
        Engine.Open(scene);
        Console.Write(Look());
        string line;
        // QuitRequested is tested before each read, so a quit raised during the previous command's
        // frames ends the loop without consuming more input.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // `#` starts a comment anywhere on a line. A line that is blank or only a comment is
            // skipped with no echo and no new screen.
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            // `quit` must be the whole trimmed line. It leaves before Do and Look, so no final
            // screen is printed.
            if (line == "quit") break;
            string said = Do(line);
            if (said != null) Console.WriteLine(said);
            Console.Write(Look());
        }
        // Only a scene-requested quit gets this note; end of input and `quit` print nothing more.
        if (Engine.QuitRequested) Console.WriteLine("(Application.Quit)");
        return 0;
    }

    /// <summary>Carries out one typed command; returns what it has to say, or null.</summary>
    public static string Do(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the empty
        // pieces that runs of spaces would leave. Main never passes an empty line, so w[0] exists.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Object names may contain spaces, so commands that take a name get every word after the
        // first, rejoined with single spaces. For example, `click Main   Camera` gives "Main
        // Camera".
        string arg = w.Length > 1 ? string.Join(" ", w.Skip(1)) : null;
        // A missing word shows up as IndexOutOfRangeException on w[1] or w[2], and a bad number as
        // FormatException from Number. Both become the help text instead of ending the run. Extra
        // words after fixed-argument commands are ignored.
        try
        {
            switch (w[0])
            {
                // `look` does nothing because Main prints a screen after every command anyway.
                case "wait": Engine.Run(Number(w[1])); return null;
                case "press": return Press(w[1], 0);
                case "hold": return Press(w[1], Number(w[2]));
                case "click": return Click(arg);
                case "clickat": ClickAt(Number(w[1]), Number(w[2])); return null;
                case "mouse": return MouseOver(arg);
                case "button": return Button(arg);
                case "hover": return Hover(arg, true);
                case "unhover": return Hover(arg, false);
                case "slide": return Slide(w[1], Number(w[2]));
                case "toggle": return Toggle(arg);
                case "look": return null;
                default: return Help;
            }
        }
        catch (IndexOutOfRangeException) { return Help; }
        catch (FormatException) { return Help; }
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Down for one frame (or S seconds), then up.</summary>
    public static string Press(string keyName, float seconds)
    {
        KeyCode key;
        // Enum.TryParse is case-sensitive here, so `press space` fails where `press Space` works.
        // The reply lists every KeyCode name except the first.
        if (!Enum.TryParse(keyName, out key)) return "no key " + keyName + "; keys: " + string.Join(" ", Enum.GetNames(typeof(KeyCode)).Skip(1));
        // The key goes down and one frame runs so scripts see it held. Run then adds the hold time
        // (0 for `press`). The key goes up and another frame runs so the release is seen too.
        Engine.Key(key, true);
        Engine.Frame();
        Engine.Run(seconds);
        Engine.Key(key, false);
        Engine.Frame();
        return null;
    }

    /// <summary>Clicks the nearest active object whose name starts with NAME and has an enabled collider, at its collider's centre.</summary>
    public static string Click(string name)
    {
        // The object's name only has to start with NAME. When several match, ColliderCentre picks
        // the one nearest the camera in x.
        Vector3? at = ColliderCentre(name);
        if (at == null) return "nothing named " + name + " with an enabled collider";
        ClickAt(at.Value.x, at.Value.y);
        return null;
    }

    /// <summary>
    /// X and Y are world coordinates, which PointAt turns into a screen position. The button is
    /// down for one frame and released on the next, so scripts polling for presses and for releases
    /// both get a frame to react.
    /// </summary>
    public static void ClickAt(float x, float y)
    {
        PointAt(x, y);
        Engine.MouseButton(0, true);
        Engine.Frame();
        Engine.MouseButton(0, false);
        Engine.Frame();
    }

    /// <summary>
    /// Moves the pointer onto the named collider and runs one frame with no button pressed, for
    /// code that reacts to where the pointer is.
    /// </summary>
    public static string MouseOver(string name)
    {
        Vector3? at = ColliderCentre(name);
        if (at == null) return "nothing named " + name + " with an enabled collider";
        PointAt(at.Value.x, at.Value.y);
        Engine.Frame();
        return null;
    }

    static void PointAt(float x, float y)
    {
        Camera cam = Camera.main;
        // With a main camera, the world point at z 0 is projected to screen pixels. With no
        // camera, the two numbers are used directly as the screen position.
        Engine.MousePosition = cam == null ? new Vector3(x, y, 0) : cam.WorldToScreenPoint(new Vector3(x, y, 0));
    }

    /// <summary>
    /// Every enabled BoxCollider counts as its own candidate. A candidate's centre is the transform
    /// position plus the collider centre scaled by lossyScale, with rotation ignored. The candidate
    /// nearest the camera in x wins, and on a tie the earlier one stays because the test is strict.
    /// Example: with the camera at x 0 and a BuildingStreet at x 10, its colliders sit at 2.2, 10
    /// and 17.8, so `click Build` picks 2.2. The result is null when nothing active matches the
    /// prefix with an enabled box.
    /// </summary>
    static Vector3? ColliderCentre(string name)
    {
        Camera cam = Camera.main;
        float camX = cam == null ? 0 : cam.transform.position.x;
        Vector3? best = null;
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy || !go.name.StartsWith(name, StringComparison.Ordinal)) continue;
            foreach (BoxCollider c in go.GetComponents<BoxCollider>())
            {
                if (!c.enabled) continue;
                Vector3 centre = go.transform.position + Vector3.Scale(c.center, go.transform.lossyScale);
                if (best == null || Math.Abs(centre.x - camX) < Math.Abs(best.Value.x - camX)) best = centre;
            }
        }
        return best;
    }

    /// <summary>
    /// Matches the exact name among objects that carry a T. An active match is returned at once.
    /// Otherwise the first inactive match is returned, so Button can say "is not active" rather
    /// than "no button". Null means no such object.
    /// </summary>
    static GameObject Named<T>(string name) where T : Component
    {
        GameObject first = null;
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name != name || go.GetComponent<T>() == null) continue;
            if (go.activeInHierarchy) return go;
            if (first == null) first = go;
        }
        return first;
    }

    /// <summary>Clicks a UI Button as the event system does, or says why it can't.</summary>
    public static string Button(string name)
    {
        GameObject go = Named<Button>(name);
        if (go == null) return "no button " + name;
        Button b = go.GetComponent<Button>();
        // Checks what would stop a real click, in this order: inactive object, disabled Button,
        // non-interactable Button. Only the first failing reason is reported.
        string why = !go.activeInHierarchy ? "is not active" : !b.enabled ? "is not enabled" : !b.interactable ? "is not interactable" : null;
        // Walks from the button's own object up to the root, looking for an enabled CanvasGroup
        // that is not interactable or blocks no raycasts. The nearest such group is named. The
        // menus Scenes builds with interactable off fail here until that changes.
        for (Transform t = go.transform; why == null && t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (g != null && g.enabled && (!g.interactable || !g.blocksRaycasts)) why = "is under " + t.name + ", which takes no clicks now";
        }
        if (why != null) return "button " + name + " " + why;
        // onClick is invoked directly, with no pointer events. One frame then lets the listeners'
        // effects run.
        b.onClick.Invoke();
        Engine.Frame();
        return null;
    }

    public static string Hover(string name, bool enter)
    {
        GameObject go = Named<HoverActions>(name);
        // Unlike Button, an inactive match gets the same refusal as a missing one.
        if (go == null || !go.activeInHierarchy) return "no hover actions on an active " + name;
        HoverActions h = go.GetComponent<HoverActions>();
        (enter ? h.enter : h.exit).Invoke();
        Engine.Frame();
        return null;
    }

    public static string Slide(string name, float value)
    {
        GameObject go = Named<Slider>(name);
        if (go == null || !go.activeInHierarchy) return "no active slider " + name;
        // The value is assigned as given, and one frame follows so scripts reading the slider see
        // it.
        go.GetComponent<Slider>().value = value;
        Engine.Frame();
        return null;
    }

    public static string Toggle(string name)
    {
        GameObject go = Named<Toggle>(name);
        if (go == null || !go.activeInHierarchy) return "no active toggle " + name;
        Toggle t = go.GetComponent<Toggle>();
        // Each `toggle` flips the current state, so two in a row restore it.
        t.isOn = !t.isOn;
        Engine.Frame();
        return null;
    }

    // ---- the screen ----

    /// <summary>Half the view: the camera is 10 units high on a 1280x720 screen.</summary>
    const float HalfWidth = 5f * 1280 / 720, HalfHeight = 5f;

    /// <summary>
    /// Alpha at or below 0.01 counts as invisible, so faded-out texts, sprites and images drop out
    /// of the screen.
    /// </summary>
    static bool Seen(Color c) { return c.a > 0.01f; }

    /// <summary>
    /// Checks the object itself and every ancestor. Any enabled CanvasGroup with alpha at or below
    /// 0.01 hides everything under it, whatever groups nearer the object say.
    /// </summary>
    static bool GroupsShown(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (g != null && g.enabled && g.alpha <= 0.01f) return false;
        }
        return true;
    }

    /// <summary>
    /// Line breaks inside one text become " / " so each text takes one output line.
    /// </summary>
    static string OneLine(string s) { return s.Replace("\r", "").Replace("\n", " / "); }

    /// <summary>The visible texts, what is in the camera's view, the shown images, and what was heard or opened since the last screen.</summary>
    public static string Look()
    {
        // Text lines are appended in Engine.Objects order while the loop runs. World objects go
        // into view and are printed afterwards sorted by x; buttons and images are also printed
        // after the loop.
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat(CultureInfo.InvariantCulture, "-- scene {0}, {1:F1} s --\n", Engine.ActiveScene, Time.timeSinceLevelLoad);
        Camera cam = Camera.main;
        Vector3 c = cam == null ? Vector3.zero : cam.transform.position;
        List<KeyValuePair<float, string>> view = new List<KeyValuePair<float, string>>();
        List<string> buttons = new List<string>(), images = new List<string>();
        foreach (GameObject go in Engine.Objects)
        {
            // activeInHierarchy is false under any inactive ancestor, so a deactivated subtree is
            // skipped as a whole.
            if (!go.activeInHierarchy) continue;
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0 && Seen(text.color) && GroupsShown(go.transform))
                sb.Append(go.name).Append(": ").Append(OneLine(text.text)).Append('\n');
            Button button = go.GetComponent<Button>();
            // A button is listed when it is enabled, interactable and not under a faded group.
            // CanvasGroup interactable and raycast settings are not tested here; the Button
            // command reports those.
            if (button != null && button.enabled && button.interactable && GroupsShown(go.transform)) buttons.Add(go.name);
            Image image = go.GetComponent<Image>();
            // Images on button objects are left out. The transform's x scale is printed to two
            // places, so an image scaled to 0.35 shows as "name 0.35".
            if (image != null && button == null && image.enabled && Seen(image.color) && GroupsShown(go.transform))
                images.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1:F2}", go.name, go.transform.localScale.x));
            // UI objects stop here; the rest of the loop handles world objects only.
            if (go.transform is RectTransform) continue;
            Vector3 p = go.transform.position;
            // Objects at or behind the camera's depth are never in view. Under the street camera
            // at z -750, everything built at z 0 or more passes this test.
            if (p.z <= c.z) continue;
            // The view is a fixed rectangle, 10 units high at 1280x720, around the camera's x and
            // y, whatever the camera component's settings are. Example: a bird at y 9 under a
            // camera at y 1.6 is 7.4 away, beyond 5 plus its collider's 0.15 half-height, so it
            // stays out of the list.
            bool inView = Math.Abs(p.x - c.x) <= HalfWidth && Math.Abs(p.y - c.y) <= HalfHeight;
            bool clickable = false;
            foreach (BoxCollider box in go.GetComponents<BoxCollider>())
            {
                if (!box.enabled) continue;
                clickable = true;
                Vector3 centre = p + Vector3.Scale(box.center, go.transform.lossyScale), half = Vector3.Scale(box.size, go.transform.lossyScale) * 0.5f;
                // An enabled collider that overlaps the view also puts the object in view, so a
                // wide object whose pivot is off screen is still listed. Absolute half-sizes keep
                // negative scales from shrinking the test.
                inView |= Math.Abs(centre.x - c.x) <= HalfWidth + Math.Abs(half.x) && Math.Abs(centre.y - c.y) <= HalfHeight + Math.Abs(half.y);
            }
            if (!inView) continue;
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null && mesh.text.Length > 0 && Seen(mesh.color))
                sb.Append(go.name).Append(": ").Append(OneLine(mesh.text)).Append('\n');
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            bool shown = sprite != null && sprite.enabled && sprite.sprite != null && Seen(sprite.color);
            MeshRenderer meshRenderer = go.GetComponent<MeshRenderer>();
            string drawn = shown ? " [" + sprite.sprite.name + "]" : "";
            // When both are present, the MeshRenderer's main texture name replaces the sprite
            // name. The material floats that Engine.MaterialFloats reports are appended to two
            // places.
            if (meshRenderer != null && meshRenderer.enabled)
            {
                Material m = meshRenderer.material;
                if (m.mainTexture != null) drawn = " [" + m.mainTexture.name + "]";
                foreach (KeyValuePair<string, float> f in Engine.MaterialFloats(m)) drawn += string.Format(CultureInfo.InvariantCulture, " {0}={1:F2}", f.Key, f.Value);
            }
            // An object with nothing drawn is still listed when it has an enabled collider, so
            // invisible click targets appear with their x.
            if (drawn.Length > 0 || clickable)
                view.Add(new KeyValuePair<float, string>(p.x, string.Format(CultureInfo.InvariantCulture, "  {0} x={1:F2}{2}", go.name, p.x, drawn)));
        }
        sb.Append("in view:\n");
        // OrderBy is stable, so objects at equal x keep their Engine.Objects order.
        foreach (KeyValuePair<float, string> v in view.OrderBy(v => v.Key)) sb.Append(v.Value).Append('\n');
        if (buttons.Count > 0) sb.Append("buttons: ").Append(string.Join(", ", buttons)).Append('\n');
        if (images.Count > 0) sb.Append("images: ").Append(string.Join(", ", images)).Append('\n');
        // Only clips added since the previous Look are printed. A clip also shows its sample delay
        // when that delay is above zero.
        if (Engine.Heard.Count > s_HeardShown)
            sb.Append("heard: ").Append(string.Join(", ", Engine.Heard.Skip(s_HeardShown).Select(h => h.Clip.name + (h.DelaySamples > 0 ? " (after " + h.DelaySamples + " samples)" : "")))).Append('\n');
        s_HeardShown = Engine.Heard.Count;
        if (Engine.CursorTexture != null) sb.Append("cursor: ").Append(Engine.CursorTexture.name).Append('\n');
        if (Engine.OpenedURL != null) sb.Append("opened: ").Append(Engine.OpenedURL).Append('\n');
        // The opened URL is cleared once printed, so it appears on one screen only. The cursor
        // line repeats on every screen while a cursor texture is set.
        Engine.OpenedURL = null;
        foreach (string e in Engine.Errors.Skip(s_ErrorsShown)) sb.Append("error: ").Append(e).Append('\n');
        s_ErrorsShown = Engine.Errors.Count;
        return sb.ToString();
    }
}
