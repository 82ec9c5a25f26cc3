using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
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
        /// A player's click: the X server's pointer goes there and its left button goes down and
        /// up (xdotool), while the game runs its frames and reads its window's events, as
        /// Game.Run does between frames.
        /// </summary>
        public static void Click(Game1 game, Point point)
        {
            Xdotool("mousemove " + point.X + " " + point.Y + " mousedown 1");
            PumpedFrames(game, 4);
            Xdotool("mouseup 1");
            PumpedFrames(game, 4);
        }

        /// <summary>
        /// A finger that is put down ("press"), slid while held ("move") or lifted ("release") at
        /// a point: XTest input (python3-xlib), since SDL takes no position from a warped pointer
        /// while the button is held. The game then runs its frames as in Click.
        /// </summary>
        public static void Finger(Game1 game, string action, Point point)
        {
            const string SCRIPT = "import sys\n"
                + "from Xlib import X, display\n"
                + "from Xlib.ext import xtest\n"
                + "d = display.Display()\n"
                + "xtest.fake_input(d, X.MotionNotify, x=int(sys.argv[2]), y=int(sys.argv[3]))\n"
                + "if sys.argv[1] != 'move': xtest.fake_input(d, X.ButtonPress if sys.argv[1] == 'press' else X.ButtonRelease, 1)\n"
                + "d.sync()\n";
            ProcessStartInfo info = new ProcessStartInfo("/usr/bin/python3") { UseShellExecute = false };
            foreach (string arg in new string[] { "-c", SCRIPT, action, point.X.ToString(), point.Y.ToString() })
            {
                info.ArgumentList.Add(arg);
            }
            using (Process python = Process.Start(info))
            {
                python.WaitForExit();
                if (python.ExitCode != 0)
                {
                    throw new InvalidOperationException("XTest input failed");
                }
            }
            PumpedFrames(game, 4);
        }

        public static void PumpedFrames(Game1 game, int count)
        {
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
            MethodInfo runLoop = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < count; i++)
            {
                Thread.Sleep(20);
                runLoop.Invoke(platform, null);
                game.RunOneFrame();
            }
        }

        private static void Xdotool(string args)
        {
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
            {
                xdotool.WaitForExit();
            }
        }

        /// <summary>
        /// A private field of one of the game's objects, read as a player reads the screen.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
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
            else if (target != null && target.m_PosSize.X < robot.m_fCursorMinX + 20 && robot.m_PosSize.X <= 0)
            {
                // Backed up to the edge with enemies still below: an airstrike (as a pickup
                // gives one) reaches them.
                if (!game.m_GameStats.HasAmmo(GameStats.WEAPON_INDEX_AIRSTRIKE))
                {
                    game.m_GameStats.IncrementAmmo(1, GameStats.WEAPON_INDEX_AIRSTRIKE, 6);
                }
                robot.StartAirStrike();
            }
            else if (target != null && target.m_PosSize.X < robot.m_fCursorMinX + 20)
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
            BossEntity_Base boss = game.m_EnemyManager.m_pBoss;
            bool bBossAlive = boss != null && boss.m_State < BossEntity_Base.BOSS_STATE_GAMEOVER;
            if (bBossAlive && (target == null || frame % 300 < 150))
            {
                FieldInfo wall = boss.GetType().GetField("m_WallCoord", BindingFlags.NonPublic | BindingFlags.Instance);
                FieldInfo body = boss.GetType().GetField("m_BossCoord", BindingFlags.NonPublic | BindingFlags.Instance);
                if (frame % 150 >= 100)
                {
                    // The screen ahead of the robot is swept from top to bottom.
                    float fWidth = game.m_GameStats.SCREEN_WIDTH - robot.m_fCursorMinX;
                    aim = new Vector2(robot.m_fCursorMinX + (frame * 37) % fWidth, 40 + (frame * 53) % (game.m_GameStats.SCREEN_HEIGHT - 80));
                }
                else if (wall != null)
                {
                    // A wall is hurt near the top of the screen.
                    aim = new Vector2(((Vector2)wall.GetValue(boss)).X - 100 + (frame * 13) % 200, 20 + frame % 30);
                }
                else
                {
                    aim = (Vector2)body.GetValue(boss) + new Vector2(20 + frame % 40, 30 + frame % 60);
                    // A boss with cannons on its body is hurt only once they are down.
                    FieldInfo cannons = boss.GetType().GetField("CannonCoord", BindingFlags.NonPublic | BindingFlags.Instance);
                    FieldInfo energies = boss.GetType().GetField("CannonEnergy", BindingFlags.NonPublic | BindingFlags.Instance);
                    for (int i = 0; cannons != null && i < ((Vector2[])cannons.GetValue(boss)).Length; i++)
                    {
                        if (((float[])energies.GetValue(boss))[i] > 0)
                        {
                            aim = (Vector2)body.GetValue(boss) + ((Vector2[])cannons.GetValue(boss))[i] + new Vector2(30 * robot.m_fScale, 10);
                            break;
                        }
                    }
                }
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
        /// A new game begun from the main menu, as Game1 begins it when PLAY is chosen.
        /// </summary>
        public static Game1 StartMission(bool bTrial = true)
        {
            Game1 game = StartAtMenu(bTrial);
            game.m_MainMenu = null;
            game.StartNewGame();
            return game;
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
