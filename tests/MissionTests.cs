using System.Collections.Generic;
using System.Reflection;
using Damaged;
using Xunit;

namespace Damaged.Tests
{
    [Collection("Game")]
    public class MissionTests
    {
        [Fact]
        public void MissionOneWavesComeInFightAndClearIntoTheBossBattle()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                HashSet<TankAEntity> seen = new HashSet<TankAEntity>();
                int nFromTheRight = 0;
                bool bRobotHit = false;
                for (int f = 0; f < 20000 && game.m_EnemyManager.m_pBoss == null; f++)
                {
                    foreach (TankAEntity enemy in game.m_EnemyManager.m_pEnemyArray)
                    {
                        if (seen.Add(enemy) && enemy.m_PosSize.X >= game.m_GameStats.SCREEN_WIDTH)
                        {
                            nFromTheRight++;
                        }
                    }
                    // The robot is kept alive so the whole script runs; its hits are counted.
                    bRobotHit |= game.m_Robot.m_Health < 1;
                    game.m_Robot.m_Health = 1;
                    GameRunner.PlayFrame(game, f);
                    game.RunOneFrame();
                }

                Assert.NotNull(game.m_EnemyManager.m_pBoss);
                Assert.True(seen.Count >= 10, "enemies spawned: " + seen.Count);
                Assert.True(nFromTheRight >= seen.Count / 2, nFromTheRight + " of " + seen.Count + " entered past the right edge");
                Assert.True(bRobotHit, "no enemy shot or mine hit the robot");
                // Every enemy of the waves died or drove off and left the list before the boss came.
                Assert.DoesNotContain(seen, enemy => game.m_EnemyManager.m_pEnemyArray.Contains(enemy) && enemy.m_State != TankAEntity.ENEMY_STATE_DRIVEIN);
                Assert.True(game.m_GameStats.m_Score > 0);
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void EachMissionsBossFightsDiesAndCompletesTheMission(int level)
        {
            // Missions 2 to 4 are for the full version: the store is told it was paid for.
            using (Game1 game = GameRunner.StartMission(bTrial: false))
            {
                game.m_GameStats.Level = level;
                game.InitLevel();
                // As Game1.Update does once the mission's script has run out.
                typeof(Game1).GetField("m_bUpdatingSequenceManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game, false);
                game.m_EnemyManager.StartBossBattle();
                Assert.False(game.m_GameStats.IsTrialMode);
                BossEntity_Base boss = game.m_EnemyManager.m_pBoss;
                Assert.Equal("BossEntity_" + (level + 1), boss.GetType().Name);

                bool bRobotHit = false;
                for (int f = 0; f < 30000 && game.m_GameStats._CurrentState == GameState.kState_GameRunning; f++)
                {
                    bRobotHit |= game.m_Robot.m_Health < 1;
                    game.m_Robot.m_Health = 1;
                    GameRunner.PlayFrame(game, f);
                    game.RunOneFrame();
                }

                Assert.Equal(GameState.kState_LevelComplete, game.m_GameStats._CurrentState);
                Assert.Equal(BossEntity_Base.BOSS_STATE_DEAD, boss.m_State);
                Assert.True(bRobotHit, "the boss never hit the robot");
            }
        }
    }
}
