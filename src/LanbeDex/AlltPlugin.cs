/*
 * BepInEx plugin entry point that sets up the low-latency trombone player. Awake records the
 * singleton and registers TryInitialize with BaboonAPI's game-initialization event. That method
 * starts native logging, applies the GameController patches, subscribes both scene-change handlers
 * and then loads the player. Until then Update skips ticking and the Player accessor throws. On
 * entering the home scene, a button is added to the timing settings panel to open the native
 * config window.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using BaboonAPI.Hooks.Initializer;
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace LanbeDex;

[BepInPlugin("oblelia.low_latency_tromboning", "Gallanex's Low Latency Tromboning", "0.1.3.0")]
[BepInDependency("ch.offbeatwit.baboonapi.plugin")]
public class AlltPlugin : BaseUnityPlugin
{
    private static AlltPlugin _instance;
    /// <summary>
    /// Harmony instance id matches the plugin GUID; it only patches GameControllerPatch.
    /// </summary>
    private readonly Harmony _harmony = new("oblelia.low_latency_tromboning");

    private AlltPlayer _player;

    /// <summary>
    /// Throws rather than returning null so that use before Awake fails loudly.
    /// </summary>
    internal static AlltPlugin Instance =>
        _instance ?? throw new NullReferenceException("Instance not initialized - accessing too early?");

    /// <summary>
    /// Exposes the base plugin logger at internal visibility for the other classes.
    /// </summary>
    internal new ManualLogSource Logger => base.Logger;

    internal AlltPlayer Player =>
        _player ?? throw new NullReferenceException("Player not initialized - accessing too early?");

    private void Awake()
    {
        _instance = this;

        GameInitializationEvent.Register(Info, TryInitialize);
    }

    private void TryInitialize()
    {
        allt_init_logging();
        _harmony.CreateClassProcessor(typeof(GameControllerPatch)).Patch();

        // The patch handler is subscribed first, so on each scene change playback stops and the
        // clip flag resets before this plugin's own handler runs.
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += GameControllerPatch.OnSceneChanged;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnSceneChanged;

        // Loaded last; the scene handlers and Update all rely on it, while Update tolerates null.
        _player = AlltPlayer.Load();
    }

    private void Update()
    {
        // Update runs from Awake onward, so the player may not exist yet.
        _player?.Tick();
    }

    private void OnSceneChanged(UnityEngine.SceneManagement.Scene oldScene, UnityEngine.SceneManagement.Scene newScene)
    {
        if (newScene.name == "home")
        {
            // A missing canvas or panel logs an error and abandons adding the button for this
            // visit.
            var mainCanvas = newScene.GetRootGameObjects().FirstOrDefault(go => go.name == "MainCanvas");
            if (mainCanvas == null)
            {
                Logger.LogError("Failed to find main canvas");
                return;
            }
            var timingSettings = mainCanvas.transform.Find("SettingsPanel/Settings/TIMING");
            if (timingSettings == null)
            {
                Logger.LogError("Failed to find timing panel to add settings button to");
                return;
            }

            // Including RectTransform among the components makes the transform cast succeed.
            var buttonRectTransform =
                new GameObject(
                    "AlltSettingsButton",
                    typeof(RectTransform),
                    typeof(Button),
                    typeof(Image)
                ).transform as RectTransform;
            var button = buttonRectTransform!.GetComponent<Button>();
            var buttonImage = buttonRectTransform.GetComponent<Image>();

            // Passing false keeps the local layout values below relative to the panel.
            buttonRectTransform.SetParent(timingSettings.transform, false);
            // Both anchors sit at the panel's bottom-right corner, so the offsets give a rect from
            // 208 to 25 units left of it and 8 to 42 above it: 183 wide and 34 tall.
            buttonRectTransform.anchorMin = new Vector2(1.0f, 0.0f);
            buttonRectTransform.anchorMax = new Vector2(1.0f, 0.0f);
            buttonRectTransform.offsetMin = new Vector2(-208.0f, 8.0f);
            buttonRectTransform.offsetMax = new Vector2(-25.0f, 42.0f);

            // Lets the button's colour transitions tint this image.
            button.targetGraphic = buttonImage;

            buttonImage.color = new Color(0.914f, 0.212f, 0.337f, 1.0f);
            button.onClick.AddListener(LaunchAlltConfigUi);

            var textRectTransform =
                new GameObject(
                    "AlltSettingsButtonText",
                    typeof(RectTransform),
                    typeof(TextMeshProUGUI)
                ).transform as RectTransform;

            textRectTransform!.SetParent(buttonRectTransform, false);
            // Centred on the button with the default size; wrapping is turned off so the label
            // stays on one line.
            textRectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            textRectTransform.anchorMax = new Vector2(0.5f, 0.5f);

            var text = textRectTransform.GetComponent<TextMeshProUGUI>();

            text.text = "ALLT Settings";
            text.color = Color.white;
            text.enableWordWrapping = false;
            text.alignment = TextAlignmentOptions.Center;
            text.fontSize = 24f;
        }
    }

    /// <summary>
    /// The game window is minimised before the native config window opens, and restored on this
    /// main thread once that window is closed, when OpenConfigUi returns.
    /// </summary>
    private void LaunchAlltConfigUi()
    {
        Window.Minimize();
        Player.OpenConfigUi();
        Window.Restore();
    }

    /// <summary>
    /// Called once, in TryInitialize, before the player is loaded.
    /// </summary>
    [DllImport("allt_playback.dll")]
    private static extern void allt_init_logging();
}
