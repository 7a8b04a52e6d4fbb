/*
 * Draws the planet and mission selection screen and resolves collisions of flying body parts,
 * debris and blood against the tile map. All three collision routines turn a pixel position into a
 * 100-pixel tile index, scan the 5×5 block of tiles around it and treat any map cell above zero as
 * solid. Body parts disappear in a burst of blood on contact, debris is pushed out to the nearest
 * face and blood is clamped inside the tile. The selection screen reads starbounce, planetpick,
 * highest_level, mousemission and the mouse state, which are all members of the game.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO.Compression;

using System.Xml.Serialization;

namespace LootorDie2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        public void DrawMissionSelect()
        {
            // starbounce is a rotation angle in radians; subtracting 6.28 (about 2π) once it
            // passes a full turn keeps it small without a visible jump in the spin.
            starbounce += 0.02f;
            if (starbounce >= 6.28f)
            {
                starbounce -= 6.28f;

            }

            Draw_Layered_Text(planet_names[planetpick], new Vector2(400, 50), BigMenuFont, Color.White, Color.GreenYellow, Color.Silver, 1.0f);

            // The destination rectangle takes its size from the planet's source rectangle, so each
            // planet is drawn at its own pixel size with its top-left corner at (300,150).
            spriteBatch.Draw(planets, new Rectangle(300, 150, planet_rectangles[planetpick].Width, planet_rectangles[planetpick].Height), planet_rectangles[planetpick], Color.White);

            if (planetpick > 0)
            {

                // The same decor arrow appears on both sides, flipped horizontally here so that it
                // points left; a faded thumbnail of the neighbouring planet is drawn over it.
                spriteBatch.Draw(decor, new Rectangle(127, 230, 54, 59), new Rectangle(304, 0, 54, 59), Color.White, 0f, new Vector2(27f, 29f), SpriteEffects.FlipHorizontally, 1f);
                spriteBatch.Draw(planets, new Rectangle(127, 230, 54, 59), planet_rectangles[planetpick - 1], Color.White * 0.5f, 0f, new Vector2(100, 100), SpriteEffects.None, 1f);
                // Hover test: the mouse must be less than 50 pixels from (125,230) on each axis, a
                // 100×100 square. For example, a mouse at (170,260) passes and (180,230) does not.
                if (mouse.X + 50 > 125 && mouse.X - 50 < 125
                    && mouse.Y + 50 > 230 && mouse.Y - 50 < 230)
                {
                    Draw_Layered_Text(planet_names[planetpick - 1], new Vector2(400, 380), BigMenuFont, Color.White, Color.YellowGreen, Color.Gray, 1.0f);
                }
            }
            // The right-hand arrow and preview appear only when a later planet exists, just as the
            // left one needs planetpick above zero.
            if (planetpick < planet_names.Count() - 1)
            {
                spriteBatch.Draw(decor, new Rectangle(673, 230, 54, 59), new Rectangle(304, 0, 54, 59), Color.White, 0f, new Vector2(27f, 29f), SpriteEffects.None, 1f);
                spriteBatch.Draw(planets, new Rectangle(673, 230, 54, 59), planet_rectangles[planetpick + 1], Color.White * 0.5f, 0f, new Vector2(100, 100), SpriteEffects.None, 1f);
                if (mouse.X + 50 > 675 && mouse.X - 50 < 675
                   && mouse.Y + 50 > 230 && mouse.Y - 50 < 230)
                {
                    Draw_Layered_Text(planet_names[planetpick + 1], new Vector2(400, 380), BigMenuFont, Color.White, Color.YellowGreen, Color.Gray, 1.0f);
                }
            }

            // got_one records that some mission is above highest_level and so still locked.
            // got_two records that some mission sits exactly at highest_level. Missions with empty
            // text are skipped and set neither flag.
            bool got_one = false;
            bool got_two = false;
            for (int p = 0; p < missionoptions.Count(); p++)
            {
                if (missionoptions[p].text != "")
                {
                    if (highest_level < missionoptions[p].level)
                    {
                        got_one = true;
                    }
                    // The mission at the player's current level gets two stars spinning in
                    // opposite directions, at half and quarter scale. Completed missions get a
                    // small white star, and locked ones a half-transparent gray star.
                    if (highest_level == missionoptions[p].level)
                    {
                        got_two = true;
                        spriteBatch.Draw(star, missionoptions[p].pos, new Rectangle(0, 0, star.Width, star.Height), Color.Gold, starbounce, new Vector2(star.Width / 2, star.Height / 2), 0.5f, SpriteEffects.None, 1f);
                        spriteBatch.Draw(star, missionoptions[p].pos, new Rectangle(0, 0, star.Width, star.Height), Color.Yellow, -starbounce, new Vector2(star.Width / 2, star.Height / 2), 0.25f, SpriteEffects.None, 1f);

                    }
                    else if (highest_level > missionoptions[p].level)
                    {
                        spriteBatch.Draw(star, missionoptions[p].pos, new Rectangle(0, 0, star.Width, star.Height), Color.White, starbounce, new Vector2(star.Width / 2, star.Height / 2), 0.25f, SpriteEffects.None, 1f);
                    }
                    else
                    {
                        spriteBatch.Draw(star, missionoptions[p].pos, new Rectangle(0, 0, star.Width, star.Height), Color.Gray * 0.5f, starbounce, new Vector2(star.Width / 2, star.Height / 2), 0.25f, SpriteEffects.None, 1f);
                    }
                }
            }

            // If no mission on this screen is at the current level, one gold star is drawn at a
            // fixed spot. It goes on the right (700,250) when nothing here is locked either, and
            // on the left (100,250) when only locked missions remain.
            if (!got_two && !got_one)
            {
                spriteBatch.Draw(star, new Vector2(700, 250), new Rectangle(0, 0, star.Width, star.Height), Color.Gold, starbounce, new Vector2(star.Width / 2, star.Height / 2), 0.5f, SpriteEffects.None, 0.85f);
            }
            if (!got_two && got_one)
            {
                spriteBatch.Draw(star, new Vector2(100, 250), new Rectangle(0, 0, star.Width, star.Height), Color.Gold, starbounce, new Vector2(star.Width / 2, star.Height / 2), 0.5f, SpriteEffects.None, 0.85f);
            }

            // mousemission holds the index of the hovered mission, or -1 for none. It must be a
            // valid index into missionoptions here.
            if (mousemission > -1)
            {
                if (highest_level >= missionoptions[mousemission].level)
                {
                    Draw_Layered_Text(missionoptions[mousemission].text, new Vector2(400, 380), BigMenuFont, Color.White, Color.YellowGreen, Color.Gray, 1.0f);
                }
                else
                {
                    Draw_Layered_Text("L O C K E D", new Vector2(400, 380), BigMenuFont, Color.White, Color.Red, Color.Gray, 1.0f);
                }

            }

        }


        /// <summary>
        /// Moves one body part, chosen by which, by its speeds and spins it 0.1 radians per call in
        /// its direction of travel. If the part's box then overlaps a solid tile, it sprays blood
        /// and is hidden. The new position is written back through mypos even when it hits.
        /// </summary>
        public void Move_Body_Parts(Rectangle myrectangle, ref Vector2 mypos, int which)
        {
            // The shared map_pos field gets the position from before the move, so the tiles
            // scanned are around the old spot. The ±2 tile margin covers the step taken.
            map_pos = mypos;

            if (direction_[which] == "right")
            {
                mypos.X += speedx_[which];
                rot_[which] += 0.1f;
            }
            else
            {
                mypos.X -= speedx_[which];
                rot_[which] -= 0.1f;
            }
            mypos.Y += speedy_[which];
            
            // Half-extents of the sprite's source rectangle, used as a box centred on mypos.
            int xdiff = myrectangle.Width / 2;
            int ydiff = myrectangle.Height / 2;
            // Removing the remainder and then dividing by 100 gives the tile index. For example,
            // 437 becomes 400 and then 4.
            map_pos.X -= map_pos.X % 100 ;
            map_pos.X = (int)map_pos.X / 100;
            map_pos.Y -= map_pos.Y % 100;
            map_pos.Y = (int)map_pos.Y / 100;
            // Scans tiles from index-2 to index+2 on each axis. From tile (4,2) that is i 2..6 and
            // j 0..4, and the bounds check drops any that fall off the map.
            for (int i = (int)map_pos.X - 2; i < (int)map_pos.X + 3; i++)
            {
                for (int j = (int)map_pos.Y - 2; j < (int)map_pos.Y + 3; j++)
                {
                    if (i > -1 && i < max_x && j > -1 && j < max_y)
                    {
                        if (map[i, j] > 0)
                        {
                            // The comparisons are inclusive, so a box that only touches a tile
                            // edge also counts as a hit.
                            if (mypos.X + xdiff >= i * 100
                                && mypos.X - xdiff <= i * 100 + 100
                                && mypos.Y + ydiff >= j * 100
                                && mypos.Y - ydiff <= j * 100 + 100)
                            {
                              // Three blood particles spawn at the collision point. The return
                              // stops the scan at the first solid tile, so a part is only removed
                              // once.
                              for (int q=0;q<3;q++)  Add_Blood(2, mypos);
                                draw_[which] = false;
                                return;
                            }
                        }
                    }
                }
            }
           
        }

        /// <summary>
        /// Pushes a debris piece out of nearby solid tiles, one face per tile, and clears the
        /// matching can_*_check flag. Debris with rectangle index 56 is never pushed.
        /// </summary>
        public void debris_wall(Debris E)
        {

            bool has_motion = false;
            // has_motion is true when the piece has no vertical speed. In that case yspeed is set
            // to 1 for each solid tile, so the up and down probes look one pixel ahead and a
            // resting piece still registers its floor. It is put back to 0 afterwards.
            if (E.yspeed == 0)
            {

                has_motion = true;
            }

            // This local map_pos hides the field of the same name, so the field set by
            // Move_Body_Parts is not changed here.
            Vector2 map_pos = E.pos;
            int xdiff = debris_rectangles[E.myrectangle].Width / 2;
            int ydiff = debris_rectangles[E.myrectangle].Height / 2;
            map_pos.X -= map_pos.X % 100;
            map_pos.X= (int)map_pos.X / 100;
            map_pos.Y -= map_pos.Y % 100;
            map_pos.Y = (int)map_pos.Y / 100;
            for (int i = (int)map_pos.X - 2; i < (int)map_pos.X + 3; i++)
            {
                for (int j = (int)map_pos.Y - 2; j < (int)map_pos.Y + 3; j++)
                {
                    if (i > -1 && i < max_x && j > -1 && j < max_y)
                    {
                        if (map[i, j] > 0&& E.myrectangle!=56)
                        {
                            bool gotit=false;
                            if(has_motion){E.yspeed = 1;}
                            // Ceiling probe: the top edge is extended upward by yspeed. The piece
                            // is pushed down only if its centre is already below the tile's
                            // bottom. For example, with a tile bottom of 300 and ydiff 10, a
                            // centre at 305 moves to 311.
                            if (E.pos.X + xdiff >= i * 100
                                && E.pos.X - xdiff <= i * 100 + 100
                                && E.pos.Y + ydiff >= j * 100
                                && E.pos.Y - ydiff -E.yspeed <= j * 100 + 100)
                            {
                                if (E.pos.Y > j * 100 + 100)
                                {
                                    gotit = true;
                                    can_up_check = false;
                                    E.pos.Y = j * 100 + 100 + (ydiff + 1);
                                }
                            }
                            // Floor probe. It runs only if the ceiling case did not fire, and it
                            // extends the bottom edge by yspeed. With a tile top of 200 and ydiff
                            // 10, a centre at 195 is placed at 189, one pixel clear.
                            if (!gotit)if (E.pos.X + xdiff >= i * 100
                               && E.pos.X - xdiff <= i * 100 + 100
                               && E.pos.Y + ydiff +E.yspeed>= j * 100
                               && E.pos.Y - ydiff <= j * 100 + 100)
                            {
                                if (E.pos.Y < j * 100)
                                {
                                    gotit = true;
                                    can_down_check = false;
                                    E.pos.Y = j * 100 - (ydiff + 1);
                                }
                            }
                            // The side probes extend the box by xspeed toward the tile and push
                            // out only when the centre lies fully beside the tile. gotit ensures
                            // at most one resolution per tile.
                            if (!gotit) if (E.pos.X + xdiff +E.xspeed >= i * 100
                              && E.pos.X - xdiff <= i * 100 + 100
                              && E.pos.Y + ydiff >= j * 100
                              && E.pos.Y - ydiff <= j * 100 + 100)
                            {
                                if (E.pos.X < i * 100)
                                {
                                    gotit = true;
                                    can_right_check = false;
                                    E.pos.X = i * 100 - (xdiff + 1);
                                }
                            }
                            if (!gotit)if (E.pos.X + xdiff >= i * 100
                             && E.pos.X - xdiff -E.xspeed<= i * 100 + 100
                             && E.pos.Y + ydiff >= j * 100
                             && E.pos.Y - ydiff <= j * 100 + 100)
                            {
                                if (E.pos.X > i * 100 + 100)
                                {
                                    can_left_check = false;
                                    E.pos.X = i * 100 + 100 + (xdiff + 1);
                                }
                            }
                            if (has_motion) E.yspeed = 0;
                        }
                    }
                }
            }

        }

        public void blood_wall(Blood B)
        {

            // Uses the same tile scan as the other collision routines, with the blood sprite's
            // half-size as the box.
            Vector2 map_pos = B.pos;
            int xdiff = bloods_rectangles[B.myrectangle].Width / 2;
            int ydiff = bloods_rectangles[B.myrectangle].Height / 2;
            map_pos.X -= map_pos.X % 100;
            map_pos.X = (int)map_pos.X / 100;
            map_pos.Y -= map_pos.Y % 100;
            map_pos.Y = (int)map_pos.Y / 100;
            for (int i = (int)map_pos.X - 2; i < (int)map_pos.X + 3; i++)
            {
                for (int j = (int)map_pos.Y - 2; j < (int)map_pos.Y + 3; j++)
                {
                    if (i > -1 && i < max_x && j > -1 && j < max_y)
                    {
                        if (map[i, j] > 0 )
                        {
                            if (B.pos.X + xdiff >= i * 100
                                && B.pos.X - xdiff <= i * 100 + 100
                                && B.pos.Y + ydiff >= j * 100
                                && B.pos.Y - ydiff <= j * 100 + 100)
                            {
                                // On contact the blood is marked with fading 99 and moves to the
                                // next rectangle index, so bloods_rectangles must have an entry
                                // after each one that can touch a wall. xdiff and ydiff still hold
                                // the old sprite's size for the clamp below.
                                B.fading = 99;
                                B.myrectangle+=1;
                                // The centre is clamped so the box lies inside the tile. With tile
                                // x 200–300 and xdiff 5, a centre at 197 becomes 205 and one at
                                // 298 becomes 295.
                                if (B.pos.X < i * 100 + xdiff)
                                {
                                    B.pos.X = i * 100 + xdiff;
                                }
                                if (B.pos.X > i * 100 + 100- xdiff)
                                {
                                    B.pos.X = i * 100 + 100- xdiff;
                                }
                                if (B.pos.Y < j * 100 + ydiff)
                                {
                                    B.pos.Y = j * 100 + ydiff;
                                }
                                if (B.pos.Y > j * 100 + 100- ydiff)
                                {
                                    B.pos.Y = j * 100 + 100- ydiff;
                                }
                               
                                // Returning after the first hit means only one tile handles the
                                // blood per call.
                                return;
                            }
                        }
                    }
                }
            }

        }
    }
}
