/*
 * Drives the main menu's settings, credits, profile warning and exit items with key presses. It
 * checks the stored values, the MediaPlayer volume and the text written to the save folder, then
 * reopens that folder in a new harness to see what is read back. Saved files are compared as whole
 * semicolon-separated strings, so field order and the trailing semicolon are part of what the
 * tests fix.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace GravityFighters.Tests
{
    public class MenuTests
    {
        [Fact]
        public void VolumesAndPoorOldTvChangeWithTheArrowsAndVolumesAreReadBackAfterExit()
        {
            string folder;
            using (Harness h = new Harness())
            {
                folder = h.DataFolder;
                h.Press(Keys.Up);
                h.Press(Keys.Up);
                h.Press(Keys.Up);
                // Volumes move in steps of ten, so Left, Left, Right takes the sound effects
                // volume from 100 to 80 and back up to 90.
                h.Press(Keys.Left);
                h.Press(Keys.Left);
                h.Press(Keys.Right);
                Assert.Equal(90, h.Get<int>("SFXVolume"));
                // Music goes from 100 to 80, and MediaPlayer.Volume must follow as that value over
                // 100, 0.8, to three places.
                h.Press(Keys.Down);
                h.Press(Keys.Left);
                h.Press(Keys.Left);
                Assert.Equal(80, h.Get<int>("MusicVolume"));
                Assert.Equal(0.8f, MediaPlayer.Volume, 3);
                // Six more Downs reach the TitleSafe toggle, which Right switches on.
                for (int i = 0; i < 6; i++) h.Press(Keys.Down);
                h.Press(Keys.Right);
                Assert.True(h.Get<bool>("TitleSafe"));
                h.Press(Keys.Up);
                h.Press(Keys.Up);
                // The exit item writes the menu file with 90, 80 and 10 among its four fields.
                // TitleSafe does not appear in it.
                h.Press(Keys.Enter);
                Assert.Equal("2;90;80;10;", h.Saved("MainMenu.txt"));
            }
            using (Harness h = new Harness(folder))
            {
                Assert.Equal(90, h.Get<int>("SFXVolume"));
                Assert.Equal(80, h.Get<int>("MusicVolume"));
                // The volume item's display text must be rebuilt from the loaded value, not left
                // at its default.
                Assert.Equal("90", h.Get<List<MenuObject>>("MainMenu")[1].subList[0]);
            }
        }

        [Fact]
        public void VolumesStopAtZeroAndOneHundred()
        {
            using (Harness h = new Harness())
            {
                // Starting at 100, one Right must not pass 100. Eleven Lefts, one more than
                // needed, must stop at 0, and the item text must match.
                h.Set("SelectedItem", 1);
                h.Press(Keys.Right);
                Assert.Equal(100, h.Get<int>("SFXVolume"));
                for (int i = 0; i < 11; i++) h.Press(Keys.Left);
                Assert.Equal(0, h.Get<int>("SFXVolume"));
                Assert.Equal("0", h.Get<List<MenuObject>>("MainMenu")[1].subList[0]);
            }
        }

        [Fact]
        public void GameCreditsOpenAndCloseAndStartingWithOneActiveProfileShowsTheWarning()
        {
            using (Harness h = new Harness())
            {
                // Item 7 opens the general credits and Escape returns to MainMenu.
                h.Set("SelectedItem", 7);
                h.Press(Keys.Enter);
                Assert.Equal("General Credits", h.Game.MenuState);
                h.Press(Keys.Escape);
                Assert.Equal("MainMenu", h.Game.MenuState);

                // With one active profile left, the start item at 5 must show APWarning and leave
                // LoadingTimer at 0, so no load begins. Enter dismisses the warning.
                h.Get<List<Ship>>("ActiveProfiles").RemoveAt(1);
                h.Set("SelectedItem", 5);
                h.Press(Keys.Enter);
                Assert.Equal("APWarning", h.Game.MenuState);
                Assert.Equal(0, h.Get<int>("LoadingTimer"));
                h.Press(Keys.Enter);
                Assert.Equal("MainMenu", h.Game.MenuState);
            }
        }

        [Fact]
        public void ExitGameSavesProfilesMapCycleAndMenuAndCloses()
        {
            using (Harness h = new Harness())
            {
                bool exiting = false;
                // The Exiting event is how the test sees the game close. Exit must write all four
                // profiles with zero totals and their last fields 1 to 4, the one-map cycle, and
                // the menu with 7 rounds.
                h.Game.Exiting += (s, e) => exiting = true;
                h.Get<List<Level>>("MapCycle").Add(h.Map("Snowy"));
                h.Set("RoundsPerMatch", 7);
                h.Press(Keys.Down);
                h.Press(Keys.Down);
                h.Press(Keys.Enter);
                Assert.True(exiting);
                Assert.Equal("ACEPILOT;0;0;0;0;0;1;LOONRANGER;0;0;0;0;0;2;TONTO;0;0;0;0;0;3;STEVIE;0;0;0;0;0;4;", h.Saved("Profiles.txt"));
                Assert.Equal("Snowy;", h.Saved("MapCycle.txt"));
                Assert.Equal("2;100;100;7;", h.Saved("MainMenu.txt"));
            }
        }

        [Fact]
        public void SavedFilesAreParsedFieldByFieldAndMissingOrUnknownEntriesAreLeftOut()
        {
            string folder;
            using (Harness h = new Harness())
            {
                folder = h.DataFolder;
                Ship ace = h.Get<List<Ship>>("Profiles")[0];
                ace.TotalRoundsWon = 3;
                ace.TotalKills = 4;
                ace.TotalDeaths = 5;
                ace.TotalRoundsPlayed = 6;
                ace.TotalMatchesWon = 7;
                ace.ColorID = 8;
                h.Game.SaveProfiles();
                // The hand-written cycle and active files each mix an unknown name with a known
                // one. After the restart, only Snowy and TONTO may remain.
                h.Game.SaveString("Gravity Fighters Save Data", "MapCycle.txt", "Nowhere;Snowy;");
                h.Game.SaveString("Gravity Fighters Save Data", "ActiveProfiles.txt", "GHOST;TONTO;");
            }
            using (Harness h = new Harness(folder))
            {
                Ship ace = h.Get<List<Ship>>("Profiles")[0];
                // TotalRoundsWon must come back as the float 3f, so this boxed comparison depends
                // on that field's type.
                Assert.Equal(new object[] { "ACEPILOT", 3f, 4, 5, 6, 7, 8 },
                    new object[] { ace.Name, ace.TotalRoundsWon, ace.TotalKills, ace.TotalDeaths, ace.TotalRoundsPlayed, ace.TotalMatchesWon, ace.ColorID });
                Assert.Equal(new[] { "Snowy" }, h.Get<List<Level>>("MapCycle").ConvertAll(l => l.frontTextureName).ToArray());
                Assert.Equal(new[] { "TONTO" }, h.Get<List<Ship>>("ActiveProfiles").ConvertAll(s => s.Name).ToArray());
                // No menu file was written in this session, so the defaults apply: volume 100 and
                // 10 rounds.
                Assert.False(File.Exists(Path.Combine(folder, "Gravity Fighters Save Data", "MainMenu.txt")));
                Assert.Equal(100, h.Get<int>("SFXVolume"));
                Assert.Equal(10, h.Get<int>("RoundsPerMatch"));
            }
        }
    }
}
