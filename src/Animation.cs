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
    /// Plays frames from one horizontal strip: frame n is taken at x = n * FrameWidth on row
    /// frameY. It is drawn centred on Position, scaled and rotated.
    /// </summary>
    public class Animation
    {
        // The image representing the collection of images used for animation
        Texture2D spriteStrip;

        //placeholder for the animation on the map
        public Vector2 Position;

        // Scale of the sprite when drawn
        float scale;

        // Length of time before frame changes
        int elapsedTime;
        int frameTime;

        // Width and height of a single frame
        public int FrameWidth;
        public int FrameHeight;

        public int currentFrame;
        public int frameY;
        public int frameCount;

        // Rotation of the sprite, in radians
        public float Rotation;

        public Vector2 center;
        //things that tell whether animation is playing or is looping
        public bool Active;
        public bool Looping;

        // The area of the image strip to display
        private Rectangle sourceRect = new Rectangle();

        // The area where the frame is drawn
        private Rectangle destinationRect = new Rectangle();

        //sets up the animation
        public void Initialize(Texture2D texture, Vector2 position, int framey, int frameWidth, int frameHeight, int frameCount, int frametime, float scale, bool looping)
        {
            FrameWidth = frameWidth;
            FrameHeight = frameHeight;
            this.frameCount = frameCount;
            frameTime = frametime;
            this.scale = scale;
            // framey is a pixel offset, not a row index; pass row * frameHeight.
            frameY = framey;
            Looping = looping;
            Position = position;
            spriteStrip = texture;

            // Set the time to zero
            elapsedTime = 0;
            currentFrame = 0;

            // Set the Animation to active by default
            Active = true;
        }

        //code that handles updating/cycling through animated frames
        public void Update(GameTime gameTime)
        {
            // Do not update the animation if we are not active
            if (Active == false)
                return;
            // Update the elapsed time
            elapsedTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            // If the elapsed time is larger than the frame time
            // we need to switch frames
            if (elapsedTime > frameTime)
            {
                // Move to the next frame
                currentFrame++;
                // If the currentFrame is equal to frameCount reset currentFrame to zero
                if (currentFrame == frameCount)
                {
                    // A non-looping animation ends on frame 0, not its last frame, and draws that
                    // frame while inactive.
                    currentFrame = 0;
                    // If we are not looping deactivate the animation
                    if (Looping == false)
                    {
                        Active = false;
                    }
                }
                // Reset the elapsed time to zero
                elapsedTime = 0;
            }

            // Grab the correct frame in the image strip by multiplying the currentFrame index by the Frame width
            sourceRect = new Rectangle(currentFrame * FrameWidth, frameY, FrameWidth, FrameHeight);

            // Place the scaled frame centered on Position
            destinationRect = new Rectangle((int)Position.X - (int)(FrameWidth * scale) / 2,
            (int)Position.Y - (int)(FrameHeight * scale) / 2,
            (int)(FrameWidth * scale),
            (int)(FrameHeight * scale));
        }

        //code that makes the images appear animated
        public void Draw(SpriteBatch spriteBatch)
        {
            //rotate around the middle of the frame
            center = new Vector2(FrameWidth / 2, FrameHeight / 2);

            spriteBatch.Draw(spriteStrip, destinationRect, sourceRect, Color.White,
             Rotation, center, SpriteEffects.None, 0);

        }
    }
}
