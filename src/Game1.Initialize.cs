#region File Description
//-----------------------------------------------------------------------------
// Game1.cs
//-----------------------------------------------------------------------------
#endregion
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;


namespace LootorDie2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {


        /// <summary>
        /// Runs once at startup as the XNA Initialize override and fills the fixed-size pools and
        /// lookup tables the rest of Game1 reads, finishing with base.Initialize. It first records
        /// the quest time and gives each pooled slot for pickups, popups, enemies, debris, blood
        /// and bullets a fresh object, so no slot is null and the enemy, debris, blood and bullet
        /// slots start inactive. Name tables, empty inventory and vault slots and a five-item
        /// loadout come next, and only then do get_totals and cameraSetup run, with that equipment
        /// already in place. The remainder writes tables of pixel rectangles (x, y, width, height)
        /// keyed by index, loads two fonts and calls base.Initialize last.
        /// </summary>
        protected override void Initialize()
        {
            // preset the player's first quest
            questdate = DateTime.Now;
            // Every quest slot starts at 1, not 0. The loop bound is the LINQ Count() of the
            // array, so it follows whatever length the field is declared with and does nothing for
            // a zero-length array. The mpmessages loop below works the same way, and because it
            // clears mpmessage_life inside the loop body, that field is reset here only when
            // mpmessages has at least one slot.
            for (int i = 0; i < quest.Count(); i++) { quest[i] = 1; }

            // preset the messages
            for (int i = 0; i < mpmessages.Count(); i++) { mpmessages[i] = ""; mpmessage_life = 0; }

            // preset the pickups
            for (int i = 0; i < pickups.Count(); i++)
            {
                // A new Pickup is created for each slot first, so the two calls that follow never
                // run on a null element. The popups loop after this one likewise builds a fresh
                // Popup per slot and then forces its lifespan to 0, whatever value the constructor
                // gave it.
                pickups[i] = new Pickup();
                // New_Pickup is given the origin and an empty string, and Reset then runs on the
                // same object, so Reset is the last call each pickup slot receives during startup.
                pickups[i].New_Pickup(new Vector2(0, 0), "");
                pickups[i].Reset();
            }

            // preset the popups
            for (int i = 0; i < popups.Count(); i++) { popups[i] = new Popup(new Vector2(0, 0), 0, "", Color.White); popups[i].lifespan = 0; }

            // preset the enemies
            for (int i = 0; i < enemy.Count(); i++)
            {
                // Each pooled enemy is built at the origin with an empty string and switched off
                // before it is stored, so no enemy slot is active when Initialize returns.
                Enemy ec = new Enemy(new Vector2(0,0), "");
                ec.active = false;
                enemy[i] = ec;
            }

            // preset the debris
            for (int i = 0; i < debris.Count(); i++)
            {
                // Debris follows the enemy pattern but clears active after the object is placed in
                // the array; the result is the same, with an inactive object in every slot.
                Debris dc = new Debris(0, new Vector2(0,0));
                debris[i] = dc;
                debris[i].active = false;
            }

            // preset the bloods
            for (int i = 0; i < blood.Count(); i++)
            {
                // The blood pool mirrors the debris pool: type 0 at the origin, then deactivated.
                Blood bc = new Blood(0, new Vector2(0, 0));
                blood[i] = bc;
                blood[i].active = false;
            }

            // preset the bullets
            for (int i = 0; i < bullet.Count(); i++)
            {
                // Bullets are built with all-zero numeric arguments, a zero vector, no sprite flip
                // and an empty string, then deactivated, so every bullet slot holds an inactive
                // object.
                bullet[i] = new Bullet(0, Vector2.Zero, 0, 0, SpriteEffects.None, 0, "");
                bullet[i].active = false;
            }

            // store planet names for display
            planet_names[0] = "Khali"; planet_names[1] = "Rafi"; planet_names[2] = "Perfectus"; planet_names[3] = "Eden"; planet_names[4] = "Xamaria"; planet_names[5] = "Guardian Portal";

            // loot table initializations
            planet_rectangles[0] =  new Rectangle(0,  0,  199,  199);
            // The six planet regions are 199 by 199 on a 200 pixel step, leaving a one pixel gap
            // between cells. Indices run through the first two columns in row order and then down
            // the third column: 0 is (0,0), 1 is (200,0), 2 is (0,200), 3 is (200,200), 4 is
            // (400,0) and 5 is (400,200). The six names written just above use the same indices, 0
            // to 5.
            planet_rectangles[1] =  new Rectangle(200,  0,  199,  199);
            planet_rectangles[2] =  new Rectangle(0,  200,  199,  199);
            planet_rectangles[3] =  new Rectangle(200,  200,  199,  199);
            planet_rectangles[4] =  new Rectangle(400,  0,  199, 199);
            planet_rectangles[5] =  new Rectangle(400,  200,  199,  199);

            // initialize the skill repository
            passive_dictionary[0] = "Crit Chance";
            // The passive table gets seven names at indices 0 to 6 and the flavor table below gets
            // five at 0 to 4. No other index is written here, so any other slot keeps the array's
            // default value.
            passive_dictionary[1] = "Life Steal";
            passive_dictionary[2] = "Energy Boost";
            passive_dictionary[3] = "Lucky Heal";
            passive_dictionary[4] = "Heart Bonus";
            passive_dictionary[5] = "Cooldown Reduction";
            passive_dictionary[6] = "Restoration";

            // The leading plus sign is stored as part of each flavor string, so any code that
            // matches these entries by text must include it.
            flavor_dictionary[0] = "+Cosmic Dust";
            flavor_dictionary[1] = "+Legendaries";
            flavor_dictionary[2] = "+Mods";
            flavor_dictionary[3] = "+Space Gems";
            flavor_dictionary[4] = "+Hearts";
            
            // start off everyone's inventory empty
            for (int i = 0; i < my_inventory.Count(); i++)
            {
                // Clearing is done field by field on the existing elements rather than by
                // replacing them. The array, and every element in it if the element type is a
                // reference type, must already be allocated when this runs. Other fields of each
                // element are left as they were.
                my_inventory[i].name = "";
                my_inventory[i].passive = "";
                my_inventory[i].flavor = "";
                my_inventory[i].passive_amount =0;
            }

            // start off everyone's vault empty
            for (int i = 0; i < my_vault.Count(); i++)
            {
                // The vault is cleared using the same four fields as the inventory, so both arrays
                // start in the same empty shape. A field added to one loop and not the other would
                // leave the two starting from different states.
                my_vault[i].name = "";
                my_vault[i].passive = "";
                my_vault[i].flavor = "";
                my_vault[i].passive_amount = 0;
            }
            // give the player the need a gun starter kit
            my_equipment[0] = read_item_dictionary(0);
            my_equipment[1] = read_item_dictionary(1);
            my_equipment[3] = read_item_dictionary(2);
            my_equipment[2] = read_item_dictionary(3);

            // give him a legendary item as well
            my_equipment[4] = read_item_dictionary(R.Next(4, 19));
            
            // get the initial skill points
            get_totals();
            
            // camera setup
            cameraSetup();

            // initialize the blood rectangles
            bloods_rectangles[0] = new Rectangle(0, 0, 12, 9);
            // Odd slots 1, 3, 5 and 7 start at x = 15, the even slots at x = 0.
            bloods_rectangles[1] = new Rectangle(15, 0, 19, 19);
            // Slots 0 to 7 form two columns of four rows at y 0, 22, 45 and 67. The even slots are
            // small pieces 12 pixels wide, and the odd slots are 19 by 19 squares. Slot 8 is a
            // single 5 by 5 piece at y 89. Slots 9 and 10 repeat the sizes of slots 0 and 1,
            // shifted right by 38 pixels to x 38 and 53.
            bloods_rectangles[2] = new Rectangle(0, 22, 12, 8);
            bloods_rectangles[3] = new Rectangle(15, 22, 19, 19);
            bloods_rectangles[4] = new Rectangle(0, 45, 12, 8);
            bloods_rectangles[5] = new Rectangle(15, 45, 19, 19);
            bloods_rectangles[6] = new Rectangle(0, 67, 12, 11);
            bloods_rectangles[7] = new Rectangle(15, 67, 19, 19);
            bloods_rectangles[8] = new Rectangle(0, 89, 5, 5);
            bloods_rectangles[9] = new Rectangle(38, 0, 12, 9);
            bloods_rectangles[10] = new Rectangle(53, 0, 19, 19);

            // initialize the debris_rectangles
            debris_rectangles[0] = new Rectangle(173, 0, 5, 6);//glove
            // Every index from 0 to 77 is written with no gaps, so any lookup in that range gets a
            // non-empty region. Entries are not ordered by position; for example, index 50 sits at
            // (884,130) between entries that start at y 0.
            debris_rectangles[1] = new Rectangle(184, 0, 7, 5);//hand
            debris_rectangles[2] = new Rectangle(8, 3, 32, 19);//earth1
            debris_rectangles[3] = new Rectangle(47, 3, 28, 28);//earth2
            debris_rectangles[4] = new Rectangle(86, 7, 22, 23);//moon
            debris_rectangles[5] = new Rectangle(117, 6, 9, 33);//rings
            debris_rectangles[6] = new Rectangle(135, 7, 15, 30);//probe
            debris_rectangles[7] = new Rectangle(202, 0, 21, 29);//alien1
            debris_rectangles[8] = new Rectangle(230, 0, 15, 21);//alien2
            // The coloured blood pieces are all 8 by 7 and form a small grid. Green, purple,
            // orange, blue and red pairs start at x 254 and 267 on rows y 0, 11, 22, 33 and 44, an
            // 11 pixel step. The red row then continues at x 279 and 291, and a second green run
            // at 303, 315, 327 and 339 uses a 12 pixel step.
            debris_rectangles[9] = new Rectangle(254, 0, 8, 7);//greenblood
            debris_rectangles[10] = new Rectangle(267, 0, 8, 7);//greenblood
            debris_rectangles[11] = new Rectangle(283, 0, 9, 31);//watermelon
            debris_rectangles[12] = new Rectangle(254, 11, 8, 7);//purpleblood
            debris_rectangles[13] = new Rectangle(267, 11, 8, 7);//purpleblood
            debris_rectangles[14] = new Rectangle(300, 0, 36, 28);//catpart
            debris_rectangles[15] = new Rectangle(344, 0, 6, 26);//walkingstick
            debris_rectangles[16] = new Rectangle(359, 0, 53, 47);//blueghost
            debris_rectangles[17] = new Rectangle(428, 0, 38, 50);//snake
            debris_rectangles[18] = new Rectangle(477, 0, 40, 28);//spider
            debris_rectangles[19] = new Rectangle(254, 22, 8, 7);//orangeblood
            debris_rectangles[20] = new Rectangle(267, 22, 8, 7);//orangeblood
            debris_rectangles[21] = new Rectangle(254, 33, 8, 7);//blueblood
            debris_rectangles[22] = new Rectangle(267, 33, 8, 7);//blueblood
            debris_rectangles[23] = new Rectangle(41, 64, 31, 31);//smallprobe
            debris_rectangles[24] = new Rectangle(0, 66, 32, 29);//redghost
            debris_rectangles[25] = new Rectangle(608, 0, 25, 26);//sky1
            debris_rectangles[26] = new Rectangle(640, 0, 42, 48);//sky2
            debris_rectangles[27] = new Rectangle(540, 0, 31, 18);//sky5
            debris_rectangles[28] = new Rectangle(574, 0, 21, 14);//sky6
            debris_rectangles[29] = new Rectangle(774, 0, 38, 27);//sky7
            debris_rectangles[30] = new Rectangle(831, 0, 118, 35);//sky8
            debris_rectangles[31] = new Rectangle(975, 0, 114, 48);//sky9
            debris_rectangles[32] = new Rectangle(697, 0, 56, 34);//sky10
            debris_rectangles[33] = new Rectangle(90, 59, 52, 73);//sky11
            debris_rectangles[34] = new Rectangle(158, 60, 67, 73);//sky12
            debris_rectangles[35] = new Rectangle(245, 58, 18, 28);//sky13
            debris_rectangles[36] = new Rectangle(285, 62, 43, 56);//sky14
            debris_rectangles[37] = new Rectangle(355, 65, 33, 39);//sky3
            debris_rectangles[38] = new Rectangle(415, 64, 49, 44);//sky4
            debris_rectangles[39] = new Rectangle(484, 63, 33, 38);//sky15
            debris_rectangles[40] = new Rectangle(537, 64, 57, 32);//sky16
            debris_rectangles[41] = new Rectangle(610, 67, 45, 31);//sky17
            debris_rectangles[42] = new Rectangle(684, 65, 35, 53);//sky18
            debris_rectangles[43] = new Rectangle(741, 64, 21, 36);//sky19
            debris_rectangles[44] = new Rectangle(795, 64, 23, 30);//sky20
            debris_rectangles[45] = new Rectangle(834, 74, 14, 19);//sky21
            debris_rectangles[46] = new Rectangle(254, 44, 8, 7);//redblood
            debris_rectangles[47] = new Rectangle(267, 44, 8, 7);//redblood
            debris_rectangles[48] = new Rectangle(279, 44, 8, 7);//redblood
            debris_rectangles[49] = new Rectangle(291, 44, 8, 7);//redblood
            // Index 50 is the largest region in this table, at 193 by 193.
            debris_rectangles[50] = new Rectangle(884, 130, 193, 193);//sky22 the sun
            debris_rectangles[51] = new Rectangle(1102, 0, 42, 48);//niceship1
            debris_rectangles[52] = new Rectangle(1155, 0, 35, 39);//niceship2
            debris_rectangles[53] = new Rectangle(1204, 0, 36, 11);//niceship3
            debris_rectangles[54] = new Rectangle(1251, 0, 26, 20);//niceship4
            debris_rectangles[55] = new Rectangle(1284, 0, 11, 9);//niceship5
            debris_rectangles[56] = new Rectangle(1303, 0, 17, 14);//niceship6
            debris_rectangles[57] = new Rectangle(303, 44, 8, 7);//greenblood
            debris_rectangles[58] = new Rectangle(315, 44, 8, 7);//greenblood
            debris_rectangles[59] = new Rectangle(327, 44, 8, 7);//greenblood
            debris_rectangles[60] = new Rectangle(339, 44, 8, 7);//greenblood
            debris_rectangles[61] = new Rectangle(1193, 141, 33, 143);//bigprobe
            // Indices 62 to 77 are sixteen hull fragments of differing sizes, all starting between
            // y 133 and y 155.
            debris_rectangles[62] = new Rectangle(0, 138, 42, 38);//debrishull1
            debris_rectangles[63] = new Rectangle(72, 143, 37, 54);//debrishull2
            debris_rectangles[64] = new Rectangle(115, 143, 40, 36);//debrishull3
            debris_rectangles[65] = new Rectangle(164, 143, 32, 51);//debrishull4
            debris_rectangles[66] = new Rectangle(207, 143, 26, 21);//debrishull5
            debris_rectangles[67] = new Rectangle(253, 143, 36, 18);//debrishull6
            debris_rectangles[68] = new Rectangle(316, 155, 56, 44);//debrishull7
            debris_rectangles[69] = new Rectangle(399, 133, 48, 69);//debrishull8
            debris_rectangles[70] = new Rectangle(486, 145, 36, 22);//debrishull9
            debris_rectangles[71] = new Rectangle(537, 145, 25, 16);//debrishull10
            debris_rectangles[72] = new Rectangle(573, 145, 21, 31);//debrishull11
            debris_rectangles[73] = new Rectangle(605, 145, 11, 14);//debrishull12
            debris_rectangles[74] = new Rectangle(636, 147, 56, 33);//debrishull13
            debris_rectangles[75] = new Rectangle(697, 150, 25, 9);//debrishull14
            debris_rectangles[76] = new Rectangle(729, 150, 23, 9);//debrishull15
            debris_rectangles[77] = new Rectangle(762, 151, 29, 13);//debrishull16


            // initialize the enemies_rectangles with walking poses
            enemies_rectangles[0] = new Rectangle(0, 0, 43, 56);
            // Walking frames 0 to 9 are two rows of five 43 by 56 cells at y 0 and y 66. Both rows
            // use the same x positions, 0, 50, 102, 151 and 206, so index i and i + 5 share a
            // column. The steps between columns are uneven (50, 52, 49 and 55 pixels), so a
            // position cannot be computed from the index.
            enemies_rectangles[1] = new Rectangle(50, 0, 43, 56);
            enemies_rectangles[2] = new Rectangle(102, 0, 43, 56);
            enemies_rectangles[3] = new Rectangle(151, 0, 43, 56);
            enemies_rectangles[4] = new Rectangle(206, 0, 43, 56);
            enemies_rectangles[5] = new Rectangle(0, 66, 43, 56);
            enemies_rectangles[6] = new Rectangle(50, 66, 43, 56);
            enemies_rectangles[7] = new Rectangle(102, 66, 43, 56);
            enemies_rectangles[8] = new Rectangle(151, 66, 43, 56);
            enemies_rectangles[9] = new Rectangle(206, 66, 43, 56);
            enemies_rectangles[10] = new Rectangle(267, 0, 37, 56);
            enemies_rectangles[11] = new Rectangle(309, 0, 37, 56);
            // Sizes grow from here. Indices 12 to 16 are 117 pixels tall, 17 to 19 are 99 by 99,
            // and 20 to 23 are 99 by 126. Indices 28 to 30 are the widest walking regions, at 277
            // to 279 pixels.
            enemies_rectangles[12] = new Rectangle(358, 0, 35, 117);
            enemies_rectangles[13] = new Rectangle(400, 0, 43, 117);
            enemies_rectangles[14] = new Rectangle(456, 0, 43, 117);
            enemies_rectangles[15] = new Rectangle(511, 0, 43, 117);
            enemies_rectangles[16] = new Rectangle(562, 0, 43, 117);
            enemies_rectangles[17] = new Rectangle(634, 0, 99, 99);
            enemies_rectangles[18] = new Rectangle(748, 0, 99, 99);
            enemies_rectangles[19] = new Rectangle(0, 136, 99, 99);
            enemies_rectangles[20] = new Rectangle(193, 135, 99, 126);
            enemies_rectangles[21] = new Rectangle(304, 135, 99, 126);
            enemies_rectangles[22] = new Rectangle(415, 135, 99, 126);
            enemies_rectangles[23] = new Rectangle(522, 135, 99, 126);
            enemies_rectangles[24] = new Rectangle(0, 268, 108, 99);
            enemies_rectangles[25] = new Rectangle(0, 379, 76, 122);
            enemies_rectangles[26] = new Rectangle(166, 313, 141, 70);
            enemies_rectangles[27] = new Rectangle(316, 313, 141, 70);
            enemies_rectangles[28] = new Rectangle(0, 608, 277, 141);
            enemies_rectangles[29] = new Rectangle(0, 766, 279, 141);
            enemies_rectangles[30] = new Rectangle(320, 608, 278, 143);
            // attacking
            enemies_rectangles[31] = new Rectangle(164, 514, 53, 48);
            // The attacking block continues the same array from index 31 through 76 with no gap.
            // Walking and attacking regions are told apart only by index range: 0 to 30 versus 31
            // to 76.
            enemies_rectangles[32] = new Rectangle(222, 514, 53, 50);
            enemies_rectangles[33] = new Rectangle(281, 514, 62, 48);
            enemies_rectangles[34] = new Rectangle(350, 514, 62, 49);
            enemies_rectangles[35] = new Rectangle(162, 410, 89, 77);
            enemies_rectangles[36] = new Rectangle(261, 410, 107, 52);
            enemies_rectangles[37] = new Rectangle(377, 410, 126, 52);
            enemies_rectangles[38] = new Rectangle(517, 410, 126, 52);
            // Indices 39 to 42 are the widest regions in the table, 299 pixels each, stacked in
            // one column at x 886. Their heights are all 171 except index 40, which is 177.
            enemies_rectangles[39] = new Rectangle(886, 0, 299, 171);
            enemies_rectangles[40] = new Rectangle(886, 175, 299, 177);
            enemies_rectangles[41] = new Rectangle(886, 362, 299, 171);
            enemies_rectangles[42] = new Rectangle(886, 553, 299, 171);
            enemies_rectangles[43] = new Rectangle(654, 140, 98, 84);
            enemies_rectangles[44] = new Rectangle(759, 140, 98, 84);
            enemies_rectangles[45] = new Rectangle(651, 253, 69, 126);
            enemies_rectangles[46] = new Rectangle(746, 253, 69, 126);
            enemies_rectangles[47] = new Rectangle(337, 800, 43, 59);
            enemies_rectangles[48] = new Rectangle(397, 800, 96, 59);
            enemies_rectangles[49] = new Rectangle(514, 800, 96, 59);
            enemies_rectangles[50] = new Rectangle(622, 800, 98, 59);
            enemies_rectangles[51] = new Rectangle(730, 800, 54, 59);
            // Indices 52 to 57 are six 91 by 145 cells on the row at y 934, and indices 58 to 61
            // are four 68 by 142 cells on the same row. Index 66 starts one pixel higher, at y
            // 933.
            enemies_rectangles[52] = new Rectangle(0, 934, 91, 145);
            enemies_rectangles[53] = new Rectangle(104, 934, 91, 145);
            enemies_rectangles[54] = new Rectangle(205, 934, 91, 145);
            enemies_rectangles[55] = new Rectangle(303, 934, 91, 145);
            enemies_rectangles[56] = new Rectangle(410, 934, 91, 145);
            enemies_rectangles[57] = new Rectangle(514, 934, 91, 145);
            enemies_rectangles[58] = new Rectangle(638, 934, 68, 142);
            enemies_rectangles[59] = new Rectangle(723, 934, 68, 142);
            enemies_rectangles[60] = new Rectangle(811, 934, 68, 142);
            enemies_rectangles[61] = new Rectangle(905, 934, 68, 142);
            enemies_rectangles[62] = new Rectangle(866, 798, 103, 56);
            enemies_rectangles[63] = new Rectangle(976, 798, 103, 56);
            enemies_rectangles[64] = new Rectangle(1090, 798, 103, 56);
            enemies_rectangles[65] = new Rectangle(1207, 798, 103, 56);
            enemies_rectangles[66] = new Rectangle(1006, 933, 66, 95);
            // The four monstrosity regions are each 191 by 232 along y 0, at x 1237, 1435, 1638
            // and 1834, which are steps of 198, 203 and 196 pixels.
            enemies_rectangles[67] = new Rectangle(1237, 0, 191, 232);//monstrosity 1
            enemies_rectangles[68] = new Rectangle(1435, 0, 191, 232);//monstrosity 2
            enemies_rectangles[69] = new Rectangle(1638, 0, 191, 232);//monstrosity 3
            enemies_rectangles[70] = new Rectangle(1834, 0, 191, 232);//monstrosity 4
            enemies_rectangles[71] = new Rectangle(697, 415, 45, 82);
            enemies_rectangles[72] = new Rectangle(677, 514, 73, 87);
            enemies_rectangles[73] = new Rectangle(774, 514, 66, 85);
            enemies_rectangles[74] = new Rectangle(1246, 372, 103, 57);
            enemies_rectangles[75] = new Rectangle(1357, 372, 103, 57);
            enemies_rectangles[76] = new Rectangle(1472, 372, 103, 57);

            // initialize the bullets_rectangles
            bullets_rectangles[0] = new Rectangle(0, 0, 12, 9);
            // Bullet regions are small, 9 to 22 pixels a side for indices 0 to 23, and most sit on
            // the row at y 0. Index 15 repeats index 9's rectangle exactly, and index 17 repeats
            // index 14's, so those pairs hold identical rectangles.
            bullets_rectangles[1] = new Rectangle(16, 0, 12, 9);
            bullets_rectangles[2] = new Rectangle(33, 0, 12, 9);
            bullets_rectangles[3] = new Rectangle(49, 0, 12, 9);
            bullets_rectangles[4] = new Rectangle(66, 0, 15, 13);
            bullets_rectangles[5] = new Rectangle(86, 0, 15, 13);
            bullets_rectangles[6] = new Rectangle(160, 0, 17, 12);
            bullets_rectangles[7] = new Rectangle(182, 0, 17, 12);
            bullets_rectangles[8] = new Rectangle(207, 0, 19, 11);
            bullets_rectangles[9] = new Rectangle(108, 0, 22, 16);
            bullets_rectangles[10] = new Rectangle(137, 0, 17, 13);
            bullets_rectangles[11] = new Rectangle(233, 0, 12, 9);
            bullets_rectangles[12] = new Rectangle(252, 0, 9, 13);
            bullets_rectangles[13] = new Rectangle(266, 0, 11, 13);
            bullets_rectangles[14] = new Rectangle(283, 0, 12, 11);
            bullets_rectangles[15] = new Rectangle(108, 0, 22, 16);
            bullets_rectangles[16] = new Rectangle(300, 0, 10, 13);
            bullets_rectangles[17] = new Rectangle(283, 0, 12, 11);
            bullets_rectangles[18] = new Rectangle(315, 0, 15, 13);
            bullets_rectangles[19] = new Rectangle(336, 0, 19, 11);
            bullets_rectangles[20] = new Rectangle(360, 0, 15, 17);
            bullets_rectangles[21] = new Rectangle(381, 0, 22, 16);
            bullets_rectangles[22] = new Rectangle(410, 0, 12, 11);
            bullets_rectangles[23] = new Rectangle(426, 0, 15, 17);
            bullets_rectangles[24] = new Rectangle(639, 0, 35, 21);// saw interation one
            bullets_rectangles[25] = new Rectangle(686, 0, 16, 12);
            bullets_rectangles[26] = new Rectangle(709, 0, 24, 16);
            bullets_rectangles[27] = new Rectangle(741, 0, 12, 9);
            bullets_rectangles[28] = new Rectangle(758, 0, 17, 12);
            // Only slots 0 to 28, 50, 51 and 52 get a rectangle here. Any other
            // index keeps the default empty Rectangle.
            bullets_rectangles[50] = new Rectangle(0, 20, 37, 37);// circle spinny thing
            // At 133 by 42, index 51 is the widest bullet region. Index 50 is the only written
            // entry that does not start at y 0.
            bullets_rectangles[51] = new Rectangle(459, 0, 133, 42);
            bullets_rectangles[52] = new Rectangle(601, 0, 27, 16);
        
            // initialize the terrains_rectangles
            terrains_rectangles[0] = new Rectangle(0, 0, 100, 100);
            // Terrain tiles are 100 by 100 in rows of seven on a 102 pixel step. With integer
            // division, index i sits at x = (i mod 7) * 102 and y = (i / 7) * 102. For index 23,
            // 23 mod 7 = 2 gives x = 204 and 23 / 7 = 3 gives y = 306, which matches its entry
            // below. Index 63, the last one, is the only tile on the tenth row, at y 918.
            terrains_rectangles[1] = new Rectangle(102, 0, 100, 100);
            terrains_rectangles[2] = new Rectangle(204, 0, 100, 100);
            terrains_rectangles[3] = new Rectangle(306, 0, 100, 100);
            terrains_rectangles[4] = new Rectangle(408, 0, 100, 100);
            terrains_rectangles[5] = new Rectangle(510, 0, 100, 100);
            terrains_rectangles[6] = new Rectangle(612, 0, 100, 100);
            terrains_rectangles[7] = new Rectangle(0, 102, 100, 100);
            terrains_rectangles[8] = new Rectangle(102, 102, 100, 100);
            terrains_rectangles[9] = new Rectangle(204, 102, 100, 100);
            terrains_rectangles[10] = new Rectangle(306, 102, 100, 100);
            terrains_rectangles[11] = new Rectangle(408, 102, 100, 100);
            terrains_rectangles[12] = new Rectangle(510, 102, 100, 100);
            terrains_rectangles[13] = new Rectangle(612, 102, 100, 100);
            terrains_rectangles[14] = new Rectangle(0, 204, 100, 100);
            terrains_rectangles[15] = new Rectangle(102, 204, 100, 100);
            terrains_rectangles[16] = new Rectangle(204, 204, 100, 100);
            terrains_rectangles[17] = new Rectangle(306, 204, 100, 100);
            terrains_rectangles[18] = new Rectangle(408, 204, 100, 100);
            terrains_rectangles[19] = new Rectangle(510, 204, 100, 100);
            terrains_rectangles[20] = new Rectangle(612, 204, 100, 100);
            terrains_rectangles[21] = new Rectangle(0, 306, 100, 100);
            terrains_rectangles[22] = new Rectangle(102, 306, 100, 100);
            terrains_rectangles[23] = new Rectangle(204, 306, 100, 100);
            terrains_rectangles[24] = new Rectangle(306, 306, 100, 100);
            terrains_rectangles[25] = new Rectangle(408, 306, 100, 100);
            terrains_rectangles[26] = new Rectangle(510, 306, 100, 100);
            terrains_rectangles[27] = new Rectangle(612, 306, 100, 100);
            terrains_rectangles[28] = new Rectangle(0, 408, 100, 100);
            terrains_rectangles[29] = new Rectangle(102, 408, 100, 100);
            terrains_rectangles[30] = new Rectangle(204, 408, 100, 100);
            terrains_rectangles[31] = new Rectangle(306, 408, 100, 100);
            terrains_rectangles[32] = new Rectangle(408, 408, 100, 100);
            terrains_rectangles[33] = new Rectangle(510, 408, 100, 100);
            terrains_rectangles[34] = new Rectangle(612, 408, 100, 100);
            terrains_rectangles[35] = new Rectangle(0, 510, 100, 100);
            terrains_rectangles[36] = new Rectangle(102, 510, 100, 100);
            terrains_rectangles[37] = new Rectangle(204, 510, 100, 100);
            terrains_rectangles[38] = new Rectangle(306, 510, 100, 100);
            terrains_rectangles[39] = new Rectangle(408, 510, 100, 100);
            terrains_rectangles[40] = new Rectangle(510, 510, 100, 100);
            terrains_rectangles[41] = new Rectangle(612, 510, 100, 100);
            terrains_rectangles[42] = new Rectangle(0, 612, 100, 100);
            terrains_rectangles[43] = new Rectangle(102, 612, 100, 100);
            terrains_rectangles[44] = new Rectangle(204, 612, 100, 100);
            terrains_rectangles[45] = new Rectangle(306, 612, 100, 100);
            terrains_rectangles[46] = new Rectangle(408, 612, 100, 100);
            terrains_rectangles[47] = new Rectangle(510, 612, 100, 100);
            terrains_rectangles[48] = new Rectangle(612, 612, 100, 100);
            terrains_rectangles[49] = new Rectangle(0, 714, 100, 100);
            terrains_rectangles[50] = new Rectangle(102, 714, 100, 100);
            terrains_rectangles[51] = new Rectangle(204, 714, 100, 100);
            terrains_rectangles[52] = new Rectangle(306, 714, 100, 100);
            terrains_rectangles[53] = new Rectangle(408, 714, 100, 100);
            terrains_rectangles[54] = new Rectangle(510, 714, 100, 100);
            terrains_rectangles[55] = new Rectangle(612, 714, 100, 100);
            terrains_rectangles[56] = new Rectangle(0, 816, 100, 100);
            terrains_rectangles[57] = new Rectangle(102, 816, 100, 100);
            terrains_rectangles[58] = new Rectangle(204, 816, 100, 100);
            terrains_rectangles[59] = new Rectangle(306, 816, 100, 100);
            terrains_rectangles[60] = new Rectangle(408, 816, 100, 100);
            terrains_rectangles[61] = new Rectangle(510, 816, 100, 100);
            terrains_rectangles[62] = new Rectangle(612, 816, 100, 100);
            terrains_rectangles[63] = new Rectangle(0, 918, 100, 100);

            // initialize the legs_rectangles
            legs_rectangles[0] = new Rectangle(184, 29, 60, 27);
            // Leg frames are 60 by 27 cells in rows at y 0, 29 and 58. Index 0 is not the first
            // cell but the one at (184,29), the cell that indices 6 to 9 skip between (123,29) and
            // (245,29). Indices 1 to 5 are the top row in order, and index 10 starts the third
            // row.
            legs_rectangles[1] = new Rectangle(0, 0, 60, 27);
            legs_rectangles[2] = new Rectangle(62, 0, 60, 27);
            legs_rectangles[3] = new Rectangle(123, 0, 60, 27);
            legs_rectangles[4] = new Rectangle(184, 0, 60, 27);
            legs_rectangles[5] = new Rectangle(245, 0, 60, 27);
            legs_rectangles[6] = new Rectangle(0, 29, 60, 27);
            legs_rectangles[7] = new Rectangle(62, 29, 60, 27);
            legs_rectangles[8] = new Rectangle(123, 29, 60, 27);
            legs_rectangles[9] = new Rectangle(245, 29, 60, 27);
            legs_rectangles[10] = new Rectangle(0, 58, 60, 27);

            // initialize the bodies_rectangles
            bodies_rectangles[0] = new Rectangle(1, 1, 47, 47);//a suit
            // Body cells are 47x47 on a 49 px step starting at 1, with 13 per row.
            bodies_rectangles[1] = new Rectangle(50, 1, 47, 47);
            // With that rule, index i sits at x = 1 + (i mod 13) * 49 and y = 1 + (i / 13) * 49.
            // For index 29, 29 mod 13 = 3 gives x = 1 + 147 = 148, and 29 / 13 = 2 gives y = 1 +
            // 98 = 99, matching the last entry. Only indices 0 to 29 are written.
            bodies_rectangles[2] = new Rectangle(99, 1, 47, 47);
            bodies_rectangles[3] = new Rectangle(148, 1, 47, 47);
            bodies_rectangles[4] = new Rectangle(197, 1, 47, 47);
            bodies_rectangles[5] = new Rectangle(246, 1, 47, 47);
            bodies_rectangles[6] = new Rectangle(295, 1, 47, 47);
            bodies_rectangles[7] = new Rectangle(344, 1, 47, 47);
            bodies_rectangles[8] = new Rectangle(393, 1, 47, 47);
            bodies_rectangles[9] = new Rectangle(442, 1, 47, 47);
            bodies_rectangles[10] = new Rectangle(491, 1, 47, 47);
            bodies_rectangles[11] = new Rectangle(540, 1, 47, 47);
            bodies_rectangles[12] = new Rectangle(589, 1, 47, 47);
            bodies_rectangles[13] = new Rectangle(1, 50, 47, 47);
            bodies_rectangles[14] = new Rectangle(50, 50, 47, 47);
            bodies_rectangles[15] = new Rectangle(99, 50, 47, 47);
            bodies_rectangles[16] = new Rectangle(148, 50, 47, 47);
            bodies_rectangles[17] = new Rectangle(197, 50, 47, 47);
            bodies_rectangles[18] = new Rectangle(246, 50, 47, 47);
            bodies_rectangles[19] = new Rectangle(295, 50, 47, 47);
            bodies_rectangles[20] = new Rectangle(344, 50, 47, 47);
            bodies_rectangles[21] = new Rectangle(393, 50, 47, 47);
            bodies_rectangles[22] = new Rectangle(442, 50, 47, 47);
            bodies_rectangles[23] = new Rectangle(491, 50, 47, 47);
            bodies_rectangles[24] = new Rectangle(540, 50, 47, 47);
            bodies_rectangles[25] = new Rectangle(589, 50, 47, 47);
            bodies_rectangles[26] = new Rectangle(1, 99, 47, 47);
            bodies_rectangles[27] = new Rectangle(50, 99, 47, 47);
            bodies_rectangles[28] = new Rectangle(99, 99, 47, 47);
            bodies_rectangles[29] = new Rectangle(148, 99, 47, 47);// a blank shirt and sweater

            // initialize the heads_rectangles
            heads_rectangles[0] = new Rectangle(1, 1, 97, 97);
            // Head cells are 97 by 97 on a 99 pixel step starting at 1, but the rows differ in
            // length. There are 14 cells at y 1 (indices 0 to 13), 15 at y 100 (14 to 28) and 3 at
            // y 199 (29 to 31), so no single modulo maps an index to a position. Index 20, for
            // example, is the seventh cell of the second row: x = 1 + 6 * 99 = 595, y = 100.
            heads_rectangles[1] = new Rectangle(100, 1, 97, 97);
            heads_rectangles[2] = new Rectangle(199, 1, 97, 97);
            heads_rectangles[3] = new Rectangle(298, 1, 97, 97);
            heads_rectangles[4] = new Rectangle(397, 1, 97, 97);
            heads_rectangles[5] = new Rectangle(496, 1, 97, 97);
            heads_rectangles[6] = new Rectangle(595, 1, 97, 97);
            heads_rectangles[7] = new Rectangle(694, 1, 97, 97);
            heads_rectangles[8] = new Rectangle(793, 1, 97, 97);
            heads_rectangles[9] = new Rectangle(892, 1, 97, 97);
            heads_rectangles[10] = new Rectangle(991, 1, 97, 97);
            heads_rectangles[11] = new Rectangle(1090, 1, 97, 97);
            heads_rectangles[12] = new Rectangle(1189, 1, 97, 97);
            heads_rectangles[13] = new Rectangle(1288, 1, 97, 97);
            heads_rectangles[14] = new Rectangle(1, 100, 97, 97);
            heads_rectangles[15] = new Rectangle(100, 100, 97, 97);
            heads_rectangles[16] = new Rectangle(199, 100, 97, 97);
            heads_rectangles[17] = new Rectangle(298, 100, 97, 97);
            heads_rectangles[18] = new Rectangle(397, 100, 97, 97);
            heads_rectangles[19] = new Rectangle(496, 100, 97, 97);
            heads_rectangles[20] = new Rectangle(595, 100, 97, 97);
            heads_rectangles[21] = new Rectangle(694, 100, 97, 97);
            heads_rectangles[22] = new Rectangle(793, 100, 97, 97);
            heads_rectangles[23] = new Rectangle(892, 100, 97, 97);
            heads_rectangles[24] = new Rectangle(991, 100, 97, 97);
            heads_rectangles[25] = new Rectangle(1090, 100, 97, 97);
            heads_rectangles[26] = new Rectangle(1189, 100, 97, 97);
            heads_rectangles[27] = new Rectangle(1288, 100, 97, 97);
            heads_rectangles[28] = new Rectangle(1387, 100, 97, 97);
            heads_rectangles[29] = new Rectangle(1, 199, 97, 97);
            heads_rectangles[30] = new Rectangle(100, 199, 97, 97);
            heads_rectangles[31] = new Rectangle(199, 199, 97, 97);

            // initialize the guns_rectangles
            guns_rectangles[0] = new Rectangle(1, 1, 100, 50);
            // Gun cells are 100 by 50, on a step of 102 pixels across and 52 down, starting at 1,
            // with twelve per row. Index i sits at x = 1 + (i mod 12) * 102 and y = 1 + (i / 12) *
            // 52. For index 17, 17 mod 12 = 5 gives x = 511 and 17 / 12 = 1 gives y = 53. Index 28
            // is the fifth cell of the third row.
            guns_rectangles[1] = new Rectangle(103, 1, 100, 50);
            guns_rectangles[2] = new Rectangle(205, 1, 100, 50);
            guns_rectangles[3] = new Rectangle(307, 1, 100, 50);
            guns_rectangles[4] = new Rectangle(409, 1, 100, 50);
            guns_rectangles[5] = new Rectangle(511, 1, 100, 50);
            guns_rectangles[6] = new Rectangle(613, 1, 100, 50);
            guns_rectangles[7] = new Rectangle(715, 1, 100, 50);
            guns_rectangles[8] = new Rectangle(817, 1, 100, 50);
            guns_rectangles[9] = new Rectangle(919, 1, 100, 50);
            guns_rectangles[10] = new Rectangle(1021, 1, 100, 50);
            guns_rectangles[11] = new Rectangle(1123, 1, 100, 50);
            guns_rectangles[12] = new Rectangle(1, 53, 100, 50);
            guns_rectangles[13] = new Rectangle(103, 53, 100, 50);
            guns_rectangles[14] = new Rectangle(205, 53, 100, 50);
            guns_rectangles[15] = new Rectangle(307, 53, 100, 50);
            guns_rectangles[16] = new Rectangle(409, 53, 100, 50);
            guns_rectangles[17] = new Rectangle(511, 53, 100, 50);
            guns_rectangles[18] = new Rectangle(613, 53, 100, 50);
            guns_rectangles[19] = new Rectangle(715, 53, 100, 50);
            guns_rectangles[20] = new Rectangle(817, 53, 100, 50);
            guns_rectangles[21] = new Rectangle(919, 53, 100, 50);
            guns_rectangles[22] = new Rectangle(1021, 53, 100, 50);
            guns_rectangles[23] = new Rectangle(1123, 53, 100, 50);
            guns_rectangles[24] = new Rectangle(1, 105, 100, 50);
            guns_rectangles[25] = new Rectangle(103, 105, 100, 50);
            guns_rectangles[26] = new Rectangle(205, 105, 100, 50);
            guns_rectangles[27] = new Rectangle(307, 105, 100, 50);
            guns_rectangles[28] = new Rectangle(409, 105, 100, 50);

            // initialize the runes_rectangles
            runes_rectangles[0] = new Rectangle(0, 0, 99, 99);// speed rune ZLQG
            // Rune cells are 99 by 99 along y 0, sixteen of them at indices 0 to 15. The steps
            // between them vary from 108 to 110 pixels, so each x value has to be read from this
            // table rather than derived from the index.
            runes_rectangles[1] = new Rectangle(109, 0, 99, 99);//pentagram rune EWSH
            runes_rectangles[2] = new Rectangle(219, 0, 99, 99);//double double toil rune OPFR
            runes_rectangles[3] = new Rectangle(328, 0, 99, 99);// hieroglyphs rune
            runes_rectangles[4] = new Rectangle(437, 0, 99, 99);//butterfly rune (let them die)
            runes_rectangles[5] = new Rectangle(545, 0, 99, 99);//echinoidea rune
            runes_rectangles[6] = new Rectangle(654, 0, 99, 99);//fat double triangle rune (2x gold)
            runes_rectangles[7] = new Rectangle(763, 0, 99, 99);// rune sword title
            runes_rectangles[8] = new Rectangle(872, 0, 99, 99);//loot or die title piece
            runes_rectangles[9] = new Rectangle(981, 0, 99, 99);// eat me title rune
            runes_rectangles[10] = new Rectangle(1090, 0, 99, 99);// north american loot rune
            runes_rectangles[11] = new Rectangle(1199, 0, 99, 99);// u loot or u die rune
            runes_rectangles[12] = new Rectangle(1308, 0, 99, 99);// axe rune
            runes_rectangles[13] = new Rectangle(1417, 0, 99, 99);//questionmark
            runes_rectangles[14] = new Rectangle(1526, 0, 99, 99);//hex
            runes_rectangles[15] = new Rectangle(1635, 0, 99, 99);//r4ndom rune

            // initialize title rectangles
            title_rectangles[0] = new Rectangle(0, 0, 49, 49);//rune sword title
            // Title regions are 49 by 49 on a 53 pixel step along y 0, and only indices 0 to 2 are
            // written.
            title_rectangles[1] = new Rectangle(53, 0, 49, 49);//eat me title
            title_rectangles[2] = new Rectangle(106, 0, 49, 49);//axe title
                        

            // initialize fonts
            BigMenuFont = Content.Load<SpriteFont>("BigMenuFont");
            // Fonts load through the ContentManager by asset name, so each name must match a built
            // content asset or the load throws. Both loads happen before base.Initialize, which in
            // XNA goes on to call LoadContent.
            NormalFont = Content.Load<SpriteFont>("NormalFont");
            
            // base.Initialize must stay last. It initializes any registered game components and
            // then calls LoadContent, so every table and pool set above is in place before loading
            // starts.
            base.Initialize();
        }

    }
}
