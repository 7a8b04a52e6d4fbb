using System.Linq;
using Microsoft.Xna.Framework;

namespace LootorDie2
{
    /// <summary>
    /// The level data that setup_level loads: small rectangular maps given as text, a row a
    /// string of space-separated map codes ("." an empty tile). Tiles are 100 px.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        static readonly Vector2 no_door = new Vector2(-1000, -1000);
        static readonly int[] world_item_min = { 19, 37, 55, 73, 91 };
        static readonly int[] world_item_max = { 36, 54, 72, 90, 106 };

        /// <summary>
        /// Assigns every levels* field from the rows, and the world's background and drop range.
        /// </summary>
        void build_level(int world, Vector2 start, Vector2 door, params string[] rows)
        {
            levelsmaxx = rows[0].Split(' ').Length;
            levelsmaxy = rows.Length;
            levelsmap = string.Join(" ", rows).Replace(".", "0").Split(' ');
            levelsbackmap = Enumerable.Repeat("0", levelsmap.Length).ToArray();
            levelsstarting_spot = start;
            levelsdoor_spot = door;
            levelbackground = world;
            if (world > 0)
            {
                item_min = world_item_min[world - 1];
                item_max = world_item_max[world - 1];
            }
        }

        const string wall20 = "1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1";
        const string open20 = "1 . . . . . . . . . . . . . . . . . . 1";

        /// <summary>A few of the world's enemies and a chest; the door at the far end.</summary>
        void strike(int world, string a, string b, string c)
        {
            build_level(world, new Vector2(150, 470), new Vector2(1700, 400),
                wall20, open20, open20, open20,
                "1 . . . . " + a + " . . C . . " + b + " . . . " + c + " . . . 1",
                wall20);
        }

        /// <summary>The world's boss alone; won by its death, so no door.</summary>
        void boss(int world, string b)
        {
            build_level(world, new Vector2(150, 670), no_door,
                wall20, open20, open20, open20, open20,
                "1 . . . . . . . . . . . . " + b + " . . . . . 1",
                open20, wall20);
        }

        /// <summary>Enemies come from the ten patrol spawns until patrol_max are killed.</summary>
        void patrol(int world)
        {
            build_level(world, new Vector2(150, 470), no_door, wall20, open20, open20, open20, open20, wall20);
            patrol_bar = true;
            patrol_killed = 0;
            patrol_remaining = patrol_max = 4;
            for (int i = 0; i < patrol_spawns.Count(); i++)
            {
                patrol_spawns[i] = new Vector2(400 + i * 130, 400);
            }
        }

        /// <summary>Enemies come for the flag from four spawns until the timer runs out.</summary>
        void defend(int world)
        {
            build_level(world, new Vector2(950, 470), no_door, wall20, open20, open20, open20, open20, wall20);
            flag_bar = true;
            flag_timer = flag_timer_max;
            flagpos = new Vector2(1000, 400);
            flag_spawn_locations[0] = new Vector2(200, 400);
            flag_spawn_locations[1] = new Vector2(500, 400);
            flag_spawn_locations[2] = new Vector2(1500, 400);
            flag_spawn_locations[3] = new Vector2(1700, 400);
        }

        /// <summary>
        /// The hub: the kiosks on the ground floor; steps up to the salvage and upgrade NPCs'
        /// floor, which drops to the vault's ledge, which runs on to the right wall under the
        /// quest givers. Walking left off the ledge drops to the ground, which runs on under the
        /// upper floor and the steps, so the low first step by the mission kiosk is jumped onto
        /// from either side.
        /// </summary>
        void spaceshipLevel()
        {
            build_level(0, new Vector2(150, 970), no_door,
                "1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1",
                "1 . . . . . . . . . . . . . . . . . . . . . . . . . . . . 1",
                "1 . . . . . . . . . . . . . . . . . . . . . . . . . . . . 1",
                "1 . . . . . . . . . . . . . . . . . . . . . . . . . . . . 1",
                "1 . . . . . . . . . 1 1 1 1 1 1 1 1 . . . . . . . . . . . 1",
                "1 . . . . . . . . 1 . . . . . . . . . . . . . . . . . . . 1",
                "1 . . . . . . . 1 . . . . . . . . . 1 1 1 1 1 1 1 1 1 1 1 1",
                "1 . . . . . . 1 . . . . . . . . . . . . . . . . . . . . . 1",
                "1 . . . . . 1 . . . . . . . . . . . . . . . . . . . . . . 1",
                "1 . . . 1 . . . . . . . . . . . . . . . . . . . . . . . . 1",
                "1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1",
                "1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1");
            item_min = 0;
            item_max = 24;
        }

        void level1() { strike(1, "GR", "G2", "GF"); }
        void level2() { strike(1, "G2", "LL", "GR"); }
        void level3() { strike(1, "LL", "GF", "G2"); }
        void level4() { boss(1, "B1"); }
        void level5() { patrol(1); }
        void level6() { defend(1); }
        void level7() { strike(2, "R", "S", "FR"); }
        void level8() { strike(2, "S", "FR", "R"); }
        void level9() { strike(2, "FR", "R", "S"); }
        void level10() { boss(2, "B2"); }
        void level11() { patrol(2); }
        void level12() { defend(2); }
        void level13() { strike(3, "A", "D", "SP"); }
        void level14() { strike(3, "L", "A", "D"); }
        void level15() { strike(3, "SP", "L", "A"); }
        void level16() { boss(3, "B3"); }
        void level17() { defend(3); }
        void level18() { patrol(3); }
        void level19() { strike(4, "E", "P", "SH"); }
        void level20() { strike(4, "P", "SH", "E"); }
        void level21() { strike(4, "SH", "E", "P"); }
        void level22() { boss(4, "B4"); }
        void level23() { defend(4); }
        void level24() { patrol(4); }
        void level25() { strike(5, "X", "M", "SN"); }
        void level26() { strike(5, "M", "SN", "X"); }
        void level27() { strike(5, "SN", "X", "M"); }
        void level28() { boss(5, "B5"); }
        void level29() { patrol(5); }
        void level30() { defend(5); }

        /// <summary>The three-part guardian: T, U and Q come first so they fill enemy slots 0-2.</summary>
        void level31()
        {
            build_level(5, new Vector2(150, 670), no_door,
                wall20, open20, open20, open20, open20,
                "1 . . . . . . . . T . . U . . Q . . . 1",
                open20, wall20);
        }
    }
}
