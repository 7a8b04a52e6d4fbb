/*
 * Loads every texture, song and sound effect through a ContentManager and holds them in public
 * fields for other code to read. The constructor leaves every asset field null, so Load must run
 * before any of them is used. Load fills them in one pass and sets LoadingDone only after the last
 * asset has loaded, so a caller can poll that flag to know the whole set is ready. If any
 * Content.Load call throws, Load stops there and LoadingDone stays false.
 */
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
    class LoadThread
    {
        public Texture2D decor;
        public Texture2D star;
        public Texture2D gemimg;
        public Texture2D dustimg;
        public Texture2D titlebg;
        public Texture2D mouseimg;
        public Texture2D yellow;
        public Texture2D blue;
        public Texture2D lightblue;
        public Texture2D mouseimg2;
        public Texture2D backing;
        public Texture2D popupimg;
        public Texture2D titlebackground;
        public Texture2D heads;
        public Texture2D bodies;
        public Texture2D legs;
        public Texture2D guns;
        public Texture2D terrains;
        public Texture2D runes;
        public Texture2D bullets;
        public Texture2D debris_texture;
        public Texture2D bloods;
        public Texture2D buttonimg;
        public Texture2D spacebackground;
        public Texture2D world1background;
        public Texture2D world2background;
        public Texture2D world3background;
        public Texture2D world4background;
        public Texture2D world5background;

        public Texture2D computer;
        public Texture2D planets;
        public Texture2D door;
        public Texture2D enemies;
        public Texture2D chest;
        public Texture2D heart_pickup;

        /// <summary>
        /// Both arrays are sized to match exactly the entries Load fills: 16 sounds and 4 songs.
        /// Adding an asset means growing the array as well, or the new index throws.
        /// </summary>
        public SoundEffect[] sounds = new SoundEffect[16];
        public Song[] songs = new Song[4];
        bool LoadingDone_p;
        public bool LoadingDone
        {
            get { return LoadingDone_p; }
            set { LoadingDone_p = value; }
        }
        public LoadThread()
        {
            // Starts false so a caller that polls LoadingDone before Load has finished sees the
            // assets as not ready.
            LoadingDone = false;
        }
        public void Load(ContentManager Content)
        {
            // Each string is an asset name resolved by the ContentManager. Several fields differ
            // from their asset names, such as buttonimg loading "buttons", gemimg loading "gem"
            // and dustimg loading "dust".
            bullets = Content.Load<Texture2D>("bullets");
            debris_texture = Content.Load<Texture2D>("debris_texture");
            bloods = Content.Load<Texture2D>("bloods");
            heads = Content.Load<Texture2D>("heads");
            bodies = Content.Load<Texture2D>("bodies");
            legs = Content.Load<Texture2D>("legs");
            guns = Content.Load<Texture2D>("guns");
            runes = Content.Load<Texture2D>("runes");
            chest = Content.Load<Texture2D>("chest");
            heart_pickup = Content.Load<Texture2D>("heart_pickup");
            door = Content.Load<Texture2D>("door");
            enemies = Content.Load<Texture2D>("enemies");
            world1background = Content.Load<Texture2D>("world1background");
            world2background = Content.Load<Texture2D>("world2background");
            world3background = Content.Load<Texture2D>("world3background");
            world4background = Content.Load<Texture2D>("world4background");
            world5background = Content.Load<Texture2D>("world5background");
            spacebackground = Content.Load<Texture2D>("spacebackground");
            terrains = Content.Load<Texture2D>("terrains");
            decor = Content.Load<Texture2D>("decor");
            buttonimg = Content.Load<Texture2D>("buttons");
            computer = Content.Load<Texture2D>("computer");
            planets = Content.Load<Texture2D>("planets");
            gemimg = Content.Load<Texture2D>("gem");
            star = Content.Load<Texture2D>("star");
            dustimg = Content.Load<Texture2D>("dust");
            titlebg = Content.Load<Texture2D>("titlebg");
            mouseimg = Content.Load<Texture2D>("mouseimg");
            mouseimg2 = Content.Load<Texture2D>("mouseimg2");
            backing = Content.Load<Texture2D>("backing");
            popupimg = Content.Load<Texture2D>("popupimg");

            titlebackground = Content.Load<Texture2D>("titlebackground");
            blue = Content.Load<Texture2D>("blue");
            yellow = Content.Load<Texture2D>("yellow");
            lightblue = Content.Load<Texture2D>("lightblue");

            // Callers can reach songs only by index, so this slot order is what they depend on: 0
            // space, 1 level, 2 boss, 3 victory.
            songs[0] = Content.Load<Song>("space_music");
            songs[1] = Content.Load<Song>("level_music");
            songs[2] = Content.Load<Song>("boss_music");
            songs[3] = Content.Load<Song>("victory_music");

            // The same holds for sounds: reordering these lines or inserting one in the middle
            // shifts every later index and changes which effect a given number plays.
            sounds[0] = Content.Load<SoundEffect>("big_shot");
            sounds[1] = Content.Load<SoundEffect>("close_inventory");
            sounds[2] = Content.Load<SoundEffect>("death");
            sounds[3] = Content.Load<SoundEffect>("explode");
            sounds[4] = Content.Load<SoundEffect>("find_chest");
            sounds[5] = Content.Load<SoundEffect>("gun1");
            sounds[6] = Content.Load<SoundEffect>("hit");
            sounds[7] = Content.Load<SoundEffect>("jump");
            sounds[8] = Content.Load<SoundEffect>("laser1");
            sounds[9] = Content.Load<SoundEffect>("mehit");
            sounds[10] = Content.Load<SoundEffect>("move_hover");
            sounds[11] = Content.Load<SoundEffect>("open_inventory");
            sounds[12] = Content.Load<SoundEffect>("shotgun");
            sounds[13] = Content.Load<SoundEffect>("sniper_shot");
            sounds[14] = Content.Load<SoundEffect>("swap_gear");
            sounds[15] = Content.Load<SoundEffect>("trishot_gun");
            // Set last, so a true flag means every asset above loaded without an exception.
            LoadingDone = true;
        }
    }
}
