using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game session a test: a fresh save folder, the game's static state as a new process has it,
/// and the scenes registered as the start registers them.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "wordgame-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>No server answers here (the discard port); a test that needs one starts it.</summary>
    protected const string NoServer = "http://127.0.0.1:9";

    protected GameTest()
    {
        ResetStatics();
        ServerSetting.Address = NoServer;
        Engine.Reset(SaveFolder);
        Program.RegisterScenes();
    }

    /// <summary>Loads the splash as the start does.</summary>
    protected void Boot() => Engine.LoadSceneNow(Program.FirstScene);

    /// <summary>Runs typed commands as the start reads them; returns what they print.</summary>
    protected string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var c in commands) Engine.Execute(c, output);
        return output.ToString();
    }

    /// <summary>A new process on the same phone: the same save folder, fresh static state.</summary>
    protected void Restart()
    {
        Engine.Quit();
        ResetStatics();
        ServerSetting.Address = NoServer;
        Engine.Reset(SaveFolder);
        Program.RegisterScenes();
        Boot();
    }

    /// <summary>Spells a word on the word-cross wheel: presses the first letter, enters the others, releases.</summary>
    protected void Spell(params int[] letters) =>
        Run(letters.Select((l, i) => (i == 0 ? "press" : "enter") + " LetterBtn#" + l).Append("release").Append("frames 120").ToArray());

    protected static T Find<T>(int index = 0) where T : Component => (T)Engine.Nth(typeof(T), index);

    /// <summary>
    /// The game's and the stand-ins' static fields as a new process has them: defaults, then the
    /// values that their initializers gave when the test assembly loaded (collections copied).
    /// </summary>
    static void ResetStatics()
    {
        foreach (var f in statics)
            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        foreach (var (f, v) in initial) f.SetValue(null, Copy(v));
        foreach (var (live, first) in readOnlyCollections)
        {
            if (live is System.Collections.IList list) { list.Clear(); foreach (var item in (System.Collections.IList)first) list.Add(item); }
            else if (live is System.Collections.IDictionary map) { map.Clear(); foreach (System.Collections.DictionaryEntry e in (System.Collections.IDictionary)first) map.Add(e.Key, e.Value); }
        }
    }

    /// <summary>Static readonly lists and dictionaries, with their first contents.</summary>
    static readonly List<(object live, object first)> readOnlyCollections = new[] { typeof(Program).Assembly, typeof(SplashController).Assembly, typeof(Engine).Assembly }
        .SelectMany(a => a.GetTypes())
        .Where(t => !t.IsGenericTypeDefinition && !t.IsDefined(typeof(CompilerGeneratedAttribute)) && !t.Name.Contains('<'))
        .SelectMany(Bases).Distinct()
        .Where(t => t.Namespace == null || !(t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("DG.")))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => f.IsInitOnly).Select(f => f.GetValue(null))
        .Where(v => (v is System.Collections.IList && !(v is Array)) || v is System.Collections.IDictionary)
        .Select(v => (v, Copy(v))).ToList();

    static readonly List<FieldInfo> statics = new[] { typeof(Program).Assembly, typeof(SplashController).Assembly, typeof(Engine).Assembly }
        .SelectMany(a => a.GetTypes())
        .Where(t => !t.IsGenericTypeDefinition && !t.IsDefined(typeof(CompilerGeneratedAttribute)) && !t.Name.Contains('<'))
        .SelectMany(Bases).Distinct()
        .Where(t => t.Namespace == null || !(t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("DG.")))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).ToList();

    static readonly List<(FieldInfo field, object value)> initial = statics
        .Select(f => (f, v: f.GetValue(null)))
        .Where(x => x.v != null && !(x.v is UnityEngine.Object) && !(x.v.GetType().IsValueType && x.v.Equals(Activator.CreateInstance(x.v.GetType()))))
        .Select(x => (x.f, Copy(x.v))).ToList();

    static object Copy(object v)
    {
        if (v is Array a) return a.Clone();
        var t = v.GetType();
        if (!t.IsGenericType) return v;
        var def = t.GetGenericTypeDefinition();
        var source = def == typeof(Dictionary<,>) ? typeof(IDictionary<,>).MakeGenericType(t.GetGenericArguments())
            : def == typeof(List<>) || def == typeof(HashSet<>) ? typeof(IEnumerable<>).MakeGenericType(t.GetGenericArguments()) : null;
        return source == null ? v : t.GetConstructor(new[] { source }).Invoke(new[] { v });
    }

    static IEnumerable<Type> Bases(Type t)
    {
        for (; t != null && t != typeof(object); t = t.BaseType)
            if (!t.ContainsGenericParameters) yield return t;
    }

    public void Dispose()
    {
        Engine.Reset(SaveFolder);
        try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
    }
}
