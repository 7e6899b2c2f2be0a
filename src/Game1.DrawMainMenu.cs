/*
 * Draws one frame of whichever menu screen MenuState names, then reads input for it through
 * MenuKeys, so the caller must run it every frame while a menu is up. Before it picks a screen, it
 * resets level textures, puts back saved ship colors, reads the title-safe option and rebuilds
 * SortedProfiles and LMSProfiles from ActiveProfiles. Each screen then runs the same sequence:
 * fade-in step, clear, sprite batch opened with the camera transform, blink counter step, snow
 * update, backdrop, snow, scroller, screen text, End, then MenuKeys. The screen tests are separate
 * ifs rather than else-ifs, so if MenuState changes inside one branch, any later branch whose test
 * now matches also draws in the same call. The main menu and the profile, map and name-entry
 * screens also count LoadingTimer up to 40 before handing over to StartupLevel.
 */
#region Includes
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
#endregion

namespace GravityFighters
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Called once per frame. Screens share their fields across frames: introcounter,
        /// flashcounter, SelectedItem, LoadingTimer and MenuScrollerX carry over from one call to
        /// the next.
        /// </summary>
        public void DrawMainMenu()
        {
            // Each menu frame releases the level textures and replaces them with new 1x1
            // textures, so no level graphics are held while a menu is shown.
            if (BackgroundTexture != null) BackgroundTexture.Dispose();
            if (collisionTexture != null) collisionTexture.Dispose();
            if (undestructable != null) undestructable.Dispose();
            if (ContentTexture != null) ContentTexture.Dispose();
            if (ContentTexture3p != null) ContentTexture3p.Dispose();
            if (WaterTexture != null) WaterTexture.Dispose();
            BackgroundTexture = new Texture2D(this.GraphicsDevice, 1, 1);
            collisionTexture = new Texture2D(this.GraphicsDevice, 1, 1);
            undestructable = new Texture2D(this.GraphicsDevice, 1, 1);
            ContentTexture = new Texture2D(this.GraphicsDevice, 1, 1);
            ContentTexture3p = new Texture2D(this.GraphicsDevice, 1, 1);
            WaterTexture = new Texture2D(this.GraphicsDevice, 1, 1);
            
            
            // A non-empty OldColors holds ship colors saved elsewhere. Its first four entries are
            // copied back to ships 0 to 3 and the list is cleared, so the restore runs once per
            // fill rather than every frame.
            if (OldColors.Count > 0)
            {
                myShip[0].ColorID = OldColors[0];
                myShip[1].ColorID = OldColors[1];
                myShip[2].ColorID = OldColors[2];
                myShip[3].ColorID = OldColors[3];
                OldColors.Clear();
            }
            // The title-safe flag is read from the selected sub-option of menu entry 8, and only
            // the text "Yes" turns it on. The read is skipped while MainMenu is empty, which
            // happens before AddMenuContent first fills it and after a screen clears it on the way
            // out.
            if (MainMenu.Count > 0)
            {
                if (MainMenu[8].subList[MainMenu[8].Selected] == "Yes")
                    TitleSafe = true;
                else
                    TitleSafe = false;
            }
           

            // SortedProfiles is emptied and refilled every frame, so it always starts the game
            // with the same entries and order as ActiveProfiles.
            SortedProfiles.Clear();



            // A dim brass tint for entries that are not highlighted. The selected entry is drawn
            // again over it in bright yellow.
            Color brasslight = new Color(150, 150, 0);


            // The water start position goes back to zero on every menu frame, so each level begins
            // from zero.
            WaterStartPos = 0;
            //Put the currently active players into the sortedprofile
            //List, which will be used to order the players based on rounds won, later.

            for (int A = 0; A < ActiveProfiles.Count; A++)
			{
                SortedProfiles.Add(ActiveProfiles[A]);
			}

            // LMSProfiles is a second list that gets the same entries as ActiveProfiles. It is
            // rebuilt every frame, like SortedProfiles.
            LMSProfiles.Clear();
            for (int A = 0; A < ActiveProfiles.Count; A++)
            {
                LMSProfiles.Add(ActiveProfiles[A]);
            }
            IsLMS = false;
            // The flag turns on at five or more active profiles. For example, four active profiles
            // leave IsLMS false and five set it true.
            if (ActiveProfiles.Count >= 5)
                IsLMS = true;



            // Each screen branch sets both of these itself: a selectionLength of 22 gives rows 44
            // pixels apart.
            int listHeight;
            int selectionLength;

            // Main menu screen. The loop below never draws entry 0, so a selection of 0 is moved
            // to 1.
            if (MenuState == "MainMenu")
            {
                //Selected item = 1 if 0
                if (SelectedItem == 0)
                    SelectedItem = 1;
                // The flag is set on every main menu frame, whether or not a map change is
                // pending.
                StartinUpMap = true;
                //Load content
                if (!AllIsLoaded)
                {
                    // Saved data is loaded only on the first main menu frame, because AllIsLoaded
                    // guards it. ProfileStats is replaced only when the saved text is non-empty,
                    // so an empty result keeps its current value.
                    string savedProfiles = "";
                    savedProfiles = this.LoadString("Gravity Fighters Save Data", "Profiles.txt");
                    if(savedProfiles != "")
                    {
                        ProfileStats = savedProfiles;
                    }
                    //Gets the latest cycle of maps
                    LoadMapCycle();
                    LoadProfiles();
                    LoadActiveProfiles();


                    AllIsLoaded = true;
                    // If no profiles exist after loading, four default profiles are made and the
                    // first two are activated. That gives two active players.
                    if (Profiles.Count <= 0 )
                    {
                        Profiles.Add(new Ship("ACEPILOT", 1));
                        Profiles.Add(new Ship("LOONRANGER", 2));
                        Profiles.Add(new Ship("TONTO", 3));
                        Profiles.Add(new Ship("STEVIE", 4));
                        ActiveProfiles.Add(Profiles[0]);
                        ActiveProfiles.Add(Profiles[1]);
                    }
                }
                // MusicVolume is a percentage, while MediaPlayer.Volume takes 0 to 1. For example,
                // 50 becomes 0.5.
                MediaPlayer.Volume = MusicVolume / 100f;

                // The fade-in counter rises by 2 per frame until it reaches 255 or more. Starting
                // from 0, it goes 254, then 256, and stops after 128 frames.
                if (introcounter < 255)
                    introcounter += 2;

                //Resets profile keys to something unique
                for (int i = 0; i < Profiles.Count; i++)
                {
                    // Profile IDs are renumbered to list positions every frame. After the profile
                    // at index 1 of four is removed, the former indexes 2 and 3 get IDs 1 and 2.
                    Profiles[i].ProfileID = i;
                }
                GraphicsDevice.Clear(Color.Black);

                // With FrontToBack sorting, which sprite covers which is set by each Draw's
                // layerDepth argument, not by call order. The backdrop uses 0.0, and the ship hull
                // and stripe use 0.99 and 1.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null,null, null, cam.get_transformation(GraphicsDevice));
                // The blink counter loops from 0 to twice flashtime, and a selection is
                // highlighted while the counter is above flashtime. If flashtime were 20, the
                // counter would run 1 to 40 and then 0, and the highlight would show on 20 of
                // every 41 frames.
                flashcounter++;
                if (flashcounter > flashtime * 2)
                    flashcounter = 0;

                // The menu entries are built on demand. Clearing MainMenu when leaving makes them
                // be built again on return.
                if (MainMenu.Count <= 0)
                    AddMenuContent();

                selectionLength = 22;
                listHeight = selectionLength * 2;
                // Down to up from middle of screen.
                int screenPos = GraphicsDevice.Viewport.Height / 2;
                // The list is centered vertically on the entry count, at 20 pixels per entry, then
                // moved up 50. A 720-pixel viewport with 10 entries gives 360 - 100 - 50 = 210.
                int screenPos2 = screenPos - (MainMenu.Count * 20) / 2 - 50;

                //Computes the snow and updates the particles
                menusnow.Update();

                // While fading in, the backdrop is tinted a gray equal to introcounter, so it
                // brightens from black. It is scaled by viewport width over 1920, so a 1280-wide
                // viewport draws it at about 0.667.
                if (introcounter < 255)
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(introcounter, introcounter, introcounter, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                else
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(255, 255, 255, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                //Draw the snow
                menusnow.Draw(ref spriteBatch, ref snowTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);

                // Title and menu text appear only once introcounter passes 200. From 0 at 2 per
                // frame, that takes about 100 frames.
                if (introcounter > 200)
                {
                    //Draws the text scroller behind
                    MenuScroller();
                    // The scroller position moves 4 pixels per frame after MenuScroller has drawn
                    // it.
                    MenuScrollerX += 4;

                    //Big title at the top :)
                    DrawCenteredString(ref scrollerfont, screenPos2 - 80, 1.0f, "-=GRAVITY FIGHTERS=-", Color.Yellow, 32);

                    //Other text
                    DrawCenteredString(ref font, screenPos2 - 40, 1.0f, "", Color.Yellow, 22);

                    //List menu
                    for (int i = 0; i < MainMenu.Count; i++)
                    {
                        // Row i is drawn at screenPos2 - 70 + i * 44, with the entry name followed
                        // by its chosen sub-option. With screenPos2 at 210, entry 3 lands at 210 -
                        // 70 + 132 = 272.
                        if (i != 0 && i != 4)
                            DrawCenteredString(ref font, screenPos2 - 70 + (i * listHeight), 0.9f, MainMenu[i].MenuName + MainMenu[i].subList[MainMenu[i].Selected], brasslight, 16);

                        if (i == 4)
                            DrawCenteredString(ref font, screenPos2 - 70 + (i * listHeight), 0.9f, MainMenu[i].MenuName + MainMenu[i].subList[MainMenu[i].Selected], brasslight, 16);

                        // During the lit half of the blink cycle, the selected row is drawn again
                        // over its brass copy, in yellow at full scale.
                        if (SelectedItem == i && flashcounter > flashtime && i != 4)
                            DrawCenteredString(ref font, screenPos2 - 70 + (i * listHeight), 1.0f, MainMenu[i].MenuName + MainMenu[i].subList[MainMenu[i].Selected], Color.Yellow, 16);

                        if (SelectedItem == i && flashcounter > flashtime && i == 4)
                            DrawCenteredString(ref font, screenPos2 - 70 + (i * listHeight), 1.0f, MainMenu[i].MenuName + MainMenu[i].subList[MainMenu[i].Selected], Color.Yellow, 16);
                    }
                }
                spriteBatch.End();
                // Input is read after End, so any change it makes to MenuState or the selection
                // shows up in drawing only from the next call, or in a later branch of this one.
                MenuKeys();
                // A positive LoadingTimer means a level start is under way. It goes up by one each
                // frame, with the loading display drawn each time, and at 40 the menu shuts down.
                // A timer set to 1 gets there after 39 frames.
                if (LoadingTimer > 0)
                {
                    LoadingTimer++;
                    Loading();
                    if (LoadingTimer >= 40)
                    {
                        //Changes menu
                        MediaPlayer.Stop();
                        menusnow.RemoveParticles();

                        // SaveMenu runs before MainMenu.Clear, so it is called while the menu
                        // entries still exist. Clearing the entries also makes AddMenuContent
                        // rebuild them when the main menu next shows.
                        SaveMenu();
                        MainMenu.Clear();
                        if (ChangeMap)
                        {
                            StartinUpMap = true;
                            
                        }
                        // StartupLevel is called on every frame that the timer is at 40 or above.
                        StartupLevel();
                        
                    }
                }
            }




            // Profile screens. Edit Profiles selects from all Profiles in the left column, and
            // Remove Profiles selects from ActiveProfiles in the right column.
            if (MenuState == "Edit Profiles" || MenuState == "Remove Profiles")
            {

                if (introcounter < 255)
                    introcounter += 2;

                GraphicsDevice.Clear(Color.Black);

                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
                flashcounter++;

                if (MenuState == "Edit Profiles")
                {
                    // The selection is held within the list range. With an empty list, Count - 1
                    // is -1, so the next check puts it back to 0.
                    if (SelectedItem > Profiles.Count - 1)
                    {
                        SelectedItem = Profiles.Count - 1;

                    }
                    if (SelectedItem < 0)
                    {
                        SelectedItem = 0;
                    }
                }
                if (MenuState == "Remove Profiles")
                {
                    if (SelectedItem > ActiveProfiles.Count - 1)
                    {
                        SelectedItem = ActiveProfiles.Count - 1;

                    }
                    if (SelectedItem < 0)
                    {
                        SelectedItem = 0;
                    }
                    // Once no active profiles are left, the screen falls back to Edit Profiles.
                    // The rest of this frame already draws that screen's instructions, and its
                    // range check waits until the next frame.
                    if (ActiveProfiles.Count <= 0)
                        MenuState = "Edit Profiles";
                }

                if (flashcounter > flashtime * 2)
                    flashcounter = 0;
                selectionLength = 22;
                listHeight = selectionLength * 2;
                // Down to up from middle of screen.
                int screenPos = GraphicsDevice.Viewport.Height / 2;
                // This anchor is 200 pixels above the vertical center, whatever the menu size. A
                // 720-pixel viewport gives 160.
                int screenPos2 = screenPos - 200;

                //Computes the snow and updates the particles
                menusnow.Update();

                if (introcounter < 255)
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(introcounter, introcounter, introcounter, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                else
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(255, 255, 255, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);

                //Draw the snow :D
                menusnow.Draw(ref spriteBatch, ref snowTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);

                //Draws the text scroller behind
                MenuScroller();
                MenuScrollerX += 4;

                if (MenuState == "Edit Profiles")
                    SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) - 320 - 50, screenPos2 - 160, 1.0f, "(A) Activate, (X) Delete, (Y) Show Stats (START) Create ", Color.Yellow);
                if (MenuState == "Edit Profiles")
                    SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) - 270, screenPos2 - 120, 1.0f, "(LB / RB to change color)", Color.Yellow);

                if (MenuState == "Remove Profiles")
                    DrawCenteredString(ref font, screenPos2 - 160, 1.0f, "(A) Deactivate ", Color.Yellow, 22);

                // Column headers sit 40 pixels above the first row. All profiles are listed on the
                // left of center and active ones on the right.
                SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) + 290, screenPos2 - 40, 1.0f, "PLAYERS IN GAME", Color.Yellow);
                SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) - 370 - 100, screenPos2 - 40, 1.0f, "ALL PLAYERS", Color.Yellow);
                if (Profiles.Count > 0)
                {
                    for (int i = 0; i < Profiles.Count; i++)
                    {
                        // A null name draws as empty text. Each row also draws a ship icon 20
                        // pixels lower: a white hull, then a stripe tinted by
                        // ProfileColors[ColorID], so every ColorID must be a valid index into
                        // ProfileColors.
                        SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) - 300 - 100, screenPos2 + (i * listHeight), 0.8f, Profiles[i].Name ?? "", brasslight);
                        if (MenuState == "Edit Profiles")
                            if (SelectedItem == i && flashcounter > flashtime)
                                SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) - 300 - 100, screenPos2 + (i * listHeight), 1.0f, Profiles[i].Name ?? "", Color.Yellow);
                        spriteBatch.Draw(ship, new Vector2((GraphicsDevice.Viewport.Width / 2) - 350 - 100, screenPos2 + (i * listHeight) + 20), new Rectangle(0, 0, ship.Width, ship.Height), Color.White, 0.0f, new Vector2(ship.Width / 2, ship.Height / 2), GlobalScaling, SpriteEffects.None, 0.99f);
                        spriteBatch.Draw(shipstripe, new Vector2((GraphicsDevice.Viewport.Width / 2) - 350 - 100, screenPos2 + (i * listHeight) + 20), new Rectangle(0, 0, ship.Width, ship.Height), ProfileColors[Profiles[i].ColorID], 0.0f, new Vector2(ship.Width / 2, ship.Height / 2), GlobalScaling, SpriteEffects.None, 1);
                    }
                }

                if (ActiveProfiles.Count > 0)
                {
                    for (int i = 0; i < ActiveProfiles.Count; i++)
                    {
                        if (ActiveProfiles.Count > 0)
                            SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) + 300, screenPos2 + (i * listHeight), 0.8f, ActiveProfiles[i].Name ?? "", brasslight);

                    }
                }

                // On Remove Profiles, the selected active profile blinks in yellow over its brass
                // entry.
                for (int i = 0; i < ActiveProfiles.Count; i++)
                {
                    SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) + 300, screenPos2 + (i * listHeight), 0.8f, ActiveProfiles[i].Name ?? "", brasslight);
                    if (MenuState == "Remove Profiles")
                        if (SelectedItem == i && flashcounter > flashtime)
                            SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) + 300, screenPos2 + (i * listHeight), 1.0f, ActiveProfiles[i].Name ?? "", Color.Yellow);
                }
                spriteBatch.End();
                MenuKeys();
                // Same hand-over to a level as on the main menu, but without calling SaveMenu.
                if (LoadingTimer > 0)
                {
                    LoadingTimer++;
                    Loading();
                    if (LoadingTimer >= 40)
                    {
                        //Changes menu
                        MediaPlayer.Stop();
                        menusnow.RemoveParticles();
                        MainMenu.Clear();

                        StartupLevel();
                    }
                }
            }
            // Map screens use the same layout as the profile screens. AllMaps is listed on the
            // left for Edit Maps and MapCycle on the right for Remove Maps, with each map shown by
            // its frontTextureName.
            if (MenuState == "Edit Maps" || MenuState == "Remove Maps")
            {

                if (introcounter < 255)
                    introcounter += 2;


                GraphicsDevice.Clear(Color.Black);

                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
                flashcounter++;

                if (MenuState == "Edit Maps")
                {
                    // The selection is held within AllMaps on Edit Maps and within MapCycle on
                    // Remove Maps, and falls back to 0 when the list is empty.
                    if (SelectedItem > AllMaps.Count - 1)
                    {
                        SelectedItem = AllMaps.Count - 1;

                    }
                    if (SelectedItem < 0)
                    {
                        SelectedItem = 0;
                    }
                }
                if (MenuState == "Remove Maps")
                {
                    if (SelectedItem > MapCycle.Count - 1)
                    {
                        SelectedItem = MapCycle.Count - 1;

                    }
                    if (SelectedItem < 0)
                    {
                        SelectedItem = 0;
                    }
                    // Once the cycle is empty, the screen falls back to Edit Maps for the rest of
                    // this frame and from then on.
                    if (MapCycle.Count <= 0)
                        MenuState = "Edit Maps";
                }

                if (flashcounter > flashtime * 2)
                    flashcounter = 0;
                selectionLength = 22;
                listHeight = selectionLength * 2;
                // Down to up from middle of screen.
                int screenPos = GraphicsDevice.Viewport.Height / 2;
                int screenPos2 = screenPos - 200;

                //Computes the snow and updates the particles
                menusnow.Update();

                if (introcounter < 255)
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(introcounter, introcounter, introcounter, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                else
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(255, 255, 255, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);

                //Draw the snow :D
                menusnow.Draw(ref spriteBatch, ref snowTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);

                //Draws the text scroller behind
                MenuScroller();
                MenuScrollerX += 4;

                if (MenuState == "Edit Maps")
                    SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) - 320 - 150, screenPos2 - 160, 1.0f, "(A) Activate,  (LB / RB) Toggle rounds per match, (Y) Map Credits", Color.Yellow);
                // The current rounds-per-match setting is drawn beneath the button hints.
                if (MenuState == "Edit Maps")
                    SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) - 270, screenPos2 - 120, 1.0f, "Rounds per match: " + RoundsPerMatch, Color.Yellow);

                if (MenuState == "Remove Maps")
                    DrawCenteredString(ref font, screenPos2 - 160, 1.0f, "(A) Deactivate", Color.Yellow, 22);

                SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) + 300, screenPos2 - 40, 1.0f, "MAP CYCLE", Color.Yellow);
                SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) - 370 - 30, screenPos2 - 40, 1.0f, "AVAILABLE MAPS", Color.Yellow);
                if (AllMaps.Count > 0)
                {
                    for (int i = 0; i < AllMaps.Count; i++)
                    {
                        SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) - 300 - 100, screenPos2 + (i * listHeight), 0.8f, AllMaps[i].frontTextureName ?? "", brasslight);
                        if (MenuState == "Edit Maps")
                            if (SelectedItem == i && flashcounter > flashtime)
                                SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) - 300 - 100, screenPos2 + (i * listHeight), 1.0f, AllMaps[i].frontTextureName ?? "", Color.Yellow);
                    }
                }

                if (MapCycle.Count > 0)
                {
                    for (int i = 0; i < MapCycle.Count; i++)
                    {
                        if (MapCycle.Count > 0)
                            SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) + 300, screenPos2 + (i * listHeight), 0.8f, MapCycle[i].frontTextureName ?? "", brasslight);

                    }
                }

                for (int i = 0; i < MapCycle.Count; i++)
                {
                    SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) + 300, screenPos2 + (i * listHeight), 0.8f, MapCycle[i].frontTextureName ?? "", brasslight);
                    if (MenuState == "Remove Maps")
                        if (SelectedItem == i && flashcounter > flashtime)
                            SimpleDrawString(ref font, (GraphicsDevice.Viewport.Width / 2) + 300, screenPos2 + (i * listHeight), 1.0f, MapCycle[i].frontTextureName ?? "", Color.Yellow);
                }
                spriteBatch.End();
                MenuKeys();
                // Same level hand-over as the profile screens: the timer counts to 40, then music,
                // snow and menu entries are cleared before StartupLevel.
                if (LoadingTimer > 0)
                {
                    LoadingTimer++;
                    Loading();
                    if (LoadingTimer >= 40)
                    {
                        //Changes menu
                        MediaPlayer.Stop();
                        menusnow.RemoveParticles();
                        MainMenu.Clear();

                        StartupLevel();
                    }
                }
            }
            // Name entry screen. TempName holds the letters entered so far, and ASCII_CODE is the
            // character code now offered as the next letter.
            if (MenuState == "Create Profile")
            {
                if (introcounter < 255)
                    introcounter += 2;
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
                flashcounter++;
                if (flashcounter > flashtime * 2)
                    flashcounter = 0;

                selectionLength = 22;
                listHeight = selectionLength * 2;
                // Down to up from middle of screen.
                int screenPos = GraphicsDevice.Viewport.Height / 2;
                // This anchor subtracts half of MainMenu.Count * 20, so it moves with how many
                // menu entries remain. With none, a 720-pixel viewport gives 360 - 0 - 250 = 110.
                int screenPos2 = screenPos - (MainMenu.Count * 20) / 2 - 250;
                // An out-of-range selection is stepped down by only one per frame. It can take
                // several frames to fall within ActiveProfiles.
                if (SelectedItem > ActiveProfiles.Count - 1)
                    SelectedItem--;

                //Computes the snow and updates the particles
                menusnow.Update();

                if (introcounter < 255)
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(introcounter, introcounter, introcounter, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                else
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(255, 255, 255, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                //Draw the snow :D
                menusnow.Draw(ref spriteBatch, ref snowTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);

                //Draws the text scroller behind
                MenuScroller();
                MenuScrollerX += 4;

                DrawCenteredString(ref font, screenPos2 - 40, 1.0f, "Create new profile:", Color.Yellow, 22);
                // This screen places text by half the preferred back buffer width, not by half the
                // viewport width as the other screens do.
                SimpleDrawString(ref font, (graphics.PreferredBackBufferWidth / 2) - 550, screenPos2 + 0, 1.0f, "Up / Down to change letter, A to add letter, B to remove letter, Start to finish", Color.Yellow);

                // TestChar is refreshed every frame from the current character code.
                TestChar = (char)ASCII_CODE;
                SimpleDrawString(ref font, (graphics.PreferredBackBufferWidth / 2) - 200, screenPos2 + 40, 1.0f, TempName, Color.Yellow);
                // The offered letter is drawn after TempName, over the plain name, while the
                // counter is above half of flashtime. If flashtime were 20, it would show on 30 of
                // every 41 frames.
                if (flashcounter > flashtime / 2)
                    SimpleDrawString(ref font, (graphics.PreferredBackBufferWidth / 2) - 200, screenPos2 + 40, 1.0f, TempName + ((char)ASCII_CODE), Color.Yellow);
                spriteBatch.End();
                MenuKeys();
                // Same level hand-over as the other screens that use LoadingTimer.
                if (LoadingTimer > 0)
                {
                    LoadingTimer++;
                    Loading();
                    if (LoadingTimer >= 40)
                    {
                        //Changes menu
                        MediaPlayer.Stop();
                        menusnow.RemoveParticles();
                        MainMenu.Clear();

                        StartupLevel();
                    }
                }
            }
            // Delete confirmation for Profiles[SelectedItem]. This branch does no range check, so
            // SelectedItem must already be a valid Profiles index when the state is entered.
            if (MenuState == "Delete Profile")
            {
                if (introcounter < 255)
                    introcounter += 2;

                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
                flashcounter++;
                if (flashcounter > flashtime * 2)
                    flashcounter = 0;

                selectionLength = 22;
                listHeight = selectionLength * 2;
                // Down to up from middle of screen.
                int screenPos = GraphicsDevice.Viewport.Height / 2;
                int screenPos2 = screenPos - (MainMenu.Count * 20) / 2 - 250;

                //Computes the snow and updates the particles
                menusnow.Update();

                if (introcounter < 255)
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(introcounter, introcounter, introcounter, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                else
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(255, 255, 255, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);

                //Draw the snow :D
                menusnow.Draw(ref spriteBatch, ref snowTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);

                //Draws the text scroller behind
                MenuScroller();
                MenuScrollerX += 4;

                // The profile's name is added straight into the prompt text.
                DrawCenteredString(ref font, screenPos2 - 40, 1.0f, "Are you sure you want to delete " + Profiles[SelectedItem].Name, Color.Yellow, 22);
                DrawCenteredString(ref font, screenPos2 + 0, 1.0f, "Press A to confirm, press B to cancel", Color.Yellow, 22);

                spriteBatch.End();
                // This screen has no LoadingTimer step. Any change of screen comes from MenuKeys.
                MenuKeys();
            }
            // Stats screen for Profiles[SelectedItem]. Like the delete prompt, it relies on the
            // selection already being a valid Profiles index.
            if (MenuState == "Show Stats")
            {
                if (introcounter < 255)
                    introcounter += 2;
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
                flashcounter++;
                if (flashcounter > flashtime * 2)
                    flashcounter = 0;

                selectionLength = 22;
                listHeight = selectionLength * 2;
                // Down to up from middle of screen.
                int screenPos = GraphicsDevice.Viewport.Height / 2;
                int screenPos2 = screenPos - (MainMenu.Count * 20) / 2 - 250;

                //Computes the snow and updates the particles
                menusnow.Update();

                if (introcounter < 255)
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(introcounter, introcounter, introcounter, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                else
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(255, 255, 255, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                //Draw the snow
                menusnow.Draw(ref spriteBatch, ref snowTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);

                //Draws the text scroller behind
                MenuScroller();
                MenuScrollerX += 4;

                // Kills divided by deaths, times 100, cut to at most four characters. For example,
                // 3 kills and 4 deaths give "75", and 1 and 3 give "33.3". Zero deaths count as
                // one, so 3 kills and no deaths give "300".
                string killDeathPercentage = "" + (((float)Profiles[SelectedItem].TotalKills / Math.Max(1, Profiles[SelectedItem].TotalDeaths)) * 100f);
                if (killDeathPercentage.Length > 4)
                    killDeathPercentage = killDeathPercentage.Substring(0, 4);

                // The heading uses the scroller font 100 pixels below the anchor. The four stat
                // lines follow 40 pixels apart, starting 60 pixels below it.
                SimpleDrawString(ref scrollerfont,  graphics.PreferredBackBufferWidth / 2 - 200, screenPos2 + 100, 1.0f, "STATS FOR " + Profiles[SelectedItem].Name, Color.Yellow);   
                SimpleDrawString(ref font, graphics.PreferredBackBufferWidth / 2 - 200, screenPos2 + 160, 1.0f, "Rounds Won: " + Profiles[SelectedItem].TotalRoundsWon, Color.Yellow);
                SimpleDrawString(ref font, graphics.PreferredBackBufferWidth / 2 - 200, screenPos2 + 200, 1.0f, "Rounds Played: " + Profiles[SelectedItem].TotalRoundsPlayed, Color.Yellow);
                // The four-character ratio worked out above is shown in parentheses after the raw
                // kill and death counts.
                SimpleDrawString(ref font, graphics.PreferredBackBufferWidth / 2 - 200, screenPos2 + 240, 1.0f, "Kills / Deaths: " + Profiles[SelectedItem].TotalKills + " / " + Profiles[SelectedItem].TotalDeaths + " (" + killDeathPercentage + "%)", Color.Yellow);
                SimpleDrawString(ref font, graphics.PreferredBackBufferWidth / 2 - 200, screenPos2 + 280, 1.0f, "Matches / Tournaments won: " + Profiles[SelectedItem].TotalMatchesWon, Color.Yellow);
                spriteBatch.End();
                MenuKeys();

            }
            // Credits screen. The text list is built again on every frame and drawn line by line.
            if (MenuState == "General Credits")
            {
                if (introcounter < 255)
                    introcounter += 2;

                List<string> credits = new List<string>();
                credits.Add("GAME CREDITS");
                credits.Add("Programming by Tom Berg");
                credits.Add("Menu music by Sam Holt");
                credits.Add("Menu background by Max Ward");
                credits.Add("Most game GFX by Max Ward");
                credits.Add("The font used was made by Pixelsmith under OFL License");
                credits.Add("Visit www.fonts.example for more info");
                credits.Add("The explosion animation was made by Blastworks Studio:");
                credits.Add("http://blastworks.example/blog ");
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
                flashcounter++;
                if (flashcounter > flashtime * 2)
                    flashcounter = 0;

                selectionLength = 22;
                listHeight = selectionLength * 2;
                // Down to up from middle of screen.
                int screenPos = GraphicsDevice.Viewport.Height / 2;
                int screenPos2 = screenPos - (MainMenu.Count * 20) / 2 - 250;

                //Computes the snow and updates the particles
                menusnow.Update();

                if (introcounter < 255)
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(introcounter, introcounter, introcounter, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                else
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(255, 255, 255, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                //Draw the snow
                menusnow.Draw(ref spriteBatch, ref snowTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);

                //Draws the text scroller behind
                MenuScroller();
                MenuScrollerX += 4;

                // The first entry is a heading in the scroller font at anchor + 120. Later entries
                // use the normal font at anchor + 140 + i * 40, which leaves an extra 20-pixel gap
                // under the heading, so entry 1 lands at anchor + 180.
                for (int i = 0; i < credits.Count; i++)
                {
                    if (i == 0)
                        DrawCenteredString(ref scrollerfont, screenPos2 + 120 + (i * 40), 1.0f, credits[i], Color.Yellow, 36);
                    if (i > 0)
                        DrawCenteredString(ref font, screenPos2 + 140 + (i * 40), 1.0f, credits[i], Color.Yellow, 20);
                }

                spriteBatch.End();
                MenuKeys();

            }
            // Credits for AllMaps[SelectedItem]. The selection comes from the Edit Maps screen,
            // which keeps it within AllMaps. An empty Credits list draws only the backdrop.
            if (MenuState == "Map Credits")
            {
                if (introcounter < 255)
                    introcounter += 2;

                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
                flashcounter++;
                if (flashcounter > flashtime * 2)
                    flashcounter = 0;

                selectionLength = 22;
                listHeight = selectionLength * 2;
                // Down to up from middle of screen.
                int screenPos = GraphicsDevice.Viewport.Height / 2;
                int screenPos2 = screenPos - (MainMenu.Count * 20) / 2 - 250;

                //Computes the snow and updates the particles
                menusnow.Update();

                if (introcounter < 255)
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(introcounter, introcounter, introcounter, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                else
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(255, 255, 255, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                //Draw the snow
                menusnow.Draw(ref spriteBatch, ref snowTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);

                //Draws the text scroller behind
                MenuScroller();
                MenuScrollerX += 4;

                // The first credit line is a heading in the scroller font, and the rest follow 40
                // pixels apart in the normal font, as on the general credits screen.
                for (int i = 0; i < AllMaps[SelectedItem].Credits.Count; i++)
                {
                    if (i == 0)
                        DrawCenteredString(ref scrollerfont, screenPos2 + 120 + (i * 40), 1.0f, AllMaps[SelectedItem].Credits[i], Color.Yellow, 30);
                    if (i > 0)
                        DrawCenteredString(ref font, screenPos2 + 140 + (i * 40), 1.0f, AllMaps[SelectedItem].Credits[i], Color.Yellow, 20);
                }

                spriteBatch.End();
                MenuKeys();

            }


            // Warning screen. It draws a single message telling players to create and activate at
            // least two profiles, and leaves leaving the screen to MenuKeys.
            if (MenuState == "APWarning")
            {

                if (introcounter < 255)
                    introcounter += 2;
                GraphicsDevice.Clear(Color.Black);

                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
                flashcounter++;

                if (flashcounter > flashtime * 2)
                    flashcounter = 0;

                selectionLength = 22;
                listHeight = selectionLength * 2;
                // Down to up from middle of screen.
                int screenPos = GraphicsDevice.Viewport.Height / 2;
                int screenPos2 = screenPos - (MainMenu.Count * 20) / 2 - 250;

                //Computes the snow and updates the particles
                menusnow.Update();

                if (introcounter < 255)
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(introcounter, introcounter, introcounter, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                else
                    spriteBatch.Draw(GravityFighter, new Vector2(0, 0), new Rectangle(0, 0, GravityFighter.Width, GravityFighter.Height), new Color(255, 255, 255, 255), 0.0f, new Vector2(0, 0), GraphicsDevice.Viewport.Width / 1920f, SpriteEffects.None, 0.0f);
                //Draw the snow
                menusnow.Draw(ref spriteBatch, ref snowTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);

                //Draws the text scroller behind
                MenuScroller();
                MenuScrollerX += 4;

                // The message sits 240 pixels below the anchor, whose height depends on
                // MainMenu.Count, as on the other sub-screens.
                DrawCenteredString(ref font, screenPos2 + 240, 1.0f, "Create and activate at least two profiles", Color.Yellow, 20);
                spriteBatch.End();
                MenuKeys();
            }
        }
    }
}
