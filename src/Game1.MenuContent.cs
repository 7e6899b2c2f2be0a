/*
 * Builds the main menu screen's content. It creates a snow effect sized to the current viewport,
 * calls LoadMenu, resets the horizontal scroll, adds the snow particles and starts the intro song.
 * It then appends nine MenuObject entries to MainMenu and fills each entry's sublist by fixed
 * index 0 to 8, so MainMenu is expected to be empty on entry.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


using EasyStorage;
#endregion

namespace GravityFighters
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        public void AddMenuContent()
        {
            // The snow area comes from the viewport's width and height at the moment this method
            // runs.
            menusnow = new Snow(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height, 50);

            LoadMenu();

            MenuScrollerX = 0;

            menusnow.AddParticles();

            MediaPlayer.Play(IntroSong);

            //Add all Choices for Main Menu
            MainMenu.Add(new MenuObject("Number Of Players: ", NumberOfPlayers - 1));
            // The initial choice is NumberOfPlayers - 1. NumberOfPlayers is zero-based, so the
            // default of 1 (two players) selects "2" and 3 (four players) selects "4".
            MainMenu[0].AddToSublist("2");
            MainMenu[0].AddToSublist("3");
            MainMenu[0].AddToSublist("4");

            MainMenu.Add(new MenuObject("Sound Effects: ", 0));
            // Each volume entry has one sublist item, the current value as text, so its initial
            // choice 0 shows that value.
            MainMenu[1].AddToSublist(Convert.ToString(SFXVolume));

            MainMenu.Add(new MenuObject("Music: ", 0));
            MainMenu[2].AddToSublist(Convert.ToString(MusicVolume));

            MainMenu.Add(new MenuObject("Edit Mapcycle", 0));
            // Action entries get a single empty sublist item, so a choice 0 exists while nothing
            // is shown after the label.
            MainMenu[3].AddToSublist("");
            MenuCreated = true;

            MainMenu.Add(new MenuObject("Player Setup", 0));
            MainMenu[4].AddToSublist("");

            MainMenu.Add(new MenuObject("Start Game", 0));
            MainMenu[5].AddToSublist("");

            MainMenu.Add(new MenuObject("Exit Game", 0));
            MainMenu[6].AddToSublist("");

            MainMenu.Add(new MenuObject("Game Credits", 0));
            MainMenu[7].AddToSublist("");

            // The two options swap order with TitleSafe, so initial choice 0 always names the
            // current setting: "No" when TitleSafe is false, "Yes" when it is true.
            if (TitleSafe == false)
            {
                MainMenu.Add(new MenuObject("Poor old TV: ", 0));
                MainMenu[8].AddToSublist("No");
                MainMenu[8].AddToSublist("Yes");
                MenuCreated = true;
            }
            else
            {
                MainMenu.Add(new MenuObject("Poor old TV: ", 0));
                MainMenu[8].AddToSublist("Yes");
                MainMenu[8].AddToSublist("No");
                MenuCreated = true;
            }
        }
    }
}
