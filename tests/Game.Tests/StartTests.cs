/*
 * Start-up tests that drive the game through the Pad helper, stepping frames and reading game
 * fields by name, from the loading title through claiming a controller to entering the hub.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsLoadsAndDrawsTheTitle()
        {
            using var pad = new Pad();
            // Waits for loading to reach 3, then runs five more frames. At that point no player is
            // claimed yet and pulse_A has moved off 0.6.
            pad.Until(() => pad.Get<int>("loading") == 3);
            pad.Frames(5);
            Assert.False(pad.Get<bool>("thePlayer"));
            Assert.NotEqual(0.6f, pad.Get<float>("pulse_A"));
        }

        [Fact]
        public void PadAClaimsTheGameAndShowsTheMainMenu()
        {
            using var pad = new Pad();
            pad.ToMainMenu();
            Assert.True(pad.Get<bool>("thePlayer"));
            Assert.NotNull(pad.Get<object>("myGamer"));
            Assert.NotNull(pad.Get<object>("Remember_Device"));
            Assert.Equal(new[] { "Enter Space Station", "Quit", "Help", "Credits" }, pad.Buttons());
        }

        [Fact]
        public void EnterSpaceStationPutsThePlayerInTheHub()
        {
            using var pad = new Pad();
            pad.ToHub();
            Assert.False(pad.Get<bool>("inmenu"));
            Assert.Equal(0, pad.Get<int>("current_level"));
        }
    }
}
