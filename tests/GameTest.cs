using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the engine stand-in's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test. Each test gets a new instance, so each test has its own log and its own
/// check for logged exceptions.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        // Everything written to the console goes to log, which Logged and Dispose read.
        Console.SetOut(log);
    }

    // a script's exception is logged, as Unity does, and fails the test
    public void Dispose() => Assert.DoesNotContain("Exception", log.ToString());

    // a fresh engine and empty prefs, the prefs the test gives, then the scene as the example builds it
    protected void Open(int scene, params (string key, int value)[] prefs)
    {
        Program.Start(scene);
        // A test that wants another language sets it after Open and before its first wait.
        Application.systemLanguage = SystemLanguage.English;
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetInt(key, value);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Do(command);
    }

    protected static GameObject Find(string name) => Program.Find(name);
    protected static T Get<T>(string name) => Program.Find(name).GetComponent<T>();
    protected static bool Shown(string name) => Program.Find(name).activeInHierarchy;
    /// <summary>
    /// Searches Engine.Objects by name, so a test can tell that an object is gone without calling
    /// Find on it.
    /// </summary>
    protected static bool Exists(string name) => Engine.Objects.Any(o => o.name == name);
    /// <summary>
    /// Matches whole lines only. TrimEnd drops a trailing '\r' or spaces, and a longer line holding
    /// the same words does not count.
    /// </summary>
    protected int Logged(string line) => log.ToString().Split('\n').Count(l => l.TrimEnd() == line);
}
