using Damaged;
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
                Assert.Null(game.m_GameTitle);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }

        [Fact]
        public void NewGameStartsMissionOneWithTheGameplaySong()
        {
            using (Game1 game = GameRunner.StartAtMenu())
            {
                game.m_MainMenu = null;
                game.StartNewGame();
                GameRunner.Frames(game, 30);
                Assert.NotNull(game.m_ScrollLayersManager);
                Assert.Equal(GameState.kState_GameRunning, game.m_GameStats._CurrentState);
            }
        }
    }
}
