/*
 * Handles menu input debouncing, the map-loading screen and saving and loading settings through an
 * EasyStorage save device. Every save turns its data into one line of semicolon-terminated fields
 * and writes it to a file in the same container. Every load reads that line back and walks it one
 * character at a time, closing a field at each semicolon. LoadProfiles parses whatever is already
 * in ProfileStats rather than reading a file itself. Active profiles and the map cycle are
 * resolved by name against Profiles and AllMaps, so those lists must be filled before the lists
 * that refer to them are loaded.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;
using System.IO;
using EasyStorage;
using System.Collections.Generic;


namespace GravityFighters
{
    /// <summary>
    /// This is the main type for your game
    /// </summary> 

    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Clears JustPressedButton once the button named in PreviousButton is up on all four pads
        /// at once, so a button still held on any pad keeps input blocked. PreviousButton is
        /// compared against fixed strings, and any other value never clears the flag.
        /// </summary>
        public void CheckIfReleased()
        {
            #region Check Any Pad Releases

            if (PreviousButton == "X" && GamePad.GetState(PlayerIndex.One).Buttons.X == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).Buttons.X == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).Buttons.X == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).Buttons.X == ButtonState.Released)
                JustPressedButton = false;

            if (PreviousButton == "Start" && GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Released)
                JustPressedButton = false;

            if (PreviousButton == "RS" && GamePad.GetState(PlayerIndex.One).Buttons.RightShoulder == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).Buttons.RightShoulder == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).Buttons.RightShoulder == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).Buttons.RightShoulder == ButtonState.Released)
                JustPressedButton = false;

            if (PreviousButton == "LS" && GamePad.GetState(PlayerIndex.One).Buttons.LeftShoulder == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).Buttons.LeftShoulder == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).Buttons.LeftShoulder == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).Buttons.LeftShoulder == ButtonState.Released)
                JustPressedButton = false;

            if (PreviousButton == "Back" && GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Released)
                JustPressedButton = false;

            if (PreviousButton == "Y" && GamePad.GetState(PlayerIndex.One).Buttons.Y == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).Buttons.Y == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).Buttons.Y == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).Buttons.Y == ButtonState.Released)
                JustPressedButton = false;

            if (PreviousButton == "B" && GamePad.GetState(PlayerIndex.One).Buttons.B == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).Buttons.B == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).Buttons.B == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).Buttons.B == ButtonState.Released)
                JustPressedButton = false;

            if (PreviousButton == "A" && GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).Buttons.A == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).Buttons.A == ButtonState.Released)
                JustPressedButton = false;


            // Directions also count as held while the left stick leans on the matching axis, which
            // must read exactly 0 on every pad, so even a slight deflection keeps the flag set. Up
            // and Down test the Y axis, and Left and Right test the X axis.
            if (PreviousButton == "Up" && GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).DPad.Up == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).DPad.Up == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).DPad.Up == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y == 0 &&
                                                        GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y == 0 &&
                                                        GamePad.GetState(PlayerIndex.Three).ThumbSticks.Left.Y == 0 &&
                                                        GamePad.GetState(PlayerIndex.Four).ThumbSticks.Left.Y == 0)
                JustPressedButton = false;

            if (PreviousButton == "Down" && GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).DPad.Down == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).DPad.Down == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).DPad.Down == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y == 0 &&
                                                        GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y == 0 &&
                                                        GamePad.GetState(PlayerIndex.Three).ThumbSticks.Left.Y == 0 &&
                                                        GamePad.GetState(PlayerIndex.Four).ThumbSticks.Left.Y == 0)
                JustPressedButton = false;

            if (PreviousButton == "Right" && GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).DPad.Right == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).DPad.Right == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).DPad.Right == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X == 0 &&
                                                        GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X == 0 &&
                                                        GamePad.GetState(PlayerIndex.Three).ThumbSticks.Left.X == 0 &&
                                                        GamePad.GetState(PlayerIndex.Four).ThumbSticks.Left.X == 0)
                JustPressedButton = false;

            if (PreviousButton == "Left" && GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Two).DPad.Left == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Three).DPad.Left == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.Four).DPad.Left == ButtonState.Released &&
                                                        GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X == 0 &&
                                                        GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X == 0 &&
                                                        GamePad.GetState(PlayerIndex.Three).ThumbSticks.Left.X == 0 &&
                                                        GamePad.GetState(PlayerIndex.Four).ThumbSticks.Left.X == 0)
                JustPressedButton = false;

            #endregion

        }

        /// <summary>
        /// Draws the ticker text once per call, 190 pixels above the bottom edge. Its x is the
        /// viewport width less 100 less MenuScrollerX, so raising MenuScrollerX slides the text
        /// left. With a 1280-wide viewport and MenuScrollerX at 0, the text starts at x 1180.
        /// </summary>
        public void MenuScroller()
        {
            // The long run of spaces keeps the two messages apart on the line.
            SimpleDrawString(ref scrollerfont, GraphicsDevice.Viewport.Width - 100 - MenuScrollerX, GraphicsDevice.Viewport.Height - 150 - 40, 1f, "IF YOU ARE HAVING TROUBLE READING THE IN-GAME TEXT, TRY TURNING THE POOR OLD TV OPTION TO YES.                                                 THIS UPDATE GIVES YOU TWO NEW LEVELS (SHIPWRECK AND CAVES), FASTER LOADING TIMES AND LESS LAG IN FOUR PLAYER MODE WHEN ALL PLAYERS FIRE SIMULTANEOUSLY", Color.Yellow);
        }

        /// <summary>
        /// Advances to the next map when ChangeMap is set, then draws the loading screen for
        /// CurrentLevel. The switch happens once per request because ChangeMap is cleared after the
        /// new loading texture is in place.
        /// </summary>
        public void Loading()
        {

            #region Change Map

            if (ChangeMap)
            {
                // A non-empty MapCycle takes priority; otherwise every map in AllMaps is used in
                // order. SelectedMap is one index shared by both lists and wraps to 0 after the
                // last entry: with three maps in the cycle, 0 goes to 1, 1 goes to 2 and 2 goes
                // back to 0. When MapCycle is empty, AllMaps must hold at least one map or the
                // indexer throws.
                if (MapCycle.Count > 0)
                {
                    if (SelectedMap < MapCycle.Count - 1)
                        SelectedMap++;
                    else
                        SelectedMap = 0;
                    CurrentLevel = MapCycle[SelectedMap];
                }
                else
                {
                    if (SelectedMap < AllMaps.Count - 1)
                        SelectedMap++;
                    else
                        SelectedMap = 0;
                    CurrentLevel = AllMaps[SelectedMap];
                }

                // The texture has to be loaded here, before the drawing below reads its width and
                // height.
                LoadingTexture = LoadTextureStream(CurrentLevel.loadingTextureName);
                ChangeMap = false;
            }

            #endregion

            GraphicsDevice.Clear(Color.Black);
            // Everything drawn in this batch passes through the camera's transformation matrix
            // rather than using raw screen pixels.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));

            GraphicsDevice.Clear(Color.Black);

            #region Draw Loading Screen

            // Draws the loading image at half scale with its origin at the texture's centre, which
            // centres it on the back buffer.
            SimpleDrawSprite(ref LoadingTexture, graphics.PreferredBackBufferWidth / 2, graphics.PreferredBackBufferHeight / 2, 0, .5f, new Vector2(LoadingTexture.Width / 2, LoadingTexture.Height / 2));

            // The three text lines sit 120, 80 and 40 pixels above the image's top, measured at
            // full texture height. For a 720-high viewport and a 400-high texture, they land at y
            // 40, 80 and 120.
            DrawCenteredString(ref font, GraphicsDevice.Viewport.Height / 2 - LoadingTexture.Height / 2 - 40 - 80, 1f, "Loading " + CurrentLevel.frontTextureName, Color.Yellow, 18);
            DrawCenteredString(ref font, GraphicsDevice.Viewport.Height / 2 - LoadingTexture.Height / 2 - 40 - 40, 1f, "Mission objective: Eliminate all enemy ships", Color.Yellow, 18, 20);

            // The extra objective line appears only when the level's gameMode string is exactly
            // CaptureTheFlag.
            if (CurrentLevel.gameMode == "CaptureTheFlag")
                DrawCenteredString(ref font, GraphicsDevice.Viewport.Height / 2 - LoadingTexture.Height / 2 - 40, 1f, "or find the flag and return to base...", Color.Yellow, 18, 20);



            #endregion

            spriteBatch.End();
        }

        /// <summary>
        /// Writes a line to the debug output when called. Its signature matches an EasyStorage
        /// file-action completion handler.
        /// </summary>
        private void saveDevice_SaveCompleted(object sender, EasyStorage.FileActionCompletedEventArgs args)
        {

            Debug.WriteLine("SaveCompleted!");

        }


        /// <summary>
        /// Writes StringToSave as a single line to FileName inside ContainerName. When the save
        /// device is not ready, nothing is written. Otherwise SaveAsync takes the write callback,
        /// and the write may not have finished when this method returns.
        /// </summary>
        public void SaveString(string ContainerName, string FileName, string StringToSave)
        {
            if (saveDevice.IsReady)
            {
                // Async methods take an Action<Stream> which we can
                // use to read or write data
                saveDevice.SaveAsync(ContainerName, FileName, stream =>
                {
                    // Disposing the writer flushes the text into the stream before the callback
                    // ends.
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        writer.WriteLine(StringToSave);
                    }
                });
            }

        }

        /// <summary>
        /// Returns the first line of the file, or an empty string when the device is not ready or
        /// the file does not exist. LoadResult is set inside the Load callback, so the text is only
        /// there on return because Load, unlike SaveAsync, runs the callback before it returns.
        /// </summary>
        public string LoadString(string ContainerName, string FileName)
        {
            string LoadResult = "";
            if (saveDevice.IsReady)
            {
                if (saveDevice.FileExists(ContainerName, FileName))
                {
                    saveDevice.Load(ContainerName, FileName, stream =>
                       {
                           using (StreamReader reader = new StreamReader(stream))
                           {
                               // Reading a single line matches SaveString, which writes everything
                               // with one WriteLine.
                               LoadResult = reader.ReadLine();
                           }
                       });
                }

            }
            return LoadResult;
        }



        /// <summary>
        /// Rebuilds ProfileStats from Profiles and saves it to Profiles.txt. Each profile becomes
        /// seven semicolon-terminated fields in this order: trimmed name, rounds won, kills,
        /// deaths, rounds played, matches won and colour ID. A profile Pilot with 3, 10, 4, 12, 1,
        /// 2 becomes Pilot;3;10;4;12;1;2; and the next profile follows directly. A semicolon inside
        /// a name would split it into extra fields on load.
        /// </summary>
        public void SaveProfiles()
        {

            ProfileStats = "";

            for (int i = 0; i < Profiles.Count; i++)
            {
                ProfileStats += (Profiles[i].Name.Trim() + ";");
                ProfileStats += (System.Convert.ToString(Profiles[i].TotalRoundsWon + ";"));
                ProfileStats += (System.Convert.ToString(Profiles[i].TotalKills + ";"));
                ProfileStats += (System.Convert.ToString(Profiles[i].TotalDeaths + ";"));
                ProfileStats += (System.Convert.ToString(Profiles[i].TotalRoundsPlayed + ";"));
                ProfileStats += (System.Convert.ToString(Profiles[i].TotalMatchesWon + ";"));
                ProfileStats += (System.Convert.ToString(Profiles[i].ColorID + ";"));   
            }

            SaveString("Gravity Fighters Save Data", "Profiles.txt", ProfileStats);
        }

        /// <summary>
        /// Splits ActiveProfiles.txt at each semicolon and adds every profile in Profiles whose
        /// Name equals the piece exactly, so Profiles must be loaded first or nothing matches.
        /// Entries are appended without clearing ActiveProfiles. Names with no match are skipped,
        /// text after the last semicolon is ignored, and two profiles sharing a name are both
        /// added.
        /// </summary>
        public void LoadActiveProfiles()
        {
            string Temp = LoadString("Gravity Fighters Save Data", "ActiveProfiles.txt");
            string Char = "";
            string Name = "";

            for (int i = 0; i < Temp.Length; i++)
            {
                Char = Temp.Substring(i, 1);
                if (Char != ";")
                {
                    Name += Char;
                }

                if (Char == ";")
                {
                    for (int j = 0; j < Profiles.Count; j++)
                    {
                        if (Profiles[j].Name == Name)
                        {
                            ActiveProfiles.Add(Profiles[j]);
                        }
                    }

                    Name = "";
                }

            }
        }

        /// <summary>
        /// Saves four fields to MainMenu.txt: the selected entries of the first three menu items,
        /// then RoundsPerMatch. LoadMenu reads them back in this order as player count, SFX volume,
        /// music volume and rounds per match.
        /// </summary>
        public void SaveMenu()
        {
            string SaveInfo = "";

            SaveInfo = MainMenu[0].subList[MainMenu[0].Selected] + ";" + MainMenu[1].subList[MainMenu[1].Selected] + ";" + MainMenu[2].subList[MainMenu[2].Selected] + ";" + RoundsPerMatch + ";";
            SaveString("Gravity Fighters Save Data", "MainMenu.txt", SaveInfo);
        }

        /// <summary>
        /// Stores only trimmed names, which LoadActiveProfiles later matches against Profiles.
        /// </summary>
        public void SaveActiveProfiles()
        {
            string SaveInfo = "";

            for (int i = 0; i < ActiveProfiles.Count; i++)
            {
                SaveInfo += (ActiveProfiles[i].Name.Trim() + ";");
            }

            SaveString("Gravity Fighters Save Data", "ActiveProfiles.txt", SaveInfo);
        }

        /// <summary>
        /// Stores each map in the cycle by its frontTextureName, the key LoadMapCycle uses to find
        /// the map again in AllMaps.
        /// </summary>
        public void SaveMapCycle()
        {
            string SaveInfo = "";

            for (int i = 0; i < MapCycle.Count; i++)
            {
                SaveInfo += (MapCycle[i].frontTextureName + ";");
            }

            SaveString("Gravity Fighters Save Data", "MapCycle.txt", SaveInfo);
        }

        /// <summary>
        /// Rebuilds MapCycle from MapCycle.txt by matching each semicolon-terminated name against
        /// frontTextureName in AllMaps, so AllMaps must be filled first. Maps are appended to
        /// whatever MapCycle already holds. Unknown names are dropped, and every map sharing a
        /// matching name is added.
        /// </summary>
        public void LoadMapCycle()
        {
            string Temp = LoadString("Gravity Fighters Save Data", "MapCycle.txt");
            string Char = "";
            string MapName = "";

            for (int i = 0; i < Temp.Length; i++)
            {
                Char = Temp.Substring(i, 1);
                if (Char != ";")
                {
                    MapName += Char;
                }

                if (Char == ";")
                {
                    for (int j = 0; j < AllMaps.Count; j++)
                    {
                        if (AllMaps[j].frontTextureName == MapName)
                        {
                            MapCycle.Add(AllMaps[j]);
                        }
                    }

                    MapName = "";
                }

            }
        }

        /// <summary>
        /// Reads up to four semicolon-terminated numbers from MainMenu.txt, with k counting how
        /// many fields have been stored. Fields beyond the fourth are ignored, and an empty or
        /// missing file leaves all four settings untouched. Convert.ToInt32 throws FormatException
        /// if a field is empty or not an integer.
        /// </summary>
        public void LoadMenu()
        {
            string Temp = LoadString("Gravity Fighters Save Data", "MainMenu.txt");
            string Char = "";
            string SaveInfo = "";
            int k = 0;

            for (int i = 0; i < Temp.Length; i++)
            {
                Char = Temp.Substring(i, 1);
                if (Char != ";")
                {
                    SaveInfo += Char;
                }
                if (k == 0 && Char == ";")
                {
                    // The stored player count is reduced by one, so NumberOfPlayers becomes the
                    // last zero-based player index. A saved 4 gives 3, which matches loops such as
                    // the one in Present.Update that run from 0 to NumberOfPlayers inclusive.
                    NumberOfPlayers = System.Convert.ToInt32(SaveInfo) - 1;
                    // Clearing Char stops the same semicolon from also closing the next field in
                    // the k checks below during this iteration. Without it, one separator would
                    // run through all four stores.
                    Char = "";
                    SaveInfo = "";
                    k++;
                }

                if (k == 1 && Char == ";")
                {
                    SFXVolume = System.Convert.ToInt32(SaveInfo);
                    Char = "";
                    SaveInfo = "";
                    k++;
                }

                if (k == 2 && Char == ";")
                {
                    MusicVolume = System.Convert.ToInt32(SaveInfo);
                    Char = "";
                    SaveInfo = "";
                    k++;
                }

                if (k == 3 && Char == ";")
                {
                    RoundsPerMatch = System.Convert.ToInt32(SaveInfo);
                    Char = "";
                    SaveInfo = "";
                    k++;
                }
            }
        }

        /// <summary>
        /// Sorts the list in place by RoundsWon, highest first: ships with 3, 7 and 5 rounds come
        /// out as 7, 5, 3. Equal RoundsWon compares as 0, and List.Sort is not stable, so tied
        /// ships may end in any order.
        /// </summary>
        public void SortList(List<Ship> lProfiles)
        {
            lProfiles.Sort(delegate(Ship a, Ship b)
            {
                int diff = b.RoundsWon.CompareTo(a.RoundsWon);
                if (diff != 0) return diff;

                return b.RoundsWon.CompareTo(a.RoundsWon);

            });
        }


        /// <summary>
        /// Parses ProfileStats, which the caller must fill beforehand, into a fresh list of Ship
        /// objects and then replaces Profiles with it. LoadType names the field being collected and
        /// advances through seven states, one per semicolon. A Ship is created only when the
        /// seventh field closes, so a trailing incomplete record is dropped.
        /// </summary>
        public void LoadProfiles()
        {
            List<Ship> lProfiles = new List<Ship>();
            string Char = "";
            string Name = "";
            string TotalWins = "";
            string ColorID = "";
            string TotalRoundsPlayed = "";
            string TotalMatchesWon = "";
            string Kills = "";
            string Deaths = "";
            string LoadType = "Name";

            for (int i = 0; i < ProfileStats.Length; i++)
            {
                Char = ProfileStats.Substring(i, 1);

                if (LoadType == "Name")
                {
                    if (Char != ";")
                    {
                        Name += Char;
                    }
                    if (Char == ";")
                    {
                        // Clearing Char means the next state's block, which runs in this same
                        // iteration, sees an empty string instead of the separator, so one
                        // semicolon closes exactly one field.
                        Char = "";
                        LoadType = "TotalWins";
                    }
                }

                if (LoadType == "TotalWins")
                {
                    if (Char != ";")
                    {
                        TotalWins += Char;
                    }

                    if (Char == ";")
                    {
                        Char = "";
                        LoadType = "Kills";
                    }
                }

                if (LoadType == "Kills")
                {
                    if (Char != ";")
                    {
                        Kills += Char;
                    }

                    if (Char == ";")
                    {
                        Char = "";
                        LoadType = "Deaths";
                    }
                }

                if (LoadType == "Deaths")
                {
                    if (Char != ";")
                    {
                        Deaths += Char;
                    }

                    if (Char == ";")
                    {
                        Char = "";
                        LoadType = "MatchesLost";
                    }
                }


                // This state collects the fifth saved field into TotalMatchesWon, and the next
                // state collects the sixth into TotalRoundsPlayed. The Ship constructor receives
                // them in that same order.
                if (LoadType == "MatchesLost")
                {
                    if (Char != ";")
                    {
                        TotalMatchesWon += Char;
                    }

                    if (Char == ";")
                    {
                        Char = "";
                        LoadType = "LMSWon";
                    }
                }

                if (LoadType == "LMSWon")
                {
                    if (Char != ";")
                    {
                        TotalRoundsPlayed += Char;
                    }

                    if (Char == ";")
                    {
                        Char = "";
                        LoadType = "ColorID";
                    }
                }

                if (LoadType == "ColorID")
                {
                    if (Char != ";")
                    {
                        ColorID += Char;
                    }

                    if (Char == ";")
                    {
                        // Convert.ToInt32 throws FormatException if any numeric field is empty or
                        // not an integer, which ends the load before Profiles is replaced.
                        lProfiles.Add(new Ship(Name, System.Convert.ToInt32(TotalWins), System.Convert.ToInt32(Kills), System.Convert.ToInt32(Deaths), System.Convert.ToInt32(TotalMatchesWon), System.Convert.ToInt32(TotalRoundsPlayed), System.Convert.ToInt32(ColorID)));
                        Char = "";
                        Name = "";
                        TotalWins = "";
                        ColorID = "";
                        TotalMatchesWon = "";
                        TotalRoundsPlayed = "";
                        Kills = "";
                        Deaths = "";
                        LoadType = "Name";
                    }


                }


            }
            Profiles = lProfiles;
        }

        /// <summary>
        /// Answers a cancelled device selection with SaveDeviceEventResponse.Force instead of
        /// accepting the cancel; the disconnect handler below gives the same answer.
        /// </summary>
        private static void saveDevice_DeviceSelectorCanceled(object s, SaveDeviceEventArgs e)
        {
            e.Response = SaveDeviceEventResponse.Force;
        }

        private static void saveDevice_DeviceDisconnected(object s, SaveDeviceEventArgs e)
        {
            e.Response = SaveDeviceEventResponse.Force;
        }
    }
}
