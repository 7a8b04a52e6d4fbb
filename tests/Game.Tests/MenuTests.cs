/*
 * Walks the title menus and the hub's mission kiosk with a fresh Pad in each test, steering the
 * cursor and pressing the virtual pad. It then checks the game's button texts and fields such as
 * missionselect, planetpick and current_level. Each Pad is disposed by its using, which waits for
 * loading to finish before the game is released.
 */
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void HelpTopicsAndCreditsOpenAndLeave()
        {
            using var pad = new Pad();
            pad.ToMainMenu();
            pad.Choose("Help");
            // Each topic page has one labelled button, its own leave button, and leaving it shows
            // the help list again, whose first button is Leave Help.
            foreach (string topic in new[] { "Controls", "Prestige", "Salvaging", "Upgrading", "Questing", "Item Colors", "Patrol/Defend", "Modifiers", "Legendaries", "Runes" })
            {
                pad.Choose(topic);
                Assert.Equal(new[] { "Leave " + topic }, pad.Buttons());
                pad.Choose("Leave " + topic);
                Assert.Equal("Leave Help", pad.Buttons()[0]);
            }
            pad.Choose("Leave Help");
            pad.Choose("Credits");
            Assert.Equal(new[] { "Leave Credits" }, pad.Buttons());
            pad.Choose("Leave Credits");
            Assert.Equal("Enter Space Station", pad.Buttons()[0]);
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            using var pad = new Pad();
            bool exiting = false;
            pad.Game.Exiting += (s, e) => exiting = true;
            pad.ToMainMenu();
            pad.Choose("Quit");
            // A few more frames let the game act on Quit before the flag is read.
            pad.Frames(3);
            Assert.True(exiting);
        }

        [Fact]
        public void MissionKioskChangesPlanetsStartsUnlockedAndRefusesLocked()
        {
            using var pad = new Pad();
            pad.ToHub();
            pad.WalkTo(350);
            pad.Press(Pad.A);
            Assert.True(pad.Get<bool>("missionselect"));
            pad.PointAt(675, 230);
            pad.Press(Pad.A);
            Assert.Equal(1, pad.Get<int>("planetpick"));
            pad.PointAt(125, 230);
            pad.Press(Pad.A);
            Assert.Equal(0, pad.Get<int>("planetpick"));

            // Mission 5 counts as locked on a new save, so A on it leaves the kiosk open and
            // current_level at 0, the hub.
            var second = pad.MissionPos(5);
            pad.PointAt(second.X, second.Y);
            pad.Press(Pad.A);
            Assert.True(pad.Get<bool>("missionselect"));
            Assert.Equal(0, pad.Get<int>("current_level"));

            pad.Press(Pad.B);
            Assert.False(pad.Get<bool>("missionselect"));
            // The body still stands at the kiosk, so A opens it again.
            pad.Press(Pad.A);
            var first = pad.MissionPos(1);
            pad.PointAt(first.X, first.Y);
            pad.Press(Pad.A);
            Assert.False(pad.Get<bool>("missionselect"));
            Assert.Equal(1, pad.Get<int>("current_level"));
        }
    }
}
