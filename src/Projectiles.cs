/*
 * Moves a fired projectile one frame at a time. MoveObject clamps velocity, adds a constant
 * downward drift gMin on top of accumulated gravity, and records speed and heading. For homing
 * missiles it picks a target index in the shared Ship array through ReturnClosestShip, swaps to
 * the other candidate when that ship has Lives below 0, and retargets the flag carrier when
 * another ship holds the flag. After 20 frames it steers towards the target with Accelerate. Ship
 * indices run from 0 to NumberOfPlayers inclusive.
 */
using System;

namespace GravityFighters
{
    class Projectiles
    {
        /// <summary>
        /// Leaves NumberOfPlayers at 0, and ReturnClosestShip then matches none of its cases and
        /// returns 1000.
        /// </summary>
        public Projectiles(string ltype, int PlacedBy)
        {
            this.PlacedBy = PlacedBy;
            type = ltype;
            // Speed is capped at 15 per axis per frame, gMin adds a constant 2 to each vertical
            // step, and Gravity adds 0.05 to vY each frame.
            vMax = 15;
            gMin = 2;
            Gravity = 0.05f;
        }
        /// <summary>
        /// Same defaults, plus the player count that the homing code uses to choose ship indices.
        /// </summary>
        public Projectiles(string ltype, int PlacedBy, int NumberOfPlayers)
        {
            type = ltype;
            vMax = 15;
            gMin = 2;
            Gravity = 0.05f;
            this.NumberOfPlayers = NumberOfPlayers;
            this.PlacedBy = PlacedBy;
        }
        public bool Delete = false;
        public string type = "";
        public int NumberOfPlayers;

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
        public int LifeTime = 0;

        public float Velocity;
        public float vDir;

        public float RearCenterX;
        public float RearCenterY;

        public float hdX;
        public float hdY;
        public float hDistance;
        public float hDir;

        

        public int FiredBy = 100;
        public int Closest;

        /// <summary>
        /// Index of the launching ship; every targeting branch chooses some other index, and the
        /// flag override also skips it.
        /// </summary>
        public int PlacedBy = 1000;
        public void SetXYvXvY(float lx, float ly, float lvX, float lvY)
        {
            x = lx;
            y = ly;
            vX = lvX;
            vY = lvY;
        }
        public void MoveObject(ref Ship[] myShip, int HasFlag)
        {

            
            // LifeTime counts MoveObject calls; homing steering starts only once it exceeds 20.
            LifeTime++;

            if (Dir == 0) Dir += 0.000001f;
            // Each axis is clamped separately to ±vMax, keeping its sign: vX 20 becomes 15 and vX
            // -18 becomes -15, so the combined speed can reach about 21.
            if (Math.Abs(vX) > vMax) vX = vX / Math.Abs(vX) * vMax;
            if (Math.Abs(vY) > vMax) vY = vY / Math.Abs(vY) * vMax;
            x += vX;
            // gMin moves the position but is not stored in vY, so the real vertical step is vY +
            // gMin; Velocity and vDir use the same sum.
            y += vY + gMin;
            Velocity = (float)Math.Sqrt(vX * vX + (vY + gMin) * (vY + gMin));
            // Gravity is added after the move, so it first affects the next frame's step.
            vY += Gravity;

            // Heading of the actual motion, where 0 means moving up the screen: with vX 3 and vY +
            // gMin 0, Atan2 gives π/2, negated to -π/2.
            vDir = -(float)Math.Atan2(vX, -(vY + gMin));

            // A point 10 units behind the projectile along its motion; when it moves straight up
            // (vDir 0) this is (x, y + 10).
            RearCenterX = x + (float)(Math.Sin(vDir)) * 10;
            RearCenterY = y + (float)(Math.Cos(vDir)) * 10;

            if (type == "HomingMissile")
            {
                // Starts from the nearer of the launcher's two candidate ships; if that ship has
                // Lives below 0, the lines below switch to the other candidate of the same pair.
                Closest = ReturnClosestShip(ref myShip);
                if (NumberOfPlayers == 2)
                {
                    if (myShip[Closest].Lives < 0)
                    {
                        // These conditions test a fresh ReturnClosestShip result rather than
                        // Closest, so after one line reassigns Closest no later line can match and
                        // swap it back.
                        if (ReturnClosestShip(ref myShip) == 1 && PlacedBy == 0) Closest = 2;
                        if (ReturnClosestShip(ref myShip) == 2 && PlacedBy == 0) Closest = 1;
                        if (ReturnClosestShip(ref myShip) == 2 && PlacedBy == 1) Closest = 0;
                        if (ReturnClosestShip(ref myShip) == 0 && PlacedBy == 1) Closest = 2;
                        if (ReturnClosestShip(ref myShip) == 1 && PlacedBy == 2) Closest = 0;
                        if (ReturnClosestShip(ref myShip) == 0 && PlacedBy == 2) Closest = 1;


                    }

                }
                if (NumberOfPlayers == 3)
                {
                    if (myShip[Closest].Lives < 0)
                    {
                        if (ReturnClosestShip(ref myShip) == 1 && PlacedBy == 0) Closest = 3;
                        if (ReturnClosestShip(ref myShip) == 3 && PlacedBy == 0) Closest = 1;

                        if (ReturnClosestShip(ref myShip) == 3 && PlacedBy == 2) Closest = 1;
                        if (ReturnClosestShip(ref myShip) == 1 && PlacedBy == 2) Closest = 3;


                        if (ReturnClosestShip(ref myShip) == 0 && PlacedBy == 1) Closest = 2;
                        if (ReturnClosestShip(ref myShip) == 2 && PlacedBy == 1) Closest = 0;

                        if (ReturnClosestShip(ref myShip) == 0 && PlacedBy == 3) Closest = 2;
                        if (ReturnClosestShip(ref myShip) == 2 && PlacedBy == 3) Closest = 0;


                    }

                }

                // With one opponent the target is simply the other of ships 0 and 1; this
                // overrides the distance result and ignores Lives.
                if (NumberOfPlayers == 1 && PlacedBy == 0) Closest = 1;
                if (NumberOfPlayers == 1 && PlacedBy == 1) Closest = 0;
                
                

                // HasFlag 100 means no ship holds the flag; otherwise the carrier becomes the
                // target unless it is the launcher, so PlacedBy 0 with HasFlag 2 gives Closest 2.
                if (HasFlag != PlacedBy && HasFlag != 100)
                    Closest = HasFlag;

                 
                // hdX and hdY point from the target to the missile, and Atan2(-hdX, hdY) is the
                // bearing to the target: a target directly above gives 0, and one directly to the
                // right gives π/2.
                hdX = x - myShip[Closest].x;
                hdY = y - myShip[Closest].y;
                hDir = (float)Math.Atan2(-hdX, hdY);

                // The missile flies unguided for its first 20 frames; after that each frame adds a
                // push of about 11.3 toward the target, which the vMax clamp limits on the next
                // move.
                if (LifeTime > 20)
                 Accelerate(8, -hDir);

            }
            

        }

