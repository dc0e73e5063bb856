// Starts each test fresh in the example's scenes, with an empty persistent-data folder, and keeps what the game prints.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    static readonly string Folder = Directory.CreateTempSubdirectory("platformer-tests").FullName;
    readonly StringWriter output = new StringWriter();

    static GameTest()
    {
        Application.persistentDataPath = Folder;
        Scenes.Register();
    }

    protected GameTest()
    {
        foreach (var file in Directory.GetFiles(Folder)) File.Delete(file);
        Scenes.Mixer = new AudioMixer();
        Console.SetOut(output);
    }

    protected string Output => output.ToString();
    protected static string Save => File.ReadAllText(Path.Combine(Folder, "playerdata.dat")).Trim('\uFEFF');
    protected static void WriteSave(string json) => File.WriteAllText(Path.Combine(Folder, "playerdata.dat"), json);

    protected static void Start(string scene, params string[] commands)
    {
        Engine.Start(scene);
        Play(commands);
    }

    protected static void Play(params string[] commands)
    {
        foreach (var command in commands) Commands.Run(command);
    }

    protected string[] Lines(string start) => Output.Split('\n').Select(line => line.TrimEnd()).Where(line => line.StartsWith(start)).ToArray();
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
}
