using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using LootorDie2;
using Microsoft.Xna.Framework;

namespace Game.Tests
{
    /// <summary>
    /// Runs the game frame by frame with SDL's virtual game controller as the first pad, and reads
    /// the game's own fields back. Saves go to a fresh data folder unless one is given.
    /// </summary>
    public sealed class Pad : IDisposable
    {
        const string L = "libSDL2-2.0.so.0";
        [DllImport(L)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(L)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(L)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(L)] static extern void SDL_JoystickClose(IntPtr joy);
        [DllImport(L)] static extern int SDL_JoystickSetVirtualButton(IntPtr joy, int button, byte value);
        [DllImport(L)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joy, int axis, short value);
        [DllImport(L)] static extern void SDL_PumpEvents();

        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, LB = 9, RB = 10, Up = 11, Down = 12, Left = 13, Right = 14;
        public const int LeftX = 0, LeftY = 1, RightX = 2, RightY = 3, LeftTrigger = 4, RightTrigger = 5;

        public readonly Game1 Game;
        public readonly string DataHome;
        readonly int device;
        readonly IntPtr joy;

        public Pad(string dataHome = null)
        {
            DataHome = dataHome ?? Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            Game = new Game1();
            Game.IsFixedTimeStep = false;
            device = SDL_JoystickAttachVirtual(1, 6, 21, 0);
            joy = SDL_JoystickOpen(device);
        }

        // Game.Run's loop also runs the work that other threads queue for the main thread (the
        // loader thread's textures); RunOneFrame does not, so each frame runs it here.
        static readonly Action RunQueuedWork = typeof(Microsoft.Xna.Framework.Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            .CreateDelegate<Action>();

        /// <summary>
        /// A game whose storage already holds a save, written through SaveThread as the game
        /// writes it: strong gear (a gun and a body) plus what fill sets.
        /// </summary>
        public static Pad WithSave(Action<SaveThread> fill = null)
        {
            string home = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            var save = new SaveThread();
            save.Save_Data.my_equipment[0] = new SaveThread.inventory_entry { type = "head", which = 1, name = "Test Head", flavor = "", passive = "" };
            save.Save_Data.my_equipment[1] = new SaveThread.inventory_entry { type = "gun", which = 5, name = "Test Gun", flavor = "", passive = "", damage = 4000 };
            save.Save_Data.my_equipment[3] = new SaveThread.inventory_entry { type = "body", which = 1, name = "Test Body", flavor = "", passive = "", life = 50000, armor = 50 };
            fill?.Invoke(save);
            save.Save(null, Microsoft.Xna.Framework.Storage.StorageDevice.EndShowSelector(
                Microsoft.Xna.Framework.Storage.StorageDevice.BeginShowSelector(PlayerIndex.One, null, null)));
            return new Pad(home);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                SDL_PumpEvents();
                RunQueuedWork();
                Game.RunOneFrame();
            }
        }

        public void Hold(int button, bool down) => SDL_JoystickSetVirtualButton(joy, button, (byte)(down ? 1 : 0));

        public void Axis(int axis, short value) => SDL_JoystickSetVirtualAxis(joy, axis, value);

        /// <summary>Presses and releases a button, a few frames each.</summary>
        public void Press(int button)
        {
            Hold(button, true);
            Frames(3);
            Hold(button, false);
            Frames(3);
        }

