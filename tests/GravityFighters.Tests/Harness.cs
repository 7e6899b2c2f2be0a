using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GravityFighters.Tests
{
    /// <summary>
    /// Runs the real Game1 one frame at a time in a window under Xvfb, with its saves in a
    /// folder of its own, and holds keys down through MonoGame's own keyboard state.
    /// </summary>
    public class Harness : IDisposable
    {
        public Game1 Game;
        public string DataFolder;

        public Harness(string dataFolder = null)
        {
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "gf-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Game = new Game1();
            Game.IsFixedTimeStep = false;
            Frame();
        }

        public void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) Game.RunOneFrame();
        }

        /// <summary>Runs frames until the condition holds, at most that many.</summary>
        public void FrameUntil(Func<bool> condition, int most = 150)
        {
            for (int i = 0; i < most && !condition(); i++) Frame();
        }

        /// <summary>From now on exactly these keys are down.</summary>
        public void Down(params Keys[] keys)
        {
            List<Keys> down = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            down.Clear();
            down.AddRange(keys);
        }

        /// <summary>Holds the keys down for that many frames, then lets them go for one frame.</summary>
        public void Hold(int frames, params Keys[] keys)
        {
            Down(keys);
            Frame(frames);
            Down();
            Frame();
        }

        public void Press(params Keys[] keys)
        {
            Hold(1, keys);
        }

        /// <summary>
        /// Activates the first profiles (adding pilots where fewer exist), puts the maps in the
        /// cycle, picks Start Game, waits out the loading screen and takes the keyboard halves W
        /// and I; Escape lets any further ships in without a controller.
        /// </summary>
        public void StartMatch(int players, params string[] maps)
        {
            List<Ship> profiles = Get<List<Ship>>("Profiles"), active = Get<List<Ship>>("ActiveProfiles");
            while (profiles.Count < players) profiles.Add(new Ship("PILOT" + profiles.Count, profiles.Count));
            active.Clear();
            active.AddRange(profiles.GetRange(0, players));
            List<Level> cycle = Get<List<Level>>("MapCycle");
            cycle.Clear();
            foreach (string map in maps) cycle.Add(Map(map));
            Set("SelectedItem", 5);
            Press(Keys.Enter);
            Frame(40);
            Assert.Equal("AssignControllers", Game.GameState);
            Press(Keys.W);
            Press(Keys.I);
            if (Game.GameState != "GameRunning") Press(Keys.Escape);
            Assert.Equal("GameRunning", Game.GameState);
        }

        public Level Map(string name)
        {
            return Get<List<Level>>("AllMaps").Find(l => l.frontTextureName == name);
        }

        public Ship[] Ships { get { return Get<Ship[]>("myShip"); } }

        public int[,] Matrix { get { return Get<makeCollisionMatrix>("ColDetect").CollisionMatrix; } }

        /// <summary>Puts a ship at a world position, at rest.</summary>
        public void Place(int ship, float x, float y)
        {
            Ships[ship].x = x;
            Ships[ship].y = y;
            Ships[ship].vX = 0;
            Ships[ship].vY = 0;
        }

        public T Get<T>(string field)
        {
            return (T)Field(field).GetValue(Game);
        }

        public void Set(string field, object value)
        {
            Field(field).SetValue(Game, value);
        }

        private static FieldInfo Field(string name)
        {
            return typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }

        public string Saved(string file)
        {
            string path = Path.Combine(DataFolder, "Gravity Fighters Save Data", file);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
