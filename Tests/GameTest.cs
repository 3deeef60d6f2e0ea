using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Before each test: the world is reset, the game's static fields are put back to their starting
/// values (taken once, before any game code runs), PlayerPrefs point at a fresh file, the scenes
/// that Game builds are registered and Random starts from the same seed, so a run repeats.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly List<KeyValuePair<FieldInfo, object>> s_Statics = new List<KeyValuePair<FieldInfo, object>>();
    readonly string m_Prefs = Path.GetTempFileName();

    static GameTest()
    {
        foreach (Type t in typeof(Program).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters)
                    s_Statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
    }

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        NewRun(m_Prefs);
        UnityEngine.Random.InitState(1);
    }

    static void NewRun(string prefs)
    {
        Engine.Reset();
        foreach (KeyValuePair<FieldInfo, object> s in s_Statics) s.Key.SetValue(null, s.Value);
        Engine.PrefsPath = prefs;
        Scenes.Register();
    }

    /// <summary>As if the program ended and was started again on the same saved game.</summary>
    protected static void StartAgain() { NewRun(Engine.PrefsPath); }

    /// <summary>Opens the street on a saved game (so no opening: he may move after 2 s), on this seed if given.</summary>
    protected static void OpenSaved(int seed = 0, float wait = 2.5f)
    {
        PlayerPrefs.SetInt("saveExists", 1);
        if (seed != 0) PlayerPrefs.SetInt("theSeed", seed);
        Engine.Open(1);
        Wait(wait);
    }

    public void Dispose() { File.Delete(m_Prefs); }

    protected static void Wait(double seconds) { Engine.Run(seconds); }

    /// <summary>The street sections of the city built.</summary>
    protected static int Sections() { return Engine.Objects.Count(g => g.name == "EmptyStreet(Clone)" || g.name == "BuildingStreet(Clone)"); }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>Puts a passer-by 1.5 to his right.</summary>
    protected static void Beside(Person p)
    {
        p.transform.position = new Vector3(Tramp.theTramp.transform.position.x + 1.5f, p.transform.position.y, p.transform.position.z);
        Engine.Frame();
    }

    /// <summary>A passer-by the manager sent, not yet talked to, with this generosity, beside him.</summary>
    protected static Person Passerby(float generosity)
    {
        Person p;
        while ((p = UnityEngine.Object.FindObjectsOfType<Person>().FirstOrDefault(x => !x.isDog && Field<Interactable>(x, "theInteractable") != null
            && Field<int>(x, "talkCount") == 0 && x.currentState == Person.PersonStates.STATE_WALKING)) == null) Wait(0.5);
        SetField(p, "generosity", generosity);
        Beside(p);
        return p;
    }

    protected static void ClickOn(Component c) { Program.ClickAt(c.transform.position.x, c.transform.position.y); }

    protected static void NoErrors() { Assert.Equal(new string[0], Engine.Errors.ToArray()); }

    /// <summary>Reads or sets a script's private field.</summary>
    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    protected static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
