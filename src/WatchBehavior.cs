using Microsoft.Xna.Framework;
namespace LivingDead
{
    #region what dis file do?
    /*
     * ai that makes turrets look at zombies in the game
     */
    #endregion
    public class WatchBehavior : Behavior
    {
        /// <summary>
        /// The entity to face; Update reads its Position, so it must not be null.
        /// </summary>
        private Entity watch;
        public WatchBehavior(Entity entity, Entity _watch)
            : base(entity)
        {
            watch = _watch;
        }


        public override void Update()
        {
            // Turns by at most the entity's TurnSpeed each call, so facing the target takes
            // several frames.
            TurnToFace(watch.Position, this.Entity.TurnSpeed);
        }
    }
}
