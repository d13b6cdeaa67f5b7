/*
 * Checks, without a running game, the angle wrapping and turning, animation frame stepping and
 * circle collision that gameplay relies on. Each test builds its own objects, so no state carries
 * from one test to another.
 */
using System;
using LivingDead;
using Microsoft.Xna.Framework;
using Xunit;

namespace LivingDead.Tests
{
    /// <summary>
    /// Rules the jobs rest on that need no running game.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a player that only has a position, so that angle and turning tests need no
        /// texture or bounds.
        /// </summary>
        private static Player At(float x, float y)
        {
            Player entity = new Player(Rectangle.Empty, new Animation());
            entity.Position = new Vector2(x, y);
            return entity;
        }

        [Fact]
        public void WrapAngleBringsAnyAngleIntoPlusMinusPi()
        {
            // 4 radians is past Pi, so it comes back as 4 - 2Pi, about -2.28.
            Assert.Equal(4 - MathHelper.TwoPi, Behavior.WrapAngle(4), 4);
            Assert.Equal(MathHelper.TwoPi - 4, Behavior.WrapAngle(-4), 4);
            Assert.Equal(1f, Behavior.WrapAngle(1 + 3 * MathHelper.TwoPi), 3);
        }

        [Fact]
        public void TurnToFaceTurnsTheShortWayAndNoFasterThanTheTurnSpeed()
        {
            Player turret = At(0, 0);
            WatchBehavior watch = new WatchBehavior(turret, At(-100, -15));
            turret.Orientation = 3f;
            watch.Update();
            // The target lies just past Pi: across the seam, not back round through zero.
            Assert.Equal(Behavior.WrapAngle((float)Math.Atan2(-15, -100)), turret.Orientation, 4);

            // The target straight below is Pi/2 away. The test expects one update to turn only by
            // TurnSpeed, not all the way.
            watch = new WatchBehavior(turret, At(0, 100));
            turret.Orientation = 0f;
            watch.Update();
            Assert.Equal(turret.TurnSpeed, turret.Orientation, 4);
        }

        [Fact]
        public void AnimationStepsFramesAndAOneShotEndsOnFrameZero()
        {
            Animation animation = new Animation();
            animation.Initialize(null, Vector2.Zero, 0, 256, 128, 4, 20, 1f, false);
            // Each update advances 15 ms. The first update stays on frame 0 and the second moves
            // to frame 1.
            GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(15));
            animation.Update(frame);
            Assert.Equal(0, animation.currentFrame);
            animation.Update(frame);
            Assert.Equal(1, animation.currentFrame);
            // After eight updates in all, the one-shot animation has wrapped to frame 0 and
            // stopped.
            for (int i = 0; i < 6; i++)
                animation.Update(frame);
            Assert.Equal(0, animation.currentFrame);
            Assert.False(animation.Active);

            animation.Looping = true;
            animation.Active = true;
            for (int i = 0; i < 8; i++)
                animation.Update(frame);
            Assert.True(animation.Active);
        }

        [Fact]
        public void BoundingCirclesThatJustTouchCollide()
        {
            // The centres are 53 apart, which equals the radii 5 + 48, so circles that only touch
            // still count as colliding.
            Assert.True(MainLevelScreen.BoundingCircle(new Vector2(0, 0), 5, new Vector2(53, 0), 48));
            Assert.False(MainLevelScreen.BoundingCircle(new Vector2(0, 0), 5, new Vector2(53.01f, 0), 48));
        }
    }
}
