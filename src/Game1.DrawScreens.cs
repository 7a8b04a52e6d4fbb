using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

namespace LootorDie2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Draws the title screen in its own batch: the title art and a pulsing "Press A". Any
        /// pad's A claims the game (waitForPlayer).
        /// </summary>
        public void Draw_Title()
        {
            pulse_A += 0.02f;
            if (pulse_A > 1f)
            {
                pulse_A = 0.2f;
            }
            spriteBatch.Begin();
            spriteBatch.Draw(titlebackground, new Rectangle(0, 0, 800, 480), Color.White);
            for (int i = 0; i < title_rectangles.Count(); i++)
            {
                spriteBatch.Draw(titlebg, new Rectangle(175 + i * 175, 100, 98, 98), title_rectangles[i], Color.White);
            }
            Draw_Layered_Text("Press A", new Vector2(400, 380), BigMenuFont, Color.White, Color.Gold, Color.Black, pulse_A);
            spriteBatch.End();
        }

        /// <summary>
        /// Draws the stick cursor at mouse, scaled by mousesize and turning with mousespin. In the
        /// inventory the dragged item rides under it.
        /// </summary>
        public void Draw_Mouse()
        {
            mousespin += 0.05f;
            if (mousespin >= 6.28f)
            {
                mousespin -= 6.28f;
            }
            if (inventory && amdragging > -1)
            {
                Draw_Item_Cell(my_inventory[amdragging], new Rectangle((int)mouse.X - 22, (int)mouse.Y - 22, 44, 44));
            }
            spriteBatch.Draw(mouseimg2, mouse, null, Color.White, mousespin, new Vector2(mouseimg2.Width / 2, mouseimg2.Height / 2), mousesize, SpriteEffects.None, 0f);
            spriteBatch.Draw(mouseimg, mouse, null, Color.White, 0f, new Vector2(mouseimg.Width / 2, mouseimg.Height / 2), mousesize, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Draws one item in a cell: its picture by type, tinted for modifier and passive.
        /// </summary>
        public void Draw_Item_Cell(inventory_entry item, Rectangle cell)
        {
            if (item.name == "")
            {
                return;
            }
            if (item.type == "gun")
                spriteBatch.Draw(guns, cell, new Rectangle(guns_rectangles[item.which].Center.X - 45, guns_rectangles[item.which].Center.Y - 20, 90, 40), Color.White);
            if (item.type == "head")
                spriteBatch.Draw(heads, cell, new Rectangle(heads_rectangles[item.which].Center.X - 30, heads_rectangles[item.which].Center.Y - 30, 60, 60), Color.White);
            if (item.type == "body")
                spriteBatch.Draw(bodies, cell, new Rectangle(bodies_rectangles[item.which].Center.X - 15, bodies_rectangles[item.which].Center.Y - 15, 30, 30), Color.White);
            if (item.type == "rune")
                spriteBatch.Draw(runes, cell, runes_rectangles[item.which], Color.White);

            // Overlay shows the item's extra traits: yellow when it has both a passive and flavor,
            // white-tinted blue for flavor only, red-tinted blue for passive only.
            if (item.passive != "" && item.flavor != "") // both
                spriteBatch.Draw(yellow, cell, Color.White * 0.5f);
            else if (item.flavor != "") // enchanted
                spriteBatch.Draw(blue, cell, Color.White * 0.5f);
            else if (item.passive != "") // cursed
                spriteBatch.Draw(blue, cell, Color.Red * 0.5f);
        }

        /// <summary>
        /// Draws the cells that SetupMenu laid out in itembuttons: slots below 40 hold the bags,
        /// slots from 40 hold the given items (the vault, or the equipment).
        /// </summary>
        void Draw_Item_Buttons(inventory_entry[] upper)
        {
            for (int i = 0; i < itembuttons.Count(); i++)
            {
                if (itembuttons[i] != Vector2.Zero)
                {
                    Rectangle cell = new Rectangle((int)itembuttons[i].X - 22, (int)itembuttons[i].Y - 22, 44, 44);
                    spriteBatch.Draw(backing, cell, Color.White);
                    Draw_Item_Cell(i < 40 ? my_inventory[i] : upper[i - 40], cell);
                }
            }
        }

        /// <summary>
        /// Draws the gems and dust held, which the services spend.
        /// </summary>
        void Draw_Currency()
        {
            spriteBatch.Draw(gemimg, new Rectangle(510, 400, 30, 30), Color.White);
            spriteBatch.Draw(dustimg, new Rectangle(660, 400, 30, 30), Color.White);
            spriteBatch.DrawString(NormalFont, "x " + gems, new Vector2(545, 405), Color.Green);
            spriteBatch.DrawString(NormalFont, "x " + dust, new Vector2(695, 405), Color.Green);
        }

        /// <summary>
        /// Draws the stats box for the item under the cursor, and the dust and gems held.
        /// </summary>
        void Draw_Item_Stats(inventory_entry[] upper)
        {
            spriteBatch.Draw(blue, new Rectangle(50, 300, 400, 140), Color.White * 0.85f);
            if (mouseitem > -1 && mouseitem < 40)
                drawstats(my_inventory[mouseitem]);
            else if (mouseitem >= 40)
                drawstats(upper[mouseitem - 40]);
            Draw_Currency();
        }

        /// <summary>
        /// The salvage screen: the bags, "Cancel Salvage", and the item that A turns into dust.
        /// </summary>
        public void Draw_SalvageInventory()
        {
            spriteBatch.Draw(yellow, new Rectangle(0, 0, 800, 480), Color.White * .25f);
            Draw_Item_Buttons(my_equipment);
            DrawButtons();
            spriteBatch.DrawString(NormalFont, "A: Salvages  B: Exits", new Vector2(100, 275), Color.White);
            Draw_Item_Stats(my_equipment);
        }

        /// <summary>
        /// The upgrade screen: the upgrades to buy, then (MakeUpgrade) the equipment to apply the
        /// chosen one to.
        /// </summary>
        public void Draw_UpgradeInventory()
        {
            spriteBatch.Draw(yellow, new Rectangle(0, 0, 800, 480), Color.White * .25f);
            Draw_Item_Buttons(my_equipment);
            DrawButtons();
            if (decision != "")
            {
                Draw_Layered_Text(decision + ": choose an item", new Vector2(636, 30), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
                Draw_Item_Stats(my_equipment);
            }
            else
            {
                Draw_Currency();
            }
        }

        /// <summary>
        /// The vault screen: the bags on the left, the vault's cells on the right.
        /// </summary>
        public void Draw_VaultInventory()
        {
            spriteBatch.Draw(yellow, new Rectangle(0, 0, 800, 480), Color.White * .25f);
            Draw_Item_Buttons(my_vault);
            DrawButtons();
            spriteBatch.DrawString(NormalFont, "A: Moves  B: Exits", new Vector2(100, 275), Color.White);
            Draw_Item_Stats(my_vault);
        }

        /// <summary>
        /// The join screen. Like "Loading..." and "Saving...", it shows "Joining..." or
        /// "Searching..." and moves the step from 0 to 1 so getJoinSelectInput does the work
        /// after the text was drawn once. Then it shows the found session under the cursor.
        /// </summary>
        public void Draw_JoinSelect()
        {
            spriteBatch.Draw(titlebackground, new Rectangle(0, 0, 800, 480), Color.White * .75f);
            if (joining_match < 2)
            {
                Draw_Layered_Text("Joining...", new Vector2(400, 200), BigMenuFont, Color.Red, Color.Orange, Color.Yellow, 1f);
                if (joining_match == 0)
                {
                    joining_match = 1;
                }
                return;
            }
            if (finding_matches < 2)
            {
                Draw_Layered_Text("Searching...", new Vector2(400, 200), BigMenuFont, Color.Red, Color.Orange, Color.Yellow, 1f);
                if (finding_matches == 0)
                {
                    finding_matches = 1;
                }
                return;
            }
            if (availableSessions != null && availableSessions.Count > 0 && selectedSessionIndex < availableSessions.Count)
            {
                NetworkSessionProperties found = availableSessions[selectedSessionIndex].SessionProperties;
                int level = found[0] ?? 0;
                int planet = drawPlanet(level);
                Draw_Layered_Text(planet_names[planet], new Vector2(400, 50), BigMenuFont, Color.White, Color.GreenYellow, Color.Silver, 1.0f);
                spriteBatch.Draw(planets, new Rectangle(300, 80, planet_rectangles[planet].Width, planet_rectangles[planet].Height), planet_rectangles[planet], Color.White);
                Draw_Layered_Text(getGameType(level) + "  -  Prestige " + found[1], new Vector2(400, 310), BigMenuFont, Color.White, Color.YellowGreen, Color.Gray, 1.0f);
                Draw_Layered_Text((selectedSessionIndex + 1) + " / " + availableSessions.Count, new Vector2(400, 280), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
                if (!(((found[0] <= highest_level) && (found[1] == prestige)) || (found[1] < prestige)))
                {
                    Draw_Layered_Text("L O C K E D", new Vector2(400, 350), BigMenuFont, Color.White, Color.Red, Color.Gray, 1.0f);
                }
            }
            DrawButtons();
        }
    }
}
