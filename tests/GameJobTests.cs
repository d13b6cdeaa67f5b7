/*
 * Plays each job of the game end to end on the one Game1 that GameFixture runs. Each test presses
 * buttons on the pad and reads state through g.On, g.Do and g.Until, which run their code on the
 * game's thread between frames. The tests depend on one another's leftovers: T07 picks the save
 * device and writes the file that T08 reads, and T99 ends the game, so ByName fixes their order.
 * Tests that need the full menu turn trial mode off and back on before they finish. Private state
 * is read by field name through GameFixture.Field, so renaming such a field fails only when the
 * tests run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LivingDead.Stubs;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;
using Button = LivingDead.Stubs.VirtualPad.Button;

namespace LivingDead.Tests
{
    /// <summary>
    /// Runs the tests of one class in the order of their names: they share one running game, and
    /// the last one ends it.
    /// </summary>
    public class ByName : ITestCaseOrderer
    {
        /// <summary>
        /// Ordinal name order keeps the two-digit prefixes in number order: T09 sorts before T10
        /// because '0' is below '1', and T99 comes after T13.
        /// </summary>
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// Each job of the game, played through Game1 with the stand-in pad as player one. Every test
    /// starts and ends on the title menu.
    /// </summary>
    [Collection("game")]
    [TestCaseOrderer("LivingDead.Tests.ByName", "LivingDead.Tests")]
    public class GameJobTests
    {
        private readonly GameFixture g;
        private readonly Game1 game;

        public GameJobTests(GameFixture fixture)
        {
            g = fixture;
            // The fixture sets Game before its constructor returns; xUnit builds a new
            // GameJobTests for each test, but every instance shares this fixture and game.
            game = fixture.Game;
        }

        private Screen Current
        {
            // Read on the game's thread after a frame, so a screen switch caused by the previous
            // tap has already happened.
            get { return g.On(() => game.currentScreen); }
        }

        /// <summary>
        /// Moves the title selector down to row and presses A.
        /// </summary>
        private void Choose(int row)
        {
            Assert.Same(game.titleScreen, Current);
            // Each DPadDown moves one row and wraps at the bottom; the five-tap cap makes a row
            // the menu lacks, such as 4 in trial mode, fail the assert below instead of looping.
            for (int i = 0; i < 5 && g.On(() => game.titleScreen.menuSelection) != row; i++)
                g.Tap(Button.DPadDown);
            Assert.Equal(row, g.On(() => game.titleScreen.menuSelection));
            g.Tap(Button.A);
        }

        private void EnterSurvival()
        {
            Choose(1);
            // The first A picks the row; this one starts the level from the survival instructions.
            g.Tap(Button.A);
            Assert.Same(game.mainLevelScreen, Current);
        }

        /// <summary>
        /// Start where the game runs, then the pause menu's second entry.
        /// </summary>
        private void LeaveToTitle(Screen level)
        {
            // Checking paused first lets callers arrive either running or already paused, as T07
            // does after its own Start tap.
            if (!g.On(() => GameFixture.Field<bool>(level, "paused")))
                g.Tap(Button.Start);
            // Position 0 is the first entry, which resumes the level, as T04 shows; one DPadDown
            // reaches the next entry.
            if (g.On(() => (int)GameFixture.Field<object>(level, "pausedSelPos")) == 0)
                g.Tap(Button.DPadDown);
            g.Tap(Button.A);
            Assert.Same(game.titleScreen, Current);
        }

        /// <summary>
        /// Aims the right stick at the nearest zombie on the field and keeps firing until one
        /// dies.
        /// </summary>
        private void ShootUntilAKill(MainLevelScreen level)
        {
            int before = g.On(() => level.kills);
            // Each pass costs at least one frame, so the aim follows moving zombies; 1200 passes
            // bound the wait, and the caller's own assert reports a miss.
            for (int i = 0; i < 1200 && g.On(() => level.kills) == before; i++)
            {
                Vector2 stick = g.On(() => AimAtNearestZombie(level));
                g.Pad.Stick(false, stick.X, stick.Y);
            }
            // Centring the stick and letting two frames pass keeps further shots from running into
            // the caller's next steps.
            g.Pad.Stick(false, 0, 0);
            g.Frames(2);
        }

        private static Vector2 AimAtNearestZombie(MainLevelScreen level)
        {
            // Bullets leave half a player frame above-left of the player; a hit needs the bullet
            // within 64 of the zombie and 53 of its offset centre, both true near this point.
            Vector2 from = GameFixture.Field<Player>(level, "player").Position - new Vector2(64, 24);
            // Only zombies whose position lies in x 100 to 1279 and y 50 to 719 are aimed at;
            // others are skipped.
            Rectangle field = new Rectangle(100, 50, 1180, 670);
            Zombie target = GameFixture.Field<List<Zombie>>(level, "zombies")
                .Where(z => field.Contains(z.Position)).OrderBy(z => Vector2.Distance(z.Position, from)).FirstOrDefault();
            if (target == null)
                return Vector2.Zero;
            Vector2 aim = target.Position - new Vector2(30, 14) - from;
            // Screen y grows downward while stick up is positive, hence -aim.Y; dividing by the
            // larger component brings that axis to full, so aim (200, -100) becomes stick (1,
            // 0.5).
            Vector2 stick = new Vector2(aim.X, -aim.Y) / Math.Max(Math.Abs(aim.X), Math.Abs(aim.Y));
            // Undo MonoGame's dead zone on each axis of the right stick, as a player's hand does.
            return new Vector2(RawAxis(stick.X), RawAxis(stick.Y));
        }

        private static float RawAxis(float value)
        {
            // Maps a wanted reading v to 0.265 + 0.735 × |v|, keeping v's sign: 0.5 becomes 0.6325
            // and 1 stays 1. Readings under 0.001 stay 0, so a centred axis is not lifted to
            // 0.265.
            return Math.Abs(value) < 0.001f ? 0f : Math.Sign(value) * (Math.Abs(value) * (1 - 0.265f) + 0.265f);
        }

        [Fact]
        public void T01_StartOnAPadMakesItPlayerOneAndOpensTheTitle()
        {
            Assert.All(g.On(() => new Screen[] { game.controllerDetectScreen, game.titleScreen, game.survivalIntructionsScreen, game.mainLevelScreen,
                game.carnageIntructionsScreen, game.carnageModeScreen, game.highScoreScreen, game.storageSelectScreen, game.creditScreen }), Assert.NotNull);
            g.Frames(10);
            Assert.Same(game.controllerDetectScreen, Current);

            g.Tap(Button.Start);

            Assert.Same(game.titleScreen, Current);
            // The pad that pressed Start is recorded as player one.
            Assert.Equal(PlayerIndex.One, Screen.playerOne);
        }

        [Fact]
        public void T02_TitleMenuWrapsAndMapsTheTrialChoices()
        {
            Assert.True(Guide.IsTrialMode);
            Assert.Equal(1, g.On(() => game.titleScreen.menuSelection));
            // In the three-row trial menu, up from row 1 wraps to 3, and down from 3 wraps back to
            // 1.
            g.Tap(Button.DPadUp);
            Assert.Equal(3, g.On(() => game.titleScreen.menuSelection));
            g.Tap(Button.DPadDown);
            Assert.Equal(1, g.On(() => game.titleScreen.menuSelection));

            // The trial image's second row is the full menu's Credits.
            Choose(2);
            Assert.Same(game.creditScreen, Current);
            g.Tap(Button.B);

            // With the full menu, row 3 is the high scores; trial mode is restored at the end for
            // the tests that expect it, T99 most of all.
            Guide.IsTrialMode = false;
            Choose(3);
            Assert.Same(game.highScoreScreen, Current);
            g.Tap(Button.B);
            Assert.Same(game.titleScreen, Current);
            Guide.IsTrialMode = true;
        }

        [Fact]
        public void T03_SurvivalInstructionsPlayOnAAndGoBackOnB()
        {
            Choose(1);
            Assert.Same(game.survivalIntructionsScreen, Current);
            // B goes back and the handler clears goBack, so the next A on these instructions
            // starts the level.
            g.Tap(Button.B);
            Assert.Same(game.titleScreen, Current);
            Assert.False(game.survivalIntructionsScreen.goBack);

            Choose(1);
            g.Tap(Button.A);
            Assert.Same(game.mainLevelScreen, Current);
            LeaveToTitle(game.mainLevelScreen);
        }

        [Fact]
        public void T04_SurvivalGameShootsPausesAndEndsInDeath()
        {
            MainLevelScreen level = game.mainLevelScreen;
            EnterSurvival();
            Assert.Equal(1, g.On(() => level.waveNum));
            // Wave 1 holds ten zombies, counting those already killed.
            Assert.Equal(10, g.On(() => GameFixture.Field<List<Zombie>>(level, "zombies").Count + level.kills));

            ShootUntilAKill(level);
            Assert.True(g.On(() => level.kills) >= 1);
            Assert.True(g.On(() => level.score) >= 120);

            g.Tap(Button.Start);
            Assert.True(g.On(() => GameFixture.Field<bool>(level, "paused")));
            g.Tap(Button.A);
            Assert.False(g.On(() => GameFixture.Field<bool>(level, "paused")));

            // With health lowered to 10, the level must report death within five frames and reach
            // the title within 600.
            g.Do(() => GameFixture.Field<Player>(level, "player").health = 10);
            Assert.True(g.Until(() => level.dead, 5));
            Assert.True(g.Until(() => game.currentScreen == game.titleScreen, 600));
            // No device has been picked yet, so nothing was saved; resetAll has zeroed the
            // counters.
            Assert.Equal(0, g.On(() => level.score + level.kills + level.waveNum));
            Assert.False(g.On(() => level.dead));
        }

        [Fact]
        public void T05_CarnageInstructionsPlayOnAAndGoBackOnB()
        {
            Guide.IsTrialMode = false;
            Choose(2);
            Assert.Same(game.carnageIntructionsScreen, Current);
            g.Tap(Button.B);
            Assert.Same(game.titleScreen, Current);

            Choose(2);
            g.Tap(Button.A);
            Assert.Same(game.carnageModeScreen, Current);
            Assert.Equal(100, g.On(() => GameFixture.Field<List<Zombie>>(game.carnageModeScreen, "zombies").Count));
            LeaveToTitle(game.carnageModeScreen);
            Guide.IsTrialMode = true;
        }

        [Fact]
        public void T06_CarnageIsWonWhenTheTimerRunsOutAndLostOnDeath()
        {
            CarnageModeScreen carnage = game.carnageModeScreen;
            Guide.IsTrialMode = false;
            Choose(2);
            g.Tap(Button.A);

            // Both triggers set down a turret, and each watches the zombie nearest to it.
            g.Pad.Trigger(true, 1);
            g.Pad.Trigger(false, 1);
            // Two frames with both triggers held place exactly one turret of each kind, as Single
            // checks below.
            g.Frames(2);
            g.Pad.Trigger(true, 0);
            g.Pad.Trigger(false, 0);
            g.Do(() =>
            {
                List<Zombie> zombies = GameFixture.Field<List<Zombie>>(carnage, "zombies");
                AITurret turret = GameFixture.Field<List<AITurret>>(carnage, "aiTurrets").Single();
                LaserAITurret laser = GameFixture.Field<List<LaserAITurret>>(carnage, "laseraiTurrets").Single();
                // checkClose is called directly on the game's thread, so each result is compared
                // against the same list in the same frame.
                turret.checkClose(zombies);
                laser.checkClose(zombies);
                Assert.Same(zombies.OrderBy(z => Vector2.Distance(z.Position, turret.Position)).First(), GameFixture.Field<Zombie>(turret, "closestZombie"));
                Assert.Same(zombies.OrderBy(z => Vector2.Distance(z.Position, laser.Position)).First(), GameFixture.Field<Zombie>(laser, "closestZombie"));
            });

            // A nearly spent timer must end the round within ten frames as a win worth at least
            // 100000.
            g.Do(() => carnage.timeLeft = 0.05f);
            Assert.True(g.Until(() => carnage.score >= 100000, 10));
            Assert.True(g.On(() => GameFixture.Field<bool>(carnage, "won")));
            Assert.True(g.Until(() => game.currentScreen == game.titleScreen, 600));
            // Back on the title, the timer reads 120 again after resetAll.
            Assert.Equal(120f, g.On(() => carnage.timeLeft));

            Choose(2);
            g.Tap(Button.A);
            // Dying ends the round as a loss scoring below 100000, and it still returns to the
            // title.
            g.Do(() => GameFixture.Field<Player>(carnage, "player").health = 5);
            Assert.True(g.Until(() => GameFixture.Field<bool>(carnage, "dead"), 5));
            Assert.False(g.On(() => GameFixture.Field<bool>(carnage, "won")));
            Assert.True(g.On(() => carnage.score) < 100000);
            Assert.True(g.Until(() => game.currentScreen == game.titleScreen, 600));
            Guide.IsTrialMode = true;
        }

        [Fact]
        public void T07_BestScoresAreSavedOnTheChosenDeviceAndShown()
        {
            HighScoreScreen scores = game.highScoreScreen;
            Guide.IsTrialMode = false;
            Choose(3);
            // No earlier test picked a device, so none is set yet.
            Assert.Null(g.On(() => scores.device));
            // X opens the storage screen; A there picks the device, which the handler hands to the
            // high-score screen and loads from.
            g.Tap(Button.X);
            Assert.Same(game.storageSelectScreen, Current);
            g.Tap(Button.A);
            Assert.Same(scores, Current);
            Assert.NotNull(g.On(() => scores.device));
            // The fixture's fresh data folder holds no save yet, so the loaded data is all
            // defaults.
            Assert.Equal(default(HighScoreScreen.SaveGameData), g.On(() => GameFixture.Field<HighScoreScreen.SaveGameData>(scores, "data")));
            g.Tap(Button.B);

            EnterSurvival();
            ShootUntilAKill(game.mainLevelScreen);
            g.Tap(Button.Start);
            (int score, int kills) = g.On(() => (game.mainLevelScreen.score, game.mainLevelScreen.kills));
            LeaveToTitle(game.mainLevelScreen);

            // The first save on the device writes this game's numbers.
            Choose(3);
            g.Frames(2);
            HighScoreScreen.SaveGameData shown = g.On(() => GameFixture.Field<HighScoreScreen.SaveGameData>(scores, "data"));
            Assert.Equal((score, 1, kills), (shown.score, shown.wave, shown.kills));
            g.Tap(Button.B);

            Choose(2);
            g.Tap(Button.A);
            // A carnage win with no shots saves 100000 points and 0 kills and leaves the survival
            // row as it was.
            g.Do(() => game.carnageModeScreen.timeLeft = 0.05f);
            Assert.True(g.Until(() => game.currentScreen == game.titleScreen, 600));

            Choose(3);
            g.Frames(2);
            shown = g.On(() => GameFixture.Field<HighScoreScreen.SaveGameData>(scores, "data"));
            Assert.Equal((score, 1, kills), (shown.score, shown.wave, shown.kills));
            Assert.Equal((100000, 0), (shown.Cscore, shown.Ckills));
            // Ctime is 120 minus the time left when the round ended, which started at 0.05.
            Assert.InRange(shown.Ctime, 119.9f, 120f);
            g.Tap(Button.B);
            Guide.IsTrialMode = true;
        }

        [Fact]
        public void T08_SaveKeepsOnlyTheBests()
        {
            StorageSelectScreen storage = game.storageSelectScreen;
            // The device folder LivingDead under the fixture's data folder holds the container
            // folder and the file that T07 wrote.
            string file = Path.Combine(g.DataFolder, "LivingDead", "EpicZombieGameSave", "EpicZombieGameSave.sav");
            Func<StorageSelectScreen.SaveGameData> saved = () =>
            {
                using (Stream stream = File.OpenRead(file))
                    return (StorageSelectScreen.SaveGameData)new XmlSerializer(typeof(StorageSelectScreen.SaveGameData)).Deserialize(stream);
            };
            StorageSelectScreen.SaveGameData best = saved();
            Assert.True(best.score > 0 && best.Cscore > 0);

            // A lower survival score and an equal carnage score with more kills change nothing.
            g.Do(() =>
            {
                storage.realScore = best.score - 1; storage.realWave = 9; storage.realKills = 99;
                storage.realCscore = best.Cscore; storage.realCkills = 500; storage.realCtime = 1;
                storage.DoSaveGame(game.highScoreScreen.device);
            });
            // Equal compares every field, so wave, kills and time must be unchanged too: a tie on
            // Cscore keeps the old row.
            Assert.Equal(best, saved());

            // A higher score replaces its whole row.
            g.Do(() =>
            {
                storage.realScore = best.score + 1; storage.realWave = 2; storage.realKills = 3;
                storage.realCscore = best.Cscore + 1; storage.realCkills = 4; storage.realCtime = 5;
                storage.DoSaveGame(game.highScoreScreen.device);
            });
            StorageSelectScreen.SaveGameData now = saved();
            // The new row is taken whole, even where wave, kills or time are smaller than before.
            Assert.Equal((best.score + 1, 2, 3), (now.score, now.wave, now.kills));
            Assert.Equal((best.Cscore + 1, 4, 5f), (now.Cscore, now.Ckills, now.Ctime));
        }

        [Fact]
        public void T09_CreditsGoBackOnB()
        {
            Guide.IsTrialMode = false;
            Choose(4);
            Assert.Same(game.creditScreen, Current);
            // A on the credits is ignored; only B leaves.
            g.Tap(Button.A);
            Assert.Same(game.creditScreen, Current);
            g.Tap(Button.B);
            Assert.Same(game.titleScreen, Current);
            Guide.IsTrialMode = true;
        }

        [Fact]
        public void T10_UnlocksWidenTheGunCycle()
        {
            MainLevelScreen level = game.mainLevelScreen;
            EnterSurvival();
            g.Do(() => level.score = 30000);
            g.Frames(2);
            // At 30000 points the first extra gun is available: currentGunMax is 1 and stnu is
            // 45000, that is 75000 minus the score.
            Assert.Equal(1, g.On(() => GameFixture.Field<int>(level, "currentGunMax")));
            Assert.Equal(75000 - 30000, g.On(() => GameFixture.Field<int>(level, "stnu")));

            // The press that takes the unlock also cycles the gun; the next one wraps to 0.
            g.Tap(Button.RightShoulder);
            Assert.Equal((31000, 1), g.On(() => (level.score, GameFixture.Field<int>(level, "currentGun"))));
            // With guns 0 and 1, the next right press wraps to 0 and a left press wraps back to 1.
            g.Tap(Button.RightShoulder);
            Assert.Equal(0, g.On(() => GameFixture.Field<int>(level, "currentGun")));
            g.Tap(Button.LeftShoulder);
            Assert.Equal(1, g.On(() => GameFixture.Field<int>(level, "currentGun")));

            g.Do(() => level.score = 75000);
            g.Frames(2);
            // At 75000 the next gun unlocks, and stnu now counts toward 150000.
            Assert.Equal((2, 150000 - 75000), g.On(() => (GameFixture.Field<int>(level, "currentGunMax"), GameFixture.Field<int>(level, "stnu"))));
            LeaveToTitle(level);
        }

        [Fact]
        public void T11_ANewWaveComesOnlyWhenTheFieldIsClearAndEveryTenthHasABoss()
        {
            MainLevelScreen level = game.mainLevelScreen;
            EnterSurvival();
            g.Do(() => level.waveNum = 9);
            g.Frames(3);
            // Wave 9 with zombies still standing: three frames bring no new wave and no boss.
            Assert.Equal(9, g.On(() => level.waveNum));
            Assert.Equal(0, g.On(() => GameFixture.Field<List<BossZombie>>(level, "bossZombies").Count));

            g.Do(() => GameFixture.Field<List<Zombie>>(level, "zombies").Clear());
            g.Frames(1);
            // Clearing the list starts wave 10 within one frame, with 100 zombies and one boss.
            Assert.Equal(10, g.On(() => level.waveNum));
            Assert.Equal(100, g.On(() => GameFixture.Field<List<Zombie>>(level, "zombies").Count));
            Assert.Equal(1, g.On(() => GameFixture.Field<List<BossZombie>>(level, "bossZombies").Count));
            LeaveToTitle(level);
        }

        [Fact]
        public void T12_ADisconnectedPadPausesAndTheHeadingHoldsAtRest()
        {
            MainLevelScreen level = game.mainLevelScreen;
            EnterSurvival();
            // The left stick pushed up turns the player to face up the screen.
            g.Pad.Stick(true, 0, 1);
            g.Frames(20);
            g.Pad.Stick(true, 0, 0);
            g.Frames(2);
            float heading = g.On(() => GameFixture.Field<Player>(level, "player").Orientation);
            // Facing up the screen means sin(heading) = -1, since screen y grows downward.
            Assert.Equal(-1, Math.Sin(heading), 2);
            g.Frames(10);
            // Once the stick is released, the heading must stay exactly where the stick left it.
            Assert.Equal(heading, g.On(() => GameFixture.Field<Player>(level, "player").Orientation));

            g.Pad.Detach();
            Assert.True(g.Until(() => GameFixture.Field<bool>(level, "paused"), 10));
            // The detached pad is replaced by a new one that later tests use; plugging back in
            // does not unpause the level, only A does.
            g.Pad = VirtualPad.Attach();
            g.Frames(5);
            Assert.True(g.On(() => GameFixture.Field<bool>(level, "paused")));
            g.Tap(Button.A);
            Assert.False(g.On(() => GameFixture.Field<bool>(level, "paused")));
            LeaveToTitle(level);
        }

        [Fact]
        public void T13_BulletsGoInactiveOutsideTheWideArea()
        {
            // Only the texture load needs the game thread; the bullet itself runs here without the
            // game loop.
            Texture2D texture = g.On(() => game.Content.Load<Texture2D>("bullet"));
            foreach (float rotation in new[] { 0f, MathHelper.Pi, MathHelper.PiOver2, -MathHelper.PiOver2 })
            {
                Bullet bullet = new Bullet();
                bullet.rotation = rotation;
                bullet.Initialize(texture, new Vector2(960, 540));
                int steps = 0;
                // One flight per rotation from (960, 540); 100 updates give each bullet time to
                // leave.
                while (bullet.active && steps < 100)
                {
                    bullet.Update();
                    steps++;
                }
                Vector2 centre = bullet.Position + new Vector2(texture.Width / 2, texture.Height / 2);
                Assert.False(bullet.active);
                // Rectangle(0, 0, 1921, 1081) covers x 0 to 1920 and y 0 to 1080; the centre must
                // have left it but stayed within 30 of it, which puts the cut-off just past 1920
                // by 1080.
                Assert.False(new Rectangle(0, 0, 1921, 1081).Contains(centre));
                Assert.True(new Rectangle(-30, -30, 1981, 1141).Contains(centre));
            }
        }

        [Fact]
        public void T99_ExitOnTheTrialMenuEndsTheGame()
        {
            Assert.True(Guide.IsTrialMode);
            Assert.Same(game.titleScreen, Current);
            // Up from row 1 wraps to row 3, which the title handler maps to 5, exit.
            g.Tap(Button.DPadUp);
            Assert.Equal(3, g.On(() => game.titleScreen.menuSelection));
            // A press without a release: Tap would wait on frames that never come once the game
            // stops, and On gives up after 20 seconds.
            g.Pad.Press(Button.A);
            Assert.True(g.Ended(10000));
        }
    }
}
