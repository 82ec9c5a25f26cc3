/*
 * Runs the game's front end, a touch-driven menu. It fades a background, slides a column of main
 * buttons in and out, and leads to mission selection, a mission briefing, a weapon armory where
 * upgrade levels are bought and sold with points, and screens for scores, options and credits.
 * Update reads the touch panel once per frame, moves the background alpha toward a target chosen
 * by the current state, and returns 1 once a started game has faded fully out. Draw renders the
 * current screen and also handles all input, using the touch collection that Update stored, so
 * Update has to run before Draw each frame. Navigation is a two-level state machine: m_State picks
 * the screen, m_SubState picks the step inside the main menu, taps move it forward and
 * HandleBackBtnPress moves it back. Upgrade levels, points and difficulty live in the shared game
 * stats and are saved after each change made here.
 */
using System;
using System.Linq;
using Microsoft.Devices.Sensors;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Damaged
{
    /// <summary>
    /// Animation positions and scales here are eased a little on every Draw call. Hit rectangles
    /// are rebuilt while drawing and read back by the touch code. m_State values handled are 0
    /// (fading in), 2 (main menu), 3, 4 (scores), 5 (options) and 6 (credits). Inside state 2,
    /// m_SubState 0 shows the main buttons, 1 mission select, 2 the briefing, 3 the armory grid and
    /// 4 one weapon's upgrade page.
    /// </summary>
    public class MainMenu
    {
        /// <summary>
        /// Indexes the four main buttons in m_MainBtnStates, m_MainBtnDestRects and
        /// m_szMainBtnText, with MAIN_BTN_NUM as the count. Labels and Draw's handling go by index,
        /// so index 2 shows the options label and leads to the options screen.
        /// </summary>
        private enum MainBtn
        {
            MAIN_BTN_START = 0,
            MAIN_BTN_SCORES,
            MAIN_BTN_HELP,
            MAIN_BTN_CREDITS,
            MAIN_BTN_NUM
        };

        /// <summary>
        /// Alpha change per call for background fades. A fade from 1 to 0 takes 14 calls: 13 steps
        /// of 0.075 reach 0.025, and the 14th clamps to 0. FadeOutBG reports completion on the call
        /// after that.
        /// </summary>
        public const float FADE_STEP                        = 0.075f;
        /// <summary>
        /// Left edge of the first mission tile when mission select or the briefing is entered. From
        /// here the row eases left toward a position centered on the selected mission, so it slides
        /// in from the right.
        /// </summary>
        private const float MISSION_SCREEN_INIIAL_STARTX    = 800;
        /// <summary>
        /// Size of the background region in the menu texture. Draw stretches it over the whole
        /// screen.
        /// </summary>
        private const int MAINMENU_BG_WIDTH                 = 480;
        private const int MAINMENU_BG_HEIGHT                = 288;

        /// <summary>
        /// Source size of one main button. Draw doubles it, so each button is 256x70 on screen.
        /// </summary>
        private const int MAIN_BTN_WIDTH                    = 128;
        private const int MAIN_BTN_HEIGHT                   = 35;
        /// <summary>
        /// Vertical step between main buttons. That is 93 px against a 70 px drawn height, which
        /// leaves a 23 px gap.
        /// </summary>
        private const int MAIN_BTN_OFFSET_Y                 = 35 + 58;

        // effects general
        public const float BTN_PRESS_SCALE_MIN              = 0.7f;
        /// <summary>
        /// A tapped button drops to scale 0.7 and grows back by 0.075 per Draw until it is clamped
        /// at 1. Taps on the back, select and armory buttons are ignored until the scale is back at
        /// 1.
        /// </summary>
        public const float BTN_PRESS_SCALE_STEP             = 0.075f;

        // mission screens
        private const float MAX_MISSIONSCREEN_SCALE         = 1.5625f;
        /// <summary>
        /// Slide offset of the main-button column when it is fully out. It equals the drawn button
        /// width, so at this offset the column starts at the right edge of the title-safe area.
        /// Buttons are only drawn while the offset is below it.
        /// </summary>
        private const float MAIN_BTN_XOFFSET_INITIAL        = 256f;

        // back btn
        public const int BACK_BTN_WIDTH                     = 45;
        /// <summary>
        /// Back button sprite size. The hit rectangle is 1.25 times larger (56x53), and the back
        /// sprite is also reused, rotated, as the armory button.
        /// </summary>
        public const int BACK_BTN_HEIGHT                    = 43;
        /// <summary>
        /// The back button slides between x = -50, off the left edge, and x = 10. The same range
        /// drives its rotation in Draw.
        /// </summary>
        private const float BACK_BTN_X_INITIAL              = -50f;
        private const float BACK_BTN_X_TARGET               = 10f;

        // weapons
        private const int WEAPON_SELECTBG_WIDTH             = 144;
        /// <summary>
        /// Source size of a weapon card background. It is stretched to 210x60 in the grid and
        /// 216x60 on the detail page.
        /// </summary>
        private const int WEAPON_SELECTBG_HEIGHT            = 40;

        // pause menu button rects
        private const int PAUSE_NEXTPAGE_WIDTH              = 54;
        /// <summary>
        /// Base size of the armory add and sell buttons, 54x24. It is multiplied by their grow-in
        /// scales.
        /// </summary>
        private const int PAUSE_NEXTPAGE_HEIGHT             = 24;

        private const int BUY500POINTS_WIDTH                = 118;
        private const int BUY500POINTS_HEIGHT               = 24;

        //
        private const int WEAPON_ARMORY_BTN_IDX_ADD         = 0;
        /// <summary>
        /// Slots in m_WeaponArmoryBtnDestRects and m_WeaponArmoryBuySellBtnStates. ADD is the
        /// upgrade button and REMOVE is the sell button.
        /// </summary>
        private const int WEAPON_ARMORY_BTN_IDX_REMOVE      = 1;
        private const int WEAPON_ARMORY_BTN_IDX_BUY         = 2;        

        /// <summary>
        /// Number of armory weapons, and the size of the icon and grid-rectangle arrays. Several
        /// layout expressions also add this constant as a plain 10 px gap.
        /// </summary>
        private const int WEAPONSELECTBTN_NUM               = 10;
        /// <summary>
        /// Start X of the weapon grid, far off the left edge. It is reset here when the armory
        /// button is tapped and eased to 50 while the armory is shown.
        /// </summary>
        private const float WEAPONSELECTBTN_INITIAL_X       = -675;

        // costs indexed [wapon idx, ammo selection idx]
        private readonly int[] g_WpnCost = new int[30] 
        {
            10, 20, 30,
            10, 20, 30,
            20, 30, 40,
            30, 40, 50,
            20, 30, 40,
            30, 40, 50,
            50, 60, 70,
            50, 60, 70,
            20, 30, 40,
            20, 30, 40,
        };

        // the different main menu button names
        string[]    m_szMainBtnText             = new string[]
                                                {
                                                    AppResources.PLAY,
                                                    AppResources.SCORES,
                                                    AppResources.OPTIONS,
                                                    AppResources.CREDITS
                                                };

        // mission names+descriptions
        public static string[] m_szMissionNames = new string[]
                                                    {
                                                        AppResources.MISSION_NAME1,
                                                        AppResources.MISSION_NAME2,
                                                        AppResources.MISSION_NAME3,
                                                        AppResources.MISSION_NAME4,
                                                        AppResources.MISSION_NAME5,
                                                        AppResources.MISSION_NAME6
                                                    };
        /// <summary>
        /// Indexed by the selected level. The briefing draws only the first m_MissionDescTextLength
        /// characters, which gives a typing effect.
        /// </summary>
        public static string[] m_szMissionDescription = new string[]
                                                    {
                                                        AppResources.MISSION_DESC1,
                                                        AppResources.MISSION_DESC2,
                                                        AppResources.MISSION_DESC3,
                                                        AppResources.MISSION_DESC4,
                                                        AppResources.MISSION_DESC5,
                                                        AppResources.MISSION_DESC6
                                                    };

        /// <summary>
        /// Current slide offset of the main buttons: 0 means fully in, 256 or more means fully out.
        /// MoveOutMainBtns and the state-0 branch of Draw move it.
        /// </summary>
        private float m_fMainBtnsXOffset            = MAIN_BTN_XOFFSET_INITIAL;        
        /// <summary>
        /// Current back-button X. It is clamped to [-50, 10] each Draw before drawing.
        /// </summary>
        private float m_fBackBtnX                   = BACK_BTN_X_INITIAL;        
        /// <summary>
        /// Left edge of the first mission tile. The auto-centering in Draw eases it, and it moves
        /// directly with horizontal finger drags over the tiles.
        /// </summary>
        private float m_fMissionScreenStartX        = MISSION_SCREEN_INIIAL_STARTX;

        /// <summary>
        /// Three-slice button parts. [0] is a 5 px end cap, drawn plain on the left and flipped on
        /// the right; [1] is the middle, stretched to the text width.
        /// </summary>
        private Rectangle[] m_GenericBtnSrcRects    = new Rectangle[2];

        /// <summary>
        /// Lock icon, 24x30. It is drawn centered on each mission tile that cannot be played.
        /// </summary>
        private Rectangle m_LockSrcRect             = new Rectangle(491, 122, 24, 30);
        /// <summary>
        /// The whole 480x288 background image at the texture origin.
        /// </summary>
        private Rectangle m_MainMenu_MainBackgroundSrcRect = new Rectangle(0, 0, MAINMENU_BG_WIDTH, MAINMENU_BG_HEIGHT);
        /// <summary>
        /// One main button plate, 128x35.
        /// </summary>
        private Rectangle m_MainMenu_MainBtnSrcRect = new Rectangle(0, 320, MAIN_BTN_WIDTH, MAIN_BTN_HEIGHT);

        /// <summary>
        /// Back arrow sprite. The armory button draws the same region rotated 180 degrees.
        /// </summary>
        private Rectangle m_BackBtnSrcRect          = new Rectangle(140, 365, BACK_BTN_WIDTH, BACK_BTN_HEIGHT);
        /// <summary>
        /// Select/confirm button sprite. It has the same size as the back button, so the
        /// back-button constants size it too.
        /// </summary>
        private Rectangle m_SelectBtnSrcRect        = new Rectangle(222, 320, BACK_BTN_WIDTH, BACK_BTN_HEIGHT);

        /// <summary>
        /// Card background used behind every weapon entry.
        /// </summary>
        private Rectangle m_WpnSelectBgSrcRect      = new Rectangle(520, 296, WEAPON_SELECTBG_WIDTH, WEAPON_SELECTBG_HEIGHT);

        /// <summary>
        /// Mission tiles, filled in the constructor from two rows of three in the menu texture.
        /// </summary>
        private Rectangle[] m_MissionScreenSrcRects = new Rectangle[6];
        /// <summary>
        /// [0] is an empty upgrade pip and [1] a filled one.
        /// </summary>
        private Rectangle[] m_WpnIndicatorSrcRects  = new Rectangle[2];
        /// <summary>
        /// Weapon icons, one 32x32 cell per weapon in a single row.
        /// </summary>
        private Rectangle[] m_WpnIconSrcRects       = new Rectangle[WEAPONSELECTBTN_NUM];

        /// <summary>
        /// Hit rectangles of the main buttons, rebuilt when the buttons are drawn. The touch check
        /// in the state-0 branch runs before the redraw, so it tests the rectangles from the
        /// previous frame.
        /// </summary>
        private Rectangle[] m_MainBtnDestRects      = new Rectangle[4];
        /// <summary>
        /// [0] back, [1] select, [2] armory. They are rebuilt while drawing and grown by 5 px on
        /// each side for tap tests.
        /// </summary>
        private Rectangle[] m_BtnDestRects          = new Rectangle[3];
        /// <summary>
        /// On-screen mission tiles. In the briefing, the selected tile's rectangle also holds that
        /// tile's animated position from frame to frame.
        /// </summary>
        private Rectangle[] m_MissionScreenDestRects= new Rectangle[6];        

        /// <summary>
        /// Hit areas of the armory buttons. A hidden button is parked at (-10, -10, 0, 0); a
        /// zero-size rectangle contains no point, so it cannot be hit.
        /// </summary>
        private Rectangle[] m_WeaponArmoryBtnDestRects = new Rectangle[3];
        /// <summary>
        /// Press states of the main buttons. GlobalDefines.CheckBtnPress updates them by reference,
        /// HandleBackBtnPress zeroes them, and any nonzero value draws that label in gold.
        /// </summary>
        private int[] m_MainBtnStates               = new int[4];

        /// <summary>
        /// Press states of the armory buttons, updated by reference through CheckBtnPress. A value
        /// of 1 draws the pressed colors.
        /// </summary>
        private int[] m_WeaponArmoryBuySellBtnStates = new int[3];
        private Rectangle[] m_WeaponArmoryBuySellDestRects = new Rectangle[3];

        /// <summary>
        /// Tap area of the difficulty control. It is only set once the briefing text has started,
        /// and it is grown 10 px past the drawn button.
        /// </summary>
        private Rectangle   m_DifficultyRect        = new Rectangle(0,0,0,0);

        /// <summary>
        /// Grid cell of each weapon. Grid mode stores them for taps in substate 3, and the detail
        /// page uses the chosen one as its animation start.
        /// </summary>
        private Rectangle[] m_WpnSelectDestRects    = new Rectangle[WEAPONSELECTBTN_NUM];
        /// <summary>
        /// Current X of the weapon grid's left column, eased to 50.
        /// </summary>
        private float m_fWeaponSelectBtnsX          = WEAPONSELECTBTN_INITIAL_X;
        
        /// <summary>
        /// Press scales of the back, select and armory buttons. Each recovers toward 1 by
        /// BTN_PRESS_SCALE_STEP per Draw.
        /// </summary>
        private float m_fBackBtnScale               = 1f;
        private float m_fSelectBtnScale             = 1f;
        private float m_fArmoryBtnScale             = 1f;

        /// <summary>
        /// Per-mission zoom. The selected tile grows to MAX_MISSIONSCREEN_SCALE and the others
        /// shrink back to 1.
        /// </summary>
        private float[] m_fMissionScreenScales      = new float[6] { 1, 1, 1, 1, 1, 1 };
        /// <summary>
        /// Y of the mission name line. It eases toward 75 in mission select and toward 169 in the
        /// briefing, once the tile is at 200x131.
        /// </summary>
        private float m_fMissionTitleY              = 75;

        /// <summary>
        /// Grow-in scales of the add and sell buttons. Grid mode sets them to 0.1, the detail page
        /// adds 0.1 per frame up to 1, and their labels appear only at 1.
        /// </summary>
        private float m_fBuyBtnScale                = 1f;
        private float m_fSellBtnScale               = 1f;

        /// <summary>
        /// Detail card animation. 0 places the card at its grid cell and 1 at the detail position;
        /// grid mode resets it to 0.
        /// </summary>
        private float m_fWeaponSelectAnim           = 1;        

        /// <summary>
        /// Background alpha, 0 to 1. Update moves it, and the menu robot's alpha is capped at 0.3
        /// times this value.
        /// </summary>
        private float m_fBackgroundAlpha;
        public int   m_State;
        public int   m_SubState;

        /// <summary>
        /// Cleared near the end of each Draw and set when a touch lies over a mission tile. The
        /// next frame's auto-centering is skipped while it is set, so the finger's drag is not
        /// fought.
        /// </summary>
        private bool m_bHoldingMissionScreensWithFinger;        
        /// <summary>
        /// Number of description characters shown. It grows by one per Draw once the briefing tile
        /// reaches the top, is clamped to the text length, and is reset only when backing out of
        /// the briefing.
        /// </summary>
        private int m_MissionDescTextLength;        

        /// <summary>
        /// Set by the select button in the briefing. From then on Draw stops after the scan lines,
        /// and Update fades to 0 and returns 1.
        /// </summary>
        private bool m_bStartGame;

        /// <summary>
        /// Weapon tapped in the grid; the detail page shows it.
        /// </summary>
        private int  m_SelectedWpn;
        /// <summary>
        /// Result of the most recent MoveOutMainBtns call. Options taps are passed on only when it
        /// is true.
        /// </summary>
        private bool m_bButtonsMovedOut;

        MainPlayerEntity    m_MenuRobot;
        Game1               m_Game;
        TouchCollection     m_TouchCollection;

        /// <summary>
        /// Fills the fixed source and start rectangles. The mission tiles come from 128x84 cells: i
        /// = 0..2 at y 120 with x 526, 656 and 786, and i = 3..5 at the same x values one row
        /// lower, at y 206.
        /// </summary>
        public MainMenu(Game1 game)
        {
            m_Game = game;

            // The menu robot is drawn over the background and under the buttons. It starts fading
            // in, and Update caps its alpha relative to the background.
            m_MenuRobot             = new MainPlayerEntity(m_Game, new Vector2(30, 55), 2.7f);
            m_MenuRobot.m_AlphaState = GameEntity.ALPHA_STATE_FADE_IN;

            m_GenericBtnSrcRects[0] = new Rectangle(438, 538, 5, 17);
            m_GenericBtnSrcRects[1] = new Rectangle(443, 538, 5, 17);

            // mission screens
            Rectangle   rct         = new Rectangle(526, 120, MAIN_BTN_WIDTH, 84);

            for (int i = 0; i < 6; i++)
            {
                // Start layout of 128x84 tiles 132 px apart from x = 2. Draw replaces these
                // rectangles once mission select runs.
                m_MissionScreenDestRects[i]    = new Rectangle(2 + i * (rct.Width + 4), 170, rct.Width, rct.Height);
                m_MissionScreenSrcRects[i]      = rct;
                // Steps to the next cell. After the third tile, x wraps back to 526 and y moves
                // down by the tile height plus 2.
                rct.X += 130;
                if (i == 2)
                {
                    rct.X = 526;
                    rct.Y += rct.Height + 2;
                }
            }

            // wpn indicators
            m_WpnIndicatorSrcRects[0] = new Rectangle(283, 422, 18, 18);
            m_WpnIndicatorSrcRects[1] = new Rectangle(303, 422, 18, 18);
            rct = new Rectangle(204, 378, 32, 32);

            //
            for (int i = 0; i < WEAPONSELECTBTN_NUM; i++)
            {
                // Icon i sits at x = 204 + 32 * i on row y = 378.
                m_WpnIconSrcRects[i] = rct;
                rct.X += 32;
            }

            // main menu btns
            for (int i = 0; i < (int)MainBtn.MAIN_BTN_NUM; i++)
            {
                m_MainBtnStates[i] = 0;
            }

            //
            for (int i = 0; i < m_WeaponArmoryBuySellBtnStates.Count(); i++)
            {
                m_WeaponArmoryBuySellBtnStates[i] = 0;
            }
        }

        /// <summary>
        /// Has no work to do; the textures, fonts and sprite batch it draws with are reached
        /// through m_Game.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Runs once per frame before Draw. It stores the touch state for Draw, updates the robot,
        /// and moves the background alpha. It returns 1 only after the start-game fade has reached
        /// 0, and keeps returning 1 after that, because FadeOutBG(0) stays true.
        /// </summary>
        public int Update(GameTime gameTime)
        {
            // Read once per frame. Draw and RenderWpnAmmo both iterate this same collection.
            m_TouchCollection = TouchPanel.GetState();

            // Keeps the robot faint: with the background at 1 its alpha is held at or below 0.3,
            // and at 0.5 at or below 0.15.
            if (m_MenuRobot.m_CurrentAlpha >= 0.3f * m_fBackgroundAlpha)
            {
                m_MenuRobot.m_CurrentAlpha = 0.3f * m_fBackgroundAlpha;
            }
            m_MenuRobot.m_State = 1;
            m_MenuRobot.Update(gameTime);

            int nRet = 0;

            // Starting a game overrides every other state: the background fades to 0 and the
            // caller is told once it is there.
            if (m_bStartGame)
            {
                if (FadeOutBG(0))
                {
                    nRet = 1;
                }
            }
            else
            {
                // The opening fade. From 0 the background reaches 1 on the 14th call, and the menu
                // then moves to state 2.
                if (0 == m_State)
                {
                    if (FadeInBG(1.0f))
                    {
                        m_State = 2;
                    }                    
                }
                else
                {
                    // The main-button screen keeps the background at full brightness. Every
                    // sub-screen and every other state dims it to 0.5; FadeOutBG also raises it to
                    // 0.5 if it is lower.
                    if (2 == m_State)
                    {
                        if (m_SubState > 0)
                        {
                            FadeOutBG(0.5f);
                        }
                        else
                        {
                            FadeInBG(1.0f);
                        }
                    }
                    else
                    {
                        FadeOutBG(0.5f);
                    }                    
                }
            }     
           
            return nRet;
        }

        /// <summary>
        /// Raises the alpha by one step and clamps it at the target. It returns true once it is at
        /// or above the target, so a single call also snaps an alpha above the target down to it.
        /// </summary>
        bool FadeInBG(float fTarget)
        {            
            m_fBackgroundAlpha += FADE_STEP;
            if (m_fBackgroundAlpha >= fTarget)
            {
                m_fBackgroundAlpha = fTarget;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Above the target, lowers the alpha one step and clamps it. It returns false even on the
        /// call that lands on the target. At or below the target, it hands over to FadeInBG, which
        /// raises the alpha toward the target, and returns true. So FadeOutBG(0.5) from 0.2 lifts
        /// the alpha to 0.5 over four calls while reporting true.
        /// </summary>
        bool FadeOutBG(float fTarget)
        {
            if (m_fBackgroundAlpha > fTarget)
            {
                m_fBackgroundAlpha -= FADE_STEP;

                if (m_fBackgroundAlpha <= fTarget)
                {
                    m_fBackgroundAlpha = fTarget;
                }
                return false;
            }
            else
            {
                FadeInBG(fTarget);
            }
            return true;
        }

        /// <summary>
        /// Draws the current screen and handles its input. The first draw call uses the batch as
        /// is, so a SpriteBatch must already be begun on entry. Each End/Begin pair inside only
        /// switches sort or blend mode, and every return path leaves one batch begun. Order
        /// matters: the state branches draw and move animations, then the main buttons and back
        /// button are drawn, then taps are tested against the rectangles just built.
        /// </summary>
        public void Draw()
        {
            // Opaque white tint with the fading alpha.
            Color   fadedBgColor = new Color(1, 1, 1, m_fBackgroundAlpha);
            Color   fullBgColor  = new Color(1f, 1f, 1f, 1f);
            // Stretches the 480x288 background over the full screen.
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, new Rectangle(0, 0, m_Game.getWidth(), m_Game.getHeight()), m_MainMenu_MainBackgroundSrcRect, fadedBgColor);
            m_MenuRobot.Draw(null);            

            // menu lines
            for (int y = 0; y < m_Game.m_GameStats.SCREEN_HEIGHT; y += 3)
            {
                // A 2 px dark strip on every third row, drawn at 0.4 alpha. This leaves one row in
                // three untouched, giving a scan-line look.
                Rectangle   rct = new Rectangle(0, y, m_Game.m_GameStats.SCREEN_WIDTH, 2);
                m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rct, m_Game.m_HudManager.m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(0, 0, 0, .4f));
            }

            // btn
            if (m_bStartGame)
            {
                // During the start-game fade only the background and scan lines are drawn; no
                // buttons and no input.
                return;
            }

            // Anchor for titles and for the briefing tile: x = 70, y = 35.
            int nX = 70;
            int nY = MAIN_BTN_HEIGHT;           

            // parse input pressed from main render loop since we update RenderTargets there aswell
            if (m_State == 2)
            {
                // Main-button screen: the back button leaves, the buttons arrive, and button taps
                // are checked.
                if (0 == m_SubState)
                {
                    // back btn moves in animation
                    if (m_fBackBtnX > BACK_BTN_X_INITIAL)
                    {
                        // Each step moves 7.5% of (x + 60) plus 1 px. From 10 the first step goes
                        // to 3.75. Any overshoot past -50 is clamped back by the Clamp before the
                        // back button is drawn.
                        m_fBackBtnX -= (0.075f * (m_fBackBtnX - BACK_BTN_X_INITIAL + BACK_BTN_X_TARGET) + 1);
                    }

                    // btns moving in animation
                    {
                        if (m_fMainBtnsXOffset > 0)
                        {
                            // Each step removes 15% of (offset + 10) plus 2 px. From 256 the first
                            // step goes to 214.1. The last step can dip to as low as -3.5, and the
                            // else branch sets 0 on the next call.
                            m_fMainBtnsXOffset -= 0.15f * (m_fMainBtnsXOffset + BACK_BTN_X_TARGET) + 2;
                        }
                        else
                        {
                            m_fMainBtnsXOffset = 0;
                        }
                    }

                    // On the main-button screen the hardware back button quits the game, and the
                    // rest of Draw is skipped.
                    if (m_Game.m_bPressedBack)
                    {
                        m_Game.Exit();
                        return;
                    }

                    // check inputs
                    foreach (TouchLocation tl in m_TouchCollection)
                    {
                        // The previous point stays (0, 0) when the touch has no earlier location,
                        // for example on its first frame.
                        Point    cp = new Point(0, 0);
                        Point    p = new Point((int)tl.Position.X, (int)tl.Position.Y);
                        TouchLocation   touchLocationPrevious;
                        if (tl.TryGetPreviousLocation(out touchLocationPrevious))
                        {
                            cp = new Point((int)touchLocationPrevious.Position.X, (int)touchLocationPrevious.Position.Y);
                        }
                        for (int j = 0; j < 4; j++)
                        {
                            // Snapshot of the stored state before CheckBtnPress writes to it, so
                            // the else branch can see what the call changed.
                            int nState = m_MainBtnStates[j];
                            // CheckBtnPress updates the stored state by reference and returns a
                            // result. Only the returned BTN_STATE_RELEASED acts as a click.
                            if (GlobalDefines.CheckBtnPress(ref m_MainBtnStates[j], cp, p, tl.State, m_MainBtnDestRects[j]) == GlobalDefines.BTN_STATE_RELEASED)
                            {
                                m_MainBtnStates[j] = GlobalDefines.BTN_STATE_RELEASED;
                                m_Game.m_SoundManager.PlayMenuSelect();
                                // Play opens mission select at level 0, with the tile row moved
                                // back to x = 800 and all tile zooms reset.
                                if (j == 0)
                                {
                                    m_SubState = 1;
                                    m_Game.m_GameStats.Level = 0;
                                    m_fMissionScreenStartX = MISSION_SCREEN_INIIAL_STARTX;
                                    for (int k = 0; k < 6; k++)
                                    {
                                        m_fMissionScreenScales[k] = 1f;
                                    }
                                }
                                else
                                {
                                    // Buttons 1..3 move from state 2 to states 4, 5 and 6 (scores,
                                    // options, credits), with the substate cleared.
                                    m_State += j + 1;
                                    m_SubState = 0;
                                }
                                // The first clicked button ends the scan for this touch.
                                break;
                            }
                            // playing button beep on transistion 0 to 1 (pressed), waited until menu was moved out to apply
                            else 
                            {
                                // Fires only on the call where the stored state goes from
                                // BTN_STATE_NOACTION to BTN_STATE_RELEASED while the returned
                                // value is something else.
                                if (GlobalDefines.BTN_STATE_NOACTION == nState && GlobalDefines.BTN_STATE_RELEASED == m_MainBtnStates[j])
                                {
                                    m_Game.m_SoundManager.PlayButtonBeep();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The second call runs only after the first has returned true. At that point
                    // the back button is at 10 and the offset is at least 256, so it also returns
                    // true and moves nothing. The sub-screens are drawn only after the main
                    // buttons are fully out.
                    if (MoveOutMainBtns() && MoveOutMainBtns())
                        {
                        if (m_SubState == 1)
                        {
                            // Ends the caller's batch, because each mission tile below opens and
                            // closes its own batch.
                            m_Game.m_SpriteBatch.End();
                            #region MISSIONS

                            // Auto-centering is skipped on the frame after a touch held a tile.
                            if (!m_bHoldingMissionScreensWithFinger)
                            {
                                // don't automove if user is currently controling
                                float fRight = 130 - (m_Game.m_GameStats.Level * (0.7f * m_MissionScreenSrcRects[0].Width));
                                //centering around selection

                                if (m_fMissionScreenStartX < fRight)
                                {
                                    // Target is 130 - Level * 89.6 (0.7 times the 128 px tile
                                    // width), so Level 0 aims at 130 and Level 2 at -49.2. Each
                                    // call closes 5% of the gap plus 0.1 px, so 800 heading for
                                    // -49.2 moves to 757.44.
                                    m_fMissionScreenStartX += 0.05f * (fRight - m_fMissionScreenStartX) + 0.1f;
                                }
                                if (m_fMissionScreenStartX > fRight)
                                {
                                    m_fMissionScreenStartX -= 0.05f * (m_fMissionScreenStartX - fRight) + 0.1f;
                                }                        
                            }

                            // Lays the tiles out left to right from the current start X. Each
                            // width follows that tile's zoom.
                            float fX                        = m_fMissionScreenStartX;
                            for (int i = 0; i < 6; i++)
                            {
                                // The rectangle uses the zoom from before this frame's change, so
                                // the size shown lags the zoom by one step.
                                m_MissionScreenDestRects[i] = new Rectangle((int)fX, 155, (int)(m_MissionScreenSrcRects[i].Width * m_fMissionScreenScales[i]), (int)(m_MissionScreenSrcRects[i].Height * m_fMissionScreenScales[i]));
                                if (m_Game.m_GameStats.Level == i)
                                {
                                    // The selected tile grows by 0.1 per call, from 128x84 up to
                                    // 200x131 at zoom 1.5625.
                                    m_fMissionScreenScales[i] += 0.1f;

                                    // At full size the tile is drawn once with normal blending,
                                    // and the normal draw below then runs in additive mode, which
                                    // brightens it as a highlight.
                                    if (m_fMissionScreenScales[i] >= MAX_MISSIONSCREEN_SCALE || 1 == m_fMissionScreenScales[i])
                                    {
                                        m_Game.m_SpriteBatch.Begin();
                                        m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, m_MissionScreenDestRects[i], m_MissionScreenSrcRects[i], Color.White);
                                        m_Game.m_SpriteBatch.End();

                                        m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);

                                        if (m_fMissionScreenScales[i] >= MAX_MISSIONSCREEN_SCALE)
                                        {
                                            m_fMissionScreenScales[i] = MAX_MISSIONSCREEN_SCALE;
                                        }
                                    }
                                    else
                                    {
                                        // While the tile is still growing, it is drawn once with
                                        // plain alpha blending.
                                        m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                                    }
                                }
                                else
                                {
                                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                                    // Unselected tiles shrink by 0.025 per call down to 1. From
                                    // full zoom this takes 23 calls.
                                    m_fMissionScreenScales[i] -= 0.025f;
                                    if (m_fMissionScreenScales[i] <= 1)
                                    {
                                        m_fMissionScreenScales[i] = 1;
                                    }
                                }

                                // Spacing follows the tile's current width, so a growing tile
                                // pushes the ones to its right outward.
                                fX += m_MissionScreenDestRects[i].Width + 4;

                                // The selected tile is opaque and the others half transparent.
                                Color   missionColor        = new Color(1, 1, 1, ((m_Game.m_GameStats.Level == i) ? 1 : 0.5f));
                                m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, m_MissionScreenDestRects[i], m_MissionScreenSrcRects[i], missionColor);

                                // A tile is locked when it is past m_LevelUnlocked, when its index
                                // is 4 or more, or, in trial mode, for every tile after the first.
                                if (m_Game.m_GameStats.m_LevelUnlocked < i || 4 <= i || (m_Game.m_GameStats.IsTrialMode && i > 0))
                                {
                                    m_Game.m_SpriteBatch.End();
                                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                                    // Centers the lock. On a 128x84 tile it sits 52 px in and 27
                                    // px down.
                                    Rectangle   DestRct = new Rectangle(m_MissionScreenDestRects[i].X + (m_MissionScreenDestRects[i].Width - m_LockSrcRect.Width) / 2,
                                                                        m_MissionScreenDestRects[i].Y + (m_MissionScreenDestRects[i].Height - m_LockSrcRect.Height) / 2,
                                                                        m_LockSrcRect.Width, m_LockSrcRect.Height);
                                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, DestRct, m_LockSrcRect, missionColor);
                                }

                                m_Game.m_SpriteBatch.End();
                            }

                            // mission title animation
                            if (m_fMissionTitleY > (nY + 40))
                            {
                                // Eases the name line toward y = 75, moving 10% of the gap plus
                                // 0.05 px per call.
                                m_fMissionTitleY -= 0.1f * (m_fMissionTitleY - (nY + 40)) + 0.05f;                                
                            }
                            else if (m_fMissionTitleY < (nY + 40))
                            {
                                m_fMissionTitleY += 0.1f * ((nY + 40) - m_fMissionTitleY) + 0.05f;
                            }
                            #endregion
                        }
                        else if (m_SubState == 2)
                        {
                            // Briefing: the selected tile travels from its mission-select spot
                            // toward the anchor at (70, 35). Its position is read back from the
                            // integer rectangle, so fractions are dropped each frame; the +1 terms
                            // below keep it moving.
                            float   curX       = m_MissionScreenDestRects[m_Game.m_GameStats.Level].X;
                            float   curY       = m_MissionScreenDestRects[m_Game.m_GameStats.Level].Y;

                            // X stops anywhere from 64 to 65. Outside that band each call moves
                            // 15% of the distance to 70 plus 1 px.
                            if (curX > nX - 6)
                            {
                                curX -= 0.15f * Math.Abs(curX - nX) + 1;
                            }
                            if (curX < nX - 5)
                            {
                                curX += 0.15f * Math.Abs(nX - curX) + 1;
                            }
                            // The description starts typing only once the tile has reached y = 35.
                            if (curY > nY)
                            {
                                curY -= 0.1f * Math.Abs(curY - nY) + 1;
                            }
                            else
                            {
                                m_MissionDescTextLength++;
                            }

                            //// description text animation
                            m_Game.m_SpriteBatch.End();
                            m_Game.m_SpriteBatch.Begin();

                            #region MISSION DESCRIPTION
                            // The briefing tile is always drawn at full zoom, 200x131, whatever
                            // the mission-select zoom was.
                            m_MissionScreenDestRects[m_Game.m_GameStats.Level] = new Rectangle((int)curX, (int)curY, 
                                                                                               (int)(m_MissionScreenSrcRects[m_Game.m_GameStats.Level].Width     * MAX_MISSIONSCREEN_SCALE), 
                                                                                               (int)(m_MissionScreenSrcRects[m_Game.m_GameStats.Level].Height    * MAX_MISSIONSCREEN_SCALE));

                            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu,
                                m_MissionScreenDestRects[m_Game.m_GameStats.Level],
                                m_MissionScreenSrcRects[m_Game.m_GameStats.Level],
                                Color.White);

                            m_Game.m_SpriteBatch.End();
                            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);

                            // Second, additive draw of the same tile over the first, as a
                            // highlight.
                            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu,
                                            m_MissionScreenDestRects[m_Game.m_GameStats.Level],
                                            m_MissionScreenSrcRects[m_Game.m_GameStats.Level],
                            Color.White);

                            m_Game.m_SpriteBatch.End();

                            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

                            int nWidth = 0;
                            // draw difficulty
                            if (m_MissionDescTextLength > 0)
                            {
                                // The difficulty control appears together with the description, to
                                // the right of the tile and 5 px below its top.
                                string szDiff = AppResources.DIFFICULTY + ": ";
                                Vector2 pos = new Vector2(m_MissionScreenDestRects[m_Game.m_GameStats.Level].X + m_MissionScreenDestRects[m_Game.m_GameStats.Level].Width + WEAPONSELECTBTN_NUM, m_MissionScreenDestRects[m_Game.m_GameStats.Level].Y + 5);
                                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szDiff, pos, Color.White);
                                nWidth = (int)m_Game.m_FontGeneralText.MeasureString(szDiff).X;
                                pos.X += nWidth;
                                string szDiffText = null;
                                Color color = Color.Wheat;
                                Color colorText = Color.White;
                                // Difficulty 0, 1 and 2 each pick a label, a frame color and a
                                // text color: green with white, yellow with red, or red with
                                // white.
                                if (0 == m_Game.m_GameStats.m_Difficulty)
                                {
                                    szDiffText = AppResources.DIFFICULTY_EASY;
                                    color = Color.Green;
                                }
                                else if (1 == m_Game.m_GameStats.m_Difficulty)
                                {
                                    szDiffText = AppResources.DIFFICULTY_MEDIUM;
                                    color = Color.Yellow;
                                    colorText = Color.Red;
                                }
                                else if (2 == m_Game.m_GameStats.m_Difficulty)
                                {
                                    szDiffText = AppResources.DIFFICULTY_HARD;
                                    color = Color.Red;
                                }

                                nWidth = (int)m_Game.m_FontGeneralText.MeasureString(szDiffText).X;                                
                                // Button width is the text width plus two 5 px caps, and its
                                // height is one font line.
                                m_DifficultyRect      = new Rectangle((int)pos.X, (int)pos.Y, nWidth + 2 * m_GenericBtnSrcRects[0].Width, m_Game.m_FontGeneralText.LineSpacing);
                                DrawGenericButton(m_DifficultyRect, nWidth, color);

                                // The label starts just inside the left cap.
                                pos.X += m_GenericBtnSrcRects[0].Width;
                                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szDiffText, pos, colorText);

                                int nArea = WEAPONSELECTBTN_NUM;
                                // Grows the tap area by 10 px on every side after drawing. A 40 px
                                // label gives a 50 px button and a 70 px wide target.
                                m_DifficultyRect.X -= nArea;
                                m_DifficultyRect.Y -= nArea;
                                m_DifficultyRect.Width += 2 * nArea;
                                m_DifficultyRect.Height += 2 * nArea;
                            }

                            // Once the tile is 131 px high, the name line settles at 35 + 131 + 3
                            // = 169, just under it.
                            float fTitleY = (nY + m_MissionScreenDestRects[m_Game.m_GameStats.Level].Height + 3);
                            if (m_fMissionTitleY > fTitleY)
                            {
                                m_fMissionTitleY -= 0.1f * (m_fMissionTitleY - fTitleY) + 0.05f;
                            }
                            else if (m_fMissionTitleY < fTitleY)
                            {                                
                                m_fMissionTitleY += 0.1f * (fTitleY - m_fMissionTitleY) + 0.05f;
                            }
                            #endregion                            

                            if (m_MissionDescTextLength > 0)
                            {
                                string  text = m_szMissionDescription[m_Game.m_GameStats.Level];
                                int     nLen = text.Length;
                                // Clamped so that Substring never runs past the end of the text
                                // once typing is done.
                                if (m_MissionDescTextLength > nLen)
                                {
                                    m_MissionDescTextLength = nLen;
                                }

                                text = text.Substring(0, m_MissionDescTextLength);
                                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, text, new Vector2(nX, nY + m_MissionScreenDestRects[m_Game.m_GameStats.Level].Height + 27), Color.White);
                            }

                            // armory BUTTON
                            string szBack = AppResources.ARMORY;                            

                            nWidth = (int)m_Game.m_FontGeneralText.MeasureString(szBack).X;
                            // The armory button sits 10 px inside the right edge of the title-safe
                            // width, at the anchor height.
                            int nArmoryX = m_Game.GraphicsDevice.Viewport.TitleSafeArea.Width - WEAPONSELECTBTN_NUM - m_BackBtnSrcRect.Width;
                            m_BtnDestRects[2] = new Rectangle(nArmoryX, nY, m_BackBtnSrcRect.Width, m_BackBtnSrcRect.Height);
                            // Drawn around its center with the back sprite rotated 180 degrees, so
                            // it points right and shrinks in place when pressed.
                            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, new Vector2(m_BtnDestRects[2].X + m_BackBtnSrcRect.Width / 2, m_BtnDestRects[2].Y + m_BackBtnSrcRect.Height / 2),
                                m_BackBtnSrcRect,
                                Color.White, (float)GlobalDefines.DEGREES_TO_RADIANS(180), new Vector2(m_BackBtnSrcRect.Width / 2, m_BackBtnSrcRect.Height / 2), m_fArmoryBtnScale, SpriteEffects.None, 0); 
                            
                            // A tap sets the scale to 0.7. The frame on which one more step would
                            // reach 1 switches to the armory grid, so the press animation finishes
                            // first.
                            if (m_fArmoryBtnScale < 1)
                            {
                                if (m_fArmoryBtnScale      + BTN_PRESS_SCALE_STEP >= 1)
                                {
                                    m_SubState = 3;
                                }
                            }

                            m_fArmoryBtnScale      = MathHelper.Clamp(m_fArmoryBtnScale      + BTN_PRESS_SCALE_STEP, BTN_PRESS_SCALE_MIN, 1);
                            // The "Armory:" label is placed 15 px to the left of the button.
                            nArmoryX -= (nWidth + 15);
                            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szBack + ":", new Vector2(nArmoryX, nY + 6), Color.White);

                            // If the armory was just entered, the batch stays open for the armory
                            // path; the mission-title block below, which begins its own batch,
                            // only runs below substate 3.
                            if (3 != m_SubState)
                            {
                                m_Game.m_SpriteBatch.End();
                            }
                        }
                        else if (m_SubState >= 3)
                        {
                            // DRAW ARMORY TITLE
                            m_Game.m_SpriteBatch.End();

                            // Title drawn twice: a black copy 1 px down and right, then the yellow
                            // text.
                            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, AppResources.ARMORY, new Vector2(nX + 1, nY + 1), Color.Black);
                            m_Game.m_SpriteBatch.End();
                            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, AppResources.ARMORY, new Vector2(nX, nY), Color.LightYellow);

                            // Each call adds 10% of the distance to 50 plus 5 px, then clamps.
                            // From -675 the first step reaches -597.5.
                            m_fWeaponSelectBtnsX += 0.1f * MathHelper.Distance(m_fWeaponSelectBtnsX, 50) + 5;
                            if (m_fWeaponSelectBtnsX > 50)
                            {
                                m_fWeaponSelectBtnsX = 50;
                            }
                            Vector2 pos = new Vector2(m_fWeaponSelectBtnsX, 110);
                            // Substate 3 draws all ten cards in grid mode; substate 4 draws only
                            // the chosen card in detail mode.
                            if (3 == m_SubState)
                            {                                
                                // WEAPON SELCTION                            
                                for (int i = 0; i < WEAPONSELECTBTN_NUM; i++)
                                {
                                    RenderWpnAmmo(i, pos, true, m_TouchCollection);                                
                                }
                            }
                            else if (4 == m_SubState)
                            {
                                RenderWpnAmmo(m_SelectedWpn, pos, false, m_TouchCollection);                            
                            }
                        }

                        if (m_SubState < 3)
                        {
                            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, AppResources.MISSION, new Vector2(nX + 1, nY + 1), Color.Black);
                            m_Game.m_SpriteBatch.End();
                            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, AppResources.MISSION, new Vector2(nX, nY), Color.LightYellow);

                            // MISSION TITLE
                            int nTextOffset = 0;
                            // Same lock rule as the tiles. A locked mission shows the locked text
                            // and pushes the select button 1000 px to the right, off the visible
                            // area, which also moves its hit rectangle out of reach.
                            if (m_Game.m_GameStats.m_LevelUnlocked < m_Game.m_GameStats.Level || m_Game.m_GameStats.Level >= 4 || (m_Game.m_GameStats.IsTrialMode && m_Game.m_GameStats.Level > 0))
                            {
                                nTextOffset = 1000;
                                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, AppResources.MISSION_LOCKED, new Vector2(nX, m_fMissionTitleY), Color.Red);
                            }
                            else
                            {
                                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, m_szMissionNames[m_Game.m_GameStats.Level], new Vector2(nX, m_fMissionTitleY), Color.LightYellow);
                            }

                            // SELECT BUTTON
                            if (m_fSelectBtnScale >= 1)
                            {
                                // A resting select button is drawn additively so it glows; while
                                // pressed it uses the default blend.
                                m_Game.m_SpriteBatch.End();
                                m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
                            }
                            else
                            {
                                m_Game.m_SpriteBatch.End();
                                m_Game.m_SpriteBatch.Begin();
                            }

                            // Right-aligned 10 px inside the viewport edge and 5 px above the
                            // bottom. The term (256 - offset) makes it follow the main buttons'
                            // slide.
                            m_BtnDestRects[1] = new Rectangle(nTextOffset + m_Game.GraphicsDevice.Viewport.Width - BACK_BTN_WIDTH - WEAPONSELECTBTN_NUM + (int)(MAIN_BTN_XOFFSET_INITIAL-m_fMainBtnsXOffset), m_Game.GraphicsDevice.Viewport.Height - (int)(m_SelectBtnSrcRect.Height * 1.25f) - 5, m_SelectBtnSrcRect.Width, m_SelectBtnSrcRect.Height);
                            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, new Vector2(m_BtnDestRects[1].X + m_SelectBtnSrcRect.Width / 2, m_BtnDestRects[1].Y + m_SelectBtnSrcRect.Height / 2),
                            m_SelectBtnSrcRect,
                            Color.White, 0, new Vector2(m_SelectBtnSrcRect.Width / 2, m_SelectBtnSrcRect.Height / 2), m_fSelectBtnScale, SpriteEffects.None, 0);   
                        
                            // Recovers the select press scale by one step per frame.
                            m_fSelectBtnScale      = MathHelper.Clamp(m_fSelectBtnScale + BTN_PRESS_SCALE_STEP, BTN_PRESS_SCALE_MIN, 1);
                        }
                    }
                }
            }
            else if (m_State == 3)
            {
                // GAME
                if (MoveOutMainBtns())
                {
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                    // State 3 draws a heading and a fixed line of text below it.
                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, AppResources.PLAY, new Vector2(nX, nY), Color.White);
                    nY += WEAPON_SELECTBG_HEIGHT;
                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, "select level here, and ingame kiosk stuff", new Vector2(nX, nY), Color.Red);
                }
            }
            else if (m_State == 4)
            {
                // scores
                if (MoveOutMainBtns())
                {
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                    string text = AppResources.SCORES;
                    // Centers the heading on half the screen width.
                    nX = (int)(m_Game.m_GameStats.SCREEN_WIDTH_HALF - m_Game.m_FontMainMenu.MeasureString(text).X * 0.5f);
                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, text, new Vector2(nX, nY), Color.White);
                    nY += 80;
                    DrawHighScores(nY);
                }
            }
            else if (m_State == 5)
            {
                // options
                if (MoveOutMainBtns())
                {
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, AppResources.OPTIONS, new Vector2(nX, nY), Color.White);
                    nY += 60;
                    // HudManager draws the options; their taps are passed on further down, once
                    // the buttons are fully out.
                    m_Game.m_HudManager.RenderOptions(nX, nY);
                }
            }
            else if (m_State == 6)
            {
                // credits
                if (MoveOutMainBtns())
                {
                    // Credits are indented 100 px further than the other headings, and the body
                    // another 20 px.
                    nX += 100;
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, AppResources.CREDITS, new Vector2(nX, nY), Color.White);
                    nX += 20;
                    nY += 50;
                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, AppResources.CREDITS_DESCRIPTION, new Vector2(nX, nY), Color.White);
                }
            }

            // The main buttons are drawn while they are in view or sliding, that is while the
            // offset is below 256.
            if (MAIN_BTN_XOFFSET_INITIAL > m_fMainBtnsXOffset)
            {
                // Column x is the right edge of the title-safe area minus one 256 px button, plus
                // the slide offset.
                nX = m_Game.GraphicsDevice.Viewport.TitleSafeArea.X + m_Game.GraphicsDevice.Viewport.TitleSafeArea.Width - 2 * m_MainMenu_MainBtnSrcRect.Width + (int)m_fMainBtnsXOffset;
                nY = 12;

                for (int i = 0; i < (int)MainBtn.MAIN_BTN_NUM; i++)
                {
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

                    // Stores this frame's hit rectangle, which the next frame's touch check uses.
                    m_MainBtnDestRects[i]  = new Rectangle(nX, m_Game.GraphicsDevice.Viewport.TitleSafeArea.Y + nY, m_MainMenu_MainBtnSrcRect.Width * 2, m_MainMenu_MainBtnSrcRect.Height * 2);
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, m_MainBtnDestRects[i], m_MainMenu_MainBtnSrcRect, fullBgColor);
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                    Vector2 textSize = m_Game.m_FontMainMenu.MeasureString(m_szMainBtnText[i]);
                    // Black shadow 2 px right of and below the label, both right-aligned about
                    // 14-16 px inside the plate.
                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, m_szMainBtnText[i], new Vector2(nX + m_MainMenu_MainBtnSrcRect.Width * 2 - 14 - textSize.X, nY + 27), Color.Black);
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                    // Any nonzero press state shows the label in gold.
                    Color colorText = m_MainBtnStates[i] == 0 ? Color.White : Color.Gold;
                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, m_szMainBtnText[i], new Vector2(nX + m_MainMenu_MainBtnSrcRect.Width * 2 - 16 - textSize.X, nY + 25), colorText);
                    nY += MAIN_BTN_OFFSET_Y;
                }

                m_Game.m_SpriteBatch.End();
                m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            }

            // back BUTTON
            m_Game.m_SpriteBatch.End();
            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            // Hit rectangle 1.25 times the sprite (56x53), 5 px above the bottom edge.
            m_BtnDestRects[0] = new Rectangle((int)m_fBackBtnX, m_Game.GraphicsDevice.Viewport.Height - (int)(m_BackBtnSrcRect.Height * 1.25f) - 5, (int)(m_BackBtnSrcRect.Width * 1.25f), (int)(m_BackBtnSrcRect.Height * 1.25f));

            // Length of the back button's slide, from -50 to 10, used to turn position into
            // rotation.
            float fAlpha = 60; // back btn animation time

            m_fBackBtnX = MathHelper.Clamp(m_fBackBtnX, BACK_BTN_X_INITIAL, BACK_BTN_X_TARGET);
            // Angle is (x - 10) / 60 half-turns. At x = 10 the arrow is upright; at -50 it is
            // turned -180 degrees, so it rolls in and out.
            float fAngle = (m_fBackBtnX - BACK_BTN_X_TARGET) / fAlpha;
            Rectangle   tmpRct = m_BtnDestRects[0];

            tmpRct.X += tmpRct.Width / 2;
            tmpRct.Y += tmpRct.Height / 2;
            // Drawn around the center of the hit rectangle at the press scale, so its drawn size
            // is the plain sprite size times that scale.
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, new Vector2(tmpRct.X, tmpRct.Y), m_BackBtnSrcRect, fullBgColor, (float)GlobalDefines.DEGREES_TO_RADIANS(fAngle * 180), new Vector2(BACK_BTN_WIDTH / 2f, BACK_BTN_HEIGHT / 2f), 
                                                                    m_fBackBtnScale, SpriteEffects.None, 0);

            m_fBackBtnScale      = MathHelper.Clamp(m_fBackBtnScale      + BTN_PRESS_SCALE_STEP, BTN_PRESS_SCALE_MIN, 1);

            // Cleared here and set again below when a touch is over a tile, so the flag reflects
            // only this frame's touches.
            m_bHoldingMissionScreensWithFinger = false;

            // Hardware back acts like the on-screen back button on every screen except the main
            // buttons, which quit earlier.
            if (m_Game.m_bPressedBack)
            {
                HandleBackBtnPress();
                return;
            }

            foreach (TouchLocation tl in m_TouchCollection)
            {
                // Pressed and moved touches steer the robot's cursor. Button taps below react only
                // to Pressed.
                if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                {
                    // hud robot pointer
                    m_MenuRobot.SetCursorPos(tl.Position);

                    // Options taps are passed on only once the main buttons have finished sliding
                    // out.
                    if (m_State == 5 && m_bButtonsMovedOut)
                    {
                        m_Game.m_HudManager.CheckOptionsBtns(tl);
                    }

                    if (tl.State == TouchLocationState.Pressed)
                    {
                        // The back button reacts only when its last press animation has finished.
                        bool bBackZoom = (m_fBackBtnScale      == 1);

                        // back
                        if (m_State == 2)
                        {
                            if (2 == m_SubState)
                            {
                                // Each tap cycles the difficulty 0, 1, 2, 0 and saves it at once.
                                if (m_DifficultyRect.Contains(new Point((int)tl.Position.X, (int)tl.Position.Y)))
                                {
                                    m_Game.m_GameStats.m_Difficulty++;
                                    if (m_Game.m_GameStats.m_Difficulty > 2)
                                    {
                                        m_Game.m_GameStats.m_Difficulty = 0;
                                    }
                                    m_Game.m_GameStats.SavePreferences();
                                    m_Game.m_SoundManager.PlayButtonBeep();
                                }
                            }
                            else if (3 == m_SubState)
                            {
                                for (int i = 0; i < WEAPONSELECTBTN_NUM; i++)
                                {
                                    // Picking a weapon moves from the grid (3) to its detail page
                                    // (4).
                                    if (m_WpnSelectDestRects[i].Contains(new Point((int)tl.Position.X, (int)tl.Position.Y)))
                                    {
                                        m_Game.m_SoundManager.PlayButtonBeep();
                                        m_SelectedWpn = i;
                                        m_SubState++;
                                        break;
                                    }
                                }
                            }
                        }

                        // Tests back, select and armory in that order with 5 px of slack on every
                        // side. A hit always beeps, and the first hit ends the loop.
                        for (int j = 0; j < 3; j++)
                        {
                            int area = 5;
                            Rectangle rect = m_BtnDestRects[j];
                            rect.X      -= area;
                            rect.Y      -= area;
                            rect.Width  += 2*area;
                            rect.Height += 2*area;

                            if (rect.Contains(new Point((int)tl.Position.X, (int)tl.Position.Y)))
                            {
                                m_Game.m_SoundManager.PlayButtonBeep();
                                if (0 == j && bBackZoom)
                                {
                                    HandleBackBtnPress();
                                    break;
                                }
                                else if (j == 1)
                                {
                                    // Select is ignored until its last press animation has
                                    // finished.
                                    if (m_fSelectBtnScale != 1)
                                    {
                                        break;
                                    }
                                    m_fSelectBtnScale      = BTN_PRESS_SCALE_MIN;
                                    // Mission select to briefing. It also resets the row start to
                                    // 800 and the zooms, so backing out later slides the row in
                                    // again.
                                    if (1 == m_SubState)
                                    {
                                        m_SubState = 2;
                                        m_fMissionScreenStartX = MISSION_SCREEN_INIIAL_STARTX;
                                        for (int k = 0; k < 6; k++)
                                        {
                                            m_fMissionScreenScales[k] = 1f;
                                        }
                                    }
                                    else if (2 == m_SubState)
                                    {
                                        // From the briefing, select starts the game; Update then
                                        // fades out and returns 1.
                                        m_bStartGame = true;
                                    }                                    
                                }
                                else if (j == 2)
                                {
                                    // The armory button works only in the briefing and only when
                                    // at rest. A tap starts its press animation and moves the grid
                                    // far left to slide in.
                                    if (2 == m_SubState)
                                    {
                                        if (m_fArmoryBtnScale != 1)
                                        {
                                            break;
                                        }
                                        m_fArmoryBtnScale      = BTN_PRESS_SCALE_MIN;
                                        m_fWeaponSelectBtnsX = WEAPONSELECTBTN_INITIAL_X;
                                    }                                        
                                }
                                break;
                            }
                        }                        
                    }

                    if (m_State == 2)
                    {
                        if (m_SubState == 1)
                        {
                            // A touch on a tile selects that mission, with a beep if the selection
                            // changed, and a drag moves the row by the finger's x change. The
                            // return skips any remaining touches this frame.
                            for (int i = 0; i < 6; i++)
                            {
                                if (m_MissionScreenDestRects[i].Contains(new Point((int)tl.Position.X, (int)tl.Position.Y)))
                                {
                                    m_bHoldingMissionScreensWithFinger = true;
                                    if (m_Game.m_GameStats.Level != i)
                                    {
                                        m_Game.m_GameStats.Level = i;
                                        m_Game.m_SoundManager.PlayButtonBeep();
                                    }

                                    if (tl.State == TouchLocationState.Moved)
                                    {
                                        TouchLocation   touchLocationPrevious;
                                        if (tl.TryGetPreviousLocation(out touchLocationPrevious))
                                        {
                                            m_fMissionScreenStartX += tl.Position.X - touchLocationPrevious.Position.X;
                                        }
                                    }
                                    return;
                                }                                
                            }
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Starts the back button's press animation and steps back one level: 4 to 3, 3 to 2, 2 to
        /// 1 (clearing the typed description), 1 to 0. With the substate already 0 the state
        /// becomes 2, which returns the score, options and credits screens to the main menu. Main
        /// button states are cleared either way.
        /// </summary>
        void HandleBackBtnPress()
        {
            m_fBackBtnScale      = BTN_PRESS_SCALE_MIN;

            if (m_SubState == 2)
            {
                m_MissionDescTextLength = 0;
            }

            if (m_SubState > 0)
            {
                m_SubState--;
            }
            else
            {
                m_State = 2;
            }

            for (int i = 0; i < 4; i++)
            {
                m_MainBtnStates[i] = 0;
            }
        }

        /// <summary>
        /// Draws one weapon card. With bIsSelector it is a grid cell that records its rectangle for
        /// taps. Otherwise it is the detail page, which animates out of that cell and then shows
        /// the description, challenge lines, and add/sell buttons handled here. The card, icon,
        /// name, three upgrade pips and cost line are drawn in both modes.
        /// </summary>
        void RenderWpnAmmo(int idx, Vector2 pos, bool bIsSelector, TouchCollection touchCollection)
        {
            float fBuyBtnWidth = 0;
            float fAlpha = 1;

            Color   headLineColor = Color.White;
            if (m_Game.m_GameStats.IsTrialMode)
            {
                // In trial mode the grid dims every weapon except 0, 1 and 9 to 40% alpha.
                if (bIsSelector && 9 != idx && idx > 1)
                {
                    fAlpha = 0.4f;
                }
            }

            string szWpnText = null;
            string szDesc    = null;

            // Upgrade level of this weapon, 0 to 3. It picks the cost entry, the pips and the sell
            // refund.
            int nLevelSelected = m_Game.m_GameStats.GetAmmoSelection(idx);
            // Cost row is idx*3 plus the current upgrade level, so weapon 4 at level 2 reads entry
            // 14 (40). Only levels 0..2 have a next upgrade to price; a weapon at level 3 costs 0,
            // and every use of the cost is behind nLevelSelected < 3.
            int nCost = nLevelSelected < 3 ? g_WpnCost[idx * 3 + nLevelSelected] : 0;

            // Weapon id passed to the kill-challenge lookups in detail mode.
            uint    wpnType   = 0;

            switch (idx)
            {
                case 0:
                    szWpnText = AppResources.WPN_NAME_MINIGUNS;
                    szDesc    = AppResources.WPN_DESC_MINIGUNS;
                    wpnType   = (uint)MainPlayerEntity.WPN_ID.WPN_MINIGUNS;
                    break;
                case 1:
                    szWpnText = AppResources.WPN_NAME_LASER;
                    szDesc    = AppResources.WPN_DESC_LASER;

                    wpnType   = (uint)MainPlayerEntity.WPN_ID.WPN_LASER;
                    break;
                case 2:
                    szWpnText = AppResources.WPN_NAME_2XLASER;
                    szDesc    = AppResources.WPN_DESC_2XLASER;

                    wpnType   = (uint)MainPlayerEntity.WPN_ID.WPN_2XLASER;
                    break;
                case 3:
                    szWpnText = AppResources.WPN_NAME_FLAMETHROWER;
                    szDesc    = AppResources.WPN_DESC_FLAMETHROWER;

                    wpnType   = (uint)MainPlayerEntity.WPN_ID.WPN_FLAMETHROWER;
                    break;
                case 4:
                    szWpnText = AppResources.WPN_NAME_BIGROUNDS;
                    szDesc    = AppResources.WPN_DESC_BIGROUNDS;

                    wpnType   = (uint)MainPlayerEntity.WPN_ID.WPN_BIGROUNDS;
                    break;
                case 5:
                    szWpnText = AppResources.WPN_NAME_MISSILE;
                    szDesc    = AppResources.WPN_DESC_MISSILE;

                    wpnType   = (uint)MainPlayerEntity.WPN_ID.WPN_ROCKETLAUNCHER;
                    break;
                case 6:
                    szWpnText = AppResources.WPN_NAME_AIRSTRIKE;
                    szDesc    = AppResources.WPN_DESC_AIRSTRIKE;

                    wpnType   = (uint)MainPlayerEntity.WPN_ID.WPN_AIRSTRIKE;
                    break;
                case 7:
                    szWpnText = AppResources.WPN_NAME_IONSTORM;
                    szDesc    = AppResources.WPN_DESC_IONSTORM;

                    wpnType   = (uint)MainPlayerEntity.WPN_ID.WPN_IONSTORM;
                    break;
                case 8:
                    szWpnText = AppResources.WPN_NAME_SHIELD;
                    szDesc    = AppResources.WPN_DESC_SHIELD;

                    wpnType   = (uint)MainPlayerEntity.WPN_ID.WPN_SHIELD;
                    break;
                case 9:
                    szWpnText = AppResources.WPN_NAME_WPNCOOLANT;
                    szDesc    = AppResources.WPN_DESC_WPNCOOLANT; 
                    // Weapon 9 uses WPN_MAX as its id for those lookups.
                    wpnType   = (uint)MainPlayerEntity.WPN_ID.WPN_MAX;
                    break;                
            }            

            Rectangle rct;

            if (bIsSelector)
            {
                // Three columns 243 px apart and rows 70 px apart. With pos.Y at 110, weapon 4
                // (column 1, row 1) lands at x + 243, y = 180.
                rct = new Rectangle((int)pos.X + (idx % 3) * 243, (int)pos.Y + (idx / 3) * 70, 210, 60);
                // While the grid is shown, the detail animation and the button grow-ins are reset,
                // so each visit to a detail page starts them fresh.
                m_fWeaponSelectAnim = 0;
                m_WpnSelectDestRects[idx] = rct;
                m_fBuyBtnScale = 0.1f;
                m_fSellBtnScale = 0.1f;
            }
            else
            {
                float dx = m_WpnSelectDestRects[idx].X - pos.X;
                float dy = m_WpnSelectDestRects[idx].Y - (pos.Y + 0);
                // Moves from the grid cell (anim 0) to pos (anim 1) by subtracting anim times the
                // offset between them.
                rct = new Rectangle(m_WpnSelectDestRects[idx].X - (int)(m_fWeaponSelectAnim * dx),
                                          m_WpnSelectDestRects[idx].Y - (int)(m_fWeaponSelectAnim * dy), 216, 60);

                // Speeds up as it goes: 0, 0.075, 0.154, 0.236 and so on, clamped at 1.
                m_fWeaponSelectAnim = MathHelper.Clamp(m_fWeaponSelectAnim + 0.075f + m_fWeaponSelectAnim * 0.05f, 0, 1);

                // Description, challenges and buttons appear only once the card has arrived.
                if (m_fWeaponSelectAnim >= 1)
                {
                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szDesc, new Vector2(rct.X + 10, rct.Y + m_Game.m_FontGeneralText.LineSpacing + 45), Color.LightYellow);

                    string szChallanges = m_Game.m_GameStats.GetStoredWpnKillsChallengeString((int)wpnType);
                    Vector2 challengePos = new Vector2(rct.X + 10, rct.Y + m_Game.m_FontGeneralText.LineSpacing + 185);

                    // Each challenge line is drawn only when the stats return a non-null string.
                    if (null != szChallanges)
                    {
                        m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szChallanges, challengePos, Color.White);
                    }

                    string szWpnStatus = m_Game.m_GameStats.GetStoredWpnKillsStatusString((int)wpnType);
                    challengePos.Y += m_Game.m_FontGeneralText.LineSpacing;
                    if (null != szWpnStatus)
                    {                        
                        m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szWpnStatus, challengePos, Color.White);
                    }

                    string szBtnText = "";
                    Rectangle buyBtnRect = new Rectangle(rct.X + rct.Width + WEAPONSELECTBTN_NUM - 27 + 252, rct.Y - 12, (int)(PAUSE_NEXTPAGE_WIDTH * m_fSellBtnScale), (int)(PAUSE_NEXTPAGE_HEIGHT * m_fSellBtnScale));

                    float fSellBtnOffset = -m_Game.m_FontGeneralText.LineSpacing - 3;
                    // X where the sell button goes. It starts 10 px right of the card and moves
                    // right past the add button or the not-enough-points message.
                    float fUpgradeOffset = rct.X + rct.Width + 10;

                    // Levels 0 to 2 can still be upgraded; level 3 only allows selling.
                    if (nLevelSelected < 3)
                    {
                        szBtnText += AppResources.POINTS_BALANCE + ": " + m_Game.m_GameStats.m_PointsToSpend + "  " + AppResources.COST + ": " + nCost;

                        bool bAvailableInTrial = true;
                        // In trial mode weapons other than 0, 1 and 9 show a full-version note,
                        // and their add and buy slots are parked out of reach.
                        if (m_Game.m_GameStats.IsTrialMode && 9 != idx && idx > 1)
                        {
                            // weapon not available in trial mode
                            string szNotAvail = AppResources.AVAILABLEINFULLVERSION;
                            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szNotAvail, new Vector2(rct.X + rct.Width + WEAPONSELECTBTN_NUM, rct.Y + rct.Height - m_Game.m_FontGeneralText.LineSpacing * 2), new Color(255, 88, 55));

                            m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD] = new Rectangle(-10, -10, 0, 0);
                            m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_BUY] = new Rectangle(-10, -10, 0, 0);
                            bAvailableInTrial = false;
                        }

                        if (bAvailableInTrial)
                        {    
                            // has enough points?                        
                            if (m_Game.m_GameStats.m_PointsToSpend >= nCost)
                            {        
                                string szAdd = AppResources.ADD;
                                fBuyBtnWidth = m_Game.m_FontGeneralText.MeasureString(szAdd).X;

                                // Placed 10 px right of the card and 12 px below its top, at the
                                // current grow-in size.
                                buyBtnRect = new Rectangle(rct.X + rct.Width + 10, rct.Y + 12, (int)(PAUSE_NEXTPAGE_WIDTH * m_fBuyBtnScale), (int)(PAUSE_NEXTPAGE_HEIGHT * m_fBuyBtnScale));
                                m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD] = buyBtnRect;

                                Color c = Color.White;
                                Color t = Color.DarkGreen;
                                
                                // A stored state of 1 swaps to the pressed colors.
                                if (1 == m_WeaponArmoryBuySellBtnStates[WEAPON_ARMORY_BTN_IDX_ADD])
                                {
                                    c = Color.SlateGray;
                                    t = Color.Green;
                                }

                                DrawGenericButton(buyBtnRect, (int)fBuyBtnWidth, c);

                                float fX = buyBtnRect.X + m_GenericBtnSrcRects[0].Width;

                                // Widens the hit area to the label plus caps plus 10, and grows it
                                // by 5 px on each side.
                                m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD].Width = (int)(fBuyBtnWidth + 2 * m_GenericBtnSrcRects[0].Width + 10);
                                m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD].Height += WEAPONSELECTBTN_NUM;
                                m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD].X -= 5;
                                m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD].Y -= 5;
                                // The sell button goes 50 px right of the add button's hit area.
                                fUpgradeOffset = m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD].X + m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD].Width + 50;
                                // The label is drawn only after the button has fully grown.
                                if (m_fBuyBtnScale >= 1)
                                {
                                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szAdd, new Vector2(fX, buyBtnRect.Y), t);
                                }
                                
                                m_fBuyBtnScale = MathHelper.Clamp(m_fBuyBtnScale + 0.1f, 0, 1);

                                buyBtnRect.X -= (67);
                                buyBtnRect.Width = (int)(PAUSE_NEXTPAGE_WIDTH * m_fSellBtnScale);
                                buyBtnRect.Height = (int)(PAUSE_NEXTPAGE_HEIGHT * m_fSellBtnScale);                                
                            }
                            else
                            {
                                // not enough points info
                                string szText = AppResources.NOT_ENOUGH_POINTS;
                                Vector2 measure = new Vector2(rct.X + rct.Width + 10, rct.Y + rct.Height - m_Game.m_FontGeneralText.LineSpacing * 2);
                                // With no add button, sell sits 10 px after this message.
                                fUpgradeOffset = measure.X + m_Game.m_FontGeneralText.MeasureString(szText).X + 10;

                                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szText, measure, new Color(255, 88, 55));

                                fSellBtnOffset += m_Game.m_FontGeneralText.LineSpacing;

                                // Parks the add slot so a stale rectangle cannot take a tap.
                                m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD] = new Rectangle(-10, -10, 0, 0);
                            }
                        }
                    }
                    else // maxed out
                    {
                        // Maxed weapons get no add button.
                        m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD] = new Rectangle(-10, -10, 0, 0);
                    }                    

                    // sell button
                    if (nLevelSelected > 0)
                    {                        
                        // Three-slice drawing like DrawGenericButton. The frame is tinted red, or
                        // dark red when pressed; the label is white, or gray when pressed.
                        Color sellBtnColor = Color.White;
                        Color sellBtnTextColor = Color.Red;
                        if (1 == m_WeaponArmoryBuySellBtnStates[WEAPON_ARMORY_BTN_IDX_REMOVE])
                        {
                            sellBtnTextColor = Color.DarkRed;
                            sellBtnColor = Color.Gray;
                        }

                        string szSellBtnText = AppResources.SELL;
                        float fSellBtnWidth = m_Game.m_FontGeneralText.MeasureString(szSellBtnText).X;

                        // Hit rectangle at fUpgradeOffset, then widened and padded 5 px like the
                        // add button.
                        Rectangle sellBtnRect = new Rectangle((int)fUpgradeOffset, rct.Y + 12, (int)(PAUSE_NEXTPAGE_WIDTH * m_fSellBtnScale), (int)(PAUSE_NEXTPAGE_HEIGHT * m_fSellBtnScale));
                        m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_REMOVE] = sellBtnRect;

                        sellBtnRect.Width = m_GenericBtnSrcRects[0].Width;
                        m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, sellBtnRect, m_GenericBtnSrcRects[0], sellBtnTextColor, 0,
                                                  new Vector2(), SpriteEffects.None, 0);

                        sellBtnRect.X += sellBtnRect.Width;
                        sellBtnRect.Width = (int)fSellBtnWidth;            
                        float fMem = sellBtnRect.X;
                        m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, sellBtnRect, m_GenericBtnSrcRects[1], sellBtnTextColor, 0,
                                                  new Vector2(), SpriteEffects.None, 0);

                        sellBtnRect.X += sellBtnRect.Width;
                        sellBtnRect.Width = m_GenericBtnSrcRects[0].Width;
                        m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, sellBtnRect, m_GenericBtnSrcRects[0], sellBtnTextColor, 0,
                                                  new Vector2(), SpriteEffects.FlipHorizontally, 0);

                        m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_REMOVE].Width = (int)(fSellBtnWidth + 2 * m_GenericBtnSrcRects[0].Width + 10);
                        m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_REMOVE].Height += WEAPONSELECTBTN_NUM;
                        m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_REMOVE].X -= 5;
                        m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_REMOVE].Y -= 5;

                        if (m_fSellBtnScale >= 1)
                        {
                            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szSellBtnText, new Vector2(fMem, sellBtnRect.Y), sellBtnColor);
                        }
                        
                        // Grows the sell button in by 0.1 per frame, from 0.1 up to 1.
                        m_fSellBtnScale = MathHelper.Clamp(m_fSellBtnScale + 0.1f, 0, 1);                        
                    }
                    else
                    {
                        // At level 0 there is nothing to sell, so the slot is parked.
                        m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_REMOVE] = new Rectangle(-10, -10, 0, 0);
                    }                    

                    // check buy/sell button pressing
                    foreach (TouchLocation tl in touchCollection)
                    {
                        Point   p  = new Point((int)tl.Position.X, (int)tl.Position.Y);
                        Point    cP = new Point(0, 0);



                        TouchLocation   touchLocationPrevious;
                        if (tl.TryGetPreviousLocation(out touchLocationPrevious))
                        {
                            // Previous point of the touch, or (0, 0) when there is none.
                            cP = new Point((int)touchLocationPrevious.Position.X, (int)touchLocationPrevious.Position.Y);
                        }

                        // Add is tested first, and any press or release found ends the scan, so
                        // one touch never triggers both add and sell.
                        int nState = GlobalDefines.CheckBtnPress(ref m_WeaponArmoryBuySellBtnStates[WEAPON_ARMORY_BTN_IDX_ADD], cP, p, tl.State, m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_ADD]);
                        // A press only beeps; the purchase happens on a release. Either
                        // result ends the touch scan for this frame.
                        if (GlobalDefines.BTN_STATE_PRESSED == nState)
                        {
                            m_Game.m_SoundManager.PlayButtonBeep();
                            break;
                        }
                        else
                        {
                            if (GlobalDefines.BTN_STATE_RELEASED == nState)
                            {
                                m_Game.m_SoundManager.PlayButtonBeep();
                                // A release buys one level: the cost is taken from the balance,
                                // the level is raised by one, and both are saved.
                                m_Game.m_GameStats.m_PointsToSpend                                     -= nCost;
                                m_Game.m_GameStats.SetAmmoSelection(idx, m_Game.m_GameStats.GetAmmoSelection(idx)    + 1);
                                m_Game.m_GameStats.SavePreferences();
                                break;
                            }
                        }

                        // Sell is tested only when the add check found neither a press nor a
                        // release for this touch.
                        nState = GlobalDefines.CheckBtnPress(ref m_WeaponArmoryBuySellBtnStates[WEAPON_ARMORY_BTN_IDX_REMOVE], cP, p, tl.State, m_WeaponArmoryBtnDestRects[WEAPON_ARMORY_BTN_IDX_REMOVE]);
                        if (GlobalDefines.BTN_STATE_PRESSED == nState)
                        {
                            m_Game.m_SoundManager.PlayButtonBeep();
                            break;
                        }
                        else
                        {
                            if (GlobalDefines.BTN_STATE_RELEASED == nState)
                            {
                                m_Game.m_SoundManager.PlayButtonBeep();
                                // The refund is the price of the level being removed, entry idx *
                                // 3 + level - 1. Weapon 4 bought from level 1 costs entry 13 (30),
                                // and selling it again at level 2 refunds entry 13, so buying and
                                // selling leave the balance unchanged.
                                int nRefund = g_WpnCost[idx * 3 + nLevelSelected - 1];
                                m_Game.m_GameStats.m_PointsToSpend += nRefund;                                
                                m_Game.m_GameStats.SetAmmoSelection(idx, m_Game.m_GameStats.GetAmmoSelection(idx)    - 1);
                                m_Game.m_GameStats.SavePreferences();                                
                                break;
                            }
                        }
                    }
                    // points balance and cost info
                    m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szBtnText, new Vector2(rct.X + rct.Width + WEAPONSELECTBTN_NUM, rct.Y + rct.Height - m_Game.m_FontGeneralText.LineSpacing), Color.White);
                }
            }

            // Starts a plain alpha-blended batch for the card background, with dimmed alpha for
            // weapons locked in trial mode.
            m_Game.m_SpriteBatch.End();
            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, rct, m_WpnSelectBgSrcRect, new Color(1, 1, 1, fAlpha));
                                      
            m_Game.m_SpriteBatch.End();

            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            // The icon sits 8 px right and 6 px down inside the card, scaled from 32x32 to 48x48.
            rct.X+=8;
            rct.Y+=6;
            rct.Height = 48;
            rct.Width = 48;

            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, rct, m_WpnIconSrcRects[idx], new Color(1, 1, 1, fAlpha));

            // Name drawn with a 1 px black shadow, both using the card alpha.
            if (szWpnText != null)
            {
                headLineColor = Color.Black;
                headLineColor.A = (byte)(fAlpha * 255);
                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szWpnText, new Vector2(rct.X + rct.Width + 1, rct.Y + 1), headLineColor);
                m_Game.m_SpriteBatch.End();

                m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                headLineColor = Color.LightYellow;
                headLineColor.A = (byte)(fAlpha * 255);
                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szWpnText, new Vector2(rct.X + rct.Width, rct.Y), headLineColor);
            }

            // Pips start 50 px right of the icon's left edge and one pip height lower, 27 px each
            // and 29 px apart.
            rct.X+=50;
            rct.Width = rct.Height = 27;
            rct.Y += rct.Height;

            headLineColor = Color.White;
            headLineColor.A = (byte)(fAlpha * 255);
            for (int i = 0; i < 3; i++)
            {
                // Level L fills the first L pips, so level 2 fills two and leaves the third empty.
                if (nLevelSelected > i)
                {
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, rct, m_WpnIndicatorSrcRects[1], headLineColor);                    
                }
                else
                {
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, rct, m_WpnIndicatorSrcRects[0], headLineColor);
                }
                rct.X+=29;                
            }
            // The cost shows green when affordable and orange-red otherwise; a maxed weapon shows
            // the maxed label in blue instead.
            if (nLevelSelected < 3)
            {
                if (nCost <= m_Game.m_GameStats.m_PointsToSpend)
                {
                    headLineColor = new Color(121 / 255f, 1f, 30 / 255f, fAlpha);
                }
                else
                {
                    headLineColor = new Color(1f, 88 / 255f, 55 / 255f, fAlpha);
                }

                szWpnText = AppResources.COST;
                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szWpnText, new Vector2(rct.X, rct.Y - 9), headLineColor);
                string szCost = "   " + nCost;
                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szCost, new Vector2(rct.X, rct.Y + 6), headLineColor);
            }
            else
            {
                headLineColor = new Color(21 / 255f, 109 / 255f, 1f, fAlpha);
                szWpnText = AppResources.MAXED;
                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szWpnText, new Vector2(rct.X, rct.Y + 6), headLineColor);
            }
        }

        /// <summary>
        /// Draws a three-slice button inside rct: a left cap from source 0, the middle stretched to
        /// width, and a flipped cap on the right. The total width is width plus two caps, so rct at
        /// x 100 with width 40 covers 100 to 150.
        /// </summary>
        void DrawGenericButton(Rectangle rct, int width, Color btnColor)
        {
            rct.Width = m_GenericBtnSrcRects[0].Width;

            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, rct, m_GenericBtnSrcRects[0], btnColor, 0,
                                      new Vector2(), SpriteEffects.None, 0);

            rct.X += rct.Width;
            rct.Width = width;
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, rct, m_GenericBtnSrcRects[1], btnColor, 0,
                                      new Vector2(), SpriteEffects.None, 0);

            rct.X += rct.Width;
            rct.Width = m_GenericBtnSrcRects[0].Width;
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, rct, m_GenericBtnSrcRects[0], btnColor, 0,
                                      new Vector2(), SpriteEffects.FlipHorizontally, 0);
        }

        /// <summary>
        /// Slides the back button in toward 10 and the main buttons out past 256 by one step each.
        /// It returns true only when both were already at their targets when the call began, so the
        /// frame that finishes the move still returns false.
        /// </summary>
        bool MoveOutMainBtns()
        {
            m_bButtonsMovedOut = false;
            // back btn moves in animation
            if (BACK_BTN_X_TARGET > m_fBackBtnX)
            {
                // Each step adds 7.5% of the distance to 10 plus 2 px. From -50 the first step
                // reaches -43.5; any overshoot is clamped to 10 in Draw.
                m_fBackBtnX += 0.075f * (BACK_BTN_X_TARGET - m_fBackBtnX) + 2;
            }
            else
            {
                m_bButtonsMovedOut = true;
            }

            // btns moving in animation
            if (MAIN_BTN_XOFFSET_INITIAL > m_fMainBtnsXOffset)
            {
                // Aims at 306 rather than 256, so every step is at least 9.5 px and the offset
                // ends between 256 and 265.5.
                m_fMainBtnsXOffset += 0.15f * (306 - m_fMainBtnsXOffset) + 2;
                m_bButtonsMovedOut = false;
            }

            return m_bButtonsMovedOut;
        }

        /// <summary>
        /// Lists high scores centered on the screen: names left-aligned at one x, scores
        /// right-aligned at the end of the widest name. It reads a name for each score index, so
        /// the names list must be at least as long as the scores list.
        /// </summary>
        void DrawHighScores(int nY)
        {
            Color headLineColor = Color.White;
            int nHighscoreCnt = m_Game.m_GameStats.m_HighScores.Count();
            float nMaxWidth = 0;
            for (int i = 0; i < nHighscoreCnt; i++)
            {
                // The nine padding spaces set the minimum gap between the longest name and its
                // score.
                float width = m_Game.m_FontGeneralText.MeasureString(m_Game.m_GameStats.m_HighScoresNames[i]+"         ").X;
                if (width > nMaxWidth)
                {
                    nMaxWidth = width;
                }
            }

            // Centers the column on half the screen width.
            int nX = (int)(m_Game.m_GameStats.SCREEN_WIDTH_HALF - nMaxWidth * 0.5f);
            for (int i = 0; i < nHighscoreCnt; i++)
            {
                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, m_Game.m_GameStats.m_HighScoresNames[i], new Vector2(nX, nY), headLineColor);

                string szText = m_Game.m_GameStats.m_HighScores[i].ToString();
                float width = m_Game.m_FontGeneralText.MeasureString(szText).X;
                // Right-aligns each score to the column edge.
                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szText, new Vector2(nX + nMaxWidth - width, nY), headLineColor);

                // One font line per entry.
                nY += m_Game.m_FontGeneralText.LineSpacing;
            }
        }

	}
}
