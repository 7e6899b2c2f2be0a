/*
 * Steps a sprite-strip animation one tick at a time. Each Animate call adds 0.1 to a slowdown
 * counter and, once the counter passes delay, moves to the next frame. It then rebuilds the source
 * rectangle and its centre origin for drawing. A looping animation wraps to frame 0 after the last
 * frame; a one-shot animation sets deleted instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace GravityFighters
{
    public class Anim
    {
        public Anim(int x, int y, int Width, int Height, int frames, ref Texture2D AnimTexture, float delay, float scale, int startframe, string type, bool forever)
        {
            this.type = type;
            this.scale = scale;
            this.delay = delay;

            this.Width = Width;
            this.Height = Height;
            this.x = x;
            this.y = y;
            this.frames = frames;
            this.framecounter = startframe;
            this.forever = forever;
            this.slowdowncounter = 0;

        }

        public Texture2D AnimTexture;
        public Rectangle sourceRect;
        public Vector2 origin;

        public bool deleted = false;

        public string type;
        public bool forever = false;
        int Width;
        int Height;
        public int x;
        public int y;
        public int frames;
        public int framecounter;

        float slowdowncounter = 0;

        float delay;

        public float scale;

        public void Animate()
        {

            // Frames run from 0 to frames inclusive, so only a count above frames ends the
            // animation; on the call that sets deleted, the rectangle is still rebuilt for the
            // past-the-end frame.
            if (framecounter > frames && !forever) deleted = true;

            if (framecounter > frames && forever)
                framecounter = 0;

            // With delay 0.25 the counter reaches 0.3 on the third call, so each frame stays on
            // screen for three calls.
            slowdowncounter += 0.1f;
            if (slowdowncounter > delay)
            {
                framecounter++;
                slowdowncounter = 0;
            }
            // Frames lie side by side in one row, so frame 3 of a 64-pixel-wide strip starts at x
            // = 192.
            sourceRect = new Rectangle(framecounter * Width, 0, Width, Height);
            origin = new Vector2(sourceRect.Width / 2, sourceRect.Height / 2);
        }
    }
}
