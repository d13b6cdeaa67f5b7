/*
 * Waits for any of the four gamepads to press Start, records that pad in the shared static
 * playerOne that later screens read their input from, and raises the screen event to move on.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LivingDead
{
    class ControllerDetectScreen : Screen
    {
        Texture2D controllerDetectBacTex;

        public ControllerDetectScreen(ContentManager CDscreenContent, EventHandler CDscreenEvent)
            : base(CDscreenEvent)
        {
            controllerDetectBacTex = CDscreenContent.Load<Texture2D>("controllerDetectBacTex");
        }

        public override void Update(GameTime gameTime)
        {
            // Pads are checked in order 0 to 3, so if several press Start in the same frame the
            // lowest index wins; returning skips base.Update.
            for (int i = 0; i < 4; i++)
            {
                GamePadState currentState = GamePad.GetState((PlayerIndex)i);
                GamePadButtons buttons = currentState.Buttons;
                if (buttons.Start == ButtonState.Pressed)
                {
                    playerOne = (PlayerIndex)i;
                    screenEvent.Invoke(this, new EventArgs());
                    return;
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(controllerDetectBacTex, Vector2.Zero, Color.White);
            base.Draw(spriteBatch);
        }
    }
}