        /// <summary>
        /// Adds a push of length speed·√2 in direction dir, where 0 is up (negative y): speed 8
        /// gives dTotal ≈ 11.31, so dir 0 subtracts 11.31 from vY. dX and dY keep the last push.
        /// </summary>
        public void Accelerate(float speed, float dir)
        {

            dX = 0;
            dY = 0;
            dTotal = (float)Math.Sqrt(speed * speed + speed * speed);
            dX = -(float)(dTotal * Math.Sin(dir));
            dY = -(float)(dTotal * Math.Cos(dir));

            vX += dX;
            vY += dY;


        }

        /// <summary>
        /// Returns the nearer of two fixed candidate ships, measured from the launcher's ship
        /// myShip[PlacedBy] rather than from the projectile; on equal distances the second
        /// candidate wins, and an unmatched player count or launcher leaves 1000.
        /// </summary>
        public int ReturnClosestShip(ref Ship[] myShip)
        {
            float dist = 200000;
            int ClosestShip = 1000;
            // The loop runs once, with i = 1, and returns 1 whenever ships 0 and 1 are closer than
            // 200000, whoever launched; MoveObject sets the one-player target directly afterwards.
            if (NumberOfPlayers == 1)
            {
                for (int i = 1; i <= NumberOfPlayers; i++)
                {

                    float dx = myShip[i].x - myShip[i - 1].x;
                    float dy = myShip[i].y - myShip[i - 1].y;
                    float distactual = (float)Math.Sqrt(dx * dx + dy * dy);



                    if (distactual < dist) ClosestShip = i;


                    dist = distactual;



                }
            }
            // The candidates are the two ships other than the launcher; with PlacedBy 1 at (0, 0),
            // ship 2 at (30, 40) and ship 0 at (60, 80), Dist1 is 50 and Dist2 is 100, so the
            // result is 2.
            if (NumberOfPlayers == 2)
            {
                // COMPARE DISTANCE BETWEEN EXCLUDING REQUESTED ONE
                if (PlacedBy == 0)
                {
                    float dx = myShip[0].x - myShip[1].x;
                    float dy = myShip[0].y - myShip[1].y;
                    float Dist1 = (float)Math.Sqrt(dx * dx + dy * dy);

                    float dx1 = myShip[0].x - myShip[2].x;
                    float dy1 = myShip[0].y - myShip[2].y;
                    float Dist2 = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);

                    // IF THE DISTANCE IS SMALLER FOR FIRST,RETURN THIS
                    if (Dist1 < Dist2) ClosestShip = 1;
                    else ClosestShip = 2;


                }
                if (PlacedBy == 1)
                {
                    float dx = myShip[1].x - myShip[2].x;
                    float dy = myShip[1].y - myShip[2].y;
                    float Dist1 = (float)Math.Sqrt(dx * dx + dy * dy);

                    float dx1 = myShip[1].x - myShip[0].x;
                    float dy1 = myShip[1].y - myShip[0].y;
                    float Dist2 = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);

                    // IF THE DISTANCE IS SMALLER FOR FIRST,RETURN THIS
                    if (Dist1 < Dist2) ClosestShip = 2;
                    else ClosestShip = 0;
                }
                if (PlacedBy == 2)
                {
                    float dx = myShip[2].x - myShip[1].x;
                    float dy = myShip[2].y - myShip[1].y;
                    float Dist1 = (float)Math.Sqrt(dx * dx + dy * dy);

                    float dx1 = myShip[2].x - myShip[0].x;
                    float dy1 = myShip[2].y - myShip[0].y;
                    float Dist2 = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);

