/*
 * Advances every enemy slot by one frame. Each active enemy first gets fresh movement permissions
 * from can_move, which reports through the shared can_up_checke, can_down_checke, can_left_checke
 * and can_right_checke fields; these are reset to true before each call and copied into the enemy
 * right after. A living enemy may then hurt the player on contact and runs the script chosen by
 * its type string, while a dead one fades out and is freed. Each script is a small state machine
 * keyed on the enemy's decision_time counter, and decision_helper, decision_helper2 and target
 * carry flags, countdowns and aim points between frames. Boss deaths, the death of slots 0 to 2 in
 * the three-slot fight and a cleared patrol all set you_win; the reward code around each (music 3,
 * check_next_level, an inventory item) runs only while you_win is still false.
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
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace LootorDie2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Takes no parameters and returns nothing; every effect lands in shared game fields (life,
        /// force, got_hit, boss_life, you_win, patrol_killed and others) or in the enemy entries.
        /// Slots are handled in index order within one call, so state written while handling one
        /// slot, such as take_hit, is already visible when the next slot is handled.
        /// </summary>
        public void Enemy_Update()
        {
            // A patrol level counts as finished when patrol_killed equals patrol_max exactly. In
            // this method patrol_killed is raised only when a slot finishes fading out, so here
            // the test becomes true only after a counted body disappears.
            if (patrol_bar && patrol_killed == patrol_max)
            {
                // alives ends up true if any slot is still active. A killed enemy stays active
                // while its flashing value fades toward zero, so a body still on screen holds off
                // the reward.
                bool alives = false;
                for (int iii = 0; iii < enemy.Count(); iii++)
                {
                    if(enemy[iii].active == true)
                    {
                        alives = true;
                    }
                }
                // The reward needs both conditions: no active slot and no earlier win. Because
                // you_win is set just below, this block runs at most once while you_win stays
                // true.
                if (you_win == false && alives == false)
                {
                    // switch_music is raised only when new_music actually changes to 3, so a value
                    // that is already 3 does not request another switch.
                    if (new_music != 3)
                    {
                        new_music = 3;
                        switch_music = true;
                    }
                    // Patrol clears call add_random_item_to_inventory with (0, 100), while the
                    // boss and three-slot fight endings further down pass (100, 100).
                    check_next_level();
                    add_random_item_to_inventory(0,100);

                }
                // you_win is set whenever the kill count matches, whether or not alives was true.
                // If a slot was still active on the first matching frame, the reward block above
                // is skipped on that frame and, with you_win now true, on every later one as well.
                you_win = true;
            }
            // take_hit is read once per enemy, before both hit boxes are tested. After any enemy
            // lands a hit, every later enemy in this same pass skips contact damage; the flag
            // starts false again on the next call.
            bool take_hit = false;
            #region enemy sequence

            // The loop walks every slot, active or not; inactive slots skip all logic and only
            // have old_pos stamped at the bottom.
            for (int iiii = 0; iiii < enemy.Count(); iiii++)
            {
                if (enemy[iiii].active == true)
                {
                    // Permissions are recomputed from the current position at the start of each
                    // active enemy's turn. The shared flags are set to true first and read back
                    // right after can_move, so values left by the previous enemy cannot carry over
                    // into this one.
                    can_down_checke = can_up_checke = can_left_checke = can_right_checke = true;
                    can_move(iiii);
                    enemy[iiii].can_down = can_down_checke;
                    enemy[iiii].can_up = can_up_checke;
                    enemy[iiii].can_left = can_left_checke;
                    enemy[iiii].can_right = can_right_checke;
                    // Life above zero runs contact damage and the type script; zero or below goes
                    // to the fade-out branch at the end instead, so a dead enemy neither hurts the
                    // player nor moves.
                    if (enemy[iiii].life > 0)
                    {

                        #region enemy player collision

                        // Contact damage needs myblink equal to 1 and the player's life above
                        // zero; with any other myblink value, enemies pass through the player
                        // without effect.
                        if (myblink == 1 && life > 0)
                        {
                            if (take_hit == false)
                            {
                                // With flag_bar set, the area around flagpos is a second target:
                                // an enemy overlapping it hurts the player just as touching the
                                // body does.
                                if(flag_bar)
                                {
                                    // Overlap test between a flag box and the enemy's rectangle
                                    // from enemies_rectangles, taken as centred on pos. The flag
                                    // box spans flagpos.X - 40 to flagpos.X + 40 and flagpos.Y to
                                    // flagpos.Y + 100. Example: an enemy 60 wide at X 500 covers
                                    // 470 to 530, so it overlaps when flagpos.X lies between 430
                                    // and 570.
                                    if (flagpos.X + 40 >= enemy[iiii].pos.X - (enemies_rectangles[enemy[iiii].myrectangle].Width / 2) && flagpos.X - 40 <= enemy[iiii].pos.X + (enemies_rectangles[enemy[iiii].myrectangle].Width / 2) && flagpos.Y + 100 >= enemy[iiii].pos.Y - (enemies_rectangles[enemy[iiii].myrectangle].Height / 2) && flagpos.Y <= enemy[iiii].pos.Y + (enemies_rectangles[enemy[iiii].myrectangle].Height / 2))
                                    {
                                        // A hit cancels a pending return to the main menu by
                                        // clearing both back_to_main_menu and prompt_me.
                                        if (back_to_main_menu == true)
                                        {
                                            back_to_main_menu = false;
                                            prompt_me = false;
                                        }
                                        // Marks the hit so later enemies in this pass skip contact
                                        // damage, and plays sound 9 at the player's body position.
                                        take_hit = true;
                                        play_sound_nearby(9, bodypos); //hits
                                        // got_hit is set to 50 on every hit; this method only
                                        // writes it.
                                        got_hit = 50;
                                        // An open inventory is closed on a hit and amdragging goes
                                        // back to -1, so no drag is left half done.
                                        if (inventory == true)
                                        {
                                            inventory = false;
                                            amdragging = -1;
                                        }
                                        Vector2 bloodpos = new Vector2(0, 0);
                                        // Three blood marks of kind 2 are placed at points drawn
                                        // with R.Next inside the player's body rectangle from
                                        // bodies_rectangles, centred on bodypos.
                                        for (int iiiii = 0; iiiii < 3; iiiii++)
                                        {
                                            bloodpos.X = R.Next((int)(bodypos.X - (bodies_rectangles[mybody].Width / 2)), (int)(bodypos.X + (bodies_rectangles[mybody].Width / 2)));
                                            bloodpos.Y = R.Next((int)(bodypos.Y - (bodies_rectangles[mybody].Height / 2)), (int)(bodypos.Y + (bodies_rectangles[mybody].Height / 2)));
                                            Add_Blood(2, bloodpos);
                                        }
                                        // Damage starts from the enemy's damage value. With
                                        // stealarmor above zero it becomes half plus one. The
                                        // player then loses half of it when that half is at most
                                        // armor, or damage minus armor otherwise. Example: damage
                                        // 10 and armor 3 give a half of 5, which is above 3, so
                                        // life drops by 7; with armor 8 the half of 5 fits, so
                                        // life drops by 5.
                                        int hit_damage = enemy[iiii].damage;
                                        if (stealarmor > 0)
                                        {
                                            // Integer halving plus one: 10 becomes 6, 7 becomes 4,
                                            // and 0 or 1 become 1, so the value never drops below
                                            // 1 before the armor step.
                                            hit_damage = hit_damage / 2 + 1;
                                        }
                                        // Integer division: a hit of 7 gives a half of 3. The
                                        // popup always shows the same amount that is taken from
                                        // life.
                                        if (hit_damage / 2 <= armor)
                                        {
                                            life -= hit_damage / 2;
                                            // The number appears in red one body width left of
                                            // bodypos and 50 above it; the 100 is passed to
                                            // Add_Popup as given.
                                            Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, "" + (hit_damage / 2), Color.Red);
                                        }
                                        else
                                        {
                                            life -= hit_damage - armor;
                                            Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, "" + (hit_damage - armor), Color.Red);
                                        }
                                        // A hit also cancels ground_slaming and knocks the player
                                        // up and away from the enemy: force (-6, -6) when the
                                        // player's X is left of the enemy's, (6, -6) otherwise.
                                        // Negative Y is upward here, as the scripts below move
                                        // enemies up by subtracting from pos.Y.
                                        ground_slaming = false;
                                        if (bodypos.X < enemy[iiii].pos.X)
                                        {
                                            force = new Vector2(-6, -6);
                                        }
                                        else
                                        {
                                            force = new Vector2(6, -6);
                                        }
                                        // if_dead runs after life has dropped and force has been
                                        // set, so it sees the state left by this hit.
                                        if_dead();
                                    }
                                }
                                // Player body box: bodypos.X - 25 to bodypos.X + 25 across and
                                // bodypos.Y - 35 to bodypos.Y + 25 down, tested against the enemy
                                // rectangle in the same way as the flag box. This test runs even
                                // when the flag box of this same enemy has just hit, because
                                // take_hit was read before both tests.
                                if (bodypos.X + 25 >= enemy[iiii].pos.X - (enemies_rectangles[enemy[iiii].myrectangle].Width / 2) && bodypos.X - 25 <= enemy[iiii].pos.X + (enemies_rectangles[enemy[iiii].myrectangle].Width / 2) && bodypos.Y + 25 >= enemy[iiii].pos.Y - (enemies_rectangles[enemy[iiii].myrectangle].Height / 2) && bodypos.Y - 35 <= enemy[iiii].pos.Y + (enemies_rectangles[enemy[iiii].myrectangle].Height / 2))
                                {
                                    // The handling below is a copy of the flag-box hit above; a
                                    // change to damage, knockback, sound or blood has to be made
                                    // in both copies to keep the two hit boxes alike.
                                    if (back_to_main_menu == true)
                                    {
                                        back_to_main_menu = false;
                                        prompt_me = false;
                                    }
                                    take_hit = true;
                                    play_sound_nearby(9, bodypos); //hits
                                    got_hit = 50;
                                    if (inventory == true)
                                    {
                                        inventory = false;
                                        amdragging = -1;
                                    }
                                    Vector2 bloodpos = new Vector2(0, 0);
                                    for (int iiiii = 0; iiiii < 3; iiiii++)
                                    {
                                        bloodpos.X = R.Next((int)(bodypos.X - (bodies_rectangles[mybody].Width / 2)), (int)(bodypos.X + (bodies_rectangles[mybody].Width / 2)));
                                        bloodpos.Y = R.Next((int)(bodypos.Y - (bodies_rectangles[mybody].Height / 2)), (int)(bodypos.Y + (bodies_rectangles[mybody].Height / 2)));
                                        Add_Blood(2, bloodpos);
                                    }
                                    int hit_damage = enemy[iiii].damage;
                                    if (stealarmor > 0)
                                    {
                                        hit_damage = hit_damage / 2 + 1;
                                    }
                                    if (hit_damage / 2 <= armor)
                                    {
                                        life -= hit_damage / 2;
                                        Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, "" + (hit_damage / 2), Color.Red);
                                    }
                                    else
                                    {
                                        life -= hit_damage - armor;
                                        Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, "" + (hit_damage - armor), Color.Red);
                                    }
                                    ground_slaming = false;
                                    if (bodypos.X < enemy[iiii].pos.X)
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

                        #endregion

                        // GrubFly cycle: from 0 up to 50 it drifts down, then drifts up until
                        // 100. At 100 it looks for an ally within 600. If one is found, it chases
                        // through 101 to 319; 320 to 350 is a pause; from 351 it strafes and fires
                        // every 5th frame, and 380 ends the run.
                        if (enemy[iiii].type == "GrubFly")
                        {
                            if (enemy[iiii].life > 0)
                            {
                                // The counter is raised before any test, so after a reset to 0 the
                                // next frame sees 1, and after a reset to -1 the next frame sees
                                // 0.
                                enemy[iiii].decision_time++;
                                // Remainders 8 and 3 are five frames apart, so the wing sprite
                                // swaps between 10 and 11 every five frames, whatever state the
                                // fly is in.
                                if (enemy[iiii].decision_time % 10 == 8)
                                {
                                    enemy[iiii].myrectangle = 10; // grubfly1
                                }
                                else if (enemy[iiii].decision_time % 10 == 3)
                                {
                                    enemy[iiii].myrectangle = 11; // grubfly2
                                }
                                // Frames up to 100 form the idle bob and the decision; anything
                                // above 100 is the chase, the pause and the strafe run.
                                if (enemy[iiii].decision_time <= 100)
                                {
                                    if (enemy[iiii].decision_time < 50)
                                    {
                                        // Steps happen only on multiples of 5. After a reset to 0,
                                        // frames 5 to 45 give nine downward steps and frames 50 to
                                        // 95 give ten upward ones, so an unblocked fly ends each
                                        // idle cycle one yspeed step higher. After a reset to -1,
                                        // frame 0 adds a tenth downward step and the bob comes out
                                        // even.
                                        if (enemy[iiii].decision_time % 5 == 0)
                                        {
                                            if (enemy[iiii].can_down == true)
                                            {
                                                enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                            }
                                        }
                                    }
                                    else if (enemy[iiii].decision_time < 100)
                                    {
                                        if (enemy[iiii].decision_time % 5 == 0)
                                        {
                                            if (enemy[iiii].can_up == true)
                                            {
                                                enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                            }
                                        }
                                    }
                                    // The search result is only compared with (-100, -100), which
                                    // the code treats as no ally found; the facing below reads
                                    // target, not the returned vector.
                                    if (enemy[iiii].decision_time == 100)
                                    {
                                        if (return_nearest_ally(iiii, 600) != new Vector2(-100, -100))
                                        {
                                            enemy[iiii].decision_helper = true;
                                            // Leaves the counter at 100, so the increment on the
                                            // next frame lands on 101 and the chase branch starts.
                                            enemy[iiii].decision_time = 100;
                                            // direction uses a strict greater-than and reverse a
                                            // strict less-than, so a target at exactly the fly's X
                                            // gives direction left with a flipped sprite. The same
                                            // pairing repeats in several scripts below.
                                            if (enemy[iiii].target.X > enemy[iiii].pos.X)
                                            {
                                                enemy[iiii].direction = "right";
                                            }
                                            else
                                            {
                                                enemy[iiii].direction = "left";
                                            }
                                            if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                            {
                                                enemy[iiii].reverse = SpriteEffects.None;
                                            }
                                            else
                                            {
                                                enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                            }
                                            // The aim height is shifted by R.Next(-200, 200), so
                                            // the chase heads for a point above or below the ally
                                            // rather than the ally itself; the shots later aim at
                                            // this shifted point.
                                            enemy[iiii].target.Y += R.Next(-200, 200);
                                        }
                                        else
                                        {
                                            // No ally: target.X is pinned to the fly's own X and
                                            // the counter restarts, so the next frame begins a new
                                            // idle cycle at 1.
                                            enemy[iiii].target.X = enemy[iiii].pos.X;
                                            enemy[iiii].decision_helper = false;
                                            enemy[iiii].decision_time = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    if (enemy[iiii].decision_time < 320)
                                    {
                                        // The distance check runs every tenth frame. Within 50 of
                                        // target the counter jumps to 319, so the next frame is
                                        // 320 and the fly stops for the pause; otherwise the chase
                                        // lasts until the counter reaches 320 on its own.
                                        if (enemy[iiii].decision_time % 10 == 0)
                                        {
                                            if (Vector2.Distance(enemy[iiii].target, enemy[iiii].pos) < 50)
                                            {
                                                enemy[iiii].decision_time = 319;
                                            }
                                        }
                                        // Moves along one axis at a time: sideways only while
                                        // pos.Y is within 25 of target.Y, otherwise vertically
                                        // toward target.Y. Example: at Y 300 with target.Y 400,
                                        // the fly descends by yspeed each frame until its Y passes
                                        // 375, then starts closing in on target.X.
                                        if (enemy[iiii].pos.Y > enemy[iiii].target.Y - 25 && enemy[iiii].pos.Y < enemy[iiii].target.Y + 25)
                                        {
                                            // A step of xspeed can carry the fly past target.X,
                                            // after which the other test steps it back on a later
                                            // frame; an equal X moves neither way.
                                            if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                            {
                                                if (enemy[iiii].can_right == true)
                                                {
                                                    enemy[iiii].pos.X += enemy[iiii].xspeed;
                                                }

                                            }
                                            if (enemy[iiii].pos.X > enemy[iiii].target.X)
                                            {
                                                if (enemy[iiii].can_left == true)
                                                {
                                                    enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (enemy[iiii].pos.Y < enemy[iiii].target.Y)
                                            {
                                                if (enemy[iiii].can_down == true)
                                                {
                                                    enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                                }
                                                else
                                                {
                                                    // Blocked while descending: target.Y is snapped to
                                                    // the fly's height, which puts it inside the ±25
                                                    // band, so from the next frame the fly moves
                                                    // sideways instead of pressing against the floor.
                                                    enemy[iiii].target.Y = enemy[iiii].pos.Y;
                                                }
                                            }
                                            if (enemy[iiii].pos.Y > enemy[iiii].target.Y)
                                            {
                                                if (enemy[iiii].can_up == true)
                                                {
                                                    enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                                }
                                                else
                                                {
                                                    enemy[iiii].target.Y = enemy[iiii].pos.Y;
                                                }
                                            }
                                        }
                                    }
                                    else if (enemy[iiii].decision_time > 350)
                                    {
                                        // Every fifth frame of the strafe (355, 360 and so on up
                                        // to 380) re-runs the search. With none found, the fly
                                        // drops target to its own position and sets the counter to
                                        // -1, so the idle cycle restarts at 0.
                                        if (enemy[iiii].decision_time % 5 == 0)
                                        {
                                            if (return_nearest_ally(iiii, 600) == new Vector2(-100, -100))
                                            {
                                                enemy[iiii].target = enemy[iiii].pos;
                                                enemy[iiii].decision_time = -1;
                                            }
                                            else
                                            {
                                                // With an ally found, direction and sprite are
                                                // re-derived from target, so the strafe and the
                                                // muzzle follow a moving ally.
                                                if (enemy[iiii].target.X > enemy[iiii].pos.X)
                                                {
                                                    enemy[iiii].direction = "right";
                                                }
                                                else
                                                {
                                                    enemy[iiii].direction = "left";
                                                }
                                                if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                                {
                                                    enemy[iiii].reverse = SpriteEffects.None;
                                                }
                                                else
                                                {
                                                    enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                                }
                                            }
                                            // (-100, -100) marks an empty target; a shot is fired
                                            // only when target holds some other point.
                                            if (enemy[iiii].target != new Vector2(-100, -100))
                                            {
                                                // The muzzle sits 25 pixels toward the side the
                                                // sprite faces: -25 with no flip, +25 when flipped.
                                                int muzzle_x = -25;
                                                if (enemy[iiii].reverse == SpriteEffects.FlipHorizontally)
                                                {
                                                    muzzle_x = 25;
                                                }
                                                // Angle in radians from the muzzle to target, with
                                                // each axis of the aim point offset by R.Next(-25,
                                                // 25) so shots spread around the target. Math.Atan2
                                                // takes Y first; with Y pointing down, an angle of 0
                                                // is to the right and 1.57 is straight down.
                                                float range = (float)Math.Atan2((enemy[iiii].target.Y - R.Next(-25, 25)) - enemy[iiii].pos.Y, (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X + muzzle_x));
                                                // Arguments as used throughout this method: a first
                                                // value passed as given (4 here), the spawn point,
                                                // the angle, the value 8, no sprite effect, this
                                                // enemy's damage, the string "bad" and the index of
                                                // the firing enemy.
                                                Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                            }

                                        }
                                        // The strafe steps by +xspeed when direction is left and
                                        // by -xspeed when it is right, that is, toward the side
                                        // opposite the one direction names. Being blocked on that
                                        // side ends the run by setting 380.
                                        if (enemy[iiii].direction == "left")
                                        {
                                            if (enemy[iiii].can_right == true)
                                            {
                                                enemy[iiii].pos.X += enemy[iiii].xspeed;
                                            }
                                            else
                                            {
                                                enemy[iiii].decision_time = 380;
                                            }
                                        }
                                        else
                                        {
                                            if (enemy[iiii].can_left == true)
                                            {
                                                enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                            }
                                            else
                                            {
                                                enemy[iiii].decision_time = 380;
                                            }
                                        }
                                        // Whether 380 is reached by counting or by a wall, it
                                        // restores wing sprite 10 and sets -1, so the next frame
                                        // enters the idle bob at 0.
                                        if (enemy[iiii].decision_time >= 380)
                                        {
                                            enemy[iiii].myrectangle = 10;
                                            enemy[iiii].decision_time = -1;
                                        }
                                    }
                                }
                            }
                        }
                        // Grub: idle until 100, then picks the nearest of allies[0..3]. Slots with
                        // X == -100 are skipped, but allies[0] is always taken as the first
                        // candidate, kept only when no living teammate is found. Within 500 it
                        // engages from 101.
                        if (enemy[iiii].type == "Grub")
                        {
                            if (enemy[iiii].life > 0)
                            {
                                // While decision_helper is false, the counter cycles from 1 to 100
                                // with a search at 100; once the flag is true, it runs a 0 to 300
                                // attack cycle instead.
                                enemy[iiii].decision_time++;
                                if (enemy[iiii].decision_helper == false)
                                {
                                    // At 100 the counter is reset before the search, so an idle
                                    // grub that finds nothing searches again 100 frames later.
                                    if (enemy[iiii].decision_time == 100)
                                    {
                                        enemy[iiii].decision_time = 0;
                                        // Nearest-ally pick: target starts as allies[0], whose
                                        // distance counts as float.MaxValue when its X is -100,
                                        // and slots 1 to 3 replace it only when closer. Example:
                                        // allies[0] empty, allies[1] at 300, allies[2] at 200,
                                        // allies[3] empty: target becomes allies[1], then
                                        // allies[2], ending at distance 200.
                                        enemy[iiii].target = allies[0];
                                        float mydist_a = allies[0].X == -100 ? float.MaxValue : Vector2.Distance(enemy[iiii].pos, allies[0]);
                                        // Only slots 1 to 3 are scanned here, because slot 0 is
                                        // already the starting candidate; the loop reads four ally
                                        // entries in all.
                                        for (int iiiii = 1; iiiii < 4; iiiii++)
                                        {
                                            if (allies[iiiii].X == -100)
                                            { }
                                            else
                                            {
                                                if (Vector2.Distance(enemy[iiii].pos, allies[iiiii]) < mydist_a)
                                                {
                                                    mydist_a = Vector2.Distance(enemy[iiii].pos, allies[iiiii]);
                                                    enemy[iiii].target = allies[iiiii];
                                                }
                                            }
                                        }
                                        // Distance is measured again to whatever target holds,
                                        // which is allies[0] itself when no other slot qualified.
                                        // Under 500 the grub becomes engaged and jumps to 101,
                                        // inside the walk range, so the next frame (102) already
                                        // walks.
                                        mydist_a = Vector2.Distance(enemy[iiii].pos, enemy[iiii].target);
                                        if (mydist_a < 500)
                                        {
                                            enemy[iiii].decision_helper = true;
                                            enemy[iiii].decision_time = 101;
                                        }
                                        // A grub that stays idle pins target.X to its own X; the
                                        // facing code below then sees equal X and picks direction
                                        // left with a flipped sprite.
                                        if (enemy[iiii].decision_helper == false)
                                        {
                                            enemy[iiii].target.X = enemy[iiii].pos.X;
                                        }
                                        if (enemy[iiii].target.X > enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].direction = "right";
                                        }
                                        else
                                        {
                                            enemy[iiii].direction = "left";
                                        }
                                        if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        }
                                    }
                                }
                                else
                                {
                                    // Engaged cycle: at 100 the target and direction are re-picked
                                    // without resetting the counter, so 101 to 199 is the walk
                                    // toward that side.
                                    if (enemy[iiii].decision_time == 100)
                                    {
                                        enemy[iiii].target = allies[0];
                                        float mydist_a = allies[0].X == -100 ? float.MaxValue : Vector2.Distance(enemy[iiii].pos, allies[0]);
                                        for (int iiiii = 1; iiiii < 4; iiiii++)
                                        {
                                            if (allies[iiiii].X == -100)
                                            { }
                                            else
                                            {
                                                if (Vector2.Distance(enemy[iiii].pos, allies[iiiii]) < mydist_a)
                                                {
                                                    mydist_a = Vector2.Distance(enemy[iiii].pos, allies[iiiii]);
                                                    enemy[iiii].target = allies[iiiii];
                                                }
                                            }
                                        }
                                        mydist_a = Vector2.Distance(enemy[iiii].pos, enemy[iiii].target);
                                        if (enemy[iiii].target.X > enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].direction = "right";
                                        }
                                        else
                                        {
                                            enemy[iiii].direction = "left";
                                        }
                                    }
                                    if (enemy[iiii].decision_time > 100 && enemy[iiii].decision_time < 200)
                                    {

                                        // Walk sprites cycle over a 40-frame period: remainders 0
                                        // to 9 give sprite 2, 10 to 19 give 3, 20 to 29 give 2
                                        // again and 30 to 39 give 0. Example: 125 % 40 is 5, so
                                        // sprite 2.
                                        if (enemy[iiii].decision_time % 40 < 10)
                                        {
                                            enemy[iiii].myrectangle = 2;
                                        }
                                        else if (enemy[iiii].decision_time % 40 < 20)
                                        {
                                            enemy[iiii].myrectangle = 3;
                                        }
                                        else if (enemy[iiii].decision_time % 40 < 30)
                                        {
                                            enemy[iiii].myrectangle = 2;
                                        }
                                        else
                                        {
                                            enemy[iiii].myrectangle = 0;
                                        }

                                        // decision_helper2 records the last stop made where
                                        // can_down is true: 0 after a stop while heading right, 1
                                        // after one while heading left, and 3 while can_down is
                                        // false. With can_down true, a grub may step only in the
                                        // direction opposite its last stop, and that step flips
                                        // the value so a second such step is refused; a value of 3
                                        // allows no step at all in that state.
                                        if (enemy[iiii].direction == "right")
                                        {
                                            if (enemy[iiii].can_down == true)
                                            {
                                                if (enemy[iiii].decision_helper2 == 1)
                                                {
                                                    enemy[iiii].decision_helper2 = 0;
                                                }
                                                else
                                                {
                                                    // Clearing can_right affects only this frame;
                                                    // can_move sets it again at the start of the next
                                                    // turn.
                                                    enemy[iiii].can_right = false;
                                                    enemy[iiii].decision_helper2 = 0;
                                                }
                                            }
                                            else
                                            {
                                                enemy[iiii].decision_helper2 = 3;
                                            }

                                            // While walking, the sprite always faces the walking
                                            // side: flipped for right, unflipped for left.
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                            if (enemy[iiii].can_right == true)
                                            {
                                                enemy[iiii].pos.X += enemy[iiii].xspeed;
                                            }
                                        }

                                        else if (enemy[iiii].direction == "left")
                                        {
                                            if (enemy[iiii].can_down == true)
                                            {
                                                if (enemy[iiii].decision_helper2 == 0)
                                                {
                                                    enemy[iiii].decision_helper2 = 1;
                                                }
                                                else
                                                {
                                                    enemy[iiii].can_left = false;
                                                    enemy[iiii].decision_helper2 = 1;
                                                }
                                            }
                                            else
                                            {
                                                enemy[iiii].decision_helper2 = 3;
                                            }
                                            enemy[iiii].reverse = SpriteEffects.None;
                                            if (enemy[iiii].can_left == true)
                                            {
                                                enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                            }
                                        }
                                        else
                                        {
                                            // Reached only when direction holds some other string;
                                            // the grub then just faces target without moving.
                                            if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                            {
                                                enemy[iiii].reverse = SpriteEffects.None;
                                            }
                                            else
                                            {
                                                enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                            }
                                        }
                                    }
                                    // At 230 the grub drops to sprite 0, re-picks the nearest ally
                                    // and faces it; these values hold for the two shots at 250 and
                                    // 275.
                                    if (enemy[iiii].decision_time == 230)
                                    {
                                        enemy[iiii].myrectangle = 0;
                                        enemy[iiii].target = allies[0];
                                        float mydist_a = allies[0].X == -100 ? float.MaxValue : Vector2.Distance(enemy[iiii].pos, allies[0]);
                                        for (int iiiii = 1; iiiii < 4; iiiii++)
                                        {
                                            if (allies[iiiii].X == -100)
                                            { }
                                            else
                                            {
                                                if (Vector2.Distance(enemy[iiii].pos, allies[iiiii]) < mydist_a)
                                                {
                                                    mydist_a = Vector2.Distance(enemy[iiii].pos, allies[iiiii]);
                                                    enemy[iiii].target = allies[iiiii];
                                                }
                                            }
                                        }

                                        if (enemy[iiii].target.X > enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].direction = "right";
                                        }
                                        else
                                        {
                                            enemy[iiii].direction = "left";
                                        }
                                        if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        }
                                    }
                                    // A target with X -100 means the chosen slot was empty, so no
                                    // shot is fired at it.
                                    if (enemy[iiii].target.X != -100)
                                    {
                                        // Sprite 1 is shown on the shot frames 250 and 275, and
                                        // sprite 0 five frames after each.
                                        if (enemy[iiii].decision_time == 255 || enemy[iiii].decision_time == 280)
                                        {
                                            enemy[iiii].myrectangle = 0;
                                        }
                                        if (enemy[iiii].decision_time == 250 || enemy[iiii].decision_time == 275)
                                        {
                                            enemy[iiii].myrectangle = 1;
                                            // The muzzle sits 25 pixels toward the facing side,
                                            // matching the sprite flip set at 230.
                                            int muzzle_x = -25;
                                            if (enemy[iiii].reverse == SpriteEffects.FlipHorizontally)
                                            {
                                                muzzle_x = 25;
                                            }

                                            float range = (float)Math.Atan2((enemy[iiii].target.Y - R.Next(-25, 25)) - enemy[iiii].pos.Y, (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X + muzzle_x));
                                            Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                    }
                                    // After 300 the counter returns to 0 while decision_helper
                                    // stays true, so an engaged grub keeps repeating the 100-frame
                                    // wait, the walk and the two shots; nothing in this block sets
                                    // it back to idle.
                                    if (enemy[iiii].decision_time > 300)
                                    {
                                        enemy[iiii].decision_time = 0;
                                    }
                                }
                            }
                        }
                        // Same script as Grub, with sprites 7, 8 and 5 (6 when firing), and the
                        // step rule tests can_up where Grub tests can_down. The two blocks are
                        // separate copies, so a change to one does not reach the other.
                        if (enemy[iiii].type == "Grub2")
                        {
                            if (enemy[iiii].life > 0)
                            {
                                enemy[iiii].decision_time++;
                                if (enemy[iiii].decision_helper == false)
                                {
                                    if (enemy[iiii].decision_time == 100)
                                    {
                                        enemy[iiii].decision_time = 0;
                                        enemy[iiii].target = allies[0];
                                        float mydist_a = allies[0].X == -100 ? float.MaxValue : Vector2.Distance(enemy[iiii].pos, allies[0]);
                                        for (int iiiii = 1; iiiii < 4; iiiii++)
                                        {
                                            if (allies[iiiii].X == -100)
                                            { }
                                            else
                                            {
                                                if (Vector2.Distance(enemy[iiii].pos, allies[iiiii]) < mydist_a)
                                                {
                                                    mydist_a = Vector2.Distance(enemy[iiii].pos, allies[iiiii]);
                                                    enemy[iiii].target = allies[iiiii];
                                                }
                                            }
                                        }
                                        mydist_a = Vector2.Distance(enemy[iiii].pos, enemy[iiii].target);
                                        if (mydist_a < 500)
                                        {
                                            enemy[iiii].decision_helper = true;
                                            enemy[iiii].decision_time = 101;
                                        }
                                        if (enemy[iiii].decision_helper == false)
                                        {
                                            enemy[iiii].target.X = enemy[iiii].pos.X;
                                        }
                                        if (enemy[iiii].target.X > enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].direction = "right";
                                        }
                                        else
                                        {
                                            enemy[iiii].direction = "left";
                                        }
                                        if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        }
                                    }
                                }
                                else
                                {
                                    if (enemy[iiii].decision_time == 100)
                                    {
                                        enemy[iiii].target = allies[0];
                                        float mydist_a = allies[0].X == -100 ? float.MaxValue : Vector2.Distance(enemy[iiii].pos, allies[0]);
                                        for (int iiiii = 1; iiiii < 4; iiiii++)
                                        {
                                            if (allies[iiiii].X == -100)
                                            { }
                                            else
                                            {
                                                if (Vector2.Distance(enemy[iiii].pos, allies[iiiii]) < mydist_a)
                                                {
                                                    mydist_a = Vector2.Distance(enemy[iiii].pos, allies[iiiii]);
                                                    enemy[iiii].target = allies[iiiii];
                                                }
                                            }
                                        }
                                        mydist_a = Vector2.Distance(enemy[iiii].pos, enemy[iiii].target);
                                        if (enemy[iiii].target.X > enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].direction = "right";
                                        }
                                        else
                                        {
                                            enemy[iiii].direction = "left";
                                        }
                                    }
                                    if (enemy[iiii].decision_time > 100 && enemy[iiii].decision_time < 200)
                                    {

                                        // Walk sprite cycle of 40 frames: 7, 8, 7, then 5, ten
                                        // frames each.
                                        if (enemy[iiii].decision_time % 40 < 10)
                                        {
                                            enemy[iiii].myrectangle = 7;
                                        }
                                        else if (enemy[iiii].decision_time % 40 < 20)
                                        {
                                            enemy[iiii].myrectangle = 8;
                                        }
                                        else if (enemy[iiii].decision_time % 40 < 30)
                                        {
                                            enemy[iiii].myrectangle = 7;
                                        }
                                        else
                                        {
                                            enemy[iiii].myrectangle = 5;
                                        }

                                        if (enemy[iiii].direction == "right")
                                        {
                                            // Same step rule as the Grub walk but keyed on can_up;
                                            // the values 0, 1 and 3 in decision_helper2 play the
                                            // same roles.
                                            if (enemy[iiii].can_up == true)
                                            {
                                                if (enemy[iiii].decision_helper2 == 1)
                                                {
                                                    enemy[iiii].decision_helper2 = 0;
                                                }
                                                else
                                                {
                                                    enemy[iiii].can_right = false;
                                                    enemy[iiii].decision_helper2 = 0;
                                                }
                                            }
                                            else
                                            {
                                                enemy[iiii].decision_helper2 = 3;
                                            }

                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                            if (enemy[iiii].can_right == true)
                                            {
                                                enemy[iiii].pos.X += enemy[iiii].xspeed;
                                            }
                                        }

                                        else if (enemy[iiii].direction == "left")
                                        {
                                            if (enemy[iiii].can_up == true)
                                            {
                                                if (enemy[iiii].decision_helper2 == 0)
                                                {
                                                    enemy[iiii].decision_helper2 = 1;
                                                }
                                                else
                                                {
                                                    enemy[iiii].can_left = false;
                                                    enemy[iiii].decision_helper2 = 1;
                                                }
                                            }
                                            else
                                            {
                                                enemy[iiii].decision_helper2 = 3;
                                            }
                                            enemy[iiii].reverse = SpriteEffects.None;
                                            if (enemy[iiii].can_left == true)
                                            {
                                                enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                            }
                                        }
                                        else
                                        {
                                            if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                            {
                                                enemy[iiii].reverse = SpriteEffects.None;
                                            }
                                            else
                                            {
                                                enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                            }
                                        }
                                    }
                                    // As in Grub, 230 re-picks and faces the nearest ally, with
                                    // sprite 5 as the resting frame.
                                    if (enemy[iiii].decision_time == 230)
                                    {
                                        enemy[iiii].myrectangle = 5;
                                        enemy[iiii].target = allies[0];
                                        float mydist_a = allies[0].X == -100 ? float.MaxValue : Vector2.Distance(enemy[iiii].pos, allies[0]);
                                        for (int iiiii = 1; iiiii < 4; iiiii++)
                                        {
                                            if (allies[iiiii].X == -100)
                                            { }
                                            else
                                            {
                                                if (Vector2.Distance(enemy[iiii].pos, allies[iiiii]) < mydist_a)
                                                {
                                                    mydist_a = Vector2.Distance(enemy[iiii].pos, allies[iiiii]);
                                                    enemy[iiii].target = allies[iiiii];
                                                }
                                            }
                                        }

                                        if (enemy[iiii].target.X > enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].direction = "right";
                                        }
                                        else
                                        {
                                            enemy[iiii].direction = "left";
                                        }
                                        if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        }
                                    }
                                    if (enemy[iiii].target.X != -100)
                                    {
                                        if (enemy[iiii].decision_time == 255 || enemy[iiii].decision_time == 280)
                                        {
                                            enemy[iiii].myrectangle = 5;
                                        }
                                        // Shots at 250 and 275 with sprite 6, reverting to 5 at
                                        // 255 and 280.
                                        if (enemy[iiii].decision_time == 250 || enemy[iiii].decision_time == 275)
                                        {
                                            enemy[iiii].myrectangle = 6;
                                            int muzzle_x = -25;
                                            if (enemy[iiii].reverse == SpriteEffects.FlipHorizontally)
                                            {
                                                muzzle_x = 25;
                                            }

                                            float range = (float)Math.Atan2((enemy[iiii].target.Y - R.Next(-25, 25)) - enemy[iiii].pos.Y, (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X + muzzle_x));
                                            Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                    }
                                    // As in Grub, the engaged cycle wraps to 0 after 300 and never
                                    // returns to idle here.
                                    if (enemy[iiii].decision_time > 300)
                                    {
                                        enemy[iiii].decision_time = 0;
                                    }
                                }
                            }
                        }
                        // Walker with states keyed on decision_time: below 300 it falls, stands or
                        // walks; 301 to 360 is a hop; anything above 360 returns to standing.
                        if (enemy[iiii].type == "longlegs")
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].decision_time < 300)
                            {
                                // While the space below is free, it falls by yspeed, stands still
                                // and holds the counter at 70. Because 70 is not a multiple of 55,
                                // the ally search cannot run mid-fall; after landing, the counter
                                // resumes at 71 and the first search comes at 110.
                                if (enemy[iiii].can_down)
                                {
                                    enemy[iiii].target.X = enemy[iiii].pos.X;
                                    enemy[iiii].myrectangle = 12; //longlegs stand
                                    enemy[iiii].decision_time = 70;
                                    enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                }
                                else
                                {
                                    // A target.X different from pos.X means there is somewhere to
                                    // walk; an equal X keeps the standing sprite.
                                    if (enemy[iiii].target.X != enemy[iiii].pos.X)
                                    {
                                        if (enemy[iiii].direction == "right")
                                        {
                                            if (enemy[iiii].can_right)
                                            {
                                                // These are separate ifs, so only the last if/else
                                                // decides the sprite: 15 below 30,
                                                // otherwise 16.
                                                if (enemy[iiii].decision_time % 40 < 10)
                                                {
                                                    enemy[iiii].myrectangle = 13; //longlegs1
                                                }
                                                if (enemy[iiii].decision_time % 40 < 20)
                                                {
                                                    enemy[iiii].myrectangle = 14; //longlegs2
                                                }
                                                if (enemy[iiii].decision_time % 40 < 30)
                                                {
                                                    enemy[iiii].myrectangle = 15; //longlegs3
                                                }
                                                else
                                                {
                                                    enemy[iiii].myrectangle = 16; //longlegs4
                                                }
                                                enemy[iiii].pos.X += enemy[iiii].xspeed;
                                            }
                                            else
                                            {
                                                // A wall in the walking direction sets 300, which
                                                // sends the next frame into the hop branch, carrying
                                                // the longlegs up and sideways while the ceiling
                                                // allows.
                                                enemy[iiii].myrectangle = 13;//longlegs1
                                                enemy[iiii].decision_time = 300;
                                            }
                                            // Facing follows direction on every walking frame:
                                            // flipped for right, unflipped for left.
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        }
                                        else
                                        {
                                            if (enemy[iiii].can_left)
                                            {
                                                if (enemy[iiii].decision_time % 40 < 10)
                                                {
                                                    enemy[iiii].myrectangle = 13; //longlegs1
                                                }
                                                if (enemy[iiii].decision_time % 40 < 20)
                                                {
                                                    enemy[iiii].myrectangle = 14; //longlegs2
                                                }
                                                if (enemy[iiii].decision_time % 40 < 30)
                                                {
                                                    enemy[iiii].myrectangle = 15; //longlegs3
                                                }
                                                else
                                                {
                                                    enemy[iiii].myrectangle = 16; //longlegs4
                                                }
                                                enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                            }
                                            else
                                            {
                                                enemy[iiii].myrectangle = 13;//longlegs1
                                                enemy[iiii].decision_time = 300;
                                            }
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }

                                    }
                                    else
                                    {
                                        enemy[iiii].myrectangle = 12; //longlegs stand
                                    }

                                    // Search every 55 frames, with DROPOUT_MAX_ALLOWED passed as
                                    // the range. Both outcomes reset the counter to 0, so in this
                                    // state the counter never climbs to 300 by itself; the hop
                                    // starts only from a blocked step.
                                    if (enemy[iiii].decision_time % 55 == 0)
                                    {
                                        if (return_nearest_ally(iiii, DROPOUT_MAX_ALLOWED) != new Vector2(-100, -100))
                                        {
                                            enemy[iiii].decision_helper = true;
                                            // Found: direction and sprite facing are set from
                                            // target, and the walk runs on later frames while
                                            // target.X differs from pos.X.
                                            enemy[iiii].decision_time = 0;
                                            if (enemy[iiii].target.X > enemy[iiii].pos.X)
                                            {
                                                enemy[iiii].direction = "right";
                                            }
                                            else
                                            {
                                                enemy[iiii].direction = "left";
                                            }
                                            if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                            {
                                                enemy[iiii].reverse = SpriteEffects.None;
                                            }
                                            else
                                            {
                                                enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                            }
                                        }
                                        else
                                        {
                                            // Not found: target.X is pinned to pos.X, which makes
                                            // the walk test above fail and keeps the longlegs
                                            // standing until the next search.
                                            enemy[iiii].target.X = enemy[iiii].pos.X;
                                            enemy[iiii].decision_helper = false;
                                            enemy[iiii].decision_time = 0;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Hop from 301 to 360 with sprite 13: even frames rise by yspeed
                                // and odd frames step sideways in direction, giving 30 of each
                                // over the 60 frames. A blocked rise sets the counter to 0, which
                                // returns to the ground state, where it falls if the space below
                                // is free.
                                if (enemy[iiii].decision_time <= 360)
                                {
                                    enemy[iiii].myrectangle = 13;
                                    if (enemy[iiii].decision_time % 2 == 0)
                                    {
                                        if (enemy[iiii].can_up == true)
                                        {
                                            enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                        }
                                        else
                                        {
                                            enemy[iiii].decision_time = 0;
                                        }
                                    }
                                    else
                                    {

                                        // A sideways hop step happens only when that side is free;
                                        // a blocked side does not end the hop.
                                        if (enemy[iiii].direction == "right" && enemy[iiii].can_right == true)
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                        }
                                        if (enemy[iiii].direction == "left" && enemy[iiii].can_left == true)
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                    }

                                }
                                else
                                {
                                    // After 360 the longlegs stands again at counter 0, and the
                                    // ground state then lets it fall back down.
                                    enemy[iiii].decision_time = 0;
                                    enemy[iiii].myrectangle = 12; //longlegs stand
                                }
                            }
                        }
                        // Boss with a looping flight pattern; its life is copied into boss_life
                        // every frame it is alive, so the boss bar follows it.
                        if (enemy[iiii].type == "boss1") // kyll1
                        {
                            if (enemy[iiii].life < 0)
                            {
                                enemy[iiii].life = 0;
                            }
                            boss_life = enemy[iiii].life;
                            enemy[iiii].decision_time++;
                            // The two wing sprites swap on remainders 3 and 8, once every five
                            // frames.
                            if (enemy[iiii].decision_time % 10 == 3)
                            {
                                enemy[iiii].myrectangle = 17; //kyll1
                            }
                            else if (enemy[iiii].decision_time % 10 == 8)
                            {
                                enemy[iiii].myrectangle = 18; //kyll2
                            }

                            // Until 50 it hovers in the band Y 550 to 600, then a coin flip
                            // picks a movement leg (100) or the climb to an attack run (130).
                            if (enemy[iiii].decision_time < 50)
                            {
                                if (enemy[iiii].pos.Y > 600)
                                {
                                    enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                }
                                else if (enemy[iiii].pos.Y < 550)
                                {
                                    enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                }
                            }
                            else if (enemy[iiii].decision_time == 50)
                            {
                                // R.Next(0, 2) returning 0 picks the movement leg at 100; any
                                // other value picks the climb at 130.
                                if (R.Next(0, 2) == 0)
                                {
                                    enemy[iiii].decision_time = 100;
                                }
                                else
                                {
                                    enemy[iiii].decision_time = 130;
                                }
                            }

                            else if (enemy[iiii].decision_time < 110) // go clockwise
                            {
                                // Each leg decrements the counter right after the increment, so
                                // the counter stays put and the leg lasts until the boss is
                                // blocked. Example: once set to 100, the next frame raises it to
                                // 101 and this line lowers it to 100 again; the tests still see
                                // 101, which falls in this branch.
                                enemy[iiii].decision_time--;
                                // Descends until the floor stops it; then a blocked left side
                                // sends it to the rightward leg at 120, otherwise to the leftward
                                // leg at 110.
                                if (enemy[iiii].can_down == true)
                                {
                                    enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                }
                                else
                                {
                                    if (enemy[iiii].can_left == false)
                                    {
                                        enemy[iiii].decision_time = 120;
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 110;
                                    }

                                }
                            }
                            else if (enemy[iiii].decision_time < 120)
                            {
                                enemy[iiii].decision_time--;
                                if (enemy[iiii].can_left == true)
                                {
                                    enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                }
                                else
                                {
                                    // Blocked on the left: back to 0 for the hover and the next
                                    // choice, with the sprite flipped toward the right.
                                    enemy[iiii].decision_time = 0;
                                    enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                }
                            }
                            else if (enemy[iiii].decision_time < 130)
                            {
                                enemy[iiii].decision_time--;
                                if (enemy[iiii].can_right == true)
                                {
                                    enemy[iiii].pos.X += enemy[iiii].xspeed;
                                }
                                else
                                {
                                    enemy[iiii].decision_time = 0;
                                    // Mirror of the leftward leg: blocked on the right, it returns
                                    // to 0 with the sprite unflipped.
                                    enemy[iiii].reverse = SpriteEffects.None;
                                }
                            }
                            else if (enemy[iiii].decision_time < 140)
                            {
                                enemy[iiii].decision_time--;
                                // Climbs until the ceiling stops it; then a blocked right side
                                // starts the leftward attack run at 150, otherwise the rightward
                                // run at 180.
                                if (enemy[iiii].can_up == false)
                                {
                                    if (enemy[iiii].can_right == false)
                                    {
                                        enemy[iiii].decision_time = 150;
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 180;
                                    }
                                }
                                else
                                {
                                    enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                }
                            }

                            // time for attack
                            else if (enemy[iiii].decision_time < 180) // left
                            {
                                // The attack run loops: at 179 the counter drops back to 150,
                                // giving repeated 29-frame passes (151 to 179) until the left wall
                                // ends the run.
                                if (enemy[iiii].decision_time == 179)
                                {
                                    enemy[iiii].decision_time = 150;
                                }
                                // Shots on 165, 170 and 175 of each pass, dropped from 50 below
                                // the boss at 1.50 radians, close to straight down with Y pointing
                                // down.
                                if (enemy[iiii].decision_time >= 165 && enemy[iiii].decision_time % 5 == 0)//bullet
                                {
                                    Add_Bullet(9, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y + 50), 1.50f, 6, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                }
                                if (enemy[iiii].can_left)
                                {
                                    enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                }
                                else
                                {
                                    // The left wall ends the run: counter 0 and sprite flipped.
                                    enemy[iiii].decision_time = 0;
                                    enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                }
                            }
                            else if (enemy[iiii].decision_time < 210) // right
                            {
                                // The rightward run loops from 180 to 209 the same way, with shots
                                // at 195, 200 and 205, until the right wall ends it.
                                if (enemy[iiii].decision_time == 209)
                                {
                                    enemy[iiii].decision_time = 180;
                                }
                                if (enemy[iiii].decision_time >= 195 && enemy[iiii].decision_time % 5 == 0)//bullet
                                {
                                    Add_Bullet(9, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y + 50), 1.50f, 6, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                }
                                if (enemy[iiii].can_right)
                                {
                                    enemy[iiii].pos.X += enemy[iiii].xspeed;
                                }
                                else
                                {
                                    enemy[iiii].decision_time = 0;
                                    enemy[iiii].reverse = SpriteEffects.None;
                                }
                            }
                        }

                        // Surface crawler: decision_helper2 equal to 0 selects one winding and any
                        // other value the mirror winding. It only moves and turns its sprite
                        // through rot.
                        if (enemy[iiii].type == "rolly") // nail rolly
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].decision_time > 48)
                            {
                                enemy[iiii].decision_time = 0;
                            }
                            if (enemy[iiii].decision_helper2 == 0)
                            {
                                // rot falls by 0.15 each frame and is wrapped by adding 6.28 once
                                // it passes -6.28, keeping it within one turn.
                                enemy[iiii].rot -= 0.15f;
                                if (enemy[iiii].rot < -6.28f)
                                {
                                    enemy[iiii].rot += 6.28f;
                                }
                                enemy[iiii].reverse = SpriteEffects.None;
                                // Turn order for this winding, tested in priority: heading left it
                                // turns down if free, else keeps left, else turns up; heading down
                                // it prefers right; heading right it prefers up; heading up it
                                // prefers left. Moving left along the top of a block, it goes down
                                // the block's left side when the floor runs out, then right along
                                // the underside, then up the right side.
                                if (enemy[iiii].direction == "left")
                                {
                                    if (enemy[iiii].can_down)
                                    {
                                        enemy[iiii].direction = "down";
                                        // This turn moves down by xspeed; the other vertical steps
                                        // in both windings use yspeed, except the matching upward
                                        // turn in the mirror winding.
                                        enemy[iiii].pos.Y += enemy[iiii].xspeed;
                                    }
                                    else if (enemy[iiii].can_left)
                                    {
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        // Wall ahead and no free space below: it turns and climbs
                                        // the wall.
                                        enemy[iiii].direction = "up";
                                        enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    }
                                }
                                else if (enemy[iiii].direction == "down")
                                {
                                    if (enemy[iiii].can_right)
                                    {
                                        enemy[iiii].direction = "right";
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else if (enemy[iiii].can_down)
                                    {
                                        enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].direction = "left";
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                }
                                else if (enemy[iiii].direction == "right")
                                {
                                    if (enemy[iiii].can_up)
                                    {
                                        enemy[iiii].direction = "up";
                                        enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    }
                                    else if (enemy[iiii].can_right)
                                    {
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].direction = "down";
                                        enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    }
                                }
                                else if (enemy[iiii].direction == "up")
                                {
                                    if (enemy[iiii].can_left)
                                    {
                                        enemy[iiii].direction = "left";
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    else if (enemy[iiii].can_up)
                                    {
                                        enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].direction = "right";
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                }
                            }
                            else
                            {
                                // Mirror winding: rot rises by 0.15 and wraps at 6.28, the sprite
                                // is flipped, and the turn priorities are reversed (left prefers
                                // up, down prefers left, right prefers down, up prefers right), so
                                // it circles a block the other way.
                                enemy[iiii].rot += 0.15f;
                                if (enemy[iiii].rot > 6.28f)
                                {
                                    enemy[iiii].rot -= 6.28f;
                                }
                                enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                if (enemy[iiii].direction == "left")
                                {
                                    if (enemy[iiii].can_up)
                                    {
                                        enemy[iiii].direction = "up";
                                        enemy[iiii].pos.Y -= enemy[iiii].xspeed;
                                    }
                                    else if (enemy[iiii].can_left)
                                    {
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].direction = "down";
                                        enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    }
                                }
                                else if (enemy[iiii].direction == "down")
                                {
                                    if (enemy[iiii].can_left)
                                    {
                                        enemy[iiii].direction = "left";
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    else if (enemy[iiii].can_down)
                                    {
                                        enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].direction = "right";
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                }
                                else if (enemy[iiii].direction == "right")
                                {
                                    if (enemy[iiii].can_down)
                                    {
                                        enemy[iiii].direction = "down";
                                        enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    }
                                    else if (enemy[iiii].can_right)
                                    {
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].direction = "up";
                                        enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    }
                                }
                                else if (enemy[iiii].direction == "up")
                                {
                                    if (enemy[iiii].can_right)
                                    {
                                        enemy[iiii].direction = "right";
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else if (enemy[iiii].can_up)
                                    {
                                        enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].direction = "left";
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                }
                            }
                        }

                        // Jumping statue: it idles, hops toward a nearby ally along a rise whose
                        // length depends on the horizontal gap, then falls back and idles again.
                        if (enemy[iiii].type == "standy") // koolaid statue
                        {
                            enemy[iiii].decision_time++;

                            // Idle as sprite 20. After 30 frames it checks for an ally within
                            // 600; if one is found, it faces it and jumps the counter to 50.
                            if (enemy[iiii].decision_helper == false)
                            {
                                enemy[iiii].myrectangle = 20;
                                if (enemy[iiii].decision_time > 30)
                                {
                                    enemy[iiii].decision_time = 0;
                                    if (return_nearest_ally(iiii, 600) != new Vector2(-100, -100))
                                    {
                                        // Faces the target: unflipped when target is to the left,
                                        // flipped otherwise, including equal X. The hop later
                                        // moves toward the side this facing names.
                                        if (enemy[iiii].pos.X > enemy[iiii].target.X)
                                        {
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        }
                                        enemy[iiii].decision_helper = true;
                                        // Jumps the counter to 50, so the engaged branch shows
                                        // sprite 20 from 51 to 99 before the tell at 100.
                                        enemy[iiii].decision_time = 50;
                                    }
                                }
                            }
                            else
                            {
                                // Engaged timeline: 51 to 99 sprite 20, 100 sprite 21, 120 re-aim,
                                // 125 rise, 126 fall; the frames in between change nothing.
                                if (enemy[iiii].decision_time < 100)
                                {
                                    enemy[iiii].myrectangle = 20;
                                }
                                else if (enemy[iiii].decision_time == 100)
                                {
                                    enemy[iiii].myrectangle = 21;
                                }
                                else if (enemy[iiii].decision_time == 120)
                                {
                                    // A second, wider search with 800 passed; losing the ally here
                                    // returns the statue to idle instead of jumping.
                                    if (return_nearest_ally(iiii, 800) != new Vector2(-100, -100))
                                    {
                                        // The distance between (0, pos.X) and (0, target.X) is
                                        // just the horizontal gap |pos.X - target.X|, truncated to
                                        // an int.
                                        enemy[iiii].decision_helper2 = (int)Vector2.Distance(new Vector2(0, enemy[iiii].pos.X), new Vector2(0, enemy[iiii].target.X));
                                        // The rise lasts the gap divided by twice xspeed, in
                                        // frames, capped at 300 below. Example: a gap of 400 with
                                        // xspeed 4 gives 400 / 8 = 50 frames; a gap of 3000 with
                                        // xspeed 4 gives 375, which is capped to 300.
                                        enemy[iiii].decision_helper2 = (int)(enemy[iiii].decision_helper2 / (2 * enemy[iiii].xspeed));
                                        if (enemy[iiii].pos.X > enemy[iiii].target.X)
                                        {
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        }
                                        if (enemy[iiii].decision_helper2 > 300)
                                        {
                                            enemy[iiii].decision_helper2 = 300;
                                        }
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 0;
                                        enemy[iiii].decision_helper = false;
                                    }
                                }
                                else if (enemy[iiii].decision_time == 125)
                                {
                                    // Rising phase on sprite 22. The counter is decremented on
                                    // each frame it rises, which cancels the next increment and
                                    // keeps it at 125; once decision_helper2 runs out or a ceiling
                                    // blocks, the counter is left alone and the next frame is 126.
                                    enemy[iiii].myrectangle = 22;
                                    if (enemy[iiii].decision_helper2 > 0 && enemy[iiii].can_up)
                                    {
                                        enemy[iiii].decision_helper2--;
                                        if (enemy[iiii].can_up)
                                        {
                                            enemy[iiii].decision_time--;
                                            enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                            // Permissions are refreshed after the vertical step so
                                            // the sideways step is tested at the new height; the
                                            // values from the start of the turn describe the
                                            // position before the rise.
                                            can_down_checke = can_up_checke = can_left_checke = can_right_checke = true;
                                            can_move(iiii);
                                            enemy[iiii].can_down = can_down_checke;
                                            enemy[iiii].can_up = can_up_checke;
                                            enemy[iiii].can_left = can_left_checke;
                                            enemy[iiii].can_right = can_right_checke;
                                            // Sideways step toward the facing side: left when
                                            // unflipped, right when flipped.
                                            if (enemy[iiii].reverse == SpriteEffects.None)
                                            {
                                                if (enemy[iiii].can_left)
                                                {
                                                    enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                                }
                                            }
                                            if (enemy[iiii].reverse == SpriteEffects.FlipHorizontally)
                                            {
                                                if (enemy[iiii].can_right)
                                                {
                                                    enemy[iiii].pos.X += enemy[iiii].xspeed;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (enemy[iiii].decision_time == 126)
                                {
                                    // Falling phase on sprite 23, with the counter held at 126 the
                                    // same way, dropping by yspeed and drifting toward the facing
                                    // side with fresh permissions.
                                    enemy[iiii].myrectangle = 23;
                                    if (enemy[iiii].can_down)
                                    {
                                        enemy[iiii].decision_time--;
                                        enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                        can_down_checke = can_up_checke = can_left_checke = can_right_checke = true;
                                        can_move(iiii);
                                        enemy[iiii].can_down = can_down_checke;
                                        enemy[iiii].can_up = can_up_checke;
                                        enemy[iiii].can_left = can_left_checke;
                                        enemy[iiii].can_right = can_right_checke;
                                        if (enemy[iiii].reverse == SpriteEffects.None)
                                        {
                                            if (enemy[iiii].can_left)
                                            {
                                                enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                            }
                                        }
                                        if (enemy[iiii].reverse == SpriteEffects.FlipHorizontally)
                                        {
                                            if (enemy[iiii].can_right)
                                            {
                                                enemy[iiii].pos.X += enemy[iiii].xspeed;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Landed: back to idle sprite 20, with the flag cleared
                                        // and the counter at 0.
                                        enemy[iiii].myrectangle = 20;
                                        enemy[iiii].decision_helper = false;
                                        enemy[iiii].decision_time = 0;
                                    }
                                }
                            }
                        }

                        // Flier that bobs in place, then dashes sideways and fires two shots when
                        // the search with 600 passed finds an ally.
                        if (enemy[iiii].type == "flyrolly") // nail flyrolly
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].decision_time < 100)
                            {
                                // Bob over a 33-frame period: remainders 0 to 10 rise, 11 to 21
                                // hold and 22 to 32 sink, each step by yspeed when that side is
                                // free.
                                if (enemy[iiii].decision_time % 33 < 11)
                                {
                                    if (enemy[iiii].can_up)
                                    {
                                        enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    }
                                }
                                else if (enemy[iiii].decision_time % 33 < 22)
                                {

                                }
                                else
                                {
                                    if (enemy[iiii].can_down)
                                    {
                                        enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    }
                                }
                                // At 99 the search decides: nothing found restarts the bob at 0,
                                // while an ally found sets the facing and lets the counter run on
                                // into the dash at 100.
                                if (enemy[iiii].decision_time == 99)
                                {
                                    if (return_nearest_ally(iiii, 600) == new Vector2(-100, -100))
                                    {
                                        enemy[iiii].decision_time = 0;
                                    }
                                    else
                                    {
                                        if (enemy[iiii].pos.X > enemy[iiii].target.X)
                                        {
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        }
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time < 186)
                            {
                                // Dash from 100 to 185 in the facing direction; a wall flips the
                                // facing, so the flier bounces between walls instead of stopping.
                                if (enemy[iiii].reverse == SpriteEffects.FlipHorizontally)
                                {
                                    if (enemy[iiii].can_right)
                                    {
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.None;
                                    }
                                }
                                else
                                {
                                    if (enemy[iiii].can_left)
                                    {
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                    }
                                }

                                // Shots at 180 and 185. The muzzle sits -50 to the left or 50
                                // to the right.
                                if (enemy[iiii].decision_time == 180 || enemy[iiii].decision_time == 185)
                                {
                                    // Each shot frame re-runs the search; losing the ally sends
                                    // the flier back to the bob at 0 without firing.
                                    if (return_nearest_ally(iiii, 600) == new Vector2(-100, -100))
                                    {
                                        enemy[iiii].decision_time = 0;
                                    }
                                    else
                                    {
                                        int muzzle_x = -50;
                                        // Facing and muzzle side come from target at the moment of
                                        // the shot: -50 when target is left of the flier, +50
                                        // otherwise.
                                        if (enemy[iiii].pos.X > enemy[iiii].target.X)
                                        {
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                            muzzle_x = 50;
                                        }
                                        float range = (float)Math.Atan2((enemy[iiii].target.Y - R.Next(-25, 25)) - enemy[iiii].pos.Y, (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X + muzzle_x));
                                        Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y + 10), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    }
                                }
                            }
                            else
                            {
                                // 186 and above restart the bob.
                                enemy[iiii].decision_time = 0;
                            }
                        }
                        // Boss that bobs for a while, then travels in one of four directions while
                        // firing eight-way bursts; its life is copied into boss_life.
                        if (enemy[iiii].type == "boss2") // retard king
                        {
                            if (enemy[iiii].life < 0)
                            {
                                enemy[iiii].life = 0;
                            }
                            boss_life = enemy[iiii].life;
                            enemy[iiii].decision_time++;
                            // Bob: remainders 0 to 4 of each ten frames move up, 5 to 9 move down,
                            // each by yspeed.
                            if (enemy[iiii].decision_time < 100)
                            {
                                if (enemy[iiii].decision_time % 10 < 5)
                                {
                                    if (enemy[iiii].can_up == true)
                                    {
                                        enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    }
                                }
                                if (enemy[iiii].decision_time % 10 >= 5)
                                {
                                    if (enemy[iiii].can_down == true)
                                    {
                                        enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time == 100)
                            {
                                // Picks the travel leg in decision_helper2: 0 left, 1 up, 2 down,
                                // 3 right. A blocked right side draws with R.Next(0, 3), a blocked
                                // left side with R.Next(1, 4), and otherwise R.Next(0, 4); the
                                // tests run in that order, so with both sides blocked the
                                // right-side rule applies.
                                if (enemy[iiii].can_right == false)
                                {
                                    enemy[iiii].decision_helper2 = R.Next(0, 3);
                                }

                                else if (enemy[iiii].can_left == false)
                                {
                                    enemy[iiii].decision_helper2 = R.Next(1, 4);
                                }

                                else
                                {
                                    enemy[iiii].decision_helper2 = R.Next(0, 4);
                                }

                            }
                            else if (enemy[iiii].decision_time < 200)
                            {
                                // Bursts on 132, 165 and 198, the multiples of 33 in this range.
                                if (enemy[iiii].decision_time % 33 == 0)
                                {
                                    int muzzle_x = 25;
                                    // Eight shots from 60 below the boss: angles 0, 1.57, 0.785
                                    // and 2.355 from 25 to the right, then 3.14, -1.57, -0.785 and
                                    // -2.355 from 25 to the left, covering eight directions 45
                                    // degrees apart.
                                    Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y + 60), 0, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y + 60), 1.57f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y + 60), 0.785f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y + 60), 2.355f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    muzzle_x = -25;
                                    Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y + 60), 3.14f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y + 60), -1.57f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y + 60), -0.785f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    Add_Bullet(4, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y + 60), -2.355f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                }
                                // Travel continues until the leg's side is blocked, which sets
                                // 199, so the next frame reaches 200 and ends the leg early.
                                if (enemy[iiii].decision_helper2 == 0)
                                {
                                    if (enemy[iiii].can_left == true)
                                    {
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 199;
                                    }
                                }
                                if (enemy[iiii].decision_helper2 == 1)
                                {
                                    if (enemy[iiii].can_up == true)
                                    {
                                        // The vertical legs move by xspeed rather than yspeed.
                                        enemy[iiii].pos.Y -= enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 199;
                                    }
                                }
                                if (enemy[iiii].decision_helper2 == 2)
                                {
                                    if (enemy[iiii].can_down == true)
                                    {
                                        enemy[iiii].pos.Y += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 199;
                                    }
                                }
                                if (enemy[iiii].decision_helper2 == 3)
                                {
                                    if (enemy[iiii].can_right == true)
                                    {
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 199;
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time == 200)
                            {
                                // 200 resets to -100, so the next bob runs from -99 up to 99,
                                // about 200 frames, before the next leg.
                                enemy[iiii].decision_time = -100;
                            }
                        }
                        // Hopping shooter. Its facing is set from direction every frame before the
                        // state logic, so a change of direction shows on the next frame.
                        if (enemy[iiii].type == "dillo") // bone dillo
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].direction == "left")
                            {
                                enemy[iiii].reverse = SpriteEffects.None;
                            }
                            else
                            {
                                enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                            }
                            // Idle on sprite 29 while the counter is at or below 10; the decision
                            // runs on frame 10.
                            if (enemy[iiii].decision_time <= 10)
                            {
                                enemy[iiii].myrectangle = 29;

                                if (enemy[iiii].decision_time == 10)
                                {
                                    enemy[iiii].decision_time = 0;
                                    // The search range is 375 while target holds (-100, -100) and
                                    // 1000 once it holds anything else, so a dillo that has
                                    // already found an ally keeps tracking it from much farther
                                    // away.
                                    int ms = 375;
                                    if (enemy[iiii].target != new Vector2(-100, -100))
                                    {
                                        ms = 1000;
                                    }
                                    if (return_nearest_ally(iiii, ms) != new Vector2(-100, -100))
                                    {
                                        // Strict less-than: a target at exactly the same X turns
                                        // the dillo left.
                                        if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                        {
                                            enemy[iiii].direction = "right";
                                        }
                                        else
                                        {
                                            enemy[iiii].direction = "left";
                                        }
                                        // R.Next(0, 4) returning 0 picks the shooting state at
                                        // 200; any other value picks a hop, with decision_helper2
                                        // = 60 as the rise budget.
                                        if (R.Next(0, 4) == 0)
                                        {
                                            enemy[iiii].decision_time = 200;
                                        }
                                        else
                                        {
                                            enemy[iiii].decision_helper2 = 60;
                                            enemy[iiii].decision_helper = false;
                                            enemy[iiii].decision_time = 50;
                                        }
                                    }
                                    else
                                    {
                                        // Nothing found: target goes back to (-100, -100), so the
                                        // next search uses the shorter 375 range.
                                        enemy[iiii].target = new Vector2(-100, -100);
                                        enemy[iiii].decision_time = 0;
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time >= 50 && enemy[iiii].decision_time <= 55) // go up
                            {
                                // Countdown of the rise budget: with 60 it rises on at most 59
                                // frames, since the test below runs after the decrement.
                                enemy[iiii].decision_helper2--;
                                // Held at 50 so the rise lasts until helper2 runs out or a
                                // ceiling blocks it.
                                enemy[iiii].decision_time = 50;
                                enemy[iiii].myrectangle = 30;
                                // Budget spent or ceiling reached: the flag is cleared and the
                                // counter jumps to 100, the falling state.
                                if (enemy[iiii].decision_helper2 <= 0 || enemy[iiii].can_up == false)
                                {
                                    enemy[iiii].decision_helper = false;
                                    enemy[iiii].decision_helper2 = 0;
                                    enemy[iiii].decision_time = 100;
                                }
                                else
                                {
                                    // Rising frames drift one xspeed toward direction when that
                                    // side is free, then lift by yspeed.
                                    if (enemy[iiii].can_left == true && enemy[iiii].direction == "left")
                                    {
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    if (enemy[iiii].can_right == true && enemy[iiii].direction == "right")
                                    {
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                }
                            }
                            else if (enemy[iiii].decision_time >= 100 && enemy[iiii].decision_time <= 105) //down
                            {
                                // The falling state is held at 100 the same way; landing (can_down
                                // false) returns to idle at 0.
                                enemy[iiii].decision_time = 100;
                                enemy[iiii].myrectangle = 30;
                                if (enemy[iiii].can_down == false)
                                {
                                    enemy[iiii].decision_time = 0;
                                    enemy[iiii].decision_helper = false;
                                }
                                else
                                {
                                    // decision_helper stops the sideways drift while falling: once
                                    // a wall blocks the drift side it is set true and the dillo
                                    // only drops straight for the rest of the fall.
                                    if (enemy[iiii].decision_helper == false)
                                    {
                                        if (enemy[iiii].can_left == true && enemy[iiii].direction == "left")
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                        else if (enemy[iiii].can_left == false && enemy[iiii].direction == "left")
                                        {
                                            enemy[iiii].decision_helper = true;
                                        }
                                        if (enemy[iiii].can_right == true && enemy[iiii].direction == "right")
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                        }
                                        else if (enemy[iiii].can_right == false && enemy[iiii].direction == "right")
                                        {
                                            enemy[iiii].decision_helper = true;
                                        }
                                    }
                                    enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                }
                            }
                            else if (enemy[iiii].decision_time >= 200 && enemy[iiii].decision_time <= 300) // fire
                            {
                                // Shooting state from 200 to 300: sprite 29 with a shot every
                                // tenth frame strictly between 230 and 270 (240, 250, 260), sprite
                                // 28 otherwise.
                                if (enemy[iiii].decision_time > 230 && enemy[iiii].decision_time < 270)
                                {
                                    enemy[iiii].myrectangle = 29;
                                    if (enemy[iiii].decision_time % 10 == 0)
                                    {
                                        float range = 0;
                                        // The muzzle sits 60 pixels toward the facing side;
                                        // unflipped shoots from the left.
                                        if (enemy[iiii].reverse == SpriteEffects.None)
                                        {
                                            range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - enemy[iiii].pos.Y, (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X - 60));
                                            Add_Bullet(9, new Vector2(enemy[iiii].pos.X - 60, enemy[iiii].pos.Y), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                        else
                                        {
                                            range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - enemy[iiii].pos.Y, (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X + 60));
                                            Add_Bullet(9, new Vector2(enemy[iiii].pos.X + 60, enemy[iiii].pos.Y), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                    }
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 28;
                                }

                                // 300 returns to idle at 0; direction is kept, so the next
                                // decision starts from the same facing.
                                if (enemy[iiii].decision_time == 300)
                                {
                                    enemy[iiii].decision_time = 0;
                                }
                            }
                        }

                        // Ground walker shared by both ant types; it paces without stepping into
                        // open space.
                        if (enemy[iiii].type == "ant" || enemy[iiii].type == "ant2") // ant
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].direction == "left")
                            {
                                enemy[iiii].reverse = SpriteEffects.None;
                            }
                            else
                            {
                                enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                            }
                            // Idle while not engaged: sprite 26 and a search with 300 passed every
                            // 20 frames. Found: engaged, facing target (equal X counts as right
                            // here, unlike several other scripts) and the counter set to 50 to
                            // start the walk.
                            if (enemy[iiii].decision_time < 50 && enemy[iiii].decision_helper == false)
                            {
                                enemy[iiii].myrectangle = 26;
                                if (enemy[iiii].decision_time > 19)
                                {
                                    enemy[iiii].decision_time = 0;
                                    if (return_nearest_ally(iiii, 300) != new Vector2(-100, -100))
                                    {
                                        enemy[iiii].decision_helper = true;
                                        if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].direction = "left";
                                        }
                                        if (enemy[iiii].target.X >= enemy[iiii].pos.X)
                                        {
                                            enemy[iiii].direction = "right";
                                        }
                                        enemy[iiii].decision_time = 50;
                                    }
                                }
                            }
                            else
                            {
                                // Walk animation alternates sprites 27 and 26 every ten frames.
                                if (enemy[iiii].decision_time % 20 < 10)
                                {
                                    enemy[iiii].myrectangle = 27;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 26;
                                }

                                // The walk loop wraps past 69 back to 50.
                                if (enemy[iiii].decision_time > 69)
                                {
                                    enemy[iiii].decision_time = 50;
                                }

                                // With ground below (can_down false), it walks in direction and
                                // turns around at walls.
                                if (enemy[iiii].can_down == false)
                                {
                                    if (enemy[iiii].direction == "left")
                                    {
                                        if (enemy[iiii].can_left == true)
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                        else
                                        {
                                            enemy[iiii].direction = "right";
                                        }
                                    }
                                    else
                                    {
                                        if (enemy[iiii].can_right == true)
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                        }
                                        else
                                        {
                                            enemy[iiii].direction = "left";
                                        }
                                    }
                                }
                                else
                                {
                                    // With the space below free, it reverses and steps back the
                                    // other way at once, which keeps it from walking off ledges.
                                    if (enemy[iiii].direction == "left")
                                    {
                                        enemy[iiii].direction = "right";
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].direction = "left";
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                }
                            }
                        }
                        // Crawler that paces on the ground and, when an ally lies ahead within the
                        // range passed (400), launches a lunge with speeds 2 and 8; every lunge
                        // ending sets them to 5 and 4.
                        if (enemy[iiii].type == "leach") // leach
                        {
                            enemy[iiii].decision_time++;
                            // Up to 30 is the ground phase; after that it does an airborne
                            // lunge.
                            if (enemy[iiii].decision_time <= 30)
                            {
                                if (enemy[iiii].can_down == false)
                                {
                                    // Standing on ground clears decision_helper, the in-air flag
                                    // used by the lunge and by the falling branch below.
                                    enemy[iiii].decision_helper = false;
                                    // The search runs only on frame 1 of each 30-frame ground
                                    // cycle.
                                    if (enemy[iiii].decision_time == 1)
                                    {
                                        if (return_nearest_ally(iiii, 400) != new Vector2(-100, -100))
                                        {
                                            // The lunge starts only toward the side the leach
                                            // already faces: right needs target.X at or past
                                            // pos.X, left needs it at or before. Otherwise it
                                            // keeps pacing and may face the ally on a later cycle.
                                            if (enemy[iiii].direction == "right")
                                            {
                                                if (enemy[iiii].target.X >= enemy[iiii].pos.X)
                                                {
                                                    enemy[iiii].decision_time = 31;
                                                    enemy[iiii].decision_helper2 = 60;
                                                    // Lunge setup: yspeed 2, xspeed 8, 60 frames of rise
                                                    // budget and counter 31, so the next frame (32) is
                                                    // in the lunge branch.
                                                    enemy[iiii].yspeed = 2f;
                                                    enemy[iiii].xspeed = 8f;
                                                }
                                            }
                                            if (enemy[iiii].direction == "left")
                                            {
                                                if (enemy[iiii].target.X <= enemy[iiii].pos.X)
                                                {
                                                    enemy[iiii].yspeed = 2f;
                                                    enemy[iiii].xspeed = 8f;
                                                    enemy[iiii].decision_time = 31;
                                                    enemy[iiii].decision_helper2 = 60;
                                                }
                                            }
                                        }
                                    }
                                    if (enemy[iiii].decision_time < 31)
                                    {
                                        // Pacing sprites: 36 for frames 1 to 9, 37 for 10 to 20
                                        // and 38 for 21 to 30. It only moves from frame 10 on, so
                                        // each cycle starts with a pause.
                                        if (enemy[iiii].decision_time < 10)
                                        {
                                            enemy[iiii].myrectangle = 36;
                                        }
                                        else if (enemy[iiii].decision_time > 20)
                                        {
                                            enemy[iiii].myrectangle = 38;
                                        }
                                        else
                                        {
                                            enemy[iiii].myrectangle = 37;
                                        }

                                        // The two direction checks are separate ifs: a leach that
                                        // turns from left to right at a wall steps right in the
                                        // same frame, while a turn from right to left waits until
                                        // the next frame.
                                        if (enemy[iiii].direction == "left")
                                        {
                                            if (enemy[iiii].can_left == true)
                                            {
                                                if (enemy[iiii].decision_time >= 10)
                                                {
                                                    enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                                }
                                                enemy[iiii].reverse = SpriteEffects.None;
                                            }
                                            else
                                            {
                                                enemy[iiii].direction = "right";
                                            }
                                        }
                                        if (enemy[iiii].direction == "right")
                                        {
                                            if (enemy[iiii].can_right == true)
                                            {
                                                if (enemy[iiii].decision_time >= 10)
                                                {
                                                    enemy[iiii].pos.X += enemy[iiii].xspeed;
                                                }
                                                enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                            }
                                            else
                                            {
                                                enemy[iiii].direction = "left";
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Space below free during the ground phase: when not airborne
                                    // from a lunge, it takes one step back and reverses, so it
                                    // turns at ledges; when airborne, it falls by yspeed with
                                    // fluttering sprites.
                                    if (enemy[iiii].decision_helper == false)
                                    {
                                        if (enemy[iiii].direction == "left")
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                            enemy[iiii].direction = "right";
                                        }
                                        else
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                            enemy[iiii].direction = "left";
                                        }
                                    }
                                    else
                                    {
                                        if (enemy[iiii].decision_time % 10 < 5)
                                        {
                                            enemy[iiii].myrectangle = 38;
                                        }
                                        else
                                        {
                                            enemy[iiii].myrectangle = 37;
                                        }
                                        if (enemy[iiii].can_down == true)
                                        {
                                            enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                        }
                                    }
                                }
                                // 30 wraps the ground cycle to 0, so the next frame is 1 and the
                                // search runs again.
                                if (enemy[iiii].decision_time == 30)
                                {
                                    enemy[iiii].decision_time = 0;
                                }
                            }
                            else
                            {
                                // The in-air flag is set for the whole lunge; the wind-up from 32
                                // to 44 shows sprite 35 without moving.
                                enemy[iiii].decision_helper = true;
                                if (enemy[iiii].decision_time < 45)
                                {
                                    enemy[iiii].myrectangle = 35;
                                }
                                else
                                {
                                    if (enemy[iiii].decision_time % 10 < 5)
                                    {
                                        enemy[iiii].myrectangle = 38;
                                    }
                                    else
                                    {
                                        enemy[iiii].myrectangle = 37;
                                    }
                                    // Rise: each frame spends one unit of the budget and lifts by
                                    // yspeed. A ceiling ends the rise early and sets yspeed 4 for
                                    // the dive.
                                    if (enemy[iiii].decision_helper2 > 0)
                                    {
                                        enemy[iiii].decision_helper2--;
                                        if (enemy[iiii].can_up == true)
                                        {
                                            enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                        }
                                        else
                                        {
                                            enemy[iiii].yspeed = 4f;
                                            enemy[iiii].decision_helper2 = 0;
                                        }
                                        // Sideways travel by xspeed needs both sides free; a wall
                                        // on either side ends the lunge at once, with counter 0
                                        // and speeds 5 and 4.
                                        if (enemy[iiii].can_left == true && enemy[iiii].can_right == true)
                                        {
                                            if (enemy[iiii].direction == "left")
                                            {
                                                enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                            }
                                            else
                                            {
                                                enemy[iiii].pos.X += enemy[iiii].xspeed;
                                            }
                                        }
                                        else
                                        {
                                            enemy[iiii].decision_time = 0;
                                            enemy[iiii].xspeed = 5f;
                                            enemy[iiii].yspeed = 4f;
                                        }
                                        // While the rise is under way and no ceiling has set
                                        // yspeed to 4, yspeed is set to 2 for budget values 1 to
                                        // 29.
                                        if (enemy[iiii].yspeed != 4f)
                                        {
                                            if (enemy[iiii].decision_helper2 > 0 && enemy[iiii].decision_helper2 < 30)
                                            {
                                                enemy[iiii].yspeed = 2f;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Dive once the budget is spent: down by yspeed and
                                        // sideways by xspeed while below and both sides are free;
                                        // any contact ends the lunge and sets speeds 5 and 4.
                                        if (enemy[iiii].can_down == true && enemy[iiii].can_left == true && enemy[iiii].can_right == true)
                                        {
                                            enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                            if (enemy[iiii].direction == "left")
                                            {
                                                enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                            }
                                            else
                                            {
                                                enemy[iiii].pos.X += enemy[iiii].xspeed;
                                            }
                                        }
                                        else
                                        {
                                            enemy[iiii].decision_time = 0;
                                            enemy[iiii].xspeed = 5f;
                                            enemy[iiii].yspeed = 4f;
                                        }
                                    }
                                }
                            }
                        }

                        // Stationary shooter on a 121-frame cycle: idle sprites, a wake check at
                        // 59, then an aimed shot at 112.
                        if (enemy[iiii].type == "spider") // spider
                        {
                            enemy[iiii].decision_time++;
                            // At 59, a spider with no ally within the range passed (400) and no
                            // engaged flag restarts at 0; otherwise it becomes engaged. Nothing in
                            // this block clears the flag, so an engaged spider fires on every
                            // later cycle.
                            if (enemy[iiii].decision_time == 59)
                            {
                                if (return_nearest_ally(iiii, 400) == new Vector2(-100, -100) && enemy[iiii].decision_helper == false)
                                {
                                    enemy[iiii].decision_time = 0;
                                }
                                else
                                {
                                    enemy[iiii].decision_helper = true;
                                }
                            }
                            // Past 120 the cycle restarts, and the sprite tests below then see 0.
                            if (enemy[iiii].decision_time > 120)
                            {
                                enemy[iiii].decision_time = 0;
                            }
                            // Sprites by counter: 31 below 40, 33 from 40 to 59, 32 from 60 to 109
                            // and 34 from 110 on.
                            if (enemy[iiii].decision_time < 40)
                            {
                                enemy[iiii].myrectangle = 31;
                            }
                            if (enemy[iiii].decision_time >= 40 && enemy[iiii].decision_time < 60)
                            {
                                enemy[iiii].myrectangle = 33;
                            }
                            if (enemy[iiii].decision_time >= 60 && enemy[iiii].decision_time < 110)
                            {
                                enemy[iiii].myrectangle = 32;
                            }
                            if (enemy[iiii].decision_time >= 110)
                            {
                                enemy[iiii].myrectangle = 34;
                            }
                            if (enemy[iiii].decision_time == 112)
                            {
                                // Fired once per cycle at 112, from 25 below the spider, aimed at
                                // target with offsets from R.Next(-25, 25) on both axes.
                                float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y + 25), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X));
                                Add_Bullet(4, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y + 25), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                            }
                        }
                        // Boss with a fixed wind-up and three alternating attacks; its life is
                        // copied into boss_life.
                        if (enemy[iiii].type == "boss3") // king audio
                        {
                            if (enemy[iiii].life < 0)
                            {
                                enemy[iiii].life = 0;
                            }
                            boss_life = enemy[iiii].life;
                            enemy[iiii].decision_time++;

                            // Sprites 41 and 42 alternate every 15 frames during the first 99
                            // frames of each cycle.
                            if (enemy[iiii].decision_time < 100) // pin two balls
                            {
                                if (enemy[iiii].decision_time % 30 < 15)
                                {
                                    enemy[iiii].myrectangle = 41;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 42;
                                }
                            }
                            else if (enemy[iiii].decision_time < 125) // rise
                            {
                                enemy[iiii].myrectangle = 39;
                            }
                            else if (enemy[iiii].decision_time < 150) // decision
                            {
                                enemy[iiii].myrectangle = 40;
                                // The attack is chosen on 149, the last frame of the decision
                                // window.
                                if (enemy[iiii].decision_time == 149)
                                {
                                    int attack = R.Next(0, 3);
                                    // A draw equal to the previous attack moves on to the next
                                    // one, wrapping 3 to 0, so the same attack never runs twice in
                                    // a row. Example: last attack 2 and a draw of 2 give 3, which
                                    // wraps to 0.
                                    if (attack == enemy[iiii].decision_helper2)
                                    {
                                        attack++;
                                        if (attack == 3)
                                        {
                                            attack = 0;
                                        }
                                    }
                                    enemy[iiii].decision_helper2 = attack;
                                    if (attack == 0) // shotgun
                                    {
                                        // The search is called with 3000 passed and its result is
                                        // not used; the aim below reads target.
                                        return_nearest_ally(iiii, 3000);
                                        // Three shots from 80 left of the boss, aimed 100 above
                                        // target and fanned by 0.15 radians each: the base angle,
                                        // +0.15 and +0.30.
                                        float range = (float)Math.Atan2((enemy[iiii].target.Y - 100) - (enemy[iiii].pos.Y + 25), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X));
                                        Add_Bullet(6, new Vector2(enemy[iiii].pos.X - 80, enemy[iiii].pos.Y + 25), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        range += 0.15f;
                                        Add_Bullet(6, new Vector2(enemy[iiii].pos.X - 80, enemy[iiii].pos.Y + 25), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        range += 0.15f;
                                        Add_Bullet(6, new Vector2(enemy[iiii].pos.X - 80, enemy[iiii].pos.Y + 25), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    }
                                    if (attack == 1)//swarm
                                    {
                                        // The new leach appears 90 pixels to the left of the boss.
                                        int num = Add_Enemy(new Vector2(enemy[iiii].pos.X - 90, enemy[iiii].pos.Y), "leach");
                                        // Add_Enemy returns -1 when no slot is free. The new leach
                                        // is set up for its lunge as a leach sets itself: speeds
                                        // 2/8, a rise of 60 frames and counter 31.
                                        if (num != -1)
                                        {
                                            enemy[num].direction = "left";
                                            enemy[num].reverse = SpriteEffects.None;
                                            enemy[num].decision_time = 30;
                                            enemy[num].yspeed = 2f;
                                            enemy[num].xspeed = 8f;
                                            enemy[num].decision_time = 31;
                                            enemy[num].decision_helper2 = 60;
                                        }
                                    }
                                    // After the search the counter jumps to 165, so the next frame
                                    // (166) falls into the shot window from 166 to 189 instead of
                                    // the reset at 165.
                                    if (attack == 2) // carry mine and go to location
                                    {
                                        return_nearest_ally(iiii, 3000);
                                        enemy[iiii].decision_time = 165;
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time < 165) // rise
                            {
                                // Attacks 0 and 1 count through 150 to 164 on sprite 39 and reset
                                // at 165.
                                enemy[iiii].myrectangle = 39;
                            }
                            else if (enemy[iiii].decision_time == 165) // drop
                            {
                                enemy[iiii].decision_time = 0;
                            }
                            else if (enemy[iiii].decision_time < 190) // shoot2
                            {
                                // Shots at 167, 175 and 183 from 80 left of the boss, each aimed
                                // at target with fresh offsets; 190 to 204 show sprite 39 and 205
                                // resets the cycle.
                                if (enemy[iiii].decision_time == 167 || enemy[iiii].decision_time == 175 || enemy[iiii].decision_time == 183)
                                {
                                    float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y + 25), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X));
                                    Add_Bullet(6, new Vector2(enemy[iiii].pos.X - 80, enemy[iiii].pos.Y + 25), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                }
                            }
                            else if (enemy[iiii].decision_time < 205) // rise
                            {

                                enemy[iiii].myrectangle = 39;

                            }
                            else if (enemy[iiii].decision_time == 205) // drop
                            {
                                enemy[iiii].decision_time = 0;
                            }
                        }
                        // Floating chaser: it bobs, searches at 50, then homes in on a point 25
                        // above the ally with alternating horizontal and vertical steps.
                        if (enemy[iiii].type == "eyeball") // eyeball
                        {
                            // A set flag skips the rest of the bob: the counter goes to 50 before
                            // the increment, so this frame runs at 51 and the search at 50 is
                            // skipped; the chase uses target as it stands.
                            if (enemy[iiii].decision_helper == true && enemy[iiii].decision_time < 50)
                            {
                                enemy[iiii].decision_time = 50;
                                enemy[iiii].decision_helper = false;
                            }
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].decision_time < 50)
                            {
                                // Bob: frames 1 to 9 sink by 1 with sprite 43, frames 41 to 49
                                // rise by 1 with sprite 44, and the frames between hold still. The
                                // sprite changes only on frames where the move is allowed.
                                if (enemy[iiii].decision_time < 10)
                                {
                                    if (enemy[iiii].can_down == true)
                                    {
                                        enemy[iiii].pos.Y += 1f;
                                        enemy[iiii].myrectangle = 43;
                                    }
                                }
                                else if (enemy[iiii].decision_time > 40 && enemy[iiii].decision_time < 50)
                                {
                                    if (enemy[iiii].can_up == true)
                                    {
                                        enemy[iiii].pos.Y -= 1f;
                                        enemy[iiii].myrectangle = 44;
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time == 50)
                            {
                                // None found: back to the bob. Found: the aim point is raised by
                                // 25.
                                if (return_nearest_ally(iiii, 600) == new Vector2(-100, -100))
                                {
                                    enemy[iiii].decision_time = 0;
                                    enemy[iiii].decision_helper = false;
                                }
                                else
                                {
                                    enemy[iiii].target.Y -= 25;
                                }
                            }
                            else if (enemy[iiii].decision_time < 100)
                            {
                                if (enemy[iiii].decision_time % 10 < 5)
                                {
                                    enemy[iiii].myrectangle = 43;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 44;
                                }

                                // Even frames step sideways by xspeed toward target.X and odd
                                // frames vertically by yspeed toward target.Y, each only if that
                                // side is free; equal coordinates do not move.
                                if (enemy[iiii].decision_time % 2 == 0)
                                {
                                    if (enemy[iiii].pos.X < enemy[iiii].target.X && enemy[iiii].can_right == true)
                                    {
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        if (enemy[iiii].pos.X > enemy[iiii].target.X && enemy[iiii].can_left == true)
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                    }
                                }
                                else
                                {
                                    if (enemy[iiii].pos.Y < enemy[iiii].target.Y && enemy[iiii].can_down == true)
                                    {
                                        enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    }
                                    else
                                    {
                                        if (enemy[iiii].pos.Y > enemy[iiii].target.Y && enemy[iiii].can_up == true)
                                        {
                                            enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // 100 and above restart the bob at 0, so the next frame runs frame
                                // 1.
                                enemy[iiii].decision_time = 0;
                            }
                        }
                        // Rooted shooter on a 135-frame cycle: wait, turn toward the ally, fire
                        // once at 130, then rest.
                        if (enemy[iiii].type == "plant") // plant
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].decision_time < 120)
                            {
                                // A set flag skips the wait: the counter goes to 119 and the flag
                                // is cleared, so the next frame (120) starts turning without the
                                // search at 119.
                                if (enemy[iiii].decision_helper == true)
                                {
                                    enemy[iiii].decision_helper = false;
                                    enemy[iiii].decision_time = 119;
                                }
                                else
                                {
                                    // Search at 119 with 600 passed; none found restarts the wait.
                                    if (enemy[iiii].decision_time == 119)
                                    {
                                        if (return_nearest_ally(iiii, 600) == new Vector2(-100, -100))
                                        {
                                            enemy[iiii].decision_time = 0;
                                        }
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time < 130)
                            {
                                // From 120 to 129 it faces target, flipped when target is to the
                                // right, with sprite 46.
                                if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                {
                                    enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                }
                                else
                                {
                                    enemy[iiii].reverse = SpriteEffects.None;
                                }
                                enemy[iiii].myrectangle = 46;
                            }
                            else if (enemy[iiii].decision_time == 130)
                            {

                                // The angle is measured from 25 below the plant, while the shot
                                // spawns 25 above it.
                                float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y + 25), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X));
                                Add_Bullet(6, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y - 25), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                            }
                            else if (enemy[iiii].decision_time >= 135)
                            {
                                // 135 and above show sprite 45 and restart the cycle; 131 to 134
                                // change nothing.
                                enemy[iiii].myrectangle = 45;
                                enemy[iiii].decision_time = 0;
                            }
                        }
                        // Ground patroller that stops at 200 to check for an ally and, if one is
                        // near, plays a short sprite sequence with one shot.
                        if (enemy[iiii].type == "shark") // shark
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].decision_time < 200)
                            {
                                // Patrol: heading left (unflipped) while the left is free and
                                // there is ground below; a wall or free space below flips it, and
                                // on free space below it also steps right at once, backing off the
                                // ledge. The flipped case mirrors this.
                                if (enemy[iiii].reverse == SpriteEffects.None)
                                {
                                    if (enemy[iiii].can_left && enemy[iiii].can_down == false)
                                    {
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        if (enemy[iiii].can_down == true)
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                        }
                                    }
                                }
                                else
                                {
                                    if (enemy[iiii].can_right && enemy[iiii].can_down == false)
                                    {
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.None;
                                        if (enemy[iiii].can_down == true)
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time == 200)
                            {
                                // Search with 800 passed; none found restarts the patrol at 0,
                                // while an ally found lets the counter run into the sequence.
                                if (return_nearest_ally(iiii, 800) == new Vector2(-100, -100))
                                {
                                    enemy[iiii].decision_time = 0;
                                }
                            }
                            else if (enemy[iiii].decision_time == 201)
                            {
                                // Sequence: 201 sprite 48, 211 sprite 49, 222 sprite 50, 225 shot,
                                // 230 sprite 49, 235 sprite 48, then sprite 47 and a reset at 240;
                                // the shark does not move during it.
                                enemy[iiii].myrectangle = 48;
                            }
                            else if (enemy[iiii].decision_time == 211)
                            {
                                enemy[iiii].myrectangle = 49;
                            }
                            else if (enemy[iiii].decision_time == 222)
                            {
                                enemy[iiii].myrectangle = 50;
                            }
                            else if (enemy[iiii].decision_time == 225)
                            {
                                // The search is repeated on the shot frame, so an ally that has
                                // left the range since 200 is not fired at.
                                if (return_nearest_ally(iiii, 800) != new Vector2(-100, -100))
                                {
                                    float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y + 25), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X));
                                    Add_Bullet(10, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y - 25), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                }
                            }
                            else if (enemy[iiii].decision_time == 230)
                            {
                                enemy[iiii].myrectangle = 49;
                            }
                            else if (enemy[iiii].decision_time == 235)
                            {
                                enemy[iiii].myrectangle = 48;
                            }
                            else if (enemy[iiii].decision_time >= 240)
                            {
                                enemy[iiii].myrectangle = 47;
                                enemy[iiii].decision_time = 0;
                            }
                        }
                        // Boss with a patrol swim and three attack legs picked at 200; its life is
                        // copied into boss_life.
                        if (enemy[iiii].type == "boss4") // elder shark
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].life < 0)
                            {
                                enemy[iiii].life = 0;
                            }
                            boss_life = enemy[iiii].life;
                            // Patrol from 1 to 199: sprites 52 and 53 alternate every five frames
                            // and the boss swims in its facing direction, turning at walls.
                            if (enemy[iiii].decision_time < 200)
                            {
                                if (enemy[iiii].decision_time % 10 < 5)
                                {
                                    enemy[iiii].myrectangle = 52;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 53;
                                }
                                // On frame 1 it faces the ally found with 5000 passed, flipped
                                // when target is to the right.
                                if (enemy[iiii].decision_time == 1)
                                {
                                    return_nearest_ally(iiii, 5000);
                                    if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                    {
                                        enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.None;
                                    }
                                }
                                if (enemy[iiii].reverse == SpriteEffects.None)
                                {
                                    if (enemy[iiii].can_left)
                                    {
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                    }
                                }
                                else if (enemy[iiii].reverse == SpriteEffects.FlipHorizontally)
                                {
                                    if (enemy[iiii].can_right)
                                    {
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.None;
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time == 200)
                            {
                                // The leg is drawn with R.Next(0, 3); a value equal to the last
                                // leg moves on to the next one and wraps past 2 to 0, so a leg
                                // never repeats back to back.
                                int rand = R.Next(0, 3);
                                if (enemy[iiii].decision_helper2 == rand)
                                {
                                    rand++;
                                    if (rand > 2)
                                    {
                                        rand = 0;
                                    }
                                }
                                enemy[iiii].decision_helper2 = rand;
                                // Leg 0 leaves the counter alone, so it runs from 201 to 498 and
                                // returns to the patrol at 499.
                                if (rand == 0)
                                {

                                }
                                if (rand == 1)
                                {
                                    // Leg 1 sets 499 here, so the next frame is 500 and the
                                    // diagonal rising leg starts, skipping the reset at 499.
                                    enemy[iiii].decision_time = 499;
                                }
                                if (rand == 2)
                                {
                                    // Leg 2 sets 799, so the next frame is 800, the dash setup.
                                    enemy[iiii].decision_time = 799;
                                }
                            }
                            else if (enemy[iiii].decision_time < 499)
                            {
                                if (enemy[iiii].decision_time > 300)
                                {
                                    // After 300 it fires horizontally every 15 frames.
                                    if (enemy[iiii].decision_time % 15 == 0)
                                    {
                                        // Shots fly straight left from 45 left of the boss when
                                        // unflipped (-3.14 radians), or straight right from 45
                                        // right when flipped (0). They come on 315, 330 and every
                                        // 15 frames after that, up to 495.
                                        if (enemy[iiii].reverse == SpriteEffects.None)
                                        {
                                            Add_Bullet(20, new Vector2(enemy[iiii].pos.X - 45, enemy[iiii].pos.Y + 20), -3.14f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                        else
                                        {
                                            Add_Bullet(20, new Vector2(enemy[iiii].pos.X + 45, enemy[iiii].pos.Y + 20), 0f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                    }
                                }
                                // During leg 0, sprites 54 and 55 alternate every five frames; the
                                // boss does not move.
                                if (enemy[iiii].decision_time % 10 < 5)
                                {
                                    enemy[iiii].myrectangle = 54;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 55;
                                }
                            }
                            else if (enemy[iiii].decision_time == 499)
                            {
                                enemy[iiii].decision_time = 0;
                            }
                            else if (enemy[iiii].decision_time < 600)
                            {
                                // Leg 1 from 500 to 599: sprites 56 and 57, the facing is
                                // refreshed when the counter equals DROPOUT_MAX_ALLOWED, and the
                                // boss rises by yspeed below 550.
                                if (enemy[iiii].decision_time % 10 < 5)
                                {
                                    enemy[iiii].myrectangle = 56;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 57;
                                }
                                if (enemy[iiii].decision_time == DROPOUT_MAX_ALLOWED)
                                {
                                    return_nearest_ally(iiii, 5000);
                                    if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                    {
                                        enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.None;
                                    }
                                }
                                if (enemy[iiii].decision_time < 550)
                                {
                                    if (enemy[iiii].can_up)
                                    {
                                        enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    }
                                }
                                // Unflipped, it moves right and fires at 2.355 radians (down-left)
                                // from 45 on its left; flipped, it moves left and fires at 0.785
                                // (down-right) from 45 on its right, every 15 frames.
                                if (enemy[iiii].reverse == SpriteEffects.None)
                                {
                                    if (enemy[iiii].can_right)
                                    {
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.None;
                                    }
                                    if (enemy[iiii].decision_time % 15 == 0)
                                    {
                                        Add_Bullet(20, new Vector2(enemy[iiii].pos.X - 45, enemy[iiii].pos.Y + 50), 2.355f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    }
                                }
                                else if (enemy[iiii].reverse == SpriteEffects.FlipHorizontally)
                                {
                                    if (enemy[iiii].can_left)
                                    {
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                    }
                                    if (enemy[iiii].decision_time % 15 == 0)
                                    {
                                        Add_Bullet(20, new Vector2(enemy[iiii].pos.X + 45, enemy[iiii].pos.Y + 50), 0.785f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time == 600)
                            {
                                // 600 jumps to 900, so the next frame (901) lands in the falling
                                // step below and the leg ends on the ground.
                                enemy[iiii].decision_time = 900;
                            }
                            else if (enemy[iiii].decision_time < 1000)
                            {
                                // Counters 800 to 910 cover the dash and the fall, with sprites 52
                                // and 53 alternating throughout.
                                if (enemy[iiii].decision_time % 10 < 5)
                                {
                                    enemy[iiii].myrectangle = 52;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 53;
                                }
                                if (enemy[iiii].decision_time == 800)
                                {
                                    // Dash setup at 800: both speeds become 8 and the boss faces
                                    // the ally.
                                    enemy[iiii].yspeed = 8;
                                    enemy[iiii].xspeed = 8;
                                    return_nearest_ally(iiii, 5000);
                                    if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                    {
                                        enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.None;
                                    }
                                }
                                else if (enemy[iiii].decision_time < 820)
                                {
                                    // From 801 to 819 it climbs by yspeed while the ceiling
                                    // allows.
                                    if (enemy[iiii].can_up)
                                    {
                                        enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    }
                                }
                                else if (enemy[iiii].decision_time < 900)
                                {
                                    // While hunting, it re-faces the ally whenever the remainder
                                    // by 30 is 20.
                                    if (enemy[iiii].decision_time % 30 == 20)
                                    {
                                        return_nearest_ally(iiii, 5000);
                                        if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                        {
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }
                                    }
                                    // Hunting swim: unflipped goes left, flipped goes right,
                                    // turning at walls.
                                    if (enemy[iiii].reverse == SpriteEffects.None)
                                    {
                                        if (enemy[iiii].can_left)
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                        }

                                    }
                                    else if (enemy[iiii].reverse == SpriteEffects.FlipHorizontally)
                                    {
                                        if (enemy[iiii].can_right)
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                        }
                                        else
                                        {
                                            enemy[iiii].reverse = SpriteEffects.None;
                                        }
                                    }
                                }
                                else if (enemy[iiii].decision_time < 910)
                                {
                                    // Fall: while the space below is free, the counter is held by
                                    // setting 905, which the next increment turns into 906,
                                    // reaching this branch again. On landing it sets 909, so the
                                    // next frame is 910.
                                    if (enemy[iiii].can_down == true)
                                    {
                                        enemy[iiii].decision_time = 905;
                                        enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 909;
                                    }
                                }
                                else if (enemy[iiii].decision_time == 910)
                                {
                                    // 910 ends the dash or the diagonal leg: back to the patrol at
                                    // 0, with both speeds set to 4.
                                    enemy[iiii].decision_time = 0;
                                    enemy[iiii].xspeed = 4;
                                    enemy[iiii].yspeed = 4;
                                }
                            }
                        }
                        // Walker that decides at 100 whether to walk, shoot from 300 or closer, or
                        // hop when blocked; each state ends by returning to 99, so the next frame
                        // decides again.
                        if (enemy[iiii].type == "xamarin") // xamarin
                        {
                            enemy[iiii].decision_time++;
                            // A set flag skips the idle wait by jumping to 100.
                            if (enemy[iiii].decision_time < 100 && enemy[iiii].decision_helper == true)
                            {
                                enemy[iiii].decision_time = 100;
                            }
                            if (enemy[iiii].decision_time < 100)
                            {
                                enemy[iiii].myrectangle = 58;
                            }
                            else if (enemy[iiii].decision_time == 100)
                            {
                                // At 100, with no ally within the range passed (600) and no flag,
                                // idling restarts. Otherwise the flag is cleared, a wider search
                                // with 5000 passed is followed by facing target, and the distance
                                // picks the state: over 300 the counter runs on into the walk at
                                // 101; within 300 it jumps to 200 with sprite 61, so the next
                                // frame (201) is in the shooting state.
                                if (return_nearest_ally(iiii, 600) == new Vector2(-100, -100) && enemy[iiii].decision_helper == false)
                                {
                                    enemy[iiii].decision_time = 0;
                                    enemy[iiii].decision_helper = false;
                                }
                                else
                                {
                                    enemy[iiii].decision_helper = false;
                                    return_nearest_ally(iiii, 5000);
                                    if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                    {
                                        enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.None;
                                    }
                                    if (Vector2.Distance(enemy[iiii].pos, enemy[iiii].target) > 300)
                                    {

                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 200;
                                        enemy[iiii].myrectangle = 61;
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time < 200)
                            {
                                // Walk sprites 59 and 60 alternate every ten frames.
                                if (enemy[iiii].decision_time % 20 < 10)
                                {
                                    enemy[iiii].myrectangle = 59;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 60;
                                }
                                // Walks toward the facing side while that side is free and there
                                // is ground below; a wall or free space below starts a hop at 300,
                                // with decision_helper2 = 85 as the rise budget.
                                if (enemy[iiii].reverse == SpriteEffects.None)
                                {
                                    if (enemy[iiii].can_left && enemy[iiii].can_down == false)
                                    {
                                        enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 300;
                                        enemy[iiii].decision_helper2 = 85;
                                    }
                                }
                                else
                                {
                                    if (enemy[iiii].can_right && enemy[iiii].can_down == false)
                                    {
                                        enemy[iiii].pos.X += enemy[iiii].xspeed;
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 300;
                                        enemy[iiii].decision_helper2 = 85;
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time == 200)
                            {
                                // A walk that reaches 200 on its own returns to 99, so the next
                                // frame decides again at 100.
                                enemy[iiii].decision_time = 99;
                            }
                            else if (enemy[iiii].decision_time < 300)
                            {
                                // At 230 one more search runs; nothing found returns to the
                                // decision, otherwise sprite 61 is kept for the shot.
                                if (enemy[iiii].decision_time == 230)
                                {
                                    if (return_nearest_ally(iiii, 600) == new Vector2(-100, -100))
                                    {
                                        enemy[iiii].decision_time = 99;
                                    }
                                    else
                                    {
                                        enemy[iiii].myrectangle = 61;
                                    }
                                }
                                // Shot at 250 with sprite 58, aimed at target with offsets and
                                // spawned at the enemy's position.
                                if (enemy[iiii].decision_time == 250)
                                {
                                    enemy[iiii].myrectangle = 58;
                                    float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y + 25), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X));
                                    Add_Bullet(52, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                }
                            }
                            else if (enemy[iiii].decision_time == 300)
                            {
                                // The shooting state ends at 300 by returning to the decision. A
                                // hop is entered by setting 300 from the walk, so its first frame
                                // is 301 and never hits this test.
                                enemy[iiii].decision_time = 99;
                            }
                            else if (enemy[iiii].decision_time < 310)
                            {
                                // The rise is held between 301 and 303: 303 is set back to 300, so
                                // the counter cycles 301, 302, 303 while the rise lasts.
                                if (enemy[iiii].decision_time == 303)
                                {
                                    enemy[iiii].decision_time = 300;
                                }
                                enemy[iiii].myrectangle = 60;
                                // A budget of 85 gives at most 84 rising frames, because the check
                                // follows the decrement; a ceiling ends the rise sooner by setting
                                // 310.
                                enemy[iiii].decision_helper2--;
                                if (enemy[iiii].can_up == false || enemy[iiii].decision_helper2 <= 0)
                                {
                                    enemy[iiii].decision_time = 310;
                                }
                                else
                                {
                                    enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    // Fresh permissions after the vertical step keep the sideways
                                    // step from entering a wall at the new height.
                                    can_down_checke = can_up_checke = can_left_checke = can_right_checke = true;
                                    can_move(iiii);
                                    enemy[iiii].can_down = can_down_checke;
                                    enemy[iiii].can_up = can_up_checke;
                                    enemy[iiii].can_left = can_left_checke;
                                    enemy[iiii].can_right = can_right_checke;
                                    if (enemy[iiii].reverse == SpriteEffects.None)
                                    {
                                        if (enemy[iiii].can_left == true)
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                    }
                                    else
                                    {
                                        if (enemy[iiii].can_right == true)
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                        }
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time < 320)
                            {
                                // The fall is held between 311 and 313 the same way; landing
                                // returns to 99.
                                if (enemy[iiii].decision_time == 313)
                                {
                                    enemy[iiii].decision_time = 310;
                                }
                                if (enemy[iiii].can_down == false)
                                {
                                    enemy[iiii].decision_time = 99;
                                }
                                else
                                {
                                    enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    can_down_checke = can_up_checke = can_left_checke = can_right_checke = true;
                                    can_move(iiii);
                                    enemy[iiii].can_down = can_down_checke;
                                    enemy[iiii].can_up = can_up_checke;
                                    enemy[iiii].can_left = can_left_checke;
                                    enemy[iiii].can_right = can_right_checke;
                                    if (enemy[iiii].reverse == SpriteEffects.None)
                                    {
                                        if (enemy[iiii].can_left == true)
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                    }
                                    else
                                    {
                                        if (enemy[iiii].can_right == true)
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                        }
                                    }
                                }
                            }
                        }

                        // Dropping mine: it waits, arms when an ally is within the range passed
                        // (400), falls and bursts into four shots on landing.
                        if (enemy[iiii].type == "mine") // mine
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].decision_time < 20)
                            {
                                if (enemy[iiii].decision_helper == true)
                                {
                                    // A set flag skips straight to 20; the search at 20 runs only
                                    // when the counter counts up to it.
                                    enemy[iiii].decision_time = 20;
                                }
                            }
                            else if (enemy[iiii].decision_time == 20)
                            {
                                if (return_nearest_ally(iiii, 400) == new Vector2(-100, -100))
                                {
                                    enemy[iiii].decision_time = 0;
                                }
                            }
                            else if (enemy[iiii].decision_time < 60)
                            {
                                // From 21 to 59 it shows the armed sprite 63 without moving.
                                enemy[iiii].myrectangle = 63;
                            }
                            else
                            {
                                // From 60 on it blinks between sprites 64 and 65 every ten frames
                                // and falls by yspeed.
                                if (enemy[iiii].decision_time % 20 < 10)
                                {
                                    enemy[iiii].myrectangle = 64;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 65;
                                }
                                if (enemy[iiii].can_down == true)
                                {
                                    enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                }
                                else
                                {
                                    // Landing sets life to 0, which sends the mine to the fade-out
                                    // branch on the next frame, and fires four shots from its
                                    // position: 0 (right), -3.14 (left), and -0.3 and -2.84,
                                    // slightly above horizontal to the right and to the left.
                                    enemy[iiii].life = 0;
                                    Add_Bullet(10, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y), 0, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    Add_Bullet(10, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y), -3.14f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    Add_Bullet(10, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y), -0.3f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                    Add_Bullet(10, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y), -2.84f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);

                                }
                            }


                        }
                        // Stationary marksman on a 200-frame cycle: a search at 100, one aimed
                        // shot at 120, then a reset that also clears the flag.
                        if (enemy[iiii].type == "sniper") // sniper
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].decision_time < 100)
                            {
                                // A set flag jumps to 100, but this frame stays in the first
                                // branch, so the search and facing at 100 are skipped and the shot
                                // at 120 uses target and facing as they stand.
                                if (enemy[iiii].decision_helper == true)
                                {
                                    enemy[iiii].decision_time = 100;
                                }
                            }
                            else if (enemy[iiii].decision_time == 100)
                            {
                                if (return_nearest_ally(iiii, 600) == new Vector2(-100, -100))
                                {
                                    enemy[iiii].decision_time = 0;
                                }
                                else
                                {
                                    if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                    {
                                        enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                    }
                                    else
                                    {
                                        enemy[iiii].reverse = SpriteEffects.None;
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time == 120)
                            {
                                // The muzzle sits 35 pixels toward the facing side and 25 below
                                // the sniper's position.
                                int muzzle_x = 35;
                                if (enemy[iiii].reverse == SpriteEffects.None)
                                {
                                    muzzle_x = -35;
                                }

                                float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y + 25), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X + muzzle_x));
                                Add_Bullet(23, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y + 25), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);

                            }
                            else if (enemy[iiii].decision_time >= 200)
                            {
                                // From 200 the cycle restarts with the flag cleared, so a later
                                // hit can set it again and wake the sniper for another cycle.
                                enemy[iiii].decision_time = 0;
                                enemy[iiii].decision_helper = false;
                            }
                        }
                        // Boss with three attacks chosen while standing: a hop-and-shoot at 100, a
                        // climb-and-shoot starting at DROPOUT_MAX_ALLOWED, and a climb, chase and
                        // return at 1000; its life is copied into boss_life.
                        if (enemy[iiii].type == "boss5") // 4 minute men
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].life < 0)
                            {
                                enemy[iiii].life = 0;
                            }
                            boss_life = enemy[iiii].life;
                            if (enemy[iiii].direction == "left")
                            {
                                enemy[iiii].reverse = SpriteEffects.None;
                            }
                            else
                            {
                                enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                            }
                            // Ground state up to 50: it falls while the space below is free
                            // (sprite 67) and otherwise stands on sprite 68. 50 resets to 0 before
                            // the tests, so a standing boss chooses once every 50 frames.
                            if (enemy[iiii].decision_time <= 50)
                            {
                                if (enemy[iiii].decision_time == 50)
                                {
                                    enemy[iiii].decision_time = 0;
                                }
                                if (enemy[iiii].can_down)
                                {
                                    enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    enemy[iiii].myrectangle = 67;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 68;
                                    if (enemy[iiii].decision_time == 0)
                                    {
                                        // R.Next(0, 3) returning 0 picks the hop at 100, 1 the
                                        // climb at DROPOUT_MAX_ALLOWED, 2 the chase at 1000. The
                                        // search with 8000 passed then turns direction toward
                                        // target.
                                        int choice = R.Next(0, 3);
                                        if (choice == 0)
                                        {
                                            enemy[iiii].decision_time = 100;
                                        }
                                        if (choice == 1)
                                        {
                                            enemy[iiii].decision_time = DROPOUT_MAX_ALLOWED;
                                        }
                                        if (choice == 2)
                                        {
                                            enemy[iiii].decision_time = 1000;
                                        }
                                        return_nearest_ally(iiii, 8000);
                                        if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                        {
                                            enemy[iiii].direction = "right";
                                        }
                                        else
                                        {
                                            enemy[iiii].direction = "left";
                                        }
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time >= 100 && enemy[iiii].decision_time <= 200) // triple shotdown
                            {
                                enemy[iiii].myrectangle = 67;
                                if (enemy[iiii].decision_time == 101)
                                {
                                    // The hop budget is the distance to target divided by 10 in
                                    // integer steps. Example: a distance of 305.7 truncates to 305
                                    // and gives 30, so the rise lasts at most 29 frames.
                                    enemy[iiii].decision_helper2 = (int)Vector2.Distance(enemy[iiii].pos, enemy[iiii].target) / 10;
                                    enemy[iiii].decision_helper = true;
                                }
                                else
                                {
                                    if (enemy[iiii].decision_time < 110)
                                    {
                                        // The counter is held at 105 while hopping;
                                        // decision_helper marks the rising half and is cleared
                                        // when the budget runs out or a ceiling blocks, switching
                                        // to the falling half.
                                        enemy[iiii].decision_time = 105;
                                        if (enemy[iiii].decision_helper == true)
                                        {
                                            enemy[iiii].decision_helper2--;
                                            // Each rising frame drifts one xspeed toward direction
                                            // when that side is free and lifts by yspeed.
                                            if (enemy[iiii].decision_helper2 > 0 && enemy[iiii].can_up == true)
                                            {
                                                if (enemy[iiii].direction == "right" && enemy[iiii].can_right == true)
                                                {
                                                    enemy[iiii].pos.X += enemy[iiii].xspeed;
                                                }
                                                if (enemy[iiii].direction == "left" && enemy[iiii].can_left == true)
                                                {
                                                    enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                                }
                                                enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                            }
                                            else
                                            {
                                                enemy[iiii].decision_helper2 = 0;
                                                enemy[iiii].decision_helper = false;
                                            }
                                        }
                                        else
                                        {
                                            if (enemy[iiii].can_down == true)
                                            {
                                                if (enemy[iiii].direction == "right" && enemy[iiii].can_right == true)
                                                {
                                                    enemy[iiii].pos.X += enemy[iiii].xspeed;
                                                }
                                                if (enemy[iiii].direction == "left" && enemy[iiii].can_left == true)
                                                {
                                                    enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                                }
                                                enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                            }
                                            else
                                            {
                                                // Landing sets 110, so the next frame (111) starts
                                                // the shooting phase.
                                                enemy[iiii].decision_time = 110;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Shooting runs from 111 to 160. At 160 the counter resets
                                        // to 0 before the shot tests, and 0 % 10 is 0, so that
                                        // frame still turns toward target and fires from the left
                                        // muzzle.
                                        if (enemy[iiii].decision_time == 160)
                                        {
                                            enemy[iiii].decision_time = 0;
                                        }
                                        // Every tenth frame re-runs the search and turns toward
                                        // target, then fires from 60 left and 20 above; five
                                        // frames later it fires from 60 right. These shots pass
                                        // boss5_shot as the first argument and 12 where most other
                                        // shots pass 8.
                                        if (enemy[iiii].decision_time % 10 == 0)
                                        {
                                            return_nearest_ally(iiii, 8000);
                                            if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                            {
                                                enemy[iiii].direction = "right";
                                            }
                                            else
                                            {
                                                enemy[iiii].direction = "left";
                                            }
                                        }
                                        if (enemy[iiii].decision_time % 10 == 0)
                                        {
                                            float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y - 20), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X - 60));
                                            Add_Bullet(boss5_shot, new Vector2(enemy[iiii].pos.X - 60, enemy[iiii].pos.Y - 20), range, 12, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                        if (enemy[iiii].decision_time % 10 == 5)
                                        {
                                            float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y - 20), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X + 60));
                                            Add_Bullet(boss5_shot, new Vector2(enemy[iiii].pos.X + 60, enemy[iiii].pos.Y - 20), range, 12, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time >= DROPOUT_MAX_ALLOWED && enemy[iiii].decision_time <= 700) // wide shot chase
                            {
                                // Climb phase up to 510 with sprites 69 and 70. On a frame where
                                // yspeed is not 6 it is only set to 6; otherwise the boss rises
                                // while the ceiling allows, and 510 loops back to
                                // DROPOUT_MAX_ALLOWED. A ceiling sets 520, so the next frame (521)
                                // is in the shooting phase.
                                if (enemy[iiii].decision_time <= 510)
                                {
                                    if (enemy[iiii].decision_time % 10 < 5)
                                    {
                                        enemy[iiii].myrectangle = 69;
                                    }
                                    else
                                    {
                                        enemy[iiii].myrectangle = 70;
                                    }
                                    if (enemy[iiii].yspeed == 6)
                                    {
                                        if (enemy[iiii].decision_time == 510)
                                        {
                                            enemy[iiii].decision_time = DROPOUT_MAX_ALLOWED;
                                        }
                                        if (enemy[iiii].can_up)
                                        {
                                            enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                        }
                                        else
                                        {
                                            enemy[iiii].decision_time = 520;
                                        }
                                    }
                                    else
                                    {
                                        enemy[iiii].yspeed = 6;
                                    }
                                }
                                else
                                {
                                    // From 521 to 550 it hovers and shoots: the left muzzle with a
                                    // fresh search on multiples of 10, the right muzzle five
                                    // frames later.
                                    if (enemy[iiii].decision_time >= 520 && enemy[iiii].decision_time <= 550)
                                    {
                                        if (enemy[iiii].decision_time % 10 < 5)
                                        {
                                            enemy[iiii].myrectangle = 69;
                                        }
                                        else
                                        {
                                            enemy[iiii].myrectangle = 70;
                                        }

                                        if (enemy[iiii].decision_time % 10 == 0)
                                        {
                                            return_nearest_ally(iiii, 8000);
                                            if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                            {
                                                enemy[iiii].direction = "right";
                                            }
                                            else
                                            {
                                                enemy[iiii].direction = "left";
                                            }
                                        }
                                        if (enemy[iiii].decision_time % 10 == 0)
                                        {
                                            float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y - 20), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X - 60));
                                            Add_Bullet(boss5_shot, new Vector2(enemy[iiii].pos.X - 60, enemy[iiii].pos.Y - 20), range, 12, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                        if (enemy[iiii].decision_time % 10 == 5)
                                        {
                                            float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y - 20), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X + 60));
                                            Add_Bullet(boss5_shot, new Vector2(enemy[iiii].pos.X + 60, enemy[iiii].pos.Y - 20), range, 12, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                    }
                                    else if (enemy[iiii].decision_time > 550 && enemy[iiii].decision_time <= 561)
                                    {
                                        // From 551 to 561: sprite 67, yspeed set to 4, falling
                                        // while the space below is free; 561 loops to 550, and
                                        // landing returns to the ground state at 0.
                                        enemy[iiii].myrectangle = 67;
                                        enemy[iiii].yspeed = 4;
                                        if (enemy[iiii].decision_time == 561)
                                        {
                                            enemy[iiii].decision_time = 550;
                                        }
                                        if (enemy[iiii].can_down)
                                        {
                                            enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                        }
                                        else
                                        {
                                            enemy[iiii].decision_time = 0;
                                        }
                                    }
                                }
                            }
                            else if (enemy[iiii].decision_time >= 1000 && enemy[iiii].decision_time <= 2000)// wide shot groundslam
                            {
                                // Sprites 69 and 70 alternate every five frames during the whole
                                // chase attack.
                                if (enemy[iiii].decision_time % 10 < 5)
                                {
                                    enemy[iiii].myrectangle = 69;
                                }
                                else
                                {
                                    enemy[iiii].myrectangle = 70;
                                }

                                // Climb up to 1080: on a frame where yspeed is not 6 it is only
                                // set to 6, otherwise the boss rises; a ceiling or the count
                                // reaching 1080 both move on to the chase.
                                if (enemy[iiii].decision_time <= 1080)
                                {
                                    if (enemy[iiii].can_up == true && enemy[iiii].decision_time != 1080)
                                    {
                                        if (enemy[iiii].yspeed != 6)
                                        {
                                            enemy[iiii].yspeed = 6;
                                        }
                                        else
                                        {
                                            enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                        }
                                    }
                                    else
                                    {
                                        enemy[iiii].decision_time = 1080;
                                    }
                                }
                                else
                                {
                                    // Chase from 1081 to 1200: it fires left then right as in the
                                    // other attacks and moves toward target only when more than
                                    // 200 away horizontally, so it hovers within 200 of the ally.
                                    if (enemy[iiii].decision_time <= 1200)
                                    {
                                        if (enemy[iiii].decision_time % 10 == 0)
                                        {
                                            return_nearest_ally(iiii, 8000);
                                            if (enemy[iiii].pos.X < enemy[iiii].target.X)
                                            {
                                                enemy[iiii].direction = "right";
                                            }
                                            else
                                            {
                                                enemy[iiii].direction = "left";
                                            }
                                        }
                                        if (enemy[iiii].decision_time % 10 == 0)
                                        {
                                            float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y - 20), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X - 60));
                                            Add_Bullet(boss5_shot, new Vector2(enemy[iiii].pos.X - 60, enemy[iiii].pos.Y - 20), range, 12, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                        if (enemy[iiii].decision_time % 10 == 5)
                                        {
                                            float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y - 20), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X + 60));
                                            Add_Bullet(boss5_shot, new Vector2(enemy[iiii].pos.X + 60, enemy[iiii].pos.Y - 20), range, 12, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                        }
                                        if (enemy[iiii].pos.X < enemy[iiii].target.X - 200)
                                        {
                                            if (enemy[iiii].can_right)
                                            {
                                                enemy[iiii].pos.X += enemy[iiii].xspeed;
                                            }
                                        }
                                        if (enemy[iiii].pos.X > enemy[iiii].target.X + 200)
                                        {
                                            if (enemy[iiii].can_left)
                                            {
                                                enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // After 1200 it heads for X 600 by xspeed; anywhere
                                        // strictly between 550 and 650 ends the attack at 0 with
                                        // yspeed 4. Example: from X 900 with xspeed 4 it takes 63
                                        // frames, since 900 - 4 × 63 = 648.
                                        if (enemy[iiii].pos.X < 600)
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                        }
                                        if (enemy[iiii].pos.X > 600)
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                        if(enemy[iiii].pos.X > 550 && enemy[iiii].pos.X < 650)
                                        {
                                            enemy[iiii].decision_time = 0;
                                            enemy[iiii].yspeed = 4;
                                        }
                                    }
                                }
                            }
                        }
                        // Patrolling shooter that shares one boss bar with slots 0 to 2; it walks
                        // between walls and fires at the ally every 100 frames when close.
                        if (enemy[iiii].type == "tank") // tank
                        {
                            enemy[iiii].decision_time++;
                            if (enemy[iiii].life < 0)
                            {
                                enemy[iiii].life = 0;
                            }
                            // boss_life is the sum of the lives in slots 0, 1 and 2, whatever
                            // those slots hold, so the bar counts exactly those three slots.
                            boss_life = enemy[0].life + enemy[1].life + enemy[2].life;
                            if (enemy[iiii].decision_time == 100)
                            {
                                enemy[iiii].decision_time = 0;
                                // Search with 5000 passed; a target within 400 is shot at.
                                return_nearest_ally(iiii, 5000);
                                if (Vector2.Distance(enemy[iiii].target, enemy[iiii].pos) < 400)
                                {
                                    // The muzzle side is read before the facing is updated just
                                    // below, so the shot leaves from the side the tank faced
                                    // during the previous 100 frames.
                                    int muzzle_x = 20;
                                    if (enemy[iiii].reverse == SpriteEffects.None)
                                    {
                                        muzzle_x = -20;
                                    }
                                    // The angle is measured from 25 below the tank, while the shot
                                    // spawns at its height.
                                    float range = (float)Math.Atan2((enemy[iiii].target.Y + R.Next(-25, 25)) - (enemy[iiii].pos.Y + 25), (enemy[iiii].target.X + R.Next(-25, 25)) - (enemy[iiii].pos.X + muzzle_x));
                                    Add_Bullet(23, new Vector2(enemy[iiii].pos.X + muzzle_x, enemy[iiii].pos.Y), range, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                                }

                                if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                {
                                    enemy[iiii].reverse = SpriteEffects.None;
                                }
                                else
                                {
                                    enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                }
                            }
                            // Patrol on every frame: unflipped goes left, flipped goes right, and
                            // a wall flips it.
                            if (enemy[iiii].reverse == SpriteEffects.None)
                            {
                                if (enemy[iiii].can_left)
                                {
                                    enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                }
                                else
                                {
                                    enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                }
                            }
                            else
                            {
                                if (enemy[iiii].can_right)
                                {
                                    enemy[iiii].pos.X += enemy[iiii].xspeed;
                                }
                                else
                                {
                                    enemy[iiii].reverse = SpriteEffects.None;
                                }
                            }
                        }
                        // Another member of the three-slot fight: it waits, measures the distance
                        // to the ally, then leaps toward it and falls back.
                        if (enemy[iiii].type == "squid") // squid
                        {
                            if (enemy[iiii].life < 0)
                            {
                                enemy[iiii].life = 0;
                            }
                            boss_life = enemy[0].life + enemy[1].life + enemy[2].life;

                            enemy[iiii].decision_time++;
                            // At 50 it faces the ally and turns the distance into a rise budget:
                            // half the distance, capped at 400. Example: a distance of 500 gives
                            // 250; 1000 gives 500, which is capped to 400.
                            if (enemy[iiii].decision_time == 50)
                            {
                                return_nearest_ally(iiii, 5000);
                                if (enemy[iiii].target.X < enemy[iiii].pos.X)
                                {
                                    enemy[iiii].direction = "left";
                                    enemy[iiii].reverse = SpriteEffects.None;
                                }
                                else
                                {
                                    enemy[iiii].direction = "right";
                                    enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                }
                                enemy[iiii].decision_helper2 = (int)Vector2.Distance(enemy[iiii].target, enemy[iiii].pos);
                                enemy[iiii].decision_helper2 = enemy[iiii].decision_helper2 / 2;
                                if (enemy[iiii].decision_helper2 > 400)
                                {
                                    enemy[iiii].decision_helper2 = 400;
                                }
                            }
                            // The rise is held between 101 and 110: 110 is set back to 100. Sprite
                            // 73 is shown and reverse swaps every five frames (unflipped up to
                            // 105, flipped after), so the sprite wobbles while the actual heading
                            // is kept in direction.
                            if (enemy[iiii].decision_time > 100 && enemy[iiii].decision_time <= 110)//up
                            {
                                enemy[iiii].myrectangle = 73;
                                enemy[iiii].decision_helper2--;
                                if (enemy[iiii].decision_time <= 105)
                                {
                                    enemy[iiii].reverse = SpriteEffects.None;
                                }
                                else
                                {
                                    enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                }
                                if (enemy[iiii].decision_time == 110)
                                {
                                    enemy[iiii].decision_time = 100;
                                }
                                // Budget spent or ceiling reached: 120 starts the fall on the next
                                // frame.
                                if (enemy[iiii].can_up == false || enemy[iiii].decision_helper2 <= 0)
                                {
                                    enemy[iiii].decision_time = 120;
                                }
                                else
                                {
                                    enemy[iiii].pos.Y -= enemy[iiii].yspeed;
                                    // Fresh permissions after the vertical step, so the sideways
                                    // step toward direction is tested at the new height.
                                    can_down_checke = can_up_checke = can_left_checke = can_right_checke = true;
                                    can_move(iiii);
                                    enemy[iiii].can_down = can_down_checke;
                                    enemy[iiii].can_up = can_up_checke;
                                    enemy[iiii].can_left = can_left_checke;
                                    enemy[iiii].can_right = can_right_checke;
                                    if (enemy[iiii].direction == "left")
                                    {
                                        if (enemy[iiii].can_left == true)
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                    }
                                    else
                                    {
                                        if (enemy[iiii].can_right == true)
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                        }
                                    }
                                }
                            }
                            // The fall is held between 121 and 130 the same way, with the same
                            // wobble; landing shows sprite 72 and restarts the cycle at 0, so the
                            // next measurement comes again at 50.
                            if (enemy[iiii].decision_time > 120 && enemy[iiii].decision_time <= 130) // down
                            {
                                if (enemy[iiii].decision_time <= 125)
                                {
                                    enemy[iiii].reverse = SpriteEffects.None;
                                }
                                else
                                {
                                    enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                }
                                if (enemy[iiii].decision_time == 130)
                                {
                                    enemy[iiii].decision_time = 120;
                                }
                                if (enemy[iiii].can_down == false)
                                {
                                    enemy[iiii].decision_time = 0;
                                    enemy[iiii].myrectangle = 72;
                                }
                                else
                                {
                                    enemy[iiii].pos.Y += enemy[iiii].yspeed;
                                    can_down_checke = can_up_checke = can_left_checke = can_right_checke = true;
                                    can_move(iiii);
                                    enemy[iiii].can_down = can_down_checke;
                                    enemy[iiii].can_up = can_up_checke;
                                    enemy[iiii].can_left = can_left_checke;
                                    enemy[iiii].can_right = can_right_checke;
                                    if (enemy[iiii].direction == "left")
                                    {
                                        if (enemy[iiii].can_left == true)
                                        {
                                            enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                        }
                                    }
                                    else
                                    {
                                        if (enemy[iiii].can_right == true)
                                        {
                                            enemy[iiii].pos.X += enemy[iiii].xspeed;
                                        }
                                    }
                                }
                            }
                        }
                        // Another member of the three-slot fight: it patrols between walls,
                        // animates over 30 frames and drops a shot every 60.
                        if (enemy[iiii].type == "ufo") // ufo
                        {
                            if (enemy[iiii].life < 0)
                            {
                                enemy[iiii].life = 0;
                            }
                            boss_life = enemy[0].life + enemy[1].life + enemy[2].life;
                            enemy[iiii].decision_time++;
                            // Sprites 74, 75 and 76 for the three ten-frame thirds of each 30
                            // frames.
                            if (enemy[iiii].decision_time % 30 < 10)
                            {
                                enemy[iiii].myrectangle = 74;
                            }
                            else if (enemy[iiii].decision_time % 30 < 20)
                            {
                                enemy[iiii].myrectangle = 75;
                            }
                            else
                            {
                                enemy[iiii].myrectangle = 76;
                            }
                            // Drops a shot straight down (1.57 rad) every 60 frames. The reset at
                            // 60 also bounds the animation.
                            if (enemy[iiii].decision_time == 60)
                            {
                                enemy[iiii].decision_time = 0;
                                Add_Bullet(24, new Vector2(enemy[iiii].pos.X, enemy[iiii].pos.Y + 30), 1.57f, 8, SpriteEffects.None, enemy[iiii].damage, "bad", iiii);
                            }
                            // Unflipped goes left, flipped goes right, and a wall flips it.
                            if (enemy[iiii].reverse == SpriteEffects.None)
                            {
                                if (enemy[iiii].can_left)
                                {
                                    enemy[iiii].pos.X -= enemy[iiii].xspeed;
                                }
                                else
                                {
                                    enemy[iiii].reverse = SpriteEffects.FlipHorizontally;
                                }
                            }
                            else
                            {
                                if (enemy[iiii].can_right)
                                {
                                    enemy[iiii].pos.X += enemy[iiii].xspeed;
                                }
                                else
                                {
                                    enemy[iiii].reverse = SpriteEffects.None;
                                }
                            }
                        }
                        // While flashing is below 100 it climbs by 5 per frame, so from 0 it
                        // reaches 100 in 20 frames.
                        if (enemy[iiii].flashing < 100)
                        {
                            enemy[iiii].flashing += 5;
                            Vector2 bloodloc;
                            // A dillo only runs the search with 2000 passed; its counter and flag
                            // are left as they are.
                            if (enemy[iiii].type == "dillo")
                            {
                                bloodloc = return_nearest_ally(iiii, 2000);
                            }
                            else
                            {
                                // Any other enemy that is not yet engaged runs the search,
                                // restarts its counter at 0 and sets decision_helper, which
                                // several scripts above read as a wake-up flag that skips their
                                // idle wait. Once the flag is set, this block leaves the enemy
                                // alone until its script clears the flag again.
                                if (enemy[iiii].decision_helper == false)
                                {
                                    bloodloc = return_nearest_ally(iiii, 2000);
                                    enemy[iiii].decision_time = 0;
                                    enemy[iiii].decision_helper = true;
                                }
                            }
                        }
                    }
                    else // enemy dead
                    {
                        // Fade-out: flashing drops by 5 per frame. From 100 the body stays active
                        // for 20 frames; only then is the slot freed and, on patrol levels,
                        // counted as killed.
                        enemy[iiii].flashing -= 5;
                        if (enemy[iiii].flashing <= 0)
                        {
                            enemy[iiii].active = false;
                            // life is forced to 0 as the slot is freed, whatever negative value
                            // the last hit left.
                            enemy[iiii].life = 0;
                            if (patrol_bar == true)
                            {
                                patrol_killed++;
                            }
                        }
                        // The three-slot fight ends only when slots 0, 1 and 2 all have life at or
                        // below 0. The test runs on every fading frame, and the you_win guard
                        // limits the reward to one time.
                        if (enemy[iiii].type == "squid" || enemy[iiii].type == "tank" || enemy[iiii].type == "ufo")
                        {
                            if (enemy[0].life <= 0 && enemy[1].life <= 0 && enemy[2].life <= 0)
                            {
                                boss_bar = false;
                                boss_life = 0;
                                boss_lifemax = 0;
                                if (you_win == false)
                                {
                                    if (new_music != 3)
                                    {
                                        new_music = 3;
                                        switch_music = true;
                                    }
                                    check_next_level();
                                    add_random_item_to_inventory(100, 100);
                                }
                                you_win = true;
                            }
                        }
                        // A single boss ends the fight on its first dead frame, before its
                        // fade-out is over; the boss bar is cleared on each fading frame and the
                        // reward is guarded by you_win.
                        if (enemy[iiii].type == "boss1" || enemy[iiii].type == "boss2" || enemy[iiii].type == "boss3" || enemy[iiii].type == "boss4" || enemy[iiii].type == "boss5")
                        {
                            boss_bar = false;
                            boss_life = 0;
                            boss_lifemax = 0;
                            if (you_win == false)
                            {
                                if (new_music != 3)
                                {
                                    new_music = 3;
                                    switch_music = true;
                                }
                                check_next_level();
                                add_random_item_to_inventory(100, 100);
                            }
                            you_win = true;
                        }
                    }
                }
                // old_pos is stamped after all movement for every slot on every frame, active or
                // not.
                enemy[iiii].old_pos = enemy[iiii].pos;
            }
            #endregion
        }
    }
}
