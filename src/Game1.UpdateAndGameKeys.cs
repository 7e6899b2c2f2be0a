/*
 * Advances a running match by one frame and turns player input into per-ship flags, along with the
 * key handling for the pause, match report and quit warning screens. GameKeys reads gamepads and
 * the keyboard and sets each ship's Dir, WeaponSelected, GasDown, ShootBullet, AddStar and Place*
 * flags. UpdateMainGame moves the ships, updates their collision cells and rules, and reads those
 * flags to spend ammunition and add entries to myProjectiles. Every method switches screens by
 * writing the shared GameState string. Key presses are detected as edges against
 * previousKeyboardState, oldPadStates or JustPressedButton, so each method must store the current
 * state at the end of a pass for the next frame's comparison.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// One frame of play runs in this order: counters and level effects, flag fall and present
        /// spawning, per-ship movement and collision with GameRules, the draw check, craters,
        /// firing from the input flags, disconnect detection, and finally ground contact for the
        /// three hull points. Ground contact is measured after ships have moved this frame.
        /// </summary>
        public void UpdateMainGame()
        {
            NextShipToAssign = 0;

            // BaseFlashCounter cycles through 0..40: at 40 it becomes 41, which is above the
            // limit, so it resets to 0, giving a period of 41 frames.
            BaseFlashCounter++;
            if (BaseFlashCounter > 40)
                BaseFlashCounter = 0;
      
            // StartinUpMap is cleared as soon as a main-game frame runs. ProgramCounter and
            // FinishedLoadingTimer only count up here and are not reset in this method.
            StartinUpMap = false;
            ProgramCounter++;
            FinishedLoadingTimer++;


            // The effect is picked by an exact, case-sensitive string match on the level's
            // effectName; any other name updates neither snow nor bubbles.
            if (CurrentLevel.effectName == "Snow")
                snow.Update();

            if (CurrentLevel.effectName == "Bubbles")
                myBubbles.Update();

            // While the platform Guide overlay is open, the state switches to Paused, but the rest
            // of this frame's update still runs.
            if (Guide.IsVisible)
                GameState = "Paused";
      



            // The flag falls one pixel per frame while the collision cell 10 cells below it is
            // empty, and only in CaptureTheFlag. The index is not range-checked, so a flag near
            // the bottom edge can read outside the matrix.
            if (ColDetect.CollisionMatrix[(int)FlagPosition.X / CollisionMatrixScale, (int)FlagPosition.Y / CollisionMatrixScale + 10] == 0
                && CurrentLevel.gameMode == "CaptureTheFlag")
                FlagPosition.Y++;



            // The present timer only counts while no present exists, so a new one appears 100
            // frames after the last is taken.
            if (myPresents.Count <= 0)
                PresentSpawnCounter++;

  
            // The spawn threshold can only be reached while the list is empty, and the counter
            // restarts from 0 after each spawn, so at most one present is added per 100 frames.
            if (PresentSpawnCounter >= 100)
            {
                myPresents.Add(new Present());
                PresentSpawnCounter = 0;
            }

            // Do the update routines.
            for (int i = 0; i <= NumberOfPlayers; i++)
            {

                // The flag holder is cleared on running out of lives; 100 is used as a "nobody"
                // index outside any player slot.
                if (myShip[i].Lives < 0 && i == HasFlag)

                    HasFlag = 100;


                // Weapon selection wraps in both directions: below 0 goes to NumberOfWeapons,
                // above it goes back to 0. The input code only moves it by one, and it is wrapped
                // here on the next frame.
                if (myShip[i].WeaponSelected < 0)
                    myShip[i].WeaponSelected = NumberOfWeapons;

                // If NumberOfWeapons were 3, a WeaponSelected of 4 becomes 0 and a value of -1
                // becomes 3, keeping the value in 0..NumberOfWeapons.
                if (myShip[i].WeaponSelected > NumberOfWeapons)
                    myShip[i].WeaponSelected = 0;

                // The null check comes after myShip[i] has already been dereferenced, so a null
                // slot fails earlier in this loop.
                if (myShip[i] != null)
                {
                    // A ship that is dead, or has negative lives, skips movement and collision for
                    // this frame but still goes through GameRules below.
                    if (!myShip[i].IsDead)
                    {

                        if (myShip[i].Lives >= 0)
                        {

                            // Counters runs before the move, so the ship's timers advance before
                            // any movement or collision work in the same frame.
                            myShip[i].Counters();

                            // This sets the position of the sprites and also updates their matrices.
                            myShip[i].MoveObject(ref WaterStartPos);


                            //Check for collision between ship and land
                            myShip[i].CollisionCheck();

                            // The clear comes before the fill, and both come after CollisionCheck,
                            // so the check runs against the matrix entries written in the previous
                            // frame.
                            myShip[i].ClearCollisionMatrix();

                            myShip[i].FillCollisionMatrix();
                        }
                    }
                }

                // GameRules is called for every slot from 0 to NumberOfPlayers, whether or not
                // that ship moved this frame.
                GameRules(i);
            }




            // A ship counts as alive whenever Lives >= 0, even if IsDead is set, for example while
            // it waits to respawn.
            int NumberOfPlayersAlive = 0;
            for (int i = 0; i <= NumberOfPlayers; i++)
            {
                if (myShip[i].Lives >= 0)
                {

                    NumberOfPlayersAlive++;
                }
            }
            // A draw is declared only when every ship has negative lives, and then all win flags
            // are cleared.
            if (NumberOfPlayersAlive == 0)
            {
                // IsDraw is recomputed every frame, so it returns to false as soon as any ship has
                // non-negative lives.
                IsDraw = true;
                for (int i = 0; i <= NumberOfPlayers; i++)
                {

                    myShip[i].HasWon = false;
                }
            }
            else
                IsDraw = false;


            // A crater is added on every frame the list is non-empty; the counter is reset the
            // same frame.
            if (myCraters.Count > 0)
                CraterCounter++;

            if (CraterCounter > 0)
            {
                if (myCraters.Count > 0)
                    AddCrater();
               


                CraterCounter = 0;
            }


           

            // Firing pass. Each weapon fires only when its flag from GameKeys is set, its cooldown
            // counter has passed its limit, and its stock is above zero.
            for (int i = 0; i <= NumberOfPlayers; i++)
            {
                // Presents are updated only in the first player's pass, so each present runs
                // one update per frame, with that player's message list.
                if (i == 0) foreach (Present present in myPresents)
                    present.Update(ref myShip, NumberOfPlayers, ref ColDetect, CollisionMatrixScale, ref myShip[i].myTextMessages);

                if (myShip[i] != null)
                    if (myShip[i].Lives >= 0)
                        if (!myShip[i].IsDead)
                        {
                            // Bullets need more than 3 frames since the last shot and at least one
                            // round of ammunition. Stars 0, 1 and 2 fire 1, 2 or 3 bullets for a
                            // single round.
                            if (myShip[i].ShootBullet && myShip[i].BulletCounter > 3 && myShip[i].Ammunition>0)
                            {
                                // A single round is spent per trigger, however many bullets the
                                // star level spawns.
                                myShip[i].Ammunition--;

                                // With no stars, one bullet leaves from the front gun point.
                                if (myShip[i].Stars == 0)
                                {
                                    // Pan maps the ship's x over 0..4096 onto -1..1: x = 0 pans
                                    // hard left, 2048 centre, 4096 hard right. An x outside that
                                    // range gives a pan outside -1..1. Volume scales with
                                    // SFXVolume as a percentage, so at SFXVolume = 50 the shot
                                    // plays at 0.15.
                                    ShotGunSound.Play(0.3f * SFXVolume / 100, 0, (myShip[i].x / (4096.0f)) * 2.0f - 1.0f);
                                    // Each projectile is added and then set up through the list's
                                    // last element, which is the one just added because List.Add
                                    // appends.
                                    myProjectiles.Add(new Projectiles("Bullet", i));

                                    if (myProjectiles[myProjectiles.Count - 1] != null)
                                    {
                                        // The bullet starts at the gun position with the ship's
                                        // own velocity, and Accelerate(5, Dir) is then applied
                                        // along the ship's heading, so its speed builds on the
                                        // ship's motion.
                                        myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myShip[i].FrontGunX, myShip[i].FrontGunY, myShip[i].vX, myShip[i].vY);
                                        myProjectiles[myProjectiles.Count - 1].Accelerate(5.0f, myShip[i].Dir);
                                    }
                                    myShip[i].BulletCounter = 0;
                                }

                                // With one star, two bullets leave from the rear right and rear
                                // left points.
                                if (myShip[i].Stars == 1)
                                {
                                    ShotGunSound.Play(0.3f * SFXVolume / 100, 0, (myShip[i].x / (4096.0f)) * 2.0f - 1.0f);
                                    myProjectiles.Add(new Projectiles("Bullet", i));

                                    if (myProjectiles[myProjectiles.Count - 1] != null)
                                    {
                                        myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myShip[i].RearRightX, myShip[i].RearRightY, myShip[i].vX, myShip[i].vY);
                                        myProjectiles[myProjectiles.Count - 1].Accelerate(5.0f, myShip[i].Dir);
                                    }

                                    myProjectiles.Add(new Projectiles("Bullet", i));

                                    if (myProjectiles[myProjectiles.Count - 1] != null)
                                    {
                                        myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myShip[i].RearLeftX, myShip[i].RearLeftY, myShip[i].vX, myShip[i].vY);
                                        myProjectiles[myProjectiles.Count - 1].Accelerate(5.0f, myShip[i].Dir);
                                    }

                                    myShip[i].BulletCounter = 0;
                                }

                                // With two stars, three bullets leave from the rear right, rear
                                // left and front points; the third uses FrontX/FrontY rather than
                                // the front gun point.
                                if (myShip[i].Stars == 2)
                                {
                                    ShotGunSound.Play(0.3f * SFXVolume / 100, 0, (myShip[i].x / (4096.0f)) * 2.0f - 1.0f);
                                    myProjectiles.Add(new Projectiles("Bullet", i));

                                    if (myProjectiles[myProjectiles.Count - 1] != null)
                                    {
                                        myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myShip[i].RearRightX, myShip[i].RearRightY, myShip[i].vX, myShip[i].vY);
                                        myProjectiles[myProjectiles.Count - 1].Accelerate(5.0f, myShip[i].Dir);
                                    }

                                    myProjectiles.Add(new Projectiles("Bullet", i));

                                    if (myProjectiles[myProjectiles.Count - 1] != null)
                                    {
                                        myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myShip[i].RearLeftX, myShip[i].RearLeftY, myShip[i].vX, myShip[i].vY);
                                        myProjectiles[myProjectiles.Count - 1].Accelerate(5.0f, myShip[i].Dir);
                                    }

                                    myProjectiles.Add(new Projectiles("Bullet", i));
                                    if (myProjectiles[myProjectiles.Count - 1] != null)
                                    {
                                        myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myShip[i].FrontX, myShip[i].FrontY, myShip[i].vX, myShip[i].vY);
                                        myProjectiles[myProjectiles.Count - 1].Accelerate(5.0f, myShip[i].Dir);
                                        myShip[i].BulletCounter = 0;
                                    }

                                    myShip[i].BulletCounter = 0;
                                }
                            }

                            // Cluster bombs, bombs, missiles and the star upgrade share
                            // BombCounter, so any of them blocks the others for 40 frames.
                            if (myShip[i].PlaceCluster && myShip[i].BombCounter > 40 &&
                                     myShip[i].ClusterBombs > 0)
                            {
                                // Cluster bombs and plain bombs are dropped 20 units below the
                                // ship's position with the ship's velocity and receive no extra
                                // acceleration.
                                myShip[i].ClusterBombs = myShip[i].ClusterBombs - 1;

                                myProjectiles.Add(new Projectiles("ClusterBomb", i));

                                if (myProjectiles[myProjectiles.Count - 1] != null)
                                {
                                    myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myShip[i].x,
                                        myShip[i].y + 20, myShip[i].vX, myShip[i].vY);
                                }

                                myShip[i].BombCounter = 0;
                            }



                            // Upgrading sets Stars to the collected count, which may be above 2,
                            // where no bullet pattern fires. It only applies when more stars were
                            // collected than are active.
                            if (myShip[i].AddStar && myShip[i].BombCounter > 40 && myShip[i].CollectedStars > myShip[i].Stars)
                            {
                                // Example: with Stars = 0 and CollectedStars = 2, pressing the
                                // star button sets Stars to 2, which is the three-bullet pattern,
                                // and empties CollectedStars.
                                myShip[i].Stars = myShip[i].CollectedStars;
                                myShip[i].CollectedStars = 0;
                                myShip[i].BombCounter = 0;
                            }




                            // These checks run in order cluster, star, bomb, missile, homing, and
                            // each success resets BombCounter to 0. If two flags are set in one
                            // frame, only the first passing action happens.
                            if (myShip[i].PlaceBomb && myShip[i].BombCounter > 40 &&
                                myShip[i].Bombs > 0)
                            {


                                myShip[i].Bombs = myShip[i].Bombs - 1;

                                myProjectiles.Add(new Projectiles("Bomb", i));

                                if (myProjectiles[myProjectiles.Count - 1] != null)
                                {
                                    myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myShip[i].x,
                                        myShip[i].y + 20, myShip[i].vX, myShip[i].vY);
                                }

                                myShip[i].BombCounter = 0;
                            }





                            // Missiles launch from the front gun point with Accelerate(8). Their
                            // sound plays at full scale: at SFXVolume = 50 the volume is 0.5,
                            // against 0.15 for a bullet.
                            if (myShip[i].PlaceMissile && myShip[i].BombCounter > 40 &&
                                       myShip[i].Missiles > 0)
                            {
                                myShip[i].Missiles--;

                                myProjectiles.Add(new Projectiles("Missile", i));
                                MissileLaunched.Play(1.0f * SFXVolume / 100, 0, (myShip[i].x / (4096.0f)) * 2.0f - 1.0f);
                                if (myProjectiles[myProjectiles.Count - 1] != null)
                                {
                                    myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myShip[i].FrontGunX,
                                        myShip[i].FrontGunY, myShip[i].vX, myShip[i].vY);

                                    myProjectiles[myProjectiles.Count - 1].Accelerate(8.0f, myShip[i].Dir);
                                }

                                myShip[i].BombCounter = 0;
                            }


                            // Homing missiles take NumberOfPlayers as a third constructor argument
                            // and launch with a smaller Accelerate(4) than ordinary missiles.
                            if (myShip[i].PlaceHoming && myShip[i].BombCounter > 40 && myShip[i].HomingMissiles > 0)
                            {

                                myShip[i].HomingMissiles--;

                                myProjectiles.Add(new Projectiles("HomingMissile", i, NumberOfPlayers));
                                MissileLaunched.Play(1.0f * SFXVolume / 100, 0, (myShip[i].x / (4096.0f)) * 2.0f - 1.0f);
                                if (myProjectiles[myProjectiles.Count - 1] != null)
                                {
                                    myProjectiles[myProjectiles.Count - 1].SetXYvXvY(myShip[i].FrontGunX,
                                        myShip[i].FrontGunY, myShip[i].vX, myShip[i].vY);

                                    myProjectiles[myProjectiles.Count - 1].Accelerate(4.0f, myShip[i].Dir);
                                }

                                myShip[i].BombCounter = 0;
                            }
                        }

                // Go back to controller selection if a player's gamepad is disconnected.
                for (int j = 0; j <= NumberOfPlayers; j++)
                {
                    // Controllers 0..3 are gamepads cast to PlayerIndex; 4 and 5 are the keyboard
                    // layouts, so they are never checked for connection. The check sits inside the
                    // outer firing loop, so it repeats once for each ship slot.
                    if (myShip[j].Controller <= 3)
                    {
                        gamePadState = GamePad.GetState((PlayerIndex)myShip[j].Controller);
                        if (!gamePadState.IsConnected)
                            GameState = "AssignControllers";
                    }
                }


            }


            

            // Each hull point maps to a matrix cell by dividing its world coordinates by
            // CollisionMatrixScale. For example, with a scale of 4, a point at (100, 37) reads
            // cell [25, 9].
            for (int i = 0; i <= NumberOfPlayers; i++)
            {
                // Values 1 and 2 in the matrix both count as ground for the three hull points.
                if (ColDetect.CollisionMatrix[(int)myShip[i].FrontX / CollisionMatrixScale, (int)myShip[i].FrontY / CollisionMatrixScale] == 1 || ColDetect.CollisionMatrix[(int)myShip[i].FrontX / CollisionMatrixScale, (int)myShip[i].FrontY / CollisionMatrixScale] == 2)
                    myShip[i].GroundColFront = true;
                else
                    myShip[i].GroundColFront = false;

                if (ColDetect.CollisionMatrix[(int)myShip[i].RearLeftX / CollisionMatrixScale, (int)myShip[i].RearLeftY / CollisionMatrixScale] == 1 || ColDetect.CollisionMatrix[(int)myShip[i].RearLeftX / CollisionMatrixScale, (int)myShip[i].RearLeftY / CollisionMatrixScale] == 2)
                    myShip[i].GroundColRearLeft = true;
                else
                    myShip[i].GroundColRearLeft = false;

                if (ColDetect.CollisionMatrix[(int)myShip[i].RearRightX / CollisionMatrixScale, (int)myShip[i].RearRightY / CollisionMatrixScale] == 1 || ColDetect.CollisionMatrix[(int)myShip[i].RearRightX / CollisionMatrixScale, (int)myShip[i].RearRightY / CollisionMatrixScale] == 2)
                    myShip[i].GroundColRearRight = true;
                else
                    myShip[i].GroundColRearRight = false;

                // SpawnCounter counts down to -1 and stops there.
                if (myShip[i].SpawnCounter >= 0)
                    myShip[i].SpawnCounter--;
                
            }

        }

        /// <summary>
        /// Reads input for one frame. Start and Back on all four pads handle pause and quit, and
        /// each ship's assigned controller is then read into the flags UpdateMainGame consumes.
        /// Most flags mirror the current held state rather than a press edge, so holding fire keeps
        /// firing whenever the cooldowns allow.
        /// </summary>
        public void GameKeys()
        {
            // Pause, or show the quit warning, from any gamepad, each compared with its own state
            // from the last frame.


            for (int i = 0; i <= 3; i++)
            {
                // Each pad is compared with its own entry in oldPadStates, so holding Start pauses
                // once and does not pause again on every frame.
                gamePadState = GamePad.GetState((PlayerIndex)i);
                if (gamePadState.Buttons.Start == ButtonState.Pressed &&
                    oldPadStates[i].Buttons.Start == ButtonState.Released)                  
                {

                    

                        GameState = "Paused";
                   

                }

              

                // Back opens the quit warning only when Start has not just paused in this same
                // pass, so pause wins when both are pressed together.
                if (gamePadState.Buttons.Back == ButtonState.Pressed &&
                    oldPadStates[i].Buttons.Back == ButtonState.Released && GameState != "Paused")
                {
                    GameState = "ReallyQuit";
                
                }
                // The pad's state is saved even when no button matched, so the next frame can
                // detect a fresh press.
                oldPadStates[i] = gamePadState;
             
            }
            // Sets up the keystroke detection engine for all players. These values are then tested in the UpdateMainGame().
            for (int i = 0; i <= NumberOfPlayers; i++)
            {
                // The keyboard is read separately on each ship's pass, and the same state is
                // shared by both keyboard layouts.
                KeyboardState keyboardState = Keyboard.GetState();

                // Only controllers 0..3 take the gamepad branch, and a disconnected pad leaves
                // that ship's flags as they were set last frame.
                if (myShip[i].Controller <= 3)
                {
                    gamePadState = GamePad.GetState((PlayerIndex)myShip[i].Controller);

                    if (gamePadState.IsConnected)
                    {
                        // Shoulder buttons change the weapon once on release after any number of
                        // held frames, not once per frame.
                        if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                            myShip[i].LSCounter += 1;
                        // Example: holding the right shoulder for 30 frames raises RSCounter to
                        // 30. On the first released frame WeaponSelected rises by one and the
                        // counter returns to 0.
                        if (gamePadState.Buttons.LeftShoulder == ButtonState.Released && myShip[i].LSCounter > 0)
                        {
                            myShip[i].WeaponSelected -= 1;
                            myShip[i].LSCounter = 0;
                        }
                        if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                            myShip[i].RSCounter += 1;
                        if (gamePadState.Buttons.RightShoulder == ButtonState.Released && myShip[i].RSCounter > 0)
                        {
                            myShip[i].WeaponSelected += 1;
                            myShip[i].RSCounter = 0;
                        }
                        // Turning is blocked while landed or out of lives. A full stick deflection
                        // turns the ship 1/12 rad per frame, close to the D-pad's 0.08.
                        if (gamePadState.ThumbSticks.Left.X != 0 && myShip[i].HasLanded == false && myShip[i].Lives >= 0)
                            myShip[i].Dir = myShip[i].Dir - (gamePadState.ThumbSticks.Left.X / 12);



                        if (gamePadState.DPad.Left == ButtonState.Pressed && myShip[i].HasLanded == false && myShip[i].Lives >= 0)
                            myShip[i].Dir += .08f;
                        if (gamePadState.DPad.Right == ButtonState.Pressed && myShip[i].HasLanded == false && myShip[i].Lives >= 0)
                            myShip[i].Dir -= .08f;
                        // Up steers Dir toward 0 or 2π, whichever side it is on, turning the ship
                        // toward one fixed heading.
                        if (gamePadState.DPad.Up == ButtonState.Pressed)
                        {
                            // A Dir in 0..π is lowered toward 0, and a Dir above π is raised
                            // toward 2π. Unlike Left and Right, this steering is not blocked by
                            // HasLanded or by negative lives.
                            if (myShip[i].Dir <= Math.PI)
                                myShip[i].Dir -= .08f;
                            else
                                myShip[i].Dir += .08f;
                        }



                        // Selecting stars
                        if (gamePadState.Buttons.B == ButtonState.Pressed)
                        {
                            // AddStar follows the held button; UpdateMainGame still needs
                            // BombCounter above 40 before it acts on it.
                            myShip[i].AddStar = true;
                        }
                        else
                        {
                            myShip[i].AddStar = false;
                        }



                        // The right trigger fires bullets past 0.3 deflection, while the left
                        // trigger needs more than 0.5 to fire the selected weapon.
                        if (gamePadState.Buttons.X == ButtonState.Pressed ||
                            gamePadState.Triggers.Right > .3)
                            myShip[i].ShootBullet = true;
                        else
                            myShip[i].ShootBullet = false;

                        if (gamePadState.Buttons.A == ButtonState.Pressed)
                        {
                            // GasDown is true on every frame A is held and false otherwise.
                            myShip[i].GasDown = true;
                        }
                        else
                        {
                            myShip[i].GasDown = false;
                        }

                        // Y or the left trigger fires the selected weapon: 0 bomb, 1 missile, 2
                        // homing, 3 cluster. Flags only clear on release, so changing weapon
                        // mid-hold can leave two set.
                        if (gamePadState.Buttons.Y == ButtonState.Pressed || gamePadState.Triggers.Left > .5)
                        {
                            // Values other than 0..3 set no flag, so a selection that has not yet
                            // been wrapped by UpdateMainGame fires nothing.
                            if (myShip[i].WeaponSelected == 3)
                                myShip[i].PlaceCluster = true;

                            if (myShip[i].WeaponSelected == 2)
                                myShip[i].PlaceHoming = true;

                            if (myShip[i].WeaponSelected == 0)
                                myShip[i].PlaceBomb = true;

                            if (myShip[i].WeaponSelected == 1)
                                myShip[i].PlaceMissile = true;

                        }
                        else
                        {
                            // All four weapon flags are cleared together only when neither Y nor
                            // the left trigger is held.
                            myShip[i].PlaceMissile = false;
                            myShip[i].PlaceBomb = false;
                            myShip[i].PlaceHoming = false;
                            myShip[i].PlaceCluster = false;
                        }
                    }
                }

                // Controller 5 is the right-hand keyboard layout (JIL, UO, RightControl, P,
                // Enter); controller 4 below uses WAD, QE, LeftControl, R, Tab.
                if (myShip[i].Controller == 5)
                {
                    // In the keyboard layouts, turning is blocked only by HasLanded and not by
                    // negative lives, unlike the gamepad checks.
                    if (keyboardState.IsKeyDown(Keys.J) && myShip[i].HasLanded == false)
                        myShip[i].Dir += .08f;
                    if (keyboardState.IsKeyDown(Keys.L) && myShip[i].HasLanded == false)
                        myShip[i].Dir -= .08f;
                    if (keyboardState.IsKeyDown(Keys.I))
                    {
                        myShip[i].GasDown = true;
                    }
                    else
                    {
                        myShip[i].GasDown = false;
                    }
                    if (keyboardState.IsKeyDown(Keys.U))
                        myShip[i].LSCounter += 1;
                    if (keyboardState.IsKeyUp(Keys.U) && myShip[i].LSCounter > 0)
                    {
                        myShip[i].WeaponSelected -= 1;
                        myShip[i].LSCounter = 0;
                    }
                    if (keyboardState.IsKeyDown(Keys.O))
                        myShip[i].RSCounter += 1;
                    if (keyboardState.IsKeyUp(Keys.O) && myShip[i].RSCounter > 0)
                    {
                        myShip[i].WeaponSelected += 1;
                        myShip[i].RSCounter = 0;
                    }
                    if (keyboardState.IsKeyDown(Keys.RightControl))
                        myShip[i].ShootBullet = true;
                    else
                        myShip[i].ShootBullet = false;


                    // Selecting stars
                    if (keyboardState.IsKeyDown(Keys.P))
                    {
                        myShip[i].AddStar = true;
                    }
                    else
                    {
                        myShip[i].AddStar = false;
                    }


                    // The keyboard sets the flag for the selected weapon and clears the other
                    // three every frame, so a change of weapon while the key is held moves the
                    // single set flag.
                    if (keyboardState.IsKeyDown(Keys.Enter) && myShip[i].WeaponSelected == 3)
                        myShip[i].PlaceCluster = true;
                    else
                        myShip[i].PlaceCluster = false;

                    if (keyboardState.IsKeyDown(Keys.Enter) && myShip[i].WeaponSelected == 2)
                        myShip[i].PlaceHoming = true;
                    else
                        myShip[i].PlaceHoming = false;

                    if (keyboardState.IsKeyDown(Keys.Enter) && myShip[i].WeaponSelected == 0)
                        myShip[i].PlaceBomb = true;
                    else
                        myShip[i].PlaceBomb = false;

                    if (keyboardState.IsKeyDown(Keys.Enter) && myShip[i].WeaponSelected == 1)
                        myShip[i].PlaceMissile = true;
                    else
                        myShip[i].PlaceMissile = false;




                }

                // Controller 4 mirrors controller 5 with the left-hand keys and the same
                // behaviour.
                if (myShip[i].Controller == 4)
                {
                    if (keyboardState.IsKeyDown(Keys.A) && myShip[i].HasLanded == false)
                        myShip[i].Dir += .08f;
                    if (keyboardState.IsKeyDown(Keys.D) && myShip[i].HasLanded == false)
                        myShip[i].Dir -= .08f;
                    if (keyboardState.IsKeyDown(Keys.W))
                    {
                        myShip[i].GasDown = true;
                    }
                    else
                    {
                        myShip[i].GasDown = false;
                    }
                    if (keyboardState.IsKeyDown(Keys.Q))
                        myShip[i].LSCounter += 1;
                    if (keyboardState.IsKeyUp(Keys.Q) && myShip[i].LSCounter > 0)
                    {
                        myShip[i].WeaponSelected -= 1;
                        myShip[i].LSCounter = 0;
                    }
                    if (keyboardState.IsKeyDown(Keys.E))
                        myShip[i].RSCounter += 1;
                    if (keyboardState.IsKeyUp(Keys.E) && myShip[i].RSCounter > 0)
                    {
                        myShip[i].WeaponSelected += 1;
                        myShip[i].RSCounter = 0;
                    }
                    if (keyboardState.IsKeyDown(Keys.LeftControl))
                        myShip[i].ShootBullet = true;
                    else
                        myShip[i].ShootBullet = false;


                    // Selecting stars
                    if (keyboardState.IsKeyDown(Keys.R))
                    {
                        myShip[i].AddStar = true;
                    }
                    else
                    {
                        myShip[i].AddStar = false;
                    }


                    if (keyboardState.IsKeyDown(Keys.Tab) && myShip[i].WeaponSelected == 3)
                        myShip[i].PlaceCluster = true;
                    else
                        myShip[i].PlaceCluster = false;


                    if (keyboardState.IsKeyDown(Keys.Tab) && myShip[i].WeaponSelected == 2)
                        myShip[i].PlaceHoming = true;
                    else
                        myShip[i].PlaceHoming = false;

                    if (keyboardState.IsKeyDown(Keys.Tab) && myShip[i].WeaponSelected == 0)
                        myShip[i].PlaceBomb = true;
                    else
                        myShip[i].PlaceBomb = false;

                    if (keyboardState.IsKeyDown(Keys.Tab) && myShip[i].WeaponSelected == 1)
                        myShip[i].PlaceMissile = true;
                    else
                        myShip[i].PlaceMissile = false;



                }

                // Keys for pausing the game.
                if (keyboardState.IsKeyDown(Keys.Escape) &&
                    previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    // Escape and Space are checked on every ship's pass, but previousKeyboardState
                    // is overwritten after the first pass, so a press can only be seen on the
                    // first one.
                    GameState = "ReallyQuit";
                }

                if (keyboardState.IsKeyDown(Keys.Space) &&
                    previousKeyboardState.IsKeyUp(Keys.Space))                    
                  GameState = "Paused";

                // The previous keyboard and gamepad states are overwritten on every pass, so later
                // passes compare against the state saved by the first. The gamepad pass leaves
                // only the state of the last gamepad read.
                previousKeyboardState = keyboardState;
                oldGamePadState = gamePadState;
            }




        }
        /// <summary>
        /// Handles input on the pause screen. Space or pad A resumes play, Escape opens the quit
        /// warning, and Enter or pad Back returns to controller assignment. The loop visits all
        /// four pads, and the keyboard is read on each pass.
        /// </summary>
        public void PauseKeys()
        {
            for (int i = 0; i <= 3; i++)
            {
                KeyboardState keyboardState = Keyboard.GetState();
                gamePadState = GamePad.GetState((PlayerIndex)i);

                // Within one pass the keyboard checks run in order, so if Space and Escape are
                // pressed together, Escape's ReallyQuit is written last and wins.
                if (keyboardState.IsKeyDown(Keys.Space) &&
                    previousKeyboardState.IsKeyUp(Keys.Space))
                    GameState = "GameRunning";

                if (keyboardState.IsKeyDown(Keys.Escape) &&
                    previousKeyboardState.IsKeyUp(Keys.Escape))
                    GameState = "ReallyQuit";


                if (keyboardState.IsKeyDown(Keys.Enter) &&
                   previousKeyboardState.IsKeyUp(Keys.Enter))
                    GameState = "AssignControllers";

                if (gamePadState.IsConnected)
                {
                    // Return to game
                    if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false)
                    {
                        // A is acted on only while JustPressedButton is false. Setting it here,
                        // with PreviousButton naming the button, keeps the same press from being
                        // handled again.
                        PreviousButton = "A";
                        JustPressedButton = true;
                        GameState = "GameRunning";
                    }

                    // Back is not edge-detected: it sets AssignControllers on every frame it is
                    // held.
                    if (gamePadState.Buttons.Back == ButtonState.Pressed)
                    {
                        GameState = "AssignControllers";
                    }
                }
                previousKeyboardState = keyboardState;
                oldGamePadState = gamePadState;
                // CheckIfReleased is called after each pad's pass, once the states for that pass
                // have been stored.
                CheckIfReleased();
            }
        }

        /// <summary>
        /// Handles input on the match report screen. Space, Escape or Enter on the keyboard, or
        /// Start on any connected pad, returns to MainMenu. Start is checked as held rather than as
        /// a fresh press.
        /// </summary>
        public void MatchReportKeys()
        {
            for (int i = 0; i <= 3; i++)
            {
                KeyboardState keyboardState = Keyboard.GetState();
                gamePadState = GamePad.GetState((PlayerIndex)i);

                if (keyboardState.IsKeyDown(Keys.Space) &&
                    previousKeyboardState.IsKeyUp(Keys.Space))
                    GameState = "MainMenu";

                if (keyboardState.IsKeyDown(Keys.Escape) &&
                    previousKeyboardState.IsKeyUp(Keys.Escape))
                    GameState = "MainMenu";


                if (keyboardState.IsKeyDown(Keys.Enter) &&
                   previousKeyboardState.IsKeyUp(Keys.Enter))
                    GameState = "MainMenu";

                if (gamePadState.IsConnected)
                {
                    // Return to menu
                    if (gamePadState.Buttons.Start == ButtonState.Pressed)
                    {
                        GameState = "MainMenu";
                    }
                }
                // The keyboard state is stored after each of the four passes, so only the first
                // pass can see a new key press.
                previousKeyboardState = keyboardState;
                oldGamePadState = gamePadState;
            }
        }

        /// <summary>
        /// Handles input on the quit warning. Escape or pad A returns to the game, and Enter or pad
        /// B goes to the main menu through JumpToMainMenu. The pad buttons are guarded by
        /// JustPressedButton rather than by a stored pad state.
        /// </summary>
        public void QuitWarningKeys()
        {
            for (int i = 0; i <= 3; i++)
            {
                KeyboardState keyboardState = Keyboard.GetState();
                gamePadState = GamePad.GetState((PlayerIndex)i);

                // Escape resumes play here, so the same key that opened the warning from the game
                // closes it. Because of edge detection, the opening press does not also close it
                // on the same frame.
                if (keyboardState.IsKeyDown(Keys.Escape) &&
                    previousKeyboardState.IsKeyUp(Keys.Escape))
                    GameState = "GameRunning";

                if (keyboardState.IsKeyDown(Keys.Enter) &&
                    previousKeyboardState.IsKeyUp(Keys.Enter))
                JumpToMainMenu();
                    
               


                if (gamePadState.IsConnected)
                {
                    // Return to main menu
                    if (gamePadState.Buttons.B == ButtonState.Pressed && JustPressedButton == false)
                    {
                        // B is checked before A, and once B sets JustPressedButton, an A press in
                        // the same pass is ignored, so leaving the match wins when both are
                        // pressed.
                        PreviousButton = "B";
                        JustPressedButton = true;
                        JumpToMainMenu();
                    }
                    // return to game
                    if (gamePadState.Buttons.A == ButtonState.Pressed && JustPressedButton == false)
                    {
                        PreviousButton = "A";
                        JustPressedButton = true;
                        GameState = "GameRunning";
                    }
                }
                previousKeyboardState = keyboardState;
                // CheckIfReleased runs after each pass, after the keyboard state has been stored.
                CheckIfReleased();
            }
        }

        /// <summary>
        /// Music and the snow and bubble particles are stopped before the menu, so none carry over
        /// into the next match.
        /// </summary>
        public void JumpToMainMenu()
        {
            // The music and both particle systems are stopped before GameState changes, so the
            // menu starts without them.
            MediaPlayer.Stop();
            snow.RemoveParticles();

            myBubbles.RemoveParticles();

            GameState = "MainMenu";
        }

    }
}
