/*
 * Runs the title menu. It loops the intro music and moves a 1-based menuSelection with the D-pad
 * or left stick. On an A press it raises screenEvent, with buttonPressed holding the chosen item.
 * Trial mode limits the menu to items 1 to 3 and the full game allows 1 to 5; the limits are
 * recomputed on every Update. Draw picks the matching background and places the selector for the
 * current item.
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
    internal class TitleScreen : Screen
    {
        public int menuSelection = 1;
        public int menuItems = 3;
        public int buttonPressed;

        private Texture2D titleBacTex;
        private Texture2D titleBacTexTrial;
        private Texture2D menuSelectorTex;
        private GamePadState currentPadState;
        private GamePadState oldPadState;

        private SpriteFont smallArial;

        private SoundEffect click;

        private SoundEffect introMusic;
        private SoundEffectInstance introMusicInstance;

        /// <summary>
        /// changeTime and DchangeTime are the minimum gaps between stick-driven steps up and down.
        /// prevChangeTime and DprevChangeTime record the last step in each direction.
        /// </summary>
        private TimeSpan changeTime;
        private TimeSpan prevChangeTime;

        private TimeSpan DchangeTime;
        private TimeSpan DprevChangeTime;

        private int min;
        private int max;

        public TitleScreen(ContentManager TscreenContent, EventHandler TScreenEvent)
            : base(TScreenEvent)
        {
            // A held stick steps at most once per 0.3 seconds, about three steps a second.
            changeTime = TimeSpan.FromSeconds(0.30f);
            DchangeTime = TimeSpan.FromSeconds(0.30f);

            titleBacTex = TscreenContent.Load<Texture2D>("titleBacTex");
            titleBacTexTrial = TscreenContent.Load<Texture2D>("titleBacTexTrial");
            menuSelectorTex = TscreenContent.Load<Texture2D>("menuSelector");
            smallArial = TscreenContent.Load<SpriteFont>("smallArial");

            click = TscreenContent.Load<SoundEffect>("sounds/click");

            introMusic = TscreenContent.Load<SoundEffect>("sounds/intro");
            introMusicInstance = introMusic.CreateInstance();
            introMusicInstance.IsLooped = true;
            introMusicInstance.Volume = 0.6f;
        }

        public override void Update(GameTime gameTime)
        {
            // Restarts the music whenever it is not playing, for example after an A press stopped
            // it and this screen updates again.
            if (introMusicInstance.State == SoundState.Paused || introMusicInstance.State == SoundState.Stopped)
            {
                introMusicInstance.Play();
            }

            oldPadState = currentPadState;
            currentPadState = GamePad.GetState(playerOne);

            // Bounds are re-read each frame, so leaving trial mode widens the menu to 5 items at
            // once.
            if (Guide.IsTrialMode)
            {
                min = 1;
                max = 3;
            }
            else
            {
                min = 1;
                max = 5;
            }

            // The music is stopped before the event is raised. At that moment buttonPressed holds
            // the value set by the previous Update, because it is refreshed at the end of this
            // method.
            if (currentPadState.Buttons.A == ButtonState.Pressed && oldPadState.Buttons.A == ButtonState.Released)
            {
                introMusicInstance.Stop();
                screenEvent.Invoke(this, new EventArgs());
            }

            if (currentPadState.DPad.Up == ButtonState.Pressed && oldPadState.DPad.Up == ButtonState.Released)
            {
                // Up wraps from the first item to the last: at 1 it goes to max, which is 5 in the
                // full game or 3 in trial mode.
                if (menuSelection > min)
                    menuSelection -= 1;
                else
                    menuSelection = max;
                click.Play();
            }

            else if (currentPadState.ThumbSticks.Left.Y > .25)
            {
                // The stick is read only when the D-pad Up edge did not fire this frame, so one
                // frame never moves up twice. Past a 0.25 tilt, it steps once the time since the
                // last upward stick step exceeds changeTime.
                if (gameTime.TotalGameTime - prevChangeTime > changeTime)
                {
                    prevChangeTime = gameTime.TotalGameTime;

                    if (menuSelection > min)
                        menuSelection -= 1;
                    else
                        menuSelection = max;
                    click.Play();
                }
            }

            if (currentPadState.DPad.Down == ButtonState.Pressed && oldPadState.DPad.Down == ButtonState.Released)
            {
                // Down wraps from max back to min, so 5 goes to 1 in the full game.
                if (menuSelection < max)
                    menuSelection += 1;
                else
                    menuSelection = min;
                click.Play();
            }

            else if (currentPadState.ThumbSticks.Left.Y < -.25)
            {
                // Downward stick steps use their own timer, so a quick flick up and then down is
                // not held back by the upward delay.
                if (gameTime.TotalGameTime - DprevChangeTime > DchangeTime)
                {
                    DprevChangeTime = gameTime.TotalGameTime;

                    if (menuSelection < max)
                        menuSelection += 1;
                    else
                        menuSelection = min;
                    click.Play();
                }
            }

            // Copies menuSelection into buttonPressed for values 1 to 5. Any other value leaves
            // buttonPressed unchanged.
            switch (menuSelection)
            {
                case 1:
                    buttonPressed = 1;
                    break;
                case 2:
                    buttonPressed = 2;
                    break;
                case 3:
                    buttonPressed = 3;
                    break;
                case 4:
                    buttonPressed = 4;
                    break;
                case 5:
                    buttonPressed = 5;
                    break;
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (Guide.IsTrialMode == false)
            {
                spriteBatch.Draw(titleBacTex, Vector2.Zero, Color.White);
                switch (menuSelection)
                {
                    case 1:
                        spriteBatch.Draw(menuSelectorTex, new Vector2(362, 344), Color.White);
                        break;
                    case 2:
                        spriteBatch.Draw(menuSelectorTex, new Vector2(362, 402), Color.White);
                        break;
                    case 3:
                        spriteBatch.Draw(menuSelectorTex, new Vector2(362, 460), Color.White);
                        break;
                    case 4:
                        spriteBatch.Draw(menuSelectorTex, new Vector2(362, 518), Color.White);
                        break;
                    case 5:
                        spriteBatch.Draw(menuSelectorTex, new Vector2(362, 570), Color.White);
                        break;
                }
            }
            else
            {
                spriteBatch.Draw(titleBacTexTrial, Vector2.Zero, Color.White);
                // In trial mode, items 2 and 3 use the heights of full-menu items 4 and 5. A
                // menuSelection of 4 or 5 draws no selector.
                switch (menuSelection)
                {
                    case 1:
                        spriteBatch.Draw(menuSelectorTex, new Vector2(362, 344), Color.White);
                        break;
                    case 2:
                        spriteBatch.Draw(menuSelectorTex, new Vector2(362, 518), Color.White);
                        break;
                    case 3:
                        spriteBatch.Draw(menuSelectorTex, new Vector2(362, 570), Color.White);
                        break;
                }
            }
            base.Draw(spriteBatch);
        }
    }
}
