/*
 * Runs a menu-driven game as a set of screens, each built once in LoadContent and handed its own
 * handler. Update and Draw pass each frame only to currentScreen, so every other screen keeps its
 * state until it is shown again. A screen that raises its event leaves a choice or flag on itself;
 * its handler reads it, clears any one-shot flag so the next raise is not misread, and picks the
 * next screen. A finished game copies its numbers into storageSelectScreen, which saves them to
 * the device that highScoreScreen holds.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace LivingDead
{
    /// <summary>
    /// The host: builds every screen once and switches to the next one when a screen raises its
    /// event with itself as sender.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Created in the constructor, before the game runs, so the device it builds uses the
        /// preferred size set below.
        /// </summary>
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Each screen lives for the whole run, so returning to one finds it as it was left unless
        /// a handler below resets its flags or counters.
        /// </summary>
        internal ControllerDetectScreen controllerDetectScreen;
        internal TitleScreen titleScreen;
        internal SurvivalIntructionsScreen survivalIntructionsScreen;
        internal MainLevelScreen mainLevelScreen;
        internal CarnageIntructionsScreen carnageIntructionsScreen;
        internal CarnageModeScreen carnageModeScreen;
        internal HighScoreScreen highScoreScreen;
        internal StorageSelectScreen storageSelectScreen;
        internal CreditScreen creditScreen;

        internal Screen currentScreen;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            controllerDetectScreen = new ControllerDetectScreen(Content, new EventHandler(ControllerDetectScreenEvent));
            titleScreen = new TitleScreen(Content, new EventHandler(TitleScreenEvent));
            survivalIntructionsScreen = new SurvivalIntructionsScreen(Content, new EventHandler(SurvivalIntructionsScreenEvent));
            mainLevelScreen = new MainLevelScreen(Content, new EventHandler(MainLevelScreenEvent));
            carnageIntructionsScreen = new CarnageIntructionsScreen(Content, new EventHandler(CarnageIntructionsScreenEvent));
            carnageModeScreen = new CarnageModeScreen(Content, new EventHandler(CarnageModeScreenEvent));
            highScoreScreen = new HighScoreScreen(Content, new EventHandler(HighScoreScreenEvent));
            storageSelectScreen = new StorageSelectScreen(Content, new EventHandler(StorageSelectScreenEvent));
            creditScreen = new CreditScreen(Content, new EventHandler(CreditScreenEvent));

            // The first screen shown; its handler always moves on to the title.
            currentScreen = controllerDetectScreen;
        }

        protected override void Update(GameTime gameTime)
        {
            // Only the current screen updates, so a switch made inside this call takes over from
            // the next frame.
            currentScreen.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            currentScreen.Draw(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        public void ControllerDetectScreenEvent(object obj, EventArgs e)
        {
            currentScreen = titleScreen;
        }

        public void TitleScreenEvent(object obj, EventArgs e)
        {
            int choice = titleScreen.buttonPressed;
            // The trial image shows only the full menu's rows 1, 4 and 5.
            if (Guide.IsTrialMode && choice > 1)
                choice += 2;

            // In trial mode, row 2 arrives here as 4 (credits) and row 3 as 5 (exit); a value
            // outside 1 to 5 matches no case and leaves the title showing.
            switch (choice)
            {
                case 1:
                    currentScreen = survivalIntructionsScreen;
                    break;
                case 2:
                    currentScreen = carnageIntructionsScreen;
                    break;
                case 3:
                    currentScreen = highScoreScreen;
                    break;
                case 4:
                    currentScreen = creditScreen;
                    break;
                case 5:
                    Exit();
                    break;
            }
        }

        public void SurvivalIntructionsScreenEvent(object obj, EventArgs e)
        {
            // goBack is cleared before switching; left set, the next raise after a later visit
            // would send the player back to the title instead of into the level.
            if (survivalIntructionsScreen.goBack)
            {
                survivalIntructionsScreen.goBack = false;
                currentScreen = titleScreen;
            }
            else
                currentScreen = mainLevelScreen;
        }

        public void CarnageIntructionsScreenEvent(object obj, EventArgs e)
        {
            // Follows the same one-shot flag rule as the survival instructions, leading to carnage
            // mode instead.
            if (carnageIntructionsScreen.goBack)
            {
                carnageIntructionsScreen.goBack = false;
                currentScreen = titleScreen;
            }
            else
                currentScreen = carnageModeScreen;
        }

        // Leaving a game saves its numbers on the chosen device, which keeps only the bests.
        public void MainLevelScreenEvent(object obj, EventArgs e)
        {
            // Nothing is saved until a device has been picked through the high-score screen;
            // without one, resetAll simply drops the numbers.
            if (highScoreScreen.device != null)
            {
                storageSelectScreen.realScore = mainLevelScreen.score;
                storageSelectScreen.realWave = mainLevelScreen.waveNum;
                storageSelectScreen.realKills = mainLevelScreen.kills;
                storageSelectScreen.DoSaveGame(highScoreScreen.device);
            }
            // resetAll runs only after the numbers are copied, since it clears the score, kills
            // and wave for the next game.
            mainLevelScreen.resetAll();
            currentScreen = titleScreen;
        }

        public void CarnageModeScreenEvent(object obj, EventArgs e)
        {
            if (highScoreScreen.device != null)
            {
                storageSelectScreen.realCkills = carnageModeScreen.kills;
                storageSelectScreen.realCscore = carnageModeScreen.score;
                // Stores time spent rather than time left: a round ended with 0.05 seconds left is
                // saved as 119.95.
                storageSelectScreen.realCtime = 120 - carnageModeScreen.timeLeft;
                storageSelectScreen.DoSaveGame(highScoreScreen.device);
            }
            carnageModeScreen.resetAll();
            currentScreen = titleScreen;
        }

        public void HighScoreScreenEvent(object obj, EventArgs e)
        {
            // gotoStorage is cleared here, so the next raise, with it unset, returns to the title.
            if (highScoreScreen.gotoStorage)
            {
                highScoreScreen.gotoStorage = false;
                currentScreen = storageSelectScreen;
            }
            else
                currentScreen = titleScreen;
        }

        public void StorageSelectScreenEvent(object obj, EventArgs e)
        {
            // A chosen device is handed to highScoreScreen, where the game handlers above look for
            // it, and the save on it is loaded at once.
            if (storageSelectScreen.saveDevice)
            {
                storageSelectScreen.saveDevice = false;
                highScoreScreen.device = storageSelectScreen.device;
                storageSelectScreen.DoLoadGame(storageSelectScreen.device);
            }
            else if (storageSelectScreen.goBack)
                storageSelectScreen.goBack = false;
            currentScreen = highScoreScreen;
        }

        public void CreditScreenEvent(object obj, EventArgs e)
        {
            // A raise without goBack leaves the credits showing.
            if (creditScreen.goBack)
            {
                creditScreen.goBack = false;
                currentScreen = titleScreen;
            }
        }
    }
}
