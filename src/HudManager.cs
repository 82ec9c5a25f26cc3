/*
 * Runs the in-game touch HUD: the level intro and get-ready banner, the heat meter, the move,
 * weapon and instruction buttons, the score, health and shield bars, floating enemy scores,
 * multi-kill and challenge banners, and the pause screen with its options. Update only snapshots
 * the touch panel. Render, called after it in the same frame, both draws and handles that
 * snapshot, so all touch handling runs from the render path. Render never calls Begin itself, so
 * the caller must open m_SpriteBatch first. Button origins are written while drawing and read back
 * by the hit tests, and Render returns 0 or a value the caller uses to leave gameplay.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input.Touch;
namespace Damaged
{
	public class HudManager
	{
		/// <summary>
		/// Total seconds of the intro. While m_fGetReadyTime is below this, Render draws only the
		/// intro and returns before any normal HUD.
		/// </summary>
		public const float GETREADY_TIME = 9f;

		/// <summary>
		/// Boundary inside the intro: below it the mission text types out, and from it the
		/// get-ready banner slides across. RenderHealthAndShield also stays hidden below it.
		/// </summary>
		public const float GETREADY_TIMEINTRO = 8f;

		public const int HUDOFFSET_Y = 768;

		/// <summary>
		/// Values of SimpleBtn.uState. The normal cycle is OFF to GOINGON to ON. ON and IDLE swap
		/// on tap, FIRE pulses and returns to ON, and GOINGOFF grows and ends at OFF. The two
		/// SHOWINSTRUCTION states are only reached by instruction buttons.
		/// </summary>
		public const int BTN_STATE_OFF = 0;

		public const int BTN_STATE_ON = 1;

		public const int BTN_STATE_IDLE = 2;

		public const int BTN_STATE_FIRE = 3;

		public const int BTN_STATE_GOINGOFF = 4;

		public const int BTN_STATE_GOINGON = 5;

		public const int BTN_STATE_SHOWINSTRUCTION = 6;

		public const int BTN_STATE_SHOWINSTRUCTION_GOINGON = 7;

		/// <summary>
		/// Slot numbers. Slots 0 to 3 index m_SimpleBtn, and slots from BTN_INDEX_MISSILE on map to
		/// m_InstructionBtn by subtracting BTN_INDEX_MISSILE.
		/// </summary>
		public const int BTN_INDEX_GATTLING = 0;

		public const int BTN_INDEX_FLAMETHROWER = 1;

		public const int BTN_INDEX_LASER = 2;

		public const int BTN_INDEX_BIGROUNDS = 3;

		public const int BTN_INDEX_MISSILE = 4;

		public const int BTN_INDEX_AIRSTRIKE = 5;

		public const int BTN_INDEX_HAMMEROFFUCK = 6;

		public const int BTN_FRAME_HEALTH_BAR_RIGHT_X = 70;

		public const int BTN_FRAME_HEALTH_BAR_RIGHT_Y = 900;

		public const int BTN_FRAME_HEALTH_BAR_RIGHT_WIDTH = 4;

		public const int BTN_FRAME_HEALTH_BAR_RIGHT_HEIGHT = 9;

		/// <summary>
		/// Number of toggleable weapon buttons, covering slots BTN_INDEX_GATTLING through
		/// BTN_INDEX_BIGROUNDS.
		/// </summary>
		public const int SIMPLEBTN_NUM = 4;

		public const int INSTRUCTIONBTN_NUM = 3;

		/// <summary>
		/// Fixed pool of floating score labels. An activation that finds every slot busy is
		/// dropped.
		/// </summary>
		public const int ENEMYSCOREDISPLAY_NUM = 10;

		public const float ENEMYSCOREDISPLAY_DEFAULTTIME = 1.5f;

		public const float OVERHEAT_COOLOFF_TIME = 3f;

		/// <summary>
		/// Heat added per firing frame before the coolant share is removed. With a zero coolant
		/// share the 63-unit meter fills in 63 / 0.65 ≈ 97 frames.
		/// </summary>
		public const float OVERHEAT_RATE_INCREASE = 0.65f;

		/// <summary>
		/// Cooling removes this fraction of the gap to full each frame, so the meter leaves full
		/// slowly and then speeds up. The gap grows as d = 0.02 × (1.1^n − 1), so about 51 frames
		/// pass before it drops under 96% (60.48) and m_bOverheated clears.
		/// </summary>
		public const float OVERHEAT_RATE_DECREASE = 0.1f;

		/// <summary>
		/// Lowest value of m_PauseDialogXOffset. Render multiplies it by 3, so edge HUD parts slide
		/// up to 90 pixels off screen while paused or during the intro.
		/// </summary>
		public const float INITIAL_PAUSE_DIALOG_X_OFFSET = -30f;

		public const int PAUSEDLG_MAX_HEIGHT = 91;

		public const float BTN_FRAME_MOVE_WIDTH = 74f;

		public const float BTN_FRAME_MOVE_HEIGHT = 35f;

		public const int BTN_FRAME_MOVELEFT_X = 0;

		public const int BTN_FRAME_MOVELEFT_Y = 0;

		public const float BTN_FRAME_MOVERIGHT_X = 84f;

		public const int BTN_FRAME_MOVERIGHT_Y = 0;

		/// <summary>
		/// Extra vertical scale applied only to the heat fill, not to its background frame.
		/// </summary>
		public const float HEATMETER_YSCALE = 0.75f;

		public const int BTN_FRAME_HEAT_WIDTH = 30;

		/// <summary>
		/// Also the heat meter's capacity: Render clamps m_fHeatMeter to the heat rect height,
		/// which is this value.
		/// </summary>
		public const int BTN_FRAME_HEAT_HEIGHT = 63;

		public const int BTN_FRAME_SCORE_BG_WIDTH = 109;

		public const int BTN_FRAME_SCORE_BG_HEIGHT = 27;

		public const int BTN_FRAME_SCORE_BG_X = 46;

		public const int BTN_FRAME_SCORE_BG_Y = 0;

		public const int BTN_FRAME_PAUSE_WIDTH = 32;

		public const int BTN_FRAME_PAUSE_HEIGHT = 27;

		public const int BTN_FRAME_PAUSE_X = 0;

		public const int BTN_FRAME_PAUSE_Y = 0;

		public const int BTN_FRAME_MISSILE_WIDTH = 30;

		public const int BTN_FRAME_MISSILE_HEIGHT = 30;

		public const int BTN_FRAME_MISSILE_Y = 0;

		public const int BTN_FRAME_AIRSTRIKE_WIDTH = 30;

		public const int BTN_FRAME_AIRSTRIKE_HEIGHT = 30;

		public const int BTN_FRAME_AIRSTRIKE_Y = 0;

		public const int BTN_FRAME_HAMMEROFFUCK_WIDTH = 30;

		public const int BTN_FRAME_HAMMEROFFUCK_HEIGHT = 30;

		public const int BTN_FRAME_HAMMEROFFUCK_Y = 0;

		public const int BTN_FRAME_YES_WIDTH = 32;

		public const int BTN_FRAME_YES_HEIGHT = 32;

		public const int BTN_FRAME_YES_X = -155;

		public const int BTN_FRAME_YES_Y = 30;

		public const int BTN_FRAME_NO_WIDTH = 32;

		public const int BTN_FRAME_NO_HEIGHT = 32;

		public const int BTN_FRAME_NO_X = -93;

		public const int BTN_FRAME_NO_Y = 30;

		public const float PAUSE_DLG_TOP_WIDTH = 12f;

		public const float PAUSE_DLG_TOP_HEIGHT = 25f;

		public const float PAUSE_DLG_TOPRIGHT_WIDTH = 34f;

		public const float PAUSE_DLG_TOPRIGHT_HEIGHT = 25f;

		public const float PAUSE_DLG_RIGHT_WIDTH = 10f;

		public const float PAUSE_DLG_RIGHT_HEIGHT = 2f;

		public const float PAUSE_DLG_BOTTOMRIGHT_WIDTH = 34f;

		public const float PAUSE_DLG_BOTTOMRIGHT_HEIGHT = 12f;

		public const float PAUSE_DLG_BOTTOM_WIDTH = 12f;

		public const float PAUSE_DLG_BOTTOM_HEIGHT = 12f;

		public const float PAUSE_DLG_FILL_WIDTH = 1f;

		public const float PAUSE_DLG_FILL_HEIGHT = 1f;

		public const int GOTEXT_WIDTH = 40;

		public const int GOTEXT_HEIGHT = 16;

		public const int GOTEXT_X = 0;

		public const int GOTEXT_Y = 100;

		public const int GETREADY_X = 144;

		public const int GETREADY_Y = 995;

		public const int GETREADY_WIDTH = 99;

		public const int GETREADY_HEIGHT = 24;

		public const int HEALTH_BG_WIDTH = 5;

		/// <summary>
		/// Full height in pixels of the health and shield bars. The drawn height is the visible
		/// fraction times this, so 0.5 health gives 30 pixels.
		/// </summary>
		public const int HEALTH_BG_HEIGHT = 60;

		public const float WPN_BTN_ALPHA_OFF = 0f;

		/// <summary>
		/// Weapon buttons that are switched off by the player (IDLE) stay visible at this alpha.
		/// </summary>
		public const float WPN_BTN_ALPHA_IDLE = 0.55f;

		public const float WPN_BTN_ALPHA_ON = 1f;

		public const float WPN_BTN_SCALE_NORMAL = 1f;

		/// <summary>
		/// Animated scale grows toward this value. Each animation finishes on the frame the scale
		/// first passes it, then snaps to normal or minimum size.
		/// </summary>
		public const float WPN_BTN_SCALE_MAX = 1.75f;

		public const float WPN_BTN_SCALE_MIN = 0.8f;

		public const float PAUSE_DLG_INITIAL_HEIGHT = 20f;

		public const float WPN_BTN_OFFSET = 5f;

		public const int BTN_CLOSEX_WIDTH = 26;

		public const int BTN_CLOSEX_HEIGHT = 26;

		public const int HUD_SLIDER_X = 100;

		public const int HUD_SLIDER_Y = 200;

		public const int SLIDER_BTN_X = 3;

		public const int SLIDER_BTN_Y = 359;

		public const int SLIDER_BTN_WIDTH = 37;

		public const int SLIDER_BTN_HEIGHT = 37;

		public const int SLIDER_BAR_LEFT_WIDTH = 8;

		public const int SLIDER_BAR_LEFT_HEIGHT = 9;

		public const int SLIDER_BAR_RIGHT_WIDTH = 6;

		public const int SLIDER_BAR_RIGHT_HEIGHT = 9;

		public const int SLIDER_BAR_UNFILLED_WIDTH = 2;

		public const int SLIDER_BAR_UNFILLED_HEIGHT = 9;

		public const int SLIDER_BAR_FILLED_WIDTH = 2;

		public const int SLIDER_BAR_FILLED_HEIGHT = 9;

		public const int PAUSE_NEXTPAGE_WIDTH = 54;

		public const int PAUSE_NEXTPAGE_HEIGHT = 24;

		/// <summary>
		/// Indices into m_PauseMenuRects.
		/// </summary>
		private const int PAUSE_IDX_EXIT = 0;

		private const int PAUSE_IDX_CONTINUE = 1;

		/// <summary>
		/// Touches are numbered by their order in the collection, wrapping after this many, and
		/// that ordinal picks the row of m_TouchMoveBuffer.
		/// </summary>
		private const int MAX_TOUCHES_WE_TRACK = 4;

		/// <summary>
		/// Gesture detection runs once every this many Moved samples of one touch.
		/// </summary>
		private const int TOUCH_MOVEBUFFER_SIZE = 3;

		/// <summary>
		/// Source rectangles into m_TextureEffects, indexed by BtnFrames. The constructor fills
		/// them once, except the heat fill entry, which Render rebuilds each frame.
		/// </summary>
		public Rectangle[] m_SpriteSrcRects = new Rectangle[(int)BtnFrames.BTN_FRAME_NUM_ALL];

		private Rectangle[] m_OptionsSrcRects = new Rectangle[(int)OptionFrames.BTN_FRAME_OPTIONS_NUMFRAMES];

		private Rectangle m_RectCloseInstr = new Rectangle(0, 0, 0, 0);

		/// <summary>
		/// Weapon buttons for slots 0 to 3. They are reallocated by ResetVarsForNextLevel.
		/// </summary>
		private SimpleBtn[] m_SimpleBtn = new SimpleBtn[SIMPLEBTN_NUM];

		public SimpleBtn[] m_InstructionBtn = new SimpleBtn[INSTRUCTIONBTN_NUM];

		/// <summary>
		/// Score labels. A slot is free when its fTime is zero or less.
		/// </summary>
		private EnemyScoreDisplay[] m_EnemyScoreDisplay = new EnemyScoreDisplay[ENEMYSCOREDISPLAY_NUM];

		/// <summary>
		/// 0 when the HUD is fully shown and −30 when it is slid away. It moves 6 per frame, so
		/// each slide takes 5 frames.
		/// </summary>
		private float m_PauseDialogXOffset;

		private float m_PauseDialogHeight;

		/// <summary>
		/// Heat level, from 0 to the heat rect height (63).
		/// </summary>
		private float m_fHeatMeter;

		/// <summary>
		/// Set when the meter fills. While set, FireIfPossible cannot start firing, and it clears
		/// once the meter cools below 96%.
		/// </summary>
		private bool m_bOverheated;

		/// <summary>
		/// Opening fade from black. It only decreases, and neither ResetVars nor
		/// ResetVarsForNextLevel restores it.
		/// </summary>
		private float m_fFadeAlpha = 1f;

		private bool m_bPauseDlgDone;

		private float m_fScreenWipeX;

		private int m_GameOverState;

		private float _Time;

		private float m_fGameOverAlpha;

		/// <summary>
		/// Shown shield and health values, which ease toward the real ones each frame in
		/// RenderHealthAndShield.
		/// </summary>
		private float m_fShieldVisible;

		private float m_fHealthVisible;

		/// <summary>
		/// Intro clock in seconds. Render also forces it to 5, 7 or 8 to hold or skip intro phases.
		/// </summary>
		public float m_fGetReadyTime;

		/// <summary>
		/// Seconds spent not firing while enemies are active. It resets to 0 whenever the player
		/// fires or no enemies remain.
		/// </summary>
		private float m_fTimeSinceLastFired;

		private Rectangle m_RectRestart = new Rectangle(0, 0, 0, 0);

		private Rectangle m_RectQuit = new Rectangle(0, 0, 0, 0);

		private float m_fGameOverX;

		/// <summary>
		/// Characters of the mission title and description shown so far by the typewriter effect.
		/// </summary>
		private int m_TitleIntroTextLength;

		public int m_DescriptionIntroTextLength;

		private float m_fHudOffset;

		public float m_fHUDScale;

		/// <summary>
		/// Heat meter anchor, computed once from the screen size so the meter sits in the
		/// bottom-right corner.
		/// </summary>
		private int BTN_FRAME_HEAT_X;

		private int BTN_FRAME_HEAT_Y;

		private int m_OptionsPage;

		/// <summary>
		/// Hit rectangles for the pause screen labels, rebuilt every paused frame by RenderPaused.
		/// </summary>
		private Rectangle[] m_PauseMenuRects = new Rectangle[2];

		/// <summary>
		/// X of the sliding pause labels. OnPausePress moves them off screen, continue to the left
		/// edge and quit to the right edge.
		/// </summary>
		private float m_fPauseContinueBtnX = -100f;

		private float m_fPauseQuitBtnX = -100f;

		/// <summary>
		/// Challenge banner state: 0 slides down, 1 holds, 2 slides up.
		/// </summary>
		private int m_CurChallengeState;

		private float m_fChallengeTimer;

		private float m_fChallengeY;

		private float m_fGetReadyX;

		/// <summary>
		/// Parallel FIFO queues. Entry i of each belongs to the same challenge, so they are always
		/// added and removed together.
		/// </summary>
		private List<string> m_pDisplayChallengeWpnArray = new List<string>();

		private List<string> m_pDisplayChallengeArray = new List<string>();

		/// <summary>
		/// Ring of the last few Moved positions for each tracked touch ordinal, used for swipe
		/// detection.
		/// </summary>
		private Vector2[,] m_TouchMoveBuffer = new Vector2[MAX_TOUCHES_WE_TRACK, TOUCH_MOVEBUFFER_SIZE];

		private int[] m_CurTouchMoveBufferIdx = new int[MAX_TOUCHES_WE_TRACK];

		/// <summary>
		/// Position of the first tap of a possible double tap.
		/// </summary>
		private Vector2 m_vDoubleTap = new Vector2(0f, 0f);

		public LevelComplete m_LevelComplete;

		public SpriteFont m_FontHudSmall;

		public SpriteFont m_FontHudMedium;

		public SpriteFont m_FontHudBig;

		public SpriteFont m_FontScore;

		public SpriteFont m_FontEnemyScore;

		/// <summary>
		/// Option hit rectangles written by RenderOptions and read by CheckOptionsBtns. A control
		/// that is hidden gets a zero-size rect, which Contains never matches.
		/// </summary>
		private Rectangle m_MuteRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_UseTiltRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_WalkOnRightRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_ShowInstrOnCollectRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_OptionsMusicSliderRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_OptionsSFXSliderRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_OptionsAccelSliderRect = new Rectangle(0, 0, 0, 0);

		private string m_MultiKillString;

		/// <summary>
		/// Pause button hit and draw area. Its Y follows the HUD slide offset.
		/// </summary>
		private Rectangle m_RectPause;

		private Rectangle m_MultiKillSpriteSrc = new Rectangle(895, 828, 128, 68);

		/// <summary>
		/// Seconds since the first tap of a possible double tap. Render advances it by the fixed
		/// frame time.
		/// </summary>
		private float m_fDoubleTapTime;

		private Rectangle m_BrokenGlassDestRect = new Rectangle(0, 0, 0, 0);

		private TouchCollection m_TouchCollection;

		/// <summary>
		/// Owning game. It supplies every other subsystem this class reads or drives.
		/// </summary>
		private Game1 m_Game;

		/// <summary>
		/// On-screen walk buttons, with index 0 for left and 1 for right. Render places them, and
		/// GlobalDefines.CheckBtnPress keeps their press states in m_MoveRectStates.
		/// </summary>
		private Rectangle[] m_MoveRect = new Rectangle[2];

		private int[] m_MoveRectStates = new int[2];

		public HudManager(Game1 game, float fScale)
		{
			m_Game = game;
			m_fHUDScale = fScale;
			// Only rows up to the device's touch limit, capped at MAX_TOUCHES_WE_TRACK, are
			// cleared.
			for (int i = 0; i < Math.Min(TouchPanel.GetCapabilities().MaximumTouchCount, m_CurTouchMoveBufferIdx.Length); i++)
			{
				for (int j = 0; j < TOUCH_MOVEBUFFER_SIZE; j++)
				{
					m_TouchMoveBuffer[i, j] = new Vector2(0f, 0f);
				}
				m_CurTouchMoveBufferIdx[i] = 0;
			}
			// Walk button sizes depend only on the HUD scale. Render sets their positions every
			// frame.
			for (int k = 0; k < 2; k++)
			{
				m_MoveRect[k] = default(Rectangle);
				m_MoveRectStates[k] = 0;
				m_MoveRect[k].Width = (int)(BTN_FRAME_MOVE_WIDTH * m_fHUDScale);
				m_MoveRect[k].Height = (int)(BTN_FRAME_MOVE_HEIGHT * m_fHUDScale);
			}
			m_RectPause = new Rectangle(0, 0, 48, 40);
			m_FontHudSmall = m_Game.Content.Load<SpriteFont>("MainMenuGeneralText");
			// A DefaultCharacter lets DrawString and MeasureString draw this glyph for characters
			// the font lacks instead of throwing.
			m_FontHudSmall.DefaultCharacter = 'X';
			m_FontHudMedium = m_Game.Content.Load<SpriteFont>("FontHudMedium");
			m_FontHudMedium.DefaultCharacter = 'X';
			m_FontHudBig = m_Game.Content.Load<SpriteFont>("FontHudBig");
			m_FontHudBig.DefaultCharacter = 'X';
			m_FontScore = m_Game.Content.Load<SpriteFont>("HudFontScore");
			// The score fonts fall back to a digit, keeping them digit-only.
			m_FontScore.DefaultCharacter = '9';
			m_FontEnemyScore = m_Game.Content.Load<SpriteFont>("EnemyScoreFont");
			m_FontEnemyScore.DefaultCharacter = '9';
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEAT_BG_INDEX] = new Rectangle(128, 798, 30, 63);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEAT_FILL_INDEX] = new Rectangle(161, 798, 30, 63);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEAT_RED_INDEX] = new Rectangle(193, 798, 30, 63);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_MOVELEFT_INDEX] = new Rectangle(0, 768, 64, 30);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_MOVERIGHT_INDEX] = new Rectangle(64, 768, 64, 30);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_PAUSE_INDEX] = new Rectangle(224, 799, 32, 27);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_FLAMETHROWER] = new Rectangle(886, 998, 27, 26);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_GATTLING] = new Rectangle(731, 213, 27, 27);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_LASER] = new Rectangle(15, 865, 21, 27);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_DOUBLELASER] = new Rectangle(957, 8, 27, 27);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_BIGROUNDS] = new Rectangle(769, 213, 27, 27);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_AIRSTRIKE] = new Rectangle(224, 832, 30, 30);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_MISSILE] = new Rectangle(226, 864, 30, 30);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_HAMMEROFFUCK] = new Rectangle(193, 864, 30, 30);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_BG] = new Rectangle(922, 997, 26, 26);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_BG_FILL] = new Rectangle(950, 997, 26, 6);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_CLOSE_X] = new Rectangle(977, 998, 26, 26);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_SCORE] = new Rectangle(80, 863, 109, 27);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_YES_INDEX] = new Rectangle(81, 995, 30, 30);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_NO_INDEX] = new Rectangle(113, 995, 30, 30);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_DLG_TOP] = new Rectangle(581, 54, 12, 25);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_DLG_TOPRIGHT] = new Rectangle(541, 54, 34, 25);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_DLG_RIGHT] = new Rectangle(541, 81, 10, 2);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_DLG_BOTTOM] = new Rectangle(581, 87, 12, 12);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_DLG_BOTTOMRIGHT] = new Rectangle(541, 87, 34, 12);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_DLG_FILL] = new Rectangle(606, 54, 1, 1);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_GOTEXT] = new Rectangle(124, 906, 40, 16);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_GAMEOVERTEXT] = new Rectangle(125, 923, 79, 35);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR] = new Rectangle(64, 879, 5, 5);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR_RIGHT] = new Rectangle(BTN_FRAME_HEALTH_BAR_RIGHT_X, BTN_FRAME_HEALTH_BAR_RIGHT_Y, BTN_FRAME_HEALTH_BAR_RIGHT_WIDTH, BTN_FRAME_HEALTH_BAR_RIGHT_HEIGHT);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_GETREADY] = new Rectangle(GETREADY_X, GETREADY_Y, GETREADY_WIDTH, GETREADY_HEIGHT);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_GLASS] = new Rectangle(424, 768, 384, 256);
			// The hit-flash glass image is stretched over the whole screen.
			m_BrokenGlassDestRect = new Rectangle(0, 0, m_Game.m_GameStats.SCREEN_WIDTH, m_Game.m_GameStats.SCREEN_HEIGHT);
			m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_LEVELCOMPLETE_BG] = new Rectangle(0, 913, 82, 41);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_SLIDER_BTN] = new Rectangle(322, 812, 37, 37);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_SLIDER_BAR_LEFT] = new Rectangle(361, 813, 8, 9);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_SLIDER_BAR_RIGHT] = new Rectangle(382, 813, 6, 9);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_SLIDER_BAR_UNFILLED] = new Rectangle(371, 813, 2, 9);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_SLIDER_BAR_FILLED] = new Rectangle(368, 813, 2, 9);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_CROSS_OFF] = new Rectangle(360, 824, 32, 32);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_CROSS_ON] = new Rectangle(393, 824, 32, 32);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_CALIBRATE_LEFT] = new Rectangle(0, 865, 4, 32);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_CALIBRATE_CENTER] = new Rectangle(6, 865, 2, 32);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_CALIBRATE_RIGHT] = new Rectangle(11, 865, 4, 32);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_NEXTPAGE] = new Rectangle(642, 54, 54, 24);
			m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_PREVPAGE] = new Rectangle(642, 78, 54, 24);
			m_CurChallengeState = 0;
			m_fChallengeTimer = 0f;
			m_fChallengeY = 0f;
			// The heat meter sits flush with the bottom-right corner. Render uses this X only when
			// walking on the left and otherwise puts the meter at x = 0.
			BTN_FRAME_HEAT_X = m_Game.m_GameStats.SCREEN_WIDTH - BTN_FRAME_HEAT_WIDTH;
			BTN_FRAME_HEAT_Y = m_Game.m_GameStats.SCREEN_HEIGHT - BTN_FRAME_HEAT_HEIGHT;
			// Allocates the buttons and score pool, so Render can index them from the first frame.
			ResetVars();
		}

		/// <summary>
		/// Full reset for a new game. It clears bar and game-over values, then runs the per-level
		/// reset.
		/// </summary>
		public void ResetVars()
		{
			m_fShieldVisible = 0f;
			m_fHealthVisible = 0f;
			m_bPauseDlgDone = false;
			m_fScreenWipeX = 0f;
			m_GameOverState = 0;
			m_fGameOverAlpha = 0f;
			m_fGameOverX = -100f;
			ResetVarsForNextLevel();
		}

		/// <summary>
		/// Per-level reset. It restarts the intro clock and typewriter, slides the HUD back, clears
		/// heat, and recreates every button and score label. Weapon buttons whose weapon has ammo
		/// start GOINGON, and the rest start OFF.
		/// </summary>
		public void ResetVarsForNextLevel()
		{
			m_PauseDialogXOffset = 0f;
			m_PauseDialogHeight = PAUSE_DLG_INITIAL_HEIGHT;
			m_bOverheated = false;
			m_fHeatMeter = 0f;
			m_fTimeSinceLastFired = 0f;
			InitGetReady();
			m_TitleIntroTextLength = 0;
			m_DescriptionIntroTextLength = 0;
			for (int i = 0; i < ENEMYSCOREDISPLAY_NUM; i++)
			{
				m_EnemyScoreDisplay[i] = new EnemyScoreDisplay();
				m_EnemyScoreDisplay[i].fTime = 0f;
			}
			m_fHudOffset = 0f;
			for (int j = 0; j < SIMPLEBTN_NUM; j++)
			{
				m_SimpleBtn[j] = new SimpleBtn();
				m_SimpleBtn[j].fAlpha = WPN_BTN_ALPHA_OFF;
				m_SimpleBtn[j].fScale = WPN_BTN_SCALE_MIN;
				m_SimpleBtn[j].uState = BTN_STATE_OFF;
				// For slot 0 this returns −1, so no ammo check happens and the button stays OFF
				// until the line below.
				int nAmmoIdx = GetAmmoIndexFromBtnIndex(j);
				if (nAmmoIdx != -1 && m_Game.m_GameStats.HasAmmo((uint)nAmmoIdx))
				{
					m_SimpleBtn[j].uState = BTN_STATE_GOINGON;
				}
			}
			// The default gun's button always starts appearing, so at least one weapon is on at
			// the start of a level.
			m_SimpleBtn[BTN_INDEX_GATTLING].uState = BTN_STATE_GOINGON;
			for (int k = 0; k < INSTRUCTIONBTN_NUM; k++)
			{
				m_InstructionBtn[k] = new SimpleBtn();
				m_InstructionBtn[k].fAlpha = WPN_BTN_ALPHA_OFF;
				m_InstructionBtn[k].fScale = WPN_BTN_SCALE_MIN;
				m_InstructionBtn[k].uState = BTN_STATE_OFF;
			}
		}

		public void SetInstructionBtnState(ushort state, int btn)
		{
			m_InstructionBtn[btn].uState = state;
		}

		/// <summary>
		/// Takes a GameStats weapon index, not a button slot. Both laser kinds map to the laser
		/// slot. The two special weapons and any unlisted index return with no change. Ammo is
		/// checked on the weapon index before it is remapped.
		/// </summary>
		public void SetWeaponBtnState(ushort state, int btn)
		{
			bool bHasAmmo = m_Game.m_GameStats.HasAmmo((uint)btn);
			switch (btn)
			{
			case GameStats.WEAPON_INDEX_AIRSTRIKE:
			case GameStats.WEAPON_INDEX_HAMMEROFFUCK:
				return;
			case GameStats.WEAPON_INDEX_SIMPLELASER:
			case GameStats.WEAPON_INDEX_DOUBLELASER:
				btn = BTN_INDEX_LASER;
				break;
			case GameStats.WEAPON_INDEX_FLAMETHROWER:
				btn = BTN_INDEX_FLAMETHROWER;
				break;
			case GameStats.WEAPON_INDEX_BIGROUNDS:
				btn = BTN_INDEX_BIGROUNDS;
				break;
			default:
				return;
			}
			// A fire pulse with no ammo left turns into the shrink-away animation instead.
			if (state == BTN_STATE_FIRE && !bHasAmmo)
			{
				state = BTN_STATE_GOINGOFF;
			}
			m_SimpleBtn[btn].uState = state;
		}

		/// <summary>
		/// Takes a button slot (0 to 3), not a weapon index.
		/// </summary>
		public ushort GetWeaponBtnState(int btn)
		{
			return m_SimpleBtn[btn].uState;
		}

		public void Update(GameTime gameTime)
		{
			// Snapshots the touches once per frame. Render and every handler it calls work only on
			// this snapshot.
			m_TouchCollection = TouchPanel.GetState();
		}

		/// <summary>
		/// Each frame runs one path. Level complete is handed to LevelComplete. The hit flash and
		/// game over come next, then the intro with its early return, then the full HUD. The pause
		/// or game touch handling runs last, and its return value becomes Render's result.
		/// </summary>
		public int Render(GameTime gameTime)
		{
			if (m_Game.m_GameStats._CurrentState == GameState.kState_LevelComplete)
			{
				return m_LevelComplete.Update(m_TouchCollection);
			}
			// Hit flash: the glass fades by 0.2 per frame, so a full hit shows for 5 frames. In
			// game over it is pinned at 1 and LevelComplete takes the input.
			if (m_Game.m_Robot.m_fDoHitColor > 0f)
			{
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_BrokenGlassDestRect, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_GLASS], new Color(1f, 1f, 1f, m_Game.m_Robot.m_fDoHitColor));
				if (m_Game.m_GameStats._CurrentState == GameState.kState_GameOver)
				{
					m_Game.m_Robot.m_fDoHitColor = 1f;
					RenderGameOver();
					return m_LevelComplete.Update(m_TouchCollection);
				}
				m_Game.m_Robot.m_fDoHitColor = MathHelper.Clamp(m_Game.m_Robot.m_fDoHitColor - 0.2f, 0f, 1f);
			}
			m_fDoubleTapTime += GlobalDefines.FIXEDFRAME_TIME;
			Rectangle destinationRectangle = default(Rectangle);
			// Ranges from 0 to −90. Top elements add it to move up off screen, and bottom elements
			// subtract it to move down.
			float fHudOffset = m_PauseDialogXOffset * 3f;
			bool bWalkingRight = (m_Game.m_Robot.m_State & MainPlayerEntity.State_WalkRight) != 0;
			if (m_fGetReadyTime < GETREADY_TIME)
			{
				// Fade from black: alpha drops 0.075 per frame, so 14 frames are drawn (1, 0.925,
				// … 0.025) before the intro clock starts.
				if (m_fFadeAlpha > 0f)
				{
					Rectangle screenRect = new Rectangle(0, 0, m_Game.getWidth(), m_Game.getHeight());
					// The small health-bar patch is stretched and tinted wherever the HUD needs a
					// flat colored quad.
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, screenRect, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(0f, 0f, 0f, m_fFadeAlpha));
					m_fFadeAlpha -= 0.075f;
					return 0;
				}
				// Milliseconds is only the millisecond part of the elapsed time, scaled here to
				// seconds.
				m_fGetReadyTime += gameTime.ElapsedGameTime.Milliseconds * 0.001f;
				if (m_fGetReadyTime < GETREADY_TIME)
				{
					// Level time is held at zero until the intro finishes, so the intro never
					// counts toward it.
					m_Game.m_GameStats.m_StoredLevelTime = 0f;
					m_Game.m_GameStats.m_LevelTime = 0f;
				}
				// The HUD stays slid away and the bars restart from empty, so they animate in once
				// the intro ends.
				m_PauseDialogXOffset = INITIAL_PAUSE_DIALOG_X_OFFSET;
				m_fShieldVisible = (m_fHealthVisible = 0f);
				if (m_fGetReadyTime < GETREADY_TIMEINTRO)
				{
					// Text alpha ramps up over the first second and back down from 7 to 8 seconds.
					float fTextAlpha = MathHelper.Clamp(m_fGetReadyTime, 0f, 1f);
					if (m_fGetReadyTime > 7f)
					{
						fTextAlpha = 1f - (m_fGetReadyTime - 7f) / 1f;
						fTextAlpha = MathHelper.Clamp(fTextAlpha, 0f, 1f);
					}
					string szTitle = MainMenu.m_szMissionNames[m_Game.m_GameStats.Level];
					Vector2 position = new Vector2(20f, 90f);
					string szDesc = MainMenu.m_szMissionDescription[m_Game.m_GameStats.Level];
					int nDescLength = szDesc.Length;
					int nTitleLength = szTitle.Length;
					// The counters can exceed the text length after a skip or a level change, so
					// they are clamped before Substring.
					if (m_TitleIntroTextLength > nTitleLength)
					{
						m_TitleIntroTextLength = nTitleLength;
					}
					Color textColor = new Color(0.8235294f, 1f, 0.1254902f, fTextAlpha);
					m_Game.m_SpriteBatch.DrawString(m_FontHudMedium, szTitle.Substring(0, m_TitleIntroTextLength), position, textColor);
					// The title reveals one character per frame. The description waits until the
					// title is complete and then starts from one character.
					if (m_TitleIntroTextLength < nTitleLength)
					{
						m_TitleIntroTextLength++;
						m_DescriptionIntroTextLength = 1;
					}
					else
					{
						position.Y += 25f;
						if (m_DescriptionIntroTextLength > nDescLength)
						{
							m_DescriptionIntroTextLength = nDescLength;
						}
						textColor = Color.Gold;
						textColor.A = (byte)(fTextAlpha * 255f);
						m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, szDesc.Substring(0, m_DescriptionIntroTextLength), position, textColor);
						string szSkip = AppResources.TAPTOSKIP;
						position.X = 0.5f * (m_Game.m_GameStats.SCREEN_WIDTH - m_FontHudSmall.MeasureString(szSkip).X);
						position.Y = m_Game.m_GameStats.SCREEN_HEIGHT - m_FontHudSmall.LineSpacing;
						textColor = Color.White;
						textColor.A = (byte)(fTextAlpha * 255f);
						m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, szSkip, position, textColor);
						// While the description is still growing, the clock is pinned at 5. The
						// fade-out at 7 therefore begins only 2 seconds after the last character
						// appears.
						if (m_DescriptionIntroTextLength < nDescLength && fTextAlpha >= 0.5f)
						{
							m_DescriptionIntroTextLength++;
							m_fGetReadyTime = 5f;
						}
					}
					// A new press completes both texts and, if the description was not yet full,
					// jumps the clock to 7 to start the one-second fade. A press on
					// already-complete text changes nothing and plays no beep.
					foreach (TouchLocation item in m_TouchCollection)
					{
						if (item.State == TouchLocationState.Pressed)
						{
							m_TitleIntroTextLength = nTitleLength;
							if (m_DescriptionIntroTextLength != nDescLength)
							{
								m_DescriptionIntroTextLength = nDescLength;
								m_fGetReadyTime = 7f;
								m_Game.m_SoundManager.PlayButtonBeep();
							}
						}
					}
					// Keeps the banner's start point at the right screen edge until the banner
					// phase begins.
					m_fGetReadyX = m_Game.m_GameStats.SCREEN_WIDTH;
				}
				else
				{
					// The player cursor is held at the screen centre during the banner.
					Vector2 vScreenCentre = new Vector2(m_Game.m_GameStats.SCREEN_WIDTH_HALF, m_Game.m_GameStats.SCREEN_HEIGHT_HALF);
					m_Game.m_Robot.SetCursorPos(vScreenCentre);
					m_Game.m_Robot.SetCursorPosShouldBe(vScreenCentre);
					float fBannerScale = 2.25f;
					destinationRectangle.Width = (int)(GETREADY_WIDTH * fBannerScale * m_Game.m_GameStats.m_fXScaleFromIphone);
					destinationRectangle.Height = (int)(GETREADY_HEIGHT * fBannerScale * m_Game.m_GameStats.m_fYScaleFromIphone);
					destinationRectangle.X = (int)m_fGetReadyX;
					destinationRectangle.Y = (int)(m_Game.m_GameStats.SCREEN_HEIGHT_HALF - destinationRectangle.Height * 0.5f);
					float fTargetX = m_Game.m_GameStats.SCREEN_WIDTH_HALF - destinationRectangle.Width * 0.5f;
					// The banner eases toward the centre by 7.5% of the gap plus 3 pixels per
					// frame. Once it reaches the centre, the target becomes 1.5 banner widths past
					// the left edge, so it keeps sliding without a pause.
					if (m_fGetReadyX > fTargetX)
					{
						m_fGetReadyX -= 0.075f * (m_fGetReadyX - fTargetX) + 3f;
					}
					else
					{
						fTargetX = -destinationRectangle.Width * 1.5f;
						if (m_fGetReadyX > fTargetX)
						{
							m_fGetReadyX -= 0.075f * (m_fGetReadyX - fTargetX) + 3f;
						}
					}
					// While any part of the banner is on screen, the clock is held at 8. After the
					// banner leaves, about one more second passes before 9 ends the intro.
					if (m_fGetReadyX > -destinationRectangle.Width)
					{
						m_fGetReadyTime = GETREADY_TIMEINTRO;
					}
					// On the last intro frame the robot starts fading in.
					if (m_fGetReadyTime >= GETREADY_TIME)
					{
						m_Game.m_Robot.m_AlphaState = GameEntity.ALPHA_STATE_FADE_IN;
					}
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_GETREADY], Color.White);
				}
				// No other HUD parts are drawn or handled during the intro.
				return 0;
			}
			if (m_Game.m_GameStats.bCanScroll && !bWalkingRight)
			{
				// Pulse runs from about 0.002 to 1 every 500 ms. At 250 ms it is 0.502, giving a
				// width of 60 − 0.502 × 20 → 49 and a height of 24 − 0.502 × 8 → 19.
				float fPulse = (gameTime.TotalGameTime.Milliseconds % 500 + 1f) / 500f;
				destinationRectangle.Width = (int)(60f - fPulse * 40f * 0.5f);
				destinationRectangle.Height = (int)(24f - fPulse * 16f * 0.5f);
				destinationRectangle.X = (int)(m_Game.m_GameStats.SCREEN_WIDTH - destinationRectangle.Width * 2 + fPulse * 40f - fHudOffset * 1.5f);
				destinationRectangle.Y = m_Game.m_GameStats.SCREEN_HEIGHT_HALF;
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_GOTEXT], new Color(1f, 1f, 1f, fPulse));
			}
			bool bFiring = m_Game.m_GameStats.bFiring;
			if (bFiring)
			{
				m_fTimeSinceLastFired = 0f;
			}
			else if (m_Game.m_EnemyManager.GetNumActiveEnemies() == 0)
			{
				m_fTimeSinceLastFired = 0f;
			}
			else
			{
				m_fTimeSinceLastFired += gameTime.ElapsedGameTime.Milliseconds / 1000f;
			}
			// The heat meter sits on the side opposite the walk buttons: right when walking on the
			// left, left otherwise.
			if (m_Game.m_GameStats.m_bWalkOnLeft)
			{
				destinationRectangle = new Rectangle(BTN_FRAME_HEAT_X, (int)(BTN_FRAME_HEAT_Y - fHudOffset * 2f), BTN_FRAME_HEAT_WIDTH, BTN_FRAME_HEAT_HEIGHT);
			}
			else
			{
				destinationRectangle = new Rectangle(0, (int)(BTN_FRAME_HEAT_Y - fHudOffset * 2f), BTN_FRAME_HEAT_WIDTH, BTN_FRAME_HEAT_HEIGHT);
			}
			// Heat and button animations freeze while paused, but the meter is still clamped and
			// drawn.
			if (!m_Game.m_GameStats.m_bPaused)
			{
				if (bFiring)
				{
					float fHeat = OVERHEAT_RATE_INCREASE;
					// Coolant share drops by 0.02 per difficulty step. At difficulty 0 with
					// GetAmmoSelection(9) returning 1, heat is 0.65 − 0.65 × 0.26 = 0.481 per
					// frame, so the meter fills in about 131 frames.
					float fCoolantShare = 0.26f - 0.02f * m_Game.m_GameStats.m_Difficulty;
					fHeat -= OVERHEAT_RATE_INCREASE * fCoolantShare * m_Game.m_GameStats.GetAmmoSelection(9);
					m_fHeatMeter += fHeat;
					// Reaching full plays the sound once per overheat and forces firing off.
					// FireIfPossible cannot turn it back on until the meter cools.
					if (m_fHeatMeter >= destinationRectangle.Height)
					{
						if (!m_bOverheated)
						{
							m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_Overheat);
						}
						m_bOverheated = true;
						m_Game.m_GameStats.bFiring = false;
					}
				}
				else
				{
					// Subtracts 10% of the gap to full, with a 0.02 offset so the step is never
					// zero at full.
					m_fHeatMeter -= OVERHEAT_RATE_DECREASE * (destinationRectangle.Height - MathHelper.Clamp(m_fHeatMeter - 0.02f, 0f, destinationRectangle.Height));
					if (m_fHeatMeter < destinationRectangle.Height * 0.96f)
					{
						m_bOverheated = false;
					}
				}
				HandleWeaponBtns();
				HandleInstructionBtns();
			}
			m_fHeatMeter = MathHelper.Clamp(m_fHeatMeter, 0f, destinationRectangle.Height);
			// The fill is skipped below one unit. Its source and destination heights follow the
			// meter value, and the destination is scaled by the iPhone Y factor and 0.75.
			if (m_fHeatMeter >= 1f)
			{
				float fHeatPixels = 63f * m_fHeatMeter / 63f;
				m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEAT_FILL_INDEX] = new Rectangle(161, 863 - (int)fHeatPixels, BTN_FRAME_HEAT_WIDTH, (int)fHeatPixels);
				Rectangle heatRect = destinationRectangle;
				heatRect.Y = (int)(m_Game.m_GameStats.SCREEN_HEIGHT - fHeatPixels);
				heatRect.Height = (int)(fHeatPixels * m_Game.m_GameStats.m_fYScaleFromIphone * HEATMETER_YSCALE);
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, heatRect, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEAT_FILL_INDEX], Color.White);
				// The red overlay covers the whole meter while overheated.
				if (m_bOverheated)
				{
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEAT_RED_INDEX], Color.White);
				}
			}
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEAT_BG_INDEX], Color.White);
			// Walk buttons exist only for touch walking. Left is placed first and right directly
			// after it, and each draws at full alpha only while walking that way. Their rects are
			// kept for HandleGameTouches.
			if (!m_Game.m_GameStats.m_bUsingTiltToWalk)
			{
				if (m_Game.m_GameStats.m_bWalkOnLeft)
				{
					m_MoveRect[0].X = 0;
				}
				else
				{
					m_MoveRect[0].X = m_Game.m_GameStats.SCREEN_WIDTH - 2 * m_MoveRect[0].Width;
				}
				m_MoveRect[0].Y = (int)(m_Game.m_GameStats.SCREEN_HEIGHT - m_MoveRect[0].Height - fHudOffset);
				float fAlpha = ((m_Game.m_Robot.m_State & MainPlayerEntity.State_WalkLeft) != 0) ? 1f : 0.5f;
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_MoveRect[0], m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_MOVELEFT_INDEX], new Color(1f, 1f, 1f, fAlpha));
				m_MoveRect[1] = m_MoveRect[0];
				m_MoveRect[1].X += m_MoveRect[0].Width;
				fAlpha = (bWalkingRight ? 1f : 0.5f);
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_MoveRect[1], m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_MOVERIGHT_INDEX], new Color(1f, 1f, 1f, fAlpha));
			}
			m_RectPause.Y = (int)fHudOffset;
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_RectPause, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_PAUSE_INDEX], Color.White);
			UpdateEnemyScoreDisplay();
			// Low-energy warning while running at 30% health or less. The color swings between
			// orange and red as |sin| of FrameCounter × 5 degrees, which repeats every 36 frames.
			if (m_Game.m_Robot.m_Health <= 0.3f && m_Game.m_GameStats._CurrentState == GameState.kState_GameRunning)
			{
				string szLowEnergy = AppResources.LOW_ENERGY;
				float x = m_Game.m_GameStats.SCREEN_WIDTH_HALF - m_FontHudBig.MeasureString(szLowEnergy).X * 0.5f;
				float amount = (float)Math.Abs(Math.Sin(MathHelper.ToRadians(m_Game.m_GameStats.m_FrameCounter * 5u % 360u)));
				Color warningColor = Color.Lerp(Color.Orange, Color.Red, amount);
				m_Game.m_SpriteBatch.DrawString(m_FontHudBig, szLowEnergy, new Vector2(x, m_Game.m_GameStats.SCREEN_HEIGHT - m_FontHudBig.LineSpacing), warningColor);
			}
			// Weapon buttons are laid out right to left from the top-right corner. Each visible
			// button moves the next one left by 6 + 30 × scale, and OFF buttons take no space.
			destinationRectangle.X = m_Game.m_GameStats.SCREEN_WIDTH - (int)(30f * m_fHUDScale);
			destinationRectangle.Y = (int)fHudOffset;
			float fAmmoLevel = 1f;
			for (int i = 0; i < SIMPLEBTN_NUM; i++)
			{
				destinationRectangle.Width = (int)(30f * m_fHUDScale);
				destinationRectangle.Height = (int)(30f * m_fHUDScale);
				// Slot 3 reads one frame further on. That frame is the one the laser slot uses
				// while double-laser ammo remains.
				int sourceRectIndex = i;
				if (i > 2)
				{
					sourceRectIndex++;
				}
				if (m_SimpleBtn[i].uState != BTN_STATE_OFF)
				{
					// The origin is saved so CheckBtnPress can hit-test exactly where the button
					// was drawn.
					m_SimpleBtn[i].origin.X = destinationRectangle.X;
					m_SimpleBtn[i].origin.Y = destinationRectangle.Y;
					Rectangle ammoRect = new Rectangle((int)m_SimpleBtn[i].origin.X, (int)m_SimpleBtn[i].origin.Y, (int)(30f * m_fHUDScale), (int)(30f * m_fHUDScale));
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, ammoRect, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_BG], new Color(1f, 1f, 1f, m_SimpleBtn[i].fAlpha));
					// The default gun is slot 0 and is drawn first, so it always shows the initial
					// full bar of 1.
					if (i == BTN_INDEX_FLAMETHROWER)
					{
						fAmmoLevel = m_Game.m_GameStats.GetAmmoNormal(GameStats.WEAPON_INDEX_FLAMETHROWER, GameStats.MAX_AMMO_FLAMETHROWER);
					}
					else if (i == BTN_INDEX_LASER)
					{
						fAmmoLevel = m_Game.m_GameStats.GetAmmoNormal(GameStats.WEAPON_INDEX_DOUBLELASER, GameStats.MAX_AMMO_DOUBLELASER);
						if (fAmmoLevel <= 0f)
						{
							fAmmoLevel = m_Game.m_GameStats.GetAmmoNormal(GameStats.WEAPON_INDEX_SIMPLELASER, GameStats.MAX_AMMO_LASER);
						}
						else
						{
							sourceRectIndex++;
						}
					}
					else if (i == BTN_INDEX_BIGROUNDS)
					{
						fAmmoLevel = m_Game.m_GameStats.GetAmmoNormal(GameStats.WEAPON_INDEX_BIGROUNDS, GameStats.MAX_AMMO_BIGROUNDS);
					}
					// The ammo bar is 7 × scale tall and scaled in width. At scale 1 with half
					// ammo it is 15 pixels wide.
					ammoRect.Height = (int)(7f * m_fHUDScale);
					ammoRect.Width = (int)(ammoRect.Width * fAmmoLevel);
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, ammoRect, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_BG_FILL], new Color(0f, 1f, 0f, m_SimpleBtn[i].fAlpha));
					Rectangle btnRect = destinationRectangle;
					// The icon grows from its top-left corner, so pulses expand right and down.
					btnRect.Width = (int)(btnRect.Width * m_SimpleBtn[i].fScale);
					btnRect.Height = (int)(btnRect.Height * m_SimpleBtn[i].fScale);
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, btnRect, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_FIRSTINDEX + sourceRectIndex], new Color(1f, 1f, 1f, m_SimpleBtn[i].fAlpha));
					destinationRectangle.X -= (int)(6f + 30f * m_fHUDScale);
				}
			}
			// Instruction buttons sit along the bottom. They run left to right from x = 35, or
			// right to left from beside the heat meter when walking on the left.
			float fInstrStep = 6f + 30f * m_fHUDScale;
			if (m_Game.m_GameStats.m_bWalkOnLeft)
			{
				destinationRectangle.X = (int)(BTN_FRAME_HEAT_X - 30f * m_fHUDScale - 5f);
				fInstrStep *= -1f;
			}
			else
			{
				destinationRectangle.X = 35;
			}
			for (int j = 0; j < INSTRUCTIONBTN_NUM; j++)
			{
				if (m_InstructionBtn[j].uState != BTN_STATE_OFF)
				{
					destinationRectangle.Width = (int)(30f * m_InstructionBtn[j].fScale * m_fHUDScale);
					destinationRectangle.Height = (int)(30f * m_InstructionBtn[j].fScale * m_fHUDScale);
					destinationRectangle.Y = (int)(m_Game.m_GameStats.SCREEN_HEIGHT - destinationRectangle.Height - fHudOffset);
					m_InstructionBtn[j].origin.X = destinationRectangle.X;
					m_InstructionBtn[j].origin.Y = destinationRectangle.Y;
					// Each instruction button uses consecutive frames starting at
					// BTN_FRAME_WPN_MISSILE.
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_WPN_MISSILE + j], new Color(1f, 1f, 1f, m_InstructionBtn[j].fAlpha));
					destinationRectangle.X += (int)fInstrStep;
					// An open instruction shows a close box left of a translucent text strip.
					// m_RectCloseInstr is kept so CheckBtnPress can close it.
					if (m_InstructionBtn[j].uState == BTN_STATE_SHOWINSTRUCTION)
					{
						string szInstruction;
						if (j == 0)
						{
							szInstruction = AppResources.INSTRUCTION_MISSILE;
						}
						else if (j == 1)
						{
							szInstruction = AppResources.INSTRUCTION_AIRSTRIKE;
						}
						else
						{
							szInstruction = AppResources.INSTRUCTION_IONSTORM;
						}
						Vector2 textSize = m_FontHudSmall.MeasureString(szInstruction);
						m_RectCloseInstr = new Rectangle((int)(m_Game.m_GameStats.SCREEN_WIDTH_HALF - textSize.X * 0.5f), (int)(m_Game.m_GameStats.SCREEN_HEIGHT - textSize.Y - 70f), BTN_CLOSEX_WIDTH, BTN_CLOSEX_HEIGHT);
						Rectangle textRect = new Rectangle(m_RectCloseInstr.X + 24, m_RectCloseInstr.Y + 10, (int)textSize.X + 6, (int)textSize.Y);
						m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, textRect, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(0f, 0.11372549f, 0.36862746f, 0.5f));
						m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_RectCloseInstr, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_CLOSE_X], Color.White);
						m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, szInstruction, new Vector2(textRect.X + 3, textRect.Y), Color.White);
					}
				}
			}
			// Fixed score panel. The score is right-aligned with 18 pixels of padding from the
			// panel's right edge.
			destinationRectangle.Width = 163;
			destinationRectangle.Height = 40;
			destinationRectangle.X = 46;
			destinationRectangle.Y = (int)fHudOffset;
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_SCORE], Color.White);
			string szScore = string.Concat(m_Game.m_GameStats.m_Score);
			float fScoreWidth = m_FontScore.MeasureString(szScore).X;
			m_Game.m_SpriteBatch.DrawString(m_FontScore, szScore, new Vector2(destinationRectangle.X + destinationRectangle.Width - fScoreWidth - 18f, 4f + fHudOffset), Color.Goldenrod);
			// Bars and challenge banners draw after the buttons. RenderPaused runs last because it
			// handles the touches and supplies the return value.
			RenderHealthAndShield();
			UpdateChallengeDisplay();
			return RenderPaused();
		}

		/// <summary>
		/// Draws health and shield bars beside the robot's head, with their bottom fixed at head Y
		/// + 72 so they grow upward. Shown values rise by 5% of the gap per frame and fall by 15%
		/// (health) or 10% (shield). Starting from 0 toward a health of 1, about 40% shows after 10
		/// frames.
		/// </summary>
		public void RenderHealthAndShield()
		{
			if (m_fGetReadyTime < GETREADY_TIMEINTRO)
			{
				return;
			}
			float health = m_Game.m_Robot.m_Health;
			// Health shifts from green toward red as it drops, using the 0.8 minimum button scale
			// as its alpha.
			Color healthColor = new Color(1f - health, health, 0f, WPN_BTN_SCALE_MIN);
			if (m_fHealthVisible < m_Game.m_Robot.m_Health)
			{
				m_fHealthVisible += 0.05f * (m_Game.m_Robot.m_Health - m_fHealthVisible);
			}
			else
			{
				m_fHealthVisible += 0.15f * (m_Game.m_Robot.m_Health - m_fHealthVisible);
			}
			int yOffset = (int)(m_Game.m_Robot.m_RenderRectHead.Y + 12f);
			int nBarHeight = (int)(m_fHealthVisible * HEALTH_BG_HEIGHT);
			int nBarOffset = HEALTH_BG_HEIGHT - nBarHeight;
			Rectangle destinationRectangle = new Rectangle((int)(m_Game.m_Robot.m_RenderRectHead.X - 5f), yOffset + nBarOffset, HEALTH_BG_WIDTH, nBarHeight);
			if (m_fHealthVisible < 0f)
			{
				m_fHealthVisible = 0f;
			}
			else
			{
				destinationRectangle.Height = (int)(m_fHealthVisible * HEALTH_BG_HEIGHT);
				// Keeps the bar at least 4 pixels from the left edge when the robot is near it.
				if (4 > destinationRectangle.X)
				{
					destinationRectangle.X = 4;
				}
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], healthColor);
			}
			// The shield bar sits 6 pixels right of the health bar and shares its baseline.
			destinationRectangle.X += 6;
			if (m_fShieldVisible < m_Game.m_GameStats.m_fShield)
			{
				m_fShieldVisible += 0.05f * (m_Game.m_GameStats.m_fShield - m_fShieldVisible);
			}
			else
			{
				m_fShieldVisible += 0.1f * (m_Game.m_GameStats.m_fShield - m_fShieldVisible);
			}
			if (m_fShieldVisible < 0f)
			{
				m_fShieldVisible = 0f;
				return;
			}
			destinationRectangle.Height = (int)(m_fShieldVisible * HEALTH_BG_HEIGHT);
			nBarOffset = HEALTH_BG_HEIGHT - destinationRectangle.Height;
			destinationRectangle.Y = yOffset + nBarOffset;
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(0.5f, 0.5f, 1f, WPN_BTN_SCALE_MIN));
		}

		/// <summary>
		/// While paused, the HUD slides away and the two labels slide in. Options and touch
		/// handling start only once the quit label has arrived, and the multi-kill banner is
		/// frozen. Otherwise the HUD slides back, the banner advances and game touches are handled.
		/// Returns RETURN_STATE_BACKTOMENU when leaving, or 0.
		/// </summary>
		public int RenderPaused()
		{
			int result = 0;
			if (m_Game.m_GameStats.m_bPaused)
			{
				if (m_PauseDialogXOffset > INITIAL_PAUSE_DIALOG_X_OFFSET)
				{
					m_PauseDialogXOffset -= 6f;
				}
				string szLabel = AppResources.CONTINUE_GAME;
				Vector2 labelPos = m_FontHudSmall.MeasureString(szLabel);
				float fHalfWidth = labelPos.X * 0.5f;
				float fTargetX = m_Game.m_GameStats.SCREEN_WIDTH_HALF - fHalfWidth;
				float fGap = fTargetX - m_fPauseContinueBtnX;
				if (m_fPauseContinueBtnX < fTargetX)
				{
					// Slides by 10% of the gap plus 3 pixels and is clamped at the target. From
					// −100 toward 300, the first step is 43.
					m_fPauseContinueBtnX += 0.1f * fGap + 3f;
					if (m_fPauseContinueBtnX > fTargetX)
					{
						m_fPauseContinueBtnX = fTargetX;
					}
				}
				labelPos.X = m_fPauseContinueBtnX;
				labelPos.Y = m_Game.m_GameStats.SCREEN_HEIGHT - 5 * m_FontHudSmall.LineSpacing;
				int nHalfScreen = m_Game.m_GameStats.SCREEN_WIDTH_HALF;
				// The highlight height is 150 − 0.75 × gap, clamped to between 1 and two line
				// spacings. It therefore stays at 1 until the label is within 200 pixels, and the
				// text alpha grows with it.
				float fHighlightHeight = MathHelper.Clamp(150f - fGap * 0.75f, 1f, 2 * m_FontHudSmall.LineSpacing);
				// The hit row spans from half a screen left of the label over a width of screen
				// plus label. Once centred, it covers the whole screen width.
				m_PauseMenuRects[PAUSE_IDX_CONTINUE] = new Rectangle((int)labelPos.X - nHalfScreen, (int)labelPos.Y - m_FontHudSmall.LineSpacing / 2, (int)(nHalfScreen + fHalfWidth) * 2, (int)fHighlightHeight);
				float fTextAlpha = fHighlightHeight / (2 * m_FontHudSmall.LineSpacing);
				// Dimming runs from 0 to 0.3 as the HUD slides away. The backdrop uses double
				// that, up to 0.6 black.
				float fDim = MathHelper.Clamp(m_PauseDialogXOffset, INITIAL_PAUSE_DIALOG_X_OFFSET, 0f) / INITIAL_PAUSE_DIALOG_X_OFFSET * 0.3f;
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, new Rectangle(0, 0, m_Game.m_GameStats.SCREEN_WIDTH, m_Game.m_GameStats.SCREEN_HEIGHT), m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(0f, 0f, 0f, fDim * 2f));
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_PauseMenuRects[PAUSE_IDX_CONTINUE], m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(0f, 1f, 0f, fDim));
				Color color = Color.LawnGreen;
				color.A = (byte)(fTextAlpha * 255f);
				m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, szLabel, labelPos, color);
				szLabel = AppResources.ABORT_GAME;
				fHalfWidth = m_FontHudSmall.MeasureString(szLabel).X * 0.5f;
				fTargetX = m_Game.m_GameStats.SCREEN_WIDTH_HALF - fHalfWidth;
				fGap = m_fPauseQuitBtnX - fTargetX;
				if (m_fPauseQuitBtnX > fTargetX)
				{
					m_fPauseQuitBtnX -= 0.1f * fGap + 3f;
					if (m_fPauseQuitBtnX < fTargetX)
					{
						m_fPauseQuitBtnX = fTargetX;
					}
				}
				labelPos.X = m_fPauseQuitBtnX;
				// The abort label sits three line spacings below continue and reuses continue's
				// text alpha.
				labelPos.Y += m_FontHudSmall.LineSpacing * 3;
				fHighlightHeight = MathHelper.Clamp(150f - fGap * 0.75f, 1f, 2 * m_FontHudSmall.LineSpacing);
				m_PauseMenuRects[PAUSE_IDX_EXIT] = new Rectangle((int)labelPos.X - nHalfScreen, (int)labelPos.Y - m_FontHudSmall.LineSpacing / 2, (int)(nHalfScreen + fHalfWidth) * 2, (int)fHighlightHeight);
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_PauseMenuRects[PAUSE_IDX_EXIT], m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(1f, 0f, 0f, fDim));
				color = Color.OrangeRed;
				color.A = (byte)(fTextAlpha * 255f);
				m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, szLabel, labelPos, color);
				// The clamp above makes exact equality reachable. Until then, touches in the pause
				// screen are ignored.
				if (m_fPauseQuitBtnX == fTargetX)
				{
					RenderOptions(70, 50);
					result = HandlePauseTouches();
				}
				// Passing 0 keeps a running multi-kill banner on screen without counting it down.
				HandleMultiKill(0f);
			}
			else
			{
				HandleMultiKill(GlobalDefines.FIXEDFRAME_TIME);
				if (m_PauseDialogXOffset < 0f)
				{
					m_PauseDialogXOffset += 6f;
					if (m_PauseDialogXOffset > 0f)
					{
						m_PauseDialogXOffset = 0f;
					}
				}
				HandleGameTouches();
			}
			return result;
		}

		/// <summary>
		/// Draws only the sound page in two columns with 64-pixel rows. The left column holds mute,
		/// music, effects and the instruction toggle. The right column, 370 pixels over, holds tilt
		/// and then either the tilt slider or the walk-side toggle. The control not shown gets a
		/// zero rect so it cannot be hit.
		/// </summary>
		public void RenderOptions(int nStartX, int nStartY)
		{
			if (m_OptionsPage == (int)OptionsPage.OPTIONSPAGE_SOUND)
			{
				Vector2 pt = new Vector2(nStartX, nStartY);
				Color clr = Color.White;
				RenderToggleRectWithText(AppResources.MUTE, pt, clr, m_Game.m_GameStats.m_bMute, out m_MuteRect);
				pt.X = nStartX;
				pt.Y += 64f;
				float fSliderWidth = 280f;
				float fAlpha = 1f;
				// Muted sliders draw at half alpha, and CheckOptionsBtns also ignores them.
				if (m_Game.m_GameStats.m_bMute)
				{
					fAlpha = 0.5f;
				}
				RenderSlider(pt, m_Game.m_GameStats.m_VolumeMusic, fSliderWidth, fAlpha, AppResources.VOLUME_MUSIC, out m_OptionsMusicSliderRect);
				pt.Y += 64f;
				RenderSlider(pt, m_Game.m_GameStats.m_VolumeSFX, fSliderWidth, fAlpha, AppResources.VOLUME_SFX, out m_OptionsSFXSliderRect);
				pt.Y += 64f;
				RenderToggleRectWithText(AppResources.SHOW_INSTRUCTION_ON_WPN_COLLECT, pt, clr, m_Game.m_GameStats.m_bShowInstrOnCollect, out m_ShowInstrOnCollectRect);
				pt.Y += 64f;
				pt.X = nStartX + fSliderWidth + 90f;
				pt.Y = nStartY;
				RenderToggleRectWithText(AppResources.USE_TILTTOTWALK, pt, clr, m_Game.m_GameStats.m_bUsingTiltToWalk, out m_UseTiltRect);
				pt.Y += 64f;
				if (m_Game.m_GameStats.m_bUsingTiltToWalk)
				{
					m_WalkOnRightRect = new Rectangle(0, 0, 0, 0);
					RenderSlider(pt, m_Game.m_GameStats.m_ACCELERATION_MULTIPLIER, fSliderWidth, 1f, AppResources.TILT_ADJUSTMENT, out m_OptionsAccelSliderRect);
					pt.Y += 64f;
					return;
				}
				m_OptionsAccelSliderRect = new Rectangle(0, 0, 0, 0);
				RenderToggleRectWithText(AppResources.WALK_ON_RIGHT, pt, clr, !m_Game.m_GameStats.m_bWalkOnLeft, out m_WalkOnRightRect);
				pt.Y += 64f;
			}
		}

		/// <summary>
		/// Draws the label, then a 48-pixel check box right after the text. The box's area is
		/// returned for hit testing.
		/// </summary>
		private void RenderToggleRectWithText(string sz, Vector2 vPos, Color clr, bool bOption, out Rectangle pressRect)
		{
			Vector2 textSize = m_FontHudMedium.MeasureString(sz);
			m_Game.m_SpriteBatch.DrawString(m_FontHudMedium, sz, vPos, clr);
			vPos.X += textSize.X;
			pressRect = new Rectangle((int)vPos.X, (int)vPos.Y, 48, 48);
			int sourceRectIndex = bOption ? (int)OptionFrames.BTN_FRAME_CROSS_ON : (int)OptionFrames.BTN_FRAME_CROSS_OFF;
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, pressRect, m_OptionsSrcRects[sourceRectIndex], clr);
		}

		/// <summary>
		/// fNormal is expected in 0 to 1. The bar is drawn as an 8-pixel left cap, a filled part of
		/// fNormal × width, the unfilled rest and a 6-pixel right cap, with a 37-pixel knob near
		/// the fill end. At width 280 and 0.5, the fill is 140 and the knob starts at pt.X + 128.
		/// </summary>
		public void RenderSlider(Vector2 pt, float fNormal, float width, float fAlpha, string szTitle, out Rectangle outRect)
		{
			Color color = new Color(1f, 1f, 1f, fAlpha);
			m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, szTitle, new Vector2(pt.X, pt.Y - 5f), color);
			Rectangle destinationRectangle = new Rectangle((int)pt.X, (int)(pt.Y + 18.5f - 4.5f), SLIDER_BAR_LEFT_WIDTH, SLIDER_BAR_LEFT_HEIGHT);
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_SLIDER_BAR_LEFT], color);
			int nFilledWidth = (int)(fNormal * width);
			destinationRectangle = new Rectangle(destinationRectangle.X + destinationRectangle.Width, destinationRectangle.Y, nFilledWidth, SLIDER_BAR_FILLED_HEIGHT);
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_SLIDER_BAR_FILLED], color);
			destinationRectangle = new Rectangle(destinationRectangle.X + destinationRectangle.Width, destinationRectangle.Y, (int)width - nFilledWidth, SLIDER_BAR_UNFILLED_HEIGHT);
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_SLIDER_BAR_UNFILLED], color);
			destinationRectangle = new Rectangle(destinationRectangle.X + destinationRectangle.Width, destinationRectangle.Y, SLIDER_BAR_RIGHT_WIDTH, SLIDER_BAR_RIGHT_HEIGHT);
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_SLIDER_BAR_RIGHT], color);
			destinationRectangle = new Rectangle((int)(pt.X + nFilledWidth - 12f), (int)pt.Y, SLIDER_BTN_WIDTH, SLIDER_BTN_HEIGHT);
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_OptionsSrcRects[(int)OptionFrames.BTN_FRAME_SLIDER_BTN], color);
			// The touch area is padded 18 pixels around the bar. For width 280 it is 317 wide and
			// 74 tall.
			outRect = new Rectangle((int)(pt.X - 18.5f), (int)(pt.Y - 18.5f), (int)width + 37, 74);
		}

		/// <summary>
		/// Returns true when the touch was used. Toggles react only to a new press. Sliders react
		/// to presses and drags, and each change is saved to preferences.
		/// </summary>
		public bool CheckOptionsBtns(TouchLocation tl)
		{
			Point point = new Point((int)tl.Position.X, (int)tl.Position.Y);
			if (tl.State == TouchLocationState.Pressed)
			{
				if (m_MuteRect.Contains(point))
				{
					ToggleMute();
					return true;
				}
				if (m_WalkOnRightRect.Contains(point))
				{
					m_Game.m_SoundManager.PlayButtonBeep();
					m_Game.m_GameStats.m_bWalkOnLeft = !m_Game.m_GameStats.m_bWalkOnLeft;
					m_Game.m_GameStats.SavePreferences();
					return true;
				}
				if (m_UseTiltRect.Contains(point))
				{
					m_Game.m_SoundManager.PlayButtonBeep();
					m_Game.m_GameStats.m_bUsingTiltToWalk = !m_Game.m_GameStats.m_bUsingTiltToWalk;
					m_Game.m_GameStats.SavePreferences();
					return true;
				}
				if (m_ShowInstrOnCollectRect.Contains(point))
				{
					m_Game.m_SoundManager.PlayButtonBeep();
					m_Game.m_GameStats.m_bShowInstrOnCollect = !m_Game.m_GameStats.m_bShowInstrOnCollect;
					m_Game.m_GameStats.SavePreferences();
					return true;
				}
			}
			if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
			{
				if (!m_Game.m_GameStats.m_bMute)
				{
					if (m_OptionsMusicSliderRect.Contains(point))
					{
						// Volume is the touch's fraction across the padded rect. At rect.X + 158,
						// it is 158 / 317 ≈ 0.50, and values of 0.05 or less snap to silence.
						m_Game.m_GameStats.m_VolumeMusic = (float)(point.X - m_OptionsMusicSliderRect.X) / m_OptionsMusicSliderRect.Width;
						if (m_Game.m_GameStats.m_VolumeMusic <= 0.05f)
						{
							m_Game.m_GameStats.m_VolumeMusic = 0f;
						}
						m_Game.m_GameStats.SavePreferences();
						m_Game.m_BackgroundMusicManager.SetVolume(m_Game.m_GameStats.m_VolumeMusic);
						return true;
					}
					if (m_OptionsSFXSliderRect.Contains(point))
					{
						m_Game.m_GameStats.m_VolumeSFX = (float)(point.X - m_OptionsSFXSliderRect.X) / m_OptionsSFXSliderRect.Width;
						if (m_Game.m_GameStats.m_VolumeSFX <= 0.05f)
						{
							m_Game.m_GameStats.m_VolumeSFX = 0f;
						}
						m_Game.m_GameStats.SavePreferences();
						m_Game.m_SoundManager.SetVolumeOnAllSounds(m_Game.m_GameStats.m_VolumeSFX);
						return true;
					}
				}
				// The tilt slider only reacts while tilt walking is on, matching when
				// RenderOptions shows it.
				if (m_Game.m_GameStats.m_bUsingTiltToWalk && m_OptionsAccelSliderRect.Contains(point))
				{
					m_Game.m_GameStats.m_ACCELERATION_MULTIPLIER = (float)(point.X - m_OptionsAccelSliderRect.X) / m_OptionsAccelSliderRect.Width;
					m_Game.m_GameStats.SavePreferences();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Muting stops the music. Unmuting beeps and restarts gameplay music when a sequence
		/// manager exists, otherwise menu music. Either way the setting is saved.
		/// </summary>
		private void ToggleMute()
		{
			m_Game.m_GameStats.m_bMute = !m_Game.m_GameStats.m_bMute;
			if (m_Game.m_GameStats.m_bMute)
			{
				m_Game.m_BackgroundMusicManager.Stop();
			}
			else
			{
				m_Game.m_SoundManager.PlayButtonBeep();
				if (m_Game.m_SequenceManager != null)
				{
					m_Game.m_BackgroundMusicManager.Play(m_Game.m_GameplayMusic);
				}
				else
				{
					m_Game.m_BackgroundMusicManager.Play(m_Game.m_MenuMusic);
				}
			}
			m_Game.m_GameStats.SavePreferences();
		}

		/// <summary>
		/// The back button leaves to the menu at once. Otherwise only new presses that the options
		/// did not consume are tested. Continue resumes, and exit unpauses and returns
		/// RETURN_STATE_BACKTOMENU.
		/// </summary>
		private int HandlePauseTouches()
		{
			int result = 0;
			if (m_Game.m_bPressedBack)
			{
				m_Game.m_SoundManager.PlayButtonBeep();
				m_Game.m_GameStats.m_bPaused = false;
				result = LevelComplete.RETURN_STATE_BACKTOMENU;
				return result;
			}
			foreach (TouchLocation item in m_TouchCollection)
			{
				if (CheckOptionsBtns(item) || item.State != TouchLocationState.Pressed)
				{
					continue;
				}
				Point point = new Point((int)item.Position.X, (int)item.Position.Y);
				if (m_PauseMenuRects[PAUSE_IDX_CONTINUE].Contains(point))
				{
					UnPause();
				}
				else if (m_PauseMenuRects[PAUSE_IDX_EXIT].Contains(point))
				{
					m_Game.m_SoundManager.PlayButtonBeep();
					m_Game.m_GameStats.m_bPaused = false;
					result = LevelComplete.RETURN_STATE_BACKTOMENU;
				}
			}
			return result;
		}

		/// <summary>
		/// The robot is told before the pause flag clears.
		/// </summary>
		private void UnPause()
		{
			m_Game.m_Robot.OnUnPause();
			m_Game.m_SoundManager.PlayButtonBeep();
			m_Game.m_GameStats.m_bPaused = false;
		}

		/// <summary>
		/// The back button pauses. Each touch then drives the walk buttons, and its phase decides
		/// the rest: a press hits buttons, double-taps, pause, the head or firing. A drag feeds
		/// swipe detection and keeps firing. A release right of the cursor limit stops firing.
		/// </summary>
		private void HandleGameTouches()
		{
			if (m_Game.m_bPressedBack)
			{
				OnPausePress();
				return;
			}
			int nTouchIdx = -1;
			foreach (TouchLocation item in m_TouchCollection)
			{
				// nTouchIdx is the touch's position in the collection, not its Id, so one finger's
				// buffer row can change when others lift.
				if (++nTouchIdx >= MAX_TOUCHES_WE_TRACK)
				{
					nTouchIdx = 0;
				}
				Point point = new Point((int)item.Position.X, (int)item.Position.Y);
				Point prevPoint;
				TouchLocation previousLocation;
				if (item.TryGetPreviousLocation(out previousLocation))
				{
					prevPoint = new Point((int)previousLocation.Position.X, (int)previousLocation.Position.Y);
				}
				else
				{
					prevPoint = new Point(0, 0);
				}
				if (!m_Game.m_GameStats.m_bUsingTiltToWalk)
				{
					for (int i = 0; i < 2; i++)
					{
						// Moving off or releasing a walk button halts the robot. Pressing or
						// sliding onto one switches the walk direction.
						int nAction = GlobalDefines.CheckBtnPress(ref m_MoveRectStates[i], prevPoint, point, item.State, m_MoveRect[i]);
						if (nAction == GlobalDefines.BTN_STATE_MOVEDOUT || nAction == GlobalDefines.BTN_STATE_RELEASED)
						{
							m_Game.m_Robot.AddState(MainPlayerEntity.State_Halt);
						}
						if (GlobalDefines.BTN_STATE_PRESSED == nAction || GlobalDefines.BTN_STATE_MOVEDINTO == nAction)
						{
							if (i == 0 && m_MoveRectStates[0] == GlobalDefines.BTN_STATE_RELEASED)
							{
								m_Game.m_Robot.RemoveState(MainPlayerEntity.State_WalkRight);
								m_Game.m_Robot.AddState(MainPlayerEntity.State_WalkLeft);
							}
							if (i == 1 && m_MoveRectStates[1] == GlobalDefines.BTN_STATE_RELEASED)
							{
								m_Game.m_Robot.RemoveState(MainPlayerEntity.State_WalkLeft);
								m_Game.m_Robot.AddState(MainPlayerEntity.State_WalkRight);
							}
						}
					}
					// Halts whenever neither walk button is held.
					if (m_MoveRectStates[0] == GlobalDefines.BTN_STATE_NOACTION && m_MoveRectStates[1] == GlobalDefines.BTN_STATE_NOACTION)
					{
						m_Game.m_Robot.AddState(MainPlayerEntity.State_Halt);
					}
				}
				if (item.State == TouchLocationState.Pressed)
				{
					m_CurTouchMoveBufferIdx[nTouchIdx] = 0;
					// A press on a HUD button ends touch handling for this frame, including any
					// later touches.
					if (CheckBtnPress(item.Position))
					{
						break;
					}
					// A second press within 1 second and 20 pixels of the first launches a
					// missile. Setting the timer to 100 makes the next press start a new pair
					// rather than chaining.
					if (m_fDoubleTapTime > 1f)
					{
						m_fDoubleTapTime = 0f;
						m_vDoubleTap = item.Position;
					}
					else if (Vector2.DistanceSquared(m_vDoubleTap, item.Position) < 20f * 20f)
					{
						m_Game.m_Robot.LaunchMissile();
						m_fDoubleTapTime = 100f;
					}
					else
					{
						m_fDoubleTapTime = 0f;
						m_vDoubleTap = item.Position;
					}
					if (m_RectPause.Contains(point))
					{
						OnPausePress();
					}
					else
					{
						// Tapping the robot's head toggles the shield instead of firing.
						Rectangle headRect = new Rectangle((int)m_Game.m_Robot.m_RenderRectHead.X, (int)m_Game.m_Robot.m_RenderRectHead.Y, (int)m_Game.m_Robot.m_RenderRectHead.Z, (int)m_Game.m_Robot.m_RenderRectHead.W);
						if (headRect.Contains(point))
						{
							m_Game.m_GameStats.ToggleShield();
						}
						else
						{
							FireIfPossible(item.Position);
						}
					}
				}
				else if (item.State == TouchLocationState.Moved)
				{
					m_TouchMoveBuffer[nTouchIdx, m_CurTouchMoveBufferIdx[nTouchIdx]] = item.Position;
					// Every third sample, checks for a down swipe and a right swipe. A down swipe
					// stays within the tolerance horizontally with Y never decreasing and travels
					// over 50 × scale. A right swipe does the same rotated and travels over 100 ×
					// scale. With scale 1, samples (100,100), (105,140), (110,170) travel 70 down
					// and start StartHammerOfFuck. The right check fails because 170 is 50 or more
					// below 100.
					if (++m_CurTouchMoveBufferIdx[nTouchIdx] >= TOUCH_MOVEBUFFER_SIZE)
					{
						m_CurTouchMoveBufferIdx[nTouchIdx] = 0;
						bool bDown = true;
						bool bRight = true;
						float fTolerance = 50f * m_Game.m_Robot.m_fScale;
						Vector2 vTravel = Vector2.Zero;
						int nPrev = 0;
						for (int j = 0; j < TOUCH_MOVEBUFFER_SIZE; j++)
						{
							if (bDown)
							{
								if (m_TouchMoveBuffer[nTouchIdx, j].X > m_TouchMoveBuffer[nTouchIdx, 0].X - fTolerance && m_TouchMoveBuffer[nTouchIdx, j].X < m_TouchMoveBuffer[nTouchIdx, 0].X + fTolerance && m_TouchMoveBuffer[nTouchIdx, j].Y >= m_TouchMoveBuffer[nTouchIdx, nPrev].Y)
								{
									vTravel.Y += m_TouchMoveBuffer[nTouchIdx, j].Y - m_TouchMoveBuffer[nTouchIdx, nPrev].Y;
								}
								else
								{
									bDown = false;
									if (!bRight)
									{
										break;
									}
								}
							}
							if (bRight)
							{
								if (m_TouchMoveBuffer[nTouchIdx, j].Y > m_TouchMoveBuffer[nTouchIdx, 0].Y - fTolerance && m_TouchMoveBuffer[nTouchIdx, j].Y < m_TouchMoveBuffer[nTouchIdx, 0].Y + fTolerance && m_TouchMoveBuffer[nTouchIdx, j].X >= m_TouchMoveBuffer[nTouchIdx, nPrev].X)
								{
									vTravel.X += m_TouchMoveBuffer[nTouchIdx, j].X - m_TouchMoveBuffer[nTouchIdx, nPrev].X;
								}
								else
								{
									bRight = false;
									if (!bDown)
									{
										break;
									}
								}
							}
							if (j > nPrev)
							{
								nPrev = j;
							}
						}
						if (bDown && vTravel.Y > 50f * m_Game.m_Robot.m_fScale)
						{
							m_Game.m_Robot.StartHammerOfFuck();
						}
						if (bRight && vTravel.X > 100f * m_Game.m_Robot.m_fScale)
						{
							m_Game.m_Robot.StartAirStrike();
						}
					}
					// Every drag sample also moves the cursor and may start firing.
					FireIfPossible(item.Position);
				}
				else if (item.State == TouchLocationState.Released && item.Position.X > m_Game.m_Robot.m_fCursorMinX)
				{
					m_Game.m_GameStats.bFiring = false;
				}
			}
		}

		/// <summary>
		/// Hit-tests visible weapon buttons, then instruction buttons, then the close box of an
		/// open instruction. Returns true when a button took the press.
		/// </summary>
		private bool CheckBtnPress(Vector2 pos)
		{
			float x = pos.X;
			float y = pos.Y;
			for (int i = 0; i < SIMPLEBTN_NUM; i++)
			{
				// Weapon hit boxes are the 30 × scale icon with 5 extra pixels to the right and on
				// each vertical side. Buttons that are OFF or shrinking away are ignored.
				if (m_SimpleBtn[i].uState != BTN_STATE_OFF && m_SimpleBtn[i].uState != BTN_STATE_GOINGOFF && x >= m_SimpleBtn[i].origin.X && x <= m_SimpleBtn[i].origin.X + 30f * m_fHUDScale + 5f && y >= m_SimpleBtn[i].origin.Y - 5f && y <= m_SimpleBtn[i].origin.Y + 30f * m_fHUDScale + 5f)
				{
					// HandleWeaponTouch keeps only the low byte of this value before indexing.
					HandleWeaponTouch(GlobalDefines.TOUCH_WPN_MASK + i);
					return true;
				}
			}
			int nOpenInstr = -1;
			for (int j = 0; j < INSTRUCTIONBTN_NUM; j++)
			{
				if (m_InstructionBtn[j].uState == BTN_STATE_SHOWINSTRUCTION)
				{
					nOpenInstr = j;
				}
				if (m_InstructionBtn[j].uState != BTN_STATE_OFF && m_InstructionBtn[j].uState != BTN_STATE_GOINGOFF && x >= m_InstructionBtn[j].origin.X && x <= m_InstructionBtn[j].origin.X + 30f * m_fHUDScale + 5f && y >= m_InstructionBtn[j].origin.Y && y <= m_InstructionBtn[j].origin.Y + 30f * m_fHUDScale + 5f)
				{
					HandleInstructionTouch(GlobalDefines.TOUCH_INSTRUCTIONWPN_MASK + j);
					return true;
				}
			}
			if (nOpenInstr != -1)
			{
				float fMargin = 20f;
				// The close box accepts touches within 20 pixels around it. Closing skips the
				// animation and sets the button straight to ON at normal size.
				if (x >= m_RectCloseInstr.X - fMargin && x <= m_RectCloseInstr.X + BTN_CLOSEX_WIDTH + fMargin && y >= m_RectCloseInstr.Y - fMargin && y <= m_RectCloseInstr.Y + BTN_CLOSEX_HEIGHT + fMargin)
				{
					m_InstructionBtn[nOpenInstr].uState = BTN_STATE_ON;
					m_InstructionBtn[nOpenInstr].fScale = WPN_BTN_SCALE_NORMAL;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Touches left of the cursor limit stop firing and leave the cursor alone. Firing starts
		/// only when no hammer action is running and the gun is not overheated.
		/// </summary>
		private void FireIfPossible(Vector2 pos)
		{
			if (pos.X < m_Game.m_Robot.m_fCursorMinX)
			{
				m_Game.m_GameStats.bFiring = false;
				return;
			}
			if (m_Game.m_Robot.m_HammerOfFuckState == 0 && !m_bOverheated && !m_Game.m_GameStats.bFiring)
			{
				m_Game.m_GameStats.bFiring = true;
			}
			m_Game.m_Robot.SetCursorPos(pos);
		}

		/// <summary>
		/// Opens the pause screen on the sound page. The labels are placed off opposite edges so
		/// RenderPaused slides them in.
		/// </summary>
		private void OnPausePress()
		{
			m_OptionsPage = (int)OptionsPage.OPTIONSPAGE_SOUND;
			m_Game.m_SoundManager.PlayButtonBeep();
			m_Game.m_Robot.OnPause();
			m_Game.m_GameStats.m_bPaused = true;
			m_fPauseContinueBtnX = -100f;
			m_fPauseQuitBtnX = m_Game.m_GameStats.SCREEN_WIDTH;
		}

		public void RenderAchievementDialog()
		{
		}

		public int GetTouchButton()
		{
			return 0;
		}

		public int GetTouchButtonFromPoint(Vector2 point, int phase)
		{
			return 0;
		}

		/// <summary>
		/// Maps a button slot to a GameStats weapon index. The default gun's slot and unknown slots
		/// give −1.
		/// </summary>
		public int GetAmmoIndexFromBtnIndex(int btnIdx)
		{
			switch (btnIdx)
			{
			case BTN_INDEX_FLAMETHROWER:
				btnIdx = GameStats.WEAPON_INDEX_FLAMETHROWER;
				break;
			case BTN_INDEX_LASER:
				btnIdx = GameStats.WEAPON_INDEX_SIMPLELASER;
				break;
			case BTN_INDEX_BIGROUNDS:
				btnIdx = GameStats.WEAPON_INDEX_BIGROUNDS;
				break;
			case BTN_INDEX_MISSILE:
				btnIdx = GameStats.WEAPON_INDEX_MISSILE;
				break;
			case BTN_INDEX_AIRSTRIKE:
				btnIdx = GameStats.WEAPON_INDEX_AIRSTRIKE;
				break;
			case BTN_INDEX_HAMMEROFFUCK:
				btnIdx = GameStats.WEAPON_INDEX_HAMMEROFFUCK;
				break;
			default:
				btnIdx = -1;
				break;
			}
			return btnIdx;
		}

		/// <summary>
		/// Hides a weapon button when its ammo runs out. If no other weapon is then on, the default
		/// gun's button comes back. Then each button's animation is stepped. Slot 0 is never
		/// ammo-checked, and the laser slot stays while either laser kind has ammo.
		/// </summary>
		public void HandleWeaponBtns()
		{
			for (int i = 0; i < SIMPLEBTN_NUM; i++)
			{
				if (i > 0)
				{
					int ammoIndexFromBtnIndex = GetAmmoIndexFromBtnIndex(i);
					bool bOutOfAmmo = false;
					if (ammoIndexFromBtnIndex == GameStats.WEAPON_INDEX_SIMPLELASER)
					{
						if (!m_Game.m_GameStats.HasAmmo(GameStats.WEAPON_INDEX_SIMPLELASER) && !m_Game.m_GameStats.HasAmmo(GameStats.WEAPON_INDEX_DOUBLELASER))
						{
							bOutOfAmmo = true;
						}
					}
					else if (!m_Game.m_GameStats.HasAmmo((uint)ammoIndexFromBtnIndex))
					{
						bOutOfAmmo = true;
					}
					if (bOutOfAmmo && m_SimpleBtn[i].uState != BTN_STATE_OFF && m_SimpleBtn[i].uState != BTN_STATE_GOINGOFF)
					{
						m_SimpleBtn[i].uState = BTN_STATE_GOINGOFF;
						if (GetNumberOfSimpleBtnsThatAreOn() == 0)
						{
							m_SimpleBtn[BTN_INDEX_GATTLING].uState = BTN_STATE_GOINGON;
						}
						m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_PowerupCollect);
					}
				}
				switch (m_SimpleBtn[i].uState)
				{
				case BTN_STATE_IDLE:
					m_SimpleBtn[i].fAlpha = WPN_BTN_ALPHA_IDLE;
					m_SimpleBtn[i].fScale = WPN_BTN_SCALE_NORMAL;
					break;
				case BTN_STATE_GOINGON:
					// Alpha and scale each grow by 0.05 plus 10% of their gap. From 0.8, the scale
					// passes 1.75 on frame 11 and then snaps to 1, which makes a pop-in.
					m_SimpleBtn[i].fAlpha += 0.05f + 0.1f * (1f - m_SimpleBtn[i].fAlpha);
					if (m_SimpleBtn[i].fAlpha > 1f)
					{
						m_SimpleBtn[i].fAlpha = WPN_BTN_ALPHA_ON;
					}
					m_SimpleBtn[i].fScale += 0.05f + 0.1f * (WPN_BTN_SCALE_MAX - m_SimpleBtn[i].fScale);
					if (m_SimpleBtn[i].fScale > WPN_BTN_SCALE_MAX)
					{
						m_SimpleBtn[i].fAlpha = WPN_BTN_ALPHA_ON;
						m_SimpleBtn[i].fScale = WPN_BTN_SCALE_NORMAL;
						m_SimpleBtn[i].uState = BTN_STATE_ON;
					}
					break;
				case BTN_STATE_GOINGOFF:
					// Shrinks by the same growth steps, then drops to invisible at minimum size.
					m_SimpleBtn[i].fScale += 0.05f + 0.1f * (WPN_BTN_SCALE_MAX - m_SimpleBtn[i].fScale);
					if (m_SimpleBtn[i].fScale > WPN_BTN_SCALE_MAX)
					{
						m_SimpleBtn[i].fAlpha = WPN_BTN_ALPHA_OFF;
						m_SimpleBtn[i].fScale = WPN_BTN_SCALE_MIN;
						m_SimpleBtn[i].uState = BTN_STATE_OFF;
					}
					break;
				case BTN_STATE_FIRE:
					// A fire pulse from scale 1 passes 1.75 on frame 9 and returns to ON.
					m_SimpleBtn[i].fScale += 0.05f + 0.1f * (WPN_BTN_SCALE_MAX - m_SimpleBtn[i].fScale);
					if (m_SimpleBtn[i].fScale > WPN_BTN_SCALE_MAX)
					{
						m_SimpleBtn[i].fScale = WPN_BTN_SCALE_NORMAL;
						m_SimpleBtn[i].uState = BTN_STATE_ON;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Only ON and GOINGON count. IDLE, FIRE and GOINGOFF buttons are not counted.
		/// </summary>
		public int GetNumberOfSimpleBtnsThatAreOn()
		{
			int nCount = 0;
			for (int i = 0; i < SIMPLEBTN_NUM; i++)
			{
				if (m_SimpleBtn[i].uState == BTN_STATE_ON || m_SimpleBtn[i].uState == BTN_STATE_GOINGON)
				{
					nCount++;
				}
			}
			return nCount;
		}

		/// <summary>
		/// A tap on an IDLE button turns it back on. A tap on an ON button sets it IDLE only if
		/// another stays on. If it is the last one on and not the default gun, the default gun is
		/// turned on first, so the default gun alone can never be switched off.
		/// </summary>
		public void HandleWeaponTouch(int nTouch)
		{
			nTouch &= 0xFF;
			if (m_SimpleBtn[nTouch].uState == BTN_STATE_IDLE)
			{
				m_SimpleBtn[nTouch].uState = BTN_STATE_GOINGON;
				m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_PowerupCollect);
			}
			else if (m_SimpleBtn[nTouch].uState == BTN_STATE_ON)
			{
				int numberOfSimpleBtnsThatAreOn = GetNumberOfSimpleBtnsThatAreOn();
				if (numberOfSimpleBtnsThatAreOn == 1 && nTouch != BTN_INDEX_GATTLING)
				{
					m_SimpleBtn[BTN_INDEX_GATTLING].uState = BTN_STATE_GOINGON;
					numberOfSimpleBtnsThatAreOn++;
				}
				if (numberOfSimpleBtnsThatAreOn > 1)
				{
					m_SimpleBtn[nTouch].uState = BTN_STATE_IDLE;
					m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_PowerupCollect);
				}
			}
		}

		/// <summary>
		/// Instruction button i follows ammo for slot BTN_INDEX_MISSILE + i: it appears when ammo
		/// exists and shrinks away when it runs out. Its animations match the weapon buttons, plus
		/// an opening pulse that ends with the instruction shown.
		/// </summary>
		public void HandleInstructionBtns()
		{
			for (int i = 0; i < INSTRUCTIONBTN_NUM; i++)
			{
				int ammoIndexFromBtnIndex = GetAmmoIndexFromBtnIndex(i + BTN_INDEX_MISSILE);
				if (!m_Game.m_GameStats.HasAmmo((uint)ammoIndexFromBtnIndex))
				{
					if (m_InstructionBtn[i].uState != BTN_STATE_OFF)
					{
						m_InstructionBtn[i].uState = BTN_STATE_GOINGOFF;
					}
				}
				else if (m_InstructionBtn[i].uState == BTN_STATE_OFF)
				{
					m_InstructionBtn[i].uState = BTN_STATE_GOINGON;
				}
				switch (m_InstructionBtn[i].uState)
				{
				case BTN_STATE_GOINGON:
					m_InstructionBtn[i].fAlpha += 0.05f + 0.1f * (1f - m_InstructionBtn[i].fAlpha);
					if (m_InstructionBtn[i].fAlpha > 1f)
					{
						m_InstructionBtn[i].fAlpha = WPN_BTN_ALPHA_ON;
					}
					m_InstructionBtn[i].fScale += 0.05f + 0.1f * (WPN_BTN_SCALE_MAX - m_InstructionBtn[i].fScale);
					if (m_InstructionBtn[i].fScale > WPN_BTN_SCALE_MAX)
					{
						m_InstructionBtn[i].fAlpha = WPN_BTN_ALPHA_ON;
						m_InstructionBtn[i].fScale = WPN_BTN_SCALE_NORMAL;
						m_InstructionBtn[i].uState = BTN_STATE_ON;
					}
					break;
				case BTN_STATE_GOINGOFF:
					m_InstructionBtn[i].fScale += 0.05f + 0.1f * (WPN_BTN_SCALE_MAX - m_InstructionBtn[i].fScale);
					if (m_InstructionBtn[i].fScale > WPN_BTN_SCALE_MAX)
					{
						m_InstructionBtn[i].fAlpha = WPN_BTN_ALPHA_OFF;
						m_InstructionBtn[i].fScale = WPN_BTN_SCALE_MIN;
						m_InstructionBtn[i].uState = BTN_STATE_OFF;
					}
					break;
				case BTN_STATE_FIRE:
					m_InstructionBtn[i].fScale += 0.05f + 0.1f * (WPN_BTN_SCALE_MAX - m_InstructionBtn[i].fScale);
					if (m_InstructionBtn[i].fScale > WPN_BTN_SCALE_MAX)
					{
						m_InstructionBtn[i].fScale = WPN_BTN_SCALE_NORMAL;
						m_InstructionBtn[i].uState = BTN_STATE_ON;
					}
					break;
				case BTN_STATE_SHOWINSTRUCTION_GOINGON:
					m_InstructionBtn[i].fScale += 0.05f + 0.1f * (WPN_BTN_SCALE_MAX - m_InstructionBtn[i].fScale);
					if (m_InstructionBtn[i].fScale > WPN_BTN_SCALE_MAX)
					{
						m_InstructionBtn[i].fAlpha = WPN_BTN_ALPHA_ON;
						m_InstructionBtn[i].fScale = WPN_BTN_SCALE_NORMAL;
						m_InstructionBtn[i].uState = BTN_STATE_SHOWINSTRUCTION;
					}
					break;
				}
			}
		}

		/// <summary>
		/// A tap on a visible button opens its instruction and closes any other open one, so only
		/// one shows at a time. A tap on the open one closes it with a replayed grow-in ending at
		/// ON.
		/// </summary>
		public void HandleInstructionTouch(int nTouch)
		{
			nTouch &= 0xFF;
			if (m_InstructionBtn[nTouch].uState != BTN_STATE_OFF)
			{
				if (m_InstructionBtn[nTouch].uState != BTN_STATE_SHOWINSTRUCTION && m_InstructionBtn[nTouch].uState != BTN_STATE_SHOWINSTRUCTION_GOINGON)
				{
					m_InstructionBtn[nTouch].uState = BTN_STATE_SHOWINSTRUCTION_GOINGON;
					for (int i = 0; i < INSTRUCTIONBTN_NUM; i++)
					{
						if (i != nTouch && (m_InstructionBtn[i].uState == BTN_STATE_SHOWINSTRUCTION || m_InstructionBtn[i].uState == BTN_STATE_SHOWINSTRUCTION_GOINGON))
						{
							m_InstructionBtn[i].uState = BTN_STATE_ON;
							m_InstructionBtn[i].fScale = WPN_BTN_SCALE_NORMAL;
						}
					}
				}
				else
				{
					m_InstructionBtn[nTouch].uState = BTN_STATE_GOINGON;
				}
				m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_PowerupCollect);
			}
		}

		public void RenderGameOver()
		{
		}

		/// <summary>
		/// Closes every open instruction at once, without animation.
		/// </summary>
		public void TurnOffAllInstructionsOnButtons()
		{
			for (int i = 0; i < INSTRUCTIONBTN_NUM; i++)
			{
				if (m_InstructionBtn[i].uState == BTN_STATE_SHOWINSTRUCTION || m_InstructionBtn[i].uState == BTN_STATE_SHOWINSTRUCTION_GOINGON)
				{
					m_InstructionBtn[i].uState = BTN_STATE_ON;
					m_InstructionBtn[i].fScale = WPN_BTN_SCALE_NORMAL;
				}
			}
		}

		/// <summary>
		/// A weapon may fire while its button is ON or mid fire pulse.
		/// </summary>
		public bool CanFireWeapon(int btn)
		{
			if (m_SimpleBtn[btn].uState != BTN_STATE_ON)
			{
				return m_SimpleBtn[btn].uState == BTN_STATE_FIRE;
			}
			return true;
		}

		/// <summary>
		/// Restarts only the intro clock. The opening fade from black is not replayed.
		/// </summary>
		public void InitGetReady()
		{
			m_fGetReadyTime = 0f;
		}

		public void ActivateEnemyScoreDisplay(Vector2 origin, int nScoreItGives)
		{
			ActivateEnemyScoreDisplay(origin, nScoreItGives, ENEMYSCOREDISPLAY_DEFAULTTIME);
		}

		/// <summary>
		/// Takes the first free slot, or drops the label if none is free. Labels in the lower half
		/// drift upward and the rest drift downward.
		/// </summary>
		public void ActivateEnemyScoreDisplay(Vector2 origin, int nScoreItGives, float time)
		{
			for (int i = 0; i < ENEMYSCOREDISPLAY_NUM; i++)
			{
				if (m_EnemyScoreDisplay[i].fTime <= 0f)
				{
					m_EnemyScoreDisplay[i].pt = origin;
					m_EnemyScoreDisplay[i].fTime = time;
					m_EnemyScoreDisplay[i].score = nScoreItGives;
					if (m_EnemyScoreDisplay[i].pt.Y > m_Game.m_GameStats.SCREEN_HEIGHT_HALF)
					{
						m_EnemyScoreDisplay[i].Direction = -1;
					}
					else
					{
						m_EnemyScoreDisplay[i].Direction = 1;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Counts each label down by the fixed frame time and moves it 2.67 pixels per frame. Alpha
		/// is the time left plus 0.1, so a 1.5-second label stays opaque for its first 0.6 seconds
		/// and then fades.
		/// </summary>
		public void UpdateEnemyScoreDisplay()
		{
			for (int i = 0; i < ENEMYSCOREDISPLAY_NUM; i++)
			{
				if (m_EnemyScoreDisplay[i].fTime > 0f)
				{
					m_EnemyScoreDisplay[i].fTime -= GlobalDefines.FIXEDFRAME_TIME;
					float fAlpha = MathHelper.Clamp(m_EnemyScoreDisplay[i].fTime + 0.1f, 0f, 1f);
					Color color = new Color(0.8235294f, 1f, 0.1254902f, fAlpha);
					string szScore = string.Concat(m_EnemyScoreDisplay[i].score);
					m_Game.m_SpriteBatch.DrawString(m_FontEnemyScore, szScore, m_EnemyScoreDisplay[i].pt, color);
					m_EnemyScoreDisplay[i].pt.Y += 2.6666667f * m_EnemyScoreDisplay[i].Direction;
				}
			}
		}

		private SimpleBtn GetInstructionBtn(int idx)
		{
			return m_SimpleBtn[idx];
		}

		/// <summary>
		/// With a banner running, it draws the banner and counts it down by fTimeDecrement.
		/// Otherwise a kill count above 1 starts a new 1.25-second banner. The kill count is
		/// cleared only when no banner is running.
		/// </summary>
		public void HandleMultiKill(float fTimeDecrement)
		{
			float fBannerTime = 1.25f;
			if (m_Game.m_GameStats.m_fMultiKillTime > 0f)
			{
				// The banner slides in over the first 0.3 seconds and fades over the last 0.2,
				// with Y at 30% of screen height times the shown fraction. At 1.1 seconds left, it
				// is at 0.5, or 15% of the screen height.
				float fShown = m_Game.m_GameStats.m_fMultiKillTime * 5f;
				if (fShown > 1f)
				{
					fShown = 1f;
				}
				float fSlideInTime = 0.3f;
				if (fBannerTime - fSlideInTime < m_Game.m_GameStats.m_fMultiKillTime)
				{
					fShown = (fBannerTime - m_Game.m_GameStats.m_fMultiKillTime) / fSlideInTime;
				}
				Vector2 textSize = m_FontHudBig.MeasureString(m_MultiKillString);
				Vector2 position = new Vector2((int)(m_Game.m_GameStats.SCREEN_WIDTH_HALF - textSize.X * 0.5f), (int)(m_Game.m_GameStats.SCREEN_HEIGHT * 0.3f * fShown));
				Rectangle destinationRectangle = new Rectangle((int)position.X - 10, (int)position.Y - 10, (int)(textSize.X + 20f), (int)(m_FontHudBig.LineSpacing + 20f));
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_MultiKillSpriteSrc, new Color(1f, 1f, 1f, fShown));
				m_Game.m_SpriteBatch.DrawString(m_FontHudBig, m_MultiKillString, position, new Color(1f, 1f, 1f, fShown));
				m_Game.m_GameStats.m_fMultiKillTime -= fTimeDecrement;
			}
			else
			{
				if (m_Game.m_GameStats.m_MultiKillTempCount > 1)
				{
					m_Game.m_GameStats.m_fMultiKillTime = fBannerTime;
					m_MultiKillString = AppResources.MULTIKILL + "X" + m_Game.m_GameStats.m_MultiKillTempCount;
					m_Game.m_GameStats.m_MultiKillTotal++;
				}
				m_Game.m_GameStats.m_MultiKillTempCount = 0;
			}
		}

		/// <summary>
		/// Shows the front challenge. It slides down 2 pixels per frame until past 45 (23 frames),
		/// holds for 2 seconds, then slides back up and is dequeued. Motion freezes while paused,
		/// but the banner is still drawn.
		/// </summary>
		public void UpdateChallengeDisplay()
		{
			if (m_pDisplayChallengeArray.Count <= 0)
			{
				return;
			}
			string szChallenge = m_pDisplayChallengeArray.ElementAt(0);
			string szWeapon = m_pDisplayChallengeWpnArray.ElementAt(0);
			if (szChallenge == null || szWeapon == null)
			{
				return;
			}
			if (!m_Game.m_GameStats.m_bPaused)
			{
				switch (m_CurChallengeState)
				{
				case 0:
					m_fChallengeY += 2f;
					if (m_fChallengeY > 45f)
					{
						m_CurChallengeState++;
					}
					break;
				case 1:
					m_fChallengeTimer += GlobalDefines.FIXEDFRAME_TIME;
					if (m_fChallengeTimer > 2f)
					{
						m_CurChallengeState++;
						m_fChallengeTimer = 0f;
					}
					break;
				case 2:
					m_fChallengeY -= 2f;
					if (m_fChallengeY <= 0f)
					{
						m_CurChallengeState = 0;
						m_pDisplayChallengeArray.RemoveAt(0);
						m_pDisplayChallengeWpnArray.RemoveAt(0);
						m_fChallengeY = 0f;
						return;
					}
					break;
				}
			}
			// Alpha reaches full after the first 10 pixels of travel. The text sits below twice
			// the pause button height.
			float fAlpha = MathHelper.Clamp(m_fChallengeY * 0.1f, 0f, 1f);
			Vector2 position = new Vector2(20f, m_RectPause.Height * 2f + m_fChallengeY);
			Color color = new Color(0.8392157f, 1f, 0.14509805f, fAlpha);
			m_Game.m_SpriteBatch.DrawString(m_FontHudBig, szChallenge, position, color);
			position.Y += m_FontHudBig.LineSpacing + 16f * fAlpha;
			m_Game.m_SpriteBatch.DrawString(m_FontHudBig, szWeapon, position, color);
		}

		/// <summary>
		/// Both queues are appended together so their entries stay paired by index.
		/// </summary>
		public void QueueShowChallengeComplete(string szChallenge, string szWeapon)
		{
			m_pDisplayChallengeArray.Add(szChallenge);
			m_pDisplayChallengeWpnArray.Add(szWeapon);
		}
	}

	/// <summary>
	/// Instruction-button states as the robot's weapons set them.
	/// </summary>
	public enum EVisibility
	{
		/// <summary>
		/// Members reuse the BTN_STATE values, so a member cast to ushort can go straight to
		/// SetInstructionBtnState.
		/// </summary>
		kControl_FadeIn = HudManager.BTN_STATE_GOINGON,
		kControl_Flash0 = HudManager.BTN_STATE_SHOWINSTRUCTION
	}
}
