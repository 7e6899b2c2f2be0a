/*
 * Draws every player's split-screen view of the match in one SpriteBatch pass and runs the
 * per-frame game rules that sit alongside that drawing. Inside the per-player loop, each view's
 * sprites are placed relative to that player's ship, which sits at the view centre. Hidden objects
 * are skipped with a half-view box test. That loop also resolves projectile hits, carves terrain
 * in front of ships and spawns missile smoke. The hits queue explosions into myExplosions, and
 * after the loop every queued explosion is applied to all ships and removed in the same call. The
 * code after the loop also handles the end of a round or match and removes deleted messages, anims
 * and presents, all before spriteBatch.End closes the batch that Begin opened.
 */
#region Using Statements
using System;
using System.Linq;   //Used for sorting
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System.IO;  //XML file handling
using System.IO.IsolatedStorage; //Isolated Storage Support
using Microsoft.Xna.Framework.Media; //Required for Media stuff

#endregion

namespace GravityFighters
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        //This function does the drawing to the screen while the game is being run
        public void DrawMainGame()
        {
            //Color Background Black
            GraphicsDevice.Clear(Color.Black);
                        
            //Start drawing sprites, and use the camera for scaling/translating
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.get_transformation(GraphicsDevice));

            // The back buffer size is used only when halved and passed to the snow and bubble
            // effects below.
            int screenWidth = graphics.PreferredBackBufferWidth;
            int screenHeight = graphics.PreferredBackBufferHeight;

            // These shared animations advance once per frame, before any view is drawn, so every
            // view shows the same jet and star frame.
            JetAnimation.Animate();
            StarAnimation.Animate();


            //Loop through ships
            for (int i = 0; i <= NumberOfPlayers; i++)  
            {
                //Draw Background
                SimpleDrawSprite(ref BackgroundTexture, myShip[i].ScreenX, myShip[i].ScreenY, 0, 0.0f, Vector2.Zero, new Rectangle(((int)myShip[i].x - myShip[i].ScreenWidth / 2) / 2, (int)(myShip[i].y - myShip[i].ScreenHeight / 2) / 2, myShip[i].ScreenWidth / 2, myShip[i].ScreenHeight / 2), 2);
                //Draw Terrain
                SimpleDrawSprite(ref drawingTexture, myShip[i].ScreenX , myShip[i].ScreenY , 0, 0.5f, Vector2.Zero, new Rectangle(((int)myShip[i].x - myShip[i].ScreenWidth / 2) / 2, (int)(myShip[i].y - myShip[i].ScreenHeight / 2) / 2, myShip[i].ScreenWidth / 2, myShip[i].ScreenHeight / 2), 2);
                //Draw Undestructable
                SimpleDrawSprite(ref undestructable, myShip[i].ScreenX, myShip[i].ScreenY, 0, 0.6f, Vector2.Zero, new Rectangle(((int)myShip[i].x - myShip[i].ScreenWidth / 2) / 2, (int)(myShip[i].y - myShip[i].ScreenHeight / 2) / 2, myShip[i].ScreenWidth / 2, myShip[i].ScreenHeight / 2), 2);

                
                //Draw Water
                if (CurrentLevel.waterTextureName != "") SimpleDrawSprite(ref WaterTexture, myShip[i].ScreenX, myShip[i].ScreenY, 0, 0.8f, Vector2.Zero, new Rectangle(((int)myShip[i].x - myShip[i].ScreenWidth / 2) / 2, (int)(myShip[i].y - myShip[i].ScreenHeight / 2) / 2, myShip[i].ScreenWidth / 2, myShip[i].ScreenHeight / 2), 2);
                

                //Add some instruction messages at certain points in game play
                if (ProgramCounter == 10 )   myShip[i].myTextMessages.Add(new TextMessage("Press A to Gas", new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth  / 2 - 60, myShip[i].ScreenY + myShip[i].ScreenHeight / 2), i, true));
                // Each hint is added only on a frame when ProgramCounter equals 10, 120, 220 or
                // 320, once per player view, placed 60 pixels left of the view's centre.
                if (ProgramCounter == 120)  myShip[i].myTextMessages.Add(new TextMessage("Use LS / RS to switch special weapons", new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 - 60, myShip[i].ScreenY + myShip[i].ScreenHeight / 2), i, true));
                if (ProgramCounter == 220 )  myShip[i].myTextMessages.Add(new TextMessage("Press Y or LT to fire special weapons", new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 - 60, myShip[i].ScreenY + myShip[i].ScreenHeight / 2), i, true));
                if (ProgramCounter == 320)  myShip[i].myTextMessages.Add(new TextMessage("Press X or RT to shoot", new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 - 60, myShip[i].ScreenY + myShip[i].ScreenHeight / 2), i, true));

                //Draw Flag if in local area
                float xdist = myShip[i].x - FlagPosition.X;
                float ydist = myShip[i].y - FlagPosition.Y;
                // Culling test: the ship is at the view centre, so an object is visible when it
                // lies less than half a view width and half a view height away. With a 640 wide
                // view, the flag must be within 320 pixels horizontally.
                if (Math.Abs(xdist) < myShip[i].ScreenWidth / 2 && Math.Abs(ydist) < myShip[i].ScreenHeight / 2)
                {
                    // A zero FlagPosition is treated as no flag. The screen point is ScreenX +
                    // ScreenWidth/2 + (flag x - ship x). For example, with ScreenX 0, width 640,
                    // ship at 1000 and flag at 1100, the flag is drawn at x 420.
                    if (FlagPosition != Vector2.Zero && HasFlag == 100 && GameOver == false && CurrentLevel.gameMode == "CaptureTheFlag")
                        spriteBatch.Draw(FlagTexture, new Vector2(myShip[i].ScreenX  + myShip[i].ScreenWidth / 2 + FlagPosition.X - myShip[i].x, myShip[i].ScreenY  + myShip[i].ScreenHeight / 2 + FlagPosition.Y - myShip[i].y), new Rectangle(0, 0, FlagTexture.Width, FlagTexture.Height), Color.White, 0, new Vector2(FlagTexture.Width / 2, FlagTexture.Height / 2), 1.0f, SpriteEffects.None, 0.8f);
                }

                //Snow
                if (CurrentLevel.effectName == "Snow") snow.Draw(ref spriteBatch, ref snowTexture, new Vector2(myShip[i].ScreenWidth / 2, myShip[i].ScreenHeight / 2), screenHeight / 2, screenWidth / 2, ref myShip, NumberOfPlayers);
                //Bubbles
                if (CurrentLevel.effectName == "Bubbles") myBubbles.Draw(ref spriteBatch, ref BubbleTexture, new Vector2(myShip[i].ScreenWidth / 2, myShip[i].ScreenHeight / 2), screenHeight / 2, screenWidth / 2, ref myShip, NumberOfPlayers);

                
                // The player's info is drawn inside this view's pass, so it shares the open batch
                // and camera transform.
                DrawPlayerInfo(i);

                //Draw Animations (Explosions)
                for (int k = 0; k < myAnims.Count; k++)
                {
                    // Animate runs only in the first player's pass, so each explosion or smoke
                    // anim advances once per frame, whatever the number of views.
                    if (i == 0) myAnims[k].Animate();

                    // Anims use the same half-view culling and ship-relative placement as the
                    // flag.
                    float MyX1 = myShip[i].x;
                    float MyY1 = myShip[i].y;

                    float MyX2 = myAnims[k].x;
                    float MyY2 = myAnims[k].y;

                    float xdist1 = MyX1 - MyX2;
                    float ydist1 = MyY1 - MyY2;

                    if (Math.Abs(xdist1) < myShip[i].ScreenWidth / 2 && Math.Abs(ydist1) < myShip[i].ScreenHeight / 2 )
                    {
                        // Explosions and missile smoke share the ExplosionAnim sheet and differ
                        // only in tint: yellow for explosions, magenta for smoke. Each anim
                        // supplies its own frame rectangle, origin and scale.
                        if (myAnims[k].type == "Explosion")                              spriteBatch.Draw(ExplosionAnim, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + myAnims[k].x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + myAnims[k].y - myShip[i].y), new Rectangle(myAnims[k].sourceRect.X, myAnims[k].sourceRect.Y, myAnims[k].sourceRect.Width, myAnims[k].sourceRect.Height), Color.Yellow, 0, myAnims[k].origin, myAnims[k].scale, 0, 1.0f);
                        if (myAnims[k].type == "MissileSmoke")                           spriteBatch.Draw(ExplosionAnim, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + myAnims[k].x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + myAnims[k].y - myShip[i].y), new Rectangle(myAnims[k].sourceRect.X, myAnims[k].sourceRect.Y, myAnims[k].sourceRect.Width, myAnims[k].sourceRect.Height), Color.Magenta, 0, myAnims[k].origin, myAnims[k].scale, 0, 1.0f);
                    }
                }

                //Draw presents
                foreach (Present p in myPresents)
                {
                    // Presents are culled the same way. A present whose type matches none of the
                    // names below is not drawn.
                    float MyX1 = myShip[i].x;
                    float MyY1 = myShip[i].y;

                    float MyX2 = p.x;
                    float MyY2 = p.y;

                    float xdist1 = MyX1 - MyX2;
                    float ydist1 = MyY1 - MyY2;

                    if (Math.Abs(xdist1) < myShip[i].ScreenWidth / 2 &&
                        Math.Abs(ydist1) < myShip[i].ScreenHeight / 2)
                    {
                        // Star presents use the shared StarAnimation frame, so all visible stars
                        // show the same frame. The other types draw their whole texture centred at
                        // scale 1.
                        if (p.type == "Star")
                            spriteBatch.Draw(StarAnimTexture, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + p.x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + p.y - myShip[i].y), new Rectangle(StarAnimation.sourceRect.X, StarAnimation.sourceRect.Y, StarAnimation.sourceRect.Width, StarAnimation.sourceRect.Height), Color.Yellow, 0, StarAnimation.origin, StarAnimation.scale, 0, 0.8f);
                        if (p.type == "ClusterBomb")
                            spriteBatch.Draw(ClusterBombPresent, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + p.x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + p.y - myShip[i].y), new Rectangle(0, 0, ClusterBombPresent.Width, ClusterBombPresent.Height), Color.White, 0, new Vector2(ClusterBombPresent.Width / 2, ClusterBombPresent.Height / 2), 1.0f, SpriteEffects.None, 0.8f);
                        if (p.type == "HomingMissile")
                            spriteBatch.Draw(HomingMissilePresent, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + p.x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + p.y - myShip[i].y), new Rectangle(0, 0, HomingMissilePresent.Width, HomingMissilePresent.Height), Color.White, 0, new Vector2(HomingMissilePresent.Width / 2, HomingMissilePresent.Height / 2), 1.0f, SpriteEffects.None, 0.8f);
                        if (p.type == "Missile")
                            spriteBatch.Draw(MissilePresentTexture, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + p.x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + p.y - myShip[i].y), new Rectangle(0, 0, MissilePresentTexture.Width, MissilePresentTexture.Height), Color.White, 0, new Vector2(MissilePresentTexture.Width / 2, MissilePresentTexture.Height / 2), 1.0f, SpriteEffects.None, 0.8f);
                        if (p.type == "Bomb")
                            spriteBatch.Draw(BombPresentTexture, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + p.x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + p.y - myShip[i].y), new Rectangle(0, 0, BombPresentTexture.Width, BombPresentTexture.Height), Color.White, 0, new Vector2(BombPresentTexture.Width / 2, BombPresentTexture.Height / 2), 1.0f, SpriteEffects.None, 0.8f);
                        if (p.type == "Shield")
                            spriteBatch.Draw(ShieldPresent, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + p.x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + p.y - myShip[i].y), new Rectangle(0, 0, ShieldPresent.Width, ShieldPresent.Height), Color.White, 0, new Vector2(ShieldPresent.Width / 2, ShieldPresent.Height / 2), 1.0f, SpriteEffects.None, 0.8f);
                    }
                }

                //Draw Bases
                foreach (Base b1 in BaseList)
                {
                    float MyX1 = myShip[i].x ;
                    float MyY1 = myShip[i].y ;

                    // Base coordinates are stored in collision matrix cells and scaled here to get
                    // world position, as in GameRules and ResetShip.
                    float MyX2 = b1.x * CollisionMatrixScale;
                    float MyY2 = b1.y * CollisionMatrixScale;

                    float xdist1 = MyX1 - MyX2;
                    float ydist1 = MyY1 - MyY2;

                    // Bases use the same culling test, applied to the scaled world position.
                    if (Math.Abs(xdist1) < myShip[i].ScreenWidth / 2 &&
                        Math.Abs(ydist1) < myShip[i].ScreenHeight / 2)
                    {
                        // The base light alternates by BaseFlashCounter. From 11 to 19, a red
                        // light is drawn 48 pixels left of the base. From 21 to 29, a green light
                        // is drawn 48 pixels right. At 10, 20, 30 and outside these ranges, no
                        // light is drawn.
                        if (BaseFlashCounter > 10 && BaseFlashCounter < 20) spriteBatch.Draw(BaseLight, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + b1.x * CollisionMatrixScale - 48 -myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + b1.y * CollisionMatrixScale  - myShip[i].y), new Rectangle(0, 0, BaseLight.Width, BaseLight.Height), new Color(255, 0, 0), 0, new Vector2(BaseLight.Width / 2, BaseLight.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
                        if (BaseFlashCounter > 20 && BaseFlashCounter < 30) spriteBatch.Draw(BaseLight, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + b1.x * CollisionMatrixScale + 48 - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + b1.y * CollisionMatrixScale - myShip[i].y), new Rectangle(0, 0, BaseLight.Width, BaseLight.Height), new Color(0, 255, 0), 0, new Vector2(BaseLight.Width / 2, BaseLight.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
                    }
                }

                // Here the roles swap: ship i is drawn into each player's view j, offset by ship
                // i's position minus ship j's inside j's viewport. A ship therefore appears in
                // every view whose centre ship is within half a view of it, including its own
                // view.
                for (int j = 0; j <= NumberOfPlayers; j++)
                {
                    float DistBetShips_x = myShip[i].x - myShip[j].x;
                    float DistBetShips_y = myShip[i].y - myShip[j].y;

                    //#### Draw ship

                    if (myShip[i].ShieldOfRisenTimer > 150)
                    {
                        // A ship is drawn only while it is not dead and has Lives of 0 or more.
                        // Once ShieldOfRisenTimer exceeds 150, it is drawn on every frame.
                        if (Math.Abs(DistBetShips_x) < myShip[i].ScreenWidth / 2 && Math.Abs(DistBetShips_y) < myShip[i].ScreenHeight / 2 && myShip[i].IsDead == false && myShip[i].Lives >= 0)
                        {
                            // The body is drawn at depth 0.99 and the profile-coloured stripe at
                            // 1.0. FrontToBack sorting draws lower depths first, so the stripe
                            // lands over the body. Rotation is the negated Dir.
                            spriteBatch.Draw(ship, new Vector2(myShip[j].ScreenX + myShip[i].ScreenWidth / 2 + myShip[i].x - myShip[j].x, myShip[j].ScreenY + myShip[i].ScreenHeight / 2 + myShip[i].y - myShip[j].y), new Rectangle(0, 0, ship.Width, ship.Height), Color.White, -myShip[i].Dir, new Vector2(ship.Width / 2, ship.Height / 2), GlobalScaling, SpriteEffects.None, 0.99f);
                            spriteBatch.Draw(shipstripe, new Vector2(myShip[j].ScreenX + myShip[i].ScreenWidth / 2 + myShip[i].x - myShip[j].x, myShip[j].ScreenY + myShip[i].ScreenHeight / 2 + myShip[i].y - myShip[j].y), new Rectangle(0, 0, ship.Width, ship.Height), ProfileColors[myShip[i].ColorID], -myShip[i].Dir, new Vector2(ship.Width / 2, ship.Height / 2), GlobalScaling, SpriteEffects.None, 1.0f);

                            //Flame Anim
                            if (myShip[i].GasDown)
                            {
                                // The flame shows only while GasDown is set, placed at
                                // ShipSmokeX/ShipSmokeY with a fixed origin of (52, 50). It is
                                // drawn at 0.98, just before the body.
                                spriteBatch.Draw(JetAnimationTexture, new Vector2(myShip[j].ScreenX + myShip[i].ScreenWidth / 2 + myShip[i].ShipSmokeX - myShip[j].x, myShip[j].ScreenY + myShip[i].ScreenHeight / 2 + myShip[i].ShipSmokeY - myShip[j].y), new Rectangle(JetAnimation.sourceRect.X, JetAnimation.sourceRect.Y, JetAnimation.sourceRect.Width, JetAnimation.sourceRect.Height), ProfileColors[myShip[i].ColorID], -myShip[i].Dir, new Vector2(26 * 2, 25 * 2), JetAnimation.scale, 0, 0.98f);
                            }

                        }
                    }
                    else
                    {
                        // While ShieldOfRisenTimer is 150 or less, the ship is drawn only on
                        // frames where SpawnFlashCounter is 2 or less. The draw calls are the same
                        // as above.
                        if (myShip[i].SpawnFlashCounter <= 2)
                        {

                            if (Math.Abs(DistBetShips_x) < myShip[i].ScreenWidth / 2 && Math.Abs(DistBetShips_y) < myShip[i].ScreenHeight / 2 && myShip[i].IsDead == false && myShip[i].Lives >= 0)
                            {
                                spriteBatch.Draw(ship, new Vector2(myShip[j].ScreenX + myShip[i].ScreenWidth / 2 + myShip[i].x - myShip[j].x, myShip[j].ScreenY + myShip[i].ScreenHeight / 2 + myShip[i].y - myShip[j].y), new Rectangle(0, 0, ship.Width, ship.Height), Color.White, -myShip[i].Dir, new Vector2(ship.Width / 2, ship.Height / 2), GlobalScaling, SpriteEffects.None, 0.99f);
                                spriteBatch.Draw(shipstripe, new Vector2(myShip[j].ScreenX + myShip[i].ScreenWidth / 2 + myShip[i].x - myShip[j].x, myShip[j].ScreenY + myShip[i].ScreenHeight / 2 + myShip[i].y - myShip[j].y), new Rectangle(0, 0, ship.Width, ship.Height), ProfileColors[myShip[i].ColorID], -myShip[i].Dir, new Vector2(ship.Width / 2, ship.Height / 2), GlobalScaling, SpriteEffects.None, 1.0f);

                                //Flame Anim
                                if (myShip[i].GasDown)
                                {
                                    spriteBatch.Draw(JetAnimationTexture, new Vector2(myShip[j].ScreenX + myShip[i].ScreenWidth / 2 + myShip[i].ShipSmokeX - myShip[j].x, myShip[j].ScreenY + myShip[i].ScreenHeight / 2 + myShip[i].ShipSmokeY - myShip[j].y), new Rectangle(JetAnimation.sourceRect.X, JetAnimation.sourceRect.Y, JetAnimation.sourceRect.Width, JetAnimation.sourceRect.Height), ProfileColors[myShip[i].ColorID], -myShip[i].Dir, new Vector2(26 * 2, 25 * 2), JetAnimation.scale, 0, 0.98f);
                                }

                            }

                        }
                    }
                }

                //Find projectiles hitting the ship
                for (int j = 0; j <= myProjectiles.Count - 1; j++)
                {
                    float xdistHit = myShip[i].x - myProjectiles[j].x;
                    float ydistHit = myShip[i].y - myProjectiles[j].y;
                    // A projectile hits when its straight-line distance to the ship centre is
                    // under 25 pixels.
                    float DistToProjectile = (float)Math.Sqrt(xdistHit * xdistHit + ydistHit * ydistHit);

                    // Dead ships and ships with negative Lives can't be hit.
                    if (DistToProjectile < 25 && myShip[i].IsDead == false && myShip[i].Lives >= 0)
                    {
                        //Own projectiles don't hit right after launch
                        if (!(myProjectiles[j].LifeTime <= 9 && myProjectiles[j].PlacedBy == i) && myProjectiles[j] != null)
                        {
                            // ShotBy records the index of the player who placed the projectile.
                            myShip[i].ShotBy = myProjectiles[j].PlacedBy;
                            // The new explosion's radius encodes the kind of hit for the explosion
                            // loop after the view loop: 2 marks a bullet, 40 marks a bomb, cluster
                            // bomb or missile.
                            myExplosions.Add(new Explosion());

                            if (myProjectiles[j].type == "Bullet")
                            {
                                myExplosions[myExplosions.Count - 1].setXYR((int)myProjectiles[j].x, (int)myProjectiles[j].y, 2);
                                // Damage goes to HP only when Shield is 0 or less and
                                // ShieldOfRisenTimer is over 150. Otherwise it comes off the
                                // shield, which can go negative. For example, with a shield of 10,
                                // a bullet leaves -15. The next bullet, with the timer over 150,
                                // takes 25 HP.
                                if (myShip[i].Shield <= 0 && myShip[i].ShieldOfRisenTimer > 150) myShip[i].HP -= 25; else myShip[i].Shield -= 25;
                            }
                            if (myProjectiles[j].type == "Bomb")
                            {
                                myExplosions[myExplosions.Count - 1].setXYR((int)myProjectiles[j].x, (int)myProjectiles[j].y, 40);
                                if (myShip[i].Shield <= 0 && myShip[i].ShieldOfRisenTimer > 150) myShip[i].HP -= 50; else myShip[i].Shield -= 50;
                            }
                            if (myProjectiles[j].type == "ClusterBomb")
                            {
                                myExplosions[myExplosions.Count - 1].setXYR((int)myProjectiles[j].x, (int)myProjectiles[j].y, 40);
                                if (myShip[i].Shield <= 0 && myShip[i].ShieldOfRisenTimer > 150) myShip[i].HP -= 50; else myShip[i].Shield -= 50;
                            }
                            if (myProjectiles[j].type == "Missile" || myProjectiles[j].type == "HomingMissile")
                            {
                                myExplosions[myExplosions.Count - 1].setXYR((int)myProjectiles[j].x, (int)myProjectiles[j].y, 40);
                                if (myShip[i].Shield <= 0 && myShip[i].ShieldOfRisenTimer > 150) myShip[i].HP -= 50; else myShip[i].Shield -= 50;
                            }

                            // Removing the projectile and stepping j back keeps the index on the
                            // next element. A removed projectile can't hit a later ship or be
                            // drawn afterwards, so one near several ships hits only the lowest
                            // index.
                            myProjectiles.RemoveAt(j);
                            j--;
                        }
                    }
                }

                //Destroy walls in front of the ship
                for (int mx = 0; mx < 80; mx++)
                {
                    // The ship's 80 by 80 CollisionMatrix is a mask centred on its front point.
                    // Each set cell maps to a world pixel 40 less than the front point plus the
                    // cell index. For example, with FrontX 500 and mx 0, the pixel x is 460.
                    for (int my = 0; my < 80; my++)
                    {
                        if (myShip[i].CollisionMatrix[mx, my])
                        {
                            int PixelX = (int)(myShip[i].FrontX + mx - 40);
                            int PixelY = (int)(myShip[i].FrontY + my - 40);
                            // The pixel is divided by CollisionMatrixScale to find the terrain
                            // cell, which is cleared only if it holds 1, so cells with any other
                            // value stay. For example, a CollisionMatrixScale of 4 would map pixel
                            // 460 to column 115.
                            if (myShip[i].DestroyWalls && ColDetect.CollisionMatrix[PixelX / CollisionMatrixScale, PixelY / CollisionMatrixScale] == 1) ColDetect.CollisionMatrix[PixelX / CollisionMatrixScale, PixelY / CollisionMatrixScale] = 0;
                        }
                    }
                }

                //ProjectileAnimation:  Draw projectiles
                for (int j = 0; j < myProjectiles.Count; j++)
                {
                    float MyX = myShip[i].x;
                    float MyY = myShip[i].y;

                    float MyX2 = myProjectiles[j].x ;
                    float MyY2 = myProjectiles[j].y ;

                    float xdistP = MyX - MyX2;
                    float ydistP = MyY - MyY2;

                    // Projectiles use the same culling and ship-relative placement as anims.
                    if (Math.Abs(xdistP) < myShip[i].ScreenWidth / 2 &&
                        Math.Abs(ydistP) < myShip[i].ScreenHeight / 2)
                    {
                        // Bullets draw at full scale with a light red tint. Bombs and cluster
                        // bombs share BombTexture at half scale.
                        if (myProjectiles[j].type == "Bullet")                          spriteBatch.Draw(bullet, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + myProjectiles[j].x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + myProjectiles[j].y - myShip[i].y), new Rectangle(0, 0, bullet.Width, bullet.Height), new Color(255, 200, 200), 0, new Vector2(bullet.Width / 2, bullet.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
                        if (myProjectiles[j].type == "Bomb")                        spriteBatch.Draw(BombTexture, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + myProjectiles[j].x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + myProjectiles[j].y - myShip[i].y), new Rectangle(0, 0, BombTexture.Width, BombTexture.Height), Color.White, 0, new Vector2(BombTexture.Width / 2, BombTexture.Height / 2), 0.5f, SpriteEffects.None, 1.0f);
                        if (myProjectiles[j].type == "ClusterBomb")                 spriteBatch.Draw(BombTexture, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + myProjectiles[j].x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + myProjectiles[j].y - myShip[i].y), new Rectangle(0, 0, BombTexture.Width, BombTexture.Height), Color.White, 0, new Vector2(BombTexture.Width / 2, BombTexture.Height / 2), 0.5f, SpriteEffects.None, 1.0f);
                        if (myProjectiles[j].type == "Missile" || myProjectiles[j].type == "HomingMissile")
                        {
                            // MissileAnimCounter is shared by all missiles and views and counts
                            // once per visible missile per view. One missile seen in a single view
                            // spawns smoke every fifth frame; seen in two views, the counter rises
                            // by 2 per frame.
                            MissileAnimCounter++;

                            //Instantiate randomizer
                            Random random = new Random();
                            float randomNumber2 = random.Next(100) / 100f;                    // A random Number from 0 to 0.99

                            // The missile is rotated by its negated vDir and drawn at 0.6 scale.
                            spriteBatch.Draw(Missile, new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + myProjectiles[j].x - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + myProjectiles[j].y - myShip[i].y), new Rectangle(0, 0, Missile.Width, Missile.Height), Color.White, -myProjectiles[j].vDir, new Vector2(Missile.Width / 2, Missile.Height / 2), 0.6f, SpriteEffects.None, 1.0f);

                            if (MissileAnimCounter >= 5)
                            {
                                // The smoke anim is appended at the missile's rear centre. Later
                                // views this frame can already draw it, tinted magenta by the anim
                                // loop. Its first Animate call comes in the next frame's first
                                // pass.
                                myAnims.Add(new Anim((int)myProjectiles[j].RearCenterX, (int)myProjectiles[j].RearCenterY, 64, 48, 20, ref ExplosionAnim, 0.5f + 0, 0.3f, 10, "MissileSmoke", false));
                                MissileAnimCounter = 0;
                            }
 
                        }
                    }
                }

            }


