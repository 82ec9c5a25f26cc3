/*
 * Drives a running game through its input paths (clicks and finger touches on HUD rectangles, a
 * forced fire flag, and a name typed on standard input) and then checks the game state, the media
 * player and the sound instances that result. Most tests start a mission through GameRunner and
 * read private HUD fields by name to find where to click, so those names must match the HUD's own.
 * The Pause helper is shared by the preference and music tests. Those two tests save a walk side
 * or a full music volume before disposing the game, because the settings they change are stored.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using Damaged;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Damaged.Tests
{
    /// <summary>
    /// What a player does with the mouse, the keyboard and the terminal.
    /// </summary>
    [Collection("Game")]
    public class PlayerTests
    {
        /// <summary>
        /// Taps the pause button once the HUD has slid in, and waits for the pause menu's
        /// options to come alive.
        /// </summary>
        static void Pause(Game1 game)
        {
            // The HUD slides in only after the get-ready time reaches 9. The second wait then
            // requires the pause rectangle to have moved onto the screen (Y of at least 0) before
            // any click is tried.
            Assert.True(GameRunner.Until(game, () => game.m_HudManager.m_fGetReadyTime >= 9, 10000));
            Assert.True(GameRunner.Until(game, () => GameRunner.Field<Rectangle>(game.m_HudManager, "m_RectPause").Y >= 0, 5000));
            // Up to three rounds of 10 pumped frames followed by a click at (20, 20) are tried,
            // stopping early once the paused flag is set. If none of them pauses the game, the
            // assert below fails the test.
            for (int i = 0; i < 3 && !game.m_GameStats.m_bPaused; i++)
            {
                GameRunner.PumpedFrames(game, 10);
                GameRunner.Click(game, new Point(20, 20));
            }
            Assert.True(game.m_GameStats.m_bPaused);
            // Callers click menu options right after this returns, so 60 pumped frames pass first.
            GameRunner.PumpedFrames(game, 60);
        }

        [Fact]
        public void AnOptionSetInThePauseMenuIsStillSetAfterARestart()
        {
            // Captured before the click so the test works whichever side the stored preferences
            // start on, and so that side can be written back at the end.
            bool bWalkOnLeft;
            using (Game1 game = GameRunner.StartMission())
            {
                Pause(game);
                bWalkOnLeft = game.m_GameStats.m_bWalkOnLeft;
                // Clicking the centre of the walk-on-right rectangle must invert the flag. The
                // assert checks for the inverted value, not a fixed one.
                GameRunner.Click(game, GameRunner.Field<Rectangle>(game.m_HudManager, "m_WalkOnRightRect").Center);
                Assert.Equal(!bWalkOnLeft, game.m_GameStats.m_bWalkOnLeft);
            }
            // A new process reads the settings file again.
            typeof(IsolatedStorageSettings).GetField("s_ApplicationSettings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Start rather than StartMission is enough here, since only the loaded preferences are
            // read.
            using (Game1 game = GameRunner.Start())
            {
                Assert.Equal(!bWalkOnLeft, game.m_GameStats.m_bWalkOnLeft);
                // Writes the captured side back and saves it, so the stored settings end as they
                // began.
                game.m_GameStats.m_bWalkOnLeft = bWalkOnLeft;
                game.m_GameStats.SavePreferences();
            }
        }

        [Fact]
        public void AWeaponButtonSwitchesItsWeaponOffAndOnWhileTheRobotFires()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                // Waits for the get-ready time to reach 9 before any ammo is given.
                Assert.True(GameRunner.Until(game, () => game.m_HudManager.m_fGetReadyTime >= 9, 10000));
                // A laser pickup fills the laser's button.
                game.m_GameStats.IncrementAmmo(60, GameStats.WEAPON_INDEX_SIMPLELASER, 60);
                // The button's origin is needed below to work out where to click it.
                SimpleBtn button = GameRunner.Field<SimpleBtn[]>(game.m_HudManager, "m_SimpleBtn")[HudManager.BTN_INDEX_LASER];
                // Polled rather than asserted at once, so the HUD has frames in which to react to
                // the new ammo.
                Assert.True(GameRunner.Until(game, () => game.m_HudManager.CanFireWeapon(HudManager.BTN_INDEX_LASER), 300));

                // With the cursor at (700, 200) and the firing flag forced on, ten frames of
                // firing must spend some of the 60 laser shots.
                game.m_Robot.SetCursorPos(new Vector2(700, 200));
                game.m_GameStats.bFiring = true;
                GameRunner.Frames(game, 10);
                uint nAmmo = game.m_GameStats.GetAmmo(GameStats.WEAPON_INDEX_SIMPLELASER);
                Assert.True(nAmmo < 60);

                // The click point lies 15 scaled pixels in from the button's origin on each axis.
                // For example, a scale of 2 and an origin of (10, 300) give (40, 330).
                Point centre = new Point((int)(button.origin.X + 15 * game.m_Robot.m_fScale), (int)(button.origin.Y + 15 * game.m_Robot.m_fScale));
                GameRunner.Click(game, centre);
                Assert.False(game.m_HudManager.CanFireWeapon(HudManager.BTN_INDEX_LASER));
                // Firing is forced on again before the count is taken. An unchanged count after
                // ten frames then shows that the switched-off laser did not fire, and not merely
                // that firing had stopped.
                game.m_GameStats.bFiring = true;
                nAmmo = game.m_GameStats.GetAmmo(GameStats.WEAPON_INDEX_SIMPLELASER);
                GameRunner.Frames(game, 10);
                Assert.Equal(nAmmo, game.m_GameStats.GetAmmo(GameStats.WEAPON_INDEX_SIMPLELASER));

                // A second click on the same point must switch the laser back on within the
                // polling limit.
                GameRunner.Click(game, centre);
                Assert.True(GameRunner.Until(game, () => game.m_HudManager.CanFireWeapon(HudManager.BTN_INDEX_LASER), 300));
            }
        }

        [Fact]
        public void SlidingAHeldFingerOffTheWalkButtonHaltsTheRobot()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                // The walk buttons are placed once the HUD has slid in after the mission's intro.
                Func<Rectangle> walkButton = () => GameRunner.Field<Rectangle[]>(game.m_HudManager, "m_MoveRect")[1];
                // Index 1 of the move rectangles is the walk-right button. It counts as placed
                // once its top is below the screen's top edge (Y above 0) and its bottom is within
                // the screen height.
                Assert.True(GameRunner.Until(game, () => walkButton().Y > 0 && walkButton().Bottom <= game.m_GameStats.SCREEN_HEIGHT, 10000));
                Rectangle walkRight = walkButton();
                // The slide target keeps the button's X but moves to Y 150.
                Point playField = new Point(walkRight.Center.X, 150);
                // The press happens before the try, so the finally releases the finger even when
                // an assert fails.
                GameRunner.Finger(game, "press", walkRight.Center);
                try
                {
                    GameRunner.PumpedFrames(game, 20);
                    Assert.True((game.m_Robot.m_State & MainPlayerEntity.State_WalkRight) != 0);

                    GameRunner.Finger(game, "move", playField);
                    // Moving the same finger off the button, while it is still down, must clear
                    // the walk-right bit within the limit of 200.
                    Assert.True(GameRunner.Until(game, () => (game.m_Robot.m_State & MainPlayerEntity.State_WalkRight) == 0, 200));
                }
                finally
                {
                    // Released at the slide point, where the finger last was.
                    GameRunner.Finger(game, "release", playField);
                }
            }
        }

        [Fact]
        public void ANewBestAfterGameOverAsksForANameInTheTerminal()
        {
            // Console.In is process-wide, so the original reader is kept here and put back in the
            // finally.
            TextReader stdin = Console.In;
            // Supplies the single line the game reads as the player's name.
            Console.SetIn(new StringReader("Gamer\n"));
            try
            {
                using (Game1 game = GameRunner.StartMission())
                {
                    // Adds more than the top score. From a score of 0 with a best of 5000, the
                    // score becomes 5010.
                    game.m_GameStats.AddScore(game.m_GameStats.m_HighScores[0] + 10);
                    GameRunner.Frames(game, 10);
                    // Zero health ends the mission, and the name prompt then consumes the reader's
                    // line.
                    game.m_Robot.m_Health = 0;
                    Assert.True(GameRunner.Until(game, () => game.m_GameStats.m_HighScoresNames[0] == "Gamer", 3000));
                    // The new score must sit in first place, beside the typed name.
                    Assert.Equal(game.m_GameStats.m_Score, game.m_GameStats.m_HighScores[0]);
                }
            }
            finally
            {
                Console.SetIn(stdin);
            }
        }

        [Fact]
        public void TheMusicSliderAndMuteDriveTheGameplaySong()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                // After five pumped frames the gameplay song must be the active queued song and
                // must be playing.
                GameRunner.PumpedFrames(game, 5);
                Assert.Equal(game.m_GameplayMusic, MediaPlayer.Queue.ActiveSong);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Pause(game);
                Rectangle slider = GameRunner.Field<Rectangle>(game.m_HudManager, "m_OptionsMusicSliderRect");
                // Clicking the slider's middle must put the music volume between 0.4 and 0.6.
                GameRunner.Click(game, slider.Center);
                Assert.InRange(MediaPlayer.Volume, 0.4f, 0.6f);
                // The mute rectangle toggles. The first click mutes and takes playback out of the
                // Playing state, and the second unmutes and resumes it.
                GameRunner.Click(game, GameRunner.Field<Rectangle>(game.m_HudManager, "m_MuteRect").Center);
                Assert.True(game.m_GameStats.m_bMute);
                Assert.NotEqual(MediaState.Playing, MediaPlayer.State);
                GameRunner.Click(game, GameRunner.Field<Rectangle>(game.m_HudManager, "m_MuteRect").Center);
                Assert.False(game.m_GameStats.m_bMute);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                // Saves a volume of 1, so the half volume chosen above is not what later runs
                // load.
                game.m_GameStats.m_VolumeMusic = 1;
                game.m_GameStats.SavePreferences();
            }
        }

        [Fact]
        public void EverySoundEffectLoadsAndPlays()
        {
            using (Game1 game = GameRunner.StartAtMenu())
            {
                // The table is indexed as [instance, sound], so each sound has one column of
                // instances.
                SoundEffectInstance[,] instances = GameRunner.Field<SoundEffectInstance[,]>(game.m_SoundManager, "m_SoundEffectInstances");
                for (int s = 0; s < (int)SoundEnum.kNumSounds; s++)
                {
                    game.m_SoundManager.PlaySound((SoundEnum)s);
                    bool bPlaying = false;
                    // A sound passes if any of its instances is Playing right after PlaySound,
                    // with no frame run in between.
                    for (int j = 0; j < instances.GetLength(0); j++)
                    {
                        bPlaying |= instances[j, s].State == SoundState.Playing;
                    }
                    // The sound's enum name is the failure message, so a failure names the sound
                    // that did not play.
                    Assert.True(bPlaying, ((SoundEnum)s).ToString());
                }
            }
        }

        [Fact]
        public void EveryTextTheScreensDrawHasWords()
        {
            // Every public static string property of AppResources must be non-null and contain
            // more than whitespace. Properties of other types are skipped.
            foreach (PropertyInfo text in typeof(AppResources).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                if (text.PropertyType == typeof(string))
                {
                    Assert.False(string.IsNullOrWhiteSpace((string)text.GetValue(null)), text.Name);
                }
            }
        }
    }
}
