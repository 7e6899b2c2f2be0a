/*
 * Runs the match rules and the level lifecycle for a split-screen ship game. StartupLevel loads
 * the level textures, builds the collision matrix and ends in the "AssignControllers" state.
 * ResetLevel calls AssignShips to fill myShip from the profile lists, then resets every ship and
 * gives each one a viewport. GameRules is applied to one ship index at a time and handles flag
 * capture, repair, death, respawn and the end of a round. AddAllCraters moves projectiles, turns
 * their impacts into explosions and carves those explosions out of the collision matrix;
 * NumberOfPlayers holds the last ship index, so loops run from 0 through it inclusive.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GravityFighters
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Maps a world position into ship n's viewport, placing it relative to the viewport center
        /// where the ship sits. A position that is not within half the viewport width and height of
        /// the ship returns (0,0). Example: ship x 1000, ScreenX 640, ScreenWidth 640 and position
        /// X 1100 give a difference of -100, which is inside 320, so the screen X is 640 + 320 +
        /// 100 = 1060.
        /// </summary>
        public Vector2 Translate(int n, Vector2 position)
        {
            Vector2 newPosition = new Vector2(0, 0);
            float RelToPlayer0X = myShip[n].x - position.X; //Abstand des Planeten zum Spieler
            float RelToPlayer0Y = myShip[n].y - position.Y; //Abstand des Planeten zum Spieler

            if (Math.Abs(RelToPlayer0X) < myShip[n].ScreenWidth / 2 && Math.Abs(RelToPlayer0Y) < myShip[n].ScreenHeight / 2)
            {
                newPosition = new Vector2(myShip[n].ScreenX + myShip[n].ScreenWidth / 2 + position.X - myShip[n].x, myShip[n].ScreenY + myShip[n].ScreenHeight / 2 + position.Y - myShip[n].y);
            }
            return newPosition;
        }

        /// <summary>
        /// Draws the text at (x,y) in the given color, plus two black copies shifted by (+1,+1) and
        /// (-1,-1) at depth minus 0.2 that form an outline. Null text is drawn as an empty string.
        /// </summary>
        public void SimpleDrawString(ref SpriteFont lfont, float x, float y, float depth, string text, Color color)
        {
            spriteBatch.DrawString(lfont,
                                text ?? "",
                                new Vector2(x, y),
                                color, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth);

            spriteBatch.DrawString(lfont,
                text ?? "",
                new Vector2(x + 1, y + 1),
                Color.Black, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth-0.2f);

            spriteBatch.DrawString(lfont,
                text ?? "",
                new Vector2(x - 1, y - 1),
                Color.Black, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth - 0.2f);
        }

        /// <summary>
        /// Centers text horizontally on the back buffer by estimating its width from the character
        /// count: x = width/2 - fontsize * 0.45 * length + finetune. Example: a width of 1280,
        /// fontsize 20 and a 9-character text give 640 - 81 = 559 before finetune. Text must not be
        /// null, because its Length is read. The black copies sit at (-1,-1) and (+1,+1) at depth
        /// minus 0.1.
        /// </summary>
        public void DrawCenteredString(ref SpriteFont lfont, float y, float depth, string text, Color color, int fontsize, int finetune)
        {
            spriteBatch.DrawString(lfont,
                                text,
                                new Vector2(graphics.PreferredBackBufferWidth / 2 - fontsize * 0.45f * text.Length + finetune, y),
                                color, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth);

            spriteBatch.DrawString(lfont,
                text,
                new Vector2(graphics.PreferredBackBufferWidth / 2 - fontsize * 0.45f * text.Length + finetune - 1, y - 1),
                Color.Black, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth - 0.1f);

            spriteBatch.DrawString(lfont,
                text,
                new Vector2(graphics.PreferredBackBufferWidth / 2 - fontsize * 0.45f * text.Length + 1 + finetune, y + 1),
                Color.Black, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth - 0.1f);
        }

        /// <summary>
        /// Uses the same centering as the overload with finetune, but without the shift; its black
        /// copies are offset by (-1,-1) and (0,+1).
        /// </summary>
        public void DrawCenteredString(ref SpriteFont lfont, float y, float depth, string text, Color color, int fontsize)
        {
            spriteBatch.DrawString(lfont,
                                text,
                                new Vector2(graphics.PreferredBackBufferWidth / 2 - fontsize * 0.45f * text.Length, y),
                                color, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth);

            spriteBatch.DrawString(lfont,
                text,
                new Vector2(graphics.PreferredBackBufferWidth / 2 - fontsize * 0.45f * text.Length - 1, y - 1),
                Color.Black, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth - 0.1f);

            spriteBatch.DrawString(lfont,
                text,
                new Vector2(graphics.PreferredBackBufferWidth / 2 - fontsize * 0.45f * text.Length, y + 1),
                Color.Black, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth - 0.1f);
        }

        /// <summary>
        /// Centers text on ship n's viewport center, estimating 0.4 * fontsize per character, and
        /// outlines it with black copies at (-1,-1) and (+1,+1) at depth minus 0.1.
        /// </summary>
        public void TextOnShip(ref SpriteFont lfont, float depth, string text, Color color, int fontsize, int n)
        {   
            spriteBatch.DrawString(lfont,
                                text,
                                new Vector2(myShip[n].ScreenX + myShip[n].ScreenWidth / 2 - fontsize * 0.4f * text.Length, myShip[n].ScreenY + myShip[n].ScreenHeight / 2),
                                color, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth);
            
            spriteBatch.DrawString(lfont,
                text,
                new Vector2(myShip[n].ScreenX + myShip[n].ScreenWidth / 2 - fontsize * 0.4f * text.Length - 1, myShip[n].ScreenY + myShip[n].ScreenHeight / 2 - 1),
                Color.Black, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth - 0.1f);

            spriteBatch.DrawString(lfont,
                text,
                new Vector2(myShip[n].ScreenX + myShip[n].ScreenWidth / 2 - fontsize * 0.4f * text.Length + 1, myShip[n].ScreenY + myShip[n].ScreenHeight / 2 + 1),
                Color.Black, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth - 0.1f);
        }

        /// <summary>
        /// Works like the other TextOnShip, but adds YPos to every copy's y so the text can sit
        /// above or below the viewport center.
        /// </summary>
        public void TextOnShip(ref SpriteFont lfont, float depth, string text, Color color, int fontsize, int n, int YPos)
        {   
            spriteBatch.DrawString(lfont,
                                text,
                                new Vector2(myShip[n].ScreenX + myShip[n].ScreenWidth / 2 - fontsize * 0.4f * text.Length, myShip[n].ScreenY + myShip[n].ScreenHeight / 2 + YPos),
                                color, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth);

            spriteBatch.DrawString(lfont,
                text,
                new Vector2(myShip[n].ScreenX + myShip[n].ScreenWidth / 2 - fontsize * 0.4f * text.Length - 1, myShip[n].ScreenY + myShip[n].ScreenHeight / 2 - 1 + YPos),
                Color.Black, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth - 0.1f);

            spriteBatch.DrawString(lfont,
                text,
                new Vector2(myShip[n].ScreenX + myShip[n].ScreenWidth / 2 - fontsize * 0.4f * text.Length + 1, myShip[n].ScreenY + myShip[n].ScreenHeight / 2 + 1 + YPos),
                Color.Black, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, depth - 0.1f);
        }

        /// <summary>
        /// Draws the whole texture at (x,y), untinted and unscaled, rotated about origin.
        /// </summary>
        public void SimpleDrawSprite(ref Texture2D texture, float x, float y, float rotation, float depth, Vector2 origin)
        {
            spriteBatch.Draw(texture, new Vector2(x, y),
            new Rectangle(0, 0, texture.Width, texture.Height), Color.White, rotation,
            origin, 1.0f,
            SpriteEffects.None, depth);
        }

        /// <summary>
        /// Draws the whole texture, tinted by lcolor.
        /// </summary>
        public void SimpleDrawSprite(ref Texture2D texture, float x, float y, float rotation, float depth, Vector2 origin, Color lcolor)
        {
            spriteBatch.Draw(texture, new Vector2(x, y),
            new Rectangle(0, 0, texture.Width, texture.Height), lcolor, rotation,
            origin, 1.0f,
            SpriteEffects.None, depth);
        }

        /// <summary>
        /// Draws only the sourcerect region of the texture, untinted and unscaled.
        /// </summary>
        public void SimpleDrawSprite(ref Texture2D texture, float x, float y, float rotation, float depth, Vector2 origin, Rectangle sourcerect)
        {
            spriteBatch.Draw(texture, new Vector2(x, y),
            sourcerect, Color.White, rotation,
            origin, 1.0f,
            SpriteEffects.None, depth);
        }

        /// <summary>
        /// Works like the sourcerect overload, with a uniform scale factor added.
        /// </summary>
        public void SimpleDrawSprite(ref Texture2D texture, float x, float y, float rotation, float depth, Vector2 origin, Rectangle sourcerect, float scale)
        {
            spriteBatch.Draw(texture, new Vector2(x, y),
            sourcerect, Color.White, rotation,
            origin, scale,
            SpriteEffects.None, depth);
        }

        /// <summary>
        /// Applies the rules for ship n on one call. The mode blocks read NumberOfPlayers as the
        /// last ship index: 1 means two ships, 2 means three ships (free-for-all or
        /// last-man-standing) and 3 means two teams of two. Each call that finds the round over
        /// also increments LoadingTimer.
        /// </summary>
        public void GameRules(int n)
        {
            // Caps the collected stars at 2.
            if (myShip[n].CollectedStars > 2) myShip[n].CollectedStars = 2;

            // A HasFlag value of 100 means nobody carries the flag. In capture-the-flag, a ship
            // within 30 units of the flag on both axes takes it only while it is free.
            if (Math.Abs(myShip[n].x - FlagPosition.X) < 30 && Math.Abs(myShip[n].y - FlagPosition.Y) < 30 && CurrentLevel.gameMode == "CaptureTheFlag" && HasFlag == 100) HasFlag = n;

            if (NumberOfPlayers == 1)
            {
                // With two ships, the round ends on any call for a ship that is out of lives or
                // has won. The opponent of a ship that is out is then marked the winner.
                if (myShip[n].Lives < 0 || myShip[n].HasWon)
                {
                    LoadingTimer++;
                    GameOver = true;
                }

                if (GameOver)
                {
                    if (myShip[0].Lives < 0 && myShip[1].Lives >= 0)
                    {
                        myShip[1].HasWon = true;
                    }
                    if (myShip[1].Lives < 0 && myShip[0].Lives >= 0)
                    {
                        myShip[0].HasWon = true;
                    }
                }
            }

            // Ships 0 and 2 form one team and ships 1 and 3 the other, matching AssignShips. The
            // negated test ends the round when ships 0 and 2 are both out, when ships 1 and 3 are
            // both out, or when ship n has won.
            if (NumberOfPlayers == 3)
            {
                if (!((myShip[0].Lives >= 0 || myShip[2].Lives >= 0) && !myShip[n].HasWon && !(myShip[3].Lives < 0 && myShip[1].Lives < 0)))
                {
                    LoadingTimer++;
                    GameOver = true;
                }
                if (GameOver)
                {
                    // A win by either member is copied to its teammate. A team whose two ships are
                    // both below zero lives hands the win to the other team.
                    if (myShip[0].HasWon || myShip[2].HasWon)
                    {
                        myShip[0].HasWon = true;
                        myShip[2].HasWon = true;
                    }
                    if (myShip[1].HasWon || myShip[3].HasWon)
                    {
                        myShip[1].HasWon = true;
                        myShip[3].HasWon = true;
                    }
                    if (myShip[0].Lives < 0 && myShip[2].Lives < 0)
                    {
                        myShip[1].HasWon = true;
                        myShip[3].HasWon = true;
                    }
                    if (myShip[1].Lives < 0 && myShip[3].Lives < 0)
                    {
                        myShip[0].HasWon = true;
                        myShip[2].HasWon = true;
                    }
                    if (myShip[1].Lives < 0 && myShip[0].Lives >= 0) myShip[0].HasWon = true;
                }
            }

            if (NumberOfPlayers == 2 && !IsLMS)
            {
                if (myShip[n].HasWon)
                {
                    LoadingTimer++;
                    GameOver = true;
                }

                // When two of the three ships are below zero lives, the remaining one wins.
                // Because the HasWon check above runs first, GameOver is only set on a later call
                // for that ship.
                if (myShip[0].Lives < 0 && myShip[1].Lives < 0) myShip[2].HasWon = true;
                if (myShip[1].Lives < 0 && myShip[2].Lives < 0) myShip[0].HasWon = true;
                if (myShip[0].Lives < 0 && myShip[2].Lives < 0) myShip[1].HasWon = true;
            }

            // Last-man-standing uses the same survivor rule, then reorders LMSProfiles, the list
            // from which AssignShips takes ships 0 to 2.
            if (NumberOfPlayers == 2 && IsLMS)
            {
                if (myShip[0].Lives < 0 && myShip[1].Lives < 0) myShip[2].HasWon = true;
                if (myShip[1].Lives < 0 && myShip[2].Lives < 0) myShip[0].HasWon = true;
                if (myShip[0].Lives < 0 && myShip[2].Lives < 0) myShip[1].HasWon = true;

                // Walking backwards, each profile that has not won is appended and its old slot
                // removed, so winners move to the front. Example: [A,B,C] with only B won: C is
                // moved to the end (no change), B stays, then A moves, giving [B,C,A].
                for (int i = LMSProfiles.Count - 1; i >= 0; i--)
                {
                    if (!LMSProfiles[i].HasWon)
                    {
                        LMSProfiles.Add(LMSProfiles[i]);
                        LMSProfiles.RemoveAt(i);
                    }
                }
                if (myShip[n].HasWon)
                {
                    LoadingTimer++;
                    GameOver = true;
                }

            }

            // While GasDown is set and the ship still has lives, smoke is spawned at its rear.
            // randy lies between 0 and 0.99, so the Anim argument (0.04 + randy) * 0.7 ranges from
            // 0.028 to about 0.721.
            if (myShip[n].GasDown && myShip[n].Lives >= 0)
            {
                Random rand = new Random();
                float randy = rand.Next(100) / 100.0f;
                myAnims.Add(new Anim((int)myShip[n].RearCenterX, (int)myShip[n].RearCenterY, 64, 48, 20, ref ExplosionAnim, 0.2f, (0.04f + randy) * 0.7f, 9, "ShipSmoke", false));
            }

            // These clamps run before the repair step, so a repair can leave HP at 100.5 until the
            // next call.
            if (myShip[n].HP > 100) myShip[n].HP = 100; //Health
            if (myShip[n].Shield < 0) myShip[n].Shield = 0; //Shield

            // AtBase is read here before it is recomputed below, so repair follows the base test
            // from the previous call. Each call while landed at the base adds 0.5 HP and one unit
            // of ammunition, up to 200.
            if (myShip[n].HasLanded && myShip[n].AtBase && myShip[n].HP <= 100)
            { //Reparatur
                myShip[n].HP += 0.5f;
                if (myShip[n].Ammunition < 200) myShip[n].Ammunition++;
            }

            // Landing at its own base while carrying the flag wins the round. The flag is freed,
            // and every other ship's Lives becomes -1, which the elimination checks above treat as
            // out.
            if (myShip[n].HasLanded && n == HasFlag && myShip[n].AtBase && CurrentLevel.gameMode == "CaptureTheFlag")
            {
                myShip[n].HasWon = true;
                HasFlag = 100;
                for (int i = 0; i <= NumberOfPlayers; i++)
                {
                    if (i != n)
                    {
                        myShip[i].Lives = -1;
                    }
                }
            }

            float DifRL, DifUD, difHypo;
            // Base coordinates are in collision-matrix cells and are scaled to world units. A ship
            // counts as at its base when it is within 48 units of the base with the same index.
            DifRL = myShip[n].x - BaseList[n].x * CollisionMatrixScale;
            DifUD = myShip[n].y - BaseList[n].y * CollisionMatrixScale;
            difHypo = (float)Math.Sqrt(DifRL * DifRL + DifUD * DifUD);
            if (difHypo < 48)
            {
                myShip[n].AtBase = true;
            }
            else
            {
                myShip[n].AtBase = false;
            }

             // Death is handled once: IsDead blocks a repeat, and Lives must not be negative. A
             // ShotBy of 1000 credits nobody with a kill; any other value is used as the killer's
             // ship index. The radius-40 explosion added here is carved into the terrain by
             // AddAllCraters.
             if (myShip[n].HP <= 0 && !myShip[n].IsDead && myShip[n].Lives >= 0)
            { //Tod Spieler
                myShip[n].Deaths++;
                if (myShip[n].ShotBy != 1000)
                {
                    int killer = myShip[n].ShotBy;
                    myShip[killer].Kills++;
                }
                myShip[n].IsDead = true;
                myShip[n].GasDown = true;
                myShip[n].SpawnCounter = 40;
                myExplosions.Add(new Explosion());
                myExplosions[myExplosions.Count - 1].setXYR((int)myShip[n].x, (int)myShip[n].y, 40);
            }

            // A dead carrier drops the flag back to the free state.
            if (myShip[n].IsDead && HasFlag == n && CurrentLevel.gameMode == "CaptureTheFlag")
            {
                HasFlag = 100;
            }

            // Once the spawn counter is at or below 0, the ship loses a life and is moved to its
            // own base. If that leaves Lives at -1, ResetShip does nothing and the ship stays out,
            // since the death check above requires Lives >= 0.
            if (myShip[n].IsDead && myShip[n].SpawnCounter <= 0)
            {
                myShip[n].Lives--;
                ResetShip(n, n);
                myShip[n].SpawnCounter = 0;
                myShip[n].IsDead = false;
            }
        }

        /// <summary>
        /// Puts a ship that still has lives back at base BaseNumber: rotation, direction and
        /// velocity go to zero, ammunition is refilled, and the ship sits 20 world units above the
        /// base. Nothing happens when no bases are loaded or Lives is negative. HP is set to 2000,
        /// which GameRules caps to 100 on its next call for that ship.
        /// </summary>
        public void ResetShip(int ShipNumber, int BaseNumber)
        {
            if (BaseList.Count > 0)
            {
                if (myShip[ShipNumber].Lives >= 0)
                {
                    myShip[ShipNumber].Rot = 0;
                    myShip[ShipNumber].Dir = 0;
                    // With four ships, ships 0 and 1 spawn 15 units to the left of the base and
                    // ships 2 and 3 spawn 15 units to the right.
                    if (NumberOfPlayers == 3)
                    {
                        if (ShipNumber == 0) myShip[ShipNumber].x = BaseList[BaseNumber].x * CollisionMatrixScale - 15;
                        if (ShipNumber == 1) myShip[ShipNumber].x = BaseList[BaseNumber].x * CollisionMatrixScale - 15;
                        if (ShipNumber == 2) myShip[ShipNumber].x = BaseList[BaseNumber].x * CollisionMatrixScale + 15;
                        if (ShipNumber == 3) myShip[ShipNumber].x = BaseList[BaseNumber].x * CollisionMatrixScale + 15;
                    }
                    else
                    {
                        myShip[ShipNumber].x = BaseList[BaseNumber].x * CollisionMatrixScale;
                        myShip[ShipNumber].x = BaseList[BaseNumber].x * CollisionMatrixScale;
                    }
                    myShip[ShipNumber].y = BaseList[BaseNumber].y * CollisionMatrixScale - 20;
                    myShip[ShipNumber].HP = 2000;
                    myShip[ShipNumber].Ammunition = 200;
                    myShip[ShipNumber].vX = 0;
                    myShip[ShipNumber].vY = 0;
                    myShip[ShipNumber].ShieldOfRisenTimer = 0;
                }
            }
        }

        /// <summary>
        /// Prepares a level from CurrentLevel. It leaves GameState at "AssignControllers" with
        /// NextShipToAssign reset, so the "GameRunning" value set midway does not remain.
        /// </summary>
        public void StartupLevel()
        {
            MenuScrollerX = -400;
            // Title-safe mode moves the start offsets inward.
            if (!TitleSafe)
            {
                startY = 0;
                startX = 30;
                SpriteStartY = -37;
            }
            else
            {
                startY = -40;
                startX = 110;
                SpriteStartY = -37;
            }

            // NumberOfPlayers becomes the last ship index: 2 profiles give 1 and 4 give 3. With
            // more than four profiles, play uses three ships.
            if (ActiveProfiles.Count <= 4)
                NumberOfPlayers = ActiveProfiles.Count - 1;
            else NumberOfPlayers = 2;

            GameState = "GameRunning";
            if (snow.snowParticles.Count > 0) {
                    snow.RemoveParticles();
            }

            // Bases from the previous level are dropped before CreateCollisionMatrix refills
            // BaseList.
            if (BaseList.Count > 0) BaseList.Clear();


            LoadingTexture = new Texture2D(this.GraphicsDevice, 1, 1);

            BackgroundTexture = LoadTextureStream(CurrentLevel.backGroundName);
            collisionTexture = LoadTextureStream(CurrentLevel.frontTextureName);
            undestructable = LoadTextureStream(CurrentLevel.undestructableName);
            ContentTexture = LoadTextureStream(CurrentLevel.contentTextureName);
            ContentTexture3p = LoadTextureStream(CurrentLevel.contentTexture3pName);
            // The water texture is loaded only when the level names one.
            if (CurrentLevel.waterTextureName != "") WaterTexture = LoadTextureStream(CurrentLevel.waterTextureName);

            // The matrix is built from the collision and undestructable textures and also fills
            // FlagPosition, myPresents, BaseList and WaterStartPos. Three-ship games read their
            // content layout from ContentTexture3p instead.
            if (NumberOfPlayers == 1 || NumberOfPlayers == 3) ColDetect.CreateCollisionMatrix(ref collisionTexture, ref undestructable, ref FlagPosition, ref myPresents, ref ContentTexture, CollisionMatrixScale, ref BaseList, NumberOfPlayers, ref WaterStartPos);

            if (NumberOfPlayers == 2) ColDetect.CreateCollisionMatrix(ref collisionTexture, ref undestructable, ref FlagPosition, ref myPresents, ref ContentTexture3p, CollisionMatrixScale, ref BaseList, NumberOfPlayers, ref WaterStartPos);

            if (CurrentLevel.effectName == "Snow") {
                    snow.AddParticles();
            }
            if (CurrentLevel.effectName == "Bubbles") myBubbles.AddParticles(WaterStartPos);

            ColDetect.MatrixCreated = true;
            // Round counters start over for every ship in the new level.
            for (int j = 0; j <= NumberOfPlayers; j++)
            {
                myShip[j].RoundsWon = 0;
            }
            RoundsPlayed = 0;
            AddCrater();
            AddCrater(); //damit die Spieler beim ersten Mal auf den Planeten spawnen :)

            MainGameSong = Content.Load<Song>(CurrentLevel.songName);
            MediaPlayer.Play(MainGameSong);

            NextShipToAssign = 0;
            GameState = "AssignControllers"; //assign controllers

        }

        /// <summary>
        /// Fills myShip from the profile lists before each round. In four-ship mode, profiles 0 and
        /// 1 become ships 0 and 2 on team RED, and profiles 2 and 3 become ships 1 and 3 on team
        /// BLUE.
        /// </summary>
        public void AssignShips()
        {
            if (NumberOfPlayers == 3) {
                myShip[0] = ActiveProfiles[0];
                myShip[2] = ActiveProfiles[1];
                myShip[1] = ActiveProfiles[2];
                myShip[3] = ActiveProfiles[3];

                ActiveProfiles[0].Team = "RED";
                ActiveProfiles[1].Team = "RED";
                ActiveProfiles[2].Team = "BLUE";
                ActiveProfiles[3].Team = "BLUE";

                // Each ship's ColorID is pushed onto OldColors in ship order, then replaced by its
                // team color: 2 for ships 0 and 2, and 0 for ships 1 and 3.
                OldColors.Add(myShip[0].ColorID);
                OldColors.Add(myShip[1].ColorID);
                OldColors.Add(myShip[2].ColorID);
                OldColors.Add(myShip[3].ColorID);

                myShip[0].ColorID = 2;
                myShip[1].ColorID = 0;
                myShip[2].ColorID = 2;
                myShip[3].ColorID = 0;
            }

            if (!IsLMS)
            {
                // Outside last-man-standing, two or three profiles map straight to the ships with
                // the same index.
                if (ActiveProfiles.Count - 1 == 1 || ActiveProfiles.Count - 1 == 2)
                {
                    for (int i = 0; i < ActiveProfiles.Count; i++)
                    {
                        myShip[i] = ActiveProfiles[i];
                    }
                }

            }
            else
            {

                // Last-man-standing takes ships 0 to 2 from the front of LMSProfiles, where
                // GameRules moves the winners.
                myShip[0] = LMSProfiles[0];
                myShip[1] = LMSProfiles[1];
                myShip[2] = LMSProfiles[2];

            }

        }

        public void LastManStanding(ref List<Ship> LMSProfiles)
        {

        }

        /// <summary>
        /// Starts a new round. Statistics are counted first, while HasWon and GameOver still hold
        /// the last round's outcome; both are cleared further down.
        /// </summary>
        public void ResetLevel()
        {
            AssignShips();
            if (!StartinUpMap)
            {
                // A draw does not count toward RoundsPlayed, but every ship's TotalRoundsPlayed
                // still rises. A win counts only if the round actually ended with GameOver.
                if (!IsDraw) RoundsPlayed++;
                for (int i = 0; i <= NumberOfPlayers; i++)
                {
                    myShip[i].TotalRoundsPlayed++;
                    if (myShip[i].HasWon && GameOver)
                    {
                        myShip[i].TotalRoundsWon++;
                        myShip[i].RoundsWon++;
                    }
                }
            }
            
            myPresents.Clear();
            HasFlag = 100;
            GameOver = false;
            MediaPlayer.IsRepeating = true;
            firstTime = true;

            drawingTexture = collisionTexture;

            myCraters.Clear();

            myProjectiles.Clear();
            myExplosions.Clear();

            int screenWidth = graphics.PreferredBackBufferWidth;
            int screenHeight = graphics.PreferredBackBufferHeight;

            // Kills and Deaths are added to the totals before being zeroed. MapWidth and MapHeight
            // give the level size in world units, which is the collision texture size times
            // CollisionMatrixScale.
            for (int i = 0; i <= NumberOfPlayers; i++)
            {
                myShip[i].Shield = 0;
                myShip[i].x = 1200;
                myShip[i].y = 1200;
                myShip[i].Dir = 0;
                myShip[i].vX = 0.0001f;
                myShip[i].vY = 0.0001f;
                myShip[i].vMax = 5;
                myShip[i].gMin = 1;
                myShip[i].Gravity = 0.03f;
                myShip[i].GroundColFront = false;
                myShip[i].GroundColRearLeft = false;
                myShip[i].GroundColRearRight = false;
                myShip[i].Width = 20;
                myShip[i].Height = 20;
                myShip[i].HP = 100;
                myShip[i].Lives = 5;
                myShip[i].GlobalScaling = GlobalScaling;
                myShip[i].MapWidth = collisionTexture.Width * CollisionMatrixScale;
                myShip[i].MapHeight = collisionTexture.Height * CollisionMatrixScale;
                myShip[i].PlaceBomb = false;
                myShip[i].TotalKills += myShip[i].Kills;
                myShip[i].TotalDeaths += myShip[i].Deaths;
                myShip[i].Deaths = 0;
                myShip[i].Kills = 0;
            }

            // Three ships use the top-left, top-right and bottom-left quarters of the screen.
            // Example: at 1280x720, each viewport is 640x360.
            if (NumberOfPlayers == 2)
            {
                myShip[0].ScreenX = 0;
                myShip[0].ScreenY = 0;
                myShip[1].ScreenX = screenWidth / 2;
                myShip[1].ScreenY = 0;
                myShip[2].ScreenX = 0;
                myShip[2].ScreenY = screenHeight / 2;
                myShip[0].ScreenHeight = screenHeight / 2;
                myShip[0].ScreenWidth = screenWidth / 2;
                myShip[1].ScreenHeight = screenHeight / 2;
                myShip[1].ScreenWidth = screenWidth / 2;
                myShip[2].ScreenHeight = screenHeight / 2;
                myShip[2].ScreenWidth = screenWidth / 2;
            }

            // Two ships split the screen into left and right halves at full height.
            if (NumberOfPlayers == 1)
            {
                myShip[0].ScreenX = 0;
                myShip[0].ScreenY = 0;
                myShip[1].ScreenX = screenWidth / 2;
                myShip[1].ScreenY = 0;
                myShip[0].ScreenHeight = screenHeight;
                myShip[0].ScreenWidth = screenWidth / 2;
                myShip[1].ScreenHeight = screenHeight;
                myShip[1].ScreenWidth = screenWidth / 2;
            }

            // Four ships take one quarter of the screen each.
            if (NumberOfPlayers == 3)
            {
                myShip[0].ScreenX = 0;
                myShip[0].ScreenY = 0;
                myShip[1].ScreenX = screenWidth / 2;
                myShip[1].ScreenY = 0;
                myShip[2].ScreenX = 0;
                myShip[2].ScreenY = screenHeight / 2;
                myShip[3].ScreenX = screenWidth / 2;
                myShip[3].ScreenY = screenHeight / 2;
                myShip[0].ScreenHeight = screenHeight / 2;
                myShip[0].ScreenWidth = screenWidth / 2;
                myShip[1].ScreenHeight = screenHeight / 2;
                myShip[1].ScreenWidth = screenWidth / 2;
                myShip[2].ScreenHeight = screenHeight / 2;
                myShip[2].ScreenWidth = screenWidth / 2;
                myShip[3].ScreenHeight = screenHeight / 2;
                myShip[3].ScreenWidth = screenWidth / 2;
            }

            // These values override parts of the first loop, such as velocity 0 instead of 0.0001.
            // ResetShip then places each ship at the base with its own index.
            for (int i = 0; i <= NumberOfPlayers; i++)
            {
                myShip[i].Dir = 0;
                myShip[i].HP = 100;
                myShip[i].vX = 0;
                myShip[i].vY = 0;
                myShip[i].Velocity = 0;
                myShip[i].Lives = 5;
                myShip[i].Bombs = 5;
                myShip[i].Stars = 0;
                myShip[i].CollectedStars = 0;
                myShip[i].Missiles = 0;
                myShip[i].HasLanded = true;
                myShip[i].ClusterBombs = 0;
                myShip[i].HomingMissiles = 0;
                myShip[i].HasWon = false;
            }

            for (int i = 0; i <= NumberOfPlayers; i++)
            {
                ResetShip(i, i);
            }

            // Restores the matrix and refills the bases, presents and flag position for the new
            // round.
            ColDetect.RestoreCollisionMatrix(ref BaseList, ref myPresents, ref FlagPosition);
            ChangeMap = false;

            // In last-man-standing, control goes back to controller assignment.
            if (IsLMS) GameState = "AssignControllers";
            
        }

        /// <summary>
        /// Moves every projectile and turns the ones that hit terrain or the map edge into
        /// explosions. It then adds ship-shaped craters for ships that destroy walls, clears the
        /// collision cells inside each explosion and adds a crater decal for each one.
        /// </summary>
        public void AddAllCraters()
        {
            for (int i = 0; i < myProjectiles.Count; i++)
            {
                if (myProjectiles[i] != null)myProjectiles[i].MoveObject(ref myShip, HasFlag);

                // The bounds check comes before the collision cell, so a projectile within 15
                // units of the edge or past it explodes without indexing the matrix. Cell values 1
                // and 2 both stop a projectile.
                if (myProjectiles[i].x < 15 || myProjectiles[i].x > (collisionTexture.Width * CollisionMatrixScale) - 15 || myProjectiles[i].y < 15 || myProjectiles[i].y > (collisionTexture.Height * CollisionMatrixScale) - 15
                        || ColDetect.CollisionMatrix[((int)myProjectiles[i].x) / CollisionMatrixScale, ((int)myProjectiles[i].y) / CollisionMatrixScale] == 1 || ColDetect.CollisionMatrix[((int)myProjectiles[i].x) / CollisionMatrixScale, ((int)myProjectiles[i].y) / CollisionMatrixScale] == 2)
                {
                    myExplosions.Add(new Explosion());
                    // Bullets make a radius-2 explosion; bombs, cluster bombs, missiles and homing
                    // missiles make radius 40.
                    if (myProjectiles[i].type == "Bullet") myExplosions[myExplosions.Count - 1].setXYR((int)myProjectiles[i].x, (int)myProjectiles[i].y, 2);
                    if (myProjectiles[i].type == "Bomb") myExplosions[myExplosions.Count - 1].setXYR((int)myProjectiles[i].x, (int)myProjectiles[i].y, 40);
                    if (myProjectiles[i].type == "ClusterBomb")
                    {
                        myExplosions[myExplosions.Count - 1].setXYR((int)myProjectiles[i].x, (int)myProjectiles[i].y, 40);
                        int PlacedBy = myProjectiles[i].PlacedBy;
                        // A cluster bomb spawns eight bombs 20 units above its impact point. Their
                        // vX comes from rand.Next(-5, 5), so -5 to 4, and their vY from
                        // rand.Next(-7, -5), so -7 or -6. They are appended, and their position is
                        // read from slot i before that slot is removed. Because the loop bound is
                        // read on each pass, they are moved within this same call.
                        for (int j = 0; j <= 7; j++)
                        {
                            myProjectiles.Add(new Projectiles("Bomb", PlacedBy));
                            if (myProjectiles[myProjectiles.Count - 1] != null)
                            {
                                Random rand = new Random();
                                System.Threading.Thread.Sleep(10);
                                myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myProjectiles[i].x, myProjectiles[i].y - 20, rand.Next(-5, 5), rand.Next(-7, -5));
                            }
                        }


                    }
                    if (myProjectiles[i].type == "Missile") myExplosions[myExplosions.Count - 1].setXYR((int)myProjectiles[i].x, (int)myProjectiles[i].y, 40);
                    if (myProjectiles[i].type == "HomingMissile") myExplosions[myExplosions.Count - 1].setXYR((int)myProjectiles[i].x, (int)myProjectiles[i].y, 40);

                    // i steps back so the projectile that moves into slot i is still tested on
                    // this pass.
                    myProjectiles.RemoveAt(i);
                    i--;
                }
                
            }


            for (int i = 0; i <= NumberOfPlayers; i++)
            {

                // Ship positions are converted to matrix cells; a ship at cell (0,0) adds no
                // crater.
                craterPosition = new Vector2(myShip[i].x / CollisionMatrixScale, myShip[i].y / CollisionMatrixScale);
                craterRotation = -myShip[i].Dir;
                if (craterPosition != Vector2.Zero && myShip[i].DestroyWalls)
                {
                    myCraters.Add(new Craters(craterPosition, "TransparentShipTexture", craterRotation));
                    craterPosition = Vector2.Zero;
                }
            }

            // For each explosion, scans a square of cells whose half side is radius /
            // CollisionMatrixScale in integer division, and clears cells closer than 0.9 of that
            // half side. Example: with a scale of 2, a radius-40 explosion scans 20 cells each way
            // and clears those within 18, while a radius-2 bullet clears only the center cell.
            for (int t = 0; t < myExplosions.Count; t++)
            {
                for (int i = (myExplosions[t].getX() / CollisionMatrixScale) - myExplosions[t].radius / CollisionMatrixScale; i < (myExplosions[t].getX() / CollisionMatrixScale) + myExplosions[t].radius / CollisionMatrixScale; i++)
                {
                    for (int j = (myExplosions[t].getY() / CollisionMatrixScale) - myExplosions[t].radius / CollisionMatrixScale; j < (myExplosions[t].getY() / CollisionMatrixScale) + myExplosions[t].radius / CollisionMatrixScale; j++)
                    {
                        float cdX = i - myExplosions[t].getX() / CollisionMatrixScale;
                        float cdY = j - myExplosions[t].getY() / CollisionMatrixScale;

                        if (Math.Sqrt(cdX * cdX + cdY * cdY) < (myExplosions[t].radius / CollisionMatrixScale) * 0.9f)
                        {
                            craterPosition = new Vector2(myExplosions[t].getX() / CollisionMatrixScale, myExplosions[t].getY() / CollisionMatrixScale);
                            craterRotation = 0;
                            // Checks i and j against the matrix size, the collision texture's width
                            // and height. Cell 0 is never cleared. Only value 1 becomes 0, so value 2
                            // (from the undestructable texture) survives.
                            if ((i > 0 && j > 0) && (i < collisionTexture.Width && j < collisionTexture.Height))
                                if (ColDetect.CollisionMatrix[i, j] == 1) ColDetect.CollisionMatrix[i, j] = 0;
                        }
                    }
                }
                // Decals match the two explosion sizes: a bullet mark for radius 2 and
                // Crater40Texture for radius 40.
                if (myExplosions[t].radius == 2) myCraters.Add(new Craters(new Vector2(myExplosions[t].getX() / CollisionMatrixScale, myExplosions[t].getY() / CollisionMatrixScale), "TransparentBulletTexture", craterRotation));
                if (myExplosions[t].radius == 40) myCraters.Add(new Craters(new Vector2(myExplosions[t].getX() / CollisionMatrixScale, myExplosions[t].getY() / CollisionMatrixScale), "Crater40Texture", craterRotation));
            }
        }
    }
}
