/*
 * Checks the plug-in through the stub engine, mostly by reading what it writes to Console.Out. All
 * the tests share one Host, which is built before the first test: it adds the plug-in, plays a
 * note and then starts the game. The tests run one at a time, since they share the static active
 * scene and Console.Out. Many of them treat an expected error as proof that a push was tried,
 * because a scene that got no Start has no playback.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine.SceneManagement;
using Xunit;
using static LanbeDex.Tests.Host;

namespace LanbeDex.Tests;

public class AlltPluginTests : IClassFixture<Host>
{
    private const string Timing = "SettingsPanel/Settings/TIMING";
    private const string Button = Timing + "/AlltSettingsButton";

    private readonly Host _host;

    public AlltPluginTests(Host host)
    {
        _host = host;
    }

    [Fact]
    public void GameStartPatchesGameControllerAndLoadsThePlayer()
    {
        // The fixture's note, played before GameStarted, started the game's sound; after
        // GameStarted, the patched playNote leaves the sound stopped.
        Assert.True(_host.NoteSoundPlayedBeforeGameStarted);

        var controller = Song();
        PlayNote(controller, 0);

        Assert.False(controller.currentnotesound.isPlaying);
    }

    [Fact]
    public void OnlyTheHomeScreenGetsTheSettingsButtonUnderTiming()
    {
        var button = Screen("home", "MainCanvas", Timing).GetRootGameObjects()[0].transform.Find(Button);
        Assert.Equal("ALLT Settings", button.Find("AlltSettingsButtonText").GetComponent<TextMeshProUGUI>().text);

        Scene noTiming = null;
        Assert.Contains("[Error:Gallanex's Low Latency Tromboning] Failed to find timing panel to add settings button to",
            Logged(() => noTiming = Screen("home", "MainCanvas", "SettingsPanel/Settings")));
        // The only root here is the moved MainCanvas, since its children were made while the
        // previous scene was active, so any object the plug-in made would show up as an extra
        // root.
        Assert.Equal(new[] { "MainCanvas" }, noTiming.GetRootGameObjects().Select(go => go.name));

        Assert.Contains("Failed to find main canvas", Logged(() => Screen("home", "Canvas", Timing)));

        Assert.Null(Screen("levelselect", "MainCanvas", Timing).GetRootGameObjects()[0].transform.Find(Button));
    }

    [Fact]
    public void ClickingTheButtonOpensTheSettingsWindowBetweenMinimiseAndRestore()
    {
        var button = Screen("home", "MainCanvas", Timing).GetRootGameObjects()[0].transform.Find(Button);

        var log = Logged(button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke);

        // In the regex, .* stops at line ends, so the Restore message has to be on the line right
        // after the Minimize one.
        Assert.Matches(@"Window\.Minimize\(\) not supported.*\n.*Window\.Restore\(\) not supported", log);
        Assert.DoesNotContain("Failed to open config UI", log);
    }

    [Fact]
    public void SongStartStartsPlayback()
    {
        var controller = Song();
        // Without Start and a frame, this scene has no playback, so the note's play push fails.
        Assert.Contains("Error pushing play event", Logged(() => PlayNote(controller, 0)));

        var log = Logged(() =>
        {
            controller.gameObject.SendMessage("Start");
            controller.gameObject.SendMessage("Update");
            PlayNote(controller, 0);
        });

        Assert.DoesNotContain("[Error", log);
    }

    [Fact]
    public void ClipsAreSentOncePerSceneSkippingThoseWithoutSamples()
    {
        var controller = Song(7);
        controller.gameObject.SendMessage("Start");

        var log = Logged(() => controller.gameObject.SendMessage("Update"));

        // Exactly one error is expected, the one for the empty clip 7; Trim drops a trailing
        // carriage return that . can still match.
        Assert.Equal(new[] { "Failed to get trombone clip 7 samples" },
            Regex.Matches(log, @"\[Error:[^\]]*\] (.*)").Cast<Match>().Select(m => m.Groups[1].Value.Trim()));
        Assert.DoesNotContain("Sending trombone clip 7 samples", log);
        Assert.Contains("Sent trombone clip 14 samples to ALLT Playback", log);
        Assert.DoesNotContain("Sending", Logged(() => controller.gameObject.SendMessage("Update")));
    }

    [Fact]
    public void NotePlaysTheClipItsNearestLineGivesAndStopsTheGameSound()
    {
        var controller = Song(Enumerable.Range(0, 15).Where(clip => clip != 11).ToArray());
        controller.gameObject.SendMessage("Start");
        controller.gameObject.SendMessage("Update");

        Assert.DoesNotContain("[Error", Logged(() => PlayNote(controller, 3)));
        Assert.False(controller.currentnotesound.isPlaying);
        Assert.Contains("Error pushing play event", Logged(() => PlayNote(controller, 4)));
    }

    [Fact]
    public void EachFramePushesThePitchAndFadesOutOnlyWhileNoNotePlays()
    {
        var controller = Song();
        // With no clips and no Start, every push this frame fails and so shows up in the log.
        controller.trombclips = null;
        controller.noteplaying = true;

        var playing = Logged(() => controller.gameObject.SendMessage("Update"));
        Assert.Contains("Error pushing set pitch multiplier event", playing);
        Assert.DoesNotContain("Error pushing fade out event", playing);
        Assert.DoesNotContain("Sending trombone clip samples", playing);

        controller.noteplaying = false;
        controller.currentnotesound = null;

        var silent = Logged(() => controller.gameObject.SendMessage("Update"));
        Assert.Contains("Error pushing fade out event", silent);
        // With no note playing, the frame has to fade out and push no pitch, and any line that
        // mentions pitch fails the check.
        Assert.DoesNotContain("pitch", silent);
    }

    [Fact]
    public void LeavingTheSongStopsPlaybackAndTheNextSongSendsItsClips()
    {
        var controller = Song();
        controller.gameObject.SendMessage("Start");
        controller.gameObject.SendMessage("Update");

        SceneManager.SetActiveScene(SceneManager.CreateScene("levelselect"));
        // The old controller's note fails once the song is left, which shows that playback stopped
        // with the scene change.
        Assert.Contains("Error pushing play event", Logged(() => PlayNote(controller, 0)));

        var next = Song();
        next.gameObject.SendMessage("Start");
        // The next song sends its clips again, because clips go out once per scene rather than
        // once per run.
        Assert.Contains("Sending trombone clip samples", Logged(() => next.gameObject.SendMessage("Update")));
    }
}
