using System;
using System.IO;
using Damaged;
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
        /// A started game that has left the title for the main menu.
        /// </summary>
        public static Game1 StartAtMenu(bool bTrial = true)
        {
            Game1 game = Start(bTrial);
            if (!Until(game, () => game.m_MainMenu != null, 2000))
            {
                throw new InvalidOperationException("the title never handed over to the main menu");
            }
            return game;
        }
    }
}
