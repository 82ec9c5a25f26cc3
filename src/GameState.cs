/*
 * Lists the screens and phases the game can be in.
 */
namespace Damaged
{
	public enum GameState
	{
		kState_MainMenu,
		kState_LoadingScreen,
		kState_GameRunning,
		kState_GamePaused,
		kState_GameOver,
		kState_Intro,
		kState_LevelComplete,
		kStateOutro
	}
}
