/*
 * Entity is the shared base for moving game objects: it holds position, orientation in radians,
 * current speed, the active Behavior and a fixed level rectangle. Subclasses supply MaxSpeed and
 * TurnSpeed and override Update. Behaviors write Orientation and CurrentSpeed, the subclass turns
 * them into movement, and Draw hands rendering to the attached animation. Bullet is a standalone
 * projectile with the same members and logic as AITBullet.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LivingDead
{
    public abstract class Entity
    {
        private Animation anima;

        //Properties
        public Animation anim
        {
            get { return anima; }
            set { anima = value; }
        }

        private Vector2 position;

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        private float orientation;

        public float Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        private float currentSpeed;

        public float CurrentSpeed
        {
            get { return currentSpeed; }
            set { currentSpeed = value; }
        }

        private Behavior currentBehavior;

        public Behavior CurrentBehavior
        {
            get { return currentBehavior; }
            set { currentBehavior = value; }
        }

        /// <summary>
        /// ChaseBehavior copies this into CurrentSpeed each update, and TurnToFace clamps each turn
        /// to TurnSpeed radians.
        /// </summary>
        public abstract float MaxSpeed { get; }

        public abstract float TurnSpeed { get; }

        /// <summary>
        /// Set only by the constructor and exposed without a setter, so the rectangle stays fixed
        /// for the entity's life.
        /// </summary>
        private Rectangle levelBoundary;

        public Rectangle LevelBoundary
        {
            get { return levelBoundary; }
        }

        protected Entity(Rectangle levelBoundary)
        {
            this.levelBoundary = levelBoundary;
        }

        /// <summary>
        /// Empty by default, so an entity whose subclass does not override this neither runs its
        /// behavior nor moves.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// anim must be assigned first; with no animation this throws a NullReferenceException.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            anima.Draw(spriteBatch);
        }

        
    }


    class Bullet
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

        public void Initialize(Texture2D texture, Vector2 position)
        {
            Texture = texture;
            Position = position;
            active = true;
            damage = 50;
            bulletSpeed = 30.0f;
            // Direction is fixed here from rotation, so rotation must be set before Initialize;
            // rotation π/2 gives (0,1), moving 30 pixels down the screen per update.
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
                new Vector2(Width / 2, Height / 2), //The Centre of the bullet, around which to rotate
            1.0f, //Scale
            SpriteEffects.None, 0f //Orthographic Depth
            );
        }

    }


}
