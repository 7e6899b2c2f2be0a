/*
 * Keeps a 2D camera's position, zoom and rotation, and builds the view matrix used to draw through
 * it. The matrix moves the world by minus the position, rotates it about Z, then scales X and Y by
 * zoom; the final translation is by zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GravityFighters
{
    public class Camera2d
    {

        protected float _zoom; // Camera Zoom
        public Matrix _transform; // Matrix Transform
        public Vector2 _pos; // Camera Position
        protected float _rotation; // Camera Rotation
        public int ViewportWidth;
        public int ViewportHeight;

        public Camera2d()
        {
            _zoom = 1.0f;
            _rotation = 0.0f;
            _pos = Vector2.Zero;
            
        }

        // Sets and gets zoom
        public float Zoom
        {
            get { return _zoom; }
            // Values below 0.1 are raised to 0.1, so setting 0 gives 0.1.
            set { _zoom = value; if (_zoom < 0.1f) _zoom = 0.1f; } // Negative zoom will flip image
        }

        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        // Auxiliary function to move the camera
        public void Move(Vector2 amount)
        {
            _pos += amount;
        }
        // Get set position
        public Vector2 Pos
        {
            get { return _pos; }
            set { _pos = value; }
        }

        /// <summary>
        /// Rebuilds _transform on every call and returns it; with _pos (100, 50), rotation 0 and
        /// zoom 2, the world point (110, 50) lands at (20, 0).
        /// </summary>
        public Matrix get_transformation(GraphicsDevice graphicsDevice)
        {
            _transform =
              Matrix.CreateTranslation(new Vector3(-_pos.X, -_pos.Y, 0)) *
                                         Matrix.CreateRotationZ(Rotation) *
                                         Matrix.CreateScale(new Vector3(Zoom, Zoom, 1))  *
                                         Matrix.CreateTranslation(new Vector3(0, 0, 0));
            return _transform;
        }
    }
}
