/*
 * Shows saved best results and sends the player toward storage selection. Update reads the
 * playerOne pad with edge detection: B raises the screen event to leave, while X, or Y when no
 * device is set, raises it with gotoStorage set. Whenever a connected StorageDevice is present,
 * DoLoadGame opens the save container and reads an XML SaveGameData or falls back to zeros, and
 * Draw then prints the two rows of values. Without a device, Draw prompts for one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Xna.Framework.Storage;

namespace LivingDead
{
    public class HighScoreScreen : Screen
    {
        /// <summary>
        /// Within this class it is only ever set to null, by a failed load, which returns the
        /// screen to the no-device prompt.
        /// </summary>
        public StorageDevice device = null;
        public StorageContainer container = null;
        public IAsyncResult result = null;
        public object stateobj = null;

        /// <summary>
        /// The previous state is kept so that a button acts only on the frame it changes from
        /// released to pressed, not on every frame it is held.
        /// </summary>
        public GamePadState currentState;
        public GamePadState previousState;

        public bool deviceSelected = false;

        private SpriteFont regArial;

        private Texture2D bac;

        /// <summary>
        /// Set before the event fires on X or Y, so the event's handler can tell a storage request
        /// from a B exit.
        /// </summary>
        public bool gotoStorage = false;
        bool scoresLoaded = false;

        SaveGameData data;

        public HighScoreScreen(ContentManager HSscreenContent, EventHandler HSscreenEvent)
            : base(HSscreenEvent)
        {
            bac = HSscreenContent.Load<Texture2D>("highScores");
            regArial = HSscreenContent.Load<SpriteFont>("regArial");
        }

        public override void Update(GameTime gameTime)
        {
            currentState = GamePad.GetState(playerOne);

            if (currentState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B == ButtonState.Released)
                screenEvent.Invoke(this, new EventArgs());

            if (currentState.Buttons.X == ButtonState.Pressed && previousState.Buttons.X == ButtonState.Released)
            {
                gotoStorage = true;
                screenEvent.Invoke(this, new EventArgs());
            }

            if (device == null)
            {
                if (currentState.Buttons.Y == ButtonState.Pressed && previousState.Buttons.Y == ButtonState.Released)
                {
                    gotoStorage = true;
                    screenEvent.Invoke(this, new EventArgs());
                }
            }

            // While a device is connected the save is loaded on every Update, and scoresLoaded
            // switches Draw from the loading text to the values.
            if (device != null && device.IsConnected)
            {
                if (device.IsConnected == false)
                {
                    gotoStorage = true;
                    screenEvent.Invoke(this, new EventArgs());
                }

                // DoLoadGame blocks until the container opens; scoresLoaded becomes true even when
                // loading failed, which Draw tolerates because a failure also nulls device.
                DoLoadGame(device);
                scoresLoaded = true;
            }

            previousState = currentState;

            base.Update(gameTime);
        }

        public void DoLoadGame(StorageDevice device)
        {
            try
            {
                result = device.BeginOpenContainer("EpicZombieGameSave", null, null);

                // Blocks the calling update until the container is open, so the asynchronous open
                // behaves synchronously.
                result.AsyncWaitHandle.WaitOne();

                container = device.EndOpenContainer(result);

                result.AsyncWaitHandle.Close();

                string filename = "EpicZombieGameSave.sav";

                // With no save file, data gets zeroed values, so Draw shows 0 in every column.
                if (!container.FileExists(filename))
                {
                    data = new SaveGameData();

                    // Set default values
                    data.kills = 0;
                    data.wave = 0;
                    data.score = 0;

                    data.Ckills = 0;
                    data.Ctime = 0;
                    data.Cscore = 0;

                    System.Diagnostics.Debug.WriteLine("Created a new file, because another did not exist.");
                    container.Dispose();

                    return;
                }

                using Stream stream = container.OpenFile(filename, FileMode.Open);

                // XmlSerializer maps the struct's public fields by name, so renaming a field stops
                // older saves from filling it.
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                data = (SaveGameData)serializer.Deserialize(stream);

                stream.Close();
                container.Dispose();
            }
            catch (Exception exception)
            {
                // Any failure in opening, reading or deserializing lands here; clearing device
                // makes the next Update skip loading and makes Draw show the prompt to press Y.
                if (container != null)
                    container.Dispose();
                this.device = null;

                System.Diagnostics.Debug.WriteLine("An error occured while loading: " + exception);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(bac, Vector2.Zero, Color.White);

            spriteBatch.DrawString(regArial, "Wave", new Vector2(300, 220), Color.White);
            spriteBatch.DrawString(regArial, "Kills", new Vector2(500, 220), Color.White);
            spriteBatch.DrawString(regArial, "Score", new Vector2(700, 220), Color.White);

            spriteBatch.DrawString(regArial, "Kills", new Vector2(300, 460), Color.White);
            spriteBatch.DrawString(regArial, "Time Lasted", new Vector2(500, 460), Color.White);
            spriteBatch.DrawString(regArial, "Score", new Vector2(800, 460), Color.White);
            // device is tested before scoresLoaded, so after a failed load the no-device prompt
            // appears even though scoresLoaded is true.
            if (device != null)
            {
                if (scoresLoaded == true)
                {
                    spriteBatch.DrawString(regArial, data.wave.ToString(), new Vector2(300, 260), Color.White);
                    spriteBatch.DrawString(regArial, data.kills.ToString(), new Vector2(500, 260), Color.White);
                    spriteBatch.DrawString(regArial, data.score.ToString(), new Vector2(700, 260), Color.White);

                    spriteBatch.DrawString(regArial, data.Ckills.ToString(), new Vector2(300, 500), Color.White);
                    // Ctime is shown with at least two integer digits and one decimal; e.g. 5
                    // prints as 05.0.
                    spriteBatch.DrawString(regArial, string.Format("{0:00.0}", data.Ctime), new Vector2(500, 500), Color.White);
                    spriteBatch.DrawString(regArial, data.Cscore.ToString(), new Vector2(800, 500), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(regArial, "Loading...", new Vector2(300, 260), Color.White);
                    spriteBatch.DrawString(regArial, "DO NOT REMOVE STORAGE DEVICE!", new Vector2(300, 300), Color.White);
                }
            }
            else
            {
                spriteBatch.DrawString(regArial, "No storage device.", new Vector2(300, 260), Color.White);
                spriteBatch.DrawString(regArial, "Press Y to select one.", new Vector2(300, 300), Color.White);
            }
        }

        /// <summary>
        /// Stored as XML in the save file; score, wave and kills fill the upper row under Wave,
        /// Kills and Score, while Ckills, Ctime and Cscore fill the lower row under Kills, Time
        /// Lasted and Score.
        /// </summary>
        public struct SaveGameData
        {
            public int score;
            public int wave;
            public int kills;

            public int Ckills;
            public float Ctime;
            public int Cscore;
        }
    }
}
