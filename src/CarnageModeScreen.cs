/*
 * Runs a timed survival round. The constructor loads every texture and sound and creates the
 * player. Each Update then reads the first gamepad, keeps the zombie horde and one boss topped up,
 * fires the player's current gun and any deployed turrets, resolves hits, and counts the clock
 * down from 120 seconds. Entities, bullets and blood live in per-kind lists that Update fills and
 * prunes and Draw renders back to front under the HUD. Pausing, a disconnected pad or the system
 * guide freezes play and shows a two-entry menu. die runs at the end of every Update, and once the
 * player is at 10 health or less or the clock has run out it fades to black and raises
 * screenEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace LivingDead
{
    /// <summary>
    /// Screen supplies screenEvent and the base Update and Draw. This class raises screenEvent in
    /// two cases: when the player picks the second pause-menu entry, and when the death fade
    /// completes.
    /// </summary>
    class CarnageModeScreen : Screen
    {
        #region variables

        //game pad state
        GamePadState currentPadState;
        /// <summary>
        /// Holds last frame's pad state. Update copies currentPadState into it as its very last
        /// step, so every "Pressed now and Released before" test fires once per press rather than
        /// on every held frame.
        /// </summary>
        GamePadState oldPadState;

        //regular font
        SpriteFont regArial;

        //textures
        Texture2D background;

        //Animations and textures
        Texture2D playerAniTexture;
        int playerAniWidth = 128;
        int playerAniHeight = 48;
        int playerFrames = 4;
        int playerFPS = 20;
        /// <summary>
        /// playerRadius serves both as the cheap distance pre-check in Update and as the player's
        /// circle in BoundingCircle. A contact therefore needs two passes: raw distance within 48,
        /// then offset circles within 48 plus the other radius.
        /// </summary>
        int playerRadius = 48;

        Texture2D zombieAniTexture;
        /// <summary>
        /// Every zombie type shares this 128 by 64 frame; spawnZombies picks a type by starting the
        /// animation at a row offset of type times this height.
        /// </summary>
        int zombieAniWidth = 128;
        int zombieAniHeight = 64;
        int zombieFrames = 4;
        int zombieFPS = 20;
        int zombieRadius = 48;

        Texture2D bossZombieAniTexture;
        int bossZombieAniWidth = 128;
        int bossZombieAniHeight = 64;
        /// <summary>
        /// The boss sheet has a single frame, so its animation shows one still image.
        /// </summary>
        int bossZombieFrames = 1;
        int bossZombieFPS = 20;
        int bossZombieRadius = 48;

        Texture2D aiTurretAniTexture;

        Texture2D laseraiTurretAniTexture;

        //Bullet textures
        Texture2D bulletTex, laserBulletTex;

        //Bullet sounds
        SoundEffect regBulletSound;
        SoundEffect shotGunSound;
        SoundEffect laserBulletSound;
        SoundEffect click;

        //dead sounds
        SoundEffect deadSound;
        SoundEffect wonSound;

        //music loop
        SoundEffect musicLoop;
        SoundEffectInstance musicLoopInstance;

        //blood textures
        Texture2D bloodTex;
        Texture2D hudTex;
        Texture2D bloodSplashTex;

        //health texture
        Texture2D healthTex;

        //dead Black texture
        Texture2D deadBlackTex;

        //Paused texture
        Texture2D pausedMenu;

        //menu selector
        Texture2D menuSelectorTex;

        //youdied/youwon screen textures
        Texture2D youDiedTex;
        Texture2D youWonTex;

        /// <summary>
        /// Short-lived blood animations. addBlood appends three per hit, and updateBlood drops each
        /// one once its non-looping animation is no longer Active.
        /// </summary>
        List<Animation> bloods;

        Player player;
        Animation playerAnimation;
        /// <summary>
        /// Start position passed to every Animation.Initialize in this class, including zombies and
        /// turrets; turrets get their real Position set right after construction.
        /// </summary>
        Vector2 playerPosition = new Vector2(100,100);

        /// <summary>
        /// zombieAnimation, aiTurretAnimation, laseraiTurretAnimation and bossZombieAnimation are
        /// each overwritten by the most recent spawn. The collision and firing code reads their
        /// FrameWidth and FrameHeight for the half-frame offsets.
        /// </summary>
        Animation zombieAnimation;
        /// <summary>
        /// turret and laserturret keep the last turret of each kind created; the turret update
        /// methods pass them as the Entity whose Orientation becomes a new bullet's rotation.
        /// </summary>
        AITurret turret;
        Animation aiTurretAnimation;
        LaserAITurret laserturret;
        Animation laseraiTurretAnimation;
        Animation bossZombieAnimation;
        List<Zombie> zombies;
        List<BossZombie> bossZombies;
        /// <summary>
        /// The 1280 by 720 play area given to the player, zombies and turrets.
        /// </summary>
        Rectangle levelBoundary;
        List<AITurret> aiTurrets;
        List<LaserAITurret> laseraiTurrets;
        /// <summary>
        /// Population that Update refills the zombie list to on every unpaused frame; resetAll
        /// restores it to 100.
        /// </summary>
        int numZombies = 100;
        public int kills = 0;
        public int score = 0;
        /// <summary>
        /// Round length in seconds. Reaching zero ends the round as a win.
        /// </summary>
        public float timeLeft = 120.0f;
        /// <summary>
        /// Pause-menu cursor: when A is pressed, 0 resumes play and 1 raises screenEvent.
        /// </summary>
        public int pausedSelPos = 0;

        //bullets
        List<Bullet> regBullets;
        List<AITBullet> AITBullets;
        List<LaserAITBullet> laserAITBullets;
        List<LaserBullet> laserBullets;
        List<BossLaserBullet> bossLaserBullets;

        //fire times etc..
        TimeSpan playerBulletFireTime;
        /// <summary>
        /// Each *FireTime is a minimum interval and each prev* the TotalGameTime of the last shot.
        /// A shot is allowed only once the difference exceeds the interval.
        /// </summary>
        TimeSpan prevPlayerFireTime;
        /// <summary>
        /// A gun turret may shoot every 0.05 s and a laser turret every 0.1 s. Both intervals are
        /// set in the constructor and shared by all turrets of that kind.
        /// </summary>
        TimeSpan AITBulletFireTime;
        TimeSpan laserAITBulletFireTime;
        TimeSpan BZFireTime;
        TimeSpan prevAITFireTime;
        TimeSpan prevLaserAITFireTime;
        TimeSpan prevBZFireTime;
        /// <summary>
        /// Auto-repeat delay for moving the pause cursor with the left stick. Up and down keep
        /// separate timestamps so each direction repeats on its own clock.
        /// </summary>
        TimeSpan changeTime;   
        TimeSpan prevChangeTime;

        TimeSpan DchangeTime;   
        TimeSpan DprevChangeTime;

        float bloodRot;

        /// <summary>
        /// Alpha of the black overlay drawn over the game. It starts at 1 and rises by
        /// deadBlackValueInc each time deadBlackDelay runs out in die; at 255 the round ends.
        /// </summary>
        int deadBlackValue = 1;
        int deadBlackValueInc = 1;
        double deadBlackDelay = 0.05;

        /// <summary>
        /// Index of the equipped gun, from 0 to currentGunMax: regular gun, shotgun, laser, laser
        /// shotgun.
        /// </summary>
        int currentGun = 0;
        int currentGunMax = 3;

        bool paused = false;
        bool pauseKeyDown = false;
        /// <summary>
        /// Set by any hit on the player and cleared by Draw after one splash frame, so the splash
        /// stays up only while hits keep landing.
        /// </summary>
        bool drawBloodSplash = false;
        /// <summary>
        /// Set when the clock runs out, so die ends the round whatever the player's health.
        /// </summary>
        bool forcedDie = false;

        bool dead = false;
        bool won = false;

        /// <summary>
        /// Keep die from restarting its sound on each of the many frames the fade lasts.
        /// </summary>
        bool deadSoundPlayed = false;
        bool wonSoundPlayed = false;

        /// <summary>
        /// While true, Update counts vibTime down and stops the rumble at zero; each hit on the
        /// player restarts it at 0.5 s.
        /// </summary>
        bool isVibrating;
        float vibTime;

        /// <summary>
        /// Static, so every instance of this screen draws its zombie types from one generator.
        /// </summary>
        static Random spawnRandom = new Random();

        #endregion

        #region Methods

        /// <summary>
        /// Loads all content through the given ContentManager and creates the empty lists. The
        /// music instance is set to loop at 0.2 volume, but it first plays when Update runs
        /// unpaused.
        /// </summary>
        public CarnageModeScreen(ContentManager CMscreenContent, EventHandler CMscreenEvent) : base(CMscreenEvent)
        {

            playerAnimation = new Animation();
            playerAniTexture = CMscreenContent.Load<Texture2D>("playerSpriteSheet");
            playerAnimation.Initialize(playerAniTexture, playerPosition, 0, playerAniWidth, playerAniHeight, playerFrames, playerFPS, 1f, true);
            // The boundary is built before the Player, which takes it in its constructor.
            levelBoundary = new Rectangle(0, 0, 1280, 720);
            player = new Player(levelBoundary, playerAnimation);
            bloods = new List<Animation>();
            aiTurrets = new List<AITurret>();
            laseraiTurrets = new List<LaserAITurret>();

            zombies = new List<Zombie>();
            bossZombies = new List<BossZombie>();
            regBullets = new List<Bullet>();
            AITBullets = new List<AITBullet>();
            laserAITBullets = new List<LaserAITBullet>();
            laserBullets = new List<LaserBullet>();
            bossLaserBullets = new List<BossLaserBullet>();

            background = CMscreenContent.Load<Texture2D>("background3");
            bulletTex = CMscreenContent.Load<Texture2D>("bullet");
            laserBulletTex = CMscreenContent.Load<Texture2D>("laser");
            bloodTex = CMscreenContent.Load<Texture2D>("blood");
            hudTex = CMscreenContent.Load<Texture2D>("HUD2");
            bloodSplashTex = CMscreenContent.Load<Texture2D>("bloodSplash");
            healthTex = CMscreenContent.Load<Texture2D>("health");
            deadBlackTex = CMscreenContent.Load<Texture2D>("deadBlack");

            pausedMenu = CMscreenContent.Load<Texture2D>("pauseMenu");
            menuSelectorTex = CMscreenContent.Load<Texture2D>("menuSelector");

            youDiedTex = CMscreenContent.Load<Texture2D>("youdied");
            youWonTex = CMscreenContent.Load<Texture2D>("youwon");

            zombieAniTexture = CMscreenContent.Load<Texture2D>("zombieSpriteSheet2");
            bossZombieAniTexture = CMscreenContent.Load<Texture2D>("boss");

            aiTurretAniTexture = CMscreenContent.Load<Texture2D>("turretAni");
            laseraiTurretAniTexture = CMscreenContent.Load<Texture2D>("laserturretAni");

            regBulletSound = CMscreenContent.Load<SoundEffect>("sounds/regBulletSound32");
            shotGunSound = CMscreenContent.Load<SoundEffect>("sounds/shotGunSound");
            laserBulletSound = CMscreenContent.Load<SoundEffect>("sounds/laserBulletSound");
            click = CMscreenContent.Load<SoundEffect>("sounds/click");
            deadSound = CMscreenContent.Load<SoundEffect>("sounds/dead");
            wonSound = CMscreenContent.Load<SoundEffect>("sounds/won");
            musicLoop = CMscreenContent.Load<SoundEffect>("sounds/loop");
            // A single SoundEffectInstance is kept so Update can pause and resume the same loop
            // instead of starting overlapping copies.
            musicLoopInstance = musicLoop.CreateInstance();
            musicLoopInstance.IsLooped = true;
            musicLoopInstance.Volume = 0.2f;

            regArial = CMscreenContent.Load<SpriteFont>("regArial");
            // The player's interval is replaced on every unpaused frame from the equipped gun, so
            // this zero lasts only until the first Update.
            playerBulletFireTime = TimeSpan.FromSeconds(0);
            AITBulletFireTime = TimeSpan.FromSeconds(0.05f);
            laserAITBulletFireTime = TimeSpan.FromSeconds(0.1f);
            changeTime = TimeSpan.FromSeconds(0.3f);   
            DchangeTime = TimeSpan.FromSeconds(0.3f);   

        }

        /// <summary>
        /// One frame of the round. The gameplay block runs only while not paused and with the
        /// system guide hidden; otherwise the pause menu is handled. die always runs afterwards,
        /// and oldPadState is saved last so both branches compare against the previous frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {

            //get current gamepad state
            currentPadState = GamePad.GetState(Screen.playerOne);

            // A disconnected pad forces the pause menu. It stays up until the player resumes from
            // the menu or presses Start or Back.
            if(currentPadState.IsConnected == false)
            {

                paused = true;
            }

            /* ==== Pause ==== */
            checkPauseKey(currentPadState);

            // While the system guide overlay is open, play freezes exactly as when paused, and the
            // else branch stops vibration and pauses the music.
            if (!paused && !Guide.IsVisible)
            {

                //music loop
                if(musicLoopInstance.State == SoundState.Stopped || musicLoopInstance.State == SoundState.Paused)
                {

                    // Starts the loop on the first unpaused frame and resumes it after any pause.
                    musicLoopInstance.Play();
                }

                /* === Timer == */

                timeLeft -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Running out the clock counts as a win. Setting dead and won together makes Draw
                // show the win screen and die play the win sound. timeLeft is clamped to 0 so the
                // HUD never shows a negative time.
                if (timeLeft <= 0)
                {
                    dead = true;
                    won = true;
                    score += 100000;
                    timeLeft = 0;
                    forcedDie = true;
                    // die is also called at the end of Update, so on this frame the fade delay
                    // advances twice.
                    die(gameTime);
                }

                /* == Player == */

                switch (currentGun)
                {

                    // Maps the gun index to the player's fire type. The next switch turns that
                    // type into the shot interval: 0.1 s for the regular gun and 0.2 s for the
                    // other three.
                    case 0:
                        player.playerFire = Player.playerFireTime.regGunFire;
                        break;

                    case 1:
                        player.playerFire = Player.playerFireTime.shotGunFire;
                        break;

                    case 2:
                        player.playerFire = Player.playerFireTime.laserGunFire;
                        break;
                    case 3:
                        player.playerFire = Player.playerFireTime.laserShotFire;
                        break;
                }

                switch (player.playerFire)
                {

                    case Player.playerFireTime.regGunFire:
                        playerBulletFireTime = TimeSpan.FromSeconds(0.1);
                        break;

                    case Player.playerFireTime.shotGunFire:
                        playerBulletFireTime = TimeSpan.FromSeconds(0.2);
                        break;

                    case Player.playerFireTime.laserGunFire:
                        playerBulletFireTime = TimeSpan.FromSeconds(0.2);
                        break;
                    case Player.playerFireTime.laserShotFire:
                        playerBulletFireTime = TimeSpan.FromSeconds(0.2);
                        break;

                }

                // Both states use sheet row 0, so this switch never changes the player's animation
                // row.
                switch (player.playerState)
                {

                    case Player.playerActionState.moving:
                        playerAnimation.frameY = 0;
                        break;
                    case Player.playerActionState.stopped:
                        playerAnimation.frameY = 0;
                        break;
                }

                //currentGun change
                if (currentPadState.Buttons.RightShoulder == ButtonState.Pressed && oldPadState.Buttons.RightShoulder == ButtonState.Released)
                {

                    // RB steps forward and wraps: with currentGunMax at 3, pressing RB on gun 3
                    // gives gun 0.
                    if (currentGun < currentGunMax)
                        currentGun++;
                    else
                        currentGun = 0;
                }

                // LB steps back and wraps from 0 to currentGunMax.
                if (currentPadState.Buttons.LeftShoulder == ButtonState.Pressed && oldPadState.Buttons.LeftShoulder == ButtonState.Released)
                {

                    if (currentGun > 0)
                        currentGun--;
                    else
                        currentGun = currentGunMax;
                }

                // A trigger pulled past 0.7 drops a turret at the player's position, but only when
                // none of that kind is already deployed. The turret is removed once its ammo runs
                // out, which frees the trigger again.
                if (currentPadState.Triggers.Left >= 0.7)
                {

                    if (aiTurrets.Count < 1)
                    {
                        addAITurret(player.Position, gameTime);
                    }
                }

                if (currentPadState.Triggers.Right >= 0.7)
                {

                    if (laseraiTurrets.Count < 1)
                    {
                        addLaserAITurret(player.Position, gameTime);
                    }
                }


                /* == Zombie == */
                while (zombies.Count < numZombies)
                {
                    // Zombies killed last frame are replaced here, so the horde is back at
                    // numZombies before any hit checks run.
                    spawnZombies();
                }

                // Only one boss exists at a time; a fresh one spawns on the frame after the last
                // one dies.
                if (bossZombies.Count < 1)
                {

                    spawnBossZombie();
                }

                // For each zombie the order is: move it, test every bullet list against it, let
                // in-range turrets fire, test contact with the player, then remove it if its
                // health is gone. The cheap Vector2.Distance check, 64 px for bullets, filters
                // pairs before the circle test in the check methods.
                for (int i = 0; i < zombies.Count; ++i)
                {
                    zombies[i].Update(gameTime);

                    for (int j = 0; j < regBullets.Count; ++j)
                    {
                        // Arguments are passed as (zombie index, bullet index); the check methods
                        // name their parameters j and i the other way round.
                        if (Vector2.Distance(regBullets[j].Position, zombies[i].Position) <= 64)
                        {
                            checkRegBulletCollision(i, j);
                        }
                    }
                    for (int j = 0; j < AITBullets.Count; ++j)
                    {
                        if (Vector2.Distance(AITBullets[j].Position, zombies[i].Position) <= 64)
                        {
                            checkAITBulletCollision(i, j);
                        }
                    }
                    for (int j = 0; j < laserAITBullets.Count; ++j)
                    {
                        if (Vector2.Distance(laserAITBullets[j].Position, zombies[i].Position) <= 64)
                        {
                            checkLaserAITBulletCollision(i, j);
                        }
                    }
                    for (int j = 0; j < laserBullets.Count; ++j)
                    {
                        if (Vector2.Distance(laserBullets[j].Position, zombies[i].Position) <= 64)
                        {
                            checkLaserBulletCollision(i, j);
                        }
                    }
                    for (int j = 0; j < aiTurrets.Count; ++j)
                    {
                        if (Vector2.Distance(zombies[i].Position, aiTurrets[j].Position) <= aiTurrets[j].range)
                        {
                            // updateAITurrets is called once for each zombie within a turret's
                            // range. Because the fire timestamp is shared, only the first call in
                            // a frame can shoot; later calls see zero elapsed time.
                            updateAITurrets(gameTime);
                        }
                    }
                    for (int j = 0; j < laseraiTurrets.Count; ++j)
                    {
                        if (Vector2.Distance(zombies[i].Position, laseraiTurrets[j].Position) <= laseraiTurrets[j].range)
                        {
                            updateLaserAITurrets(gameTime);
                        }
                    }
                    // Cheap pre-check on raw positions; checkHumanCollision then repeats the test
                    // with the zombie's offset centre and both radii.
                    if (Vector2.Distance(zombies[i].Position, player.Position) <= playerRadius)
                    {
                        checkHumanCollision(i);
                    }

                    // Removal comes only after every check for this zombie. The i-- makes the next
                    // iteration visit the element that slid into slot i. Each kill adds 100 on top
                    // of the per-hit points.
                    if (zombies[i].health <= 0)
                    {
                        zombies.RemoveAt(i);
                        i--;
                        score += 100;
                        kills++;
                    }
                }

                for (int i = 0; i < bossZombies.Count; ++i)
                {

                    bossZombies[i].Update(gameTime);
                    // Lets the boss fire its laser whenever the 2 s interval allows, before its
                    // own hit tests.
                    updateBossZombie(gameTime, i);

                    for (int j = 0; j < regBullets.Count; ++j)
                    {
                        // The boss uses a 128 px pre-check for regular bullets but only 64 px for
                        // lasers.
                        if (Vector2.Distance(regBullets[j].Position, bossZombies[i].Position) <= 128)
                        {
                            BZcheckRegBulletCollision(i, j);
                        }
                    }

                    for (int j = 0; j < laserBullets.Count; ++j)
                    {
                        if (Vector2.Distance(laserBullets[j].Position, bossZombies[i].Position) <= 64)
                        {
                            BZcheckLaserBulletCollision(i, j);
                        }
                    }

                    for (int j = 0; j < bossLaserBullets.Count; ++j)
                    {
                        if (Vector2.Distance(bossLaserBullets[j].Position, player.Position) <= playerRadius)
                        {
                            // Boss lasers are tested against the player inside the boss loop, so
                            // with one boss each boss bullet is checked once per frame.
                            BZcheckLaserHumanCollision(i, j);
                        }
                    }

                    if (Vector2.Distance(bossZombies[i].Position, player.Position) <= playerRadius)
                    {
                        BZcheckHumanCollision(i);
                    }

                    // A boss kill adds 1000 points but does not count toward kills.
                    if (bossZombies[i].health <= 0)
                    {
                        bossZombies.RemoveAt(i);
                        i--;
                        score += 1000;
                    }
                }

                //Player Bullet creation (differet guns types)
                if (gameTime.TotalGameTime - prevPlayerFireTime > playerBulletFireTime)
                {
                    // The timestamp is refreshed whenever the interval has passed, even with the
                    // stick at rest. So the first shot after pushing the stick comes within one
                    // interval: with the regular gun, a refresh at 10.00 s and a push at 10.04 s
                    // give a first shot on the first frame after 10.10 s.
                    prevPlayerFireTime = gameTime.TotalGameTime;
                    // The right stick must be pushed past 0.4 of its range before the equipped gun
                    // fires.
                    if (currentPadState.ThumbSticks.Right.Length() > 0.4f)
                    {
                        if (currentGun == 0)
                        {
                            // Shots start at the player's position minus half a frame, the same
                            // offset the collision code applies to its targets.
                            addBullet(new Vector2(player.Position.X - playerAnimation.FrameWidth / 2, player.Position.Y - playerAnimation.FrameHeight / 2), player);
                            regBulletSound.Play(0.05f, 0, 0);
                        }
                        else if (currentGun == 1)
                        {
                            addShotGunBullet(new Vector2(player.Position.X - playerAnimation.FrameWidth / 2, player.Position.Y - playerAnimation.FrameHeight / 2), player);
                            shotGunSound.Play(0.2f, 0, 0);
                        }
                        else if (currentGun == 2)
                        {
                            addLaserBullet(new Vector2(player.Position.X - playerAnimation.FrameWidth / 2, player.Position.Y - playerAnimation.FrameHeight / 2), player);
                            laserBulletSound.Play(0.2f, 0, 0);

                        } else if (currentGun == 3) {

                            addLaserShotBullet(new Vector2(player.Position.X - playerAnimation.FrameWidth / 2, player.Position.Y - playerAnimation.FrameHeight / 2), player);

                            // Three overlapping low-volume plays accompany the five-bolt spread.
                            laserBulletSound.Play(0.05f, 0, 0);
                            laserBulletSound.Play(0.05f, 0, 0);
                            laserBulletSound.Play(0.05f, 0, 0);
                        }
                    }
                }

                if (isVibrating)
                {

                    vibTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (vibTime <= 0.0f)
                    {

                        GamePad.SetVibration(Screen.playerOne, 0.0f, 0.0f);
                        isVibrating = false;
                    }
                }

                // Bullets move after the hit tests. A bullet deactivated by a hit this frame is
                // therefore removed now and never drawn again.
                updateBullets();

                updateBlood(gameTime);

                player.Update(gameTime);

                base.Update(gameTime);

            }
            else
            {
                // Vibration is cut and the music paused on every paused frame; the gameplay branch
                // resumes the music when play continues.
                GamePad.SetVibration(Screen.playerOne, 0.0f, 0.0f);
                musicLoopInstance.Pause();

                // The menu responds only before death; once dead, the fade in die finishes the
                // round.
                if (dead == false)
                {
                    // The D-pad moves one step per press, while the left stick tilted past 0.25
                    // repeats every 0.3 s. With two entries both directions wrap, so moving up
                    // from 0 gives 1.
                    if (currentPadState.DPad.Up == ButtonState.Pressed && oldPadState.DPad.Up == ButtonState.Released)
                    {
                        if (pausedSelPos > 0)
                            pausedSelPos--;
                        else
                            pausedSelPos = 1;

                        click.Play();
                    }
                    else if (currentPadState.ThumbSticks.Left.Y > 0.25)
                    {
                        if (gameTime.TotalGameTime - prevChangeTime > changeTime)
                        {
                            prevChangeTime = gameTime.TotalGameTime;

                            if (pausedSelPos > 0)
                                pausedSelPos--;
                            else
                                pausedSelPos = 1;

                            click.Play();
                        }
                    }

                    if (currentPadState.DPad.Down == ButtonState.Pressed && oldPadState.DPad.Down == ButtonState.Released)
                    {
                        if (pausedSelPos < 1)
                            pausedSelPos++;
                        else
                            pausedSelPos = 0;

                        click.Play();
                    }
                    else if (currentPadState.ThumbSticks.Left.Y < -0.25)
                    {
                        if (gameTime.TotalGameTime - DprevChangeTime > DchangeTime)
                        {
                            DprevChangeTime = gameTime.TotalGameTime;

                            if (pausedSelPos < 1)
                                pausedSelPos++;
                            else
                                pausedSelPos = 0;

                            click.Play();
                        }
                    }

                    if (currentPadState.Buttons.A == ButtonState.Pressed && oldPadState.Buttons.A == ButtonState.Released)
                    {
                        // Entry 1 raises screenEvent; entry 0 resumes play.
                        if (pausedSelPos == 1)
                            screenEvent(this, new EventArgs());
                        else
                            paused = false;
                    }
                }
            }

            // Runs even while paused, so the death fade keeps progressing after die has set
            // paused.
            die(gameTime);
            oldPadState = currentPadState;
        }

        /// <summary>
        /// Draws in layers: background, all bullets, turrets, player, zombies, boss, blood, then
        /// the HUD and its numbers, the hit splash, the black fade, the end screen and finally the
        /// pause menu on top. Draw consumes drawBloodSplash, so the splash appears only after an
        /// Update that set it.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {

            spriteBatch.Draw(background, Vector2.Zero, Color.White);

            foreach (Bullet b in regBullets)
            {
                b.Draw(spriteBatch);
            }

            foreach (AITBullet b in AITBullets)
            {
                b.Draw(spriteBatch);
            }

            foreach (LaserAITBullet b in laserAITBullets)
            {
                b.Draw(spriteBatch);
            }

            foreach (LaserBullet b in laserBullets)
            {
                b.Draw(spriteBatch);
            }

            foreach (BossLaserBullet b in bossLaserBullets)
            {
                b.Draw(spriteBatch);
            }

            foreach (AITurret t in aiTurrets)
            {
                t.Draw(spriteBatch);
            }

            foreach (LaserAITurret t in laseraiTurrets)
            {
                t.Draw(spriteBatch);
            }

            player.Draw(spriteBatch);

            foreach (Zombie z in zombies)
            {
                z.Draw(spriteBatch);
            }

            foreach (BossZombie z in bossZombies)
            {
                z.Draw(spriteBatch);
            }

            for (int i = 0; i < bloods.Count; i++)
            {

                bloods[i].Draw(spriteBatch);
            }

            spriteBatch.Draw(hudTex, Vector2.Zero, Color.White);

            //display the current HUD values
            spriteBatch.DrawString(regArial, kills.ToString(), new Vector2(350, 550), Color.White);
            spriteBatch.DrawString(regArial, score.ToString(), new Vector2(350, 586), Color.White);
            // The format {0:00.0} pads to two integer digits and one decimal, so 5.5 seconds shows
            // as 05.5.
            spriteBatch.DrawString(regArial, String.Format("{0:00.0}", timeLeft), new Vector2(350, 623), Color.White);

            if (drawBloodSplash == true)
            {
                spriteBatch.Draw(bloodSplashTex, Vector2.Zero, Color.White);
                drawBloodSplash = false;
            }

            //draw the black 'dead' texture
            spriteBatch.Draw(deadBlackTex, new Rectangle(0, 0, deadBlackTex.Width, deadBlackTex.Height),
                    new Color(255, 255, 255, MathHelper.Clamp(deadBlackValue, 0, 255)));

            // dead with won shows the win screen, and dead alone shows the death screen, both over
            // the fade.
            if (dead == true)
            {

                if (won == true)
                {

                    spriteBatch.Draw(youWonTex, Vector2.Zero, Color.White);
                }
                else
                {
                    spriteBatch.Draw(youDiedTex, Vector2.Zero, Color.White);
                }
            }

            if (paused == true)
            {
                //if the player is not dead..
                if (dead == false)
                {
                    // The full black texture dims the game behind the menu. The selector sits at y
                    // 294 for entry 0 and y 374 for entry 1.
                    spriteBatch.Draw(deadBlackTex, Vector2.Zero, Color.White);
                    spriteBatch.Draw(pausedMenu, Vector2.Zero, Color.White);
                    spriteBatch.Draw(menuSelectorTex, new Vector2(340, 294 + (80 * pausedSelPos)), Color.White);
                }
            }

            base.Draw(spriteBatch);
        }

        /// <summary>
        /// Circle overlap test: true when the centres are no farther apart than the summed radii.
        /// Example: centres 50 apart with radii 5 and 48 overlap (50 ≤ 53), while centres 60 apart
        /// do not.
        /// </summary>
        public static bool BoundingCircle(Vector2 cir1, int radius1, Vector2 cir2, int radius2)
        {

            if (Vector2.Distance(cir1, cir2) <= radius1 + radius2) return true; else return false;

        }

        /// <summary>
        /// Contact damage from zombie i. The zombie's centre is its Position shifted up-left by
        /// half the frame of zombieAnimation, the most recent spawn's animation, which every type
        /// initializes with the same 128 by 64 frame. The player's Position is used as is. Damage
        /// repeats on every frame the circles overlap.
        /// </summary>
        public void checkHumanCollision(int i)
        {
            if (BoundingCircle(new Vector2(zombies[i].Position.X - zombieAnimation.FrameWidth / 2, zombies[i].Position.Y - zombieAnimation.FrameHeight / 2), zombieRadius, player.Position, playerRadius))
            {
                player.health -= zombies[i].damage;

                GamePad.SetVibration(Screen.playerOne, 0.0f, 1.0f);

                isVibrating = true;
                vibTime = 0.5f;

                drawBloodSplash = true;
                // active is cleared at zero, although die already ends the round once health is 10
                // or below.
                if (player.health <= 0) player.active = false;
            }
        }

        /// <summary>
        /// j is the zombie and i the bullet. Regular bullets are deactivated on their first hit, so
        /// each deals damage once. The active test skips a bullet already spent earlier in this
        /// frame on another zombie. Each hit adds 10 points.
        /// </summary>
        public void checkRegBulletCollision(int j, int i)
        {
            if (regBullets[i].active && BoundingCircle(new Vector2(regBullets[i].Position.X - bulletTex.Width / 2, regBullets[i].Position.Y - bulletTex.Height / 2),
                5, new Vector2(zombies[j].Position.X - zombieAnimation.FrameWidth / 2, zombies[j].Position.Y - zombieAnimation.FrameHeight / 2), zombieRadius))
            {
                bloodRot = regBullets[i].rotation;
                addBlood(new Vector2(zombies[j].Position.X, zombies[j].Position.Y));
                zombies[j].health -= regBullets[i].damage;
                regBullets[i].active = false;
                score += 10;
            }
        }

        /// <summary>
        /// Laser bullets are not deactivated here, so a bolt deals damage, adds blood and scores 10
        /// on every frame it stays within reach of a zombie, and can pass through several.
        /// </summary>
        public void checkLaserBulletCollision(int j, int i)
        {
            if (BoundingCircle(new Vector2(laserBullets[i].Position.X - laserBulletTex.Width / 2, laserBullets[i].Position.Y - laserBulletTex.Height / 2),
                7, new Vector2(zombies[j].Position.X - zombieAnimation.FrameWidth / 2, zombies[j].Position.Y - zombieAnimation.FrameHeight / 2), zombieRadius))
            {
                bloodRot = laserBullets[i].rotation;
                addBlood(new Vector2(zombies[j].Position.X, zombies[j].Position.Y));
                zombies[j].health -= laserBullets[i].damage;
                score += 10;
            }
        }

        /// <summary>
        /// Gun-turret bullets act like regular ones, spent on their first hit, but score only 5.
        /// </summary>
        public void checkAITBulletCollision(int j, int i)
        {
            if (AITBullets[i].active && BoundingCircle(new Vector2(AITBullets[i].Position.X - bulletTex.Width / 2, AITBullets[i].Position.Y - bulletTex.Height / 2),
                5, new Vector2(zombies[j].Position.X - zombieAnimation.FrameWidth / 2, zombies[j].Position.Y - zombieAnimation.FrameHeight / 2), zombieRadius))
            {

                bloodRot = AITBullets[i].rotation;
                addBlood(new Vector2(zombies[j].Position.X, zombies[j].Position.Y));
                zombies[j].health -= AITBullets[i].damage;
                AITBullets[i].active = false;
                score += 5;

            }
        }

        /// <summary>
        /// Laser-turret bolts stay active like player lasers, so they hit again on later frames;
        /// each hit scores 5.
        /// </summary>
        public void checkLaserAITBulletCollision(int j, int i)
        {

            if (BoundingCircle(new Vector2(laserAITBullets[i].Position.X - laserBulletTex.Width / 2, laserAITBullets[i].Position.Y - laserBulletTex.Height / 2),
                7, new Vector2(zombies[j].Position.X - zombieAnimation.FrameWidth / 2, zombies[j].Position.Y - zombieAnimation.FrameHeight / 2), zombieRadius))
            {
                bloodRot = laserAITBullets[i].rotation;
                addBlood(new Vector2(zombies[j].Position.X, zombies[j].Position.Y));
                zombies[j].health -= laserAITBullets[i].damage;
                score += 5;
            }
        }

        /// <summary>
        /// Boss laser hitting the player; j, the boss index, is not read. The bolt stays active, so
        /// it can hurt the player on consecutive frames. Each hit also restarts the 0.5 s rumble
        /// and shows the splash.
        /// </summary>
        public void BZcheckLaserHumanCollision(int j, int i)
        {

            if (BoundingCircle(new Vector2(bossLaserBullets[i].Position.X - laserBulletTex.Width / 2, bossLaserBullets[i].Position.Y - laserBulletTex.Height / 2),
                7, new Vector2(player.Position.X - playerAnimation.FrameWidth / 2, player.Position.Y - playerAnimation.FrameHeight / 2), playerRadius))
            {


                bloodRot = bossLaserBullets[i].rotation;
                addBlood(new Vector2(player.Position.X, player.Position.Y));

                GamePad.SetVibration(Screen.playerOne, 0.0f, 1.0f);

                isVibrating = true;
                vibTime = 0.5f;

                drawBloodSplash = true;
                player.health -= bossLaserBullets[i].damage;
            }
        }

        /// <summary>
        /// Boss contact uses the boss's half-frame offset centre with radius 48 against the
        /// player's raw Position, and deals the boss's damage on every overlapping frame.
        /// </summary>
        public void BZcheckHumanCollision(int i)
        {

            if (BoundingCircle(new Vector2(bossZombies[i].Position.X - bossZombieAnimation.FrameWidth / 2,
                bossZombies[i].Position.Y - bossZombieAnimation.FrameHeight / 2), bossZombieRadius, player.Position, playerRadius))
            {
                player.health -= bossZombies[i].damage;

                GamePad.SetVibration(Screen.playerOne, 0.0f, 1.0f);

                isVibrating = true;
                vibTime = 0.5f;

                drawBloodSplash = true;
                if (player.health <= 0) player.active = false;

            }
        }

        /// <summary>
        /// Same rule as for zombies: a regular bullet is spent on its first boss hit and scores 10.
        /// </summary>
        public void BZcheckRegBulletCollision(int j, int i)
        {
            if (regBullets[i].active && BoundingCircle(new Vector2(regBullets[i].Position.X - bulletTex.Width / 2, regBullets[i].Position.Y - bulletTex.Height / 2),
                5, new Vector2(bossZombies[j].Position.X - bossZombieAnimation.FrameWidth / 2, bossZombies[j].Position.Y - bossZombieAnimation.FrameHeight / 2), bossZombieRadius))
            {
                bloodRot = regBullets[i].rotation;
                addBlood(new Vector2(bossZombies[j].Position.X, bossZombies[j].Position.Y));
                bossZombies[j].health -= regBullets[i].damage;
                regBullets[i].active = false;
                score += 10;
            }
        }

        /// <summary>
        /// Player lasers pierce the boss as they do zombies, damaging and scoring 10 on every
        /// overlapping frame.
        /// </summary>
        public void BZcheckLaserBulletCollision(int j, int i)
        {
            if (BoundingCircle(new Vector2(laserBullets[i].Position.X - laserBulletTex.Width / 2, laserBullets[i].Position.Y - laserBulletTex.Height / 2),
                7, new Vector2(bossZombies[j].Position.X - bossZombieAnimation.FrameWidth / 2, bossZombies[j].Position.Y - bossZombieAnimation.FrameHeight / 2), bossZombieRadius))
            {
                bloodRot = laserBullets[i].rotation;
                addBlood(new Vector2(bossZombies[j].Position.X, bossZombies[j].Position.Y));
                bossZombies[j].health -= laserBullets[i].damage;
                score += 10;
            }
        }

        /// <summary>
        /// Spawns three non-looping blood animations per hit, with 256 by 128 frames at half scale.
        /// Only the first takes bloodRot, the rotation of the bullet that caused the hit. The
        /// copies sit 1% and 2% further along x, so the spread grows with x: at x 500 they land at
        /// 505 and 510, while at x 0 all three coincide.
        /// </summary>
        public void addBlood(Vector2 position)
        {
            Animation bloodAni = new Animation();
            Animation bloodAni2 = new Animation();
            Animation bloodAni3 = new Animation();
            bloodAni.Rotation = bloodRot;
            bloodAni.Initialize(bloodTex, position, 0, 256, 128, 4, 20, 0.5f, false);
            bloodAni2.Initialize(bloodTex, new Vector2(position.X * 1.01f, position.Y), 0, 256, 128, 4, 20, 0.5f, false);
            bloodAni3.Initialize(bloodTex, new Vector2(position.X * 1.02f, position.Y), 0, 256, 128, 4, 20, 0.5f, false);
            bloods.Add(bloodAni);
            bloods.Add(bloodAni2);
            bloods.Add(bloodAni3);

        }

        public void updateBlood(GameTime gameTime)
        {

            // Removes each blood animation once its single play-through ends; the i-- keeps the
            // element that slides into slot i from being skipped.
            for (int i = 0; i < bloods.Count; i++)
            {

                bloods[i].Update(gameTime);
                if (bloods[i].Active == false)
                {
                    bloods.RemoveAt(i);
                    i--;

                }
            }


        }

        /// <summary>
        /// The bullet takes the firing entity's current Orientation as its rotation before
        /// Initialize; updateBullets then moves it each frame until it turns inactive.
        /// </summary>
        public void addBullet(Vector2 position, Entity ent)
        {
            Bullet bullet = new Bullet();
            bullet.rotation = ent.Orientation;
            bullet.Initialize(bulletTex, position);
            regBullets.Add(bullet);

        }

        public void addLaserBullet(Vector2 position, Entity ent)
        {
            LaserBullet bullet = new LaserBullet();
            bullet.rotation = ent.Orientation;
            bullet.Initialize(laserBulletTex, position);
            laserBullets.Add(bullet);
        }

        public void addBossLaserBullet(Vector2 position, Entity ent)
        {
            BossLaserBullet bullet = new BossLaserBullet();
            bullet.rotation = ent.Orientation;
            bullet.Initialize(laserBulletTex, position);
            bossLaserBullets.Add(bullet);
        }

        public void addAITBullet(Vector2 position, Entity ent)
        {
            AITBullet bullet = new AITBullet();
            bullet.rotation = ent.Orientation;
            bullet.Initialize(bulletTex, position);
            AITBullets.Add(bullet);
        }

        public void addLaserAITBullet(Vector2 position, Entity ent)
        {
            LaserAITBullet bullet = new LaserAITBullet();
            bullet.rotation = ent.Orientation;
            bullet.Initialize(laserBulletTex, position);
            laserAITBullets.Add(bullet);
        }

        /// <summary>
        /// Five pellets: one along the player's orientation and four offset by NextDouble()/2 -
        /// 0.25, which lies in [-0.25, 0.25) radians. For example, NextDouble 0.9 gives an offset
        /// of +0.2.
        /// </summary>
        public void addShotGunBullet(Vector2 position, Entity ent)
        {
            Bullet bullet1 = new Bullet();
            Bullet bullet2 = new Bullet();
            Bullet bullet3 = new Bullet();
            Bullet bullet4 = new Bullet();
            Bullet bullet5 = new Bullet();
            Random random = new Random();
            bullet1.rotation = ent.Orientation;
            bullet2.rotation = (float)(ent.Orientation + random.NextDouble() / 2 - .25f);
            bullet3.rotation = (float)(ent.Orientation + random.NextDouble() / 2 - .25f);
            bullet4.rotation = (float)(ent.Orientation + random.NextDouble() / 2 - .25f);
            bullet5.rotation = (float)(ent.Orientation + random.NextDouble() / 2 - .25f);
            bullet1.Initialize(bulletTex, position);
            bullet2.Initialize(bulletTex, position);
            bullet3.Initialize(bulletTex, position);
            bullet4.Initialize(bulletTex, position);
            bullet5.Initialize(bulletTex, position);
            regBullets.Add(bullet1);
            regBullets.Add(bullet2);
            regBullets.Add(bullet3);
            regBullets.Add(bullet4);
            regBullets.Add(bullet5);
        }

        /// <summary>
        /// Same spread as the shotgun but with five laser bolts, which pierce targets instead of
        /// being spent.
        /// </summary>
        public void addLaserShotBullet(Vector2 position, Entity ent)
        {
            LaserBullet bullet1 = new LaserBullet();
            LaserBullet bullet2 = new LaserBullet();
            LaserBullet bullet3 = new LaserBullet();
            LaserBullet bullet4 = new LaserBullet();
            LaserBullet bullet5 = new LaserBullet();
            Random random = new Random();
            bullet1.rotation = ent.Orientation;
            bullet2.rotation = (float)(ent.Orientation + random.NextDouble() / 2 - .25f);
            bullet3.rotation = (float)(ent.Orientation + random.NextDouble() / 2 - .25f);
            bullet4.rotation = (float)(ent.Orientation + random.NextDouble() / 2 - .25f);
            bullet5.rotation = (float)(ent.Orientation + random.NextDouble() / 2 - .25f);
            bullet1.Initialize(laserBulletTex, position);
            bullet2.Initialize(laserBulletTex, position);
            bullet3.Initialize(laserBulletTex, position);
            bullet4.Initialize(laserBulletTex, position);
            bullet5.Initialize(laserBulletTex, position);
            laserBullets.Add(bullet1);
            laserBullets.Add(bullet2);
            laserBullets.Add(bullet3);
            laserBullets.Add(bullet4);
            laserBullets.Add(bullet5);
        }

        /// <summary>
        /// Walks each list from the end so that RemoveAt never shifts an element still waiting to
        /// be visited.
        /// </summary>
        public void updateBullets()
        {

            for (int i = regBullets.Count - 1; i >= 0; --i)
            {

                regBullets[i].Update();
                if (regBullets[i].active == false)
                {

                    regBullets.RemoveAt(i);
                }
            }

            for (int i = AITBullets.Count - 1; i >= 0; --i)
            {

                AITBullets[i].Update();
                if (AITBullets[i].active == false)
                {

                    AITBullets.RemoveAt(i);
                }
            }

            for (int i = laserAITBullets.Count - 1; i >= 0; --i)
            {

                laserAITBullets[i].Update();
                if (laserAITBullets[i].active == false)
                {

                    laserAITBullets.RemoveAt(i);
                }
            }

            for (int i = laserBullets.Count - 1; i >= 0; --i)
            {

                laserBullets[i].Update();
                if (laserBullets[i].active == false)
                {

                    laserBullets.RemoveAt(i);
                }
            }

            for (int i = bossLaserBullets.Count - 1; i >= 0; --i)
            {

                bossLaserBullets[i].Update();
                if (bossLaserBullets[i].active == false)
                {

                    bossLaserBullets.RemoveAt(i);
                }
            }

        }

        /// <summary>
        /// Creates the gun turret at pos. It receives the live zombies list, not a snapshot, so it
        /// sees later spawns and removals. The animation runs 4 frames of 128 by 128 at 10 fps.
        /// </summary>
        public void addAITurret(Vector2 pos, GameTime gameTime)
        {


            aiTurretAnimation = new Animation();
            aiTurretAnimation.Initialize(aiTurretAniTexture, playerPosition, 0, 128, 128, 4, 10, 1, true);

            turret = new AITurret(levelBoundary, zombies, aiTurretAnimation);
            turret.Position = pos;
            turret.Update(gameTime);
            aiTurrets.Add(turret);
        }

        public void addLaserAITurret(Vector2 pos, GameTime gameTime)
        {


            // Laser turret animation: 4 frames of 128 by 128 at 5 fps.
            laseraiTurretAnimation = new Animation();
            laseraiTurretAnimation.Initialize(laseraiTurretAniTexture, playerPosition, 0, 128, 128, 4, 5, 1, true);

            laserturret = new LaserAITurret(levelBoundary, zombies, laseraiTurretAnimation);
            laserturret.Position = pos;
            laserturret.Update(gameTime);

            laseraiTurrets.Add(laserturret);
        }

        /// <summary>
        /// Fires at most one gun-turret bullet per 0.05 s, because prevAITFireTime is shared. The
        /// turret is updated only when it fires, and the bullet's rotation comes from the field
        /// turret, which is the single deployed gun turret since Update allows one at a time. Each
        /// shot costs one ammo, and the turret is removed at 0 ammo.
        /// </summary>
        public void updateAITurrets(GameTime gameTime)
        {

            for (int i = 0; i < aiTurrets.Count; ++i)
            {
                if (gameTime.TotalGameTime - prevAITFireTime > AITBulletFireTime)
                {

                    aiTurrets[i].Update(gameTime);
                    prevAITFireTime = gameTime.TotalGameTime;
                    addAITBullet(new Vector2(aiTurrets[i].Position.X - aiTurretAnimation.FrameWidth / 2, aiTurrets[i].Position.Y - aiTurretAnimation.FrameHeight / 2), turret);
                    aiTurrets[i].ammo--;

                    regBulletSound.Play(0.05f, 0, 0);
                }
                if (aiTurrets[i].ammo <= 0)
                {

                    aiTurrets.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Mirrors updateAITurrets for the laser turret with a 0.1 s interval: one shot per
        /// interval, one ammo per shot, removal at 0 ammo.
        /// </summary>
        public void updateLaserAITurrets(GameTime gameTime)
        {
            for (int i = 0; i < laseraiTurrets.Count; ++i)
            {
                if (gameTime.TotalGameTime - prevLaserAITFireTime > laserAITBulletFireTime)
                {

                    laseraiTurrets[i].Update(gameTime);
                    prevLaserAITFireTime = gameTime.TotalGameTime;
                    addLaserAITBullet(new Vector2(laseraiTurrets[i].Position.X - laseraiTurretAnimation.FrameWidth / 2, laseraiTurrets[i].Position.Y - laseraiTurretAnimation.FrameHeight / 2), laserturret);
                    laseraiTurrets[i].ammo--;

                    laserBulletSound.Play(0.2f, 0, 0);
                }
                if (laseraiTurrets[i].ammo <= 0)
                {

                    laseraiTurrets.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The type roll is 0..3. It picks both the sprite-sheet row (type × zombieAniHeight) and
        /// the stats: speed drops and health rises from 100 to 2000. Type 0 does not set damage
        /// and keeps the Zombie default.
        /// </summary>
        public void spawnZombies()
        {
            int type = spawnRandom.Next(1);
            // Next(4) returns 0 to 3 with equal odds.
            type = spawnRandom.Next(4);
            zombieAnimation = new Animation();

            switch (type)
            {

                case 0:
                    zombieAnimation.Initialize(zombieAniTexture, playerPosition, 0, zombieAniWidth, zombieAniHeight, zombieFrames, zombieFPS, 1, true);
                    break;
                case 1:
                    zombieAnimation.Initialize(zombieAniTexture, playerPosition, zombieAniHeight, zombieAniWidth, zombieAniHeight, zombieFrames, zombieFPS, 1, true);
                    break;
                case 2:
                    zombieAnimation.Initialize(zombieAniTexture, playerPosition, 2 * zombieAniHeight, zombieAniWidth, zombieAniHeight, zombieFrames, zombieFPS, 1, true);
                    break;
                case 3:
                    zombieAnimation.Initialize(zombieAniTexture, playerPosition, 3 * zombieAniHeight, zombieAniWidth, zombieAniHeight, zombieFrames, zombieFPS, 1, true);
                    break;
            }

            // The animation is created first because Zombie takes it in its constructor; speed and
            // health are then set per type.
            Zombie zombie = new Zombie(levelBoundary, player, zombieAnimation);

            // Tougher types are slower: type 3 needs 20 times the damage of type 0 to kill and
            // moves at half its speed.
            switch (type)
            {

                case 0:
                    zombie.realSpeed = 1.5f;
                    zombie.health = 100;
                    break;
                case 1:
                    zombie.realSpeed = 1.2f;
                    zombie.health = 250;
                    zombie.damage = 0.25f;
                    break;
                case 2:
                    zombie.realSpeed = 1.0f;
                    zombie.health = 500;
                    zombie.damage = 0.5f;
                    break;
                case 3:
                    zombie.realSpeed = 0.75f;
                    zombie.health = 2000;
                    zombie.damage = 1.0f;
                    break;
            }
            zombies.Add(zombie);
        }

        /// <summary>
        /// Builds the boss with its single-frame animation; its health and damage come from
        /// BossZombie itself.
        /// </summary>
        public void spawnBossZombie()
        {

            bossZombieAnimation = new Animation();
            bossZombieAnimation.Initialize(bossZombieAniTexture, playerPosition, 0, bossZombieAniWidth, bossZombieAniHeight, bossZombieFrames, bossZombieFPS, 1, true);

            BossZombie bossZombie = new BossZombie(levelBoundary, player, bossZombieAnimation);

            bossZombies.Add(bossZombie);

        }

        /// <summary>
        /// Called each frame for each boss. The 2 s interval and prevBZFireTime are shared, so all
        /// bosses together fire once every 2 s. The bolt leaves the boss position minus half a
        /// frame and takes the boss's Orientation.
        /// </summary>
        public void updateBossZombie(GameTime gameTime, int i)
        {
            BZFireTime = TimeSpan.FromSeconds(2);


            if (gameTime.TotalGameTime - prevBZFireTime > BZFireTime)
            {
                prevBZFireTime = gameTime.TotalGameTime;
                addBossLaserBullet(new Vector2(bossZombies[i].Position.X - bossZombieAnimation.FrameWidth / 2,
                    bossZombies[i].Position.Y - bossZombieAnimation.FrameHeight / 2), bossZombies[i]);
                laserBulletSound.Play(0.2f, 0, 0);
            }
        }

        /// <summary>
        /// Toggles paused on the frame Start or Back goes down. pauseKeyDown remembers the previous
        /// frame, so holding the button, or pressing both buttons together, toggles only once.
        /// </summary>
        public void checkPauseKey(GamePadState gamePadState)
        {
            bool pauseKeyPressed = gamePadState.Buttons.Start == ButtonState.Pressed || gamePadState.Buttons.Back == ButtonState.Pressed;

            if (!pauseKeyDown && pauseKeyPressed)
            {

                if (!paused) paused = true;
                else
                {
                    paused = false;
                }
            }

            pauseKeyDown = pauseKeyPressed;

        }

        /// <summary>
        /// Ends the round once health is 10 or below or the clock has run out. It plays the win or
        /// death sound once, keeps dead and paused set, and advances the fade. The first step waits
        /// 0.05 s; after that the delay is 0.005 s, which most frames exceed, so deadBlackValue
        /// rises about once per call. At 60 fps it climbs from 1 to 255 in roughly four seconds
        /// before screenEvent is raised.
        /// </summary>
        public void die(GameTime gameTime)
        {

            if (player.health <= 10 || forcedDie == true)
            {

                if (won == true)
                {

                    if (!wonSoundPlayed)
                    {

                        wonSound.Play();
                        wonSoundPlayed = true;
                    }
                }
                else
                {

                    if (!deadSoundPlayed)
                    {

                        deadSound.Play();
                        deadSoundPlayed = true;
                    }
                }

                dead = true;
                paused = true;
                deadBlackDelay -= gameTime.ElapsedGameTime.TotalSeconds;

                if (deadBlackDelay <= 0.0)
                {
                    deadBlackDelay = 0.005;

                    deadBlackValue += deadBlackValueInc;
                }

                // Nothing but resetAll lowers deadBlackValue, so screenEvent is raised again on
                // each later call until the screen is reset.
                if (deadBlackValue >= 255)
                {

                    GamePad.SetVibration(Screen.playerOne, 0.0f, 0.0f);
                    isVibrating = false;
                    screenEvent(this, new EventArgs());

                }
            }
        }

        /// <summary>
        /// Restores the starting state of a round: stops music and rumble, empties every list,
        /// places the player at (400, 360) with 100 health, and resets score, clock, gun, fade and
        /// all flags. The fire and menu timestamps are left unchanged.
        /// </summary>
        public void resetAll()
        {

            GamePad.SetVibration(Screen.playerOne, 0.0f, 0.0f);
            musicLoopInstance.Stop();

            zombies.Clear();
            bossZombies.Clear();
            bloods.Clear();
            regBullets.Clear();
            AITBullets.Clear();
            laserAITBullets.Clear();
            laserBullets.Clear();
            bossLaserBullets.Clear();
            aiTurrets.Clear();
            laseraiTurrets.Clear();

            // Zombies and the boss are respawned by the next unpaused Update, after the player has
            // been moved here.
            player.Position = new Vector2(400, 360);

            bloodRot = 0;

            numZombies = 100;
            kills = 0;
            score = 0;
            timeLeft = 120;

            pausedSelPos = 0;
            deadBlackValue = 1;
            deadBlackValueInc = 1;
            deadBlackDelay = 0.05;


            currentGun = 0;
            currentGunMax = 3;

            paused = false;
            pauseKeyDown = false;
            drawBloodSplash = false;

            isVibrating = false;

            forcedDie = false;

            dead = false;
            won = false;

            deadSoundPlayed = false;
            wonSoundPlayed = false;

            player.health = 100.0f;
        }

        #endregion
    }
}
