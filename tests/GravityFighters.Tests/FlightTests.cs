/*
 * Drives ships through running matches with scripted key presses and frame steps, then checks
 * flight, weapons, terrain and scoring by reading ship fields and the terrain grid. Each test
 * builds its own harness in a using block, so the game it starts is disposed when the test ends.
 * Each test also starts a match on a named map before it touches a ship. The terrain grid is
 * indexed at half the world coordinates, as the FrontX / 2 lookups and the BaseList x * 2
 * comparisons show.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GravityFighters.Tests
{
    public class FlightTests
    {
        [Fact]
        public void ShipsRepairAtBaseShootBombTheGroundAndFlyAndTurnWithThrust()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Shipwreck");
                Ship ship = h.Ships[0];
                // The test waits for HasLanded rather than a fixed frame count, so the ten frames
                // that follow are all spent at the base. It only requires HP and ammunition to
                // rise above the 50 and 100 set here, not to reach a particular value.
                h.FrameUntil(() => ship.HasLanded);
                ship.HP = 50;
                ship.Ammunition = 100;
                h.Frame(10);
                Assert.True(ship.HP > 50 && ship.Ammunition > 100);

                // Holding LeftControl for ten frames must leave at least one bullet with PlacedBy
                // 0 in the shared projectile list, tying the shot to the first ship.
                h.Hold(10, Keys.LeftControl);
                Assert.Contains(h.Get<List<Projectiles>>("myProjectiles"), p => p.type == "Bullet" && p.PlacedBy == 0);

                // The cell is checked for 1 before the bomb, so the later 0 proves the bomb
                // cleared it. Tab takes Bombs down to 4 at once, and the cell must be cleared
                // within three frames.
                Assert.Equal(1, h.Matrix[400, 1205]);
                h.Press(Keys.Tab);
                Assert.Equal(4, ship.Bombs);
                h.Frame(3);
                Assert.Equal(0, h.Matrix[400, 1205]);

                // y grows downward, so thirty frames of W must leave y more than 20 below the
                // saved value.
                float y = ship.y;
                h.Hold(30, Keys.W);
                Assert.True(ship.y < y - 20, "thrust lifts the ship");
                // W and A held together for ten frames must turn the ship until Dir lies between
                // 0.5 and 1.0.
                h.Hold(10, Keys.W, Keys.A);
                Assert.InRange(ship.Dir, 0.5f, 1.0f);
                // vY is sampled after the input stops, so the ten free frames show gravity alone
                // adding more than 0.2 to it.
                float vY = ship.vY;
                h.Frame(10);
                Assert.True(ship.vY > vY + 0.2f, "gravity pulls it down");
            }
        }

        [Fact]
        public void AShipPushingIntoGroundDigsTheCellsItIsIn()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Caves");
                Ship ship = h.Ships[0];
                // Ship 0 is placed at (1200, 3620) inside filled terrain. Two frames must be
                // enough for DestroyWalls to be set and for the cell at FrontX / 2, FrontY / 2 to
                // be emptied.
                h.Place(0, 1200, 3620);
                h.Frame(2);
                Assert.True(ship.DestroyWalls);
                Assert.Equal(0, h.Matrix[(int)ship.FrontX / 2, (int)ship.FrontY / 2]);
                // Cell (600, 1900) is straight below the placement at half scale (1200 / 2 = 600)
                // and must still hold 1, so digging stays where the ship is.
                Assert.Equal(1, h.Matrix[600, 1900]);
            }
        }

        [Fact]
        public void CratersClearGroundButNotRockAndTheNextRoundRestoresTheLevel()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Snowy");
                Texture2D sheet = null;
                // The sheet is passed by reference as null, and no texture is drawn in this check.
                // The counter must land between 9 and 11 after 30 frames, which allows one frame
                // of slack either side of 10.
                Anim smoke = new Anim(1200, 3000, 64, 48, 20, ref sheet, 0.2f, 1f, 0, "Explosion", false);
                h.Get<List<Anim>>("myAnims").Add(smoke);
                h.Frame(30);
                Assert.InRange(smoke.framecounter, 9, 11);

                Explosion blast = new Explosion();
                // The blast at (2000, 4032) maps to grid cell (1000, 2016). AddAllCraters must
                // clear the 1 at (1000, 2010), leave the 2 at (1000, 2020) untouched, and leave
                // the 1 at (1030, 2010), thirty cells to the side.
                blast.setXYR(2000, 4032, 40);
                h.Get<List<Explosion>>("myExplosions").Add(blast);
                h.Game.AddAllCraters();
                Assert.Equal(0, h.Matrix[1000, 2010]);
                Assert.Equal(2, h.Matrix[1000, 2020]);
                Assert.Equal(1, h.Matrix[1030, 2010]);

                // Emptying the presents and moving the flag before ResetLevel lets the asserts
                // show that the reset refills the cleared cell, recreates 6 presents and puts the
                // flag back at Y 2000.
                h.Game.myPresents.Clear();
                h.Game.FlagPosition.Y = 3000;
                h.Game.ResetLevel();
                Assert.Equal(1, h.Matrix[1000, 2010]);
                Assert.Equal(6, h.Game.myPresents.Count);
                Assert.Equal(2000, h.Game.FlagPosition.Y);
            }
        }

        [Fact]
        public void AClusterBombSplitsIntoEightBombsWhereItLands()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Snowy");
                List<Projectiles> projectiles = h.Get<List<Projectiles>>("myProjectiles");
                // A motionless cluster bomb owned by player 1 sits just above ground at (1200,
                // 3598). One AddAllCraters call must replace it with eight bombs owned by the same
                // player and drop the cluster itself.
                Projectiles cluster = new Projectiles("ClusterBomb", 1);
                cluster.SetXYvXvY(1200, 3598, 0, 0);
                projectiles.Add(cluster);
                h.Game.AddAllCraters();
                Assert.Equal(8, projectiles.Count(p => p.type == "Bomb" && p.PlacedBy == 1));
                Assert.DoesNotContain(cluster, projectiles);

                projectiles.Clear();
                // Placed near the top at y 10, the cluster must leave the list empty after two
                // AddAllCraters passes, with neither the cluster nor any of its bombs remaining.
                cluster.SetXYvXvY(1200, 10, 0, 0);
                projectiles.Add(cluster);
                h.Game.AddAllCraters();
                h.Game.AddAllCraters();
                Assert.Empty(projectiles);
            }
        }

        [Fact]
        public void WeaponsSwitchAndWrapStarsUpgradeTheGunAndMissilesFireOnlyWhenStocked()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Caves");
                Ship ship = h.Ships[0];
                List<Projectiles> projectiles = h.Get<List<Projectiles>>("myProjectiles");
                h.FrameUntil(() => ship.HasLanded);
                h.Press(Keys.Q);
                h.Frame();
                Assert.Equal(3, ship.WeaponSelected);
                h.Press(Keys.E);
                h.Press(Keys.E);
                Assert.Equal(1, ship.WeaponSelected);
                h.Press(Keys.Tab);
                Assert.DoesNotContain(projectiles, p => p.type == "Missile");
                ship.Missiles = 1;
                h.Press(Keys.Tab);
                Assert.Single(projectiles, p => p.type == "Missile");
                Assert.Equal(0, ship.Missiles);

                ship.CollectedStars = 2;
                h.Frame(41);
                h.Press(Keys.R);
                Assert.Equal(2, ship.Stars);
                projectiles.Clear();
                h.Hold(1, Keys.LeftControl);
                Assert.Equal(3, projectiles.Count(p => p.type == "Bullet"));
            }
        }

        [Fact]
        public void AShipShotDownCountsTheKillAndDeathRespawnsAtItsBaseWithALifeLessAndTheNextRoundAddsTheTotals()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Motherboard");
                Ship ace = h.Ships[0], loon = h.Ships[1];
                h.FrameUntil(() => loon.HasLanded);
                loon.HP = 40;
                loon.ShieldOfRisenTimer = 400;
                Projectiles bomb = new Projectiles("Bomb", 0);
                bomb.SetXYvXvY(loon.x, loon.y, 0, 0);
                h.Get<List<Projectiles>>("myProjectiles").Add(bomb);
                h.Frame(2);
                Assert.True(loon.IsDead);
                Assert.Equal(1, loon.Deaths);
                Assert.Equal(1, ace.Kills);
                h.FrameUntil(() => !loon.IsDead);
                Assert.Equal(4, loon.Lives);
                Assert.Equal(h.Game.BaseList[1].x * 2, loon.x, 1);

                h.Set("IsDraw", true);
                h.Game.ResetLevel();
                Assert.Equal(new[] { 1, 0, 0, 1, 0, 0 }, new[] { ace.TotalKills, ace.TotalDeaths, ace.Kills, loon.TotalDeaths, loon.Deaths, h.Get<int>("RoundsPlayed") });
                Assert.Equal(1, loon.TotalRoundsPlayed);
                Assert.Equal(5, loon.Lives);
            }
        }

        [Fact]
        public void AShipBelowTheWaterLineFloatsUp()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Shipwreck");
                h.Place(0, 1200, 3300);
                h.Frame(60);
                Assert.True(h.Ships[0].y < 3250, "floats up");
                Assert.True(h.Ships[0].y > 2950, "no higher than the water line");
            }
        }
    }
}
