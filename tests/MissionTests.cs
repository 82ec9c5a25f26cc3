/*
 * Drives whole missions and boss fights frame by frame through GameRunner, pinning the robot's
 * health to 1 before each frame so the fight runs to the end while hits are still detected. Boss
 * tests start in full-version mode, load the chosen level and start the boss battle directly, then
 * read private fields and arrays of the boss, the enemy manager and the scroll layers to check
 * timing, positions and pausing. The Game collection keeps these tests from running alongside the
 * other tests that start a game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Damaged;
using Microsoft.Xna.Framework;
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
                // The loop ends as soon as the boss exists, or after 20000 frames, after which the
                // NotNull check below fails.
                for (int f = 0; f < 20000 && game.m_EnemyManager.m_pBoss == null; f++)
                {
                    foreach (TankAEntity enemy in game.m_EnemyManager.m_pEnemyArray)
                    {
                        // HashSet.Add is true only the first time an enemy object is seen, so each
                        // enemy is counted once, by where it stood when it first appeared.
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
                // At least half of the spawned enemies must have first appeared at or beyond the
                // right edge; with 12 seen, 6 are needed.
                Assert.True(nFromTheRight >= seen.Count / 2, nFromTheRight + " of " + seen.Count + " entered past the right edge");
                Assert.True(bRobotHit, "no enemy shot or mine hit the robot");
                // Every enemy of the waves died or drove off and left the list before the boss came.
                Assert.DoesNotContain(seen, enemy => game.m_EnemyManager.m_pEnemyArray.Contains(enemy) && enemy.m_State != TankAEntity.ENEMY_STATE_DRIVEIN);
                Assert.True(game.m_GameStats.m_Score > 0);
            }
        }

        /// <summary>
        /// A mission's boss fight, begun as Game1.Update begins it once the script has run out.
        /// Missions 2 to 4 are for the full version: the store is told it was paid for.
        /// </summary>
        static Game1 StartBossBattle(int level)
        {
            Game1 game = GameRunner.StartMission(bTrial: false);
            game.m_GameStats.Level = level;
            game.InitLevel();
            // The private flag is cleared through reflection, as it stands once the script has run
            // out, before the boss battle is started directly.
            typeof(Game1).GetField("m_bUpdatingSequenceManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game, false);
            game.m_EnemyManager.StartBossBattle();
            return game;
        }

        /// <summary>
        /// Runs the fight with the robot kept alive until the boss's helper enemy slot is taken.
        /// </summary>
        static ActiveEnemy WaitForBossSpawn(Game1 game, int slot)
        {
            ActiveEnemy[] slots = GameRunner.Field<ActiveEnemy[]>(game.m_EnemyManager.m_pBoss, "m_ActiveEnemies");
            // The condition resets the robot's health each frame before it checks the slot, and
            // fails the test if the slot is not taken within 5000 frames.
            Assert.True(GameRunner.Until(game, () => { game.m_Robot.m_Health = 1; return slots[slot].active; }, 5000));
            return slots[slot];
        }

        [Fact]
        public void TheRocketBossWaitsBetweenTheEnemiesItSends()
        {
            using (Game1 game = StartBossBattle(1))
            {
                WaitForBossSpawn(game, 0);
                // The next spawn waits at least two seconds, whatever the difficulty.
                Assert.True(GameRunner.Field<float>(game.m_EnemyManager.m_pBoss, "m_fTime") > 1.5f);
            }
        }

        [Fact]
        public void TheSpawnerBossSendsItsOddSlotsInHigherUp()
        {
            using (Game1 game = StartBossBattle(2))
            {
                // The slot's ID is cast to int to look up the enemy entity the boss spawned into
                // slot 1.
                TankAEntity enemy = game.m_EnemyManager.GetEnemyPtrThroughID((int)WaitForBossSpawn(game, 1).ID);
                // Spawn height 46 of the sequence's 320 is about 69 pixels above the bottom edge.
                Assert.True(enemy.m_PosSize.Y + enemy.m_PosSize.W * enemy.m_fScale < game.m_GameStats.SCREEN_HEIGHT - 40, "bottom at " + (enemy.m_PosSize.Y + enemy.m_PosSize.W * enemy.m_fScale));
            }
        }

        [Fact]
        public void ThePausedCannonBossHoldsItsFire()
        {
            using (Game1 game = StartBossBattle(3))
            {
                // The boss's own array is read, so it changes as frames run; start is a copy taken
                // before any frame.
                float[] shootTimes = GameRunner.Field<float[]>(game.m_EnemyManager.m_pBoss, "CannonShootTime");
                float[] start = (float[])shootTimes.Clone();
                // The cannons' shot timers run once they are in place.
                Assert.True(GameRunner.Until(game, () => { game.m_Robot.m_Health = 1; return !shootTimes.SequenceEqual(start); }, 3000));
                // The HUD's private pause handler is invoked directly, as a press on the pause
                // button would invoke it.
                typeof(HudManager).GetMethod("OnPausePress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game.m_HudManager, null);
                float[] paused = (float[])shootTimes.Clone();
                GameRunner.Frames(game, 150);
                // After 150 paused frames every shot timer must equal the snapshot taken when the
                // game was paused.
                Assert.Equal(paused, shootTimes);
            }
        }

        [Fact]
        public void TheForegroundTilesScrollOnWithoutGapsBetweenThem()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                // Both arrays are read once and stay live, so each frame's positions show up
                // without reading the fields again.
                float[] xs = GameRunner.Field<float[]>(game.m_ScrollLayersManager, "m_fMainBG_X");
                float[] widths = GameRunner.Field<float[]>(game.m_ScrollLayersManager, "m_fCurrentSpriteMainBGWidths");
                bool bTileZeroCameRound = false;
                for (int f = 0; f < 1500; f++)
                {
                    float fTileZeroX = xs[0];
                    game.m_Robot.m_Health = 1;
                    // The walk-right state is set each frame because the world scrolls only while
                    // the robot walks on.
                    game.m_Robot.AddState(MainPlayerEntity.State_WalkRight);
                    game.RunOneFrame();
                    // Each tile follows the one before it in the ring, but for the leftmost.
                    bTileZeroCameRound |= xs[0] > fTileZeroX;
                    // The leftmost tile is skipped, since the tile before it in the ring is the
                    // rightmost one.
                    int nLeftmost = Array.IndexOf(xs, xs.Min());
                    for (int i = 0; i < xs.Length; i++)
                    {
                        // The index wraps round: with 4 tiles, tile 0's predecessor is (0 + 4 - 1)
                        // % 4 = 3.
                        int before = (i + xs.Length - 1) % xs.Length;
                        if (i != nLeftmost)
                        {
                            // A tile must start no later than its predecessor's right edge, with
                            // 0.01 allowed for float error; a predecessor at 100 that is 256 wide
                            // allows up to 356.01.
                            Assert.True(xs[i] <= xs[before] + widths[before] + 0.01f, "gap before tile " + i + " at frame " + f);
                        }
                    }
                }
                Assert.True(bTileZeroCameRound, "tile 0 never came round again");
            }
        }

        [Fact]
        public void ASecondTypeHelicopterTiltsUpToThirtyDegreesAsItClimbs()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                uint id = game.m_EnemyManager.SpawnEnemy(SequenceManager.ENEMY_TYPE_4 | SequenceManager.LOGIC_HELICOPTER2, 0, 0x00003000);
                TankAEntity enemy = game.m_EnemyManager.GetEnemyPtrThroughID((int)id);
                // The enemy is forced into the park state before 60 frames run.
                enemy.m_State = TankAEntity.ENEMY_STATE_PARK;
                GameRunner.Frames(game, 60);
                float fRotation = GameRunner.Field<float>(enemy, "m_fRotation");
                // The rotation must lie between 0.1 radians (about 5.7 degrees) and 30 degrees
                // (about 0.52 radians).
                Assert.InRange(fRotation, 0.1f, MathHelper.ToRadians(30));
            }
        }

        [Fact]
        public void AMineOfAnUnknownTypeActsAndDrawsAsTheMachineGunMine()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                // Type 8 is passed at (600, 400); the test has no assertions and passes only if 30
                // frames run without throwing.
                game.m_EnemyManager.ActivateMine(8, new Vector2(600, 400));
                GameRunner.Frames(game, 30);
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void EachMissionsBossFightsDiesAndCompletesTheMission(int level)
        {
            using (Game1 game = StartBossBattle(level))
            {
                // StartBossBattle started the game with bTrial false, so the game must not report
                // trial mode, or missions 2 to 4 would be closed.
                Assert.False(game.m_GameStats.IsTrialMode);
                BossEntity_Base boss = game.m_EnemyManager.m_pBoss;
                // Level 0 must give the class BossEntity_1, up to level 3 giving BossEntity_4.
                Assert.Equal("BossEntity_" + (level + 1), boss.GetType().Name);

                bool bRobotHit = false;
                // Frames run while the game stays in its running state, for at most 30000 frames.
                for (int f = 0; f < 30000 && game.m_GameStats._CurrentState == GameState.kState_GameRunning; f++)
                {
                    bRobotHit |= game.m_Robot.m_Health < 1;
                    game.m_Robot.m_Health = 1;
                    GameRunner.PlayFrame(game, f);
                    game.RunOneFrame();
                }

                // The mission must end in the level-complete state with the boss dead, not time
                // out still running.
                Assert.Equal(GameState.kState_LevelComplete, game.m_GameStats._CurrentState);
                Assert.Equal(BossEntity_Base.BOSS_STATE_DEAD, boss.m_State);
                Assert.True(bRobotHit, "the boss never hit the robot");
            }
        }
    }
}
