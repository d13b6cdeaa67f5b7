/*
 * Lets the player pick a storage device with the gamepad, and reads or writes one XML save that
 * holds best scores. Update treats A as a request to open the device selector asynchronously and
 * polls it each frame. When the selector finishes, Update sets saveDevice and raises screenEvent.
 * B clears device, sets goBack and raises screenEvent. DoLoadGame fills data from the file, and
 * DoSaveGame merges the real* fields into data before writing it, so loading first keeps earlier
 * records.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;


namespace LivingDead
{
    public class StorageSelectScreen : Screen
    {

        public StorageDevice device;
        public StorageContainer container;

        public IAsyncResult result;
        public object stateobj;

        public GamePadState currentState;

        /// <summary>
        /// True while a selector request is in flight. It blocks a second request and gates the
        /// completion check in Update.
        /// </summary>
        private bool GameSaveRequested = false;

        public bool firstPass = true;

        public bool goBack;

        private SpriteFont regArial;

        /// <summary>
        /// Read by DoSaveGame, which copies them into data only when they beat the stored scores.
        /// </summary>
        public int realScore = 0;
        public int realKills = 0;
        public int realWave = 0;

        public int realCkills = 0;
        public float realCtime = 0f;
        public int realCscore = 0;

        private Texture2D bac;

        public bool saveDevice;

        public struct SaveGameData
        {
            // Simply store all the data to be saved
            // in *this* class instead of each
            // individual component
            public int score;
            public int wave;
            public int kills;

            public int Ckills;
            public float Ctime;
            public int Cscore;
        }

        /// <summary>
        /// Starts with every field zero. DoLoadGame replaces it, and DoSaveGame both reads and
        /// updates it.
        /// </summary>
        SaveGameData data = new SaveGameData();

        public StorageSelectScreen(ContentManager SSscreenContent, EventHandler SSscreenEvent)
            : base(SSscreenEvent)
        {
            bac = SSscreenContent.Load<Texture2D>("storageScreen");
            regArial = SSscreenContent.Load<SpriteFont>("regArial");

        }

        public override void Update(GameTime gameTime)
        {

            // The previous frame's state is kept, so a press counts only on the frame when A or B
            // goes from released to pressed.
            GamePadState oldState = currentState;
            currentState = GamePad.GetState(playerOne);

            if (currentState.Buttons.A == ButtonState.Pressed && oldState.Buttons.A == ButtonState.Released)
            {
                // A new selector opens only when the system guide is hidden and no earlier request
                // is pending, so repeated presses while it is open do nothing.
                if (!Guide.IsVisible && !GameSaveRequested)
                {
                    GameSaveRequested = true;
                    try
                    {
                        // If this throws, the request is dropped so the completion check below
                        // never reads a result that was not made.
                        result = StorageDevice.BeginShowSelector(null, null);
                    }
                    catch (Exception e)
                    {
                        GameSaveRequested = false;
                        device = null;
                        Debug.WriteLine("An error occured while loading: " + e);
                    }
                    goBack = false;
                    Debug.WriteLine("User selected device");
                }
            }

            if (currentState.Buttons.B == ButtonState.Pressed && oldState.Buttons.B == ButtonState.Released)
            {
                if (!Guide.IsVisible)
                {
                    device = null;
                    goBack = true;
                    Debug.WriteLine("The User did not select a device. Make sure this is null: " + device);

                    // goBack is set before the event is raised, so a handler that reads it sees
                    // true.
                    screenEvent.Invoke(this, new EventArgs());
                }
            }

            // Checked every frame until the selector finishes, so Update never blocks while the
            // player chooses.
            if (GameSaveRequested && result.IsCompleted)
            {
                device = StorageDevice.EndShowSelector(result);

                // saveDevice is set and the event raised only while firstPass is true. Otherwise
                // the device is just stored.
                if (firstPass)
                {
                    Debug.WriteLine("First pass done. Make sure this device is not null: " + device);
                    saveDevice = true;

                    screenEvent.Invoke(this, new EventArgs());
                }

                // Cleared after the result is consumed, so A can start a new request.
                GameSaveRequested = false;
            }

            base.Update(gameTime);
        }

        public void DoSaveGame(StorageDevice device)
        {

            try
            {
                Debug.WriteLine("About to save game");

                #region Save Data into variable

                // Survival records are kept as a set. With a stored score of 500, a realScore of
                // 300 leaves all three fields unchanged, while 800 replaces score, wave and kills
                // together. If DoLoadGame has not run first, data is zero, so any positive score
                // wins.
                if (realScore > data.score)
                {
                    data.score = realScore;
                    data.wave = realWave;
                    data.kills = realKills;

                    Debug.WriteLine("Updated Surival scores.");
                }

                // Carnage records follow the same rule, keyed on Cscore alone. Ckills and Ctime
                // are replaced only along with it.
                if (realCscore > data.Cscore)
                {
                    data.Ckills = realCkills;
                    data.Ctime = realCtime;
                    data.Cscore = realCscore;
                    Debug.WriteLine("Updated Carnage scores.");
                }

                #endregion

                // Open a storage container
                result = device.BeginOpenContainer("EpicZombieGameSave", null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                // WaitOne above blocks the calling thread, so this line is reached only after the
                // container open has finished.
                container = device.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                // Must match the file name used in DoLoadGame, or loads will not find the save.
                string filename = "EpicZombieGameSave.sav";

                // Check to see whether the save exists.
                if (container.FileExists(filename))
                {
                    // The old file is removed so the new one is written from scratch.
                    container.DeleteFile(filename);

                    Debug.WriteLine("Save file deleted.");
                }

                else
                {
                    Debug.WriteLine("Created a new file, because another did not exist.");
                }

                // Create the file.
                Stream stream = container.CreateFile(filename);

                // Convert the object to XML data and put it in the stream.
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

                // Writes the public fields of SaveGameData as XML. Adding a field changes the
                // saved format, and older files without that field load with it left at its
                // default.
                serializer.Serialize(stream, data);

                // The stream is closed before the container is disposed, so the written data is in
                // the file when the changes are committed.
                stream.Close();

                // Dispose the container, to commit changes.
                container.Dispose();

                Debug.WriteLine("kills: " + data.kills);
                Debug.WriteLine("wave: " + data.wave);
                Debug.WriteLine("score: " + data.score);

                Debug.WriteLine("Ckills: " + data.Ckills);
                Debug.WriteLine("Ctime: " + data.Ctime);
                Debug.WriteLine("Cscore: " + data.Cscore);

                Debug.WriteLine("Save file updated.");

                Debug.WriteLine("Saving complete, but screen not finished. Make sure this is not null: " + device);
            }
            catch (Exception e)
            {
                device = null;
                Debug.WriteLine("An error occured while loading: " + e);
            }
        }

        public void DoLoadGame(StorageDevice device)
        {
            try
            {
                result = device.BeginOpenContainer("EpicZombieGameSave", null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                container = device.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                string filename = "EpicZombieGameSave.sav";

                // Check to see whether the save exists.
                if (!container.FileExists(filename))
                {
                    // If not, start fresh
                    data = new SaveGameData();
                    // A missing file gives all-zero records, so the next DoSaveGame treats any
                    // positive score as a new best.
                    data.kills = 0;
                    data.wave = 0;
                    data.score = 0;

                    data.Ckills = 0;
                    data.Ctime = 0f;
                    data.Cscore = 0;

                    Debug.WriteLine("Created a new file, because another did not exist.");

                    // The container is released before the early return, since the later dispose
                    // is not reached.
                    container.Dispose();

                    return;
                }



                // Open the file.
                using Stream stream = container.OpenFile(filename, FileMode.Open);

                // Read the data from the file.
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                // Deserialize throws on damaged XML; the catch below then leaves data unchanged
                // and disposes the container.
                data = (SaveGameData)serializer.Deserialize(stream);

                stream.Close();

                // Dispose the container.
                container.Dispose();

                Debug.WriteLine("Finished loading");
            }
            catch (Exception e)
            {
                // Disposes whatever container the field holds, for example one opened before a
                // read or deserialize error.
                if (container != null)
                    container.Dispose();
                device = null;
                Debug.WriteLine("An error occured while loading: " + e);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {

            spriteBatch.Draw(bac, Vector2.Zero, Color.White);
        }
    }
}
