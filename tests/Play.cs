using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example as a player would and drives it with its typed commands.</summary>
public abstract class Play
{
    readonly StringWriter printed = new();

    protected void Start(bool firstStart = true)
    {
        if (firstStart) PlayerPrefs.DeleteAll();
        Console.SetOut(printed);
        Host.Start();
    }

    protected void Do(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
    }

    protected static GameObject Find(string name) => Host.Find(name);

    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    protected static bool Shown(string name) => Host.Find(name).activeInHierarchy;

    protected string Printed => printed.ToString();
}
