/*
 * Harmony postfixes on GameController route the game's trombone notes through the native player.
 * Start begins playback. playNote picks the clip for the nearest note line, pushes clip, pitch and
 * play, and silences the game's own sound. stopNote pushes a stop. Update sends every clip's
 * samples once per scene, then each frame pushes the current pitch and, while no note plays, a
 * fade-out. The static loaded flag is shared with OnSceneChanged, which clears it so clips are
 * re-sent after each scene change.
 */
using HarmonyLib;
using UnityEngine;

namespace LanbeDex;

public class GameControllerPatch
{
    /// <summary>
    /// Static, so it is shared by every GameController until a scene change resets it.
    /// </summary>
    private static bool hasLoadedTromboneClips;

    [HarmonyPatch(typeof(GameController), "Start")]
    [HarmonyPostfix]
    private static void Start_Post(GameController __instance)
    {
        AlltPlugin.Instance.Player.StartPlayback();
    }

    [HarmonyPatch(typeof(GameController), "playNote")]
    [HarmonyPostfix]
    private static void PlayNote_Post(GameController __instance)
    {
        var closestClipIndex = 0;
        // A large start value means the first line checked always wins unless it is 9999 or more
        // units away.
        var closestDistance = 9999f;

        // Assumes note lines at indices 0 to 14.
        for (var i = 0; i < 15; i++)
        {
            var distance = Mathf.Abs(__instance.notelinepos[i] - __instance.pointer.transform.localPosition.y);

            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestClipIndex = i;
            }
        }

        closestClipIndex = Mathf.Abs(closestClipIndex - 14);

        var player = AlltPlugin.Instance.Player;

        player.PushSetClipToPlay((nuint)closestClipIndex);

        player.PushSetPitchMultiplier(__instance.currentnotesound.pitch);

        player.PushPlay();

        // Prevent original code from playing folded trombone sound effect
        __instance.currentnotesound.Stop();
    }

    [HarmonyPatch(typeof(GameController), "stopNote")]
    [HarmonyPostfix]
    private static void StopNote_Post()
    {
        AlltPlugin.Instance.Player.PushStop();
    }

    [HarmonyPatch(typeof(GameController), "Update")]
    [HarmonyPostfix]
    private static void Update_Post(GameController __instance)
    {
        var player = AlltPlugin.Instance.Player;

        // Runs on the first Update in which the game's clip set exists.
        if (!hasLoadedTromboneClips && __instance.trombclips != null)
        {
            AlltPlugin.Instance.Logger.LogInfo("Sending trombone clip samples to ALLT Playback");

            player.PushSetNumTromboneClips((nuint)__instance.trombclips.tclips.Length);

            for (var i = 0; i < __instance.trombclips.tclips.Length; i++)
            {
                var clip = __instance.trombclips.tclips[i];
                // AudioClip.samples counts per channel and GetData fills interleaved frames, e.g.
                // 44100 samples in stereo need 88200 floats.
                var clipSampleBuffer = new float[clip.samples * clip.channels];

                var success = clip.GetData(clipSampleBuffer, 0);
                if (!success)
                {
                    AlltPlugin.Instance.Logger.LogError($"Failed to get trombone clip {i} samples");
                    // A failed clip is skipped and never retried, since the flag is still set
                    // after the loop.
                    continue;
                }

                AlltPlugin.Instance.Logger.LogInfo($"Sending trombone clip {i} samples to ALLT Playback");

                player.PushSetTromboneClipSamples((nuint)i, clipSampleBuffer, (nuint)clip.channels);

                AlltPlugin.Instance.Logger.LogInfo($"Sent trombone clip {i} samples to ALLT Playback");
            }

            hasLoadedTromboneClips = true;
        }

        if (__instance.currentnotesound != null)
        {
            // Update pitch multiplier based on current note sound of GameController
            player.PushSetPitchMultiplier(__instance.currentnotesound.pitch);
        }

        // Pushed on every frame without a note, not just once when the note ends.
        if (!__instance.noteplaying)
        {
            // Start fading out override if note has finished playing
            player.PushFadeOut();
        }
    }

    internal static void OnSceneChanged(UnityEngine.SceneManagement.Scene oldScene, UnityEngine.SceneManagement.Scene newScene)
    {
        // Runs on every scene change, not only when leaving gameplay.
        AlltPlugin.Instance.Player.StopPlayback();
        hasLoadedTromboneClips = false;
    }
}
