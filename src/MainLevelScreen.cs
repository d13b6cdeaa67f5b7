/*
 * Runs one wave-based shooter level driven by a single gamepad. Update reads the pad and handles
 * pausing, then awards score unlocks, spawns zombie waves and bosses, resolves collisions, fires
 * weapons and advances bullets, blood and fade timers. Draw renders the scene with the HUD, the
 * pause overlay and the death overlay. Nearly all state lives in fields shared by the two, and
 * Draw itself changes isUnlFading and drawBloodSplash. The collision helpers take list indices
 * from the loops in Update and can change score, health and the blood list. die runs at the end of
 * every Update, even while paused, and resetAll restores per-game state for a new start.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LivingDead
{
    //The actual main level
    public class MainLevelScreen : Screen
    {

        /// <summary>
        /// Pad state for this frame. Each edge check compares it with oldPadState so that a press
        /// only counts on the frame it begins.
        /// </summary>
        GamePadState currentPadState;
        /// <summary>
        /// Previous frame's pad state, set at the very end of Update. If that assignment moved
        /// earlier, every pressed-now-but-released-before test would stop firing.
        /// </summary>
        GamePadState oldPadState;

        SpriteFont smallArial;

        /// <summary>
        /// Read only by Draw to decide whether the light cone is drawn; resetAll sets it back to
        /// false.
        /// </summary>
        bool lightOn = false;
        /// <summary>
        /// Selected weapon index, kept between 0 and currentGunMax. 0 is the regular gun, 1 the
        /// shotgun, 2 the laser and 3 the five-way laser, matching the switches and firing code in
        /// Update.
        /// </summary>
        int currentGun = 0;
        /// <summary>
        /// Highest selectable weapon index. It is raised to 1, 2 and 3 while the first, second and
        /// fifth unlocks are pending, and only resetAll lowers it.
        /// </summary>
        int currentGunMax = 0;
        /// <summary>
        /// paused switches Update to the menu branch and makes Draw show the pause menu.
        /// pauseKeyDown holds last frame's Start/Back state so checkPauseKey toggles once per
        /// press.
        /// </summary>
        bool paused = false, pauseKeyDown = false;
        /// <summary>
        /// drawBloodSplash is set on every player hit and cleared after one Draw, so the splash
        /// shows for one frame per hit. Draw recomputes isUnlFading from the banner flags.
        /// </summary>
        bool drawBloodSplash = false, isUnlFading = false;
        /// <summary>
        /// Set by die once health is 10 or below. It disables pause-menu input and makes Draw show
        /// the death image instead of the menu.
        /// </summary>
        public bool dead = false;
        /// <summary>
        /// Makes deadSound play once per death even though die runs every frame.
        /// </summary>
        bool deadSoundPlayed = false;

        /// <summary>
        /// Rotation of the projectile that last hit something. addBlood applies it to the first of
        /// its three blood animations.
        /// </summary>
        float bloodRot;

        /// <summary>
        /// Built in the constructor around playerAnimation and the level bounds. Zombies and bosses
        /// receive it, and every contact and firing check reads its Position.
        /// </summary>
        Player player;

        Animation playerAnimation;
        /// <summary>
        /// Replaced on every spawnZombies call. The hit checks read its FrameWidth and FrameHeight
        /// for every zombie, which works because all zombie types share one 128 by 64 frame size.
        /// </summary>
        Animation zombieAnimation;
        Animation aiTurretAnimation;
        Animation laseraiTurretAnimation;
        /// <summary>
        /// Replaced by spawnBossZombie. Boss hit checks and boss firing read its frame size for
        /// every boss.
        /// </summary>
        Animation bossZombieAnimation;

        /// <summary>
        /// Most recently created turret. updateAITurrets aims every AI turret bullet along this
        /// object's Orientation.
        /// </summary>
        AITurret turret;
        /// <summary>
        /// Most recently created laser turret, used the same way by updateLaserAITurrets for
        /// aiming.
        /// </summary>
        LaserAITurret laserturret;

        /// <summary>
        /// Blood animations, added three per hit by addBlood and removed by updateBlood once
        /// inactive.
        /// </summary>
        List<Animation> bloods;
        /// <summary>
        /// Live projectiles, one list per kind. updateBullets advances and prunes each list, and
        /// the zombie and boss loops in Update hit-test them.
        /// </summary>
        List<Bullet> regBullets;
        List<AITBullet> AITBullets;
        List<LaserAITBullet> laserAITBullets;
        List<LaserBullet> laserBullets;
        /// <summary>
        /// Turrets placed by the third and fourth unlocks. Update adds one only when its list is
        /// empty, and the turret update methods drop one whose ammo reaches 0.
        /// </summary>
        List<AITurret> aiTurrets;
        List<LaserAITurret> laseraiTurrets;
        List<BossLaserBullet> bossLaserBullets;

        /// <summary>
        /// Shot timers: each prev field holds the TotalGameTime of the last shot, and a new shot
        /// needs the difference to exceed the matching interval field.
        /// </summary>
        TimeSpan prevPlayerFireTime;
        TimeSpan AITBulletFireTime;
        TimeSpan laserAITBulletFireTime;
        TimeSpan BZFireTime;
        TimeSpan prevAITFireTime;
        TimeSpan prevLaserAITFireTime;
        TimeSpan prevBZFireTime;
        /// <summary>
        /// changeTime and DchangeTime are the 0.3 s repeat delays for moving the pause selection
        /// with the left stick. Up and down each keep their own prev timestamp.
        /// </summary>
        TimeSpan changeTime;
        TimeSpan prevChangeTime;
        TimeSpan DchangeTime;
        TimeSpan DprevChangeTime;

        //zombies and bosses
        List<Zombie> zombies;
        List<BossZombie> bossZombies;
        /// <summary>
        /// Spawn point passed to every Animation.Initialize call for the player, zombies, bosses
        /// and turrets. No code here changes it, so it does not follow the player.
        /// </summary>
        Vector2 playerPosition = new Vector2(100, 100);
        /// <summary>
        /// Target zombie count for the current wave, equal to waveNum times 10.
        /// </summary>
        int numZombies = 0;
        public int kills = 0;
        public int score = 0;
        /// <summary>
        /// Points left until the next score threshold. Update recomputes it each unpaused frame,
        /// and the HUD shows it while score is at most 500000.
        /// </summary>
        int stnu = 0;
        public int waveNum = 0;
        /// <summary>
        /// Pause menu entry: 0 resumes and 1 raises screenEvent. Draw places the selector 80 px
        /// lower per step.
        /// </summary>
        public int pausedSelPos = 0;

        /// <summary>
        /// One generator for all zombie types, created once, so many spawns in a single frame draw
        /// from one sequence.
        /// </summary>
        Random zombieRandom = new Random();

        //values for the night/day effect
        int nightValue = 1;
        /// <summary>
        /// nightValue moves by nightValueInc each time nightDelay runs out, and the sign of
        /// nightValueInc flips at the 0 and 255 limits.
        /// </summary>
        int nightValueInc = 10;
        double nightDelay = 0.01;

        /// <summary>
        /// Death fade: deadBlackValue is the overlay alpha. It rises by deadBlackValueInc each time
        /// deadBlackDelay runs out, and reaching 255 ends the level.
        /// </summary>
        int deadBlackValue = 1;
        int deadBlackValueInc = 1;
        double deadBlackDelay = 0.05;

        /// <summary>
        /// Pulsing alpha for the unlock banner overlay. unlFadeDo steps it, and Draw clamps it to
        /// 0..255.
        /// </summary>
        int unlFadeValue = 1;
        int unlFadeValueInc = 10;
        double unlFadeDelay = 0.01;

        //player animation info
        int playerAniWidth = 128;
        int playerAniHeight = 48;
        int playerFrames = 4;
        int playerFPS = 20;
        /// <summary>
        /// Serves both as the prefilter distance around the player in Update and as the player's
        /// bounding-circle radius.
        /// </summary>
        int playerRadius = 48;

        //zombie animation info
        int zombieAniWidth = 128;
        int zombieAniHeight = 64;
        int zombieFrames = 4;
        int zombieFPS = 20;
        /// <summary>
        /// Bounding-circle radius for every zombie. With a bullet radius of 5, a hit needs the
        /// centres within 53 px.
        /// </summary>
        int zombieRadius = 48;

        //boss animation info
        int bossZombieAniWidth = 128;
        int bossZombieAniHeight = 64;
        /// <summary>
        /// The boss sheet has a single frame, so the boss animation does not cycle.
        /// </summary>
        int bossZombieFrames = 1;
        int bossZombieFPS = 20;
        int bossZombieRadius = 48;

        //boundary
        Rectangle levelBoundary;

        //sprites
        Texture2D background;
        Texture2D playerAniTexture;
        Texture2D zombieAniTexture;
        Texture2D bossZombieAniTexture;
        Texture2D aiTurretAniTexture;
        Texture2D laseraiTurretAniTexture;

        //bullet textures
        Texture2D bulletTex;
        Texture2D laserBulletTex;

        //these are the graphics textures
        Texture2D bloodTex;
        Texture2D lightTex;
        Texture2D nighttimeTex;
        Texture2D waveTex;
        Texture2D killsTex;
        Texture2D scoreTex;
        Texture2D stnuTex;
        Texture2D unl1Tex;
        Texture2D unl2Tex;
        Texture2D unl3Tex;
        Texture2D unl4Tex;
        Texture2D unl5Tex;
        Texture2D unlFade;
        Texture2D hudTex;
        Texture2D bloodSplashTex;
        Texture2D healthTex;
        Texture2D deadBlackTex;
        Texture2D pausedMenu;
        Texture2D menuSelectorTex;
        Texture2D youDiedTex;


        //fire rates
        TimeSpan playerBulletFireTime;

        SoundEffect click;

        //sound effects
        SoundEffect regBulletSound;
        SoundEffect shotGunSound;
        SoundEffect laserBulletSound;
        SoundEffect deadSound;
        SoundEffect musicLoop;
        /// <summary>
        /// Separate looping instance at volume 0.2, because a plain SoundEffect.Play gives no
        /// handle to pause or stop. Gameplay plays it, the pause branch pauses it, and resetAll
        /// stops it.
        /// </summary>
        SoundEffectInstance musicLoopInstance;

        /// <summary>
        /// Pending unlocks, set when score first reaches 30000, 75000, 150000, 250000 and 500000,
        /// and cleared when claimed.
        /// </summary>
        bool unl1 = false;
        bool unl2 = false;
        bool unl3 = false;
        bool unl4 = false;
        bool unl5 = false;

        /// <summary>
        /// Claimed unlocks. Once one is true, the matching pending flag is not set again until
        /// resetAll.
        /// </summary>
        bool unl1used = false;
        bool unl2used = false;
        bool unl3used = false;
        bool unl4used = false;
        bool unl5used = false;

        /// <summary>
        /// Banner flags. Draw shows each unlock image while its flag is set, and claiming the
        /// unlock clears it.
        /// </summary>
        bool drawUnl1 = false;
        bool drawUnl2 = false;
        bool drawUnl3 = false;
        bool drawUnl4 = false;
        bool drawUnl5 = false;

        /// <summary>
        /// Rumble timer. A hit sets vibTime to 0.5 s, and Update counts it down and turns the
        /// motors off at zero.
        /// </summary>
        bool isVibrating = false;
        float vibTime = 0;


        /// <summary>
        /// Loads every texture, sound and font through the given ContentManager, then builds the
        /// player, the 1280 by 720 bounds and the empty entity lists. The event handler goes to
        /// Screen and is raised later to leave the level. Zombie, boss and turret animations are
        /// not created here. Their spawn methods create them before any entity that needs them
        /// exists, so hit checks that read them never run first.
        /// </summary>
        public MainLevelScreen(ContentManager MLscreenContent, EventHandler MLscreenEvent) : base(MLscreenEvent)
        {

            playerAnimation = new Animation();
            playerAniTexture = MLscreenContent.Load<Texture2D>("playerSpriteSheet");
            // Player sheet: four 128 by 48 frames at 20 fps, starting at row 0, at scale 1.
            playerAnimation.Initialize(playerAniTexture, playerPosition, 0, playerAniWidth, playerAniHeight, playerFrames, playerFPS, 1f, true);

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

            background = MLscreenContent.Load<Texture2D>("background3");
            bulletTex = MLscreenContent.Load<Texture2D>("bullet");
            laserBulletTex = MLscreenContent.Load<Texture2D>("laser");
            bloodTex = MLscreenContent.Load<Texture2D>("blood");
            lightTex = MLscreenContent.Load<Texture2D>("light");
            nighttimeTex = MLscreenContent.Load<Texture2D>("nighttime");
            unl1Tex = MLscreenContent.Load<Texture2D>("unl1");
            unl2Tex = MLscreenContent.Load<Texture2D>("unl2");
            unl3Tex = MLscreenContent.Load<Texture2D>("unl3");
            unl4Tex = MLscreenContent.Load<Texture2D>("unl4");
            unl5Tex = MLscreenContent.Load<Texture2D>("unl5");
            unlFade = MLscreenContent.Load<Texture2D>("unlFade");
            waveTex = MLscreenContent.Load<Texture2D>("wave");
            killsTex = MLscreenContent.Load<Texture2D>("kills");
            scoreTex = MLscreenContent.Load<Texture2D>("score");
            stnuTex = MLscreenContent.Load<Texture2D>("stnu");
            hudTex = MLscreenContent.Load<Texture2D>("HUD");
            bloodSplashTex = MLscreenContent.Load<Texture2D>("bloodSplash");
            healthTex = MLscreenContent.Load<Texture2D>("health");
            deadBlackTex = MLscreenContent.Load<Texture2D>("deadBlack");
            pausedMenu = MLscreenContent.Load<Texture2D>("pauseMenu");
            menuSelectorTex = MLscreenContent.Load<Texture2D>("menuSelector");
            youDiedTex = MLscreenContent.Load<Texture2D>("youdied");
            zombieAniTexture = MLscreenContent.Load<Texture2D>("zombieSpriteSheet2");
            bossZombieAniTexture = MLscreenContent.Load<Texture2D>("boss");
            aiTurretAniTexture = MLscreenContent.Load<Texture2D>("turretAni");
            laseraiTurretAniTexture = MLscreenContent.Load<Texture2D>("laserturretAni");

            regBulletSound = MLscreenContent.Load<SoundEffect>("sounds/regBulletSound32");
            shotGunSound = MLscreenContent.Load<SoundEffect>("sounds/shotGunSound");
            laserBulletSound = MLscreenContent.Load<SoundEffect>("sounds/laserBulletSound");
            click = MLscreenContent.Load<SoundEffect>("sounds/click");
            deadSound = MLscreenContent.Load<SoundEffect>("sounds/dead");
            musicLoop = MLscreenContent.Load<SoundEffect>("sounds/loop");

            musicLoopInstance = musicLoop.CreateInstance();
            musicLoopInstance.IsLooped = true;
            musicLoopInstance.Volume = .2f;

            smallArial = MLscreenContent.Load<SpriteFont>("smallArial");

            // The player interval starts at 0 and is overwritten on the first unpaused frame. AI
            // turrets may fire every 0.05 s and laser turrets every 0.1 s.
            playerBulletFireTime = TimeSpan.FromSeconds(0);
            AITBulletFireTime = TimeSpan.FromSeconds(0.05);
            laserAITBulletFireTime = TimeSpan.FromSeconds(0.10);

            // Minimum gap between stick-driven moves of the pause selection.
            changeTime = TimeSpan.FromSeconds(0.30);
            DchangeTime = TimeSpan.FromSeconds(0.30);

        }


        /// <summary>
        /// Advances one frame. Pause handling comes first, so a Start/Back press or a disconnected
        /// pad takes effect in the same frame. Gameplay runs only when unpaused and the system
        /// guide is hidden; otherwise the pause-menu branch runs. die and the copy into oldPadState
        /// happen on both paths.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            currentPadState = GamePad.GetState(Screen.playerOne);

            // A disconnected pad forces pause on every frame. It can only be left through the menu
            // or Start/Back after the pad returns.
            if (!currentPadState.IsConnected)
            { paused = true; }

            checkPauseKey(currentPadState);

            if (!paused && !Guide.IsVisible)
            {
                // Starts the loop on the first frame and resumes it after the pause branch paused
                // it.
                if ((musicLoopInstance.State == SoundState.Stopped) || (musicLoopInstance.State == SoundState.Paused))
                { musicLoopInstance.Play(); }

                // The thresholds are tested in rising order and each one overwrites stnu, so the
                // highest threshold reached wins. With score 80000 the first block sets stnu to
                // -5000, then the 75000 block sets it to 70000, and the higher blocks do not
                // apply. Past 500000 stnu keeps the 250000 block's value, and Draw shows text
                // instead of the number.
                if (score >= 30000)
                {
                    stnu = 75000 - score;
                    // The used flag stops a claimed unlock from reappearing while score stays
                    // above its threshold.
                    if (!unl1used)
                    {
                        unl1 = true;
                        drawUnl1 = true;
                    }
                }
                else
                    stnu = 30000 - score;

                if (score >= 75000)
                {
                    stnu = 150000 - score;
                    if (!unl2used)
                    {
                        unl2 = true;
                        drawUnl2 = true;
                    }
                }
                if (score >= 150000)
                {
                    stnu = 250000 - score;
                    if (!unl3used)
                    {
                        unl3 = true;
                        drawUnl3 = true;
                    }
                }
                if (score >= 250000)
                {
                    stnu = 500000 - score;
                    if (!unl4used)
                    {
                        unl4 = true;
                        drawUnl4 = true;
                    }
                }
                if (score >= 500000)
                {
                    if (!unl5used)
                    {
                        unl5 = true;
                        drawUnl5 = true;
                    }
                }

                // Maps the weapon index to the player's fire mode, and the next switch turns that
                // mode into a shot interval.
                switch (currentGun)
                {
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

                // The regular gun may fire every 0.1 s; every other mode every 0.2 s.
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

                // Both states select row 0 of the player sheet.
                switch (player.playerState)
                {
                    case Player.playerActionState.moving:
                        playerAnimation.frameY = 0;
                        break;
                    case Player.playerActionState.stopped:
                        playerAnimation.frameY = 0;
                        break;
                }

                // While this unlock is pending, currentGunMax is already raised, so the new weapon
                // can be selected before it is claimed. A fresh press of either shoulder claims it
                // for 1000 points and hides the banner. The same press also reaches the weapon
                // cycling below, so a right shoulder press both claims and switches.
                if (unl1)
                {
                    if (((currentPadState.Buttons.RightShoulder == ButtonState.Pressed) && (oldPadState.Buttons.RightShoulder == ButtonState.Released)) || ((currentPadState.Buttons.LeftShoulder == ButtonState.Pressed) && (oldPadState.Buttons.LeftShoulder == ButtonState.Released)))
                    {
                        unl1used = true;
                        drawUnl1 = false;
                        score += 1000;
                        unl1 = false;
                    }
                    currentGunMax = 1;
                }
                // Same rule for the second unlock. If both are pending, one press claims both and
                // currentGunMax ends at 2.
                if (unl2)
                {
                    if (((currentPadState.Buttons.RightShoulder == ButtonState.Pressed) && (oldPadState.Buttons.RightShoulder == ButtonState.Released)) || ((currentPadState.Buttons.LeftShoulder == ButtonState.Pressed) && (oldPadState.Buttons.LeftShoulder == ButtonState.Released)))
                    {
                        unl2used = true;
                        drawUnl2 = false;
                        score += 1000;
                        unl2 = false;
                    }
                    currentGunMax = 2;
                }
                // Turret unlocks are claimed by pulling either trigger past 0.7, and no edge test
                // is needed because the pending flag clears on the first frame. A turret is placed
                // at the player's position only when none of that kind exists, but the points and
                // the claim apply either way.
                if (((currentPadState.Triggers.Left >= .7) || (currentPadState.Triggers.Right >= .7)))
                {
                    if (unl3)
                    {
                        unl3used = true;
                        drawUnl3 = false;
                        score += 1000;
                        if (aiTurrets.Count < 1)
                            addAITurret(player.Position, gameTime);
                        unl3 = false;
                    }
                }
                // Same trigger rule for the laser turret. One pull claims the third and fourth
                // unlocks together when both are pending.
                if (((currentPadState.Triggers.Left >= .7) || (currentPadState.Triggers.Right >= .7)))
                {
                    if (unl4)
                    {
                        unl4used = true;
                        drawUnl4 = false;
                        score += 1000;
                        if (laseraiTurrets.Count < 1)
                            addLaserAITurret(player.Position, gameTime);
                        unl4 = false;
                    }
                }
                // The fifth unlock raises currentGunMax to 3, making the five-way laser
                // selectable.
                if (unl5)
                {
                    if (((currentPadState.Buttons.RightShoulder == ButtonState.Pressed) && (oldPadState.Buttons.RightShoulder == ButtonState.Released)) || ((currentPadState.Buttons.LeftShoulder == ButtonState.Pressed) && (oldPadState.Buttons.LeftShoulder == ButtonState.Released)))
                    {
                        unl5used = true;
                        drawUnl5 = false;
                        score += 1000;
                        unl5 = false;
                    }
                    currentGunMax = 3;
                }

                // The right shoulder steps forward and wraps to 0 after currentGunMax. With a max
                // of 2 the order is 0, 1, 2, 0.
                if (currentPadState.Buttons.RightShoulder == ButtonState.Pressed && oldPadState.Buttons.RightShoulder == ButtonState.Released)
                {
                    if (currentGun < currentGunMax)
                        currentGun++;
                    else
                        currentGun = 0;
                }
                // The left shoulder steps back and wraps from 0 to currentGunMax.
                if (currentPadState.Buttons.LeftShoulder == ButtonState.Pressed && oldPadState.Buttons.LeftShoulder == ButtonState.Released)
                {
                    if (currentGun > 0)
                        currentGun--;
                    else
                        currentGun = currentGunMax;
                }


                // An empty zombie list starts the next wave with ten zombies per wave number, so
                // wave 3 gets 30. waveNum starts at 0 and the list starts empty, so the first
                // unpaused frame begins wave 1.
                if (zombies.Count <= 0)
                {
                    waveNum++;
                    numZombies = waveNum * 10;

                    while (zombies.Count < numZombies)
                        spawnZombies();
                }

                // While the wave number is a multiple of 10, a boss spawns whenever none is alive.
                // waveNum is at least 1 by now, so the initial 0 never reaches this test.
                if (waveNum % 10 == 0)
                {
                    if (bossZombies.Count < 1)
                        spawnBossZombie();
                }

                //check all zombies for each type of collision
                for (int i = 0; i < zombies.Count; i++)
                {
                    // Each zombie moves first. Then every projectile within 64 px of its raw
                    // position goes to the precise check, which shifts the zombie by half a frame.
                    zombies[i].Update(gameTime);
                    for (int j = 0; j < regBullets.Count; j++)
                    {
                        if (Vector2.Distance(regBullets[j].Position, zombies[i].Position) <= 64)
                        {
                            checkRegBulletCollision(i, j);
                        }
                    }
                    for (int j = 0; j < AITBullets.Count; j++)
                    {
                        if (Vector2.Distance(AITBullets[j].Position, zombies[i].Position) <= 64)
                        {
                            checkAITBulletCollision(i, j);
                        }
                    }
                    for (int j = 0; j < laserAITBullets.Count; j++)
                    {
                        if (Vector2.Distance(laserAITBullets[j].Position, zombies[i].Position) <= 64)
                        {
                            checkLaserAITBulletCollision(i, j);
                        }
                    }
                    for (int j = 0; j < laserBullets.Count; j++)
                    {
                        if (Vector2.Distance(laserBullets[j].Position, zombies[i].Position) <= 64)
                        {
                            checkLaserBulletCollision(i, j);
                        }
                    }
                    // For each turret with this zombie in range, the turret update runs. Its
                    // shared timer allows at most one AI turret shot per 0.05 s, however many
                    // zombies are in range.
                    for (int j = 0; j < aiTurrets.Count; j++)
                    {
                        if (Vector2.Distance(zombies[i].Position, aiTurrets[j].Position) <= aiTurrets[j].range)
                        {
                            updateAITurrets(gameTime);
                        }
                    }
                    for (int j = 0; j < laseraiTurrets.Count; j++)
                    {
                        if (Vector2.Distance(zombies[i].Position, laseraiTurrets[j].Position) <= laseraiTurrets[j].range)
                        {
                            updateLaserAITurrets(gameTime);
                        }
                    }
                    // Contact damage needs the raw distance within playerRadius (48) and then
                    // overlapping offset circles. It repeats on every frame the zombie stays that
                    // close.
                    if (Vector2.Distance(zombies[i].Position, player.Position) <= playerRadius)
                    {
                        checkHumanCollision(i);
                    }
                    // Stepping i back after RemoveAt keeps the zombie that shifted into slot i
                    // from being skipped. A kill adds 100 points on top of the points per hit.
                    if (zombies[i].health <= 0) //remove zombie if it has no health
                    {
                        zombies.RemoveAt(i);
                        i--;
                        kills += 1;
                        score += 100;
                    }

                }//end of for loop zombie collision checking

                //check all boss zomies for collision
                for (int i = 0; i < bossZombies.Count; i++)
                {
                    // The boss moves and may fire through updateBossZombie before its hit checks
                    // run.
                    bossZombies[i].Update(gameTime);
                    updateBossZombie(gameTime, i);

                    for (int j = 0; j < regBullets.Count; j++)
                    {
                        // Regular bullets are prefiltered at 128 px around a boss, laser bullets
                        // at 64 px.
                        if (Vector2.Distance(regBullets[j].Position, bossZombies[i].Position) <= 128)
                        {
                            BZcheckRegBulletCollision(i, j);

                        }
                    }

                    for (int j = 0; j < laserBullets.Count; j++)
                    {
                        if (Vector2.Distance(laserBullets[j].Position, bossZombies[i].Position) <= 64)
                        {
                            BZcheckLaserBulletCollision(i, j);

                        }
                    }

                    // This runs once per living boss, so each boss laser near the player is tested
                    // once for every boss alive.
                    for (int j = 0; j < bossLaserBullets.Count; j++)
                    {
                        if (Vector2.Distance(bossLaserBullets[j].Position, player.Position) <= (playerRadius))
                        {
                            BZcheckLaserHumanCollision(i, j);

                        }
                    }

                    if (Vector2.Distance(bossZombies[i].Position, player.Position) <= (playerRadius))
                    {
                        BZcheckHumanCollision(i);
                    }



                    // A boss kill is worth 10000 points.
                    if (bossZombies[i].health <= 0) //remove zombie if it has no health
                    {
                        bossZombies.RemoveAt(i);
                        i--;
                        kills += 1;
                        score += 10000;
                    }

                }


                //fire main weapon
                if (gameTime.TotalGameTime - prevPlayerFireTime > playerBulletFireTime)
                {

                    // The timestamp advances whenever the interval passes, even if the stick is
                    // idle. Pushing the stick therefore fires at the next interval boundary, which
                    // can be up to one interval later.
                    prevPlayerFireTime = gameTime.TotalGameTime;

                    // Firing needs the right stick pushed beyond length 0.4.
                    if (currentPadState.ThumbSticks.Right.Length() > 0.4f)
                    {
                        if (currentGun == 0)
                        {
                            // Shots start half a player frame up and left of player.Position. With
                            // 128 by 48 frames that is 64 px left and 24 px up.
                            addBullet(new Vector2(player.Position.X - playerAnimation.FrameWidth / 2, player.Position.Y - playerAnimation.FrameHeight / 2), player);
                            regBulletSound.Play(0.05f, 0.0f, 0.0f);
                        }
                        else if (currentGun == 1)
                        {
                            addShotGunBullet(new Vector2(player.Position.X - playerAnimation.FrameWidth / 2, player.Position.Y - playerAnimation.FrameHeight / 2), player);
                            shotGunSound.Play(0.1f, 0.0f, 0.0f);
                        }
                        else if (currentGun == 2)
                        {
                            addLaserBullet(new Vector2(player.Position.X - playerAnimation.FrameWidth / 2, player.Position.Y - playerAnimation.FrameHeight / 2), player);
                            laserBulletSound.Play(0.1f, 0.0f, 0.0f);
                        }
                        else if (currentGun == 3)
                        {
                            // The five-way laser plays the laser sound three times at volume 0.05.
                            addLaserShotBullet(new Vector2(player.Position.X - playerAnimation.FrameWidth / 2, player.Position.Y - playerAnimation.FrameHeight / 2), player);
                            laserBulletSound.Play(0.05f, 0.0f, 0.0f);
                            laserBulletSound.Play(0.05f, 0.0f, 0.0f);
                            laserBulletSound.Play(0.05f, 0.0f, 0.0f);
                        }
                        
                    }
                }

                // Counts the 0.5 s rumble down by elapsed game time and stops the motors once it
                // runs out.
                if (isVibrating == true)
                {
                    vibTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (vibTime <= 0)
                    {
                        GamePad.SetVibration(Screen.playerOne, 0, 0);
                        isVibrating = false;
                    }
                }


                //update akk the things
                unlFadeDo(gameTime);
                // Fades, projectiles, blood and the player advance after all hit checks, so
                // projectiles marked inactive by a hit are removed in the same frame.
                nightDay(gameTime);
                updateBullets();
                updateBlood(gameTime);
                player.Update(gameTime);
                base.Update(gameTime);
            }
            else
            {
                // In the pause branch, rumble and music stop, and menu input is read only while
                // the player is alive.
                GamePad.SetVibration(Screen.playerOne, 0, 0);
                musicLoopInstance.Pause();

                if (dead == false)
                {
                    // The D-pad moves on a fresh press, and a held left stick repeats every 0.3 s.
                    // With two entries, moving up from 0 wraps to 1.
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
                    // Down is handled the same way but with its own stick timer, so up and down
                    // repeats do not share one delay.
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

                    // A on entry 1 raises screenEvent without calling resetAll; on entry 0 it
                    // resumes play.
                    if (currentPadState.Buttons.A == ButtonState.Pressed && oldPadState.Buttons.A == ButtonState.Released)
                    {
                        if (pausedSelPos == 1)
                            screenEvent(this, new EventArgs());//go to main menu
                        else
                            paused = false;
                    }

                }
            }

            // Runs whether or not the game is paused, because die sets paused itself and must keep
            // the death fade moving.
            die(gameTime);

            // Must stay last so that every edge test this frame compared against the previous
            // frame.
            oldPadState = currentPadState;
        }


        /// <summary>
        /// Draws back to front: background, projectiles, turrets, player, zombies and bosses, then
        /// blood above them and the light. After that come the HUD, unlock banners, counters, hit
        /// splash, death fade and pause menu. It also updates isUnlFading and clears
        /// drawBloodSplash, so both flags depend on Draw being called every frame.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(background, Vector2.Zero, Color.White);

            //bullet and blood drawing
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
            foreach (AITurret a in aiTurrets)
            {
                a.Draw(spriteBatch);
            }
            foreach (LaserAITurret a in laseraiTurrets)
            {
                a.Draw(spriteBatch);
            }
            //player and zombie drawing
            player.Draw(spriteBatch);
            foreach (Zombie z in zombies)
            {
                z.Draw(spriteBatch);
            }
            foreach (BossZombie bz in bossZombies)
            {
                bz.Draw(spriteBatch);
            }

            for (int i = 0; i < bloods.Count; i++)
            {
                bloods[i].Draw(spriteBatch);
            }

            // The light uses the same half-frame offset as bullets. It is rotated by
            // player.Orientation about the middle of its left edge, so it extends the way the
            // player faces.
            if (lightOn)
                spriteBatch.Draw(lightTex, new Rectangle((int)player.Position.X - playerAnimation.FrameWidth / 2, (int)player.Position.Y - playerAnimation.FrameHeight / 2, lightTex.Width, lightTex.Height), null, Color.White, player.Orientation, new Vector2(0, lightTex.Height / 2), SpriteEffects.None, 0f);

            spriteBatch.Draw(hudTex, Vector2.Zero, Color.White);

            // All banners share one spot, so with several pending the later ones draw over the
            // earlier ones. Any drawn banner switches on the pulsing overlay.
            if (drawUnl1)
            {
                isUnlFading = true;
                spriteBatch.Draw(unl1Tex, new Vector2(407,648), Color.White);
            }
            if (drawUnl2)
            {
                isUnlFading = true;
                spriteBatch.Draw(unl2Tex, new Vector2(407,648), Color.White);
            }
            if (drawUnl3)
            {
                isUnlFading = true;
                spriteBatch.Draw(unl3Tex, new Vector2(407, 648), Color.White);
            }
            if (drawUnl4)
            {
                isUnlFading = true;
                spriteBatch.Draw(unl4Tex, new Vector2(407, 648), Color.White);
            }
            if (drawUnl5)
            {
                isUnlFading = true;
                spriteBatch.Draw(unl5Tex, new Vector2(407, 648), Color.White);
            }

            if (!drawUnl1 && !drawUnl2 && !drawUnl3 && !drawUnl4 && !drawUnl5)
                isUnlFading = false;

            // The alpha is clamped because unlFadeValue can step past 0 or 255 before unlFadeDo
            // reverses it.
            if (isUnlFading)
                spriteBatch.Draw(unlFade, new Vector2(407, 648), new Color(255, 255, 255, MathHelper.Clamp(unlFadeValue, 0, 255)));
            //most of the text is displayed here
            for (int i = 0; i < (int)player.health / 10; i++)
                spriteBatch.Draw(healthTex, new Vector2(491 + 30*i, 11), Color.White);

            spriteBatch.Draw(waveTex, new Vector2(290, 43), Color.White);
            spriteBatch.DrawString(smallArial, "" + waveNum, new Vector2(360, 40), Color.White);

            spriteBatch.Draw(scoreTex, new Vector2(15, 43), Color.White);
            spriteBatch.DrawString(smallArial, "" + score, new Vector2(95, 40), Color.White);


            //if total score is not yet 500,000 draw score to next unlock or say they hit the cap
            if (score <= 500000)
            {
                // stnu is shown up to and including 500000, where it reads 0.
                spriteBatch.Draw(stnuTex, new Vector2(840, 43), Color.White);
                spriteBatch.DrawString(smallArial, "" + stnu, new Vector2(1110, 40), Color.White);
            }
            else
            {
                spriteBatch.DrawString(smallArial, "Everything Unlocked!", new Vector2(840, 40), Color.White);
            }

            // draw the blood splash when he player is hit
            if (drawBloodSplash == true)
            {
                // Cleared right after drawing, so each hit shows the splash for one frame;
                // continuous contact keeps it showing.
                spriteBatch.Draw(bloodSplashTex, Vector2.Zero, Color.White);
                drawBloodSplash = false;
            }


            // The death overlay is drawn every frame with alpha from deadBlackValue, which stays
            // at 1 until die starts the fade.
            spriteBatch.Draw(deadBlackTex, new Rectangle(0, 0, deadBlackTex.Width, deadBlackTex.Height), new Color(255, 255, 255, MathHelper.Clamp(deadBlackValue, 0, 255)));

            if (dead)
                spriteBatch.Draw(youDiedTex, Vector2.Zero, Color.White);


            if (paused == true)
            {
                if (dead == false)
                {


                    // The pause screen draws deadBlackTex fully opaque, then the menu, then the
                    // selector at y 294 for entry 0 or y 374 for entry 1.
                    spriteBatch.Draw(deadBlackTex, Vector2.Zero, Color.White);
                    spriteBatch.Draw(pausedMenu, Vector2.Zero, Color.White);
                    spriteBatch.Draw(menuSelectorTex, new Vector2(340, 294 + 80 * pausedSelPos), Color.White);

                }

            }



            base.Draw(spriteBatch);
        }

        //bounding circle collion detector
        public static bool BoundingCircle(Vector2 cir1, int radius1, Vector2 cir2, int radius2)
        {
            // Two circles overlap when the distance between their centres is at most the sum of
            // the radii, so touching counts. For example, centres 50 apart with radii 5 and 48
            // overlap, since 50 ≤ 53.
            if (Vector2.Distance(cir1, cir2) <= (radius1 + radius2))
                return true;
            return false;
        }

        //check the player and zombie collision
        public void checkHumanCollision(int i)
        {
            // The zombie centre is shifted by half its frame (64, 32) while the player keeps its
            // raw position, and the radii sum to 96. Damage is applied on every call, which means
            // every frame of contact. Health at 0 or below clears player.active, while die already
            // reacts at 10 or below.
            if (BoundingCircle(new Vector2(zombies[i].Position.X - zombieAnimation.FrameWidth / 2, zombies[i].Position.Y - zombieAnimation.FrameHeight / 2), zombieRadius, player.Position, playerRadius))
            {
                player.health -= zombies[i].damage;
                GamePad.SetVibration(Screen.playerOne, 0, 1f);
                isVibrating = true;
                vibTime = .5f;
                drawBloodSplash = true;

                if (player.health <= 0)
                    player.active = false;
            }
        }
        /// <summary>
        /// Here j is the zombie index and i the bullet index, in the order Update passes them. The
        /// active test keeps a spent bullet from hitting again before updateBullets removes it. A
        /// hit adds blood at the zombie, deals the bullet's damage and scores 10.
        /// </summary>
        public void checkRegBulletCollision(int j, int i)
        {
            if (regBullets[i].active && BoundingCircle(new Vector2(regBullets[i].Position.X - bulletTex.Width / 2, regBullets[i].Position.Y - bulletTex.Height / 2), 5, new Vector2(zombies[j].Position.X - zombieAnimation.FrameWidth / 2, zombies[j].Position.Y - zombieAnimation.FrameHeight / 2), zombieRadius))
            {
                bloodRot = regBullets[i].rotation;
                addBlood(new Vector2(zombies[j].Position.X, zombies[j].Position.Y));
                zombies[j].health -= regBullets[i].damage;
                regBullets[i].active = false;
                score += 10;
            }
        }
        /// <summary>
        /// Player lasers use radius 7 and are not deactivated by a hit. One laser keeps dealing
        /// damage, adding blood and scoring 10 on every frame it overlaps a zombie, and it can go
        /// on to others.
        /// </summary>
        public void checkLaserBulletCollision(int j, int i)
        {
            if (BoundingCircle(new Vector2(laserBullets[i].Position.X - laserBulletTex.Width / 2, laserBullets[i].Position.Y - laserBulletTex.Height / 2), 7, new Vector2(zombies[j].Position.X - zombieAnimation.FrameWidth / 2, zombies[j].Position.Y - zombieAnimation.FrameHeight / 2), zombieRadius))
            {
                bloodRot = laserBullets[i].rotation;
                addBlood(new Vector2(zombies[j].Position.X, zombies[j].Position.Y));
                zombies[j].health -= laserBullets[i].damage;
                score += 10;
            }
        }
        /// <summary>
        /// AI turret bullets follow the regular-bullet rule: each one is spent on its first hit,
        /// and it scores 5.
        /// </summary>
        public void checkAITBulletCollision(int j, int i)
        {
            if (AITBullets[i].active && BoundingCircle(new Vector2(AITBullets[i].Position.X - bulletTex.Width / 2, AITBullets[i].Position.Y - bulletTex.Height / 2), 5, new Vector2(zombies[j].Position.X - zombieAnimation.FrameWidth / 2, zombies[j].Position.Y - zombieAnimation.FrameHeight / 2), zombieRadius))
            {
                bloodRot = AITBullets[i].rotation;
                addBlood(new Vector2(zombies[j].Position.X, zombies[j].Position.Y));
                zombies[j].health -= AITBullets[i].damage;
                AITBullets[i].active = false;
                score += 5;
            }
        }
        /// <summary>
        /// Turret lasers stay active after a hit like player lasers, scoring 5 per frame of
        /// overlap.
        /// </summary>
        public void checkLaserAITBulletCollision(int j, int i)
        {
            if (BoundingCircle(new Vector2(laserAITBullets[i].Position.X - laserBulletTex.Width / 2, laserAITBullets[i].Position.Y - laserBulletTex.Height / 2), 7, new Vector2(zombies[j].Position.X - zombieAnimation.FrameWidth / 2, zombies[j].Position.Y - zombieAnimation.FrameHeight / 2), zombieRadius))
            {
                bloodRot = laserAITBullets[i].rotation;
                addBlood(new Vector2(zombies[j].Position.X, zombies[j].Position.Y));
                zombies[j].health -= laserAITBullets[i].damage;
                score += 5;
            }
        }



        /// <summary>
        /// Tests boss laser i against the player, shifting both centres by half a frame, with radii
        /// 7 and 48. The laser stays active, so its damage, blood, rumble and splash repeat on
        /// every frame of overlap.
        /// </summary>
        public void BZcheckLaserHumanCollision(int j, int i)
        {
            if (BoundingCircle(new Vector2(bossLaserBullets[i].Position.X - laserBulletTex.Width / 2, bossLaserBullets[i].Position.Y - laserBulletTex.Height / 2), 7, new Vector2(player.Position.X - playerAnimation.FrameWidth / 2, player.Position.Y - playerAnimation.FrameHeight / 2), playerRadius))
            {
                bloodRot = bossLaserBullets[i].rotation;
                addBlood(new Vector2(player.Position.X, player.Position.Y));
                GamePad.SetVibration(Screen.playerOne, 0, 1f);
                isVibrating = true;
                vibTime = .5f;
                drawBloodSplash = true;
                player.health -= bossLaserBullets[i].damage;
            }
        }
        /// <summary>
        /// Boss contact follows the zombie contact rule, using bossZombieRadius and the boss's half
        /// frame.
        /// </summary>
        public void BZcheckHumanCollision(int i)
        {
            if (BoundingCircle(new Vector2(bossZombies[i].Position.X - bossZombieAnimation.FrameWidth / 2, bossZombies[i].Position.Y - bossZombieAnimation.FrameHeight / 2), bossZombieRadius, player.Position, playerRadius))
            {
                player.health -= bossZombies[i].damage;
                GamePad.SetVibration(Screen.playerOne, 0, 1f);
                isVibrating = true;
                vibTime = .5f;
                drawBloodSplash = true;

                if (player.health <= 0)
                    player.active = false;
            }
        }
        /// <summary>
        /// A regular bullet that hits a boss is spent and scores 10.
        /// </summary>
        public void BZcheckRegBulletCollision(int j, int i)
        {
            if (regBullets[i].active && BoundingCircle(new Vector2(regBullets[i].Position.X - bulletTex.Width / 2, regBullets[i].Position.Y - bulletTex.Height / 2), 5, new Vector2(bossZombies[j].Position.X - bossZombieAnimation.FrameWidth / 2, bossZombies[j].Position.Y - bossZombieAnimation.FrameHeight / 2), bossZombieRadius))
            {
                bloodRot = regBullets[i].rotation;
                addBlood(new Vector2(bossZombies[j].Position.X, bossZombies[j].Position.Y));
                bossZombies[j].health -= regBullets[i].damage;
                regBullets[i].active = false;
                score += 10;
            }
        }
        /// <summary>
        /// A player laser is not spent on a boss hit and scores 10 per frame of overlap.
        /// </summary>
        public void BZcheckLaserBulletCollision(int j, int i)
        {
            if (BoundingCircle(new Vector2(laserBullets[i].Position.X - laserBulletTex.Width / 2, laserBullets[i].Position.Y - laserBulletTex.Height / 2), 7, new Vector2(bossZombies[j].Position.X - bossZombieAnimation.FrameWidth / 2, bossZombies[j].Position.Y - bossZombieAnimation.FrameHeight / 2), bossZombieRadius))
            {
                bloodRot = laserBullets[i].rotation;
                addBlood(new Vector2(bossZombies[j].Position.X, bossZombies[j].Position.Y));
                bossZombies[j].health -= laserBullets[i].damage;
                score += 10;
            }
        }

        //adding a blood animation
        public void addBlood(Vector2 position)
        {
            // Each hit adds three blood animations with 256 by 128 frames, four frames at 20 fps
            // and half scale. Only the first gets bloodRot. The other two sit at X times 1.01 and
            // 1.02, so the offset grows with X: at X 500 they land at 505 and 510. All three pass
            // false as the last argument, and updateBlood removes each one once its Active turns
            // false.
            Animation bloodAnimation = new Animation();
            Animation bloodAnimation2 = new Animation();
            Animation bloodAnimation3 = new Animation();
            bloodAnimation.Rotation = bloodRot;
            bloodAnimation.Initialize(bloodTex, position, 0, 256, 128, 4, 20, .5f, false);
            bloodAnimation2.Initialize(bloodTex, new Vector2(position.X * 1.01f, position.Y), 0, 256, 128, 4, 20, .5f, false);
            bloodAnimation3.Initialize(bloodTex, new Vector2(position.X * 1.02f, position.Y), 0, 256, 128, 4, 20, .5f, false);
            bloods.Add(bloodAnimation);
            bloods.Add(bloodAnimation2);
            bloods.Add(bloodAnimation3);
        }

        //update the blood animation, in order to actually draw it
        public void updateBlood(GameTime gameTime)
        {
            // Forward loop that steps i back after RemoveAt so no entry is skipped. Blood updates
            // only while unpaused but is drawn every frame, so it stays frozen on the pause
            // screen.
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

        //add various bullets
        public void addBullet(Vector2 position, Entity ent)
        {
            // The rotation is copied from the firing entity's Orientation before Initialize, the
            // same order every add method here follows.
            Bullet b = new Bullet();
            b.rotation = ent.Orientation;
            b.Initialize(bulletTex, position);
            regBullets.Add(b);
        }
        public void addLaserBullet(Vector2 position, Entity ent)
        {
            LaserBullet b = new LaserBullet();
            b.rotation = ent.Orientation;
            b.Initialize(laserBulletTex, position);
            laserBullets.Add(b);
        }
        /// <summary>
        /// Boss lasers reuse the laser texture but go in their own list, which is tested only
        /// against the player.
        /// </summary>
        public void addBossLaserBullet(Vector2 position, Entity ent)
        {
            BossLaserBullet b = new BossLaserBullet();
            b.rotation = ent.Orientation;
            b.Initialize(laserBulletTex, position);
            bossLaserBullets.Add(b);
        }
        public void addAITBullet(Vector2 position, Entity ent)
        {
            AITBullet b = new AITBullet();
            b.rotation = ent.Orientation;
            b.Initialize(bulletTex, position);
            AITBullets.Add(b);
        }
        public void addLaserAITBullet(Vector2 position, Entity ent)
        {
            LaserAITBullet b = new LaserAITBullet();
            b.rotation = ent.Orientation;
            b.Initialize(laserBulletTex, position);
            laserAITBullets.Add(b);
        }

        //add the 5 shotgun bullets
        public void addShotGunBullet(Vector2 position, Entity ent)
        {
            // One pellet flies straight. The other four get Orientation plus NextDouble()/2 minus
            // 0.25, a spread in [-0.25, 0.25) radians; a draw of 0.9 gives +0.2. All five start at
            // the same position, and a new Random is created for each shot.
            Bullet b = new Bullet();
            Bullet b2 = new Bullet();
            Bullet b3 = new Bullet();
            Bullet b4 = new Bullet();
            Bullet b5 = new Bullet();

            Random rnd = new Random();
            b.rotation = ent.Orientation;
            b2.rotation = (float)(ent.Orientation + rnd.NextDouble() / 2 - .25);
            b3.rotation = (float)(ent.Orientation + rnd.NextDouble() / 2 - .25);
            b4.rotation = (float)(ent.Orientation + rnd.NextDouble() / 2 - .25);
            b5.rotation = (float)(ent.Orientation + rnd.NextDouble() / 2 - .25);

            b.Initialize(bulletTex, position);
            b2.Initialize(bulletTex, position);
            b3.Initialize(bulletTex, position);
            b4.Initialize(bulletTex, position);
            b5.Initialize(bulletTex, position);

            regBullets.Add(b);
            regBullets.Add(b2);
            regBullets.Add(b3);
            regBullets.Add(b4);
            regBullets.Add(b5);
        }
        public void addLaserShotBullet(Vector2 position, Entity ent)
        {
            // Same five-way spread as the shotgun, using laser bullets, which are not spent on
            // hits.
            LaserBullet b = new LaserBullet();
            LaserBullet b2 = new LaserBullet();
            LaserBullet b3 = new LaserBullet();
            LaserBullet b4 = new LaserBullet();
            LaserBullet b5 = new LaserBullet();

            Random rnd = new Random();
            b.rotation = ent.Orientation;
            b2.rotation = (float)(ent.Orientation + rnd.NextDouble() / 2 - .25);
            b3.rotation = (float)(ent.Orientation + rnd.NextDouble() / 2 - .25);
            b4.rotation = (float)(ent.Orientation + rnd.NextDouble() / 2 - .25);
            b5.rotation = (float)(ent.Orientation + rnd.NextDouble() / 2 - .25);

            b.Initialize(laserBulletTex, position);
            b2.Initialize(laserBulletTex, position);
            b3.Initialize(laserBulletTex, position);
            b4.Initialize(laserBulletTex, position);
            b5.Initialize(laserBulletTex, position);

            laserBullets.Add(b);
            laserBullets.Add(b2);
            laserBullets.Add(b3);
            laserBullets.Add(b4);
            laserBullets.Add(b5);
        }

        //update all the bullets
        public void updateBullets()
        {
            // Walking from the end lets RemoveAt drop spent projectiles without skipping the next
            // one. A projectile leaves its list only after its own Update or a hit sets active to
            // false.
            for (int i = regBullets.Count - 1; i >= 0; i--)
            {
                regBullets[i].Update();
                if (regBullets[i].active == false)
                {
                    regBullets.RemoveAt(i);
                }
            }
            for (int i = AITBullets.Count - 1; i >= 0; i--)
            {
                AITBullets[i].Update();
                if (AITBullets[i].active == false)
                {
                    AITBullets.RemoveAt(i);
                }
            }
            for (int i = laserAITBullets.Count - 1; i >= 0; i--)
            {
                laserAITBullets[i].Update();
                if (laserAITBullets[i].active == false)
                {
                    laserAITBullets.RemoveAt(i);
                }
            }
            for (int i = laserBullets.Count - 1; i >= 0; i--)
            {
                laserBullets[i].Update();
                if (laserBullets[i].active == false)
                {
                    laserBullets.RemoveAt(i);
                }
            }
            for (int i = bossLaserBullets.Count - 1; i >= 0; i--)
            {
                bossLaserBullets[i].Update();
                if (bossLaserBullets[i].active == false)
                {
                    bossLaserBullets.RemoveAt(i);
                }
            }
        }

        //add and update the ai turrets
        public void addAITurret(Vector2 pos, GameTime gameTime)
        {
            // Replaces aiTurretAnimation and turret, both of which the firing code reads. The
            // animation is built at the playerPosition field and then the turret is moved to pos;
            // it uses 128 by 128 frames, four at 10 fps. Update runs once before the turret joins
            // the list.
            aiTurretAnimation = new Animation();
            aiTurretAnimation.Initialize(aiTurretAniTexture, playerPosition, 0, 128, 128, 4, 10, 1f, true);
            turret = new AITurret(levelBoundary, zombies, aiTurretAnimation);
            turret.Position = pos;
            turret.Update(gameTime);
            aiTurrets.Add(turret);
        }
        public void addLaserAITurret(Vector2 pos, GameTime gameTime)
        {
            laseraiTurretAnimation = new Animation();
            laseraiTurretAnimation.Initialize(laseraiTurretAniTexture, playerPosition, 0, 128, 128, 4, 5, 1f, true);
            laserturret = new LaserAITurret(levelBoundary, zombies, laseraiTurretAnimation);
            laserturret.Position = pos;
            laserturret.Update(gameTime);
            laseraiTurrets.Add(laserturret);
        }
        public void updateAITurrets(GameTime gameTime)
        {

            // When the shared 0.05 s interval has passed, the turret updates and fires one bullet
            // from 64 px up and left of its position, aimed along turret's Orientation, then loses
            // one ammo. A turret whose ammo is 0 or less is removed in the same pass.
            for (int i = 0; i < aiTurrets.Count; i++)
            {
                if (gameTime.TotalGameTime - prevAITFireTime > AITBulletFireTime)
                {
                    aiTurrets[i].Update(gameTime);
                    prevAITFireTime = gameTime.TotalGameTime;
                    addAITBullet(new Vector2(aiTurrets[i].Position.X - aiTurretAnimation.FrameWidth / 2, aiTurrets[i].Position.Y - aiTurretAnimation.FrameHeight / 2), turret);
                    aiTurrets[i].ammo -= 1;
                    regBulletSound.Play(0.05f, 0.0f, 0.0f);
                }

                if (aiTurrets[i].ammo <= 0)
                    aiTurrets.RemoveAt(i);
            }
        }
        /// <summary>
        /// Same pattern for laser turrets, with a 0.1 s interval, a louder sound and a 5 fps
        /// animation.
        /// </summary>
        public void updateLaserAITurrets(GameTime gameTime)
        {
            for (int i = 0; i < laseraiTurrets.Count; i++)
            {
                if (gameTime.TotalGameTime - prevLaserAITFireTime > laserAITBulletFireTime)
                {
                    laseraiTurrets[i].Update(gameTime);
                    prevLaserAITFireTime = gameTime.TotalGameTime;
                    addLaserAITBullet(new Vector2(laseraiTurrets[i].Position.X - laseraiTurretAnimation.FrameWidth / 2, laseraiTurrets[i].Position.Y - laseraiTurretAnimation.FrameHeight / 2), laserturret);
                    laseraiTurrets[i].ammo -= 1;
                    laserBulletSound.Play(0.2f, 0.0f, 0.0f);
                }

                if (laseraiTurrets[i].ammo <= 0)
                    laseraiTurrets.RemoveAt(i);
            }
        }

        // day/night fading
        public void nightDay(GameTime gameTime)
        {
            // Counts 0.01 s down, then steps nightValue by ±10 and flips direction at 255 or 0.
            // From 1 it climbs 1, 11, …, 251, 261, and the flip then sends it back down. At most
            // one step happens per call, so below 100 updates per second the frame rate sets the
            // pace.
            nightDelay -= gameTime.ElapsedGameTime.TotalSeconds;
            if (nightDelay <= 0)
            {
                nightDelay = .01;
                nightValue += nightValueInc;
            }
            if (nightValue >= 255 || nightValue <= 0)
            {
                nightValueInc *= -1;
            }
        }
        //unlock fading
        public void unlFadeDo(GameTime gameTime)
        {
            // Same stepping pattern as nightDay. The 0..255 clamp in Draw hides any overshoot.
            unlFadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;
            if (unlFadeDelay <= 0)
            {
                unlFadeDelay = .01;
                unlFadeValue += unlFadeValueInc;
            }
            if (unlFadeValue >= 255 || unlFadeValue <= 0)
            {
                unlFadeValueInc *= -1;
            }
        }

        //spawn zombies
        public void spawnZombies()
        {
            // Next(1) always returns 0, so waves 1 to 4 spawn only type 0. Each later test
            // replaces the earlier draw: types 0–1 from wave 5, 0–2 from wave 10 and 0–3 from wave
            // 20.
            int type = zombieRandom.Next(1);
            Zombie zom;

            if (waveNum >= 5)
                type = zombieRandom.Next(2);

            if (waveNum >= 10)
                type = zombieRandom.Next(3);

            if (waveNum >= 20)
                type = zombieRandom.Next(4);

            //randomize the zombie spawning and sprites
            zombieAnimation = new Animation();
            // Each type picks a sprite-sheet row one frame height lower than the previous type.
            switch (type)
            {
                case 0:
                    zombieAnimation.Initialize(zombieAniTexture, playerPosition, 0, zombieAniWidth, zombieAniHeight, zombieFrames, zombieFPS, 1f, true);
                    break;
                case 1:
                    zombieAnimation.Initialize(zombieAniTexture, playerPosition, zombieAniHeight, zombieAniWidth, zombieAniHeight, zombieFrames, zombieFPS, 1f, true);
                    break;
                case 2:
                    zombieAnimation.Initialize(zombieAniTexture, playerPosition, 2 * zombieAniHeight, zombieAniWidth, zombieAniHeight, zombieFrames, zombieFPS, 1f, true);
                    break;
                case 3:
                    zombieAnimation.Initialize(zombieAniTexture, playerPosition, 3 * zombieAniHeight, zombieAniWidth, zombieAniHeight, zombieFrames, zombieFPS, 1f, true);
                    break;
            }

            zom = new Zombie(levelBoundary, player, zombieAnimation);
            //set the zombie attributes depending on the type, w/ increasing health, damage, and decreasing speed
            switch (type)
            {
                // Type 0 sets no damage, so it keeps the default from the Zombie constructor. Type
                // 3 has 20 times type 0's health at under half its speed.
                case 0:
                    zom.realSpeed = 1.2f;
                    zom.health = 100;
                    break;
                case 1:
                    zom.realSpeed = 1f;
                    zom.health = 250;
                    zom.damage = .25f;
                    break;
                case 2:
                    zom.realSpeed = .75f;
                    zom.health = 500;
                    zom.damage = .5f;
                    break;
                case 3:
                    zom.realSpeed = .5f;
                    zom.health = 2000;
                    zom.damage = 1;
                    break;
            }

            //and add the zombie
            zombies.Add(zom);
        }

        //add a boss
        public void spawnBossZombie()
        {
            // Replaces bossZombieAnimation, whose frame size the boss hit checks and boss firing
            // read. The boss uses a single 128 by 64 frame.
            bossZombieAnimation = new Animation();
            bossZombieAnimation.Initialize(bossZombieAniTexture, playerPosition, 0, bossZombieAniWidth, bossZombieAniHeight, bossZombieFrames, bossZombieFPS, 1f, true);
            BossZombie boss = new BossZombie(levelBoundary, player, bossZombieAnimation);
            bossZombies.Add(boss);
        }


        // make the boss zombies fire their laser
        public void updateBossZombie(GameTime gameTime, int i)
        {

            // The interval is set to 2 s on every call. prevBZFireTime is shared by all bosses, so
            // one laser leaves every 2 s in total, fired by the first boss to find the interval
            // elapsed and aimed along that boss's Orientation.
            BZFireTime = TimeSpan.FromSeconds(2);
            if (gameTime.TotalGameTime - prevBZFireTime > BZFireTime)
            {
                prevBZFireTime = gameTime.TotalGameTime;
                addBossLaserBullet(new Vector2(bossZombies[i].Position.X - bossZombieAnimation.FrameWidth / 2, bossZombies[i].Position.Y - bossZombieAnimation.FrameHeight / 2), bossZombies[i]);
                laserBulletSound.Play(0.2f, 0.0f, 0.0f);
            }
        }


        //check for pausing the game
        public void checkPauseKey(GamePadState gamePadState)
        {

            // Start or Back both count. The toggle happens only on the frame the combined press
            // begins, tracked by pauseKeyDown instead of oldPadState. Update calls this before
            // choosing its branch, so a press affects the current frame.
            bool pauseKeyPressed = (gamePadState.Buttons.Start == ButtonState.Pressed
                || gamePadState.Buttons.Back == ButtonState.Pressed);

            if (!pauseKeyDown && pauseKeyPressed)
            {
                if (paused == false)
                    paused = true;
                else
                    paused = false;
            }

            pauseKeyDown = pauseKeyPressed;
        }

        //die when the player has 10 or less health
        public void die(GameTime gameTime)
        {
            // Death starts at 10 health or below, not at 0. Each call keeps dead and paused set
            // and raises the fade alpha by 1 at most once, whenever the 0.005 s delay has run out.
            // At 60 updates per second that takes 254 frames, about 4.2 s, to go from 1 to 255,
            // after which screenEvent is raised.
            if (player.health <= 10)
            {

                if (deadSoundPlayed == false)
                {
                    deadSound.Play();
                    deadSoundPlayed = true;
                }

                // Setting paused on every call keeps gameplay stopped and undoes any Start/Back
                // toggle made after death.
                dead = true;
                paused = true;

                deadBlackDelay -= gameTime.ElapsedGameTime.TotalSeconds;
                if (deadBlackDelay <= 0)
                {
                    deadBlackDelay = .005;
                    deadBlackValue += deadBlackValueInc;
                }

                if (deadBlackValue >= 255)
                {
                    GamePad.SetVibration(Screen.playerOne, 0, 0);
                    isVibrating = false;
                    screenEvent(this, new EventArgs());//go back to the main menu
                }
            }
        }

        //reset all values, lists, etc to default for a new game
        public void resetAll()
        {
            // Stops rumble and music, empties every entity list, and restores counters, unlock
            // flags, weapon selection and death state. The player goes back to (400, 360) with 100
            // health. nightDelay restarts at 1 s instead of the constructor's 0.01. Because the
            // zombie list is empty afterwards, the next unpaused Update starts wave 1.
            GamePad.SetVibration(Screen.playerOne, 0, 0);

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

            player.Position = new Vector2(400, 360);

            bloodRot = 0;

            numZombies = 0;
            kills = 0;
            score = 0;
            stnu = 0;
            waveNum = 0;
            pausedSelPos = 0;

            //night/day vars reset
            nightValue = 1;
            nightValueInc = 10;
            nightDelay = 1;
            //end day/night

            deadBlackValue = 1;
            deadBlackValueInc = 1;
            deadBlackDelay = .05;

            //unlocks
            unl1 = false;
            unl2 = false;
            unl3 = false;
            unl4 = false;
            unl5 = false;

            unl1used = false;
            unl2used = false;
            unl3used = false;
            unl4used = false;
            unl5used = false;

            drawUnl1 = false;
            drawUnl2 = false;
            drawUnl3 = false;
            drawUnl4 = false;
            drawUnl5 = false;

            lightOn = false;
            currentGun = 0;
            currentGunMax = 0;
            paused = false;
            pauseKeyDown = false;
            drawBloodSplash = false;
            isVibrating = false;

            dead = false;
            deadSoundPlayed = false;
            player.health = 100f;
        }


    }



}
