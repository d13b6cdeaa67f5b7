/*
 * Creates a zombie at a random spot just outside one of the four sides of the level rectangle and
 * gives it a chase behavior aimed at the player. Each Update lets that behavior run first. The
 * zombie is then moved along its current Orientation by CurrentSpeed and its animation is updated.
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
    class Zombie : Entity
    {
        //random seed
        private static Random random = new Random();
        /// <summary>
        /// Both generators are static, so all zombies share them. Zombies created in quick
        /// succession therefore draw different values instead of each new Random starting from a
        /// similar time-based seed.
        /// </summary>
        private static Random randomSide = new Random();

        //getters and setters 
        private Player player;
        /// <summary>
        /// The speed cap reads realSpeed, so changing that field changes how fast this zombie may
        /// go.
        /// </summary>
        public override float MaxSpeed { get { return realSpeed; } }
        public override float TurnSpeed { get { return 0.2f; } }
        public float realSpeed = 1.5f;

        //zombie stats
        public float damage = 0.1f;
        public int fenceDamage = 1;
        public int health = 50;
        public int tempScore = 0;

        //check to see if zombie is active on the screen
        public bool active = true;

        //constructor creates starting position of zombies and sets the zombies ai chase behavior
        public Zombie(Rectangle levelBoundary,Player player,Animation Animation) : base(levelBoundary)
        {
             // Next(4) returns 0 to 3, so each side is equally likely.
             switch (randomSide.Next(4))
            {
                case 0:         //side 1

                    // Random.Next excludes its upper bound, so x lands 65 to 256 pixels left of
                    // the boundary. For example, X = 100 gives x from −156 to 35. The y value
                    // spans the full height.
                    Position = new Vector2(random.Next(levelBoundary.X - 256, levelBoundary.X - 64),
                    random.Next(levelBoundary.Y, levelBoundary.Height + levelBoundary.Y));
                    break;

                case 1:         //side 2

                    // This spawns above the boundary, 65 to 256 pixels past its top edge, anywhere
                    // across its width.
                    Position = new Vector2(random.Next(levelBoundary.X, levelBoundary.X + levelBoundary.Width),
                    random.Next(levelBoundary.Y - 256, levelBoundary.Y - 64));
                    break;

                case 2:         //side 3

                    // This spawns to the right, 64 to 255 pixels past the right edge.
                    Position = new Vector2(random.Next((levelBoundary.X) + levelBoundary.Width + 64, ((levelBoundary.X )+
                        levelBoundary.Width) + 256),
                    random.Next(levelBoundary.Y, levelBoundary.Height + levelBoundary.Y));
                    break;

                case 3:         // side 4

                    // This spawns below, 64 to 255 pixels past the bottom edge.
                    Position = new Vector2(random.Next(levelBoundary.X, levelBoundary.X + levelBoundary.Width),
                    random.Next(levelBoundary.Y + levelBoundary.Height + 64, (levelBoundary.Y + levelBoundary.Height) + 256));
                    break;
            }
            // The behavior receives the constructor's player argument, so it does not depend on
            // the field assigned on the next line.
            CurrentBehavior = new ChaseBehavior(this, player);
            this.player = player;
            anim = Animation;

        }

        //update based on movement
        public override void Update(GameTime gameTime)
        {
            // The behavior runs before the move, so any orientation or speed change it makes
            // applies to this frame's step.
            if (CurrentBehavior != null)
            {
                CurrentBehavior.Update();
            }

            // Orientation is in radians, and cos and sin give a unit vector. For example, π/2
            // gives (0, 1), which moves the zombie down the screen by CurrentSpeed.
            Vector2 forward = new Vector2((float)Math.Cos(Orientation), (float)Math.Sin(Orientation));
            Position += forward * CurrentSpeed;

            anim.Position = Position;
            anim.Rotation = Orientation;
            anim.Update(gameTime);
        }
    }
}
