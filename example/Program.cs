/*
 * Acts out one run of the game by hand: BepInEx adds the plug-in, the game starts, the home
 * screen's settings button is clicked, then a song scene gets two notes and is left. The stubs
 * have no frame loop, so SendMessage stands in for Start, Update and the game's note methods, and
 * SetActiveScene stands in for loading a scene. The steps have to stay in this order, because the
 * plug-in's patches act only after GameStarted.
 */
using System;
using System.Linq;
using BaboonAPI.Hooks.Initializer;
using LanbeDex;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// 1. BepInEx loads the plug-in, and a frame passes.
var bepInEx = new GameObject("BepInEx_Manager");
bepInEx.AddComponent<AlltPlugin>();
bepInEx.SendMessage("Update");

// 2. The game has started.
GameInitializationEvent.GameStarted();

// 3. The home screen, with the settings panel the button goes on.
var home = SceneManager.CreateScene("home");
var mainCanvas = new GameObject("MainCanvas", typeof(RectTransform));
var panel = mainCanvas.transform;
foreach (var name in new[] { "SettingsPanel", "Settings", "TIMING" })
{
    var child = new GameObject(name, typeof(RectTransform)).transform;
    child.SetParent(panel, false);
    panel = child;
}
SceneManager.MoveGameObjectToScene(mainCanvas, home);
SceneManager.SetActiveScene(home);

// Find gives null if the plug-in added no button when the home scene became active, and the next
// line would then throw.
var button = panel.Find("AlltSettingsButton");
Console.WriteLine($"host: button {button.gameObject.name} \"{button.Find("AlltSettingsButtonText").GetComponent<TextMeshProUGUI>().text}\", clicked");
button.GetComponent<Button>().onClick.Invoke();
bepInEx.SendMessage("Update");

// 4. A song: 15 note lines and 15 trombone clips, clip 7 left without samples.
var gameplay = SceneManager.CreateScene("gameplay");
var game = new GameObject("GameController", typeof(GameController), typeof(AudioSource), typeof(AudioClipsTromb));
var controller = game.GetComponent<GameController>();
controller.notelinepos = Enumerable.Range(0, 15).Select(line => 180f - 25f * line).ToArray();
controller.pointer = new GameObject("Pointer");
controller.currentnotesound = game.GetComponent<AudioSource>();
controller.trombclips = game.GetComponent<AudioClipsTromb>();
controller.trombclips.tclips = Enumerable.Range(0, 15).Select(clipIndex =>
{
    // Each clip is a tenth of a second, 4410 mono samples at 44100 Hz, and clip i is a sine at 110
    // + 20i Hz, from 110 Hz for clip 0 up to 390 Hz for clip 14.
    var clip = AudioClip.Create($"tromb{clipIndex}", 4410, 1, 44100, false);
    if (clipIndex != 7)
    {
        clip.SetData(Enumerable.Range(0, 4410).Select(n => (float)Math.Sin(2 * Math.PI * (110 + 20 * clipIndex) * n / 44100)).ToArray(), 0);
    }
    return clip;
}).ToArray();
SceneManager.MoveGameObjectToScene(game, gameplay);
SceneManager.MoveGameObjectToScene(controller.pointer, gameplay);
SceneManager.SetActiveScene(gameplay);
game.SendMessage("Start");
game.SendMessage("Update");
game.SendMessage("Update");

foreach (var (line, pitch) in new[] { (3, 1.25f), (10, 0.8f) })
{
    Console.WriteLine($"host: note on line {line}");
    controller.pointer.transform.localPosition = new Vector3(0f, controller.notelinepos[line] - 4f, 0f);
    game.SendMessage("playNote");
    controller.currentnotesound.pitch = pitch;
    game.SendMessage("Update");
    if (line == 3)
    {
        game.SendMessage("stopNote");
    }
    else
    {
        controller.noteplaying = false;
        game.SendMessage("Update");
    }
}

// 5. The song is left.
SceneManager.SetActiveScene(SceneManager.CreateScene("levelselect"));