// Round-end handling runs once LoadingTimer exceeds 10, and it resets the timer to 0 first.
if (LoadingTimer > 10)
{
    LoadingTimer = 0;

    // This branch handles the last round of a match, outside IsLMS. For example, with
    // RoundsPerMatch at 3, it is taken once RoundsPlayed reaches 2; otherwise the else branch
    // resets the level.
    if (RoundsPlayed >= RoundsPerMatch - 1 && IsLMS == false)
    {
        // The final round is credited first, so the match is judged with it.
        //Loop through ships
        for (int i = 0; i <= NumberOfPlayers; i++)
        {
            // Every ship is credited with a round played, but a round won is credited only to
            // ships with HasWon while GameOver is set.
            myShip[i].TotalRoundsPlayed++;
            if (myShip[i].HasWon && GameOver) 
            {
                myShip[i].TotalRoundsWon++;
                myShip[i].RoundsWon++;
            }

        }

        // The code below treats SortedProfiles entries 0 and 1 as first and second place.
        SortList(SortedProfiles);

        ChangeMap = true;
        // The increment moves LoadingTimer to 1 right after the reset above.
        LoadingTimer++;

        // A drawn round is not counted in RoundsPlayed.
        if (!IsDraw) RoundsPlayed++;

        // NumberOfPlayers is the highest ship index, so 1 or 2 means two or three players. The top
        // profile gets a match win unless it is tied on RoundsWon with the second.
        if (NumberOfPlayers == 1 || NumberOfPlayers == 2)
        {
            if (SortedProfiles[0].RoundsWon != SortedProfiles[1].RoundsWon && !IsLMS) SortedProfiles[0].TotalMatchesWon += 1;

        }
        // NumberOfPlayers 3 means four ships, handled as teams.
        if (NumberOfPlayers == 3)
        {
            // A draw left by the last match's report is cleared first.
            MatchDraw = false;
            // The match is a draw if any profile on another team has the same RoundsWon as the
            // leader; if not, the leader's profile gets the win.
            String StandardTeam = SortedProfiles[0].Team;
            for (int i = 0; i <= SortedProfiles.Count - 1; i++)
            {
                if (StandardTeam != SortedProfiles[i].Team)
                {
                    if (SortedProfiles[0].RoundsWon == SortedProfiles[i].RoundsWon) MatchDraw = true;
                }

            }
            if (!MatchDraw) SortedProfiles[0].TotalMatchesWon += 1;

            // This finds the ship on the leader's team that carries a different name, so the
            // teammate's ship record is credited with the match as well.
            int j = 0;
            for (int i = 0; i <= NumberOfPlayers; i++)
            {
                if (myShip[i].Team == SortedProfiles[0].Team && myShip[i].Name != SortedProfiles[0].Name) j = i;

            }

            if (!MatchDraw) myShip[j].TotalMatchesWon++;

        }

        if (!IsLMS) GameState = "MatchReport";

    }
    else
    {

        ResetLevel();

    }

}




