/*
 * A stationary turret that keeps turning toward the nearest zombie. Each Update runs the current
 * WatchBehavior, picks the nearest zombie again from the shared list and builds a fresh
 * WatchBehavior for it. It then copies position and orientation into its animation.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LivingDead
{
    internal class LaserAITurret : Entity
    {
        public int range = 1000;
        public int ammo = 1000;
        public bool active = true;

        private Zombie closestZombie;
        private List<Zombie> zombieList;

        public LaserAITurret(Rectangle levelBoundary, List<Zombie> zombies, Animation Animation)
            : base(levelBoundary)
        {
            // Keeps the caller's list reference, so zombies added or removed elsewhere are seen on
            // the next Update.
            zombieList = zombies;

            Position = new Vector2(400, 400);

            // Position is set first because checkClose measures distances from it.
            checkClose(zombies);
            this.anim = Animation;
        }

        public override float MaxSpeed
        {
            get { return 0f; }
        }

        public override float TurnSpeed
        {
            get { return 0.2f; }
        }

        public void checkClose(List<Zombie> zombies)
        {
            // Picks the nearest zombie in the list. On an empty list the previous target stays,
            // or null on the first call.
            for (int i = 0; i < zombies.Count; i++)
            {
                if (i == 0 || Vector2.Distance(Position, zombies[i].Position) < Vector2.Distance(Position, closestZombie.Position))
                    closestZombie = zombies[i];
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (CurrentBehavior != null)
            {
                CurrentBehavior.Update();
            }

            checkClose(zombieList);
            // The new behavior runs at the start of the next Update, so turning follows the target
            // chosen one frame earlier, using TurnSpeed.
            CurrentBehavior = new WatchBehavior(this, closestZombie);

            // Position and Rotation are copied before anim.Update, which builds the draw rectangle
            // from Position.
            anim.Position = Position;
            anim.Rotation = Orientation;
            anim.Update(gameTime);
        }
    }
}
