using System;
using System.Linq;
using LootorDie2;
using Microsoft.Xna.Framework;
using Xunit;

namespace Game.Tests
{
    public class MissionTests
    {
        /// <summary>Rolls the lowest value every time, so every "R.Next(0, 100) &lt; chance" succeeds.</summary>
        class LowestRandom : Random
        {
            public override int Next(int minValue, int maxValue) => minValue;
        }

        [Fact]
        public void StrikeMovesShootsKillsLootsAndTheDoorUnlocksTheNextLevel()
        {
            using var pad = new Pad();
            pad.ToHub();
            pad.StartMission(1);
            Assert.Equal(1, pad.Get<int>("current_level"));

            float floor = pad.Get<Vector2>("bodypos").Y;
            pad.Axis(Pad.LeftTrigger, 32767);
            pad.Frames(15);
            Assert.True(pad.Get<Vector2>("bodypos").Y < floor - 20);
            pad.Axis(Pad.LeftTrigger, 0);
            pad.Frames(60);

            pad.Set("R", new LowestRandom());
            Enemy grub = pad.Get<Enemy[]>("enemy").First(e => e.active && e.type == "Grub");
            int full = grub.life;
            pad.Axis(Pad.RightX, 32767);
            pad.Axis(Pad.RightTrigger, 32767);
            pad.Until(() => grub.life < full);
            pad.Until(() => !grub.active);
            Assert.Contains(pad.Get<Pickup[]>("pickups"), p => p.active && p.which == "Chest" && p.pos.X < 700);

            int items = pad.Items("my_inventory");
            pad.WalkTo(1000);
            pad.Until(() => pad.Items("my_inventory") > items);

            pad.Axis(Pad.RightTrigger, 0);
            pad.WalkTo(1750);
            pad.Press(Pad.A);
            Assert.Equal(2, pad.Get<int>("current_level"));
            Assert.Equal(2, pad.Get<int>("highest_level"));
        }
    }
}
