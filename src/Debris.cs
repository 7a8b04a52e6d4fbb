/*
 * Simulates one piece of thrown debris. For most sprite indexes the piece bounces: it moves
 * sideways while spinning, reverses and slows when can_left or can_right is false, and follows a
 * height-driven arc limited by can_up and can_down. Once xspeed reaches 0, it fades out in place.
 * Indexes 50 and 15 instead just fade over 100 updates, and 15 also rises. Update only reads the
 * four can_ flags, which stay true unless set from outside. Reset restores every field the
 * constructor sets, but not height, yspeed or direction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace LootorDie2
{
    public class Debris
    {
        #region Fields
        public Vector2 pos;
        public float fading;
        public float rot;
        public float rot_speed;
        public bool active;
        public int myrectangle;
        public string direction;
        public int height;
        public SpriteEffects reverse;
        public int xspeed;
        public int yspeed;
        public bool can_left;
        public bool can_right;
        public bool can_down;
        public bool can_up;
        #endregion

        #region Constructor

        public Debris(int myDebris, Vector2 npos)
        {
            this.pos = npos;
            this.active = true;
            this.fading = 100;
            this.myrectangle = myDebris;

            rot = 0;
            xspeed = 1;
            rot_speed = 0.1f;
            can_left = true;
            can_right = true;
            can_down = true;
            can_up = true;
        }

        public void Reset(int myDebris, Vector2 npos)
        {
            this.pos = npos;
            this.active = true;

            this.fading = 100;

            this.myrectangle = myDebris;
            rot = 0;
            xspeed = 1;
            rot_speed = 0.1f;
            can_left = true;
            can_right = true;
            can_down = true;
            can_up = true;
        }

        #endregion

        #region Update
        public void Update()
        {
            // Index 50 loses 1 of fading per update without moving, so it disappears after 100
            // updates.
            if (this.myrectangle == 50)
            {
                this.fading -= 1f;
                if (this.fading <= 0f)
                {
                    this.active = false;
                    this.fading = 0f;
                }
            }
            else if (this.myrectangle == 15)
            {
                // Index 15 uses the same 100-update fade while rising 2 pixels per update, 200
                // pixels in all.
                this.fading -= 1f;
                if (this.fading <= 0f)
                {
                    this.active = false;
                    this.fading = 0f;
                }
                this.pos.Y -= 2f;
            }
            else
            {
                // An xspeed of 0 or below ends the bounce. Fading drops 0.5 per update (200
                // updates from 100), and the piece still drops by its last yspeed while the floor
                // below is free.
                if (this.xspeed <= 0)
                {
                    this.fading -= 0.5f;
                    if (this.fading <= 0f)
                    {
                        this.active = false;
                        this.fading = 0;
                    }
                    if (this.can_down) { this.pos.Y += this.yspeed; }
                }
                else
                {
                    // Positive height moves the piece up and zero or below moves it down, each by
                    // the yspeed computed at the end of the previous update.
                    if (this.can_down && this.height <= 0) { this.pos.Y += this.yspeed; }
                    if (this.can_up && this.height > 0) { this.pos.Y -= this.yspeed; }
                    // Meeting a ceiling while rising jumps height to -30, the fastest fall band,
                    // so the next update falls at full speed.
                    if (this.height > 0f && !this.can_up)
                    {
                        this.height = -30;
                    }
                    // Height counts down by one per update and stops at -30.
                    if (this.height > -30)
                    {
                        this.height--;
                    }
                    if (this.direction == "right")
                    {
                        if (this.can_right)
                        {

                            this.pos.X += this.xspeed;
                            this.rot += this.rot_speed;
                        }
                        else
                        {
                            // On a blocked side, direction flips and, while xspeed is positive,
                            // the piece loses 1 of xspeed and 0.03 of spin. A piece with xspeed 1
                            // reaches 0 after one wall and starts fading on the next update.
                            this.direction = "left";
                            if (this.xspeed > 0) { this.xspeed--; this.rot_speed -= 0.03f; }
                        }
                    }
                    else
                    {
                        if (this.can_left)
                        {

                            this.pos.X -= this.xspeed;
                            this.rot -= this.rot_speed;
                        }
                        else
                        {
                            this.direction = "right";
                            if (this.xspeed > 0) { this.xspeed--; this.rot_speed -= 0.03f; }
                        }
                    }

                    if (this.height > 0f && !this.can_up)
                    {
                        this.height = -30;
                    }



                    // On the floor, spin decays by 0.005 per update toward zero from either sign.
                    // Once it lies within ±0.01, xspeed is set to 0, which ends the bounce. From
                    // the default 0.1 this takes roughly 18 updates.
                    if (!this.can_down && this.height <= 0)
                    {
                        if (this.rot_speed > 0.01f)
                        {
                            this.rot_speed -= 0.005f;
                            if (this.rot_speed % 0.03f == 0) { this.xspeed--; }
                        }
                        if (this.rot_speed < -0.01f)
                        {
                            this.rot_speed += 0.005f;
                            if (this.rot_speed % 0.03f == 0) { this.xspeed--; }
                        }
                        if (this.rot_speed >= -0.01f && this.rot_speed <= 0.01f)
                        {
                            this.xspeed = 0;
                        }
                    }

                    // This yspeed applies on the next update. Rising speed is 3, 2 or 1 above 20,
                    // 10 and 0. From 0 down to -19 it is 0, so the piece hangs at the top of its
                    // arc. From -20 to -29 it is 2, and at -30, where height stops, it is 3.
                    if (this.height > 20)
                    {
                        this.yspeed = 3;
                    }
                    else if (this.height > 10)
                    {
                        this.yspeed = 2;
                    }
                    else if (this.height > 0)
                    {
                        this.yspeed = 1;
                    }
                    else if (this.height <= 0 && this.height > -10)
                    {
                        this.yspeed = 0;
                    }
                    else if (this.height <= -10 && this.height > -20)
                    {
                        this.yspeed = 0;
                    }
                    else if (this.height <= -20 && this.height > -30)
                    {
                        this.yspeed = 2;
                    }
                    else
                    {
                        this.yspeed = 3;
                    }
                }
            }
        }
        #endregion
    }
}
