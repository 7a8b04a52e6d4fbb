/*
 * Draws the title menu, its help panels, and the small framed-text pieces they are built from.
 * Draw_Menu paints the background and calls DrawButtons. It then uses the first button's label as
 * the record of which help page is open: a label such as "Leave Controls" selects that page's
 * panel, and any other label draws no panel. Draw_Layered_Text is the shared text routine for the
 * menu, popups and buttons; it centres a string on a point and stacks three coloured copies of it.
 * DrawPerson, by contrast, assembles a character from four sprite sheets. Every method only queues
 * SpriteBatch.Draw or DrawString calls, so each must run between the batch's Begin and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace LootorDie2 {
  public partial class Game1 : Microsoft.Xna.Framework.Game {

    /// <summary>
    /// Builds one character from four sheets, each part picked by an index into its rectangles
    /// array (wlegs, wbody, wgun, whead), so every index must be in range. All four parts share
    /// layer depth 1, so in submission order the head lands over the gun, the gun over the body and
    /// the body over the legs. Positions are offsets from bpos, plus fixed per-part nudges (the
    /// cnst arguments). fade scales Color.White, so 0 hides the whole figure and 1 draws it fully
    /// opaque.
    /// </summary>
    void DrawPerson(Vector2 bpos, Vector2 hpos, Vector2 lpos, Vector2 gpos, int wbody, int wlegs, int wgun, int whead, SpriteEffects rev, SpriteEffects grev, float grot, float hrot, Vector2 headtilt, int cnstBX, int cnstBY, int cnstGY, int cnstHY, int cnstLY, float fade) {
      // The origin is half the source size, so the destination rectangle's X and Y mark the
      // sprite's centre, not its corner. The halves use integer division: a 33-pixel-wide frame
      // gets origin 16. Only the Y of lpos is added here, and the legs share bpos.X with the
      // body's base.
      spriteBatch.Draw(legs, new Rectangle((int)bpos.X, (int)(bpos.Y + lpos.Y + cnstLY), legs_rectangles[wlegs].Width, legs_rectangles[wlegs].Height), legs_rectangles[wlegs], Color.White * fade, 0f, new Vector2(legs_rectangles[wlegs].Width / 2, legs_rectangles[wlegs].Height / 2), rev, 1f);
      // The body is flipped with rev like the legs, but it can be shifted sideways by cnstBX
      // without moving the legs.
      spriteBatch.Draw(bodies, new Rectangle((int)(bpos.X + cnstBX), (int)(bpos.Y + cnstBY), bodies_rectangles[wbody].Width, bodies_rectangles[wbody].Height), bodies_rectangles[wbody], Color.White * fade, 0f, new Vector2(bodies_rectangles[wbody].Width / 2, bodies_rectangles[wbody].Height / 2), rev, 1f);
      // The gun rotates by grot about its own centre and flips with grev, not rev, so aiming can
      // face a different way from the body.
      spriteBatch.Draw(guns, new Rectangle((int)(gpos.X + bpos.X), (int)(gpos.Y + bpos.Y + cnstGY), guns_rectangles[wgun].Width, guns_rectangles[wgun].Height), guns_rectangles[wgun], Color.White * fade, grot, new Vector2(guns_rectangles[wgun].Width / 2, guns_rectangles[wgun].Height / 2), grev, 1f);
      // The head also uses grev, so it faces the aim direction. It rotates by hrot, and headtilt
      // adds a further offset on top of hpos and cnstHY.
      spriteBatch.Draw(heads, new Rectangle((int)(hpos.X + bpos.X + headtilt.X), (int)(hpos.Y + bpos.Y + cnstHY + headtilt.Y), heads_rectangles[whead].Width, heads_rectangles[whead].Height), heads_rectangles[whead], Color.White * fade, hrot, new Vector2(heads_rectangles[whead].Width / 2, heads_rectangles[whead].Height / 2), grev, 1f);
    }

    /// <summary>
    /// Renders the menu screen for the 800 by 480 layout the fixed rectangles assume. The
    /// background is dimmed to 75 percent.
    /// </summary>
    public void Draw_Menu() {
      spriteBatch.Draw(titlebackground, new Rectangle(0, 0, 800, 480), Color.White * .75f);
      // Buttons are drawn before any help panel, so a panel's tinted strip covers any button lying
      // in the top 350 pixels.
      DrawButtons();
      // Chooses the page from buttons[0].text, so the list needs at least one button. A case only
      // matches if the label text is exactly the same, letter for letter. A label with no case,
      // such as the main menu's, skips all panels.
      switch (buttons[0].text) {
        case "Leave Credits":
          // A half-transparent blue strip over the top 350 pixels sets the panel's text apart from
          // the background.
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // Unlike the other pages, the credits use white over gold with 50 pixels between lines,
          // starting at y 150.
          Draw_Layered_Text("Art / Programming: Alex Sample", new Vector2(400, 150), NormalFont, Color.White, Color.Gold, Color.Black, 1f);
          Draw_Layered_Text("Music: Purple Planet", new Vector2(400, 200), NormalFont, Color.White, Color.Gold, Color.Black, 1f);				
          Draw_Layered_Text("Reach me on twitter: @sample_dev", new Vector2(400, 250), NormalFont, Color.White, Color.Gold, Color.Black, 1f);          
          break;
        case "Leave Controls":
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // Each line is centred at x 400, the screen's horizontal midpoint, and lines step down
          // by 20 pixels from y 100.
          Draw_Layered_Text("Thumbsticks: Move n' Aim", new Vector2(400, 100), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Left Trigger: Jump", new Vector2(400, 120), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Right Trigger: Shoot", new Vector2(400, 140), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("A: Activate", new Vector2(400, 160), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("X / B: Runes", new Vector2(400, 180), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Bumpers: Runes", new Vector2(400, 200), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Y: Inventory", new Vector2(400, 220), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("DPAD: Move GUI", new Vector2(400, 240), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);          
          break;
        case "Leave Prestige":
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // Paragraphs are wrapped by hand into separate calls, so rewording means re-splitting
          // lines and moving later y values. Nothing keeps the text inside the 350-pixel strip,
          // and the last line here sits at y 220.
          Draw_Layered_Text("Prestiges increase enemy and item quality indefinitely.", new Vector2(400, 100), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Completing every level of the game will automatically", new Vector2(400, 120), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("increase your prestige level. You can see the current", new Vector2(400, 140), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("prestige level on your inventory screen. Players", new Vector2(400, 160), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("cannot join higher level prestige games, but they", new Vector2(400, 180), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("can join lower ones. Also, you can join any mission", new Vector2(400, 200), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("below your prestige level even if it's locked.", new Vector2(400, 220), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          break;
        case "Leave Salvaging":
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // Five hand-wrapped lines, from y 100 to y 180.
          Draw_Layered_Text("On the space station is an npc who allows you to salvage", new Vector2(400, 100), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("the items you've found. You should do this instead of", new Vector2(400, 120), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("deleting them. Items salvage into cosmic dust at a", new Vector2(400, 140), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("minimum but colored items can turn into extra dust", new Vector2(400, 160), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("as well as space gems.", new Vector2(400, 180), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          break;
        case "Leave Upgrading":
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // The numbers in this text are shown as written and are not read from any game setting.
          Draw_Layered_Text("Items can be modified on the space station in two ways.", new Vector2(400, 100), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("First, you can add a +modifier to any item. This will", new Vector2(400, 120), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("increase your chance of finding whatever mod you chose.", new Vector2(400, 140), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Second, you can destroy space gems to add 1 rank to", new Vector2(400, 160), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("a legendary item. Since ranks only drop up to 5, this", new Vector2(400, 180), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("is the only way to get to the max rank of 10 per item.", new Vector2(400, 200), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          break;
        case "Leave Questing":
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // Six lines, y 100 to 200, with the last line holding a single word.
          Draw_Layered_Text("There are three quest givers on the space station.", new Vector2(400, 100), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Every day they will create quests for you, so be", new Vector2(400, 120), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("sure to check back each day. Walk up to the npc's", new Vector2(400, 140), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("and the quest description will appear in red. Once", new Vector2(400, 160), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("completed you can approach the quest giver for your", new Vector2(400, 180), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("reward.", new Vector2(400, 200), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          break;
        case "Leave Item Colors":
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // The colour names in this text are not tied to how items are tinted elsewhere.
          Draw_Layered_Text("Blue tinted items have a +modifier on them. This will", new Vector2(400, 100), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("increase drop rates for that modifier type.", new Vector2(400, 120), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Red tinted items have a legendary passive rank. This", new Vector2(400, 140), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("will grant a special bonus that grows stronger the", new Vector2(400, 160), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("higher the rank.", new Vector2(400, 180), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Gold items have both a +modifier and legendary passive.", new Vector2(400, 200), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          break;
        case "Leave Patrol/Defend":
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // Eight lines reach y 240, the lowest text on any help page.
          Draw_Layered_Text("Patrol missions require you to hunt down and kill all", new Vector2(400, 100), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("enemies until the Patrol bar is filled with green.", new Vector2(400, 120), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("New enemies will spawn in on the tiles with blue", new Vector2(400, 140), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("floating debris.", new Vector2(400, 160), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Defend missions require you to protect a flag. Any", new Vector2(400, 180), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("enemies that touch it will cause your team damage.", new Vector2(400, 200), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Once the Defend bar fills with red the level will", new Vector2(400, 220), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("end. Enemies spawn just like in patrol.", new Vector2(400, 240), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          break;
        case "Leave Modifiers":
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // One line per modifier, with the label before the colon.
          Draw_Layered_Text("+Hearts : Hearts drop more frequently.", new Vector2(400, 100), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("+Dust : Cosmic Dust drops more frequently.", new Vector2(400, 120), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("+Modifiers : Blue Items drop more frequently.", new Vector2(400, 140), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("+Legendaries : Red Items drops more frequently.", new Vector2(400, 160), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("+Gems : Space Gems drops more frequently.", new Vector2(400, 180), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          break;
        case "Leave Legendaries":
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // Seven entries, y 100 to 220. The 250 percent and 10-second figures appear here only as
          // text.
          Draw_Layered_Text("Cooldown Reduction: Runes recharge faster.", new Vector2(400, 100), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Lucky Heal: Chance to resurrect on death.", new Vector2(400, 120), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Crit Chance: Chance to deal 250% damage.", new Vector2(400, 140), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Life Steal: Chance to heal on damage dealt.", new Vector2(400, 160), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Energy Boost: Depleted power bar charges faster.", new Vector2(400, 180), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Restoration: Restores life every 10 seconds.", new Vector2(400, 200), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("Heart Bonus: Greatly increases life per heart.", new Vector2(400, 220), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          break;
        case "Leave Runes":
          spriteBatch.Draw(blue, new Rectangle(0, 0, 800, 350), Color.White * .5f);
          // The rune count in the last line is fixed text and does not come from counting runes.
          Draw_Layered_Text("Runes grant a special ability which triggers", new Vector2(400, 100), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("a cooldown for each. You can switch runes at", new Vector2(400, 120), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("any time from the inventory screen but must", new Vector2(400, 140), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("wait for their cooldowns to end before using.", new Vector2(400, 160), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          Draw_Layered_Text("There are 16 runes for you to find.", new Vector2(400, 180), NormalFont, Color.LightYellow, Color.Yellow, Color.Black, 1f);
          break;          
      }
    }

    /// <summary>
    /// Draws a framed hint centred on pos. The frame is the measured text size plus 4 pixels across
    /// and 2 down on each side. For example, text measuring 100 by 20 at (400, 200) gets the frame
    /// rectangle (346, 188, 108, 24). The string is measured separately for each rectangle field.
    /// </summary>
    public void Draw_Information_Popup(string text, Vector2 pos) {
      spriteBatch.Draw(popupimg, new Rectangle((int)(pos.X - NormalFont.MeasureString(text).X / 2 - 4), (int)(pos.Y - NormalFont.MeasureString(text).Y / 2 - 2), (int)(NormalFont.MeasureString(text).X + 8), (int)(NormalFont.MeasureString(text).Y + 4)), Color.White);
      // Silver is shifted up and gray down around a black centre copy, which leaves thin light
      // edges above and below the dark text.
      Draw_Layered_Text(text, pos, NormalFont, Color.Silver, Color.Black, Color.Gray, 1f);
    }

    /// <summary>
    /// Draws a menu button as two frames around BigMenuFont text centred on pos. The outer opaque
    /// blue frame is padded 8 pixels across and 4 down; the inner half-transparent light blue frame
    /// is padded 4 and 2, leaving a solid border 4 pixels wide at the sides and 2 at top and
    /// bottom. For text measuring 120 by 30 at (400, 240), the outer frame is (332, 221, 136, 38)
    /// and the inner one (336, 223, 128, 34).
    /// </summary>
    public void Draw_Button(string text, Vector2 pos) {
      spriteBatch.Draw(blue, new Rectangle((int)(pos.X - BigMenuFont.MeasureString(text).X / 2 - 8), (int)(pos.Y - BigMenuFont.MeasureString(text).Y / 2 - 4), (int)(BigMenuFont.MeasureString(text).X + 16), (int)(BigMenuFont.MeasureString(text).Y + 8)), Color.White);
      spriteBatch.Draw(lightblue, new Rectangle((int)(pos.X - BigMenuFont.MeasureString(text).X / 2 - 4), (int)(pos.Y - BigMenuFont.MeasureString(text).Y / 2 - 2), (int)(BigMenuFont.MeasureString(text).X + 8), (int)(BigMenuFont.MeasureString(text).Y + 4)), Color.White * .5f);
      // Crimson is the middle colour, so the white top copy and black bottom copy show as 2-pixel
      // edges around crimson text.
      Draw_Layered_Text(text, pos, BigMenuFont, Color.White, Color.Crimson, Color.Black, 1f);
    }

    /// <summary>
    /// Centres text on pos by subtracting half its measured size, then draws three copies. Top is 2
    /// pixels higher, Bottom is 2 pixels lower, and Middle sits at the centre. Each colour is
    /// multiplied by fade, so all three layers fade together. Positions are left as floats and are
    /// not rounded to whole pixels.
    /// </summary>
    public void Draw_Layered_Text(string text, Vector2 pos, SpriteFont font, Color Top, Color Middle, Color Bottom, float fade) {
      spriteBatch.DrawString(font, text, new Vector2(pos.X - font.MeasureString(text).X / 2, pos.Y - font.MeasureString(text).Y / 2 - 2), Top * fade);
      spriteBatch.DrawString(font, text, new Vector2(pos.X - font.MeasureString(text).X / 2, pos.Y - font.MeasureString(text).Y / 2 + 2), Bottom * fade);
      // Middle is drawn last so it covers most of the other two copies, leaving only their offset
      // edges visible.
      spriteBatch.DrawString(font, text, new Vector2(pos.X - font.MeasureString(text).X / 2, pos.Y - font.MeasureString(text).Y / 2), Middle * fade);
    }

  }
}
