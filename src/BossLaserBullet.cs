/*
 * A projectile that flies in a straight line. Initialize fixes a unit direction from rotation, and
 * each Update moves Position by that direction times 30. Once the bullet leaves a 1920 by 1080
 * area, Update clears active. Draw renders it centered on Position and turned by rotation.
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
    internal class BossLaserBullet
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
            damage = 1;
            bulletSpeed = 30;
            // Set rotation before calling Initialize, because the direction is computed only here.
            // Changing rotation later turns the sprite but not its path. A rotation of 0 gives (1,
            // 0), so the bullet moves 30 pixels right per Update.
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
