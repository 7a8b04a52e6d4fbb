/*
 * Handles what happens when the player's life is checked, enemy collision against the tile map,
 * the camera, network session setup and gamer tracking, and clearing pooled objects between areas
 * for the partial Game1 class. if_dead either revives, kills or applies on-hit effects to the
 * local player, drawing on the shared pools through Add_Popup, Add_Debris, Add_Blood and
 * Add_Bullet. can_move tests one enemy against nearby solid cells of map and clears the shared
 * can_*_checke flags. CreateSession builds the session properties, picks a Live or local session,
 * and hooks GamerJoined and GamerLeft before starting the game. Those handlers attach a tempPlayer
 * to each remote gamer and remove departing gamers from otherPlayers. Reset_Before_Next_Area
 * returns the pools to an inactive state so the next area starts empty.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace LootorDie2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Methods


        /// <summary>
        /// Decides the player's state from life. At zero or below, a passive chance may revive the
        /// player; otherwise death sets up the scattered body parts and blood. Above zero, the fire
        /// shield and earth barrier effects are applied instead.
        /// </summary>
        public void if_dead()
        {
            if (life <= 0)
            {

                // The revive chance grows with the fourth passive amount. R.Next(0, 101) returns 0
                // to 100, so an amount of 20 gives a threshold of 30 and revives on 30 of the 101
                // possible rolls.
                if (passive_amounts[3] > 0)
                {
                    if (R.Next(0, 101) < (int)(passive_amounts[3] * 1.5f))
                    {
                        // Revival restores half of lifemax, truncated, so a lifemax of 151 gives
                        // 75. The early return skips the whole death sequence.
                        life = (int)(lifemax * .50f);
                        Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, life.ToString(), Color.Green);
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 position = new Vector2(0, 0);
                            // Random.Next excludes its upper bound, so each debris piece lands
                            // from 20 pixels left or above the body to 19 pixels right or below
                            // it.
                            position.X = R.Next((int)(bodypos.X - 20), (int)(bodypos.X + 20));
                            position.Y = R.Next((int)(bodypos.Y - 20), (int)(bodypos.Y + 20));
                            Add_Debris(9, position);
                        }
                        return;
                    }
                }


                // Clamps a negative life to zero so later display or checks see exactly zero.
                life = 0;

                play_sound_nearby(2, bodypos);

                // Sets up four separate pieces, one per index of the draw_, speedx_, speedy_,
                // direction_ and rot_ arrays, each flying off in a random direction.
                for (int i = 0; i < 4; i++)
                {
                    draw_[i] = true;
                    // Horizontal speed is drawn from -4 to 4. Zero is replaced by 1 so that every
                    // piece moves sideways.
                    speedx_[i] = R.Next(-4, 5);
                    if (speedx_[i] == 0)
                    {
                        speedx_[i] = 1;
                    }
                    if (R.Next(0, 2) == 1)
                        speedy_[i] = 4;
                    else
                        speedy_[i] = -4;
                    if (R.Next(0, 2) == 1)
                        direction_[i] = "right";
                    else
                        direction_[i] = "left";
                    rot_[i] = 0;
                    // Puts the gun, head and legs at fixed vertical offsets from the body centre
                    // (20 and 50 above, 25 below), so the pieces start from where they were drawn.
                    gunpos = headpos = legpos = bodypos;
                    gunpos.Y = bodypos.Y - 20;
                    headpos.Y = bodypos.Y - 50;
                    legpos.Y = bodypos.Y + 25;
                }
                Vector2 pos = new Vector2(0, 0);
                // The number of blood splats is 50, scattered inside the body rectangle.
                for (int i = 0; i < 50; i++)
                {
                    // Width and Height are halved with integer division, and the exclusive upper
                    // bound of R.Next means a splat never lands on the right or bottom edge
                    // itself.
                    pos.X = R.Next((int)(bodypos.X - bodies_rectangles[mybody].Width / 2), (int)(bodypos.X + bodies_rectangles[mybody].Width / 2));
                    pos.Y = R.Next((int)(bodypos.Y - bodies_rectangles[mybody].Height / 2), (int)(bodypos.Y + bodies_rectangles[mybody].Height / 2));
                    Add_Blood(2, pos);
                }
            }
            else
            {
                    // With the fire shield active, eight bullets fan out from the gun at steps of
                    // about a quarter of pi radians, covering all directions. Each carries half
                    // the damage value, truncated, so a damage of 25 gives 12 per bullet.
                    if (fire_shield > 0)
                    {
                        int damage_ = (int)(damage * .5f);
                        Add_Bullet(9, new Vector2(gunpos.X + bodypos.X, gunpos.Y + bodypos.Y), 0, 10, SpriteEffects.None, damage_, "player", -2);
                        Add_Bullet(9, new Vector2(gunpos.X + bodypos.X, gunpos.Y + bodypos.Y), -3.14f, 10, SpriteEffects.None, damage_, "player", -2);
                        Add_Bullet(9, new Vector2(gunpos.X + bodypos.X, gunpos.Y + bodypos.Y), -1.57f, 10, SpriteEffects.None, damage_, "player", -2);
                        Add_Bullet(9, new Vector2(gunpos.X + bodypos.X, gunpos.Y + bodypos.Y), 1.57f, 10, SpriteEffects.None, damage_, "player", -2);
                        Add_Bullet(9, new Vector2(gunpos.X + bodypos.X, gunpos.Y + bodypos.Y), -2.355f, 10, SpriteEffects.None, damage_, "player", -2);
                        Add_Bullet(9, new Vector2(gunpos.X + bodypos.X, gunpos.Y + bodypos.Y), 2.355f, 10, SpriteEffects.None, damage_, "player", -2);
                        Add_Bullet(9, new Vector2(gunpos.X + bodypos.X, gunpos.Y + bodypos.Y), -0.785f, 10, SpriteEffects.None, damage_, "player", -2);
                        Add_Bullet(9, new Vector2(gunpos.X + bodypos.X, gunpos.Y + bodypos.Y), 0.785f, 10, SpriteEffects.None, damage_, "player", -2);


                        // The same damage is only written to the network packet when the local
                        // gamer is signed in to Live, is allowed online sessions and the game is
                        // not a trial. Without these checks, single player or trial games would
                        // try to write session data.
                        if (myGamer != null)
                        {
                            if (SignedInGamer.SignedInGamers[myIndex].IsSignedInToLive)
                            {
                                if (SignedInGamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && istrial == false)
                                {
                                    // This only adds the data to packetWriter, which is sent
                                    // elsewhere. Any exception while writing leads to
                                    // exit_gracefully rather than a crash.
                                    try
                                    {
                                        // 15 is written as a byte and damage_ as a ushort.
                                        // Values outside 0 to 255 and 0 to 65535 wrap.
                                        packetWriter.Write((byte)15);
                                        packetWriter.Write((ushort)damage_);
                                    }
                                    catch
                                    {
                                        exit_gracefully();
                                    }
                                }
                            }
                        }
                    }


                    // The earth barrier heals a fifth of lifemax and caps the result at lifemax.
                    // With lifemax 150, life 140 becomes 170 and is clamped to 150.
                    if (earth_barrier > 0)
                    {
                        if (life > 0)
                        {
                            life += (int)(lifemax * .2f);
                            if (life > lifemax)
                            {
                                life = lifemax;
                            }
                            // The popup always shows the nominal heal, 30 in the example above,
                            // even when the cap made the real gain smaller.
                            Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, ((int)(.2f * lifemax)).ToString(), Color.Green);
                        }
                    }
            }
        }

        #region can_move
        /// <summary>
        /// Tests the enemy at index against solid tiles within two 100-pixel cells in each
        /// direction. It clears can_up_checke, can_down_checke, can_right_checke or can_left_checke
        /// for each blocked direction. On the host it also pushes the enemy out of the tile. This
        /// method only ever clears those flags, so they stay false until set again somewhere else.
        /// </summary>
        public void can_move(int index)
        {
            Vector2 monpos = enemy[index].pos;
            // By default the collision box uses half the enemy's rectangle as its half-width and
            // half-height. The type checks below override this with fixed half-extents for known
            // enemy types.
            int monwidth = enemies_rectangles[enemy[index].myrectangle].Width / 2;
            int monheight = enemies_rectangles[enemy[index].myrectangle].Height / 2;

            if (enemy[index].type == "squid")
            {
                monwidth = 30 + 3;
                monheight = 40 + 2;
            }
            if (enemy[index].type == "tank")
            {
                monwidth = 24 + 3;
                monheight = 40 + 1;
            }
            if (enemy[index].type == "ufo")
            {
                monwidth = 50 + 1;
                monheight = 25 + 3;
            }
            if (enemy[index].type == "leach")
            {
                monwidth = 59 + 4;
                monheight = 24 + 2;
            }
            if (enemy[index].type == "dillo")
            {
                monwidth = 132 + 6;
                monheight = 68 + 2;
            }
            if (enemy[index].type == "ant")
            {
                monwidth = 53 + 7;
                monheight = 33 + 2;
            }
            if (enemy[index].type == "Grub" || enemy[index].type == "Grub2")
            {
                monwidth = 21;
                monheight = 28;
            }
            if (enemy[index].type == "flyrolly")
            {
                monwidth = 48 + 6;
                monheight = 42 + 6;
            }
            if (enemy[index].type == "rolly")
            {
                monwidth = 43 + 5;
                monheight = 43 + 5;
            }
            if (enemy[index].type == "standy")
            {
                monwidth = 48;
                monheight = 63;
            }
            if (enemy[index].type == "GrubFly")
            {
                monwidth = 18;
                monheight = 28;
            }
            if (enemy[index].type == "longlegs")
            {
                monwidth = 26 + 0;
                monheight = 44 + 14;
            }
            if (enemy[index].type == "boss1")
            {
                monwidth = 50;
                monheight = 50;
            }
            if (enemy[index].type == "boss2")
            {
                monwidth = 26 + 12;
                monheight = 56 + 5;
            }
            if (enemy[index].type == "boss3")
            {
                monwidth = 65 + 84;
                monheight = 73 + 12;
            }
            if (enemy[index].type == "boss5")
            {
                monwidth = 71 + 24;
                monheight = 89 + 17;
            }
            if (enemy[index].type == "boss4")
            {
                monwidth = 35 + 10;
                monheight = 58 + 14;
            }
            if (enemy[index].type == "plant")
            {
                monwidth = 21 + 13;
                monheight = 55 + 8;
            }
            if (enemy[index].type == "eyeball")
            {
                monwidth = 29 + 20;
                monheight = 29 + 13;
            }
            if (enemy[index].type == "xamarin")
            {
                monwidth = 26 + 8;
                monheight = 64 + 7;
            }
            if (enemy[index].type == "mine")
            {
                monwidth = 28 + 8;
                monheight = 9 + 9;
            }
            if (enemy[index].type == "sniper")
            {
                monwidth = 21 + 12;
                monheight = 32 + 15;
            }
            if (enemy[index].type == "shark")
            {
                monwidth = 21;
                monheight = 30;
            }

            // Turns the pixel position into a cell index by removing the remainder and dividing by
            // 100. For example, X = 357 becomes cell 3.
            monpos.X = (int)((monpos.X - monpos.X % 100) / 100);
            monpos.Y = (int)((monpos.Y - monpos.Y % 100) / 100);

            // Covers cells from two before to two after the enemy's cell on each axis, a five by
            // five block. The bounds check keeps indices inside map.
            for (int i = (int)monpos.X - 2; i < (int)monpos.X + 3; i += 1)
            {
                for (int t = (int)monpos.Y - 2; t < (int)monpos.Y + 3; t += 1)
                {
                    if (i > -1 && i < max_x && t > -1 && t < max_y)
                    {
                        if (map[i, t] > 0)
                        {
                            bool yset = false;
                            bool xset = false;
                            // A zero speed would make the sweep tests below identical to a plain
                            // overlap test, so a zero speed is set to 1 for this cell. It is
                            // restored afterwards so the enemy's real motion does not change.
                            if (enemy[index].yspeed == 0)
                            {
                                yset = true;
                                enemy[index].yspeed = 1;
                            }
                            if (enemy[index].xspeed == 0)
                            {
                                xset = true;
                                enemy[index].xspeed = 1;
                            }
                            bool change = false;

                            // Upward test: the box, stretched upward by yspeed, overlaps this
                            // cell. A hit sets change, which skips the down, right and left tests
                            // for this cell.
                            if (enemy[index].pos.X + monwidth >= i * 100 && enemy[index].pos.X - monwidth <= i * 100 + 100 && enemy[index].pos.Y + monheight >= t * 100 && enemy[index].pos.Y - monheight - enemy[index].yspeed <= t * 100 + 100)
                            {
                                change = true;
                                can_up_checke = false;

                                // Only an enemy whose centre is at or below the bottom of the cell
                                // is snapped. For cell row 2, which spans 200 to 300, the enemy is
                                // moved to Y = 300 + monheight + 1, just under the tile.
                                if (enemy[index].pos.Y >= t * 100 + 100)
                                {
                                    // Only the host moves the enemy here, so other machines do not
                                    // fight over positions they receive from the host.
                                    if (ishost)
                                    {
                                        enemy[index].pos.Y = t * 100 + 100 + (monheight + 1);
                                    }
                                }
                            }

                            // Downward test, with the box stretched downward by yspeed. It does
                            // not set change, so the right and left tests still run after a floor
                            // hit.
                            if (!(change) && enemy[index].pos.X + monwidth >= i * 100 && enemy[index].pos.X - monwidth <= i * 100 + 100 && enemy[index].pos.Y + monheight + enemy[index].yspeed >= t * 100 && enemy[index].pos.Y - monheight <= t * 100 + 100)
                            {
                                can_down_checke = false;
                                if (enemy[index].pos.Y <= t * 100)
                                {
                                    if (ishost)
                                    {
                                        // Puts the enemy one pixel above the tile's top edge so
                                        // the box no longer overlaps it.
                                        enemy[index].pos.Y = t * 100 - (monheight + 1);
                                    }
                                }
                            }
                            // Rightward test, with the box stretched right by xspeed. A hit sets
                            // change, so the left test is skipped for this cell.
                            if (!(change) && enemy[index].pos.X + monwidth + enemy[index].xspeed >= i * 100 && enemy[index].pos.X - monwidth <= i * 100 + 100 && enemy[index].pos.Y + monheight >= t * 100 && enemy[index].pos.Y - monheight <= t * 100 + 100)
                            {
                                change = true;
                                can_right_checke = false;
                                if (enemy[index].pos.X <= i * 100)
                                {
                                    if (ishost)
                                    {
                                        enemy[index].pos.X = i * 100 - (monwidth + 1);
                                    }
                                }
                            }
                            // Leftward test, with the box stretched left by xspeed. It is only
                            // reached when neither the up nor the right test matched.
                            if (!(change) && enemy[index].pos.X + monwidth >= i * 100 && enemy[index].pos.X - monwidth - enemy[index].xspeed <= i * 100 + 100 && enemy[index].pos.Y + monheight >= t * 100 && enemy[index].pos.Y - monheight <= t * 100 + 100)
                            {
                                can_left_checke = false;
                                if (enemy[index].pos.X >= i * 100 + 100)
                                {
                                    if (ishost)
                                    {
                                        enemy[index].pos.X = i * 100 + 100 + (monwidth + 1);
                                    }
                                }
                            }



                            if (yset)
                            {
                                enemy[index].yspeed = 0.0f;
                            }
                            if (xset)
                            {
                                enemy[index].xspeed = 0.0f;
                            }
                        }
                    }
                }
            }
        }
        #endregion








        #region cameraSetup
        /// <summary>
        /// Sets an 800 by 480 viewport at the origin and a perspective projection with a 45 degree
        /// field of view. The projection uses a fixed 4:3 aspect ratio and clip planes at 1 and
        /// 10000.
        /// </summary>
        public void cameraSetup()
        {
            view.Width = 800;
            view.Height = 480;
            view.X = 0;
            view.Y = 0;

            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.PiOver4, 4.0f / 3.0f, 1, 10000);
        }
        #endregion


        #region CreateSession
        /// <summary>
        /// Property 0 holds the current level and property 1 the prestige, which is forced to 0 for
        /// level 0. Level 0 decides both the session size and whether host migration is allowed.
        /// </summary>
        public void CreateSession()
        {
            // Ensure any existing network session is disposed of before
            // attempting to create a new session.
            if (networkSession != null)
            {
                networkSession.Dispose();
                networkSession = null;
            }

            NetworkSessionProperties networkProperties = new NetworkSessionProperties();
            networkProperties[0] = current_level;



            if (current_level == 0)
            {
                networkProperties[1] = 0;
            }
            else
            {
                networkProperties[1] = prestige;
            }


            // The flag ends up true when the local gamer cannot go online, the game is a trial, or
            // any signed-in profile lacks Live or online privileges. In any of those cases a
            // local-only session is created instead of a Live match.
            bool havent_non_local_profiles = false;
            if (istrial == false && myGamer != null && SignedInGamer.SignedInGamers[myIndex].IsSignedInToLive && SignedInGamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions)
            {
                // Empty controller slots come back as null and are skipped. The loop stops at the
                // first profile that cannot play online.
                foreach (SignedInGamer g in SignedInGamer.SignedInGamers)
                {
                    if (g != null)
                    {
                        if (g.IsSignedInToLive && g.Privileges.AllowOnlineSessions == true)
                        {
                        }
                        else
                        {
                            havent_non_local_profiles = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                havent_non_local_profiles = true;
            }
            if (havent_non_local_profiles == false)
            {
                if (networkProperties[0] == 0)
                {
                    //host the mp lobby, or start the single player game
                    networkSession = NetworkSession.Create(NetworkSessionType.PlayerMatch, 4, 16, 0, networkProperties);
                }
                else
                {
                    //pvp, don't need 16 people...
                    networkSession = NetworkSession.Create(NetworkSessionType.PlayerMatch, 4, 4, 0, networkProperties);
                }
            }
            else
            {
                // A local session allows up to four local gamers and four in total, so it never
                // reaches the network.
                networkSession = NetworkSession.Create(NetworkSessionType.Local, 4, 4, 0, networkProperties);
            }

            if (networkProperties[0] == 0)
            {
                // Host migration is only enabled at level 0, so the session can continue when the
                // host leaves there. At any other level it ends with the host.
                networkSession.AllowHostMigration = true;
            }
            else
            {
                networkSession.AllowHostMigration = false;
            }

            // Gamers may join after StartGame. The events are hooked before StartGame so the joins
            // that follow are seen by the handlers.
            networkSession.AllowJoinInProgress = true;

            // Hook session events.
            HookSessionEvents();

            networkSession.StartGame();
        }


        /// <summary>
        /// After creating or joining a network session, we must subscribe to
        /// some events to receive automatic notifications of changes in the
        /// state of the session.
        /// </summary>
        public void HookSessionEvents()
        {
            networkSession.GamerJoined += networkSession_GamerJoined;
            networkSession.GamerLeft += networkSession_GamerLeft;
        }


        /// <summary>
        /// This event handler will be called when a gamer leaves a networked game.
        /// It removes the matching remote player.
        /// </summary>
        public void networkSession_GamerLeft(object sender, GamerLeftEventArgs e)
        {
            // Checks every slot of otherPlayers, so any slot bound to the leaving gamer is
            // disposed and freed for Add_Temp_Camera.
            for (int i = 0; i < otherPlayers.Count(); i += 1)
            {
                if (otherPlayers[i] != null)
                {
                    if (otherPlayers[i].theGamer == e.Gamer)
                    {
                        Add_Message(otherPlayers[i].theGamer.Gamertag + " quit.");
                        otherPlayers[i].Dispose();
                        otherPlayers[i] = null;
                    }
                }
            }

            // Clears the tag so the departed gamer no longer holds its tempPlayer.
            e.Gamer.Tag = null;
        }

        /// <summary>
        /// This event handler will be called whenever a new gamer joins the session.
        /// It tags each non-local gamer with a tempPlayer instance.
        /// </summary>
        public void networkSession_GamerJoined(object sender, GamerJoinedEventArgs e)
        {
            // Local gamers are left untagged. Only remote gamers get a tempPlayer, which GetPlayer
            // later reads back through Tag.
            if (!e.Gamer.IsLocal)
            {
                e.Gamer.Tag = new tempPlayer(this);
            }
        }
        #endregion
        /// <summary>
        /// Looks through the signed-in gamers and returns the Tag of the first one that matches, or
        /// a fresh tempPlayer when none does. Outside trial mode the condition holds for the first
        /// signed-in gamer whatever gamertag is passed. The as cast yields null when that Tag is
        /// not a tempPlayer.
        /// </summary>
        private tempPlayer GetPlayer(string gamertag)
        {
            SignedInGamer theGamer;

            // The enumerator is disposed by the using block even when the loop returns early.
            using (GamerCollection<SignedInGamer>.GamerCollectionEnumerator e = SignedInGamer.SignedInGamers.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    theGamer = e.Current;

                    if (Guide.IsTrialMode == false || (theGamer.Gamertag == gamertag && theGamer.IsGuest == false && theGamer.IsSignedInToLive && theGamer.Privileges.AllowOnlineSessions == true))
                    {
                        return theGamer.Tag as tempPlayer;
                    }
                }
            }
            return new tempPlayer(this);
        }
        #region Add Functions



        /// <summary>
        /// Places temp in the first empty slot of otherPlayers and marks it active. When every slot
        /// is taken, temp is not stored.
        /// </summary>
        public void Add_Temp_Camera(tempPlayer temp)
        {
            for (int i = 0; i < otherPlayers.Count(); i += 1)
            {
                if (otherPlayers[i] == null)
                {
                    otherPlayers[i] = temp;
                    otherPlayers[i].active = true;
                    return;
                }
            }
        }


        /// <summary>
        /// A popup with lifespan 0 counts as free, and the first free one is reused through Reset.
        /// When all are in use, the new popup is simply not shown.
        /// </summary>
        public void Add_Popup(Vector2 npos, int nlifespan, string ntext, Color ncolor)
        {
            for (int i = 0; i < popups.Count(); i += 1)
            {
                if (popups[i].lifespan == 0)
                {
                    popups[i].Reset(npos, nlifespan, ntext, ncolor);
                    return;
                }
            }
        }
        #endregion


        #region Reset
        /// <summary>
        /// Returns gameplay state to a clean starting point before the next area loads. It turns
        /// off the patrol, win, boss and flag bars, zeroes the boss life, resets pickups, frees
        /// popups and replaces every enemy, debris, blood and bullet entry with an inactive object.
        /// </summary>
        public void Reset_Before_Next_Area()
        {
            patrol_bar = false;
            you_win = false;
            boss_bar = false;
            flag_bar = false;
            boss_life = 0;
            boss_lifemax = 0;
            for (int i = 0; i < pickups.Count(); i += 1)
            {
                pickups[i].Reset();
            }
            for (int i = 0; i < popups.Count(); i += 1)
            {
                // Setting lifespan to 0 is what Add_Popup treats as free, so this releases every
                // popup.
                popups[i].lifespan = 0;
            }
            for (int i = 0; i < enemy.Count(); i += 1)
            {
                // Each enemy slot gets a new inactive object with zero life rather than having its
                // fields changed, so nothing from the previous area stays in it.
                Enemy temp = new Enemy(new Vector2(0, 0), "");
                temp.active = false;
                temp.life = 0;
                enemy[i] = temp;
            }
            for (int i = 0; i < debris.Count(); i += 1)
            {
                Debris temp = new Debris(0, new Vector2(0, 0));
                debris[i] = temp;
                debris[i].active = false;
            }
            for (int i = 0; i < blood.Count(); i += 1)
            {
                Blood temp = new Blood(0, new Vector2(0, 0));
                blood[i] = temp;
                blood[i].active = false;
            }
            for (int i = 0; i < bullet.Count(); i += 1)
            {
                // Bullets are replaced the same way and marked inactive, which clears any that
                // were still in flight when the area ended.
                bullet[i] = new Bullet(0, Vector2.Zero, 0, 0, SpriteEffects.None, 0, "");
                bullet[i].active = false;
            }
        }
        #endregion



        #endregion
    }
}
