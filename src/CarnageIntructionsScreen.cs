/*
 * Shows the carnage-mode instructions image and raises the screen event on a fresh press of A or
 * B. A press of B also sets goBack, so a listener can tell backing out from moving on.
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
    /// <summary>
    /// creates the carnage mode Intructions screen
    /// </summary>

    class CarnageIntructionsScreen : Screen
    {
        GamePadState currentPadState, oldPadState;
        Texture2D bac; //background image
        /// <summary>
        /// aUsed false means the previous pad state has not been seeded yet.
        /// </summary>
        public bool goBack = false, aUsed = false;

        public CarnageIntructionsScreen(ContentManager CIscreenContent, EventHandler CIscreenEvent) : base(CIscreenEvent)
        {
            bac = CIscreenContent.Load<Texture2D>("carnageModeInstructions");
        }

        public override void Update(GameTime gameTime)
        {
            currentPadState = GamePad.GetState(playerOne);
            // On the first update, and again after backing out, the old state is copied from the
            // current one. A button still held from the previous screen therefore does not count
            // as a new press.
            if (aUsed == false)
            {
                oldPadState = currentPadState;
                aUsed = true;
            }

            // The event fires only on the update where A changes from released to pressed. goBack
            // stays false on this path.
            if (currentPadState.Buttons.A == ButtonState.Pressed && oldPadState.Buttons.A == ButtonState.Released)
                screenEvent(this, new EventArgs());

            if (currentPadState.Buttons.B == ButtonState.Pressed && oldPadState.Buttons.B == ButtonState.Released)
            {
                goBack = true;
                aUsed = false;
                screenEvent(this, new EventArgs());
            }
            // Saving the state here is what makes both button checks trigger on the edge of a
            // press rather than on every frame it is held.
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
