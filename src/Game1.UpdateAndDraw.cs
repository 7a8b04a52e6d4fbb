/*
 * Runs the game's per-frame loop. Update moves through staged startup, waits for a controller to
 * claim the game, then handles storage-device selection and background save and load threads.
 * After that it runs either menu input or gameplay timers, AI and outgoing network packets. Draw
 * reads the same state to choose a loading, saving, title, menu, overlay or game screen. The
 * loading and is_saving counters are advanced in turn by both methods, so Update acts on a stage
 * only after Draw has shown its text once. Two helpers map a level number to a planet index and a
 * mission type name.
 */
#region Using Statements
using System;
using System.Threading;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
#endregion
namespace LootorDie2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        // Main Thread
        protected override void Update(GameTime gameTime)
        {
            // The loading value moves from 0 to 1 here, from 1 to 2 in Draw after the loading text
            // has been drawn, and from 2 to 3 here once loadThread reports LoadingDone. Until it
            // reaches 3, nothing else in Update runs except base.Update.
            if (loading < 3)
            {
                if (loading == 0)
                {
                    // Setting 1 hands the next step to Draw, so the loading screen is drawn at
                    // least once before completion is polled.
                    loading = 1;
                }
                if (loading == 2) // finished.
                {
                    // Polled every frame while loading is 2; Update never blocks on the loader.
                    if (loadThread.LoadingDone)
                    {
                        // Load_Stuff runs on the main thread before loading becomes 3, so every
                        // later branch of Update and Draw runs only after it.
                        Load_Stuff();
                        loading = 3;
                    }
                }
            }
            else
            {
                #region Checking for players.
                // Until some controller claims the game, only the title and claim logic run;
                // storage, menu and gameplay are all skipped.
                if (!thePlayer)
                {
                    // Called on every frame in which no controller has claimed the game yet.
                    waitForPlayer();

                    #region A-Button Code for all 4 index'
                    // The pads are checked in order from One to Four, and each inner !thePlayer
                    // guard stops later pads from overriding an earlier claim. If pads Two and
                    // Four both hold A in the same frame, myIndex becomes Two.
                    if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed)
                    {
                        if (!thePlayer)
                        {
                            myIndex = PlayerIndex.One;
                            thePlayer = true;
                        }
                    }
                    if (GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed)
                    {
                        if (!thePlayer)
                        {
                            myIndex = PlayerIndex.Two;
                            thePlayer = true;
                        }
                    }
                    if (GamePad.GetState(PlayerIndex.Three).Buttons.A == ButtonState.Pressed)
                    {
                        if (!thePlayer)
                        {
                            myIndex = PlayerIndex.Three;
                            thePlayer = true;
                        }
                    }
                    if (GamePad.GetState(PlayerIndex.Four).Buttons.A == ButtonState.Pressed)
                    {
                        if (!thePlayer)
                        {
                            myIndex = PlayerIndex.Four;
                            thePlayer = true;
                        }
                    }
                    #endregion
                    if (thePlayer)
                    {
                        // SignedInGamers is indexed by the claiming pad and can be null when no
                        // profile is signed in on that pad.
                        var potential_gamer = Gamer.SignedInGamers[myIndex];
                        // Unsigned pads and guest profiles leave myGamer null. With myGamer null,
                        // the storage selector below is never opened and network data is never
                        // sent.
                        if (potential_gamer != null && !potential_gamer.IsGuest)
                        {
                            myGamer = potential_gamer;
                        }
                        // Arms the one-shot sign-in check, which runs on the next frame inside the
                        // claimed branch.
                        ask_once = true;
                        // Setup the first menu on game begin.
                        SetupMenu("Main");
                        // This block runs only on the frame in which thePlayer first becomes true,
                        // right after the main menu is set up.
                        reset_for_signing_in_out();
                    }
                }
                else
                {
                    #region Saving and Loading Code
                    // The catch around the selector below sets errorFound, and saveThread may also
                    // set it. Recovery returns to the main menu, releases both network objects and
                    // clears thePlayer, so the next frame goes back to waiting for an A press.
                    if (saveThread.errorFound)
                    {
                        reset_for_signing_in_out();
                        inmenu = true;
                        ingame = false;
                        SetupMenu("Main");
                        if (availableSessions != null)
                        {
                            // The empty loop holds the main thread until the object reports
                            // IsDisposed, and only then is the reference dropped.
                            availableSessions.Dispose();
                            while (!availableSessions.IsDisposed)
                            {
                            }
                            availableSessions = null;
                        }
                        // The live session is released in the same way as the session list above:
                        // it is disposed, the code waits until it reports disposed, and the
                        // reference is cleared.
                        if (networkSession != null)
                        {
                            networkSession.Dispose();
                            while (!networkSession.IsDisposed)
                            {
                            }
                            networkSession = null;
                        }
                        // With thePlayer false, the next frame runs the title and controller-claim
                        // branch again. That branch picks a new pad and may pick a new gamer.
                        thePlayer = false;
                        myIndex = PlayerIndex.One;
                        myGamer = null;
                        know_device = false;
                        Remember_Device = null;
                        result = null;
                        ask_once = true;
                        // An is_saving value of 2 means no storage work is pending. Lower values
                        // make Update wait on storage and make Draw show the saving screen.
                        is_saving = 2;
                        saveOngoing = false;
                        I_ASKED = false;
                        // Clearing the pending selector result and the error flag together stops
                        // this recovery block from running again on the next frame.
                        saveThread.result = null;
                        saveThread.errorFound = false;
                        GameSaveRequested = false;
                        GameLoadRequested = false;
                    }
                    else
                    {
                        // While the Guide is open and no usable gamer has been captured, the
                        // sign-in check stays armed, so it runs again once the Guide closes.
                        if (Guide.IsVisible)
                        {
                            if (myGamer == null)
                            {
                                ask_once = true;
                            }
                        }
                        try
                        {
                            // ask_once makes the sign-in prompt one-shot: it is cleared right
                            // after the check, and only reset paths or the catch turn it on again.
                            if (ask_once)
                            {
                                var potential_gamer = Gamer.SignedInGamers[myIndex];
                                if (potential_gamer == null)
                                {
                                    if (!Guide.IsVisible)
                                    {
                                        // Asks for one signed-in profile and allows only online
                                        // profiles. Clearing know_device makes the storage
                                        // selector run again after a sign-in.
                                        Guide.ShowSignIn(1, true);
                                        know_device = false;
                                    }
                                }
                                // Cleared even when a gamer is already signed in, so
                                // SignedInGamers is not checked every frame.
                                ask_once = false;

                            }
                        }
                        catch (Exception e)
                        {
                            // Any exception from the sign-in check turns it back on, so it is
                            // retried on the next frame.
                            ask_once = true;
                        }
                        // While storage work is pending, the rest of the frame (trial check,
                        // music, menu and gameplay) is skipped, so the world stays frozen behind
                        // the saving screen.
                        if (is_saving < 2)
                        {
                            #region Code when saving or loading
                            try
                            {
                                // Starting the selector sets is_saving to 0, and Draw raises it to
                                // 1 after showing the saving text once. Storage results are
                                // handled only at 1, and frames at 0 do nothing here.
                                if (is_saving == 1)
                                {
                                    // Without a pending selector result and a known-device flag
                                    // there is nothing to wait for, so the else branch returns to
                                    // idle.
                                    if ((saveThread.result != null) && know_device)
                                    {
                                        if (GameSaveRequested)
                                        {
                                            // The save step runs only after the asynchronous
                                            // selector call has completed, so
                                            // EndShowSelector-style waits never block here.
                                            if ((saveThread.result != null) && saveThread.result.IsCompleted)
                                            {
                                                // A save needs four things: the device remembered
                                                // from an earlier load, that device still connected,
                                                // no background thread running, and I_ASKED still
                                                // false. If any of these fails, the remembered
                                                // device is dropped and sign-in is re-armed, so a
                                                // fresh selector is shown later.
                                                if (!saveOngoing && Remember_Device != null && Remember_Device.IsConnected && !I_ASKED)
                                                {
                                                    // DoSaveGame runs on the main thread before the
                                                    // background thread starts, so whatever it updates
                                                    // is in place before saveThread.Save begins.
                                                    DoSaveGame();
                                                    // The save runs on a new thread so frames keep
                                                    // drawing the saving screen. Setting saveOngoing
                                                    // stops a second save or load thread from being
                                                    // started meanwhile.
                                                    Thread save = new Thread(() => { saveThread.Save(Content, Remember_Device); });
                                                    save.Start();
                                                    saveOngoing = true;
                                                }
                                                else
                                                {
                                                    //problem
                                                    know_device = false;
                                                    Remember_Device = null;
                                                    saveThread.result = null;
                                                    ask_once = true;
                                                }
                                                // The request is consumed whether or not a save
                                                // thread was started, so a failed attempt is not
                                                // retried by itself.
                                                GameSaveRequested = false;
                                            }
                                        }
                                        // Load recently signed in gamer's save game
                                        if (GameLoadRequested)
                                        {
                                            if ((saveThread.result != null) && saveThread.result.IsCompleted)
                                            {
                                                // IsCompleted was already checked, so this wait
                                                // returns at once. EndShowSelector then gives back
                                                // the device chosen by the user, and the code below
                                                // handles a null result.
                                                saveThread.result.AsyncWaitHandle.WaitOne();
                                                StorageDevice deviceS = StorageDevice.EndShowSelector(saveThread.result);
                                                // Only the wait handle is closed. saveThread.result
                                                // stays set and completed, and the finishing checks
                                                // below rely on that.
                                                saveThread.result.AsyncWaitHandle.Close();
                                                // A null or disconnected device leaves
                                                // Remember_Device null. The no-device check further
                                                // down then ends the wait, instead of the code
                                                // waiting forever for a load.
                                                if (!saveOngoing && deviceS != null && deviceS.IsConnected)
                                                {
                                                    // The device is kept so that later save requests
                                                    // reuse it without showing the selector again.
                                                    Remember_Device = deviceS;
                                                    Thread load = new Thread(() => { saveThread.Load(Content, Remember_Device); });
                                                    load.Start();
                                                    saveOngoing = true;
                                                }
                                                // The load request is consumed after its one
                                                // attempt, whether or not a thread was started.
                                                GameLoadRequested = false;
                                            }
                                        }
                                        // Wait until read/write is complete:
                                        if (saveThread.LoadingDone || saveThread.SavingDone)
                                        {
                                            // Storage finishes only when no request is pending and
                                            // the selector result is cleared or complete. This
                                            // stops the screen from leaving the saving state
                                            // halfway through a request.
                                            if (!GameSaveRequested && !GameLoadRequested && (saveThread.result==null || saveThread.result.IsCompleted))
                                            {
                                                // DoLoadGame applies the loaded data on the main
                                                // thread, and only after a load. A finished save
                                                // skips it and just returns to idle.
                                                if (saveThread.LoadingDone)
                                                {
                                                    // Load complete, do load-readthread here
                                                    DoLoadGame();
                                                }
                                                // Going back to idle lets Draw leave the saving
                                                // screen and lets the full frame logic run again.
                                                is_saving = 2;
                                                saveOngoing = false;
                                                I_ASKED = false;
                                            }
                                        }
                                        // if no device, show me the selector again!
                                        if (know_device && Remember_Device == null && !Guide.IsVisible)
                                        {
                                            if (saveThread.result != null && saveThread.result.IsCompleted)
                                            {
                                                I_ASKED = true;
                                                is_saving = 2;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without a selector result or known device, a save or
                                        // load request cannot continue, so the state returns to
                                        // idle.
                                        is_saving = 2;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                //problem
                                is_saving = 2;
                                // Any storage exception clears every storage flag and the
                                // remembered device and re-arms sign-in. With know_device false,
                                // the selector is shown again on a later idle frame.
                                saveOngoing = false;
                                I_ASKED = false;
                                know_device = false;
                                Remember_Device = null;
                                saveThread.result = null;
                                ask_once = true;
                                GameSaveRequested = false;
                                GameLoadRequested = false;
                            }
                            #endregion
                        }
                        else
                        {
                            #region BeginShowSelector
                            try
                            {
                                // The selector runs once for each time know_device is false.
                                // know_device is set right after, so this branch stays off until
                                // an error or failure path clears it again. A null myGamer keeps
                                // it off entirely.
                                if (thePlayer && !know_device && !Guide.IsVisible && myGamer != null)
                                {
                                    // If the profile on myIndex has signed out, this access
                                    // throws. The catch then sets saveThread.errorFound, and the
                                    // recovery block sends the game back to the title on the next
                                    // frame.
                                    if (!Gamer.SignedInGamers[myIndex].IsGuest)
                                    {
                                        if (!Guide.IsVisible)
                                        {
                                            // Setting is_saving to 0 makes Draw show the saving
                                            // screen and raise the value to 1. Only then does
                                            // Update begin polling the selector result.
                                            is_saving = 0;
                                            GameLoadRequested = true;
                                            // Starts the asynchronous storage-device prompt for
                                            // the claiming pad. Later frames poll the result in
                                            // the is_saving branch above.
                                            saveThread.result = StorageDevice.BeginShowSelector(myIndex, null, null);
                                        }
                                        know_device = true;
                                        GameLoadRequested = true;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                //guest profile or problem
                                saveThread.errorFound = true;
                                know_device = false;
                                GameLoadRequested = false;
                            }
                            #endregion
                            // Runs only on idle frames, so it never runs while the saving screen
                            // is up.
                            check_is_trial_reset();

                            #region Music Switching Code
                            // switch_music is a one-shot request, set for example by the flag win
                            // below. It stops the current track and starts songs[new_music] on
                            // repeat.
                            if (switch_music)
                            {
                                switch_music = false;
                                MediaPlayer.Stop();
                                MediaPlayer.Play(songs[new_music]);
                                MediaPlayer.IsRepeating = true;
                            }
                            #endregion

                            // Called once per idle frame, in both menu and gameplay.
                            update_sound_timer();
                            #region In Menu Code
                            if (inmenu)
                            {
                                // The pad state is read into current before the input handlers run
                                // and copied into old after them. This lets the handlers compare
                                // this frame with the last to detect fresh presses.
                                current = GamePad.GetState(myIndex);

                                getMouseInput();
                                getPlayerMenuInput();
                                old = current;
                            }
                            #endregion
                            #region In Game Code
                            else if (ingame)
                            {
                                #region Timers
                                // lavahit counts down one per frame and stops at 0.
                                if (lavahit > 0)
                                {
                                    lavahit--;
                                }
                                // ring_timer gains real seconds scaled by 1 plus 5% per point of
                                // passive_amounts[5]. With 4 points at 60 frames per second, each
                                // frame adds (1/60) × 1.2 = 0.02, so the cooldowns tick about
                                // every 0.83 real seconds.
                                ring_timer += (float)gameTime.ElapsedGameTime.TotalSeconds + ((float)gameTime.ElapsedGameTime.TotalSeconds * (passive_amounts[5] * .05f));
                                // Only one second is taken off per frame, so at most one cooldown
                                // tick happens per frame even after a long frame.
                                if (ring_timer > 1)
                                {
                                    // Both ring cooldowns count down in whole ticks and are held
                                    // at a minimum of 0.
                                    ring1cooldown--;
                                    if (ring1cooldown < 0)
                                    {
                                        ring1cooldown = 0;
                                    }
                                    ring2cooldown--;
                                    if (ring2cooldown < 0)
                                    {
                                        ring2cooldown = 0;
                                    }
                                    ring_timer -= 1;
                                }
                                // current_timer collects unscaled real seconds. The block below
                                // runs once for each second that passes.
                                current_timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                                if (current_timer > 1)
                                {
                                    #region Buff and New level timers
                                    // For every non-null remote player, the four timed buffs lose
                                    // one second each. When a buff reaches exactly 0, Add_Debris
                                    // is called at that player's body position. Buffs already at 0
                                    // are left alone, so each buff's end fires its effect only
                                    // once.
                                    for (int ii = 0; ii < otherPlayers.Count(); ii++)
                                    {
                                        if (otherPlayers[ii] != null)
                                        {
                                            if (otherPlayers[ii].earth_barrier > 0)
                                            {
                                                otherPlayers[ii].earth_barrier--;
                                                if (otherPlayers[ii].earth_barrier == 0)
                                                {
                                                    Add_Debris(24, otherPlayers[ii].bodypos);
                                                }
                                            }
                                            if (otherPlayers[ii].fire_shield > 0)
                                            {
                                                otherPlayers[ii].fire_shield--;
                                                if (otherPlayers[ii].fire_shield == 0)
                                                {
                                                    Add_Debris(23, otherPlayers[ii].bodypos);
                                                }
                                            }
                                            if (otherPlayers[ii].shield > 0)
                                            {
                                                otherPlayers[ii].shield--;
                                                if (otherPlayers[ii].shield == 0)
                                                {
                                                    Add_Debris(61, otherPlayers[ii].bodypos);
                                                }
                                            }
                                            if (otherPlayers[ii].stealarmor > 0)
                                            {
                                                otherPlayers[ii].stealarmor--;
                                                if (otherPlayers[ii].stealarmor == 0)
                                                {
                                                    Add_Debris(62, otherPlayers[ii].bodypos);
                                                }
                                            }
                                        }
                                    }

                                    // The local player's own buffs follow the same once-per-second
                                    // countdown and end effect as the remote players above.
                                    if (earth_barrier > 0)
                                    {
                                        earth_barrier--;
                                        if (earth_barrier == 0)
                                        {
                                            Add_Debris(24, bodypos);
                                        }
                                    }
                                    if (fire_shield > 0)
                                    {
                                        fire_shield--;
                                        if (fire_shield == 0)
                                        {
                                            Add_Debris(23, bodypos);
                                        }
                                    }
                                    if (shield > 0)
                                    {
                                        shield--;
                                        if (shield == 0)
                                        {
                                            Add_Debris(61, bodypos);
                                        }
                                    }
                                    if (stealarmor > 0)
                                    {
                                        stealarmor--;
                                        if (stealarmor == 0)
                                        {
                                            Add_Debris(62, bodypos);
                                        }
                                    }
                                    // Clients only add the visual debris around each flag spawn
                                    // point. The flag timers and enemy spawns run on the host
                                    // alone, and clients receive progress through the packets
                                    // below.
                                    if (flag_bar && !ishost)
                                    {
                                        #region Flag->Anybody
                                        for (int i = 0; i < flag_spawn_locations.Count(); i++)
                                        {
                                            // Random.Next excludes its upper bound, so x falls
                                            // between X-40 and X+40 inclusive. The debris is
                                            // placed 40 units below each spawn point.
                                            int rx = R.Next((int)flag_spawn_locations[i].X - 40, (int)flag_spawn_locations[i].X + 41);
                                            Add_Debris(15, new Vector2(rx, flag_spawn_locations[i].Y + 40));
                                        }
                                        #endregion
                                    }
                                    if (flag_bar && ishost)
                                    {
                                        #region Flag->Host
                                        for (int i = 0; i < flag_spawn_locations.Count(); i++)
                                        {
                                            int rx = R.Next((int)flag_spawn_locations[i].X - 40, (int)flag_spawn_locations[i].X + 41);
                                            Add_Debris(15, new Vector2(rx, flag_spawn_locations[i].Y + 40));
                                        }
                                        // Both flag counters are in seconds. flag_timer is the
                                        // time left to hold out, and flag_spawn_timer counts down
                                        // to the next enemy wave.
                                        flag_timer--;
                                        flag_spawn_timer--;
                                        if (flag_spawn_timer <= 0)
                                        {
                                            // After a win, no more enemies are spawned, but the
                                            // spawn timer keeps resetting.
                                            if (!you_win)
                                            {
                                                flag_spawn_enemy(current_level);
                                            }
                                            flag_spawn_timer = flag_spawn_minimum;
                                        }
                                        // When the hold-out time runs out, the timer is clamped at
                                        // 0. While you_win is still false, the win path runs.
                                        // Setting you_win at its end means the music switch, enemy
                                        // kill, level check and item reward happen only once.
                                        if (flag_timer <= 0)
                                        {
                                            flag_timer = 0;
                                            if (!you_win)
                                            {
                                                // The music switch is requested only when track 3 is
                                                // not already chosen, so the current song is not
                                                // restarted.
                                                if (new_music != 3)
                                                {
                                                    new_music = 3;
                                                    switch_music = true;
                                                }
                                                // Every enemy's life is set to 0 on the host. The
                                                // next enemy packets then send 0 for each of them,
                                                // which marks them dead on clients.
                                                for (int i = 0; i < enemy.Count(); i++)
                                                {
                                                    enemy[i].life = 0;
                                                }
                                                check_next_level();
                                                add_random_item_to_inventory(0, 100);
                                                you_win = true;
                                            }
                                        }
                                        #endregion
                                    }
                                    if (patrol_bar && !ishost)
                                    {
                                        #region Patrol->Anybody
                                        for (int i = 0; i < patrol_spawns.Count(); i++)
                                        {
                                            int rx = R.Next((int)patrol_spawns[i].X - 40, (int)patrol_spawns[i].X + 41);
                                            Add_Debris(15, new Vector2(rx, patrol_spawns[i].Y + 40));
                                        }
                                        #endregion
                                    }
                                    if (patrol_bar && ishost)
                                    {
                                        #region Patrol->Host
                                        for (int i = 0; i < patrol_spawns.Count(); i++)
                                        {
                                            int rx = R.Next((int)patrol_spawns[i].X - 40, (int)patrol_spawns[i].X + 41);
                                            Add_Debris(15, new Vector2(rx, patrol_spawns[i].Y + 40));
                                        }
                                        // Every spawn_patrol_minimum seconds, the host tries one
                                        // patrol spawn for each player in foundPlayers.
                                        // patrol_remaining is checked before each call, so with 3
                                        // players and patrol_remaining at 0 nothing spawns.
                                        spawn_patrol_timer--;
                                        if (spawn_patrol_timer <= 0)
                                        {
                                            spawn_patrol_timer = spawn_patrol_minimum;
                                            int players = foundPlayers;
                                            for (int p = 0; p < players; p++)
                                            {
                                                if (patrol_remaining > 0)
                                                {
                                                    patrol_spawn_enemy(current_level);
                                                }
                                            }
                                        }
                                        #endregion
                                    }
                                    // One second is subtracted rather than resetting to 0, so any
                                    // fraction past the second carries into the next count.
                                    current_timer--;
                                    // lifeback counts seconds and triggers regeneration when it
                                    // passes 9, which is every tenth second. It resets only while
                                    // life is above 0 and below lifemax. At full health it keeps
                                    // rising, so regeneration fires on the first second after
                                    // damage is taken.
                                    lifeback++;
                                    if (lifeback > 9)
                                    {
                                        if (life < lifemax && life > 0)
                                        {
                                            if (passive_amounts[6] > 0)
                                            {
                                                #region Trauma Heal (Life Regen)
                                                // The heal is passive_amounts[6] percent of lifemax,
                                                // truncated. With 3 points and lifemax 500 it is
                                                // (int)15 = 15. When the result is 1 or less, as
                                                // with 1 point and lifemax 100, the else path heals
                                                // exactly 1 instead.
                                                if ((int)(passive_amounts[6] * .01f * lifemax) > 1)
                                                {
                                                    life += (int)((float)(passive_amounts[6] * .01f * lifemax));
                                                    // The popup shows the healed amount. It is placed
                                                    // one body-sprite width left of the body and 50
                                                    // units above it.
                                                    Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100, ((int)((float)(passive_amounts[6] * .01f * lifemax))).ToString(), Color.Green);
                                                    // Healing is capped at lifemax, so a percentage heal
                                                    // near full health never overfills.
                                                    if (life > lifemax)
                                                    {
                                                        life = lifemax;
                                                    }
                                                }
                                                else
                                                {
                                                    life++;
                                                    Add_Popup(new Vector2(bodypos.X - bodies_rectangles[mybody].Width, bodypos.Y - 50), 100,"1", Color.Green);
                                                    if (life > lifemax)
                                                    {
                                                        life = lifemax;
                                                    }
                                                }
                                                #endregion
                                            }

                                            // Reset only inside the check for a damaged but living
                                            // player. Dead players get no regeneration, and their
                                            // lifeback keeps rising.
                                            lifeback = 0;
                                        }
                                    }
                                }
                                #endregion
                                #endregion
                                // Cleared at the start of every gameplay frame, before
                                // getPlayerInput runs.
                                wait_one_A_for_npc = false;
                                #region Game Input and AI
                                current = GamePad.GetState(myIndex);

                                getPlayerInput();
                                // Enemy AI is skipped while the join-selection screen is open.
                                // Player input is still read.
                                if (!joinselect)
                                {
                                    gameAI();
                                }

                                // Network
                                #region Data Send and Receive
                                if (networkSession != null)
                                {
                                    // Data is exchanged only when all of these hold: a non-guest
                                    // gamer was captured, that profile is signed in to Live,
                                    // online sessions are allowed, and istrial is false. Otherwise
                                    // the session is neither read nor updated here.
                                    if (myGamer!=null && Gamer.SignedInGamers[myIndex].IsSignedInToLive && Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions==true && !istrial)
                                    {
                                        try
                                        {

                                            foreach (LocalNetworkGamer LocalGamer in networkSession.LocalGamers)
                                            {
                                                // Only the local network gamer whose string form
                                                // matches the captured Gamertag receives and sends
                                                // data for this machine.
                                                if (LocalGamer.ToString() == myGamer.Gamertag)
                                                {
                                                    // Receive packets - one for each reliable packet received                            
                                                    ReceiveNetworkData(LocalGamer, gameTime);

                                                    // Determine if the delay has elapsed
                                                    timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                                                    if (timer >= delay)
                                                    {
                                                        // Send local network gamer data to other players in the session

                                                        if (LocalGamer.IsHost)
                                                        {
                                                            #region Flag / Patrol Send bits.
                                                            // The flag record is marker 6 followed by the
                                                            // percent of hold-out time left. With flag_timer 45
                                                            // and flag_timer_max 90 it sends 50. While time
                                                            // remains, a result that rounds down to 0 is sent as
                                                            // 1, so 0 means only that the timer has ended.
                                                            if (flag_bar)
                                                            {
                                                                packetWriter.Write((byte)6);
                                                                if (flag_timer > 0)
                                                                {
                                                                    // The float division keeps the fraction, and the
                                                                    // cast to int truncates the percentage toward zero.
                                                                    int flag_hp = (int)(flag_timer / (float)flag_timer_max * 100);
                                                                    if (flag_hp > 0)
                                                                    {
                                                                        packetWriter.Write((byte)flag_hp);
                                                                    }
                                                                    else
                                                                    {
                                                                        packetWriter.Write((byte)1);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    packetWriter.Write((byte)0);
                                                                }
                                                            }
                                                            if (patrol_bar)
                                                            {
                                                                // The patrol record is marker 7 followed by the
                                                                // percent of patrol enemies killed. For 7 of 10 it
                                                                // sends 70. The value is capped at 99 until every
                                                                // kill is done, so 100 means only that the patrol is
                                                                // complete.
                                                                packetWriter.Write((byte)7);
                                                                if (patrol_killed < patrol_max)
                                                                {
                                                                    if ((int)(patrol_killed / (float)patrol_max * 100) < 100)
                                                                    {
                                                                        packetWriter.Write((byte)(int)((patrol_killed / (float)patrol_max) * 100));
                                                                    }
                                                                    else
                                                                    {
                                                                        packetWriter.Write((byte)99);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    packetWriter.Write((byte)100);
                                                                }
                                                            }
                                                            #endregion
                                                            #region Enemy Send bits
                                                            // Each enemy record is marker 3, the index as one
                                                            // byte, the body rectangle byte, a facing byte, x
                                                            // and y as half-precision values, and a life byte.
                                                            // The receiver reads the fields in this order.
                                                            for (int i = 0; i < enemy.Count(); i++)
                                                            {
                                                                packetWriter.Write((byte)3); //game bit marker
                                                                packetWriter.Write((byte)i); //Send enemy number X

                                                                packetWriter.Write((byte)enemy[i].myrectangle); // Send enemy body
                                                                
                                                                Alpha8 erev = new Alpha8();
                                                                // Facing is coded as 1 for unflipped sprites and 0
                                                                // for any flip.
                                                                if (enemy[i].reverse == SpriteEffects.None)
                                                                {
                                                                    erev.PackedValue = 1;
                                                                }
                                                                else
                                                                {
                                                                    erev.PackedValue = 0;
                                                                }
                                                                packetWriter.Write(erev.PackedValue); //Send enemy reverse

                                                                // HalfSingle stores 16-bit half-precision floats, so
                                                                // positions are rounded. Between 2048 and 4096, for
                                                                // example, the step between stored values is 2
                                                                // units.
                                                                HalfSingle x = new HalfSingle(enemy[i].pos.X);
                                                                packetWriter.Write(x.PackedValue); //Send enemy position x
                                                                HalfSingle y = new HalfSingle(enemy[i].pos.Y);
                                                                packetWriter.Write(y.PackedValue); //Send enemy position y
                                                                
                                                                // Send enemy life % or 0 = dead
                                                                if (enemy[i].type.Contains("boss") || enemy[i].type.Contains("squid") || enemy[i].type.Contains("ufo") || enemy[i].type.Contains("tank"))
                                                                {
                                                                    if (enemy[i].life > 0)
                                                                    {
                                                                        // A living boss whose percentage truncates to 0 is
                                                                        // sent as 1, so a boss byte of 0 always means dead.
                                                                        if ((int)((float)(enemy[i].life / boss_lifemax) * 100) == 0 && enemy[i].life > 0)
                                                                        {
                                                                            packetWriter.Write((byte)1);
                                                                        }
                                                                        else
                                                                        {
                                                                            packetWriter.Write((byte)(int)((float)(enemy[i].life / boss_lifemax) * 100));
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        packetWriter.Write((byte)0);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (enemy[i].life > 0)
                                                                    {
                                                                        packetWriter.Write((byte)1);
                                                                    }
                                                                    else
                                                                    {
                                                                        packetWriter.Write((byte)0);
                                                                    }
                                                                }
                                                            }
                                                            #endregion
                                                        }
                                                        #region Host and Client common data
                                                        // Both host and clients send their own player
                                                        // record: marker 1, x and y as half-precision
                                                        // values, life as a ushort, head, body and gun ids
                                                        // as bytes, the current level, body facing, gun
                                                        // facing and gun rotation.
                                                        packetWriter.Write((byte)1); //game bit marker

                                                        HalfSingle x1 = new HalfSingle(bodypos.X);
                                                        packetWriter.Write(x1.PackedValue); //Send body position x
                                                        HalfSingle y1 = new HalfSingle(bodypos.Y);
                                                        packetWriter.Write(y1.PackedValue); //Send body position y

                                                        // Life is sent as an unsigned 16-bit value, which
                                                        // leaves more range than a byte.
                                                        packetWriter.Write((ushort)life); // Send body life

                                                        packetWriter.Write((byte)myhead); //Send body head
                                                        packetWriter.Write((byte)mybody); //Send body body
                                                        packetWriter.Write((byte)mygun); //Send body gun

                                                        packetWriter.Write((byte)current_level); // send current level.

                                                        Alpha8 rev = new Alpha8();
                                                        // Body and gun facing use the same coding as
                                                        // enemies: 1 for unflipped and 0 for any flip.
                                                        if (reverse == SpriteEffects.None)
                                                        {
                                                            rev.PackedValue = 1;
                                                        }
                                                        else
                                                        {
                                                            rev.PackedValue = 0;
                                                        }
                                                        packetWriter.Write(rev.PackedValue); // Send body reverse

                                                        Alpha8 grev = new Alpha8();
                                                        if (gun_reverse == SpriteEffects.None)
                                                        {
                                                            grev.PackedValue = 1;
                                                        }
                                                        else
                                                        {
                                                            grev.PackedValue = 0;
                                                        }
                                                        packetWriter.Write(grev.PackedValue);  // Send gun reverse

                                                        float rotation = 0;
                                                        // Rotation is scaled from radians to 256 steps per
                                                        // full turn. A gunrot of π/2 becomes 64 and π
                                                        // becomes 128.
                                                        rotation = gunrot * 256;
                                                        rotation /= (float)(2 * Math.PI);
                                                        packetWriter.Write((byte)rotation); // Send gunrot
                                                        #endregion

                                                        // The whole packet goes out in one call with
                                                        // SendDataOptions.None, which is unreliable and
                                                        // unordered delivery. The session is then pumped
                                                        // right after the send.
                                                        LocalGamer.SendData(packetWriter, SendDataOptions.None);
                                                        networkSession.Update();
                                                        timer -= delay;
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            // Any exception while receiving or sending ends the
                                            // online game through exit_gracefully instead of
                                            // stopping the frame loop.
                                            exit_gracefully();
                                        }
                                    }
                                }
                                #endregion
                                // Keeps this frame's pad state so next frame's input handling can
                                // spot newly pressed buttons.
                                old = current;
                                #endregion
                            }
                            #endregion
                        }
                    }
                    #endregion
                }
                #endregion
            }
            // Runs on every path, including startup, title and storage frames, so framework
            // components keep updating.
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // The screen is cleared to black every frame before any branch draws.
            GraphicsDevice.Clear(Color.Black);
            # region Loading
            // The loading text is drawn three times, offset by 4, 2 and 0 pixels, in red, yellow
            // and then orange, which layers the shadows under the top copy. Each copy is centered
            // on x = 400 using its measured width.
            if (loading < 3)
            {
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin();
                spriteBatch.DrawString(BigMenuFont, "Loading...", new Vector2(400 - (BigMenuFont.MeasureString("Loading...").X / 2) + 4, 200 + 04), Color.Red);
                spriteBatch.DrawString(BigMenuFont, "Loading...", new Vector2(400 - (BigMenuFont.MeasureString("Loading...").X / 2) + 2, 200 + 02), Color.Yellow);
                spriteBatch.DrawString(BigMenuFont, "Loading...", new Vector2(400 - (BigMenuFont.MeasureString("Loading...").X / 2), 200 + 00), Color.Orange);
                // Raising loading from 1 to 2 only after the text has been queued means Update
                // starts checking for completion only once the loading screen has been drawn.
                if (loading == 1)
                {
                    loading = 2;
                }
                spriteBatch.End();
            }
            #endregion
            else
            {
                #region Saving
                // The title screen is drawn until a controller claims the game. Its check comes
                // before the saving check, so a pending storage state cannot take over the title
                // screen.
                if (!thePlayer)
                {
                    Draw_Title();
                }
                else if (is_saving < 2)
                {
                    #region is saving
                    GraphicsDevice.Clear(Color.Black);
                    spriteBatch.Begin();
                    spriteBatch.DrawString(BigMenuFont, "Saving...", new Vector2(400 - (BigMenuFont.MeasureString("Saving...").X / 2) + 4, 200 + 04), Color.Red);
                    spriteBatch.DrawString(BigMenuFont, "Saving...", new Vector2(400 - (BigMenuFont.MeasureString("Saving...").X / 2) + 2, 200 + 02), Color.Yellow);
                    spriteBatch.DrawString(BigMenuFont, "Saving...", new Vector2(400 - (BigMenuFont.MeasureString("Saving...").X / 2), 200 + 00), Color.Orange);
                    // Raising is_saving from 0 to 1 after the text has been queued is what lets
                    // Update start polling the storage selector.
                    if (is_saving == 0)
                    {
                        is_saving = 1;
                    }
                    spriteBatch.End();
                    #endregion
                }
                #endregion
                else
                {
                    #region In Menu Code
                    // The menu draws inside one sprite batch. The host-left notice comes after the
                    // menu and the cursor comes last, so the cursor stays on top.
                    if (inmenu)
                    {
                        // Draw the game
                        spriteBatch.Begin();
                        Draw_Menu();
                        if (host_quit)
                        {
                                Draw_Layered_Text("Host Left the Game.",
                                    new Vector2(400, 400),
                                    BigMenuFont, Color.White, Color.Red, Color.Black, 1f);
                        }
                        Draw_Mouse();
                        spriteBatch.End();
                    }
                    #endregion
                    #region In Game Code
                    else if (ingame)
                    {

                        // In-game screens are chosen by priority: mission select, join select,
                        // salvage, upgrade, vault, inventory, then the game itself. Only the first
                        // flag that is set is drawn, and each overlay draws the mouse cursor last
                        // in its own batch.
                        if (missionselect)
                        {
                            spriteBatch.Begin();
                            DrawMissionSelect();
                            Draw_Mouse();
                            spriteBatch.End();
                        }
                        else if (joinselect)
                        {
                            spriteBatch.Begin();
                            Draw_JoinSelect();
                            Draw_Mouse();
                            spriteBatch.End();
                        }
                        else if (salvage)
                        {
                            spriteBatch.Begin();
                            Draw_SalvageInventory();
                            Draw_Mouse();
                            spriteBatch.End();
                        }
                        else if (upgrade)
                        {
                            spriteBatch.Begin();
                            Draw_UpgradeInventory();
                            Draw_Mouse();
                            spriteBatch.End();
                        }
                        else if (vault)
                        {
                            spriteBatch.Begin();
                            Draw_VaultInventory();
                            Draw_Mouse();
                            spriteBatch.End();
                        }
                        else if (inventory)
                        {
                            spriteBatch.Begin();
                            Draw_Inventory();
                            Draw_Mouse();
                            spriteBatch.End();
                        }
                        else if (!inventory)
                        {
                            // Draw_Game is called outside any Begin and End pair here. The
                            // back-to-menu buttons and cursor are then drawn in a separate batch
                            // on top.
                            Draw_Game();
                            if (back_to_main_menu)
                            {
                                spriteBatch.Begin();
                                DrawButtons();
                                Draw_Mouse();
                                spriteBatch.End();
                            }
                        }
                    }
                    #endregion

                }
            }
            // Called on every path, including loading, title and saving frames.
            base.Draw(gameTime);
        }
        #region Planets
        /// <summary>
        /// Maps a level to a planet index in blocks of six levels. Level 0 gives -1, levels 1 to 6
        /// give 0, 7 to 12 give 1, and so on up to 25 to 30, which give 4. Level 13 gives 2, and
        /// every level from 31 up gives 5. A negative level passes the first size check and gives
        /// 0.
        /// </summary>
        public int drawPlanet(int lev)
        {
            if (lev == 0)
            {
                return -1;
            }
            if (lev <= 6)
            {
                return 0;
            }
            if (lev <= 6 * 2)
            {
                return 1;
            }
            if (lev <= (6 * 3))
            {
                return 2;
            }
            if (lev <= (6 * 4))
            {
                return 3;
            }
            if (lev <= (6 * 5))
            {
                return 4;
            }
            return 5;
        }
        /// <summary>
        /// Level 0 is the station, and levels 1 to 30 are mostly Strike, with Patrol and Defend
        /// filling the last two levels of each block of six. In the third and fourth blocks Defend
        /// comes before Patrol, so 17 is Defend and 18 is Patrol. Any level above 30 or below 0
        /// gives Prestige Strike, matching the point where drawPlanet moves to index 5.
        /// </summary>
        public string getGameType(int lev)
        {
            switch (lev)
            {
                case 0: return "Space Station";
                case 1: return "Strike";
                case 2: return "Strike";
                case 3: return "Strike";
                case 4: return "Strike";
                case 5: return "Patrol";
                case 6: return "Defend";
                case 7: return "Strike";
                case 8: return "Strike";
                case 9: return "Strike";
                case 10: return "Strike";
                case 11: return "Patrol";
                case 12: return "Defend";
                case 13: return "Strike";
                case 14: return "Strike";
                case 15: return "Strike";
                case 16: return "Strike";
                case 17: return "Defend";
                case 18: return "Patrol";
                case 19: return "Strike";
                case 20: return "Strike";
                case 21: return "Strike";
                case 22: return "Strike";
                case 23: return "Defend";
                case 24: return "Patrol";
                case 25: return "Strike";
                case 26: return "Strike";
                case 27: return "Strike";
                case 28: return "Strike";
                case 29: return "Patrol";
                case 30: return "Defend";
                default: return "Prestige Strike";
            }
        }
        #endregion
    }
}
