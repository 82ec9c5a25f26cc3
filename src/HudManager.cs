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
		public const float GETREADY_TIME = 9f;

		public const float GETREADY_TIMEINTRO = 8f;

		public const int HUDOFFSET_Y = 768;

		public const int BTN_STATE_OFF = 0;

		public const int BTN_STATE_ON = 1;

		public const int BTN_STATE_IDLE = 2;

		public const int BTN_STATE_FIRE = 3;

		public const int BTN_STATE_GOINGOFF = 4;

		public const int BTN_STATE_GOINGON = 5;

		public const int BTN_STATE_SHOWINSTRUCTION = 6;

		public const int BTN_STATE_SHOWINSTRUCTION_GOINGON = 7;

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

		public const int SIMPLEBTN_NUM = 4;

		public const int INSTRUCTIONBTN_NUM = 3;

		public const int ENEMYSCOREDISPLAY_NUM = 10;

		public const float ENEMYSCOREDISPLAY_DEFAULTTIME = 1.5f;

		public const float OVERHEAT_COOLOFF_TIME = 3f;

		public const float OVERHEAT_RATE_INCREASE = 0.65f;

		public const float OVERHEAT_RATE_DECREASE = 0.1f;

		public const float INITIAL_PAUSE_DIALOG_X_OFFSET = -30f;

		public const int PAUSEDLG_MAX_HEIGHT = 91;

		public const float BTN_FRAME_MOVE_WIDTH = 74f;

		public const float BTN_FRAME_MOVE_HEIGHT = 35f;

		public const int BTN_FRAME_MOVELEFT_X = 0;

		public const int BTN_FRAME_MOVELEFT_Y = 0;

		public const float BTN_FRAME_MOVERIGHT_X = 84f;

		public const int BTN_FRAME_MOVERIGHT_Y = 0;

		public const float HEATMETER_YSCALE = 0.75f;

		public const int BTN_FRAME_HEAT_WIDTH = 30;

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

		public const int HEALTH_BG_HEIGHT = 60;

		public const float WPN_BTN_ALPHA_OFF = 0f;

		public const float WPN_BTN_ALPHA_IDLE = 0.55f;

		public const float WPN_BTN_ALPHA_ON = 1f;

		public const float WPN_BTN_SCALE_NORMAL = 1f;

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

		private const int PAUSE_IDX_EXIT = 0;

		private const int PAUSE_IDX_CONTINUE = 1;

		private const int MAX_TOUCHES_WE_TRACK = 4;

		private const int TOUCH_MOVEBUFFER_SIZE = 3;

		public Rectangle[] m_SpriteSrcRects = new Rectangle[33];

		private Rectangle[] m_OptionsSrcRects = new Rectangle[12];

		private Rectangle m_RectCloseInstr = new Rectangle(0, 0, 0, 0);

		private SimpleBtn[] m_SimpleBtn = new SimpleBtn[4];

		public SimpleBtn[] m_InstructionBtn = new SimpleBtn[3];

		private EnemyScoreDisplay[] m_EnemyScoreDisplay = new EnemyScoreDisplay[10];

		private float m_PauseDialogXOffset;

		private float m_PauseDialogHeight;

		private float m_fHeatMeter;

		private bool m_bOverheated;

		private float m_fFadeAlpha = 1f;

		private bool m_bPauseDlgDone;

		private float m_fScreenWipeX;

		private int m_GameOverState;

		private float _Time;

		private float m_fGameOverAlpha;

		private float m_fShieldVisible;

		private float m_fHealthVisible;

		public float m_fGetReadyTime;

		private float m_fTimeSinceLastFired;

		private Rectangle m_RectRestart = new Rectangle(0, 0, 0, 0);

		private Rectangle m_RectQuit = new Rectangle(0, 0, 0, 0);

		private float m_fGameOverX;

		private int m_TitleIntroTextLength;

		public int m_DescriptionIntroTextLength;

		private float m_fHudOffset;

		public float m_fHUDScale;

		private int BTN_FRAME_HEAT_X;

		private int BTN_FRAME_HEAT_Y;

		private int m_OptionsPage;

		private Rectangle[] m_PauseMenuRects = new Rectangle[2];

		private float m_fPauseContinueBtnX = -100f;

		private float m_fPauseQuitBtnX = -100f;

		private int m_CurChallengeState;

		private float m_fChallengeTimer;

		private float m_fChallengeY;

		private float m_fGetReadyX;

		private List<string> m_pDisplayChallengeWpnArray = new List<string>();

		private List<string> m_pDisplayChallengeArray = new List<string>();

		private Vector2[,] m_TouchMoveBuffer = new Vector2[4, 3];

		private int[] m_CurTouchMoveBufferIdx = new int[4];

		private Vector2 m_vDoubleTap = new Vector2(0f, 0f);

		public LevelComplete m_LevelComplete;

		public SpriteFont m_FontHudSmall;

		public SpriteFont m_FontHudMedium;

		public SpriteFont m_FontHudBig;

		public SpriteFont m_FontScore;

		public SpriteFont m_FontEnemyScore;

		private Rectangle m_MuteRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_UseTiltRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_WalkOnRightRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_ShowInstrOnCollectRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_OptionsMusicSliderRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_OptionsSFXSliderRect = new Rectangle(0, 0, 0, 0);

		private Rectangle m_OptionsAccelSliderRect = new Rectangle(0, 0, 0, 0);

		private string m_MultiKillString;

		private Rectangle m_RectPause;

		private Rectangle m_MultiKillSpriteSrc = new Rectangle(895, 828, 128, 68);

		private float m_fDoubleTapTime;

		private Rectangle m_BrokenGlassDestRect = new Rectangle(0, 0, 0, 0);

		private TouchCollection m_TouchCollection;

		private Game1 m_Game;

		private Rectangle[] m_MoveRect = new Rectangle[2];

		private int[] m_MoveRectStates = new int[2];

		public HudManager(Game1 game, float fScale)
		{
			m_Game = game;
			m_fHUDScale = fScale;
			for (int i = 0; i < Math.Min(TouchPanel.GetCapabilities().MaximumTouchCount, m_CurTouchMoveBufferIdx.Length); i++)
			{
				for (int j = 0; j < 3; j++)
				{
					m_TouchMoveBuffer[i, j] = new Vector2(0f, 0f);
				}
				m_CurTouchMoveBufferIdx[i] = 0;
			}
			for (int k = 0; k < 2; k++)
			{
				m_MoveRect[k] = default(Rectangle);
				m_MoveRectStates[k] = 0;
				m_MoveRect[k].Width = (int)((float)BTN_FRAME_MOVE_WIDTH * m_fHUDScale);
				m_MoveRect[k].Height = (int)((float)BTN_FRAME_MOVE_HEIGHT * m_fHUDScale);
			}
			m_RectPause = new Rectangle(0, 0, 48, 40);
			m_FontHudSmall = m_Game.Content.Load<SpriteFont>("MainMenuGeneralText");
			m_FontHudSmall.DefaultCharacter = 'X';
			m_FontHudMedium = m_Game.Content.Load<SpriteFont>("FontHudMedium");
			m_FontHudMedium.DefaultCharacter = 'X';
			m_FontHudBig = m_Game.Content.Load<SpriteFont>("FontHudBig");
			m_FontHudBig.DefaultCharacter = 'X';
			m_FontScore = m_Game.Content.Load<SpriteFont>("HudFontScore");
			m_FontScore.DefaultCharacter = '9';
			m_FontEnemyScore = m_Game.Content.Load<SpriteFont>("EnemyScoreFont");
			m_FontEnemyScore.DefaultCharacter = '9';
			m_SpriteSrcRects[0] = new Rectangle(128, 798, 30, 63);
			m_SpriteSrcRects[1] = new Rectangle(161, 798, 30, 63);
			m_SpriteSrcRects[2] = new Rectangle(193, 798, 30, 63);
			m_SpriteSrcRects[3] = new Rectangle(0, 768, 64, 30);
			m_SpriteSrcRects[4] = new Rectangle(64, 768, 64, 30);
			m_SpriteSrcRects[17] = new Rectangle(224, 799, 32, 27);
			m_SpriteSrcRects[6] = new Rectangle(886, 998, 27, 26);
			m_SpriteSrcRects[5] = new Rectangle(731, 213, 27, 27);
			m_SpriteSrcRects[7] = new Rectangle(15, 865, 21, 27);
			m_SpriteSrcRects[8] = new Rectangle(957, 8, 27, 27);
			m_SpriteSrcRects[9] = new Rectangle(769, 213, 27, 27);
			m_SpriteSrcRects[11] = new Rectangle(224, 832, 30, 30);
			m_SpriteSrcRects[10] = new Rectangle(226, 864, 30, 30);
			m_SpriteSrcRects[12] = new Rectangle(193, 864, 30, 30);
			m_SpriteSrcRects[13] = new Rectangle(922, 997, 26, 26);
			m_SpriteSrcRects[14] = new Rectangle(950, 997, 26, 6);
			m_SpriteSrcRects[15] = new Rectangle(977, 998, 26, 26);
			m_SpriteSrcRects[16] = new Rectangle(80, 863, 109, 27);
			m_SpriteSrcRects[18] = new Rectangle(81, 995, 30, 30);
			m_SpriteSrcRects[19] = new Rectangle(113, 995, 30, 30);
			m_SpriteSrcRects[20] = new Rectangle(581, 54, 12, 25);
			m_SpriteSrcRects[21] = new Rectangle(541, 54, 34, 25);
			m_SpriteSrcRects[22] = new Rectangle(541, 81, 10, 2);
			m_SpriteSrcRects[23] = new Rectangle(581, 87, 12, 12);
			m_SpriteSrcRects[24] = new Rectangle(541, 87, 34, 12);
			m_SpriteSrcRects[25] = new Rectangle(606, 54, 1, 1);
			m_SpriteSrcRects[26] = new Rectangle(124, 906, 40, 16);
			m_SpriteSrcRects[27] = new Rectangle(125, 923, 79, 35);
			m_SpriteSrcRects[28] = new Rectangle(64, 879, 5, 5);
			m_SpriteSrcRects[29] = new Rectangle(70, 900, 4, 9);
			m_SpriteSrcRects[30] = new Rectangle(144, 995, 99, 24);
			m_SpriteSrcRects[31] = new Rectangle(424, 768, 384, 256);
			m_BrokenGlassDestRect = new Rectangle(0, 0, m_Game.m_GameStats.SCREEN_WIDTH, m_Game.m_GameStats.SCREEN_HEIGHT);
			m_SpriteSrcRects[32] = new Rectangle(0, 913, 82, 41);
			m_OptionsSrcRects[0] = new Rectangle(322, 812, 37, 37);
			m_OptionsSrcRects[1] = new Rectangle(361, 813, 8, 9);
			m_OptionsSrcRects[2] = new Rectangle(382, 813, 6, 9);
			m_OptionsSrcRects[3] = new Rectangle(371, 813, 2, 9);
			m_OptionsSrcRects[4] = new Rectangle(368, 813, 2, 9);
			m_OptionsSrcRects[5] = new Rectangle(360, 824, 32, 32);
			m_OptionsSrcRects[6] = new Rectangle(393, 824, 32, 32);
			m_OptionsSrcRects[7] = new Rectangle(0, 865, 4, 32);
			m_OptionsSrcRects[8] = new Rectangle(6, 865, 2, 32);
			m_OptionsSrcRects[9] = new Rectangle(11, 865, 4, 32);
			m_OptionsSrcRects[10] = new Rectangle(642, 54, 54, 24);
			m_OptionsSrcRects[11] = new Rectangle(642, 78, 54, 24);
			m_CurChallengeState = 0;
			m_fChallengeTimer = 0f;
			m_fChallengeY = 0f;
			BTN_FRAME_HEAT_X = m_Game.m_GameStats.SCREEN_WIDTH - 30;
			BTN_FRAME_HEAT_Y = m_Game.m_GameStats.SCREEN_HEIGHT - 63;
			ResetVars();
		}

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

		public void ResetVarsForNextLevel()
		{
			m_PauseDialogXOffset = 0f;
			m_PauseDialogHeight = 20f;
			m_bOverheated = false;
			m_fHeatMeter = 0f;
			m_fTimeSinceLastFired = 0f;
			InitGetReady();
			m_TitleIntroTextLength = 0;
			m_DescriptionIntroTextLength = 0;
			for (int i = 0; i < 10; i++)
			{
				m_EnemyScoreDisplay[i] = new EnemyScoreDisplay();
				m_EnemyScoreDisplay[i].fTime = 0f;
			}
			m_fHudOffset = 0f;
			for (int j = 0; j < 4; j++)
			{
				m_SimpleBtn[j] = new SimpleBtn();
				m_SimpleBtn[j].fAlpha = 0f;
				m_SimpleBtn[j].fScale = 0.8f;
				m_SimpleBtn[j].uState = 0;
				// Buttons start going-on only for ammo already held. Slot 0 always starts
				// going-on, so at least one weapon is active.
				int num = GetAmmoIndexFromBtnIndex(j);
				if (num != -1 && m_Game.m_GameStats.HasAmmo((uint)num))
				{
					m_SimpleBtn[j].uState = 5;
				}
			}
			m_SimpleBtn[0].uState = 5;
			for (int k = 0; k < 3; k++)
			{
				m_InstructionBtn[k] = new SimpleBtn();
				m_InstructionBtn[k].fAlpha = 0f;
				m_InstructionBtn[k].fScale = 0.8f;
				m_InstructionBtn[k].uState = 0;
			}
		}

		public void SetInstructionBtnState(ushort state, int btn)
		{
			m_InstructionBtn[btn].uState = state;
		}

		public void SetWeaponBtnState(ushort state, int btn)
		{
			// Ammo is checked with the incoming ammo index, before it is remapped to a slot. Ammo
			// 1 and 4 share slot 2, ammo 5 maps to slot 1 and ammo 6 to slot 3; other indexes are
			// ignored.
			bool num = m_Game.m_GameStats.HasAmmo((uint)btn);
			switch (btn)
			{
			case 2:
			case 3:
				return;
			case 1:
			case 4:
				btn = 2;
				break;
			case 5:
				btn = 1;
				break;
			case 6:
				btn = 3;
				break;
			default:
				return;
			}
			// A fire request for a weapon with no ammo is turned into going-off.
			if (state == 3 && !num)
			{
				state = 4;
			}
			m_SimpleBtn[btn].uState = state;
		}

		public ushort GetWeaponBtnState(int btn)
		{
			return m_SimpleBtn[btn].uState;
		}

		public void Update(GameTime gameTime)
		{
			m_TouchCollection = TouchPanel.GetState();
		}

		public int Render(GameTime gameTime)
		{
			if (m_Game.m_GameStats._CurrentState == GameState.kState_LevelComplete)
			{
				// During level completion the HUD is replaced entirely by the completion screen's
				// result.
				return m_LevelComplete.Update(m_TouchCollection);
			}
			if (m_Game.m_Robot.m_fDoHitColor > 0f)
			{
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_BrokenGlassDestRect, m_SpriteSrcRects[31], new Color(1f, 1f, 1f, m_Game.m_Robot.m_fDoHitColor));
				if (m_Game.m_GameStats._CurrentState == GameState.kState_GameOver)
				{
					// On game over the hit overlay is held fully opaque, and the completion screen
					// handles input.
					m_Game.m_Robot.m_fDoHitColor = 1f;
					RenderGameOver();
					return m_LevelComplete.Update(m_TouchCollection);
				}
				// Outside game over the hit overlay fades by 0.2 per frame.
				m_Game.m_Robot.m_fDoHitColor = MathHelper.Clamp(m_Game.m_Robot.m_fDoHitColor - 0.2f, 0f, 1f);
			}
			m_fDoubleTapTime += 1f / 30f;
			Rectangle destinationRectangle = default(Rectangle);
			// The pause offset runs 0 to -30, so this value runs 0 to -90. It shifts the heat
			// meter, move pad, pause button, weapon buttons and score off-screen while the pause
			// dialog is up.
			float num = m_PauseDialogXOffset * 3f;
			bool num2 = (m_Game.m_Robot.m_State & 4) != 0;
			// Level intro, run while get-ready time is below 9: fade in from black, then type out
			// the mission title and description until time 8, then slide the get-ready banner
			// across. Level timers stay at 0 throughout, and every path returns without drawing
			// the rest of the HUD.
			if (m_fGetReadyTime < 9f)
			{
				if (m_fFadeAlpha > 0f)
				{
					int width = m_Game.getWidth();
					int height = m_Game.getHeight();
					Rectangle destinationRectangle2 = new Rectangle(0, 0, width, height);
					Color color = new Color(0f, 0f, 0f, m_fFadeAlpha);
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle2, m_SpriteSrcRects[28], color);
					// The fade drops by 0.075 per frame, about 14 frames, and the clock only
					// starts once the fade is gone.
					m_fFadeAlpha -= 0.075f;
					return 0;
				}
				m_fGetReadyTime += (float)gameTime.ElapsedGameTime.Milliseconds * 0.001f;
				if (m_fGetReadyTime < 9f)
				{
					m_Game.m_GameStats.m_StoredLevelTime = 0f;
					m_Game.m_GameStats.m_LevelTime = 0f;
				}
				m_PauseDialogXOffset = -30f;
				m_fShieldVisible = (m_fHealthVisible = 0f);
				if (m_fGetReadyTime < 8f)
				{
					// Text alpha ramps up over the first second and fades out between 7 and 8.
					float num3 = MathHelper.Clamp(m_fGetReadyTime, 0f, 1f);
					if (m_fGetReadyTime > 7f)
					{
						num3 = 1f - (m_fGetReadyTime - 7f) / 1f;
						num3 = MathHelper.Clamp(num3, 0f, 1f);
					}
					string text = MainMenu.m_szMissionNames[m_Game.m_GameStats.Level];
					Vector2 position = new Vector2(20f, 90f);
					string text2 = MainMenu.m_szMissionDescription[m_Game.m_GameStats.Level];
					int length = text2.Length;
					int length2 = text.Length;
					// The length is clamped so Substring never reads past the title after a skip
					// sets it to the full length.
					if (m_TitleIntroTextLength > length2)
					{
						m_TitleIntroTextLength = length2;
					}
					Color color2 = new Color(0.8235294f, 1f, 0.1254902f, num3);
					m_Game.m_SpriteBatch.DrawString(m_FontHudMedium, text.Substring(0, m_TitleIntroTextLength), position, color2);
					if (m_TitleIntroTextLength < length2)
					{
						// The title types one character per frame. The description counter is held
						// at 1 until the title is complete.
						m_TitleIntroTextLength++;
						m_DescriptionIntroTextLength = 1;
					}
					else
					{
						position.Y += 25f;
						float value = MathHelper.Clamp(num3, 0f, 1f);
						if (m_DescriptionIntroTextLength > length)
						{
							m_DescriptionIntroTextLength = length;
						}
						color2 = Color.Gold;
						color2.A = (byte)(value * 255f);
						m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, text2.Substring(0, m_DescriptionIntroTextLength), position, color2);
						string text3 = AppResources.TAPTOSKIP;
						position.X = 0.5f * (float)(m_Game.m_GameStats.SCREEN_WIDTH - m_FontHudSmall.MeasureString(text3).X);
						position.Y = m_Game.m_GameStats.SCREEN_HEIGHT - m_FontHudSmall.LineSpacing;
						color2 = Color.White;
						color2.A = (byte)(value * 255f);
						m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, text3, position, color2);
						if (m_DescriptionIntroTextLength < length && num3 >= 0.5f)
						{
							m_DescriptionIntroTextLength++;
							// While the description is still typing, time is pinned at 5. This
							// keeps the 7-to-8 fade from starting until all text has shown.
							m_fGetReadyTime = 5f;
						}
					}
					foreach (TouchLocation item in m_TouchCollection)
					{
						if (item.State == TouchLocationState.Pressed)
						{
							m_TitleIntroTextLength = length2;
							if (m_DescriptionIntroTextLength != length)
							{
								m_DescriptionIntroTextLength = length;
								// The first tap completes both texts and jumps to 7 to start the
								// fade. Later taps do nothing because the description is already
								// full, so the beep plays once.
								m_fGetReadyTime = 7f;
								m_Game.m_SoundManager.PlayButtonBeep();
							}
						}
					}
					m_fGetReadyX = m_Game.m_GameStats.SCREEN_WIDTH;
				}
				else
				{
					Vector2 vector = new Vector2(m_Game.m_GameStats.SCREEN_WIDTH_HALF, m_Game.m_GameStats.SCREEN_HEIGHT_HALF);
					m_Game.m_Robot.SetCursorPos(vector);
					m_Game.m_Robot.SetCursorPosShouldBe(vector);
					float num4 = 2.25f;
					destinationRectangle.Width = (int)(99f * num4 * m_Game.m_GameStats.m_fXScaleFromIphone);
					destinationRectangle.Height = (int)(24f * num4 * m_Game.m_GameStats.m_fYScaleFromIphone);
					destinationRectangle.X = (int)m_fGetReadyX;
					destinationRectangle.Y = (int)((float)m_Game.m_GameStats.SCREEN_HEIGHT_HALF - (float)destinationRectangle.Height * 0.5f);
					float num5 = (float)m_Game.m_GameStats.SCREEN_WIDTH_HALF - (float)destinationRectangle.Width * 0.5f;
					if (m_fGetReadyX > num5)
					{
						// Eased slide: each frame the banner moves 7.5% of the remaining distance
						// plus 3 px. It moves to centre first, then on past the left edge to -1.5
						// widths.
						m_fGetReadyX -= 0.075f * (m_fGetReadyX - num5) + 3f;
					}
					else
					{
						num5 = (float)(-destinationRectangle.Width) * 1.5f;
						if (m_fGetReadyX > num5)
						{
							m_fGetReadyX -= 0.075f * (m_fGetReadyX - num5) + 3f;
						}
					}
					// While any part of the banner is still on screen, time is held at 8. The
					// intro therefore ends only after the banner has left.
					if (m_fGetReadyX > (float)(-destinationRectangle.Width))
					{
						m_fGetReadyTime = 8f;
					}
					if (m_fGetReadyTime >= 9f)
					{
						m_Game.m_Robot.m_AlphaState = 2;
					}
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[30], Color.White);
				}
				return 0;
			}
			if (m_Game.m_GameStats.bCanScroll && !num2)
			{
				TimeSpan totalGameTime = gameTime.TotalGameTime;
				// Pulse phase from 0 to 1, repeating every 500 ms of game time. It sizes, shifts
				// and fades the scroll arrow.
				float num6 = ((float)(totalGameTime.Milliseconds % 500) + 1f) / 500f;
				destinationRectangle.Width = (int)(60f - num6 * 40f * 0.5f);
				destinationRectangle.Height = (int)(24f - num6 * 16f * 0.5f);
				destinationRectangle.X = (int)((float)m_Game.m_GameStats.SCREEN_WIDTH - (float)(destinationRectangle.Width * 2) + num6 * 40f - num * 1.5f);
				destinationRectangle.Y = m_Game.m_GameStats.SCREEN_HEIGHT_HALF;
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[26], new Color(1f, 1f, 1f, num6));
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
				m_fTimeSinceLastFired += (float)gameTime.ElapsedGameTime.Milliseconds / 1000f;
			}
			if (m_Game.m_GameStats.m_bWalkOnLeft)
			{
				destinationRectangle = new Rectangle(BTN_FRAME_HEAT_X, (int)((float)BTN_FRAME_HEAT_Y - num * 2f), 30, 63);
			}
			else
			{
				destinationRectangle = new Rectangle(0, (int)((float)BTN_FRAME_HEAT_Y - num * 2f), 30, 63);
			}
			if (!m_Game.m_GameStats.m_bPaused)
			{
				if (bFiring)
				{
					float num7 = 0.65f;
					// Heat added per firing frame shrinks with GetAmmoSelection(9) and shrinks
					// less as difficulty rises. For example, with difficulty 0 and a selection of
					// 1: 0.65 - 0.65 * 0.26 = 0.481 per frame, so a 63 px meter fills in about 131
					// frames.
					float num8 = 0.26f - 0.02f * m_Game.m_GameStats.m_Difficulty;
					num7 -= 0.65f * num8 * m_Game.m_GameStats.GetAmmoSelection(9);
					m_fHeatMeter += num7;
					// The meter's capacity is the destination height, 63. Reaching it forces
					// firing off, and the overheat sound plays only on the frame it first trips.
					if (m_fHeatMeter >= (float)destinationRectangle.Height)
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
					// Cooling is proportional to the empty space in the meter, so it starts very
					// slowly and speeds up. At 62 heat it removes 0.1 * (63 - 61.98) ≈ 0.1 per
					// frame; at 10 heat it removes 5.3.
					m_fHeatMeter -= 0.1f * ((float)destinationRectangle.Height - MathHelper.Clamp(m_fHeatMeter - 0.02f, 0f, destinationRectangle.Height));
					// Overheat clears only below 96% of capacity (60.48 of 63). This gap keeps the
					// gun from flickering between overheated and firing.
					if (m_fHeatMeter < (float)destinationRectangle.Height * 0.96f)
					{
						m_bOverheated = false;
					}
				}
				HandleWeaponBtns();
				HandleInstructionBtns();
			}
			// The clamp keeps both the drawn bar and the next frame's cooling math within 0..63.
			m_fHeatMeter = MathHelper.Clamp(m_fHeatMeter, 0f, destinationRectangle.Height);
			if (m_fHeatMeter >= 1f)
			{
				// This value equals the heat in pixels. The source rectangle is rebuilt each frame
				// so its bottom stays fixed and the visible slice grows upward with the heat.
				float num9 = 63f * m_fHeatMeter / 63f;
				m_SpriteSrcRects[1] = new Rectangle(161, 863 - (int)num9, 30, (int)num9);
				Rectangle destinationRectangle3 = destinationRectangle;
				destinationRectangle3.Y = (int)((float)m_Game.m_GameStats.SCREEN_HEIGHT - num9);
				destinationRectangle3.Height = (int)(num9 * m_Game.m_GameStats.m_fYScaleFromIphone * 0.75f);
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle3, m_SpriteSrcRects[1], Color.White);
				if (m_bOverheated)
				{
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[2], Color.White);
				}
			}
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[0], Color.White);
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
				m_MoveRect[0].Y = (int)((float)m_Game.m_GameStats.SCREEN_HEIGHT - (float)m_MoveRect[0].Height - num);
				float num10 = ((m_Game.m_Robot.m_State & 2) != 0) ? 1f : 0.5f;
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_MoveRect[0], m_SpriteSrcRects[3], new Color(1f, 1f, 1f, num10));
				m_MoveRect[1] = m_MoveRect[0];
				m_MoveRect[1].X += m_MoveRect[0].Width;
				num10 = (num2 ? 1f : 0.5f);
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_MoveRect[1], m_SpriteSrcRects[4], new Color(1f, 1f, 1f, num10));
			}
			m_RectPause.Y = (int)num;
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_RectPause, m_SpriteSrcRects[17], Color.White);
			UpdateEnemyScoreDisplay();
			if (m_Game.m_Robot.m_Health <= 0.3f && m_Game.m_GameStats._CurrentState == GameState.kState_GameRunning)
			{
				string text4 = AppResources.LOW_ENERGY;
				float x = (float)m_Game.m_GameStats.SCREEN_WIDTH_HALF - m_FontHudBig.MeasureString(text4).X * 0.5f;
				float amount = (float)Math.Abs(Math.Sin(MathHelper.ToRadians((float)(m_Game.m_GameStats.m_FrameCounter * 5u % 360u))));
				Color color3 = Color.Lerp(Color.Orange, Color.Red, amount);
				m_Game.m_SpriteBatch.DrawString(m_FontHudBig, text4, new Vector2(x, m_Game.m_GameStats.SCREEN_HEIGHT - m_FontHudBig.LineSpacing), color3);
			}
			destinationRectangle.X = m_Game.m_GameStats.SCREEN_WIDTH - (int)(30f * m_fHUDScale);
			destinationRectangle.Y = (int)(0f + num);
			float num11 = 1f;
			for (int i = 0; i < 4; i++)
			{
				destinationRectangle.Width = (int)(30f * m_fHUDScale);
				destinationRectangle.Height = (int)(30f * m_fHUDScale);
				int sourceRectIndex = i;
				// The sprite index skips one entry after slot 2. Slot 2 uses the next sprite when
				// ammo 4 is present.
				if (i > 2)
				{
					sourceRectIndex++;
				}
				// Only visible weapon buttons take a slot. The row is packed right to left, 6 px
				// plus one scaled button width apart.
				if (m_SimpleBtn[i].uState != 0)
				{
					m_SimpleBtn[i].origin.X = destinationRectangle.X;
					m_SimpleBtn[i].origin.Y = destinationRectangle.Y;
					Rectangle destinationRectangle4 = new Rectangle((int)m_SimpleBtn[i].origin.X, (int)m_SimpleBtn[i].origin.Y, (int)(30f * m_fHUDScale), (int)(30f * m_fHUDScale));
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle4, m_SpriteSrcRects[13], new Color(1f, 1f, 1f, m_SimpleBtn[i].fAlpha));
					if (i == 1)
					{
						num11 = m_Game.m_GameStats.GetAmmoNormal(5u, 1800u);
					}
					else if (i == 2)
					{
						// Slot 2 shows ammo 4's level, or falls back to ammo 1 when ammo 4 is
						// empty.
						num11 = m_Game.m_GameStats.GetAmmoNormal(4u, 48u);
						if (num11 <= 0f)
						{
							num11 = m_Game.m_GameStats.GetAmmoNormal(1u, 60u);
						}
						else
						{
							sourceRectIndex++;
						}
					}
					else if (i == 3)
					{
						num11 = m_Game.m_GameStats.GetAmmoNormal(6u, 45u);
					}
					destinationRectangle4.Height = (int)(7f * m_fHUDScale);
					// The ammo bar's width is the button width times the 0..1 ammo level, 7 px
					// tall before scaling.
					destinationRectangle4.Width = (int)((float)destinationRectangle4.Width * num11);
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle4, m_SpriteSrcRects[14], new Color(0f, 1f, 0f, m_SimpleBtn[i].fAlpha));
					Rectangle destinationRectangle5 = destinationRectangle;
					destinationRectangle5.Width = (int)((float)destinationRectangle5.Width * m_SimpleBtn[i].fScale);
					destinationRectangle5.Height = (int)((float)destinationRectangle5.Height * m_SimpleBtn[i].fScale);
					if (m_SimpleBtn[i].uState == 2)
					{
						m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle5, m_SpriteSrcRects[5 + sourceRectIndex], new Color(1f, 1f, 1f, m_SimpleBtn[i].fAlpha));
					}
					else
					{
						m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle5, m_SpriteSrcRects[5 + sourceRectIndex], new Color(1f, 1f, 1f, m_SimpleBtn[i].fAlpha));
					}
					destinationRectangle.X -= (int)(6f + 30f * m_fHUDScale);
				}
			}
			float num13 = 6f + 30f * m_fHUDScale;
			// Walking on the left flips the instruction buttons to the right side, growing
			// leftward from the heat meter.
			if (m_Game.m_GameStats.m_bWalkOnLeft)
			{
				destinationRectangle.X = (int)((float)BTN_FRAME_HEAT_X - 30f * m_fHUDScale - 5f);
				num13 *= -1f;
			}
			else
			{
				destinationRectangle.X = 35;
			}
			for (int j = 0; j < 3; j++)
			{
				if (m_InstructionBtn[j].uState != 0)
				{
					destinationRectangle.Width = (int)(30f * m_InstructionBtn[j].fScale * m_fHUDScale);
					destinationRectangle.Height = (int)(30f * m_InstructionBtn[j].fScale * m_fHUDScale);
					// Instruction buttons sit on the bottom edge. Their recorded origin is what
					// CheckBtnPress hit-tests next frame.
					destinationRectangle.Y = (int)((float)m_Game.m_GameStats.SCREEN_HEIGHT - (float)destinationRectangle.Height - num);
					m_InstructionBtn[j].origin.X = destinationRectangle.X;
					m_InstructionBtn[j].origin.Y = destinationRectangle.Y;
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[10 + j], new Color(1f, 1f, 1f, m_InstructionBtn[j].fAlpha));
					destinationRectangle.X += (int)num13;
					if (m_InstructionBtn[j].uState == 6)
					{
						string text5 = null;
						if (j == 0)
						{
							text5 = AppResources.INSTRUCTION_MISSILE;
						}
						else if (j == 1)
						{
							text5 = AppResources.INSTRUCTION_AIRSTRIKE;
						}
						else
						{
							text5 = AppResources.INSTRUCTION_IONSTORM;
						}
						Vector2 vector2 = m_FontHudSmall.MeasureString(text5);
						// The close box is placed from the measured text. CheckBtnPress reads this
						// rectangle, so it must be set before touches are handled.
						m_RectCloseInstr = new Rectangle((int)((float)m_Game.m_GameStats.SCREEN_WIDTH_HALF - vector2.X * 0.5f), (int)((float)m_Game.m_GameStats.SCREEN_HEIGHT - vector2.Y - 70f), 26, 26);
						Rectangle rectangle = new Rectangle(m_RectCloseInstr.X + 24, m_RectCloseInstr.Y + 10, (int)vector2.X + 6, (int)vector2.Y);
						m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rectangle, m_SpriteSrcRects[28], new Color(0f, 0.11372549f, 0.36862746f, 0.5f));
						m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_RectCloseInstr, m_SpriteSrcRects[15], Color.White);
						m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, text5, new Vector2(rectangle.X + 3, rectangle.Y), Color.White);
					}
				}
			}
			destinationRectangle.Width = 163;
			destinationRectangle.Height = 40;
			destinationRectangle.X = 46;
			destinationRectangle.Y = (int)num;
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[16], Color.White);
			string text6 = string.Concat(m_Game.m_GameStats.m_Score);
			float num14 = m_FontScore.MeasureString(text6).X;
			// The score is right-aligned inside the 163 px panel with an 18 px margin.
			m_Game.m_SpriteBatch.DrawString(m_FontScore, text6, new Vector2((float)destinationRectangle.X + (float)destinationRectangle.Width - num14 - 18f, 4f + num), Color.Goldenrod);
			RenderHealthAndShield();
			UpdateChallengeDisplay();
			return RenderPaused();
		}

		public void RenderHealthAndShield()
		{
			// The bars stay hidden until the get-ready banner phase has begun.
			if (m_fGetReadyTime < 8f)
			{
				return;
			}
			float health = m_Game.m_Robot.m_Health;
			// WPN_BTN_SCALE_MIN doubles here as a 0.8 alpha. The colour shifts from red at 0
			// health to green at 1.
			Color val = new Color(1f - health, health, 0f, WPN_BTN_SCALE_MIN);
			if (m_fHealthVisible < m_Game.m_Robot.m_Health)
			{
				// The shown health rises slowly (5% of the gap per frame) and falls faster (15%),
				// so damage reads quickly.
				m_fHealthVisible += 0.05f * (m_Game.m_Robot.m_Health - m_fHealthVisible);
			}
			else
			{
				m_fHealthVisible += 0.15f * (m_Game.m_Robot.m_Health - m_fHealthVisible);
			}
			int yOffset = (int)(m_Game.m_Robot.m_RenderRectHead.Y + 12f);
			// The bar is 60 px tall at full health and anchored at its bottom. For example, 0.5
			// health draws 30 px, offset 30 px down.
			int num = (int)(m_fHealthVisible * 60f);
			int num2 = 60 - num;
			Rectangle destinationRectangle = new Rectangle((int)(m_Game.m_Robot.m_RenderRectHead.X - 5f), yOffset + num2, 5, num);
			if (m_fHealthVisible < 0f)
			{
				m_fHealthVisible = 0f;
			}
			else
			{
				destinationRectangle.Height = (int)(m_fHealthVisible * 60f);
				// The bar is kept at least 4 px from the screen's left edge.
				if (4 > destinationRectangle.X)
				{
					destinationRectangle.X = 4;
				}
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[28], val);
			}
			// The shield bar sits 6 px right of the health bar and shares its bottom anchor.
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
			destinationRectangle.Height = (int)(m_fShieldVisible * 60f);
			num2 = 60 - destinationRectangle.Height;
			destinationRectangle.Y = yOffset + num2;
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_SpriteSrcRects[28], new Color(0.5f, 0.5f, 1f, WPN_BTN_SCALE_MIN));
		}

		public int RenderPaused()
		{
			int result = 0;
			if (m_Game.m_GameStats.m_bPaused)
			{
				// The dialog offset moves 6 per frame, reaching -30 in 5 frames; the unpaused
				// branch reverses it.
				if (m_PauseDialogXOffset > -30f)
				{
					m_PauseDialogXOffset -= 6f;
				}
				string text = AppResources.CONTINUE_GAME;
				Vector2 vector = m_FontHudSmall.MeasureString(text);
				float num = vector.X * 0.5f;
				float num2 = (float)m_Game.m_GameStats.SCREEN_WIDTH_HALF - num;
				float num3 = num2 - m_fPauseContinueBtnX;
				if (m_fPauseContinueBtnX < num2)
				{
					// The continue label eases in from the left, with 10% of the gap plus 3 px per
					// frame, then snaps to its target.
					m_fPauseContinueBtnX += 0.1f * num3 + 3f;
					if (m_fPauseContinueBtnX > num2)
					{
						m_fPauseContinueBtnX = num2;
					}
				}
				vector.X = m_fPauseContinueBtnX;
				vector.Y = m_Game.m_GameStats.SCREEN_HEIGHT - 5 * m_FontHudSmall.LineSpacing;
				int num4 = m_Game.m_GameStats.SCREEN_WIDTH_HALF;
				// The highlight height grows as the label nears its target, clamped to 1..2 line
				// spacings. The text alpha uses the same ratio.
				num3 = MathHelper.Clamp(150f - num3 * 0.75f, 1f, 2 * m_FontHudSmall.LineSpacing);
				m_PauseMenuRects[1] = new Rectangle((int)vector.X - num4, (int)vector.Y - m_FontHudSmall.LineSpacing / 2, (int)((float)num4 + num) * 2, (int)num3);
				float num5 = num3 / (float)(2 * m_FontHudSmall.LineSpacing);
				// Dimming ramps from 0 to 0.3 as the offset goes to -30. The screen overlay uses
				// twice that value.
				float num6 = MathHelper.Clamp(m_PauseDialogXOffset, -30f, 0f) / -30f * 0.3f;
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, new Rectangle(0, 0, m_Game.m_GameStats.SCREEN_WIDTH, m_Game.m_GameStats.SCREEN_HEIGHT), m_SpriteSrcRects[28], new Color(0f, 0f, 0f, num6 * 2f));
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_PauseMenuRects[1], m_SpriteSrcRects[28], new Color(0f, 1f, 0f, num6));
				Color color = Color.LawnGreen;
				color.A = (byte)(num5 * 255f);
				m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, text, vector, color);
				text = AppResources.ABORT_GAME;
				num = m_FontHudSmall.MeasureString(text).X * 0.5f;
				num2 = (float)m_Game.m_GameStats.SCREEN_WIDTH_HALF - num;
				// The abort label eases in from the right edge, mirroring the continue label.
				num3 = m_fPauseQuitBtnX - num2;
				if (m_fPauseQuitBtnX > num2)
				{
					m_fPauseQuitBtnX -= 0.1f * num3 + 3f;
					if (m_fPauseQuitBtnX < num2)
					{
						m_fPauseQuitBtnX = num2;
					}
				}
				vector.X = m_fPauseQuitBtnX;
				vector.Y += m_FontHudSmall.LineSpacing * 3;
				num3 = MathHelper.Clamp(150f - num3 * 0.75f, 1f, 2 * m_FontHudSmall.LineSpacing);
				m_PauseMenuRects[0] = new Rectangle((int)vector.X - num4, (int)vector.Y - m_FontHudSmall.LineSpacing / 2, (int)((float)num4 + num) * 2, (int)num3);
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, m_PauseMenuRects[0], m_SpriteSrcRects[28], new Color(1f, 0f, 0f, num6));
				color = Color.OrangeRed;
				color.A = (byte)(num5 * 255f);
				m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, text, vector, color);
				// Options and pause touches are live only once the abort label has snapped exactly
				// to its target. Before then, taps during the slide-in are ignored.
				if (m_fPauseQuitBtnX == num2)
				{
					RenderOptions(70, 50);
					result = HandlePauseTouches();
				}
				// Passing 0 freezes the multi-kill banner while paused.
				HandleMultiKill(0f);
			}
			else
			{
				HandleMultiKill(1f / 30f);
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

		public void RenderOptions(int nStartX, int nStartY)
		{
			if (m_OptionsPage == 0)
			{
				Vector2 pt = new Vector2(nStartX, nStartY);
				float num = 1f;
				Color clr = new Color(1f, 1f, 1f, num);
				RenderToggleRectWithText(AppResources.MUTE, pt, clr, m_Game.m_GameStats.m_bMute, out m_MuteRect);
				pt.X = nStartX;
				pt.Y += 64f;
				float num2 = 280f;
				float fAlpha = 1f;
				if (m_Game.m_GameStats.m_bMute)
				{
					fAlpha = 0.5f;
				}
				string szTitle = AppResources.VOLUME_MUSIC;
				string szTitle2 = AppResources.VOLUME_SFX;
				RenderSlider(pt, m_Game.m_GameStats.m_VolumeMusic, num2, fAlpha, szTitle, out m_OptionsMusicSliderRect);
				pt.Y += 64f;
				RenderSlider(pt, m_Game.m_GameStats.m_VolumeSFX, num2, fAlpha, szTitle2, out m_OptionsSFXSliderRect);
				pt.Y += 64f;
				RenderToggleRectWithText(AppResources.SHOW_INSTRUCTION_ON_WPN_COLLECT, pt, clr, m_Game.m_GameStats.m_bShowInstrOnCollect, out m_ShowInstrOnCollectRect);
				pt.Y += 64f;
				float num3 = (float)nStartX + num2 + 90f;
				pt.X = num3;
				pt.Y = nStartY;
				RenderToggleRectWithText(AppResources.USE_TILTTOTWALK, pt, clr, m_Game.m_GameStats.m_bUsingTiltToWalk, out m_UseTiltRect);
				pt.Y += 64f;
				if (m_Game.m_GameStats.m_bUsingTiltToWalk)
				{
					// Only one of the tilt slider and the walk-side toggle is shown. The hidden
					// one's hit rectangle is zeroed so a stale rectangle can't catch touches.
					m_WalkOnRightRect = new Rectangle(0, 0, 0, 0);
					string szTitle3 = AppResources.TILT_ADJUSTMENT;
					RenderSlider(pt, m_Game.m_GameStats.m_ACCELERATION_MULTIPLIER, num2, 1f, szTitle3, out m_OptionsAccelSliderRect);
					pt.Y += 64f;
					return;
				}
				m_OptionsAccelSliderRect = new Rectangle(0, 0, 0, 0);
				// The toggle is labelled "walk on right", so it shows the inverse of the stored
				// flag.
				RenderToggleRectWithText(AppResources.WALK_ON_RIGHT, pt, clr, !m_Game.m_GameStats.m_bWalkOnLeft, out m_WalkOnRightRect);
				pt.Y += 64f;
			}
		}

		private void RenderToggleRectWithText(string sz, Vector2 vPos, Color clr, bool bOption, out Rectangle pressRect)
		{
			Vector2 vector = m_FontHudMedium.MeasureString(sz);
			m_Game.m_SpriteBatch.DrawString(m_FontHudMedium, sz, vPos, clr);
			vPos.X += vector.X;
			pressRect = new Rectangle((int)vPos.X, (int)vPos.Y, 48, 48);
			int sourceRectIndex = (!bOption) ? 5 : 6;
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, pressRect, m_OptionsSrcRects[sourceRectIndex], clr);
		}

		public void RenderSlider(Vector2 pt, float fNormal, float width, float fAlpha, string szTitle, out Rectangle outRect)
		{
			Color color = new Color(1f, 1f, 1f, fAlpha);
			m_Game.m_SpriteBatch.DrawString(m_FontHudSmall, szTitle, new Vector2(pt.X, pt.Y - 5f), color);
			Rectangle destinationRectangle = new Rectangle((int)pt.X, (int)(pt.Y + 18.5f - 4.5f), 8, 9);
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_OptionsSrcRects[1], color);
			int num = (int)(fNormal * width);
			destinationRectangle = new Rectangle(destinationRectangle.X + destinationRectangle.Width, destinationRectangle.Y, num, 9);
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_OptionsSrcRects[4], color);
			destinationRectangle = new Rectangle(destinationRectangle.X + destinationRectangle.Width, destinationRectangle.Y, (int)width - num, 9);
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_OptionsSrcRects[3], color);
			destinationRectangle = new Rectangle(destinationRectangle.X + destinationRectangle.Width, destinationRectangle.Y, 6, 9);
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_OptionsSrcRects[2], color);
			destinationRectangle = new Rectangle((int)(pt.X + (float)num - 12f), (int)pt.Y, 37, 37);
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_OptionsSrcRects[0], color);
			// The touch area extends 18.5 px, half the knob, past each end and above the bar.
			// CheckOptionsBtns maps X across this whole width.
			outRect = new Rectangle((int)(pt.X - 18.5f), (int)(pt.Y - 18.5f), (int)width + 37, 74);
		}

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
				// While muted, the volume sliders ignore input and are drawn at half alpha.
				if (!m_Game.m_GameStats.m_bMute)
				{
					if (m_OptionsMusicSliderRect.Contains(point))
					{
						// The volume is the touch's fraction across the slider area. Values of
						// 0.05 or less snap to 0, so the far-left end mutes. It is saved and
						// applied at once, and Moved touches let the knob be dragged.
						m_Game.m_GameStats.m_VolumeMusic = (float)(point.X - m_OptionsMusicSliderRect.X) / (float)m_OptionsMusicSliderRect.Width;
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
						m_Game.m_GameStats.m_VolumeSFX = (float)(point.X - m_OptionsSFXSliderRect.X) / (float)m_OptionsSFXSliderRect.Width;
						if (m_Game.m_GameStats.m_VolumeSFX <= 0.05f)
						{
							m_Game.m_GameStats.m_VolumeSFX = 0f;
						}
						m_Game.m_GameStats.SavePreferences();
						m_Game.m_SoundManager.SetVolumeOnAllSounds(m_Game.m_GameStats.m_VolumeSFX);
						return true;
					}
				}
				if (m_Game.m_GameStats.m_bUsingTiltToWalk && m_OptionsAccelSliderRect.Contains(point))
				{
					m_Game.m_GameStats.m_ACCELERATION_MULTIPLIER = (float)(point.X - m_OptionsAccelSliderRect.X) / (float)m_OptionsAccelSliderRect.Width;
					m_Game.m_GameStats.SavePreferences();
					return true;
				}
			}
			return false;
		}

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
				// Gameplay music is chosen when a sequence manager exists, menu music otherwise.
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

		private int HandlePauseTouches()
		{
			int result = 0;
			// Back while paused acts like abort and returns 2.
			if (m_Game.m_bPressedBack)
			{
				m_Game.m_SoundManager.PlayButtonBeep();
				m_Game.m_GameStats.m_bPaused = false;
				// Returning 2 tells the caller to leave the game, and the pause flag is cleared
				// first.
				result = 2;
				return result;
			}
			foreach (TouchLocation item in m_TouchCollection)
			{
				// Option controls take a touch first. Only unhandled presses reach the continue
				// and abort areas.
				if (CheckOptionsBtns(item) || item.State != TouchLocationState.Pressed)
				{
					continue;
				}
				Point point = new Point((int)item.Position.X, (int)item.Position.Y);
				if (m_PauseMenuRects[1].Contains(point))
				{
					UnPause();
				}
				else if (m_PauseMenuRects[0].Contains(point))
				{
					m_Game.m_SoundManager.PlayButtonBeep();
					m_Game.m_GameStats.m_bPaused = false;
					result = 2;
				}
			}
			return result;
		}

		private void UnPause()
		{
			m_Game.m_Robot.OnUnPause();
			m_Game.m_SoundManager.PlayButtonBeep();
			m_Game.m_GameStats.m_bPaused = false;
		}

		private void HandleGameTouches()
		{
			if (m_Game.m_bPressedBack)
			{
				OnPausePress();
				return;
			}
			int num = -1;
			foreach (TouchLocation item in m_TouchCollection)
			{
				// The touch counter wraps through 0..3 to index the per-touch swipe buffers. A
				// fifth simultaneous touch shares slot 0 with the first and mixes samples into its
				// buffer.
				if (++num >= 4)
				{
					num = 0;
				}
				Point point = new Point((int)item.Position.X, (int)item.Position.Y);
				Point point2;
				TouchLocation previousLocation;
				if (item.TryGetPreviousLocation(out previousLocation))
				{
					point2 = new Point((int)previousLocation.Position.X, (int)previousLocation.Position.Y);
				}
				else
				{
					point2 = new Point(0, 0);
				}
				if (!m_Game.m_GameStats.m_bUsingTiltToWalk)
				{
					for (int i = 0; i < 2; i++)
					{
						int num2 = GlobalDefines.CheckBtnPress(ref m_MoveRectStates[i], point2, point, item.State, m_MoveRect[i]);
						if (num2 == 4 || num2 == 1)
						{
							m_Game.m_Robot.AddState(8u);
						}
						if (2 == num2 || 3 == num2)
						{
							if (i == 0 && m_MoveRectStates[0] == 1)
							{
								m_Game.m_Robot.RemoveState(4u);
								m_Game.m_Robot.AddState(2u);
							}
							if (i == 1 && m_MoveRectStates[1] == 1)
							{
								m_Game.m_Robot.RemoveState(2u);
								m_Game.m_Robot.AddState(4u);
							}
						}
					}
					if (m_MoveRectStates[0] == 0 && m_MoveRectStates[1] == 0)
					{
						m_Game.m_Robot.AddState(8u);
					}
				}
				if (item.State == TouchLocationState.Pressed)
				{
					m_CurTouchMoveBufferIdx[num] = 0;
					// A press on a HUD button is consumed: the loop ends, so neither that touch
					// nor any later touch this frame fires or toggles the shield.
					if (CheckBtnPress(item.Position))
					{
						break;
					}
					// Double tap: the time counts up 1/30 per frame, so a second press within 30
					// frames and within 20 px of the first launches a missile. After a second with
					// no tap, the press just records a new first-tap point.
					if (m_fDoubleTapTime > 1f)
					{
						m_fDoubleTapTime = 0f;
						m_vDoubleTap = item.Position;
					}
					else if (Vector2.DistanceSquared(m_vDoubleTap, item.Position) < 20f * 20f)
					{
						m_Game.m_Robot.LaunchMissile();
						// Pushing the timer far past 1 means a third quick tap starts a new pair
						// instead of launching again.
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
						// The head's Vector4 holds X, Y, width and height in that order. A press
						// inside the head toggles the shield instead of firing.
						Rectangle value = new Rectangle((int)m_Game.m_Robot.m_RenderRectHead.X, (int)m_Game.m_Robot.m_RenderRectHead.Y, (int)m_Game.m_Robot.m_RenderRectHead.Z, (int)m_Game.m_Robot.m_RenderRectHead.W);
						if (value.Contains(point))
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
					m_TouchMoveBuffer[num, m_CurTouchMoveBufferIdx[num]] = item.Position;
					// A swipe is judged only on every third Moved sample for a touch. The index
					// resets to 0 so the next three samples start a fresh window, and a new press
					// also resets it.
					if (++m_CurTouchMoveBufferIdx[num] >= 3)
					{
						m_CurTouchMoveBufferIdx[num] = 0;
						bool flag = true;
						bool flag2 = true;
						// Tolerance band for the cross axis, scaled by the robot's scale. A sample
						// that strays this far from the first sample's X (for a vertical swipe) or
						// Y (for a horizontal one) cancels that direction.
						float num3 = 50f * m_Game.m_Robot.m_fScale;
						Vector2 zero = Vector2.Zero;
						int num4 = 0;
						for (int j = 0; j < 3; j++)
						{
							if (flag)
							{
								// Downward swipe test: X stays inside the band and Y never
								// decreases. The Y deltas are summed against the previous sample.
								// With scale 1, samples at Y = 100, 130, 160 give 0 + 30 + 30 =
								// 60, which is over 50, so StartHammerOfFuck fires.
								if (m_TouchMoveBuffer[num, j].X > m_TouchMoveBuffer[num, 0].X - num3 && m_TouchMoveBuffer[num, j].X < m_TouchMoveBuffer[num, 0].X + num3 && m_TouchMoveBuffer[num, j].Y >= m_TouchMoveBuffer[num, num4].Y)
								{
									zero.Y += m_TouchMoveBuffer[num, j].Y - m_TouchMoveBuffer[num, num4].Y;
								}
								else
								{
									flag = false;
									// Once one direction fails, the loop stops only if the other
									// direction has failed too.
									if (!flag2)
									{
										break;
									}
								}
							}
							if (flag2)
							{
								// Rightward swipe test, mirrored: Y stays inside the band and X
								// never decreases. It needs more than 100 * scale of travel, twice
								// the vertical threshold. For example, X = 0, 60, 120 sums to 120
								// and triggers the air strike.
								if (m_TouchMoveBuffer[num, j].Y > m_TouchMoveBuffer[num, 0].Y - num3 && m_TouchMoveBuffer[num, j].Y < m_TouchMoveBuffer[num, 0].Y + num3 && m_TouchMoveBuffer[num, j].X >= m_TouchMoveBuffer[num, num4].X)
								{
									zero.X += m_TouchMoveBuffer[num, j].X - m_TouchMoveBuffer[num, num4].X;
								}
								else
								{
									flag2 = false;
									if (!flag)
									{
										break;
									}
								}
							}
							if (j > num4)
							{
								num4 = j;
							}
						}
						if (flag && zero.Y > 50f * m_Game.m_Robot.m_fScale)
						{
							m_Game.m_Robot.StartHammerOfFuck();
						}
						if (flag2 && zero.X > 100f * m_Game.m_Robot.m_fScale)
						{
							m_Game.m_Robot.StartAirStrike();
						}
					}
					FireIfPossible(item.Position);
				}
				else if (item.State == TouchLocationState.Released && item.Position.X > m_Game.m_Robot.m_fCursorMinX)
				{
					m_Game.m_GameStats.bFiring = false;
				}
			}
		}

		private bool CheckBtnPress(Vector2 pos)
		{
			float x = pos.X;
			float y = pos.Y;
			for (int i = 0; i < 4; i++)
			{
				// The hit box is padded 5 px past the button's right and bottom edges. For weapon
				// buttons it is also padded 5 px above.
				if (m_SimpleBtn[i].uState != 0 && m_SimpleBtn[i].uState != 4 && x >= m_SimpleBtn[i].origin.X && x <= m_SimpleBtn[i].origin.X + 30f * m_fHUDScale + 5f && y >= m_SimpleBtn[i].origin.Y - 5f && y <= m_SimpleBtn[i].origin.Y + 30f * m_fHUDScale + 5f)
				{
					HandleWeaponTouch(512 + i);
					return true;
				}
			}
			int num = -1;
			for (int j = 0; j < 3; j++)
			{
				// The last instruction in state 6 is remembered. Its close box gets a 20 px margin
				// on each side, a 66 px square target.
				if (m_InstructionBtn[j].uState == 6)
				{
					num = j;
				}
				if (m_InstructionBtn[j].uState != 0 && m_InstructionBtn[j].uState != 4 && x >= m_InstructionBtn[j].origin.X && x <= m_InstructionBtn[j].origin.X + 30f * m_fHUDScale + 5f && y >= m_InstructionBtn[j].origin.Y && y <= m_InstructionBtn[j].origin.Y + 30f * m_fHUDScale + 5f)
				{
					HandleInstructionTouch(1024 + j);
					return true;
				}
			}
			if (num != -1)
			{
				float num2 = 20f;
				if (x >= (float)m_RectCloseInstr.X - num2 && x <= (float)(m_RectCloseInstr.X + 26) + num2 && y >= (float)m_RectCloseInstr.Y - num2 && y <= (float)(m_RectCloseInstr.Y + 26) + num2)
				{
					m_InstructionBtn[num].uState = 1;
					m_InstructionBtn[num].fScale = 1f;
					return true;
				}
			}
			return false;
		}

		private void FireIfPossible(Vector2 pos)
		{
			// Touches left of the cursor minimum belong to the move pad and never fire. Firing
			// also stops here.
			if (pos.X < m_Game.m_Robot.m_fCursorMinX)
			{
				m_Game.m_GameStats.bFiring = false;
				return;
			}
			// Firing starts only when no hammer sequence is running and the gun is not overheated.
			// The cursor still follows the touch either way.
			if (m_Game.m_Robot.m_HammerOfFuckState == 0 && !m_bOverheated && !m_Game.m_GameStats.bFiring)
			{
				m_Game.m_GameStats.bFiring = true;
			}
			m_Game.m_Robot.SetCursorPos(pos);
		}

		private void OnPausePress()
		{
			m_OptionsPage = 0;
			m_Game.m_SoundManager.PlayButtonBeep();
			m_Game.m_Robot.OnPause();
			m_Game.m_GameStats.m_bPaused = true;
			m_fPauseContinueBtnX = -100f;
			// The pause buttons start off-screen on opposite sides and slide in.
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
		/// Maps a button index to an ammo index, or -1 for indexes that have no ammo. Slots 4..6
		/// are the instruction buttons.
		/// </summary>
		public int GetAmmoIndexFromBtnIndex(int btnIdx)
		{
			switch (btnIdx)
			{
			case 1:
				btnIdx = 5;
				break;
			case 2:
				btnIdx = 1;
				break;
			case 3:
				btnIdx = 6;
				break;
			case 4:
				btnIdx = 0;
				break;
			case 5:
				btnIdx = 2;
				break;
			case 6:
				btnIdx = 3;
				break;
			default:
				btnIdx = -1;
				break;
			}
			return btnIdx;
		}

		public void HandleWeaponBtns()
		{
			for (int i = 0; i < 4; i++)
			{
				if (i > 0)
				{
					int ammoIndexFromBtnIndex = GetAmmoIndexFromBtnIndex(i);
					bool flag = false;
					// Slot 2 stays until both ammo 1 and ammo 4 run out.
					if (ammoIndexFromBtnIndex == 1)
					{
						if (!m_Game.m_GameStats.HasAmmo(1u) && !m_Game.m_GameStats.HasAmmo(4u))
						{
							flag = true;
						}
					}
					else if (!m_Game.m_GameStats.HasAmmo((uint)ammoIndexFromBtnIndex))
					{
						flag = true;
					}
					if (flag && m_SimpleBtn[i].uState != 0 && m_SimpleBtn[i].uState != 4)
					{
						m_SimpleBtn[i].uState = 4;
						// When a button drops out and none is left on, slot 0 is brought back so a
						// weapon is always selected.
						if (GetNumberOfSimpleBtnsThatAreOn() == 0)
						{
							m_SimpleBtn[0].uState = 5;
						}
						m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_PowerupCollect);
					}
				}
				switch (m_SimpleBtn[i].uState)
				{
				case 2:
					m_SimpleBtn[i].fAlpha = 0.55f;
					m_SimpleBtn[i].fScale = 1f;
					break;
				case 5:
					m_SimpleBtn[i].fAlpha += 0.05f + 0.1f * (1f - m_SimpleBtn[i].fAlpha);
					if (m_SimpleBtn[i].fAlpha > 1f)
					{
						m_SimpleBtn[i].fAlpha = 1f;
					}
					// The scale overshoots toward 1.75, with 0.05 plus 10% of the gap per frame.
					// Passing 1.75 snaps it to 1, giving a pop before settling on.
					m_SimpleBtn[i].fScale += 0.05f + 0.1f * (1.75f - m_SimpleBtn[i].fScale);
					if (m_SimpleBtn[i].fScale > 1.75f)
					{
						m_SimpleBtn[i].fAlpha = 1f;
						m_SimpleBtn[i].fScale = 1f;
						m_SimpleBtn[i].uState = 1;
					}
					break;
				case 4:
					m_SimpleBtn[i].fScale += 0.05f + 0.1f * (1.75f - m_SimpleBtn[i].fScale);
					if (m_SimpleBtn[i].fScale > 1.75f)
					{
						m_SimpleBtn[i].fAlpha = 0f;
						m_SimpleBtn[i].fScale = 0.8f;
						m_SimpleBtn[i].uState = 0;
					}
					break;
				case 3:
					m_SimpleBtn[i].fScale += 0.05f + 0.1f * (1.75f - m_SimpleBtn[i].fScale);
					if (m_SimpleBtn[i].fScale > 1.75f)
					{
						m_SimpleBtn[i].fScale = 1f;
						m_SimpleBtn[i].uState = 1;
					}
					break;
				}
			}
		}

		public int GetNumberOfSimpleBtnsThatAreOn()
		{
			int num = 0;
			for (int i = 0; i < 4; i++)
			{
				if (m_SimpleBtn[i].uState == 1 || m_SimpleBtn[i].uState == 5)
				{
					num++;
				}
			}
			return num;
		}

		public void HandleWeaponTouch(int nTouch)
		{
			// The caller tags weapon touches as 512 plus the slot, so masking with 0xFF gives the
			// slot back. For example, 512 + 2 = 514 becomes 2. Slots must stay below 256 or the
			// tag would clip them.
			nTouch &= 0xFF;
			if (m_SimpleBtn[nTouch].uState == 2)
			{
				m_SimpleBtn[nTouch].uState = 5;
				m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_PowerupCollect);
			}
			else if (m_SimpleBtn[nTouch].uState == 1)
			{
				int numberOfSimpleBtnsThatAreOn = GetNumberOfSimpleBtnsThatAreOn();
				// The last active weapon can't be switched off. If only one is on and it isn't
				// slot 0, slot 0 comes on so the touched one can go idle.
				if (numberOfSimpleBtnsThatAreOn == 1 && nTouch != 0)
				{
					m_SimpleBtn[0].uState = 5;
					numberOfSimpleBtnsThatAreOn++;
				}
				if (numberOfSimpleBtnsThatAreOn > 1)
				{
					m_SimpleBtn[nTouch].uState = 2;
					m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_PowerupCollect);
				}
			}
		}

		public void HandleInstructionBtns()
		{
			for (int i = 0; i < 3; i++)
			{
				// Instruction buttons use button indexes 4..6, that is ammo 0, 2 and 3. Each
				// appears when its ammo exists and pops away when it runs out.
				int ammoIndexFromBtnIndex = GetAmmoIndexFromBtnIndex(i + 4);
				if (!m_Game.m_GameStats.HasAmmo((uint)ammoIndexFromBtnIndex))
				{
					if (m_InstructionBtn[i].uState != 0)
					{
						m_InstructionBtn[i].uState = 4;
					}
				}
				else if (m_InstructionBtn[i].uState == 0)
				{
					m_InstructionBtn[i].uState = 5;
				}
				switch (m_InstructionBtn[i].uState)
				{
				case 5:
					m_InstructionBtn[i].fAlpha += 0.05f + 0.1f * (1f - m_InstructionBtn[i].fAlpha);
					if (m_InstructionBtn[i].fAlpha > 1f)
					{
						m_InstructionBtn[i].fAlpha = 1f;
					}
					m_InstructionBtn[i].fScale += 0.05f + 0.1f * (1.75f - m_InstructionBtn[i].fScale);
					if (m_InstructionBtn[i].fScale > 1.75f)
					{
						m_InstructionBtn[i].fAlpha = 1f;
						m_InstructionBtn[i].fScale = 1f;
						m_InstructionBtn[i].uState = 1;
					}
					break;
				case 4:
					m_InstructionBtn[i].fScale += 0.05f + 0.1f * (1.75f - m_InstructionBtn[i].fScale);
					if (m_InstructionBtn[i].fScale > 1.75f)
					{
						m_InstructionBtn[i].fAlpha = 0f;
						m_InstructionBtn[i].fScale = 0.8f;
						m_InstructionBtn[i].uState = 0;
					}
					break;
				case 3:
					m_InstructionBtn[i].fScale += 0.05f + 0.1f * (1.75f - m_InstructionBtn[i].fScale);
					if (m_InstructionBtn[i].fScale > 1.75f)
					{
						m_InstructionBtn[i].fScale = 1f;
						m_InstructionBtn[i].uState = 1;
					}
					break;
				case 7:
					m_InstructionBtn[i].fScale += 0.05f + 0.1f * (1.75f - m_InstructionBtn[i].fScale);
					if (m_InstructionBtn[i].fScale > 1.75f)
					{
						m_InstructionBtn[i].fAlpha = 1f;
						m_InstructionBtn[i].fScale = 1f;
						m_InstructionBtn[i].uState = 6;
					}
					break;
				}
			}
		}

		public void HandleInstructionTouch(int nTouch)
		{
			// Instruction touches arrive as 1024 plus the slot, and masking with 0xFF gives the
			// slot back, so 1024 + 1 becomes 1.
			nTouch &= 0xFF;
			if (m_InstructionBtn[nTouch].uState != 0)
			{
				if (m_InstructionBtn[nTouch].uState != 6 && m_InstructionBtn[nTouch].uState != 7)
				{
					// Only one instruction text shows at a time. Opening one returns any other
					// open or opening one to on.
					m_InstructionBtn[nTouch].uState = 7;
					for (int i = 0; i < 3; i++)
					{
						if (i != nTouch && (m_InstructionBtn[i].uState == 6 || m_InstructionBtn[i].uState == 7))
						{
							m_InstructionBtn[i].uState = 1;
							m_InstructionBtn[i].fScale = 1f;
						}
					}
				}
				else
				{
					// Touching the button of an open instruction closes it through the going-on
					// pop.
					m_InstructionBtn[nTouch].uState = 5;
				}
				m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_PowerupCollect);
			}
		}

		public void RenderGameOver()
		{
		}

		public void TurnOffAllInstructionsOnButtons()
		{
			for (int i = 0; i < 3; i++)
			{
				if (m_InstructionBtn[i].uState == 6 || m_InstructionBtn[i].uState == 7)
				{
					m_InstructionBtn[i].uState = 1;
					m_InstructionBtn[i].fScale = 1f;
				}
			}
		}

		public bool CanFireWeapon(int btn)
		{
			if (m_SimpleBtn[btn].uState != 1)
			{
				return m_SimpleBtn[btn].uState == 3;
			}
			return true;
		}

		public void InitGetReady()
		{
			m_fGetReadyTime = 0f;
		}

		public void ActivateEnemyScoreDisplay(Vector2 origin, int nScoreItGives)
		{
			ActivateEnemyScoreDisplay(origin, nScoreItGives, 1.5f);
		}

		public void ActivateEnemyScoreDisplay(Vector2 origin, int nScoreItGives, float time)
		{
			for (int i = 0; i < 10; i++)
			{
				// The first free slot is reused. If all 10 are busy, the score pop is dropped.
				if (m_EnemyScoreDisplay[i].fTime <= 0f)
				{
					m_EnemyScoreDisplay[i].pt = origin;
					m_EnemyScoreDisplay[i].fTime = time;
					m_EnemyScoreDisplay[i].score = nScoreItGives;
					// Pops below mid-screen drift up and others drift down, 2.67 px per frame. At
					// the default 1.5 s that is about 45 frames, or 120 px.
					if (m_EnemyScoreDisplay[i].pt.Y > (float)m_Game.m_GameStats.SCREEN_HEIGHT_HALF)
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

		public void UpdateEnemyScoreDisplay()
		{
			for (int i = 0; i < 10; i++)
			{
				if (m_EnemyScoreDisplay[i].fTime > 0f)
				{
					m_EnemyScoreDisplay[i].fTime -= 1f / 30f;
					// Alpha stays 1 until 0.9 s remain, then fades, and still shows 0.1 at the
					// final tick.
					float value = MathHelper.Clamp(m_EnemyScoreDisplay[i].fTime + 0.1f, 0f, 1f);
					Color color = new Color(0.8235294f, 1f, 0.1254902f, value);
					string s = string.Concat(m_EnemyScoreDisplay[i].score);
					m_Game.m_SpriteBatch.DrawString(m_FontEnemyScore, s, m_EnemyScoreDisplay[i].pt, color);
					m_EnemyScoreDisplay[i].pt.Y += 2.6666667f * (float)m_EnemyScoreDisplay[i].Direction;
				}
			}
		}

		/// <summary>
		/// Returns a weapon slot by index, not an instruction button.
		/// </summary>
		private SimpleBtn GetInstructionBtn(int idx)
		{
			return m_SimpleBtn[idx];
		}

		public void HandleMultiKill(float fTimeDecrement)
		{
			float num = 1.25f;
			if (m_Game.m_GameStats.m_fMultiKillTime > 0f)
			{
				// The banner lasts 1.25 s of decrement. Over the first 0.3 s it fades and slides
				// in from the top; over the last 0.2 s, time * 5 fades and raises it. Its Y is 30%
				// of screen height times that factor.
				float num2 = m_Game.m_GameStats.m_fMultiKillTime * 5f;
				if (num2 > 1f)
				{
					num2 = 1f;
				}
				int length = m_MultiKillString.Length;
				float num3 = 0.3f;
				if (num - num3 < m_Game.m_GameStats.m_fMultiKillTime)
				{
					num2 = (num - m_Game.m_GameStats.m_fMultiKillTime) / num3;
				}
				Vector2 vector = m_FontHudBig.MeasureString(m_MultiKillString);
				Vector2 position = new Vector2((int)((float)m_Game.m_GameStats.SCREEN_WIDTH_HALF - vector.X * 0.5f), (int)((float)m_Game.m_GameStats.SCREEN_HEIGHT * 0.3f * num2));
				Rectangle destinationRectangle = new Rectangle((int)position.X - 10, (int)position.Y - 10, (int)(vector.X + 20f), (int)((float)m_FontHudBig.LineSpacing + 20f));
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destinationRectangle, m_MultiKillSpriteSrc, new Color(1f, 1f, 1f, num2));
				m_Game.m_SpriteBatch.DrawString(m_FontHudBig, m_MultiKillString, position, new Color(1f, 1f, 1f, num2));
				m_Game.m_GameStats.m_fMultiKillTime -= fTimeDecrement;
			}
			else
			{
				// A count above 1 starts a banner. The count is cleared each frame no banner
				// shows, so kills during a banner are counted toward the next one.
				if (m_Game.m_GameStats.m_MultiKillTempCount > 1)
				{
					m_Game.m_GameStats.m_fMultiKillTime = num;
					m_MultiKillString = AppResources.MULTIKILL + "X" + m_Game.m_GameStats.m_MultiKillTempCount;
					m_Game.m_GameStats.m_MultiKillTotal++;
				}
				m_Game.m_GameStats.m_MultiKillTempCount = 0;
			}
		}

		public void UpdateChallengeDisplay()
		{
			if (m_pDisplayChallengeArray.Count <= 0)
			{
				return;
			}
			// The two queues are filled together and trimmed together, so index 0 of each belongs
			// to the same challenge.
			string text = m_pDisplayChallengeArray.ElementAt(0);
			string text2 = m_pDisplayChallengeWpnArray.ElementAt(0);
			if (text == null || text2 == null)
			{
				return;
			}
			if (!m_Game.m_GameStats.m_bPaused)
			{
				switch (m_CurChallengeState)
				{
				// Banner cycle: slide down 2 px per frame to past 45, hold for 2 s, slide back,
				// then dequeue. It is frozen while paused but still drawn.
				case 0:
					m_fChallengeY += 2f;
					if (m_fChallengeY > 45f)
					{
						m_CurChallengeState++;
					}
					break;
				case 1:
					m_fChallengeTimer += 1f / 30f;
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
			// The alpha rises with the slide, fully opaque from 10 px down.
			float value = MathHelper.Clamp(m_fChallengeY * 0.1f, 0f, 1f);
			Vector2 position = new Vector2(20f, (float)m_RectPause.Height * 2f + m_fChallengeY);
			Color color = new Color(0.8392157f, 1f, 0.14509805f, value);
			m_Game.m_SpriteBatch.DrawString(m_FontHudBig, text, position, color);
			position.Y += (float)m_FontHudBig.LineSpacing + 16f * value;
			m_Game.m_SpriteBatch.DrawString(m_FontHudBig, text2, position, color);
		}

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
		kControl_FadeIn = HudManager.BTN_STATE_GOINGON,
		kControl_Flash0 = HudManager.BTN_STATE_SHOWINSTRUCTION
	}
}
