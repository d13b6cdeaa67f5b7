/*
 * Moves a fired laser shot in a straight line at a fixed speed and marks it inactive once it
 * leaves a 1920×1080 area. It is drawn rotated about its centre. The caller sets rotation before
 * calling Initialize, then calls Update and Draw each frame while active is true.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LivingDead
{
    /// <summary>
    ///creates a laser bullet
    /// </summary>
    class LaserBullet
    {
        public Texture2D Texture;
        public Vector2 Position;
        Vector2 bulletVelocity;
        public bool active;
        public int damage;
        public float rotation;
        float bulletSpeed;

        public int Width
        {
            get { return Texture.Width; }
        }

        public int Height
        {
            get { return Texture.Height; }
        }

        //initizilize bullet when it is created
        public void Initialize(Texture2D texture, Vector2 position)
        {
            Texture = texture;
            Position = position;
            active = true;
            damage = 200;
            bulletSpeed = 50.0f;
            // The direction is fixed here from rotation, so rotation must be set before this call.
            // Changing it afterwards turns the sprite but not its path. For example, a rotation of
            // 0 gives (1, 0), or 50 pixels to the right per Update.
            bulletVelocity = new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));
        }

        //updates the bullet and checks if the bullet has gone off the screen
        public void Update()
        {
            Position += bulletVelocity * bulletSpeed;

            // The test uses a point half a texture's size past Position and compares it against
            // the 0–1920 and 0–1080 ranges.
            if ((Position.X + Texture.Width/2 > 1920) || (Position.X + Texture.Width/2 < 0)
                || (Position.Y + Texture.Height/2 > 1080) || (Position.Y + Texture.Height/2 < 0))
                active = false;
        }

        //draws the bullet
        public void Draw(SpriteBatch spriteBatch)
        {
            // The origin at half the texture size makes Position the sprite's centre, and the
            // rotation spins it about that point.
            spriteBatch.Draw(Texture, Position, null, Color.White, rotation,
                new Vector2(Width / 2, Height / 2), 1f, SpriteEffects.None, 0);
        }
    }
}
