/*
 * Models a supply crate that falls onto the level and is picked up by a ship flying close to it.
 * The constructor gives the crate a random or fixed type. Each Update then moves it down one pixel
 * unless the collision grid is solid just below, and marks it deleted when it is wedged between
 * solid cells. It also hands its contents to the first ship within reach. After deletion the
 * object remains, and Update only refreshes its Position.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace GravityFighters
{
    public class Present
    {
        /// <summary>
        /// Set when the crate is collected or found buried.
        /// </summary>
        public bool isdeleted;
        public float x;
        public float y;
        public float vY;
        public int randomnumber;

        public Vector2 Position;

        float dx;
        float dy;
        float dist;

        // One generator serves every crate, so crates made in the same instant still differ.
        static Random rndX = new Random();

        public string type = "Bomb";

        /// <summary>
        /// Places the crate at a random whole-pixel spot, with x and y each from 100 to 3999, then
        /// rolls 0 to 99 for its type. A roll of 0 to 24 keeps Bomb, 25 to 50 gives Missile, 51 to
        /// 74 gives Star and 75 to 99 gives ClusterBomb, so Missile covers 26 rolls and Star 24.
        /// </summary>
        public Present()
        {
            x = rndX.Next(100, 4000);
            y = rndX.Next(100, 4000);
            Position = new Vector2(x, y);
            isdeleted = false;
            randomnumber = rndX.Next(0, 100);
            if (randomnumber >= 25 && randomnumber <= 50) type = "Missile";
            if (randomnumber > 50 && randomnumber < 75) type = "Star";
            if (randomnumber >= 75) type = "ClusterBomb";
        }


        public Present(float x, float y)
        {
            this.x = x;
            this.y = y;
            Position = new Vector2(x, y);
            isdeleted = false;
            // Next(1, 3) returns 1 or 2, so this crate is Bomb or Missile with even odds.
            randomnumber = rndX.Next(1, 3);
            if (randomnumber == 1) type = "Bomb";
            if (randomnumber == 2) type = "Missile";
        }

        /// <summary>
        /// Only this constructor can make Shield or HomingMissile crates, since the random ones
        /// never pick them.
        /// </summary>
        public Present(float x, float y, string type)
        {
            this.type = type;
            this.x = x;
            this.y = y;
            Position = new Vector2(x, y);
            isdeleted = false;
        }

        public void Update(ref Ship[] myShip, int NumberOfPlayers, ref makeCollisionMatrix ColDetect, int CollisionMatrixScale, ref List<TextMessage> myTextMessages)
        {
            // Position is refreshed before the move, so it trails x and y by one call.
            Position = new Vector2(x, y);

            if (isdeleted == false)
            {
                y = y + 1;

                // The probe is 17 / CollisionMatrixScale cells below, using integer division. With
                // scale 10 and y 305 it reads row 31, and a 1 or 2 there undoes this call's fall,
                // so the crate rests on the ground.
                if (ColDetect.CollisionMatrix[(int)x / CollisionMatrixScale, ((int)y / CollisionMatrixScale) + 17 / CollisionMatrixScale] == 1)
                    y--;
                if (ColDetect.CollisionMatrix[(int)x / CollisionMatrixScale, ((int)y / CollisionMatrixScale) + 17 / CollisionMatrixScale] == 2)
                    y--;

                // With scale 10 and y 305 this tests rows 29 and 31. Both must be 1 or both must
                // be 2 for the crate to count as embedded and be deleted.
                if (ColDetect.CollisionMatrix[(int)x / CollisionMatrixScale, (int)y / CollisionMatrixScale + 10 / CollisionMatrixScale] == 1 && ColDetect.CollisionMatrix[(int)x / CollisionMatrixScale, (int)y / CollisionMatrixScale - 10 / CollisionMatrixScale] == 1
                    || ColDetect.CollisionMatrix[(int)x / CollisionMatrixScale, (int)y / CollisionMatrixScale + 10 / CollisionMatrixScale] == 2 && ColDetect.CollisionMatrix[(int)x / CollisionMatrixScale, (int)y / CollisionMatrixScale - 10 / CollisionMatrixScale] == 2)
                    isdeleted = true;

                // Ships 0 through NumberOfPlayers inclusive are checked; pickup uses a 30-pixel
                // box per axis, not a circular distance, and the first ship in range takes it.
                for (int i = 0; i <= NumberOfPlayers; i++)
                {
                    dx = Math.Abs(myShip[i].x - x);
                    dy = Math.Abs(myShip[i].y - y);
                    if (dx < 30 && dy < 30)
                    {
                        isdeleted = true;
                        // Each type adds a fixed amount and posts a text message near the centre
                        // of that ship's screen area. A type with no branch here is removed
                        // without giving anything.
                        if (type == "Bomb")
                        {
                            myShip[i].Bombs += 5;
                            myTextMessages.Add(new TextMessage("Bombs +5", new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 - 60, myShip[i].ScreenY + myShip[i].ScreenHeight / 2), i, myTextMessages.Count, false));
                        }
                        if (type == "Shield")
                        {
                            // Shield is set to 100 rather than added to.
                            myShip[i].Shield = 100;
                            myTextMessages.Add(new TextMessage("Shield", new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 - 60, myShip[i].ScreenY + myShip[i].ScreenHeight / 2), i, myTextMessages.Count, false));
                        }
                        if (type == "Missile")
                        {
                            myShip[i].Missiles = myShip[i].Missiles + 5;
                            myTextMessages.Add(new TextMessage("Missiles +5", new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 - 60, myShip[i].ScreenY + myShip[i].ScreenHeight / 2), i, myTextMessages.Count, false));
                        }
                        if (type == "HomingMissile")
                        {
                            myShip[i].HomingMissiles = myShip[i].HomingMissiles + 2;
                            myTextMessages.Add(new TextMessage("Homing Missiles +2", new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 - 60, myShip[i].ScreenY + myShip[i].ScreenHeight / 2), i, myTextMessages.Count, false));
                        }
                        if (type == "ClusterBomb")
                        {
                            myShip[i].ClusterBombs = myShip[i].ClusterBombs + 5; ;
                            myTextMessages.Add(new TextMessage("Clusterbombs +5", new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 - 60, myShip[i].ScreenY + myShip[i].ScreenHeight / 2), i, myTextMessages.Count, false));
                        }
                        if (type == "Star")
                        {
                            myShip[i].CollectedStars++;
                            myTextMessages.Add(new TextMessage("Star (B to activate)", new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 - 60, myShip[i].ScreenY + myShip[i].ScreenHeight / 2), i, myTextMessages.Count, false));
                        }
                        break;

                    }
                }


            }



        }

    }
}
