/*
 * Keeps a turret in place and, every update, points it at the zombie nearest to it. Update first
 * runs the behavior chosen on the previous frame. It then measures every zombie in the shared list
 * and replaces that behavior with a new WatchBehavior aimed at the winner. As a result, a target
 * picked on one frame is only acted on during the next.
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
    class AITurret : Entity
    {
        Zombie closestZombie;
        List<Zombie> zombieList;
        public int range = 1000;
        public int ammo = 1000;
        public bool active = true;

        public override float MaxSpeed { get { return 0f; } }
        /// <summary>
        /// MaxSpeed is zero, so the turret only turns and never gets a forward speed above it.
        /// </summary>
        public override float TurnSpeed { get { return 0.2f; } }

        // defining AI turret
        public AITurret(Rectangle levelBoundary, List<Zombie> zombies,Animation Animation) : base(levelBoundary)
        {
            // This keeps a reference to the caller's list rather than a copy, so zombies added to
            // or removed from it later are seen by each Update.
            zombieList = zombies;
            Position = new Vector2(400, 400);
            // Position is set on the line above first, so the first pick is measured from (400,
            // 400).
            checkClose(zombies);
            anim = Animation;
        }

        //picks the zombie the turret watches
        public void checkClose(List<Zombie> zombies)
        {
            // Ends holding the nearest zombie in the list; an empty list keeps the previous pick,
            // which starts as null.
            for (int i = 0; i < zombies.Count; i++)
            {
                // The i == 0 test makes the first entry replace any earlier pick before the
                // distance comparison reads closestZombie. For example, distances of 300, 120 and
                // 200 leave the second zombie chosen.
                if (i == 0 || Vector2.Distance(Position, zombies[i].Position) < Vector2.Distance(Position, closestZombie.Position))
                    closestZombie = zombies[i];
            }
        }

        //updates the ai turret
        public override void Update(GameTime gameTime)
        {
            if (CurrentBehavior != null)
            {
                CurrentBehavior.Update();
            }

            checkClose(zombieList);

            CurrentBehavior = new WatchBehavior(this, closestZombie);


            anim.Position = Position;
            anim.Rotation = Orientation;
            anim.Update(gameTime);
        }
    }
}
