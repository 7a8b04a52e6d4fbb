/*
 * Runs one frame of in-level logic on shared Game1 fields. In order, it handles a pending
 * multiplayer level switch, ages chat lines and remote players, moves blood, debris and bullets,
 * and resolves bullet hits against walls, shields, players and enemies. Enemy logic then goes to
 * Enemy_Update on the host or Enemy_ImagesOnly otherwise. After that come pickups, hit blinking,
 * door and kiosk use on an A press, and death with the exiting_game countdown. Order matters
 * because every pass shares state: bullets move before their hit tests, ishost is set before enemy
 * damage, and allies is filled just before Enemy_Update.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace LootorDie2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Game
    {
        #region Game Logic

        /// <summary>
        /// Takes no arguments and returns nothing; its whole effect is on Game1 fields. The A-press
        /// tests compare current against old, so those must hold this frame's and the previous
        /// frame's pad state when this runs, or one press could fire twice or not at all.
        /// </summary>
        public void gameAI()
        {
            // multiplayer_switch_level is a one-shot flag. The block rebuilds current_level with
            // the same reset sequence the game-over restart uses further down, then clears the
            // flag so the rebuild happens once.
            if (multiplayer_switch_level)//ML
            {
                // Start_Level_Stats runs before Reset_Before_Next_Area and setup_level, the same
                // order as the game-over restart; setup_level gets false here, while the return to
                // level 0 at the end passes true.
                Start_Level_Stats();
                Reset_Before_Next_Area();
                setup_level(current_level, false);
                multiplayer_switch_level = false;
                // legpos, headpos and gunpos are the part offsets that Move_Body_Parts changes
                // while the player is dead, so setting them back to these start values undoes that
                // movement for the new level.
                legpos = new Vector2(-2, -8);
                headpos = new Vector2(0, 0);
                gunpos = new Vector2(0, 0);
                // Clearing game_over, back_to_main_menu and exiting_game stops any death or exit
                // countdown from the previous level from firing on the rebuilt one.
                game_over = false;
                back_to_main_menu = false;
                exiting_game = 0;
            }
            // Every 50 frames the five-line chat buffer scrolls up one slot.
            mpmessage_life++;
            if (mpmessage_life >= 50)
            {
                mpmessage_life = 0;
                mpmessages[0] = mpmessages[1];
                mpmessages[1] = mpmessages[2];
                mpmessages[2] = mpmessages[3];
                mpmessages[3] = mpmessages[4];
                // The last slot is blanked on each shift, so with no new messages a full buffer is
                // empty after five shifts, 250 frames.
                mpmessages[4] = "";
            }
            // Each remote slot counts frames since its last message. A dropped player's slot
            // becomes null, and every loop over otherPlayers in this method skips null slots.
            for (int p = 0; p < otherPlayers.Count(); p++)//ML
            {
                if (otherPlayers[p] != null)
                {
                    otherPlayers[p].lastMessageReceived++;
                    // Once the count exceeds DROPOUT_MAX_ALLOWED the player is announced, disposed
                    // and the slot nulled; the gamertag is read for the message before Dispose and
                    // the null assignment.
                    if (otherPlayers[p].lastMessageReceived > DROPOUT_MAX_ALLOWED)
                    {
                        Add_Message(otherPlayers[p].theGamer.Gamertag + " quit.");
                        otherPlayers[p].lastMessageReceived = 0;
                        otherPlayers[p].Dispose();
                        otherPlayers[p] = null;
                    }
                }
            }
            // blood_wall is applied only to active drops whose fading equals exactly 100, and it
            // runs before that drop's Update for this frame.
            for (int b = 0; b < blood.Count(); b++)
            {
                if (blood[b].active)
                {
                    if (blood[b].fading == 100)
                    {
                        blood_wall(blood[b]);
                    }
                    blood[b].Update();
                }
            }
            for (int d = 0; d < debris.Count(); d++)
            {
                if (debris[d].active)
                {
                    // Debris whose rectangle index equals 50 heals the player. Every fifth
                    // fading tick it gives life to a living player within 250 units.
                    if (debris[d].myrectangle == 50)
                    {
                        if (debris[d].fading % 5 == 0)
                        {
                            if ((Vector2.Distance(debris[d].pos, bodypos) < 250) && (life > 0))
                            {
                                // For lifemax 30, (int)(30 * .04f) is 1, which is not above 1, so
                                // each tick heals 1; for lifemax 250 the test passes and amount
                                // becomes (int)(250 * .03f), which is 7. Life is then clamped to
                                // lifemax.
                                int amount = 1;
                                if ((int)(lifemax * .04f) > 1)
                                {
                                    amount = (int)(lifemax * .03f);
                                }
                                life += amount;
                                if (life > lifemax)
                                {
                                    life = lifemax;
                                }
                                // Heal popups are placed one body width left of bodypos and 50
                                // above it; the same placement is used for every green or gold
                                // popup about the player below.
                                Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, amount.ToString(), Color.Green);
                            }
                        }
                    }
                    else if (debris[d].myrectangle != 15)
                    {
                        // The four can_*_check fields are shared with debris_wall: they start
                        // true, debris_wall may clear some, and the results are copied onto the
                        // piece. Debris with rectangle 15 never reaches this branch, so it is only
                        // updated.
                        can_up_check = can_down_check = can_right_check = can_left_check = true;
                        if (debris[d].xspeed > 0)
                        {
                            debris_wall(debris[d]);
                        }
                        else
                        {
                            // A piece with xspeed 0 or below gets the same debris_wall call, and
                            // afterwards can_left, can_up and can_right are forced false, leaving
                            // only can_down as debris_wall set it.
                            debris_wall(debris[d]);
                            can_left_check = false;
                            can_up_check = false;
                            can_right_check = false;
                        }
                        debris[d].can_up = can_up_check;
                        debris[d].can_down = can_down_check;
                        debris[d].can_right = can_right_check;
                        debris[d].can_left = can_left_check;
                    }
                    // Update runs after the can_* flags are stored on the piece, so this frame's
                    // movement already sees them.
                    debris[d].Update();
                }
            }
            // tx holds the 100-unit tile coordinates of the bullet being checked and is
            // overwritten for each active bullet.
            Vector2 tx = Vector2.Zero;
            for (int shot = 0; shot < bullet.Count(); shot++)
            {
                if (bullet[shot].active)
                {
                    // The bullet moves before the wall test, so the test uses its new position.
                    bullet[shot].Update();
                    // Subtracting pos % 100 rounds a positive coordinate down to a multiple of
                    // 100: pos.X 345.6 gives 300 and tile 3. For a negative coordinate such as -50
                    // the remainder is -50 too, giving 0 and tile 0.
                    tx.X = (int)(bullet[shot].pos.X - (bullet[shot].pos.X % 100f)) / 100;
                    tx.Y = (int)(bullet[shot].pos.Y - (bullet[shot].pos.Y % 100f)) / 100;
                    // The nested loops visit the 5 by 5 block of tiles from tx-2 to tx+2 on each
                    // axis, columns 1 to 5 for tile 3. Indices outside 0..max_x-1 or 0..max_y-1
                    // are skipped, so map is never read out of range, and any map value above 0
                    // counts as solid.
                    for (int gox = (int)tx.X - 2; gox < (int)tx.X + 3; gox++)
                    {
                        for (int goy = (int)tx.Y - 2; goy < (int)tx.Y + 3; goy++)
                        {
                            if (gox > -1 && gox < max_x && goy > -1 && goy < max_y)
                            {
                                if (map[gox, goy] > 0)
                                {
                                    // Bullet type 51 and type 50 pass through walls. All
                                    // other types are stopped by any overlapping solid tile.
                                    if (bullet[shot].type != 51 && bullet[shot].type != 50)
                                    {
                                        // An axis-aligned overlap between the bullet box, centred
                                        // on pos with the size of bullets_rectangles[type] in
                                        // integer halves, and the tile square from gox*100 to
                                        // gox*100+100. The comparisons use >= and <=, so boxes
                                        // that only touch at an edge count as a hit.
                                        if (bullet[shot].pos.X + bullets_rectangles[bullet[shot].type].Width / 2 >= gox * 100 && bullet[shot].pos.X - bullets_rectangles[bullet[shot].type].Width / 2 <= gox * 100 + 100)
                                        {
                                            if (bullet[shot].pos.Y + bullets_rectangles[bullet[shot].type].Height / 2 >= goy * 100 && bullet[shot].pos.Y - bullets_rectangles[bullet[shot].type].Height / 2 <= goy * 100 + 100)
                                            {
                                                // A blocked bullet is deactivated and marks the
                                                // impact with Add_Blood(8) and Add_Debris(0) at its
                                                // position.
                                                bullet[shot].active = false;
                                                Add_Blood(8, bullet[shot].pos);
                                                Add_Debris(0, bullet[shot].pos);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // ishost is recomputed every frame. A trial, no myGamer, a gamer not signed in to Live
            // or without online-session privilege, or no networkSession all make this machine the
            // host; inside a session it is host only if one of its local gamers reports IsHost.
            ishost = false;
            if (myGamer != null && Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && networkSession != null && !istrial)
            {
                // If walking LocalGamers throws, the catch sets ishost to true, so enemy damage is
                // still applied on this machine.
                try
                {
                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                    {
                        if (gamer.IsHost)
                        {
                            ishost = true;
                        }
                    }
                }
                catch
                {
                    ishost = true;
                }
            }
            else
            {
                ishost = true;
            }
            // This second pass runs after every bullet has moved and been tested against walls.
            // Bullets whose good is exactly "bad" are tested against shields and players; every
            // other good value is tested against enemies.
            for (int shot = 0; shot < bullet.Count(); shot++)
            {
                if (bullet[shot].active)
                {
                    if (bullet[shot].good == "bad")
                    {
                        // A shield above 0 is a box the size of debris_rectangles[61], centred 60
                        // units to one side of bodypos: +60 when gun_reverse is None, -60
                        // otherwise. An overlapping bullet is only deactivated, and no damage is
                        // applied.
                        if (shield > 0)
                        {
                            if (gun_reverse == SpriteEffects.None)
                            {
                                if (bullet[shot].pos.X + bullets_rectangles[bullet[shot].type].Width / 2 >= bodypos.X + 60 - debris_rectangles[61].Width / 2 && bullet[shot].pos.X - bullets_rectangles[bullet[shot].type].Width / 2 <= bodypos.X + 60 + debris_rectangles[61].Width / 2)
                                {
                                    if (bullet[shot].pos.Y + bullets_rectangles[bullet[shot].type].Height / 2 >= bodypos.Y - debris_rectangles[61].Height / 2 && bullet[shot].pos.Y - bullets_rectangles[bullet[shot].type].Height / 2 <= bodypos.Y + debris_rectangles[61].Height / 2)
                                    {
                                        bullet[shot].active = false;
                                    }
                                }
                            }
                            else
                            {
                                if (bullet[shot].pos.X + bullets_rectangles[bullet[shot].type].Width / 2 >= bodypos.X - 60 - debris_rectangles[61].Width / 2 && bullet[shot].pos.X - bullets_rectangles[bullet[shot].type].Width / 2 <= bodypos.X - 60 + debris_rectangles[61].Width / 2)
                                {
                                    if (bullet[shot].pos.Y + bullets_rectangles[bullet[shot].type].Height / 2 >= bodypos.Y - debris_rectangles[61].Height / 2 && bullet[shot].pos.Y - bullets_rectangles[bullet[shot].type].Height / 2 <= bodypos.Y + debris_rectangles[61].Height / 2)
                                    {
                                        bullet[shot].active = false;
                                    }
                                }
                            }
                        }
                        // Living remote players can also stop enemy bullets. Their body test uses
                        // newpos, the Lerp from old_position toward bodypos by lerp_amount, while
                        // their shield test below uses bodypos directly.
                        for (int p = 0; p < otherPlayers.Count(); p++)//ML
                        {
                            if (otherPlayers[p] != null)
                            {
                                if (otherPlayers[p].life > 0)
                                {
                                    Vector2 newpos = Vector2.Lerp(otherPlayers[p].old_position, otherPlayers[p].bodypos, lerp_amount);
                                    // Remote shields use the same box as the local shield, built
                                    // from that player's own shield, gun_reverse and bodypos.
                                    if (otherPlayers[p].shield > 0)
                                    {
                                        if (otherPlayers[p].gun_reverse == SpriteEffects.None)
                                        {
                                            if (bullet[shot].pos.X + bullets_rectangles[bullet[shot].type].Width / 2 >= otherPlayers[p].bodypos.X + 60 - debris_rectangles[61].Width / 2 && bullet[shot].pos.X - bullets_rectangles[bullet[shot].type].Width / 2 <= otherPlayers[p].bodypos.X + 60 + debris_rectangles[61].Width / 2)
                                            {
                                                if (bullet[shot].pos.Y + bullets_rectangles[bullet[shot].type].Height / 2 >= otherPlayers[p].bodypos.Y - debris_rectangles[61].Height / 2 && bullet[shot].pos.Y - bullets_rectangles[bullet[shot].type].Height / 2 <= otherPlayers[p].bodypos.Y + debris_rectangles[61].Height / 2)
                                                {
                                                    bullet[shot].active = false;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (bullet[shot].pos.X + bullets_rectangles[bullet[shot].type].Width / 2 >= otherPlayers[p].bodypos.X - 60 - debris_rectangles[61].Width / 2 && bullet[shot].pos.X - bullets_rectangles[bullet[shot].type].Width / 2 <= otherPlayers[p].bodypos.X - 60 + debris_rectangles[61].Width / 2)
                                            {
                                                if (bullet[shot].pos.Y + bullets_rectangles[bullet[shot].type].Height / 2 >= otherPlayers[p].bodypos.Y - debris_rectangles[61].Height / 2 && bullet[shot].pos.Y - bullets_rectangles[bullet[shot].type].Height / 2 <= otherPlayers[p].bodypos.Y + debris_rectangles[61].Height / 2)
                                                {
                                                    bullet[shot].active = false;
                                                }
                                            }
                                        }
                                    }
                                    // A remote body blocks bullets only when its myblink is
                                    // exactly 1, and the hit just deactivates the bullet; no life
                                    // is taken from that player in this method. The vertical range
                                    // is widened by half of bodies_rectangles[myhead].Height above
                                    // and below the body box.
                                    if (otherPlayers[p].myblink == 1f)
                                    {
                                        if (bullet[shot].pos.X + bullets_rectangles[bullet[shot].type].Width / 2 >= newpos.X - bodies_rectangles[otherPlayers[p].mybody].Width / 2)
                                        {
                                            if (bullet[shot].pos.X - bullets_rectangles[bullet[shot].type].Width / 2 <= newpos.X + bodies_rectangles[otherPlayers[p].mybody].Width / 2)
                                            {
                                                if (bullet[shot].pos.Y + bullets_rectangles[bullet[shot].type].Height / 2 >= (newpos.Y - bodies_rectangles[otherPlayers[p].mybody].Height / 2) - bodies_rectangles[otherPlayers[p].myhead].Height / 2)
                                                {
                                                    if (bullet[shot].pos.Y - bullets_rectangles[bullet[shot].type].Height / 2 <= (newpos.Y + bodies_rectangles[otherPlayers[p].mybody].Height / 2) + bodies_rectangles[otherPlayers[p].myhead].Height / 2)
                                                    {
                                                        bullet[shot].active = false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The local player is hit only when alive, at myblink exactly 1, and when
                        // the bullet was not already stopped above by a shield or a remote player.
                        // The box spans the body width and reaches a full body height above and
                        // below bodypos, twice the body height in all.
                        if (life > 0 && myblink == 1f && bullet[shot].active)
                        {
                            if (bullet[shot].pos.X + bullets_rectangles[bullet[shot].type].Width / 2 >= bodypos.X - bodies_rectangles[mybody].Width / 2)
                            {
                                if (bullet[shot].pos.X - bullets_rectangles[bullet[shot].type].Width / 2 <= bodypos.X + bodies_rectangles[mybody].Width / 2)
                                {
                                    if (bullet[shot].pos.Y + bullets_rectangles[bullet[shot].type].Height / 2 >= (bodypos.Y - bodies_rectangles[mybody].Height / 2) - bodies_rectangles[mybody].Height / 2)
                                    {
                                        if (bullet[shot].pos.Y - bullets_rectangles[bullet[shot].type].Height / 2 <= (bodypos.Y + bodies_rectangles[mybody].Height / 2) + bodies_rectangles[mybody].Height / 2)
                                        {
                                            bullet[shot].active = false;
                                            // A hit cancels any pending back_to_main_menu request
                                            // before the damage is applied.
                                            if (back_to_main_menu)
                                            {
                                                back_to_main_menu = false;
                                            }
                                            play_sound_nearby(9, bodypos);
                                            // got_hit starts the blink timer counted down below,
                                            // lasting 50 frames.
                                            got_hit = 50;
                                            // Being hit closes the inventory screen and sets
                                            // amdragging to -1.
                                            if (inventory)
                                            {
                                                inventory = false;
                                                amdragging = -1;
                                            }
                                            Add_Blood(2, bullet[shot].pos);
                                            // With stealarmor above 0 damage becomes dam / 2 + 1,
                                            // so 20 becomes 11. Armor counts only while half the
                                            // damage exceeds it: dam 20 and armor 5 give 10 > 5,
                                            // so life drops by 15; with armor 12 the test fails
                                            // and life drops by 10. Half the damage therefore
                                            // always gets through.
                                            int dam = bullet[shot].damage;
                                            if (stealarmor > 0)
                                            {
                                                dam = (dam / 2) + 1;
                                            }
                                            if (dam / 2 > armor)
                                            {
                                                life -= dam - armor;
                                                Add_Popup(bullet[shot].pos, 100, (dam - armor).ToString(), Color.Red);
                                            }
                                            else
                                            {
                                                life -= dam / 2;
                                                Add_Popup(bullet[shot].pos, 100, (dam / 2).ToString(), Color.Red);
                                            }
                                            // The hit ends ground_slaming and sets force to 6 in X
                                            // away from the bullet and -6 in Y: negative X when
                                            // the bullet is right of bodypos, positive otherwise.
                                            // if_dead then runs with the reduced life.
                                            ground_slaming = false;
                                            if (bodypos.X < bullet[shot].pos.X)
                                            {
                                                force = new Vector2(-6, -6);
                                            }
                                            else
                                            {
                                                force = new Vector2(6, -6);
                                            }
                                            if_dead();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Friendly bullets test enemies in array order; the break after the first
                        // overlapping living enemy means one bullet damages at most one enemy.
                        for (int e = 0; e < enemy.Count(); e++)
                        {
                            // Only active enemies with life above 0 are tested, so once a dead
                            // enemy's life is clamped to 0 it stops absorbing bullets.
                            if (enemy[e].active)
                            {
                                if (enemy[e].life > 0)
                                {
                                    // Enemy boxes are centred on the enemy pos with the size of
                                    // enemies_rectangles[myrectangle]; the four nested ifs are the
                                    // four edges of the overlap test.
                                    if (bullet[shot].pos.X + bullets_rectangles[bullet[shot].type].Width / 2 >= enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2)
                                    {
                                        if (bullet[shot].pos.X - bullets_rectangles[bullet[shot].type].Width / 2 <= enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2)
                                        {
                                            if (bullet[shot].pos.Y + bullets_rectangles[bullet[shot].type].Height / 2 >= enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2)
                                            {
                                                if (bullet[shot].pos.Y - bullets_rectangles[bullet[shot].type].Height / 2 <= enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2)
                                                {
                                                    if (bullet[shot].good == "player")
                                                    {
                                                        // Only "player" bullets heal, and only while
                                                        // passive_amounts[1] is above 0 and the player is
                                                        // alive. R.Next(0, 101) yields 0 to 100, so the
                                                        // check passes for 34 of 101 values. The heal is
                                                        // passive_amounts[1] percent of the bullet damage,
                                                        // at least 1: at 10 percent, damage 25 heals
                                                        // (int)2.5 = 2 and damage 8 heals 1.
                                                        if (passive_amounts[1] > 0 && life > 0)
                                                        {
                                                            if (R.Next(0, 101) <= 33)
                                                            {
                                                                if ((int)(bullet[shot].damage * (passive_amounts[1] * .01f)) <= 1)
                                                                {
                                                                    life++;
                                                                    Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, "1", Color.Green);
                                                                }
                                                                else
                                                                {
                                                                    life += (int)(bullet[shot].damage * (passive_amounts[1] * .01f));
                                                                    Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, ((int)(bullet[shot].damage * (passive_amounts[1] * .01f))).ToString(), Color.Green);
                                                                }
                                                                if (life > lifemax)
                                                                {
                                                                    life = lifemax;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // A type-50 bullet bursts into eight type-14
                                                    // bullets on impact, spaced 45 degrees apart
                                                    // (radians about 0.785), each with a sixth of the
                                                    // damage.
                                                    if (bullet[shot].type == 50)
                                                    {
                                                        // Every fragment starts at the impact point with the
                                                        // same fourth argument 8 and last argument -2, and
                                                        // damage is the parent damage / 6 in integer
                                                        // division: 30 gives eight 5-damage fragments, and
                                                        // anything under 6 gives 0. Fragments keep the
                                                        // parent's good value, so they hit the same side.
                                                        Add_Bullet(14, new Vector2(bullet[shot].pos.X, bullet[shot].pos.Y), 0, 8, SpriteEffects.None, bullet[shot].damage / 6, bullet[shot].good, -2);
                                                        Add_Bullet(14, new Vector2(bullet[shot].pos.X, bullet[shot].pos.Y), 1.57f, 8, SpriteEffects.None, bullet[shot].damage / 6, bullet[shot].good, -2);
                                                        Add_Bullet(14, new Vector2(bullet[shot].pos.X, bullet[shot].pos.Y), 0.785f, 8, SpriteEffects.None, bullet[shot].damage / 6, bullet[shot].good, -2);
                                                        Add_Bullet(14, new Vector2(bullet[shot].pos.X, bullet[shot].pos.Y), 2.355f, 8, SpriteEffects.None, bullet[shot].damage / 6, bullet[shot].good, -2);
                                                        Add_Bullet(14, new Vector2(bullet[shot].pos.X, bullet[shot].pos.Y), 3.14f, 8, SpriteEffects.None, bullet[shot].damage / 6, bullet[shot].good, -2);
                                                        Add_Bullet(14, new Vector2(bullet[shot].pos.X, bullet[shot].pos.Y), -1.57f, 8, SpriteEffects.None, bullet[shot].damage / 6, bullet[shot].good, -2);
                                                        Add_Bullet(14, new Vector2(bullet[shot].pos.X, bullet[shot].pos.Y), -0.785f, 8, SpriteEffects.None, bullet[shot].damage / 6, bullet[shot].good, -2);
                                                        Add_Bullet(14, new Vector2(bullet[shot].pos.X, bullet[shot].pos.Y), -2.355f, 8, SpriteEffects.None, bullet[shot].damage / 6, bullet[shot].good, -2);

                                                    }
                                                    // Sound, flash and the damage popup happen on every
                                                    // machine, but enemy life is reduced only when
                                                    // ishost is true, so elsewhere only the visual
                                                    // effects of the hit run here.
                                                    play_sound_nearby(6, bullet[shot].pos);
                                                    enemy[e].flashing = 50;
                                                    if (ishost)
                                                    {
                                                        enemy[e].life -= bullet[shot].damage;
                                                    }
                                                    Add_Popup(bullet[shot].pos, 100, bullet[shot].damage.ToString(), Color.Red);
                                                    // The bullet is deactivated after its damage has
                                                    // been read for the popup, then blood in the enemy's
                                                    // myblood style marks the impact.
                                                    bullet[shot].active = false;
                                                    Add_Blood(enemy[e].myblood, bullet[shot].pos);
                                                    if (ishost)
                                                    {
                                                        // Death handling runs only on the host, on the hit
                                                        // that takes life to 0 or below. Life is clamped to
                                                        // 0, decision_time reset and flashing raised from
                                                        // the hit value 50 to 100, and 10 blood drops of the
                                                        // enemy's own style are sprayed at random points
                                                        // inside its box.
                                                        if (enemy[e].life <= 0)
                                                        {
                                                            enemy[e].life = 0;
                                                            enemy[e].decision_time = 0;
                                                            enemy[e].flashing = 100;
                                                            play_sound_nearby(3, enemy[e].pos);
                                                            Vector2 diepos = new Vector2(0, 0);
                                                            for (int n = 0; n < 10; n++)
                                                            {
                                                                // R.Next(min, max) never returns max, so each random
                                                                // point lies from the left or top edge up to one
                                                                // unit short of the right or bottom edge; every
                                                                // random diepos below is placed the same way.
                                                                diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                Add_Blood(enemy[e].myblood, diepos);
                                                            }
                                                            // After the shared blood, each type string adds its
                                                            // own fixed debris and scattered debris. The
                                                            // comparisons are exact and case-sensitive, so
                                                            // "Grub" and "Grub2" are separate cases, and a type
                                                            // matching none of them gets only the blood.
                                                            if (enemy[e].type == "mine" || enemy[e].type == "ufo")
                                                            {
                                                                diepos = new Vector2(0, 0);
                                                                for (int n = 0; n < 6; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(67, diepos);
                                                                }
                                                            }
                                                            // boss5 leaves two pieces of 69 at 45 units left and
                                                            // right, 80 above, two of 68 at the same X offsets
                                                            // 80 below, and one 63 at 60 above the centre.
                                                            if (enemy[e].type == "boss5")
                                                            {
                                                                Add_Debris(69, new Vector2(enemy[e].pos.X - 45, enemy[e].pos.Y - 80));
                                                                Add_Debris(69, new Vector2(enemy[e].pos.X + 45, enemy[e].pos.Y - 80));
                                                                Add_Debris(68, new Vector2(enemy[e].pos.X - 45, enemy[e].pos.Y + 80));
                                                                Add_Debris(68, new Vector2(enemy[e].pos.X + 45, enemy[e].pos.Y + 80));
                                                                Add_Debris(63, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 60));
                                                            }
                                                            // A tank leaves debris 70 at its centre, two 71
                                                            // pieces at the same point 20 left and 20 below, one
                                                            // 72 at 30 above, and eight 73 pieces scattered over
                                                            // its box.
                                                            if (enemy[e].type == "tank")
                                                            {
                                                                Add_Debris(70, new Vector2(enemy[e].pos.X, enemy[e].pos.Y));
                                                                Add_Debris(71, new Vector2(enemy[e].pos.X - 20, enemy[e].pos.Y + 20));
                                                                Add_Debris(71, new Vector2(enemy[e].pos.X - 20, enemy[e].pos.Y + 20));
                                                                Add_Debris(72, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 30));
                                                                diepos = new Vector2(0, 0);
                                                                for (int n = 0; n < 8; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(73, diepos);
                                                                }
                                                            }
                                                            // A squid leaves debris 74 at 30 above its centre
                                                            // and three scattered batches of three pieces each,
                                                            // using indices 75, 76 and 77.
                                                            if (enemy[e].type == "squid")
                                                            {
                                                                Add_Debris(74, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 30));
                                                                diepos = new Vector2(0, 0);
                                                                for (int n = 0; n < 3; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(75, diepos);
                                                                }
                                                                diepos = new Vector2(0, 0);
                                                                for (int n = 0; n < 3; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(76, diepos);
                                                                }
                                                                diepos = new Vector2(0, 0);
                                                                for (int n = 0; n < 3; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(77, diepos);
                                                                }
                                                            }
                                                            // xamarin and sniper share debris 63 above the
                                                            // centre, two 64 pieces at 30 to each side and five
                                                            // scattered 66 pieces; xamarin also drops two 65
                                                            // pieces 20 to each side and 30 below, and places
                                                            // its 63 at 60 above instead of 30.
                                                            if (enemy[e].type == "xamarin")
                                                            {
                                                                Add_Debris(63, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 60));
                                                                Add_Debris(64, new Vector2(enemy[e].pos.X - 30, enemy[e].pos.Y));
                                                                Add_Debris(64, new Vector2(enemy[e].pos.X + 30, enemy[e].pos.Y));
                                                                Add_Debris(65, new Vector2(enemy[e].pos.X - 20, enemy[e].pos.Y + 30));
                                                                Add_Debris(65, new Vector2(enemy[e].pos.X + 20, enemy[e].pos.Y + 30));
                                                                diepos = new Vector2(0, 0);
                                                                for (int n = 0; n < 5; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(66, diepos);
                                                                }
                                                            }
                                                            if (enemy[e].type == "sniper")
                                                            {
                                                                Add_Debris(63, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 30));
                                                                Add_Debris(64, new Vector2(enemy[e].pos.X - 30, enemy[e].pos.Y));
                                                                Add_Debris(64, new Vector2(enemy[e].pos.X + 30, enemy[e].pos.Y));
                                                                diepos = new Vector2(0, 0);
                                                                for (int n = 0; n < 5; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(66, diepos);
                                                                }
                                                            }
                                                            if (enemy[e].type == "GrubFly")
                                                            {
                                                                // GrubFly leaves one piece of 7 at 18 above its
                                                                // centre and five scattered pieces of 8.
                                                                Add_Debris(7, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 18));
                                                                diepos = new Vector2(0, 0);
                                                                for (int n = 0; n < 5; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(8, diepos);
                                                                }
                                                            }
                                                            if (enemy[e].type == "rolly")
                                                            {
                                                                // rolly, standy, flyrolly and boss2 all leave four
                                                                // pieces of 16 at the corners 25 units out on each
                                                                // axis; standy adds two 17 pieces 35 below, flyrolly
                                                                // two 18 pieces 25 above and below.
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X - 25, enemy[e].pos.Y - 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X - 25, enemy[e].pos.Y + 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X + 25, enemy[e].pos.Y - 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X + 25, enemy[e].pos.Y + 25));
                                                            }
                                                            if (enemy[e].type == "standy")
                                                            {
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X - 25, enemy[e].pos.Y - 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X - 25, enemy[e].pos.Y + 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X + 25, enemy[e].pos.Y - 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X + 25, enemy[e].pos.Y + 25));
                                                                Add_Debris(17, new Vector2(enemy[e].pos.X - 5, enemy[e].pos.Y + 35));
                                                                Add_Debris(17, new Vector2(enemy[e].pos.X + 5, enemy[e].pos.Y + 35));
                                                            }
                                                            if (enemy[e].type == "flyrolly")
                                                            {
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X - 25, enemy[e].pos.Y - 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X - 25, enemy[e].pos.Y + 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X + 25, enemy[e].pos.Y - 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X + 25, enemy[e].pos.Y + 25));
                                                                Add_Debris(18, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 25));
                                                                Add_Debris(18, new Vector2(enemy[e].pos.X, enemy[e].pos.Y + 25));
                                                            }
                                                            if (enemy[e].type == "Grub")
                                                            {
                                                                // Grub and Grub2 use the same pieces 2 to 6 with
                                                                // mirrored Y offsets: Grub puts 2 above and 4, 5 and
                                                                // 6 below its centre, Grub2 the opposite.
                                                                Add_Debris(2, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 5));
                                                                Add_Debris(3, new Vector2(enemy[e].pos.X, enemy[e].pos.Y));
                                                                Add_Debris(4, new Vector2(enemy[e].pos.X, enemy[e].pos.Y + 5));
                                                                Add_Debris(5, new Vector2(enemy[e].pos.X - 10, enemy[e].pos.Y + 5));
                                                                Add_Debris(6, new Vector2(enemy[e].pos.X - 10, enemy[e].pos.Y + 5));
                                                            }
                                                            if (enemy[e].type == "Grub2")
                                                            {
                                                                Add_Debris(2, new Vector2(enemy[e].pos.X, enemy[e].pos.Y + 5));
                                                                Add_Debris(3, new Vector2(enemy[e].pos.X, enemy[e].pos.Y));
                                                                Add_Debris(4, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 5));
                                                                Add_Debris(5, new Vector2(enemy[e].pos.X - 10, enemy[e].pos.Y - 5));
                                                                Add_Debris(6, new Vector2(enemy[e].pos.X - 10, enemy[e].pos.Y - 5));
                                                            }
                                                            if (enemy[e].type == "longlegs")
                                                            {
                                                                // A dying "longlegs" also asks Add_Enemy for a
                                                                // "GrubFly" 35 units above it. Any return value
                                                                // other than -1 counts as success, and then, when
                                                                // patrol_bar is set, patrol_max grows by one.
                                                                if (ishost)
                                                                {
                                                                    if (Add_Enemy(new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 35), "GrubFly") != -1)
                                                                    {
                                                                        if (patrol_bar)
                                                                        {
                                                                            patrol_max++;
                                                                        }
                                                                    }
                                                                }
                                                                Add_Debris(11, new Vector2(enemy[e].pos.X - 10, enemy[e].pos.Y + 15));
                                                                Add_Debris(11, new Vector2(enemy[e].pos.X - 10, enemy[e].pos.Y + 25));
                                                                Add_Debris(11, new Vector2(enemy[e].pos.X + 10, enemy[e].pos.Y + 15));
                                                                Add_Debris(11, new Vector2(enemy[e].pos.X + 10, enemy[e].pos.Y + 25));
                                                            }
                                                            if (enemy[e].type == "boss1")
                                                            {
                                                                // boss1 leaves four pieces of 14 at corners 40 units
                                                                // out on each axis and scatters 25 pieces of 12 over
                                                                // its box.
                                                                Add_Debris(14, new Vector2(enemy[e].pos.X - 40, enemy[e].pos.Y - 40));
                                                                Add_Debris(14, new Vector2(enemy[e].pos.X - 40, enemy[e].pos.Y + 40));
                                                                Add_Debris(14, new Vector2(enemy[e].pos.X + 40, enemy[e].pos.Y - 40));
                                                                Add_Debris(14, new Vector2(enemy[e].pos.X + 40, enemy[e].pos.Y + 40));
                                                                diepos = new Vector2(0, 0);
                                                                for (int n = 0; n < 25; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(12, diepos);
                                                                }
                                                            }
                                                            if (enemy[e].type == "boss2")
                                                            {
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X - 25, enemy[e].pos.Y - 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X - 25, enemy[e].pos.Y + 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X + 25, enemy[e].pos.Y - 25));
                                                                Add_Debris(16, new Vector2(enemy[e].pos.X + 25, enemy[e].pos.Y + 25));
                                                                Add_Debris(18, new Vector2(enemy[e].pos.X + 25, enemy[e].pos.Y + 25));
                                                                Add_Debris(18, new Vector2(enemy[e].pos.X - 25, enemy[e].pos.Y + 25));
                                                                // boss2 sprays 40 extra drops of blood style 6
                                                                // instead of scattered debris; diepos is reused from
                                                                // the earlier loop because each pass overwrites both
                                                                // coordinates.
                                                                for (int n = 0; n < 40; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Blood(6, diepos);
                                                                }
                                                            }
                                                            if (enemy[e].type == "ant")
                                                            {
                                                                // ant, dillo, leach and spider each scatter eight
                                                                // pieces over their box, ant and leach both using
                                                                // 25, before adding their own fixed pieces near the
                                                                // centre.
                                                                for (int n = 0; n < 8; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(25, diepos);
                                                                }
                                                                Add_Debris(26, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 10));
                                                            }
                                                            if (enemy[e].type == "dillo")
                                                            {
                                                                for (int n = 0; n < 8; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(29, diepos);
                                                                }
                                                                Add_Debris(30, new Vector2(enemy[e].pos.X - 10, enemy[e].pos.Y - 15));
                                                                Add_Debris(31, new Vector2(enemy[e].pos.X + 10, enemy[e].pos.Y - 15));
                                                            }
                                                            if (enemy[e].type == "leach")
                                                            {
                                                                for (int n = 0; n < 8; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(25, diepos);
                                                                }
                                                                Add_Debris(32, new Vector2(enemy[e].pos.X - 5, enemy[e].pos.Y - 10));
                                                                Add_Debris(32, new Vector2(enemy[e].pos.X + 5, enemy[e].pos.Y - 10));
                                                            }
                                                            if (enemy[e].type == "spider")
                                                            {
                                                                for (int n = 0; n < 8; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(28, diepos);
                                                                }
                                                                Add_Debris(27, new Vector2(enemy[e].pos.X, enemy[e].pos.Y));
                                                            }
                                                            if (enemy[e].type == "boss3")
                                                            {
                                                                // boss3 scatters twelve pieces of 36, then places
                                                                // five 35 pieces in a row from 55 to 35 units left
                                                                // at 25 above, plus a 33 above and a 34 below at 50
                                                                // units left.
                                                                for (int n = 0; n < 12; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(36, diepos);
                                                                }
                                                                Add_Debris(35, new Vector2(enemy[e].pos.X - 50, enemy[e].pos.Y - 25));
                                                                Add_Debris(35, new Vector2(enemy[e].pos.X - 55, enemy[e].pos.Y - 25));
                                                                Add_Debris(35, new Vector2(enemy[e].pos.X - 45, enemy[e].pos.Y - 25));
                                                                Add_Debris(35, new Vector2(enemy[e].pos.X - 40, enemy[e].pos.Y - 25));
                                                                Add_Debris(35, new Vector2(enemy[e].pos.X - 35, enemy[e].pos.Y - 25));
                                                                Add_Debris(33, new Vector2(enemy[e].pos.X - 50, enemy[e].pos.Y - 30));
                                                                Add_Debris(34, new Vector2(enemy[e].pos.X - 50, enemy[e].pos.Y + 30));
                                                            }
                                                            if (enemy[e].type == "boss4")
                                                            {
                                                                // boss4 places one each of 51, 52 and 53 and two 54
                                                                // pieces around its centre, then scatters twelve
                                                                // pieces of 55 and four of 56 over its box.
                                                                Add_Debris(51, new Vector2(enemy[e].pos.X - 30, enemy[e].pos.Y - 60));
                                                                Add_Debris(52, new Vector2(enemy[e].pos.X - 15, enemy[e].pos.Y - 65));
                                                                Add_Debris(53, new Vector2(enemy[e].pos.X - 40, enemy[e].pos.Y + 10));
                                                                Add_Debris(54, new Vector2(enemy[e].pos.X - 10, enemy[e].pos.Y - 10));
                                                                Add_Debris(54, new Vector2(enemy[e].pos.X + 10, enemy[e].pos.Y - 10));
                                                                for (int n = 0; n < 12; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(55, diepos);
                                                                }
                                                                for (int n = 0; n < 4; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(56, diepos);
                                                                }
                                                            }
                                                            if (enemy[e].type == "shark")
                                                            {
                                                                // shark leaves 37 at its centre and 38 and 39 at 10
                                                                // and 5 above it.
                                                                Add_Debris(37, enemy[e].pos);
                                                                Add_Debris(38, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 10));
                                                                Add_Debris(39, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 5));
                                                            }
                                                            if (enemy[e].type == "plant")
                                                            {
                                                                // plant leaves 40 and 41 at 40 and 30 above its
                                                                // centre and scatters four pieces of 42.
                                                                Add_Debris(40, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 40));
                                                                Add_Debris(41, new Vector2(enemy[e].pos.X, enemy[e].pos.Y - 30));
                                                                for (int n = 0; n < 4; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(42, diepos);
                                                                }
                                                            }
                                                            if (enemy[e].type == "eyeball")
                                                            {
                                                                for (int n = 0; n < 8; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = enemy[e].pos.Y + 30;
                                                                    Add_Debris(43, diepos);
                                                                }
                                                                for (int n = 0; n < 8; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(44, diepos);
                                                                }
                                                                for (int n = 0; n < 8; n++)
                                                                {
                                                                    diepos.X = R.Next((int)(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2), (int)(enemy[e].pos.X + enemies_rectangles[enemy[e].myrectangle].Width / 2));
                                                                    diepos.Y = R.Next((int)(enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), (int)(enemy[e].pos.Y + enemies_rectangles[enemy[e].myrectangle].Height / 2));
                                                                    Add_Debris(45, diepos);
                                                                }
                                                            }

                                                            // Loot is a cascade in which each else-if draws a
                                                            // fresh R.Next(0, 100): first 10 percent for a
                                                            // Chest, then 10 + heartbonus for a Heart, 5 +
                                                            // dustbonus for Dust and 1 + gembonus for a Gem,
                                                            // otherwise nothing. With all bonuses 0 a Heart
                                                            // drops in 0.9 × 0.10 = 9 percent of kills and Dust
                                                            // in about 4 percent.
                                                            if (R.Next(0, 100) < 10)
                                                            {
                                                                // Every pickup is placed at the top-left corner of
                                                                // the dead enemy's box, not at its centre.
                                                                Add_Pickup(new Vector2(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2, enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), "Chest");
                                                            }
                                                            else if (R.Next(0, 100) < 10 + heartbonus)
                                                            {
                                                                Add_Pickup(new Vector2(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2, enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), "Heart");
                                                            }
                                                            else if (R.Next(0, 100) < 5 + dustbonus)
                                                            {
                                                                Add_Pickup(new Vector2(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2, enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), "Dust");
                                                            }
                                                            else if (R.Next(0, 100) < 1 + gembonus)
                                                            {
                                                                Add_Pickup(new Vector2(enemy[e].pos.X - enemies_rectangles[enemy[e].myrectangle].Width / 2, enemy[e].pos.Y - enemies_rectangles[enemy[e].myrectangle].Height / 2), "Gem");
                                                            }
                                                        }
                                                    }
                                                    // Ends the enemy loop for this bullet, so the same
                                                    // bullet cannot reach a second enemy later in the
                                                    // array.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Only the host fills allies and runs Enemy_Update. Slot 0 is the local bodypos, slots
            // 1 to 3 the next non-null remote players in slot order, and (-100, -100) marks a dead
            // or empty slot. Remote entries subtract half the body width from X; slot 0 does not.
            if (ishost)
            {
                if (life > 0)
                {
                    allies[0] = bodypos;
                }
                else
                {
                    allies[0] = new Vector2(-100, -100);
                }
                int tempallies = 0;
                allies[1] = new Vector2(-100, -100);
                allies[2] = new Vector2(-100, -100);
                allies[3] = new Vector2(-100, -100);
                for (int p = 0; p < otherPlayers.Count(); p++)
                {
                    if (otherPlayers[p] != null)
                    {
                        // tempallies counts non-null players whether alive or dead. A fourth
                        // remote player triggers the break with tempallies put back to 3, so
                        // allies is never indexed past 3. foundPlayers is that count plus 1: two
                        // remote players give 3, five give 4.
                        tempallies++;
                        if (tempallies > 3)
                        {
                            tempallies = 3;
                            break;
                        }
                        if (otherPlayers[p].life > 0)
                        {
                            allies[tempallies] = new Vector2(otherPlayers[p].bodypos.X - bodies_rectangles[otherPlayers[p].mybody].Width / 2, otherPlayers[p].bodypos.Y);
                        }
                        else
                        {
                            allies[tempallies] = new Vector2(-100, -100);
                        }
                    }
                }
                foundPlayers = tempallies + 1;
                Enemy_Update();
            }
            else
            {
                // Other machines call Enemy_ImagesOnly instead, matching the ishost checks that
                // kept enemy damage and deaths off them above.
                Enemy_ImagesOnly();
            }

            for (int i = 0; i < popups.Count(); i++)
            {
                // Popups keep updating only while lifespan is above 0.
                if (popups[i].lifespan > 0)
                {
                    popups[i].Update();
                }
            }
            for (int i = 0; i < pickups.Count(); i++)
            {
                if (pickups[i].active)
                {
                    pickups[i].Update();
                    // A pickup can be taken only while die_timer is exactly 100 and the player is
                    // alive. Taking it sets die_timer to 99, so the same pickup is never collected
                    // twice. The overlap test uses 50 by 50 squares centred on bodypos and the
                    // pickup pos, with strict comparisons, so touching edges do not count.
                    if (pickups[i].die_timer == 100 && life > 0)
                    {
                        if (bodypos.X + 25 > pickups[i].pos.X - 25)
                        {
                            if (bodypos.X - 25 < pickups[i].pos.X + 25)
                            {
                                if (bodypos.Y + 25 > pickups[i].pos.Y - 25)
                                {
                                    if (bodypos.Y - 25 < pickups[i].pos.Y + 25)
                                    {
                                        pickups[i].die_timer = 99;
                                        if (pickups[i].which == "Chest")
                                        {
                                            // In level 0 a chest calls
                                            // add_random_item_to_inventory(100, 100); every other
                                            // level passes modbonus and legbonus.
                                            if (current_level == 0)
                                            {
                                                add_random_item_to_inventory(100, 100);
                                            }
                                            else
                                            {
                                                add_random_item_to_inventory(modbonus, legbonus);
                                            }
                                            pickups[i].die_timer = 99;
                                            Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, "Item Found!", Color.Gold);

                                        }
                                        if (pickups[i].which == "Heart")
                                        {
                                            play_sound_nearby(4, bodypos);
                                            // A Heart heals 10 percent of lifemax plus
                                            // passive_amounts[4] percent, each truncated on its
                                            // own: lifemax 200 with passive_amounts[4] at 5 gives
                                            // 20 + 10 = 30. The popup shows the full amount, even
                                            // when the later clamp to lifemax cuts the gain.
                                            int amount = (int)(lifemax * .1f);
                                            if (passive_amounts[4] > 0)
                                            {
                                                amount += (int)(lifemax * (passive_amounts[4] * .01f));
                                            }
                                            life += amount;
                                            Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, amount.ToString(), Color.Green);
                                            if (life > lifemax)
                                            {
                                                life = lifemax;
                                            }
                                        }
                                        if (pickups[i].which == "Dust")
                                        {
                                            play_sound_nearby(4, bodypos);
                                            // Dust and Gem pickups each add exactly one to their
                                            // counter and play the same sound index as the Heart.
                                            dust++;
                                            Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, "Cosmic Dust", Color.Gold);
                                        }
                                        if (pickups[i].which == "Gem")
                                        {
                                            play_sound_nearby(4, bodypos);
                                            gems++;
                                            Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, "Space Gem", Color.Gold);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // Blinking, doors and kiosks are handled only while the player is alive and neither
            // inmenu nor missionselect is set.
            if (life > 0 && (!inmenu) && !missionselect)
            {
                // myblink rises by 0.1 per frame and is clamped at 1. While got_hit is above 0,
                // any value over .5 is sent back to .1, so it keeps cycling and cannot reach the 1
                // the bullet test needs; the player cannot be hit again until got_hit reaches 0
                // and myblink climbs back to 1.
                if (myblink < 1)
                {
                    myblink += .1f;
                }
                if (myblink > 1)
                {
                    myblink = 1;
                }
                if (got_hit > 0)
                {
                    got_hit--;
                }
                if (got_hit > 0)
                {
                    if (myblink > .5f)
                    {
                        myblink = .1f;
                    }
                }
                // door_check is this frame's zone test. door_option stays set while the player
                // remains in any zone and is cleared on the first frame outside, with door_beat
                // reset to 0.
                bool door_check = false;
                // Level 0 has five zones: the two kiosks, whose zones span X to X+100 and Y+100 to
                // Y+200 of their stored positions, and three fixed 100 by 100 squares. The chain
                // stops at the first match, and the same boxes are tested again below to pick the
                // action.
                if (current_level == 0)
                {
                    if (bodypos.X + bodies_rectangles[mybody].Width / 2 > missionkiosk.X && bodypos.X - bodies_rectangles[mybody].Width / 2 < missionkiosk.X + 100 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > missionkiosk.Y + 100 && bodypos.Y - bodies_rectangles[mybody].Height / 2 < missionkiosk.Y + 200)
                    {
                        door_check = true;
                        door_option = true;
                    }
                    else if (bodypos.X + bodies_rectangles[mybody].Width / 2 > joinkiosk.X && bodypos.X - bodies_rectangles[mybody].Width / 2 < joinkiosk.X + 100 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > joinkiosk.Y + 100 && bodypos.Y - bodies_rectangles[mybody].Height / 2 < joinkiosk.Y + 200)
                    {
                        door_check = true;
                        door_option = true;
                    }
                    else if (bodypos.X + bodies_rectangles[mybody].Width / 2 > 1050 && bodypos.X - bodies_rectangles[mybody].Width / 2 < 1150 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > 300 && bodypos.Y - bodies_rectangles[mybody].Height / 2 < 400)
                    {
                        door_check = true;
                        door_option = true;
                    }
                    else if (bodypos.X + bodies_rectangles[mybody].Width / 2 > 1350 && bodypos.X - bodies_rectangles[mybody].Width / 2 < 1450 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > 300 && bodypos.Y - bodies_rectangles[mybody].Height / 2 < 400)
                    {
                        door_check = true;
                        door_option = true;
                    }
                    else if (bodypos.X + bodies_rectangles[mybody].Width / 2 > 1870 && bodypos.X - bodies_rectangles[mybody].Width / 2 < 1970 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > 520 && bodypos.Y - bodies_rectangles[mybody].Height / 2 < 620)
                    {
                        door_check = true;
                        door_option = true;
                    }
                }
                else
                {
                    // In any other level the only zone is the 100 by 100 square whose top-left
                    // corner is levelsdoor_spot.
                    if (bodypos.X + bodies_rectangles[mybody].Width / 2 > levelsdoor_spot.X && bodypos.X - bodies_rectangles[mybody].Width / 2 < levelsdoor_spot.X + 100 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > levelsdoor_spot.Y && bodypos.Y - bodies_rectangles[mybody].Height / 2 < levelsdoor_spot.Y + 100)
                    {
                        door_check = true;
                        door_option = true;
                    }
                }
                if (door_option)
                {
                    if (!door_check)
                    {
                        door_option = false;
                        door_beat = 0;
                    }
                    else
                    {
                        // While in a zone door_beat counts 1 to 120, then wraps to 0 on the next
                        // frame.
                        door_beat++;
                        if (door_beat > 120)
                        {
                            door_beat = 0;
                        }
                        // The action needs a fresh A press, down now and up in old, and no open
                        // joinselect, vault, inventory, salvage or upgrade screen, so holding A or
                        // pressing it inside one of those screens does nothing here.
                        if (!joinselect && !vault && !inventory && life > 0 && current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released && !salvage && !upgrade)
                        {
                            // In a level the door goes straight to current_level + 1, resets the
                            // area and calls setup_level with false.
                            if (current_level > 0)
                            {
                                current_level++;
                                Reset_Before_Next_Area();
                                setup_level(current_level, false);
                            }
                            else
                            {
                                if (bodypos.X + bodies_rectangles[mybody].Width / 2 > joinkiosk.X && bodypos.X - bodies_rectangles[mybody].Width / 2 < joinkiosk.X + 100 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > joinkiosk.Y + 100 && bodypos.Y - bodies_rectangles[mybody].Height / 2 < joinkiosk.Y + 200)
                                {
                                    // The join kiosk does nothing in a trial or while
                                    // wait_one_A_for_npc is set.
                                    if (!wait_one_A_for_npc && !istrial)
                                    {
                                        // goodtogo becomes true when the local gamer fails the
                                        // Live or online-session test, or when any non-null
                                        // signed-in gamer fails either one. Only while it stays
                                        // false does the code set joinselect, open the "Fail Find
                                        // Missions" menu, reset finding_matches and release the
                                        // sessions.
                                        bool goodtogo = false;
                                        if (!istrial && myGamer != null && Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions)
                                        {
                                            foreach (SignedInGamer s in Gamer.SignedInGamers)
                                            {
                                                if (s != null)
                                                {
                                                    if (s.IsSignedInToLive && s.Privileges.AllowOnlineSessions)
                                                    {
                                                        // good
                                                    }
                                                    else
                                                    {
                                                        goodtogo = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            goodtogo = true;
                                        }
                                        if (!goodtogo)
                                        {
                                            joinselect = true;
                                            SetupMenu("Fail Find Missions");
                                            finding_matches = 0;
                                            // Any existing availableSessions and networkSession
                                            // are disposed, polled until IsDisposed reports true,
                                            // and set to null, so both are null afterwards.
                                            if (availableSessions != null)
                                            {
                                                availableSessions.Dispose();
                                                while (!availableSessions.IsDisposed) { }
                                                availableSessions = null;
                                            }
                                            if (networkSession != null)
                                            {
                                                networkSession.Dispose();
                                                while (!networkSession.IsDisposed) { }
                                                networkSession = null;
                                            }
                                        }
                                    }
                                }
                                else if (bodypos.X + bodies_rectangles[mybody].Width / 2 > missionkiosk.X && bodypos.X - bodies_rectangles[mybody].Width / 2 < missionkiosk.X + 100 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > missionkiosk.Y + 100 && bodypos.Y - bodies_rectangles[mybody].Height / 2 < missionkiosk.Y + 200)
                                {
                                    // The mission kiosk has no wait_one_A_for_npc check. Setting
                                    // missionselect also keeps this whole block from running on
                                    // later frames, since it requires !missionselect.
                                    missionselect = true;
                                    CreateMissions();
                                }
                                else if (bodypos.X + bodies_rectangles[mybody].Width / 2 > 1050 && bodypos.X - bodies_rectangles[mybody].Width / 2 < 1150 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > 300 && bodypos.Y - bodies_rectangles[mybody].Height / 2 < 400)
                                {
                                    // The three fixed squares open Salvage (X 1050 to 1150, Y 300
                                    // to 400), Upgrade (X 1350 to 1450, Y 300 to 400) and Vault (X
                                    // 1870 to 1970, Y 520 to 620), and each is ignored while
                                    // wait_one_A_for_npc is set.
                                    if (!wait_one_A_for_npc)
                                    {
                                        salvage = true;
                                        SetupMenu("Salvage");
                                    }
                                }
                                else if (bodypos.X + bodies_rectangles[mybody].Width / 2 > 1350 && bodypos.X - bodies_rectangles[mybody].Width / 2 < 1450 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > 300 && bodypos.Y - bodies_rectangles[mybody].Height / 2 < 400)
                                {
                                    if (!wait_one_A_for_npc)
                                    {
                                        upgrade = true;
                                        SetupMenu("Upgrade");
                                    }
                                }
                                else if (bodypos.X + bodies_rectangles[mybody].Width / 2 > 1870 && bodypos.X - bodies_rectangles[mybody].Width / 2 < 1970 && bodypos.Y + bodies_rectangles[mybody].Height / 2 > 520 && bodypos.Y - bodies_rectangles[mybody].Height / 2 < 620)
                                {
                                    if (!wait_one_A_for_npc)
                                    {
                                        vault = true;
                                        SetupMenu("Vault");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // With life at 0 or below and draw_[1] false, the code looks for a living remote
            // player, and the first one found gives its old_position to bodypos. When none is
            // alive, game_over is set, which stops this search on later frames, and exiting_game
            // is raised by 1 if it is 0 or below, so from 0 it becomes 1 and the countdown starts.
            if (life <= 0)
            {
                if (!draw_[1])
                {
                    if (!game_over)
                    {
                        bool foundme = false;
                        for (int p = 0; p < otherPlayers.Count(); p++)//ML
                        {
                            if (otherPlayers[p] != null)
                            {
                                if (otherPlayers[p].life > 0)
                                {
                                    bodypos = otherPlayers[p].old_position;
                                    foundme = true;
                                    break;
                                }
                            }
                        }
                        if (!foundme)
                        {
                            game_over = true;
                            if (exiting_game <= 0)
                            {
                                exiting_game++;
                            }
                        }
                    }
                }
                // Each body part whose draw_ flag is set is passed by ref to Move_Body_Parts with
                // its rectangle and part index: 2 head, 1 body, 3 gun, 0 legs. Legs always use
                // legs_rectangles[0].
                if (draw_[2])
                {
                    Move_Body_Parts(heads_rectangles[myhead], ref headpos, 2);
                }
                if (draw_[1])
                {
                    Move_Body_Parts(bodies_rectangles[mybody], ref bodypos, 1);
                }
                if (draw_[3])
                {
                    Move_Body_Parts(guns_rectangles[mygun], ref gunpos, 3);
                }
                if (draw_[0])
                {
                    Move_Body_Parts(legs_rectangles[0], ref legpos, 0);
                }
            }
            // A negative exiting_game rises by 2 per frame and stops at 0, so -10 reaches 0 after
            // five frames. Nothing else in this method happens when it gets there.
            if (exiting_game < 0)
            {
                exiting_game += 2;
                if (exiting_game >= 0)
                {
                    exiting_game = 0;
                }
            }
            // A positive exiting_game counts up to 100, by 2 per frame normally and by 0.5 after
            // game over. Starting from 1, a plain exit reaches 100 in 50 frames and a game over in
            // 198.
            if (exiting_game > 0)
            {
                if (!game_over)
                {
                    exiting_game += 2;
                }
                else
                {
                    exiting_game += .5f;
                }
                if (exiting_game >= 100)
                {
                    // After game over the level is rebuilt in place, keeping current_level, with
                    // the same steps as the multiplayer switch at the top.
                    if (game_over)
                    {
                        Start_Level_Stats();
                        Reset_Before_Next_Area();
                        setup_level(current_level, false);
                        exiting_game = 0;
                        legpos = new Vector2(-2, -8);
                        headpos = new Vector2(0, 0);
                        gunpos = new Vector2(0, 0);
                        game_over = false;
                        back_to_main_menu = false;
                    }
                    else
                    {
                        // Otherwise the run ends: any networkSession is disposed, polled until
                        // IsDisposed and nulled, the part offsets are reset, current_level becomes
                        // 0, and setup_level receives true, the only call in this method that
                        // passes true.
                        if (networkSession != null)
                        {
                            networkSession.Dispose();
                            while (!networkSession.IsDisposed) { }
                            networkSession = null;
                        }
                        legpos = new Vector2(-2, -8);
                        headpos = new Vector2(0, 0);
                        gunpos = new Vector2(0, 0);
                        game_over = false;
                        back_to_main_menu = false;
                        current_level = 0;
                        Reset_Before_Next_Area();
                        setup_level(current_level, true);
                        exiting_game = 0;
                    }
                }
            }
        }

        #endregion
    }
}
