/*
 * Lays out the buttons and item slots for each named screen, and moves a gamepad-driven cursor
 * over them to find what it points at. SetupMenu resets the hover indexes and calls ClearButtons,
 * which blanks every button, mission option and item slot and recentres the cursor. It then fills
 * only the entries that the chosen screen uses. Each frame, getMouseInput moves the cursor with
 * the left stick, wraps it inside the play area, and tests text buttons, item slots and mission
 * options in that order. An entry with empty text or a zero position counts as unused, so drawing
 * and hit tests skip anything SetupMenu did not set.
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
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Resets all three hover indexes to -1 so no hover from the previous screen carries over.
        /// A menu name with no matching case leaves every button and slot cleared.
        /// </summary>
        public void SetupMenu(string menu)
        {
            mouseitem = -1;
            mouseready = -1;
            mousemission = -1;
            
            ClearButtons();
            switch (menu)
            {
                //Generic menu items
                case ("Controls"):
                case ("Prestige"):
                case ("Salvaging"):
                case ("Upgrading"):
                case ("Questing"):
                case ("Item Colors"):
                case ("Patrol/Defend"):
                case ("Modifiers"):
                case ("Legendaries"):
                case ("Runes"):
                    // All ten help topic pages share one layout: a single leave button whose label
                    // is built from the menu name, such as "Leave Runes". The Help screen's topic
                    // buttons are spelled exactly like these case labels.
                    buttons[0].text = "Leave " + menu;
                    buttons[0].pos = new Vector2(400, 400);
                    break;
                case ("Help"):
                    buttons[0].text = "Leave Help";
                    buttons[0].pos = new Vector2(400, 400);
                    buttons[1].text = "Controls";
                    // Topics sit in two columns of five, at x=200 and x=600, starting at y=100 and
                    // spaced 50 pixels apart.
                    buttons[1].pos = new Vector2(200, 100);
                    buttons[2].text = "Prestige";
                    buttons[2].pos = new Vector2(200, 150);
                    buttons[3].text = "Salvaging";
                    buttons[3].pos = new Vector2(200, 200);
                    buttons[4].text = "Upgrading";
                    buttons[4].pos = new Vector2(200, 250);
                    buttons[5].text = "Questing";
                    buttons[5].pos = new Vector2(200, 300);
                    buttons[6].text = "Item Colors";
                    buttons[6].pos = new Vector2(600, 100);
                    buttons[7].text = "Patrol/Defend";
                    buttons[7].pos = new Vector2(600, 150);
                    buttons[8].text = "Modifiers";
                    buttons[8].pos = new Vector2(600, 200);
                    buttons[9].text = "Legendaries";
                    buttons[9].pos = new Vector2(600, 250);
                    buttons[10].text = "Runes";
                    buttons[10].pos = new Vector2(600, 300);
                    break;
                case ("Credits"):
                    buttons[0].text = "Leave Credits";
                    buttons[0].pos = new Vector2(400, 400);
                    break;

                //Menu Options
                case ("Fail Find Missions"):
                    buttons[0].text = "Search Again";
                    buttons[0].pos = new Vector2(400, 150);
                    buttons[1].text = "Cancel Search";
                    buttons[1].pos = new Vector2(400, 300);
                    break;
                case ("Browse Missions"):
                    buttons[0].text = "Join Mission";
                    buttons[0].pos = new Vector2(400, 400);
                    buttons[1].text = "PREV";
                    // PREV and NEXT sit on the same row as Join Mission, 200 pixels to either side
                    // of it.
                    buttons[1].pos = new Vector2(200, 400);
                    buttons[2].text = "NEXT";
                    buttons[2].pos = new Vector2(600, 400);
                    break;
                case ("Ask To Exit"):
                    buttons[0].text = "Exit World";
                    buttons[0].pos = new Vector2(250, 200);
                    buttons[1].text = "Remain";
                    buttons[1].pos = new Vector2(550, 200);
                    break;
                case ("Delete"):
                    buttons[0].text = "Delete Item";
                    buttons[0].pos = new Vector2(150, 350);
                    buttons[1].text = "Cancel Delete";
                    buttons[1].pos = new Vector2(380, 350);
                    break;
                case ("Main"):
                    buttons[0].text = "Enter Space Station";
                    buttons[0].pos = new Vector2(400, 150);
                    buttons[1].text = "Quit";
                    buttons[1].pos = new Vector2(600, 300);
                    buttons[2].text = "Help";
                    buttons[2].pos = new Vector2(450, 300);
                    buttons[3].text = "Credits";
                    buttons[3].pos = new Vector2(300, 300);
                    break;

                //In world buttons
                case ("Inventory"):
                    // This is an 8x5 grid of 44-pixel cells, with slot index x + y*8 covering
                    // 0..39. Each stored value is the cell centre, so slot 9 (x=1, y=1) sits at
                    // (166, 116).
                    for (int x = 0; x < 8; x++)
                    {
                        for (int y = 0; y < 5; y++)
                        {
                            itembuttons[x + y * 8] = new Vector2(100 + x * 44 + 22, 50 + y * 44 + 22);
                        }
                    }
                    // Slots 40 to 44 lie outside the 8x5 grid. Two are stacked at x=636 and three
                    // form a row at y=246, 80 pixels apart, so the Inventory uses 45 slots in all.
                    itembuttons[40] = new Vector2(636, 86);
                    itembuttons[41] = new Vector2(636, 166);
                    itembuttons[42] = new Vector2(556, 246);
                    itembuttons[43] = new Vector2(636, 246);
                    itembuttons[44] = new Vector2(716, 246);
                    break;
                case ("Salvage"):
                    for (int x = 0; x < 8; x++)
                    {
                        for (int y = 0; y < 5; y++)
                        {
                            // Salvage places only the 40 grid cells. Slots 40 and up stay at zero,
                            // so the hit test can never pick them.
                            itembuttons[x + y * 8] = new Vector2(100 + x * 44 + 22, 50 + y * 44 + 22);
                        }
                    }
                    buttons[0].text = "Cancel Salvage";
                    buttons[0].pos = new Vector2(600, 150);
                    break;
                case ("MakeUpgrade"):
                    // MakeUpgrade places only the five extra slots and leaves the 40 grid cells at
                    // zero.
                    itembuttons[40] = new Vector2(636, 86);
                    itembuttons[41] = new Vector2(636, 166);
                    itembuttons[42] = new Vector2(556, 246);
                    itembuttons[43] = new Vector2(636, 246);
                    itembuttons[44] = new Vector2(716, 246);
                    buttons[0].text = "Cancel Decision";
                    buttons[0].pos = new Vector2(450, 100);
                    break;
                case ("Upgrade"):
                    // The cost values are turned into text when the menu is set up, so a label
                    // changes only when SetupMenu runs again. The button's hit box is sized from
                    // this text, so a longer number widens it.
                    buttons[0].text = "+Hearts -" + 25 + " Dust";
                    buttons[0].pos = new Vector2(250, 70);
                    buttons[1].text = "+Dust -" + dustcost + " Dust";
                    buttons[1].pos = new Vector2(250, 130);
                    buttons[2].text = "+Gems -" + gemcost + " Dust";
                    buttons[2].pos = new Vector2(250, 190);
                    buttons[3].text = "+Mods -" + modcost + " Dust";
                    buttons[3].pos = new Vector2(250, 250);
                    buttons[4].text = "+Legendaries -" + legcost + " Dust";
                    buttons[4].pos = new Vector2(250, 310);
                    buttons[5].text = "Boost Rank -1 Gem";
                    buttons[5].pos = new Vector2(250, 370);
                    buttons[6].text = "Cancel Upgrade";
                    buttons[6].pos = new Vector2(600, 400);
                    break;
                case ("Vault"):
                    for (int x = 0; x < 8; x++)
                    {
                        for (int y = 0; y < 5; y++)
                        {
                            itembuttons[x + y * 8] = new Vector2(100 + x * 44 + 22, 50 + y * 44 + 22);
                        }
                    }
                    // A second 5x5 grid starts at x=475 and fills indexes 40 to 64, so itembuttons
                    // must hold at least 65 entries. For example, x=0, y=1 gives index 45 at (497,
                    // 116).
                    for (int x = 0; x < 5; x++)
                    {
                        for (int y = 0; y < 5; y++)
                        {
                            itembuttons[40 + x + y * 5] = new Vector2(475 + x * 44 + 22, 50 + y * 44 + 22);
                        }
                    }
                    break;
            }
        }
        public void ClearButtons()
        {
            // Each collection is cleared over its full Count, so every entry is marked unused
            // before the caller places the ones it needs.
            for (int x = 0; x < missionoptions.Count(); x++)
            {
                missionoptions[x].text = "";
                missionoptions[x].pos = new Vector2(0, 0);
                missionoptions[x].level = 0;
            }
            for (int x = 0; x < buttons.Count(); x++)
            {
                buttons[x].text = "";
                buttons[x].pos = Vector2.Zero;
            }
            for (int x = 0; x < itembuttons.Count(); x++)
            {
                itembuttons[x] = Vector2.Zero;
            }
            // Recentres the cursor on each clear, so every screen change starts the cursor at
            // (400, 240).
            mouse = new Vector2(400, 240);
        }
        public void DrawButtons()
        {
            for (int x = 0; x < buttons.Count(); x++)
            {
                // Null or empty text marks an unused button. This is the same test
                // mouseButtonCollision uses, so only drawn buttons can be hovered.
                if (buttons[x].text != null && buttons[x].text != "")
                {
                    Draw_Button(buttons[x].text, buttons[x].pos);
                }
            }
        }
        public void waitForPlayer()
        {
            // Once a pad claims the player, thePlayer turns true and later checks do nothing. If
            // several pads press A in the same frame, the lowest-numbered pad wins because the
            // checks run from One to Four.
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && thePlayer == false)
            {
                myIndex = PlayerIndex.One;
                thePlayer = true;
            }
            if (GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed && thePlayer == false)
            {
                myIndex = PlayerIndex.Two;
                thePlayer = true;
            }
            if (GamePad.GetState(PlayerIndex.Three).Buttons.A == ButtonState.Pressed && thePlayer == false)
            {
                myIndex = PlayerIndex.Three;
                thePlayer = true;
            }
            if (GamePad.GetState(PlayerIndex.Four).Buttons.A == ButtonState.Pressed && thePlayer == false)
            {
                myIndex = PlayerIndex.Four;
                thePlayer = true;
            }
        }
        public void getMouseInput()
        {
            mouse.X += current.ThumbSticks.Left.X * 5;
            // Stick Y is positive upward while screen Y grows downward, so Y is subtracted. Full
            // tilt moves the cursor 5 pixels per frame.
            mouse.Y -= current.ThumbSticks.Left.Y * 5;
            // The cursor does not wrap to the far edge. Past x=750 it jumps to 100, below 50 to
            // 700, past y=425 to 100, and below y=55 to 325.
            if (mouse.X > 750)
            {
                mouse.X = 100;
            }
            if (mouse.X < 50)
            {
                mouse.X = 700;
            }
            if (mouse.Y > 425)
            {
                mouse.Y = 100;
            }
            if (mouse.Y < 55)
            {
                mouse.Y = 325;
            }

            mouseready = mouseButtonCollision();

            // A button hit skips the item test, and the mission test runs only when mouseitem is
            // -1.
            if (mouseready == -1)
            {
                mouseitem = mouseItemButtonCollision();
            }
            if (mouseitem == -1)
            {
                mousemission = mouseMissionButtonCollision();
            }
            if (mouseready != -1 || mouseitem != -1 || mousemission != -1)
            {
                mouseshrink = true;
            }
            else
            {
                mouseshrink = false;
            }
            // The cursor shrinks by 0.02 per frame while hovering, down to about 0.34, and grows
            // back toward 0.5 otherwise. Going from 0.5 to 0.34 takes about eight frames.
            if (mouseshrink == true && mousesize > 0.34f)
            {
                mousesize -= 0.02f;
            }
            if (mouseshrink == false && mousesize < 0.5f)
            {
                mousesize += 0.02f;
            }
        }

        public int mouseButtonCollision()
        {
            for (int x = 0; x < buttons.Count(); x++)
            {
                if (buttons[x].text != null && buttons[x].text != "")
                {
                    // The hit box is the measured text size centred on pos, padded by 4 pixels on
                    // each side horizontally and 2 vertically. For example, text 120 pixels wide
                    // at x=400 is hit from x=336 to 464.
                    if (mouse.X >= buttons[x].pos.X - (BigMenuFont.MeasureString(buttons[x].text).X / 2 + 4) && mouse.X <= buttons[x].pos.X + (BigMenuFont.MeasureString(buttons[x].text).X / 2 + 4))
                    {
                        if (mouse.Y >= buttons[x].pos.Y - (BigMenuFont.MeasureString(buttons[x].text).Y / 2 + 2) && mouse.Y <= buttons[x].pos.Y + (BigMenuFont.MeasureString(buttons[x].text).Y / 2 + 2))
                        {
                            // When boxes overlap, the lowest index wins.
                            return x;
                        }
                    }
                }
            }
            return -1;
        }
        public int mouseMissionButtonCollision()
        {
            for (int x = 0; x < missionoptions.Count(); x++)
            {
                if (missionoptions[x].text != "")
                {
                    // Mission options use a fixed 60x60 square around pos, whatever the length of
                    // their text.
                    if (mouse.X >= missionoptions[x].pos.X - 30 && mouse.X <= missionoptions[x].pos.X + 30)
                    {
                        if (mouse.Y >= missionoptions[x].pos.Y - 30 && mouse.Y <= missionoptions[x].pos.Y + 30)
                        {
                            return x;
                        }
                    }
                }
            }
            return -1;
        }
        public int mouseItemButtonCollision()
        {
            for (int x = 0; x < itembuttons.Count(); x++)
            {
                // A zero position marks an unused slot, so a slot placed exactly at (0, 0) could
                // never be hit.
                if (itembuttons[x] != Vector2.Zero)
                {
                    // The 44-pixel square matches the grid's cell size. Its edges are inclusive,
                    // so a point on a shared border matches the lower index first.
                    if (mouse.X >= itembuttons[x].X - 22 && mouse.X <= itembuttons[x].X + 22 && mouse.Y >= itembuttons[x].Y - 22 && mouse.Y <= itembuttons[x].Y + 22)
                    { 
                            return x;
                    }
                }
            }
            return -1;
        }
    }
}
