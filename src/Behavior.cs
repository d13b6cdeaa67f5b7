using System;
using Microsoft.Xna.Framework;

namespace LivingDead
{
    /// <summary>
    /// Drives an Entity each frame; subclasses set Orientation and CurrentSpeed, and the entity
    /// does the moving.
    /// </summary>
    public abstract class Behavior
    {
        private Entity entity;

        public abstract void Update();

        public Entity Entity
        {
            get { return entity; }
            set { entity = value; }
        }

        protected Behavior(Entity entity)
        {
            this.entity = entity;
        }

        /// <summary>
        /// Rotates the entity a certain number of radians toward a certain position (facePosition).
        /// </summary>
        /// <param name="facePosition">The position where the object should face towards.</param>
        /// <param name="turnSpeed">The rate (in radians) at which the object will turn.</param>
        public void TurnToFace(Vector2 facePosition, float turnSpeed)
        {
            // The difference is wrapped before clamping so the turn takes the shorter way: a
            // target angle of 3 against an orientation of -3 differs by 6, wrapped to about -0.28.
            // Each call turns at most turnSpeed; at 0.2, a gap of 1 radian takes 5 calls.
            float xDifference = facePosition.X - Entity.Position.X;
            float yDifference = facePosition.Y - Entity.Position.Y;

            //Find out the angle of the target with trigonometry.
            float targetAngle = (float)Math.Atan2(yDifference, xDifference);

            //Find out the angle we need to turn by to face the target
            float turnAngle = WrapAngle(targetAngle - Entity.Orientation);

            //Clamp to max speed
            turnAngle = MathHelper.Clamp(turnAngle, -turnSpeed, turnSpeed);

            //Actually turn
            Entity.Orientation = WrapAngle(Entity.Orientation + turnAngle);
        }

        /// <summary>
        /// Turns input angle (in readians) into its equvlent value between
        /// -Pi and Pi. Useful when manipulating angles.
        /// </summary>
        /// <param name="radians">Intput angle to turn into value between -Pi and Pi</param>
        public static float WrapAngle(float radians)
        {
            // Loops rather than one step so any finite input lands in [-Pi, Pi]; 4 becomes about
            // -2.28.
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }
    }

    public class ChaseBehavior : Behavior
    {
        Entity chase;

        public ChaseBehavior(Entity entity, Entity _chase)
            : base(entity)
        {
            chase = _chase;
        }

        public override void Update()
        {
            // Speed is set to MaxSpeed every call, so a chaser never slows while turning.
            TurnToFace(chase.Position, Entity.TurnSpeed);
            Entity.CurrentSpeed = Entity.MaxSpeed;
        }
    }
}
