/*
 * Draws the inventory screen, fills in the mission choices for the chosen planet, and tests
 * whether a proposed position runs into a solid map tile. Draw_Inventory only reads shared state:
 * amdragging, mouseitem, my_inventory, my_equipment, buttons and the player's stats. It issues
 * SpriteBatch draws only, so it must be called between spriteBatch.Begin and End. CreateMissions
 * writes the level, position and text of each missionoptions entry according to planetpick.
 * forward_check looks at the tiles around a candidate point and answers whether the player's box
 * there would overlap any of them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace LootorDie2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        public void Draw_Inventory()
        {
            // The whole 800x480 screen is dimmed with yellow at 25% opacity first, so everything
            // drawn after it sits on top.
            this.spriteBatch.Draw(this.yellow, new Rectangle(0, 0, 800, 480), Color.White * .25f);
            int i, j;

            // The grid has 8 columns and 5 rows of 44-pixel cells starting at (100,50), and the
            // slot index is i + j*8. For example, column 3, row 2 is slot 19, drawn at (232,138).
            for (i = 0; i < 8; i++)
                for (j = 0; j < 5; j++)
                {
                    this.spriteBatch.Draw(this.backing, new Rectangle(100 + i * 44, 50 + j * 44, 44, 44), Color.White);

                    // The slot being dragged is drawn as the blue texture tinted black, so it
                    // shows as an empty dark square instead of its item.
                    if (amdragging == (i + (j * 8)))
                        this.spriteBatch.Draw(this.blue, new Rectangle(100 + i * 44, 50 + j * 44, 44, 44), Color.Black);
                    else
                        Draw_Item_Cell(my_inventory[i + (j * 8)], new Rectangle(100 + i * 44, 50 + j * 44, 44, 44));
                }

            // A slot is shown when nothing is dragged or when the dragged item's type matches, so
            // while dragging only matching drop targets stay visible. Because || short-circuits,
            // my_inventory is never indexed with a negative amdragging.
            if (amdragging <= -1 || my_inventory[amdragging].type == "head")
            {
                this.spriteBatch.Draw(this.backing, new Rectangle(600, 50, 75, 75), Color.White);
                // The source is a 60x60 square centred on the equipped head's sprite rectangle,
                // stretched into the 75x75 slot.
                this.spriteBatch.Draw(this.heads, new Rectangle(600, 50, 75, 75), new Rectangle(heads_rectangles[my_equipment[0].which].Center.X - 30, heads_rectangles[my_equipment[0].which].Center.Y - 30, 60, 60), Color.White);

                // The overlays are checked in order. Any item with a flavor gets an overlay:
                // yellow if it also has a passive, blue otherwise. passive_amount decides the red
                // tint only when flavor is empty.
                if (my_equipment[0].passive != "" && my_equipment[0].flavor != "") // both
                    this.spriteBatch.Draw(this.yellow, new Rectangle(600, 50, 75, 75), Color.White * 0.5f);
                else if (my_equipment[0].flavor != "") // enchanted
                    this.spriteBatch.Draw(this.blue, new Rectangle(600, 50, 75, 75), Color.White * 0.5f);
                else if (my_equipment[0].passive_amount > 0) // cursed
                    this.spriteBatch.Draw(this.blue, new Rectangle(600, 50, 75, 75), Color.Red * 0.5f);
            }

            if (amdragging <= -1 || my_inventory[amdragging].type == "gun")
            {
                this.spriteBatch.Draw(this.backing, new Rectangle(600, 130, 75, 75), Color.White);
                // The gun crop is 90x40, wider than tall, so it is squashed to fit the square
                // slot.
                this.spriteBatch.Draw(this.guns, new Rectangle(600, 130, 75, 75), new Rectangle(guns_rectangles[my_equipment[1].which].Center.X - 45, guns_rectangles[my_equipment[1].which].Center.Y - 20, 90, 40), Color.White);

                if (my_equipment[1].passive != "" && my_equipment[1].flavor != "") // both
                    this.spriteBatch.Draw(this.yellow, new Rectangle(600, 130, 75, 75), Color.White * 0.5f);
                else if (my_equipment[1].flavor != "") // enchanted
                    this.spriteBatch.Draw(this.blue, new Rectangle(600, 130, 75, 75), Color.White * 0.5f);
                else if (my_equipment[1].passive_amount > 0) // cursed
                    this.spriteBatch.Draw(this.blue, new Rectangle(600, 130, 75, 75), Color.Red * 0.5f);
            }

            // Equipment entries 2 and 4 are both rune slots, so dragging a rune reveals both of
            // them.
            if (amdragging <= -1 || my_inventory[amdragging].type == "rune")
            {
                this.spriteBatch.Draw(this.backing, new Rectangle(520, 210, 75, 75), Color.White);
                // Runes use their whole atlas rectangle rather than a centred crop like heads,
                // guns and bodies.
                this.spriteBatch.Draw(this.runes, new Rectangle(520, 210, 75, 75), this.runes_rectangles[my_equipment[2].which], Color.White);

                if (my_equipment[2].passive != "" && my_equipment[2].flavor != "") // both
                    this.spriteBatch.Draw(this.yellow, new Rectangle(520, 210, 75, 75), Color.White * 0.5f);
                else if (my_equipment[2].flavor != "") // enchanted
                    this.spriteBatch.Draw(this.blue, new Rectangle(520, 210, 75, 75), Color.White * 0.5f);
                else if (my_equipment[2].passive_amount > 0) // cursed
                    this.spriteBatch.Draw(this.blue, new Rectangle(520, 210, 75, 75), Color.Red * 0.5f);
            }

            if (amdragging <= -1 || my_inventory[amdragging].type == "body")
            {
                this.spriteBatch.Draw(this.backing, new Rectangle(600, 210, 75, 75), Color.White);
                // The body crop is a small 30x30 square centred on the sprite, enlarged into the
                // 75x75 slot.
                this.spriteBatch.Draw(this.bodies, new Rectangle(600, 210, 75, 75), new Rectangle(bodies_rectangles[my_equipment[3].which].Center.X - 15, bodies_rectangles[my_equipment[3].which].Center.Y - 15, 30, 30), Color.White);

                if (my_equipment[3].passive != "" && my_equipment[3].flavor != "") // both
                    this.spriteBatch.Draw(this.yellow, new Rectangle(600, 210, 75, 75), Color.White * 0.5f);
                else if (my_equipment[3].flavor != "") // enchanted
                    this.spriteBatch.Draw(this.blue, new Rectangle(600, 210, 75, 75), Color.White * 0.5f);
                else if (my_equipment[3].passive_amount > 0) // cursed
                    this.spriteBatch.Draw(this.blue, new Rectangle(600, 210, 75, 75), Color.Red * 0.5f);
            }

            // The second rune slot sits to the right of the body slot, and the first sits to its
            // left.
            if (amdragging <= -1 || my_inventory[amdragging].type == "rune")
            {
                this.spriteBatch.Draw(this.backing, new Rectangle(680, 210, 75, 75), Color.White);
                this.spriteBatch.Draw(this.runes, new Rectangle(680, 210, 75, 75), this.runes_rectangles[my_equipment[4].which], Color.White);

                if (my_equipment[4].passive != "" && my_equipment[4].flavor != "") // both
                    this.spriteBatch.Draw(this.yellow, new Rectangle(680, 210, 75, 75), Color.White * 0.5f);
                else if (my_equipment[4].flavor != "") // enchanted
                    this.spriteBatch.Draw(this.blue, new Rectangle(680, 210, 75, 75), Color.White * 0.5f);
                else if (my_equipment[4].passive_amount > 0) // cursed
                    this.spriteBatch.Draw(this.blue, new Rectangle(680, 210, 75, 75), Color.Red * 0.5f);
            }

            DrawButtons();

            this.spriteBatch.DrawString(NormalFont, "A: Moves/Equips  X: Deletes  Y: Exits", new Vector2(100, 275), Color.White);

            // The item stats panel is skipped entirely while the first button's text is "Delete
            // Item".
            if (buttons[0].text != "Delete Item")
            {
                this.spriteBatch.Draw(this.blue, new Rectangle(50, 300, 400, 140), Color.White * 0.85f);
                // Priority goes to the dragged item, then a hovered grid slot (0–39), then an
                // equipment slot offset by 40. For example, mouseitem 42 shows my_equipment[2],
                // the first rune slot. At -1 no stats are drawn.
                if (amdragging > -1)
                    drawstats(my_inventory[amdragging]);
                else if ((mouseitem > -1) && (mouseitem < 40))
                    drawstats(my_inventory[mouseitem]);
                else if (mouseitem >= 40)
                    drawstats(my_equipment[mouseitem - 40]);
            }

            // The player panel's left edge and its text x-positions, 10 pixels in, all come from
            // DROPOUT_MAX_ALLOWED.
            this.spriteBatch.Draw(this.blue, new Rectangle(DROPOUT_MAX_ALLOWED, 300, 250, 140), Color.White * 0.85f);
            this.spriteBatch.DrawString(NormalFont, "  Life: " + life + " / " + lifemax, new Vector2(DROPOUT_MAX_ALLOWED + 10, 340), Color.White);
            this.spriteBatch.DrawString(NormalFont, "Damage: " + damage, new Vector2(DROPOUT_MAX_ALLOWED + 10, 360), Color.White);
            this.spriteBatch.DrawString(NormalFont, " Armor: " + armor, new Vector2(DROPOUT_MAX_ALLOWED + 10, 380), Color.White);
            this.spriteBatch.DrawString(NormalFont, "Prestige: " + prestige, new Vector2(DROPOUT_MAX_ALLOWED + 10, 400), Color.Red);
            // The gem and dust icons are at fixed x positions, and their counts are drawn 35
            // pixels to the right of each icon.
            this.spriteBatch.Draw(this.gemimg, new Rectangle(510, 300, 30, 30), Color.White);
            this.spriteBatch.Draw(this.dustimg, new Rectangle(660, 310, 30, 30), Color.White);
            this.spriteBatch.DrawString(NormalFont, "x " + gems, new Vector2(545, 310), Color.Green);
            this.spriteBatch.DrawString(NormalFont, "x " + dust, new Vector2(695, 310), Color.Green);
        }

        public void CreateMissions()
        {
            // Buttons are cleared before the mission slots are filled. A planetpick outside 0–5
            // matches no case and leaves missionoptions unchanged.
            ClearButtons();
            switch (planetpick)
            {
                // Each planet's first mission level steps by 6 (1, 7, 13, 19, 25, 31), and its
                // other two sit 4–6 levels above it.
                case 0:
                    {
                        /*TEMPLE*/
                        missionoptions[0].level = 1;
                        missionoptions[0].pos = new Vector2(450, 225);
                        missionoptions[0].text = "Abandoned Temple";
                        missionoptions[1].level = 5;
                        missionoptions[1].pos = new Vector2(400, 320);
                        missionoptions[1].text = "Patrol";
                        missionoptions[2].level = 6;
                        missionoptions[2].pos = new Vector2(350, 155);
                        missionoptions[2].text = "Defend";
                    }
                    break;
                case 1:
                    {
                        missionoptions[0].level = 7;
                        missionoptions[0].pos = new Vector2(480, 320);
                        missionoptions[0].text = "Burning Steppes";
                        missionoptions[1].level = 11;
                        missionoptions[1].pos = new Vector2(350, 200);
                        missionoptions[1].text = "Patrol";
                        missionoptions[2].level = 12;
                        missionoptions[2].pos = new Vector2(330, 300);
                        missionoptions[2].text = "Defend";
                    }
                    break;
                case 2:
                    {
                        missionoptions[0].level = 13;
                        missionoptions[0].pos = new Vector2(400, 200);
                        missionoptions[0].text = "Bug City";
                        missionoptions[1].level = 17;
                        missionoptions[1].pos = new Vector2(450, 250);
                        missionoptions[1].text = "Defend";
                        missionoptions[2].level = 18;
                        missionoptions[2].pos = new Vector2(350, 300);
                        missionoptions[2].text = "Patrol";
                    }
                    break;
                case 3:
                    {
                        missionoptions[0].level = 19;
                        missionoptions[0].pos = new Vector2(300, 280);
                        missionoptions[0].text = "Forest of Doom";
                        missionoptions[1].level = 23;
                        missionoptions[1].pos = new Vector2(350, 350);
                        missionoptions[1].text = "Defend";
                        missionoptions[2].level = 24;
                        missionoptions[2].pos = new Vector2(450, 350);
                        missionoptions[2].text = "Patrol";
                    }
                    break;
                case 4:
                    {
                        missionoptions[0].level = 25;
                        missionoptions[0].pos = new Vector2(450, 250);
                        missionoptions[0].text = "Xamarian Stronghold";
                        missionoptions[1].level = 30;
                        missionoptions[1].pos = new Vector2(350, 350);
                        missionoptions[1].text = "Defend";
                        // For this planet, slot 2 carries a lower level than slot 1.
                        missionoptions[2].level = 29;
                        missionoptions[2].pos = new Vector2(250, 200);
                        missionoptions[2].text = "Patrol";
                    }
                    break;
                case 5:
                    {
                        // This case writes only slot 0, so slots 1 and 2 keep whatever values they
                        // held before the call.
                        missionoptions[0].level = 31;
                        missionoptions[0].pos = new Vector2(440, 310);
                        missionoptions[0].text = "Enter Portal";
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns false when the player's box centred at future overlaps any solid tile within two
        /// tiles of it, and true otherwise.
        /// </summary>
        public bool forward_check(Vector2 future)
        {
            // These are the half-width and height units of the player's collision box in pixels,
            // and the code uses them asymmetrically below.
            int width_of_person = 15;
            int height_of_person = 22;
            Vector2 Current_Location = new Vector2(0, 0);
            // The pixel position is converted to a 100-pixel tile index by removing the remainder
            // and dividing. For example, X 250 becomes (250-50)/100 = 2.
            Current_Location.X = (int)(future.X - (future.X % 100)) / 100;
            Current_Location.Y = (int)(future.Y - (future.Y % 100)) / 100;

            // This scans a 5x5 block of tiles, from two below the centre index to two above it, in
            // each direction.
            for (int j = (int)(Current_Location.X - 2); j < Current_Location.X + 3; j++)
                for (int i = (int)(Current_Location.Y - 2); i < Current_Location.Y + 3; i++)
                {
                    // Tiles outside the map bounds are skipped. map is indexed [x, y], so j is the
                    // column and i is the row.
                    if (j > -1 && j < max_x && i > -1 && i < max_y)
                    {
                        // Any map value above zero counts as solid.
                        if (map[j, i] > 0)
                        {
                            // The box spans X from -15 to +15 and Y from -44 to +22 around the
                            // point, and all comparisons are inclusive so touching an edge blocks.
                            // For example, future (185,250) against tile j=2 (200–300): 185+15 =
                            // 200 >= 200, so it overlaps in X.
                            if ((future.X + width_of_person >= (j * 100) && future.X - width_of_person <= (j * 100) + 100 && future.Y + height_of_person >= (i * 100) && future.Y - (height_of_person * 2) <= (i * 100) + 100))
                            {
                                return false; //can't move forward
                            }
                        }
                    }
                }
            // Also reached when every scanned tile lies outside the map or is non-solid.
            return true; //else can move forward
        }
    }
}
