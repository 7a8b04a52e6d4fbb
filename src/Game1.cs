/*
 * Holds the main game class's shared state: player stats, equipment and inventory, fixed-size
 * pools of enemies, bullets, debris, blood, popups and pickups, the network session, save and load
 * flags, camera and menu data. The constructor subscribes to gamer sign-in and sign-out events.
 * When the tracked controller's player signs in or out, both handlers reset the pools and
 * equipment through reset_for_signing_in_out, return to the main menu, dispose any network objects
 * and clear storage and save state. check_next_level grants level unlocks after a level change,
 * and online it first checks the session's prestige property. Sound playback is throttled per
 * sound index: play_sound_nearby arms sound_timer and update_sound_timer counts it down, while
 * Add_Message fills chat slots starting from the last.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace LootorDie2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        private const int DROPOUT_MAX_ALLOWED = 500;

        DateTime questdate;

        private bool istrial = false;

        // handle sign in/out

        Gamer myGamer;

        // game save handling

        bool GameSaveRequested = false;
        bool GameLoadRequested = false;
        const int dustcost = 15;
        const int heartcost = 25;
        const int modcost = 30;
        const int legcost = 50;
        const int gemcost = 40;
        public StorageDevice Remember_Device = null;
        /// <summary>
        /// Three quest values, each set back to 1 by reset_for_signing_in_out, which also stamps
        /// questdate with the current time.
        /// </summary>
        private int[] quest = new int[3];
        private bool host_quit = false;

        /// <summary>
        /// Async result that the sign-in and sign-out handlers null out together with the
        /// remembered storage device.
        /// </summary>
        IAsyncResult result;

        // sound stuff

        int[] sound_timer = new int[16];

        /// <summary>
        /// Indexed in parallel with sound_timer, so any index passed to play_sound_nearby must be
        /// below 16 for both arrays.
        /// </summary>
        SoundEffect[] sounds = new SoundEffect[16];
        Song[] songs = new Song[4];

        int new_music = 0;

        bool switch_music = true;

        // in game chat

        string[] mpmessages = new string[5];
        int mpmessage_life = 0;

        // Planets, missions, unlocks

        bool multiplayer_switch_level = false;

        bool joinselect = false;

        //PRESTIGE STUFF

        float enemy_prestige_scale = 2.0f;
        float enemy_prestige_bonus = 0.1f;
        float player_prestige_scale = 0.5f;

        /// <summary>
        /// Compared with networkSession.SessionProperties[1] in check_next_level, and no unlock or
        /// completion popup is given online when the two differ.
        /// </summary>
        int prestige = 0;
        //PRESTIGE STUFF

        private bool can_down_checke;

        private bool can_up_checke;

        private bool can_left_checke;

        private bool can_right_checke;

        private bool can_up_check;

        private bool can_right_check;

        private bool can_down_check;

        private bool can_left_check;

        // multiplayer

        NetworkSession networkSession;

        AvailableNetworkSessionCollection availableSessions;

        int selectedSessionIndex;

        // world 1

        int boss5_shot = 1;

        // world 2

        int terrain_glow = 0;

        // world 3 -desert-

        int shield = 0;
        int stealarmor = 0;
        bool ground_slaming = false;
        int earth_barrier = 0;

        // world 4 -lava-

        int fire_shield = 0;
        int lavahit = 0;
        Texture2D computer;

        int fire_timer = 0;
        int fire_timer_max = 20;

        // world 5

        string[] planet_names = new string[6];

        bool flag_bar = false;
        int flag_timer = 0;
        int flag_timer_max = 120;
        Vector2 flagpos = Vector2.Zero;
        int flag_spawn_timer = 0;
        int flag_spawn_minimum = 12;
        Vector2[] flag_spawn_locations = new Vector2[4];
        bool ishost = true;
        Texture2D planets;
        int iwarn = 0;
        // save some variables to load up the game
        SaveThread saveThread = new SaveThread();
        LoadThread loadThread = new LoadThread();
        bool saveOngoing = false;
        GraphicsDeviceManager graphics;
        bool I_ASKED = false;
        SpriteBatch spriteBatch;
        SaveGameData Save = new SaveGameData();

        bool know_device = false;
        bool ask_once = false;
        int loading = 0;
        int is_saving = 0;

        // BOSS BARS

        bool patrol_bar = false;
        int patrol_remaining = 0;
        int patrol_killed = 0;
        float spawn_patrol_timer = 0;
        float spawn_patrol_minimum = 10f;
        int patrol_max = 0;
        Vector2[] patrol_spawns = new Vector2[10];
        SpriteFont BigMenuFont;
        SpriteFont NormalFont;
        bool you_win = false;
        bool boss_bar = false;
        float boss_life = 0;
        float boss_lifemax = 0;

        int displayguiY = 70; // self

        int runebackground = 0;
        int ring1cooldown = 0;
        int ring2cooldown = 0;
        int ring1used = 0;
        int ring2used = 0;

        float exiting_game = 0;

        bool game_over = false;

        Vector2 force = Vector2.Zero;
        int heartbonus = 0, dustbonus = 0, gembonus = 0, modbonus = 0, legbonus = 0;

        #region game variables

        bool falling;
        Vector2 levelsstarting_spot;
        int levelsmaxx;
        int levelsmaxy;
        string[] levelsmap;
        string[] levelsbackmap;
        Vector2 levelsdoor_spot;

        string decision = "";

        /// <summary>
        /// Pool of 30 pickups, rebuilt and reset on every sign-in or sign-out.
        /// </summary>
        Pickup[] pickups = new Pickup[30];

        Texture2D decor;
        Texture2D star;
        Texture2D gemimg;
        Texture2D dustimg;
        Texture2D titlebg;
        Texture2D door;
        Texture2D mouseimg;
        Texture2D yellow;
        Texture2D blue;
        Texture2D lightblue;

        bool wait_one_A_for_npc = false;
        float lerp_amount = 0.2f;
        int got_hit = 0;

        Vector2[] allies = new Vector2[4];
        Texture2D enemies;
        int foundPlayers = 1;

        /// <summary>
        /// Pool of 30 enemies, all replaced by inactive instances on sign-in or sign-out.
        /// </summary>
        Enemy[] enemy = new Enemy[30];
        Texture2D chest;
        Rectangle[] enemies_rectangles = new Rectangle[171];

        Popup[] popups = new Popup[50];

        float starbounce = 0f;

        Texture2D mouseimg2;

        int mousemission = -1;

        Texture2D backing;
        Texture2D popupimg;
        Texture2D titlebackground;
        Texture2D heads;
        Texture2D bodies;
        Texture2D legs;
        Texture2D guns;
        Texture2D terrains;
        Texture2D runes;
        Texture2D bullets;
        Texture2D debris_texture;
        Texture2D bloods;
        Texture2D buttonimg;

        /// <summary>
        /// Grows by one only when the level just finished equals it, so skipping ahead or replaying
        /// lower levels never raises it.
        /// </summary>
        int highest_level = 1;

        Texture2D spacebackground;
        Texture2D world1background;
        Texture2D world2background;
        Texture2D world3background;
        Texture2D world4background;
        Texture2D world5background;
        Texture2D heart_pickup;

        missionoption[] missionoptions = new missionoption[5];

        Rectangle[] planet_rectangles = new Rectangle[6];

        int planetpick = 0;
        bool missionselect = false;

        Vector2 missionkiosk = new Vector2(300, 800);
        Vector2 joinkiosk = new Vector2(1300, 800);
        Vector2 map_pos = new Vector2();

        int current_level = 0;
        bool door_option = false;
        int door_beat = 0;

        tempPlayer[] otherPlayers = new tempPlayer[16];

        float current_timer = 0;
        float ring_timer = 0;
        int lifeback = 0;
        float timer = 0;
        float delay = 0.05f;
        bool fail_find = false;
        PacketReader packetReader = new PacketReader();
        PacketWriter packetWriter = new PacketWriter();
        int finding_matches = 2;
        int joining_match = 2;
        int gems = 0;
        int dust = 0;
        string[] direction_ = new string[4];
        float[] speedx_ = new float[4];
        float[] speedy_ = new float[4];

        Debris[] debris = new Debris[200];
        Blood[] blood = new Blood[300];
        /// <summary>
        /// Public pool of 500 bullets, refilled with inactive instances by
        /// reset_for_signing_in_out.
        /// </summary>
        public Bullet[] bullet = new Bullet[500];
        Rectangle[] bullets_rectangles = new Rectangle[60];
        Rectangle[] debris_rectangles = new Rectangle[80];
        Rectangle[] bloods_rectangles = new Rectangle[11];

        float exhausted = 0;
        int power = 100;
        int powermax = 100;

        Vector2[] itembuttons = new Vector2[90];
        int deleteitem = -1;
        bool prompt_me = false;
        int amdragging = -1;
        bool item_warning = false;
        int item_min = 0;
        int item_max = 24;


        string[] messages = new string[5];

        Random R = new Random();


        /// <summary>
        /// Equipment slots: 0 feeds myhead, 1 feeds mybody and 3 feeds mygun, while 2 and 4 hold
        /// items with no sprite index set here.
        /// </summary>
        inventory_entry[] my_equipment = new inventory_entry[5];

        /// <summary>
        /// Inventory and vault slots are cleared field by field in place, not replaced, when a
        /// player signs in or out.
        /// </summary>
        inventory_entry[] my_inventory = new inventory_entry[40];
        inventory_entry[] my_vault = new inventory_entry[25];

        string[] flavor_dictionary = new string[5];
        string[] passive_dictionary = new string[7];
        int[] passive_amounts = new int[7];

        /// <summary>
        /// When this is zero or below at a level change, check_next_level restores it to lifemax
        /// and moves the player to the level start.
        /// </summary>
        int life = 10;
        int lifemax = 10;
        int armor = 0;
        int armormax = 0;
        int damage = 1;
        int damagemax = 1;

        bool inventory = false;
        bool salvage = false;
        bool upgrade = false;
        bool vault = false;
        int levelbackground = 0;

        #endregion

        #region body variables

        bool back_to_main_menu = false;
        int myspeed = 5;
        int aimAmt;
        bool[] draw_ = new bool[4];
        float[] rot_ = new float[4];
        Vector2 head_tilt = new Vector2(0, 0);
        int full_bags_message = 0;
        Rectangle[] runes_rectangles = new Rectangle[50];
        Rectangle[] terrains_rectangles = new Rectangle[70];
        Rectangle[] legs_rectangles = new Rectangle[11];
        Rectangle[] bodies_rectangles = new Rectangle[50];
        Rectangle[] guns_rectangles = new Rectangle[50];
        Rectangle[] heads_rectangles = new Rectangle[50];

        const int HEAD_Y = -30;
        const int LEG_Y = 25;
        const int GUN_Y = -5;
        const int BODY_Y = -2;
        const int BODY_X = 0;

        int myhead = 1;
        int mybody = 1;
        int mygun = 5;
        int mylegs = 0;
        int myring1 = 0;
        int myring2 = 1;

        int reloading_time = 0;
        int reload_time = 10;

        int muzzle_time = 0;

        int jump_time = 0;

        bool move_right = false;
        bool move_left = false;

        /// <summary>
        /// Player position, used as the listener point in play_sound_nearby and as the anchor for
        /// level popups.
        /// </summary>
        Vector2 bodypos = new Vector2(250, 150); // self
        float bodyrot = 0;
        float gunrot = 0;
        float headrot = 0;
        float legrot = 0;

        Vector2 legpos = new Vector2(-2, -8); // self
        Vector2 headpos = new Vector2(0, 0);
        Vector2 gunpos = new Vector2(0, 0);

        SpriteEffects reverse = SpriteEffects.None;
        SpriteEffects gun_reverse = SpriteEffects.None;
        float myblink = 1f;
        int running = 0;

        #endregion

        #region camera variables

        Camera2d cam = new Camera2d();
        Viewport view = new Viewport();
        Matrix projectionMatrix;

        Vector2 top_left = new Vector2(0, 0);
        Vector2 final_cam = new Vector2(0, 0);
        Vector2 old_cam = new Vector2(0, 0);

        float cam_distance = 0f;
        float cam_distance_Y = 0f;

        #endregion

        #region map variables

        int[,] map = new int[50, 50];
        int[,] backmap = new int[50, 50];
        int max_x = 12, max_y = 10;

        Rectangle[] title_rectangles = new Rectangle[3];

        #endregion

        #region game variables

        Vector2 mouse = new Vector2(400, 240);
        float mousesize = 0.5f;
        float pulse_A = 0.6f;
        float mousespin = 0;

        bool thePlayer = false;
        bool mouseshrink = false;
        bool inmenu = true;
        bool ingame = false;
        int mouseready = -1;
        int mouseitem = -1;
        /// <summary>
        /// Controller index whose sign-in or sign-out triggers a reset, put back to PlayerIndex.One
        /// after each reset.
        /// </summary>
        PlayerIndex myIndex = PlayerIndex.One;

        #endregion

        #region menu variables
        menubutton[] buttons = new menubutton[47];
        #endregion

        #region input variables

        GamePadState current, old;

        #endregion

        /// <summary>
        /// reset anything from previous games for new player login
        /// </summary>
        private void reset_for_signing_in_out()
        {
            // Save data is reset first, so the new player never inherits the previous player's
            // saved progress.
            saveThread.ResetSaveData();
            questdate = DateTime.Now;
            // LINQ Count() on an array gives its length, so every quest entry is reset.
            for (int i = 0; i < quest.Count(); i++)
            {
                quest[i] = 1;
            }
            for (int i = 0; i < mpmessages.Count(); i++)
            {
                mpmessages[i] = "";
                // Set inside the loop, but it ends at zero either way, which clears any message
                // display lifetime.
                mpmessage_life = 0;
            }
            for (int i = 0; i < pickups.Count(); i++)
            {
                // Each pickup is replaced by a fresh object, given a zero position and an empty
                // name, then reset.
                pickups[i] = new Pickup();
                pickups[i].New_Pickup(new Vector2(0, 0), "");
                pickups[i].Reset();
            }
            for (int i = 0; i < popups.Count(); i++)
            {
                // A lifespan of zero marks each popup slot as unused.
                popups[i] = new Popup(new Vector2(0, 0), 0, "", Color.White);
                popups[i].lifespan = 0;
            }
            for (int i = 0; i < enemy.Count(); i++)
            {
                Enemy my_enemy = new Enemy(new Vector2(0, 0), "");
                my_enemy.active = false;
                enemy[i] = my_enemy;
            }
            for (int i = 0; i < debris.Count(); i++)
            {
                Debris new_debris = new Debris(0, new Vector2(0, 0));
                debris[i] = new_debris;
                debris[i].active = false;
            }
            for (int i = 0; i < blood.Count(); i++)
            {
                Blood new_blood = new Blood(0, new Vector2(0, 0));
                blood[i] = new_blood;
                blood[i].active = false;
            }
            for (int i = 0; i < bullet.Count(); i++)
            {
                Bullet new_bullet = new Bullet(0, Vector2.Zero, 0, 0, SpriteEffects.None, 0, "");
                bullet[i] = new_bullet;
                bullet[i].active = false;
            }
            for (int i = 0; i < my_inventory.Count(); i++)
            {
                my_inventory[i].name = "";
                my_inventory[i].passive = "";
                my_inventory[i].flavor = "";
                my_inventory[i].passive_amount = 0;
            }
            for (int i = 0; i < my_vault.Count(); i++)
            {
                my_vault[i].name = "";
                my_vault[i].passive = "";
                my_vault[i].flavor = "";
                my_vault[i].passive_amount = 0;
            }
            // Dictionary entry 2 goes into slot 3 and entry 3 into slot 2, so the gun sprite below
            // is read from slot 3.
            my_equipment[0] = read_item_dictionary(0);
            my_equipment[1] = read_item_dictionary(1);
            my_equipment[3] = read_item_dictionary(2);
            my_equipment[2] = read_item_dictionary(3);
            // R.Next(4, 19) yields 4 to 18 inclusive, so slot 4 gets one of fifteen dictionary
            // entries at random.
            my_equipment[4] = read_item_dictionary(R.Next(4, 19));
            myhead = my_equipment[0].which;
            mybody = my_equipment[1].which;
            mygun = my_equipment[3].which;
            // Legs always start at sprite 0, whatever item was placed in slot 2.
            mylegs = 0;
            // Runs only after all five slots and the sprite indices are set, so it sees the whole
            // new loadout.
            get_totals();
        }

        /// <summary>
        /// restart game after new sign in
        /// </summary>
        private void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            // Reacts only to the tracked controller, and only once a player has been established,
            // so other controllers signing in change nothing.
            if (e.Gamer.PlayerIndex == myIndex)
            {
                if (thePlayer == true)
                {
                    reset_for_signing_in_out();
                    inmenu = true;
                    ingame = false;
                    SetupMenu("Main");
                    if (availableSessions != null)
                    {
                        availableSessions.Dispose();
                        // Spins until the collection reports disposal before dropping the
                        // reference.
                        while (!availableSessions.IsDisposed) { }
                        availableSessions = null;
                    }
                    if (networkSession != null)
                    {
                        networkSession.Dispose();
                        while (!networkSession.IsDisposed) { }
                        networkSession = null;
                    }
                    // Clearing the player, device and async result forces storage selection and
                    // login to start over for the next player.
                    thePlayer = false;
                    myIndex = PlayerIndex.One;
                    myGamer = null;
                    know_device = false;
                    Remember_Device = null;
                    result = null;
                    ask_once = true;
                    is_saving = 2;
                    saveOngoing = false;
                    I_ASKED = false;
                    saveThread.result = null;
                }
            }
        }

        /// <summary>
        /// restart game after sign out
        /// </summary>
        private void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            // Same reset sequence as the sign-in handler, triggered when the tracked player signs
            // out.
            if (e.Gamer.PlayerIndex == myIndex)
            {
                if (thePlayer == true)
                {
                    reset_for_signing_in_out();
                    inmenu = true;
                    ingame = false;
                    SetupMenu("Main");
                    if (availableSessions != null)
                    {
                        availableSessions.Dispose();
                        while (!availableSessions.IsDisposed) { }
                        availableSessions = null;
                    }
                    if (networkSession != null)
                    {
                        networkSession.Dispose();
                        while (!networkSession.IsDisposed) { }
                        networkSession = null;
                    }
                    thePlayer = false;
                    myIndex = PlayerIndex.One;
                    myGamer = null;
                    know_device = false;
                    Remember_Device = null;
                    result = null;
                    ask_once = true;
                    is_saving = 2;
                    saveOngoing = false;
                    I_ASKED = false;
                    saveThread.result = null;
                }
            }
        }

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Adding the gamer services component lets SignedInGamer events and
            // Gamer.SignedInGamers work during the game.
            Components.Add(new GamerServicesComponent(this));

            // These static events fire for any controller, which is why each handler checks
            // PlayerIndex itself.
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
        }

        /// <summary>
        /// check a level change to see if the player beat the level or died after switching levels which collision updated to
        /// </summary>
        public void check_next_level()
        {
            // A player who died on the level change respawns at full life at the level start, with
            // leg offset set back to its initial value.
            if (life <= 0)
            {
                life = lifemax;
                bodypos = levelsstarting_spot;
                legpos = new Vector2(-2f, -8f);
            }
            // Takes the local path when there is no gamer, the game is a trial, or the player is
            // not signed in to Live with online session privileges; the null check runs first, so
            // SignedInGamers is not read when no gamer exists.
            if (myGamer == null || (istrial == true) || !(Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions))
            {
                if (highest_level == current_level)
                {
                    // Example: highest_level 3 and current_level 3 gives highest_level 4 and a
                    // "New Level Unlocked!" popup, while current_level 2 gives only "Level
                    // Complete!".
                    highest_level++;
                    Add_Popup(new Vector2(bodypos.X - 100, bodypos.Y), 100, "New Level Unlocked!", Color.Orange);
                }
                else
                    Add_Popup(new Vector2(bodypos.X - 75, bodypos.Y), 100, "Level Complete!", Color.Orange);
            }
            else // you're the host, so the player is already on the new level when this is opened
                if (networkSession.SessionProperties[1] == prestige)// if prestige changed, ignore
                {
                    if (highest_level == current_level)
                    {
                        highest_level++;
                        Add_Popup(new Vector2(bodypos.X - 100, bodypos.Y), 100, "New Level Unlocked!", Color.Orange);
                    }
                    else
                        Add_Popup(new Vector2(bodypos.X - 75, bodypos.Y), 100, "Level Complete!", Color.Orange);
                }
        }

        public void play_sound_nearby(int mysound, Vector2 nearby)
        {
            // Plays only within 1200 units of the player's body position, so distant events make
            // no sound.
            if (Vector2.Distance(bodypos, nearby) <= 20 * 60)
            {
                if (sound_timer[mysound] == 0)
                {
                    sounds[mysound].Play();
                    // Blocks the same sound index until update_sound_timer has run five more
                    // times, so overlapping triggers do not stack the effect.
                    sound_timer[mysound] = 5;
                }
            }
        }

        public void update_sound_timer()
        {
            // Counts each positive timer down by one per call and stops at zero, which lets the
            // sound play again.
            for (int i = 0; i < sound_timer.Count(); i++)
            {
                if (sound_timer[i] > 0)
                    sound_timer[i]--;
            }
        }

        public void Add_Message(string newmessage)
        {
            // Scans from the last slot down and fills the first empty one. With slots 4 and 3
            // filled, the message goes into slot 2, and it is dropped when no slot is empty.
            for (int i = mpmessages.Count() - 1; i > -1; i--)
            {
                if (mpmessages[i] == "")
                {
                    mpmessages[i] = newmessage;
                    break;
                }
            }
        }

    }
}
