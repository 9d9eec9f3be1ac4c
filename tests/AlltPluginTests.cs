using Xunit;
using static LanbeDex.Tests.Host;

namespace LanbeDex.Tests;

public class AlltPluginTests : IClassFixture<Host>
{
    private readonly Host _host;

    public AlltPluginTests(Host host)
    {
        _host = host;
    }

    [Fact]
    public void GameStartPatchesGameControllerAndLoadsThePlayer()
    {
        Assert.True(_host.NoteSoundPlayedBeforeGameStarted);

        var controller = Song();
        var log = Logged(() =>
        {
            controller.gameObject.SendMessage("Start");
            controller.gameObject.SendMessage("Update");
            PlayNote(controller, 0);
        });

        Assert.False(controller.currentnotesound.isPlaying);
        Assert.DoesNotContain("[Error", log);
    }
}
