/*
 * Holds one player's ship: physics state, weapon and score counters, lifetime stats and collision
 * data. Each frame MoveObject integrates velocity and turning, and switches to buoyant water
 * physics below WaterStartPos. CollisionCheck derives hull points from Dir and resolves ground and
 * map-edge contact from the GroundCol flags, which it reads but never sets. ShipToShipCollision
 * records an overlap with another ship in the shared array, and on its following call bounces this
 * ship using the other ship's saved speed and heading. Dir 0 points the nose up the screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
namespace GravityFighters
{
    public class Ship
    {
        public int Controller = 1000;
        public bool ControllerAssigned = false;


        public bool inActiveProfiles = false;

        public Vector2 CurrentViewport;

        public int Ammunition = 100;

        public string ShotType;
        public bool Shooting;

        /// <summary>
        /// An 80 by 80 grid centred on cell (40, 40); FillCollisionMatrix marks cells and
        /// ClearCollisionMatrix resets them.
        /// </summary>
        public bool[,] CollisionMatrix = new bool[80, 80];
        public string Team;
        public string Name;


        public bool GasDown;
        public bool GroundColFront;
        public bool GroundColRearLeft;
        public bool GroundColRearRight;
        public bool HasCollided;
        public bool BeenThere;
        public bool HasLanded;
        public bool HasBounced;
        public bool DestroyWalls;

        public bool ShootBullet;


        public bool PlaceBomb;


        public int Shield;
        public int Width;
        public int Height;
        public int MapHeight;
        public int MapWidth;
        public int Lives;
        public int SpawnCounter;
        public bool AddStar;

        public int Bombs;
        public int BombCounter;
        public int BulletCounter;
        public int Missiles;
        public int WeaponSelected;
        public int LSCounter;
        public int RSCounter;
        public int HomingMissiles;
        public int ClusterBombs;

        public int CollectedStars;
        public int Stars;
        
        public bool AtBase;
        public bool HasWon;


        /// <summary>
        /// Index of the last ship found within 20 units, read on the next ShipToShipCollision call.
        /// </summary>
        public int CollisionWith;
        public int dist;
        public int ShipColTimer;
        public int StealthTimer;

        public bool PlaceCluster;
        public bool PlaceHoming;
        /// <summary>
        /// 1000 means no recent attacker; MoveObject resets it to 1000 after 11 calls.
        /// </summary>
        public int ShotBy = 1000;

        public List<TextMessage> myTextMessages = new List<TextMessage>();

        public float x;
        public float y;
        public float dX;
        public float dY;
        public float vX;
        public float vY;
        public float Dir;
        public float Gravity;
        public float vMax;
        public float dTotal;
        public float gMin;

        public float Velocity;
        public float Rot;
        public float vDir;
        /// <summary>
        /// Snapshots of this ship's heading and speed taken when an overlap is found; the other
        /// ship reads them to push itself away.
        /// </summary>
        public float vDirOld;
        public float VelocityOld;

        public float angle1;
        public float angle2;
        public float GlobalScaling;
        public float FrontX;
        public float FrontY;
        public float RearLeftX;
        public float RearLeftY;

        public float RearRightY;
        public float RearRightX;

        public float RearCenterX;
        public float RearCenterY;

        public int ShotByTimer;

        public float HP;

        public float FrontGunY;
        public float FrontGunX;

        public float ShipSmokeX;
        public float ShipSmokeY;

        public int ShieldOfRisenTimer;

        public bool DirChanged;
        public bool IsDead;
        public bool PlaceMissile;
        public bool InOtherShip;

        public int ScreenX;
        public int ScreenY;
        public int ScreenWidth;
        public int ScreenHeight;
        public bool JustBouncedOnShip;

        public int ColorID = 1;
        public int SpawnFlashCounter;

        public Vector2 Front;
        public Vector2 RearLeft;
        public Vector2 RearRight;
        public Vector2 RearCenter;
        public int ProfileID;

        public bool IsDeleted = false;

        public int TotalKills;
        public int TotalDeaths;
        public int TotalMatchesWon;
        public int Kills;
        public int Deaths;

        public Ship(string Name,int ColorID)
        {

            this.Name = Name;
            this.ColorID = ColorID;
        }

        public Ship(string Name, int TotalRoundsWon, int TotalKills, int TotalDeaths, int TotalRoundsPlayed, int TotalMatchesWon, int ColorID)
        {
            this.Name = Name;
            this.TotalRoundsWon = TotalRoundsWon;
            this.TotalKills = TotalKills;
            this.TotalDeaths = TotalDeaths;
            this.TotalRoundsPlayed = TotalRoundsPlayed;
            this.TotalMatchesWon = TotalMatchesWon;
            this.ColorID = ColorID;
        }
        public int RoundsWon;
        public int TotalRoundsPlayed;
        public float TotalRoundsWon;
        public void MoveObject(ref int WaterStartPos)
        {
            
            // The timer counts only while ShotBy is set, and clears both once it passes 10.
            if (ShotBy != 1000) ShotByTimer++;
            if (ShotByTimer > 10)
            {
                ShotByTimer = 0;
                ShotBy = 1000;
            }
            // Four calls after a bounce on another ship, both velocity axes are halved and the
            // bounce state clears.
            if (JustBouncedOnShip) ShipColTimer++;
            if (ShipColTimer > 3)
            {
                vX /= 2;
                vY /= 2;
                JustBouncedOnShip = false;
                ShipColTimer = 0;
            }


            // Negative Dir gains 2π, and a value at or beyond ±2π snaps to a tiny positive value
            // instead of wrapping, so 7 becomes 0.000001.
            if (Dir < 0) Dir = Dir + (float)Math.PI * 2;
            if (Dir >= (float)Math.PI * 2 || Dir <= -(float)Math.PI * 2) Dir = 0.000001f;

            // CollisionCheck sets Dir to exactly 0 on landing and bouncing; this moves it off zero
            // on the next frame.
            if (Dir == 0) Dir += 0.000001f;
            if (Math.Abs(vX) > vMax) vX = vX / Math.Abs(vX) * vMax;
            if (Math.Abs(vY) > vMax) vY = vY / Math.Abs(vY) * vMax;
            x += vX;
            // The vertical step is vY + gMin; in water gMin turns negative and lifts the ship.
            y += vY + gMin;

            // WaterStartPos 0 means no water, and Gravity, vMax and gMin keep their previous
            // values; above the water line (smaller y) the air values 0.03, 5 and 1 apply.
            if (WaterStartPos != 0)
            {
                if (y < WaterStartPos)
                {

                    Gravity = 0.03f;
                    vMax = 5;
                    gMin = 1;
                }
                else
                {
                    // Without thrust in water, horizontal speed decays by 2% per frame and Rot
                    // drifts the heading: it drops by 0.001 when Dir lies between 0 and π and
                    // rises otherwise.
                    if (!GasDown) 
                    {
                        vX *= 0.98f;
                        if (Dir > 0 & Dir < Math.PI) Rot -= 0.0010f; else Rot += 0.0010f;
                    }
                    // Under water, gMin -0.3 lifts the ship and Gravity -0.06 builds upward speed,
                    // capped at 2.5 per axis.
                    gMin = -0.3f;
                    Gravity = -0.06f;
                    vMax = 2.5f;


                }
            }


            Dir += Rot;

            Velocity = (float)Math.Sqrt(vX * vX + (vY + gMin) * (vY + gMin));
            // Rot acts as turning speed that fades by a factor of 0.8565 per frame, so after 10
            // frames about a fifth of a turn impulse remains.
            Rot = Rot * 0.8565f;

            // Gravity is skipped only while thrusting with the nose pointing upward (cos Dir ≥ 0).
            if (!GasDown || GasDown && Math.Cos(Dir) < 0) vY += Gravity;


            // Thrust of 0.12 adds about 0.17 (0.12·√2) along Dir each frame.
            if(GasDown) Accelerate(0.12f, Dir);

            // Heading of the real motion, vY + gMin included, with 0 meaning up; the projectile
            // uses the same formula.
            vDir = -(float)Math.Atan2(vX, -(vY + gMin));

            


        }


        /// <summary>
        /// ShieldOfRisenTimer stops at 400, the bomb and bullet counters grow without limit, and
        /// SpawnFlashCounter cycles through 1, 2, 3, 4, 0.
        /// </summary>
        public void Counters()
        {
            if (ShieldOfRisenTimer < 400) ShieldOfRisenTimer++;
            BombCounter++;
            BulletCounter++;
            SpawnFlashCounter++;
            if (SpawnFlashCounter > 4) SpawnFlashCounter = 0;
        }

        public void SetBulletType(string lShotType)
        {
            ShotType = lShotType;
        }

            /// <summary>
            /// Fixed thrust: dX and dY start at 0.03, so dTotal is about 0.042, applied along Dir.
            /// </summary>
            public void Accelerate()
        {

            dX = 0;
            dY = 0;
            dX += 0.03f;
            dY += 0.03f;
            
            
                dTotal = (float)Math.Sqrt(dX*dX+dY*dY);
                dX = -(float)(dTotal * Math.Sin(Dir));
                dY = -(float)(dTotal * Math.Cos(Dir));
            
                

            
            vX += dX;
            vY += dY;


        }
        /// <summary>
        /// Adds a push of length speed·√2 along dir, with 0 meaning up; MoveObject passes 0.12 and
        /// Dir, and ShipToShipCollision passes the other ship's saved speed and heading.
        /// </summary>
        public void Accelerate(float speed, float dir)
        {

  
            dTotal = (float)Math.Sqrt(speed * speed + speed * speed);
            dX = -(float)(dTotal * Math.Sin(dir));
            dY = -(float)(dTotal * Math.Cos(dir));

            vX += dX;
            vY += dY;


        }


        /// <summary>
        /// FillCollisionMatrix only sets cells to true, so this reset has to run before a refill or
        /// old cells remain set.
        /// </summary>
        public void ClearCollisionMatrix()
        {
            for (int CycleX = 0; CycleX < 80; CycleX++)
            {
                for (int CycleY = 0; CycleY < 80; CycleY++)
                {


                    CollisionMatrix[CycleX, CycleY] = false;
                }

            }
        }
        /// <summary>
        /// Marks a fan of rays from the grid centre: angles start at the heading of the
        /// front-to-rear-left vector and cover 0.853 rad in steps of 0.025, and each ray covers
        /// lengths 0 to 21, so indices stay within 19 to 61.
        /// </summary>
        public void FillCollisionMatrix()
        {
            float dyLeft;
            float dxLeft;

            






            dxLeft = FrontX - RearLeftX;
            dyLeft = FrontY - RearLeftY;



            float dxRight = FrontX - RearRightX;
            float dyRight = FrontY - RearRightY;


            angle1 = -(float)Math.Atan2(dxLeft, -dyLeft);
            angle2 = -(float)Math.Atan2(dxRight, -dyRight);


        
            angle1 = -(float)Math.Atan2(dxLeft, -dyLeft);
            angle2 = angle1 + 0.8530608f;


            for (float j = angle1; j <= angle2; j += 0.025f)
            {
                for (int i = 0; i < 22; i++)
                {
                    int X = (int)(float)(i * Math.Sin(j));
                    int Y = (int)(float)(i * Math.Cos(j));

                    CollisionMatrix[40 + X, 40 + Y] = true;

                }
            }


        }



        public void ShipToShipCollision(int ShipNumber, ref Ship[] myShip, int NumberOfPlayers)
        {
            float dx;
            float dy;
            // The bounce comes one call after detection: the loop below only records CollisionWith
            // and the snapshots, and this block acts on them next time if the truncated headings
            // differ and both ships have Lives of 0 or more.
            if (InOtherShip)
            {


               
                // Casting to int truncates the headings to whole radians, so vDir values of 0.3
                // and 0.9 count as equal here.
                if(((int)myShip[CollisionWith].vDir != (int)vDir) && (Lives >=0) && (myShip[CollisionWith].Lives >=0))
                {
                dx = x - myShip[CollisionWith].x;
                dy = y - myShip[CollisionWith].y;
                dist = (int)Math.Sqrt(dx * dx + dy * dy);
                if (dist < 20)
                {
                  
                    // A push is applied only when this ship is not already in a bounce, that is
                    // while ShipColTimer is 0.
                    if(ShipColTimer == 0 && Lives >= 0 && myShip[CollisionWith].Lives >= 0)
                    { Accelerate(myShip[CollisionWith].VelocityOld,myShip[CollisionWith].vDirOld);
                    JustBouncedOnShip = true;
                    }
                    
                }

                // Lowers vY by gMin, offsetting one frame's gMin drift while resting on a landed
                // ship.
                if (myShip[CollisionWith].HasLanded)
                {
                    vY -= gMin;
                }
                InOtherShip = false;
                }

            }


            // Loops from 0 to NumberOfPlayers inclusive, skipping this ship and any dead ship;
            // when several ships are within 20 units, the last index found stays in CollisionWith.
            for (int i = 0; i <= NumberOfPlayers; i++)
            {
                if (i != ShipNumber)
                {
                    if (!IsDead && !myShip[i].IsDead)
                    {
                        dx = x - myShip[i].x;
                        dy = y - myShip[i].y;
                        // The distance is truncated to an int, so 19.9 counts as 19.
                        dist = (int)Math.Sqrt(dx * dx + dy * dy);
                        if (dist < 20)
                        {
                            CollisionWith = i;
                            InOtherShip = true;
                            vDirOld = vDir;
                            VelocityOld = Velocity;

                        }
                    }
                }


            }

        }

        /// <summary>
        /// Horizontal half of Accelerate: only vX changes, and dY keeps its last value.
        /// </summary>
        public void AccelerateX(float speed, float dir)
        {


            dTotal = (float)Math.Sqrt(speed * speed + speed * speed);
            dX = -(float)(dTotal * Math.Sin(dir));








            vX += dX;

        }
        /// <summary>
        /// CollisionCheck passes vDir + π to reverse vertical motion: for a ship falling straight
        /// down (vDir -π) with Velocity 2, vY drops by about 2.83.
        /// </summary>
        public void AccelerateY(float speed, float dir)
        {


            dTotal = (float)Math.Sqrt(speed * speed + speed * speed);

            dY = -(float)(dTotal * Math.Cos(dir));




            vY += dY;


        }

        public void CollisionCheck()
        {

            
         
            // Hull points are offsets from (x, y) along Dir, scaled by Width or Height and by
            // GlobalScaling minus a margin: 0.1 for the gun, 0.2 for the front and 0.05 for the
            // rear points. With Dir 0, Height 20 and GlobalScaling 1, FrontY is y - 16.
            FrontGunX = x - (float)(Math.Sin(Dir) * Width) * (GlobalScaling - 0.1f);
            FrontGunY = y - (float)(Math.Cos(Dir) * Height) * (GlobalScaling - 0.1f);

            FrontX = x - (float)(Math.Sin(Dir) * Width) * (GlobalScaling - 0.2f);
            FrontY = y - (float)(Math.Cos(Dir) * Height) * (GlobalScaling - 0.2f);

            Front = new Vector2((int)FrontX, (int)FrontY);
            
            RearLeftX = x + (float)(Math.Sin(Dir - 44.8f) * Width) * (GlobalScaling - 0.05f);
            RearLeftY = y + (float)(Math.Cos(Dir - 44.8f) * Height) * (GlobalScaling - 0.05f);

            RearLeft = new Vector2((int)RearLeftX, (int)RearLeftY);

            RearRightX = x + (float)(Math.Sin(Dir + 44.8f) * Width) * (GlobalScaling - 0.05f);
            RearRightY = y + (float)(Math.Cos(Dir + 44.8f) * Height) * (GlobalScaling - 0.05f);

            RearRight = new Vector2((int)RearRightX, (int)RearRightY);

            RearCenterX = x + (float)(Math.Sin(Dir) * Width) * (GlobalScaling - 0.05f);
            RearCenterY = y + (float)(Math.Cos(Dir) * Height) * (GlobalScaling - 0.05f);


            // The smoke point sits behind the ship, 0.2 beyond full size.
            ShipSmokeX = x + (float)(Math.Sin(Dir) * Width) * (GlobalScaling + 0.2f);
            ShipSmokeY = y + (float)(Math.Cos(Dir) * Height) * (GlobalScaling + 0.2f);


            RearCenter = new Vector2((int)RearCenterX, (int)RearCenterY);


            // With no contact point touching, the collided and landed flags clear, which re-arms
            // the bounce and landing checks.
            if (!GroundColFront && !GroundColRearLeft && !GroundColRearRight)
            {
                HasCollided = false;
                HasLanded = false;
            }


            // IF GROUND COL WITH ONLY REAR PARTS ARE DETECTED WITH ABS ANGLE SMALLER THAN 60 DEG
            // AND NOT ALREADY COLLIDED , AND SPEED IS HIGGER THAN 0.5, THEN BOOST TO THE OPPOSITE DIRECTION
            // BASICALLY IT MAKES A BOOST AND REVERSED FEEL
            if (((GroundColRearRight || GroundColRearLeft) && !GroundColFront) && !HasCollided && Velocity > 0.5f && Math.Cos(Dir) > 0.5 && vY + gMin > 0)
            {
                // vDir + π pushes against the vertical motion, Dir 0 sets the ship upright, and
                // HasBounced makes the two damping checks below skip this frame.
                AccelerateY(Velocity, vDir + (float)Math.PI);
                HasCollided = true;
                Dir = 0;
                vX *= 0.5f;
                HasBounced = true;

            }
            else if (!GroundColFront && !GroundColRearLeft && !GroundColRearRight) HasBounced = false;

            // IF GROUND COL WITH ONLY REAR PARTS ARE DETECTED WITH ABS ANGLE SMALLER THAN 60 DEG
            // THEN STAY STATIONARY
            if (GroundColRearRight && GroundColRearLeft && !GroundColFront && Math.Cos(Dir) > 0.5 && vY + gMin > 0)
            {
                // Setting vY to -gMin makes the next vertical step vY + gMin zero, so the ship
                // rests; cos Dir > 0.5 means within 60° of upright.
                vY = -gMin;
                vX /= 2;
                HasLanded = true;
                Dir = 0;
            }

            // IF ANY GROUND COL WITH ABS ANGLE SMALLER THAN 32 DEG THEN INVERSE AND PUSH TO Y
            if ((GroundColRearRight || GroundColRearLeft || GroundColFront) && Math.Cos(Dir) > 0.85f && vY + gMin < 0 && !HasBounced && !HasLanded)
            {

                // vY + gMin is negative in this branch, so this adds 0.1 to vY before both axes
                // are damped by about 15%.
                if (vY + gMin > 0) vY -= 0.1f;
                else vY += 0.1f;
                vX *= 0.855f;
                vY *= 0.85f;

                DestroyWalls = true;



            }
            // IF ANY COL WITH ABS ANGLE BIGGER THAN 32 DEG THEN INVERSE AND PUSH TO Y
            if ((GroundColRearRight || GroundColRearLeft || GroundColFront) && Math.Cos(Dir) < 0.85f && !HasBounced && !HasLanded)
            {
                // Nudges the vertical step 0.1 toward zero in whichever direction the ship is
                // moving, then damps both axes by 15%.
                if (vY + gMin > 0) vY -= 0.1f;
                else vY += 0.1f;


                vX *= 0.85f;
                vY *= 0.85f;

                DestroyWalls = true;
            }

            if (DestroyWalls)
            {

                // HP drops by the truncated 1.5·Velocity plus 1.5, so Velocity 3 costs 4 + 1.5 =
                // 5.5. The front-contact checks below set DestroyWalls only after this point, so
                // their damage lands on the next call.
                HP = HP - (int)(Velocity * 1.5f) - 1.5f;

            }




            // map border collisions

            if (y > MapHeight - 15)
            {
                // Near the bottom edge, vY = -1.2·gMin makes the net vertical step -0.2·gMin, a
                // slight rise, and horizontal speed is halved.
                vY = -(gMin * 1.2f);
                vX *= 0.5f;
                HasBounced = true;
            }
            if (y < 15)
            {
                // Near the top edge, the push against the motion heading drives the ship back
                // down.
                AccelerateY(Velocity, vDir + (float)Math.PI);
                vX *= 0.5f;
                HasBounced = true;
            }

            if (x < 15 || x > MapWidth - 15)
            {
                // Reflects horizontal speed within 15 units of either side edge.
                vX = -vX;
                HasBounced = true;
            }



            // IF FRONT COLLIDED SET TO DESTROY WALLS
            if (GroundColFront) DestroyWalls = true;
            // IF EVERYTHING COLLIDED SET TO DESTROY WALLS
            if (GroundColFront && GroundColRearLeft && GroundColRearRight) DestroyWalls = true; 

            // IF THERE IS ABSOLUTELY NO COLLISION DETECTED , SET TO FALSE FOR NOT DESTROYING WALLS - TOO
            if (!GroundColFront && !GroundColRearLeft && !GroundColRearRight)
            {
                DestroyWalls = false;
            }



        }



    }
}
