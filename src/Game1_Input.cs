/*
 * Runs one frame of player control from the gamepad. The code first predicts the next position in
 * testpos from the left stick, gravity and the jump counter. It then moves the body by any
 * knockback force and checks testpos against map tiles near the player, which can snap the body
 * vertically, stop a fall, deal lava damage or clear move_left/move_right. Only after that does it
 * apply walking, the jump arc, walk-cycle offsets, aim, stamina and firing. While any menu flag is
 * set, gameplay input is ignored and the frame goes to the matching menu handler, but physics
 * keeps running. Edge-triggered buttons compare current with old, so old must hold the previous
 * frame's state.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Net;
#endregion

namespace LootorDie2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Works entirely through shared Game1 fields such as bodypos, force, jump_time, falling,
        /// power and the menu flags. Nothing is returned, and the order of the steps inside
        /// matters: prediction, then force, then collision, then the real move.
        /// </summary>
        public void getPlayerInput()
        {

            // A player with no life left gets no movement, physics, firing or menu dispatch from
            // this method at all.
            if (life > 0)
            {
                // While joinselect is set, the whole movement and physics block is skipped. The
                // menu dispatch at the end still runs and routes to getJoinSelectInput.
                if (joinselect == false)
                {
                    // The speed is saved here and put back at the end of the block, so any change
                    // to myspeed made during this call lasts only for this frame.
                    int oldspeed = myspeed;
                    // Outside a jump the player is assumed to be falling each frame. The tile
                    // collision pass below clears falling only when it finds ground under testpos,
                    // so the grounded state is worked out again every frame.
                    if (jump_time == 0)
                    {
                        falling = true;
                    }

                    // Both walk directions start allowed. Knockback force blocks them, and the
                    // collision pass can clear either one when a tile sits on that side.
                    move_left = true;
                    move_right = true;
                    if (force != Vector2.Zero)
                    {
                        move_left = false;
                        move_right = false;
                    }

                    // testpos is a trial copy of the body position. It collects this frame's
                    // intended stick, gravity and jump movement so collisions can be judged before
                    // bodypos itself moves.
                    Vector2 testpos = bodypos;
                    // lr is the half width of the collision box. ud sets its height: the box spans
                    // from 2*ud above the position to ud below it, which is 44 up and 22 down.
                    int lr = 15;
                    int ud = 22;
                    // Stick input only counts when no menu or overlay flag is set. The same chain
                    // of flags guards the other input reads further down.
                    if (vault == false)
                        if (joinselect == false)
                            if (inventory == false)
                                if (back_to_main_menu == false)
                                    if (missionselect == false)
                                        if (salvage == false)
                                            if (upgrade == false)
                                            {

                                                if (force == Vector2.Zero)
                                                {
                                                    // A dead zone of 0.24 on the stick: smaller tilts
                                                    // move nothing. Past it, the trial position moves by
                                                    // the full myspeed, whatever the size of the tilt.
                                                    if (current.ThumbSticks.Left.X >= 0.24f)
                                                    {
                                                        testpos.X = testpos.X + myspeed;
                                                    }

                                                    if (current.ThumbSticks.Left.X <= -0.24f)
                                                    {
                                                        testpos.X = testpos.X - myspeed;
                                                    }
                                                }
                                            }
                    // Gravity in the prediction is a fixed 4 units per frame, the same amount the
                    // real fall applies later when jump_time is 0.
                    if (falling == true)
                    {
                        if (force == Vector2.Zero)
                        {
                            testpos.Y = testpos.Y + 4;
                        }
                    }

                    // This mirrors the rising steps of the jump arc applied to bodypos later: 4
                    // units while jump_time is above 20, 3 above 10, 2 above 5. That lets ceiling
                    // tiles be found before the body rises.
                    if (force == Vector2.Zero)
                    {
                        if (jump_time > 0)
                        {
                            if (jump_time > 20)
                            {
                                if (force == Vector2.Zero)
                                {
                                    testpos.Y = testpos.Y - 4;
                                    if (vault == false)
                                        if (joinselect == false)
                                            if (inventory == false)
                                                if (missionselect == false)
                                                    if (salvage == false)
                                                        if (upgrade == false)
                                                        {

                                                            // This gives a variable jump height. If the left
                                                            // trigger is let go during the first phase,
                                                            // jump_time is cut to 21 and the later decrement
                                                            // drops it to 20. The jump then skips straight to
                                                            // the slower 3 and 2 unit phases, so the body rises
                                                            // only 40 more units instead of up to 164 + 40 for a
                                                            // held trigger.
                                                            if (jump_time <= 62 && current.Triggers.Left < 0.75f)
                                                            {
                                                                jump_time = 21;
                                                            }
                                                        }
                                }
                            }
                            else if (jump_time > 10)
                            {
                                if (force == Vector2.Zero)
                                {
                                    testpos.Y = testpos.Y - 3;
                                }
                            }
                            else if (jump_time > 5)
                            {
                                if (force == Vector2.Zero)
                                {
                                    testpos.Y = testpos.Y - 2;
                                }
                            }
                        }
                    }

                    // Knockback force moves bodypos directly, one axis at a time. An axis moves
                    // only if forward_check accepts the shifted position; otherwise that axis of
                    // force is zeroed, so hitting a wall stops the push on that axis alone.
                    if (life > 0)
                    {
                        if (force != Vector2.Zero)
                        {
                            if (force.X != 0 && forward_check(new Vector2(bodypos.X + force.X,
                                bodypos.Y)) == true)
                            {
                                bodypos.X = bodypos.X + force.X;
                            }
                            else
                            {
                                force.X = 0;
                            }

                            if (force.Y != 0 && forward_check(new Vector2(bodypos.X,
                                bodypos.Y + force.Y)) == true)
                            {
                                bodypos.Y = bodypos.Y + force.Y;
                            }
                            else
                            {
                                force.Y = 0;
                            }

                            // Each nonzero axis of force moves 0.25 closer to zero per frame. For
                            // example, the lava push (0, -6) lasts 24 frames: -6, -5.75, … 0. It
                            // lands exactly on zero because 0.25 steps from a multiple of 0.25 are
                            // exact in float. During a ground slam there is no decay, so the force
                            // holds until forward_check blocks both axes.
                            if (ground_slaming == false)
                            {
                                if (force.X > 0)
                                {
                                    force.X = force.X - 0.25f;
                                }

                                if (force.X < 0)
                                {
                                    force.X = force.X + 0.25f;
                                }

                                if (force.Y > 0)
                                {
                                    force.Y = force.Y - 0.25f;
                                }

                                if (force.Y < 0)
                                {
                                    force.Y = force.Y + 0.25f;
                                }
                            }

                            // This runs on the frame the force reaches zero. If a ground slam was
                            // in progress, that frame counts as its impact.
                            if (force == Vector2.Zero)
                            {
                                move_right = false;
                                move_right = false;

                                if (ground_slaming == true)
                                {
                                    // The slam fires eight bullets from 20 units above the body at
                                    // 0, ±π/4, ±π/2, ±3π/4 and π (3.14 stands in for π), which is
                                    // a ring at 45° steps. Each does double damage; for example,
                                    // damage 30 gives 60 per bullet.
                                    Add_Bullet(10, new Vector2(bodypos.X, bodypos.Y - 20), 0, 10,
                                        SpriteEffects.None, (int)(damage * 2f), "player", -2);
                                    Add_Bullet(10, new Vector2(bodypos.X, bodypos.Y - 20), 3.14f / 2f, 10,
                                        SpriteEffects.None, (int)(damage * 2f), "player", -2);
                                    Add_Bullet(10, new Vector2(bodypos.X, bodypos.Y - 20), 3.14f / 4f, 10,
                                        SpriteEffects.None, (int)(damage * 2f), "player", -2);
                                    Add_Bullet(10, new Vector2(bodypos.X, bodypos.Y - 20), 3.14f / 4f * 3f, 10,
                                        SpriteEffects.None, (int)(damage * 2f), "player", -2);
                                    Add_Bullet(10, new Vector2(bodypos.X, bodypos.Y - 20), 3.14f, 10,
                                        SpriteEffects.None, (int)(damage * 2f), "player", -2);

                                    Add_Bullet(10, new Vector2(bodypos.X, bodypos.Y - 20), -3.14f / 2f, 10,
                                        SpriteEffects.None, (int)(damage * 2f), "player", -2);
                                    Add_Bullet(10, new Vector2(bodypos.X, bodypos.Y - 20), (3.14f / 4f) * -1f, 10,
                                        SpriteEffects.None, (int)(damage * 2f), "player", -2);
                                    Add_Bullet(10, new Vector2(bodypos.X, bodypos.Y - 20), (3.14f / 4f) * -3f, 10,
                                        SpriteEffects.None, (int)(damage * 2f), "player", -2);

                                    // The flag is cleared right after the ring is spawned, so a
                                    // slam triggers only once even if force stays zero on later
                                    // frames.
                                    ground_slaming = false;

                                    // The slam is reported to the network only for a signed-in
                                    // Live profile with online session privileges and not in trial
                                    // mode.
                                    if (myGamer != null && Gamer.SignedInGamers[myIndex].IsSignedInToLive == true &&
                                      Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions == true && istrial == false)
                                    {
                                        try
                                        {
                                            // The message is a byte tag of 16 followed by the slam
                                            // damage as a UInt16, so a value above 65535 keeps
                                            // only its low 16 bits. This code only appends it to
                                            // packetWriter. Any exception while writing goes to
                                            // exit_gracefully.
                                            packetWriter.Write((byte)16);
                                            packetWriter.Write((UInt16)((int)(damage * 2f)));
                                        }
                                        catch
                                        {
                                            exit_gracefully();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    Vector2 tile;
                    // The tile grid uses 100-unit cells. For example, bodypos.X = 250.7 gives
                    // (int)250.7 % 100 = 50, then (int)(200.7) / 100 = 2, so tile column 2.
                    tile.X = (int)(bodypos.X - (int)bodypos.X % 100) / 100;
                    tile.Y = (int)(bodypos.Y - (int)bodypos.Y % 100) / 100;

                    //Check Collisions 
                    for (int x = (int)tile.X - 2; x < (int)tile.X + 3; x++)
                    {
                        // Only a 5×5 block of tiles around the player's tile is tested, from
                        // tile-2 to tile+2 on each axis. That is enough for a box 30 wide and 66
                        // tall moving a few units per frame.
                        for (int y = (int)tile.Y - 2; y < (int)tile.Y + 3; y++)
                        {
                            // Tiles outside the map bounds are skipped, so a player near the edge
                            // never indexes map out of range. A map value of 0 means an empty
                            // cell.
                            if (x > -1 && x < max_x && y > -1 && y < max_y)
                            {
                                if (map[x, y] > 0)
                                {
                                    // This is a box-overlap test between the player's trial box
                                    // and the solid tile. Only overlapping tiles go on to the four
                                    // side checks below, and the @fixed flag lets at most one
                                    // side's response happen per tile.
                                    if (testpos.X + lr >= x * 100 && testpos.X - lr <= x * 100 + 100 && testpos.Y + ud >=
                                        y * 100 && testpos.Y - ud * 2 <= y * 100 + 100)
                                    {
                                        bool @fixed = false;
                                        // The landing case: the top of the trial box's lower part
                                        // reaches above the tile top while the current X still
                                        // overlaps the tile horizontally.
                                        if (testpos.Y - ud < y * 100 && bodypos.X + lr >= x * 100 && bodypos.X -
                                             (double)lr <= x * 100 + 100)
                                        {
                                            // The body snaps to stand on the tile. For a tile in
                                            // row 3 (top at 300) that gives bodypos.Y = 300 - 4 -
                                            // 22 = 274, and falling is cleared so the frame counts
                                            // as grounded.
                                            bodypos.Y = y * 100 - 4 - ud;
                                            falling = false;
                                            @fixed = true;
                                            // Tile value 30 hurts the player when landed on. The
                                            // damage only happens while myblink is 1 and lavahit
                                            // is 0.
                                            if (map[x, y] == 30)
                                            {
                                                if (life > 0)
                                                {
                                                    if (myblink == 1)
                                                    {
                                                        if (lavahit == 0)
                                                        {
                                                            // Setting lavahit to 100 blocks more lava hits on
                                                            // later frames until lavahit is back at 0. got_hit
                                                            // and the sound mark the hit, and an open inventory
                                                            // is closed with any drag cancelled.
                                                            lavahit = 100;
                                                            play_sound_nearby(9, bodypos);
                                                            got_hit = 50;
                                                            if (inventory == true)
                                                            {
                                                                inventory = false;
                                                                amdragging = -1;
                                                            }

                                                            Vector2 bp = new Vector2(0, 0);
                                                            // Three blood effects are spawned at random points
                                                            // inside the current body's rectangle, taken from
                                                            // bodies_rectangles[mybody] and centred on bodypos.
                                                            for (int r = 0; r < 3; r++)
                                                            {
                                                                bp.X = R.Next((int)(bodypos.X - bodies_rectangles[mybody].Width / 2),
                                                                    (int)(bodypos.X + bodies_rectangles[mybody].Width / 2));
                                                                bp.Y = R.Next((int)(bodypos.Y - bodies_rectangles[mybody].Height / 2),
                                                                    (int)(bodypos.Y + bodies_rectangles[mybody].Height / 2));
                                                                Add_Blood(2, bp);
                                                            }

                                                            ground_slaming = false;

                                                            // Lava cancels any slam and starts a fresh upward
                                                            // knockback of 6. That force also blocks walking
                                                            // this frame, because the walking code checks force
                                                            // again.
                                                            force = new Vector2(0, -6);

                                                            // Each lava hit costs 10% of lifemax, truncated. For
                                                            // example, lifemax 250 removes 25. Life is clamped
                                                            // at 0 before the popup shows the same amount and
                                                            // if_dead runs.
                                                            life = life - (int)(lifemax * 0.1f);
                                                            if (life < 0)
                                                            {
                                                                life = 0;
                                                            }

                                                            Add_Popup(new Vector2(bodypos.X, bodypos.Y + 20),
                                                                100, ((int)(lifemax * 0.1f)).ToString(), Color.Red);
                                                            if_dead();
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // The ceiling case: the trial box pokes out below the
                                        // tile's bottom edge while overlapping it horizontally.
                                        // The body is placed 44 units under the tile bottom, the
                                        // jump is ended and falling is set, so the next frames
                                        // start the fall.
                                        if (@fixed == false && testpos.Y + ud * 2 > y * 100 + 100 && bodypos.X +
                                             (double)lr >= x * 100 && bodypos.X - (double)lr <= x * 100 + 100)
                                        {
                                            bodypos.Y = y * 100 + 100 + ud * 2;
                                            jump_time = 0;
                                            falling = true;
                                            @fixed = true;
                                        }

                                        // A tile to the right of the box's left edge blocks
                                        // walking right. The test uses the current bodypos.Y, so
                                        // only a tile level with the body counts.
                                        if (@fixed == false && testpos.X - (double)lr < x * 100 && bodypos.Y +
                                              (double)ud >= y * 100 && bodypos.Y - (double)ud * 2 <= y * 100 + 100)
                                        {
                                            move_right = false;

                                            @fixed = true;
                                        }

                                        // A tile to the left, past the box's right edge, blocks
                                        // walking left. Since @fixed allows one response per tile,
                                        // a tile already handled as floor or ceiling never also
                                        // blocks sideways movement.
                                        if (@fixed == false && testpos.X + (double)lr > x * 100 + 100 &&
                                            bodypos.Y + (double)ud >= y * 100 && bodypos.Y -
                                            (double)ud * 2 <= y * 100 + 100)
                                        {
                                            move_left = false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (vault == false)
                    {
                        if (joinselect == false)
                        {
                            if (back_to_main_menu == false)
                            {
                                if (inventory == false)
                                {
                                    if (missionselect == false)
                                    {
                                        if (salvage == false)
                                        {
                                            if (upgrade == false)
                                            {

                                                // This is the real horizontal move after collision.
                                                // It uses the same 0.24 dead zone as the prediction,
                                                // and right takes priority when judging which way
                                                // the stick points.
                                                if (current.ThumbSticks.Left.X >= 0.24f)
                                                {
                                                    // The camera offset drops to 20 when aiming opposite
                                                    // to the walking direction and is 75 otherwise.
                                                    if (current.ThumbSticks.Right.X <= -0.24f)
                                                    {
                                                        cam_distance = 20;
                                                    }
                                                    else
                                                    {
                                                        cam_distance = 75;
                                                    }

                                                    // running counts frames of held walking input and
                                                    // drives the walk cycle below. It still counts up
                                                    // when a wall or knockback stops the body from
                                                    // moving.
                                                    running = running + 1;
                                                    if (vault == false)
                                                        if (move_right == true)
                                                            if (inventory == false)
                                                                if (salvage == false)
                                                                    if (upgrade == false)
                                                                    {

                                                                        // Walking right and left are skipped while knockback
                                                                        // force is active, also on the frame that lava sets
                                                                        // it during the collision pass.
                                                                        if (force == Vector2.Zero)
                                                                            bodypos.X = bodypos.X + myspeed;
                                                                    }

                                                    // reverse flips the body sprite to face the walking
                                                    // direction. gun_reverse follows the right stick
                                                    // instead, so the gun can point backwards while
                                                    // walking.
                                                    reverse = SpriteEffects.None;
                                                    if (current.ThumbSticks.Right.X <= -0.24f)
                                                    {
                                                        gun_reverse = SpriteEffects.FlipHorizontally;
                                                    }
                                                    else
                                                    {
                                                        gun_reverse = SpriteEffects.None;
                                                    }
                                                }

                                                else if (current.ThumbSticks.Left.X <= -0.24f)
                                                {
                                                    if (current.ThumbSticks.Right.X >= 0.24f)
                                                    {
                                                        cam_distance = 20;
                                                    }
                                                    else
                                                    {
                                                        cam_distance = 75;
                                                    }

                                                    // Facing left flips the body. As on the right, the
                                                    // gun only faces the walking direction unless the
                                                    // right stick points the other way.
                                                    reverse = SpriteEffects.FlipHorizontally;

                                                    running = running + 1;
                                                    if (vault == false)
                                                        if (move_left == true)
                                                            if (inventory == false)
                                                                if (salvage == false)
                                                                    if (upgrade == false)
                                                                    {

                                                                        if (force == Vector2.Zero)
                                                                            bodypos.X = bodypos.X - myspeed;
                                                                    }

                                                    if (current.ThumbSticks.Right.X >= 0.24f)
                                                    {
                                                        gun_reverse = SpriteEffects.None;
                                                    }
                                                    else
                                                    {
                                                        gun_reverse = SpriteEffects.FlipHorizontally;
                                                    }
                                                }
                                                else
                                                {
                                                    // With the stick idle, the walk cycle resets and the
                                                    // camera goes back to its default distance.
                                                    running = 0;
                                                    cam_distance = 75;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Grounded means not falling and not in a jump. Only this state animates
                    // walking, resets the vertical camera offset and allows a new jump.
                    if (falling == false && jump_time == 0)
                    {
                        cam_distance_Y = 0;

                        // The walk counter loops between 5 and 44, so after the first cycle it
                        // never goes back to the standing frame 0 while walking.
                        if (running > 44)
                        {
                            running = 5;
                        }

                        // The leg frame is running divided by 5, rounded down, so 0 to 8 on the
                        // ground. In the air the code below uses frames 9 and 10 instead.
                        mylegs = (running - running % 5) / 5;

                        if (gun_reverse == SpriteEffects.None)
                        {
                            // This is a bob that rises for the first 30 counts and then comes
                            // back. For example, running 37 gives frame 7, gunpos.Y = 12 - 7 = 5,
                            // and a head offset of 6 - 3 = 3 (7/2 is 3 in integer division).
                            if (running < 30)
                            {
                                gunpos.Y = running / 5;
                                headpos.Y = running / 5 / 2;
                                headpos.X = running / 5 / 2;
                            }
                            else
                            {
                                gunpos.Y = 12 - running / 5;
                                headpos.Y = 6 - running / 5 / 2;
                                headpos.X = 6 - running / 5 / 2;
                            }
                        }
                        else
                        {
                            // Mirror of the bob above: the head's X offset changes sign so the
                            // head leans the other way when the gun faces left.
                            if (running < 30)
                            {
                                gunpos.Y = running / 5;
                                headpos.Y = running / 5 / 2;
                                headpos.X = -running / 5 / 2;
                            }
                            else
                            {
                                gunpos.Y = 12 - running / 5;
                                headpos.Y = 6 - running / 5 / 2;
                                headpos.X = -6 + running / 5 / 2;
                            }
                        }

                        if (vault == false)
                            if (joinselect == false)
                                if (inventory == false)
                                    if (back_to_main_menu == false)
                                        if (missionselect == false)
                                            if (salvage == false)
                                                if (upgrade == false)
                                                {

                                                    // A jump starts only on the frame the left trigger
                                                    // crosses 0.75, thanks to the old-state check.
                                                    // jump_time 62 gives 41 frames rising 4, 10 rising
                                                    // 3, 5 rising 2, and then 5 frames hanging still
                                                    // before the fall.
                                                    if (current.Triggers.Left >= 0.75f && old.Triggers.Left < 0.75f)
                                                    {
                                                        play_sound_nearby(7, bodypos);
                                                        jump_time = 62;
                                                    }
                                                }
                    }
                    else
                    {
                        // This is the real vertical move while airborne. It uses the same phase
                        // limits as the prediction, and the decrement happens first, so jump_time
                        // 62 rises 4 on its first airborne frame.
                        if (jump_time > 0)
                        {
                            jump_time--;

                            if (jump_time > 20)
                            {
                                bodypos.Y = bodypos.Y - 4;
                                cam_distance_Y = -7.5f;
                            }
                            else if (jump_time > 10)
                            {
                                bodypos.Y = bodypos.Y - 3;
                                cam_distance_Y = -15;
                            }
                            else if (jump_time > 5)
                            {
                                bodypos.Y = bodypos.Y - 2;
                                cam_distance_Y = -20;
                            }
                            else
                            {
                                cam_distance_Y = 0;
                            }
                        }
                        else
                        {
                            // With no jump time left the body falls 4 per frame. A landing found
                            // by the collision pass on a later frame snaps it back onto the tile.
                            bodypos.Y = bodypos.Y + 4;
                            cam_distance_Y = 15;
                        }

                        // Airborne leg frames: 10 while still rising, 9 in the hang and the fall.
                        if (jump_time > 5)
                        {
                            mylegs = 10;
                        }
                        else
                        {
                            mylegs = 9;
                        }
                    }

                    if (vault == false)
                        if (joinselect == false)
                            if (inventory == false)
                                if (back_to_main_menu == false)
                                    if (missionselect == false)
                                        if (salvage == false)
                                            if (upgrade == false)
                                            {

                                                // The right stick sets which way the gun faces.
                                                // Inside the dead zone the facing set earlier this
                                                // frame, or on a previous frame, is kept.
                                                if (current.ThumbSticks.Right.X >= 0.24f)
                                                {
                                                    gun_reverse = SpriteEffects.None;
                                                }
                                                else if (current.ThumbSticks.Right.X <= -0.24f)
                                                {
                                                    gun_reverse = SpriteEffects.FlipHorizontally;
                                                }

                                                if (gun_reverse == SpriteEffects.None)
                                                {
                                                    // The gun angle is in radians from the stick's Y.
                                                    // For example, Y = 0.5 facing right gives -0.7,
                                                    // which points up in screen space. Facing left flips
                                                    // the sign, and the firing code adds π, so up on the
                                                    // stick still aims up.
                                                    gunrot = current.ThumbSticks.Right.Y * -1.4f;
                                                    headrot = current.ThumbSticks.Right.Y * -0.5f;
                                                }
                                                else
                                                {
                                                    gunrot = current.ThumbSticks.Right.Y * 1.4f;
                                                    headrot = current.ThumbSticks.Right.Y * 0.5f;
                                                }

                                                if (headrot != 0)
                                                {
                                                    // The head is offset along Move from a point 30
                                                    // units above the body. The result becomes a
                                                    // relative offset by subtracting that same starting
                                                    // point, so head_tilt does not include the body
                                                    // position.
                                                    head_tilt = Move(new Vector2(headpos.X + bodypos.X,
                                                             headpos.Y + bodypos.Y + -30), headrot,
                                                             (headrot * 25));
                                                    head_tilt.X = head_tilt.X - (bodypos.X + headpos.X);
                                                    head_tilt.Y = head_tilt.Y - (headpos.Y + bodypos.Y + -30);
                                                }
                                                else
                                                {
                                                    head_tilt = new Vector2(0, 0);
                                                }

                                                // Aiming pulls the head forward by up to 5 units in
                                                // the facing direction and down by up to 2.5. This
                                                // uses the aimAmt value from before this frame's
                                                // ramp step.
                                                if (aimAmt > 0)
                                                {
                                                    if (gun_reverse == SpriteEffects.None)
                                                    {
                                                        head_tilt.X = head_tilt.X + aimAmt * 0.5f;
                                                    }
                                                    else
                                                    {
                                                        head_tilt.X = head_tilt.X - aimAmt * 0.5f;
                                                    }

                                                    head_tilt.Y = head_tilt.Y + aimAmt * 0.25f;
                                                }

                                                // aimAmt ramps by 1 per frame toward 10 while the
                                                // right trigger is held past 0.75, and back toward 0
                                                // when it is released. It takes ten frames each way.
                                                if (current.Triggers.Right > 0.75f)
                                                {
                                                    aimAmt++;
                                                    if (aimAmt > 10)
                                                    {
                                                        aimAmt = 10;
                                                    }
                                                }
                                                else
                                                {
                                                    aimAmt--;
                                                    if (aimAmt < 0)
                                                    {
                                                        aimAmt = 0;
                                                    }
                                                }
                                            }
                    myspeed = oldspeed;

                    // Power refills by 1 per frame up to 100, but only while not exhausted.
                    if (power < 100)
                    {
                        if (exhausted == 0)
                        {
                            power++;
                        }
                    }

                    if (exhausted > 0)
                    {
                        // Exhaustion counts down by 1 per frame, plus a bonus of
                        // passive_amounts[2] × 0.05, truncated. For example, 40 adds 2, so 100
                        // runs out in 34 frames, while values below 20 add nothing. At zero, power
                        // is restored in full at once.
                        exhausted--;

                        if (passive_amounts[2] > 0)
                        {
                            exhausted = exhausted - (int)(passive_amounts[2] * 0.05f);
                        }

                        if (exhausted <= 0)
                        {
                            exhausted = 0;
                            power = 100;
                        }
                    }

                    if (reverse == SpriteEffects.None)
                    {
                        // This is gun recoil. The gun is pushed back from the body's facing by
                        // muzzle_time units, which starts at 5 on each shot and drops by 1 per
                        // frame.
                        gunpos.X = -muzzle_time;
                    }
                    else
                    {
                        gunpos.X = muzzle_time;
                    }

                    if (muzzle_time > 0)
                    {
                        muzzle_time = muzzle_time - 1;
                    }

                    int dam = 0;

                    // A shot needs power left, no exhaustion, the right trigger held past 0.75,
                    // the reload countdown at zero, and no menu open. Holding the trigger fires
                    // again automatically once the countdown ends.
                    if (power > 0)
                    {
                        if (exhausted == 0)
                        {
                            if (vault == false)
                                if (joinselect == false)
                                    if (current.Triggers.Right >= 0.75f && reloading_time == 0 && inventory == false &&
                                        back_to_main_menu == false && missionselect == false && salvage == false && upgrade == false)
                                    {

                                        // Each shot costs reload_time × 1.5 power, truncated. For
                                        // example, reload_time 10 costs 15, so starting from 100
                                        // the seventh shot drives power to -5. That clamps power
                                        // to 0 and starts 100 frames of exhaustion.
                                        power = power - (int)(reload_time * 1.5f);
                                        if (power <= 0)
                                        {
                                            power = 0;
                                            exhausted = 100;
                                        }

                                        // The casing is ejected using the gun's facing and angle,
                                        // before any bullets spawn.
                                        shoot_player_gun_casing(bodypos, gun_reverse, gunrot);

                                        dam = damage;
                                        if (passive_amounts[0] > 0)
                                        {
                                            // passive_amounts[0] works as a percent chance.
                                            // R.Next(0, 101) gives 0 to 100, so 25 succeeds on 26
                                            // of 101 values. A success adds half of damage,
                                            // truncated: 30 becomes 45.
                                            if (R.Next(0, 100 + 1) <= passive_amounts[0])
                                            {
                                                dam = dam + (int)(damage * 0.5f);
                                            }
                                        }

                                        if (gun_reverse == SpriteEffects.None)
                                        {
                                            // This set of gun ids fires five bullets: one on the
                                            // aim line plus ones at ±0.06 and ±0.15 radians. Each
                                            // gets dam / 5 in integer division, so 47 gives 9 per
                                            // bullet. Only the centre bullet passes -1 as the last
                                            // argument; the others pass -2.
                                            if (mygun == 0 || mygun == 1 || mygun == 5 || mygun == 10 || mygun == 14
                                                || mygun == 17 || mygun == 22 || mygun == 25)
                                            {
                                                play_sound_nearby(12, bodypos);
                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y),
                                                    gunrot, 10, SpriteEffects.None, dam / 5, "player", -1);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y),
                                                    gunrot + 0.15f, 10, SpriteEffects.None, dam / 5, "player", -2);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y),
                                                    gunrot - 0.15f, 10, SpriteEffects.None, dam / 5, "player", -2);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y),
                                                    gunrot + 0.06f, 10, SpriteEffects.None, dam / 5, "player", -2);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y),
                                                    gunrot - 0.06f, 10, SpriteEffects.None, dam / 5, "player", -2);
                                            }
                                            else if (mygun == 4 || mygun == 6 || mygun == 7 || mygun == 15 || mygun == 18 || mygun == 28)
                                            {
                                                // This set of gun ids fires three bullets at the aim
                                                // line and ±0.06 radians, each with dam / 3 (for
                                                // example, 47 gives 15).
                                                play_sound_nearby(5, bodypos);
                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y),
                                                    gunrot, 10, SpriteEffects.None, dam / 3, "player", -1);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y),
                                                    gunrot + 0.06f, 10, SpriteEffects.None, dam / 3, "player", -2);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y),
                                                    gunrot - 0.06f, 10, SpriteEffects.None, dam / 3, "player", -2);
                                            }
                                            else
                                            {
                                                // All other gun ids fire one bullet with the full
                                                // dam. The sound depends on which of three id lists
                                                // mygun is in; an id in none of them fires silently.
                                                if (mygun == 2 || mygun == 8 || mygun == 11 || mygun == 16
                                                     || mygun == 19 || mygun == 27)
                                                {
                                                    play_sound_nearby(13, bodypos);
                                                }

                                                if (mygun == 3 || mygun == 9 || mygun == 12 || mygun == 13
                                                    || mygun == 21 || mygun == 24)
                                                {
                                                    play_sound_nearby(8, bodypos);
                                                }

                                                if (mygun == 20 || mygun == 23 || mygun == 26)
                                                {
                                                    play_sound_nearby(0, bodypos);
                                                }

                                                // Facing right, bullets start 10 units ahead of the
                                                // gun position. The angle is gunrot as it is.
                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X +
                                                    10, gunpos.Y + bodypos.Y), gunrot, 10,
                                                    SpriteEffects.None, dam, "player", -1);
                                            }
                                        }
                                        else
                                        {
                                            if (mygun == 0 || mygun == 1 || mygun == 5 || mygun == 10 || mygun == 14
                                                || mygun == 17 || mygun == 22 || mygun == 25)
                                            {
                                                play_sound_nearby(12, bodypos);
                                                // Facing left mirrors the right-facing code: the
                                                // spawn point moves 10 units to the other side and
                                                // 3.14 (π) is added to every angle. The spread
                                                // pattern and damage split stay the same.
                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y),
                                                    (3.14f) + (gunrot), 10, SpriteEffects.None, dam / 5, "player", -1);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y),
                                                    (3.14f) + (gunrot + 0.15f), 10, SpriteEffects.None, dam / 5, "player", -2);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y),
                                                    (3.14f) + (gunrot - 0.15f), 10, SpriteEffects.None, dam / 5, "player", -2);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y),
                                                    (3.14f) + (gunrot + 0.06f), 10, SpriteEffects.None, dam / 5, "player", -2);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y),
                                                    (3.14f) + (gunrot - 0.06f), 10, SpriteEffects.None, dam / 5, "player", -2);
                                            }
                                            else if (mygun == 4 || mygun == 6 || mygun == 7 || mygun == 15 || mygun == 18 || mygun == 28)
                                            {
                                                play_sound_nearby(5, bodypos);
                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y),
                                                    (3.14f) + (gunrot), 10, SpriteEffects.None, dam / 3, "player", -1);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y),
                                                    (3.14f) + (gunrot + 0.06f), 10, SpriteEffects.None, dam / 3, "player", -2);

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y),
                                                    (3.14f) + (gunrot - 0.06f), 10, SpriteEffects.None, dam / 3, "player", -2);
                                            }
                                            else
                                            {
                                                if (mygun == 2 || mygun == 8 || mygun == 11 || mygun == 16
                                                     || mygun == 19 || mygun == 27)
                                                {
                                                    play_sound_nearby(13, bodypos);
                                                }

                                                if (mygun == 3 || mygun == 9 || mygun == 12 || mygun == 13
                                                    || mygun == 21 || mygun == 24)
                                                {
                                                    play_sound_nearby(8, bodypos);
                                                }

                                                if (mygun == 20 || mygun == 23 || mygun == 26)
                                                {
                                                    play_sound_nearby(0, bodypos);
                                                }

                                                Add_Bullet(mygun, new Vector2(gunpos.X + bodypos.X -
                                                    10, gunpos.Y + bodypos.Y), (3.14f) + gunrot, 10,
                                                    SpriteEffects.None, dam, "player", -1);
                                            }
                                        }

                                        // muzzle_time drives the recoil offset on the next frames.
                                        // reloading_time starts the countdown, which is checked
                                        // before the next shot.
                                        muzzle_time = 5;
                                        reloading_time = reload_time;
                                    }
                        }
                    }

                    if (reloading_time > 0)
                    {
                        // The countdown also ticks down on the frame a shot is fired. So with
                        // reload_time 10, shots land every 10 frames while the trigger is held.
                        reloading_time--;
                    }
                }

                // Button shortcuts only work in plain gameplay. Any open menu sends the frame down
                // the dispatch branches below instead.
                if (vault == false && joinselect == false && missionselect == false && inventory == false &&
                    back_to_main_menu == false && salvage == false && upgrade == false)
                {

                    // D-pad up and down move the on-screen display to one of two fixed heights, 50
                    // or 400.
                    if (current.DPad.Up == ButtonState.Pressed && old.DPad.Up == ButtonState.Released)
                    {
                        displayguiY = 50;
                    }

                    if (current.DPad.Down == ButtonState.Pressed && old.DPad.Down == ButtonState.Released)
                    {
                        displayguiY = 400;
                    }

                    // X or the left shoulder triggers the first ring and B or the right shoulder
                    // the second, each once per press. Use_Ring is given 2 and 4. The ringNused
                    // flags are set only when the ring's cooldown is zero.
                    if (current.Buttons.X == ButtonState.Pressed && old.Buttons.X == ButtonState.Released ||
                        current.Buttons.LeftShoulder == ButtonState.Pressed && old.Buttons.LeftShoulder == ButtonState.Released)
                    {
                        if (ring1cooldown == 0)
                        {
                            Use_Ring(2);

                            ring1used = 1;
                        }
                    }

                    if (current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released ||
                        current.Buttons.RightShoulder == ButtonState.Pressed && old.Buttons.RightShoulder == ButtonState.Released)
                    {
                        if (ring2cooldown == 0)
                        {
                            Use_Ring(4);

                            ring2used = 1;
                        }
                    }

                    // The exit prompt and the inventory can only be opened while myblink is 1.
                    if (myblink == 1)
                    {
                        if (current.Buttons.Start == ButtonState.Pressed && old.Buttons.Start == ButtonState.Released ||
                            current.Buttons.Back == ButtonState.Pressed && old.Buttons.Back == ButtonState.Released)
                        {
                            // Start or Back opens the "Ask To Exit" menu and sets
                            // back_to_main_menu. Because this block runs only while that flag is
                            // false, pressing again is handled by the menu branch below.
                            if (back_to_main_menu == true)
                            {
                                back_to_main_menu = false;
                            }
                            else
                            {
                                SetupMenu("Ask To Exit");
                                back_to_main_menu = true;
                            }
                        }

                        if (current.Buttons.Y == ButtonState.Pressed && old.Buttons.Y == ButtonState.Released)
                        {
                            // Opening the inventory clears any item picked for deletion, any drag
                            // and the item warning, so it always opens with no selection.
                            play_sound_nearby(11, bodypos);
                            deleteitem = -1;
                            amdragging = -1;
                            SetupMenu("Inventory");
                            inventory = true;
                            item_warning = false;
                        }
                    }
                }
                else if (back_to_main_menu == true)
                {
                    // Menus are handled in this order of priority: exit prompt, mission select,
                    // join select, inventory, salvage, upgrade, then vault. If several flags are
                    // set, only the first gets input this frame. Each branch reads the mouse
                    // before its menu handler.
                    getMouseInput();
                    getPlayerMenuInput();
                }
                else if (missionselect == true)
                {
                    getMouseInput();
                    getMissionSelectInput();
                }
                else if (joinselect == true)
                {
                    getMouseInput();
                    getJoinSelectInput();
                }
                else if (inventory == true)
                {
                    // The inventory also runs the general menu handler before its own item
                    // handling.
                    getMouseInput();
                    getPlayerMenuInput();
                    getPlayerInvInput();
                }
                else if (salvage == true)
                {
                    getMouseInput();
                    getSalvageInput();
                }
                else if (upgrade == true)
                {
                    getMouseInput();
                    getUpgradeInput();
                }
                else if (vault == true)
                {
                    getMouseInput();
                    getVaultInput();
                }
            }
        }
    }

}
