/*
 * Manages the game's pooled visual effects and item data. Blood, debris and bullets live in fixed
 * pools, and each Add_ method fills the lowest-indexed inactive slot; when every slot is active,
 * the request is dropped. Add_Bullet also writes a compact description of enemy and player shots
 * into packetWriter during an eligible online session. shoot_player_gun_casing builds on
 * Add_Debris by repositioning the casing it gets back. drawstats renders an inventory_entry
 * tooltip, and get_item builds entries from a fixed catalogue keyed by index. LoadContent starts
 * asset loading on a separate thread and returns without waiting for it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
namespace LootorDie2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
		/// <summary>
		/// Returns as soon as the loader thread is started, so loading may still be running when
		/// the game loop begins.
		/// </summary>
		protected override void LoadContent()
		{
			// The sprite batch is created on the calling thread before the loader starts, so it
			// exists whether or not loading has finished.
			spriteBatch = new SpriteBatch(GraphicsDevice);

			// The thread object is not kept, and nothing here joins or waits on it. Completion is
			// whatever loadThread.Load tracks on its own.
			new System.Threading.Thread(new System.Threading.ThreadStart(
        		() => { loadThread.Load(Content); })).Start();
		}

		/// <summary>
		/// Intentionally empty; nothing in this part of the class releases content itself.
		/// </summary>
		protected override void UnloadContent()
		{
		}
		/// <summary>
		/// Takes the first inactive blood particle, gives it a random facing, starting height and
		/// horizontal speed, then hands it to Reset with the blood type and position. If the pool
		/// is full, the call does nothing and reports nothing back.
		/// </summary>
		public void Add_Blood(int myblood, Vector2 npos)
		{
			for (int d = 0; d < blood.Count(); d++)
			{
				if (!blood[d].active)
				{
					// R.Next(0, 2) returns 0 or 1, giving an even chance of facing left (sprite
					// mirrored) or right (unmirrored).
					if (R.Next(0, 2) == 0)
					{
						blood[d].direction = "left";
						blood[d].reverse = SpriteEffects.FlipHorizontally;
					}
					else
					{
						blood[d].direction = "right";
						blood[d].reverse = SpriteEffects.None;
					}
					// The height falls between 0 and 49.
					blood[d].height = R.Next(0, 50);
					blood[d].rot = 0;
					// The upper bound of Next is exclusive, so xspeed is 1, 2 or 3.
					blood[d].xspeed = R.Next(1, 4);

					blood[d].Reset(myblood, npos);
					// Stops after one slot, so each call spawns at most one particle.
					break;
				}
			}
		}
		/// <summary>
		/// Like Add_Blood, but returns the index of the slot it used, or -1 when every debris slot
		/// is active. Callers must check for -1 before indexing debris. Here Reset runs in the
		/// middle of the setup, so rot, rot_speed, xspeed and the type-specific overrides are
		/// assigned after Reset and are the values left in the slot.
		/// </summary>
		public int Add_Debris(int myDebris, Vector2 npos)
		{
			for (int d = 0; d < debris.Count(); d++)
			{
				if (!debris[d].active)
				{
					if (R.Next(0, 2) == 0)
					{
						debris[d].direction = "left";
						debris[d].reverse = SpriteEffects.FlipHorizontally;
					}
					else
					{
						debris[d].direction = "right";
						debris[d].reverse = SpriteEffects.None;
					}
					// Same 0 to 49 height range as blood; it is set before Reset, like direction
					// and reverse.
					debris[d].height = R.Next(0, 50);
					debris[d].Reset(myDebris, npos);
					debris[d].rot = 0;
					debris[d].rot_speed = .1f;
					debris[d].xspeed = R.Next(1, 4);
					// Type 1 (used for gun casings) gets 5 added to the random 1..3 speed, giving
					// 6..8; for example, a roll of 2 becomes 7.
					if (myDebris == 1)
						debris[d].xspeed = debris[d].xspeed + 5;
					// Debris of type 50 does not move at all.
					if (myDebris == 50)
					{
						// These assignments come after the random xspeed, so they override it for
						// this type.
						debris[d].xspeed = 0;
						debris[d].yspeed = 0;
					}
					// Returning the index lets the caller adjust the particle it just spawned.
					return d;
				}
			}
			return -1;
		}

		/// <summary>
		/// Fills the first inactive bullet with the given type, position, rotation, speed, facing,
		/// damage and owner tag, then sets a per-type timer. In an online session where the local
		/// gamer is signed in to Live, may play online and is not in trial mode, it also writes a
		/// packet record. Only the first free slot is used; with no free slot, neither the bullet
		/// nor the packet data is produced.
		/// </summary>
		public void Add_Bullet(int ntype, Vector2 npos, float nrot, float nspeed, SpriteEffects nreverse, int ndamage, string ngood, int whichEnemy)
		{
			for (int d = 0; d < bullet.Count(); d++)
			{
				if (!bullet[d].active)
				{
					bullet[d].Reset(ntype, npos, nrot, nspeed, nreverse, ndamage, ngood);
					// Every owner tag except "bad" is offset to the muzzle, including "player" and
					// any other string.
					if (ngood != "bad")
					{ bullet[d].To_Muzzle(); }
					// Active is set explicitly after Reset, so the slot counts as live no matter
					// what Reset does with that flag.
					bullet[d].active = true;

					//set timers
					if (bullet[d].type == 51) { bullet[d].timer = 100; }
					// The three timer checks test distinct types, so at most one applies. Type 6
					// gets its timer only when fired by an enemy; other types keep whatever Reset
					// left.
					if (bullet[d].type == 6 && bullet[d].good == "bad") { bullet[d].timer = 150; }
					if (bullet[d].type == 50) { bullet[d].timer = 1000; }

					if (networkSession != null)
					{
						// Each condition must hold in turn; myIndex selects which signed-in
						// gamer's Live status and privileges are checked.
						if (myGamer != null)
							if (Gamer.SignedInGamers[myIndex].IsSignedInToLive == true)
								if (Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions == true)
									if (!istrial)
									{
										// A whichEnemy of -2 or lower creates the bullet locally
										// but skips the network write.
										if (whichEnemy >= -1)
										{
											// Only enemy ("bad") and "player" bullets are written;
											// other owner tags stay local.
											if (ngood == "bad" || ngood == "player")
											{
												// Any exception while enumerating gamers or writing
												// falls through to exit_gracefully, and the bullet
												// stays active.
												try
												{
													//send bullet
													foreach (LocalNetworkGamer me in networkSession.LocalGamers)
													{

														// Local gamers are matched by comparing their string
														// form with myGamer's Gamertag, and the record is
														// written once for each match.
														if (me.ToString() == myGamer.Gamertag)
														{
															if (ngood == "bad")
															{
																// Enemy-bullet record: tag byte 5, X and Y as 16-bit
																// half floats, a rotation byte and the enemy index
																// as a byte. This method only appends to
																// packetWriter; it does not send anything.
																packetWriter.Write((byte)5);
																  // Half precision loses detail on large coordinates.
																  // Between 512 and 1024 the step is 0.5, so an X of
																  // 1000.3 is stored as 1000.5.
																  HalfSingle hv = new HalfSingle(bullet[d].pos.X);
																  packetWriter.Write(hv.PackedValue);
																  HalfSingle hv2 = new HalfSingle(bullet[d].pos.Y);
																  packetWriter.Write(hv2.PackedValue);
																float tempwriterot = 0;
																// Scales radians onto a byte, where a full turn is
																// 256 steps: rot = π/2 gives 64, π gives 128, and
																// 0.1 gives 4.07, which the cast truncates to 4.
																tempwriterot = bullet[d].rot * 256;
																tempwriterot = tempwriterot / MathHelper.TwoPi;
																packetWriter.Write((byte)tempwriterot);
																packetWriter.Write((byte)whichEnemy);
															}
															else if (ngood == "player")
															{


																// Player-bullet record: tag byte 2, the gun's
																// rotation byte (taken from gunrot, not the bullet),
																// a facing byte and the damage as a 16-bit unsigned
																// value. No position is included.
																packetWriter.Write((byte)2);
																float tempwriterot = 0;
																tempwriterot = gunrot * 256;
																tempwriterot = tempwriterot / MathHelper.TwoPi;

																packetWriter.Write((byte)tempwriterot);

																// Alpha8 only carries a single byte here: 1 when the
																// gun is unmirrored and 0 when mirrored.
																Alpha8 v = new Alpha8();
																if (gun_reverse == SpriteEffects.None)
																{
																	v.PackedValue = 1;
																}
																else
																{
																	v.PackedValue = 0;
																}
																packetWriter.Write(v.PackedValue);


																packetWriter.Write((ushort)bullet[d].damage);
															}

														}
													}
												}
												catch { exit_gracefully(); }
											}
										}
									}
					}
					// Leaves the pool scan after the first free slot, whether or not anything was
					// written to the network.
					break;
				}
			}
		}
		/// <summary>
		/// Spawns a fast type-1 debris piece as an ejected casing, raises it 20 pixels and pushes
		/// it along the gun's rotation. An unmirrored gun moves it 30 pixels forward; a mirrored
		/// gun moves it 65 pixels the opposite way. With rot = 0 and no mirroring, the casing lands
		/// at (pos.X + 30, pos.Y - 20).
		/// </summary>
		public void shoot_player_gun_casing(Vector2 pos, SpriteEffects reverse, float rot)
        {
            int nDebris = Add_Debris(1, pos);
            // Add_Debris returns -1 when the pool is full; in that case no casing appears.
            if (nDebris != -1)
            {
            debris[nDebris].pos.Y = pos.Y-20;
            Vector2 move;
			move = new Vector2();
                // Only direction is overridden here, and it points away from the gun's facing. The
                // sprite flip chosen at random in Add_Debris is left as it was.
                if (reverse == SpriteEffects.None)
                {
                debris[nDebris].direction="left";
                // Cos and Sin of the rotation give the unit direction the gun is pointing, scaled
                // to 30 pixels. For rot = π/2, this adds 30 to Y.
                move.X = 30*(float)(Math.Cos((double)rot));
                move.Y = 30*(float)(Math.Sin((double)rot));
                }
                else
                {
                debris[nDebris].direction="right";
                move.X =-65*(float)(Math.Cos((double)rot));
                move.Y =-65*(float)(Math.Sin((double)rot));
                }
            debris[nDebris].pos.X+=move.X;
            debris[nDebris].pos.Y+=move.Y;
            }
        }
		/// <summary>
		/// Draws an item tooltip at fixed screen coordinates: the name at (60, 300), stat rows
		/// every 20 pixels down to 400, and comparison text in a column at x = 300. It draws
		/// through spriteBatch, so it has to be called between that batch's Begin and End. An entry
		/// whose name is the empty string draws nothing.
		/// </summary>
		public void drawstats(inventory_entry e)
		{
			if (e.name != "")
			{
				Color color = Color.White;
				// The name's colour depends on the item: white with neither a flavor nor a
				// passive, dark blue with only a flavor, red with only a positive passive, and
				// gold with both. The three conditions cannot overlap.
				if (e.flavor != "" && e.passive_amount == 0)
					color = Color.DarkBlue;
				if (e.flavor == "" && e.passive_amount > 0)
					color = Color.Red;
				if (e.flavor != "" && e.passive_amount > 0)
					color = Color.Gold;


				spriteBatch.DrawString(NormalFont, e.name, new Vector2(60, 300), color);

				if (e.flavor != "") { spriteBatch.DrawString(NormalFont, " Modifier: " + e.flavor, new Vector2(60, 320), Color.DarkBlue); }
				// Runes have no life, damage or armor rows, and they skip the comparison column as
				// well.
				if (e.type != "rune")
				{
					spriteBatch.DrawString(NormalFont, "     Life: " + e.life, new Vector2(60, 340), Color.White);
					spriteBatch.DrawString(NormalFont, "   Damage: " + e.damage, new Vector2(60, 360), Color.White);
					spriteBatch.DrawString(NormalFont, "    Armor: " + e.armor, new Vector2(60, 380), Color.White);
				}
				// A positive passive_amount adds a red "Legendary" line that shows the passive's
				// name and rank.
				if (e.passive_amount > 0)
					spriteBatch.DrawString(NormalFont, "Legendary: " + e.passive + " Rank " + e.passive_amount, new Vector2(60, 400), Color.Red);

				// For each stat, the text from compare_items is hidden when it is exactly "(0)".
				// Otherwise it is drawn green if it contains a '+' and red if it does not, on the
				// same row as the stat it describes.
				if (e.type != "rune")
				{   //left > right comparison
					String compare;
					compare = compare_items(e, "life");
					if (compare != "(0)")
					{
						if (compare.Contains('+'))
							spriteBatch.DrawString(NormalFont, compare, new Vector2(300, 340), Color.Green);
						else
							spriteBatch.DrawString(NormalFont, compare, new Vector2(300, 340), Color.Red);
					}
					compare = compare_items(e, "damage");
					if (compare != "(0)")
					{
						if (compare.Contains('+'))
							spriteBatch.DrawString(NormalFont, compare, new Vector2(300, 360), Color.Green);
						else
							spriteBatch.DrawString(NormalFont, compare, new Vector2(300, 360), Color.Red);
					}
					compare = compare_items(e, "armor");
					if (compare != "(0)")
					{
						if (compare.Contains('+'))
							spriteBatch.DrawString(NormalFont, compare, new Vector2(300, 380), Color.Green);
						else
							spriteBatch.DrawString(NormalFont, compare, new Vector2(300, 380), Color.Red);
					}
				}
			}
		}
		/// <summary>
		/// Builds a catalogue item for index which in the range 0 to 106. Runes set no life, armor
		/// or damage, so those fields keep the constructor's values. An index outside the range
		/// matches no case and returns the entry with only passive and passive_amount set. Field
		/// which is the item's number within its type, not the catalogue index: case 19 is head
		/// number 1.
		/// </summary>
		public inventory_entry get_item(int which)
		{
			inventory_entry item;
			
			item = new inventory_entry();

			// Every catalogue item starts non-legendary with an empty flavor, so drawstats shows
			// its name in white until other code changes these fields.
			item.passive = ""; item.passive_amount = 0;

			switch (which)
			{
				//0 Acc
				case 0: item.name = "Cool Shades"; item.flavor = ""; item.life = 50; item.armor = 0; item.damage = 10; item.which = 0; item.type = "head"; break;
				// Guns
				case 1: item.name = "Weak Shotgun"; item.flavor = ""; item.life = 75; item.armor = 0; item.damage = 65; item.which = 0; item.type = "gun"; break;
				//armors
				case 2: item.name = "Black Shirt"; item.flavor = ""; item.life = 75; item.armor = 0; item.damage = 25; item.which = 0; item.type = "body"; break;
				//Runes
				case 3: item.name = "Rune: Self Heal"; item.flavor = ""; item.which = 0; item.type = "rune"; break;
				// For runes, which equals the case number minus 3, giving 0 to 15; for example,
				// case 6 is rune 3.
				case 4: item.name = "Rune: Boost Jump"; item.flavor = ""; item.which = 1; item.type = "rune"; break;
				case 5: item.name = "Rune: Evasion"; item.flavor = ""; item.which = 2; item.type = "rune"; break;
				case 6: item.name = "Rune: Fire Blast"; item.flavor = ""; item.which = 3; item.type = "rune"; break;
				case 7: item.name = "Rune: Heat Wave"; item.flavor = ""; item.which = 4; item.type = "rune"; break;
				case 8: item.name = "Rune: Charge"; item.flavor = ""; item.which = 5; item.type = "rune"; break;
				case 9: item.name = "Rune: Earth Barrier"; item.flavor = ""; item.which = 6; item.type = "rune"; break;
				case 10: item.name = "Rune: Fire Shield"; item.flavor = ""; item.which = 7; item.type = "rune"; break;
				case 11: item.name = "Rune: Landmine"; item.flavor = ""; item.which = 8; item.type = "rune"; break;
				case 12: item.name = "Rune: Flank Shot"; item.flavor = ""; item.which = 9; item.type = "rune"; break;
				case 13: item.name = "Rune: Ground Slam"; item.flavor = ""; item.which = 10; item.type = "rune"; break;
				case 14: item.name = "Rune: Healing Aura"; item.flavor = ""; item.which = 11; item.type = "rune"; break;
				case 15: item.name = "Rune: Steal Armor"; item.flavor = ""; item.which = 12; item.type = "rune"; break;
				case 16: item.name = "Rune: Ice Shot"; item.flavor = ""; item.which = 13; item.type = "rune"; break;
				case 17: item.name = "Rune: Shield"; item.flavor = ""; item.which = 14; item.type = "rune"; break;
				case 18: item.name = "Rune: Heal Party"; item.flavor = ""; item.which = 15; item.type = "rune"; break;
				//Acc
				case 19: item.name = "Ruby Helmet"; item.flavor = ""; item.life = 100; item.armor = 5; item.damage = 22; item.which = 1; item.type = "head"; break;
				// Head numbers rise across the groups: 0 for case 0, 1 to 7 for cases 19 to 25, 8
				// to 13 for cases 37 to 42, 14 to 19, 20 to 25, and 26 to 31 for cases 91 to 96.
				case 20: item.name = "Orange Helmet"; item.flavor = ""; item.life = 90; item.armor = 8; item.damage = 19; item.which = 2; item.type = "head"; break;
				case 21: item.name = "Blue Helmet"; item.flavor = ""; item.life = 110; item.armor = 8; item.damage = 16; item.which = 3; item.type = "head"; break;
				case 22: item.name = "Green Helmet"; item.flavor = ""; item.life = 120; item.armor = 7; item.damage = 15; item.which = 4; item.type = "head"; break;
				case 23: item.name = "Gold Helmet"; item.flavor = ""; item.life = 95; item.armor = 5; item.damage = 25; item.which = 5; item.type = "head"; break;
				case 24: item.name = "Pulsing Helm"; item.flavor = ""; item.life = 100; item.armor = 10; item.damage = 15; item.which = 6; item.type = "head"; break;
				case 25: item.name = "Alien Mask"; item.flavor = ""; item.life = 105; item.armor = 8; item.damage = 23; item.which = 7; item.type = "head"; break;
				//armors
				case 26: item.name = "Ruby Chestpiece"; item.flavor = ""; item.life = 100; item.armor = 8; item.damage = 50; item.which = 1; item.type = "body"; break;
				// Body numbers follow the same pattern: 0 for case 2, 1 to 6 here, 7 to 12, 13 to
				// 18, 19 to 24, and 25 to 29 for cases 97 to 101.
				case 27: item.name = "Orange Chestpiece"; item.flavor = ""; item.life = 110; item.armor = 10; item.damage = 45; item.which = 2; item.type = "body"; break;
				case 28: item.name = "Blue Chestpiece"; item.flavor = ""; item.life = 120; item.armor = 11; item.damage = 40; item.which = 3; item.type = "body"; break;
				case 29: item.name = "Green Chestpiece"; item.flavor = ""; item.life = 130; item.armor = 12; item.damage = 35; item.which = 4; item.type = "body"; break;
				case 30: item.name = "Gold Chestpiece"; item.flavor = ""; item.life = 100; item.armor = 9; item.damage = 50; item.which = 5; item.type = "body"; break;
				case 31: item.name = "Pulsing Chestpiece"; item.flavor = ""; item.life = 115; item.armor = 13; item.damage = 32; item.which = 6; item.type = "body"; break;
				// Guns
				case 32: item.name = "Salvaged Shotgun"; item.flavor = ""; item.life = 70; item.armor = 7; item.damage = 100; item.which = 1; item.type = "gun"; break;
				// Gun numbers start at 0 for case 1, take 1 to 5 for cases 32 to 36, and continue
				// with 6 to 11, 12 to 17, 18 to 23, and 24 to 28 for cases 102 to 106.
				case 33: item.name = "Plasma Rifle"; item.flavor = ""; item.life = 85; item.armor = 9; item.damage = 90; item.which = 2; item.type = "gun"; break;
				case 34: item.name = "Plasma Cannon"; item.flavor = ""; item.life = 100; item.armor = 10; item.damage = 50; item.which = 3; item.type = "gun"; break;
				case 35: item.name = "Tri Blaster"; item.flavor = ""; item.life = 95; item.armor = 6; item.damage = 75; item.which = 4; item.type = "gun"; break;
				case 36: item.name = "Camoflaged Shotgun"; item.flavor = ""; item.life = 95; item.armor = 10; item.damage = 85; item.which = 5; item.type = "gun"; break;
				//Acc
				case 37: item.name = "Blazing Helm"; item.flavor = ""; item.life = 95; item.armor = 6; item.damage = 27; item.which = 8; item.type = "head"; break;
				case 38: item.name = "Molten Helm"; item.flavor = ""; item.life = 115; item.armor = 7; item.damage = 24; item.which = 9; item.type = "head"; break;
				case 39: item.name = "Cold Helm"; item.flavor = ""; item.life = 126; item.armor = 11; item.damage = 18; item.which = 10; item.type = "head"; break;
				case 40: item.name = "Warm Helm"; item.flavor = ""; item.life = 110; item.armor = 8; item.damage = 22; item.which = 11; item.type = "head"; break;
				case 41: item.name = "Rock Headpiece"; item.flavor = ""; item.life = 115; item.armor = 11; item.damage = 21; item.which = 12; item.type = "head"; break;
				case 42: item.name = "Head Shield"; item.flavor = ""; item.life = 105; item.armor = 9; item.damage = 24; item.which = 13; item.type = "head"; break;
				//armors
				case 43: item.name = "Fire Wings"; item.flavor = ""; item.life = 105; item.armor = 9; item.damage = 53; item.which = 7; item.type = "body"; break;
				case 44: item.name = "Molten Armor"; item.flavor = ""; item.life = 125; item.armor = 11; item.damage = 45; item.which = 8; item.type = "body"; break;
				case 45: item.name = "Cold Armor"; item.flavor = ""; item.life = 137; item.armor = 14; item.damage = 42; item.which = 9; item.type = "body"; break;
				case 46: item.name = "Warm Armor"; item.flavor = ""; item.life = 110; item.armor = 10; item.damage = 47; item.which = 10; item.type = "body"; break;
				case 47: item.name = "Rock Barrier"; item.flavor = ""; item.life = 130; item.armor = 12; item.damage = 41; item.which = 11; item.type = "body"; break;
				case 48: item.name = "Body Shield"; item.flavor = ""; item.life = 137; item.armor = 13; item.damage = 40; item.which = 12; item.type = "body"; break;
				//Guns
				case 49: item.name = "Alien Blaster"; item.flavor = ""; item.life = 100; item.armor = 8; item.damage = 85; item.which = 6; item.type = "gun"; break;
				case 50: item.name = "Alien Blaster 2.0"; item.flavor = ""; item.life = 75; item.armor = 6; item.damage = 95; item.which = 7; item.type = "gun"; break;
				case 51: item.name = "Gas Rifle"; item.flavor = ""; item.life = 99; item.armor = 8; item.damage = 88; item.which = 8; item.type = "gun"; break;
				case 52: item.name = "Hell Unleashed"; item.flavor = ""; item.life = 105; item.armor = 11; item.damage = 53; item.which = 9; item.type = "gun"; break;
				case 53: item.name = "Flame Shotgun"; item.flavor = ""; item.life = 75; item.armor = 7; item.damage = 105; item.which = 10; item.type = "gun"; break;
				case 54: item.name = "Molten Rifle"; item.flavor = ""; item.life = 85; item.armor = 11; item.damage = 105; item.which = 11; item.type = "gun"; break;
				//Acc
				case 55: item.name = "Sentinel's Helm"; item.flavor = ""; item.life = 105; item.armor = 7; item.damage = 24; item.which = 14; item.type = "head"; break;
				case 56: item.name = "Legion's Helm"; item.flavor = ""; item.life = 115; item.armor = 9; item.damage = 26; item.which = 15; item.type = "head"; break;
				case 57: item.name = "Commander's Helm"; item.flavor = ""; item.life = 100; item.armor = 6; item.damage = 28; item.which = 16; item.type = "head"; break;
				case 58: item.name = "Sentry's Helm"; item.flavor = ""; item.life = 133; item.armor = 9; item.damage = 18; item.which = 17; item.type = "head"; break;
				case 59: item.name = "Stalker's Faceguard"; item.flavor = ""; item.life = 120; item.armor = 12; item.damage = 20; item.which = 18; item.type = "head"; break;
				case 60: item.name = "Leach Hide"; item.flavor = ""; item.life = 116; item.armor = 7; item.damage = 22; item.which = 19; item.type = "head"; break;
				//armors
				case 61: item.name = "Stalker's Chestplate"; item.flavor = ""; item.life = 138; item.armor = 11; item.damage = 40; item.which = 13; item.type = "body"; break;
				case 62: item.name = "Commander's Armor"; item.flavor = ""; item.life = 111; item.armor = 9; item.damage = 56; item.which = 14; item.type = "body"; break;
				case 63: item.name = "Sentinel's Armor"; item.flavor = ""; item.life = 132; item.armor = 10; item.damage = 45; item.which = 15; item.type = "body"; break;
				case 64: item.name = "Legion's Armor"; item.flavor = ""; item.life = 120; item.armor = 11; item.damage = 47; item.which = 16; item.type = "body"; break;
				case 65: item.name = "Sentry's Armor"; item.flavor = ""; item.life = 144; item.armor = 14; item.damage = 28; item.which = 17; item.type = "body"; break;
				case 66: item.name = "Leach Intestine"; item.flavor = ""; item.life = 120; item.armor = 10; item.damage = 50; item.which = 18; item.type = "body"; break;
				//Guns
				case 67: item.name = "Amethyst Cannon"; item.flavor = ""; item.life = 111; item.armor = 12; item.damage = 56; item.which = 12; item.type = "gun"; break;
				case 68: item.name = "Antimatter Cannon"; item.flavor = ""; item.life = 80; item.armor = 10; item.damage = 62; item.which = 13; item.type = "gun"; break;
				case 69: item.name = "Amethyst Shotgun"; item.flavor = ""; item.life = 87; item.armor = 6; item.damage = 106; item.which = 14; item.type = "gun"; break;
				case 70: item.name = "Jaws of Death"; item.flavor = ""; item.life = 85; item.armor = 10; item.damage = 97; item.which = 15; item.type = "gun"; break;
				case 71: item.name = "Amethyst Rifle"; item.flavor = ""; item.life = 105; item.armor = 10; item.damage = 106; item.which = 16; item.type = "gun"; break;
				case 72: item.name = "Antimatter Shotgun"; item.flavor = ""; item.life = 100; item.armor = 6; item.damage = 111; item.which = 17; item.type = "gun"; break;
				//Acc
				case 73: item.name = "Maneater Trophy"; item.flavor = ""; item.life = 105; item.armor = 6; item.damage = 29; item.which = 20; item.type = "head"; break;
				case 74: item.name = "Hunting Hat"; item.flavor = ""; item.life = 120; item.armor = 8; item.damage = 25; item.which = 21; item.type = "head"; break;
				case 75: item.name = "Blue Flame"; item.flavor = ""; item.life = 125; item.armor = 9; item.damage = 23; item.which = 22; item.type = "head"; break;
				case 76: item.name = "Spiked Gold Helm"; item.flavor = ""; item.life = 130; item.armor = 10; item.damage = 22; item.which = 23; item.type = "head"; break;
				case 77: item.name = "Spiked Orange Helm"; item.flavor = ""; item.life = 135; item.armor = 11; item.damage = 21; item.which = 24; item.type = "head"; break;
				case 78: item.name = "Brush Headpiece"; item.flavor = ""; item.life = 139; item.armor = 12; item.damage = 19; item.which = 25; item.type = "head"; break;
				//armors
				case 79: item.name = "Adam's Belt"; item.flavor = ""; item.life = 130; item.armor = 14; item.damage = 50; item.which = 19; item.type = "body"; break;
				case 80: item.name = "Brush Chestpiece"; item.flavor = ""; item.life = 151; item.armor = 16; item.damage = 32; item.which = 20; item.type = "body"; break;
				case 81: item.name = "Spiked Gold Armor"; item.flavor = ""; item.life = 120; item.armor = 10; item.damage = 58; item.which = 21; item.type = "body"; break;
				case 82: item.name = "Purple Flameguard"; item.flavor = ""; item.life = 132; item.armor = 11; item.damage = 53; item.which = 22; item.type = "body"; break;
				case 83: item.name = "Spiked Orange Armor"; item.flavor = ""; item.life = 149; item.armor = 13; item.damage = 51; item.which = 23; item.type = "body"; break;
				case 84: item.name = "Red Flameguard"; item.flavor = ""; item.life = 140; item.armor = 12; item.damage = 52; item.which = 24; item.type = "body"; break;
				//Guns
				case 85: item.name = "Eve's Revenge"; item.flavor = ""; item.life = 92; item.armor = 11; item.damage = 99; item.which = 18; item.type = "gun"; break;
				case 86: item.name = "Sun Gas Rifle"; item.flavor = ""; item.life = 110; item.armor = 10; item.damage = 112; item.which = 19; item.type = "gun"; break;
				// Three guns carry damage above 300: 330 here, 342 for case 90 and 372 for case
				// 104. Every other gun ranges from 50 to 122.
				case 87: item.name = "Grenadier's Bliss"; item.flavor = ""; item.life = 116; item.armor = 12; item.damage = 330; item.which = 20; item.type = "gun"; break;
				case 88: item.name = "Spiked Cannon"; item.flavor = ""; item.life = 116; item.armor = 12; item.damage = 58; item.which = 21; item.type = "gun"; break;
				case 89: item.name = "Blue Steal"; item.flavor = ""; item.life = 114; item.armor = 9; item.damage = 116; item.which = 22; item.type = "gun"; break;
				case 90: item.name = "Purple Death"; item.flavor = ""; item.life = 82; item.armor = 6; item.damage = 342; item.which = 23; item.type = "gun"; break;
				//Acc
				case 91: item.name = "Berserker Helm"; item.flavor = ""; item.life = 120; item.armor = 9; item.damage = 26; item.which = 26; item.type = "head"; break;
				case 92: item.name = "Quarantine Mask"; item.flavor = ""; item.life = 156; item.armor = 13; item.damage = 19; item.which = 27; item.type = "head"; break;
				case 93: item.name = "Titanguard"; item.flavor = ""; item.life = 140; item.armor = 10; item.damage = 25; item.which = 28; item.type = "head"; break;
				case 94: item.name = "Pro Face"; item.flavor = ""; item.life = 130; item.armor = 11; item.damage = 27; item.which = 29; item.type = "head"; break;
				case 95: item.name = "Reckless Dps"; item.flavor = ""; item.life = 110; item.armor = 7; item.damage = 31; item.which = 30; item.type = "head"; break;
				case 96: item.name = "Viking Helm"; item.flavor = ""; item.life = 120; item.armor = 8; item.damage = 27; item.which = 31; item.type = "head"; break;
				//armors
				case 97: item.name = "Red Spaceguard"; item.flavor = ""; item.life = 122; item.armor = 10; item.damage = 61; item.which = 25; item.type = "body"; break;
				case 98: item.name = "Orange Spaceguard"; item.flavor = ""; item.life = 130; item.armor = 11; item.damage = 54; item.which = 26; item.type = "body"; break;
				case 99: item.name = "Blue Spaceguard"; item.flavor = ""; item.life = 138; item.armor = 12; item.damage = 52; item.which = 27; item.type = "body"; break;
				case 100: item.name = "Tesla Armor"; item.flavor = ""; item.life = 145; item.armor = 13; item.damage = 50; item.which = 28; item.type = "body"; break;
				case 101: item.name = "Bone Suit"; item.flavor = ""; item.life = 135; item.armor = 16; item.damage = 45; item.which = 29; item.type = "body"; break;
				//Guns
				case 102: item.name = "Tesla Cannon"; item.flavor = ""; item.life = 122; item.armor = 13; item.damage = 61; item.which = 24; item.type = "gun"; break;
				case 103: item.name = "Cursed Shotgun"; item.flavor = ""; item.life = 86; item.armor = 7; item.damage = 122; item.which = 25; item.type = "gun"; break;
				// The highest damage value in the catalogue.
				case 104: item.name = "Nova Launcher"; item.flavor = ""; item.life = 120; item.armor = 11; item.damage = 372; item.which = 26; item.type = "gun"; break;
				case 105: item.name = "Assault Rifle"; item.flavor = ""; item.life = 118; item.armor = 10; item.damage = 118; item.which = 27; item.type = "gun"; break;
				case 106: item.name = "Phasing Trigun"; item.flavor = ""; item.life = 108; item.armor = 8; item.damage = 110; item.which = 28; item.type = "gun"; break;
			}
			// The entry is returned with whatever the matching case assigned; no stat is validated
			// or scaled here.
			return item;
		}
	}
}
