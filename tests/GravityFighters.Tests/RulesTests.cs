/*
 * Checks ship landing, bouncing and digging, ship-to-ship bumps, present falling and pickup, and
 * homing missile targeting by calling the game objects directly, without a window. Each test sets
 * up ships through object initializers, calls the update methods in a fixed order and then checks
 * the flags and fields those calls leave behind.
 */
using System.Collections.Generic;
using Xunit;

namespace GravityFighters.Tests
{
    /// <summary>The ship, present and missile rules, run on their own without a window.</summary>
    public class RulesTests
    {
        /// <summary>
        /// Places a ship at a fixed spot with the given ground-contact flags and runs one
        /// CollisionCheck; vY is set to velocity minus gMin, so a velocity of 0.3 with gMin 1
        /// starts vY at -0.7.
        /// </summary>
        private static Ship Touching(bool front, bool rearLeft, bool rearRight, float velocity)
        {
            Ship ship = new Ship("T", 0) { x = 2000, y = 2000, Width = 20, Height = 20, GlobalScaling = 1, gMin = 1, Gravity = 0.03f, vMax = 5, HP = 100, MapWidth = 4096, MapHeight = 4096 };
            ship.vY = velocity - ship.gMin;
            ship.Velocity = velocity;
            ship.GroundColFront = front;
            ship.GroundColRearLeft = rearLeft;
            ship.GroundColRearRight = rearRight;
            ship.CollisionCheck();
            return ship;
        }

        [Fact]
        public void ShipsLandOnBothRearCornersBounceOnRearContactAndDigWithTheNose()
        {
            // Slow contact on both rear corners counts as a landing and leaves vY at exactly -1.
            Ship landed = Touching(false, true, true, 0.3f);
            Assert.True(landed.HasLanded);
            Assert.Equal(-1, landed.vY);

            // Contact on the rear-left corner alone at speed 2 is a bounce and resets Dir to 0.
            Ship bounced = Touching(false, true, false, 2);
            Assert.True(bounced.HasBounced && bounced.HasCollided);
            Assert.Equal(0, bounced.Dir);

            // Nose contact plus either rear corner never bounces and gives the same vY on both
            // sides, so the two cases must behave alike.
            Ship frontAndLeft = Touching(true, true, false, 2), frontAndRight = Touching(true, false, true, 2);
            Assert.False(frontAndLeft.HasBounced);
            Assert.False(frontAndRight.HasBounced);
            Assert.Equal(frontAndLeft.vY, frontAndRight.vY);
            Assert.True(frontAndRight.DestroyWalls);
            // The contact flags are still set, so this second check stands for pushing on into the
            // ground.
            frontAndRight.CollisionCheck();
            Assert.True(frontAndRight.HP < 100, "pushing into the ground costs hull");
        }

        [Fact]
        public void ShipsThatBumpArePushedByEachOthersSpeed()
        {
            // MoveObject takes this int by ref; it is zero throughout.
            int noWater = 0;
            Ship a = new Ship("A", 0) { x = 1000, y = 1000, vX = 3, gMin = 1, vMax = 5 };
            Ship b = new Ship("B", 0) { x = 1010, y = 1000, vX = -3, gMin = 1, vMax = 5 };
            Ship[] ships = { a, b };
            // Both ships move toward each other before any collision check, so their positions
            // overlap when the checks run.
            a.MoveObject(ref noWater);
            b.MoveObject(ref noWater);
            // The first call on each ship only records the overlap in InOtherShip and
            // CollisionWith; the bounce shows up on a's second call, where b's -3 pushes a's vX
            // below zero.
            a.ShipToShipCollision(0, ref ships, 1);
            b.ShipToShipCollision(1, ref ships, 1);
            Assert.True(a.InOtherShip && a.CollisionWith == 1);
            a.ShipToShipCollision(0, ref ships, 1);
            Assert.True(a.JustBouncedOnShip);
            Assert.True(a.vX < 0);
        }

