/*
 * Walks the map menus with key presses and checks the map cycle list, the rounds-per-match setting
 * and the credits screen. The first test then opens a second harness on the same data folder to
 * check that the edited cycle is read back at start. Menu positions are reached only by the order
 * of key presses, so the tests depend on the order of menu items and maps.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GravityFighters.Tests
{
    public class MapCycleTests
    {
        [Fact]
        public void MapsAreAddedAndRemovedRoundsAndCreditsShownAndTheCycleIsReadBack()
        {
            string folder;
            using (Harness h = new Harness())
            {
                folder = h.DataFolder;
                // The cycle list is fetched once and inspected after each menu action, so the
                // asserts require it to be the same list object that the menus edit.
                List<Level> cycle = h.Get<List<Level>>("MapCycle");
                h.Press(Keys.Up);
                h.Press(Keys.Enter);
                Assert.Equal("Edit Maps", h.Game.MenuState);
                h.Press(Keys.Enter);
                h.Press(Keys.Enter);
                h.Press(Keys.Down);
                h.Press(Keys.Enter);
                h.Press(Keys.Down);
                h.Press(Keys.Down);
                // The three Enter presses, made at different cursor positions, add Caves,
                // Motherboard and Shipwreck in that order.
                h.Press(Keys.Enter);
                Assert.Equal(new[] { "Caves", "Motherboard", "Shipwreck" }, cycle.Select(l => l.frontTextureName).ToArray());
                // J twice and H once move the rounds per match up two and down one to end at 11,
                // which puts the starting value at 10.
                h.Press(Keys.J);
                h.Press(Keys.J);
                h.Press(Keys.H);
                Assert.Equal(11, h.Get<int>("RoundsPerMatch"));
                h.Press(Keys.C);
                Assert.Equal("Map Credits", h.Game.MenuState);
                Assert.Equal("Credits for ShipWreck", h.Get<List<Level>>("AllMaps")[h.Get<int>("SelectedItem")].Credits[0]);
                h.Press(Keys.Escape);
                h.Press(Keys.Right);
                Assert.Equal("Remove Maps", h.Game.MenuState);
                // Up then Enter in Remove Maps takes out the middle entry, Motherboard, and leaves
                // the order of the rest unchanged.
                h.Press(Keys.Up);
                h.Press(Keys.Enter);
                Assert.Equal(new[] { "Caves", "Shipwreck" }, cycle.Select(l => l.frontTextureName).ToArray());
                h.Press(Keys.Escape);
                Assert.Equal("MainMenu", h.Game.MenuState);
            }
            // A new harness over the same folder must read back only the two remaining maps.
            using (Harness h = new Harness(folder))
            {
                Assert.Equal(new[] { "Caves", "Shipwreck" }, h.Get<List<Level>>("MapCycle").Select(l => l.frontTextureName).ToArray());
            }
        }

        [Fact]
        public void KeysPressedTogetherKeepTheCursorInsideTheMapLists()
        {
            using (Harness h = new Harness())
            {
                List<Level> cycle = h.Get<List<Level>>("MapCycle");
                // The cycle is emptied and the cursor set to item 3 before entering the map
                // editor, so the combined key presses that follow test the cursor against list
                // ends.
                cycle.Clear();
                h.Set("SelectedItem", 3);
                h.Press(Keys.Enter);
                // Right and Enter pressed in the same frame must still add just one map, Caves.
                h.Hold(1, Keys.Right, Keys.Enter);
                Assert.Equal(new[] { "Caves" }, cycle.Select(l => l.frontTextureName).ToArray());
                h.Press(Keys.Right);
                Assert.Equal("Remove Maps", h.Game.MenuState);
                // Down with Enter in one frame on a one-item list must stay on that item and
                // remove it, which leaves the cycle empty.
                h.Hold(1, Keys.Down, Keys.Enter);
                Assert.Empty(cycle);
            }
        }

        [Fact]
        public void RoundsPerMatchStayWithinTwoAndTwenty()
        {
            using (Harness h = new Harness())
            {
                h.Set("SelectedItem", 3);
                h.Press(Keys.Enter);
                // From 10, twelve H presses would reach -2 without a floor, so the value must stop
                // at 2. Twenty J presses would pass 20 and must stop there.
                for (int i = 0; i < 12; i++) h.Press(Keys.H);
                Assert.Equal(2, h.Get<int>("RoundsPerMatch"));
                for (int i = 0; i < 20; i++) h.Press(Keys.J);
                Assert.Equal(20, h.Get<int>("RoundsPerMatch"));
            }
        }
    }
}
