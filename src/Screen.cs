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
    public class Screen
    {
        /// <summary>
        /// Shared by every screen; ControllerDetectScreen sets it and HighScoreScreen reads that
        /// pad.
        /// </summary>
        public static PlayerIndex playerOne;

        /// <summary>
        /// Screens invoke this with themselves as sender to tell the owner to switch.
        /// </summary>
        protected EventHandler screenEvent;

        //For making the screens be defined by the Game1.cs class
        public Screen(EventHandler theScreenEvent)
        {
            screenEvent = theScreenEvent;
        }

        //For the interation of the individual screens
        public virtual void Update(GameTime theTime)
        {
        }

        public virtual void Draw(SpriteBatch theBatch)
        {
        }

    }
}
