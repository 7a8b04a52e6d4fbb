/*
 * Two small per-update objects. Bullet flies in a straight line along its angle and deactivates
 * after 70 updates. Popup is a text label that rises one unit per update while its lifespan counts
 * down. Both offer Reset, so an existing instance can be refilled with new values instead of
 * constructing another.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace LootorDie2
{
    public class Bullet
    {
        public Vector2 pos;
        public float speed;
        public float rot;
        public int type;
        public bool active;
        public SpriteEffects reverse;
        public int damage;
        public int timer;
        public string good;
        public Bullet(int ntype, Vector2 npos, float nrot, float nspeed, SpriteEffects nreverse, int ndamage, string ngood)
        {
            Reset(ntype, npos, nrot, nspeed, nreverse, ndamage, ngood);
        }
        public void Reset(int ntype, Vector2 npos, float nrot, float nspeed, SpriteEffects nreverse, int ndamage, string ngood)
        {
            // 70 updates of life; at speed 10 a bullet travels 700 units before Update clears
            // active.
            timer = 70;
            active = true;
            type = ntype;
            pos = npos;
            rot = nrot;
            speed = nspeed;
            reverse = nreverse;
            damage = ndamage;
            good = ngood;
        }
        public void Update()
        {
            Move(speed);
            timer--;
            // timer is pinned at 0, so later Update calls keep the bullet inactive. They still
            // move it, because Move runs before the check.
            if (timer <= 0)
            {
                timer = 0;
                active = false;
            }
        }
        public void To_Muzzle()
        {
            Vector2 newpos = new Vector2();
            // Shifts the bullet 50 units forward along rot; with rot 0 only X grows by 50.
            newpos.X = 50 * (float)Math.Cos(rot);
            newpos.Y = 50 * (float)Math.Sin(rot);
            pos.X += newpos.X;
            pos.Y += newpos.Y;
        }
        public void Move(float moveDistance)
        {
            Vector2 move = new Vector2();
            // rot is in radians, as Math.Cos and Math.Sin take it, and the step length equals
            // moveDistance at any angle.
            move.X = moveDistance * (float)Math.Cos(rot);
            move.Y = moveDistance * (float)Math.Sin(rot);
            pos.X += move.X;
            pos.Y += move.Y;
        }
    }

    public class Popup
    {
        public Vector2 pos;
        public float rot;
        public int lifespan;
        public string text;
        public Color color;
        public Popup(Vector2 npos, int nlifespan, string ntext, Color ncolor)
        {
            pos = npos;
            lifespan = nlifespan;
            text = ntext;
            color = ncolor;
        }
        public void Reset(Vector2 npos, int nlifespan, string ntext, Color ncolor)
        {
            pos = npos;
            lifespan = nlifespan;
            text = ntext;
            color = ncolor;
        }
        public void Update()
        {
            // Nothing stops lifespan at zero, so it goes negative if Update keeps being called;
            // the owner decides when the popup is finished.
            lifespan--;
            pos.Y -= 1;
        }
    }
}