        /// <summary>
        /// Runs frames until the condition holds, failing after the limit of frames (and at least
        /// ten seconds, for a slow machine).
        /// </summary>
        public void Until(Func<bool> condition, int limit = 600)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; (i < limit || clock.Elapsed.TotalSeconds < 10) && !condition(); i++)
                Frames(1);
            if (!condition())
                throw new TimeoutException("the game did not get there in " + limit + " frames");
        }

        /// <summary>Moves the menu cursor with the left stick to the point, then lets go.</summary>
        public void PointAt(float x, float y)
        {
            for (int i = 0; i < 400; i++)
            {
                Vector2 mouse = Get<Vector2>("mouse");
                if (Math.Abs(mouse.X - x) <= 4 && Math.Abs(mouse.Y - y) <= 4)
                    break;
                Axis(LeftX, (short)(Math.Abs(mouse.X - x) <= 4 ? 0 : mouse.X < x ? 32767 : -32768));
                Axis(LeftY, (short)(Math.Abs(mouse.Y - y) <= 4 ? 0 : mouse.Y < y ? 32767 : -32768));
                Frames(1);
            }
            Axis(LeftX, 0);
            Axis(LeftY, 0);
            Frames(2);
        }

        /// <summary>Points at the button with this text on the current menu and presses A.</summary>
        public void Choose(string text)
        {
            Vector2 pos = ButtonPos(text);
            PointAt(pos.X, pos.Y);
            Press(A);
        }

        public Vector2 ButtonPos(string text)
        {
            foreach (object button in Get<Array>("buttons"))
                if ((string)button.GetType().GetField("text").GetValue(button) == text)
                    return (Vector2)button.GetType().GetField("pos").GetValue(button);
            throw new InvalidOperationException("no button " + text + "; buttons: " + string.Join(", ", Buttons()));
        }

        public string[] Buttons()
        {
            var list = new System.Collections.Generic.List<string>();
            foreach (object button in Get<Array>("buttons"))
            {
                string text = (string)button.GetType().GetField("text").GetValue(button);
                if (!string.IsNullOrEmpty(text))
                    list.Add(text);
            }
            return list.ToArray();
        }

        /// <summary>From a new game: loading, A on the title, the save loaded, the main menu.</summary>
        public void ToMainMenu()
        {
            Until(() => Get<int>("loading") == 3);
            Frames(2);
            Press(A);
            Until(() => Get<bool>("inmenu") && Get<int>("is_saving") == 2 && Get<bool>("know_device"));
            Frames(2);
        }

        /// <summary>From a new game to standing in the hub.</summary>
        public void ToHub()
        {
            ToMainMenu();
            Choose("Enter Space Station");
            Until(() => Get<bool>("ingame") && Get<int>("is_saving") == 2);
            Frames(30);
        }

        /// <summary>Walks with the left stick until the body is near x.</summary>
        public void WalkTo(float x)
        {
            for (int i = 0; i < 600; i++)
            {
                float at = Get<Vector2>("bodypos").X;
                if (Math.Abs(at - x) <= 6)
                    break;
                Axis(LeftX, (short)(at < x ? 32767 : -32768));
                Frames(1);
            }
            Axis(LeftX, 0);
            Frames(20);
        }

        /// <summary>Walks toward x jumping (left trigger), to climb a step on the way.</summary>
        public void JumpTo(float x)
        {
            for (int jump = 0; jump < 5 && Math.Abs(Get<Vector2>("bodypos").X - x) > 6; jump++)
            {
                Axis(LeftTrigger, 32767);
                for (int i = 0; i < 70 && Math.Abs(Get<Vector2>("bodypos").X - x) > 6; i++)
                {
                    Axis(LeftX, (short)(Get<Vector2>("bodypos").X < x ? 32767 : -32768));
                    Frames(1);
                }
                Axis(LeftTrigger, 0);
                Axis(LeftX, 0);
                Frames(40);
            }
            WalkTo(x);
        }

        /// <summary>Where the mission of this level sits on the mission select screen.</summary>
        public Vector2 MissionPos(int level)
        {
            foreach (object m in Get<Array>("missionoptions"))
                if ((int)m.GetType().GetField("level").GetValue(m) == level && (string)m.GetType().GetField("text").GetValue(m) != "")
                    return (Vector2)m.GetType().GetField("pos").GetValue(m);
            throw new InvalidOperationException("no mission " + level + " on this planet");
        }

        /// <summary>At the hub's mission kiosk, picks the mission of this level on its planet.</summary>
        public void StartMission(int level)
        {
            WalkTo(350);
            Press(A);
            Vector2 pos = MissionPos(level);
            PointAt(pos.X, pos.Y);
            Press(A);
            Frames(20);
        }

        /// <summary>How many slots of an item array (my_inventory, my_vault, ...) hold an item.</summary>
        public int Items(string array)
        {
            int count = 0;
            foreach (object item in Get<Array>(array))
                if ((string)item.GetType().GetField("name").GetValue(item) != "")
                    count++;
            return count;
        }

        /// <summary>
        /// Plays a fight until done: aims the right stick at the nearest enemy, holds the trigger,
        /// and walks toward it while it is far.
        /// </summary>
        public void Fight(Func<bool> done, int seconds = 120)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            Axis(RightTrigger, 32767);
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                Vector2 me = Get<Vector2>("bodypos");
                LootorDie2.Enemy target = null;
                foreach (LootorDie2.Enemy e in Get<LootorDie2.Enemy[]>("enemy"))
                    if (e.active && e.life > 0 && (target == null || Vector2.Distance(e.pos, me) < Vector2.Distance(target.pos, me)))
                        target = e;
                if (target != null)
                {
                    Vector2 aim = Vector2.Normalize(target.pos - new Vector2(me.X, me.Y - 20));
                    Axis(RightX, (short)(aim.X * 32767));
                    Axis(RightY, (short)(aim.Y * 32767));
                    Axis(LeftX, (short)(Math.Abs(target.pos.X - me.X) > 400 ? Math.Sign(target.pos.X - me.X) * 32767 : 0));
                }
                Frames(5);
            }
            Axis(RightTrigger, 0);
            Axis(LeftX, 0);
            if (!done())
                throw new TimeoutException("the fight did not end in " + seconds + " s");
        }

        /// <summary>In the hub, climbs the steps from the ground floor to the upper floor, at x.</summary>
        public void ClimbToUpperFloor(float x)
        {
            WalkTo(350);
            JumpTo(450);
            for (int step = 650; step <= 1050; step += 100)
                JumpTo(step);
            WalkTo(x);
        }

        static FieldInfo Field(string name) =>
            typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            ?? throw new MissingFieldException(name);

        public T Get<T>(string name) => (T)Field(name).GetValue(Game);

        public void Set(string name, object value) => Field(name).SetValue(Game, value);

        public void Dispose()
        {
            // The loader thread must not outlive the game's content manager.
            var loader = Get<object>("loadThread");
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!(bool)loader.GetType().GetProperty("LoadingDone").GetValue(loader) && clock.Elapsed.TotalSeconds < 60)
                Frames(1);
            // Sessions live in the stand-in's process-wide list; a game's end takes its own away.
            Get<Microsoft.Xna.Framework.Net.NetworkSession>("networkSession")?.Dispose();
            SDL_JoystickClose(joy);
            SDL_JoystickDetachVirtual(device);
            Game.Dispose();
        }
    }
}
