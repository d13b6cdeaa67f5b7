/*
 * Shows the credits image and leaves it on screen until B is newly pressed. At that point it sets
 * goBack and raises the screen event.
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
    /// Creates the Credits screen
    /// </summary>
    class CreditScreen : Screen
    {
        GamePadState currentPadState, oldPadState;
        Texture2D bac;
        public bool goBack = false, aUsed = false;

        public CreditScreen(ContentManager CscreenContent, EventHandler CscreenEvent)
            : base(CscreenEvent)
        {
            bac = CscreenContent.Load<Texture2D>("credits");
        }

        public override void Update(GameTime gameTime)
        {
            currentPadState = GamePad.GetState(playerOne);
            // Seeding the old state on entry stops a B press that is still held from the screen
            // before from closing the credits immediately.
            if (aUsed == false)
            {
                oldPadState = currentPadState;
                aUsed = true;
            }

            // The test only passes on the update where B goes from released to pressed.
            if (currentPadState.Buttons.B == ButtonState.Pressed && oldPadState.Buttons.B == ButtonState.Released)
            {
                goBack = true;
                // Resetting aUsed means that if this screen is shown again, the old pad state is
                // re-seeded before any press is judged.
                aUsed = false;
                screenEvent(this, new EventArgs());
            }
            // Without this line, B would be seen as newly pressed on every frame it is held.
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