//####################### Lose HP / Shield Due to Collision ###


//FIND COLLISION BETWEEN SHIPS

//Loop through ships
for (int i = 0; i <= NumberOfPlayers; i++)
{
    // Ship-to-ship collision gets the whole array and player count for each ship in turn.
    myShip[i].ShipToShipCollision(i, ref myShip, NumberOfPlayers);

    // Walking backwards lets RemoveAt drop messages marked IsDeleted without skipping the next
    // one.
    for (int j = myShip[i].myTextMessages.Count - 1; j >= 0; j--)
    {
        if (myShip[i].myTextMessages[j].IsDeleted) myShip[i].myTextMessages.RemoveAt(j);

    }

}



//Find out if player is being affected by gravity
for (int Explo = 0; Explo < myExplosions.Count; Explo++)
{
    // Each explosion is applied to every ship, then removed at the end of its own iteration, so an
    // explosion acts for exactly one frame.
    for (int Ply = 0; Ply <= NumberOfPlayers; Ply++)
    {
        // Only explosions with radius 5 or more push, spin or damage ships, so bullet explosions
        // of radius 2 only make a small visual and sound.
        if (myExplosions[Explo].radius >= 5)
        {
            float Distance_x = myShip[Ply].x - myExplosions[Explo].getX() ;
            float Distance_y = myShip[Ply].y - myExplosions[Explo].getY();
            float DistBetweenShips = (float)Math.Sqrt(Distance_x * Distance_x + Distance_y * Distance_y);
            float forceAngle = -(float)Math.Atan2(Distance_x, -Distance_y );

            // The push falls off with distance. Force is 10 at 0 pixels, 4 at 200 and below zero
            // past about 333, where no push is applied. Force2 is 0.1 at 0, 0.06 at 200 and zero
            // at 500.
            float Force = 10 - DistBetweenShips * 0.03f;
            float Force2 = 0.1f - DistBetweenShips / 5000;

            if (Force2 > 0)
            {
                // Rot is overwritten, not added to. Its sign depends on whether the blast is more
                // than 10 pixels to the right or to the left; within 10 pixels, Rot is left
                // unchanged.
                if (myExplosions[Explo].getX() > myShip[Ply].x + 10) myShip[Ply].Rot = Force2;
                if (myExplosions[Explo].getX() < myShip[Ply].x - 10) myShip[Ply].Rot = -Force2;
            }

            if (Force >= 0)
            {
                myShip[Ply].Accelerate(Force, forceAngle);

            }

            //Lose Shield & HP when in range
            if (myShip[Ply].Shield <= 0)
            {
                // Blast damage applies within twice the radius, so 80 pixels for a radius-40
                // blast. It uses the same shield-then-HP rule as projectile hits. The amount is
                // the truncated distance times 8; at 30 pixels, 240 is taken.
                if (DistBetweenShips < (myExplosions[Explo].radius) * 2 && myShip[Ply].ShieldOfRisenTimer > 150) myShip[Ply].HP = myShip[Ply].HP - (int)DistBetweenShips * 8;

            }
            else
            {
                if (DistBetweenShips < (myExplosions[Explo].radius) * 2) myShip[Ply].Shield = myShip[Ply].Shield - (int)DistBetweenShips * 8;

            }

        }
    }

    // Bullet hits spawn a small explosion anim with a random second scale factor from 0.2 to 1.19.
    // Pan maps x from 0 to 4096 onto -1 to 1, so 2048 is centred.
    if (myExplosions[Explo].radius == 2)
    {
        //Instantiate randomizer
        Random random = new Random();
        float randomNumber2 = (float)random.Next(100) / 100;                    // A random Number from 0 to 0.99

        myAnims.Add(new Anim(myExplosions[Explo].getX(), myExplosions[Explo].getY(), 64, 48, 20, ref ExplosionAnim, 0.2f, 0.2f + randomNumber2, 0, "Explosion", false));
        ExplosionSound.Play((randomNumber2 * 0.7f + 0.1f) * SFXVolume / 1000, 0f, (myExplosions[Explo].getX() / 4096f) * 2 - 1);

    }
    // Bomb and missile hits spawn a larger anim, scaled from 2.5 to 4.48, with a fixed 0.8 volume
    // factor and the same pan mapping. Any other radius gets no anim or sound.
    if (myExplosions[Explo].radius == 40)
    {
        //Instantiate randomizer
        Random random = new Random();
        float randomNumber2 = (float)random.Next(100) / 100;                    // A random Number from 0 to 0.99

        myAnims.Add(new Anim(myExplosions[Explo].getX(), myExplosions[Explo].getY(), 64, 48, 20, ref ExplosionAnim, 0.2f, 2.5f + randomNumber2 * 2, 0, "Explosion", false));
        ExplosionSound.Play(0.8f * SFXVolume / 100f, 0f, (myExplosions[Explo].getX() / 4096f) * 2 - 1);
    }
    // Every explosion is removed after processing, and stepping Explo back keeps the index on the
    // next one.
    myExplosions.RemoveAt(Explo);
    Explo--;

}


// Deleted anims and presents are removed back to front, so RemoveAt does not shift unvisited
// entries.
for (int k = myAnims.Count - 1; k >= 0; k--)
{
    if (myAnims[k].deleted) myAnims.RemoveAt(k);
}

for (int k = myPresents.Count - 1; k >= 0; k--)
{
    if (myPresents[k].isdeleted) myPresents.RemoveAt(k);
}


//#### End of drawing (to PC and Xbox)
spriteBatch.End();

}
}
}
