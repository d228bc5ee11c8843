using System;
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

    protected GameTest()
    {
        ResetStatics();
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
        Engine.Reset(SaveFolder);
        Program.RegisterScenes();
        Boot();
    }

    protected static T Find<T>(int index = 0) where T : Component => (T)Engine.Nth(typeof(T), index);

    static void ResetStatics()
    {
        var assemblies = new[] { typeof(Program).Assembly, typeof(SplashController).Assembly, typeof(Engine).Assembly };
        var types = assemblies.SelectMany(a => a.GetTypes())
            .Where(t => !t.IsGenericTypeDefinition && !t.IsDefined(typeof(CompilerGeneratedAttribute)) && !t.Name.Contains('<'))
            .SelectMany(t => Bases(t)).Distinct()
            .Where(t => t.Namespace == null || !(t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("DG.")) );
        foreach (var t in types)
        {
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            t.TypeInitializer?.Invoke(null, null);
        }
    }

    static System.Collections.Generic.IEnumerable<Type> Bases(Type t)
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
