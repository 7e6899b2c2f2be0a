/*
 * Starts the whole game through a Harness, advances frames, and reads internal state by name to
 * check the main menu entries, the two active profiles and the background texture.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GravityFighters.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsLoadsItsContentAndDrawsTheMainMenu()
        {
            using (Harness h = new Harness())
            {
                // Runs 120 frames before checking that the game has reached the main menu.
                h.Frame(120);
                Assert.Equal("MainMenu", h.Game.GameState);
                List<MenuObject> menu = h.Get<List<MenuObject>>("MainMenu");
                Assert.Equal(new[] { "Number Of Players: ", "Sound Effects: ", "Music: ", "Edit Mapcycle", "Player Setup", "Start Game", "Exit Game", "Game Credits", "Poor old TV: " },
                    menu.ConvertAll(m => m.MenuName).ToArray());
                Assert.Equal(2, h.Get<List<Ship>>("ActiveProfiles").Count);
                // The texture is captured before one more frame, and that frame must dispose it.
                Texture2D blank = h.Get<Texture2D>("BackgroundTexture");
                h.Frame();
                Assert.True(blank.IsDisposed);
            }
        }
    }
}
