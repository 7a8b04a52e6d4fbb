/*
 * Moves one spray particle through two phases. While fading is exactly 100, it flies sideways in
 * the direction string's direction, spinning as it goes, and follows a rise-then-fall arc driven
 * by the height counter. Any other fading value makes Update count fading down instead, until the
 * particle turns inactive. Reset reuses an object with the same starting state as the constructor.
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
    public class Blood
    {
        #region Fields
        public Vector2 pos;
        public float fading;
        public float rot;
        public bool active;
        public int myrectangle;
        public string direction;
        public int height;
        public SpriteEffects reverse;
        public int xspeed;
        #endregion

        #region Constructor
        public Blood(int myblood, Vector2 npos)
        {
            rot = 0;
            this.active = true;
            this.myrectangle = myblood;
            this.pos = npos;
            this.fading = 100;
            this.xspeed = 1;
        }

        /// <summary>
        /// With myblood 8, Reset starts fading at 99, so that particle skips the flight phase and
        /// only fades: 198 updates from 99 down to 0.
        /// </summary>
        public void Reset(int myblood, Vector2 npos)
        {
            rot = 0;
            this.active = true;
            this.myrectangle = myblood;
            this.pos = npos;
            this.fading = 100;
            this.xspeed = 1;
            if (myblood == 8) { this.fading = 99f; }
        }
        #endregion

        public void Update()
        {
            if (this.fading == 100f)
            {


                // Height drops by one per update and stops at -20, and the bands below turn it
                // into vertical movement. A height of 25 rises 3 pixels for four updates (24 to
                // 21), then 2 from 20. Neither the constructor nor Reset sets height, so a new
                // object starts at 0 and falls at once, and at -20 it keeps falling 3 per update.
                if (this.height > -20) { this.height--; }
                // Any direction other than "right", including null, moves left and spins the other
                // way.
                if (this.direction == "right")
                {

                    this.pos.X += this.xspeed;
                    this.rot += 0.1f;
                }
                else
                {

                    this.pos.X -= this.xspeed;
                    this.rot -= 0.1f;
                }
                if (this.height > 20)
                {

                    this.pos.Y -= 3;
                }
                else if (this.height > 10)
                {

                    this.pos.Y -= 2;
                }
                else if (this.height > 0)
                {

                    this.pos.Y -= 1;
                }
                else if (this.height <= 0 && this.height > -10)
                {

                    this.pos.Y += 1;
                }
                else if (this.height <= -10 && this.height > -20)
                {

                    this.pos.Y += 2;
                }
                else
                {

                    this.pos.Y += 3;
                }
            }
            else
            {
                // Fading blood.

                this.fading -= 0.5f;
                // Clamping at 0 keeps fading from going negative once the particle is switched
                // off.
                if (this.fading <= 0f)
                {
                    this.active = false;
                    this.fading = 0;
                }
            }
        }
    }
}
