/*
 * Decodes byte-packed messages from remote gamers and applies them to this game's copies of
 * players, enemies, bullets, effects and shared counters. ReceiveNetworkData drains every packet
 * queued for one local gamer and reads each one as a run of messages, each starting with a
 * one-byte id. Most messages find the sender's entry in otherPlayers by matching theGamer, then
 * spawn bullets, debris, blood, popups or sounds through Game1's Add_ helpers. Enemy messages
 * index the enemy collection directly and rebuild enemies with Reset. Only a type-1 player update
 * ends a packet's loop, and any exception while decoding ends the session through exit_gracefully.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
#endregion

namespace LootorDie2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Called with one local gamer. It keeps reading until that gamer has no packets left, so
        /// everything queued since the previous call is applied in one pass. The message layout
        /// carries no lengths or field tags beyond the leading id byte. Every read below must
        /// therefore match the sender's write order field for field. One byte too many or too few
        /// makes every later field, and every later id, come out of the wrong bytes.
        /// </summary>
        public void ReceiveNetworkData(LocalNetworkGamer gamer, GameTime gameTime)
        {
            // The try wraps the whole drain loop. One failed read therefore abandons the current
            // packet and every packet still queued for this gamer, and control goes straight to
            // the catch at the bottom.
            try
            {
                // IsDataAvailable turns false once every packet received for this gamer has been
                // taken out with ReceiveData. The loop therefore ends on its own when the queue is
                // empty, and nothing happens if no packet arrived.
                while (gamer.IsDataAvailable)
                {
                    NetworkGamer sender;
                    // ReceiveData loads the next packet into the shared packetReader and reports
                    // which gamer sent it. Every read below consumes bytes from that one reader,
                    // in order, so the cases share its position.
                    gamer.ReceiveData(packetReader, out sender);

                    // Discard packets sent by the local gamer, or by a gamer who has already
                    // left (sender null):
                    if (sender == null || sender.IsLocal)
                        continue;

                    // exit stays false across several messages in the same packet, and only the
                    // type-1 branch sets it. A packet is therefore read as a series of messages
                    // closed by a player update. After any other message type the loop goes round
                    // again and takes the next byte as the following message's id.
                    bool exit = false;
                    while (exit == false)
                    {
                        // Each message begins with a one-byte id, 0 to 255. An id that no case
                        // matches reads nothing more, so the byte after it is taken as yet another
                        // id. If a packet runs out before a type-1 message, ReadByte reads past
                        // the end of the data and throws, and the catch then ends the session.
                        int msg = packetReader.ReadByte();
                        switch (msg)
                        {
                            // Player update layout: two half-precision coordinates, a signed
                            // 16-bit life, then head, body, gun and level bytes, two flip bytes
                            // and a rotation byte. The fields are decoded into a scratch
                            // tempPlayer first. The stored values in the matching otherPlayers
                            // entry can then still be compared against the new ones before they
                            // are overwritten.
                            case 1: //Other player
                                if (sender != null)
                                {
                                    // tp is also the object handed on when the sender has no entry
                                    // yet. The constructor receives this game instance.
                                    tempPlayer tp = new tempPlayer(this);

                                    // HalfSingle unpacks a 16-bit half-precision float, so
                                    // coordinates arrive with limited precision. Between 512 and
                                    // 1024 they step by 0.5. Between 1024 and 2048 they step by
                                    // whole units. Nothing above 65504 can be carried.
                                    HalfSingle tempValue = new HalfSingle();
                                    tempValue.PackedValue = packetReader.ReadUInt16();
                                    tp.bodypos.X = tempValue.ToSingle();
                                    tempValue.PackedValue = packetReader.ReadUInt16();
                                    tp.bodypos.Y = tempValue.ToSingle();

                                    // Life travels as a signed 16-bit value, from −32768 to 32767.
                                    // The comparisons below count anything at or below 0 as dead.
                                    tp.life = packetReader.ReadInt16();

                                    tp.myhead = packetReader.ReadByte();
                                    tp.mybody = packetReader.ReadByte();
                                    tp.mygun = packetReader.ReadByte();
                                    // The level byte can only raise current_level here. If a peer
                                    // reports 5 while this game is on 3, current_level becomes 5
                                    // and multiplayer_switch_level is set. A report of 2 changes
                                    // nothing. Because the byte is unsigned, this path never sets
                                    // a negative level.
                                    int incoming_level = packetReader.ReadByte();
                                    if (incoming_level > current_level)
                                    {
                                        current_level = incoming_level;
                                        multiplayer_switch_level = true;
                                    }
                                    // Alpha8 only holds a byte here, and its PackedValue is
                                    // compared with 1. A 1 means SpriteEffects.None. Every other
                                    // value, 0 included, means FlipHorizontally.
                                    Alpha8 reverse = new Alpha8();
                                    reverse.PackedValue = packetReader.ReadByte();
                                    if (reverse.PackedValue == 1)
                                        tp.reverse = SpriteEffects.None;
                                    else
                                        tp.reverse = SpriteEffects.FlipHorizontally;

                                    // The gun's flip comes from the next byte with the same
                                    // encoding as the body's flip. Body and gun can therefore face
                                    // different ways.
                                    Alpha8 gun_reverse = new Alpha8();
                                    gun_reverse.PackedValue = packetReader.ReadByte();
                                    if (gun_reverse.PackedValue == 1)
                                        tp.gun_reverse = SpriteEffects.None;
                                    else
                                        tp.gun_reverse = SpriteEffects.FlipHorizontally;


                                    // The rotation byte maps 0–255 onto a full turn in steps of
                                    // 2π/256, about 0.0245 radians. For example, 64 decodes to
                                    // 1.5708 (π/2), 128 to π, and 255 to about 6.258, just short
                                    // of 2π. Every decoded angle therefore lies in [0, 2π), and
                                    // the finest aim a peer can send is one 256th of a turn.
                                    Byte tempAlpha = new Byte();
                                    tempAlpha = packetReader.ReadByte();
                                    float val = tempAlpha * (float)((2 * System.Math.PI) / 256);

                                    tp.gunrot = val;
                                    // theGamer is set to sender so the scan below can match this
                                    // update to an existing entry.
                                    tp.theGamer = sender;

                                    // Linear scan for the first non-null entry whose theGamer
                                    // equals the sender; index stays −1 when nothing matches. Null
                                    // slots are skipped rather than ending the scan, so an entry
                                    // sitting after a gap is still found.
                                    int index = -1;
                                    int temp = 0;
                                    while (temp < otherPlayers.Count())
                                    {
                                        if (otherPlayers[temp] != null)
                                        {
                                            if (otherPlayers[temp].theGamer == tp.theGamer)
                                            {
                                                index = temp;
                                                break;
                                            }
                                        }
                                        temp++;
                                    }

                                    // When the sender has no entry, the freshly decoded tp is
                                    // passed to Add_Temp_Camera and a join message with the
                                    // sender's Gamertag is posted. None of the comparisons or
                                    // copies in the else branch run for this packet. That first
                                    // update therefore never produces a damage popup, a respawn or
                                    // death effect.
                                    if (index == -1)
                                    {
                                        Add_Temp_Camera(tp);
                                        Add_Message(tp.theGamer.Gamertag.ToString() + " joined!");
                                    }
                                    else
                                    {
                                        // lastMessageReceived goes back to 0 on every player
                                        // update from this gamer, so the entry shows it was just
                                        // heard from.
                                        otherPlayers[index].lastMessageReceived = 0;
                                        // A change in life drives the hit and heal feedback. With
                                        // a stored life of 80, a new value of 100 shows a green
                                        // "+20", and a new 60 shows a red "-20" with three blood
                                        // spots, sound 9 and got_hit 50. When the stored life is 0
                                        // neither branch runs, so rising from 0 shows no heal
                                        // popup. Both popups appear one full body width left of
                                        // the stored position.
                                        if (otherPlayers[index].life != tp.life)
                                        {
                                            //Text for damage taken
                                            if (tp.life > otherPlayers[index].life && otherPlayers[index].life != 0)
                                            {
                                                // The popup amount is new life minus stored life,
                                                // always positive in this branch, with a "+" written
                                                // before it. The 100 passed along is the same for
                                                // both popup colours.
                                                Add_Popup(new Vector2(otherPlayers[index].bodypos.X - bodies_rectangles[otherPlayers[index].mybody].Width, otherPlayers[index].bodypos.Y), 100, "+" + (tp.life - otherPlayers[index].life), Color.Green);
                                            }
                                            else if (otherPlayers[index].life != 0)
                                            {
                                                // Blood spots fall in the body rectangle centred on
                                                // the stored position, before it is replaced.
                                                // Width/2 is integer division, and Random.Next
                                                // excludes its upper bound. With X at 300 and a
                                                // width of 41, X is drawn from 280 to 319.
                                                Vector2 blood = new Vector2(0, 0);
                                                for (int b = 0; b < 3; b++)
                                                {
                                                    blood.X = R.Next((int)(otherPlayers[index].bodypos.X - bodies_rectangles[otherPlayers[index].mybody].Width / 2), (int)(otherPlayers[index].bodypos.X + bodies_rectangles[otherPlayers[index].mybody].Width / 2));
                                                    blood.Y = R.Next((int)(otherPlayers[index].bodypos.Y - bodies_rectangles[otherPlayers[index].mybody].Height / 2), (int)(otherPlayers[index].bodypos.Y + bodies_rectangles[otherPlayers[index].mybody].Height / 2));
                                                    Add_Blood(2, blood);
                                                }

                                                // The damage amount is stored life minus new life:
                                                // 80 down to 60 shows "-20". Sound 9 is played at
                                                // the hit player's stored position.
                                                Add_Popup(new Vector2(otherPlayers[index].bodypos.X - bodies_rectangles[otherPlayers[index].mybody].Width, otherPlayers[index].bodypos.Y), 100, "-" + (otherPlayers[index].life - tp.life), Color.Red);
                                                play_sound_nearby(9, otherPlayers[index].bodypos);
                                                // got_hit is assigned 50, not increased, so several
                                                // hits in a row restart the same value.
                                                otherPlayers[index].got_hit = 50;
                                            }
                                        }

                                        // The position is copied before the life checks below. The
                                        // respawn check therefore saves this new position, while
                                        // the death effects are placed around old_position
                                        // instead.
                                        otherPlayers[index].bodypos = tp.bodypos;

                                        // Respawn: the stored life is 0 or below and the new life
                                        // is above 0. old_position becomes the position just
                                        // copied. Vector2.Lerp(old_position, bodypos, t) in the
                                        // gun-shot message then returns the new position for any
                                        // t, instead of blending in an older old_position.
                                        if (otherPlayers[index].life <= 0 && tp.life > 0)
                                        {
                                            otherPlayers[index].old_position = otherPlayers[index].bodypos;
                                        }

                                        // Death: the stored life is above 0 and the new life is 0
                                        // or below. Thirty blood spots are scattered over the body
                                        // rectangle around old_position. The death message is
                                        // posted only while current_level is negative.
                                        if (otherPlayers[index].life > 0 && tp.life <= 0)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            for (int b = 0; b < 30; b++)
                                            {
                                                blood.X = R.Next((int)(otherPlayers[index].old_position.X - bodies_rectangles[otherPlayers[index].mybody].Width / 2), (int)(otherPlayers[index].old_position.X + bodies_rectangles[otherPlayers[index].mybody].Width / 2));
                                                blood.Y = R.Next((int)(otherPlayers[index].old_position.Y - bodies_rectangles[otherPlayers[index].mybody].Height / 2), (int)(otherPlayers[index].old_position.Y + bodies_rectangles[otherPlayers[index].mybody].Height / 2));
                                                Add_Blood(2, blood);
                                            }

                                            if (current_level < 0)
                                                Add_Message(otherPlayers[index].theGamer + " has died!");
                                        }
                                        // life must be overwritten only after the popup, respawn
                                        // and death checks above, since each of them compares the
                                        // stored value with tp.life. Moving this assignment
                                        // earlier would make all three see no change.
                                        otherPlayers[index].life = tp.life;

                                        // Appearance and aim are copied on every update. The mygun
                                        // stored here is what the gun-shot message later reads to
                                        // pick bullet patterns and sounds.
                                        otherPlayers[index].mybody = tp.mybody;
                                        otherPlayers[index].myhead = tp.myhead;
                                        otherPlayers[index].mygun = tp.mygun;

                                        otherPlayers[index].reverse = tp.reverse;
                                        otherPlayers[index].gun_reverse = tp.gun_reverse;

                                        // headrot follows the gun at half its angle, folded so the
                                        // head never turns more than about a quarter turn either
                                        // way. A gunrot of 1.5708 gives 0.785. A gunrot of 4.712
                                        // is above 3.14, so 6.28 is subtracted first: (4.712 −
                                        // 6.28) × 0.5 ≈ −0.784. The result stays between roughly
                                        // −1.57 and 1.57.
                                        otherPlayers[index].gunrot = tp.gunrot;
                                        otherPlayers[index].headrot = otherPlayers[index].gunrot * 0.5f;
                                        if (otherPlayers[index].gunrot > 3.14f)
                                            otherPlayers[index].headrot = (otherPlayers[index].gunrot - 4 * 1.57f) * 0.5f;
                                    }
                                }
                                // Because the player update ends the loop, any bytes after it in
                                // the same packet are never read.
                                exit = true; //Must be last to exit while loop
                                break;

                            // Gun-shot layout: a rotation byte, a flip byte and a signed 16-bit
                            // value. All three are read before the shooter is looked up, so the
                            // reader stays aligned even when the shooter has no entry. The scratch
                            // tempPlayer only carries the decoded angle, flip and sender for the
                            // code below, and nothing from it is stored.
                            case 2: //Gun shot from another player
                                if (sender != null)
                                {
                                    tempPlayer other = new tempPlayer(this);

                                    other.theGamer = sender;

                                    Byte tempAlpha = new Byte();
                                    tempAlpha = packetReader.ReadByte();
                                    // Same byte-to-angle mapping as in the player update: a byte
                                    // of 32 gives about 0.785 radians.
                                    float val = tempAlpha * (float)((2 * System.Math.PI) / 256);
                                    other.gunrot = val;

                                    Alpha8 temp_g_reverse = new Alpha8();
                                    temp_g_reverse.PackedValue = packetReader.ReadByte();
                                    if (temp_g_reverse.PackedValue == 1)
                                        other.gun_reverse = SpriteEffects.None;
                                    else
                                        other.gun_reverse = SpriteEffects.FlipHorizontally;

                                    // ini_pow is passed unchanged to every Add_Bullet call this
                                    // shot makes, so all bullets of a spread share it.
                                    Int16 ini_pow = packetReader.ReadInt16();

                                    // Same sender scan as in the player update. A shot from a
                                    // gamer with no entry yet is read and then dropped without any
                                    // effect.
                                    int tempIndex = -1;
                                    int temp = 0;
                                    while (temp < otherPlayers.Count())
                                    {
                                        if (otherPlayers[temp] != null)
                                        {
                                            if (otherPlayers[temp].theGamer == other.theGamer)
                                            {
                                                tempIndex = temp;
                                                break;
                                            }
                                        }
                                        temp++;
                                    }

                                    if (tempIndex > -1)
                                    {
                                        // On the shooter's entry, muzzle_time is set to 5 for
                                        // every shot, and gunpos.X is given Game1's own
                                        // muzzle_time field. gunpos is then added to each bullet's
                                        // starting point below.
                                        otherPlayers[tempIndex].muzzle_time = 5;
                                        otherPlayers[tempIndex].gunpos.X = muzzle_time;
                                        // Bullets start at gunpos plus a point lerp_amount of the
                                        // way from old_position to bodypos. For example, with
                                        // old_position (100, 200), bodypos (140, 200) and
                                        // lerp_amount 0.5, lerp_pos is (120, 200), and gunpos is
                                        // added on top of that.
                                        Vector2 lerp_pos = Vector2.Lerp((otherPlayers[tempIndex].old_position), otherPlayers[tempIndex].bodypos, lerp_amount);

                                        // This shot's own flip byte, not the stored gun_reverse,
                                        // picks the branch. SpriteEffects.None fires along the
                                        // received angle, and FlipHorizontally adds 3.14 to it.
                                        // Inside each branch the stored mygun then picks one of
                                        // three patterns. Every bullet carries the shooter's
                                        // Gamertag, SpriteEffects.None and −1 as its last
                                        // argument.
                                        if (other.gun_reverse == SpriteEffects.None)
                                        {
                                            // Guns 0, 1, 5, 10, 14, 17, 22 and 25 fire five
                                            // bullets fanned at the angle, ±0.06 and ±0.15
                                            // radians, all with size 10. Sound 12 is played at
                                            // Game1's own bodypos, not at the shooter's position.
                                            if (otherPlayers[tempIndex].mygun == 0 || otherPlayers[tempIndex].mygun == 1 || otherPlayers[tempIndex].mygun == 5 || otherPlayers[tempIndex].mygun == 10 || otherPlayers[tempIndex].mygun == 14 || otherPlayers[tempIndex].mygun == 17 || otherPlayers[tempIndex].mygun == 22 || otherPlayers[tempIndex].mygun == 25)
                                            {
                                                play_sound_nearby(12, bodypos);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), other.gunrot, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), other.gunrot + 0.15f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), other.gunrot - 0.15f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), other.gunrot + 0.06f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), other.gunrot - 0.06f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                            }
                                            else if (otherPlayers[tempIndex].mygun == 4 || otherPlayers[tempIndex].mygun == 6 || otherPlayers[tempIndex].mygun == 7 || otherPlayers[tempIndex].mygun == 15 || otherPlayers[tempIndex].mygun == 18 || otherPlayers[tempIndex].mygun == 28)
                                            {
                                                // Guns 4, 6, 7, 15, 18 and 28 fire a tighter
                                                // three-bullet fan at the angle and ±0.06 radians,
                                                // with sound 5.
                                                play_sound_nearby(5, bodypos);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), other.gunrot, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), other.gunrot + 0.06f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), other.gunrot - 0.06f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                            }
                                            else
                                            {
                                                // Every other gun fires exactly one bullet, and the
                                                // three checks only choose a sound. Guns 2, 8, 11,
                                                // 16, 19 and 27 play 13, guns 3, 9, 12, 13, 21 and
                                                // 24 play 8, and guns 20, 23 and 26 play 0. Together
                                                // with the two lists above, every gun from 0 to 28
                                                // is named once. A gun number of 29 or more fires
                                                // silently.
                                                if (otherPlayers[tempIndex].mygun == 2 || otherPlayers[tempIndex].mygun == 8 || otherPlayers[tempIndex].mygun == 11 || otherPlayers[tempIndex].mygun == 16 || otherPlayers[tempIndex].mygun == 19 || otherPlayers[tempIndex].mygun == 27)
                                                {
                                                    play_sound_nearby(13, bodypos);
                                                }
                                                if (otherPlayers[tempIndex].mygun == 3 || otherPlayers[tempIndex].mygun == 9 || otherPlayers[tempIndex].mygun == 12 || otherPlayers[tempIndex].mygun == 13 || otherPlayers[tempIndex].mygun == 21 || otherPlayers[tempIndex].mygun == 24)
                                                {
                                                    play_sound_nearby(8, bodypos);
                                                }
                                                if (otherPlayers[tempIndex].mygun == 20 || otherPlayers[tempIndex].mygun == 23 || otherPlayers[tempIndex].mygun == 26)
                                                {
                                                    play_sound_nearby(0, bodypos);
                                                }
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), other.gunrot, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                            }
                                            // Add_Debris(1, …) places one piece at the shooter's
                                            // body and returns an index. The adjustments run only
                                            // when that index is not −1. The piece's Y is then set
                                            // to bodypos.Y + gunpos.Y − 25, measured from the
                                            // stored position rather than the blended lerp_pos.
                                            int index = Add_Debris(1, otherPlayers[tempIndex].bodypos);
                                            if (index != -1)
                                            {
                                                debris[index].pos.Y = otherPlayers[tempIndex].bodypos.Y + otherPlayers[tempIndex].gunpos.Y - 25;
                                                Vector2 adjust = new Vector2(0, 0);
                                                // This uses the stored gun_reverse from the last
                                                // player update, while the bullets above used the
                                                // shot's own flip byte. Unflipped, the piece is
                                                // marked "left" and moved 30 units along the stored
                                                // gunrot, so gunrot 0 moves it +30 in X. Flipped, it
                                                // is marked "right" and moved 65 units the opposite
                                                // way, so gunrot 0 moves it −65 in X.
                                                if (otherPlayers[tempIndex].gun_reverse == SpriteEffects.None)
                                                {
                                                    debris[index].direction = "left";
                                                    adjust.X = 30f * (float)System.Math.Cos(otherPlayers[tempIndex].gunrot);
                                                    adjust.Y = 30f * (float)System.Math.Sin(otherPlayers[tempIndex].gunrot);
                                                }
                                                else
                                                {
                                                    debris[index].direction = "right";
                                                    adjust.X = -65f * (float)System.Math.Cos(otherPlayers[tempIndex].gunrot);
                                                    adjust.Y = -65f * (float)System.Math.Sin(otherPlayers[tempIndex].gunrot);
                                                }

                                                // The offset is added to the X left by Add_Debris
                                                // and to the Y set just above.
                                                debris[index].pos.X += adjust.X;
                                                debris[index].pos.Y += adjust.Y;
                                            }
                                        }
                                        else
                                        {
                                            // Flipped shot: the same gun groups, fan offsets,
                                            // sizes and sounds as the unflipped branch, with 3.14
                                            // added to every angle so the spread points the other
                                            // way. A received angle of 0.5 gives five-bullet guns
                                            // bullets at 3.64, 3.79, 3.49, 3.70 and 3.58.
                                            if (otherPlayers[tempIndex].mygun == 0 || otherPlayers[tempIndex].mygun == 1 || otherPlayers[tempIndex].mygun == 5 || otherPlayers[tempIndex].mygun == 10 || otherPlayers[tempIndex].mygun == 14 || otherPlayers[tempIndex].mygun == 17 || otherPlayers[tempIndex].mygun == 22 || otherPlayers[tempIndex].mygun == 25)
                                            {
                                                play_sound_nearby(12, bodypos);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), 3.14f + other.gunrot, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), 3.14f + other.gunrot + 0.15f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), 3.14f + other.gunrot - 0.15f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), 3.14f + other.gunrot + 0.06f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), 3.14f + other.gunrot - 0.06f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                            }
                                            else if (otherPlayers[tempIndex].mygun == 4 || otherPlayers[tempIndex].mygun == 6 || otherPlayers[tempIndex].mygun == 7 || otherPlayers[tempIndex].mygun == 15 || otherPlayers[tempIndex].mygun == 18 || otherPlayers[tempIndex].mygun == 28)
                                            {
                                                play_sound_nearby(5, bodypos);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), 3.14f + other.gunrot, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), 3.14f + other.gunrot + 0.06f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), 3.14f + other.gunrot - 0.06f, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                            }
                                            else
                                            {
                                                if (otherPlayers[tempIndex].mygun == 2 || otherPlayers[tempIndex].mygun == 8 || otherPlayers[tempIndex].mygun == 11 || otherPlayers[tempIndex].mygun == 16 || otherPlayers[tempIndex].mygun == 19 || otherPlayers[tempIndex].mygun == 27)
                                                {
                                                    play_sound_nearby(13, bodypos);
                                                }
                                                if (otherPlayers[tempIndex].mygun == 3 || otherPlayers[tempIndex].mygun == 9 || otherPlayers[tempIndex].mygun == 12 || otherPlayers[tempIndex].mygun == 13 || otherPlayers[tempIndex].mygun == 21 || otherPlayers[tempIndex].mygun == 24)
                                                {
                                                    play_sound_nearby(8, bodypos);
                                                }
                                                if (otherPlayers[tempIndex].mygun == 20 || otherPlayers[tempIndex].mygun == 23 || otherPlayers[tempIndex].mygun == 26)
                                                {
                                                    play_sound_nearby(0, bodypos);
                                                }
                                                // The single-bullet guns fire at 3.14 plus the
                                                // received angle, from the same blended starting
                                                // point.
                                                Add_Bullet(otherPlayers[tempIndex].mygun, new Vector2(otherPlayers[tempIndex].gunpos.X + lerp_pos.X, otherPlayers[tempIndex].gunpos.Y + lerp_pos.Y), 3.14f + other.gunrot, 10, SpriteEffects.None, ini_pow, sender.Gamertag.ToString(), -1);
                                            }
                                            // Debris after a flipped shot follows the same rule as
                                            // after an unflipped one. Which offset and direction
                                            // label it gets depends only on the stored
                                            // gun_reverse, not on this shot's flip byte.
                                            int index = Add_Debris(1, otherPlayers[tempIndex].bodypos);
                                            if (index != -1)
                                            {
                                                debris[index].pos.Y = otherPlayers[tempIndex].bodypos.Y + otherPlayers[tempIndex].gunpos.Y - 25;
                                                Vector2 adjust = new Vector2(0, 0);
                                                if (otherPlayers[tempIndex].gun_reverse == SpriteEffects.None)
                                                {
                                                    debris[index].direction = "left";
                                                    adjust.X = 30 * (float)System.Math.Cos(otherPlayers[tempIndex].gunrot);
                                                    adjust.Y = 30 * (float)System.Math.Sin(otherPlayers[tempIndex].gunrot);
                                                }
                                                else
                                                {
                                                    debris[index].direction = "right";
                                                    adjust.X = -65 * (float)System.Math.Cos(otherPlayers[tempIndex].gunrot);
                                                    adjust.Y = -65 * (float)System.Math.Sin(otherPlayers[tempIndex].gunrot);
                                                }

                                                debris[index].pos.X += adjust.X;
                                                debris[index].pos.Y += adjust.Y;
                                            }
                                        }
                                    }
                                }
                                // No exit is set here, so the loop reads the next id from the same
                                // packet.
                                break;

                            // Enemy-state layout: enemy index, sprite rectangle, flip,
                            // half-precision X and Y, then a life byte. Rectangle, flip and
                            // position are written straight into the enemy before the life checks.
                            // Any revival or defeat effects below are therefore placed at the new
                            // position and sized by the new rectangle.
                            case 3: //Enemy day
                                if (sender != null)
                                {
                                    // The index byte, 0 to 255, picks the enemy slot directly,
                                    // with no lookup by sender. The slot numbers are therefore
                                    // shared between peers.
                                    int index = packetReader.ReadByte();
                                    enemy[index].myrectangle = packetReader.ReadByte();
                                    Alpha8 reverse = new Alpha8();
                                    reverse.PackedValue = packetReader.ReadByte();
                                    if (reverse.PackedValue == 1)
                                        enemy[index].reverse = SpriteEffects.None;
                                    else
                                        enemy[index].reverse = SpriteEffects.FlipHorizontally;

                                    // Same half-precision decoding as player positions, with the
                                    // same precision steps: enemy positions between 1024 and 2048
                                    // land on whole units.
                                    HalfSingle tempValue = new HalfSingle();
                                    tempValue.PackedValue = packetReader.ReadUInt16();
                                    enemy[index].pos.X = tempValue.ToSingle();
                                    tempValue.PackedValue = packetReader.ReadUInt16();
                                    enemy[index].pos.Y = tempValue.ToSingle();

                                    // have_life is an unsigned byte, 0 to 255. The two checks
                                    // below compare it with the enemy's current life to find
                                    // revivals and defeats, and only afterwards is it stored.
                                    int have_life = packetReader.ReadByte();
                                    //This enemy just became "not enemy"
                                    if (enemy[index].life <= 0 && have_life > 0)
                                    {
                                        // The revived enemy takes its type afresh from its
                                        // rectangle; a type kept from before would send it on to
                                        // the next branch.
                                        enemy[index].type = "";
                                        // The rectangle number maps to a type by ranges tested in
                                        // order: 0–4 Grub, 5–9 Grub2, 10–11 GrubFly, 12–16
                                        // longlegs, 17–18 boss1, 19 rolly, 20–23 standy, 24
                                        // flyrolly, 25 boss2, 26–27 ant, 28–30 dillo, 31–34
                                        // spider, 35–38 leach, 39–42 boss3, 43–44 eyeball, 45–46
                                        // plant, 47–51 shark, 52–57 boss4, 58–61 xamarin, 62–65
                                        // mine, 66 sniper, 67–70 boss5, 71 tank, 72–73 squid,
                                        // 74–76 ufo. Above 76 no Reset happens.
                                        if (enemy[index].myrectangle <= 4 && enemy[index].type != "Grub")
                                        {
                                            // Reset rebuilds the enemy as the chosen type at the
                                            // position just received. The Grub and Grub2 branches
                                            // set no old_pos themselves, and the assignment after
                                            // the chain covers them.
                                            enemy[index].Reset(enemy[index].pos, "Grub");
                                        }
                                        else if (enemy[index].myrectangle <= 9 && enemy[index].type != "Grub2")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "Grub2");
                                        }
                                        else if (enemy[index].myrectangle <= 11 && enemy[index].type != "GrubFly")
                                        {
                                            // Example: rectangle 11 fails the ≤4 and ≤9 tests,
                                            // passes ≤11, and becomes a GrubFly whose old_pos
                                            // equals its pos.
                                            enemy[index].Reset(enemy[index].pos, "GrubFly");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 16 && enemy[index].type != "longlegs")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "longlegs");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 18 && enemy[index].type != "boss1")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "boss1");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle == 19 && enemy[index].type != "rolly")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "rolly");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 23 && enemy[index].type != "standy")
                                        {
                                            // Example: rectangle 21 is above 18 and is not 19, so
                                            // it lands in the ≤23 test and becomes a standy.
                                            enemy[index].Reset(enemy[index].pos, "standy");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle == 24 && enemy[index].type != "flyrolly")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "flyrolly");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle == 25 && enemy[index].type != "boss2")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "boss2");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 27 && enemy[index].type != "ant")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "ant");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 30 && enemy[index].type != "dillo")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "dillo");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 34 && enemy[index].type != "spider")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "spider");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 38 && enemy[index].type != "leach")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "leach");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 42 && enemy[index].type != "boss3")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "boss3");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 44 && enemy[index].type != "eyeball")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "eyeball");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 46 && enemy[index].type != "plant")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "plant");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 51 && enemy[index].type != "shark")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "shark");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 57 && enemy[index].type != "boss4")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "boss4");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 61 && enemy[index].type != "xamarin")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "xamarin");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 65 && enemy[index].type != "mine")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "mine");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle == 66 && enemy[index].type != "sniper")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "sniper");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 70 && enemy[index].type != "boss5")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "boss5");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle == 71 && enemy[index].type != "tank")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "tank");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 73 && enemy[index].type != "squid")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "squid");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }
                                        else if (enemy[index].myrectangle <= 76 && enemy[index].type != "ufo")
                                        {
                                            enemy[index].Reset(enemy[index].pos, "ufo");
                                            enemy[index].old_pos = enemy[index].pos;
                                        }

                                        // Runs after whichever branch was taken, and also when no
                                        // range matched. A revived enemy therefore always starts
                                        // with old_pos equal to its current position.
                                        enemy[index].old_pos = enemy[index].pos;
                                    }
                                    //This enemy just became defeated
                                    if (enemy[index].life > 0 && have_life <= 0)
                                    {
                                        // Defeat: the stored life is above 0 and the byte is 0,
                                        // since a byte is never negative. life is zeroed,
                                        // decision_time reset and flashing set to 100, and sound 3
                                        // plays at the enemy's position. Ten blood spots of the
                                        // enemy's own myblood kind are then scattered over its
                                        // rectangle.
                                        enemy[index].life = 0;
                                        enemy[index].decision_time = 0;
                                        enemy[index].flashing = 100;
                                        play_sound_nearby(3, enemy[index].pos);
                                        Vector2 blood = new Vector2(0, 0);
                                        for (int b = 0; b < 10; b++)
                                        {
                                            // Spots use enemies_rectangles for the rectangle just
                                            // received, with the same exclusive upper bound as the
                                            // player blood. A width of 30 at X 500 draws X from
                                            // 485 to 514.
                                            blood.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                            blood.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                            Add_Blood(enemy[index].myblood, blood);
                                        }

                                        // The type checks below run one after another. Each type
                                        // named in the rectangle table has exactly one block, so a
                                        // defeated enemy gets only its own debris set. mine and
                                        // ufo share this block: six scattered pieces of debris 67.
                                        if (enemy[index].type == "mine" || enemy[index].type == "ufo")
                                        {
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 6; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(67, level);
                                            }
                                        }
                                        // boss5 gets fixed pieces at set offsets from its centre:
                                        // two of debris 69 at 80 above and two of 68 at 80 below,
                                        // each 45 units to either side, plus one 63 sixty units
                                        // above.
                                        if (enemy[index].type == "boss5")
                                        {
                                            Add_Debris(69, new Vector2(enemy[index].pos.X - 45, enemy[index].pos.Y - 80));
                                            Add_Debris(69, new Vector2(enemy[index].pos.X + 45, enemy[index].pos.Y - 80));
                                            Add_Debris(68, new Vector2(enemy[index].pos.X - 45, enemy[index].pos.Y + 80));
                                            Add_Debris(68, new Vector2(enemy[index].pos.X + 45, enemy[index].pos.Y + 80));
                                            Add_Debris(63, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 60));
                                        }
                                        // The tank gets one 70 at its centre, one 72 thirty units
                                        // above, two 71 pieces both at (−20, +20), and eight 73
                                        // pieces scattered over its rectangle.
                                        if (enemy[index].type == "tank")
                                        {
                                            Add_Debris(70, new Vector2(enemy[index].pos.X, enemy[index].pos.Y));
                                            Add_Debris(71, new Vector2(enemy[index].pos.X - 20, enemy[index].pos.Y + 20));
                                            Add_Debris(71, new Vector2(enemy[index].pos.X - 20, enemy[index].pos.Y + 20));
                                            Add_Debris(72, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 30));
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 8; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(73, level);
                                            }
                                        }
                                        // The squid gets one 74 thirty units above, then three
                                        // rounds of three scattered pieces, one round each for
                                        // debris 75, 76 and 77. level is recreated between rounds,
                                        // but every coordinate is overwritten anyway.
                                        if (enemy[index].type == "squid")
                                        {
                                            Add_Debris(74, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 30));
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 3; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(75, level);
                                            }
                                            level = new Vector2(0, 0);
                                            for (int b = 0; b < 3; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(76, level);
                                            }
                                            level = new Vector2(0, 0);
                                            for (int b = 0; b < 3; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(77, level);
                                            }
                                        }
                                        // xamarin gets one 63 sixty units above, two 64 pieces 30
                                        // to either side, two 65 pieces below, and five scattered
                                        // 66 pieces.
                                        if (enemy[index].type == "xamarin")
                                        {
                                            Add_Debris(63, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 60));
                                            Add_Debris(64, new Vector2(enemy[index].pos.X - 30, enemy[index].pos.Y));
                                            Add_Debris(64, new Vector2(enemy[index].pos.X + 30, enemy[index].pos.Y));
                                            Add_Debris(65, new Vector2(enemy[index].pos.X - 20, enemy[index].pos.Y + 30));
                                            Add_Debris(65, new Vector2(enemy[index].pos.X + 20, enemy[index].pos.Y + 30));
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 5; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(66, level);
                                            }
                                        }
                                        // sniper uses the same kinds as xamarin except 65. Its 63
                                        // piece sits 30 units above instead of 60.
                                        if (enemy[index].type == "sniper")
                                        {
                                            Add_Debris(63, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 30));
                                            Add_Debris(64, new Vector2(enemy[index].pos.X - 30, enemy[index].pos.Y));
                                            Add_Debris(64, new Vector2(enemy[index].pos.X + 30, enemy[index].pos.Y));
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 5; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(66, level);
                                            }
                                        }
                                        // GrubFly gets one debris 7 eighteen units above its
                                        // centre and five scattered debris 8.
                                        if (enemy[index].type == "GrubFly")
                                        {
                                            Add_Debris(7, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 18));
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 5; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(8, level);
                                            }
                                        }
                                        // rolly, standy and flyrolly all start with four debris-16
                                        // pieces at the corners, 25 units out in each direction.
                                        // standy adds two 17 pieces 35 below, and flyrolly adds
                                        // two 18 pieces 25 above and below.
                                        if (enemy[index].type == "rolly")
                                        {
                                            Add_Debris(16, new Vector2(enemy[index].pos.X - 25, enemy[index].pos.Y - 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X - 25, enemy[index].pos.Y + 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X + 25, enemy[index].pos.Y - 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X + 25, enemy[index].pos.Y + 25));
                                        }
                                        if (enemy[index].type == "standy")
                                        {
                                            Add_Debris(16, new Vector2(enemy[index].pos.X - 25, enemy[index].pos.Y - 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X - 25, enemy[index].pos.Y + 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X + 25, enemy[index].pos.Y - 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X + 25, enemy[index].pos.Y + 25));
                                            Add_Debris(17, new Vector2(enemy[index].pos.X - 5, enemy[index].pos.Y + 35));
                                            Add_Debris(17, new Vector2(enemy[index].pos.X + 5, enemy[index].pos.Y + 35));
                                        }
                                        if (enemy[index].type == "flyrolly")
                                        {
                                            Add_Debris(16, new Vector2(enemy[index].pos.X - 25, enemy[index].pos.Y - 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X - 25, enemy[index].pos.Y + 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X + 25, enemy[index].pos.Y - 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X + 25, enemy[index].pos.Y + 25));
                                            Add_Debris(18, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 25));
                                            Add_Debris(18, new Vector2(enemy[index].pos.X, enemy[index].pos.Y + 25));
                                        }
                                        // Grub and Grub2 use the same five debris kinds, 2 to 6,
                                        // mirrored vertically. Grub puts 2 five units up and 4
                                        // five units down, and Grub2 does the reverse.
                                        if (enemy[index].type == "Grub")
                                        {
                                            Add_Debris(2, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 5));
                                            Add_Debris(3, new Vector2(enemy[index].pos.X, enemy[index].pos.Y));
                                            Add_Debris(4, new Vector2(enemy[index].pos.X, enemy[index].pos.Y + 5));
                                            Add_Debris(5, new Vector2(enemy[index].pos.X - 10, enemy[index].pos.Y + 5));
                                            Add_Debris(6, new Vector2(enemy[index].pos.X - 10, enemy[index].pos.Y + 5));
                                        }
                                        if (enemy[index].type == "Grub2")
                                        {
                                            Add_Debris(2, new Vector2(enemy[index].pos.X, enemy[index].pos.Y + 5));
                                            Add_Debris(3, new Vector2(enemy[index].pos.X, enemy[index].pos.Y));
                                            Add_Debris(4, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 5));
                                            Add_Debris(5, new Vector2(enemy[index].pos.X - 10, enemy[index].pos.Y - 5));
                                            Add_Debris(6, new Vector2(enemy[index].pos.X - 10, enemy[index].pos.Y - 5));
                                        }
                                        // A longlegs defeat spawns a new GrubFly 35 units above
                                        // through Add_Enemy. When that returns an index other than
                                        // −1 and patrol_bar is set, patrol_max grows by one to
                                        // include the spawned enemy, then four debris-11 pieces
                                        // are placed below.
                                        if (enemy[index].type == "longlegs")
                                        {
                                            int holder = Add_Enemy(new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 35), "GrubFly");
                                            if (holder != -1)
                                            {
                                                if (patrol_bar == true)
                                                    patrol_max++;
                                            }
                                            Add_Debris(11, new Vector2(enemy[index].pos.X - 10, enemy[index].pos.Y + 15));
                                            Add_Debris(11, new Vector2(enemy[index].pos.X - 10, enemy[index].pos.Y + 25));
                                            Add_Debris(11, new Vector2(enemy[index].pos.X + 10, enemy[index].pos.Y + 15));
                                            Add_Debris(11, new Vector2(enemy[index].pos.X + 10, enemy[index].pos.Y + 25));
                                        }
                                        // boss1 gets four debris-14 pieces at the corners 40 units
                                        // out, then 25 debris-12 pieces scattered over its
                                        // rectangle.
                                        if (enemy[index].type == "boss1")
                                        {
                                            Add_Debris(14, new Vector2(enemy[index].pos.X - 40, enemy[index].pos.Y - 40));
                                            Add_Debris(14, new Vector2(enemy[index].pos.X - 40, enemy[index].pos.Y + 40));
                                            Add_Debris(14, new Vector2(enemy[index].pos.X + 40, enemy[index].pos.Y - 40));
                                            Add_Debris(14, new Vector2(enemy[index].pos.X + 40, enemy[index].pos.Y + 40));
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 25; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(12, level);
                                            }
                                        }
                                        // boss2 gets the four corner 16 pieces plus two 18 pieces
                                        // below. Its scatter then uses blood kind 6 through
                                        // Add_Blood, not debris.
                                        if (enemy[index].type == "boss2")
                                        {
                                            Add_Debris(16, new Vector2(enemy[index].pos.X - 25, enemy[index].pos.Y - 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X - 25, enemy[index].pos.Y + 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X + 25, enemy[index].pos.Y - 25));
                                            Add_Debris(16, new Vector2(enemy[index].pos.X + 25, enemy[index].pos.Y + 25));
                                            Add_Debris(18, new Vector2(enemy[index].pos.X + 25, enemy[index].pos.Y + 25));
                                            Add_Debris(18, new Vector2(enemy[index].pos.X - 25, enemy[index].pos.Y + 25));
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 40; b++) //Ring of blood
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Blood(6, level);
                                            }
                                        }
                                        // ant, dillo, leach and spider each scatter eight small
                                        // pieces and add one or two fixed ones. ant and leach both
                                        // scatter debris 25, ant adds one 26 above, and leach adds
                                        // two 32 pieces.
                                        if (enemy[index].type == "ant")
                                        {
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 8; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(25, level);
                                            }
                                            Add_Debris(26, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 10));
                                        }
                                        // dillo scatters eight debris 29 and adds a 30 and a 31
                                        // fifteen units above, ten units to either side.
                                        if (enemy[index].type == "dillo")
                                        {
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 8; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(29, level);
                                            }
                                            Add_Debris(30, new Vector2(enemy[index].pos.X - 10, enemy[index].pos.Y - 15));
                                            Add_Debris(31, new Vector2(enemy[index].pos.X + 10, enemy[index].pos.Y - 15));
                                        }
                                        if (enemy[index].type == "leach")
                                        {
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 8; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(25, level);
                                            }
                                            Add_Debris(32, new Vector2(enemy[index].pos.X - 5, enemy[index].pos.Y - 10));
                                            Add_Debris(32, new Vector2(enemy[index].pos.X + 5, enemy[index].pos.Y - 10));
                                        }
                                        // spider scatters eight debris 28 and adds one 27 at its
                                        // centre.
                                        if (enemy[index].type == "spider")
                                        {
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 8; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(28, level);
                                            }
                                            Add_Debris(27, new Vector2(enemy[index].pos.X, enemy[index].pos.Y));
                                        }
                                        // boss3 scatters twelve debris 36 and places five 35
                                        // pieces in a row from 55 to 35 units left, 25 above. It
                                        // also adds a 33 at 30 above and a 34 at 30 below, both 50
                                        // units left.
                                        if (enemy[index].type == "boss3")
                                        {
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 12; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(36, level);
                                            }
                                            Add_Debris(35, new Vector2(enemy[index].pos.X - 50, enemy[index].pos.Y - 25));
                                            Add_Debris(35, new Vector2(enemy[index].pos.X - 55, enemy[index].pos.Y - 25));
                                            Add_Debris(35, new Vector2(enemy[index].pos.X - 45, enemy[index].pos.Y - 25));
                                            Add_Debris(35, new Vector2(enemy[index].pos.X - 40, enemy[index].pos.Y - 25));
                                            Add_Debris(35, new Vector2(enemy[index].pos.X - 35, enemy[index].pos.Y - 25));
                                            Add_Debris(33, new Vector2(enemy[index].pos.X - 50, enemy[index].pos.Y - 30));
                                            Add_Debris(34, new Vector2(enemy[index].pos.X - 50, enemy[index].pos.Y + 30));
                                        }
                                        // boss4 gets five fixed pieces from debris kinds 51 to 54,
                                        // then twelve scattered 55 and four scattered 56.
                                        if (enemy[index].type == "boss4")
                                        {
                                            Add_Debris(51, new Vector2(enemy[index].pos.X - 30, enemy[index].pos.Y - 60));
                                            Add_Debris(52, new Vector2(enemy[index].pos.X - 15, enemy[index].pos.Y - 65));
                                            Add_Debris(53, new Vector2(enemy[index].pos.X - 40, enemy[index].pos.Y + 10));
                                            Add_Debris(54, new Vector2(enemy[index].pos.X - 10, enemy[index].pos.Y - 10));
                                            Add_Debris(54, new Vector2(enemy[index].pos.X + 10, enemy[index].pos.Y - 10));
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 12; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(55, level);
                                            }
                                            level = new Vector2(0, 0);
                                            for (int b = 0; b < 4; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(56, level);
                                            }
                                        }
                                        // shark gets three fixed pieces, 37, 38 and 39, at and
                                        // just above its centre.
                                        if (enemy[index].type == "shark")
                                        {
                                            Add_Debris(37, enemy[index].pos);
                                            Add_Debris(38, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 10));
                                            Add_Debris(39, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 5));
                                        }
                                        // plant gets a 40 forty units above, a 41 thirty above,
                                        // and four scattered 42.
                                        if (enemy[index].type == "plant")
                                        {
                                            Add_Debris(40, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 40));
                                            Add_Debris(41, new Vector2(enemy[index].pos.X, enemy[index].pos.Y - 30));
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 4; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(42, level);
                                            }
                                        }
                                        // eyeball's first eight debris-43 pieces share one height,
                                        // 30 units below the centre, with only X random. The next
                                        // two sets of eight, 44 and 45, scatter over the whole
                                        // rectangle.
                                        if (enemy[index].type == "eyeball")
                                        {
                                            Vector2 level = new Vector2(0, 0);
                                            for (int b = 0; b < 8; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = enemy[index].pos.Y + 30f;
                                                Add_Debris(43, level);
                                            }
                                            for (int b = 0; b < 8; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(44, level);
                                            }
                                            for (int b = 0; b < 8; b++)
                                            {
                                                level.X = R.Next((int)(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width / 2), (int)(enemy[index].pos.X + enemies_rectangles[enemy[index].myrectangle].Width / 2));
                                                level.Y = R.Next((int)(enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height / 2), (int)(enemy[index].pos.Y + enemies_rectangles[enemy[index].myrectangle].Height / 2));
                                                Add_Debris(45, level);
                                            }
                                        }
                                        // The drops use a fresh roll at every step, so the odds
                                        // multiply. A chest comes 10% of the time. With heartbonus
                                        // 0 a heart comes 0.9 × 10% = 9%. With dustbonus 0 dust
                                        // comes 0.9 × 0.9 × 5% ≈ 4.05%. With gembonus 0 a gem
                                        // comes about 0.77%. At most one pickup drops, placed at
                                        // the top-left corner of the enemy's rectangle.
                                        if (R.Next(0, 100) < 10) //Drop Chest
                                        {
                                            Add_Pickup(new Vector2(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width/2, enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height/2), "Chest");
                                        }
                                        else if (R.Next(0, 100) < 10+heartbonus) //Drop heart
                                        {
                                            Add_Pickup(new Vector2(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width/2, enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height/2), "Heart");
                                        }
                                        else if (R.Next(0, 100) < 5+dustbonus)
                                        {
                                            Add_Pickup(new Vector2(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width/2, enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height/2), "Dust");
                                        }
                                        else if (R.Next(0, 100) < 1+gembonus)
                                        {
                                            Add_Pickup(new Vector2(enemy[index].pos.X - enemies_rectangles[enemy[index].myrectangle].Width/2, enemy[index].pos.Y - enemies_rectangles[enemy[index].myrectangle].Height/2), "Gem");
                                        }
                                    }
                                    // Stored last on every enemy-state message, so the revival and
                                    // defeat checks above compared against the previous life.
                                    // After a defeat this writes 0 again. After a revival it
                                    // replaces whatever value life held after Reset with the
                                    // received one.
                                    enemy[index].life = have_life;
                                }
                                // As with the other non-player messages, the loop goes on to the
                                // next id in the same packet.
                                break;

                            // Heal-or-barrier layout: one item byte. The byte is read before the
                            // sender is looked up, so the reader stays aligned even when the
                            // sender has no entry. Item values above 15 match none of the checks
                            // below and leave no trace.
                            case 4: //Heal or barrier
                                byte item = packetReader.ReadByte();
                                // Same first-match scan over otherPlayers as in the other sender
                                // lookups, written as a for loop. spot stays −1 when the sender
                                // has no entry.
                                int spot = -1;
                                for (int t = 0; t < otherPlayers.Count(); t++)
                                {
                                    if (otherPlayers[t] != null)
                                    {
                                        if (otherPlayers[t].theGamer == sender)
                                        {
                                            spot = t;
                                            break;
                                        }
                                    }
                                }

                                if (spot > -1)
                                {
                                    // Items 0, 2, 4, 8 and 13 each scatter ten pieces of their own
                                    // debris kind over a 40-by-40 square around the sender's
                                    // stored position. The upper bound is exclusive, so an X of
                                    // 300 gives 280 to 299.
                                    if (item == 0)
                                    {
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(9, blood);
                                        }
                                    }
                                    // Item 1 lays ten debris-10 pieces in a row 25 units below the
                                    // sender's centre, with only X random.
                                    if (item == 1)
                                    {
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = (int)(otherPlayers[spot].bodypos.Y + 25);
                                            Add_Debris(10, blood);
                                        }
                                    }
                                    if (item == 2)
                                    {
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(13, blood);
                                        }
                                    }
                                    // Item 3 puts five debris-12 pieces 50 units right of the
                                    // sender and five 50 units left, each within 10 units of its
                                    // height. Item 5 does the same with debris 20.
                                    if (item == 3)
                                    {
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            if (a < 5)
                                            {
                                                blood.X = otherPlayers[spot].bodypos.X + 50;
                                            }
                                            else
                                            {
                                                blood.X = otherPlayers[spot].bodypos.X - 50;
                                            }
                                            blood.Y = R.Next((int)otherPlayers[spot].bodypos.Y - 10, (int)(otherPlayers[spot].bodypos.Y + 10));
                                            Add_Debris(12, blood);
                                        }
                                    }
                                    if (item == 4)
                                    {
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(19, blood);
                                        }
                                    }
                                    if (item == 5)
                                    {
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            if (a < 5)
                                            {
                                                blood.X = otherPlayers[spot].bodypos.X + 50;
                                            }
                                            else
                                            {
                                                blood.X = otherPlayers[spot].bodypos.X - 50;
                                            }
                                            blood.Y = R.Next((int)otherPlayers[spot].bodypos.Y - 10, (int)(otherPlayers[spot].bodypos.Y + 10));
                                            Add_Debris(20, blood);
                                        }
                                    }
                                    // Item 6 sets earth_barrier to 12 on the sender's entry and
                                    // scatters ten debris 21. Items 7, 12 and 14 work the same way
                                    // for fire_shield (12), stealarmor (12) and shield (6). The
                                    // remaining items only spawn debris here, except item 15.
                                    if (item == 6)
                                    {
                                        otherPlayers[spot].earth_barrier = 12;
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(21, blood);
                                        }
                                    }
                                    if (item == 7)
                                    {
                                        otherPlayers[spot].fire_shield = 12;
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(22, blood);
                                        }
                                    }
                                    if (item == 8)
                                    {
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(46, blood);
                                        }
                                    }
                                    // Item 9's side follows the sender's stored body flip.
                                    // SpriteEffects.None puts the column 30 units left, and a
                                    // flipped body puts it 30 units right.
                                    if (item == 9)
                                    {
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            if (otherPlayers[spot].reverse == SpriteEffects.None)
                                                blood.X = otherPlayers[spot].bodypos.X - 30;
                                            else
                                                blood.X = otherPlayers[spot].bodypos.X + 30;
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(47, blood);
                                        }
                                    }
                                    // Item 10 lays ten debris-48 pieces in a row 30 units above
                                    // the sender's centre.
                                    if (item == 10)
                                    {
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = otherPlayers[spot].bodypos.Y - 30;
                                            Add_Debris(48, blood);
                                        }
                                    }
                                    // Item 11 adds one debris 50 exactly at the sender's position
                                    // before scattering ten debris 49.
                                    if (item == 11)
                                    {
                                        Add_Debris(50, otherPlayers[spot].bodypos);
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(49, blood);
                                        }
                                    }
                                    if (item == 12)
                                    {
                                        otherPlayers[spot].stealarmor = 12;
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(57, blood);
                                        }
                                    }
                                    if (item == 13)
                                    {
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(58, blood);
                                        }
                                    }
                                    if (item == 14)
                                    {
                                        otherPlayers[spot].shield = 6;
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(59, blood);
                                        }
                                    }

                                    // Item 15 heals this game's own life, not the sender's entry,
                                    // and only while that life is above 0. For example, with
                                    // lifemax 150 the gain is (int)49.5 = 49. A life of 120
                                    // becomes 169 and is capped to 150, yet the popup still shows
                                    // 49. A life of 0 gets no heal, but the debris still appears.
                                    if (item == 15)
                                    {
                                        if (life > 0)
                                        {
                                            life += (int)(lifemax*0.33f);
                                            if (life > lifemax)
                                                life = lifemax;
                                            // The popup shows the full third of lifemax even when
                                            // the cap cut the actual gain. It sits one body width
                                            // left of, and 50 units above, Game1's own bodypos.
                                            Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, "" + (int)(0.33f * lifemax), Color.Green);
                                        }
                                        for (int a = 0; a < 10; a++)
                                        {
                                            Vector2 blood = new Vector2(0, 0);
                                            blood.X = R.Next((int)(otherPlayers[spot].bodypos.X - 20), (int)(otherPlayers[spot].bodypos.X + 20));
                                            blood.Y = R.Next((int)(otherPlayers[spot].bodypos.Y - 20), (int)(otherPlayers[spot].bodypos.Y + 20));
                                            Add_Debris(60, blood);
                                        }
                                    }
                                }
                                break;

                            // Enemy-shot layout: half-precision X and Y for the muzzle, a rotation
                            // byte, then an enemy index byte. The shot's position comes straight
                            // from the packet rather than from the enemy's stored pos.
                            case 5:
                                if (sender != null)
                                {
                                    Vector2 incomingGunpos = new Vector2(0, 0);

                                    HalfSingle tempValue = new HalfSingle();
                                    tempValue.PackedValue = packetReader.ReadUInt16();
                                    incomingGunpos.X = tempValue.ToSingle();
                                    tempValue.PackedValue = packetReader.ReadUInt16();
                                    incomingGunpos.Y = tempValue.ToSingle();

                                    Byte tempAlpha = new Byte();
                                    tempAlpha = packetReader.ReadByte();
                                    // Same mapping as the player angles: a byte of 192 gives about
                                    // 4.712 radians.
                                    float val = tempAlpha * (float)((2 * System.Math.PI) / 256);

                                    // The index picks the enemy slot directly, and that enemy's
                                    // type and damage decide the bullet.
                                    int myenemy = packetReader.ReadByte();
                                    // Defaults for enemy types the switch does not list, such as
                                    // rolly, standy, ant, leach or eyeball: kind 0, size 1 and
                                    // damage 1.
                                    int kind = 0;
                                    int sizer = 1;
                                    int bulletdam = 1;

                                    // Damage scales with SessionProperties[1] read as p: multi = 1
                                    // + p × (enemy_prestige_scale + enemy_prestige_bonus × p).
                                    // With p = 2, a scale of 0.25 and a bonus of 0.05, multi = 1 +
                                    // 2 × 0.35 = 1.7, so an enemy damage of 12 becomes (int)20.4 =
                                    // 20. The property is a nullable int, and .Value throws when
                                    // it is unset, which sends control to the catch.
                                    float multi = 1f + networkSession.SessionProperties[1].Value * (enemy_prestige_scale + enemy_prestige_bonus * networkSession.SessionProperties[1].Value);

                                    // Each listed type sets the bullet kind and size, and every
                                    // listed type scales its damage the same way. Grub and Grub2
                                    // share one label through fall-through. The cast to int
                                    // truncates toward zero.
                                    switch (enemy[myenemy].type)
                                    {
                                        case "Grub2":
                                        case "Grub":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 4;
                                            sizer = 8;
                                            break;
                                        case "GrubFly":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 4;
                                            sizer = 8;
                                            break;
                                        case "boss1":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 9;
                                            sizer = 6;
                                            break;
                                        case "flyrolly":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 4;
                                            sizer = 8;
                                            break;
                                        case "boss2":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 4;
                                            sizer = 8;
                                            break;
                                        case "spider":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 6;
                                            sizer = 8;
                                            break;
                                        case "dillo":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 9;
                                            sizer = 8;
                                            break;
                                        case "boss3":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 6;
                                            sizer = 8;
                                            break;
                                        case "shark":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 10;
                                            sizer = 8;
                                            break;
                                        case "plant":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 10;
                                            sizer = 8;
                                            break;
                                        case "boss4":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 20;
                                            sizer = 8;
                                            break;
                                        case "xamarin":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 52;
                                            sizer = 8;
                                            break;
                                        case "mine":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 10;
                                            sizer = 8;
                                            break;
                                        case "sniper":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 23;
                                            sizer = 8;
                                            break;
                                        case "boss5":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            // boss5's bullet kind is read from the boss5_shot
                                            // field at the time of the message, and it is the only
                                            // type with size 12.
                                            kind = boss5_shot;
                                            sizer = 12;
                                            break;
                                        case "ufo":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 24;
                                            sizer = 8;
                                            break;
                                        case "tank":
                                            bulletdam = (int)(enemy[myenemy].damage * multi);
                                            kind = 23;
                                            sizer = 8;
                                            break;
                                    }

                                    // Enemy shots are owned by "bad" and pass −2 as the last
                                    // argument, where player gun shots in this method pass −1.
                                    Add_Bullet(kind, incomingGunpos, val, sizer, SpriteEffects.None, bulletdam, "bad", -2);
                                }
                                break;

                            // One byte for flag_timer. The smaller of the local and received
                            // values is kept, so the timer only moves down here. A repeated or
                            // late message can therefore never raise it, and a local value above
                            // 255 is pulled down to the peer's value.
                            case 6:
                                byte flag_t = packetReader.ReadByte();
                                if (flag_t < flag_timer)
                                    flag_timer = flag_t;
                                break;

                            // One byte for patrol_killed. The larger value is kept, so a repeated
                            // or out-of-order message never lowers the count. Received counts top
                            // out at 255.
                            case 7:
                                byte killed = packetReader.ReadByte();
                                if (killed > patrol_killed)
                                    patrol_killed = killed;
                                break;

                            // One byte naming a spawn slot. When patrol_bar is set, 20 debris-15
                            // pieces scatter within 40 units of patrol_spawns at that slot. When
                            // flag_bar is set, the same happens at flag_spawn_locations. If both
                            // are set, both bursts appear.
                            case 8:
                                byte bonus_spawn = packetReader.ReadByte();
                                if (patrol_bar)
                                {
                                    Vector2 effect = new Vector2(0, 0);
                                    for (int a = 0; a < 20; a++)
                                    {
                                        // Random.Next's exclusive upper bound makes the burst span
                                        // 80 units minus one, for example 60 to 139 around an X of
                                        // 100.
                                        effect.X = R.Next((int)(patrol_spawns[bonus_spawn].X - 40), (int)(patrol_spawns[bonus_spawn].X + 40));
                                        effect.Y = R.Next((int)(patrol_spawns[bonus_spawn].Y - 40), (int)(patrol_spawns[bonus_spawn].Y + 40));
                                        Add_Debris(15, effect);
                                    }
                                }

                                if (flag_bar)
                                {
                                    Vector2 effect = new Vector2(0, 0);
                                    for (int a = 0; a < 20; a++)
                                    {
                                        effect.X = R.Next((int)(flag_spawn_locations[bonus_spawn].X - 40), (int)(flag_spawn_locations[bonus_spawn].X + 40));
                                        effect.Y = R.Next((int)(flag_spawn_locations[bonus_spawn].Y - 40), (int)(flag_spawn_locations[bonus_spawn].Y + 40));
                                        Add_Debris(15, effect);
                                    }
                                }
                                break;

                            // Special shot layout for ids 9 to 16: one signed 16-bit value, passed
                            // unchanged to each bullet, read before the sender scan. Id 9 fires
                            // two kind-9 bullets from the sender's gunpos plus bodypos. One starts
                            // 10 units right aimed at 0, the other 10 units left aimed at −3.14.
                            // These ids use the stored bodypos directly, with no blending toward
                            // old_position.
                            case 9:
                                Int16 tempIn = packetReader.ReadInt16();

                                // Same first-match sender scan as the other messages. When it
                                // finds nothing, the value has still been read and the message
                                // does nothing else.
                                int temp_sh = -1;
                                int temu = 0;
                                while (temu < otherPlayers.Count())
                                {
                                    if (otherPlayers[temu] != null)
                                    {
                                        if (otherPlayers[temu].theGamer == sender)
                                        {
                                            temp_sh = temu;
                                            break;
                                        }
                                    }
                                    temu++;
                                }

                                if (temp_sh > -1)
                                {
                                    // Size 10 in both bullets, SpriteEffects.None, the sender's
                                    // Gamertag as owner, and −2 as the last argument, the same as
                                    // in enemy shots.
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh].gunpos.X + otherPlayers[temp_sh].bodypos.X + 10, otherPlayers[temp_sh].gunpos.Y + otherPlayers[temp_sh].bodypos.Y), 0, 10, SpriteEffects.None, tempIn, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh].gunpos.X + otherPlayers[temp_sh].bodypos.X - 10, otherPlayers[temp_sh].gunpos.Y + otherPlayers[temp_sh].bodypos.Y), -3.14f, 10, SpriteEffects.None, tempIn, sender.Gamertag.ToString(), -2);
                                }
                                break;

                            // Id 10 fires a three-bullet fan of kind 4 at size 16. A stored
                            // gun_reverse of FlipHorizontally aims it left at 3.14 ± 0.15,
                            // starting 10 units left. Any other value aims it right at 0 ± 0.15,
                            // starting 10 units right.
                            case 10:
                                Int16 tempIn10 = packetReader.ReadInt16();

                                int temp_sh10 = -1;
                                int temu10 = 0;
                                while (temu10 < otherPlayers.Count())
                                {
                                    if (otherPlayers[temu10] != null)
                                    {
                                        if (otherPlayers[temu10].theGamer == sender)
                                        {
                                            temp_sh10 = temu10;
                                            break;
                                        }
                                    }
                                    temu10++;
                                }

                                if (temp_sh10 > -1)
                                {
                                    if (otherPlayers[temp_sh10].gun_reverse == SpriteEffects.FlipHorizontally)
                                    {
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh10].gunpos.X + otherPlayers[temp_sh10].bodypos.X - 10, otherPlayers[temp_sh10].gunpos.Y + otherPlayers[temp_sh10].bodypos.Y), 3.14f, 16, SpriteEffects.None, tempIn10, sender.Gamertag.ToString(), -2);
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh10].gunpos.X + otherPlayers[temp_sh10].bodypos.X - 10, otherPlayers[temp_sh10].gunpos.Y + otherPlayers[temp_sh10].bodypos.Y), 3.14f - 0.15f, 16, SpriteEffects.None, tempIn10, sender.Gamertag.ToString(), -2);
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh10].gunpos.X + otherPlayers[temp_sh10].bodypos.X - 10, otherPlayers[temp_sh10].gunpos.Y + otherPlayers[temp_sh10].bodypos.Y), 3.14f + 0.15f, 16, SpriteEffects.None, tempIn10, sender.Gamertag.ToString(), -2);
                                    }
                                    else
                                    {
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh10].gunpos.X + otherPlayers[temp_sh10].bodypos.X + 10, otherPlayers[temp_sh10].gunpos.Y + otherPlayers[temp_sh10].bodypos.Y), 0, 16, SpriteEffects.None, tempIn10, sender.Gamertag.ToString(), -2);
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh10].gunpos.X + otherPlayers[temp_sh10].bodypos.X + 10, otherPlayers[temp_sh10].gunpos.Y + otherPlayers[temp_sh10].bodypos.Y), -0.15f, 16, SpriteEffects.None, tempIn10, sender.Gamertag.ToString(), -2);
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh10].gunpos.X + otherPlayers[temp_sh10].bodypos.X + 10, otherPlayers[temp_sh10].gunpos.Y + otherPlayers[temp_sh10].bodypos.Y), 0.15f, 16, SpriteEffects.None, tempIn10, sender.Gamertag.ToString(), -2);
                                    }
                                }
                                break;

                            // Id 11 fires eight kind-9 bullets from one point, one every 0.785
                            // radians, about an eighth of a turn: 0, ±0.785, ±1.57, ±2.355 and
                            // −3.14.
                            case 11:
                                Int16 tempIn11 = packetReader.ReadInt16();

                                int temp_sh11 = -1;
                                int temu11 = 0;
                                while (temu11 < otherPlayers.Count())
                                {
                                    if (otherPlayers[temu11] != null)
                                    {
                                        if (otherPlayers[temu11].theGamer == sender)
                                        {
                                            temp_sh11 = temu11;
                                            break;
                                        }
                                    }
                                    temu11++;
                                }

                                if (temp_sh11 > -1)
                                {
                                    // The eight angles cover every 45-degree heading once. −3.14
                                    // points the same way as 3.14, so the fan has no gap.
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh11].gunpos.X + otherPlayers[temp_sh11].bodypos.X, otherPlayers[temp_sh11].gunpos.Y + otherPlayers[temp_sh11].bodypos.Y), 0, 10, SpriteEffects.None, tempIn11, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh11].gunpos.X + otherPlayers[temp_sh11].bodypos.X, otherPlayers[temp_sh11].gunpos.Y + otherPlayers[temp_sh11].bodypos.Y), -3.14f, 10, SpriteEffects.None, tempIn11, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh11].gunpos.X + otherPlayers[temp_sh11].bodypos.X, otherPlayers[temp_sh11].gunpos.Y + otherPlayers[temp_sh11].bodypos.Y), -1.57f, 10, SpriteEffects.None, tempIn11, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh11].gunpos.X + otherPlayers[temp_sh11].bodypos.X, otherPlayers[temp_sh11].gunpos.Y + otherPlayers[temp_sh11].bodypos.Y), 1.57f, 10, SpriteEffects.None, tempIn11, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh11].gunpos.X + otherPlayers[temp_sh11].bodypos.X, otherPlayers[temp_sh11].gunpos.Y + otherPlayers[temp_sh11].bodypos.Y), -2.355f, 10, SpriteEffects.None, tempIn11, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh11].gunpos.X + otherPlayers[temp_sh11].bodypos.X, otherPlayers[temp_sh11].gunpos.Y + otherPlayers[temp_sh11].bodypos.Y), 2.355f, 10, SpriteEffects.None, tempIn11, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh11].gunpos.X + otherPlayers[temp_sh11].bodypos.X, otherPlayers[temp_sh11].gunpos.Y + otherPlayers[temp_sh11].bodypos.Y), -0.785f, 10, SpriteEffects.None, tempIn11, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh11].gunpos.X + otherPlayers[temp_sh11].bodypos.X, otherPlayers[temp_sh11].gunpos.Y + otherPlayers[temp_sh11].bodypos.Y), 0.785f, 10, SpriteEffects.None, tempIn11, sender.Gamertag.ToString(), -2);
                                }
                                break;

                            // Id 12 fires a single kind-50 bullet 50 units left of the sender's
                            // gun position, at angle 0 and with size 0.
                            case 12:
                                Int16 tempIn12 = packetReader.ReadInt16();

                                int temp_sh12 = -1;
                                int temu12 = 0;
                                while (temu12 < otherPlayers.Count())
                                {
                                    if (otherPlayers[temu12] != null)
                                    {
                                        if (otherPlayers[temu12].theGamer == sender)
                                        {
                                            temp_sh12 = temu12;
                                            break;
                                        }
                                    }
                                    temu12++;
                                }

                                if (temp_sh12 > -1)
                                {
                                    Add_Bullet(50, new Vector2(otherPlayers[temp_sh12].gunpos.X + otherPlayers[temp_sh12].bodypos.X - 50, otherPlayers[temp_sh12].gunpos.Y + otherPlayers[temp_sh12].bodypos.Y), 0, 0, SpriteEffects.None, tempIn12, sender.Gamertag.ToString(), -2);
                                }
                                break;

                            // Id 13 fires the same kind-4 three-bullet fans as id 10, but the side
                            // comes from the stored body flip rather than the gun flip.
                            // SpriteEffects.None aims left at 3.14 ± 0.15, starting 10 units left,
                            // and a flipped body aims right at 0 ± 0.15, starting 10 units right.
                            case 13:
                                Int16 tempIn13 = packetReader.ReadInt16();

                                int temp_sh13 = -1;
                                int temu13 = 0;
                                while (temu13 < otherPlayers.Count())
                                {
                                    if (otherPlayers[temu13] != null)
                                    {
                                        if (otherPlayers[temu13].theGamer == sender)
                                        {
                                            temp_sh13 = temu13;
                                            break;
                                        }
                                    }
                                    temu13++;
                                }

                                if (temp_sh13 > -1)
                                {
                                    if (otherPlayers[temp_sh13].reverse == SpriteEffects.None)
                                    {
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh13].gunpos.X + otherPlayers[temp_sh13].bodypos.X - 10, otherPlayers[temp_sh13].gunpos.Y + otherPlayers[temp_sh13].bodypos.Y), 3.14f - 0.15f, 16, SpriteEffects.None, tempIn13, sender.Gamertag.ToString(), -2);
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh13].gunpos.X + otherPlayers[temp_sh13].bodypos.X - 10, otherPlayers[temp_sh13].gunpos.Y + otherPlayers[temp_sh13].bodypos.Y), 3.14f, 16, SpriteEffects.None, tempIn13, sender.Gamertag.ToString(), -2);
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh13].gunpos.X + otherPlayers[temp_sh13].bodypos.X - 10, otherPlayers[temp_sh13].gunpos.Y + otherPlayers[temp_sh13].bodypos.Y), 3.14f + 0.15f, 16, SpriteEffects.None, tempIn13, sender.Gamertag.ToString(), -2);
                                    }
                                    else
                                    {
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh13].gunpos.X + otherPlayers[temp_sh13].bodypos.X + 10, otherPlayers[temp_sh13].gunpos.Y + otherPlayers[temp_sh13].bodypos.Y), -0.15f, 16, SpriteEffects.None, tempIn13, sender.Gamertag.ToString(), -2);
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh13].gunpos.X + otherPlayers[temp_sh13].bodypos.X + 10, otherPlayers[temp_sh13].gunpos.Y + otherPlayers[temp_sh13].bodypos.Y), 0, 16, SpriteEffects.None, tempIn13, sender.Gamertag.ToString(), -2);
                                        Add_Bullet(4, new Vector2(otherPlayers[temp_sh13].gunpos.X + otherPlayers[temp_sh13].bodypos.X + 10, otherPlayers[temp_sh13].gunpos.Y + otherPlayers[temp_sh13].bodypos.Y), 0.15f, 16, SpriteEffects.None, tempIn13, sender.Gamertag.ToString(), -2);
                                    }
                                }
                                break;

                            // Id 14 fires one kind-51 bullet at size 6, aimed with the sender's
                            // stored gunrot from the last player update rather than any angle in
                            // this message. An unflipped gun starts it 40 units left along gunrot.
                            // A flipped gun starts it 40 units right along gunrot + 3.14.
                            case 14:
                                Int16 tempIn14 = packetReader.ReadInt16();

                                int temp_sh14 = -1;
                                int temu14 = 0;
                                while (temu14 < otherPlayers.Count())
                                {
                                    if (otherPlayers[temu14] != null)
                                    {
                                        if (otherPlayers[temu14].theGamer == sender)
                                        {
                                            temp_sh14 = temu14;
                                            break;
                                        }
                                    }
                                    temu14++;
                                }

                                if (temp_sh14 > -1)
                                {
                                    if (otherPlayers[temp_sh14].gun_reverse == SpriteEffects.None)
                                    {
                                        Add_Bullet(51, new Vector2(otherPlayers[temp_sh14].gunpos.X + otherPlayers[temp_sh14].bodypos.X - 40, otherPlayers[temp_sh14].gunpos.Y + otherPlayers[temp_sh14].bodypos.Y), otherPlayers[temp_sh14].gunrot, 6, SpriteEffects.None, tempIn14, sender.Gamertag.ToString(), -2);
                                    }
                                    else
                                    {
                                        Add_Bullet(51, new Vector2(otherPlayers[temp_sh14].gunpos.X + otherPlayers[temp_sh14].bodypos.X + 40, otherPlayers[temp_sh14].gunpos.Y + otherPlayers[temp_sh14].bodypos.Y), 3.14f + otherPlayers[temp_sh14].gunrot, 6, SpriteEffects.None, tempIn14, sender.Gamertag.ToString(), -2);
                                    }
                                }
                                break;

                            // Id 15 produces exactly the same eight-way kind-9 burst as id 11,
                            // from the same point with the same size and owner.
                            case 15:
                                Int16 tempIn15 = packetReader.ReadInt16();

                                int temp_sh15 = -1;
                                int temu15 = 0;
                                while (temu15 < otherPlayers.Count())
                                {
                                    if (otherPlayers[temu15] != null)
                                    {
                                        if (otherPlayers[temu15].theGamer == sender)
                                        {
                                            temp_sh15 = temu15;
                                            break;
                                        }
                                    }
                                    temu15++;
                                }

                                if (temp_sh15 > -1)
                                {
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh15].gunpos.X + otherPlayers[temp_sh15].bodypos.X, otherPlayers[temp_sh15].gunpos.Y + otherPlayers[temp_sh15].bodypos.Y), 0, 10, SpriteEffects.None, tempIn15, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh15].gunpos.X + otherPlayers[temp_sh15].bodypos.X, otherPlayers[temp_sh15].gunpos.Y + otherPlayers[temp_sh15].bodypos.Y), -3.14f, 10, SpriteEffects.None, tempIn15, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh15].gunpos.X + otherPlayers[temp_sh15].bodypos.X, otherPlayers[temp_sh15].gunpos.Y + otherPlayers[temp_sh15].bodypos.Y), -1.57f, 10, SpriteEffects.None, tempIn15, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh15].gunpos.X + otherPlayers[temp_sh15].bodypos.X, otherPlayers[temp_sh15].gunpos.Y + otherPlayers[temp_sh15].bodypos.Y), 1.57f, 10, SpriteEffects.None, tempIn15, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh15].gunpos.X + otherPlayers[temp_sh15].bodypos.X, otherPlayers[temp_sh15].gunpos.Y + otherPlayers[temp_sh15].bodypos.Y), -2.355f, 10, SpriteEffects.None, tempIn15, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh15].gunpos.X + otherPlayers[temp_sh15].bodypos.X, otherPlayers[temp_sh15].gunpos.Y + otherPlayers[temp_sh15].bodypos.Y), 2.355f, 10, SpriteEffects.None, tempIn15, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh15].gunpos.X + otherPlayers[temp_sh15].bodypos.X, otherPlayers[temp_sh15].gunpos.Y + otherPlayers[temp_sh15].bodypos.Y), -0.785f, 10, SpriteEffects.None, tempIn15, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(9, new Vector2(otherPlayers[temp_sh15].gunpos.X + otherPlayers[temp_sh15].bodypos.X, otherPlayers[temp_sh15].gunpos.Y + otherPlayers[temp_sh15].bodypos.Y), 0.785f, 10, SpriteEffects.None, tempIn15, sender.Gamertag.ToString(), -2);
                                }
                                break;

                            // Id 16 fires eight kind-10 bullets in the same eight 45-degree
                            // directions, starting 20 units above the sender's gun position.
                            case 16:
                                Int16 tempIn16 = packetReader.ReadInt16();

                                int temp_sh16 = -1;
                                int temu16 = 0;
                                while (temu16 < otherPlayers.Count())
                                {
                                    if (otherPlayers[temu16] != null)
                                    {
                                        if (otherPlayers[temu16].theGamer == sender)
                                        {
                                            temp_sh16 = temu16;
                                            break;
                                        }
                                    }
                                    temu16++;
                                }

                                if (temp_sh16 > -1)
                                {
                                    Add_Bullet(10, new Vector2(otherPlayers[temp_sh16].gunpos.X + otherPlayers[temp_sh16].bodypos.X, otherPlayers[temp_sh16].gunpos.Y + otherPlayers[temp_sh16].bodypos.Y - 20), 0, 10, SpriteEffects.None, tempIn16, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(10, new Vector2(otherPlayers[temp_sh16].gunpos.X + otherPlayers[temp_sh16].bodypos.X, otherPlayers[temp_sh16].gunpos.Y + otherPlayers[temp_sh16].bodypos.Y - 20), 1.57f, 10, SpriteEffects.None, tempIn16, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(10, new Vector2(otherPlayers[temp_sh16].gunpos.X + otherPlayers[temp_sh16].bodypos.X, otherPlayers[temp_sh16].gunpos.Y + otherPlayers[temp_sh16].bodypos.Y - 20), 0.785f, 10, SpriteEffects.None, tempIn16, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(10, new Vector2(otherPlayers[temp_sh16].gunpos.X + otherPlayers[temp_sh16].bodypos.X, otherPlayers[temp_sh16].gunpos.Y + otherPlayers[temp_sh16].bodypos.Y - 20), 2.355f, 10, SpriteEffects.None, tempIn16, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(10, new Vector2(otherPlayers[temp_sh16].gunpos.X + otherPlayers[temp_sh16].bodypos.X, otherPlayers[temp_sh16].gunpos.Y + otherPlayers[temp_sh16].bodypos.Y - 20), 3.14f, 10, SpriteEffects.None, tempIn16, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(10, new Vector2(otherPlayers[temp_sh16].gunpos.X + otherPlayers[temp_sh16].bodypos.X, otherPlayers[temp_sh16].gunpos.Y + otherPlayers[temp_sh16].bodypos.Y - 20), -1.57f, 10, SpriteEffects.None, tempIn16, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(10, new Vector2(otherPlayers[temp_sh16].gunpos.X + otherPlayers[temp_sh16].bodypos.X, otherPlayers[temp_sh16].gunpos.Y + otherPlayers[temp_sh16].bodypos.Y - 20), -0.785f, 10, SpriteEffects.None, tempIn16, sender.Gamertag.ToString(), -2);
                                    Add_Bullet(10, new Vector2(otherPlayers[temp_sh16].gunpos.X + otherPlayers[temp_sh16].bodypos.X, otherPlayers[temp_sh16].gunpos.Y + otherPlayers[temp_sh16].bodypos.Y - 20), -2.355f, 10, SpriteEffects.None, tempIn16, sender.Gamertag.ToString(), -2);
                                }
                                break;

                            case 17: //Adjust spawner position
                                // Respawn message: an enemy index byte and a rectangle byte. No
                                // position is read, so the enemy is rebuilt wherever it already
                                // is. life is zeroed before Reset runs.
                                int index_ad = packetReader.ReadByte();
                                enemy[index_ad].life = 0;
                                // The rectangle maps to a type through the same ranges as the
                                // revival chain in the enemy-state message, but without any check
                                // of the current type. Values above 76 leave the enemy with life 0
                                // and no Reset.
                                enemy[index_ad].myrectangle = packetReader.ReadByte();

                                // The Grub and Grub2 branches here set no old_pos, and no
                                // assignment after this chain covers them. Every other branch sets
                                // old_pos to pos.
                                if (enemy[index_ad].myrectangle <= 4)
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "Grub");
                                else if (enemy[index_ad].myrectangle <= 9)
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "Grub2");
                                else if (enemy[index_ad].myrectangle <= 11)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "GrubFly");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 16)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "longlegs");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 18)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "boss1");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle == 19)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "rolly");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 23)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "standy");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle == 24)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "flyrolly");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle == 25)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "boss2");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 27)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "ant");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 30)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "dillo");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 34)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "spider");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 38)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "leach");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 42)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "boss3");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 44)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "eyeball");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 46)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "plant");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 51)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "shark");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 57)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "boss4");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 61)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "xamarin");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 65)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "mine");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle == 66)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "sniper");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 70)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "boss5");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle == 71)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "tank");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 73)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "squid");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                else if (enemy[index_ad].myrectangle <= 76)
                                {
                                    enemy[index_ad].Reset(enemy[index_ad].pos, "ufo");
                                    enemy[index_ad].old_pos = enemy[index_ad].pos;
                                }
                                // Like the other non-player messages, the respawn message leaves
                                // exit false, so reading continues with the next id in the packet.
                                break;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // Something went wrong deserialising the packet. Maybe it was corrupted
                // during network transmission, or maybe it was malicious hostile data
                // rather than a genuine packet? We don't trust it.
                exit_gracefully();
            }
        }
    }

}
