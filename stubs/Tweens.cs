// Replacements for the two tween libraries the scripts call, iTween (PunchScale, ColorTo, MoveTo,
// ScaleTo, AudioTo, Stop) and LeanTween (move, moveLocalY, rotateY, cancel); no registry serves them
// here. Each tween is a component on its target that moves the value to the target over the time
// given, in scaled time, ends exactly on it (a punch ends on the starting scale) and removes itself.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    enum Kind { Scale, Punch, Colour, Move, Audio }

    Kind m_Kind;
    bool m_Running;
    float m_Time, m_Elapsed;
    Vector3 m_From, m_To;
    float m_FromVolume, m_ToVolume, m_FromPitch, m_ToPitch;
    Color m_ToColour;
    readonly List<Component> m_Shown = new List<Component>();
    readonly List<Color> m_FromColours = new List<Color>();

    /// <summary>A new tween replaces one already driving the same value.</summary>
    static iTween Add(GameObject target, Kind kind, float time)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.m_Running && (old.m_Kind == kind || (old.m_Kind <= Kind.Punch && kind <= Kind.Punch))) old.End();
        iTween t = target.AddComponent<iTween>();
        t.m_Kind = kind;
        t.m_Time = time;
        t.m_Running = true;
        return t;
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        iTween t = Add(target, Kind.Punch, time);
        t.m_From = target.transform.localScale;
        t.m_To = amount;
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        iTween t = Add(target, Kind.Scale, time);
        t.m_From = target.transform.localScale;
        t.m_To = scale;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween t = Add(target, Kind.Move, time);
        t.m_From = target.transform.position;
        t.m_To = position;
    }

    public static void AudioTo(GameObject target, float volume, float pitch, float time)
    {
        iTween t = Add(target, Kind.Audio, time);
        AudioSource source = target.GetComponent<AudioSource>();
        t.m_FromVolume = source.volume; t.m_ToVolume = volume;
        t.m_FromPitch = source.pitch; t.m_ToPitch = pitch;
    }

    /// <summary>Colours what the object and its children show.</summary>
    public static void ColorTo(GameObject target, Color color, float time)
    {
        iTween t = Add(target, Kind.Colour, time);
        t.m_ToColour = color;
        t.Collect(target.transform);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.End();
    }

    void Collect(Transform node)
    {
        foreach (Component c in node.gameObject.GetComponents<Component>())
            if (c is SpriteRenderer || c is TextMesh || c is Graphic || c is Light || (c is Renderer && node.GetComponent<TextMesh>() == null))
            {
                m_Shown.Add(c);
                m_FromColours.Add(GetColour(c));
            }
        for (int i = 0; i < node.childCount; i++) Collect(node.GetChild(i));
    }

    static Color GetColour(Component c)
    {
        if (c is SpriteRenderer s) return s.color;
        if (c is TextMesh m) return m.color;
        if (c is Graphic g) return g.color;
        if (c is Light l) return l.color;
        return ((Renderer)c).material.color;
    }

    static void SetColour(Component c, Color value)
    {
        if (c == null) return;
        if (c is SpriteRenderer s) s.color = value;
        else if (c is TextMesh m) m.color = value;
        else if (c is Graphic g) g.color = value;
        else if (c is Light l) l.color = value;
        else ((Renderer)c).material.color = value;
    }

    void Update()
    {
        // A copy made by Instantiate carries no tween.
        if (!m_Running) { End(); return; }
        m_Elapsed += Time.deltaTime;
        float p = m_Time > 0f ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
        // Every kind here moves linearly with p, whereas iTween eases with easeOutExpo unless told
        // otherwise.
        switch (m_Kind)
        {
            case Kind.Scale: transform.localScale = Vector3.Lerp(m_From, m_To, p); break;
            case Kind.Punch: transform.localScale = m_From + m_To * (p >= 1f ? 0f : (float)(Math.Sin(p * Math.PI * 6) * (1 - p))); break;
            case Kind.Move: transform.position = Vector3.Lerp(m_From, m_To, p); break;
            case Kind.Audio:
                AudioSource source = GetComponent<AudioSource>();
                source.volume = Mathf.Lerp(m_FromVolume, m_ToVolume, p);
                source.pitch = Mathf.Lerp(m_FromPitch, m_ToPitch, p);
                break;
            case Kind.Colour:
                for (int i = 0; i < m_Shown.Count; i++) SetColour(m_Shown[i], Color.Lerp(m_FromColours[i], m_ToColour, p));
                break;
        }
        if (p >= 1f) End();
    }

    void End()
    {
        m_Running = false;
        Destroy(this);
    }
}

public class LeanTween : MonoBehaviour
{
    enum Kind { Move, MoveLocalY, RotateY }

    Kind m_Kind;
    bool m_Running;
    float m_Time, m_Elapsed;
    Vector3 m_From, m_To;

    static LeanTween Add(GameObject target, Kind kind, float time, Vector3 from, Vector3 to)
    {
        LeanTween t = target.AddComponent<LeanTween>();
        t.m_Kind = kind; t.m_Time = time; t.m_From = from; t.m_To = to; t.m_Running = true;
        return t;
    }

    /// <summary>
    /// Returns nothing, whereas LeanTween.move returns an LTDescr for chaining; each call here also
    /// adds its own component to the target instead of running through LeanTween's single shared
    /// tweener.
    /// </summary>
    public static void move(GameObject gameObject, Vector3 to, float time) { Add(gameObject, Kind.Move, time, gameObject.transform.position, to); }

    public static void moveLocalY(GameObject gameObject, float to, float time)
    {
        Add(gameObject, Kind.MoveLocalY, time, new Vector3(0, gameObject.transform.localPosition.y, 0), new Vector3(0, to, 0));
    }

    /// <summary>Turns the local euler y from where it is to the value given.</summary>
    public static void rotateY(GameObject gameObject, float to, float time)
    {
        Add(gameObject, Kind.RotateY, time, new Vector3(0, gameObject.transform.localEulerAngles.y, 0), new Vector3(0, to, 0));
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LeanTween t in gameObject.GetComponents<LeanTween>()) t.End();
    }

    void Update()
    {
        if (!m_Running) { End(); return; }
        m_Elapsed += Time.deltaTime;
        float p = m_Time > 0f ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
        Vector3 v = Vector3.Lerp(m_From, m_To, p);
        switch (m_Kind)
        {
            case Kind.Move: transform.position = v; break;
            case Kind.MoveLocalY: transform.localPosition = new Vector3(transform.localPosition.x, v.y, transform.localPosition.z); break;
            case Kind.RotateY:
                Vector3 e = transform.localEulerAngles;
                transform.localEulerAngles = new Vector3(e.x, v.y, e.z);
                break;
        }
        if (p >= 1f) End();
    }

    void End()
    {
        m_Running = false;
        Destroy(this);
    }
}
