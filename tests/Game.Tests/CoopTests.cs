/*
 * Drives the game's co-op through the test pad while the test plays the other machine: it hosts or
 * joins sessions under a gamer named Tester, writes records in the byte layout the game reads, and
 * reads back what the game sends. Sessions, trial mode and sign-in are shared by the whole
 * process, so the tests run one at a time. Each paid test wraps its body in Bought, whose Dispose
 * turns trial mode back on. Join tests walk the pad to the kiosk and host tests start a mission
 * from the hub. The checks read the game's named fields through the pad.
 */
using System;
using System.Linq;
using LootorDie2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Co-op through the session stand-in. The other machine is this test, under a gamer of its
    /// own. Each test but the trial one begins by setting the game as bought.
    /// </summary>
    public class CoopTests
    {
        /// <summary>The test's own call that sets the game as bought, undone at the end.</summary>
        sealed class Bought : IDisposable
        {
            public Bought() { Guide.SimulateTrialMode = false; }
            /// <summary>
            /// Runs at the end of the using scope. Using declarations are disposed in reverse
            /// order, so where Bought is declared before the pad, the pad is disposed first and
            /// trial mode returns after it.
            /// </summary>
            public void Dispose() { Guide.SimulateTrialMode = true; }
        }

        /// <summary>
        /// Slot 0 of the properties carries the level and slot 1 the prestige, the two values the
        /// join screen reads and locks on. The session takes up to 4 gamers, and its one local
        /// gamer is named Tester, the name that appears in the joined and quit messages.
        /// </summary>
        static NetworkSession Host(int level, int prestige)
        {
            var properties = new NetworkSessionProperties();
            properties[0] = level;
            properties[1] = prestige;
            return NetworkSession.Create(NetworkSessionType.PlayerMatch, 4, properties, new[] { "Tester" });
        }

        /// <summary>Sends a player record (kind 1) as ReceiveNetworkData reads it, after any other records.</summary>
        static void SendPlayer(NetworkSession session, float x, float y, int level, Action<PacketWriter> before = null)
        {
            // Any records written by before come first in the packet. x and y travel as packed
            // 16-bit halves, which hold whole numbers up to 2048 exactly. The level is the seventh
            // field after the kind byte.
            var writer = new PacketWriter();
            before?.Invoke(writer);
            writer.Write((byte)1);
            writer.Write(new HalfSingle(x).PackedValue);
            writer.Write(new HalfSingle(y).PackedValue);
            writer.Write((ushort)100);
            writer.Write((byte)1);
            writer.Write((byte)1);
            writer.Write((byte)5);
            writer.Write((byte)level);
            writer.Write((byte)1);
            writer.Write((byte)1);
            writer.Write((byte)0);
            session.LocalGamers[0].SendData(writer, SendDataOptions.None);
        }

        /// <summary>Writes an enemy record (kind 3) as ReceiveNetworkData reads it.</summary>
        static void WriteEnemy(PacketWriter w, int index, int rectangle, float x, int life)
        {
            // Field order: kind 3, the enemy slot, the rectangle index that picks the enemy's kind
            // (0 shows as a Grub), a fixed 1, x as a half, y fixed at 470, then life. Life 0 is
            // how the tests below kill an enemy.
            w.Write((byte)3);
            w.Write((byte)index);
            w.Write((byte)rectangle);
            w.Write((byte)1);
            w.Write(new HalfSingle(x).PackedValue);
            w.Write(new HalfSingle(470).PackedValue);
            w.Write((byte)life);
        }

        /// <summary>
        /// Goes by way of x 1900 above, then walks left to x 1350 and waits until the body is below
        /// y 950. At that point it is back on the ground row, where pressing A opens the join
        /// kiosk.
        /// </summary>
        static void ToJoinKiosk(Pad pad)
        {
            pad.ClimbToUpperFloor(1900);
            pad.WalkTo(1350);
            pad.Until(() => pad.Get<Vector2>("bodypos").Y > 950);
        }

        /// <summary>From the hub, joins the one session there is, the tester's, at its level.</summary>
        static void JoinTheTester(Pad pad, int level)
        {
            // Waits for the Join Mission button rather than a fixed number of frames, since the
            // search takes several frames. The join is done once the pad's current level equals
            // the host's.
            ToJoinKiosk(pad);
            pad.Press(Pad.A);
            pad.Until(() => pad.Buttons().Contains("Join Mission"));
            pad.Choose("Join Mission");
            pad.Until(() => pad.Get<int>("current_level") == level);
        }

        static string[] Messages(Pad pad) => pad.Get<string[]>("mpmessages");

        /// <summary>
        /// No Bought here, so trial mode stays on. A at the join kiosk neither opens the join
        /// screen nor creates a session, and Find sees no session anywhere.
        /// </summary>
        [Fact]
        public void WhileUnpaidTheJoinKioskRefusesAndNoSessionIsMade()
        {
            using var pad = new Pad();
            pad.ToHub();
            ToJoinKiosk(pad);
            pad.Press(Pad.A);
            Assert.False(pad.Get<bool>("joinselect"));
            Assert.Null(pad.Get<NetworkSession>("networkSession"));
            Assert.Empty(NetworkSession.Find(NetworkSessionType.PlayerMatch, 1, null));
        }

        /// <summary>
        /// The save's prestige 2 is kept out of the hub session, which advertises (0, 0). Starting
        /// mission 1 disposes that session and hosts a new one advertising level 1 and prestige 2.
        /// </summary>
        [Fact]
        public void HostingMakesAHubSessionThenOneForTheChosenMission()
        {
            using var bought = new Bought();
            using var pad = Pad.WithSave(s => s.Save_Data.prestige = 2);
            pad.ToHub();
            NetworkSession hub = pad.Get<NetworkSession>("networkSession");
            Assert.Equal((0, 0), (hub.SessionProperties[0], hub.SessionProperties[1]));
            Assert.True(hub.LocalGamers[0].IsHost);
            pad.StartMission(1);
            NetworkSession mission = pad.Get<NetworkSession>("networkSession");
            Assert.True(hub.IsDisposed);
            Assert.Equal((1, 2), (mission.SessionProperties[0], mission.SessionProperties[1]));
        }

        [Fact]
        public void JoiningSearchesShowsBrowsesLocksAndJoins()
        {
            using var bought = new Bought();
            using var pad = new Pad();
            pad.ToHub();
            ToJoinKiosk(pad);
            pad.Press(Pad.A);
            Assert.True(pad.Get<bool>("joinselect"));
            // Five frames let the join screen draw its Joining... and Searching... steps before
            // the work runs. With nothing hosted yet, only the retry and cancel buttons show.
            pad.Frames(5);
            Assert.Equal(new[] { "Search Again", "Cancel Search" }, pad.Buttons());

            // Level 20 at prestige 0 is above the fresh save's highest level, so the join screen
            // treats it as locked. Level 1 is open.
            using var locked = Host(20, 0);
            using var open = Host(1, 0);
            pad.Choose("Search Again");
            pad.Frames(5);
            Assert.Equal(2, pad.Get<AvailableNetworkSessionCollection>("availableSessions").Count);
            // Buttons at x 1000 or more lie off the 800-wide screen, so the filter keeps only the
            // shown ones. PREV is not among them on the first session.
            Assert.Equal(new[] { "Join Mission", "NEXT" }, pad.Buttons().Where(b => pad.ButtonPos(b).X < 1000));
            // The first session is the locked one, so choosing Join leaves the join screen open.
            pad.Choose("Join Mission");
            Assert.True(pad.Get<bool>("joinselect"));
            pad.Choose("NEXT");
            Assert.Equal(1, pad.Get<int>("selectedSessionIndex"));
            pad.Choose("PREV");
            Assert.Equal(0, pad.Get<int>("selectedSessionIndex"));
            pad.Choose("NEXT");
            // On the second, open session the join goes through, and the pad ends up as a client
            // at level 1.
            pad.Choose("Join Mission");
            pad.Until(() => !pad.Get<bool>("joinselect"));
            Assert.Equal(1, pad.Get<int>("current_level"));
            Assert.False(pad.Get<NetworkSession>("networkSession").LocalGamers[0].IsHost);
        }

        [Fact]
        public void PlayingTogetherExchangesRecordsThenATeammateLeaves()
        {
            using var bought = new Bought();
            using var pad = Pad.WithSave();
            using var tester = Host(1, 0);
            pad.ToHub();
            JoinTheTester(pad, 1);

            SendPlayer(tester, 400, 470, 1, w => WriteEnemy(w, 0, 0, 900, 1));
            // Update pumps the host session so that the pad's join and the queued record go out.
            tester.Update();
            pad.Frames(3);
            Assert.Contains(Messages(pad), m => m == "Tester joined!");
            // mate and shown keep the objects read at this point. The later checks pass only if
            // the game updates those same objects in place.
            tempPlayer mate = pad.Get<tempPlayer[]>("otherPlayers").Single(p => p != null);
            Assert.Equal(400, mate.bodypos.X);
            Enemy shown = pad.Get<Enemy[]>("enemy")[0];
            Assert.True(shown.active);
            Assert.Equal(("Grub", 900f), (shown.type, shown.pos.X));

            SendPlayer(tester, 600, 470, 1);
            pad.Frames(3);
            Assert.Equal(600, mate.bodypos.X);

            // The Grub dies and comes back with the same rectangle: still a Grub.
            SendPlayer(tester, 600, 470, 1, w => { WriteEnemy(w, 0, 0, 900, 0); WriteEnemy(w, 0, 0, 900, 1); });
            pad.Frames(3);
            Assert.Equal(("Grub", true), (shown.type, shown.active));
            // The three-part boss at full life: each part's life is its share of the whole in percent.
            SendPlayer(tester, 600, 470, 1, w =>
            {
                // Slot 0 is cleared first with life 0, and the three parts then fill slots 0 to 2.
                // boss_life sums their lives: 33 × 3 = 99.
                WriteEnemy(w, 0, 0, 900, 0);
                WriteEnemy(w, 0, 71, 1200, 33);
                WriteEnemy(w, 1, 72, 1300, 33);
                WriteEnemy(w, 2, 74, 1400, 33);
            });
            pad.Frames(3);
            Assert.Equal((true, 99f), (pad.Get<bool>("boss_bar"), pad.Get<float>("boss_life")));

            // Drains every packet the pad has sent, keeping only the last one in reader. Its first
            // byte is the player record's kind, and the next half is the pad's x. The comparison
            // rounds to whole units because the half loses precision.
            var reader = new PacketReader();
            NetworkGamer from = null;
            pad.Until(() => tester.LocalGamers[0].IsDataAvailable);
            while (tester.LocalGamers[0].IsDataAvailable)
                tester.LocalGamers[0].ReceiveData(reader, out from);
            Assert.False(from.IsLocal);
            Assert.Equal(1, reader.ReadByte());
            var x = new HalfSingle { PackedValue = reader.ReadUInt16() };
            Assert.Equal(pad.Get<Vector2>("bodypos").X, x.ToSingle(), 0);

            // Disposing the host ends the session for the pad, which then reports the quit and
            // empties every teammate slot.
            tester.Dispose();
            pad.Until(() => Messages(pad).Contains("Tester quit."));
            Assert.All(pad.Get<tempPlayer[]>("otherPlayers"), p => Assert.Null(p));
        }

        /// <summary>
        /// The client keeps its own life and takes enemies from the host's records. The test moves
        /// one Grub through two spots and compares the life lost at each.
        /// </summary>
        [Fact]
        public void OnAClientAnEnemyAtTheFlagAndThePlayerHitsOnce()
        {
            using var bought = new Bought();
            using var pad = Pad.WithSave(s => s.Save_Data.highest_level = 6);
            using var tester = Host(6, 0);
            pad.ToHub();
            JoinTheTester(pad, 6);
            pad.Until(() => pad.Get<bool>("flag_bar"));
            // A Grub moved in at the flag zone's edge, which the player's box reaches
            // too, then beside the player (knocked back off the zone); each time the life lost
            // is counted and the Grub sent off again.
            int Hit(float x)
            {
                // Each hit waits until myblink is back at 1, so both hits start from the same
                // state.
                pad.Until(() => pad.Get<float>("myblink") == 1f);
                int life = pad.Get<int>("life");
                SendPlayer(tester, 200, 470, 6, w => WriteEnemy(w, 0, 0, x, 1));
                pad.Frames(3);
                SendPlayer(tester, 200, 470, 6, w => WriteEnemy(w, 0, 0, 1500, 1));
                return life - pad.Get<int>("life");
            }
            float flag = pad.Get<Vector2>("flagpos").X;
            int both = Hit(flag - 40);
            float me = pad.Get<Vector2>("bodypos").X;
            // Confirms the second spot is clear of the flag zone: there the Grub's right edge, x −
            // 40 plus half its rectangle width, lies left of the zone edge at flag − 40.
            Assert.True(me - 40 + pad.Get<Rectangle[]>("enemies_rectangles")[0].Width / 2 < flag - 40);
            // Equal losses mean a Grub touching both the flag zone and the player costs no more
            // life than one touching the player alone.
            Assert.Equal(Hit(me - 40), both);
        }

        [Fact]
        public void HostingAPatrolSendsItsProgressUpToTheWin()
        {
            using var bought = new Bought();
            using var pad = Pad.WithSave(s => s.Save_Data.highest_level = 5);
            pad.ToHub();
            pad.StartMission(5);
            using var tester = NetworkSession.Join(NetworkSession.Find(NetworkSessionType.PlayerMatch, 1, null).Single(), new[] { "Tester" });
            // The tester reads nothing while the fight runs, so its packets pile up; the loop
            // below drains them first.
            pad.Fight(() => pad.Get<bool>("you_win"));
            var reader = new PacketReader();
            LocalNetworkGamer me = tester.LocalGamers[0];
            while (me.IsDataAvailable)
                me.ReceiveData(reader, out _);
            // The next packet headed by the patrol record (kind 7): 100 percent, then the first
            // enemy record (kind 3).
            int[] record = null;
            // ReceiveData refills reader with one packet at a time, so each ReadByte starts at
            // that packet's head. The first packet headed by 7 gives the patrol's percent and then
            // the next record's kind byte.
            pad.Until(() =>
            {
                while (record == null && me.IsDataAvailable)
                {
                    me.ReceiveData(reader, out _);
                    if (reader.ReadByte() == 7)
                        record = new int[] { reader.ReadByte(), reader.ReadByte() };
                }
                return record != null;
            });
            Assert.Equal(new[] { 100, 3 }, record);
        }

        /// <summary>
        /// The tester sends one player record and then goes silent, with no further sends or
        /// updates. The pad must drop it within the limit of 1000 that the wait is given.
        /// </summary>
        [Fact]
        public void ASilentTeammateIsDroppedAfterTheTimeout()
        {
            using var bought = new Bought();
            using var pad = Pad.WithSave();
            pad.ToHub();
            pad.StartMission(1);
            NetworkSession game = pad.Get<NetworkSession>("networkSession");
            using var tester = NetworkSession.Join(NetworkSession.Find(NetworkSessionType.PlayerMatch, 1, null).Single(), new[] { "Tester" });
            SendPlayer(tester, 400, 470, 1);
            pad.Frames(3);
            Assert.Contains(Messages(pad), m => m == "Tester joined!");
            pad.Until(() => Messages(pad).Contains("Tester quit."), 1000);
            Assert.All(pad.Get<tempPlayer[]>("otherPlayers"), p => Assert.Null(p));
        }

        /// <summary>
        /// Trial mode is turned off while the game runs. istrial follows within three frames, and
        /// thePlayer goes false. bought is declared after pad, so it is disposed before the pad.
        /// </summary>
        [Fact]
        public void BuyingWhileRunningTakesOffTheTrialAndReturnsToTheTitle()
        {
            using var pad = new Pad();
            pad.ToHub();
            Assert.True(pad.Get<bool>("istrial"));
            using var bought = new Bought();
            pad.Frames(3);
            Assert.False(pad.Get<bool>("istrial"));
            Assert.False(pad.Get<bool>("thePlayer"));
        }
    }
}
