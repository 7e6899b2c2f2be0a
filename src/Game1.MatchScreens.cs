/*
 * Runs the per-frame screens of a match and the helpers they use. PlayGame, GamePaused,
 * MatchReport, QuitWarning and AssignControllers each increment DrawCounter, set the standard
 * viewport, handle input and redraw the main game, and all but PlayGame add yellow text under the
 * camera transform. GameState strings decide which of these screens runs. AddCrater stamps queued
 * craters into a 4096-pixel collision map kept in two render targets that take turns. The camera
 * methods centre the camera on a ship and clamp it to the map, and LoadTextureStream loads a PNG
 * whose colour it premultiplies by alpha.
 */
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;

namespace GravityFighters
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Stamps every crater queued in myCraters into the collision map and empties the queue.
        /// Craters are drawn first, then the previous map is drawn with a different stencil state,
        /// all into activeRenderTarget. The two targets are then swapped, because the map cannot be
        /// read from the render target it is being drawn into.
        /// </summary>
        public void AddCrater() 
        {
            this.GraphicsDevice.SetRenderTarget(this.activeRenderTarget);
            // Colour and stencil are cleared, the stencil to 0, so each call starts from an empty
            // stencil buffer. The crater pass writes it with stencilAlways before the map pass
            // tests it with stencilKeepIfZero. The depth argument has no effect because depth is
            // not in the clear options.
            this.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.Stencil, new Color(0, 0, 0, 1), 0, 0);

            // Crater sprites go through alphaTestEffect, so the shape they leave depends on the
            // textures' alpha and that effect's test settings.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, null, stencilAlways, null, alphaTestEffect);

                foreach (Craters a in myCraters)
                   {
                       // The texture is picked by textureName, and a name matching none of the
                       // three strings draws nothing. Ship and bullet marks are scaled by
                       // GlobalScaling / CollisionMatrixScale, Crater40Texture always by 0.7, and
                       // each sprite rotates about its texture centre.
                       if (a.textureName == "TransparentShipTexture")
                           spriteBatch.Draw(TransparentShipTexture, a.Position, new Rectangle(0, 0, TransparentShipTexture.Width, TransparentShipTexture.Height), Color.White, a.rotation, new Vector2(TransparentShipTexture.Width / 2, TransparentShipTexture.Height / 2), ((GlobalScaling) / CollisionMatrixScale), SpriteEffects.None, 0f);
                       if (a.textureName == "TransparentBulletTexture")
                           spriteBatch.Draw(TransparentBulletTexture, a.Position, new Rectangle(0, 0, TransparentBulletTexture.Width, TransparentBulletTexture.Height), Color.White, a.rotation, new Vector2(TransparentBulletTexture.Width / 2, TransparentBulletTexture.Height / 2), ((GlobalScaling ) / CollisionMatrixScale), SpriteEffects.None, 0f);
                       if (a.textureName == "Crater40Texture")
                           spriteBatch.Draw(Crater40Texture, a.Position, new Rectangle(0, 0, Crater40Texture.Width, Crater40Texture.Height), Color.White, a.rotation, new Vector2(Crater40Texture.Width / 2, Crater40Texture.Height / 2), (0.7f), SpriteEffects.None, 0f);
                   }
                // Each queued crater is stamped once, so the next call draws only craters added
                // since.
                myCraters.Clear();

            spriteBatch.End(); 

            // Second pass: the stored map covers the whole target with stencilKeepIfZero and no
            // effect, so it is tested against the stencil the craters just wrote.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, null, stencilKeepIfZero, null, null);

            // ALWAYS FIRST LOOP
            if (firstTime)
            {
                // The render targets hold no map before the first call, so the loaded
                // collisionTexture seeds it. The 4096 by 4096 source at scale 1 covers the whole
                // map, the same size the camera clamps use.
                spriteBatch.Draw(collisionTexture, new Vector2(0, 0), new Rectangle(0, 0, 4096, 4096), Color.White, 0f, new Vector2(0,0), 1, SpriteEffects.None, 0f);
                firstTime = false;
            }
            else spriteBatch.Draw(textureRenderTarget, new Vector2(0, 0), new Rectangle(0, 0, 4096, 4096), Color.White, 0f, new Vector2(0, 0), 1, SpriteEffects.None, 0f);
            
            spriteBatch.End();
           
            // The back buffer is restored before the swap, so later drawing does not land in the
            // map.
            this.GraphicsDevice.SetRenderTarget(null);

            // After the swap textureRenderTarget holds the map just drawn and is the source for
            // the next call, while the old source becomes the next target. drawingTexture follows
            // the newest map.
            RenderTarget2D rt = activeRenderTarget;
            activeRenderTarget = textureRenderTarget;
            textureRenderTarget = rt;

            drawingTexture = this.textureRenderTarget;
        }

        /// <summary>
        /// AddAllCraters runs first, and the match is updated and its keys read only while
        /// GameState is "GameRunning". The game is drawn either way, so a frame in another state
        /// still shows the scene without advancing it.
        /// </summary>
        public void PlayGame()
        {
            AddAllCraters();
            DrawCounter++;
            GraphicsDevice.Viewport = StandardVP;

            if (GameState == "GameRunning")
            {
                UpdateMainGame();
                GameKeys();
            }
            DrawMainGame();
        }
        /// <summary>
        /// Draws the game without updating it, reads input through PauseKeys, and overlays two
        /// lines, the second 30 below the vertical centre.
        /// </summary>
        public void GamePaused()
        {
            DrawCounter++;
            GraphicsDevice.Viewport = StandardVP;
            PauseKeys();
            DrawMainGame();
            
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
            DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2, 1f, "Game paused! Press A to continue.", Color.Yellow, 20);
            DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2 + 30, 1f, "(Press BACK to reassign controllers", Color.Yellow, 20);
            spriteBatch.End();
        }
        /// <summary>
        /// Shows the end-of-match table over the game. Entry 0 of SortedProfiles is named the
        /// winner, so the list must come ordered with the leader first. MatchDraw is worked out
        /// again on every call.
        /// </summary>
        public void MatchReport(List<Ship> SortedProfiles)
        {
            DrawCounter++;
            GraphicsDevice.Viewport = StandardVP;
            MatchReportKeys();
            DrawMainGame();
            
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
            MatchDraw = false;
            // With NumberOfPlayers 1 or 2 the match is a draw when the first two entries have
            // equal RoundsWon, e.g. 3 and 3.
            if (NumberOfPlayers == 1 || NumberOfPlayers == 2)
            {
                if (SortedProfiles[0].RoundsWon == SortedProfiles[1].RoundsWon) MatchDraw = true;
            }
            if (NumberOfPlayers == 1)
            {
                if (!MatchDraw) DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2, 1f, "Match won by " + SortedProfiles[0].Name + " (Press START for next level)", Color.Yellow, 20);
                else DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2, 1f, "Its a draw! No player gets the point (START for next level)", Color.Yellow, 20);
                // NumberOfPlayers + 1 rows are drawn, 40 pixels apart and starting 50 below the
                // centre. With NumberOfPlayers 1 that means rows at +50 and +90, so the list needs
                // at least that many entries.
                for (int a = 0; a <= NumberOfPlayers; a++)
                {
                    DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2 + 50 + a * 40, 1f, SortedProfiles[a].Name + "      Rounds won: " + SortedProfiles[a].RoundsWon, Color.Yellow, 20);
                }
            }
            if (NumberOfPlayers == 2)
            {
                if (!MatchDraw) DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2, 1f, "Match won by " + SortedProfiles[0].Name + " (Press START for next level)", Color.Yellow, 20);
                else DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2, 1f, "Its a draw! Nobody wins (START for next level)", Color.Yellow, 20);
                for (int a = 0; a <= NumberOfPlayers; a++)
                {
                    DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2 + 50 + a * 40, 1f, SortedProfiles[a].Name + "      Rounds won: " + SortedProfiles[a].RoundsWon, Color.Yellow, 20);
                }
            }
            // Team case: a draw is called when any entry on a different team from entry 0 has the
            // same RoundsWon. Example: Red 3, Red 3, Blue 2, Blue 1 finds no match, so Red Team is
            // named winner, while Red 3, Blue 3 is a draw. Entries on entry 0's own team are never
            // compared.
            if (NumberOfPlayers == 3)
            {
                string StandardTeam = SortedProfiles[0].Team;
                for (int a = 0; a <= SortedProfiles.Count - 1; a++)
                {
                    if (StandardTeam != SortedProfiles[a].Team) 
                    { 
                        if (SortedProfiles[0].RoundsWon == SortedProfiles[a].RoundsWon) MatchDraw = true; 
                    }
                }
                if (!MatchDraw) DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2, 1f, "Match won by " + SortedProfiles[0].Team + " Team (Press START for next level)", Color.Yellow, 20);
                else DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2, 1f, "Its a draw! Nobody wins (START for next level)", Color.Yellow, 20);
                // With NumberOfPlayers 3 this gives rows at +50, +90, +130 and +170.
                for (int a = 0; a <= NumberOfPlayers; a++)
                {
                    DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2 + 50 + a * 40, 1f, SortedProfiles[a].Name + "      Rounds won: " + SortedProfiles[a].RoundsWon, Color.Yellow, 20);
                }
            }
            spriteBatch.End();
        }
        /// <summary>
        /// Same pattern as the pause screen: input goes to QuitWarningKeys and the prompt is drawn
        /// over the game.
        /// </summary>
        public void QuitWarning()
        {
            DrawCounter++;
            GraphicsDevice.Viewport = StandardVP;
            QuitWarningKeys();
            DrawMainGame();
            
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));
            DrawCenteredString(ref font, graphics.PreferredBackBufferHeight / 2, 1f, "Leave session? Press B to confirm, Press A to cancel.", Color.Yellow, 20);
            spriteBatch.End();

        }
        /// <summary>
        /// Runs once per frame and polls all four gamepads in turn, plus keyboard keys.
        /// NextShipToAssign is the index of the next ship waiting for a controller.
        /// </summary>
        public void AssignControllers()
        {
            // At NextShipToAssign == 0 every ship is reset, and 1000 serves as a "no controller"
            // value that matches no pad index (0-3) and neither keyboard id.
            if (NextShipToAssign == 0) 
            {
                // The reset covers ships 0 to NumberOfPlayers, so NumberOfPlayers is used as the
                // last ship index, not as a count.
                for (int d = 0; d <= NumberOfPlayers; d++) 
                {
                    myShip[d].Controller = 1000; 
                    myShip[d].ControllerAssigned = false; 
                }
            } 
            // One pass per gamepad, 0 to 3. Each pass redraws the game and prompt, so one call
            // draws four times, and several ships can get controllers within one call.
            for (int b = 0; b <= 3; b++)
            {
                DrawCounter++;
                GraphicsDevice.Viewport = StandardVP;
                DrawMainGame();

                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));

                KeyboardState keyState = Keyboard.GetState();
                gamePadState = GamePad.GetState((PlayerIndex)b);

                // The prompt is placed on the ship waiting for a controller, 30 above and 30 below
                // it.
                TextOnShip(ref scrollerfont, 1f, myShip[(NextShipToAssign)].Name + " Press A", Color.Yellow, 32, NextShipToAssign, -30);
                TextOnShip(ref scrollerfont, 1f, "(B for main menu)", Color.Yellow, 32, NextShipToAssign, 30);

                // Escape starts the match at once, even with ships still unassigned.
                if (keyState.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    GameState = "GameRunning";
                }
                if (keyState.IsKeyDown(Keys.W) && previousKeyboardState.IsKeyUp(Keys.W))
                {
                    bool controllerFree = true;
                    for (int c = 0; c <= NumberOfPlayers; c++)  // Add players on one by one depending on number expected, and who else is there
                    { 
                       if (myShip[c].Controller == 4) controllerFree = false; 
                       // if no other player has this controller assigned
                    }
                    if (controllerFree) 
                   {
                        myShip[NextShipToAssign].ControllerAssigned = true;
                        myShip[NextShipToAssign].Controller = 4;
                        NextShipToAssign++;
                   }
                }
                if (keyState.IsKeyDown(Keys.I) && previousKeyboardState.IsKeyUp(Keys.I))
                {
                    bool controllerFree = true;
                    for (int c = 0; c <= NumberOfPlayers; c++) 
                    { 
                        if (myShip[c].Controller == 5) controllerFree = false; 
                    }
                    if (controllerFree) 
                    {
                        myShip[NextShipToAssign].ControllerAssigned = true;
                        myShip[NextShipToAssign].Controller = 5;
                        NextShipToAssign++; 
                    }
                }
                // B abandons assignment. NextShipToAssign returns to 0 so the next visit resets
                // every ship, and GameState moves to "ReallyQuit". JustPressedButton is set, and A
                // below is only read while it is false.
                if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false)
                {
                    PreviousButton = "B";
                    JustPressedButton = true;
                    NextShipToAssign = 0;
                    GameState = "ReallyQuit";
                }
                // A on pad b gives that pad index to the waiting ship unless a ship already holds
                // it, so one pad cannot drive two ships. Example with NumberOfPlayers 1: pad 0
                // gives ship 0 Controller 0, a later A on pad 0 is ignored, then pad 2 gives ship
                // 1 Controller 2.
                if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false)
                {
                    bool controllerFree = true;
                    for (int d = 0; d <= NumberOfPlayers; d++) { if (myShip[d].Controller == b) controllerFree = false; }
                    if (controllerFree) 
                    {
                        myShip[NextShipToAssign].ControllerAssigned = true;
                        myShip[NextShipToAssign].Controller = b;
                        NextShipToAssign++; 
                    }
                }

                spriteBatch.End();

                previousKeyboardState = keyState;

                // The match starts once NextShipToAssign has passed the last ship index. Resetting
                // it here means the next reassignment starts with a full reset.
                if (NextShipToAssign > NumberOfPlayers) 
                {
                    GameState = "GameRunning"; // Begin match once they have all been assigned the control they want
                    NextShipToAssign = 0;
                }

                CheckIfReleased();

            }

        }
        /// <summary>
        /// Centres the camera on a ship for the four-player view, offset by half of LeftVP's width
        /// and a quarter of the back buffer height, then clamps each axis into [0, max]. Example at
        /// 1280x720 and Zoom 1: XmaxEdge = (4096 - 640) * 1 = 3456 and YmaxEdge = 4096 - 720 =
        /// 3376. A ship at x 100 with LeftVP 640 wide gives 100 - 320 = -220, which is clamped to
        /// 0.
        /// </summary>
        public void CorrectCameraPosFourPlayers(int PlayerNumber)
        {
            // Zoom is cast to int before multiplying, so 1.5 counts as 1. Any zoom below 1 makes
            // both maximum edges 0, which pins the camera at the origin.
            int XmaxEdge = (4096 - graphics.PreferredBackBufferWidth / 2) * (int)cam.Zoom;
            int XminEdge = 0;
            int YmaxEdge = (4096 - graphics.PreferredBackBufferHeight) * (int)cam.Zoom;
            int YminEdge = 0;

            cam.Pos = new Vector2(myShip[PlayerNumber].x - LeftVP.Width / 2, myShip[PlayerNumber].y - graphics.PreferredBackBufferHeight / 4);
            // OldCamPos keeps the unclamped position. The Y blocks below rebuild from OldCamPos.X,
            // which is why they repeat the X clamp inside; without it a Y correction would undo an
            // X correction already made.
            OldCamPos = cam.Pos;
            if (cam.Pos.X < XminEdge)
            {
                cam.Pos = new Vector2(XminEdge, OldCamPos.Y);
                if (cam.Pos.Y > YmaxEdge) cam.Pos = new Vector2(XminEdge, YmaxEdge);
                if (cam.Pos.Y < YminEdge) cam.Pos = new Vector2(XminEdge, YminEdge);
            }
            if (cam.Pos.X > XmaxEdge)
            {
                cam.Pos = new Vector2(XmaxEdge, OldCamPos.Y);
                if (cam.Pos.Y > YmaxEdge) cam.Pos = new Vector2(XmaxEdge, YmaxEdge);
                if (cam.Pos.Y < YminEdge) cam.Pos = new Vector2(XmaxEdge, YminEdge);
            }
            if (cam.Pos.Y > YmaxEdge)
            {
                cam.Pos = new Vector2(OldCamPos.X, YmaxEdge);
                if (cam.Pos.X < XminEdge) cam.Pos = new Vector2(XminEdge, YmaxEdge);
                if (cam.Pos.X > XmaxEdge) cam.Pos = new Vector2(XmaxEdge, YmaxEdge);
            }
            if (cam.Pos.Y < YminEdge)
            {
                cam.Pos = new Vector2(OldCamPos.X, YminEdge);
                if (cam.Pos.X < XminEdge) cam.Pos = new Vector2(XminEdge, YminEdge);
                if (cam.Pos.X > XmaxEdge) cam.Pos = new Vector2(XmaxEdge, YminEdge);
            }
        }
        /// <summary>
        /// Single-view form of the method above, with identical clamping. The vertical offset is
        /// half the back buffer height rather than a quarter, so the ship sits at the vertical
        /// centre of a full-height view.
        /// </summary>
        public void CorrectCameraPos(int PlayerNumber)
        {
            int XmaxEdge = (4096 - graphics.PreferredBackBufferWidth / 2) * (int)cam.Zoom;
            int XminEdge = 0;
            int YmaxEdge = (4096 - graphics.PreferredBackBufferHeight) * (int)cam.Zoom;
            int YminEdge = 0;
            cam.Pos = new Vector2(myShip[PlayerNumber].x - LeftVP.Width / 2, myShip[PlayerNumber].y - graphics.PreferredBackBufferHeight / 2);
            OldCamPos = cam.Pos;
            if (cam.Pos.X < XminEdge) 
            {
                cam.Pos = new Vector2(XminEdge, OldCamPos.Y);
                if (cam.Pos.Y > YmaxEdge) cam.Pos = new Vector2(XminEdge, YmaxEdge);
                if (cam.Pos.Y < YminEdge) cam.Pos = new Vector2(XminEdge, YminEdge);
            }
            if (cam.Pos.X > XmaxEdge) 
            {
                cam.Pos = new Vector2(XmaxEdge, OldCamPos.Y);
                if (cam.Pos.Y > YmaxEdge) cam.Pos = new Vector2(XmaxEdge, YmaxEdge);
                if (cam.Pos.Y < YminEdge) cam.Pos = new Vector2(XmaxEdge, YminEdge);
            }
            if (cam.Pos.Y > YmaxEdge) 
            {
                cam.Pos = new Vector2(OldCamPos.X, YmaxEdge);
                if (cam.Pos.X < XminEdge) cam.Pos = new Vector2(XminEdge, YmaxEdge);
                if (cam.Pos.X > XmaxEdge) cam.Pos = new Vector2(XmaxEdge, YmaxEdge);
            }
            if (cam.Pos.Y < YminEdge) 
            {
                cam.Pos = new Vector2(OldCamPos.X, YminEdge);
                if (cam.Pos.X < XminEdge) cam.Pos = new Vector2(XminEdge, YminEdge);
                if (cam.Pos.X > XmaxEdge) cam.Pos = new Vector2(XmaxEdge, YminEdge);
            }
        }

        /// <summary>
        /// Loads Content\&lt;loc&gt;.png through TitleContainer rather than the ContentManager and
        /// returns a copy whose colour channels are premultiplied by alpha. The copy is a render
        /// target the caller owns, and the loaded texture and temporary SpriteBatch are disposed
        /// before returning.
        /// </summary>
        private Texture2D LoadTextureStream(string loc)
        {
            Texture2D texture = null;
            RenderTarget2D renderTarget = null;

            // Load the original texture
            using (Stream stream = TitleContainer.OpenStream("Content\\" + loc + ".png"))
            {
                texture = Texture2D.FromStream(GraphicsDevice, stream);
            }

            // Create a new render target the same size as the image 
            renderTarget = new RenderTarget2D(GraphicsDevice, texture.Width, texture.Height);

            // Clear the RenderTarget2D's buffer
            GraphicsDevice.SetRenderTarget(renderTarget);
            GraphicsDevice.Clear(Color.Black);

            // Render colour channels premultiplied by source alpha
            BlendState a = new BlendState();
            // The first pass writes only RGB, as source colour times source alpha with destination
            // weight Zero. Example: a pixel (200, 100, 50, 128) becomes about (100, 50, 25), since
            // 128/255 is about 0.5. The target's alpha is left untouched.
            a.ColorWriteChannels = ColorWriteChannels.Red | ColorWriteChannels.Green | ColorWriteChannels.Blue;
            a.AlphaDestinationBlend = Blend.Zero;
            a.ColorDestinationBlend = Blend.Zero;
            a.AlphaSourceBlend = Blend.SourceAlpha;
            a.ColorSourceBlend = Blend.SourceAlpha;

            SpriteBatch tmp = new SpriteBatch(GraphicsDevice);

            tmp.Begin(SpriteSortMode.Immediate, a);
            // The Color.White tint leaves the source texels unchanged in both passes.
            tmp.Draw(texture, texture.Bounds, Color.White);
            tmp.End();

            // Copy the alpha channel
            BlendState b = new BlendState();
            // The second pass writes only alpha, copied at weight One, so the example pixel ends
            // as (100, 50, 25, 128).
            b.ColorWriteChannels = ColorWriteChannels.Alpha;
            b.AlphaDestinationBlend = Blend.Zero;
            b.ColorDestinationBlend = Blend.Zero;
            b.AlphaSourceBlend = Blend.One;
            b.ColorSourceBlend = Blend.One;

            tmp.Begin(SpriteSortMode.Immediate, b);
            tmp.Draw(texture, texture.Bounds, Color.White);
            tmp.End();

            // Reset render target
            GraphicsDevice.SetRenderTarget(null);
            // Only the render target outlives this method; it is returned as a Texture2D.
            tmp.Dispose();
            texture.Dispose();

            return renderTarget;
        }
    }
}
