/*
 * Runs a falling-snow particle effect and defines the particle records for both snow and bubbles.
 * Snow spreads Budget flakes over the whole area in AddParticles. Update moves each flake down and
 * sideways, and wraps it to the top when it leaves the bottom or either side. Draw renders the
 * pool either into each player's viewport or at world positions near a camera center. SnowParticle
 * and BubbleParticle hold only public fields, which the effect classes change in place each tick.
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
    class Snow
    {
        #region Variables

        /// <summary>
        /// Width and Height bound the area flakes live in. Budget is how many flakes each
        /// AddParticles call adds, so calling it twice without RemoveParticles doubles the pool.
        /// </summary>
        private int Width, Height, Budget;

        // One generator for every flake, so flakes made or moved in the same tick still differ.
        private Random r = new Random();

        private Texture2D snowTexture;

        public List<SnowParticle> snowParticles = new List<SnowParticle>();

        #endregion

        #region Methods
        public Snow(int Width, int Height, int Budget)
        {
            this.Height = Height;
            this.Budget = Budget;
            this.Width = Width;
        }

        public void AddParticles()
        {
            for (int i = 0; i < Budget; i++)
            {
                // Pauses the calling thread once for each flake made, so this call takes longer as
                // Budget grows.
                System.Threading.Thread.Sleep(1);                
                // X falls in 1..Width-1 and Y in 1..Height-1, so both sizes must be at least 1.
                // Speed is 1..4, amplitude -20..19 and size 0.1..1.09.
                snowParticles.Add( new SnowParticle(r.Next(1,Width),
                                                      r.Next(1,Height),
                                                      r.Next(4) + 1f,
                                                      r.Next(-20, 20),
                                                      r.Next(100)/100f+.1f));
            }
        }

        public void RemoveParticles()
        {
            snowParticles.Clear();
        }
        /// <summary>
        /// Update - Makes the snow fall down and once it is off the screen, brings it back on top of the screen
        /// </summary>
        public void Update()
        {
            foreach (SnowParticle particle in snowParticles)
            {
                // Sideways drift grows with depth. At Y = 2000 with Amplitude 20, sin(0.1) times
                // 20 moves the flake about 2 units per tick.
                particle.X = particle.X + (float)Math.Sin(particle.Y / 20000f) * particle.Amplitude;
                particle.Y += particle.Speed ;
                // The vertical wrap keeps X, so the flake reappears at the top in the same column.
                if (particle.Y > Height)
                    particle.Y = 0;
                // A flake pushed past either side gets a new random column and restarts at the
                // top.
                if (particle.X > Width || particle.X < 0)
                {
                    particle.X = r.Next(1, Width);
                    particle.Y = 0;
                }
            }
        } // End of Update

        public void Draw(ref SpriteBatch spriteBatch, ref Texture2D snowTexture, Vector2 CenterPos, int CamWidth, int CamHeight, ref Ship[] myShip, int NumberOfPlayers)
        {
            foreach (SnowParticle particle in snowParticles)
            {
                // Runs through myShip indexes 0 to NumberOfPlayers inclusive, so a flake is drawn
                // once in every viewport whose ship is within half a screen of it.
                for (int i = 0; i <= NumberOfPlayers; i++)
                {
                    float XDist = myShip[i].x - particle.X;
                    float YDist = myShip[i].y - particle.Y;
                 if (Math.Abs(XDist) < myShip[i].ScreenWidth/2 && Math.Abs(YDist) < myShip[i].ScreenHeight/2)
                 {
                     // Maps world to screen with the ship at the viewport center. The texture is
                     // scaled by Size/7, so a flake of size 0.7 draws at a tenth of the texture
                     // size.
                     spriteBatch.Draw(snowTexture,
                                      new Vector2( myShip[i].ScreenX + myShip[i].ScreenWidth /2 + particle.X - myShip[i].x, myShip[i].ScreenY + myShip[i].ScreenHeight/2 + particle.Y - myShip[i].y),
                                      new Rectangle(1, 1, snowTexture.Width - 1, snowTexture.Height - 1),
                                      new Color(new Vector4(100, 100, 100, 2f)),
                                      0f, new Vector2(snowTexture.Width / 2, snowTexture.Height / 2),
                                      particle.Size/7f, SpriteEffects.None, 1.0f);
                 }
                }
            }
        } // End of Draw

        public void Draw(ref SpriteBatch spriteBatch, ref Texture2D snowTexture, Vector2 CenterPos, int CamWidth, int CamHeight)
        {
            foreach (SnowParticle particle in snowParticles)
            {
                // Keeps only flakes within CamWidth and CamHeight of CenterPos on each side.
                if (particle.X < CenterPos.X + CamWidth && particle.X > CenterPos.X - CamWidth
                                   && particle.Y < CenterPos.Y + CamHeight && particle.Y < CenterPos.Y + CamHeight
                                   && particle.Y > CenterPos.Y - CamHeight)
                {
                    // The source rectangle starts at (1, 1), which leaves out the texture's first
                    // row and column. The origin at the texture center makes the world position
                    // the flake's center.
                    spriteBatch.Draw(snowTexture,
                                     new Vector2(particle.X , particle.Y ),
                                     new Rectangle(1, 1, snowTexture.Width - 1, snowTexture.Height - 1),
                                     new Color(new Vector4(100, 100, 100, 2f)),
                                     0f, new Vector2(snowTexture.Width / 2, snowTexture.Height / 2),
                                     particle.Size/7f, SpriteEffects.None, 1.0f);
                }
            }
        } // End of Draw
        #endregion
    }

    class SnowParticle
    {
        public float X;
        public float Y;
        public float Speed;
        public float Amplitude;
        public float Size;

        public SnowParticle( float X, float Y, float Speed, float Amplitude, float Size )
        {
            this.X = X;
            this.Y = Y;
            this.Speed = Speed;
            this.Amplitude = Amplitude;
            this.Size = Size;
        }
    }

    class BubbleParticle
    {
        public float X;
        public float Y;
        public float Speed;
        public float Amplitude;
        public float Size;
        /// <summary>
        /// Set from an int in the constructor. Bubbles.Update sends a bubble back to Height once
        /// its Y drops below this value.
        /// </summary>
        public float PointOfDestruction;

        public BubbleParticle(float X, float Y, float Speed, float Amplitude, float Size, int PointOfDestruction)
        {
            this.X = X;
            this.Y = Y;
            this.Speed = Speed;
            this.Amplitude = Amplitude;
            this.Size = Size;
            this.PointOfDestruction = PointOfDestruction;
        }
    }

}