                    // IF THE DISTANCE IS SMALLER FOR FIRST,RETURN THIS
                    if (Dist1 < Dist2) ClosestShip = 1;
                    else ClosestShip = 0;
                }
            }
            // Here each launcher compares only two ships: 0 and 2 choose between 1 and 3, and 1
            // and 3 choose between 0 and 2, so a ship with an index of the same parity as the
            // launcher is never picked.
            if (NumberOfPlayers == 3)
            {
                // COMPARE DISTANCE BETWEEN EXCLUDING REQUESTED ONE
                if (PlacedBy == 0)
                {
                    float dx = myShip[0].x - myShip[1].x;
                    float dy = myShip[0].y - myShip[1].y;
                    float Dist1 = (float)Math.Sqrt(dx * dx + dy * dy);

                    float dx1 = myShip[0].x - myShip[3].x;
                    float dy1 = myShip[0].y - myShip[3].y;
                    float Dist2 = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);

                    // IF THE DISTANCE IS SMALLER FOR FIRST,RETURN THIS
                    if (Dist1 < Dist2) ClosestShip = 1;
                    else ClosestShip = 3;


                }
                if (PlacedBy == 1)
                {
                    float dx = myShip[1].x - myShip[0].x;
                    float dy = myShip[1].y - myShip[0].y;
                    float Dist1 = (float)Math.Sqrt(dx * dx + dy * dy);

                    float dx1 = myShip[1].x - myShip[2].x;
                    float dy1 = myShip[1].y - myShip[2].y;
                    float Dist2 = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);

                    // IF THE DISTANCE IS SMALLER FOR FIRST,RETURN THIS
                    if (Dist1 < Dist2) ClosestShip = 0;
                    else ClosestShip = 2;
                }
                if (PlacedBy == 2)
                {
                    float dx = myShip[2].x - myShip[1].x;
                    float dy = myShip[2].y - myShip[1].y;
                    float Dist1 = (float)Math.Sqrt(dx * dx + dy * dy);

                    float dx1 = myShip[2].x - myShip[3].x;
                    float dy1 = myShip[2].y - myShip[3].y;
                    float Dist2 = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);

                    // IF THE DISTANCE IS SMALLER FOR FIRST,RETURN THIS
                    if (Dist1 < Dist2) ClosestShip = 1;
                    else ClosestShip = 3;
                }
                if (PlacedBy == 3)
                {
                    float dx = myShip[3].x - myShip[0].x;
                    float dy = myShip[3].y - myShip[0].y;
                    float Dist1 = (float)Math.Sqrt(dx * dx + dy * dy);

                    float dx1 = myShip[3].x - myShip[2].x;
                    float dy1 = myShip[3].y - myShip[2].y;
                    float Dist2 = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);

                    // IF THE DISTANCE IS SMALLER FOR FIRST,RETURN THIS
                    if (Dist1 < Dist2) ClosestShip = 0;
                    else ClosestShip = 2;
                }




            }
            return ClosestShip;
        }
    }
}
