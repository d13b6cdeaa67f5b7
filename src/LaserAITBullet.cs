/*
 * A straight-line projectile with damage 100. Initialize takes its direction from rotation, and
 * Update advances it 30 pixels per call. Update clears active once the bullet is outside a 1920 by
 * 1080 area, and Draw renders it centered and rotated.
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
    internal class LaserAITBullet
    {
        public Texture2D Texture;
        public Vector2 Position;
        private Vector2 bulletVelocity;

        public bool active;

        public int damage;
        public float rotation;

        private float bulletSpeed;

        public void Initialize(Texture2D texture, Vector2 position)
        {
            Texture = texture;
            Position = position;
            active = true;
            // Calling Initialize again resets damage, speed, active and direction.
            damage = 100;
            bulletSpeed = 30;
            // rotation must already hold the firing angle, since the velocity is derived only
            // here.
            bulletVelocity = new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));
        }

        public int Width
        {
            get { return Texture.Width; }
        }

        public int Height
        {
            get { return Texture.Height; }
        }

        public void Update()
        {
            Position += bulletVelocity * bulletSpeed;
            // The bounds test uses Position shifted by half the texture size. For a 20-pixel-wide
            // texture, the bullet goes inactive when Position.X exceeds 1910 or drops below -10.
            if (Position.X + Texture.Width / 2 > 1920 || Position.X + Texture.Width / 2 < 0)
                active = false;
            if (Position.Y + Texture.Height / 2 > 1080 || Position.Y + Texture.Height / 2 < 0)
                active = false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, Position, null, Color.White,
                rotation, new Vector2(Width / 2, Height / 2), 1f, SpriteEffects.None, 0);
        }
    }
}