        [Fact]
        public void PresentsFallToTheGroundVanishInsideItAndGiveTheirContentsToTheShipThatTouchesThem()
        {
            // Ground cells x 0 to 199, y 600 to 699 are set solid; a present dropped at y 1000
            // must come to rest between 1180 and 1186, and one starting at 1300 must be deleted.
            makeCollisionMatrix ground = new makeCollisionMatrix();
            for (int x = 0; x < 200; x++)
                for (int y = 600; y < 700; y++) ground.CollisionMatrix[x, y] = 1;
            // Both ships are far from the falling presents, so nothing is collected during the 300
            // updates.
            Ship[] ships = { new Ship("A", 0) { x = 3500, y = 100 }, new Ship("B", 0) { x = 3000, y = 100 } };
            List<TextMessage> messages = new List<TextMessage>();

            Present falling = new Present(100, 1000, "Bomb"), buried = new Present(100, 1300, "Bomb");
            for (int i = 0; i < 300; i++)
            {
                falling.Update(ref ships, 1, ref ground, 2, ref messages);
                buried.Update(ref ships, 1, ref ground, 2, ref messages);
            }
            Assert.False(falling.isdeleted);
            Assert.InRange(falling.y, 1180, 1186);
            Assert.True(buried.isdeleted);

            // Starting values make the gains visible: a Bomb lifts 5 to 10, and a Shield lifts 10
            // to 100.
            ships[1].Bombs = 5;
            ships[1].Shield = 10;
            foreach (string type in new[] { "Bomb", "Missile", "HomingMissile", "ClusterBomb", "Star", "Shield" })
            {
                // Each present spawns 10 to the right of ship B and 10 above it, so B collects it
                // on the first update; ship A gets nothing, and each pickup adds one message, six
                // in all.
                Present present = new Present(ships[1].x + 10, ships[1].y - 10, type);
                present.Update(ref ships, 1, ref ground, 2, ref messages);
                Assert.True(present.isdeleted);
            }
            Assert.Equal(new[] { 10, 5, 2, 5, 1, 100 }, new[] { ships[1].Bombs, ships[1].Missiles, ships[1].HomingMissiles, ships[1].ClusterBombs, ships[1].CollectedStars, ships[1].Shield });
            Assert.Equal(0, ships[0].Missiles);
            Assert.Equal(6, messages.Count);
        }

        [Fact]
        public void HomingMissilesChaseTheNearestLiveEnemyOrTheFlagCarrier()
        {
            // Ship C is 50 from A and B is 200 away, so C is the first choice. A Lives of -1 drops
            // C in favour of B, while 0 keeps it.
            Ship[] three = { new Ship("A", 0) { x = 1000, y = 1000 }, new Ship("B", 0) { x = 1200, y = 1000 }, new Ship("C", 0) { x = 1050, y = 1000 } };
            Projectiles missile = new Projectiles("HomingMissile", 0, 2);
            Assert.Equal(2, missile.ReturnClosestShip(ref three));
            three[2].Lives = -1;
            missile.MoveObject(ref three, 100);
            Assert.Equal(1, missile.Closest);
            three[2].Lives = 0;
            missile.MoveObject(ref three, 2);
            Assert.Equal(2, missile.Closest);
            three[0].x = 1100;
            missile.MoveObject(ref three, 1);
            Assert.Equal(1, missile.Closest);

            // Starting at rest at (1000, 1000), after 25 moves this missile must pick ship 3
            // rather than the nearer ship 2 and move to a greater x.
            Ship[] teams = { new Ship("A", 0) { x = 1000, y = 1000 }, new Ship("B", 0) { x = 1300, y = 1000 }, new Ship("C", 0) { x = 1010, y = 1000 }, new Ship("D", 0) { x = 1200, y = 1000 } };
            Projectiles teamMissile = new Projectiles("HomingMissile", 0, 3);
            teamMissile.SetXYvXvY(1000, 1000, 0, 0);
            for (int i = 0; i < 25; i++) teamMissile.MoveObject(ref teams, 100);
            Assert.Equal(3, teamMissile.Closest);
            Assert.True(teamMissile.x > 1000, "steers toward its target");

            // Both ships keep default positions; a missile with 1 as its second argument must pick
            // ship 0.
            Ship[] two = { new Ship("A", 0), new Ship("B", 0) };
            Projectiles duelMissile = new Projectiles("HomingMissile", 1, 1);
            duelMissile.MoveObject(ref two, 100);
            Assert.Equal(0, duelMissile.Closest);
        }
    }
}
