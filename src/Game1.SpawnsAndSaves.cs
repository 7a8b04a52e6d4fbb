/*
 * Spawns enemies at flag or patrol points, returns to the main menu after a network write failure,
 * and copies persistent player data between the live game fields and saveThread.Save_Data. Both
 * spawn methods take a level number, pick a spawn index q from their location list, and try to add
 * an enemy whose type and pixel offset depend on that level. A successful spawn scatters debris
 * and, for an online, non-trial player, writes a newslime packet carrying q. DoSaveGame and
 * DoLoadGame mirror each other field by field, and DoLoadGame also fills default equipment and
 * recomputes totals.
 */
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

namespace LootorDie2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// Spawns one enemy at an entry of flag_spawn_locations chosen by R.Next; only levels 30,
        /// 23, 6, 12 and 17 have a case, so any other l adds nothing and skips the debris and
        /// packet.
        /// </summary>
        public void flag_spawn_enemy(int l)
        {
            // q is reused below for the enemy position, the debris centre and the packet, so all
            // three refer to the same spawn point.
            int q = R.Next(0, (flag_spawn_locations.Count()));

            // Set only when Add_Enemy returns something other than -1, so a rejected spawn
            // produces no debris and no packet.
            bool ok = false;
            if (l == 30)
            {
                // The +50/+27 offset is added to the stored point; for example, a point at (300,
                // 500) gives a xamarin at (350, 527).
                if (Add_Enemy(new Vector2(flag_spawn_locations[q].X + 50, flag_spawn_locations[q].Y + 27), "xamarin") != -1) ok = true;
                
            }
            if (l == 23)
            {
                // The spawn point's height decides the type: at Y = 650 a shark goes to (X+50,
                // 719); at Y = 700 or more an eyeball goes to (X+50, Y+50).
                if (flag_spawn_locations[q].Y < 700)
                {
                    if (Add_Enemy(new Vector2(flag_spawn_locations[q].X + 50, flag_spawn_locations[q].Y + 69), "shark") != -1) ok = true;
                }
                else if (Add_Enemy(new Vector2(flag_spawn_locations[q].X + 50, flag_spawn_locations[q].Y + 50), "eyeball") != -1) ok = true;
                
            }
            if (l == 6)
            {
                // R.Next(0, 2) is used as a two-way choice, and each kind has its own vertical
                // offset (longlegs 50 pixels higher).
                int kind = R.Next(0, 2);
                if (kind == 0) { if (Add_Enemy(flag_spawn_locations[q], "GrubFly") != -1) ok = true; }
                if (kind == 1) { if (Add_Enemy(new Vector2(flag_spawn_locations[q].X, flag_spawn_locations[q].Y - 50), "longlegs") != -1) ok = true; }
            }
            if (l == 12)
            {
                // Three-way choice; the vertical offset depends on the type (rolly 0, flyrolly
                // -55, standy -15).
                int kind = R.Next(0, 3);
                if (kind == 0) { if (Add_Enemy(new Vector2(flag_spawn_locations[q].X, flag_spawn_locations[q].Y), "rolly") != -1) ok = true; }
                if (kind == 1) { if (Add_Enemy(new Vector2(flag_spawn_locations[q].X, flag_spawn_locations[q].Y - 55), "flyrolly") != -1) ok = true; }
                if (kind == 2) { if (Add_Enemy(new Vector2(flag_spawn_locations[q].X, flag_spawn_locations[q].Y - 15), "standy") != -1) ok = true; }
            }
            if (l == 17)
            {
                if (Add_Enemy(new Vector2(flag_spawn_locations[q].X + 50, flag_spawn_locations[q].Y + 29), "dillo") != -1) ok = true;
            }
            
            if(ok==true)
            {
                // Twenty Add_Debris(15, ...) calls, each at a point within 40 pixels of the spawn
                // point on both axes; a point at (300, 500) gives X and Y in roughly 260..340 and
                // 460..540.
                Vector2 debris_spot=new Vector2(0,0);
                for (int s=0;s<20;s++)
                {
                    debris_spot.X=R.Next((int)(flag_spawn_locations[q].X-40),(int)(flag_spawn_locations[q].X+40));
                    debris_spot.Y=R.Next((int)(flag_spawn_locations[q].Y-40),(int)(flag_spawn_locations[q].Y+40));
                    Add_Debris(15,debris_spot);
                }
                // The packet is written only when myGamer is set, the signed-in gamer at myIndex
                // is on Live with online sessions allowed, and istrial is false.
                if (myGamer != null)
                    if((SignedInGamer.SignedInGamers[myIndex].IsSignedInToLive)&& (SignedInGamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions)&&(istrial==false))
                {
                        // Any exception from the two writes sends the game back to the main menu
                        // through exit_gracefully instead of propagating.
                        try
                        {
                    packetWriter.Write((byte)PacketType.newslime );
                    // q is cast to byte, so only spawn indices 0–255 are written unchanged.
                    packetWriter.Write((byte)q);
                }catch {exit_gracefully(); }
                }
            }

            
        }
        /// <summary>
        /// Leaves the current game for the main menu, saving first when a storage device is known,
        /// then disposes the session search results and the active network session.
        /// </summary>
        public void exit_gracefully()
        {
            // Set before any of the teardown steps that follow.
            host_quit=true;
           if (know_device==true)
           {
               // Requests a save and sets is_saving to 0, but only when know_device is true.
               GameSaveRequested = true;
               is_saving=0;
           }
           inmenu=true;
           ingame=false;
                    // The menu is built before the network objects are disposed.
                    SetupMenu("Main");
                    if(availableSessions!=null)
                    {
                        availableSessions.Dispose();
                        // Waits in a loop until IsDisposed reports true, and only then clears the
                        // field.
                        while(availableSessions.IsDisposed==false) {}
                        availableSessions=null;
                    }
                    if(networkSession!=null)
                    {
                        networkSession.Dispose();
                        while(networkSession.IsDisposed==false) {}
                        // Nulling the reference makes a second call skip this block, because of
                        // the null checks above.
                        networkSession=null;
                    }
        }
        /// <summary>
        /// Same flow as flag_spawn_enemy but over patrol_spawns, with its own level set (29, 24,
        /// 18, 5, 11) and enemy mixes, and it also counts down patrol_remaining.
        /// </summary>
        public void patrol_spawn_enemy(int l)
        {
            int q = R.Next(0, (patrol_spawns.Count()));

            bool ok = false;
            if (l == 29)
            {
                int kind = R.Next(0, 2);
                // Even roll gives a xamarin at +27; any other value gives a sniper at +52.
                if (kind == 0) { if (Add_Enemy(new Vector2(patrol_spawns[q].X + 50, patrol_spawns[q].Y + 27), "xamarin") != -1) ok = true; }
                else { if (Add_Enemy(new Vector2(patrol_spawns[q].X + 50, patrol_spawns[q].Y + 52), "sniper") != -1) ok = true; }
                
            }
            if (l == 24)
            {
                int kind = R.Next(0, 3);
                // Each of the three types has its own vertical offset (plant 38, shark 69, eyeball
                // 50); unlike the flag version, height does not decide the type here.
                if (kind == 0) { if (Add_Enemy(new Vector2(patrol_spawns[q].X + 50, patrol_spawns[q].Y + 38), "plant") != -1) ok = true; }
                if (kind == 1) { if (Add_Enemy(new Vector2(patrol_spawns[q].X + 50, patrol_spawns[q].Y + 69), "shark") != -1) ok = true; }
                if (kind == 2) { if (Add_Enemy(new Vector2(patrol_spawns[q].X + 50, patrol_spawns[q].Y + 50), "eyeball") != -1) ok = true; }
            }
            if (l == 18)
            {
                int kind = R.Next(0, 3);
                if (kind == 0) { if (Add_Enemy(new Vector2(patrol_spawns[q].X + 50, patrol_spawns[q].Y + 29), "dillo") != -1) ok = true; }
                if (kind == 1) { if (Add_Enemy(new Vector2(patrol_spawns[q].X + 50, patrol_spawns[q].Y + 64), "ant") != -1) ok = true; }
                // leach uses only the +50 horizontal offset, with no vertical offset.
                if (kind == 2) { if (Add_Enemy(new Vector2(patrol_spawns[q].X + 50, patrol_spawns[q].Y), "leach") != -1) ok = true; }

            }
            if (l == 5)
            {
                int kind = R.Next(0, 3);
                // Grub sits 21 pixels lower, GrubFly at the stored point, and longlegs 50 pixels
                // higher.
                if (kind == 0) { if (Add_Enemy(new Vector2(patrol_spawns[q].X, patrol_spawns[q].Y + 21), "Grub") != -1) ok = true; }
                if (kind == 1) { if (Add_Enemy(patrol_spawns[q], "GrubFly") != -1) ok = true; }
                if (kind == 2) { if (Add_Enemy(new Vector2(patrol_spawns[q].X, patrol_spawns[q].Y - 50), "longlegs") != -1) ok = true; }
               
            }
            if (l == 11)
            {
                int kind = R.Next(0, 3);
                if (kind == 0) { if (Add_Enemy(new Vector2(patrol_spawns[q].X, patrol_spawns[q].Y), "rolly") != -1) ok = true; }
                if (kind == 1) { if (Add_Enemy(new Vector2(patrol_spawns[q].X, patrol_spawns[q].Y - 55), "flyrolly") != -1) ok = true; }
                if (kind == 2) { if (Add_Enemy(new Vector2(patrol_spawns[q].X, patrol_spawns[q].Y - 15), "standy") != -1) ok = true; }
            }
            
            if(ok==true)
            {
                // Decremented only after a successful Add_Enemy, so failed spawns do not use up
                // the remaining patrol count.
                patrol_remaining--;
                Vector2 debris_spot=new Vector2(0,0);
                for (int s=0;s<20;s++)
                {
                    debris_spot.X=R.Next((int)(patrol_spawns[q].X-40),(int)(patrol_spawns[q].X+40));
                    debris_spot.Y=R.Next((int)(patrol_spawns[q].Y-40),(int)(patrol_spawns[q].Y+40));
                    Add_Debris(15,debris_spot);
                }
                // Same online and non-trial gate as in flag_spawn_enemy; the packet carries only
                // the type byte and the patrol index q.
                if (myGamer != null)
                    if((SignedInGamer.SignedInGamers[myIndex].IsSignedInToLive)&& (SignedInGamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions)&&(istrial==false))
                {
                     try
                        {
                    packetWriter.Write((byte)PacketType.newslime );
                    packetWriter.Write((byte)q);
                        }catch {exit_gracefully(); }
                }
            }

            
        }


        /// <summary>
        /// Copies the live progress into saveThread.Save_Data without writing anything to storage
        /// itself.
        /// </summary>
        public void DoSaveGame()
        {
            saveThread.Save_Data.prestige = prestige;
            saveThread.Save_Data.planet_selector = planetpick;
            saveThread.Save_Data.gems = gems;
            saveThread.Save_Data.dust = dust;
            saveThread.Save_Data.highest_level = highest_level;
            // Each loop is bounded by the live collection's Count, so every Save_Data array needs
            // at least that many slots.
            int c = 0;
            while (c < my_equipment.Count())
            {
                // Item fields are copied one by one into the existing Save_Data entries rather
                // than replacing those entries.
                saveThread.Save_Data.my_equipment[c].armor = my_equipment[c].armor;
                saveThread.Save_Data.my_equipment[c].damage = my_equipment[c].damage;
                saveThread.Save_Data.my_equipment[c].flavor = my_equipment[c].flavor;
                saveThread.Save_Data.my_equipment[c].life = my_equipment[c].life;
                saveThread.Save_Data.my_equipment[c].name = my_equipment[c].name;
                saveThread.Save_Data.my_equipment[c].passive = my_equipment[c].passive;
                saveThread.Save_Data.my_equipment[c].passive_amount = my_equipment[c].passive_amount;
                saveThread.Save_Data.my_equipment[c].type = my_equipment[c].type;
                saveThread.Save_Data.my_equipment[c].which = my_equipment[c].which;

                c++;
            }
            // c is reset before each collection so each loop starts at index 0.
            c = 0;
            while (c < my_inventory.Count())
            {
                saveThread.Save_Data.my_inventory[c].armor = my_inventory[c].armor;
                saveThread.Save_Data.my_inventory[c].damage = my_inventory[c].damage;
                saveThread.Save_Data.my_inventory[c].flavor = my_inventory[c].flavor;
                saveThread.Save_Data.my_inventory[c].life = my_inventory[c].life;
                saveThread.Save_Data.my_inventory[c].name = my_inventory[c].name;
                saveThread.Save_Data.my_inventory[c].passive = my_inventory[c].passive;
                saveThread.Save_Data.my_inventory[c].passive_amount = my_inventory[c].passive_amount;
                saveThread.Save_Data.my_inventory[c].type = my_inventory[c].type;
                saveThread.Save_Data.my_inventory[c].which = my_inventory[c].which;


                c++;
            }
            c = 0;
            while (c < my_vault.Count())
            {
                saveThread.Save_Data.my_vault[c].armor = my_vault[c].armor;
                saveThread.Save_Data.my_vault[c].damage = my_vault[c].damage;
                saveThread.Save_Data.my_vault[c].flavor = my_vault[c].flavor;
                saveThread.Save_Data.my_vault[c].life = my_vault[c].life;
                saveThread.Save_Data.my_vault[c].name = my_vault[c].name;
                saveThread.Save_Data.my_vault[c].passive = my_vault[c].passive;
                saveThread.Save_Data.my_vault[c].passive_amount = my_vault[c].passive_amount;
                saveThread.Save_Data.my_vault[c].type = my_vault[c].type;
                saveThread.Save_Data.my_vault[c].which = my_vault[c].which;


                c++;

            }

            // Exactly three quest entries are copied, along with questdate.
            saveThread.Save_Data.questdate = questdate;
            saveThread.Save_Data.quest[0] = quest[0];
            saveThread.Save_Data.quest[1] = quest[1];
            saveThread.Save_Data.quest[2] = quest[2];

        }

        /// <summary>
        /// The reverse of DoSaveGame: reads the fields back from saveThread.Save_Data, then fills
        /// default equipment if needed, sets the worn-item shortcuts and recomputes totals.
        /// </summary>
        public void DoLoadGame()
        {
            prestige = saveThread.Save_Data.prestige;
            planetpick = saveThread.Save_Data.planet_selector;
            gems = saveThread.Save_Data.gems;
            dust = saveThread.Save_Data.dust;
            highest_level = saveThread.Save_Data.highest_level;
            int c = 0;
            // Bounded by the live list's Count, so Save_Data must hold at least as many entries as
            // the live lists.
            while (c < my_equipment.Count())
            {
                my_equipment[c].armor = saveThread.Save_Data.my_equipment[c].armor;
                my_equipment[c].damage = saveThread.Save_Data.my_equipment[c].damage;
                my_equipment[c].flavor = saveThread.Save_Data.my_equipment[c].flavor;
                my_equipment[c].life = saveThread.Save_Data.my_equipment[c].life;
                my_equipment[c].name = saveThread.Save_Data.my_equipment[c].name;
                my_equipment[c].passive = saveThread.Save_Data.my_equipment[c].passive;
                my_equipment[c].passive_amount = saveThread.Save_Data.my_equipment[c].passive_amount;
                my_equipment[c].type = saveThread.Save_Data.my_equipment[c].type;
                my_equipment[c].which = saveThread.Save_Data.my_equipment[c].which;

                c++;
            }
            c = 0;
            while (c < my_inventory.Count())
            {
                my_inventory[c].armor = saveThread.Save_Data.my_inventory[c].armor;
                my_inventory[c].damage = saveThread.Save_Data.my_inventory[c].damage;
                my_inventory[c].flavor = saveThread.Save_Data.my_inventory[c].flavor;
                my_inventory[c].life = saveThread.Save_Data.my_inventory[c].life;
                my_inventory[c].name = saveThread.Save_Data.my_inventory[c].name;
                my_inventory[c].passive = saveThread.Save_Data.my_inventory[c].passive;
                my_inventory[c].passive_amount = saveThread.Save_Data.my_inventory[c].passive_amount;
                my_inventory[c].type = saveThread.Save_Data.my_inventory[c].type;
                my_inventory[c].which = saveThread.Save_Data.my_inventory[c].which;


                c++;
            }
            c = 0;
            while (c < my_vault.Count())
            {
                my_vault[c].armor = saveThread.Save_Data.my_vault[c].armor;
                my_vault[c].damage = saveThread.Save_Data.my_vault[c].damage;
                my_vault[c].flavor = saveThread.Save_Data.my_vault[c].flavor;
                my_vault[c].life = saveThread.Save_Data.my_vault[c].life;
                my_vault[c].name = saveThread.Save_Data.my_vault[c].name;
                my_vault[c].passive = saveThread.Save_Data.my_vault[c].passive;
                my_vault[c].passive_amount = saveThread.Save_Data.my_vault[c].passive_amount;
                my_vault[c].type = saveThread.Save_Data.my_vault[c].type;
                my_vault[c].which = saveThread.Save_Data.my_vault[c].which;


                c++;
            }

            // When the first saved equipment name is empty, slots 0 to 4 are replaced with
            // read_item_dictionary results; note that slot 3 takes entry 2 and slot 2 takes entry
            // 3.
            if (saveThread.Save_Data.my_equipment[0].name == "")
            {
                my_equipment[0] = read_item_dictionary(0);
                my_equipment[1] = read_item_dictionary(1);
                my_equipment[3] = read_item_dictionary(2);
                my_equipment[2] = read_item_dictionary(3);
                // Slot 4 takes an entry index from R.Next(4, 19), so it can differ between loads.
                my_equipment[4] = read_item_dictionary(R.Next(4, 19));

            }
            // Read after the default fill, so myhead, mybody and mygun come from the final
            // equipment in slots 0, 3 and 1.
            myhead = my_equipment[0].which;
            mybody = my_equipment[3].which;
            mygun = my_equipment[1].which;

            // Runs after every equipment slot is settled, so the totals reflect the loaded or
            // default items.
            get_totals();

            // Quest state is restored last, as the same three entries DoSaveGame writes.
            questdate = saveThread.Save_Data.questdate;
            quest[0] = saveThread.Save_Data.quest[0];
            quest[1] = saveThread.Save_Data.quest[1];
            quest[2] = saveThread.Save_Data.quest[2];

        }


    }
}
