/*
 * Rebuilds the game world for the level number passed in and, when online play is allowed,
 * connects to or creates a network session. It first works out whether this machine is the host,
 * frees the other-player slots, picks a music track and handles the prestige rollover. It then
 * calls that level's builder and turns the string arrays levelsmap and levelsbackmap into the
 * integer grids map and backmap. Letter codes in levelsmap spawn enemies on the host only, while
 * chests spawn on every machine. When creator is true and play starts in the hub, it looks for a
 * hub session to join before creating one, and a successful join calls setup_level again for the
 * host's level.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Net;
using LootorDie2;

namespace LootorDie2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Called with creator true, the method may also find, join or create a network session;
        /// the nested call after a join passes false, so that call only rebuilds the level and
        /// never searches again.
        /// </summary>
        public void setup_level(int level, bool creator)
        {
            // Reset on every call so host status is worked out fresh; it decides below whether
            // enemies are spawned on this machine.
            ishost = false;

            // Online checks run only with a known gamer who is signed in to Live, has the
            // online-sessions privilege and is not in trial mode; myGamer is tested first so
            // SignedInGamers is never indexed without a gamer.
            if (myGamer != null && Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && !istrial)
            {
                // If reading the local gamers throws for any reason, for example a networkSession
                // that is still null, the catch below makes this machine the host so the level
                // still gets its enemies.
                try
                {
                    // A single local gamer marked as host is enough to make this machine the host;
                    // no gamer sets it back to false.
                    foreach (LocalNetworkGamer gamer in this.networkSession.LocalGamers)
                    {
                        if (gamer.IsHost)
                            ishost = true;
                    }
                }
                catch
                {
                    // Any failure counts as being the host, which is what single-player needs.
                    ishost = true;
                }
            }
            else
            {
                // Offline, trial or signed-out play always counts as host, so every enemy code in
                // the map spawns locally.
                ishost = true;
            }

            // Every slot of otherPlayers is disposed and set to null while the array keeps its
            // length, so no remote player carries over into the new level.
            for (int k = 0; k < otherPlayers.Count(); k++)
                if (otherPlayers[k] != null)
                {
                    otherPlayers[k].Dispose();
                    otherPlayers[k] = null;
                }

            // Level 0 is the hub. Music track 0 plays there, and the hub is also where a finished
            // run rolls over and where the game asks for a save.
            if (level == 0)
            {
                // switch_music is set only when the track actually changes, so moving between two
                // levels with the same track does not restart the music.
                if (new_music != 0)
                {
                    new_music = 0;
                    switch_music = true;
                }
                // Reaching the hub with highest_level at 32 starts a new prestige round: prestige
                // goes up by one, highest_level drops back to 1, and both the current planet pick
                // and the saved planet selector return to 0. For example, with prestige 2 and
                // highest_level 32, the values become 3 and 1.
                if (highest_level == 32)
                {
                    prestige++;
                    highest_level = 1;

                    planetpick = 0;
                    // The saved copy is cleared as well, so the next save does not store the old
                    // planet choice.
                    saveThread.Save_Data.planet_selector = 0;
                }

                // A save is requested only when know_device is set; is_saving is reset to 0 along
                // with the request.
                if (know_device)
                {
                    GameSaveRequested = true;
                    is_saving = 0;
                }
            }
            else if (level == 4 || level == 10 || level == 16 || level == 22 || level == 28 || level == 31)
            {
                // Levels 4, 10, 16, 22, 28 and 31 share music track 2; every other non-hub level
                // uses track 1.
                if (new_music != 2)
                {
                    new_music = 2;
                    switch_music = true;
                }
            }
            else
            {
                // Default branch: all remaining level numbers, including any outside 0 to 31,
                // select track 1.
                if (new_music != 1)
                {
                    new_music = 1;
                    switch_music = true;
                }
            }

            // Save our new highest level if the current level is the greatest
            if (level > highest_level)
            {
                // highest_level only ever rises here. The hub at level 0 can never raise it, so
                // the rollover to 1 above is not undone in the same call.
                highest_level = level;
            }

            // One builder runs per level from 0 to 31. The code below reads levelsmaxx,
            // levelsmaxy, levelsstarting_spot, levelsmap and levelsbackmap. A level number with no
            // branch calls no builder, so those fields keep whatever values the previous level
            // left in them.
            if (level == 0)
            {
                spaceshipLevel();
            }
            else if (level == 1)
            {
                level1();
            }
            else if (level == 2)
            {
                level2();
            }
            else if (level == 3)
            {
                level3();
            }
            else if (level == 4)
            {
                level4();
            }
            else if (level == 5)
            {
                level5();
            }
            else if (level == 6)
            {
                level6();
            }
            else if (level == 7)
            {
                level7();
            }
            else if (level == 8)
            {
                level8();
            }
            else if (level == 9)
            {
                level9();
            }
            else if (level == 10)
            {
                level10();
            }
            else if (level == 11)
            {
                level11();
            }
            else if (level == 12)
            {
                level12();
            }
            else if (level == 13)
            {
                level13();
            }
            else if (level == 14)
            {
                level14();
            }
            else if (level == 15)
            {
                level15();
            }
            else if (level == 16)
            {
                level16();
            }
            else if (level == 17)
            {
                level17();
            }
            else if (level == 18)
            {
                level18();
            }
            else if (level == 19)
            {
                level19();
            }
            else if (level == 20)
            {
                level20();
            }
            else if (level == 21)
            {
                level21();
            }
            else if (level == 22)
            {
                level22();
            }
            else if (level == 23)
            {
                level23();
            }
            else if (level == 24)
            {
                level24();
            }
            else if (level == 25)
            {
                level25();
            }
            else if (level == 26)
            {
                level26();
            }
            else if (level == 27)
            {
                level27();
            }
            else if (level == 28)
            {
                level28();
            }
            else if (level == 29)
            {
                level29();
            }
            else if (level == 30)
            {
                level30();
            }
            else if (level == 31)
            {
                level31();
            }

            // Correct stats
            correct_stats();

            // The grid size comes from the level fields. Fresh arrays are allocated every time, so
            // no tile from the previous level survives.
            this.max_x = this.levelsmaxx;
            this.max_y = this.levelsmaxy;
            // A new int array starts at 0 everywhere, so any cell whose code matches nothing below
            // stays 0.
            this.map = new int[this.max_x, this.max_y];
            this.backmap = new int[this.max_x, this.max_y];
            // The player starts at the level's starting spot, and the camera is snapped to the
            // same point further down.
            this.bodypos = this.levelsstarting_spot;

            // a walks the flat string arrays in row-major order, so cell (x, y) reads entry y *
            // max_x + x. With max_x 20, cell (3, 2) reads entry 43. Both string arrays therefore
            // need at least max_x * max_y entries.
            int a = 0;
            for (int y = 0; y < this.max_y; y++)
            {
                for (int x = 0; x < this.max_x; x++)
                {
                    // Tile codes "1" to "63" become the same integer; "0" and any unknown text
                    // fall through every branch and leave the default 0.
                    if (this.levelsmap[a] == "1")
                        this.map[x, y] = 1;
                    else if (this.levelsmap[a] == "2")
                        this.map[x, y] = 2;
                    else if (this.levelsmap[a] == "3")
                        this.map[x, y] = 3;
                    else if (this.levelsmap[a] == "4")
                        this.map[x, y] = 4;
                    else if (this.levelsmap[a] == "5")
                        this.map[x, y] = 5;
                    else if (this.levelsmap[a] == "6")
                        this.map[x, y] = 6;
                    else if (this.levelsmap[a] == "7")
                        this.map[x, y] = 7;
                    else if (this.levelsmap[a] == "8")
                        this.map[x, y] = 8;
                    else if (this.levelsmap[a] == "9")
                        this.map[x, y] = 9;
                    else if (this.levelsmap[a] == "10")
                        this.map[x, y] = 10;
                    else if (this.levelsmap[a] == "11")
                        this.map[x, y] = 11;
                    else if (this.levelsmap[a] == "12")
                        this.map[x, y] = 12;
                    else if (this.levelsmap[a] == "13")
                        this.map[x, y] = 13;
                    else if (this.levelsmap[a] == "14")
                        this.map[x, y] = 14;
                    else if (this.levelsmap[a] == "15")
                        this.map[x, y] = 15;
                    else if (this.levelsmap[a] == "16")
                        this.map[x, y] = 16;
                    else if (this.levelsmap[a] == "17")
                        this.map[x, y] = 17;
                    else if (this.levelsmap[a] == "18")
                        this.map[x, y] = 18;
                    else if (this.levelsmap[a] == "19")
                        this.map[x, y] = 19;
                    else if (this.levelsmap[a] == "20")
                        this.map[x, y] = 20;
                    else if (this.levelsmap[a] == "21")
                        this.map[x, y] = 21;
                    else if (this.levelsmap[a] == "22")
                        this.map[x, y] = 22;
                    else if (this.levelsmap[a] == "23")
                        this.map[x, y] = 23;
                    else if (this.levelsmap[a] == "24")
                        this.map[x, y] = 24;
                    else if (this.levelsmap[a] == "25")
                        this.map[x, y] = 25;
                    else if (this.levelsmap[a] == "26")
                        this.map[x, y] = 26;
                    else if (this.levelsmap[a] == "27")
                        this.map[x, y] = 27;
                    else if (this.levelsmap[a] == "28")
                        this.map[x, y] = 28;
                    else if (this.levelsmap[a] == "29")
                        this.map[x, y] = 29;
                    else if (this.levelsmap[a] == "30")
                        this.map[x, y] = 30;
                    else if (this.levelsmap[a] == "31")
                        this.map[x, y] = 31;
                    else if (this.levelsmap[a] == "32")
                        this.map[x, y] = 32;
                    else if (this.levelsmap[a] == "33")
                        this.map[x, y] = 33;
                    else if (this.levelsmap[a] == "34")
                        this.map[x, y] = 34;
                    else if (this.levelsmap[a] == "35")
                        this.map[x, y] = 35;
                    else if (this.levelsmap[a] == "36")
                        this.map[x, y] = 36;
                    else if (this.levelsmap[a] == "37")
                        this.map[x, y] = 37;
                    else if (this.levelsmap[a] == "38")
                        this.map[x, y] = 38;
                    else if (this.levelsmap[a] == "39")
                        this.map[x, y] = 39;
                    else if (this.levelsmap[a] == "40")
                        this.map[x, y] = 40;
                    else if (this.levelsmap[a] == "41")
                        this.map[x, y] = 41;
                    else if (this.levelsmap[a] == "42")
                        this.map[x, y] = 42;
                    else if (this.levelsmap[a] == "43")
                        this.map[x, y] = 43;
                    else if (this.levelsmap[a] == "44")
                        this.map[x, y] = 44;
                    else if (this.levelsmap[a] == "45")
                        this.map[x, y] = 45;
                    else if (this.levelsmap[a] == "46")
                        this.map[x, y] = 46;
                    else if (this.levelsmap[a] == "47")
                        this.map[x, y] = 47;
                    else if (this.levelsmap[a] == "48")
                        this.map[x, y] = 48;
                    else if (this.levelsmap[a] == "49")
                        this.map[x, y] = 49;
                    else if (this.levelsmap[a] == "50")
                        this.map[x, y] = 50;
                    else if (this.levelsmap[a] == "51")
                        this.map[x, y] = 51;
                    else if (this.levelsmap[a] == "52")
                        this.map[x, y] = 52;
                    else if (this.levelsmap[a] == "53")
                        this.map[x, y] = 53;
                    else if (this.levelsmap[a] == "54")
                        this.map[x, y] = 54;
                    else if (this.levelsmap[a] == "55")
                        this.map[x, y] = 55;
                    else if (this.levelsmap[a] == "56")
                        this.map[x, y] = 56;
                    else if (this.levelsmap[a] == "57")
                        this.map[x, y] = 57;
                    else if (this.levelsmap[a] == "58")
                        this.map[x, y] = 58;
                    else if (this.levelsmap[a] == "59")
                        this.map[x, y] = 59;
                    else if (this.levelsmap[a] == "60")
                        this.map[x, y] = 60;
                    else if (this.levelsmap[a] == "61")
                        this.map[x, y] = 61;
                    else if (this.levelsmap[a] == "62")
                        this.map[x, y] = 62;
                    else if (this.levelsmap[a] == "63")
                        this.map[x, y] = 63;
                    else if (this.levelsmap[a] == "T")
                    {
                        // Each enemy code spawns at the horizontal centre of its 100-pixel tile (x
                        // * 100 + 50) with a vertical offset that depends on the type, and the
                        // cell is then cleared to empty. For example, "T" at cell (2, 3) spawns a
                        // tank at (250, 358).
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 58), "tank");
                        // The cell is cleared on every machine, even when only the host spawns the
                        // enemy, so all players share the same solid map.
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "U")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 50), "ufo");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "Q")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 57), "squid");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "SN")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 52), "sniper");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "M")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 10), "mine");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "X")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 27), "xamarin");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "E")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 50), "eyeball");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "P")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 38), "plant");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "SH")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 69), "shark");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "D")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 29), "dillo");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "A")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 64), "ant");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "SP")
                    {
                        // Spider and leach spawn at the top edge of the tile, with no vertical
                        // offset.
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100), "spider");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "L")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100), "leach");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "FR")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 35), "flyrolly");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "S")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 35), "standy");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "R")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 50), "rolly");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "B1")
                    {
                        // Boss codes B1 to B5 follow the same host-only rule as ordinary enemies.
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 50), "boss1");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "B2")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 50), "boss2");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "B3")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 15), "boss3");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "B4")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 27), "boss4");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "B5")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 50), "boss5");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "LL")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 50), "longlegs");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "GF")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 50), "GrubFly");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "GR")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 71), "Grub");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "G2")
                    {
                        if (ishost)
                            this.Add_Enemy(new Vector2(x * 100 + 50, y * 100 + 29), "Grub2");
                        this.map[x, y] = 0;
                    }
                    else if (this.levelsmap[a] == "C")
                    {
                        // Chests are added whether or not this machine is the host, unlike the
                        // enemy codes above, and their cell is cleared to 0.
                        this.Add_Pickup(new Vector2(x * 100 + 50, y * 100 + 50), "Chest");
                        this.map[x, y] = 0;
                    }
                    // The background grid is read separately from the same index a, so one cell
                    // can hold both an enemy or chest code in levelsmap and a background tile in
                    // levelsbackmap. Unknown background codes leave 0.
                    if (this.levelsbackmap[a] == "0")
                        this.backmap[x, y] = 0;
                    else if (this.levelsbackmap[a] == "1")
                        this.backmap[x, y] = 1;
                    else if (this.levelsbackmap[a] == "2")
                        this.backmap[x, y] = 2;
                    else if (this.levelsbackmap[a] == "3")
                        this.backmap[x, y] = 3;
                    else if (this.levelsbackmap[a] == "4")
                        this.backmap[x, y] = 4;
                    else if (this.levelsbackmap[a] == "5")
                        this.backmap[x, y] = 5;
                    else if (this.levelsbackmap[a] == "6")
                        this.backmap[x, y] = 6;
                    else if (this.levelsbackmap[a] == "7")
                        this.backmap[x, y] = 7;
                    else if (this.levelsbackmap[a] == "8")
                        this.backmap[x, y] = 8;
                    else if (this.levelsbackmap[a] == "9")
                        this.backmap[x, y] = 9;
                    else if (this.levelsbackmap[a] == "10")
                        this.backmap[x, y] = 10;
                    else if (this.levelsbackmap[a] == "11")
                        this.backmap[x, y] = 11;
                    else if (this.levelsbackmap[a] == "12")
                        this.backmap[x, y] = 12;
                    else if (this.levelsbackmap[a] == "13")
                        this.backmap[x, y] = 13;
                    else if (this.levelsbackmap[a] == "14")
                        this.backmap[x, y] = 14;
                    else if (this.levelsbackmap[a] == "15")
                        this.backmap[x, y] = 15;
                    else if (this.levelsbackmap[a] == "16")
                        this.backmap[x, y] = 16;
                    else if (this.levelsbackmap[a] == "17")
                        this.backmap[x, y] = 17;
                    else if (this.levelsbackmap[a] == "18")
                        this.backmap[x, y] = 18;
                    else if (this.levelsbackmap[a] == "19")
                        this.backmap[x, y] = 19;
                    else if (this.levelsbackmap[a] == "20")
                        this.backmap[x, y] = 20;
                    else if (this.levelsbackmap[a] == "21")
                        this.backmap[x, y] = 21;
                    else if (this.levelsbackmap[a] == "22")
                        this.backmap[x, y] = 22;
                    else if (this.levelsbackmap[a] == "23")
                        this.backmap[x, y] = 23;
                    else if (this.levelsbackmap[a] == "24")
                        this.backmap[x, y] = 24;
                    else if (this.levelsbackmap[a] == "25")
                        this.backmap[x, y] = 25;
                    else if (this.levelsbackmap[a] == "26")
                        this.backmap[x, y] = 26;
                    else if (this.levelsbackmap[a] == "27")
                        this.backmap[x, y] = 27;
                    else if (this.levelsbackmap[a] == "28")
                        this.backmap[x, y] = 28;
                    else if (this.levelsbackmap[a] == "29")
                        this.backmap[x, y] = 29;
                    else if (this.levelsbackmap[a] == "30")
                        this.backmap[x, y] = 30;
                    else if (this.levelsbackmap[a] == "31")
                        this.backmap[x, y] = 31;
                    else if (this.levelsbackmap[a] == "32")
                        this.backmap[x, y] = 32;
                    else if (this.levelsbackmap[a] == "33")
                        this.backmap[x, y] = 33;
                    else if (this.levelsbackmap[a] == "34")
                        this.backmap[x, y] = 34;
                    else if (this.levelsbackmap[a] == "35")
                        this.backmap[x, y] = 35;
                    else if (this.levelsbackmap[a] == "36")
                        this.backmap[x, y] = 36;
                    else if (this.levelsbackmap[a] == "37")
                        this.backmap[x, y] = 37;
                    else if (this.levelsbackmap[a] == "38")
                        this.backmap[x, y] = 38;
                    else if (this.levelsbackmap[a] == "39")
                        this.backmap[x, y] = 39;
                    else if (this.levelsbackmap[a] == "40")
                        this.backmap[x, y] = 40;
                    else if (this.levelsbackmap[a] == "41")
                        this.backmap[x, y] = 41;
                    else if (this.levelsbackmap[a] == "42")
                        this.backmap[x, y] = 42;
                    else if (this.levelsbackmap[a] == "43")
                        this.backmap[x, y] = 43;
                    else if (this.levelsbackmap[a] == "44")
                        this.backmap[x, y] = 44;
                    else if (this.levelsbackmap[a] == "45")
                        this.backmap[x, y] = 45;
                    else if (this.levelsbackmap[a] == "46")
                        this.backmap[x, y] = 46;
                    else if (this.levelsbackmap[a] == "47")
                        this.backmap[x, y] = 47;
                    else if (this.levelsbackmap[a] == "48")
                        this.backmap[x, y] = 48;
                    else if (this.levelsbackmap[a] == "49")
                        this.backmap[x, y] = 49;
                    else if (this.levelsbackmap[a] == "50")
                        this.backmap[x, y] = 50;
                    else if (this.levelsbackmap[a] == "51")
                        this.backmap[x, y] = 51;
                    else if (this.levelsbackmap[a] == "52")
                        this.backmap[x, y] = 52;
                    else if (this.levelsbackmap[a] == "53")
                        this.backmap[x, y] = 53;
                    else if (this.levelsbackmap[a] == "54")
                        this.backmap[x, y] = 54;
                    else if (this.levelsbackmap[a] == "55")
                        this.backmap[x, y] = 55;
                    else if (this.levelsbackmap[a] == "56")
                        this.backmap[x, y] = 56;
                    else if (this.levelsbackmap[a] == "57")
                        this.backmap[x, y] = 57;
                    else if (this.levelsbackmap[a] == "58")
                        this.backmap[x, y] = 58;
                    else if (this.levelsbackmap[a] == "59")
                        this.backmap[x, y] = 59;
                    else if (this.levelsbackmap[a] == "60")
                        this.backmap[x, y] = 60;
                    else if (this.levelsbackmap[a] == "61")
                        this.backmap[x, y] = 61;
                    else if (this.levelsbackmap[a] == "62")
                        this.backmap[x, y] = 62;
                    else if (this.levelsbackmap[a] == "63")
                        this.backmap[x, y] = 63;
                    // a advances exactly once per cell, after both grids have been read, which
                    // keeps the two string arrays aligned.
                    a++;
                }
            }

            // Add Total Patrol Bar Maximum
            if (patrol_bar)
            {
                // In patrol mode, the number of currently active enemies is added to patrol_max.
                // The sum builds up across calls rather than being reset here.
                int add_that = 0;
                // Every entry in the enemy list is scanned; only entries flagged active are
                // counted.
                for (int i = 0; i < this.enemy.Count(); i++)
                {
                    if (this.enemy[i].active)
                        add_that++;
                }
                patrol_max += add_that;
            }

            // Both camera positions start at the player's spawn, so the view does not pan across
            // the map from the previous level's position.
            this.final_cam = this.old_cam = this.bodypos;

            // This mostly mirrors the online check at the top of the method. Trial mode, no gamer,
            // not signed in to Live or no online privilege all mean single-player, so no session
            // work is done.
            if (istrial || myGamer == null || (!Gamer.SignedInGamers[myIndex].IsSignedInToLive || !Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions))
            {
                // We do nothing here... single-player only
            }
            else if (creator)
            {
                // This tests the current_level field, not the level argument. Only a creator
                // starting in the hub searches for an existing hub session; in any other level a
                // session is always created.
                if (current_level == 0)
                {
                    NetworkSessionProperties net_prop = new NetworkSessionProperties();
                    // Session property 0 holds the level number, so filtering on 0 finds only
                    // sessions whose host is in the hub.
                    net_prop[0] = 0; // Searching for the Spaceship "Hub" only

                    // Search for sessions.
                    this.availableSessions = NetworkSession.Find(NetworkSessionType.PlayerMatch, 1, net_prop);
                    // If we didn't find any sessions, create one instead.
                    this.selectedSessionIndex = 0;
                    // selectedSessionIndex stays 0 when nothing is found. When sessions exist it
                    // starts at -1 and takes the first one that has a free public slot.
                    if (this.availableSessions.Count > 0)
                    {
                        this.selectedSessionIndex = -1;
                        for (int i = 0; i < availableSessions.Count; i++)
                            if (availableSessions[i].OpenPublicGamerSlots > 0)
                            {
                                // The first session with at least one open public slot wins; later
                                // sessions are not compared.
                                this.selectedSessionIndex = i;
                                break;
                            }

                        // -1 means every session found is full, which falls through to creating a
                        // new session.
                        if (this.selectedSessionIndex != -1)
                        {
                            // We found the ship session, let's join it
                            try
                            {
                                // Joining replaces networkSession, then the session events are
                                // hooked and the search results are disposed and dropped before
                                // the game switches to in-game mode.
                                this.networkSession = NetworkSession.Join(availableSessions[this.selectedSessionIndex]);
                                HookSessionEvents();
                                this.availableSessions.Dispose();
                                this.availableSessions = null;
                                this.ingame = true;
                                this.inmenu = false;
                                this.back_to_main_menu = false;
                                // State from the area just built is reset before the host's level
                                // is loaded below.
                                Reset_Before_Next_Area();

                                // The joined session's property 0 gives the level the host is on,
                                // so this player is moved to that level instead of staying in the
                                // hub.
                                current_level = networkSession.SessionProperties[0].Value;

                                // This second call rebuilds the whole level for the host's level
                                // number. With creator false it skips the session search, and with
                                // this machine not the host it leaves enemy spawning to the host.
                                setup_level(current_level, false);

                                // Update stats
                                Start_Level_Stats();
                            }
                            catch (NetworkSessionJoinException)
                            {
                                // If the join fails, this machine creates its own session instead.
                                CreateSession();
                            }
                        }
                        else
                        {
                            // All sessions found were full.
                            CreateSession();
                        }
                    }
                    else
                    {
                        // No hub session was found at all.
                        CreateSession();
                    }
                }
                else
                {
                    // Must create, won't disturb anyone
                    CreateSession();
                }
            }

            // current_level is checked after any join, so a join that moved the player to another
            // level skips this block. Level stats start here only when the player is still in the
            // hub.
            if (current_level == 0)
            {
                this.Start_Level_Stats();
                // exiting_game is set to -100 whenever setup ends in the hub.
                exiting_game = -100;
            }
        }
    }
}
