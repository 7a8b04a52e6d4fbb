/*
 * Renders one gameplay frame. It centres a camera on a smoothed, aim-led point near the player,
 * then draws the tile map, world objects and characters in one deferred, alpha-blended sprite
 * batch. After that it lays the HUD over them at offsets from the clamped view corner top_left.
 * Draw_Game opens and closes the batch itself, so it has to be called while no other batch is
 * open. Besides drawing, it advances per-frame counters and changes state: tile values in map and
 * backmap, remote players' run cycles, and quest progress. Anything drawn later appears over
 * earlier draws.
 */
using System;
using System.Linq; 
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;

namespace LootorDie2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /////////////////////////////////////////////////////////////////////////////////////////////////////
        // Draw
        /////////////////////////////////////////////////////////////////////////////////////////////////////
        #region Draw
        public void Draw_Game()
        {
            // Applies the stored viewport before anything is drawn; the camera centre below and
            // the transformation both take their sizes from view.
            GraphicsDevice.Viewport = view;

            // add camera
            cam._pos.X = view.X + view.Width / 2;
            // The camera's own position is set to the middle of the viewport, e.g. a view at (0,0)
            // sized 800x480 gives (400,240); the point to follow is passed separately to
            // get_transformation.
            cam._pos.Y = view.Y + view.Height / 2;

            // follow the player

            Vector2 temp_amount;
            temp_amount = new Vector2();
            // Negates the cam_distance field itself, not a local copy, when the gun is flipped, so
            // the look-ahead below points to the other side; later reads of the field see the new
            // sign.
            if (gun_reverse == SpriteEffects.FlipHorizontally) { cam_distance *= -1; }
            // Offsets the camera along the aim angle, with the vertical part reduced by a factor
            // of 1.5. Example: cam_distance 150 and gunrot 0 give (150, 0); gunrot π/2 gives
            // roughly (0, 100).
            temp_amount.X = cam_distance * (float)Math.Cos(gunrot);
            temp_amount.Y = (cam_distance / 1.5f) * (float)Math.Sin(gunrot);

            // Starts from the player's body position; with nothing added this is the point the
            // camera settles on.
            final_cam = bodypos;

            // The aim lead and the cam_distance_Y shift are added only while the player is alive
            // and not going back to the main menu; otherwise the camera glides back onto bodypos.
            if (life > 0 && back_to_main_menu == false)
            {
                final_cam.X += temp_amount.X;
                final_cam.Y += temp_amount.Y;
                final_cam.Y += cam_distance_Y;
            }

            // Moves 15% of the remaining gap each frame, which smooths sudden jumps. Example:
            // old_cam (0,0) and final_cam (100,0) give (15,0); the next frame gives 15 + 12.75 =
            // 27.75, stored as 27.
            Vector2 adjusted_cam = Vector2.Lerp(old_cam, final_cam, 0.15f);
            // Truncating to whole pixels keeps tiles and sprites on integer positions. Because the
            // truncated value is what goes into old_cam, steps under one pixel are dropped when
            // moving toward larger positive values: old_cam 95 with final_cam 100 gives 95.75,
            // which stays 95.
            adjusted_cam.X = (int)adjusted_cam.X;
            adjusted_cam.Y = (int)adjusted_cam.Y;

            // Opens the batch in world space through the camera matrix. It is built from the
            // viewport size, the smoothed point and the map's pixel extent; tiles sit 100 pixels
            // apart, so the map spans max_x*100 by max_y*100. Deferred mode draws sprites in
            // submission order, so later draws overlap earlier ones.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null, null, cam.get_transformation(this.GraphicsDevice, view.Width, view.Height, adjusted_cam, new Vector2(0f, 0f), new Vector2(max_x * 100, max_y * 100)));
            // Saved only after the transform is built, so the next frame's lerp starts from the
            // point actually used for this frame.
            old_cam = adjusted_cam;

            // top_left is the camera point minus half of an 800x500 area. Since the batch is in
            // world space, the background and every HUD element below are placed relative to it,
            // so they move with the view.
            top_left = new Vector2(adjusted_cam.X - 400, adjusted_cam.Y - 250);

            // rails
            if (top_left.X < 0) { top_left.X = 0; }
            // The clamps keep the corner inside the map: X between 0 and max_x*100 - 800, Y
            // between 0 and max_y*100 - 490. With max_x 20, X cannot exceed 1200. The checks run
            // in order, so on a map narrower than 800 pixels the upper clamp wins and X ends
            // negative.
            if (top_left.X > max_x * 100 - 800) { top_left.X = max_x * 100 - 800; }
            if (top_left.Y < 0) { top_left.Y = 0; }
            if (top_left.Y > max_y * 100 - 490) { top_left.Y = max_y * 100 - 490; }

            // levelbackground from 0 to 5 picks one 800x480 backdrop, drawn at top_left so it
            // follows the view; any other value draws no backdrop here.
            if (levelbackground == 0) { spriteBatch.Draw(spacebackground, new Rectangle((int)top_left.X, (int)top_left.Y, 800, 480), Color.White); }
            if (levelbackground == 1) { spriteBatch.Draw(world1background, new Rectangle((int)top_left.X, (int)top_left.Y, 800, 480), Color.White); }
            if (levelbackground == 2) { spriteBatch.Draw(world2background, new Rectangle((int)top_left.X, (int)top_left.Y, 800, 480), Color.White); }
            if (levelbackground == 3) { spriteBatch.Draw(world3background, new Rectangle((int)top_left.X, (int)top_left.Y, 800, 480), Color.White); }
            if (levelbackground == 4) { spriteBatch.Draw(world4background, new Rectangle((int)top_left.X, (int)top_left.Y, 800, 480), Color.White); }
            if (levelbackground == 5) { spriteBatch.Draw(world5background, new Rectangle((int)top_left.X, (int)top_left.Y, 800, 480), Color.White); }

            // fire_timer counts 0 through fire_timer_max and then resets. It equals fire_timer_max
            // on exactly one frame of every fire_timer_max + 1, and that is the frame the backmap
            // 22/23 cells below swap.
            fire_timer++;
            if (fire_timer > fire_timer_max) { fire_timer = 0; }
            // terrain_glow runs 0 through 240 and wraps, so each of the 60, 120, 180 and 240
            // checks in the tile loop fires on one frame per 241-frame cycle.
            terrain_glow++;
            if (terrain_glow > 240) { terrain_glow = 0; }

            Vector2 chunk;

            // Converts the body position to tile coordinates: X 1234 gives (1234 - 34) / 100 = 12.
            // The loops then cover tiles chunk-7 through chunk+7, a 15x15 block around the player,
            // and skip any index outside the map.
            chunk.X = (int)(bodypos.X - (bodypos.X % 100)) / 100;
            chunk.Y = (int)(bodypos.Y - (bodypos.Y % 100)) / 100;

            for (int i = ((int)chunk.X - 7); i < ((int)chunk.X + 8); i++)
            {
                for (int j = ((int)chunk.Y - 7); j < ((int)chunk.Y + 8); j++)
                {
                    if (i > -1 && i < max_x && j > -1 && j < max_y)
                    {
                        // A positive map value is a foreground tile and is drawn instead of the
                        // backmap entry for that cell. Values are 1-based into
                        // terrains_rectangles, so value 1 uses entry 0, and the destination has
                        // the source rectangle's size, so nothing is scaled.
                        if (map[i, j] > 0)
                        {
                            spriteBatch.Draw(terrains, new Rectangle(i * 100, j * 100, terrains_rectangles[map[i, j] - 1].Width, terrains_rectangles[map[i, j] - 1].Height), terrains_rectangles[map[i, j] - 1], Color.White);
                            // Tile animation rewrites the map itself, only for cells inside the
                            // drawn block. Over one cycle 47 becomes 59 at tick 60, 61 at 120, 63
                            // at 180 and 47 again at 240; 48 goes to 60, 62, 64 and back to 48. A
                            // tile outside the block when its tick comes keeps its value until
                            // that tick in a later cycle.
                            if (terrain_glow == 60)
                            {
                                if (map[i, j] == 47 || map[i, j] == 48) { map[i, j] += 12; }
                            }
                            else if (terrain_glow == 120)
                            {
                                if (map[i, j] == 59 || map[i, j] == 60) { map[i, j] += 2; }
                            }
                            else if (terrain_glow == 180)
                            {
                                if (map[i, j] == 61 || map[i, j] == 62) { map[i, j] += 2; }
                            }
                            else if (terrain_glow == 240)
                            {
                                if (map[i, j] == 63 || map[i, j] == 64) { map[i, j] -= 16; }
                            }
                        }
                        else
                        {
                            // Cells with no foreground show the backmap layer. Values 22 and 23
                            // swap on the frame fire_timer reaches fire_timer_max, again only
                            // inside the drawn block. A cell that is zero in both layers draws
                            // nothing.
                            if (backmap[i, j] > 0)
                            {
                                // animate fire backround or other backgrounds
                                if (backmap[i, j] == 22 && fire_timer == fire_timer_max) { backmap[i, j] = 23; }
                                else if (backmap[i, j] == 23 && fire_timer == fire_timer_max) { backmap[i, j] = 22; }

                                // Uses the same 1-based lookup into terrains_rectangles as the
                                // foreground layer.
                                spriteBatch.Draw(terrains, new Rectangle(i * 100, j * 100, terrains_rectangles[backmap[i, j] - 1].Width, terrains_rectangles[backmap[i, j] - 1].Height), terrains_rectangles[backmap[i, j] - 1], Color.White);
                            }
                        }
                    }
                }
            }


            // The door is drawn after the tiles so it appears in front of them.
            spriteBatch.Draw(door, levelsdoor_spot, Color.White);

            // Level 0 gets fixed scenery at hard-coded world positions: labels, two kiosks, and
            // standing characters beside stations.
            if (current_level == 0)
            {
                // Shows the prestige percentages. With prestige 2 and player_prestige_scale 0.1 it
                // reads "Gear +20%". Adding enemy_prestige_scale 0.1 and enemy_prestige_bonus 0.05
                // gives enemies 2 × (0.1 + 0.05 × 2) × 100 = 40%, so a non-zero bonus makes the
                // enemy figure grow with the square of prestige.
                if (prestige > 0)
                {
                    spriteBatch.Draw(blue, new Rectangle(100, 525, 400, 150), Color.Gray);
                    Draw_Layered_Text("Prestige Mode (" + prestige.ToString() + ")", new Vector2(300, 550), BigMenuFont, Color.White, Color.Orange, Color.Black, 1f);
                    Draw_Layered_Text("Gear +" + (prestige * player_prestige_scale * 100).ToString() + "%", new Vector2(300, 600), BigMenuFont, Color.White, Color.Green, Color.Black, 1f);
                    Draw_Layered_Text("Enemies +" + (prestige * (enemy_prestige_scale + enemy_prestige_bonus * prestige) * 100).ToString() + "%", new Vector2(300, 650), BigMenuFont, Color.White, Color.Red, Color.Black, 1f);
                }

                Draw_Layered_Text("SOLO", new Vector2(750, 950), NormalFont, Color.White, Color.GreenYellow, Color.Black, 1f);
                Draw_Layered_Text("COOP", new Vector2(950, 950), NormalFont, Color.White, Color.GreenYellow, Color.Black, 1f);

                Draw_Layered_Text("Prep Area", new Vector2(850, 350), NormalFont, Color.White, Color.GreenYellow, Color.Black, 1f);
                Draw_Layered_Text("Launch Area", new Vector2(800, 550), NormalFont, Color.White, Color.GreenYellow, Color.Black, 1f);
                Draw_Layered_Text("Start Team", new Vector2(missionkiosk.X + 50, missionkiosk.Y), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
                // missionkiosk and joinkiosk are rectangles used both as the destination of the
                // computer sprite and to place each label 50 pixels right of its corner; the join
                // kiosk is tinted red.
                spriteBatch.Draw(computer, missionkiosk, Color.White);
                Draw_Layered_Text("Join Teams", new Vector2(joinkiosk.X + 50, joinkiosk.Y), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
                spriteBatch.Draw(computer, joinkiosk, Color.Red);
                Draw_Layered_Text("Salvage", new Vector2(1100, 250), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
                spriteBatch.Draw(decor, new Rectangle(1150, 301, 81, 99), new Rectangle(0, 0, 81, 99), Color.White);

                // Each standing character faces the player: when the player's X is left of the
                // character, FlipHorizontally goes into the same argument slot that carries
                // gun_reverse in the player's own DrawPerson call. The slot before it stays None.
                SpriteEffects temp = SpriteEffects.None;
                if (bodypos.X < 1100f) { temp = SpriteEffects.FlipHorizontally; }
                DrawPerson(new Vector2(1100, 370), Vector2.Zero, new Vector2(-2, -8), Vector2.Zero, 8, 0, 3, 9, SpriteEffects.None, temp, -0.5f, 0, Vector2.Zero, 0, -2, -5, HEAD_Y, 25, 1f);

                Draw_Layered_Text("Upgrade", new Vector2(1400, 250), NormalFont, Color.White, Color.Gold, Color.Black, 1f);

                spriteBatch.Draw(decor, new Rectangle(1300, 301, 81, 99), new Rectangle(98, 0, 81, 99), Color.White);
                temp = SpriteEffects.None;
                if (bodypos.X < 1400f) { temp = SpriteEffects.FlipHorizontally; }
                DrawPerson(new Vector2(1400, 370), Vector2.Zero, new Vector2(-2, -8), Vector2.Zero, 23, 0, 28, 26, SpriteEffects.None, temp, -0.5f, 0, Vector2.Zero, 0, -2, -5, HEAD_Y, 25, 1f);

                Draw_Layered_Text("Vault", new Vector2(1920, 450), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
                // The vault is a 9 by 3 grid of 25-pixel chests spaced 20 pixels apart, so they
                // overlap. j counts down from 3, so the row at y 525 is drawn first and the rows
                // at 545 and 565 cover it.
                for (int i = 0; i < 9; i++)
                {
                    for (int j = 3; j > 0; j--)
                    {
                        spriteBatch.Draw(chest, new Rectangle(1850 + i * 20, 585 - j * 20, 25, 25), Color.White * 0.85f);
                    }
                }
                temp = SpriteEffects.None;
                if (bodypos.X < 1920f) { temp = SpriteEffects.FlipHorizontally; }
                DrawPerson(new Vector2(1920, 570), Vector2.Zero, new Vector2(-2, -8), Vector2.Zero, 17, 0, 23, 20, SpriteEffects.None, temp, -0.5f, 0, Vector2.Zero, 0, -2, -5, HEAD_Y, 25, 1f);

                // Each quest giver's caption comes from its quest slot: 0 shows "Reward
                // Available", 1 "Come Back Tomorrow", and any other value "Check Quest". The
                // givers stand at 2150, 2450 and 2750, matching the 2150 + i × 300 positions used
                // by the proximity check near the end.
                string temp_question = "Check Quest";
                if (quest[0] == 0) { temp_question = "Reward Available"; }
                if (quest[0] == 1) { temp_question = "Come Back Tomorrow"; }
                Draw_Layered_Text(temp_question, new Vector2(2150, 450), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
                temp = SpriteEffects.None;
                if (bodypos.X < 2150f) { temp = SpriteEffects.FlipHorizontally; }
                DrawPerson(new Vector2(2150, 570), Vector2.Zero, new Vector2(-2, -8), Vector2.Zero, 1, 0, 1, 31, SpriteEffects.None, temp, -0.5f, 0, Vector2.Zero, 0, -2, -5, HEAD_Y, 25, 1f);

                temp_question = "Check Quest";
                if (quest[1] == 0) { temp_question = "Reward Available"; }
                if (quest[1] == 1) { temp_question = "Come Back Tomorrow"; }
                Draw_Layered_Text(temp_question, new Vector2(2450, 450), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
                temp = SpriteEffects.None;
                if (bodypos.X < 2450f) { temp = SpriteEffects.FlipHorizontally; }
                DrawPerson(new Vector2(2450, 570), Vector2.Zero, new Vector2(-2, -8), Vector2.Zero, 7, 0, 8, 8, SpriteEffects.None, temp, -0.5f, 0, Vector2.Zero, 0, -2, -5, HEAD_Y, 25, 1f);

                temp_question = "Check Quest";
                if (quest[2] == 0) { temp_question = "Reward Available"; }
                if (quest[2] == 1) { temp_question = "Come Back Tomorrow"; }
                Draw_Layered_Text(temp_question, new Vector2(2750, 450), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
                temp = SpriteEffects.None;
                if (bodypos.X < 2750f) { temp = SpriteEffects.FlipHorizontally; }
                DrawPerson(new Vector2(2750, 570), Vector2.Zero, new Vector2(-2, -8), Vector2.Zero, 19, 0, 17, 21, SpriteEffects.None, temp, -0.5f, 0, Vector2.Zero, 0, -2, -5, HEAD_Y, 25, 1f);
            }

            // While flag_bar is set, a marker is drawn at flagpos with its label 20 pixels above.
            // The matching progress bar is drawn later with the HUD.
            if (flag_bar)
            {
                Draw_Layered_Text("Defend", new Vector2(flagpos.X, flagpos.Y - 20), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
                spriteBatch.Draw(decor, new Rectangle((int)flagpos.X - 40, (int)flagpos.Y, 81, 99), new Rectangle(191, 0, 81, 99), Color.White);
            }

            // Pickups are 40x40 sprites centred on pos and faded by die_timer, where 100 is fully
            // opaque and 50 half. The kind is matched by exact string, so a which value other than
            // "Chest", "Heart", "Dust" or "Gem" is not drawn.
            for (int i3 = 0; i3 < pickups.Count(); i3++)
            {
                if (pickups[i3].active)
                {
                    if (pickups[i3].which == "Chest")
                    {
                        spriteBatch.Draw(chest, new Rectangle((int)pickups[i3].pos.X - 20, (int)pickups[i3].pos.Y - 20, 40, 40), Color.White * (pickups[i3].die_timer * 0.01f));
                    }
                    if (pickups[i3].which == "Heart")
                    {
                        spriteBatch.Draw(heart_pickup, new Rectangle((int)pickups[i3].pos.X - 20, (int)pickups[i3].pos.Y - 20, 40, 40), Color.White * (pickups[i3].die_timer * 0.01f));
                    }
                    if (pickups[i3].which == "Dust")
                    {
                        spriteBatch.Draw(dustimg, new Rectangle((int)pickups[i3].pos.X - 20, (int)pickups[i3].pos.Y - 20, 40, 40), Color.White * (pickups[i3].die_timer * 0.01f));
                    }
                    if (pickups[i3].which == "Gem")
                    {
                        spriteBatch.Draw(gemimg, new Rectangle((int)pickups[i3].pos.X - 20, (int)pickups[i3].pos.Y - 20, 40, 40), Color.White * (pickups[i3].die_timer * 0.01f));
                    }
                }
            }

            // Bullets are drawn rotated about their centre. Type 5 is always at one-third opacity.
            // Other types use timer × 0.03 while timer is 20 or less (10 gives 0.3, 20 gives 0.6)
            // and full opacity above 20. The type indexes bullets_rectangles directly, so it has
            // to stay within that array.
            for (int i0 = 0; i0 < bullet.Count(); i0++)
            {
                if (bullet[i0].active)
                {
                    if (bullet[i0].type != 5)
                    {
                        if (bullet[i0].timer > 20)
                        {
                            spriteBatch.Draw(bullets, new Rectangle((int)bullet[i0].pos.X, (int)bullet[i0].pos.Y, bullets_rectangles[bullet[i0].type].Width, bullets_rectangles[bullet[i0].type].Height), bullets_rectangles[bullet[i0].type], Color.White, bullet[i0].rot, new Vector2(bullets_rectangles[bullet[i0].type].Width / 2, bullets_rectangles[bullet[i0].type].Height / 2), bullet[i0].reverse, 1f);
                        }
                        else
                        {
                            spriteBatch.Draw(bullets, new Rectangle((int)bullet[i0].pos.X, (int)bullet[i0].pos.Y, bullets_rectangles[bullet[i0].type].Width, bullets_rectangles[bullet[i0].type].Height), bullets_rectangles[bullet[i0].type], Color.White * (bullet[i0].timer * 3 * 0.01f), bullet[i0].rot, new Vector2(bullets_rectangles[bullet[i0].type].Width / 2, bullets_rectangles[bullet[i0].type].Height / 2), bullet[i0].reverse, 1f);
                        }
                    }
                    else
                    {
                        spriteBatch.Draw(bullets, new Rectangle((int)bullet[i0].pos.X, (int)bullet[i0].pos.Y, bullets_rectangles[bullet[i0].type].Width, bullets_rectangles[bullet[i0].type].Height), bullets_rectangles[bullet[i0].type], Color.White * 0.33f, bullet[i0].rot, new Vector2(bullets_rectangles[bullet[i0].type].Width / 2, bullets_rectangles[bullet[i0].type].Height / 2), bullet[i0].reverse, 1f);
                    }
                }
            }

            // Blood uses fading as percent opacity and myrectangle as the index into
            // bloods_rectangles. The source rectangle is rebuilt field by field but equals that
            // entry.
            for (int i1 = 0; i1 < blood.Count(); i1++)
            {
                if (blood[i1].active)
                {
                    spriteBatch.Draw(bloods, new Rectangle((int)blood[i1].pos.X, (int)blood[i1].pos.Y, bloods_rectangles[blood[i1].myrectangle].Width, bloods_rectangles[blood[i1].myrectangle].Height), new Rectangle(bloods_rectangles[blood[i1].myrectangle].X, bloods_rectangles[blood[i1].myrectangle].Y, bloods_rectangles[blood[i1].myrectangle].Width, bloods_rectangles[blood[i1].myrectangle].Height), Color.White * (blood[i1].fading * 0.01f), blood[i1].rot, new Vector2(bloods_rectangles[blood[i1].myrectangle].Width / 2, bloods_rectangles[blood[i1].myrectangle].Height / 2), blood[i1].reverse, 1f);
                }
            }


            // Enemies are tinted by their own color, scaled by flashing / 100, and rotated about
            // their centre.
            for (int i2 = 0; i2 < enemy.Count(); i2++)
            {
                if (enemy[i2].active)
                {
                    // On a client each enemy is drawn at a point lerped from old_pos toward pos by
                    // lerp_amount. That point is written to old_pos so the next frame continues
                    // from it, while pos is replaced only for the draw and restored afterwards.
                    // Example: old_pos (0,0), pos (100,0), lerp_amount 0.25 draws at (25,0) and
                    // stores it.
                    if (!ishost)
                    {
                        Vector2 temp_pos = enemy[i2].pos;
                        Vector2 temp_pos2 = Vector2.Lerp(enemy[i2].old_pos, enemy[i2].pos, lerp_amount);

                        enemy[i2].old_pos = temp_pos2;
                        enemy[i2].pos = temp_pos2;

                        // The client cull accepts anything up to 400 pixels beyond the 800x500
                        // view horizontally and 250 vertically, a wider window than the host
                        // check. The sprite's width or height is added as further margin.
                        if (enemy[i2].pos.X - enemies_rectangles[enemy[i2].myrectangle].Width < top_left.X + 800 + 400 && enemy[i2].pos.X + enemies_rectangles[enemy[i2].myrectangle].Width > top_left.X - 400 && enemy[i2].pos.Y - enemies_rectangles[enemy[i2].myrectangle].Height < top_left.Y + 500 + 250 && enemy[i2].pos.Y + enemies_rectangles[enemy[i2].myrectangle].Height > top_left.Y - 250)
                        {
                            spriteBatch.Draw(enemies, new Rectangle((int)enemy[i2].pos.X, (int)enemy[i2].pos.Y, enemies_rectangles[enemy[i2].myrectangle].Width, enemies_rectangles[enemy[i2].myrectangle].Height), enemies_rectangles[enemy[i2].myrectangle], enemy[i2].color * (enemy[i2].flashing * 0.01f), enemy[i2].rot, new Vector2(enemies_rectangles[enemy[i2].myrectangle].Width / 2, enemies_rectangles[enemy[i2].myrectangle].Height / 2), enemy[i2].reverse, 1f);
                        }

                        enemy[i2].pos = temp_pos;
                    }
                    else
                    {
                        // The host draws only enemies whose position, widened by their sprite
                        // size, overlaps the 800x500 area starting at top_left.
                        if (enemy[i2].pos.X - enemies_rectangles[enemy[i2].myrectangle].Width < top_left.X + 800 && enemy[i2].pos.X + enemies_rectangles[enemy[i2].myrectangle].Width > top_left.X && enemy[i2].pos.Y - enemies_rectangles[enemy[i2].myrectangle].Height < top_left.Y + 500 && enemy[i2].pos.Y + enemies_rectangles[enemy[i2].myrectangle].Height > top_left.Y)
                        {
                            spriteBatch.Draw(enemies, new Rectangle((int)enemy[i2].pos.X, (int)enemy[i2].pos.Y, enemies_rectangles[enemy[i2].myrectangle].Width, enemies_rectangles[enemy[i2].myrectangle].Height), enemies_rectangles[enemy[i2].myrectangle], enemy[i2].color * (enemy[i2].flashing * 0.01f), enemy[i2].rot, new Vector2(enemies_rectangles[enemy[i2].myrectangle].Width / 2, enemies_rectangles[enemy[i2].myrectangle].Height / 2), enemy[i2].reverse, 1f);
                        }
                    }
                }
            }

            // Other players are drawn only when myGamer is set and the profile at myIndex is
            // signed in to Live, online sessions are allowed, and the game is not a trial.
            if (myGamer != null && Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions == true && istrial == false)
            {
                for (int i4 = 0; i4 < otherPlayers.Count(); i4++)
                {
                    if (otherPlayers[i4] != null)
                    {
                        if (otherPlayers[i4].active)
                        {
                            if (otherPlayers[i4].life > 0)
                            {
                                // myblink rises by 0.1 per frame up to 1, and got_hit counts down
                                // by one. While got_hit is still positive, any myblink above 0.5
                                // drops back to 0.1. So from 0.1 it reaches 0.6 in five frames and
                                // resets again.
                                if (otherPlayers[i4].myblink < 1f) { otherPlayers[i4].myblink += 0.1f; }
                                if (otherPlayers[i4].myblink > 1f) { otherPlayers[i4].myblink = 1f; }
                                if (otherPlayers[i4].got_hit > 0) { otherPlayers[i4].got_hit--; }

                                if (otherPlayers[i4].got_hit > 0 && otherPlayers[i4].myblink > 0.5f) { otherPlayers[i4].myblink = 0.1f; }

                                // temp_pos keeps the real bodypos, which is restored at the end of
                                // this block; the lerped point becomes old_position and is what
                                // gets drawn. The movement tests below compare the drawn point
                                // with temp_pos, so a remote player counts as moving while the
                                // drawn point is more than one pixel from the target.
                                Vector2 temp_pos = otherPlayers[i4].bodypos;
                                Vector2 temp_pos2 = Vector2.Lerp(otherPlayers[i4].old_position, otherPlayers[i4].bodypos, lerp_amount);

                                otherPlayers[i4].old_position = temp_pos2;
                                otherPlayers[i4].bodypos = temp_pos2;

                                // A remote player outside the 800x500 view gets their head drawn
                                // at half opacity and 0.75 scale as an edge marker. The left and
                                // right cases are tested first, so a player off a corner is placed
                                // on a side edge; above-left lands at (top_left.X + 100,
                                // top_left.Y + 50). Side markers stay 50 to 350 pixels down, top
                                // and bottom ones 100 to 700 across.
                                if (otherPlayers[i4].bodypos.X < top_left.X || otherPlayers[i4].bodypos.X > top_left.X + 800 || otherPlayers[i4].bodypos.Y < top_left.Y || otherPlayers[i4].bodypos.Y > top_left.Y + 500)
                                {
                                    Rectangle draw_head = heads_rectangles[otherPlayers[i4].myhead];
                                    Vector2 approx_location = new Vector2(-1000, -1000);
                                    if (otherPlayers[i4].bodypos.X < top_left.X)
                                    {
                                        if (otherPlayers[i4].bodypos.Y < top_left.Y + 50) { approx_location.Y = top_left.Y + 50; }
                                        else if (otherPlayers[i4].bodypos.Y > top_left.Y + 350) { approx_location.Y = top_left.Y + 350; }
                                        else { approx_location.Y = otherPlayers[i4].bodypos.Y; }
                                        approx_location.X = top_left.X + 100;
                                    }
                                    else if (otherPlayers[i4].bodypos.X > top_left.X + 800)
                                    {
                                        if (otherPlayers[i4].bodypos.Y < top_left.Y + 50) { approx_location.Y = top_left.Y + 50; }
                                        else if (otherPlayers[i4].bodypos.Y > top_left.Y + 350) { approx_location.Y = top_left.Y + 350; }
                                        else { approx_location.Y = otherPlayers[i4].bodypos.Y; }
                                        approx_location.X = top_left.X + 700;
                                    }
                                    else if (otherPlayers[i4].bodypos.Y < top_left.Y)
                                    {
                                        if (otherPlayers[i4].bodypos.X < top_left.X + 100) { approx_location.X = top_left.X + 100; }
                                        else if (otherPlayers[i4].bodypos.X > top_left.X + 700) { approx_location.X = top_left.X + 700; }
                                        else { approx_location.X = otherPlayers[i4].bodypos.X; }
                                        approx_location.Y = top_left.Y + 100;
                                    }
                                    else if (otherPlayers[i4].bodypos.Y > top_left.Y + 500)
                                    {
                                        if (otherPlayers[i4].bodypos.X < top_left.X + 100) { approx_location.X = top_left.X + 100; }
                                        else if (otherPlayers[i4].bodypos.X > top_left.X + 700) { approx_location.X = top_left.X + 700; }
                                        else { approx_location.X = otherPlayers[i4].bodypos.X; }
                                        // A player below the view gets a marker 380 pixels down,
                                        // while a player above gets one 100 pixels down.
                                        approx_location.Y = top_left.Y + 380;
                                    }
                                    spriteBatch.Draw(heads, approx_location, draw_head, Color.White * 0.5f, 0, new Vector2(draw_head.Width / 2, draw_head.Height / 2), 0.75f, SpriteEffects.None, 1f);
                                }
                                // The gamertag goes 100 pixels above the drawn body point, even
                                // when the body itself is off screen.
                                Draw_Layered_Text(otherPlayers[i4].theGamer.Gamertag.ToString(), new Vector2(otherPlayers[i4].bodypos.X, otherPlayers[i4].bodypos.Y - 100), NormalFont, Color.White, Color.YellowGreen, Color.Black, 0.75f);

                                // muzzle_time counts down by one per frame. The gun's X offset
                                // becomes -muzzle_time when gun_reverse is None and +muzzle_time
                                // when flipped, so 4 gives -4 or 4. When the player is standing
                                // still, the branch further down overwrites this with +muzzle_time
                                // whatever the facing.
                                if (otherPlayers[i4].muzzle_time > 0) { otherPlayers[i4].muzzle_time--; }
                                if (otherPlayers[i4].gun_reverse == SpriteEffects.None)
                                {
                                    otherPlayers[i4].gunpos.X = -otherPlayers[i4].muzzle_time;
                                }
                                else
                                {
                                    otherPlayers[i4].gunpos.X = otherPlayers[i4].muzzle_time;
                                }


                                // Horizontal movement of more than one pixel advances the run
                                // counter, which wraps from 45 back to 5. If vertical movement
                                // stays under one pixel, the leg frame is running / 5 rounded
                                // down: running 23 gives (23 - 3) / 5 = 4, and running 44 gives 8.
                                if (otherPlayers[i4].bodypos.X > temp_pos.X + 1f || otherPlayers[i4].bodypos.X < temp_pos.X - 1f)
                                {
                                    otherPlayers[i4].running++;
                                    if (otherPlayers[i4].running > 44) { otherPlayers[i4].running = 5; }

                                    if (otherPlayers[i4].bodypos.Y > temp_pos.Y - 1f && otherPlayers[i4].bodypos.Y < temp_pos.Y + 1f)
                                    {
                                        otherPlayers[i4].mylegs = (otherPlayers[i4].running - (otherPlayers[i4].running % 5)) / 5;
                                    }

                                    // Gun and head bob with the run counter. Below 20 the offsets
                                    // grow with running / 5; from 20 on they shrink as 12 -
                                    // running / 5 for the gun and 6 - running / 5 / 2 for the
                                    // head. Running 10 gives gun Y 2 and head (1, 1); running 30
                                    // gives gun Y 6 and head Y 3. The head's X offset changes sign
                                    // when gun_reverse is set.
                                    if (otherPlayers[i4].gun_reverse == SpriteEffects.None)
                                    {
                                        if (otherPlayers[i4].running < 20) { otherPlayers[i4].gunpos.Y = otherPlayers[i4].running / 5; otherPlayers[i4].headpos.Y = otherPlayers[i4].running / 5 / 2; otherPlayers[i4].headpos.X = otherPlayers[i4].running / 5 / 2; }
                                        else { otherPlayers[i4].gunpos.Y = 12 - otherPlayers[i4].running / 5; otherPlayers[i4].headpos.Y = 6 - otherPlayers[i4].running / 5 / 2; otherPlayers[i4].headpos.X = 6 - otherPlayers[i4].running / 5 / 2; }
                                    }
                                    else
                                    {
                                        if (otherPlayers[i4].running < 20) { otherPlayers[i4].gunpos.Y = otherPlayers[i4].running / 5; otherPlayers[i4].headpos.Y = otherPlayers[i4].running / 5 / 2; otherPlayers[i4].headpos.X = -(otherPlayers[i4].running / 5) / 2; }
                                        else { otherPlayers[i4].gunpos.Y = 12 - otherPlayers[i4].running / 5; otherPlayers[i4].headpos.Y = 6 - otherPlayers[i4].running / 5 / 2; otherPlayers[i4].headpos.X = -6 + otherPlayers[i4].running / 5 / 2; }
                                    }
                                }
                                else
                                {
                                    // Standing still clears the head offset and sets the gun
                                    // offset to +muzzle_time. The legs go to frame 0 only if there
                                    // is also no vertical movement.
                                    otherPlayers[i4].gunpos = new Vector2(otherPlayers[i4].muzzle_time, 0f);
                                    otherPlayers[i4].headpos = new Vector2(0f, 0f);
                                    if (otherPlayers[i4].bodypos.Y > temp_pos.Y - 1f && otherPlayers[i4].bodypos.Y < temp_pos.Y + 1f)
                                    {
                                        otherPlayers[i4].mylegs = 0;
                                    }
                                }
                                // Vertical movement overrides the leg frame: moving up by a pixel
                                // or more (Y decreasing) picks 9, moving down picks 10. Sound 7
                                // plays near the player only on the first downward frame, because
                                // mylegs is already 10 on the frames after.
                                if (otherPlayers[i4].bodypos.Y <= temp_pos.Y - 1f) { otherPlayers[i4].mylegs = 9; }
                                if (otherPlayers[i4].bodypos.Y >= temp_pos.Y + 1f)
                                {
                                    if (otherPlayers[i4].mylegs != 10) { play_sound_nearby(7, otherPlayers[i4].bodypos); }
                                    otherPlayers[i4].mylegs = 10;
                                }

                                // Remote players are drawn with the interpolated pose and a fixed
                                // 1f as the last argument; the local player's call passes myblink
                                // in that slot.
                                DrawPerson(otherPlayers[i4].bodypos, otherPlayers[i4].headpos, new Vector2(-2, -8), otherPlayers[i4].gunpos, otherPlayers[i4].mybody, otherPlayers[i4].mylegs, otherPlayers[i4].mygun, otherPlayers[i4].myhead, otherPlayers[i4].reverse, otherPlayers[i4].gun_reverse, otherPlayers[i4].gunrot, otherPlayers[i4].headrot, new Vector2(0, 0), 0, -2, -5, HEAD_Y, 25, 1f);

                                // In the overlays, the shield piece (debris_rectangles[61]) sits
                                // 80 pixels ahead in the gun's direction and is flipped with
                                // gun_reverse. The other three overlays are centred on the body
                                // and flipped with reverse.
                                if (otherPlayers[i4].shield > 0)
                                {
                                    if (otherPlayers[i4].gun_reverse == SpriteEffects.None)
                                    {
                                        spriteBatch.Draw(debris_texture, new Rectangle((int)otherPlayers[i4].bodypos.X + 80, (int)otherPlayers[i4].bodypos.Y, debris_rectangles[61].Width, debris_rectangles[61].Height), debris_rectangles[61], Color.White, 0f, new Vector2(debris_rectangles[61].Width / 2, debris_rectangles[61].Height / 2), otherPlayers[i4].gun_reverse, 1f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(debris_texture, new Rectangle((int)otherPlayers[i4].bodypos.X - 80, (int)otherPlayers[i4].bodypos.Y, debris_rectangles[61].Width, debris_rectangles[61].Height), debris_rectangles[61], Color.White, 0f, new Vector2(debris_rectangles[61].Width / 2, debris_rectangles[61].Height / 2), otherPlayers[i4].gun_reverse, 1f);
                                    }
                                }
                                if (otherPlayers[i4].fire_shield > 0)
                                {
                                    spriteBatch.Draw(debris_texture, new Rectangle((int)otherPlayers[i4].bodypos.X, (int)otherPlayers[i4].bodypos.Y, debris_rectangles[23].Width, debris_rectangles[23].Height), debris_rectangles[23], Color.White, 0f, new Vector2(debris_rectangles[23].Width / 2, debris_rectangles[23].Height / 2), otherPlayers[i4].reverse, 1f);
                                }
                                if (otherPlayers[i4].earth_barrier > 0)
                                {
                                    spriteBatch.Draw(debris_texture, new Rectangle((int)otherPlayers[i4].bodypos.X, (int)otherPlayers[i4].bodypos.Y, debris_rectangles[24].Width, debris_rectangles[24].Height), debris_rectangles[24], Color.White, 0f, new Vector2(debris_rectangles[24].Width / 2, debris_rectangles[24].Height / 2), otherPlayers[i4].reverse, 1f);
                                }
                                if (otherPlayers[i4].stealarmor > 0)
                                {
                                    spriteBatch.Draw(debris_texture, new Rectangle((int)otherPlayers[i4].bodypos.X, (int)otherPlayers[i4].bodypos.Y, debris_rectangles[62].Width, debris_rectangles[62].Height), debris_rectangles[62], Color.White, 0f, new Vector2(debris_rectangles[62].Width / 2, debris_rectangles[62].Height / 2), otherPlayers[i4].reverse, 1f);
                                }

                                // Restores the target position so the next frame's lerp and any
                                // other code reading bodypos see the real value, not the drawn
                                // one.
                                otherPlayers[i4].bodypos = temp_pos;
                            }
                        }
                    }
                }
            }

            // While alive, the local player is drawn as one figure with myblink as the last
            // argument, followed by the same overlays used for remote players.
            if (life > 0)
            {
                DrawPerson(bodypos, headpos, legpos, gunpos, mybody, mylegs, mygun, myhead, reverse, gun_reverse, gunrot, headrot, head_tilt, 0, -2, -5, HEAD_Y, 25, myblink);

                if (fire_shield > 0)
                {
                    spriteBatch.Draw(debris_texture, new Rectangle((int)bodypos.X, (int)bodypos.Y, debris_rectangles[23].Width, debris_rectangles[23].Height), debris_rectangles[23], Color.White, 0f, new Vector2(debris_rectangles[23].Width / 2, debris_rectangles[23].Height / 2), reverse, 1f);
                }
                if (earth_barrier > 0)
                {
                    spriteBatch.Draw(debris_texture, new Rectangle((int)bodypos.X, (int)bodypos.Y, debris_rectangles[24].Width, debris_rectangles[24].Height), debris_rectangles[24], Color.White, 0f, new Vector2(debris_rectangles[24].Width / 2, debris_rectangles[24].Height / 2), reverse, 1f);
                }
                if (stealarmor > 0)
                {
                    spriteBatch.Draw(debris_texture, new Rectangle((int)bodypos.X, (int)bodypos.Y, debris_rectangles[62].Width, debris_rectangles[62].Height), debris_rectangles[62], Color.White, 0f, new Vector2(debris_rectangles[62].Width / 2, debris_rectangles[62].Height / 2), reverse, 1f);
                }
                if (shield > 0)
                {
                    if (gun_reverse == SpriteEffects.None)
                    {
                        spriteBatch.Draw(debris_texture, new Rectangle((int)bodypos.X + 80, (int)bodypos.Y, debris_rectangles[61].Width, debris_rectangles[61].Height), debris_rectangles[61], Color.White, 0f, new Vector2(debris_rectangles[61].Width / 2, debris_rectangles[61].Height / 2), gun_reverse, 1f);
                    }
                    else
                    {
                        spriteBatch.Draw(debris_texture, new Rectangle((int)bodypos.X - 80, (int)bodypos.Y, debris_rectangles[61].Width, debris_rectangles[61].Height), debris_rectangles[61], Color.White, 0f, new Vector2(debris_rectangles[61].Width / 2, debris_rectangles[61].Height / 2), gun_reverse, 1f);
                    }
                }
            }
            else
            {
                // After death the four parts are drawn separately at their own positions and rot_
                // angles with no flipping, each only if its draw_ flag is set. Legs come first and
                // the gun last, so the gun lies on top, and myblink scales every part's colour.
                if (draw_[0]) { spriteBatch.Draw(legs, new Rectangle((int)legpos.X, (int)legpos.Y, legs_rectangles[mylegs].Width, legs_rectangles[mylegs].Height), legs_rectangles[mylegs], Color.White * myblink, rot_[0], new Vector2(legs_rectangles[mylegs].Width / 2, legs_rectangles[mylegs].Height / 2), SpriteEffects.None, 1f); }
                if (draw_[1]) { spriteBatch.Draw(bodies, new Rectangle((int)bodypos.X, (int)bodypos.Y, bodies_rectangles[mybody].Width, bodies_rectangles[mybody].Height), bodies_rectangles[mybody], Color.White * myblink, rot_[1], new Vector2(bodies_rectangles[mybody].Width / 2, bodies_rectangles[mybody].Height / 2), SpriteEffects.None, 1f); }
                if (draw_[2]) { spriteBatch.Draw(heads, new Rectangle((int)headpos.X, (int)headpos.Y, heads_rectangles[myhead].Width, heads_rectangles[myhead].Height), heads_rectangles[myhead], Color.White * myblink, rot_[2], new Vector2(heads_rectangles[myhead].Width / 2, heads_rectangles[myhead].Height / 2), SpriteEffects.None, 1f); }
                if (draw_[3]) { spriteBatch.Draw(guns, new Rectangle((int)gunpos.X, (int)gunpos.Y, guns_rectangles[mygun].Width, guns_rectangles[mygun].Height), guns_rectangles[mygun], Color.White * myblink, rot_[3], new Vector2(guns_rectangles[mygun].Width / 2, guns_rectangles[mygun].Height / 2), SpriteEffects.None, 1f); }
            }

            // Debris is drawn after the characters so it overlaps them, with fading as percent
            // opacity.
            for (int i5 = 0; i5 < debris.Count(); i5++)
            {
                if (debris[i5].active)
                {
                    spriteBatch.Draw(debris_texture, new Rectangle((int)debris[i5].pos.X, (int)debris[i5].pos.Y, debris_rectangles[debris[i5].myrectangle].Width, debris_rectangles[debris[i5].myrectangle].Height), debris_rectangles[debris[i5].myrectangle], Color.White * (debris[i5].fading * 0.01f), debris[i5].rot, new Vector2(debris_rectangles[debris[i5].myrectangle].Width / 2, debris_rectangles[debris[i5].myrectangle].Height / 2), debris[i5].reverse, 1f);
                }
            }

            for (int i6 = 0; i6 < popups.Count(); i6++)
            {
                if (popups[i6].lifespan > 0)
                {
                    // Only popups with positive lifespan are drawn, and lifespan × 0.01 goes into
                    // the final argument of Draw_Layered_Text, where other calls here pass 1f or
                    // 0.75f.
                    Draw_Layered_Text(popups[i6].text, popups[i6].pos, NormalFont, Color.Silver, popups[i6].color, Color.Black, popups[i6].lifespan * 0.01f);
                }
            }

            // While item_warning is set, a button icon pulses by the HUD, with iwarn running 0
            // through 40. The square grows from 20 pixels to 60 at iwarn 20, then shrinks back
            // using 40 - iwarn. The corner shifts by the same amount, keeping the centre fixed:
            // iwarn 10 gives a 40-pixel square at top_left.X + 65.
            if (item_warning)
            {
                iwarn++;
                if (iwarn > 40) { iwarn = 0; }

                if (iwarn < 20)
                {
                    spriteBatch.Draw(buttonimg, new Rectangle((int)(top_left.X + 75 - iwarn), (int)(top_left.Y + 20 + displayguiY - iwarn), 20 + iwarn * 2, 20 + iwarn * 2), new Rectangle(381, 0, 93, 93), Color.White);
                }
                else
                {
                    spriteBatch.Draw(buttonimg, new Rectangle((int)(top_left.X + 75 - (40 - iwarn)), (int)(top_left.Y + 20 + displayguiY - (40 - iwarn)), 20 + (40 - iwarn) * 2, 20 + (40 - iwarn) * 2), new Rectangle(381, 0, 93, 93), Color.White);
                }
            }

            // The life bar is 200 pixels wide at top_left + (126, displayguiY): a dark plate with
            // a thicker and a thinner green strip over it. The strip width is life × 200 /
            // lifemax, so life 37 of 50 gives 7400 / 50 = 148 pixels.
            spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 126), (int)(top_left.Y + displayguiY), 200, 20), Color.Black * 0.75f);
            spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 126), (int)(top_left.Y + displayguiY), (life * 200) / lifemax, 20), Color.Green * 0.75f);
            spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 126), (int)(top_left.Y + 5 + displayguiY), (life * 200) / lifemax, 10), Color.Green * 0.95f);
            Draw_Layered_Text("Life", new Vector2(top_left.X + 226, top_left.Y + 10 + displayguiY), NormalFont, Color.White, Color.Orange, Color.Black, 1f);

            spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 126), (int)(top_left.Y + 21 + displayguiY), 200, 20), Color.Black * 0.75f);
            // While exhausted is zero the power bar shows power × 200 / powermax. Otherwise it
            // shows (100 - exhausted) × 2, red while exhausted % 10 is below 5 and orange
            // otherwise. Example: exhausted 33 draws a 134-pixel red bar.
            if (exhausted == 0f)
            {
                spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 126), (int)(top_left.Y + 21 + displayguiY), (power * 200) / powermax, 20), Color.White * 0.75f);
                spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 126), (int)(top_left.Y + 26 + displayguiY), (power * 200) / powermax, 10), Color.White * 0.95f);
            }
            else
            {
                if (exhausted % 10 < 5)
                {
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 126), (int)(top_left.Y + 21 + displayguiY), (int)(100 - exhausted) * 2, 20), Color.Red * 0.75f);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 126), (int)(top_left.Y + 26 + displayguiY), (int)(100 - exhausted) * 2, 10), Color.Red * 0.95f);
                }
                else
                {
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 126), (int)(top_left.Y + 21 + displayguiY), (int)(100 - exhausted) * 2, 20), Color.Orange * 0.75f);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 126), (int)(top_left.Y + 26 + displayguiY), (int)(100 - exhausted) * 2, 10), Color.Orange * 0.95f);
                }
            }
            Draw_Layered_Text("Power", new Vector2(top_left.X + 226, top_left.Y + 31 + displayguiY), NormalFont, Color.White, Color.Orange, Color.Black, 1f);

            // Boss, patrol and defend bars share the 100-pixel slot at top_left.X + 345, so if
            // more than one flag is set they are drawn over one another in that order. The host
            // fills boss_life / boss_lifemax × 100 pixels. A client uses boss_life directly as the
            // width, so its bar is full when boss_life reaches 100.
            if (boss_bar && boss_life > 0 && boss_lifemax > 0)
            {
                if (ishost)
                {
                    spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), 100, 20), Color.Black);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), (int)((boss_life / boss_lifemax) * 100), 20), Color.Red * 0.55f);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + 5 + displayguiY), (int)((boss_life / boss_lifemax) * 100), 10), Color.Red * 0.95f);
                    spriteBatch.DrawString(BigMenuFont, "BOSS", new Vector2(top_left.X + 345, top_left.Y - 10 + displayguiY), Color.Orange);
                }
                else
                {
                    spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), 100, 20), Color.Black);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), (int)boss_life, 20), Color.Red * 0.55f);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + 5 + displayguiY), (int)boss_life, 10), Color.Red * 0.95f);
                    spriteBatch.DrawString(BigMenuFont, "BOSS", new Vector2(top_left.X + 345, top_left.Y - 10 + displayguiY), Color.Orange);
                }
            }

            // For the patrol bar, the host fills patrol_killed / patrol_max of it (3 of 12 gives
            // 25 pixels); a client uses patrol_killed itself as the width.
            if (patrol_bar)
            {
                if (ishost)
                {
                    spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), 100, 20), Color.Black);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), (int)((patrol_killed / (float)patrol_max) * 100), 20), Color.Green * 0.55f);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + 5 + displayguiY), (int)((patrol_killed / (float)patrol_max) * 100), 10), Color.Green * 0.95f);
                    spriteBatch.DrawString(BigMenuFont, "PATROL", new Vector2(top_left.X + 345, top_left.Y - 10 + displayguiY), Color.Orange);
                }
                else
                {
                    spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), 100, 20), Color.Black);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), patrol_killed, 20), Color.Green * 0.55f);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + 5 + displayguiY), patrol_killed, 10), Color.Green * 0.95f);
                    spriteBatch.DrawString(BigMenuFont, "PATROL", new Vector2(top_left.X + 345, top_left.Y - 10 + displayguiY), Color.Orange);
                }
            }
            // For the defend bar, the host fills the share of the timer still remaining,
            // (flag_timer_max - flag_timer) / flag_timer_max; flag_timer 300 of 1200 gives 75
            // pixels. A client draws 100 - flag_timer pixels.
            if (flag_bar)
            {
                if (ishost)
                {
                    spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), 100, 20), Color.Black);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), (int)(((flag_timer_max - flag_timer) / (float)(flag_timer_max)) * 100), 20), Color.Purple * 0.55f);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + 5 + displayguiY), (int)(((flag_timer_max - flag_timer) / (float)(flag_timer_max)) * 100), 10), Color.Purple * 0.95f);
                    spriteBatch.DrawString(BigMenuFont, "DEFEND", new Vector2(top_left.X + 345, top_left.Y - 10 + displayguiY), Color.Orange);
                }
                else
                {
                    spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), 100, 20), Color.Black);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + displayguiY), 100 - flag_timer, 20), Color.Purple * 0.55f);
                    spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 345), (int)(top_left.Y + 5 + displayguiY), 100 - flag_timer, 10), Color.Purple * 0.95f);
                    spriteBatch.DrawString(BigMenuFont, "DEFEND", new Vector2(top_left.X + 345, top_left.Y - 10 + displayguiY), Color.Orange);
                }
            }

            // When a level is won, each quest slot whose value matches the current level is set
            // back to 0, which shows "Reward Available" in level 0. quest[2] holding 2 counts as
            // done when foundPlayers is above 1. Since 0 matches none of the tests, repeating this
            // on every frame that you_win holds changes each slot only once.
            if (you_win)
            {
                if (quest[0] == 3 && current_level == 4) { quest[0] = 0; }
                if (quest[0] == 4 && current_level == 10) { quest[0] = 0; }
                if (quest[0] == 5 && current_level == 16) { quest[0] = 0; }
                if (quest[0] == 6 && current_level == 22) { quest[0] = 0; }
                if (quest[0] == 7 && current_level == 28) { quest[0] = 0; }
                if (quest[1] == 8 && current_level == 6) { quest[1] = 0; }
                if (quest[1] == 9 && current_level == 12) { quest[1] = 0; }
                if (quest[1] == 10 && current_level == 17) { quest[1] = 0; }
                if (quest[1] == 11 && current_level == 23) { quest[1] = 0; }
                if (quest[1] == 12 && current_level == 30) { quest[1] = 0; }
                if (quest[1] == 13 && current_level == 5) { quest[1] = 0; }
                if (quest[1] == 14 && current_level == 11) { quest[1] = 0; }
                if (quest[1] == 15 && current_level == 18) { quest[1] = 0; }
                if (quest[1] == 16 && current_level == 24) { quest[1] = 0; }
                if (quest[1] == 17 && current_level == 29) { quest[1] = 0; }
                if (foundPlayers > 1 && quest[2] == 2) { quest[2] = 0; }
                Draw_Layered_Text("Return to Space Station", new Vector2(top_left.X + 400f, top_left.Y + 150f), BigMenuFont, Color.White, Color.Orange, Color.Black, 1f);
            }
            // runebackground advances once per drawn frame and wraps to 0 after 100.
            runebackground++;
            if (runebackground > 100) { runebackground = 0; }
            // While on cooldown, a rune slot shows its icon at 85% with the remaining cooldown as
            // red text beside it. ring1used is passed by reference so Draw_Rune_Used can change
            // it. Once the cooldown is zero or below, Draw_Rune_Recharged runs first and the icon
            // is drawn fully opaque over it.
            if (ring1cooldown > 0)
            {

                spriteBatch.Draw(runes, new Rectangle((int)(top_left.X + 480), (int)(top_left.Y + displayguiY + 5), 25, 25), runes_rectangles[myring1], Color.White * 0.85f);
                spriteBatch.DrawString(NormalFont, ring1cooldown.ToString(), new Vector2((int)(top_left.X + 510), (int)(top_left.Y + displayguiY + 5)), Color.Red);

                if (ring1used > 0)
                {
                    Draw_Rune_Used(new Vector2((int)(top_left.X + 480), (int)(top_left.Y + displayguiY + 5)), myring1, ref ring1used);
                }
            }
            else
            {
                Draw_Rune_Recharged(new Vector2((int)(top_left.X + 480), (int)(top_left.Y + displayguiY + 5)));
                spriteBatch.Draw(runes, new Rectangle((int)(top_left.X + 480), (int)(top_left.Y + displayguiY + 5), 25, 25), runes_rectangles[myring1], Color.White);
            }
            // The second slot repeats this 100 pixels further right with myring2, ring2cooldown
            // and ring2used.
            if (ring2cooldown > 0)
            {
                spriteBatch.Draw(runes, new Rectangle((int)(top_left.X + 580), (int)(top_left.Y + displayguiY + 5), 25, 25), runes_rectangles[myring2], Color.White * 0.85f);
                spriteBatch.DrawString(NormalFont, ring2cooldown.ToString(), new Vector2((int)(top_left.X + 610), (int)(top_left.Y + displayguiY + 5)), Color.Red);
                if (ring2used > 0)
                {
                    Draw_Rune_Used(new Vector2((int)(top_left.X + 580), (int)(top_left.Y + displayguiY + 5)), myring2, ref ring2used);
                }
            }
            else
            {
                Draw_Rune_Recharged(new Vector2((int)(top_left.X + 580), (int)(top_left.Y + displayguiY + 5)));
                spriteBatch.Draw(runes, new Rectangle((int)(top_left.X + 580), (int)(top_left.Y + displayguiY + 5), 25, 25), runes_rectangles[myring2], Color.White);
            }

            // While the player is alive and door_option is set, a button prompt pulses 100 pixels
            // above the body. Below 60 its growth is door_beat / 3; from 60 it uses (120 -
            // door_beat) / 3. door_beat 30 and 90 both give a 60-pixel square, and door_beat is
            // not advanced in this method.
            if (life > 0 && door_option)
            {
                if (door_beat < 60)
                {
                    spriteBatch.Draw(buttonimg, new Rectangle((int)(bodypos.X - 20 - (door_beat / 3)), (int)(bodypos.Y - 100 - (door_beat / 3)), 40 + (door_beat / 3) * 2, 40 + (door_beat / 3) * 2), new Rectangle(127, 0, 93, 93), Color.White);
                }
                else
                {
                    spriteBatch.Draw(buttonimg, new Rectangle((int)(bodypos.X - 20 - ((120 - door_beat) / 3)), (int)(bodypos.Y - 100 - ((120 - door_beat) / 3)), 40 + ((120 - door_beat) / 3) * 2, 40 + ((120 - door_beat) / 3) * 2), new Rectangle(127, 0, 93, 93), Color.White);
                }
            }

            // In level 0, standing within 75 pixels horizontally of a giver at 2150 + i × 300
            // claims a reward: bodypos.X 2500 falls inside 2375 to 2525 for the second giver. If
            // quest[i] is 0, it becomes 1 and a Chest pickup spawns at (x, 570). Values above 1
            // show determine_quest_text there. The caption drawn earlier still used the old value,
            // so it updates next frame.
            if (current_level == 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (quest[i] != 1)
                    {
                        int temp_x = 2150;

                        if (bodypos.X > temp_x - 75 + i * 300 && bodypos.X < temp_x + 75 + i * 300)
                        {
                            if (quest[i] == 0)
                            {
                                quest[i] = 1;
                                Add_Pickup(new Vector2(temp_x + i * 300, 570), "Chest");
                            }
                            if (quest[i] > 1)
                            {
                                Draw_Layered_Text(determine_quest_text(quest[i]), new Vector2(temp_x + i * 300, 470), NormalFont, Color.White, Color.OrangeRed, Color.Black, 1f);
                            }
                        }
                    }
                }
            }

            int i9;
            for (i9 = 0; i9 < 5; i9++)
            {
                if (mpmessages[i9] != "")
                {
                    if (mpmessage_life % 50 > 24 && mpmessage_life <= 49)
                    {
                        Draw_Layered_Text(mpmessages[i9], new Vector2((int)top_left.X + 75 + NormalFont.MeasureString(mpmessages[i9]).X / 2, (int)top_left.Y + 200 + i9 * 25), NormalFont, Color.Red, Color.Orange, Color.Yellow, 0.75f);
                    }
                    else
                    {
                        if (i9 == 0)
                        {
                            Draw_Layered_Text(mpmessages[i9], new Vector2((int)top_left.X + 75 + NormalFont.MeasureString(mpmessages[i9]).X / 2, (int)top_left.Y + 200 + i9 * 25 - (mpmessage_life - 25)), NormalFont, Color.Red, Color.Orange, Color.Yellow, 0.75f - (mpmessage_life * 0.02f));
                        }
                        else
                        {
                            Draw_Layered_Text(mpmessages[i9], new Vector2((int)top_left.X + 75 + NormalFont.MeasureString(mpmessages[i9]).X / 2, (int)top_left.Y + 200 + i9 * 25 - (mpmessage_life - 25)), NormalFont, Color.Red, Color.Orange, Color.Yellow, 0.75f);
                        }
                    }
                }
            }


            // The death caption appears only once life is gone and the body part is no longer
            // drawn. It is drawn three times, red offset by 4 pixels, yellow by 2 and orange on
            // top, centred on top_left.X + 400 via MeasureString. "Game Over" replaces "You died."
            // 80 pixels lower when game_over is set.
            if (life <= 0 && draw_[1] == false)
            {
                if (game_over == false)
                {
                    spriteBatch.DrawString(BigMenuFont, "You died.", new Vector2((int)top_left.X + 400 - BigMenuFont.MeasureString("You died.").X / 2 + 4, (int)top_left.Y + 100 + 4), Color.Red);
                    spriteBatch.DrawString(BigMenuFont, "You died.", new Vector2((int)top_left.X + 400 - BigMenuFont.MeasureString("You died.").X / 2 + 2, (int)top_left.Y + 100 + 2), Color.Yellow);
                    spriteBatch.DrawString(BigMenuFont, "You died.", new Vector2((int)top_left.X + 400 - BigMenuFont.MeasureString("You died.").X / 2, (int)top_left.Y + 100), Color.Orange);
                }
                else
                {
                    spriteBatch.DrawString(BigMenuFont, "Game Over", new Vector2((int)top_left.X + 400 - BigMenuFont.MeasureString("Game Over").X / 2 + 4, (int)top_left.Y + 180 + 4), Color.Red);
                    spriteBatch.DrawString(BigMenuFont, "Game Over", new Vector2((int)top_left.X + 400 - BigMenuFont.MeasureString("Game Over").X / 2 + 2, (int)top_left.Y + 180 + 2), Color.Yellow);
                    spriteBatch.DrawString(BigMenuFont, "Game Over", new Vector2((int)top_left.X + 400 - BigMenuFont.MeasureString("Game Over").X / 2, (int)top_left.Y + 180), Color.Orange);
                }
            }

            // A black overlay covers the view at opacity equal to the absolute value of
            // exiting_game as a percentage, so 50 and -50 both give half opacity; its height is
            // DROPOUT_MAX_ALLOWED.
            if (exiting_game > 0)
            {
                spriteBatch.Draw(blue, new Rectangle((int)top_left.X, (int)top_left.Y, 800, DROPOUT_MAX_ALLOWED), Color.Black * (exiting_game * 0.01f));
            }
            if (exiting_game < 0)
            {
                spriteBatch.Draw(blue, new Rectangle((int)top_left.X, (int)top_left.Y, 800, DROPOUT_MAX_ALLOWED), Color.Black * (-exiting_game * 0.01f));
            }

            // Ends the batch opened at the top, submitting every sprite queued since then in the
            // order it was added.
            spriteBatch.End();
        }
        #endregion
        /////////////////////////////////////////////////////////////////////////////////////////////////////
    }

}
