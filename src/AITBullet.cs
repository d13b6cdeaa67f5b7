/*
 * Moves a straight-line projectile in screen space: Initialize fixes its velocity from rotation,
 * each Update advances it 30 pixels along that heading and clears active once it leaves a 1920 by
 * 1080 area, and Draw renders it rotated about the texture centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace LivingDead
{    class AITBullet
    {
        public Texture2D Texture;
        public Vector2 Position;
        private Vector2 bulletVelocity;
        public bool active;
        public int Width
        {
            get { return Texture.Width; }
        }
        public int Height
        {
            get { return Texture.Height; }
        }

        public int damage;
        public float rotation;

        private float bulletSpeed;

        /// <summary>
        /// rotation must be set before this call because the direction is computed here only once;
        /// changing rotation later only changes how the bullet is drawn.
        /// </summary>
        public void Initialize(Texture2D texture, Vector2 position)
        {
            Texture = texture;
            Position = position;
            active = true;
            damage = 50;
            bulletSpeed = 30.0f;
            // Unit vector for the heading: rotation 0 gives (1,0), which is 30 pixels right per
            // update.
            bulletVelocity = new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));
        }

        public void Update()
        {
            Position += bulletVelocity * bulletSpeed;
            if ((Position.X + Texture.Width / 2 > 1920) ||
            (Position.X + Texture.Width / 2 < 0) ||
            (Position.Y + Texture.Height / 2 > 1080) ||
            (Position.Y + Texture.Height / 2 < 0))
                active = false;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, Position, null, Color.White, rotation, //The Angle to turn by
                new Vector2 (Width/2, Height/2 ), //The Centre of the bullet, around which to rotate
            1.0f, //Scale
            SpriteEffects.None, 0f //Orthographic Depth
            );
        }
    }

}
