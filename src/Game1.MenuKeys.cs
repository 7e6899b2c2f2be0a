/*
 * Turns keyboard and gamepad input into menu actions, choosing the screen by the string in
 * MenuState and moving between screens by assigning a new string. Each screen block reads the
 * keyboard, polls player indexes 0 to 3 and acts only on connected pads, then handles keys, calls
 * CheckIfReleased and stores the keyboard state for the next edge test. Most pad actions set the
 * shared JustPressedButton flag, and every pad check requires it to be false; keys fire only when
 * they change from up to down. The blocks are separate if statements, so switching to a block
 * further down runs it in the same call, while switching upward waits for the next call.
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
using System.Xml.Serialization;
using System.Xml.Linq;
using EasyStorage;

namespace GravityFighters
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// Handles one call's worth of input for whichever screen MenuState names. SelectedItem
        /// means something different on each screen: a main-menu row, or an index into Profiles,
        /// ActiveProfiles, AllMaps or MapCycle. That is why transitions set or clamp it before
        /// switching, and why a maintainer adding a screen must decide what it indexes there.
        /// </summary>
        public void MenuKeys()
        {
            // Each screen block assigns this again. A block reached after a transition in the same
            // call therefore compares a fresh read against the previousKeyboardState the earlier
            // block has just stored. This stops the key that caused the transition from counting
            // as a new press on the second screen.
            KeyboardState state;
            #region MainMenu
            // Main menu rows, as used below: 1 is effect volume, 2 is music volume, 3 opens map
            // editing, 4 opens profile editing, 5 starts a match, 6 saves and quits, and 7 shows
            // credits. Any other row is reachable only through SelectedItem values set elsewhere.
            if (MenuState == "MainMenu")
            {
                state = Keyboard.GetState();
                #region Keyboard
               
                    #region GamePads
                    // Players 0 to 3 are checked in turn. On this screen every pad action sets
                    // JustPressedButton, and every pad check needs it false. So the first action
                    // in a call blocks all later checks for every pad, and two pads pressing
                    // together yield one action.
                    for (int i = 0; i <= 3; i++)
                    {

                        // gamePadState is a shared field overwritten for each pad, so after the
                        // loop it holds the state of player index 3.
                        gamePadState = GamePad.GetState((PlayerIndex)i);


                        // This runs once per pad per call, four times in all, whether or not the
                        // pad is connected. Several actions on this screen reset it to 0.
                        MenuKeyTimer++;
                        if (gamePadState.IsConnected)
                        {


                            // Starting needs at least two active profiles: Count - 1 >= 1 is the
                            // same as Count >= 2. With one active profile, 1 - 1 = 0 fails the
                            // test, and the next block shows the warning instead.
                            if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && SelectedItem == 5)
                            {
                                if (ActiveProfiles.Count - 1 >= 1)
                                {
                                    // PreviousButton records which button acted. JustPressedButton
                                    // blocks any further pad action for as long as it stays true.
                                    PreviousButton = "A";
                                    JustPressedButton = true;
                                    // A match begins on the first map of the rotation. With an
                                    // empty rotation the first of all maps is used, which requires
                                    // AllMaps to hold at least one map.
                                    if (MapCycle.Count > 0)
                                        CurrentLevel = MapCycle[0];
                                    else
                                        CurrentLevel = AllMaps[0];
                                    // The level's loading texture is loaded by name before
                                    // LoadingTimer is incremented. MenuState is not changed here.
                                    LoadingTexture = LoadTextureStream(CurrentLevel.loadingTextureName);
                                    LoadingTimer++;
                                    MenuKeyTimer = 0;
                                }

                            }//start

                            // This runs after the start block. It is reached only when the start
                            // block did not fire, which means fewer than two active profiles, and
                            // then shows the warning.
                            if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && SelectedItem == 5)
                            {
                                PreviousButton = "A";
                                JustPressedButton = true;
                                // JustPressedButton is set before the screen changes because the
                                // warning block further down runs in this same call. Without the
                                // flag, that block would take this same A press as its own
                                // dismissal and return to the main menu at once.
                                if (ActiveProfiles.Count < 2)
                                    MenuState = "APWarning";

                            }//start error


                            // All three saves run before Exit, so the profiles, the map rotation
                            // and the menu settings are written before the game is asked to close.
                            if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && SelectedItem == 6)
                            {
                                PreviousButton = "A";
                                JustPressedButton = true;
                                SaveProfiles();
                                SaveMapCycle();
                                SaveMenu();
                                this.Exit();

                            }//exit


                            // SelectedItem is left at 7, so returning from the credits puts the
                            // cursor back on this row.
                            if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && SelectedItem == 7)
                            {
                                PreviousButton = "A";
                                JustPressedButton = true;

                                MenuState = "General Credits";

                            }//credits


                            // The cursor is reset to 0 because on the profile screen it indexes
                            // Profiles, not main-menu rows.
                            if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && SelectedItem == 4)
                            {
                                PreviousButton = "A";
                                JustPressedButton = true;
                                SelectedItem = 0;
                                MenuState = "Edit Profiles";

                            }//profiles


                            // On the effect-volume row, a pad right or left changes the volume
                            // instead of moving the row's option. The volume code sets
                            // JustPressedButton before the general right and left checks below
                            // run, so the same press cannot also move MainMenu[1].Selected.
                            if (SelectedItem == 1)
                            {

                                //CORRECTING SOUND VOLUME////////////////

                                if (gamePadState.DPad.Right == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.X > 0.5 && JustPressedButton == false)
                                {
                                    PreviousButton = "Right";
                                    JustPressedButton = true;
                                    // Steps of 10 are clamped to 0..100. For example, 95 becomes
                                    // 105 and the second test then sets it to 100. At 100 the
                                    // first test fails and the value stays.
                                    if (SFXVolume < 100)
                                        SFXVolume +=10;
                                    if (SFXVolume > 100)
                                        SFXVolume = 100;
                                    // The new number replaces the text of the row's current
                                    // option, the subList entry at index Selected. A volume of 70,
                                    // for example, shows as "70".
                                    MainMenu[1].subList[MainMenu[1].Selected] = Convert.ToString(SFXVolume);

                                }//up


                                if (gamePadState.DPad.Left == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.X < -0.5 && JustPressedButton == false)
                                {
                                    PreviousButton = "Left";
                                    JustPressedButton = true;
                                    // Lowering is clamped the same way: 5 becomes -5 and the
                                    // second test sets it to 0.
                                    if (SFXVolume > 0)
                                        SFXVolume -= 10;
                                    if (SFXVolume < 0)
                                        SFXVolume = 0;
                                    MainMenu[1].subList[MainMenu[1].Selected] = Convert.ToString(SFXVolume);

                                }//down
                            }



                            // The music row mirrors the effect row with MusicVolume and
                            // MainMenu[2].
                            if (SelectedItem == 2)
                            {
                                // Here the flag is set at the end of the block rather than the
                                // start. Nothing in between reads it, so the order does not change
                                // the result.
                                if (gamePadState.DPad.Right == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.X > 0.5 && JustPressedButton == false)
                                {
                                    if (MusicVolume < 100)
                                        MusicVolume +=10;
                                    if (MusicVolume > 100)
                                        MusicVolume = 100;
                                    MainMenu[2].subList[MainMenu[2].Selected] = Convert.ToString(MusicVolume);
                                    PreviousButton = "Right";
                                    JustPressedButton = true;
                                }//up


                                if (gamePadState.DPad.Left == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.X < -0.5 && JustPressedButton == false)
                                {
                                    PreviousButton = "Left";
                                    JustPressedButton = true;
                                    if (MusicVolume > 0)
                                        MusicVolume -= 10;
                                    if (MusicVolume < 0)
                                        MusicVolume = 0;
                                    MainMenu[2].subList[MainMenu[2].Selected] = Convert.ToString(MusicVolume);

                                }//down
                            }

                            // The cursor is reset to 0 because on the map screen it indexes
                            // AllMaps. That block runs later in this same call, and the flag keeps
                            // it from treating this A press as an add.
                            if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && SelectedItem == 3)
                            {
                                SelectedItem = 0;
                                PreviousButton = "A";
                                JustPressedButton = true;
                                MenuState = "Edit Maps";

                            }//maps



                            // Moves the highlighted row's option index and stops at the last
                            // option. For a subList of three entries, Selected goes 0, 1, 2 and
                            // then stays at 2. On rows 1 and 2 a pad press never reaches here,
                            // because the volume code has already set the flag.
                            if (gamePadState.DPad.Right == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.X > 0.5 && JustPressedButton == false)
                            {
                                PreviousButton = "Right";
                                JustPressedButton = true;
                                if (MainMenu[SelectedItem].Selected < MainMenu[SelectedItem].subList.Count - 1)
                                    MainMenu[SelectedItem].Selected += 1;
                                
                                

                                MenuKeyTimer = 0;
                            }//right




                            // Moves the option index down and stops at 0.
                            if (gamePadState.DPad.Left == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.X < -0.5 && JustPressedButton == false)
                            {
                                PreviousButton = "Left";
                                JustPressedButton = true;
                                if (MainMenu[SelectedItem].Selected > 0)
                                    MainMenu[SelectedItem].Selected -= 1;
                               
                              

                                MenuKeyTimer = 0;
                            }//left




                            // Moving up stops at row 1 because of SelectedItem > 1. Row 0 is never
                            // reached by moving up from this screen, whether by pad or by
                            // keyboard.
                            if (gamePadState.DPad.Up == ButtonState.Pressed && JustPressedButton == false && SelectedItem > 1 || gamePadState.ThumbSticks.Left.Y > 0.5 && JustPressedButton == false && SelectedItem > 1)
                            {
                                PreviousButton = "Up";
                                JustPressedButton = true;
                                SelectedItem--;
                                MenuKeyTimer = 0;
                            }//up





                            // Moving down stops at the last row, MainMenu.Count - 1.
                            if (gamePadState.DPad.Down == ButtonState.Pressed && JustPressedButton == false && SelectedItem < MainMenu.Count - 1 || gamePadState.ThumbSticks.Left.Y < -0.5 && JustPressedButton == false && SelectedItem < MainMenu.Count - 1)
                            {
                                PreviousButton = "Down";
                                JustPressedButton = true;
                                SelectedItem++;
                                MenuKeyTimer = 0;
                            }//down

           
                        }
                    }//gamepad

                #endregion
                // Key handling compares this call's state with previousKeyboardState, so a held
                // key acts once. Unlike the pad checks, none of these key checks reads
                // JustPressedButton.
                if (state.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up) && SelectedItem > 1)
                {

                        SelectedItem--;

                }//up




                if (state.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down)  && SelectedItem < MainMenu.Count - 1)
                {
                        SelectedItem++;

                }//down


                // Keyboard Right first moves Selected on any row. On rows 1 and 2 the volume code
                // below then writes the number into the entry Selected points at after the move.
                // For example, with Selected at 0 of three entries, it becomes 1 and entry 1
                // receives the number.
                if (state.IsKeyDown(Keys.Right) && previousKeyboardState.IsKeyUp(Keys.Right))
                {
                        if (MainMenu[SelectedItem].Selected < MainMenu[SelectedItem].subList.Count - 1)
                            MainMenu[SelectedItem].Selected += 1;
                }//right


                #region CORRECTING SOUND VOLUME


                if (SelectedItem == 1)
                {


                    // The same Right press that moved Selected above also raises the effect volume
                    // here.
                    if (state.IsKeyDown(Keys.Right) && previousKeyboardState.IsKeyUp(Keys.Right))
                    {

                        if (SFXVolume < 100)
                            SFXVolume += 10;
                        if (SFXVolume > 100)
                            SFXVolume = 100;
                        MainMenu[1].subList[MainMenu[1].Selected] = Convert.ToString(SFXVolume);

                    }//up


                    if (state.IsKeyDown(Keys.Left) && previousKeyboardState.IsKeyUp(Keys.Left))
                    {

                        if (SFXVolume > 0)
                            SFXVolume -= 10;
                        if (SFXVolume < 0)
                            SFXVolume = 0;
                        MainMenu[1].subList[MainMenu[1].Selected] = Convert.ToString(SFXVolume);

                    }//down
                }//if SFX
#endregion






                #region CORRECTING MUSIC VOLUME

                if (SelectedItem == 2)
                {


                    if (state.IsKeyDown(Keys.Right) && previousKeyboardState.IsKeyUp(Keys.Right))
                    {
                        if (MusicVolume < 100)
                            MusicVolume += 10;
                        if (MusicVolume > 100)
                            MusicVolume = 100;
                        MainMenu[2].subList[MainMenu[2].Selected] = Convert.ToString(MusicVolume);

                    }//up


                    if (state.IsKeyDown(Keys.Left) && previousKeyboardState.IsKeyUp(Keys.Left))
                    {

                        if (MusicVolume > 0)
                            MusicVolume -= 10;
                        if (MusicVolume < 0)
                            MusicVolume = 0;
                        MainMenu[2].subList[MainMenu[2].Selected] = Convert.ToString(MusicVolume);

                    }//down
                }//if MUSIC


#endregion






                // This runs after the volume code, so on rows 1 and 2 the number is written into
                // the entry at the old Selected before Selected drops by one.
                if (state.IsKeyDown(Keys.Left) && previousKeyboardState.IsKeyUp(Keys.Left))
                {

                        if (MainMenu[SelectedItem].Selected > 0)
                            MainMenu[SelectedItem].Selected -= 1;
                }//left


                // Unlike the pad path, the keyboard uses one block with an else: fewer than two
                // active profiles go straight to the warning screen. Setting JustPressedButton
                // here also keeps pads from acting until it is cleared.
                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) && SelectedItem == 5)
                {
                    if (ActiveProfiles.Count - 1 >= 1)
                    {
                        PreviousButton = "A";
                        JustPressedButton = true;
                        if (MapCycle.Count > 0)
                            CurrentLevel = MapCycle[0];
                        else
                            CurrentLevel = AllMaps[0];
                        LoadingTexture = LoadTextureStream(CurrentLevel.loadingTextureName);
                        LoadingTimer++;
                        MenuKeyTimer = 0;
                    }
                   
                    else
                        MenuState = "APWarning";
                }//start

                // The keyboard exit saves the same three sets of data as the pad exit, with
                // SaveMenu called first.
                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) && SelectedItem == 6)
                {
                    SaveMenu();
                    SaveProfiles();
                    SaveMapCycle();
                    this.Exit();

                }//exit




                // The keyboard path does not set JustPressedButton. The credits block later in
                // this call still ignores this Enter, because previousKeyboardState is stored
                // before that block reads the keyboard.
                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) && SelectedItem == 7)
                {


                    MenuState = "General Credits";

                }//credits


                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) && SelectedItem == 4)
                {
                    SelectedItem = 0;
                    PreviousButton = "Enter";
                    JustPressedButton = true;
                    MenuState = "Edit Profiles";

                }//profiles

                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) && SelectedItem == 3)
                {
                    SelectedItem = 0;
                    PreviousButton = "Enter";
                    JustPressedButton = true;
                    MenuState = "Edit Maps";

                }//maps

                // CheckIfReleased runs after all pad and key handling for this screen.
                // previousKeyboardState is stored last, so whichever block runs next, in this call
                // or the next, tests key edges against this call's keys.
                CheckIfReleased();
                previousKeyboardState = state;



            }//MainMenu
            #endregion
            #endregion
            #region Edit Profiles
            // Profile screen: SelectedItem indexes Profiles. From here the highlighted profile can
            // be made active or recoloured, and the user can create, delete or view profiles, open
            // the active list for removal, or save and go back.
            if (MenuState == "Edit Profiles")
            {
                state = Keyboard.GetState();
                #region GamePads
                for (int i = 0; i <= 3; i++)
                {

                    gamePadState = GamePad.GetState((PlayerIndex)i);


                    MenuKeyTimer++;
                    if (gamePadState.IsConnected)
                    {
                        // Creation is offered only while there are fewer than 12 profiles. The
                        // create block runs later in this same call, and the flag stops it from
                        // taking this Start press as its own save button.
                        if (gamePadState.Buttons.Start == ButtonState.Pressed && JustPressedButton == false && Profiles.Count < 12)
                        {
                            PreviousButton = "Start";
                            JustPressedButton = true;
                            MenuState = "Create Profile";
                        }
                        // Stats and deletion both act on Profiles[SelectedItem], so they need at
                        // least one profile.
                        if (gamePadState.Buttons.Y == ButtonState.Pressed && JustPressedButton == false && Profiles.Count > 0)
                        {
                            PreviousButton = "Y";
                            JustPressedButton = true;
                            MenuState = "Show Stats";
                        }

                        if (gamePadState.Buttons.X == ButtonState.Pressed && JustPressedButton == false && Profiles.Count > 0)
                        {
                            PreviousButton = "X";
                            JustPressedButton = true;
                            MenuState = "Delete Profile";
                        }


                        // SelectedColor is one shared index and is not read back from the profile.
                        // Each press therefore steps from the last colour chosen on any profile,
                        // and the result is written to the highlighted profile's ColorID. With
                        // four colours, 0 wraps to 3.
                        if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed && JustPressedButton == false && Profiles.Count > 0)
                        {
                            PreviousButton = "LS";
                            JustPressedButton = true;

                            if (SelectedColor > 0)
                                SelectedColor--;
                            else
                                SelectedColor = ProfileColors.Count - 1;
                            Profiles[SelectedItem].ColorID = SelectedColor;

                        }//color down

                        // Stepping up wraps the other way: with four colours, 3 becomes 0.
                        if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed && JustPressedButton == false && Profiles.Count > 0)
                        {
                            PreviousButton = "RS";
                            JustPressedButton = true;

                            if (SelectedColor < ProfileColors.Count - 1)
                                SelectedColor++;
                            else
                                SelectedColor = 0;
                            Profiles[SelectedItem].ColorID = SelectedColor;

                        }//color up



                        // Back saves both profile lists and returns with the main-menu cursor on
                        // row 4, the profile row. B does the same but only while at least one
                        // profile exists.
                        if (gamePadState.Buttons.Back == ButtonState.Pressed && JustPressedButton == false)
                        {

                            PreviousButton = "Back";
                            JustPressedButton = true;
                            SelectedItem = 4;
                            SaveProfiles();
                            SaveActiveProfiles();
                            MenuState = "MainMenu";


                        }

                        if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false && Profiles.Count > 0)
                        {

                            PreviousButton = "Back";
                            JustPressedButton = true;
                            SelectedItem = 4;
                            SaveProfiles();
                            SaveActiveProfiles();
                            MenuState = "MainMenu";


                        }


                        // Makes the highlighted profile active. ActiveProfiles is scanned with ==
                        // and the profile is appended only when no entry matches, so pressing
                        // again does not add it twice. The inActiveProfiles flag is set whether or
                        // not it was added.
                        if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && Profiles.Count > 0)
                        {

                            PreviousButton = "A";
                            JustPressedButton = true;
                            bool add = true;

                            if (ActiveProfiles.Count > 0)
                            {
                                for (int j = 0; j < ActiveProfiles.Count; j++)
                                {
                                    if (Profiles[SelectedItem] == ActiveProfiles[j])
                                        add = false;
                                }
                            }
                            if (add)
                                ActiveProfiles.Add(Profiles[SelectedItem]);
                            Profiles[SelectedItem].inActiveProfiles = true;







                        }


                        // Opens the active list. There the cursor indexes ActiveProfiles, so it is
                        // clamped to that list. For example, on profile 4 of 5 with two active
                        // profiles, SelectedItem becomes 1. The removal block runs later in this
                        // same call, and the flag holds off its pad checks.
                        if (gamePadState.DPad.Right == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.X > 0.5 && JustPressedButton == false)
                        {
                            PreviousButton = "Right";
                            JustPressedButton = true;
                            if (ActiveProfiles.Count > 0 && Profiles.Count>0)
                                MenuState = "Remove Profiles";
                            // With no active profiles the screen stays and so does the cursor.
                            if (ActiveProfiles.Count > 0 && SelectedItem > ActiveProfiles.Count - 1)
                                SelectedItem = ActiveProfiles.Count - 1;

                        }


    

                        // Pad up and down keep the cursor within 0..Profiles.Count - 1.
                        if (gamePadState.DPad.Up == ButtonState.Pressed && JustPressedButton == false && SelectedItem > 0 || gamePadState.ThumbSticks.Left.Y > 0.5 && JustPressedButton == false && SelectedItem > 0)
                        {
                            PreviousButton = "Up";
                            JustPressedButton = true;
                            SelectedItem--;
                        }//up




                        if (gamePadState.DPad.Down == ButtonState.Pressed && JustPressedButton == false && SelectedItem < Profiles.Count - 1 || gamePadState.ThumbSticks.Left.Y < -0.5 && JustPressedButton == false && SelectedItem < Profiles.Count - 1)
                        {
                            PreviousButton = "Down";
                            JustPressedButton = true;
                            SelectedItem++;
                        }//down
                    }
                }//gamepad

                #endregion




                // The delete confirmation block runs later in this same call. It confirms only on
                // a new Enter or a pad A, so this Delete press alone removes nothing.
                if ((state.IsKeyDown(Keys.Delete) && previousKeyboardState.IsKeyUp(Keys.Delete) && Profiles.Count > 0))
                {
                    MenuState = "Delete Profile";
                }//delete





                if ((state.IsKeyDown(Keys.L) && previousKeyboardState.IsKeyUp(Keys.L) && Profiles.Count > 0))
                {
                    MenuState = "Show Stats";
                }///stats




                // Escape saves like pad Back, but it puts the main-menu cursor on row 5, the start
                // row, rather than row 4.
                if (state.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    SelectedItem = 5;
                    SaveProfiles();
                    SaveActiveProfiles();
                    MenuState = "MainMenu";
                }//escape





                if (state.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up) && SelectedItem > 0)
                {
                    SelectedItem--;
                }//up






                if (state.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down) && SelectedItem < Profiles.Count - 1)
                {
                    SelectedItem++;
                }//down




                // Keyboard Right works like the pad right: it switches to the active list and
                // clamps the cursor.
                if (state.IsKeyDown(Keys.Right) && previousKeyboardState.IsKeyUp(Keys.Right))
                {
                    if (ActiveProfiles.Count > 0 && Profiles.Count > 0)
                        MenuState = "Remove Profiles";
                    if (ActiveProfiles.Count > 0 && SelectedItem > ActiveProfiles.Count - 1)
                        SelectedItem = ActiveProfiles.Count - 1;
                }//right




                // G opens profile creation under the same 12-profile limit as pad Start.
                if (state.IsKeyDown(Keys.G) && previousKeyboardState.IsKeyUp(Keys.G) && Profiles.Count < 12)
                {
                    MenuState = "Create Profile";
                }//addnewprofile




                // H and J recolour with the same wrap-around as the shoulder buttons, stepping
                // from the shared SelectedColor.
                if (state.IsKeyDown(Keys.H) && previousKeyboardState.IsKeyUp(Keys.H) && Profiles.Count > 0)
                {
                    
                    if (SelectedColor > 0 )
                        SelectedColor--;
                    else
                        SelectedColor = ProfileColors.Count - 1;
                   Profiles[SelectedItem].ColorID = SelectedColor;

                }//colordown

                if (state.IsKeyDown(Keys.J) && previousKeyboardState.IsKeyUp(Keys.J) && Profiles.Count > 0)
                {

                    if (SelectedColor < ProfileColors.Count - 1)
                        SelectedColor++;
                    else
                        SelectedColor = 0;
                    Profiles[SelectedItem].ColorID = SelectedColor;

                }//colorup

                // Enter adds the highlighted profile to the active list, with the same duplicate
                // scan as pad A.
                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) && Profiles.Count > 0)
                {

                    bool add = true;

                    if (ActiveProfiles.Count > 0)
                    {
                        for (int i = 0; i < ActiveProfiles.Count; i++)
                        {
                            if (Profiles[SelectedItem] == ActiveProfiles[i])
                                add = false;
                        }
                    }
                    if (add)
                        ActiveProfiles.Add(Profiles[SelectedItem]);
                    Profiles[SelectedItem].inActiveProfiles = true;



                }//add






                CheckIfReleased();
                previousKeyboardState = state;


            }//Edit Profiles
            #endregion
            #region Edit Maps
            // Map screen: SelectedItem indexes AllMaps. From here a map can be added to the
            // rotation, the rounds per match changed, the map credits shown or the rotation opened
            // for removal, and the rotation saved on leaving.
            if (MenuState == "Edit Maps")
            {
                state = Keyboard.GetState();
                #region GamePads
                for (int i = 0; i <= 3; i++)
                {

                    gamePadState = GamePad.GetState((PlayerIndex)i);


                    MenuKeyTimer++;
                    if (gamePadState.IsConnected)
                    {
                        // Y opens the map credits only while at least one profile exists. The
                        // credits block runs later in this same call, and the flag keeps it from
                        // closing on this press.
                        if (gamePadState.Buttons.Y == ButtonState.Pressed && JustPressedButton == false && Profiles.Count > 0)
                        {
                            PreviousButton = "Y";
                            JustPressedButton = true;
                            MenuState = "Map Credits";
                        }

                        
                        // RoundsPerMatch is kept within 2..20. LS lowers it only while it is above
                        // 2, and RS raises it only while it is below 20, so 2 and 20 act as fixed
                        // ends.
                        if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "LS";
                            JustPressedButton = true;

                          if(RoundsPerMatch>2)
                              RoundsPerMatch--;
                          

                        }//rounds down

                        if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "RS";
                            JustPressedButton = true;

                            if (RoundsPerMatch < 20)
                                RoundsPerMatch++;
                          

                        }//rounds up



                        // Back saves the rotation and returns with the main-menu cursor on row 3,
                        // the map row.
                        if (gamePadState.Buttons.Back == ButtonState.Pressed && JustPressedButton == false)
                        {

                            
                            SelectedItem = 3;
                            SaveMapCycle();
                            MenuState = "MainMenu";


                        }

                        // B does the same as Back and also records the button and sets the flag.
                        if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false )
                        {

                            PreviousButton = "B";
                            JustPressedButton = true;
                            SelectedItem = 3;
                            SaveMapCycle();
                            MenuState = "MainMenu";


                        }


                        // Adds the highlighted map to the end of MapCycle only when no entry
                        // matches it with ==, so the rotation never holds the same map twice
                        // however long A is held. The first entry of MapCycle is the map a match
                        // starts on.
                        if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false)
                        {

                            
                            bool add = true;

                            if (MapCycle.Count > 0)
                            {
                                for (int j = 0; j < MapCycle.Count; j++)
                                {
                                    if (AllMaps[SelectedItem] == MapCycle[j])
                                        add = false;
                                }
                            }
                            if (add)
                                MapCycle.Add(AllMaps[SelectedItem]);
                          
                        }


                        if (gamePadState.DPad.Up == ButtonState.Pressed && JustPressedButton == false && SelectedItem > 0 || gamePadState.ThumbSticks.Left.Y > 0.5 && JustPressedButton == false && SelectedItem > 0)
                        {
                            PreviousButton = "Up";
                            JustPressedButton = true;
                            SelectedItem--;
                        }//up




                        if (gamePadState.DPad.Down == ButtonState.Pressed && JustPressedButton == false && SelectedItem < AllMaps.Count - 1 || gamePadState.ThumbSticks.Left.Y < -0.5 && JustPressedButton == false && SelectedItem < AllMaps.Count - 1)
                        {
                            PreviousButton = "Down";
                            JustPressedButton = true;
                            SelectedItem++;
                        }//down

                        // Opens the rotation for removal and clamps the cursor, which indexes
                        // MapCycle there. For example, on map 6 with a three-map rotation,
                        // SelectedItem becomes 2.
                        if (gamePadState.DPad.Right == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.X > 0.5 && JustPressedButton == false)
                        {
                            PreviousButton = "Right";
                            JustPressedButton = true;
                            if (MapCycle.Count > 0)
                                MenuState = "Remove Maps";
                            if (MapCycle.Count > 0 && SelectedItem > MapCycle.Count - 1)
                                SelectedItem = MapCycle.Count - 1;

                        }


                    }
                }//gamepad

                #endregion





                // Escape saves the rotation and puts the main-menu cursor on row 5, the start row.
                if (state.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    SelectedItem = 5;
                    SaveMapCycle();
                    MenuState = "MainMenu";
                }//escape





                // Keyboard up and down keep the cursor within 0..AllMaps.Count - 1.
                if (state.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up) && SelectedItem > 0)
                {
                    SelectedItem--;
                }//up






                if (state.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down) && SelectedItem < AllMaps.Count - 1)
                {
                    SelectedItem++;
                }//down

                // J and H change the rounds within the same 2..20 range as the shoulder buttons.
                if (state.IsKeyDown(Keys.J) && previousKeyboardState.IsKeyUp(Keys.J))
                {

                    if (RoundsPerMatch < 20)
                        RoundsPerMatch++;
                    

                }//roundsup

                if (state.IsKeyDown(Keys.H) && previousKeyboardState.IsKeyUp(Keys.H))
                {

                    if (RoundsPerMatch > 2)
                        RoundsPerMatch--;
                   

                }//roundsdown


                // C opens the map credits and, unlike pad Y, does not check the profile count.
                if ((state.IsKeyDown(Keys.C) && previousKeyboardState.IsKeyUp(Keys.C)))
                {
                    MenuState = "Map Credits";
                }//map credits




                // Keyboard Right works like the pad right: it opens the rotation list and clamps
                // the cursor to it.
                if (state.IsKeyDown(Keys.Right) && previousKeyboardState.IsKeyUp(Keys.Right))
                {
                    if (MapCycle.Count > 0)
                        MenuState = "Remove Maps";
                    if (MapCycle.Count > 0 && SelectedItem > MapCycle.Count - 1)
                        SelectedItem = MapCycle.Count - 1;
                }//right




                // Enter adds the highlighted map with the same duplicate scan, and only while
                // AllMaps is not empty.
                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) && AllMaps.Count > 0)
                {

                    bool add = true;

                    if (MapCycle.Count > 0)
                    {
                        for (int i = 0; i < MapCycle.Count; i++)
                        {
                            if (AllMaps[SelectedItem] == MapCycle[i])
                                add = false;
                        }
                    }
                    if (add)
                        MapCycle.Add(AllMaps[SelectedItem]);



                }//add






                CheckIfReleased();
                previousKeyboardState = state;



            }//Edit Maps
            #endregion
            #region RemoveProfile
            // Active-list screen: SelectedItem indexes ActiveProfiles. Removing an entry takes the
            // profile out of the active list only. Leaving to the left returns to the full profile
            // list.
            if (MenuState == "Remove Profiles")
            {

                state = Keyboard.GetState();
                #region GamePads
                for (int i = 0; i <= 3; i++)
                {

                    gamePadState = GamePad.GetState((PlayerIndex)i);


                    MenuKeyTimer++;
                    if (gamePadState.IsConnected)
                    {





                        // Back and B save both profile lists and return with the main-menu cursor
                        // on row 4.
                        if (gamePadState.Buttons.Back == ButtonState.Pressed && JustPressedButton == false)
                        {

                            PreviousButton = "Back";
                            JustPressedButton = true;
                            SelectedItem = 4;
                            SaveProfiles();
                            SaveActiveProfiles();
                            MenuState = "MainMenu";


                        }
                        if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "B";
                            JustPressedButton = true;
                            SelectedItem = 4;
                            SaveProfiles();
                            SaveActiveProfiles();
                            MenuState = "MainMenu";


                        }

                        // The highlighted entry is removed only from the active list; the profile
                        // itself remains in Profiles. The cursor then moves up one entry, unless it
                        // is on the first.
                        if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && ActiveProfiles.Count > 0)
                        {
                            PreviousButton = "A";
                            JustPressedButton = true;


                            // For example, with three active profiles and the cursor on 2, removal
                            // leaves two and the cursor moves to 1. With the cursor on 0 it stays
                            // at 0, now on the entry that moved up.
                            ActiveProfiles.RemoveAt(SelectedItem);
                            if (SelectedItem > 0) SelectedItem--;
                        }







                        // The cursor goes back to indexing Profiles, so it is clamped to that
                        // list. The profile block sits earlier in the method and handles input
                        // from the next call on.
                        if (gamePadState.DPad.Left == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.X < -0.5 && JustPressedButton == false)
                        {
                            PreviousButton = "Left";
                            JustPressedButton = true;
                            if (SelectedItem > Profiles.Count - 1)
                                SelectedItem = Profiles.Count - 1;
                            MenuState = "Edit Profiles";
                        }






                        // Pad up and down keep the cursor within 0..ActiveProfiles.Count - 1.
                        if (gamePadState.DPad.Up == ButtonState.Pressed && JustPressedButton == false && SelectedItem > 0 || gamePadState.ThumbSticks.Left.Y > 0.5 && JustPressedButton == false && SelectedItem > 0)
                        {
                            PreviousButton = "Up";
                            JustPressedButton = true;
                            SelectedItem--;

                        }



                        if (gamePadState.DPad.Down == ButtonState.Pressed && JustPressedButton == false && SelectedItem < ActiveProfiles.Count - 1 || gamePadState.ThumbSticks.Left.Y < -0.5 && JustPressedButton == false && SelectedItem < ActiveProfiles.Count - 1)
                        {
                            PreviousButton = "Down";
                            JustPressedButton = true;
                            SelectedItem++;
                        }










                    }
                }//gamepad

                #endregion




                // Escape saves both lists but leaves SelectedItem unchanged. The main menu
                // therefore opens on the row whose number equals the current active-list position.
                if (state.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    SaveProfiles();
                    SaveActiveProfiles();
                    MenuState = "MainMenu";

                }


                if (state.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up) && SelectedItem > 0)
                {
                    SelectedItem--;
                }//up






                // Keyboard down stops at the last active entry.
                if (state.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down) && SelectedItem < ActiveProfiles.Count - 1)
                {
                    SelectedItem++;

                }//down






                // Keyboard Left clamps the cursor to Profiles and returns to the profile screen,
                // the same as pad left.
                if (state.IsKeyDown(Keys.Left) && previousKeyboardState.IsKeyUp(Keys.Left))
                {
                    if (SelectedItem > Profiles.Count - 1)
                        SelectedItem = Profiles.Count - 1;
                    MenuState = "Edit Profiles";
                }//left







                // The keyboard removal requires a non-empty active list, as pad A does.
                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) && ActiveProfiles.Count > 0)
                {
                    ActiveProfiles.RemoveAt(SelectedItem);
                    if (SelectedItem > 0) SelectedItem--;

                }








                CheckIfReleased();
                previousKeyboardState = state;




            }//Remove Profiles
            #endregion
            #region Remove Maps
            // Rotation screen: SelectedItem indexes MapCycle. Removing an entry takes the map out
            // of the rotation only. Leaving to the left returns to the full map list.
            if (MenuState == "Remove Maps")
            {

                state = Keyboard.GetState();
                #region GamePads
                for (int i = 0; i <= 3; i++)
                {

                    gamePadState = GamePad.GetState((PlayerIndex)i);


                    MenuKeyTimer++;
                    if (gamePadState.IsConnected)
                    {





                        // Back and B save the rotation and return with the main-menu cursor on row
                        // 3.
                        if (gamePadState.Buttons.Back == ButtonState.Pressed && JustPressedButton == false)
                        {
                            SaveMapCycle();
                            PreviousButton = "Back";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                            SelectedItem = 3;


                        }
                        if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false)
                        {
                            SelectedItem = 3;
                            SaveMapCycle();
                            PreviousButton = "B";
                            JustPressedButton = true;
                            MenuState = "MainMenu";


                        }

                        // The highlighted map is removed only from the rotation; AllMaps is
                        // untouched. The cursor then moves up one entry, unless it is on the first.
                        if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && MapCycle.Count > 0)
                        {
                            PreviousButton = "A";
                            JustPressedButton = true;


                            // For example, with a four-map rotation and the cursor on 3, removal
                            // leaves three maps and the cursor moves to 2. Removing the last
                            // remaining map leaves the cursor at 0.
                            MapCycle.RemoveAt(SelectedItem);
                            if (SelectedItem > 0) SelectedItem--;
                        }







                        // The cursor goes back to indexing AllMaps, so it is clamped to that list.
                        // The pad path does not save the rotation here.
                        if (gamePadState.DPad.Left == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.X < -0.5 && JustPressedButton == false)
                        {
                            PreviousButton = "Left";
                            JustPressedButton = true;
                            if (SelectedItem > AllMaps.Count - 1)
                                SelectedItem = AllMaps.Count - 1;
                            MenuState = "Edit Maps";
                        }






                        // Pad up and down keep the cursor within 0..MapCycle.Count - 1.
                        if (gamePadState.DPad.Up == ButtonState.Pressed && JustPressedButton == false && SelectedItem > 0 || gamePadState.ThumbSticks.Left.Y > 0.5 && JustPressedButton == false && SelectedItem > 0)
                        {
                            PreviousButton = "Up";
                            JustPressedButton = true;
                            SelectedItem--;

                        }



                        if (gamePadState.DPad.Down == ButtonState.Pressed && JustPressedButton == false && SelectedItem < MapCycle.Count - 1 || gamePadState.ThumbSticks.Left.Y < -0.5 && JustPressedButton == false && SelectedItem < MapCycle.Count - 1)
                        {
                            PreviousButton = "Down";
                            JustPressedButton = true;
                            SelectedItem++;
                        }










                    }
                }//gamepad

                #endregion




                // Escape saves the rotation and leaves SelectedItem unchanged, so the main menu
                // opens on the row matching the current rotation position.
                if (state.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    SaveMapCycle();
                    MenuState = "MainMenu";

                }


                if (state.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up) && SelectedItem > 0)
                {
                    SelectedItem--;
                }//up






                if (state.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down) && SelectedItem < MapCycle.Count - 1)
                {
                    SelectedItem++;

                }//down






                // Keyboard Left also saves the rotation before returning to the map screen, which
                // the pad left does not.
                if (state.IsKeyDown(Keys.Left) && previousKeyboardState.IsKeyUp(Keys.Left))
                {
                    if (SelectedItem > AllMaps.Count - 1)
                        SelectedItem = AllMaps.Count - 1;
                    SaveMapCycle();
                    MenuState = "Edit Maps";
                }//left







                // Enter removes the highlighted rotation entry and moves the cursor the same way
                // as pad A.
                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) && MapCycle.Count > 0)
                {
                    MapCycle.RemoveAt(SelectedItem);
                    if (SelectedItem > 0) SelectedItem--;

                }








                CheckIfReleased();
                previousKeyboardState = state;




            }//Remove Maps

            #endregion
            #region Create Profile
            // Name entry: ASCII_CODE holds the letter under the cursor and cycles through 65..90,
            // the codes for A to Z. TempName holds the letters already accepted. Saving adds a new
            // Ship whose colour is 0, unless the name is taken, and then clears the entry.
            if (MenuState == "Create Profile")
            {

                state = Keyboard.GetState();
                #region GamePads
                for (int i = 0; i <= 3; i++)
                {

                    gamePadState = GamePad.GetState((PlayerIndex)i);


                    MenuKeyTimer++;
                    if (gamePadState.IsConnected)
                    {





                        // Back leaves without saving and does not clear TempName or ASCII_CODE, so
                        // a partly typed name is still there the next time this screen opens.
                        if (gamePadState.Buttons.Back == ButtonState.Pressed && JustPressedButton == false)
                        {

                            PreviousButton = "Back";
                            JustPressedButton = true;
                            MenuState = "Edit Profiles";


                        }//back

                        // Pad Start saves TempName as typed, without the letter under the cursor.
                        // With "AB" typed and the cursor on 67, for example, the saved name is
                        // "AB".
                        if (gamePadState.Buttons.Start == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "Start";
                            JustPressedButton = true;
                            // A profile whose name already exists is not added again. A new
                            // profile starts with colour 0.
                            bool exists = false;
                            for (int j = 0; j < Profiles.Count; j++)
                            {
                                if (TempName == Profiles[j].Name)
                                    exists = true;
                            }
                            if (!exists)
                                Profiles.Add(new Ship(TempName, 0));
                            // Whether or not the name was added, the buffer empties and the cursor
                            // returns to 65, so the next entry starts from A.
                            TempName = "";
                            ASCII_CODE = 65;
                            MenuState = "Edit Profiles";


                        }//save


                        // A name holds at most 15 letters: a letter is appended only while Length
                        // < 15. At 14 one more gives 15, and after that A does nothing.
                        if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && TempName.Length < 15)
                        {
                            PreviousButton = "A";
                            JustPressedButton = true;

                            TempName += (char)ASCII_CODE;




                        }

                        // The Length > 0 guard keeps Substring in range. With "ABC", B leaves
                        // "AB".
                        if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false && TempName.Length > 0)
                        {
                            PreviousButton = "B";
                            JustPressedButton = true;

                            TempName = TempName.Substring(0, TempName.Length - 1);



                        }

                        // Up steps to the next letter code, for example 65 to 66, and wraps from
                        // 90 back to 65.
                        if (gamePadState.DPad.Up == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.Y > 0.5 && JustPressedButton == false)
                        {
                            PreviousButton = "Up";
                            JustPressedButton = true;

                            if (ASCII_CODE < 90)
                                ASCII_CODE++;
                            else
                                ASCII_CODE = 65;


                        }///up

                        // Down steps back, wrapping from 65 to 90.
                        if (gamePadState.DPad.Down == ButtonState.Pressed && JustPressedButton == false || gamePadState.ThumbSticks.Left.Y < -0.5 && JustPressedButton == false)
                        {
                            PreviousButton = "Down";
                            JustPressedButton = true;
                            if (ASCII_CODE > 65)
                                ASCII_CODE--;
                            else
                                ASCII_CODE = 90;
                        }
                    }
                }//gamepad

                #endregion




                // Escape cancels and keeps the typed name, like pad Back.
                if (state.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    MenuState = "Edit Profiles";

                }


                // Keyboard Up and Down cycle the letter with the same wrap as the pad.
                if (state.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up))
                {
                    if (ASCII_CODE < 90)
                        ASCII_CODE++;
                    else
                        ASCII_CODE = 65;
                }//up






                if (state.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down))
                {
                    if (ASCII_CODE > 65)
                        ASCII_CODE--;
                    else
                        ASCII_CODE = 90;

                }//down






                // Enter appends the letter under the cursor under the same 15-letter limit as pad
                // A.
                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) && TempName.Length < 15)
                {
                    TempName += (char)ASCII_CODE;

                }




                // Space saves TempName plus the letter under the cursor, so the highlighted letter
                // counts as the last one. "AB" with the cursor on 67 saves "ABC". The duplicate
                // test uses that same combined string.
                if (state.IsKeyDown(Keys.Space) && previousKeyboardState.IsKeyUp(Keys.Space))
                {
                    bool exists = false;
                    for (int i = 0; i < Profiles.Count; i++)
                    {
                        if (TempName + (char)ASCII_CODE == Profiles[i].Name)
                            exists = true;

                    }
                    if (!exists)
                        Profiles.Add(new Ship(TempName + (char)ASCII_CODE, 0));
                    TempName = "";
                    ASCII_CODE = 65;
                    MenuState = "Edit Profiles";

                }









                // Backspace removes the last letter, with the same Length > 0 guard as pad B.
                if (state.IsKeyDown(Keys.Back) && previousKeyboardState.IsKeyUp(Keys.Back) && TempName.Length > 0)
                {
                    TempName = TempName.Substring(0, TempName.Length - 1);

                }








                CheckIfReleased();
                previousKeyboardState = state;




            }//create profile

            #endregion
            #region Delete Profile
            // Confirmation for deleting Profiles[SelectedItem]: active entries whose Name matches
            // it are removed, then the profile itself. Confirming always returns to the profile
            // screen, and B or Escape return without deleting.
            if (MenuState == "Delete Profile")
            {

                state = Keyboard.GetState();
                #region GamePads
                for (int i = 0; i <= 3; i++)
                {

                    gamePadState = GamePad.GetState((PlayerIndex)i);


                    MenuKeyTimer++;
                    if (gamePadState.IsConnected)
                    {



                        if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false)
                        {

                            PreviousButton = "B";
                            JustPressedButton = true;
                            MenuState = "Edit Profiles";


                        }//back
                        // The pad path removes matching active entries by Name during a forward
                        // scan, then removes the profile.
                        if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false && Profiles.Count > 0)
                        {
                            PreviousButton = "A";
                            JustPressedButton = true;


                            if (Profiles.Count > 0)
                            {
                                for (int j = 0; j < ActiveProfiles.Count; j++)
                                {
                                    if (Profiles[SelectedItem].Name == ActiveProfiles[j].Name)
                                        ActiveProfiles.RemoveAt(j);
                                }
                            }
                            if (Profiles.Count > 0)
                            {
                                
                                // The cursor stays, or moves up when the last profile was removed.
                                Profiles.RemoveAt(SelectedItem);
                                if (SelectedItem > 0 && SelectedItem == Profiles.Count) SelectedItem--;
                            }
                            MenuState = "Edit Profiles";
                        }



                    }
                }//gamepad

                #endregion



                if (state.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    MenuState = "Edit Profiles";

                }


                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter))
                {


                    // The keyboard path remembers the name first. rem starts at 1000 to mark that
                    // nothing matched. The scan keeps the last matching index, and at most one
                    // active entry is removed. For example, a match at index 1 gives rem 1 and
                    // RemoveAt(1).
                    string temp = Profiles[SelectedItem].Name;

                    int rem = 1000;

                    if (Profiles.Count > 0)
                    {
                        for (int i = 0; i < ActiveProfiles.Count; i++)
                        {
                            if (temp == ActiveProfiles[i].Name)
                                rem = i;

                        }

                        if (rem != 1000)
                            ActiveProfiles.RemoveAt(rem);



                    }
                    if (Profiles.Count > 0)
                    {
                      
                        Profiles.RemoveAt(SelectedItem);
                        // For example, with three profiles and the cursor on 2, removal leaves
                        // Count 2, which equals SelectedItem, so it becomes 1. With one profile
                        // and the cursor on 0, Count becomes 0 but SelectedItem > 0 fails, so it
                        // stays 0.
                        if (SelectedItem > 0 && SelectedItem == Profiles.Count) SelectedItem--;
                    }
                    MenuState = "Edit Profiles";

                }


                CheckIfReleased();
                previousKeyboardState = state;




            }//delete Profile

            #endregion
            #region Show Stats
            // Stats view: A, B, X, Y, Back, Enter or Escape each return to the profile screen
            // without changing data. That block sits earlier in the method, so it takes input from
            // the next call on.
            if (MenuState == "Show Stats")
            {

                state = Keyboard.GetState();
                #region GamePads
                for (int i = 0; i <= 3; i++)
                {

                    gamePadState = GamePad.GetState((PlayerIndex)i);


                    MenuKeyTimer++;
                    if (gamePadState.IsConnected)
                    {


                        if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "A";
                            JustPressedButton = true;
                            MenuState = "Edit Profiles";
                        }//A
                        if (gamePadState.Buttons.Back == ButtonState.Pressed && JustPressedButton == false)
                        {

                            PreviousButton = "Back";
                            JustPressedButton = true;
                            MenuState = "Edit Profiles";
                        }
                        if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "B";
                            JustPressedButton = true;
                            MenuState = "Edit Profiles";
                        }//back
                        if (gamePadState.Buttons.X == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "X";
                            JustPressedButton = true;
                            MenuState = "Edit Profiles";
                        }//X
                        if (gamePadState.Buttons.Y == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "Y";
                            JustPressedButton = true;
                            MenuState = "Edit Profiles";
                        }//Y

                    }
                }//gamepad

                #endregion






                // && binds tighter than ||, so Enter and Escape are each tested for their own
                // up-to-down change.
                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) || state.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    MenuState = "Edit Profiles";
                }//escape




                CheckIfReleased();
                previousKeyboardState = state;



            }//Show Stats

            #endregion
            #region General Credits

            // Credits view: any of the listed buttons or keys returns to the main menu.
            // SelectedItem is untouched, so the cursor is back on row 7.
            if (MenuState == "General Credits")
            {

                state = Keyboard.GetState();
                #region GamePads
                for (int i = 0; i <= 3; i++)
                {

                    gamePadState = GamePad.GetState((PlayerIndex)i);


                    MenuKeyTimer++;
                    if (gamePadState.IsConnected)
                    {


                        if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "A";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                        }//A
                        if (gamePadState.Buttons.Back == ButtonState.Pressed && JustPressedButton == false)
                        {

                            PreviousButton = "Back";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                        }
                        if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "B";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                        }//back
                        if (gamePadState.Buttons.X == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "X";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                        }//X
                        if (gamePadState.Buttons.Y == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "Y";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                        }//Y

                    }
                }//gamepad

                #endregion






                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) || state.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    MenuState = "MainMenu";
                }//escape




                CheckIfReleased();
                previousKeyboardState = state;



            }//General Credits

            #endregion
            #region Map Credits

            // Map credits view: any of the listed buttons or keys returns to the map screen with
            // the map cursor unchanged.
            if (MenuState == "Map Credits")
            {

                state = Keyboard.GetState();
                #region GamePads
                for (int i = 0; i <= 3; i++)
                {

                    gamePadState = GamePad.GetState((PlayerIndex)i);


                    MenuKeyTimer++;
                    if (gamePadState.IsConnected)
                    {


                        if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "A";
                            JustPressedButton = true;
                            MenuState = "Edit Maps";
                        }//A
                        if (gamePadState.Buttons.Back == ButtonState.Pressed && JustPressedButton == false)
                        {

                            PreviousButton = "Back";
                            JustPressedButton = true;
                            MenuState = "Edit Maps";
                        }
                        if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "B";
                            JustPressedButton = true;
                            MenuState = "Edit Maps";
                        }//back
                        if (gamePadState.Buttons.X == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "X";
                            JustPressedButton = true;
                            MenuState = "Edit Maps";
                        }//X
                        if (gamePadState.Buttons.Y == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "Y";
                            JustPressedButton = true;
                            MenuState = "Edit Maps";
                        }//Y

                    }
                }//gamepad

                #endregion






                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) || state.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    MenuState = "Edit Maps";
                }//escape




                CheckIfReleased();
                previousKeyboardState = state;



            }//Map Credits

            #endregion
            #region APWarning

            // The warning shown when starting with fewer than two active profiles returns to the
            // main menu on any listed button.
            if (MenuState == "APWarning")
            {

                state = Keyboard.GetState();
                #region GamePads
                for (int i = 0; i <= 3; i++)
                {

                    gamePadState = GamePad.GetState((PlayerIndex)i);


                    MenuKeyTimer++;
                    if (gamePadState.IsConnected)
                    {


                        // When this screen is reached from the main menu in the same call, the
                        // flag set there blocks pad A, and the stored keyboard state hides the
                        // Enter. So the press that caused the warning does not close it.
                        if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "A";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                        }//A
                        if (gamePadState.Buttons.Back == ButtonState.Pressed && JustPressedButton == false)
                        {

                            PreviousButton = "Back";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                        }
                        if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "B";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                        }//back
                        if (gamePadState.Buttons.X == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "X";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                        }//X
                        if (gamePadState.Buttons.Y == ButtonState.Pressed && JustPressedButton == false)
                        {
                            PreviousButton = "Y";
                            JustPressedButton = true;
                            MenuState = "MainMenu";
                        }//Y

                    }
                }//gamepad

                #endregion






                // Enter or Escape return to the main menu with SelectedItem still 5, the start
                // row.
                if (state.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) || state.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    MenuState = "MainMenu";
                }//escape




                // As on every screen, CheckIfReleased runs before the keyboard state is stored for
                // the next call.
                CheckIfReleased();
                previousKeyboardState = state;



            }//APWarning

            #endregion






        }//MenuKeys
    }//game1class
}//namespace
