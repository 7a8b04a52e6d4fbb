/*
 * Handles the player's items. New loot fills the first empty inventory slot, may gain a passive
 * and a flavor, and is scaled by prestige. get_totals rebuilds the player's maxima, reload time,
 * bonuses and passives from the five equipment slots, and swap_items calls it after each equip so
 * stats follow the gear. Inventory, vault and equipment entries are swapped by drag and drop.
 * Gamepad input drives the inventory and mission select screens, and assets prepared by loadThread
 * are copied into the game's own fields.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LootorDie2 {
	public partial class Game1 : Microsoft.Xna.Framework.Game {
		/// <summary>
		/// A slot counts as empty when its name is "". Slots are checked in index order, and only
		/// the first empty one is filled. If none is empty the method returns false and changes
		/// nothing. boostmod and boostmagic go to roll_modifier and roll_passive, where 1000 or
		/// more forces a roll.
		/// </summary>
		public bool add_random_item_to_inventory(int boostmod, int boostmagic) {
			for (int i = 0; i < my_inventory.Count(); i++) {
				if (my_inventory[i].name == "") {
					
					// R.Next(1, 101) gives 1 to 100, so this branch has a 25% chance and picks an
					// item id from 3 to 18. The other branch adds 1 to item_max because the upper
					// bound of Next is exclusive.
					if (R.Next(1, 101) <= 25) {
						// Sometimes, it just give you another boring item.
						my_inventory[i] = get_item(R.Next(3, 19));
					}
					else {
						// Otherwise, it will give you one matching your world progression.
						my_inventory[i] = get_item(R.Next(item_min, item_max + 1));
					}
					
					//Roll passive
					my_inventory[i] = roll_passive(my_inventory[i], boostmagic);
					
					//Roll modifier
					my_inventory[i] = roll_modifier(my_inventory[i], boostmod);
					
					// This is set only when an item was really added.
					item_warning = true;
					
					// Example: prestige 2 and player_prestige_scale 0.1 give multi 0.2, so armor
					// 10 becomes 10 + (int)2.0 = 12. Each bonus is truncated, so armor 4 gains
					// (int)0.8 = 0 and stays 4.
					float multi = prestige * player_prestige_scale;
					
					// In a level other than 0 while a network session exists, the session's
					// property 1 replaces the local prestige as the multiplier source.
					if (current_level != 0 && networkSession != null) {
						multi = networkSession.SessionProperties[1].Value * player_prestige_scale;
					}
					
					my_inventory[i].armor += (int)(my_inventory[i].armor * multi);
					my_inventory[i].life += (int)(my_inventory[i].life * multi);
					my_inventory[i].damage += (int)(my_inventory[i].damage * multi);
					
					play_sound_nearby(4 /* ITEM GET */, bodypos);
					
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Wraps get_item.
		/// </summary>
		public inventory_entry read_item_dictionary(int which) {
			return get_item(which);
		}
		
		/// <summary>
		/// R.Next(0, 101) gives 101 values from 0 to 100. A normal roll therefore succeeds with
		/// chance (5 + magic_boost) / 101: 5 in 101 at boost 0, and every time from boost 96.
		/// Unique items always get a passive with strength 5 to 10, while normal rolls give 1 to 5.
		/// R.Next(0, Count) can reach every dictionary entry.
		/// </summary>
		public inventory_entry roll_passive(inventory_entry replace, int magic_boost) {
			inventory_entry item = replace;
			
			if (magic_boost >= 1000) { // This is for making unique items
				item.passive = passive_dictionary[R.Next(0, passive_dictionary.Count())];
				item.passive_amount = R.Next(5, 11);
			}
			else {
				if ((R.Next(0, 101) < 5 + magic_boost)) { // This is for making better items
					//Give a passive modifier
					item.passive = passive_dictionary[R.Next(0, passive_dictionary.Count())];
					item.passive_amount = R.Next(1, 6);
				}
			}
			
			return item;
		}
		
		/// <summary>
		/// The chance is the same as in roll_passive, (5 + modifier_boost) / 101, with 1000 or more
		/// always assigning a flavor. A flavor has no amount, so both branches only pick an entry.
		/// </summary>
		public inventory_entry roll_modifier(inventory_entry replace, int modifier_boost) {
			inventory_entry item = replace;
			
			if (modifier_boost >= 1000) { // This is for making unique items
				item.flavor = flavor_dictionary[R.Next(0, flavor_dictionary.Count())];
			}
			else {
				if ((R.Next(0, 101) < 5 + modifier_boost)) { // This is for making better items
					//Give a secondary item modifier
					item.flavor = flavor_dictionary[R.Next(0, flavor_dictionary.Count())];
				}
			}
			
			return item;
		}
		
		/// <summary>
		/// The current values are set to the maxima before correct_stats runs, so a new level
		/// starts at full life, armor and damage.
		/// </summary>
		public void Start_Level_Stats() {
			// This is for moving between levels with full stats
			life = lifemax;
			armor = armormax;
			damage = damagemax;
			correct_stats();
		}
		
		/// <summary>
		/// Equipment slots are read as 0 head, 1 gun, 2 first ring, 3 body and 4 second ring.
		/// Maxima, bonuses and passive amounts are cleared and summed again on every call, so
		/// calling it twice gives the same totals. Current armor and damage move by the change in
		/// their maxima. Life is restored in proportion to the ratio j taken before the totals
		/// changed.
		/// </summary>
		public void get_totals() {
			// This is for tallying up the stats from each item equipped
			// With lifemax 0 this divides by zero and gives NaN or infinity, which then flows into
			// life below.
			float j = life / (float)lifemax;
			
			myhead = my_equipment[0].which;
			mygun = my_equipment[1].which;
			mybody = my_equipment[3].which;
			myring1 = my_equipment[2].which;
			myring2 = my_equipment[4].which;
			
			int oldlifemax = lifemax;
			int oldarmormax = armormax;
			int olddamagemax = damagemax;
			lifemax = 0;
			armormax = 0;
			damagemax = 0;
			
			// An index not listed here leaves reload_time at its previous value.
			switch (mygun) {
			case 0: // plasma
				reload_time = 20;
				break;
			case 1: // voltic
				reload_time = 20;
				break;
			case 2: // wyrm
				reload_time = 20;
				break;
			case 3: // steam
				reload_time = 10;
				break;
			case 4: // magnet
				reload_time = 18;
				break;
			case 5: // gun
				reload_time = 20;
				break;
			case 6: // shotgun
				reload_time = 18;
				break;
			case 7: // machine gun
				reload_time = 18;
				break;
			case 8: // rock thrower
				reload_time = 15;
				break;
			case 9: // speed gun
				reload_time = 10;
				break;
			case 10: //triple shot
				reload_time = 20;
				break;
			case 11: //pulse trio
				reload_time = 20;
				break;
			case 12: // light blade
				reload_time = 10;
				break;
			case 13: // fire knife
				reload_time = 10;
				break;
			case 14: // shark jaw
				reload_time = 20;
				break;
			case 15: // venom shot
				reload_time = 18;
				break;
			case 16: //scatter shot
				reload_time = 20;
				break;
			case 17: // bomb launcher
				reload_time = 20;
				break;
			case 18: // boomerang
				reload_time = 18;
				break;
			case 19: // snowball
				reload_time = 15;
				break;
			case 20: // rock cannon
				reload_time = 35;
				break;
			case 21: // speed lazerus
				reload_time = 10;
				break;
			case 22: // venom express
				reload_time = 20;
				break;
			case 23: // toxic spreader
				reload_time = 35;
				break;
			case 24: // light slasher
				reload_time = 10;
				break;
			case 25: // fire sword
				reload_time = 20;
				break;
			case 26: // leech blade
				reload_time = 35;
				break;
			case 27: // icicle
				reload_time = 15;
				break;
			case 28: // ammo light
				reload_time = 18;
				break;
			}
			
			//Reset passives
			for (int i = 0; i < passive_amounts.Count(); i++) {
				// Every passive total is zeroed first, so gear that was just removed no longer
				// counts.
				passive_amounts[i] = 0;
			}
			
			heartbonus = 0;
			dustbonus = 0;
			gembonus = 0;
			modbonus = 0;
			legbonus = 0;
			
			// Each flavor bonus is counted once per equipped item carrying it. For example, two
			// items with flavor_dictionary[4] give heartbonus 10.
			for (int i = 0; i < 5; i++) {
				if (my_equipment[i].flavor == flavor_dictionary[0]) {
					dustbonus += 3;
				}
				
				if (my_equipment[i].flavor == flavor_dictionary[1]) {
					legbonus += 2;
				}
				
				if (my_equipment[i].flavor == flavor_dictionary[2]) {
					modbonus += 3;
				}
				
				if (my_equipment[i].flavor == flavor_dictionary[3]) {
					gembonus += 1;
				}
				
				if (my_equipment[i].flavor == flavor_dictionary[4]) {
					heartbonus += 5;
				}
				
				lifemax += my_equipment[i].life;
				armormax += my_equipment[i].armor;
				damagemax += my_equipment[i].damage;
				
				// Names are matched exactly. An empty or unknown passive adds nothing, and
				// passive_amounts must have at least seven entries.
				switch (my_equipment[i].passive) {
				case "Crit Chance":
					passive_amounts[0] += my_equipment[i].passive_amount;
					break;
				case "Life Steal":
					passive_amounts[1] += my_equipment[i].passive_amount;
					break;
				case "Energy Boost":
					passive_amounts[2] += my_equipment[i].passive_amount;
					break;
				case "Lucky Heal":
					passive_amounts[3] += my_equipment[i].passive_amount;
					break;
				case "Heart Bonus":
					passive_amounts[4] += my_equipment[i].passive_amount;
					break;
				case "Cooldown Reduction":
					passive_amounts[5] += my_equipment[i].passive_amount;
					break;
				case "Restoration":
					passive_amounts[6] += my_equipment[i].passive_amount;
					break;
				}
			}
			
			// correct_stats runs on the new totals before the current armor and damage are moved
			// by the change.
			correct_stats();
			
			// Example: oldarmormax 20, armor 15, new armormax 30 gives armor 25. If the new
			// armormax is 12, armor becomes 7 instead.
			if (armormax > oldarmormax) {
				armor += armormax - oldarmormax;
			}
			
			if (damagemax > olddamagemax) {
				damage += damagemax - olddamagemax;
			}
			
			if (armormax < oldarmormax) {
				armor -= oldarmormax - armormax;
			}
			
			if (damagemax < olddamagemax) {
				damage -= olddamagemax - damagemax;
			}
			
			// The gain above cannot push a value past its new maximum.
			if (armor > armormax) {
				armor = armormax;
			}
			
			if (damage > damagemax) {
				damage = damagemax;
			}
			
			if (life < 1) {
				life = 1;
			}
			
			if (armor < 0) {
				armor = 0;
			}
			
			if (damage < 1) {
				damage = 1;
			}
			
			// Life is recomputed from the ratio saved at the start, which replaces the clamp
			// above. Example: life 50 of 100 with a new lifemax of 120 gives j = 0.5 and life 60.
			life = (int)(j * lifemax);
			
			// Truncation can give 0 for a small ratio, so living players keep at least 1 life.
			if (life <= 0) {
				life = 1;
			}
			
			// Speed is reset to 5 on every recompute.
			myspeed = 5;
		}
		
		/// <summary>
		/// The item's type picks the slot to compare against: gun uses slot 1, body slot 3 and head
		/// slot 0. Any other type, including rings, or a value_type other than life, armor or
		/// damage, leaves result empty and returns "(0)". Example: item armor 12 against equipped
		/// armor 8 gives "(+4)", and 5 against 8 gives "(-3)". Equal values also give "(0)".
		/// </summary>
		public string compare_items(inventory_entry item, string value_type) {
			// This is for showing the difference to the equipped item
			
			string result = "";
			
			switch (item.type) {
			case "gun":
				if (value_type == "life" && item.life > my_equipment[1].life) {
					result += "+";
					result += item.life - my_equipment[1].life;
				}
				
				if (value_type == "life" && item.life < my_equipment[1].life) {
					result += "-";
					result += my_equipment[1].life - item.life;
				}
				
				if (value_type == "armor" && item.armor > my_equipment[1].armor) {
					result += "+";
					result += item.armor - my_equipment[1].armor;
				}
				
				if (value_type == "armor" && item.armor < my_equipment[1].armor) {
					result += "-";
					result += my_equipment[1].armor - item.armor;
				}
				
				if (value_type == "damage" && item.damage > my_equipment[1].damage) {
					result += "+";
					result += item.damage - my_equipment[1].damage;
				}
				
				if (value_type == "damage" && item.damage < my_equipment[1].damage) {
					result += "-";
					result += my_equipment[1].damage - item.damage;
				}
				
				break;
			case "body":
				if (value_type == "life" && item.life > my_equipment[3].life) {
					result += "+";
					result += item.life - my_equipment[3].life;
				}
				
				if (value_type == "life" && item.life < my_equipment[3].life) {
					result += "-";
					result += my_equipment[3].life - item.life;
				}
				
				if (value_type == "armor" && item.armor > my_equipment[3].armor) {
					result += "+";
					result += item.armor - my_equipment[3].armor;
				}
				
				if (value_type == "armor" && item.armor < my_equipment[3].armor) {
					result += "-";
					result += my_equipment[3].armor - item.armor;
				}
				
				if (value_type == "damage" && item.damage > my_equipment[3].damage) {
					result += "+";
					result += item.damage - my_equipment[3].damage;
				}
				
				if (value_type == "damage" && item.damage < my_equipment[3].damage) {
					result += "-";
					result += my_equipment[3].damage - item.damage;
				}
				
				break;
			case "head":
				if (value_type == "life" && item.life > my_equipment[0].life) {
					result += "+";
					result += item.life - my_equipment[0].life;
				}
				
				if (value_type == "life" && item.life < my_equipment[0].life) {
					result += "-";
					result += my_equipment[0].life - item.life;
				}
				
				if (value_type == "armor" && item.armor > my_equipment[0].armor) {
					result += "+";
					result += item.armor - my_equipment[0].armor;
				}
				
				if (value_type == "armor" && item.armor < my_equipment[0].armor) {
					result += "-";
					result += my_equipment[0].armor - item.armor;
				}
				
				if (value_type == "damage" && item.damage > my_equipment[0].damage) {
					result += "+";
					result += item.damage - my_equipment[0].damage;
				}
				
				if (value_type == "damage" && item.damage < my_equipment[0].damage) {
					result += "-";
					result += my_equipment[0].damage - item.damage;
				}
				
				break;
			}
			
			if (result != "") {
				result = "(" + result + ")";
			}
			else {
				result = "(0)";
			}
			
			return result;
		}
		
		/// <summary>
		/// Both entries are read before either is written, so the two slots trade contents. Null
		/// string fields become "" so later checks such as name == "" treat the slot as empty
		/// instead of meeting null.
		/// </summary>
		public void transfer_vault(int inv_item, int vault_item) {
			// This is for dragging and dropping items
			
			play_sound_nearby(14, bodypos);
			
			inventory_entry temp = my_inventory[inv_item];
			inventory_entry temp2 = my_vault[vault_item];
			
			if (temp.name == null) {
				temp.name = "";
			}
			
			if (temp.passive == null) {
				temp.passive = "";
			}
			
			if (temp.type == null) {
				temp.type = "";
			}
			
			if (temp.flavor == null) {
				temp.flavor = "";
			}
			
			if (temp2.name == null) {
				temp2.name = "";
			}
			
			if (temp2.passive == null) {
				temp2.passive = "";
			}
			
			if (temp2.type == null) {
				temp2.type = "";
			}
			
			if (temp2.flavor == null) {
				temp2.flavor = "";
			}
			
			my_vault[vault_item] = temp;
			my_inventory[inv_item] = temp2;
		}
		
		/// <summary>
		/// The swap and null cleanup work as in transfer_vault. Passing the same index twice leaves
		/// the slot unchanged apart from the cleanup.
		/// </summary>
		public void transfer_inventory(int start_item, int dest_item) {
			// This is for dragging and dropping items
			
			play_sound_nearby(14, bodypos);
			
			inventory_entry temp = my_inventory[start_item];
			inventory_entry temp2 = my_inventory[dest_item];
			
			if (temp.name == null) {
				temp.name = "";
			}
			
			if (temp.passive == null) {
				temp.passive = "";
			}
			
			if (temp.type == null) {
				temp.type = "";
			}
			
			if (temp.flavor == null) {
				temp.flavor = "";
			}
			
			if (temp2.name == null) {
				temp2.name = "";
			}
			
			if (temp2.passive == null) {
				temp2.passive = "";
			}
			
			if (temp2.type == null) {
				temp2.type = "";
			}
			
			if (temp2.flavor == null) {
				temp2.flavor = "";
			}
			
			my_inventory[dest_item] = temp;
			my_inventory[start_item] = temp2;
		}
		
		/// <summary>
		/// temp is the item that was equipped, and its type decides which field is updated with the
		/// incoming item's which. get_totals then reassigns all five of those fields from the
		/// equipment slots and recomputes stats.
		/// </summary>
		public void swap_items(int inventory_space, int equipment_space) {
			// This is for dragging and dropping items
			
			play_sound_nearby(14, bodypos);
			
			inventory_entry temp = my_equipment[equipment_space];
			my_equipment[equipment_space] = my_inventory[inventory_space];
			my_inventory[inventory_space] = temp;
			
			if (temp.type == "head") {
				myhead = my_equipment[equipment_space].which;
			}
			
			if (temp.type == "body") {
				mybody = my_equipment[equipment_space].which;
			}
			
			if (temp.type == "gun") {
				mygun = my_equipment[equipment_space].which;
			}
			
			if (temp.type == "ring") {
				// Ring slots are 2 and 4. Each has its own field so two rings can be worn at once.
				if (equipment_space == 2) {
					myring1 = my_equipment[equipment_space].which;
				}
				
				if (equipment_space == 4) {
					myring2 = my_equipment[equipment_space].which;
				}
			}
			
			get_totals();
		}
		
		public void getPlayerInvInput() {
			// A press counts only on the frame where the button goes from released in old to
			// pressed in current, so holding it does not repeat.
			if ((current.Buttons.X == ButtonState.Pressed && old.Buttons.X == ButtonState.Released)) {
				// Only inventory slots 0 to 39 can be deleted, and only while nothing is being
				// dragged. deleteitem remembers the slot for the Delete menu.
				if (mouseitem > -1 && mouseitem < 40 && amdragging == -1) {
					if (my_inventory[mouseitem].name != "") {
						deleteitem = mouseitem;
						SetupMenu("Delete");
					}
				}
			}
			
			// Any of these buttons backs out one layer at a time: first it cancels a pending
			// delete, then it drops a drag, and only then does it close the inventory.
			if ((current.Buttons.Y == ButtonState.Pressed && old.Buttons.Y == ButtonState.Released) ||
				(current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released) ||
				(current.Buttons.Start == ButtonState.Pressed && old.Buttons.Start == ButtonState.Released) ||
				(current.Buttons.Back == ButtonState.Pressed && old.Buttons.Back == ButtonState.Released)) {
				if (deleteitem != -1) {
					deleteitem = -1;
					SetupMenu("Inventory");
				}
				else if (amdragging != -1) {
					amdragging = -1;
				}
				else {
					inventory = false;
					
					amdragging = -1;
					play_sound_nearby(1 /* Menu Selection */, bodypos);
				}
			}
		}
		
		/// <summary>
		/// B leaves the screen. A on a hovered mission starts it only when highest_level has
		/// reached that mission's level. A with no mission hovered checks the two planet arrows
		/// instead.
		/// </summary>
		public void getMissionSelectInput() {
			if ((current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released)) {
				missionselect = false;
			}
			
			if ((current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released)) {
				if (mousemission != -1) {
					if (highest_level >= missionoptions[mousemission].level) {
						missionselect = false;
						
						current_level = missionoptions[mousemission].level;
						
						// The available-session list and the network session are disposed and
						// cleared before the level is set up, so the new level starts without
						// either.
						if (availableSessions != null) {
							availableSessions.Dispose();
							while (!availableSessions.IsDisposed);
							availableSessions = null;
						}
						
						if (networkSession != null) {
							networkSession.Dispose();
							while (!networkSession.IsDisposed);
							networkSession = null;
						}
						
						// The reset runs before setup_level builds the chosen level.
						Reset_Before_Next_Area();
						setup_level(current_level, true);
					}
				}
				else {
					// planetpick stays between 0 and planet_names.Count() - 1, and CreateMissions
					// rebuilds the list for the new planet.
					if (planetpick > 0) {
						// The cursor hits the left arrow when it is within 50 pixels of (125, 230)
						// on each axis. Example: mouse.X 100 gives 150 > 125 and 50 < 125, so the
						// test passes.
						if (mouse.X + 50 > 125 && mouse.X - 50 < 125 && mouse.Y + 50 > 230 && mouse.Y - 50 < 230) {
							planetpick--;
							CreateMissions();
						}
					}
					
					if (planetpick < planet_names.Count() - 1) {
						// This uses the same 50-pixel test around the right arrow at (675, 230).
						if (mouse.X + 50 > 675 && mouse.X - 50 < 675 && mouse.Y + 50 > 230 && mouse.Y - 50 < 230) {
							planetpick++;
							CreateMissions();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Each field takes the reference that loadThread already holds. songs and sounds are
		/// copied by index, so both arrays need at least 4 and 16 slots.
		/// </summary>
		public void Load_Stuff() {
			// This is for importing the loaded textures
			
			bullets = loadThread.bullets;
			
			debris_texture = loadThread.debris_texture;
			
			bloods = loadThread.bloods;
			
			heads = loadThread.heads;
			bodies = loadThread.bodies;
			legs = loadThread.legs;
			guns = loadThread.guns;
			
			runes = loadThread.runes;
			
			chest = loadThread.chest;
			heart_pickup = loadThread.heart_pickup;
			door = loadThread.door;
			enemies = loadThread.enemies;
			
			world1background = loadThread.world1background;
			world2background = loadThread.world2background;
			world3background = loadThread.world3background;
			world4background = loadThread.world4background;
			world5background = loadThread.world5background;
			spacebackground = loadThread.spacebackground;
			terrains = loadThread.terrains;
			
			decor = loadThread.decor;
			
			buttonimg = loadThread.buttonimg;
			computer = loadThread.computer;
			planets = loadThread.planets;
			gemimg = loadThread.gemimg;
			star = loadThread.star;
			dustimg = loadThread.dustimg;
			titlebg = loadThread.titlebg;
			mouseimg = loadThread.mouseimg;
			mouseimg2 = loadThread.mouseimg2;
			backing = loadThread.backing;
			popupimg = loadThread.popupimg;
			titlebackground = loadThread.titlebackground;
			blue = loadThread.blue;
			yellow = loadThread.yellow;
			lightblue = loadThread.lightblue;
			
			songs[0] = loadThread.songs[0];
			songs[1] = loadThread.songs[1];
			songs[2] = loadThread.songs[2];
			songs[3] = loadThread.songs[3];
			
			sounds[0] = loadThread.sounds[0];
			sounds[1] = loadThread.sounds[1];
			sounds[2] = loadThread.sounds[2];
			sounds[3] = loadThread.sounds[3];
			sounds[4] = loadThread.sounds[4];
			sounds[5] = loadThread.sounds[5];
			sounds[6] = loadThread.sounds[6];
			sounds[7] = loadThread.sounds[7];
			sounds[8] = loadThread.sounds[8];
			sounds[9] = loadThread.sounds[9];
			sounds[10] = loadThread.sounds[10];
			sounds[11] = loadThread.sounds[11];
			sounds[12] = loadThread.sounds[12];
			sounds[13] = loadThread.sounds[13];
			sounds[14] = loadThread.sounds[14];
			sounds[15] = loadThread.sounds[15];
		}
	}
}
