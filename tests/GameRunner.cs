using System;
using System.IO;
using Damaged;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Damaged.Tests
{
    /// <summary>
    /// Starts the game as Program does and runs its frames one at a time, as fast as they go.
    /// MonoGame runs one game at a time, so every test that starts one is in this collection.
    /// </summary>
    public static class GameRunner
    {
        static GameRunner()
        {
            // Saved settings go to a folder of the test run's own, not the user's.
            string folder = Path.Combine(Path.GetTempPath(), "damaged-tests-" + Environment.ProcessId);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public static Game1 Start(bool bTrial = true)
        {
            Guide.IsTrialMode = bTrial;
            Game1 game = new Game1();
            game.IsFixedTimeStep = false;
            game.RunOneFrame();
            return game;
        }

        public static void Frames(Game1 game, int count)
        {
            for (int i = 0; i < count; i++)
            {
                game.RunOneFrame();
            }
        }

        /// <summary>
        /// Runs frames until the condition holds; false if it never did within maxFrames.
        /// </summary>
        public static bool Until(Game1 game, Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                game.RunOneFrame();
            }
            return condition();
        }

        /// <summary>
        /// One frame of a player who walks on while no enemy is about, and otherwise stands and
        /// fires the active weapons in bursts at the nearest enemy, as a finger on the screen
        /// does (the cursor follows it and firing holds while it is down).
        /// </summary>
        public static void PlayFrame(Game1 game, int frame)
        {
            MainPlayerEntity robot = game.m_Robot;
            TankAEntity target = null;
            foreach (TankAEntity enemy in game.m_EnemyManager.m_pEnemyArray)
            {
                if (enemy.m_Health > 0 && enemy.m_PosSize.X < game.m_GameStats.SCREEN_WIDTH && (target == null || enemy.m_PosSize.X > target.m_PosSize.X))
                {
                    target = enemy;
                }
            }
            // The world scrolls only while the robot walks on, so it walks until an enemy is in
            // sight.
            if (target == null && game.m_EnemyManager.m_pBoss == null)
            {
                if ((robot.m_State & MainPlayerEntity.State_WalkRight) == 0)
                {
                    robot.RemoveState(MainPlayerEntity.State_WalkLeft);
                    robot.AddState(MainPlayerEntity.State_WalkRight);
                }
            }
            else if (target != null && target.m_PosSize.X < robot.m_fCursorMinX + 20 && robot.m_PosSize.X > 0)
            {
                // The guns reach only ahead of the robot's head: back off from an enemy below it.
                if ((robot.m_State & MainPlayerEntity.State_WalkLeft) == 0)
                {
                    robot.RemoveState(MainPlayerEntity.State_WalkRight);
                    robot.AddState(MainPlayerEntity.State_WalkLeft);
                }
            }
            else
            {
                robot.AddState(MainPlayerEntity.State_Halt);
            }
            Vector2 aim;
            if (game.m_EnemyManager.m_pBoss != null && frame % 150 < 75)
            {
                // The boss is swept from top to bottom ahead of the robot.
                float fWidth = game.m_GameStats.SCREEN_WIDTH - robot.m_fCursorMinX;
                aim = new Vector2(robot.m_fCursorMinX + (frame * 37) % fWidth, 40 + (frame * 53) % (game.m_GameStats.SCREEN_HEIGHT - 80));
            }
            else if (target != null)
            {
                aim = new Vector2(target.m_PosSize.X, target.m_PosSize.Y + target.m_PosSize.W * target.m_fScale * 0.5f);
            }
            else
            {
                game.m_GameStats.bFiring = false;
                return;
            }
            // Bursts of a second and a half with a second's rest keep the guns from overheating.
            bool bFinger = frame % 75 < 45 && aim.X >= robot.m_fCursorMinX;
            game.m_GameStats.bFiring = bFinger;
            if (bFinger)
            {
                robot.SetCursorPos(aim);
            }
        }

        /// <summary>
        /// A started game that has left the title for the main menu.
        /// </summary>
        public static Game1 StartAtMenu(bool bTrial = true)
        {
            Game1 game = Start(bTrial);
            if (!Until(game, () => game.m_MainMenu != null, 50000))
            {
                throw new InvalidOperationException("the title never handed over to the main menu");
            }
            return game;
        }
    }
}
