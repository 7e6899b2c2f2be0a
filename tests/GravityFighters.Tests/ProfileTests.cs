/*
 * Uses the profile menus to create, recolour, activate, deactivate and delete pilot profiles. It
 * checks the Profiles and ActiveProfiles lists, the colour IDs and the letter-entry code, and
 * reopens the data folder where persistence is tested. In Edit Profiles, G starts creation, H and
 * J step the colour, L shows stats, Delete asks to remove, and Right switches to the active list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GravityFighters.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void ProfileIsCreatedWithLetterEntryActivatedRecolouredAndReadBackOnTheNextStart()
        {
            string folder;
            using (Harness h = new Harness())
            {
                folder = h.DataFolder;
                h.Press(Keys.Enter);
                Assert.Equal("Edit Profiles", h.Game.MenuState);
                h.Press(Keys.G);
                Assert.Equal("Create Profile", h.Game.MenuState);
                // The letter code starts at 65. Up, Enter, Up, Up, Space enters B and then
                // finishes with the letter showing, D, so the new name is BD.
                h.Press(Keys.Up);
                h.Press(Keys.Enter);
                h.Press(Keys.Up);
                h.Press(Keys.Up);
                h.Press(Keys.Space);
                Assert.Equal("Edit Profiles", h.Game.MenuState);
                // Four Downs reach BD, fifth after the four starting profiles. Enter activates it,
                // and two Js leave its ColorID at 2.
                for (int i = 0; i < 4; i++) h.Press(Keys.Down);
                h.Press(Keys.Enter);
                h.Press(Keys.J);
                h.Press(Keys.J);
                h.Press(Keys.Escape);
                Assert.Equal("MainMenu", h.Game.MenuState);
            }
            // A fresh harness on the same folder must find BD with its colour and list it third
            // among the active profiles.
            using (Harness h = new Harness(folder))
            {
                Ship bd = h.Get<List<Ship>>("Profiles").Single(p => p.Name == "BD");
                Assert.Equal(2, bd.ColorID);
                Assert.Equal(new[] { "ACEPILOT", "LOONRANGER", "BD" }, h.Get<List<Ship>>("ActiveProfiles").Select(p => p.Name).ToArray());
                Assert.Contains(bd, h.Get<List<Ship>>("ActiveProfiles"));
            }
        }

        [Fact]
        public void EveryColourInThePickerIsDifferentAndThePickerWrapsAround()
        {
            using (Harness h = new Harness())
            {
                List<Color> colours = h.Get<List<Color>>("ProfileColors");
                // All 24 picker colours must differ. On the first profile, H must wrap down to 23
                // and J back up to 0.
                Assert.Equal(24, colours.Distinct().Count());
                h.Press(Keys.Enter);
                h.Press(Keys.H);
                Assert.Equal(23, h.Get<List<Ship>>("Profiles")[0].ColorID);
                h.Press(Keys.J);
                Assert.Equal(0, h.Get<List<Ship>>("Profiles")[0].ColorID);
            }
        }

        [Fact]
        public void DeletingRemovesTheProfileEverywhereAndDeactivatingOnlyFromTheMatch()
        {
            using (Harness h = new Harness())
            {
                List<Ship> active = h.Get<List<Ship>>("ActiveProfiles");
                // L opens stats and Escape returns to Edit Profiles. Delete and Enter then remove
                // ACEPILOT from both lists.
                h.Press(Keys.Enter);
                h.Press(Keys.L);
                Assert.Equal("Show Stats", h.Game.MenuState);
                h.Press(Keys.Escape);
                h.Press(Keys.Delete);
                Assert.Equal("Delete Profile", h.Game.MenuState);
                h.Press(Keys.Enter);
                Assert.Equal(new[] { "LOONRANGER", "TONTO", "STEVIE" }, h.Get<List<Ship>>("Profiles").Select(p => p.Name).ToArray());
                Assert.Equal(new[] { "LOONRANGER" }, active.Select(p => p.Name).ToArray());

                // Enter in Remove Profiles only deactivates LOONRANGER, keeping all three
                // profiles, and returns to Edit Profiles.
                h.Press(Keys.Right);
                Assert.Equal("Remove Profiles", h.Game.MenuState);
                h.Press(Keys.Enter);
                Assert.Empty(active);
                Assert.Equal(3, h.Get<List<Ship>>("Profiles").Count);
                Assert.Equal("Edit Profiles", h.Game.MenuState);
            }
        }

        [Fact]
        public void KeysPressedTogetherKeepTheCursorInsideTheListsAndAnEmptyListTakesNoColour()
        {
            using (Harness h = new Harness())
            {
                List<Ship> active = h.Get<List<Ship>>("ActiveProfiles");
                h.Press(Keys.Enter);
                // Right and Down put the cursor on the active list's second entry. Down and Enter
                // in one frame must stay on that entry and remove LOONRANGER.
                h.Press(Keys.Right);
                h.Press(Keys.Down);
                h.Hold(1, Keys.Down, Keys.Enter);
                Assert.Equal(new[] { "ACEPILOT" }, active.Select(p => p.Name).ToArray());
                h.Press(Keys.Enter);
                Assert.Equal("Edit Profiles", h.Game.MenuState);
                // Right and Enter in the same frame must not change the active list.
                h.Hold(1, Keys.Right, Keys.Enter);
                Assert.Equal(new[] { "ACEPILOT" }, active.Select(p => p.Name).ToArray());

                // Four delete-and-confirm pairs empty Profiles. With nothing selected, H and J
                // must then leave the menu in Edit Profiles.
                for (int i = 0; i < 4; i++)
                {
                    h.Press(Keys.Delete);
                    h.Press(Keys.Enter);
                }
                Assert.Empty(h.Get<List<Ship>>("Profiles"));
                h.Press(Keys.H);
                h.Press(Keys.J);
                Assert.Equal("Edit Profiles", h.Game.MenuState);
            }
        }

        [Fact]
        public void ANameAlreadyTakenMakesNoSecondProfile()
        {
            using (Harness h = new Harness())
            {
                // A profile named B already exists, so typing B and pressing Space must not add a
                // second one, and the letter code must reset to 65.
                h.Get<List<Ship>>("Profiles").Add(new Ship("B", 0));
                h.Press(Keys.Enter);
                h.Press(Keys.G);
                h.Press(Keys.Up);
                h.Press(Keys.Space);
                Assert.Single(h.Get<List<Ship>>("Profiles"), p => p.Name == "B");
                Assert.Equal(65, h.Get<int>("ASCII_CODE"));
            }
        }
    }
}
