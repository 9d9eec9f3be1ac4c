using System;
using System.IO;
using System.Linq;
using BaboonAPI.Hooks.Initializer;
using LanbeDex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanbeDex.Tests;

/// <summary>
/// Plays the host's part once for the whole run: BepInEx adds the plug-in, a frame passes and a
/// note is played before the game has started, then BaboonAPI says that it has.
/// </summary>
public sealed class Host
{
    public readonly bool NoteSoundPlayedBeforeGameStarted;

    public Host()
    {
        var bepInEx = new GameObject("BepInEx_Manager");
        bepInEx.AddComponent<AlltPlugin>();
        bepInEx.SendMessage("Update");

        var controller = Song();
        controller.gameObject.SendMessage("playNote");
        NoteSoundPlayedBeforeGameStarted = controller.currentnotesound.isPlaying;

        GameInitializationEvent.GameStarted();
    }

    public static string Logged(Action action)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// Makes a song scene active: 15 note lines 10 apart from y = 100 down, and 15 trombone clips,
    /// those named left without samples.
    /// </summary>
    public static GameController Song(params int[] emptyClips)
    {
        var scene = SceneManager.CreateScene("gameplay");
        var game = new GameObject("GameController", typeof(GameController), typeof(AudioSource), typeof(AudioClipsTromb));
        var controller = game.GetComponent<GameController>();
        controller.notelinepos = Enumerable.Range(0, 15).Select(line => 100f - 10f * line).ToArray();
        controller.pointer = new GameObject("Pointer");
        controller.currentnotesound = game.GetComponent<AudioSource>();
        controller.trombclips = game.GetComponent<AudioClipsTromb>();
        controller.trombclips.tclips = Enumerable.Range(0, 15).Select(clipIndex =>
        {
            var clip = AudioClip.Create($"tromb{clipIndex}", 10, 1, 44100, false);
            if (!emptyClips.Contains(clipIndex))
            {
                clip.SetData(new float[10], 0);
            }
            return clip;
        }).ToArray();
        SceneManager.MoveGameObjectToScene(game, scene);
        SceneManager.SetActiveScene(scene);
        return controller;
    }

    /// <summary>
    /// Makes a scene active whose root object holds the given path of child objects.
    /// </summary>
    public static Scene Screen(string sceneName, string rootName, string path)
    {
        var scene = SceneManager.CreateScene(sceneName);
        var root = new GameObject(rootName, typeof(RectTransform));
        var parent = root.transform;
        foreach (var childName in path.Split('/'))
        {
            var child = new GameObject(childName, typeof(RectTransform)).transform;
            child.SetParent(parent, false);
            parent = child;
        }
        SceneManager.MoveGameObjectToScene(root, scene);
        SceneManager.SetActiveScene(scene);
        return scene;
    }

    /// <summary>
    /// Moves the pointer 3 below the note line, nearer it than the next line, and plays a note.
    /// </summary>
    public static void PlayNote(GameController controller, int line)
    {
        controller.pointer.transform.localPosition = new Vector3(0f, controller.notelinepos[line] - 3f, 0f);
        controller.gameObject.SendMessage("playNote");
    }
}
