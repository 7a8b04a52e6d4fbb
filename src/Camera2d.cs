/*
 * Builds the view matrix for a 2D camera. get_transformation clamps a requested view centre inside
 * a bounding rectangle and records the view's top-left corner in _center. It returns a
 * scale-then-translate matrix, which it also keeps in _transform.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace LootorDie2
{
    class Camera2d
    {
        protected float _zoom;
        public Matrix _transform;
        public Vector2 _pos;
        public Vector2 _center;
        protected float _rotation;
        public Camera2d()
        {
            _zoom = 1.0f;
            _rotation = 0.0f;
            _pos = Vector2.Zero;
        }
        public float Zoom
        {
            get { return _zoom; }
            // Floored at 0.1 so the scale never reaches zero or turns negative.
            set { _zoom = value; if (_zoom < 0.1f) _zoom = 0.1f; }
        }
        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }
        public void Move(Vector2 amount)
        {
            _pos += amount;
        }
        public Vector2 Pos
        {
            get { return _pos; }
            set { _pos = value; }
        }
        public Matrix get_transformation(GraphicsDevice graphicsDevice, float ViewportWidth, float ViewportHeight, Vector2 position,
            Vector2 left, Vector2 right)
        {
            // left holds the minimum X and Y, and right holds the maximum. With a viewport 800
            // wide, left.X 0 and position.X 300, the test gives 300 - 400 < 0, so X becomes 400
            // and _center.X ends at 0.
            if (position.X - ViewportWidth / 2 < left.X)
            {
                position.X = left.X + ViewportWidth / 2;
            }
            // If the viewport is wider than the bounds, both tests fire and this later right-edge
            // clamp wins for X; for Y, the top-edge clamp comes last and wins.
            if (position.X + ViewportWidth / 2 > right.X)
            {
                position.X = right.X - ViewportWidth / 2;
            }
            if (position.Y + ViewportHeight / 2 > right.Y)
            {
                position.Y = right.Y - ViewportHeight / 2;
            }
            if (position.Y - ViewportHeight / 2 < left.Y)
            {
                position.Y = left.Y + ViewportHeight / 2;
            }
            _center = new Vector2(position.X - ViewportWidth / 2, position.Y - ViewportHeight / 2);
            // A world point p maps to (p - _center) * Zoom, so the view's top-left corner lands at
            // the screen origin.
            _transform = Matrix.CreateScale(new Vector3(Zoom, Zoom, 1)) *
                Matrix.CreateTranslation(new Vector3(-_center.X * Zoom, -_center.Y * Zoom, 0));
            return _transform;
        }
    }
}
