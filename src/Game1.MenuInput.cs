/*
 * Handles menu input from the gamepad each frame: finding and joining network matches, the vault,
 * salvaging, upgrading and the help and main menus. It also holds helpers for movement, quest text
 * and quest rotation, trial-mode changes, and stat caps inside a network session. Every input
 * method compares the `current` and `old` gamepad states, so a button acts only on the frame it
 * goes from released to pressed. `mouseready` is the index of the highlighted button and
 * `mouseitem` the highlighted item slot; -1 means nothing is highlighted. Matchmaking runs across
 * several frames, driven by the `joining_match` and `finding_matches` counters, and each counter
 * stops at 2.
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
	public partial class Game1 : Game
	{
		/// <summary>
		/// Checks the join step first, then the search step, then handles browsing; a value of 0 in
		/// either counter does nothing here until it reaches 1.
		/// </summary>
		public void getJoinSelectInput()
		{
			if (joining_match < 2)
			{
				if (joining_match == 1)
				{
					try
					{
						// Joins the session chosen in the browse list; a failed join goes to the
						// catch block, which reports a failed search instead of entering the game.
						networkSession = NetworkSession.Join(availableSessions[selectedSessionIndex]);
						HookSessionEvents();

						// The search results are no longer needed once joined, so they are
						// released before the level loads.
						availableSessions.Dispose();
						availableSessions = null;

						ingame = true;
						inmenu = false;
						back_to_main_menu = false;
						Reset_Before_Next_Area();
						// Session property 0 carries the host's level and property 1 its prestige,
						// as compared in the browse branch below.
						current_level = (int)networkSession.SessionProperties[0];
						setup_level(current_level, false);
						Start_Level_Stats();
					}
					catch (NetworkSessionJoinException)
					{
						availableSessions.Dispose();
						availableSessions = null;
						finding_matches = 0;
						fail_find = true;
					}
					// Set on both success and failure, so the join is tried only once per request.
					joining_match = 2;
					joinselect = false;
				}
			}
			else if (finding_matches < 2)
			{
				if (finding_matches == 1)
				{
					if (availableSessions != null)
					{
						availableSessions.Dispose();
						// Spins until disposal is reported before the reference is dropped.
						while (!availableSessions.IsDisposed)
						{
						}       
						availableSessions = null;
					}
					if (networkSession != null)
					{
						networkSession.Dispose();
						while (!networkSession.IsDisposed)
						{
						}						
						networkSession = null;
					}
					// Searches for player matches for one local gamer and restarts browsing at the
					// first result.
					availableSessions = NetworkSession.Find(NetworkSessionType.PlayerMatch, 1, null);
					selectedSessionIndex = 0;
					finding_matches = 2; //now since we got em, say it!
					fail_find = false;
					// The menu is chosen by the result count, so an empty search shows the retry
					// screen.
					if (availableSessions.Count() > 0)
					{
						SetupMenu("Browse Missions");
					}
					else
					{
						SetupMenu("Fail Find Missions");
					}
				}
			}
			else
			{
				if (availableSessions != null)
				{					
					if (availableSessions.Count > 0)
					{
						// Hides the next button at the last session and the previous button at the
						// first, by moving it to 5000,5000 off screen.
						if (selectedSessionIndex < availableSessions.Count - 1)
						{
							buttons[2].pos = new Vector2(600, 300);
						}
						else
						{
							buttons[2].pos = new Vector2(5000, 5000);
						}
						if (selectedSessionIndex > 0)
						{
							buttons[1].pos = new Vector2(200, 300);
						}
						else
						{
							buttons[1].pos = new Vector2(5000, 5000);
						}
						
						if (current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released)
						{
							if (mouseready != -1)
							{								
								if (selectedSessionIndex < availableSessions.Count - 1)
								{
									// Button 2 steps forward and button 1 steps back; the range
									// checks keep selectedSessionIndex within 0 to Count - 1.
									if (mouseready == 2)
									{
										selectedSessionIndex += 1;
										// Recentres the cursor after a page change.
										mouse = new Vector2(400, 250);
									}
								}
								if (selectedSessionIndex > 0)
								{
									if (mouseready == 1)
									{
										selectedSessionIndex -= 1;
										mouse = new Vector2(400, 250);
									}
								}
								if (mouseready == 0)
								{
									// The session's level and prestige are nullable; if either is
									// null, the lifted comparisons below are false and the join is
									// refused.
									int? a = availableSessions[selectedSessionIndex].SessionProperties[0];
									int b = highest_level;
									int? c = availableSessions[selectedSessionIndex].SessionProperties[1];
									int d = prestige;
									// Joins are allowed into levels the player has reached at the
									// same prestige, or into any level at a lower prestige.
									// Example: a=5, b=7, c=2, d=2 joins; a=9, b=7, c=1, d=2 also
									// joins; c=3, d=2 is refused.
									if (((a <= b) && (c == d)) || (c < d))
									{
										if (networkSession != null)
										{
											networkSession.Dispose();
											while (!networkSession.IsDisposed)
											{
											}
												networkSession = null;
										}
										// Only starts the join sequence; the join itself runs in
										// the first branch once joining_match has reached 1.
										joining_match = 0;
									}
								}
							}
						}
						else if (current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released)
						{
							joinselect = false;
							if (availableSessions != null)
							{
								availableSessions.Dispose();
								while (!availableSessions.IsDisposed)
								{
								}       
								availableSessions = null;
							}
						}
					}
					else
					{
						// Rebuilds the no-results menu only when it is not already showing, which
						// is recognised by its first button's text.
						if (buttons[0].text != "Search Again")
						{
							SetupMenu("Fail Find Missions");
						}

						if (current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released)
						{
							if (mouseready != -1)
							{
								if (mouseready == 0)
								{
									// Resetting the counter restarts the search flow.
									finding_matches = 0;
								}
								else if (mouseready == 1)
								{
									joinselect = false;
									// Keeps the same A press from also counting as a press on
									// whatever is behind the menu.
									wait_one_A_for_npc = true;
								}
							}
						}
						else if (current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released)
						{
							joinselect = false;
						}
					}
				}
			}
		}
		public void getVaultInput()
		{
			if (current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released)
			{ // vault 1) choose items to put in to the vault, 2) options to take items from the vault.

				if (mouseitem != -1)
				{ 
					// mouseitem values below 40 address inventory slots. Values at or above
					// it address the vault or equipment slot mouseitem - 40.
					if (mouseitem < 40)
					{ // swap item from inventory to vault, and vice versa!
						// An empty name marks an empty slot; the item goes to the first empty
						// vault slot, and nothing moves if the vault is full.
						if (my_inventory[mouseitem].name != "")
						{
							for (int i = 0; i < my_vault.Count(); i++)
							{
								if (my_vault[i].name == "")
								{ // first empty! lets put it there...
									// transfer_vault takes the inventory index first and the vault
									// index second, in both directions.
									transfer_vault(mouseitem, i);
									break;
								}
							}
						}
					}
					else //vault to inventory
					{
						// If every inventory slot is full, the item stays in the vault.
						if (my_vault[mouseitem - 40].name != "")
						{
							for (int i = 0; i < my_inventory.Count(); i++)
							{
								if (my_inventory[i].name == "")
								{ // first empty! lets put it there...
									transfer_vault(i, mouseitem - 40);
									break;
								}
							}
						}
					}
				}
			}
			else if ((current.Buttons.Y == ButtonState.Pressed && old.Buttons.Y == ButtonState.Released) ||
					 (current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released) ||
				     (current.Buttons.Start == ButtonState.Pressed && old.Buttons.Start == ButtonState.Released) ||
				     (current.Buttons.Back == ButtonState.Pressed && old.Buttons.Back == ButtonState.Released)
				   )
			{
				vault = false;
			}
		}
		public void getSalvageInput()
		{
			if (current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released)
			{
				if (mouseready != -1)
				{
					// A cancel press can also be followed by a salvage below if an item is
					// highlighted on the same frame.
					if (buttons[mouseready].text == "Cancel Salvage")
					{
						salvage = false;
						wait_one_A_for_npc = true;
					}
				}
				if (mouseitem != -1)
				{
					if (my_inventory[mouseitem].name != "")
					{
						play_sound_nearby(10, bodypos);
						// Random.Next excludes its upper bound, so a plain item gives 1 or 2 dust.
						// An item with flavor text adds 3 to 5 more, for 4 to 7 in all.
						dust += R.Next(1, 3);
						if (my_inventory[mouseitem].flavor != "")
						{
							dust += R.Next(3, 6);
						}
						if (my_inventory[mouseitem].passive != "")
						{
							gems += 1;
						}
						// Clearing these four fields is what empties the slot; the same reset is
						// used for deleting items.
						my_inventory[mouseitem].name = "";
						my_inventory[mouseitem].passive = "";
						my_inventory[mouseitem].flavor = "";
						my_inventory[mouseitem].passive_amount = 0;
					}
				}
			}
			else if ((current.Buttons.Y == ButtonState.Pressed && old.Buttons.Y == ButtonState.Released) ||
					 (current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released) ||
					 (current.Buttons.Start == ButtonState.Pressed && old.Buttons.Start == ButtonState.Released) ||
				     (current.Buttons.Back == ButtonState.Pressed && old.Buttons.Back == ButtonState.Released)
				    )
			{
				salvage = false;
			}
		}
		/// <summary>
		/// Works in two stages: the first A press on an affordable button sets `decision` and opens
		/// the MakeUpgrade menu, and the next A press on an equipment slot applies it and returns
		/// to the Upgrade menu.
		/// </summary>
		public void getUpgradeInput()
		{
			if (current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released)
			{
				if (mouseready != -1)
				{
					if (buttons[mouseready].text == "Cancel Decision")
					{
						wait_one_A_for_npc = true;
						decision = "";
						SetupMenu("Upgrade");
					}
					else if (buttons[mouseready].text == "Cancel Upgrade")
					{
						wait_one_A_for_npc = true;
						upgrade = false;
					}
				}
				// wait_one_A_for_npc blocks a cancel press from also choosing a new decision on
				// the same frame.
				if (decision == "" && !wait_one_A_for_npc)
				{
					// Affordability is checked only here, when the decision is chosen; +Hearts has
					// a fixed cost of 25 dust, and Boost Rank needs one gem.
					if (mouseready == 0 && dust >= 25)
					{
						decision = "+Hearts";
					}
					if (mouseready == 1 && dust >= dustcost)
					{
						decision = "+Dust";
					}
					if (mouseready == 2 && dust >= gemcost)
					{
						decision = "+Gems";
					}
					if (mouseready == 3 && dust >= modcost)
					{
						decision = "+Mods";
					}
					if (mouseready == 4 && dust >= legcost)
					{
						decision = "+Legendaries";
					}
					if (mouseready == 5 && gems >= 1)
					{
						decision = "Boost Rank";
					}
					if (decision != "")
					{
						SetupMenu("MakeUpgrade");
					}
				}
				else
				{
					// mouseitem - 40 is used as an equipment index, so this expects the
					// highlighted slot to be an equipment slot at or above 40.
					if (mouseitem != -1)
					{
						play_sound_nearby(10, bodypos);
						if (decision == "+Hearts")
						{
							dust -= 25;
							// Each decision writes its flavor_dictionary entry to the item,
							// replacing any flavor the item had.
							my_equipment[mouseitem - 40].flavor = flavor_dictionary[4];
						}
						if (decision == "+Legendaries")
						{
							dust -= legcost;
							my_equipment[mouseitem - 40].flavor = flavor_dictionary[1];
						}
						if (decision == "+Gems")
						{
							dust -= gemcost;
							my_equipment[mouseitem - 40].flavor = flavor_dictionary[3];
						}
						if (decision == "+Mods")
						{
							dust -= modcost;
							my_equipment[mouseitem - 40].flavor = flavor_dictionary[2];
						}
						if (decision == "+Dust")
						{
							dust -= dustcost;
							my_equipment[mouseitem - 40].flavor = flavor_dictionary[0];
						}
						// Rank goes up only for items with a rank from 1 to 9, so it never passes
						// 10; the gem is spent only when the rank changes.
						if (decision == "Boost Rank" && my_equipment[mouseitem - 40].passive_amount > 0 && my_equipment[mouseitem - 40].passive_amount < 10)
						{
							gems -= 1;
							my_equipment[mouseitem - 40].passive_amount += 1;
						}
						decision = "";
						SetupMenu("Upgrade");
					}
				}
			}
			else if ((current.Buttons.Y == ButtonState.Pressed && old.Buttons.Y == ButtonState.Released) ||
					 (current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released) ||
					 (current.Buttons.Start == ButtonState.Pressed && old.Buttons.Start == ButtonState.Released) ||
				     (current.Buttons.Back == ButtonState.Pressed && old.Buttons.Back == ButtonState.Released)
				    )
			{
				// Backing out takes two steps: the first press drops a pending decision, and a
				// second press closes the upgrade screen.
				if (decision != "")
				{
					decision = "";
					SetupMenu("Upgrade");
				}
				else
				{
					upgrade = false;
				}
			}
		}
		/// <summary>
		/// Moves a point by moveDistance along the angle myrot in radians. Example: myrot 0 with
		/// distance 5 adds 5 to X, and myrot π/2 adds 5 to Y.
		/// </summary>
		public Vector2 Move(Vector2 mypos, float myrot, float moveDistance)
		{
			Vector2 direction = new Vector2();
			// find our special x and y movement vectors using distance and new facal point based on the current one.
			direction.X = moveDistance * (float)Math.Cos(myrot);
			direction.Y = moveDistance * (float)Math.Sin(myrot);
			// apply those vectors to the object we are trying to move
			mypos.X += direction.X;
			mypos.Y += direction.Y;

			return mypos;
		}
		/// <summary>
		/// Maps quest ids 2 to 17 to their descriptions; any other id falls through to the default
		/// and returns a.
		/// </summary>
		public string determine_quest_text(int q)
		{
			string a = "";
			switch (q)
			{

				case 2:
					return "Complete a mission with a teammate.";
				case 3:
					return "Defeat the boss on Khali.";
				case 4:
					return "Defeat the boss on Rafi.";
				case 5:
					return "Defeat the boss on Perfectus.";
				case 6:
					return "Defeat the boss on Eden.";
				case 7:
					return "Defeat the boss on Xamaria.";
				case 8:
					return "Defend Khali from attack.";
				case 9:
					return "Defend Rafi from attack.";
				case 10:
					return "Defend Perfectus from attack.";
				case 11:
					return "Defend Eden from attack.";
				case 12:
					return "Defend Xamaria from attack.";
				case 13:
					return "Patrol Khali.";
				case 14:
					return "Patrol Rafi.";
				case 15:
					return "Patrol Perfectus.";
				case 16:
					return "Patrol Eden.";
				case 17:
					return "Patrol Xamaria.";
				default:
					return a;
			}
		}
		public void determine_quest_status()
		{
			// Measured from questdate, which is reset below whenever the quests rotate.
			TimeSpan since_questdate = DateTime.Now - questdate;
			// periods counts the whole 8-hour periods (28800 s) since questdate, rounded down. For example,
			// 20000 s gives 0 and 30000 s gives 1.
			int periods = (int)((since_questdate.TotalSeconds - (since_questdate.TotalSeconds % 28800)) / 28800);
			// periods is worked out once before the loop, so resetting questdate inside the loop
			// does not stop later slots from rotating in the same call. Slots holding 0 are never
			// rotated.
			for (int i = 0; i < 3; i++)
			{
				if (quest[i] != 0)
				{
					if (periods > 0)
					{  // rotate out the quests and set it as now!
						questdate = DateTime.Now;
						if (i == 0)
						{
							// Slot 0 draws 3 to 7 (boss quests), slot 1 draws 8 to 17 (defend and
							// patrol quests), and slot 2 is always the teammate quest 2.
							quest[i] = R.Next(3, 8);
						}
						if (i == 1)
						{
							quest[i] = R.Next(8, 18);
						}
						if (i == 2)
						{
							quest[i] = 2;
						}
					}
				}
			}
		}
		public void check_is_trial_reset()
		{
			// When a session flagged as trial leaves trial mode, the whole player, network and
			// save state is reset and the main menu is shown. Otherwise the method only records a
			// change into trial mode.
			if (istrial)
			{
				if (!Guide.IsTrialMode)
				{
					istrial = false;
					reset_for_signing_in_out();
					inmenu = true;
					ingame = false;
					SetupMenu("Main");
					if (availableSessions != null)
					{
						availableSessions.Dispose();
						while (!availableSessions.IsDisposed)
						{
						}								
						availableSessions = null;
					}
					if (networkSession != null)
					{
						networkSession.Dispose();
						while (!networkSession.IsDisposed)
						{
						}
						networkSession = null;
					}
					thePlayer = false;
					myIndex = PlayerIndex.One;
					myGamer = null;
					know_device = false;
					Remember_Device = null;
					result = null;
					ask_once = true;
					// Together these clear any save in progress and the remembered storage device,
					// so the next save starts fresh.
					is_saving = 2;
					saveOngoing = false;
					I_ASKED = false;
					saveThread.result = null;
				}
			}
			else
			{
				if (Guide.IsTrialMode)
				{
					istrial = true;
				}
			}
		}
		public void getPlayerMenuInput()
		{
			if (current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released)
			{
				if (mouseready != -1)
				{
					// Each "Leave" button for a topic returns to Help, and Leave Help and Leave
					// Credits return to Main.
					switch (buttons[mouseready].text)
					{
						case "Controls":
							SetupMenu("Controls");
							break;
						case "Prestige":
							SetupMenu("Prestige");
							break;
						case "Salvaging":
							SetupMenu("Salvaging");
							break;
						case "Upgrading":
							SetupMenu("Upgrading");
							break;
						case "Questing":
							SetupMenu("Questing");
							break;
						case "Item Colors":
							SetupMenu("Item Colors");
							break;
						case "Patrol/Defend":
							SetupMenu("Patrol/Defend");
							break;
						case "Modifiers":
							SetupMenu("Modifiers");
							break;
						case "Legendaries":
							SetupMenu("Legendaries");
							break;
						case "Runes":
							SetupMenu("Runes");
							break;
						case "Leave Controls":
							SetupMenu("Help");
							break;
						case "Leave Prestige":
							SetupMenu("Help");
							break;
						case "Leave Salvaging":
							SetupMenu("Help");
							break;
						case "Leave Upgrading":
							SetupMenu("Help");
							break;
						case "Leave Questing":
							SetupMenu("Help");
							break;
						case "Leave Item Colors":
							SetupMenu("Help");
							break;
						case "Leave Patrol/Defend":
							SetupMenu("Help");
							break;
						case "Leave Modifiers":
							SetupMenu("Help");
							break;
						case "Leave Legendaries":
							SetupMenu("Help");
							break;
						case "Leave Runes":
							SetupMenu("Help");
							break;
						case "Leave Help":
							SetupMenu("Main");
							break;
						case "Credits":
							SetupMenu("Credits");
							break;
						case "Leave Credits":
							SetupMenu("Main");
							break;
						case "Help":
							SetupMenu("Help");
							break;
						case "Quit":
							Exit();
							break;
						case "Enter Space Station":
							// Quests are brought up to date before the space station, level 0, is
							// built.
							determine_quest_status();
							host_quit = false;
							current_level = 0;
							Reset_Before_Next_Area();
							setup_level(current_level, true);
							ingame = true;
							inmenu = false;
							back_to_main_menu = false;
							break;
						case "Remain":
							back_to_main_menu = false;
							break;
						case "Exit World":
							// At the station, leaving saves first if a storage device is known,
							// then shuts down networking. In a mission, it only increments
							// exiting_game.
							if (current_level == 0)
							{
								if (know_device)
								{
									GameSaveRequested = true;
									is_saving = 0;
								}
								inmenu = true;
								ingame = false;
								SetupMenu("Main");
								if (availableSessions != null)
								{
									availableSessions.Dispose();
									while (!availableSessions.IsDisposed)
									{
									}								
									availableSessions = null;
								}
								if (networkSession != null)
								{
									networkSession.Dispose();
									while (!networkSession.IsDisposed)
									{
									}
									networkSession = null;
								}
							}
							else
							{
								back_to_main_menu = false;
								exiting_game += 1;
							}
							break;
						case "Cancel Delete":
							deleteitem = -1;
							SetupMenu("Inventory");
							break;
						case "Delete Item":
							play_sound_nearby(10, bodypos);
							// deleteitem holds the inventory slot chosen for deletion; it is set
							// back to -1 after the slot is cleared.
							my_inventory[deleteitem].name = "";
							my_inventory[deleteitem].passive = "";
							my_inventory[deleteitem].flavor = "";
							my_inventory[deleteitem].passive_amount = 0;
							deleteitem = -1;
							SetupMenu("Inventory");
							break;
					}
					// Clears the highlight after any button press, so the same press cannot act on
					// the button a new menu places at that index.
					mouseready = -1;
				}
				if (mouseitem != -1)
				{
					// Dragging takes two presses: the first picks up a non-empty inventory slot
					// into amdragging, and the second drops it on the highlighted slot.
					if (amdragging > -1)
					{
						//dropitem!
						if (mouseitem < 40)
						{ // then its in our inventory screen!
							transfer_inventory(amdragging, mouseitem);
						}
						else
						{
							if (amdragging < 40)
							{ // but not in an equipment place already, since we can't just pop any old place!
								// A drop onto equipment is allowed only from the inventory, onto
								// an occupied slot of the same item type, which results in a swap.
								if (my_equipment[mouseitem - 40].name != "" && my_equipment[mouseitem - 40].type == my_inventory[amdragging].type)
								{
									swap_items(amdragging, mouseitem - 40);
								}
							}
						}
						// Dragging ends on any second press, even when the drop was refused.
						amdragging = -1;
					}
					else
					{
						if (mouseitem < 40)
						{
							if (my_inventory[mouseitem].name != "")
							{
								amdragging=mouseitem;
							}
						}
					}
				}
			}
		}
		public void correct_stats()
		{
			if (networkSession != null)
			{
				// Caps stats only when the player's prestige is above the session's prestige and
				// the player is away from the station, level 0.
				if (prestige > networkSession.SessionProperties[1] && current_level != 0)
				{
					float session_scale = (int)networkSession.SessionProperties[1] * player_prestige_scale;
					// Each cap is a base value plus the same base scaled by session_scale.
					// Example: session prestige 2 with player_prestige_scale 0.5 gives 1.0, so the
					// caps are 851 life, 82 armor and 264 damage.
					int l1 = 426 + (int)(425f * session_scale);
					int l2 = 41 + (int)(41f * session_scale);
					int l3 = 132 + (int)(132f * session_scale);
					if(lifemax > l1){lifemax = l1;}
					if(armormax > l2) { armormax = l2; }
					if(damagemax > l3) { damagemax = l3; }
					// Current values are clamped after the maximums, so they never stay above the
					// lowered caps.
					if(life > lifemax) { life = lifemax; }
					if(armor > armormax) { armor = armormax; }
					if(damage > damagemax) { damage = damagemax; }
				}
			}
		}
	}
}
