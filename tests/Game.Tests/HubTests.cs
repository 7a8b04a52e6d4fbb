/*
 * Drives the single-player hub through the test pad, seeding a save where a test needs one. It
 * covers runes in battle, the inventory, the salvage, upgrade and vault NPCs, the quest givers,
 * leaving a world, a save kept across a restart, and signing out. Name and Field read one field of
 * an element of a named array by reflection, so they work whatever the element type. Neighbouring
 * cells on a row are 44 px apart: 122 and 166 on the first row.
 */
using System;
using System.Linq;
using LootorDie2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Game.Tests
{
    public class HubTests
    {
        /// <summary>
        /// rank sets passive_amount, and which is always 1, so every item uses rectangle 1 of its
        /// type's sheet.
        /// </summary>
        static SaveThread.inventory_entry Item(string type, string name, string flavor = "", string passive = "", int rank = 0, int damage = 0) =>
            new SaveThread.inventory_entry { type = type, which = 1, name = name, flavor = flavor, passive = passive, passive_amount = rank, damage = damage };

        static string Name(Pad pad, string array, int slot) => (string)Field(pad, array, slot, "name");

        /// <summary>
        /// Works through Array.GetValue and FieldInfo, so no item type needs to be named.
        /// </summary>
        static object Field(Pad pad, string array, int slot, string field)
        {
            object item = pad.Get<Array>(array).GetValue(slot);
            return item.GetType().GetField(field).GetValue(item);
        }

        /// <summary>
        /// The rune in equipment slot 2 fires from X and the one in slot 4 from B. LB leaves X's
        /// cooldown at 9, so LB does not fire that rune. The cooldown counts down, reaching 9
        /// within the limit of 5000.
        /// </summary>
        [Fact]
        public void RunesFireFromXAndBWithTheirCooldowns()
        {
            using var pad = Pad.WithSave(s =>
            {
                s.Save_Data.my_equipment[2] = Item("rune", "Rune: Boost Jump");
                s.Save_Data.my_equipment[4] = Item("rune", "Rune: Self Heal");
            });
            pad.ToHub();
            pad.StartMission(1);
            pad.Press(Pad.X);
            Assert.Equal(10, pad.Get<int>("ring1cooldown"));
            pad.Until(() => pad.Get<int>("ring1cooldown") == 9, 5000);
            pad.Press(Pad.LB);
            Assert.Equal(9, pad.Get<int>("ring1cooldown"));
            pad.Press(Pad.B);
            Assert.Equal(40, pad.Get<int>("ring2cooldown"));
        }

        /// <summary>
        /// Y toggles the inventory. A on a cell picks up its item and A on another cell drops it
        /// there, so (122, 72) then (166, 72) moves bag 0 to bag 1. X on a cell opens a menu
        /// holding Delete Item.
        /// </summary>
        [Fact]
        public void InventoryMovesEquipsAndDeletes()
        {
            using var pad = Pad.WithSave(s => s.Save_Data.my_inventory[0] = Item("gun", "Spare Gun", damage: 1234));
            pad.ToHub();
            int damage = pad.Get<int>("damage");
            pad.Press(Pad.Y);
            Assert.True(pad.Get<bool>("inventory"));
            pad.PointAt(122, 72);
            pad.Press(Pad.A);
            pad.PointAt(166, 72);
            pad.Press(Pad.A);
            Assert.Equal(("", "Spare Gun"), (Name(pad, "my_inventory", 0), Name(pad, "my_inventory", 1)));

            pad.Press(Pad.A);
            pad.PointAt(636, 166);
            pad.Press(Pad.A);
            Assert.Equal("Spare Gun", Name(pad, "my_equipment", 1));
            // Equipping into the equipment cell at (636, 166) changes the damage total by the
            // difference: the item replaced there contributed 4000, and the Spare Gun contributes
            // 1234.
            Assert.Equal(damage - 4000 + 1234, pad.Get<int>("damage"));

            pad.PointAt(166, 72);
            pad.Press(Pad.X);
            pad.Choose("Delete Item");
            Assert.Equal("", Name(pad, "my_inventory", 1));
            pad.Press(Pad.Y);
            Assert.False(pad.Get<bool>("inventory"));
        }

        /// <summary>
        /// The salvage NPC is reached at x 1110. An item with both a modifier and a passive gives a
        /// varying 4 to 7 dust and exactly one gem. The Cancel Salvage button closes the screen.
        /// </summary>
        [Fact]
        public void SalvageTurnsAnItemIntoDustAndGems()
        {
            using var pad = Pad.WithSave(s => s.Save_Data.my_inventory[0] = Item("gun", "Scrap", "+Mods", "Crit Chance", 1));
            pad.ToHub();
            pad.ClimbToUpperFloor(1110);
            pad.Press(Pad.A);
            Assert.True(pad.Get<bool>("salvage"));
            pad.PointAt(122, 72);
            pad.Press(Pad.A);
            Assert.Equal("", Name(pad, "my_inventory", 0));
            Assert.InRange(pad.Get<int>("dust"), 4, 7);
            Assert.Equal(1, pad.Get<int>("gems"));
            pad.Choose("Cancel Salvage");
            Assert.False(pad.Get<bool>("salvage"));
        }

        [Fact]
        public void UpgradeBuysModifiersWithDustAndRanksWithGemsAndRefusesWhatCannotBePaid()
        {
            using var pad = Pad.WithSave(s =>
            {
                s.Save_Data.dust = 40;
                s.Save_Data.gems = 1;
                s.Save_Data.my_equipment[0] = Item("head", "Old Helm", passive: "Crit Chance", rank: 1);
            });
            pad.ToHub();
            pad.ClimbToUpperFloor(1400);
            pad.Press(Pad.A);
            Assert.True(pad.Get<bool>("upgrade"));

            // +Mods costs 30 dust, leaving 40 − 30 = 10, and writes the item's flavor. Boost Rank
            // then costs the one gem and raises passive_amount from 1 to 2.
            pad.Choose("+Mods -30 Dust");
            pad.PointAt(636, 86);
            pad.Press(Pad.A);
            Assert.Equal(10, pad.Get<int>("dust"));
            Assert.Equal("+Mods", Field(pad, "my_equipment", 0, "flavor"));

            pad.Choose("Boost Rank -1 Gem");
            pad.PointAt(636, 86);
            pad.Press(Pad.A);
            Assert.Equal(0, pad.Get<int>("gems"));
            Assert.Equal(2, Field(pad, "my_equipment", 0, "passive_amount"));

            // With 10 dust and 0 gems, neither upgrade can be paid for, so neither choice sets
            // decision and no dust is taken.
            pad.Choose("+Mods -30 Dust");
            Assert.Equal("", pad.Get<string>("decision"));
            pad.Choose("Boost Rank -1 Gem");
            Assert.Equal("", pad.Get<string>("decision"));
            Assert.Equal(10, pad.Get<int>("dust"));
        }

        /// <summary>
        /// The vault ledge lies lower than the upper floor, so after x 1920 the wait for y above
        /// 570 means the body has dropped onto it. Bag cells start at (122, 72) and vault cells at
        /// (497, 72); A moves an item across in either direction, and B exits.
        /// </summary>
        [Fact]
        public void VaultTakesAnItemFromTheBagsAndGivesItBack()
        {
            using var pad = Pad.WithSave(s => s.Save_Data.my_inventory[0] = Item("gun", "Keepsake"));
            pad.ToHub();
            pad.ClimbToUpperFloor(1920);
            pad.Until(() => pad.Get<Vector2>("bodypos").Y > 570);
            pad.Press(Pad.A);
            Assert.True(pad.Get<bool>("vault"));
            pad.PointAt(122, 72);
            pad.Press(Pad.A);
            Assert.Equal(("", "Keepsake"), (Name(pad, "my_inventory", 0), Name(pad, "my_vault", 0)));
            pad.PointAt(497, 72);
            pad.Press(Pad.A);
            Assert.Equal(("Keepsake", ""), (Name(pad, "my_inventory", 0), Name(pad, "my_vault", 0)));
            pad.Press(Pad.B);
            Assert.False(pad.Get<bool>("vault"));
        }

        /// <summary>
        /// A quest date of yesterday makes the hub replace the seeded 1s with new quests in the
        /// ranges checked.
        /// </summary>
        [Fact]
        public void QuestGiversHandOutQuestsPayAFinishedOneWithAChestAndTheGroundLeadsBackToTheMissions()
        {
            using var pad = Pad.WithSave(s =>
            {
                s.Save_Data.questdate = DateTime.Now.AddDays(-1);
                s.Save_Data.quest = new[] { 1, 1, 1 };
            });
            pad.ToHub();
            int[] quests = pad.Get<int[]>("quest");
            Assert.InRange(quests[0], 3, 7);
            Assert.InRange(quests[1], 8, 17);
            Assert.Equal(2, quests[2]);

            // quest is the game's own array, so the 0 written here is seen by the game. The givers
            // at x 2450 pay it out, after which the slot reads 1 and the bags hold one more item.
            quests[1] = 0;
            int items = pad.Items("my_inventory");
            pad.ClimbToUpperFloor(2450);
            pad.Until(() => pad.Get<int[]>("quest")[1] == 1);
            pad.Until(() => pad.Items("my_inventory") == items + 1);

            // From the far right, off the ledge, back along the ground and over the low step to the missions.
            pad.WalkTo(2750);
            pad.WalkTo(550);
            pad.JumpTo(350);
            pad.Press(Pad.A);
            Assert.True(pad.Get<bool>("missionselect"));
        }

        /// <summary>
        /// Start opens the pause menu, and Remain closes it without leaving. Exit World in a
        /// mission returns to the hub at level 0 and saves; is_saving reaches 2 when the save is
        /// done. Exit World from the hub saves again and returns to the main menu. The save file
        /// lies under DataHome in a folder and a file both named LootOrDie2.
        /// </summary>
        [Fact]
        public void LeavingAWorldReturnsToTheHubThenSavesToTheMainMenuAndRemainCloses()
        {
            using var pad = new Pad();
            pad.ToHub();
            pad.StartMission(1);
            pad.Press(Pad.Start);
            pad.Choose("Remain");
            Assert.False(pad.Get<bool>("back_to_main_menu"));
            pad.Press(Pad.Start);
            pad.Choose("Exit World");
            pad.Until(() => pad.Get<int>("current_level") == 0 && pad.Get<int>("is_saving") == 2);
            pad.Frames(120);
            pad.Press(Pad.Start);
            pad.Choose("Exit World");
            pad.Until(() => pad.Get<bool>("inmenu") && pad.Get<int>("is_saving") == 2);
            Assert.Equal("Enter Space Station", pad.Buttons()[0]);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(pad.DataHome, "LootOrDie2", "LootOrDie2")));
        }

        /// <summary>
        /// Walking to x 1750 reaches level 1's door at x 1700, and A there raises highest_level to
        /// 2. A second pad built on the same data home loads that save by the main menu.
        /// </summary>
        [Fact]
        public void ProgressIsThereAfterARestart()
        {
            string home;
            using (var pad = new Pad())
            {
                home = pad.DataHome;
                pad.ToHub();
                pad.StartMission(1);
                pad.WalkTo(1750);
                pad.Press(Pad.A);
                Assert.Equal(2, pad.Get<int>("highest_level"));
                pad.Press(Pad.Start);
                pad.Choose("Exit World");
                pad.Until(() => pad.Get<int>("current_level") == 0 && pad.Get<int>("is_saving") == 2);
            }
            using (var again = new Pad(home))
            {
                again.ToMainMenu();
                Assert.Equal(2, again.Get<int>("highest_level"));
            }
        }

        /// <summary>
        /// finally signs back in whatever the asserts do, because the sign-in state carries over to
        /// the later tests.
        /// </summary>
        [Fact]
        public void SigningOutThePlayingProfileReturnsToTheTitle()
        {
            using var pad = new Pad();
            pad.ToHub();
            try
            {
                SignedInGamer.SimulateSignOut();
                pad.Frames(5);
                Assert.False(pad.Get<bool>("thePlayer"));
                Assert.Null(pad.Get<object>("myGamer"));
            }
            finally
            {
                SignedInGamer.SimulateSignIn();
            }
        }
    }
}
