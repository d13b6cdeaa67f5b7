/*
 * Shows the survival-mode instructions and waits for a fresh A or B press. Both presses raise
 * screenEvent, and B also sets goBack so a handler can tell which button was pressed.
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
    internal class SurvivalIntructionsScreen : Screen
    {
        private GamePadState currentPadState;
        private GamePadState oldPadState;

        private Texture2D bac;

        public bool goBack = false;
        public bool aUsed = false;

        public SurvivalIntructionsScreen(ContentManager SIscreenContent, EventHandler SIscreenEvent)
            : base(SIscreenEvent)
        {
            bac = SIscreenContent.Load<Texture2D>("survivalModeInstructions");
        }

        public override void Update(GameTime gameTime)
        {
            currentPadState = GamePad.GetState(playerOne);

            // On the first Update, and again after B, the previous state is copied from the
            // current one. A button already held when the screen appears is then not taken as a
            // new press. For example, A held from the menu gives both old and new states as
            // pressed, and nothing fires.
            if (aUsed == false)
            {
                oldPadState = currentPadState;
                aUsed = true;
            }

            if (currentPadState.Buttons.A == ButtonState.Pressed && oldPadState.Buttons.A == ButtonState.Released)
            {
                screenEvent.Invoke(this, new EventArgs());
            }

            if (currentPadState.Buttons.B == ButtonState.Pressed && oldPadState.Buttons.B == ButtonState.Released)
            {
                goBack = true;
                // Resetting aUsed makes the next showing of this screen re-prime the previous
                // state.
                aUsed = false;
                screenEvent.Invoke(this, new EventArgs());
            }

            oldPadState = currentPadState;
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(bac, Vector2.Zero, Color.White);
            base.Draw(spriteBatch);
        }
    }
}
