/*
 * Draws one player's on-screen panel inside that ship's screen area. It shows name, shield,
 * ammunition, lives and HP as text rows, then the selected weapon's icon and count, the flag, a
 * star indicator, and a win or loss banner once the game is over. The panel positions are relative
 * to the ship's ScreenX, ScreenY and ScreenHeight plus the shared startX, startY and SpriteStartY
 * offsets, so each player's panel lands in its own part of the screen. Drawing goes through
 * SimpleDrawString, SimpleDrawSprite and spriteBatch.Draw, so the sprite batch must already be
 * begun. Each call also advances the shared flashcounter that drives the star blink.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GravityFighters
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Loads and Draws the PlayerInfo from Ship
        /// </summary>
        /// <param name="PlayerNumber">The player number.</param>
        public void DrawPlayerInfo(int PlayerNumber)
        {
            //Reset Flashcounter
            if (flashcounter > 100)
                flashcounter = 0;

            //Simple Flashcharacter to show collision against a higher number of stars
            flashcounter++;

            //Show Name
            SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 80 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 210 - 30 + startY, 1f, "" + myShip[PlayerNumber].Name, Color.Yellow);

            // Shield
            SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 80 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 170 - 30 + startY, 1f, "Shield: " + myShip[PlayerNumber].Shield, Color.White);

            // Text rows are measured up from the panel's bottom edge, 80 pixels right of ScreenX
            // plus startX: counting the extra 30, the name sits at ScreenHeight - 240, shield at -
            // 200, ammo at - 170, lives at - 140 and HP at - 110.
            SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 80 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 140 - 30 + startY, 1f, "Ammo: " + myShip[PlayerNumber].Ammunition, Color.White);

            //Lives
            if (myShip[PlayerNumber].Lives >= 0)
                SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 80 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 110 - 30 + startY, 1f, "Lives: " + myShip[PlayerNumber].Lives, Color.White);
            else
                SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 80 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 110 - 30 + startY, 1f, "Lives: R.I.P", Color.White);

            //HP
            if ((myShip[PlayerNumber].HP >= 0) && (myShip[PlayerNumber].HP <= 100))
                SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 80 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 - 30 + startY, 1f, "HP: " + (int)myShip[PlayerNumber].HP, Color.White);
            else
            {
                //Makes sure that the HP won't show below 0 or higher than 100
                if (myShip[PlayerNumber].HP < 0) SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 80 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 - 30 + startY, 1f, "HP: " + 0, Color.White);
                // Out-of-range HP is clamped only for display and the ship's value is left
                // unchanged, so HP -12 shows 0 and HP 130 shows 100; in range, the int cast above
                // drops any fractional part.
                if (myShip[PlayerNumber].HP > 100) SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 80 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 - 30 + startY, 1f, "HP: " + 100, Color.White);
            }

            //Show TextMessages
            foreach (TextMessage TM in myShip[PlayerNumber].myTextMessages)
            {
                // Every message draws itself and receives the whole ship array plus the number of
                // messages this ship holds, so each call can see how many messages share the
                // panel.
                TM.DrawTextMessage(ref spriteBatch, ref font, ref myShip, myShip[PlayerNumber].myTextMessages.Count);
            }

            //Show weapon quantity and selected weapon
            //Bombs
            if (myShip[PlayerNumber].WeaponSelected == 0)
            {
                // At most one weapon block runs, for WeaponSelected 0 to 3, and any other value
                // draws no weapon icon; the bomb's 160 + 40 + 20 equals the 160 + 60 used below,
                // so every icon sits at ScreenX + 220 and its count at ScreenX + 270, plus startX.
                SimpleDrawSprite(ref BombPresentTexture, myShip[PlayerNumber].ScreenX + 160 + 40 + startX + 20, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY, 0f, 1f, new Vector2(0, 0));
                // The count shown is the stock of the selected weapon only, converted to text by
                // concatenating with an empty string.
                SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 210 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY, 1f, "" + myShip[PlayerNumber].Bombs, Color.White);
            }

            //Missiles
            if (myShip[PlayerNumber].WeaponSelected == 1)
            {
                // Same row as the bomb icon; only the texture and the counter read differ between
                // these blocks.
                SimpleDrawSprite(ref MissilePresentTexture, myShip[PlayerNumber].ScreenX + 160 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY, 0f, 1f, new Vector2(0, 0));
                SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 210 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY, 1f, "" + myShip[PlayerNumber].Missiles, Color.White);
            }

            //Homing Missile
            if (myShip[PlayerNumber].WeaponSelected == 2)
            {
                // Homing missiles use their own texture and the HomingMissiles counter.
                SimpleDrawSprite(ref HomingMissilePresent, myShip[PlayerNumber].ScreenX + 160 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY, 0f, 1f, new Vector2(0, 0));
                SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 210 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY, 1f, "" + myShip[PlayerNumber].HomingMissiles, Color.White);
            }

            //Cluster Bomb
            if (myShip[PlayerNumber].WeaponSelected == 3)
            {
                // Cluster bombs use their own texture and the ClusterBombs counter.
                SimpleDrawSprite(ref ClusterBombPresent, myShip[PlayerNumber].ScreenX + 160 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY, 0f, 1f, new Vector2(0, 0));
                SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + 210 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY, 1f, "" + myShip[PlayerNumber].ClusterBombs, Color.White);
            }

            //Flag
            if (HasFlag == PlayerNumber)
                SimpleDrawSprite(ref FlagTexture, myShip[PlayerNumber].ScreenX + 250 + 70 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY, 0f, 1f, new Vector2(0, 0));

            //Star collection count
            //collected stars should not appear when you cant steal enemies stars
            if (myShip[PlayerNumber].CollectedStars <= myShip[PlayerNumber].Stars)
            {
                // This steady star is drawn only while CollectedStars does not exceed Stars: 0
                // draws nothing, 1 draws a white star and 2 or more a yellow one, at ScreenX + 360
                // using the current frame of StarAnimation.
                if (myShip[PlayerNumber].CollectedStars == 1)
                    spriteBatch.Draw(StarAnimTexture, new Vector2(myShip[PlayerNumber].ScreenX + 300 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY), StarAnimation.sourceRect, Color.White, 0, new Vector2(0, 0), StarAnimation.scale, SpriteEffects.None, 1f);
                if (myShip[PlayerNumber].CollectedStars >= 2)
                    spriteBatch.Draw(StarAnimTexture, new Vector2(myShip[PlayerNumber].ScreenX + 300 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY), StarAnimation.sourceRect, Color.Yellow, 0, new Vector2(0, 0), StarAnimation.scale, SpriteEffects.None, 1f);
            }

            //flashing collected stars
            if (flashcounter > 50 && myShip[PlayerNumber].CollectedStars > myShip[PlayerNumber].Stars)
            {
                // This block covers the opposite case, CollectedStars greater than Stars, and
                // draws the star only while flashcounter is above 50.
                if (myShip[PlayerNumber].CollectedStars > myShip[PlayerNumber].Stars)
                {
                    // flashcounter is reset when above 100 and then incremented, so it runs 1 to
                    // 101; the star shows for values 51 to 101, about half of every cycle. The
                    // counter advances once per DrawPlayerInfo call, so with two players drawn
                    // each frame it cycles twice as fast.
                    if (myShip[PlayerNumber].CollectedStars == 1)
                    {
                        // Uses depth 0.99 instead of the 1 used for the steady star; the colour
                        // rule is unchanged, white for one and yellow for two or more.
                        spriteBatch.Draw(StarAnimTexture, new Vector2(myShip[PlayerNumber].ScreenX + 300 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY), StarAnimation.sourceRect, Color.White, 0, new Vector2(0, 0), StarAnimation.scale, SpriteEffects.None, 0.99f);
                    }
                    if (myShip[PlayerNumber].CollectedStars >= 2)
                    {
                        spriteBatch.Draw(StarAnimTexture, new Vector2(myShip[PlayerNumber].ScreenX + 300 + 60 + startX, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight - 80 + SpriteStartY + startY), StarAnimation.sourceRect, Color.Yellow, 0, new Vector2(0, 0), StarAnimation.scale, SpriteEffects.None, 0.99f);
                    }
                }
            }

            //Game Over Control - Whos  Lost
            if (GameOver == true)
            {
                // With one or two players each ship gets a personal banner, chosen by its HasWon
                // flag.
                if (NumberOfPlayers == 1 || NumberOfPlayers == 2)
                {
                    if (myShip[PlayerNumber].HasWon == false)
                    {
                        // The banner is placed from the panel centre: for ScreenWidth 800 and
                        // ScreenHeight 600 it starts 300 pixels right of ScreenX and 275 below
                        // ScreenY; startX and startY are not added here.
                        SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + myShip[PlayerNumber].ScreenWidth / 2 - 100, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight / 2 - 25, 1f, "LOOSER!!!", Color.White);
                    }

                    if (myShip[PlayerNumber].HasWon == true)
                    {
                        SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + myShip[PlayerNumber].ScreenWidth / 2 - 100, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight / 2 - 25, 1f, "WINNER!!!", Color.White);
                    }
                }

                // With three players the banner names the ship's Team instead; any other player
                // count shows no game-over text.
                if (NumberOfPlayers == 3)
                {
                    if (myShip[PlayerNumber].HasWon == false)
                    {
                        // Shifted 150 pixels left instead of 100 to make room for the longer team
                        // sentence.
                        SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + myShip[PlayerNumber].ScreenWidth / 2 - 150, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight / 2 - 25, 1f, myShip[PlayerNumber].Team + " TEAM LOST THE ROUND!", Color.White);
                    }

                    if (myShip[PlayerNumber].HasWon == true)
                    {
                        SimpleDrawString(ref font, myShip[PlayerNumber].ScreenX + myShip[PlayerNumber].ScreenWidth / 2 - 150, myShip[PlayerNumber].ScreenY + myShip[PlayerNumber].ScreenHeight / 2 - 25, 1f, myShip[PlayerNumber].Team + " TEAM WON THE ROUND!", Color.White);
                    }
                }
            }
        }
    }
}
