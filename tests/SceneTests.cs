using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scene, with empty PlayerPrefs, for each test, and runs the start's commands.</summary>
public abstract class SceneTests
{
    protected const string Clockwise33 = "mouse down 540 576|mouse move 422 638|mouse up 422 638";
    protected const string NewRun = "call GameState GameState.NewGame|call GameState GameState.StartGame";

    protected readonly string prefs = Path.GetTempFileName();

    protected SceneTests()
    {
        PlayerPrefs.path = prefs;
        UnityEngine.Random.InitState(1);
        Scene.Build();
    }

    protected static GameState State => GameState.GetInstance();

    /// Runs commands, each a line or several joined by '|', and returns what they printed.
    protected static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string line in string.Join("|", commands).Split('|'))
            {
                Program.Execute(line);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);

    protected static float Yaw(string name) => Find(name).transform.rotation.eulerAngles.y;
}
