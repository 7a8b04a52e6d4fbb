using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

namespace LootorDie2
{
    /// <summary>
    /// One remote co-op player's state, mirroring the local player's own fields in Game1.
    /// </summary>
    public class tempPlayer
    {
        public NetworkGamer theGamer;
        public int lastMessageReceived = 0;
        public bool active = false;
        public Vector2 bodypos = new Vector2(250, 150);
        public Vector2 old_position = new Vector2(250, 150);
        public Vector2 gunpos = new Vector2(0, 0);
        public Vector2 headpos = new Vector2(0, 0);
        public int life = 10;
        public int myhead = 1;
        public int mybody = 1;
        public int mygun = 5;
        public int mylegs = 0;
        public int running = 0;
        public int muzzle_time = 0;
        public int got_hit = 0;
        public int shield = 0;
        public int earth_barrier = 0;
        public int fire_shield = 0;
        public int stealarmor = 0;
        public SpriteEffects reverse = SpriteEffects.None;
        public SpriteEffects gun_reverse = SpriteEffects.None;
        public float gunrot = 0;
        public float headrot = 0;
        public float myblink = 1f;
        Game1 game;

        public tempPlayer(Game1 game)
        {
            this.game = game;
        }

        public void Dispose()
        {
            theGamer = null;
            game = null;
        }
    }
}
