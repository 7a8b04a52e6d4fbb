/*
 * Carries out the player's rune abilities, plus a few helpers for spawning and targeting, as part
 * of the partial Game1 class. Use_Ring finds the equipped rune by its name and sets the matching
 * slot cooldown. It then changes the player's life, force or status counters, spawns bullets and
 * debris, and, when online, writes event bytes to packetWriter. Draw_Rune_Recharged draws a
 * pulsing yellow halo around a rune icon, and Draw_Rune_Used draws a growing blue burst driven by
 * a frame counter that the caller holds by reference. Add_Pickup and Add_Enemy each fill the first
 * inactive slot of their pool; Add_Enemy runs only on the host and scales each enemy for player
 * count and prestige. return_nearest_ally picks an enemy's target from the ally positions or the
 * flag.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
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
        /// Fires the rune in equipment slot which: my_equipment[which].name picks the branch, and
        /// that branch sets a slot cooldown, applies its effect and spawns ten debris particles.
        /// Each branch that deals damage then writes its own event to packetWriter after the
        /// generic use event. Branches that only change local state (heals, shields, movement) send
        /// nothing beyond the generic event.
        /// </summary>
        public void Use_Ring(int which)
        {
            // The same online gate appears before every packet write in this file: a non-null
            // myGamer, a Live sign-in at myIndex with online-session privilege, and not istrial.
            // When any part fails, packets are skipped and only the local effect happens.
            if (myGamer != null)
            if (Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && !istrial)
            {
                try
                {
                    // Event 4 plus the equipment's which value announces the rune use. It is
                    // written before the name is checked, so a name that matches no case below
                    // still sends this event but sets no cooldown and has no effect.
                    packetWriter.Write((byte)4);
                    packetWriter.Write((byte)my_equipment[which].which);
                }
                catch
                {
                    // Any exception from the packet writes ends in exit_gracefully; the local rune
                    // effect below still runs afterwards.
                    exit_gracefully();
                }
            }
            // Matching is by exact display string, so renaming an item's name breaks its rune
            // without any error; unknown names fall through the switch with nothing done.
            string cool = my_equipment[which].name;
            switch (cool)
            {
                case "Rune: Self Heal":
                    {
                        // Every branch uses the same mapping: a which of 2 sets ring1cooldown, and
                        // every other value sets ring2cooldown.
                        if (which == 2)
                        {
                            this.ring1cooldown = 40;
                        }
                        else
                        {
                            this.ring2cooldown = 40;
                        }
                        // Heals half of lifemax, truncated to int; for example lifemax 150 gives
                        // +75.
                        this.life += (int)(lifemax * 0.5f);
                        Vector2 temppos = new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50);
                        // The popup sits left of the body by the body sprite's width and 50 pixels
                        // above, and shows the full heal amount even when the clamp below removes
                        // part of it.
                        Add_Popup(temppos, 100, "" + (int)(lifemax * 0.5f), Color.Green);
                        // The clamp runs after the add, so life can exceed lifemax only between
                        // these two statements.
                        if (life > lifemax)
                        {
                            life = lifemax;
                        }
                        // Ten debris of type 9 are placed around bodypos, with bounds 20 pixels
                        // either side on each axis passed to R.Next.
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20, (int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(9, tsdebrispos);
                        }
                    }
                    break;
                case "Rune: Boost Jump":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 10;
                        }
                        else
                        {
                            this.ring2cooldown = 10;
                        }
                        // Boost Jump only sets the jump_time counter to 240; whatever reads it
                        // acts on it.
                        this.jump_time = 240;
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20, (int)(bodypos.X + 20));
                            // Debris for the jump is at a fixed 25 pixels below bodypos, spread
                            // only along X, so it forms a line at the feet.
                            tsdebrispos.Y = (int)(bodypos.Y + 25);
                            Add_Debris(10, tsdebrispos);
                        }
                    }
                    break;
                case "Rune: Evasion":
                    {
                        // Evasion sets got_hit to 50 together with the dash force. Charge,
                        // Flank Shot and Ground Slam do the same.
                        this.got_hit = 50;

                        if (which == 2)
                        {
                            this.ring1cooldown = 15;
                        }
                        else
                        {
                            this.ring2cooldown = 15;
                        }

                        // The dash goes against the facing flag: FlipHorizontally gives force
                        // (-20, -8), otherwise (20, -8). The -8 Y part lifts the player slightly.
                        if (this.reverse == SpriteEffects.FlipHorizontally)
                        {
                            this.force = new Vector2(-20, -8);
                        }
                        else
                        {
                            this.force = new Vector2(20, -8);
                        }

                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20, (int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(13, tsdebrispos);
                        }
                    }
                    break;
                case "Rune: Fire Blast":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 20;
                        }
                        else
                        {
                            this.ring2cooldown = 20;
                        }
                        // Fire Blast damage is five times the player's damage; for example damage
                        // 12 gives 60 per bullet.
                        int bdamage = this.damage * 5;
                        // Two type 9 bullets at speed 10 start 10 pixels right and left of the gun
                        // position, with angles 0 and -3.14, which are opposite directions.
                        Add_Bullet(9, new Vector2(this.gunpos.X + this.bodypos.X + 10, this.gunpos.Y + this.bodypos.Y), 0f, 10f, SpriteEffects.None, bdamage, "player", -2);
                        Add_Bullet(9, new Vector2(this.gunpos.X + this.bodypos.X - 10, this.gunpos.Y + this.bodypos.Y), -3.14f, 10f, SpriteEffects.None, bdamage, "player", -2);
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            // Debris indices 0–4 go 50 pixels right of the body and 5–9 go 50
                            // pixels left, matching the two blast directions.
                            if (i < 5)
                            {
                                tsdebrispos.X = bodypos.X + 50;
                            }
                            else
                            {
                                tsdebrispos.X = bodypos.X - 50;
                            }
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 10,(int)(bodypos.Y + 10));
                            Add_Debris(12, tsdebrispos);
                        }
                        if (myGamer != null)
                        if (Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && !istrial)
                        {
                            try
                            {
                                // Event 9 carries the multiplied damage, so receivers get the
                                // final value rather than the base damage.
                                packetWriter.Write((byte)9);
                                // The cast to UInt16 keeps only the low 16 bits in an unchecked
                                // context, so damage values above 65535 wrap when sent.
                                packetWriter.Write((UInt16)bdamage);
                            }
                            catch
                            {
                                exit_gracefully();
                            }
                        }
                        
                    }
                    break;
                case "Rune: Charge":
                    {
                        // Charge sets got_hit to 50, as Evasion does, before firing its fan and
                        // pushing the player.
                        this.got_hit = 50;
                        if (which == 2)
                        {
                            this.ring1cooldown = 25;
                        }
                        else
                        {
                            this.ring2cooldown = 25;
                        }
                        // Charge chooses direction from gun_reverse, not reverse, so the fan and
                        // push follow the gun's facing.
                        if (this.gun_reverse == SpriteEffects.FlipHorizontally)
                        {
                            // Three type 4 bullets at speed 16 and base damage fan out 0.15 rad
                            // either side of 3.14, and the push is (-15, -8); the other branch
                            // uses 0 ± 0.15 with push (15, -8).
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X - 10, this.gunpos.Y + this.bodypos.Y), 2.99f, 16, SpriteEffects.None, this.damage, "player", -2);
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X - 10, this.gunpos.Y + this.bodypos.Y), 3.14f, 16, SpriteEffects.None, this.damage, "player", -2);
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X - 10, this.gunpos.Y + this.bodypos.Y), 3.29f, 16, SpriteEffects.None, this.damage, "player", -2);
                            force = new Vector2(-15, -8);
                        }
                        else
                        {
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X + 10, this.gunpos.Y + this.bodypos.Y), -0.15f, 16, SpriteEffects.None, this.damage, "player", -2);
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X + 10, this.gunpos.Y + this.bodypos.Y), 0f, 16, SpriteEffects.None, this.damage, "player", -2);
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X + 10, this.gunpos.Y + this.bodypos.Y), 0.15f, 16f, SpriteEffects.None, this.damage, "player", -2);
                            this.force = new Vector2(15, -8);
                        }
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20,(int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(19, tsdebrispos);
                        }
                        if (myGamer != null)
                        if (Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && !istrial)
                        {
                            try
                            {
                                // Event 10 sends the unmultiplied base damage because Charge
                                // bullets use this.damage directly.
                                packetWriter.Write((byte)10);
                                packetWriter.Write((UInt16)this.damage);
                            }
                            catch
                            {
                                exit_gracefully();
                            }
                        }
                        
                    }
                    break;
                case "Rune: Heat Wave":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 20;
                        }
                        else
                        {
                            this.ring2cooldown = 20;
                        }
                        // Heat Wave damage is three times base; for example damage 10 gives 30 for
                        // each of the eight bullets.
                        int bdamage = this.damage * 3;
                        // The eight type 9 bullets all start at the gun position, with angles in
                        // steps of 0.785 rad (about 45 degrees), covering a full circle at speed
                        // 10.
                        Add_Bullet(9, new Vector2(this.gunpos.X + this.bodypos.X, this.gunpos.Y + this.bodypos.Y), 0f, 10f, SpriteEffects.None, bdamage, "player", -2);
                        Add_Bullet(9, new Vector2(this.gunpos.X + this.bodypos.X, this.gunpos.Y + this.bodypos.Y), -3.14f, 10f, SpriteEffects.None, bdamage, "player", -2);
                        Add_Bullet(9, new Vector2(this.gunpos.X + this.bodypos.X, this.gunpos.Y + this.bodypos.Y), -1.57f, 10f, SpriteEffects.None, bdamage, "player", -2);
                        Add_Bullet(9, new Vector2(this.gunpos.X + this.bodypos.X, this.gunpos.Y + this.bodypos.Y), 1.57f, 10f, SpriteEffects.None, bdamage, "player", -2);
                        Add_Bullet(9, new Vector2(this.gunpos.X + this.bodypos.X, this.gunpos.Y + this.bodypos.Y), -2.355f, 10f, SpriteEffects.None, bdamage, "player", -2);
                        Add_Bullet(9, new Vector2(this.gunpos.X + this.bodypos.X, this.gunpos.Y + this.bodypos.Y), 2.355f, 10f, SpriteEffects.None, bdamage, "player", -2);
                        Add_Bullet(9, new Vector2(this.gunpos.X + this.bodypos.X, this.gunpos.Y + this.bodypos.Y), -0.785f, 10f, SpriteEffects.None, bdamage, "player", -2);
                        Add_Bullet(9, new Vector2(this.gunpos.X + this.bodypos.X, this.gunpos.Y + this.bodypos.Y), 0.785f, 10f, SpriteEffects.None, bdamage, "player", -2);
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            if (i < 5)
                            {
                                tsdebrispos.X = bodypos.X + 50;
                            }
                            else
                            {
                                tsdebrispos.X = bodypos.X - 50;
                            }
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 10,(int)(bodypos.Y + 10));
                            // The debris layout is the same as Fire Blast's two clusters at ±50
                            // pixels, with debris type 20.
                            Add_Debris(20, tsdebrispos);
                        }
                        if (myGamer != null)
                        if (Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && !istrial)
                        {
                            try
                            {
                                // Event 11 sends the tripled damage.
                                packetWriter.Write((byte)11);
                                packetWriter.Write((UInt16)bdamage);
                            }
                            catch
                            {
                                exit_gracefully();
                            }
                        }
                        
                    }
                    break;
                case "Rune: Earth Barrier":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 30;
                        }
                        else
                        {
                            this.ring2cooldown = 30;
                        }
                        // Earth Barrier and Fire Shield each set a counter to 12 and a 30
                        // cooldown; other code reads these counters.
                        this.earth_barrier = 12;
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20,(int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(21, tsdebrispos);
                        }
                    }
                    break;
                case "Rune: Fire Shield":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 30;
                        }
                        else
                        {
                            this.ring2cooldown = 30;
                        }
                        // Fire Shield has the same pattern as Earth Barrier, with its own
                        // fire_shield counter and debris type 22.
                        this.fire_shield = 12;
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20, (int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(22, tsdebrispos);
                        }
                    }
                    break;
                case "Rune: Landmine":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 25;
                        }
                        else
                        {
                            this.ring2cooldown = 25;
                        }
                        // Landmine damage is six times base, the highest multiplier here alongside
                        // Ice Shot.
                        int bdamage = this.damage * 6;
                        // Bullet type 50 is placed 50 pixels left of the gun position with speed
                        // 0, so it stays where it is dropped.
                        Add_Bullet(50, new Vector2(this.gunpos.X + this.bodypos.X - 50, this.gunpos.Y + this.bodypos.Y), 0f, 0f, SpriteEffects.None, bdamage, "player", -2);
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20, (int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(46, tsdebrispos);
                        }
                        if (myGamer != null)
                        if (Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && !istrial)
                        {
                            try
                            {
                                // Event 12 sends the landmine's multiplied damage.
                                packetWriter.Write((byte)12);
                                packetWriter.Write((UInt16)bdamage);
                            }
                            catch
                            {
                                exit_gracefully();
                            }
                        }
                        
                    }
                    break;
                case "Rune: Flank Shot":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 15;
                        }
                        else
                        {
                            this.ring2cooldown = 15;
                        }
                        // Flank Shot also sets got_hit to 50 before moving the player.
                        this.got_hit = 50;
                        // Flank Shot uses reverse, not gun_reverse. It pairs each bullet fan with
                        // the opposite force sign from Charge: the fan around 3.14 comes with push
                        // (15, -8), and the fan around 0 with (-15, -8). Whichever way angle 3.14
                        // points, shots and push go in opposite directions.
                        if (this.reverse == SpriteEffects.None)
                        {
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X - 10, this.gunpos.Y + this.bodypos.Y), 2.99f, 16, SpriteEffects.None, this.damage, "player", -2);
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X - 10, this.gunpos.Y + this.bodypos.Y), 3.14f, 16, SpriteEffects.None, this.damage, "player", -2);
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X - 10, this.gunpos.Y + this.bodypos.Y), 3.29f, 16, SpriteEffects.None, this.damage, "player", -2);
                            force = new Vector2(15, -8);
                        }
                        else
                        {
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X + 10, this.gunpos.Y + this.bodypos.Y), -0.15f, 16, SpriteEffects.None, this.damage, "player", -2);
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X + 10, this.gunpos.Y + this.bodypos.Y), 0f, 16, SpriteEffects.None, this.damage, "player", -2);
                            Add_Bullet(4, new Vector2(this.gunpos.X + this.bodypos.X + 10, this.gunpos.Y + this.bodypos.Y), 0.15f, 16, SpriteEffects.None, this.damage, "player", -2);
                            force = new Vector2(-15, -8);
                        }
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            // Debris lands 30 pixels on the side given by reverse: left of the
                            // body when reverse is None, right when flipped.
                            if (reverse == SpriteEffects.None)
                            {
                                tsdebrispos.X = bodypos.X - 30;
                            }
                            else
                            {
                                tsdebrispos.X = bodypos.X + 30;
                            }
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(47, tsdebrispos);
                        }
                        if (myGamer != null)
                        if (Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && !istrial)
                        {
                            try
                            {
                                // Event 13 sends base damage, as Charge does, since these bullets
                                // are not multiplied.
                                packetWriter.Write((byte)13);
                                packetWriter.Write((UInt16)damage);
                            }
                            catch
                            {
                                exit_gracefully();
                            }
                        }
                        
                    }
                    break;
                case "Rune: Ground Slam":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 15;
                        }
                        else
                        {
                            this.ring2cooldown = 15;
                        }
                        this.got_hit = 50;
                        // Ground Slam sets ground_slaming and a purely vertical force of (0, 20),
                        // so it changes only the Y motion, at a larger size than the -8 lift of
                        // the dashes.
                        this.ground_slaming = true;
                        force = new Vector2(0, 20);
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20, (int)(bodypos.X + 20));
                            // Debris starts 30 pixels above bodypos, spread only along X.
                            tsdebrispos.Y = bodypos.Y - 30;
                            Add_Debris(48, tsdebrispos);
                        }
                    }
                    break;
                case "Rune: Healing Aura":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 40;
                        }
                        else
                        {
                            this.ring2cooldown = 40;
                        }
                        // Healing Aura uses 50 as a debris type, not as a cooldown.
                        Add_Debris(50, bodypos);
                        // Healing Aura changes no life here; besides the single type 50 debris at
                        // bodypos, only these ten type 49 particles are spawned.
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20, (int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(49, tsdebrispos);
                        }
                    }
                    break;
                case "Rune: Steal Armor":
                    {
                        // Steal Armor sets stealarmor to 12 before the cooldown; the order has no
                        // effect because neither step reads the other.
                        this.stealarmor = 12;
                        if (which == 2)
                        {
                            this.ring1cooldown = 25;
                        }
                        else
                        {
                            this.ring2cooldown = 25;
                        }
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20, (int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(57, tsdebrispos);
                        }
                    }
                    break;
                case "Rune: Ice Shot":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 15;
                        }
                        else
                        {
                            this.ring2cooldown = 15;
                        }
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20,(int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(58, tsdebrispos);
                        }
                        // Ice Shot damage is six times base; the debris is spawned before the
                        // bullet, unlike the other attack runes.
                        int bdamage = (damage * 6);
                        // A single type 51 bullet at speed 6 follows gunrot. When gun_reverse is
                        // None it starts 40 pixels left of the gun position at angle gunrot; when
                        // flipped it starts 40 pixels right at 3.14 + gunrot.
                        if (gun_reverse == SpriteEffects.None)
                        {
                            Add_Bullet(51, new Vector2(gunpos.X + bodypos.X - 40, gunpos.Y + bodypos.Y), gunrot, 6, SpriteEffects.None, bdamage, "player", -2);
                        }
                        else
                        {
                            Add_Bullet(51, new Vector2(gunpos.X + bodypos.X + 40, gunpos.Y + bodypos.Y), 3.14f + gunrot, 6, SpriteEffects.None, bdamage, "player", -2);
                        }
                        if (myGamer != null)
                        if (Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && !istrial)
                        {
                            try
                            {
                                // Event 14 sends the multiplied Ice Shot damage.
                                packetWriter.Write((byte)14);
                                packetWriter.Write((UInt16)bdamage);
                            }
                            catch
                            {
                                exit_gracefully();
                            }
                        }
                        
                    }
                    break;
                case "Rune: Shield":
                    {
                        // Shield sets its counter to 6, half the 12 used by the barrier and armor
                        // runes, with a 20 cooldown.
                        this.shield = 6;
                        if (which == 2)
                        {
                            this.ring1cooldown = 20;
                        }
                        else
                        {
                            this.ring2cooldown = 20;
                        }
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20, (int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(59, tsdebrispos);
                        }
                    }
                    break;
                case "Rune: Heal Party":
                    {
                        if (which == 2)
                        {
                            this.ring1cooldown = 30;
                        }
                        else
                        {
                            this.ring2cooldown = 30;
                        }
                        // Heal Party heals only while life is above 0, so a dead player gets no
                        // life back; the cooldown and particles still happen.
                        if (life > 0)
                        {
                            // Adds 33 percent of lifemax, truncated; for example lifemax 200 gives
                            // +66. The clamp comes before the popup here, but the popup still
                            // shows the unclamped amount.
                            this.life += (int)(this.lifemax * 0.33f);
                            if (life > lifemax)
                            {
                                life = lifemax;
                            }
                            Vector2 temppos = new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50);
                            Add_Popup(temppos, 100, "" + (int)(0.33f * lifemax), Color.Green);
                        }
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 tsdebrispos = new Vector2(0, 0);
                            tsdebrispos.X = R.Next((int)bodypos.X - 20, (int)(bodypos.X + 20));
                            tsdebrispos.Y = R.Next((int)bodypos.Y - 20, (int)(bodypos.Y + 20));
                            Add_Debris(60, tsdebrispos);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Draws a pulsing halo of three translucent yellow squares at rpos; it draws no icon
        /// itself and keeps no state, reading only runebackground.
        /// </summary>
        public void Draw_Rune_Recharged(Vector2 rpos)
        {
            // Drops the ones digit and divides by ten, then folds values above 5 back down. For
            // example, runebackground 73 gives 7, then 10 - 7 = 3; over 0 to 99 the glow rises
            // from 0 to 5 and falls back to 1.
            int glow = (this.runebackground - this.runebackground % 10) / 10;
            if (glow > 5)
            {
                glow = 10 - glow;
            }
            // Three stacked yellow squares, each a little smaller and brighter than the last, form
            // a soft pulsing halo around the 25x25 rune icon. The outer square reaches glow+8
            // past each edge.
            this.spriteBatch.Draw(yellow, new Rectangle((int)rpos.X - (glow + 8), (int)rpos.Y - (glow + 8), 25 + glow * 2 + 16, 25 + glow * 2 + 16), Color.White * 0.1f);
            // The middle and inner squares sit 6 and 2 pixels out past the glow, at 0.3 and 0.5
            // opacity, so the halo is brightest near the icon.
            this.spriteBatch.Draw(yellow, new Rectangle((int)rpos.X - (glow + 6), (int)rpos.Y - (glow + 6), 25 + glow * 2 + 12, 25 + glow * 2 + 12), Color.White * 0.3f);
            this.spriteBatch.Draw(yellow, new Rectangle((int)rpos.X - (glow + 2), (int)rpos.Y - (glow + 2), 25 + glow * 2 + 4, 25 + glow * 2 + 4), Color.White * 0.5f);
        }
        /// <summary>
        /// Plays a burst animation of one step per call, using runeamt as a frame counter held by
        /// the caller through ref.
        /// </summary>
        public void Draw_Rune_Used(Vector2 rpos, int which, ref int runeamt)
        {
            // Counts up before testing, so the first call draws frame 1 and frames 1 to 7 are
            // drawn.
            runeamt++;
            if (runeamt < 8)
            {
                // Growth is 4 pixels per frame on each side. Example: runeamt 3 gives glow 12, so
                // the icon is drawn at 25+48 = 73 pixels, offset 24 up and left.
                int glow = runeamt * 4;
                // The blue halo squares use twice the icon's growth offset plus 8, 6 and 2 pixels,
                // keeping each halo centered on the icon as the icon grows.
                this.spriteBatch.Draw(blue, new Rectangle((int)rpos.X - (glow * 2 + 8), (int)rpos.Y - (glow * 2 + 8), 25 + glow * 4 + 16, 25 + glow * 4 + 16), Color.White * 0.1f);
                this.spriteBatch.Draw(blue, new Rectangle((int)rpos.X - (glow * 2 + 6), (int)rpos.Y - (glow * 2 + 6), 25 + glow * 4 + 12, 25 + glow * 4 + 12), Color.White * 0.3f);
                this.spriteBatch.Draw(blue, new Rectangle((int)rpos.X - (glow * 2 + 2), (int)rpos.Y - (glow * 2 + 2), 25 + glow * 4 + 4, 25 + glow * 4 + 4), Color.White * 0.5f);
                // The rune icon is cut from the runes sheet with runes_rectangles[which] and
                // scaled to the same growing square, at full opacity.
                this.spriteBatch.Draw(runes, new Rectangle((int)rpos.X - glow * 2, (int)rpos.Y - glow * 2, 25 + glow * 4, 25 + glow * 4), new Rectangle?(runes_rectangles[which]), Color.White);
                return;
            }
            // On the eighth call nothing is drawn and the counter returns to 0, so a further call
            // would start again at frame 1.
            runeamt = 0;
        }

        /// <summary>
        /// Reuses the first pickup whose active flag is false; when every slot is active the pickup
        /// is dropped with no error.
        /// </summary>
        public void Add_Pickup(Vector2 pos, string type)
        {
            for (int i = 0; i < pickups.Count(); i++)
            {
                if (!pickups[i].active)
                {
                    pickups[i].New_Pickup(pos, type);
                    return;
                }
            }
        }
        /// <summary>
        /// Spawns an enemy into the first inactive pool slot and returns that slot index, or -1
        /// when this instance is not the host or no slot is free. Clients never spawn locally
        /// through this method; they get event 17 instead.
        /// </summary>
        public int Add_Enemy(Vector2 npos, string ntype)
        {
            if (ishost)
            {
                for (int i = 0; i < this.enemy.Count(); i++)
                {
                    if (!this.enemy[i].active)
                    {
                        this.enemy[i].Reset(npos, ntype);
                        // Random facing from R.Next(0, 2): 0 gives "left", anything else gives
                        // "right".
                        if (this.R.Next(0, 2) == 0)
                        {
                            this.enemy[i].direction = "left";
                        }
                        else
                        {
                            this.enemy[i].direction = "right";
                        }
                        // Adds 25 percent of the base life per found player, truncated before
                        // multiplying. For example, life 100 with foundPlayers 2 gives 25 * 2 =
                        // 50, so 150.
                        this.enemy[i].life += (int)(this.enemy[i].life * 0.25f) * this.foundPlayers;
                        // For "rolly", the random value is kept in decision_helper2 and the
                        // direction is chosen again from it, replacing the first choice.
                        if (this.enemy[i].type == "rolly")
                        {
                            this.enemy[i].decision_helper2 = this.R.Next(0, 2);
                            if (this.enemy[i].decision_helper2 == 0)
                            {
                                this.enemy[i].direction = "left";
                            }
                            else
                            {
                                this.enemy[i].direction = "right";
                            }
                        }
                        // With the flag bar active, every new enemy targets flagpos and turns
                        // toward it; an enemy exactly level with the flag in X keeps its random
                        // direction.
                        if (this.flag_bar)
                        {
                            this.enemy[i].decision_helper = true;
                            this.enemy[i].target = this.flagpos;
                            if (this.enemy[i].pos.X < this.enemy[i].target.X)
                            {
                                this.enemy[i].reverse = SpriteEffects.FlipHorizontally;
                                this.enemy[i].direction = "right";
                            }
                            if (this.enemy[i].pos.X > this.enemy[i].target.X)
                            {
                                this.enemy[i].reverse = SpriteEffects.None;
                                this.enemy[i].direction = "left";
                            }
                        }
                        // The prestige multiplier is prestige * (scale + bonus * prestige), which
                        // grows with the square of prestige. For example, prestige 2, scale 0.5
                        // and bonus 0.1 give 2 * 0.7 = 1.4.
                        float multi = this.prestige * (this.enemy_prestige_scale + this.enemy_prestige_bonus * prestige);
                        if (networkSession != null)
                        {
                            // In a network session, session property 1 replaces the local
                            // prestige, so every machine scales from the same shared value.
                            multi = networkSession.SessionProperties[1].Value * (this.enemy_prestige_scale + this.enemy_prestige_bonus * networkSession.SessionProperties[1].Value);
                        }
                        // This scaling applies to life that already includes the player-count
                        // bonus. For example, 150 with multi 1.4 becomes 150 + 210 = 360. Damage
                        // gets only the prestige scaling.
                        this.enemy[i].life += (int)(this.enemy[i].life * multi);
                        this.enemy[i].damage += (int)(this.enemy[i].damage * multi);
                        // The five boss types face None and start the boss bar at their fully
                        // scaled life.
                        if (this.enemy[i].type == "boss1" || this.enemy[i].type == "boss2" || this.enemy[i].type == "boss3" || this.enemy[i].type == "boss4" || this.enemy[i].type == "boss5")
                        {
                            this.enemy[i].reverse = SpriteEffects.None;
                            this.boss_bar = true;
                            this.boss_life = enemy[i].life;
                            this.boss_lifemax = enemy[i].life;
                        }
                        if (this.enemy[i].type == "squid" || this.enemy[i].type == "tank" || this.enemy[i].type == "ufo")
                        {
                            this.boss_bar = true;
                            // For squid, tank and ufo, the boss bar totals the lives in pool slots
                            // 0, 1 and 2, whichever slot i this enemy took. The sum counts
                            // whatever those three slots hold at this moment and is taken again
                            // each time one of these types spawns.
                            this.boss_lifemax = this.enemy[0].life + this.enemy[1].life + this.enemy[2].life;
                            this.boss_life = this.enemy[0].life + this.enemy[1].life + this.enemy[2].life;
                        }
                        if (myGamer != null)
                        if (Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions && !istrial)
                        {
                            try
                            {
                                // Event 17 sends the slot index and the enemy's myrectangle as
                                // bytes; it is written inside the loop before the return, so
                                // exactly one event is sent per spawn.
                                packetWriter.Write((byte)17);
                                packetWriter.Write((byte)i);
                                packetWriter.Write((byte)this.enemy[i].myrectangle);
                            }
                            catch
                            {
                                exit_gracefully();
                            }
                        }
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Sets enemy i's target to the nearest living ally, or to the flag, and returns that
        /// position. A returned (-100, -100) means nothing was in range and there is no flag.
        /// </summary>
        public Vector2 return_nearest_ally(int i,int dist)
        {
            int target_id = -1;
            // allies[0] is the local player. It starts as the candidate even when dead, but a dead
            // local player leaves target_id at -1 and its distance out, so any living teammate is
            // nearer.
            this.enemy[i].target = this.allies[0];
            if (this.life > 0)
            {
                target_id = 0;
            }
            else
            {
                target_id = -1;
            }
            // A dead local player starts with float.MaxValue as the distance, so the first valid
            // teammate always replaces it.
            float targetdist = target_id == 0 ? (float)(Vector2.Distance(this.enemy[i].pos, this.allies[0])) : float.MaxValue;
            for (int ii = 1; ii < 4; ii++)
            {
                // An X of -100 marks an empty ally slot among indices 1 to 3, and such slots are
                // skipped.
                if (this.allies[ii].X == -100f)
                {
                }
                else
                {
                    // Only a strictly smaller distance replaces the current choice, so on ties the
                    // lower index wins.
                    if ((float)(Vector2.Distance(this.enemy[i].pos, this.allies[ii])) < targetdist)
                    {
                        targetdist = (float)(Vector2.Distance(this.enemy[i].pos, this.allies[ii]));
                        this.enemy[i].target = this.allies[ii];
                        target_id = ii;
                    }
                }
            }
            if (target_id != -1)
            {
                // The distance is recomputed from enemy.target, which at this point is
                // allies[target_id], and then compared against the dist range.
                targetdist = (float)(Vector2.Distance(this.enemy[i].pos, this.enemy[i].target));
                if (targetdist < dist)
                {
                    // Enemies other than "dillo" and "leach" get decision_helper set to true;
                    // nothing in this method ever sets it back to false.
                    if (this.enemy[i].type != "dillo" && this.enemy[i].type != "leach")
                    {
                        this.enemy[i].decision_helper = true;
                    }
                    return this.allies[target_id];
                }
            }
            // If no ally is within dist, the flag, when active, becomes the target regardless of
            // distance.
            if (this.flag_bar)
            {
                if (this.enemy[i].type != "dillo" && this.enemy[i].type != "leach")
                {
                    this.enemy[i].decision_helper = true;
                }
                this.enemy[i].target = this.flagpos;
                return this.flagpos;
            }
            // On this path enemy.target keeps the nearest ally chosen above, or allies[0], even
            // though the sentinel is returned.
            return new Vector2(-100, -100);
        }
    }
}
