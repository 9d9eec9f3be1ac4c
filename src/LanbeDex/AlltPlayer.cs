/*
 * Holds a native player handle from allt_playback.dll and forwards each call to a native export,
 * passing the handle first. The handle comes either from a plain native constructor or from
 * loading with the BepInEx config folder. The plugin calls Tick once per frame, and game patches
 * call the Start, Stop and Push methods. Most native calls return a bool; on false the wrapper
 * logs an error through the plugin's logger and does not throw. Dispose or, failing that, the
 * finalizer drops the handle.
 */
using System;
using System.Runtime.InteropServices;
using BepInEx;
using UnityEngine;

namespace LanbeDex;

/// <summary>
/// Wraps allt_playback logic to play audio directly.
/// </summary>
internal class AlltPlayer : IDisposable
{
    /// <summary>
    /// Set once at construction and never changed; every extern below receives it as its player
    /// argument.
    /// </summary>
    private readonly nint _inner;

    /// <summary>
    /// Builds a player through allt_player_new without any config directory, unlike Load.
    /// </summary>
    internal AlltPlayer()
    {
        _inner = allt_player_new();
    }

    private AlltPlayer(string configDir)
    {
        // Both bindings target the same allt_player_load export; on Windows the path is marshalled
        // as UTF-16 (wchar), elsewhere as an ANSI char string.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            _inner = allt_player_load_wchar(configDir);
        }
        else
        {
            _inner = allt_player_load_char(configDir);
        }
    }

    /// <summary>
    /// Uses the BepInEx config folder as the directory the native side loads from.
    /// </summary>
    internal static AlltPlayer Load()
    {
        return new AlltPlayer(Paths.ConfigPath);
    }

    /// <summary>
    /// Runs only if Dispose was never called, because Dispose suppresses finalization.
    /// </summary>
    ~AlltPlayer()
    {
        ReleaseUnmanagedResources();
    }

    private void ReleaseUnmanagedResources()
    {
        allt_player_drop(_inner);
    }

    public void Dispose()
    {
        ReleaseUnmanagedResources();
        // Stops the finalizer from dropping the handle again after it was released here.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Driven from the plugin's Update every frame; the native return value is ignored.
    /// </summary>
    internal void Tick()
    {
        allt_player_tick(_inner);
    }

    internal void StartPlayback()
    {
        if (!allt_player_start_playback(_inner))
        {
            AlltPlugin.Instance.Logger.LogError("Failed to start playback");
        }
    }

    internal void StopPlayback()
    {
        // The native stop call returns nothing, so there is no failure to log.
        allt_player_stop_playback(_inner);
    }

    internal void PushPlay()
    {
        if (!allt_player_push_play(_inner))
        {
            AlltPlugin.Instance.Logger.LogError("Error pushing play event");
        }
    }

    internal void PushStop()
    {
        if (!allt_player_push_stop(_inner))
        {
            AlltPlugin.Instance.Logger.LogError("Error pushing stop event");
        }
    }

    internal void PushSetPitchMultiplier(float multiplier)
    {
        if (!allt_player_push_set_pitch_multiplier(_inner, multiplier))
        {
            AlltPlugin.Instance.Logger.LogError("Error pushing set pitch multiplier event");
        }
    }

    internal void PushFadeOut()
    {
        if (!allt_player_push_fade_out(_inner))
        {
            AlltPlugin.Instance.Logger.LogError("Error pushing fade out event");
        }
    }

    /// <summary>
    /// Callers send the clip count before any per-clip samples.
    /// </summary>
    internal void PushSetNumTromboneClips(nuint num)
    {
        if (!allt_player_push_set_num_trombone_clips(_inner, num))
        {
            AlltPlugin.Instance.Logger.LogError("Error pushing set num trombone clips event");
        }
    }

    /// <summary>
    /// Samples arrive interleaved; their length is the total float count across all channels, and
    /// channels is passed separately.
    /// </summary>
    internal unsafe void PushSetTromboneClipSamples(nuint index, float[] samples, nuint channels)
    {
        // Pinning keeps the GC from moving the array during the native call; the pointer is valid
        // only inside this block, and an empty array yields a null pointer.
        fixed (float* samplesPtr = samples)
        {
            if (!allt_player_push_set_trombone_clip_samples(_inner, index, (nint)samplesPtr, (nuint)samples.Length,
                    channels))
            {
                AlltPlugin.Instance.Logger.LogError("Error pushing set trombone clip samples event");
            }
        }
    }

    internal void PushSetClipToPlay(nuint index)
    {
        if (!allt_player_push_set_clip_to_play(_inner, index))
        {
            AlltPlugin.Instance.Logger.LogError("Error pushing set clip to play event");
        }
    }

    internal void OpenConfigUi()
    {
        if (!allt_player_open_config_ui(_inner))
        {
            AlltPlugin.Instance.Logger.LogError("Failed to open config UI");
        }
    }

    /// <summary>
    /// Every import uses the default name binding, and a bool return is marshalled as a 4-byte
    /// Win32 BOOL.
    /// </summary>
    [DllImport("allt_playback.dll")]
    private static extern nint allt_player_new();

    [DllImport("allt_playback.dll", EntryPoint = "allt_player_load", CharSet = CharSet.Ansi)]
    private static extern nint allt_player_load_char(string configDir);

    [DllImport("allt_playback.dll", EntryPoint = "allt_player_load", CharSet = CharSet.Unicode)]
    private static extern nint allt_player_load_wchar(string configDir);

    [DllImport("allt_playback.dll")]
    private static extern nint allt_player_tick(nint player);

    [DllImport("allt_playback.dll")]
    private static extern bool allt_player_start_playback(nint player);

    [DllImport("allt_playback.dll")]
    private static extern void allt_player_stop_playback(nint player);

    [DllImport("allt_playback.dll")]
    private static extern void allt_player_drop(nint player);

    [DllImport("allt_playback.dll")]
    private static extern bool allt_player_push_play(nint player);

    [DllImport("allt_playback.dll")]
    private static extern bool allt_player_push_stop(nint player);

    [DllImport("allt_playback.dll")]
    private static extern bool allt_player_push_set_pitch_multiplier(nint player, float multiplier);

    [DllImport("allt_playback.dll")]
    private static extern bool allt_player_push_fade_out(nint player);

    [DllImport("allt_playback.dll")]
    private static extern bool allt_player_push_set_num_trombone_clips(nint player, nuint num);

    [DllImport("allt_playback.dll")]
    private static extern bool allt_player_push_set_trombone_clip_samples(nint player, nuint index,
        nint samples, nuint numSamples, nuint channels);

    [DllImport("allt_playback.dll")]
    private static extern bool allt_player_push_set_clip_to_play(nint player, nuint index);

    [DllImport("allt_playback.dll")]
    private static extern bool allt_player_open_config_ui(nint player);
}
