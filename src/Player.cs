using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LivingDead
{
    class Player : Entity
    {
        //private vectors allowing controlled movements
        private Vector2 playerVelocity;
        private Vector2 playerForward;

        //getters and setters
        public override float MaxSpeed { get { return 2.4f; } }
        public override float TurnSpeed { get { return 0.3f; } }
        private float playerFriction = 0.5f;

        public float health = 100;          //starting player health

        //states
        public enum playerActionState { stopped, moving, holdingpistol }
        public playerActionState playerState = playerActionState.stopped;

        public enum playerFireTime { regGunFire, shotGunFire, laserGunFire, laserShotFire }
        public playerFireTime playerFire = playerFireTime.shotGunFire;

        public bool active = true;

        //Constructer builds the player with specified boundaries, the same way as an entity
        public Player(Rectangle levelBoundary,Animation Animation) : base(levelBoundary)
        {
            Position = new Vector2(400, 360);
            anim = Animation;
        }

        //Updates players position and stats
        public override void Update(GameTime gameTime)
        {
            // Clamping happens before this frame's move is added, so after Update the player can
            // sit one step past the 100–1260 by 50–700 limits until the next call.
            GamePadState padState = GamePad.GetState(Screen.playerOne);

            //controlls the player position and stats
            if (Position.X >= 1260) { Position = new Vector2(1260, Position.Y); }
            if (Position.X <= 100) { Position = new Vector2(100, Position.Y); }
            if (Position.Y >= 700) { Position = new Vector2(Position.X, 700); }
            if (Position.Y <= 50) { Position = new Vector2(Position.X, 50); }

            //changes states on player based on movement
            if (padState.ThumbSticks.Left.Length() > 0) { playerState = playerActionState.moving; }
            else if (padState.ThumbSticks.Left.Length() <= 0) { playerState = playerActionState.stopped; }

            //alows turning by using the user defined sticks
            if (padState.ThumbSticks.Right.Length() > 0)
                Orientation = TurnToFace(Orientation, padState.ThumbSticks.Right, TurnSpeed);
            else
                Orientation = TurnToFace(Orientation, padState.ThumbSticks.Left, TurnSpeed);

            //allows moving forwarad and back, with controlled friction
            playerForward = new Vector2(padState.ThumbSticks.Left.X, -padState.ThumbSticks.Left.Y);
            // Velocity is accumulated and then halved. At full stick it goes 1.2, 1.8, 2.1 and so
            // on toward 2.4 pixels per frame. After release it halves every frame.
            playerVelocity += (playerForward * MaxSpeed);
            playerVelocity = playerVelocity * playerFriction;

            //Final position of the player
            Position += playerVelocity;

            anim.Position = Position;
            anim.Rotation = Orientation;
            anim.Update(gameTime);
        }

        //function that allows for turning
        private float TurnToFace(float rotation, Vector2 target, float turnRate)
        {
            // With both sticks at rest the heading is held. Without this check, Atan2 of a zero
            // vector would swing the player to angle zero.
            if (target == Vector2.Zero) { return rotation; }
            else
            {
                // calculate a vector that points at the target
                float targetAngle = (float)Math.Atan2(-target.Y, target.X);

                // calculate difference between current angle and targetAngle
                float difference = rotation - targetAngle;

                // make sure that difference lies between pi and -pi
                while (difference > MathHelper.Pi)
                    difference -= MathHelper.TwoPi;
                // The wrap keeps the turn on the short way round. For example, 3.5 becomes about
                // -2.78.
                while (difference < -MathHelper.Pi)
                    difference += MathHelper.TwoPi;

                // turn towards the target by turnRate, without overshooting
                turnRate *= Math.Abs(difference);
                // The step is 0.3 of the remaining angle, so a difference of 1 radian turns 0.3
                // this frame. The Min stops it from overshooting.
                if (difference < 0)
                    return rotation + Math.Min(turnRate, -difference);
                else
                    return rotation - Math.Min(turnRate, difference);
            }
        }
    }
}
