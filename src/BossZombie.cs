/*
 * Spawns a chasing enemy just outside the level rectangle and moves it each frame. The constructor
 * picks one of four sides at random and attaches a ChaseBehavior aimed at the player. Update lets
 * that behavior steer Orientation and set CurrentSpeed, steps forward, then copies position and
 * rotation into the animation.
 */
using System;
using Microsoft.Xna.Framework;

namespace LivingDead
{
    class BossZombie : Entity
    {
        public float realSpeed = 0.5f;

        public float damage = 10;

        public int fenceDamage = 1;

        public int health = 5000;

        public int tempScore = 0;

        private Player player;

        /// <summary>
        /// ChaseBehavior reads this on every update, so changing realSpeed changes the chase speed
        /// from the next frame.
        /// </summary>
        public override float MaxSpeed { get { return realSpeed; } }

        public override float TurnSpeed { get { return 0.2f; } }

        public bool active = true;

        public BossZombie(Rectangle levelBoundary, Player player, Animation Animation)
            : base(levelBoundary)
        {
            // Random.Next excludes its upper bound, so the spawn lies about 64 to 256 pixels
            // beyond the chosen edge; e.g. with a boundary of (0,0,1920,1080), case 2 gives X in
            // 1984..2175 and Y in 0..1079.
            switch (randomSide.Next(4))
            {
                case 0:
                    Position = new Vector2(random.Next(levelBoundary.X - 256, levelBoundary.X - 64),
                                           random.Next(levelBoundary.Y, levelBoundary.Y + levelBoundary.Height));
                    break;
                case 1:
                    Position = new Vector2(random.Next(levelBoundary.X, levelBoundary.X + levelBoundary.Width),
                                           random.Next(levelBoundary.Y - 256, levelBoundary.Y - 64));
                    break;
                case 2:
                    Position = new Vector2(random.Next(levelBoundary.X + levelBoundary.Width + 64, levelBoundary.X + levelBoundary.Width + 256),
                                           random.Next(levelBoundary.Y, levelBoundary.Y + levelBoundary.Height));
                    break;
                case 3:
                    Position = new Vector2(random.Next(levelBoundary.X, levelBoundary.X + levelBoundary.Width),
                                           random.Next(levelBoundary.Y + levelBoundary.Height + 64, levelBoundary.Y + levelBoundary.Height + 256));
                    break;

            }

            CurrentBehavior = new ChaseBehavior(this, player);
            this.player = player;
            anim = Animation;
        }

        static Random random = new Random();
        static Random randomSide = new Random();

        public override void Update(GameTime gameTime)
        {
            if (CurrentBehavior != null)
            {
                CurrentBehavior.Update();
            }

            // Unit heading from Orientation; with Orientation 0 and speed 0.5 the zombie moves 0.5
            // pixels right per update.
            Vector2 forward = new Vector2((float)Math.Cos(Orientation),
                                             (float)Math.Sin(Orientation));
            Position = Position + forward * CurrentSpeed;
            anim.Position = this.Position;

            anim.Rotation = this.Orientation;

            anim.Update(gameTime);
        }
    }
}
