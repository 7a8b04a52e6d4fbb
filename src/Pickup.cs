/*
 * Animates one collectible marker. While die_timer stays at 100, the marker bobs on a repeating
 * timer. Any other die_timer value switches it to rising and counting down until it deactivates.
 * New_Pickup activates it, and the constructor and Reset leave it inactive.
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
    public class Pickup
    {
        #region Fields
        public Vector2 pos;
        public bool active;
        public int timer;
        public int die_timer;
        public string which;
        #endregion

        #region Constructor
        public Pickup()
        {
            this.active = false;
        }

        public void Reset()
        {
            this.active = false;
        }

        public void New_Pickup(Vector2 npos, string type)
        {
            this.which = type;
            this.pos = npos;
            this.active = true;
            this.timer = 0;
            this.die_timer = 100;
        }
        #endregion

        #region Update
        public void Update()
        {
            if (this.die_timer == 100)
            {
                if (this.timer <= 50)
                {
                    // The timer runs 0 to 109, then restarts at 1. The marker moves down 2 at each
                    // multiple of 10 up to 50 and up 2 at each multiple from 60 to 100. After the
                    // first pass, which also counts 0 and so sinks 12, each cycle moves 10 down
                    // and 10 up.
                    if (this.timer % 10 == 0) { this.pos.Y += 2; }
                }
                if (this.timer >= 60 && this.timer <= 100)
                {
                    if (this.timer % 10 == 0) { this.pos.Y -= 2; }
                }

                if (this.timer >= 100 + 9) { this.timer = 0; }
                this.timer++;
            }
            else
            {
                // Rises 4 pixels whenever die_timer lands on a multiple of 5, and deactivates at
                // 0.
                this.die_timer -= 1;
                if (this.die_timer % 5 == 0) { this.pos.Y -= 4; }
                if (this.die_timer <= 0) { this.active = false; this.die_timer = 0; }
            }
        }
        #endregion
    }
}
