using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GravityFighters.Tests
{
    public class MatchTests
    {
        [Fact]
        public void StartGameShowsTheLoadingScreenBuildsTheLevelAndTakesTheKeyboardHalves()
        {
            using (Harness h = new Harness())
            {
                // Adding Shipwreck to the cycle means the start item, reached with Down and Enter,
                // loads that map. Right afterwards, LoadingTimer must be positive and the loading
                // texture 800 pixels wide.
                h.Get<List<Level>>("MapCycle").Add(h.Map("Shipwreck"));
                h.Press(Keys.Down);
                h.Press(Keys.Enter);
                Assert.True(h.Get<int>("LoadingTimer") > 0);
                Assert.Equal(800, h.Get<Microsoft.Xna.Framework.Graphics.Texture2D>("LoadingTexture").Width);
                // Forty frames must be enough to finish loading and reach AssignControllers with
                // the first two profiles as ships 0 and 1.
                h.Frame(40);
                Assert.Equal("AssignControllers", h.Game.GameState);
                Assert.Equal(new[] { "ACEPILOT", "LOONRANGER" }, h.Ships.Take(2).Select(s => s.Name).ToArray());
                h.Press(Keys.W);
                h.Press(Keys.I);
                Assert.Equal("GameRunning", h.Game.GameState);
                Assert.Equal(new[] { 4, 5 }, h.Ships.Take(2).Select(s => s.Controller).ToArray());

                h.FrameUntil(() => h.Ships[0].HasLanded && h.Ships[1].HasLanded);
                Assert.Equal(2, h.Game.BaseList.Count);
                for (int i = 0; i < 2; i++)
                {
                    Assert.True(h.Ships[i].HasLanded && h.Ships[i].AtBase, "ship " + i + " lands at its base");
                    // Bases are stored at half scale, so base x * 2 must match the landed ship's x
                    // to one decimal place.
                    Assert.Equal(h.Game.BaseList[i].x * 2, h.Ships[i].x, 1);
                }
                // After landing, the flag is at (2048, 2022), 22 further down than the (2048,
                // 2000) that StartupLevel gives in the next test.
                Assert.Equal(new Vector2(2048, 2022), h.Game.FlagPosition);
                Assert.Equal(6, h.Game.myPresents.Count);
                Assert.Equal(1, h.Matrix[400, 1210]);
                Assert.Equal(2, h.Matrix[10, 10]);
                Assert.Equal(0, h.Matrix[400, 1000]);
            }
        }

        [Theory]
        [InlineData("Shipwreck", 3000)]
        [InlineData("Caves", 3000)]
        [InlineData("Snowy", 0)]
        [InlineData("Motherboard", 0)]
        public void EachLevelsImagesGiveItsBasesFlagAndWaterLineForTwoThreeAndFourPlayers(string map, int waterLine)
        {
            using (Harness h = new Harness())
            {
                List<Ship> profiles = h.Get<List<Ship>>("Profiles"), active = h.Get<List<Ship>>("ActiveProfiles");
                // The same harness builds the level three times. Before each StartupLevel it sets
                // GameState to MainMenu, steps a frame and cuts the active list to the first N
                // profiles, so BaseList size follows the player count.
                foreach (int players in new[] { 2, 3, 4 })
                {
                    h.Game.GameState = "MainMenu";
                    h.Frame();
                    active.Clear();
                    active.AddRange(profiles.Take(players));
                    h.Set("CurrentLevel", h.Map(map));
                    h.Game.StartupLevel();
                    Assert.Equal(players, h.Game.BaseList.Count);
                    Assert.Equal(new Vector2(2048, 2000), h.Game.FlagPosition);
                    Assert.Equal(waterLine, h.Get<int>("WaterStartPos"));
                }
                // After the four-player pass, bases 2 and 3 equal bases 0 and 1, so four players
                // share two distinct base positions on every map.
                Assert.Equal(h.Game.BaseList[0], h.Game.BaseList[2]);
                Assert.Equal(h.Game.BaseList[1], h.Game.BaseList[3]);
            }
        }

        [Fact]
        public void TheFlagTakenAndLandedAtTheCarriersOwnBaseWinsTheRound()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Motherboard");
                h.Frame(30);
                // Placing ship 0 on the flag for one frame makes it the carrier, index 0. Moving
                // it to 20 units above its own base then lets it land and win.
                h.Place(0, h.Game.FlagPosition.X, h.Game.FlagPosition.Y);
                h.Frame();
                Assert.Equal(0, h.Game.HasFlag);
                h.Place(0, h.Game.BaseList[0].x * 2, h.Game.BaseList[0].y * 2 - 20);
                h.FrameUntil(() => h.Ships[0].HasWon);
                Assert.True(h.Ships[0].HasWon);
                // A win sets the other ship's Lives to -1 at once. Fifteen frames later the round
                // is counted, that ship's lives go back to 5, and HasFlag returns to 100, the
                // value these tests treat as no carrier.
                Assert.Equal(-1, h.Ships[1].Lives);
                h.Frame(15);
                Assert.Equal(1, h.Ships[0].RoundsWon);
                Assert.Equal(5, h.Ships[1].Lives);
                Assert.Equal(100, h.Game.HasFlag);
            }
        }

        [Fact]
        public void TheFlagIsDroppedWhenItsCarrierDies()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Snowy");
                // Ship 1 is marked as the carrier with HP below zero, so one frame must hand the
                // flag back to 100.
                h.Game.HasFlag = 1;
                h.Ships[1].HP = -10;
                h.Frame();
                Assert.Equal(100, h.Game.HasFlag);
            }
        }

        [Fact]
        public void RoundsEndAndRestartTheMatchEndsWithTheReportAndTheNextMapOfTheCycleFollows()
        {
            using (Harness h = new Harness())
            {
                // With two rounds per match over the cycle Caves then Snowy, each round ended by
                // loon's Lives -1 goes to ace. The second round ends the match with ace credited
                // one match and two rounds.
                h.Set("RoundsPerMatch", 2);
                h.StartMatch(2, "Caves", "Snowy");
                Ship ace = h.Ships[0], loon = h.Ships[1];
                loon.Lives = -1;
                h.Frame(15);
                Assert.Equal(1, h.Get<int>("RoundsPlayed"));
                Assert.Equal(1, ace.RoundsWon);
                Assert.Equal(5, loon.Lives);
                Assert.Equal("GameRunning", h.Game.GameState);

                loon.Lives = -1;
                h.Frame(15);
                Assert.Equal("MatchReport", h.Game.GameState);
                Assert.Equal(2, ace.RoundsWon);
                Assert.Equal(1, ace.TotalMatchesWon);
                Assert.Equal(0, loon.TotalMatchesWon);
                Assert.Equal(2, ace.TotalRoundsWon);
                Assert.Equal(2, loon.TotalRoundsPlayed);

                // Space leaves the report, and 40 frames load the next map in the cycle, Snowy,
                // with RoundsWon reset to 0.
                h.Press(Keys.Space);
                h.Frame(40);
                Assert.Equal("AssignControllers", h.Game.GameState);
                Assert.Equal("Snowy", h.Get<Level>("CurrentLevel").frontTextureName);
                Assert.Equal(0, ace.RoundsWon);
            }
        }

        [Fact]
        public void AMatchOfEqualRoundsIsADrawAndWinsNobodyTheMatch()
        {
            using (Harness h = new Harness())
            {
                h.Set("RoundsPerMatch", 2);
                h.StartMatch(2, "Caves");
                // Presetting 1-1 with one round played and both ships out means the last round has
                // no winner, so neither ship may gain a match.
                h.Ships[0].RoundsWon = 1;
                h.Ships[1].RoundsWon = 1;
                h.Ships[0].Lives = -1;
                h.Ships[1].Lives = -1;
                h.Set("RoundsPlayed", 1);
                h.Frame(15);
                Assert.Equal("MatchReport", h.Game.GameState);
                Assert.Equal(0, h.Ships[0].TotalMatchesWon + h.Ships[1].TotalMatchesWon);
            }
        }

        [Fact]
        public void AMatchSplitOneToOneByItsLastRoundIsADrawInTheReportAndInTheProfiles()
        {
            using (Harness h = new Harness())
            {
                h.Set("RoundsPerMatch", 2);
                h.StartMatch(2, "Caves");
                Ship ace = h.Ships[0], loon = h.Ships[1];
                // Ace loses round one and loon loses round two, leaving 1-1. The test steps one
                // frame inside the report before reading MatchDraw, and no profile gains a match.
                ace.Lives = -1;
                h.Frame(15);
                loon.Lives = -1;
                h.Frame(15);
                Assert.Equal("MatchReport", h.Game.GameState);
                h.Frame();
                Assert.True(h.Get<bool>("MatchDraw"));
                Assert.Equal(new[] { 1, 1 }, new[] { ace.RoundsWon, loon.RoundsWon });
                Assert.Equal(0, ace.TotalMatchesWon + loon.TotalMatchesWon);
            }
        }

        [Fact]
        public void AMatchTurnedByItsLastRoundIsWonByTheNewLeader()
        {
            using (Harness h = new Harness())
            {
                h.Set("RoundsPerMatch", 3);
                h.StartMatch(2, "Caves");
                Ship ace = h.Ships[0], loon = h.Ships[1];
                // ace leads after round 1, loon ties in round 2 and takes round 3.
                loon.Lives = -1;
                h.Frame(15);
                ace.Lives = -1;
                h.Frame(15);
                ace.Lives = -1;
                h.Frame(15);
                Assert.Equal("MatchReport", h.Game.GameState);
                h.Frame();
                Assert.False(h.Get<bool>("MatchDraw"));
                // Loon's two rounds beat ace's one, so SortedProfiles must list loon first and
                // only loon gains a match.
                Assert.Same(loon, h.Get<List<Ship>>("SortedProfiles")[0]);
                Assert.Equal(new[] { 0, 1 }, new[] { ace.TotalMatchesWon, loon.TotalMatchesWon });
            }
        }

        [Fact]
        public void ADrawnTeamMatchCreditsNobodyAndTheNextTeamMatchCreditsEachWinnerOnce()
        {
            using (Harness h = new Harness())
            {
                h.Set("RoundsPerMatch", 2);
                h.StartMatch(4, "Snowy", "Caves");
                Ship[] ships = h.Ships.ToArray();
                // Ships 0 and 2 fly for RED, 1 and 3 for BLUE.
                ships[1].Lives = -1;
                ships[3].Lives = -1;
                h.Frame(15);
                // Each team loses one round, so the match is a draw and none of the four ships
                // gains TotalMatchesWon.
                ships[0].Lives = -1;
                ships[2].Lives = -1;
                h.Frame(15);
                Assert.Equal("MatchReport", h.Game.GameState);
                h.Frame();
                Assert.True(h.Get<bool>("MatchDraw"));
                Assert.Equal(new[] { 0, 0, 0, 0 }, ships.Select(s => s.TotalMatchesWon).ToArray());

                h.Press(Keys.Space);
                h.Frame(40);
                h.Press(Keys.W);
                h.Press(Keys.I);
                h.Press(Keys.Escape);
                Assert.Equal("GameRunning", h.Game.GameState);
                for (int round = 0; round < 2; round++)
                {
                    ships[1].Lives = -1;
                    ships[3].Lives = -1;
                    h.Frame(15);
                }
                Assert.Equal("MatchReport", h.Game.GameState);
                // Blue losing both rounds gives red a 2-0 match, credited exactly once to each of
                // ships 0 and 2.
                Assert.Equal(new[] { 1, 0, 1, 0 }, ships.Select(s => s.TotalMatchesWon).ToArray());
            }
        }

        [Theory]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        public void PlayerCountsGiveTheirViewsBasesTeamsAndWinRule(int players)
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(players, "Snowy");
                Ship[] ships = h.Ships;
                h.Frame(30);
                if (players == 3)
                {
                    // Three players use NumberOfPlayers 2 while three views are laid out at (0,0),
                    // (960,0) and (0,540). Once the other two ships are out, ship 2 must win in
                    // the very next frame.
                    Assert.Equal(2, h.Game.NumberOfPlayers);
                    Assert.Equal(new[] { (0, 0), (960, 0), (0, 540) }, ships.Take(3).Select(s => (s.ScreenX, s.ScreenY)).ToArray());
                    Assert.Equal(3, h.Game.BaseList.Count);
                    ships[0].Lives = -1;
                    ships[1].Lives = -1;
                    h.Frame();
                    Assert.True(ships[2].HasWon);
                }
                if (players == 4)
                {
                    // With four players the ships interleave the profiles: ships 0 and 2 are
                    // ACEPILOT and LOONRANGER for RED, and ships 1 and 3 are TONTO and STEVIE for
                    // BLUE. During the match ColorID is 2 for red and 0 for blue.
                    Assert.Equal(new[] { "ACEPILOT", "LOONRANGER", "TONTO", "STEVIE" }, new[] { ships[0].Name, ships[2].Name, ships[1].Name, ships[3].Name });
                    Assert.Equal(new[] { "RED", "BLUE", "RED", "BLUE" }, ships.Select(s => s.Team).ToArray());
                    Assert.Equal(new[] { 2, 0, 2, 0 }, ships.Select(s => s.ColorID).ToArray());
                    // Ship 2 shares its team's side, so it starts further right than ship 0 and
                    // still counts as at base.
                    Assert.True(ships[2].x > ships[0].x && ships[2].AtBase);
                    ships[1].Lives = -1;
                    ships[3].Lives = -1;
                    h.Frame();
                    Assert.Equal(new[] { true, false, true, false }, ships.Select(s => s.HasWon).ToArray());
                    h.Frame(15);
                    h.Press(Keys.Escape);
                    h.Press(Keys.Enter);
                    Assert.Equal("MainMenu", h.Game.GameState);
                    // Quitting to the menu must restore each profile's own ColorID, 1 to 4 in
                    // profile order.
                    Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { ships[0].ColorID, ships[2].ColorID, ships[1].ColorID, ships[3].ColorID });
                }
                if (players == 5)
                {
                    // Five players switch to last-man-standing with two views. Loon, the only ship
                    // left, wins, is ranked first in LMSProfiles and becomes ship 0 once the next
                    // assignment starts.
                    Assert.True(h.Get<bool>("IsLMS"));
                    Assert.Equal(2, h.Game.NumberOfPlayers);
                    Ship loon = ships[1];
                    ships[0].Lives = -1;
                    ships[2].Lives = -1;
                    h.Frame();
                    Assert.True(loon.HasWon);
                    Assert.Same(loon, h.Get<List<Ship>>("LMSProfiles")[0]);
                    h.Frame(15);
                    Assert.Equal("AssignControllers", h.Game.GameState);
                    Assert.Same(loon, h.Ships[0]);
                }
            }
        }

        [Fact]
        public void PauseResumeReassignControllersAndQuitToTheMainMenu()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Caves");
                h.Press(Keys.Space);
                Assert.Equal("Paused", h.Game.GameState);
                h.Press(Keys.Space);
                Assert.Equal("GameRunning", h.Game.GameState);
                h.Press(Keys.Space);
                h.Press(Keys.Enter);
                Assert.Equal("AssignControllers", h.Game.GameState);
                h.Press(Keys.I);
                h.Press(Keys.W);
                Assert.Equal("GameRunning", h.Game.GameState);
                Assert.Equal(new[] { 5, 4 }, h.Ships.Take(2).Select(s => s.Controller).ToArray());
                // Escape asks ReallyQuit and a second Escape returns to the game. Escape then
                // Enter leaves to MainMenu.
                h.Press(Keys.Escape);
                Assert.Equal("ReallyQuit", h.Game.GameState);
                h.Press(Keys.Escape);
                Assert.Equal("GameRunning", h.Game.GameState);
                h.Press(Keys.Escape);
                h.Press(Keys.Enter);
                Assert.Equal("MainMenu", h.Game.GameState);
            }
        }

        [Fact]
        public void EnterHeldAsAWeaponKeyLeavesThePauseAndTheMatchReportAlone()
        {
            using (Harness h = new Harness())
            {
                h.StartMatch(2, "Caves");
                // Enter stays held throughout while Space is down for just three frames, so only
                // Space's press may pause. The held Enter must neither resume from Paused nor
                // leave MatchReport.
                h.Down(Keys.Enter);
                h.Frame(3);
                h.Down(Keys.Enter, Keys.Space);
                h.Frame(3);
                h.Down(Keys.Enter);
                h.Frame(3);
                Assert.Equal("Paused", h.Game.GameState);
                h.Game.GameState = "MatchReport";
                h.Frame(3);
                Assert.Equal("MatchReport", h.Game.GameState);
                h.Down();
            }
        }
    }
}
