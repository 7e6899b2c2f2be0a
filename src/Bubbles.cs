/*
 * Keeps a pool of bubble particles that rise through a level's water, drift sideways, and are
 * drawn either into each player's viewport or at world positions. AddParticles adds Budget bubbles
 * below the given water start, and gives each one a point of destruction just above that start.
 * Update moves each bubble once per call and sends it back to the bottom, or to a new column, when
 * it passes its limits. RemoveParticles empties the pool.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GravityFighters
{
    class Bubbles
    {
        /// <summary>
        /// Width and Height bound the area in the same units as particle coordinates. Budget is how
        /// many bubbles each AddParticles call adds, so two calls without RemoveParticles double
        /// the pool.
        /// </summary>
        private int Width, Height,Budget;
        // One generator for every bubble, so bubbles made or moved in the same tick still differ.
        private Random r = new Random();

        private Texture2D bubbleTexture;
        public List <BubbleParticle> BubbleParticles = new List<BubbleParticle>();
        public Bubbles(int Width, int Height, int Budget)
        {
            this.Height = Height;
            this.Budget = Budget;
            this.Width = Width;
        }

        public void AddParticles(int WaterStartPos)
        {
            for (int i = 0; i < Budget; i++)
            {
                // Pauses the calling thread once for each bubble made, so this call takes longer
                // as Budget grows.
                System.Threading.Thread.Sleep(1);
                // Random.Next gives X in 1..Width-1 and Y in WaterStartPos..Height-1, so
                // WaterStartPos must not exceed Height. Speed is 1..4, amplitude -20..19, size
                // 0.1..1.09, and the point of destruction is WaterStartPos-199..WaterStartPos.
                BubbleParticles.Add(new BubbleParticle(r.Next(1, Width),
                                                      r.Next(WaterStartPos, Height),
                                                      r.Next(4) + 1f,
                                                      r.Next(-20, 20),
                                                      r.Next(100) / 100f + .1f, WaterStartPos - r.Next(200)));
            }
        }

        public void RemoveParticles()
        {
           BubbleParticles.Clear();
        }
        /// <summary>
        /// Update - Makes the bubbles rise and once they pass their point of destruction, brings them back to the bottom
        /// </summary>
        public void Update()
        {
            foreach (BubbleParticle particle in BubbleParticles)
            {
                // Y/20000 stays small, so the sine is close to Y/20000 and the drift direction
                // follows the sign of Amplitude. At Y = 1000 with Amplitude 10, the bubble moves
                // about 0.5 per tick.
                particle.X = particle.X + (float)Math.Sin(particle.Y / 20000f) * particle.Amplitude;
                particle.Y -= particle.Speed;
                if (particle.Y < particle.PointOfDestruction)
                    particle.Y = Height;
                if (particle.X > Width|| particle.X  < 0)
                {
                    particle.X= r.Next(1, Width);
                    // When the point of destruction is positive, Y = 0 is already above it, so the
                    // next Update sends this bubble to Height.
                    particle.Y = 0;
                }
            }
        } // End of Update

        public void Draw(ref SpriteBatch spriteBatch, ref Texture2D bubbleTexture, Vector2 CenterPos, int CamWidth, int CamHeight, ref Ship[] myShip, int NumberOfPlayers)
        {
            foreach (BubbleParticle particle in BubbleParticles)
            {
                // The loop includes index NumberOfPlayers, so myShip needs NumberOfPlayers + 1
                // ships.
                for (int i = 0; i <= NumberOfPlayers; i++)
                {
                    float XDist = myShip[i].x - particle.X;
                    float YDist = myShip[i].y - particle.Y;
                    if (Math.Abs(XDist) < myShip[i].ScreenWidth / 2 && Math.Abs(YDist) < myShip[i].ScreenHeight / 2)
                    {
                        // Places the ship at its viewport's center. With ScreenX 0, ScreenWidth
                        // 640, ship x 1000 and bubble X 1100, the bubble lands at 420.
                        spriteBatch.Draw(bubbleTexture,
                                         new Vector2(myShip[i].ScreenX + myShip[i].ScreenWidth / 2 + particle.X - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight / 2 + particle.Y - myShip[i].y),
                                         new Rectangle(1, 1, bubbleTexture.Width - 1, bubbleTexture.Height - 1),
                                         new Color(new Vector4(100, 100, 100, 2f)),
                                         0f, new Vector2(bubbleTexture.Width / 2, bubbleTexture.Height / 2),
                                         particle.Size*.9f, SpriteEffects.None, 1.0f);
                    }
                }
            }
        } // End of Draw

        public void Draw(ref SpriteBatch spriteBatch, ref Texture2D bubbleTexture, Vector2 CenterPos, int CamWidth, int CamHeight)
        {
            foreach (BubbleParticle particle in BubbleParticles)
            {
                // Draws only bubbles within CamWidth and CamHeight of CenterPos on each side, at
                // their own world position.
                if (particle.X < CenterPos.X + CamWidth && particle.X > CenterPos.X - CamWidth
                                   && particle.Y < CenterPos.Y + CamHeight && particle.Y < CenterPos.Y + CamHeight
                                   && particle.Y > CenterPos.Y - CamHeight)
                {
                    spriteBatch.Draw(bubbleTexture,
                                     new Vector2(particle.X , particle.Y),
                                     new Rectangle(1, 1, bubbleTexture.Width - 1, bubbleTexture.Height - 1),
                                     new Color(new Vector4(100, 100, 100, 2f)),
                                     0f, new Vector2(bubbleTexture.Width / 2, bubbleTexture.Height / 2),
                                     particle.Size/7f, SpriteEffects.None, 1.0f);
                }
            }
        } // End of Draw

    }
}
