/*
 * Starts the game at the main menu or in a mission and checks what each stage leaves behind: the
 * title object released and music playing at the menu, the running state after a new game, and a
 * mission frame drawn off screen with a level texture of fully transparent red.
 */
using System;
using System.Reflection;
using Damaged;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Damaged.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        [Fact]
        public void TitleFadesIntoTheMainMenuWithTheMenuSongPlaying()
        {
            using (Game1 game = GameRunner.StartAtMenu())
            {
                // By the time StartAtMenu returns, the title object has been released.
                Assert.Null(game.m_GameTitle);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }

        [Fact]
        public void NewGameStartsMissionOneWithTheGameplaySong()
        {
            using (Game1 game = GameRunner.StartAtMenu())
            {
                // The menu is cleared by hand before the new game starts. Thirty frames then give
                // the scroll layers time to be created and the state time to become running.
                game.m_MainMenu = null;
                game.StartNewGame();
                GameRunner.Frames(game, 30);
                Assert.NotNull(game.m_ScrollLayersManager);
                Assert.Equal(GameState.kState_GameRunning, game.m_GameStats._CurrentState);
            }
        }

        [Fact]
        public void TheMissionIsDrawnWithTheTransparentPixelsOfItsLayersLeftOut()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                GameRunner.Frames(game, 30);
                // The level's layers become transparent red: none of that red may reach the screen.
                Color[] texels = new Color[1024 * 1024];
                // Every texel is red with alpha 0, so any pure red pixel on screen means a
                // transparent texel was drawn.
                Array.Fill(texels, new Color(255, 0, 0, 0));
                Texture2D level = new Texture2D(game.GraphicsDevice, 1024, 1024);
                level.SetData(texels);
                // Replaces the private level texture with the red one.
                typeof(ScrollLayersManager).GetField("m_TextureLevel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game.m_ScrollLayersManager, level);

                RenderTarget2D screen = new RenderTarget2D(game.GraphicsDevice, game.m_GameStats.SCREEN_WIDTH, game.m_GameStats.SCREEN_HEIGHT);
                game.GraphicsDevice.SetRenderTarget(screen);
                // Draw is protected, so it is called through reflection. It renders one frame into
                // the off-screen target.
                typeof(Game1).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { new GameTime() });
                // Unsetting the target returns drawing to the back buffer before the target's
                // pixels are read back.
                game.GraphicsDevice.SetRenderTarget(null);
                Color[] pixels = new Color[screen.Width * screen.Height];
                screen.GetData(pixels);
                Assert.DoesNotContain(pixels, pixel => pixel.R == 255 && pixel.G == 0 && pixel.B == 0);
            }
        }
    }
}
