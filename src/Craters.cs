/*
 * Holds one crater as plain data: a world position, a rotation and the name of its texture, all
 * public and set once by the constructor exactly as passed, with no checks or derived values.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GravityFighters
{
    class Craters
    {
        public String textureName;
        public float rotation;
        public Vector2 Position;

        public Craters(Vector2 aPosition, String aTexture, float aRotation)
        {
            Position = aPosition;          
            rotation = aRotation;
            textureName = aTexture;

        }

    }
}
