/*
 * Holds one enemy's state and sets its starting stats by type. Reset first writes the fields every
 * enemy shares, then switches on the type string to fill in the sprite index, speeds, life,
 * damage, and blood and debris indexes for that type. The constructor only calls Reset, so new and
 * recycled enemies start the same way. Other public fields, such as the movement flags and
 * old_pos, are written by the game's enemy pass. ImagesOnly steps the flashing opacity up to full
 * while the enemy is alive and down to zero once life runs out.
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
    public class Enemy
    {
        #region Fields
        public int decision_helper2;
        public bool decision_helper;
        public int xp;
        public int myblood;
        public int mydebris;
        public Vector2 pos;

        /// <summary>
        /// The game's enemy pass copies pos into this whenever it gives an untyped enemy a type.
        /// </summary>
        public Vector2 old_pos;
        public Vector2 target;

        public int life;
        public string type;

        public int damage;
        public int armor;

        public bool active;
        public int decision_time;

        public float flashing; //flashing opacity -- in lieu of a health bar
        /// <summary>
        /// Index into the enemy sprite rectangles. The game also uses that rectangle's width and
        /// height as the enemy's hitbox, centred on pos.
        /// </summary>
        public int myrectangle;
        public Color color;
        public SpriteEffects reverse;
        public bool can_up;
        public bool can_down;
        public bool can_right;
        public bool can_left;

        public float xspeed;
        public float yspeed;
        public float rot = 0;
        /// <summary>
        /// The initializer gives "right", but every case in Reset sets "left". Only an unlisted
        /// type keeps "right", or whatever an earlier use left.
        /// </summary>
        public string direction = "right";

        #endregion

        #region Constructor
        public Enemy(Vector2 npos, string ntype)
        {
           
            Reset(npos, ntype);
        }

        /// <summary>
        /// Only armor, decision_time, rot, pos, active, type, flashing, color and reverse are
        /// written for every type. Any other field a case leaves out keeps its value from the
        /// object's previous use: a recycled leach reset as "sniper" keeps xp 1 and decision_helper
        /// true. A type string not listed, including a different letter case such as "grub", gets
        /// no stats from the switch at all.
        /// </summary>
        public void Reset(Vector2 npos, string ntype)
        {
            armor = 0;
            decision_time = 0;
            rot = 0;
            this.pos = npos;
            active = true;
            type = ntype;
            // Flashing starts at full, so a new enemy appears fully opaque rather than fading in.
            flashing = 100;
            color = Color.White;
            reverse = SpriteEffects.None;

            // Each myrectangle set here falls inside the range the game uses to map an untyped
            // enemy's sprite index back to a type. For example, 67 for boss5 lies in 67–70.
            switch (ntype)
            {
                // Tank, ufo and squid each start with 7500 life. While any of these types is
                // alive, the game's boss bar adds up the life of enemy slots 0, 1 and 2.
                case "tank":
                    decision_helper = true;
                    decision_helper2 = 0;
                    decision_time = -100;
                    mydebris = 4;
                    myblood = 4;
                    xspeed = 1;
                    yspeed = 1;
                    life = 7500;
                    damage = 100;
                    myrectangle = 71;
                    direction = "left";
                    break;
                case "ufo":
                    decision_helper = true;
                    decision_helper2 = 0;
                    decision_time = -100;
                    mydebris = 4;
                    myblood = 4;
                    xspeed = 3;
                    yspeed = 3;
                    life = 7500;
                    damage = 100;
                    myrectangle = 74;
                    direction = "left";
                    break;
                case "squid":
                    decision_helper = true;
                    decision_helper2 = 0;
                    decision_time = -100;
                    mydebris = 4;
                    myblood = 2;
                    xspeed = 6;
                    yspeed = 5;
                    life = 7500;
                    damage = 100;
                    myrectangle = 72;
                    direction = "left";
                    break;

                    
                // Boss5 has the highest life of the listed types, 13170.
                case "boss5":
                    decision_helper = true;
                    decision_helper2 = 0;
                    decision_time = -100;
                    mydebris = 4;
                    myblood = 4;
                    xspeed = 5;
                    yspeed = 5;
                    life = 13170;
                    damage = 96;
                    myrectangle = 67;
                    direction = "left";
                    break;
                case "sniper":
                    life = 750;
                    myblood = 4;
                    mydebris = 21;
                    xspeed = 0;
                    yspeed = 0;
                    damage = 80;
                    myrectangle = 66;
                    direction = "left";
                    break;
                case "mine":
                    life = 500;
                    myblood = 4;
                    mydebris = 21;
                    xspeed = 0;
                    yspeed = 5;
                    damage = 65;
                    myrectangle = 62;
                    direction = "left";
                    break;
                case "xamarin":
                    life = 850;
                    myblood = 4;
                    mydebris = 21;
                    xspeed = 4;
                    yspeed = 4;
                    damage = 75;
                    myrectangle = 58;
                    direction = "left";
                    break;
                // Boss4 sets decision_time but neither decision_helper nor decision_helper2, so
                // both keep earlier values. Boss3 likewise leaves decision_helper untouched.
                case "boss4":
                    decision_time = -100;
                    mydebris = 4;
                    myblood = 8;
                    xspeed = 4;
                    yspeed = 4;
                    life = 10374;
                    damage = 87;
                    myrectangle = 52;
                    direction = "left";
                    break;
                case "plant":
                    life = 600;
                    myblood = 0;
                    mydebris = 21;
                    xspeed = 8;
                    yspeed = 1;
                    damage = 60;
                    myrectangle = 45;
                    direction = "left";
                    break;
                case "eyeball":
                    life = 798;
                    myblood = 4;
                    mydebris = 21;
                    xspeed = 3;
                    yspeed = 3;
                    damage = 87;
                    myrectangle = 43;
                    direction = "left";
                    break;
                case "shark":
                    life = 500;
                    myblood = 2;
                    mydebris = 21;
                    xspeed = 4;
                    yspeed = 1;
                    damage = 45;
                    myrectangle = 47;
                    direction = "left";
                    break;
                case "boss3":
                    decision_helper2 = 0;
                    decision_time = -100;
                    mydebris = 4;
                    myblood = 0;
                    xspeed = 3;
                    yspeed = 3;
                    life = 9600;
                    damage = 80;
                    myrectangle = 39;
                    direction = "left";
                    break;
                // Only dillo sets target. Only dillo, ant, leach and spider set xp.
                case "dillo":
                    target = new Vector2(-100, -100);
                    life = 726;
                    xp = 3;
                    myblood = 6;
                    mydebris = 47;
                    xspeed = 3;
                    yspeed = 4;
                    damage = 79;
                    armor = 0;
                    myrectangle = 28;
                    direction = "left";
                    decision_helper2 = 0;
                    decision_helper = false;
                    break;
                case "ant":
                    life = 600;
                    xp = 2;
                    myblood = 2;
                    mydebris = 21;
                    xspeed = 8;
                    yspeed = 1;
                    damage = 55;
                    armor = 0;
                    myrectangle = 26;
                    direction = "left";
                    break;
                case "leach":
                    decision_helper = true;
                    xp = 1;
                    mydebris = 10;
                    myblood = 2;
                    xspeed = 4;
                    yspeed = 4;
                    life = 500;
                    damage = 45;
                    armor = 0;
                    myrectangle = 35;
                    direction = "left";
                    break;
                case "spider":
                    xp = 3;
                    mydebris = 1;
                    myblood = 2;
                    xspeed = 1;
                    yspeed = 4;
                    life = 363;
                    damage = 24;
                    armor = 0;
                    myrectangle = 31;
                    direction = "left";
                    reverse = SpriteEffects.None;
                    break;
                // Two boss lives are written as products: boss2 gets 11 × 660 = 7260, and boss1
                // below gets 10 × 300 = 3000.
                case "boss2":
                    decision_time = -100;
                    decision_helper = true;
                    decision_helper2 = 0;
                    mydebris = 2;
                    myblood = 6;
                    xspeed = 3;
                    yspeed = 3;
                    life = 11 * 660;
                    damage = 73;
                    myrectangle = 25;
                    direction = "left";
                    break;
                case "flyrolly":
                    decision_time = 0;
                    decision_helper = false;
                    decision_helper2 = 0;
                    mydebris = 2;
                    myblood = 6;
                    xspeed = 3;
                    yspeed = 3;
                    life = 530;
                    damage = 50;
                    myrectangle = 24;
                    direction = "left";
                    break;
                case "standy":
                    decision_time = 0;
                    decision_helper = false;
                    decision_helper2 = 0;
                    mydebris = 2;
                    myblood = 6;
                    xspeed = 5;
                    yspeed = 5;
                    life = 430;
                    damage = 42;
                    myrectangle = 20;
                    direction = "left";
                    break;
                case "rolly":
                    decision_time = 0;
                    decision_helper = true;
                    decision_helper2 = 0;
                    mydebris = 2;
                    myblood = 6;
                    xspeed = 4;
                    yspeed = 4;
                    life = 330;
                    damage = 22;
                    myrectangle = 19;
                    direction = "left";
                    break;
                case "boss1":
                    decision_time = -100;
                    decision_helper = true;
                    decision_helper2 = 0;
                    mydebris = 2;
                    myblood = 4;
                    xspeed = 8;
                    yspeed = 6;
                    life = 10 * 300;
                    damage = 66;
                    myrectangle = 17;
                    direction = "left";
                    break;
                case "longlegs":
                    decision_helper = false;
                    decision_helper2 = 0;
                    mydebris = 2;
                    myblood = 0;
                    xspeed = 4;
                    yspeed = 4;
                    life = 600;
                    damage = 66;
                    myrectangle = 12;
                    direction = "left";
                    break;
                case "Grub2":
                    decision_helper = false;
                    decision_helper2 = 0;
                    mydebris = 2;
                    myblood = 0;
                    xspeed = 1;
                    yspeed = 4;
                    life = 300;
                    damage = 20;
                    myrectangle = 5;
                    direction = "left";
                    break;
                case "GrubFly":
                    decision_helper = false;
                    decision_helper2 = 0;
                    mydebris = 2;
                    myblood = 0;
                    xspeed = 3;
                    yspeed = 3;
                    life = 400;
                    damage = 35;
                    myrectangle = 10;
                    direction = "left";
                    break;
                case "Grub":
                    decision_helper = false;
                    decision_helper2 = 0;
                    mydebris = 2;
                    myblood = 0;
                    xspeed = 1;
                    yspeed = 4;
                    life = 300;
                    damage = 20;
                    myrectangle = 0;
                    direction = "left";
                    break;
            }

        }
        #endregion
        #region Update
        
        /// <summary>
        /// While life is positive, flashing climbs 5 per call up to 100. Otherwise it drops 5 per
        /// call, reaching 0 from full in 20 calls. This method changes only flashing and leaves
        /// active and life as they are.
        /// </summary>
        public void ImagesOnly()
        {
            if (this.life > 0)
            {
                if (this.flashing < 100) { this.flashing += 5; }
            }
            else
            {
                if (this.flashing > 0) { this.flashing -= 5; }
            }
            
        }
        #endregion

    }
}
