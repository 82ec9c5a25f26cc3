/*
 * Checks game rules by calling GameStats, MainPlayerEntity and the HUD directly. The rules covered
 * are weapon kill challenges and their point rewards, kill counts on a fresh settings store,
 * removing state bits, insertion into the high score table, and game over at zero health. The
 * Kills helper reads the per-collision-type kill counts from a private field of GameStats. The
 * challenge tests compare those counts with the g_WeaponKillsChallenge thresholds, indexed by
 * collision type and stage, and with the matching rewards.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using Damaged;
using Microsoft.Xna.Framework;
using Xunit;

namespace Damaged.Tests
{
    [Collection("Game")]
    public class RulesTests
    {
        /// <summary>
        /// The returned array is indexed by collision type code.
        /// </summary>
        static uint[] Kills(Game1 game)
        {
            return GameRunner.Field<StoredWpnKills>(game.m_GameStats, "m_StoredWpnKills").kills;
        }

        [Fact]
        public void AWeaponChallengeStagePaysOnceWhenItsKillCountIsReached()
        {
            using (Game1 game = GameRunner.StartAtMenu())
            {
                GameStats stats = game.m_GameStats;
                uint type = GlobalDefines.COLLISIONTYPE_MISSILE;
                int stage = 0;
                // Kill counts may already be set when the test starts, so the first stage not yet
                // reached is found by skipping every stage whose threshold is already met.
                // Reaching stage 4 means all four are done.
                while (stage < 4 && Kills(game)[type] >= stats.g_WeaponKillsChallenge[type, stage])
                {
                    stage++;
                }
                Assert.True(stage < 4, "every missile stage is done already");
                // Raises kills to one short of the stage threshold. For example, a threshold of 50
                // starting from 12 kills stops at 49.
                while (Kills(game)[type] + 1 < stats.g_WeaponKillsChallenge[type, stage])
                {
                    stats.IncrementWpnKills(type);
                }
                int nPoints = stats.m_PointsToSpend;
                // Counts the queued challenge banners before the kill that completes the stage.
                int nBanners = GameRunner.Field<System.Collections.Generic.List<string>>(game.m_HudManager, "m_pDisplayChallengeArray").Count;

                // This kill reaches the threshold, so the stage's reward must be added to the
                // points once and one banner queued.
                stats.IncrementWpnKills(type);
                Assert.Equal(nPoints + (int)stats.g_WeaponKillsChallengeReward[type, stage], stats.m_PointsToSpend);
                Assert.Equal(nBanners + 1, GameRunner.Field<System.Collections.Generic.List<string>>(game.m_HudManager, "m_pDisplayChallengeArray").Count);

                // A further kill must not pay again, and the status string must still show the
                // current count in its "(count/" form.
                stats.IncrementWpnKills(type);
                Assert.Equal(nPoints + (int)stats.g_WeaponKillsChallengeReward[type, stage], stats.m_PointsToSpend);
                Assert.Contains("(" + Kills(game)[type] + "/", stats.GetStoredWpnKillsStatusString((int)type));
            }
        }

        [Fact]
        public void OnAFreshInstallEveryWeaponStartsWithNoKillsAndItsFirstStageCanBeWon()
        {
            // The static settings instance is kept and then cleared, so the game builds a new one
            // from the empty directory below.
            FieldInfo store = typeof(IsolatedStorageSettings).GetField("s_ApplicationSettings", BindingFlags.NonPublic | BindingFlags.Static);
            object saved = store.GetValue(null);
            string szConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // Points XDG_CONFIG_HOME at a new subdirectory with a unique name, so the game finds
            // no saved settings.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(szConfig, "fresh-" + Guid.NewGuid()));
            store.SetValue(null, null);
            try
            {
                using (Game1 game = GameRunner.StartAtMenu())
                {
                    // With nothing saved, every collision type must start at 0 kills.
                    Assert.All(Kills(game), kills => Assert.Equal(0u, kills));
                    uint type = GlobalDefines.COLLISIONTYPE_FLAMETHROWER;
                    int nPoints = game.m_GameStats.m_PointsToSpend;
                    // Kills are raised up to stage 0's threshold, which must pay exactly stage 0's
                    // reward.
                    while (Kills(game)[type] < game.m_GameStats.g_WeaponKillsChallenge[type, 0])
                    {
                        game.m_GameStats.IncrementWpnKills(type);
                    }
                    Assert.Equal(nPoints + (int)game.m_GameStats.g_WeaponKillsChallengeReward[type, 0], game.m_GameStats.m_PointsToSpend);
                }
            }
            finally
            {
                // Both the environment variable and the saved settings instance are put back, so
                // later tests read the real store again.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", szConfig);
                store.SetValue(null, saved);
            }
        }

        [Fact]
        public void RemovingSeveralStatesClearsOnlyThoseThatAreSet()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                MainPlayerEntity robot = game.m_Robot;
                // Clearing the walk and halt bits first leaves nOther holding only the bits that
                // the later remove must not touch.
                robot.RemoveState(MainPlayerEntity.State_WalkLeft | MainPlayerEntity.State_WalkRight | MainPlayerEntity.State_Halt);
                uint nOther = robot.m_State;
                robot.AddState(MainPlayerEntity.State_WalkRight);
                // Walk-left is not set at this point. Removing it together with walk-right must
                // clear only walk-right, which brings the state back to nOther.
                robot.RemoveState(MainPlayerEntity.State_WalkLeft | MainPlayerEntity.State_WalkRight);
                Assert.Equal(nOther, robot.m_State);
            }
        }

        [Fact]
        public void ANewBestGoesIntoTheScoresTableInOrderAndTheTenthFallsOff()
        {
            using (Game1 game = GameRunner.StartAtMenu())
            {
                GameStats stats = game.m_GameStats;
                // These are the game's own arrays, so the asserts below see the insertion in
                // place.
                int[] scores = stats.m_HighScores;
                string[] names = stats.m_HighScoresNames;
                // The second-to-last name must move into the last slot when a new first place
                // shifts every entry down and the old last entry drops out.
                string szSecondLast = names[scores.Length - 2];

                // Raises the score to exactly the top score plus 100. For example, a best of 5000
                // and a score of 200 adds 4900, giving 5100.
                stats.AddScore(scores[0] + 100 - stats.m_Score);
                stats.m_szUsername = "Tester";
                Assert.True(stats.WouldBeNewHighScore());
                // Places the current score and m_szUsername into the table.
                stats.SetNewHighscoreName();
                Assert.Equal(stats.m_Score, scores[0]);
                Assert.Equal("Tester", names[0]);
                Assert.Equal(szSecondLast, names[scores.Length - 1]);
            }
        }

        [Fact]
        public void TheRobotDyingEndsTheMissionInGameOver()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                GameRunner.Frames(game, 10);
                // Zero health must move the state to game over within 600. The level-complete
                // panel must then exist and firing must be off.
                game.m_Robot.m_Health = 0;
                Assert.True(GameRunner.Until(game, () => game.m_GameStats._CurrentState == GameState.kState_GameOver, 600));
                Assert.NotNull(game.m_HudManager.m_LevelComplete);
                Assert.False(game.m_GameStats.bFiring);
            }
        }
    }
}
