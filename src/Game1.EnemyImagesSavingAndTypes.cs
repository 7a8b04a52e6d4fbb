/*
 * Runs the per-frame pass over the enemy list and holds the save and item record types.
 * Enemy_ImagesOnly first checks the flag and patrol win conditions. Then, for each active enemy,
 * it types an untyped one from its sprite index, refreshes its movement flags through can_move,
 * and applies contact damage and knockback to the player. It also spins rollies, updates the boss
 * bar, grants the level win when a boss dies, and fades dead enemies out until they are
 * deactivated. Every win path is guarded by you_win, so check_next_level and the item reward run
 * once per win, however many frames the condition holds.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
#endregion

namespace LootorDie2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        public struct SaveGameData
        {
            public long xp;
            public int level;
        }

        #region Methods
        
        public void Enemy_ImagesOnly()
        {
            int i;

            // For a flag win, while the flag bar is up and flag_timer is 0, every enemy's life is
            // zeroed so the death branch below fades them all out. The level then advances and an
            // item is added, and setting you_win afterwards makes later frames skip this work.
            if (flag_bar && flag_timer == 0)
            {
                flag_timer = 0;
                if (!you_win)
                {

                    // Music 3 is requested only when it isn't already the pending choice, and
                    // switch_music marks that new_music changed.
                    if (new_music != 3)
                    { new_music = 3; switch_music = true; }



                    for (i = 0; i < enemy.Count(); i++)
                    {
                        enemy[i].life = 0;
                    }
                    check_next_level();
                    add_random_item_to_inventory(0, 100);
                }
                you_win = true;
            }
            // The patrol win needs patrol_killed to equal exactly 100. Unlike the flag win, it
            // leaves enemy life as it is.
            if (patrol_bar && patrol_killed == 100)
            {
                if (!you_win)
                {

                    if (new_music != 3)
                    { new_music = 3; switch_music = true; }


                    check_next_level();
                    add_random_item_to_inventory(0, 100);
                }
                you_win = true;
            }
            // Stop_hitting lets only the first overlapping enemy in list order hurt the player in
            // one call. It also skips the body check for an enemy whose flag check already hit.
            bool stop_hitting = false;

            for (i = 0; i < enemy.Count(); i++)
            {

                if (enemy[i].active)
                {

                   // An enemy with an empty type gets one from its sprite index, where the first
                   // range containing myrectangle wins. Index 29 passes every bound up to 27 and
                   // lands in dillo (28–30). Reset then rewrites myrectangle to the type's own
                   // index, and old_pos is synced to the unchanged pos. An index above 76 matches
                   // nothing, so the enemy stays untyped.
                   if (enemy[i].type == "")
                   {
                       if (enemy[i].myrectangle <= 4 && enemy[i].type != "Grub") { enemy[i].Reset(enemy[i].pos, "Grub"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 9 && enemy[i].type != "Grub2") { enemy[i].Reset(enemy[i].pos, "Grub2"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 11 && enemy[i].type != "GrubFly") { enemy[i].Reset(enemy[i].pos, "GrubFly"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 16 && enemy[i].type != "longlegs") { enemy[i].Reset(enemy[i].pos, "longlegs"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 18 && enemy[i].type != "boss1") { enemy[i].Reset(enemy[i].pos, "boss1"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle == 19 && enemy[i].type != "rolly") { enemy[i].Reset(enemy[i].pos, "rolly"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 23 && enemy[i].type != "standy") { enemy[i].Reset(enemy[i].pos, "standy"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle == 24 && enemy[i].type != "flyrolly") { enemy[i].Reset(enemy[i].pos, "flyrolly"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle == 25 && enemy[i].type != "boss2") { enemy[i].Reset(enemy[i].pos, "boss2"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 27 && enemy[i].type != "ant") { enemy[i].Reset(enemy[i].pos, "ant"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 30 && enemy[i].type != "dillo") { enemy[i].Reset(enemy[i].pos, "dillo"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 34 && enemy[i].type != "spider") { enemy[i].Reset(enemy[i].pos, "spider"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 38 && enemy[i].type != "leach") { enemy[i].Reset(enemy[i].pos, "leach"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 42 && enemy[i].type != "boss3") { enemy[i].Reset(enemy[i].pos, "boss3"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 44 && enemy[i].type != "eyeball") { enemy[i].Reset(enemy[i].pos, "eyeball"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 46 && enemy[i].type != "plant") { enemy[i].Reset(enemy[i].pos, "plant"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 51 && enemy[i].type != "shark") { enemy[i].Reset(enemy[i].pos, "shark"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 57 && enemy[i].type != "boss4") { enemy[i].Reset(enemy[i].pos, "boss4"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 61 && enemy[i].type != "xamarin") { enemy[i].Reset(enemy[i].pos, "xamarin"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 65 && enemy[i].type != "mine") { enemy[i].Reset(enemy[i].pos, "mine"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle == 66 && enemy[i].type != "sniper") { enemy[i].Reset(enemy[i].pos, "sniper"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 70 && enemy[i].type != "boss5") { enemy[i].Reset(enemy[i].pos, "boss5"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle == 71 && enemy[i].type != "tank") { enemy[i].Reset(enemy[i].pos, "tank"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 73 && enemy[i].type != "squid") { enemy[i].Reset(enemy[i].pos, "squid"); enemy[i].old_pos = enemy[i].pos; }
                       else if (enemy[i].myrectangle <= 76 && enemy[i].type != "ufo") { enemy[i].Reset(enemy[i].pos, "ufo"); enemy[i].old_pos = enemy[i].pos; }
                   }//grub

                   // Each enemy's four movement flags come from the shared *_check fields. They
                   // are set to true, can_move(i) runs, and the results are copied onto this
                   // enemy, so these steps must stay in this order.
                   can_down_check = can_up_check = can_left_check = can_right_check = true;
                   this.can_move(i);

                   enemy[i].can_down = can_down_check;
                   enemy[i].can_up = can_up_check;
                   enemy[i].can_left = can_left_check;
                   enemy[i].can_right = can_right_check;

                   if (enemy[i].life > 0)
                   {
                       if (enemy[i].flashing < 100) { enemy[i].flashing += 5; }

                       // Contact damage applies only when myblink is 1 and the player is still
                       // alive; this is Game1's own life, not the enemy's.
                       if (myblink == 1 && life > 0 && !stop_hitting)
                       {

                           if (flag_bar)
                           {
                               // The flag box spans 40 pixels either side of flagpos.X and runs
                               // from flagpos.Y to 100 below it. It is tested against the enemy's
                               // sprite rectangle centred on pos, and an overlap damages the
                               // player through life and bodypos.
                               if (flagpos.X + 40 >= enemy[i].pos.X - enemies_rectangles[enemy[i].myrectangle].Width / 2 && flagpos.X - 40 <= enemy[i].pos.X + enemies_rectangles[enemy[i].myrectangle].Width / 2)
                               {
                                   if (flagpos.Y + 100 >= enemy[i].pos.Y - enemies_rectangles[enemy[i].myrectangle].Height / 2 && flagpos.Y <= enemy[i].pos.Y + enemies_rectangles[enemy[i].myrectangle].Height / 2)
                                   {

                                       stop_hitting = true;
                                       // A hit clears back_to_main_menu and prompt_me.
                                       if (back_to_main_menu)
                                       {
                                           back_to_main_menu = false;
                                           prompt_me = false;
                                       }
                                       play_sound_nearby(9, bodypos);
                                       got_hit = 50;
                                       // A hit also closes the inventory and resets amdragging to
                                       // -1.
                                       if (inventory) { inventory = false; amdragging = -1; }
                                       Vector2 ninpos = new Vector2(0, 0);
                                       for (int k = 0; k < 3; k++)
                                       {
                                           // Spawns three kind-2 blood particles at random points
                                           // inside the player's body rectangle. Random.Next
                                           // excludes its upper bound.
                                           ninpos.X = R.Next((int)(bodypos.X - bodies_rectangles[mybody].Width / 2), (int)(bodypos.X + bodies_rectangles[mybody].Width / 2));
                                           ninpos.Y = R.Next((int)(bodypos.Y - bodies_rectangles[mybody].Height / 2), (int)(bodypos.Y + bodies_rectangles[mybody].Height / 2));
                                           Add_Blood(2, ninpos);
                                       }


                                       // Enemy damage scales as 1 + p × (scale + bonus × p), with
                                       // p taken from session property 1. With p = 2, a scale of
                                       // 0.5 and a bonus of 0.1, that is 1 + 2 × 0.7 = 2.4.
                                       float this_scalevalue = (1)
                                           + networkSession.SessionProperties[1].Value
                                           * (enemy_prestige_scale + enemy_prestige_bonus * networkSession.SessionProperties[1].Value);

                                       int adjust_enemy_damage = (int)((enemy[i].damage) * this_scalevalue);
                                       // A positive stealarmor halves the scaled damage and adds
                                       // 1, so 100 becomes 51.
                                       if (stealarmor > 0) { adjust_enemy_damage = (int)(adjust_enemy_damage / 2f) + 1; }


                                       // Armor can cut damage to half at most. With damage 80 and
                                       // armor 50, 40 ≤ 50, so the player loses 40. With armor 20
                                       // the player loses 80 − 20 = 60. The red popup shows the
                                       // same amount left of and above the body.
                                       if (adjust_enemy_damage / 2 <= armor)
                                       {
                                           life -= adjust_enemy_damage / 2;
                                           Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, (adjust_enemy_damage / 2).ToString(), Color.Red);
                                       }
                                       else
                                       {
                                           life -= adjust_enemy_damage - armor;
                                           Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, (adjust_enemy_damage - armor).ToString(), Color.Red);
                                       }

                                       ground_slaming = false;

                                       // Knockback pushes the player away from the enemy's centre
                                       // and upward, 6 pixels each way.
                                       if (bodypos.X < enemy[i].pos.X) { force = new Vector2(-6, -6); }
                                       else { force = new Vector2(6, -6); }
                                       this.if_dead();
                                   }
                               }
                           }


                           // The player's own box reaches 25 pixels either side, 25 below bodypos
                           // and 35 above it, and is tested against the same enemy rectangle.
                           if (!stop_hitting && bodypos.X + 25 >= enemy[i].pos.X - enemies_rectangles[enemy[i].myrectangle].Width / 2 && bodypos.X - 25 <= enemy[i].pos.X + enemies_rectangles[enemy[i].myrectangle].Width / 2)
                           {
                               if (bodypos.Y + 25 >= enemy[i].pos.Y - enemies_rectangles[enemy[i].myrectangle].Height / 2 && bodypos.Y - 35 <= enemy[i].pos.Y + enemies_rectangles[enemy[i].myrectangle].Height / 2)
                               {
                                   
                                   stop_hitting = true;
                                   if (back_to_main_menu)
                                   {
                                       back_to_main_menu = false;
                                       prompt_me = false;
                                   }
                                   play_sound_nearby(9, bodypos);
                                   got_hit = 50;
                                   if (inventory) { inventory = false; amdragging = -1; }
                                   Vector2 ninpos = new Vector2(0, 0);
                                   for (int k = 0; k < 3; k++)
                                   {
                                       ninpos.X = R.Next((int)(bodypos.X - bodies_rectangles[mybody].Width / 2), (int)(bodypos.X + bodies_rectangles[mybody].Width / 2));
                                       ninpos.Y = R.Next((int)(bodypos.Y - bodies_rectangles[mybody].Height / 2), (int)(bodypos.Y + bodies_rectangles[mybody].Height / 2));
                                       Add_Blood(2, ninpos);
                                   }


                                   float this_scalevalue = (1)
                                       + networkSession.SessionProperties[1].Value
                                       * (enemy_prestige_scale + enemy_prestige_bonus * networkSession.SessionProperties[1].Value);

                                   int adjust_enemy_damage = (int)((enemy[i].damage) * this_scalevalue);
                                   if (stealarmor > 0) { adjust_enemy_damage = (int)(adjust_enemy_damage / 2f) + 1; }


                                   if (adjust_enemy_damage / 2 <= armor)
                                   {
                                       life -= adjust_enemy_damage / 2;
                                       Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, (adjust_enemy_damage / 2).ToString(), Color.Red);
                                   }
                                   else
                                   {
                                       life -= adjust_enemy_damage - armor;
                                       Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, (adjust_enemy_damage - armor).ToString(), Color.Red);
                                   }

                                   ground_slaming = false;

                                   if (bodypos.X < enemy[i].pos.X) { force = new Vector2(-6, -6); }
                                   else { force = new Vector2(6, -6); }
                                   this.if_dead();
                               }
                           }
                       }//you hitting enemy

                          // A rolly spins 0.15 per frame, with the sign set by its sprite flip.
                          // Wrapping by 6.28, about one full turn, keeps rot within one turn
                          // either way.
                          if (enemy[i].type == "rolly")
                          {
                              if (enemy[i].reverse == SpriteEffects.None)
                              {
                                  enemy[i].rot -= 0.15f;
                                  if (enemy[i].rot < -6.28f) { enemy[i].rot += 6.28f; }
                              }
                              else
                              {
                                  enemy[i].rot += 0.15f;
                                  if (enemy[i].rot > 6.28f) { enemy[i].rot -= 6.28f; }
                              }
                          }

                       // For the numbered bosses, boss_life takes the boss's raw life while
                       // boss_lifemax is fixed at 100.
                       if (enemy[i].type == "boss1" || enemy[i].type == "boss2" || enemy[i].type == "boss3" || enemy[i].type == "boss4" || enemy[i].type == "boss5")
                       {
                           boss_bar = true;
                           boss_lifemax = 100;
                           boss_life = enemy[i].life;
                       }
                       // Squid, tank and ufo share one boss bar that combines the lives of enemies
                       // 0, 1 and 2. Each part's life arrives as its percentage of the three
                       // parts' whole, so the sum is on the bar's 0 to 100 scale.
                       if (enemy[i].type == "squid" || enemy[i].type == "tank" || enemy[i].type == "ufo")
                       {
                           boss_bar = true;
                           boss_lifemax = 100;
                           boss_life = enemy[0].life + enemy[1].life + enemy[2].life;
                       }


                   }//life>0
                   else
                   {
                       // The three-part boss counts as beaten only when slots 0, 1 and 2 are all
                       // at 0 life or below. The check runs for whichever of those types is
                       // processed while dead. Boss wins pass 100, 100 to
                       // add_random_item_to_inventory, where the flag and patrol wins pass 0, 100.
                       if (enemy[i].type == "squid" || enemy[i].type == "tank" || enemy[i].type == "ufo")
                       {
                           if (enemy[0].life <= 0 && enemy[1].life <= 0 && enemy[2].life <= 0)
                           {
                               boss_bar = false; boss_life = 0; boss_lifemax = 0;
                               if (!you_win)
                               {

                                   if (new_music != 3)
                                   { new_music = 3; switch_music = true; }


                                   check_next_level();
                                   add_random_item_to_inventory(100, 100);
                               }
                               you_win = true;
                           }
                       }
                       else if (enemy[i].type == "boss1" || enemy[i].type == "boss2" || enemy[i].type == "boss3" || enemy[i].type == "boss4" || enemy[i].type == "boss5")
                       {
                           boss_bar = false; boss_life = 0; boss_lifemax = 0;
                           if (!you_win)
                           {

                               if (new_music != 3)
                               { new_music = 3; switch_music = true; }


                               check_next_level();
                               add_random_item_to_inventory(100, 100);
                           }
                           you_win = true;
                       }

                       // A dead enemy loses 5 opacity per frame, so from full it takes 20 frames
                       // before the check below deactivates it.
                       if (enemy[i].flashing > 0) { enemy[i].flashing -= 5; }
                   }

                   // Reaching 0 opacity deactivates the enemy and pins its life at 0.
                   if (enemy[i].flashing <= 0)
                   {
                       enemy[i].active = false;
                       enemy[i].life = 0;
                   }


                }
            }
        }

        /// <summary>
        /// Starts the generic save thread.
        /// </summary>
        void BeginSave()
        {
            saveThread.Save(Content, Remember_Device);
        }

        /// <summary>
        /// Starts the generic load thread.
        /// </summary>
        void BeginLoad()
        {
            saveThread.Load(Content, Remember_Device);
        }
        #endregion

        /// <summary>
        /// Same fields as item_dictionary_entry, plus passive and passive_amount.
        /// </summary>
        public struct inventory_entry
        {
            public string type;
            public int which;
            public string name;
            public string flavor;
            public int life;
            public int armor;
            public int damage;
            public string passive;
            public int passive_amount;
        }

        public struct item_dictionary_entry
        {
            public string type;
            public int which;
            public string name;
            public string flavor;
            public int life;
            public int armor;
            public int damage;
        }

        struct menubutton
        {
            public Vector2 pos;
            public string text;
        }

        public struct missionoption
        {
            public Vector2 pos;
            public string text;
            public int level;
        }
    }
}
