/*
 * Plays whole missions through Pad and checks the game's fields afterwards: kills, drops, doors,
 * bosses, patrol and defend levels, prestige and death. Most tests start from Pad.WithSave, whose
 * strong gear keeps fights short. Where a roll decides the outcome, the game's random field R is
 * swapped for a Random subclass defined here, so the chest or gem roll comes out the same on every
 * run. The static helpers chain the usual steps: through the strike doors, fight until you_win,
 * then Start and Exit World back to the hub.
 */
using System;
using System.Linq;
using LootorDie2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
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

        /// <summary>
        /// Rolls 99 on "R.Next(0, 100)" but 1 on every fourth such roll. A kill rolls four times
        /// when the first three fail, so its chest, heart and dust rolls fail and its gem roll
        /// comes up 1.
        /// </summary>
        class GemRollOne : Random
        {
            /// <summary>
            /// Counts every R.Next(0, 100) call the game makes from the moment this instance is
            /// set, whichever code makes it.
            /// </summary>
            int run;
            public override int Next(int minValue, int maxValue)
            {
                // Any other range gets its lowest value, as in LowestRandom.
                if (minValue != 0 || maxValue != 100)
                    return minValue;
                // Calls 1, 2 and 3 give 99, call 4 gives 1, call 8 gives 1 again, and so on.
                return ++run % 4 == 0 ? 1 : 99;
            }
        }

        [Fact]
        public void StrikeMovesShootsKillsLootsAndTheDoorUnlocksTheNextLevel()
        {
            using var pad = new Pad();
            pad.ToHub();
            pad.StartMission(1);
            Assert.Equal(1, pad.Get<int>("current_level"));

            // The standing height, taken before the jump; a rise makes Y smaller.
            float floor = pad.Get<Vector2>("bodypos").Y;
            pad.Axis(Pad.LeftTrigger, 32767);
            pad.Frames(15);
            // Fifteen frames of held jump must lift the body more than 20 units.
            Assert.True(pad.Get<Vector2>("bodypos").Y < floor - 20);
            pad.Axis(Pad.LeftTrigger, 0);
            // Sixty frames give the body time to land before the fight.
            pad.Frames(60);

            // Set after the jump, so from here every roll under a chance succeeds, including the
            // chest roll on the kill.
            pad.Set("R", new LowestRandom());
            Enemy grub = pad.Get<Enemy[]>("enemy").First(e => e.active && e.type == "Grub");
            int full = grub.life;
            pad.Axis(Pad.RightX, 32767);
            pad.Axis(Pad.RightTrigger, 32767);
            // The first wait proves shots land; the second waits for the death. Each has its own
            // frame limit.
            pad.Until(() => grub.life < full);
            pad.Until(() => !grub.active);
            Assert.Contains(pad.Get<Pickup[]>("pickups"), p => p.active && p.which == "Chest" && p.pos.X < 700);

            int items = pad.Items("my_inventory");
            // Walking from the left to x 1000 crosses the chest dropped left of x 700, which adds
            // an item to the inventory.
            pad.WalkTo(1000);
            pad.Until(() => pad.Items("my_inventory") > items);

            // The trigger is let go before walking to the door.
            pad.Axis(Pad.RightTrigger, 0);
            pad.WalkTo(1750);
            pad.Press(Pad.A);
            // Through the door the level and the unlocked level both become 2.
            Assert.Equal(2, pad.Get<int>("current_level"));
            Assert.Equal(2, pad.Get<int>("highest_level"));
        }
    
        [Fact]
        public void AGemBonusRaisesTheGemDropChance()
        {
            // The head slot gets the gem bonus flavor on top of WithSave's gear.
            using var pad = Pad.WithSave(s => s.Save_Data.my_equipment[0].flavor = "+Space Gems");
            pad.ToHub();
            pad.StartMission(1);
            // Set after the mission starts, so only rolls from here on follow GemRollOne's
            // pattern.
            pad.Set("R", new GemRollOne());
            Enemy grub = pad.Get<Enemy[]>("enemy").First(e => e.active && e.type == "Grub");
            pad.Axis(Pad.RightX, 32767);
            pad.Axis(Pad.RightTrigger, 32767);
            pad.Until(() => !grub.active);
            Assert.Contains(pad.Get<Pickup[]>("pickups"), p => p.active && p.which == "Gem");
        }

        /// <summary>Walks to each strike level's door (x 1700) and through it, up to the last level.</summary>
        static void ThroughTheDoorsTo(Pad pad, int last)
        {
            // Starts one past the current level; if last is not above it, nothing is walked.
            for (int level = pad.Get<int>("current_level") + 1; level <= last; level++)
            {
                pad.WalkTo(1750);
                pad.Press(Pad.A);
                Assert.Equal(level, pad.Get<int>("current_level"));
            }
        }

        /// <summary>Aims right and holds the trigger until the mission is won.</summary>
        static void ShootUntilWon(Pad pad) => pad.Fight(() => pad.Get<bool>("you_win"));

        /// <summary>Start, "Exit World": back to the hub after the fade.</summary>
        static void ReturnToStation(Pad pad)
        {
            // Start is pressed only while the menu flag is off, and the flag is read again after
            // each press.
            pad.Until(() =>
            {
                if (!pad.Get<bool>("back_to_main_menu"))
                    pad.Press(Pad.Start);
                return pad.Get<bool>("back_to_main_menu");
            });
            pad.Choose("Exit World");
            // The exit fades out before current_level drops to 0.
            pad.Until(() => pad.Get<int>("current_level") == 0);
        }

        [Fact]
        public void BossDiesAndTheWinGivesAnItemAndUnlocksTheNextLevel()
        {
            using var pad = Pad.WithSave();
            pad.ToHub();
            pad.StartMission(1);
            // Levels 1 to 3 end in doors; level 4 is the boss level checked below.
            ThroughTheDoorsTo(pad, 4);
            pad.Frames(5);
            Assert.True(pad.Get<bool>("boss_bar"));
            int items = pad.Items("my_inventory");
            ShootUntilWon(pad);
            Assert.Contains(pad.Get<Enemy[]>("enemy"), e => e.type == "boss1" && e.life <= 0);
            Assert.False(pad.Get<bool>("boss_bar"));
            Assert.Equal(items + 1, pad.Items("my_inventory"));
            // Winning level 4 unlocks level 5.
            Assert.Equal(5, pad.Get<int>("highest_level"));
            ReturnToStation(pad);
        }

        [Fact]
        public void TheThirdBossSwarmSendsALeachLunging()
        {
            // Unlocks level 13 and selects the planet whose kiosk lists it.
            using var pad = Pad.WithSave(s => { s.Save_Data.highest_level = 13; s.Save_Data.planet_selector = 2; });
            pad.ToHub();
            pad.StartMission(13);
            ThroughTheDoorsTo(pad, 16);
            // The lowest roll is the attack it used last (0), so it moves on to the swarm (1).
            pad.Set("R", new LowestRandom());
            Enemy[] enemies = pad.Get<Enemy[]>("enemy");
            Enemy boss = enemies.Single(e => e.active && e.type == "boss3");
            // Kept in the local array, since the game keeps the same enemy objects and the
            // condition reads their fields on each frame.
            pad.Until(() => enemies.Any(e => e.active && e.type == "leach"));
            Enemy leach = enemies.First(e => e.active && e.type == "leach");
            Assert.Equal(8f, leach.xspeed);
            // Read in the frame the leach is first seen active.
            Assert.True(boss.decision_time >= 149);
        }

        [Fact]
        public void PatrolSpawnsFromItsSpawnsUntilTheCountIsKilled()
        {
            // Level 5 is unlocked so the kiosk offers it; the bar shows it is a patrol level.
            using var pad = Pad.WithSave(s => s.Save_Data.highest_level = 5);
            pad.ToHub();
            pad.StartMission(5);
            Assert.True(pad.Get<bool>("patrol_bar"));
            ShootUntilWon(pad);
            // The win comes when the kill count reaches patrol_max.
            Assert.Equal(pad.Get<int>("patrol_max"), pad.Get<int>("patrol_killed"));
            Assert.Equal(6, pad.Get<int>("highest_level"));
        }

        [Fact]
        public void DefendBringsEnemiesToTheFlagUntilTheTimerRunsOut()
        {
            using var pad = Pad.WithSave(s => s.Save_Data.highest_level = 6);
            pad.ToHub();
            pad.StartMission(6);
            Assert.True(pad.Get<bool>("flag_bar"));
            // An enemy comes in at a flag spawn while the timer runs: within one spawn interval
            // of game seconds a slot turns active next to one of the flag's spawn points.
            Vector2[] spawns = pad.Get<Vector2[]>("flag_spawn_locations");
            Enemy[] enemies = pad.Get<Enemy[]>("enemy");
            // Remembers which slots were active, so only slots that turn active count as spawns.
            bool[] was = enemies.Select(e => e.active).ToArray();
            int timer = pad.Get<int>("flag_timer");
            bool spawned = false;
            pad.Until(() =>
            {
                for (int i = 0; i < enemies.Length; i++)
                {
                    if (enemies[i].active && !was[i] && spawns.Any(s => Vector2.Distance(s, enemies[i].pos) < 100))
                        spawned = true;
                    was[i] = enemies[i].active;
                }
                // Also stops once the timer has fallen by more than one minimum spawn interval, so
                // the assert below fails instead of the wait timing out.
                return spawned || pad.Get<int>("flag_timer") < timer - pad.Get<int>("flag_spawn_minimum");
            }, 100000);
            Assert.True(spawned && pad.Get<int>("flag_timer") > 0);
            // A longlegs turns its own sprite as it walks (below 300; it climbs from there), never
            // the standing player's: wait for a frame in which longlegs walk only toward the side
            // the player does not face.
            SpriteEffects facing = pad.Get<SpriteEffects>("reverse");
            // Plus one when the player's sprite is not flipped, minus one when it is.
            int away = facing == SpriteEffects.None ? 1 : -1;
            Vector2[] at = enemies.Select(e => e.pos).ToArray();
            bool seen = false;
            pad.Until(() =>
            {
                // For each living longlegs with decision_time under 300, the sign of its x motion
                // since the last frame; every other slot gives 0.
                int[] walked = enemies.Select((e, i) => e.active && e.life > 0 && e.type == "longlegs" && e.decision_time < 300 ? Math.Sign(e.pos.X - at[i].X) : 0).ToArray();
                // Once such a frame has been seen, seen stays true.
                seen = seen || (walked.Contains(away) && !walked.Contains(-away));
                at = enemies.Select(e => e.pos).ToArray();
                return seen;
            }, 100000);
            // The player's facing is the same as before the longlegs walked.
            Assert.Equal(facing, pad.Get<SpriteEffects>("reverse"));
            // Up to 180 seconds of fighting, since the flag timer has to run down first.
            pad.Fight(() => pad.Get<bool>("you_win"), 180);
            Assert.Equal(0, pad.Get<int>("flag_timer"));
            Assert.Equal(7, pad.Get<int>("highest_level"));
        }

        [Fact]
        public void Level31BeatenRaisesPrestigeBackAtTheHub()
        {
            // Unlocks level 31 and selects its planet.
            using var pad = Pad.WithSave(s => { s.Save_Data.highest_level = 31; s.Save_Data.planet_selector = 5; });
            pad.ToHub();
            pad.StartMission(31);
            Assert.Equal(new[] { "tank", "ufo", "squid" }, pad.Get<Enemy[]>("enemy").Take(3).Select(e => e.type));
            ShootUntilWon(pad);
            ReturnToStation(pad);
            // Back at the hub, beating level 31 has raised prestige to 1 and reset highest_level
            // to 1.
            Assert.Equal(1, pad.Get<int>("prestige"));
            Assert.Equal(1, pad.Get<int>("highest_level"));
        }

        [Fact]
        public void DyingAloneRestartsTheLevelAfterTheFade()
        {
            using var pad = new Pad();
            pad.ToHub();
            pad.StartMission(1);
            // Walks right without shooting until the enemies bring life to zero, giving it up to
            // 30000 frames.
            pad.Axis(Pad.LeftX, 32767);
            pad.Until(() => pad.Get<int>("life") <= 0, 30000);
            pad.Axis(Pad.LeftX, 0);
            pad.Until(() => pad.Get<bool>("game_over"));
            // The game_over phase must end within 3000 frames.
            pad.Until(() => !pad.Get<bool>("game_over"), 3000);
            Assert.Equal(1, pad.Get<int>("current_level"));
            // Level 1 restarts with full life at its starting spot.
            Assert.Equal(pad.Get<int>("lifemax"), pad.Get<int>("life"));
            Assert.Equal(new Vector2(150, 470), pad.Get<Vector2>("levelsstarting_spot"));
        }
    }
}
