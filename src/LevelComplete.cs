/*
 * Runs three end-of-round screens: level complete, game over and game complete. A single per-frame
 * call both draws each screen and advances its animation. Update picks the screen from the game
 * state captured at construction and from m_State. Each screen method draws through the game's
 * sprite batch, eases its title down, checks the frame's touches against its buttons and returns
 * one of the RETURN_STATE codes. A button press moves m_State into a fade-out step, and the
 * non-zero code comes back only once the black fade reaches full alpha. Finishing the last level
 * switches the same instance to the game-complete screen through m_State 15 and then 255. When a
 * new high score is reached, the player's name is collected through the asynchronous Guide
 * keyboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Damaged
{
    /// <summary>
    /// All animation state lives in fields and moves by fixed amounts per Update call, so every
    /// speed here is per frame rather than per second.
    /// </summary>
    public class LevelComplete
    {
        /// <summary>
        /// Update returns RETURN_STATE_NOTHING every frame until a screen's fade-out finishes. On
        /// the level-complete and game-over screens it also returns early when
        /// m_Game.m_bPressedBack is set.
        /// </summary>
        public const int RETURN_STATE_NOTHING=0;
        public const int RETURN_STATE_NEXTLEVEL=1;
        public const int RETURN_STATE_BACKTOMENU=2;
        public const int RETURN_STATE_RESTARTLEVEL=3;
        
        
        /// <summary>
        /// Top edge of the title text. It starts at -200, above the screen, and is eased down to a
        /// target computed by each screen method.
        /// </summary>
        private float m_fDlgYPos;
        private Game1 m_Game;
        /// <summary>
        /// True while m_fTitleColorLerp is rising and false while it is falling, so the title
        /// colour pulses back and forth between two colours.
        /// </summary>
        private bool m_bTitleTextColorLerp = true;
        private float m_fTitleColorLerp;

        /// <summary>
        /// Horizontal slide offset for the bottom buttons. It decays toward 0, which moves the
        /// continue button in from the right and the back button in from the left.
        /// </summary>
        float m_fSelectOffsetX=55f;
		/// <summary>
		/// Region of m_TextureMainMenu drawn as the continue button. Its 45 by 43 size also sets
		/// the hit box and draw origin of the back button.
		/// </summary>
		Rectangle m_SelectBtnSrcRect = new Rectangle(222, 320, 45, 43);

        /// <summary>
        /// Press state that GlobalDefines.CheckBtnPress carries between frames through its ref
        /// parameter.
        /// </summary>
        private int m_ContinueBtnState;
        /// <summary>
        /// Draw scale of the continue button. It is set to 0.7 while the button is held and grows
        /// back by 0.075 per frame, up to 1.
        /// </summary>
        private float m_fSelectBtnScale;

        private int m_BackBtnState;
        private float m_fBackBtnScale;

		Rectangle m_BackBtnSrcRect=new Rectangle(140, 365, 45, 43);

        private float m_fTitleScale = 1f;


        /// <summary>
        /// Makes CheckHighScore run only once on the first frame after the title settles.
        /// InitGameComplete sets it back to true.
        /// </summary>
        bool m_bFirstTime = true;

        /// <summary>
        /// Number of characters of the game-complete description shown so far, which gives a
        /// typewriter effect.
        /// </summary>
        private int m_nGameCompleteTextLength;

        /// <summary>
        /// Screen step. On level complete, 0 waits for input, 1 fades to the next level and 15
        /// waits before switching. On game over, 1 fades to a restart and 2 fades to the menu. On
        /// game complete, 255 waits for input and 4095 fades out. Update sends the values 255 and
        /// 4095 to the game-complete screen, because both have their low 8 bits all set.
        /// </summary>
        private int m_State;
        /// <summary>
        /// Alpha of the black full-screen fade. It rises by 0.075 per frame, so it reaches 1 after
        /// 14 frames: 13 steps give 0.975 and 14 give 1.05.
        /// </summary>
        private float m_FadeOutAlpha;

        /// <summary>
        /// Alpha of the striped backdrop. RenderStripes raises it to 0.5, and each fade-out step
        /// raises it further by 0.15 per frame while it is below 1.
        /// </summary>
        private float m_fGridAlpha;

        private bool m_bUnlockedNewLevel;
        private float m_fNewLevelUnlockedTime;
        private string m_szUnlockedLevel;

        /// <summary>
        /// The game state captured once in the constructor. Later changes to _CurrentState do not
        /// change which screen Update shows.
        /// </summary>
        private GameState m_StateOfGame;
        private TouchCollection m_TouchCollection;

        public LevelComplete(Game1 game)
        {
            m_Game = game;
            m_fDlgYPos = -200;
            // The state must be read before the first Update, because Update branches on this
            // snapshot every frame.
            m_StateOfGame = m_Game.m_GameStats._CurrentState;
            m_bFirstTime = true;

            // This runs on construction whichever screen follows, but only UpdateLevelComplete
            // draws the unlock banner.
            InitUnlockedNewLevel();

            m_Game.EnableAds();
        }

        /// <summary>
        /// Stores the touches for the screen method to read, then dispatches. For example, m_State
        /// 15 gives 15 &amp; 255 = 15 and stays on level complete, while 255 and 4095 both give 255
        /// and go to game complete.
        /// </summary>
        public int Update(TouchCollection touchColl)
        {
            m_TouchCollection = touchColl;
            if (GameState.kState_GameOver == m_StateOfGame)
            {
                return UpdateGameOver();
            }
            if (GameState.kState_LevelComplete == m_StateOfGame)
            {
                // Checks the low 8 bits only, so the fade step 4095 stays on the game-complete
                // screen.
                if ((m_State & 255) != 255)
                {
                    return UpdateLevelComplete();
                }
                else
                {
                    return UpdateGameComplete();
                }
            }

            // level complete still by default
            return UpdateLevelComplete();            
        }

        /// <summary>
        /// Resets the fields that UpdateGameComplete animates, as the switch to the game-complete
        /// screen begins.
        /// </summary>
        private void InitGameComplete()
        {
            // Without this reset the title would stay where the level-complete screen left it. The
            // reset makes the new title drop in again from -200 and the continue button slide in
            // again from offset 55.
            m_fDlgYPos = -200;
            m_bFirstTime = true;

            m_fTitleColorLerp = 0f;
            m_bTitleTextColorLerp = true;

            m_fSelectOffsetX = 55f;

            // Clears any press carried over from the level-complete screen, so the touch that led
            // here cannot trigger the game-complete button.
            m_ContinueBtnState = 0;
            m_nGameCompleteTextLength = 0;
        }

        public int UpdateGameComplete()
        {
            Color clr = new Color(0f, 0f, 0f, m_fGridAlpha);
            RenderStripes(clr);

            string szTitle = AppResources.GAME_COMPLETE;
            // Centres the title at its current scale: half of the screen width minus the scaled
            // text width.
            float fTitleX = 0.5f * (m_Game.m_GameStats.SCREEN_WIDTH - m_Game.m_FontMainMenu.MeasureString(szTitle).X * m_fTitleScale);

            // A black copy offset by 2 pixels times the scale is drawn first as a drop shadow,
            // then the coloured title is drawn over it.
            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, szTitle, new Vector2(fTitleX + 2 * m_fTitleScale, m_fDlgYPos + 2 * m_fTitleScale), Color.Black, 0f, new Vector2(0f, 0f), m_fTitleScale, SpriteEffects.None, 0f);
            Color clrTitle = Color.Lerp(Color.DarkGoldenrod, Color.Gold, m_fTitleColorLerp);
            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, szTitle, new Vector2(fTitleX, m_fDlgYPos), clrTitle, 0f, new Vector2(0f, 0f), m_fTitleScale, SpriteEffects.None, 0f);

            string szText = AppResources.GAME_COMPLETED_DESC;

            int nLength = szText.Length;
            // Substring takes the count before the increment, so the first frame shows nothing and
            // each later frame shows one more character. Once the count passes the full length,
            // the next line clamps it so that the following Substring stays in range.
            szText = szText.Substring(0, m_nGameCompleteTextLength++);
            if (m_nGameCompleteTextLength >= nLength)
            {
                m_nGameCompleteTextLength = nLength;
            }

            // shadow
            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szText, new Vector2(fTitleX + 1f, m_fDlgYPos + 61f), Color.Black);
            // The description starts at the title's left edge, 60 pixels below it, so it moves
            // with the title as the title drops.
            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szText, new Vector2(fTitleX, m_fDlgYPos + 60f), Color.LightGoldenrodYellow);

            if (m_bTitleTextColorLerp)
            {
                // Rises in 20 frames at 0.05 per frame and falls in about 29 frames at 0.035 per
                // frame, so the brighter colour fades out more slowly than it fades in.
                m_fTitleColorLerp += 0.05f;
                if (m_fTitleColorLerp >= 1f)
                {
                    m_fTitleColorLerp = 1f;
                    m_bTitleTextColorLerp = !m_bTitleTextColorLerp;
                }
            }
            else
            {
                m_fTitleColorLerp -= 0.035f;
                if (m_fTitleColorLerp <= 0f)
                {
                    m_fTitleColorLerp = 0f;
                    m_bTitleTextColorLerp = !m_bTitleTextColorLerp;
                }
            }


            // update our title's ypos
            float fDesiredYPos = (m_Game.m_GameStats.SCREEN_HEIGHT_HALF) - 5 * m_Game.m_FontMainMenu.LineSpacing;
            // The game-complete target sits 5 font lines above the screen middle, two lines higher
            // than the other screens, which leaves room for the description.
            if (m_fDlgYPos < fDesiredYPos)
            {
                // Moves a tenth of the remaining distance plus 2 pixels per frame, so it cannot
                // stall short of the target. For example, with a target of 100 from -200, the
                // first step is 0.1 × 300 + 2 = 32, giving -168. It may overshoot slightly, and
                // the check above then stops any further movement.
                m_fDlgYPos += 0.1f * MathHelper.Distance(fDesiredYPos, m_fDlgYPos) + 2;
                // The scale follows the pulsing colour only while the title is still moving, and
                // it stays frozen at whatever value it had when the title arrived.
                m_fTitleScale = 1f + 0.3f * m_fTitleColorLerp;
            }


            // From 55 this gives 55 × 0.9 − 0.05 = 49.45, then about 44.46, and so on. The extra
            // 0.05 lets it reach the clamp at 0 instead of only approaching it.
            m_fSelectOffsetX = MathHelper.Clamp(m_fSelectOffsetX - 0.1f * m_fSelectOffsetX - 0.05f, 0, 100);
            Viewport viewport = m_Game.GraphicsDevice.Viewport;
            // At offset 0 the button's left edge sits 55 pixels from the viewport's right edge.
            // (int)(43 × 1.25) is 53, so its top sits 58 pixels above the bottom.
            Rectangle ContinueButton = new Rectangle((int)(viewport.Width - 45 + m_fSelectOffsetX - 10), m_Game.GraphicsDevice.Viewport.Height - (int)(m_SelectBtnSrcRect.Height * 1.25f) - 5, m_SelectBtnSrcRect.Width, m_SelectBtnSrcRect.Height);
            // The button is drawn about its centre so that scaling shrinks it in place. The hit
            // rectangle itself does not change with the scale.
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, new Vector2(ContinueButton.X + m_SelectBtnSrcRect.Width / 2, ContinueButton.Y + m_SelectBtnSrcRect.Height / 2), m_SelectBtnSrcRect, Color.White, 0, new Vector2(m_SelectBtnSrcRect.Width / 2, m_SelectBtnSrcRect.Height / 2), m_fSelectBtnScale , SpriteEffects.None, 0);
            m_fSelectBtnScale = MathHelper.Clamp(m_fSelectBtnScale + 0.075f, 0.7f, 1f);


            if (m_State != 4095)
            {
                // Unlike the other two screens, this one does not widen the hit box by 10 pixels.
                foreach (var touch in m_TouchCollection)
                {
                    Point curPoint = new Point((int)(touch.Position.X), (int)(touch.Position.Y));
                    Point prevPoint = new Point(0, 0);

                    TouchLocation prevLoc;
                    // A touch with no previous location is compared against (0, 0).
                    if (touch.TryGetPreviousLocation(out prevLoc))
                    {
                        prevPoint = new Point((int)(prevLoc.Position.X), (int)(prevLoc.Position.Y));
                    }

                    int nOldState = m_ContinueBtnState;
                    int result = GlobalDefines.CheckBtnPress(ref m_ContinueBtnState, prevPoint, curPoint, touch.State, ContinueButton);

                    // if we've just made the transitions to active, play sound. 
                    if (GlobalDefines.BTN_STATE_RELEASED == m_ContinueBtnState)
                    {
                        if (nOldState == GlobalDefines.BTN_STATE_NOACTION)
                        {
                            m_Game.m_SoundManager.PlayButtonBeep();
                        }
                        m_fSelectBtnScale = 0.7f;
                    }


                    if (GlobalDefines.BTN_STATE_RELEASED == result)
                    {
                        m_Game.m_SoundManager.PlayMenuSelect();

                        // 4095 keeps Update on this screen and stops further input, because from
                        // now on only the fade branch below runs.
                        m_State = 4095;
                        return RETURN_STATE_NOTHING;
                    }
                }
            }
            else
            {
                m_FadeOutAlpha += 0.075f;
                Rectangle FadeOutRect = new Rectangle(0, 0, m_Game.m_GameStats.SCREEN_WIDTH, m_Game.m_GameStats.SCREEN_HEIGHT);
                // The texture region at BTN_FRAME_HEALTH_BAR is stretched over the whole screen as
                // a solid fill, tinted black with the rising alpha.
                m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, FadeOutRect, m_Game.m_HudManager.m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(0f, 0f, 0f, m_FadeOutAlpha));
                if (m_fGridAlpha < 1f)
                {
                    m_fGridAlpha += 0.15f;
                }
                if (m_FadeOutAlpha >= 1f)
                {
                    // The game-complete screen only ever finishes with RETURN_STATE_NEXTLEVEL, and
                    // it does not check m_bPressedBack.
                    return LevelComplete.RETURN_STATE_NEXTLEVEL;
                }

                return RETURN_STATE_NOTHING;
            }

            return RETURN_STATE_NOTHING;
        }

        public int UpdateGameOver()
        {
            // The backdrop tint is red here instead of black.
            Color clr = new Color(0.8f, 0f, 0f, m_fGridAlpha);
            RenderStripes(clr);

            string szTitle = AppResources.GAME_OVER;
            float fTitleX = 0.5f * (m_Game.m_GameStats.SCREEN_WIDTH - m_Game.m_FontMainMenu.MeasureString(szTitle).X * m_fTitleScale);

            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, szTitle, new Vector2(fTitleX + 2 * m_fTitleScale, m_fDlgYPos + 2 * m_fTitleScale), Color.Black, 0f, new Vector2(0f, 0f), m_fTitleScale, SpriteEffects.None, 0f);
            Color clrTitle = Color.Lerp(Color.DarkRed, Color.OrangeRed, m_fTitleColorLerp);
            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, szTitle, new Vector2(fTitleX, m_fDlgYPos), clrTitle, 0f, new Vector2(0f, 0f), m_fTitleScale, SpriteEffects.None, 0f);

            if (m_bTitleTextColorLerp)
            {
                m_fTitleColorLerp += 0.05f;
                if (m_fTitleColorLerp >= 1f)
                {
                    m_fTitleColorLerp = 1f;
                    m_bTitleTextColorLerp = !m_bTitleTextColorLerp;
                }
            }
            else
            {
                m_fTitleColorLerp -= 0.035f;
                if (m_fTitleColorLerp <= 0f)
                {
                    m_fTitleColorLerp = 0f;
                    m_bTitleTextColorLerp = !m_bTitleTextColorLerp;
                }
            }


            // update our title's ypos
            float fDesiredYPos = (m_Game.m_GameStats.SCREEN_HEIGHT_HALF) - 3 * m_Game.m_FontMainMenu.LineSpacing;
            if (m_fDlgYPos < fDesiredYPos)
            {
                m_fDlgYPos += 0.1f * MathHelper.Distance(fDesiredYPos, m_fDlgYPos) + 2;
                m_fTitleScale = 1f + 0.3f * m_fTitleColorLerp;
            }
            else
            {
                // The high-score check waits until the title has settled, and m_bFirstTime keeps
                // it from running on every later frame.
                if (m_bFirstTime)
                {
                    m_bFirstTime = false;
                    CheckHighScore();
                }

                String missionScore = AppResources.MISSION_SCORE + m_Game.m_GameStats.m_ScoreLevel;
                String totalScore = AppResources.TOTAL_SCORE + m_Game.m_GameStats.m_Score;

                // fontPos.X is replaced before each draw. Only Y carries over, starting 1.75 title
                // lines below the title and moving down one HUD line per text line.
                Vector2 fontPos = new Vector2(100, m_fDlgYPos + 1.75f * m_Game.m_FontMainMenu.LineSpacing);

                float LineSpacing = m_Game.m_HudManager.m_FontHudMedium.LineSpacing;

                Color clr2 = Color.Wheat;

                fontPos.X = 0.5f * (m_Game.m_GameStats.SCREEN_WIDTH - m_Game.m_HudManager.m_FontHudMedium.MeasureString(missionScore).X);
                fontPos.Y += LineSpacing;
                m_Game.m_SpriteBatch.DrawString(m_Game.m_HudManager.m_FontHudMedium, missionScore, fontPos, clr2);

                fontPos.X = 0.5f * (m_Game.m_GameStats.SCREEN_WIDTH - m_Game.m_HudManager.m_FontHudMedium.MeasureString(totalScore).X);
                fontPos.Y += LineSpacing;
                m_Game.m_SpriteBatch.DrawString(m_Game.m_HudManager.m_FontHudMedium, totalScore, fontPos, clr2);

                // This advance has no effect after it, because fontPos is not used again.
                fontPos.Y += LineSpacing;

                m_fSelectOffsetX = MathHelper.Clamp(m_fSelectOffsetX - 0.1f * m_fSelectOffsetX - 0.05f, 0, 100);
                Viewport viewport = m_Game.GraphicsDevice.Viewport;
                Rectangle ContinueButton = new Rectangle((int)(viewport.Width - 45 + m_fSelectOffsetX - 10), m_Game.GraphicsDevice.Viewport.Height - (int)(m_SelectBtnSrcRect.Height * 1.25f) - 5, m_SelectBtnSrcRect.Width, m_SelectBtnSrcRect.Height);
                m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, new Vector2(ContinueButton.X + m_SelectBtnSrcRect.Width / 2, ContinueButton.Y + m_SelectBtnSrcRect.Height / 2), m_SelectBtnSrcRect, Color.White, 0, new Vector2(m_SelectBtnSrcRect.Width / 2, m_SelectBtnSrcRect.Height / 2), m_fSelectBtnScale, SpriteEffects.None, 0);
                m_fSelectBtnScale = MathHelper.Clamp(m_fSelectBtnScale + 0.075f, 0.7f, 1f);

                // At offset 0 the back button sits 10 pixels from the left edge, level with the
                // continue button. Both slide in together because they share m_fSelectOffsetX.
                Rectangle BackButton = new Rectangle((int)(-m_fSelectOffsetX + 10), m_Game.GraphicsDevice.Viewport.Height - (int)(m_SelectBtnSrcRect.Height * 1.25f) - 5, m_SelectBtnSrcRect.Width, m_SelectBtnSrcRect.Height);
                m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, new Vector2(BackButton.X + m_SelectBtnSrcRect.Width / 2, BackButton.Y + m_SelectBtnSrcRect.Height / 2), m_BackBtnSrcRect, Color.Red, 0, new Vector2(m_SelectBtnSrcRect.Width / 2, m_SelectBtnSrcRect.Height / 2), m_fBackBtnScale, SpriteEffects.None, 0);
                m_fBackBtnScale = MathHelper.Clamp(m_fBackBtnScale + 0.075f, 0.7f, 1f);


                // Buttons are drawn in every step, but touches are read only in step 0. This keeps
                // a second press from starting another fade.
                if (m_State == 0)
                {
                    // Grows each hit box by 10 pixels on every side, so a 45 by 43 button accepts
                    // touches over 65 by 63.
                    int n = 10;
                    ContinueButton.X -= n;
                    ContinueButton.Y -= n;
                    ContinueButton.Width += n * 2;
                    ContinueButton.Height += n * 2;

                    BackButton.X -= n;
                    BackButton.Y -= n;
                    BackButton.Width += n * 2;
                    BackButton.Height += n * 2;
                    
                    foreach (var touch in m_TouchCollection)
                    {

                        Point curPoint = new Point((int)(touch.Position.X), (int)(touch.Position.Y));
                        Point prevPoint = new Point(0, 0);

                        TouchLocation prevLoc;
                        if (touch.TryGetPreviousLocation(out prevLoc))
                        {
                            prevPoint = new Point((int)(prevLoc.Position.X), (int)(prevLoc.Position.Y));
                        }

                        int oldState = m_ContinueBtnState;
                        int result = GlobalDefines.CheckBtnPress(ref m_ContinueBtnState, prevPoint, curPoint, touch.State, ContinueButton);

                        // if we've just made the transitions to active, play sound. 
                        if (GlobalDefines.BTN_STATE_RELEASED == m_ContinueBtnState)
                        {
                            if (oldState == GlobalDefines.BTN_STATE_NOACTION)
                            {
                                m_Game.m_SoundManager.PlayButtonBeep();
                            }
                            m_fSelectBtnScale = 0.7f;
                        }


                        if (GlobalDefines.BTN_STATE_RELEASED == result)
                        {
                            m_Game.m_SoundManager.PlayMenuSelect();
                            m_State = 1;
                            // Returning here skips the remaining touches and the back-button check
                            // for this frame.
                            return RETURN_STATE_NOTHING;
                        }

                        oldState = m_BackBtnState;
                        result = GlobalDefines.CheckBtnPress(ref m_BackBtnState, prevPoint, curPoint, touch.State, BackButton);

                        // if we've just made the transitions to active, play sound. 
                        if (GlobalDefines.BTN_STATE_RELEASED == m_BackBtnState)
                        {
                            if (oldState == GlobalDefines.BTN_STATE_NOACTION)
                            {
                                m_Game.m_SoundManager.PlayButtonBeep();
                            }
                            m_fBackBtnScale = 0.7f;
                        }


                        if (GlobalDefines.BTN_STATE_RELEASED == result)
                        {
                            m_Game.m_SoundManager.PlayMenuSelect();
                            m_State = 2;
                            return RETURN_STATE_NOTHING;
                        }
                    }
                }
                else if (1 == m_State)
                {
                    m_FadeOutAlpha += 0.075f;
                    Rectangle FadeOutRect = new Rectangle(0, 0, m_Game.m_GameStats.SCREEN_WIDTH, m_Game.m_GameStats.SCREEN_HEIGHT);
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, FadeOutRect, m_Game.m_HudManager.m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(0f, 0f, 0f, m_FadeOutAlpha));
                    if (m_fGridAlpha < 1f)
                    {
                        m_fGridAlpha += 0.15f;
                    }
                    if (m_FadeOutAlpha >= 1f)
                    {
                        return LevelComplete.RETURN_STATE_RESTARTLEVEL;
                    }
                }
                else if (2 == m_State)
                {
                    m_FadeOutAlpha += 0.075f;
                    Rectangle FadeOutRect = new Rectangle(0, 0, m_Game.m_GameStats.SCREEN_WIDTH, m_Game.m_GameStats.SCREEN_HEIGHT);
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, FadeOutRect, m_Game.m_HudManager.m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(0f, 0f, 0f, m_FadeOutAlpha));
                    if (m_fGridAlpha < 1f)
                    {
                        m_fGridAlpha += 0.15f;
                    }
                    if (m_FadeOutAlpha >= 1f)
                    {
                        return LevelComplete.RETURN_STATE_BACKTOMENU;
                    }                    
                }
            }

            // This is checked after the screen logic, so a back press ends the screen even during
            // a fade or before the title arrives. A fade that finishes first returns before this
            // check.
            if (m_Game.m_bPressedBack)
            {
                return LevelComplete.RETURN_STATE_BACKTOMENU;
            }
            
            return RETURN_STATE_NOTHING;
        }


        public int UpdateLevelComplete()
        {
            Color clr = new Color(0f, 0f, 0f, m_fGridAlpha);
            RenderStripes(clr);

            string szTitle = AppResources.MISSION_COMPLETE;
            // Only the title text differs in trial mode. The trial case is handled again when the
            // fade ends.
            if (m_Game.m_GameStats.IsTrialMode)
            {
                szTitle = AppResources.TRIAL_COMPLETE;
            }

            float fTitleX = 0.5f * (m_Game.m_GameStats.SCREEN_WIDTH - m_Game.m_FontMainMenu.MeasureString(szTitle).X * m_fTitleScale);

            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, szTitle, new Vector2(fTitleX + 2 * m_fTitleScale, m_fDlgYPos + 2 * m_fTitleScale), Color.Black, 0f, new Vector2(0f, 0f), m_fTitleScale, SpriteEffects.None, 0f);
            Color clrTitle = Color.Lerp(Color.DarkGoldenrod, Color.Gold, m_fTitleColorLerp);
            m_Game.m_SpriteBatch.DrawString(m_Game.m_FontMainMenu, szTitle, new Vector2(fTitleX, m_fDlgYPos), clrTitle, 0f, new Vector2(0f, 0f), m_fTitleScale, SpriteEffects.None, 0f);

            if (m_bTitleTextColorLerp)
            {
                m_fTitleColorLerp += 0.05f;
                if (m_fTitleColorLerp >= 1f)
                {
                    m_fTitleColorLerp = 1f;
                    m_bTitleTextColorLerp = !m_bTitleTextColorLerp;
                }
            }
            else
            {
                m_fTitleColorLerp -= 0.035f;
                if (m_fTitleColorLerp <= 0f)
                {
                    m_fTitleColorLerp = 0f;
                    m_bTitleTextColorLerp = !m_bTitleTextColorLerp;
                }
            }

            
            // update our title's ypos
            float fDesiredYPos = (m_Game.m_GameStats.SCREEN_HEIGHT_HALF) - 3 * m_Game.m_FontMainMenu.LineSpacing;
            if (m_fDlgYPos < fDesiredYPos)
            {
                m_fDlgYPos += 0.1f * MathHelper.Distance(fDesiredYPos, m_fDlgYPos) + 2;
                m_fTitleScale = 1f + 0.3f * m_fTitleColorLerp;
            }
            else
            {
                // Outside trial mode, the high score is checked here only on the way into the
                // game-complete screen, in step 15 below.
                if (m_Game.m_GameStats.IsTrialMode && m_bFirstTime)
                {
                    m_bFirstTime = false;
                    CheckHighScore();
                }

                // Drawn only after the title settles, so the unlock banner's 3-second drop starts
                // from that moment.
                UpdateUnlockedNewLevel();

				// missionTime is built but never drawn. Only the mission and total scores appear.
				String missionTime=AppResources.MISSION_TIME+m_Game.m_GameStats.m_LevelTime;
				String missionScore=AppResources.MISSION_SCORE+m_Game.m_GameStats.m_ScoreLevel;
				String totalScore=AppResources.TOTAL_SCORE+m_Game.m_GameStats.m_Score;

                Vector2 fontPos = new Vector2(100, m_fDlgYPos + 1.75f * m_Game.m_FontMainMenu.LineSpacing);

				float LineSpacing=m_Game.m_HudManager.m_FontHudMedium.LineSpacing;

				Color clr2 = Color.Wheat;

				fontPos.X=0.5f * (m_Game.m_GameStats.SCREEN_WIDTH - m_Game.m_HudManager.m_FontHudMedium.MeasureString(missionScore).X);
				fontPos.Y+=LineSpacing;
				m_Game.m_SpriteBatch.DrawString(m_Game.m_HudManager.m_FontHudMedium, missionScore, fontPos, clr2);
				
				fontPos.X=0.5f * (m_Game.m_GameStats.SCREEN_WIDTH - m_Game.m_HudManager.m_FontHudMedium.MeasureString(totalScore).X);
				fontPos.Y+=LineSpacing;
				m_Game.m_SpriteBatch.DrawString(m_Game.m_HudManager.m_FontHudMedium, totalScore, fontPos, clr2);

                fontPos.Y += LineSpacing;

                m_fSelectOffsetX = MathHelper.Clamp(m_fSelectOffsetX - 0.1f * m_fSelectOffsetX - 0.05f, 0, 100);
                Viewport viewport = m_Game.GraphicsDevice.Viewport;
                Rectangle ContinueButton = new Rectangle((int)(viewport.Width - 45 + m_fSelectOffsetX - 10), m_Game.GraphicsDevice.Viewport.Height - (int) (m_SelectBtnSrcRect.Height * 1.25f) -5, m_SelectBtnSrcRect.Width, m_SelectBtnSrcRect.Height);
                m_Game.m_SpriteBatch.Draw(m_Game.m_TextureMainMenu, new Vector2(ContinueButton.X + m_SelectBtnSrcRect.Width / 2, ContinueButton.Y + m_SelectBtnSrcRect.Height / 2), m_SelectBtnSrcRect, Color.White, 0, new Vector2(m_SelectBtnSrcRect.Width / 2, m_SelectBtnSrcRect.Height / 2), m_fSelectBtnScale, SpriteEffects.None, 0);
                m_fSelectBtnScale = MathHelper.Clamp(m_fSelectBtnScale + 0.075f, 0.7f, 1f);


                if (m_State == 0)
                {
                    int n = 10;
                    ContinueButton.X -= n;
                    ContinueButton.Y -= n;
                    ContinueButton.Width += n * 2;
                    ContinueButton.Height += n * 2;
                    foreach (var touch in m_TouchCollection)
                    {

                        Point curPoint = new Point((int)(touch.Position.X), (int)(touch.Position.Y));
                        Point prevPoint = new Point(0, 0);

                        TouchLocation prevLoc;
                        if (touch.TryGetPreviousLocation(out prevLoc))
                        {
                            prevPoint = new Point((int)(prevLoc.Position.X), (int)(prevLoc.Position.Y));
                        }

                        int nOldState = m_ContinueBtnState;
                        int result = GlobalDefines.CheckBtnPress(ref m_ContinueBtnState, prevPoint, curPoint, touch.State, ContinueButton);

                        // if we've just made the transitions to active, play sound. 
                        if (GlobalDefines.BTN_STATE_RELEASED == m_ContinueBtnState)
                        {
                            if (nOldState == GlobalDefines.BTN_STATE_NOACTION)
                            {
                                m_Game.m_SoundManager.PlayButtonBeep();
                            }
                            m_fSelectBtnScale = 0.7f;
                        }


                        if (GlobalDefines.BTN_STATE_RELEASED == result)
                        {
                            m_Game.m_SoundManager.PlayMenuSelect();

                            // When Level + 1 reaches 4 (for example, finishing Level 3), the press
                            // leads to the game-complete screen instead of a fade. Otherwise step
                            // 0 becomes step 1.
                            if ((m_Game.m_GameStats.Level + 1) >= 4)
                            {
                                m_State = 15;
                            }
                            else
                            {
                                // m_State is always 0 here, so this gives 1.
                                m_State++;
                            }
                            

                            return RETURN_STATE_NOTHING;
                        }
                    }
                }
                else if (m_State == 1)
                {
                    m_FadeOutAlpha += 0.075f;
                    Rectangle FadeOutRect = new Rectangle(0, 0, m_Game.m_GameStats.SCREEN_WIDTH, m_Game.m_GameStats.SCREEN_HEIGHT);
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, FadeOutRect, m_Game.m_HudManager.m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], new Color(0f, 0f, 0f, m_FadeOutAlpha));
                    if (m_fGridAlpha < 1f)
                    {
                        m_fGridAlpha += 0.15f;
                    }
                    if (m_FadeOutAlpha >= 1f)
                    {
                        // In trial mode the purchase path is opened and the screen returns to the
                        // menu instead of loading the next level.
                        if (m_Game.m_GameStats.IsTrialMode)
                        {
                            // purchase
                            m_Game.m_GameStats.GetFullVersionIfTrial();

                            // trial mode, return straight to menu
                            return RETURN_STATE_BACKTOMENU;
                        }
                        else
                        {
                            return LevelComplete.RETURN_STATE_NEXTLEVEL;
                        } 
                    }
                }
                else if (m_State == 15)
                {

                    // The press just set the scale to 0.7, so this waits the 4 frames it takes to
                    // grow back (0.775, 0.85, 0.925, 1.0) before switching screens.
                    if (m_fSelectBtnScale >= 1f)
                    {
                        CheckHighScore();
                        InitGameComplete();
                        // From the next Update on, 255 routes every call to UpdateGameComplete,
                        // with the fields reset by InitGameComplete.
                        m_State = 255;
                        return RETURN_STATE_NOTHING;
                    }
                }
            }

            if (m_Game.m_bPressedBack)
            {
                return LevelComplete.RETURN_STATE_BACKTOMENU;
            }
            
            return RETURN_STATE_NOTHING;
        }

        /// <summary>
        /// Covers the screen with horizontal bands 2 pixels tall every 3 pixels, leaving a 1-pixel
        /// gap between them. Each call also fades the bands in by 0.025 until the alpha reaches
        /// 0.5, which takes 20 frames.
        /// </summary>
        private void RenderStripes(Color clr)
        {
            for (int y = 0; y < m_Game.m_GameStats.SCREEN_HEIGHT; y += 3)
            {
                Rectangle rect = new Rectangle(0, y, m_Game.m_GameStats.SCREEN_WIDTH, 2);
                m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rect, m_Game.m_HudManager.m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR], clr);
            }

            if (m_fGridAlpha < 0.5f)
            {
                m_fGridAlpha += 0.025f;
            }
        }

        private void InitUnlockedNewLevel()
        {
            // The next level is unlocked only when it is past the highest unlocked level and a
            // mission name exists for it. For example, with Level 2, m_LevelUnlocked 2 and five
            // mission names, next is 3, so 3 > 2 and 5 > 3 unlock one more level.
            int nNextLevel = m_Game.m_GameStats.Level + 1;
            if (nNextLevel > m_Game.m_GameStats.m_LevelUnlocked && MainMenu.m_szMissionNames.Count() > nNextLevel)
            {
                // Raises the unlocked count by exactly one, and saves it at once, before any
                // screen is drawn.
                m_Game.m_GameStats.m_LevelUnlocked++;
                m_Game.m_GameStats.SavePreferences();
                m_bUnlockedNewLevel = true;
                m_fNewLevelUnlockedTime = 0f;
                m_szUnlockedLevel = MainMenu.m_szMissionNames[nNextLevel];
            }
        }

        private void UpdateUnlockedNewLevel()
        {
            if (m_bUnlockedNewLevel)
            {
                // Time grows by 1/15 per frame, so it reaches 3 after 45 frames and then stops.
                if (m_fNewLevelUnlockedTime < 3f)
                {
                    m_fNewLevelUnlockedTime += 1f / 15f;
                }

                // Uses the title's pulse value, so the banner flashes in step with the title.
                Color unlockedClr = Color.Lerp(Color.LightGreen, Color.Yellow, m_fTitleColorLerp);

                string szText = AppResources.UNLOCKED_NEW_MISSION;
                Vector2 unlockedPos = new Vector2(0, 0);
                unlockedPos.X = m_Game.m_GameStats.SCREEN_WIDTH_HALF - 0.5f * m_Game.m_FontGeneralText.MeasureString(szText).X;
                // Y runs from -25 to about 35 (−25 + 3 × 20), so the banner drops in from above
                // the top edge. The mission name is drawn one line below it.
                unlockedPos.Y = -25 + m_fNewLevelUnlockedTime * 20;
                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, szText, unlockedPos, unlockedClr);

				unlockedPos.X=m_Game.m_GameStats.SCREEN_WIDTH_HALF - 0.5f * m_Game.m_FontGeneralText.MeasureString(m_szUnlockedLevel).X;
				unlockedPos.Y+=m_Game.m_FontGeneralText.LineSpacing;
                m_Game.m_SpriteBatch.DrawString(m_Game.m_FontGeneralText, m_szUnlockedLevel, unlockedPos, unlockedClr);
            }
        }

        private void CheckHighScore()
        {
            // The name prompt appears only when the stats report a new high score. The current
            // username is offered as the default text.
            if (m_Game.m_GameStats.WouldBeNewHighScore())
            {
                try
                {
                    // This call returns at once, and the entered name arrives later in
                    // GetHighScoreName. Any exception from opening the keyboard is swallowed, so
                    // the screen carries on without a prompt.
                    Guide.BeginShowKeyboardInput(PlayerIndex.One,
                    AppResources.ENTER_NAME_SHORT, 
                    AppResources.ENTER_NAME_LONG,
                    m_Game.m_GameStats.m_szUsername, GetHighScoreName, "GetText for Input PlayerOne");
                }
                catch (System.Exception)
                {

                }
            }
        }

        private void GetHighScoreName(IAsyncResult result)
        {

            try
            {
                // A null name means no text came back. In that case the default player name is
                // stored, saved and used as the high-score name.
                string szName = Guide.EndShowKeyboardInput(result);
                if (null != szName)
                {
                    // Names over 20 characters are cut to 20.
                    if (szName.Length > 20)
                    {
                        szName = szName.Remove(20);
                    }

                    // Names under 3 characters are dropped without saving, which leaves the
                    // username and the high-score name unchanged.
                    if (szName.Length < 3)
                    {
                        return;
                    }

                    m_Game.m_GameStats.m_szUsername = szName;
                }
                else
                {
                    m_Game.m_GameStats.m_szUsername = AppResources.PLAYER;
                }

                // Saving comes before SetNewHighscoreName, so the stored preferences already hold
                // the name that the high-score entry takes.
                m_Game.m_GameStats.SavePreferences();
                m_Game.m_GameStats.SetNewHighscoreName();
            }
            catch (System.Exception)
            {
                // On failure only the in-memory username is reset. Nothing is saved, and no
                // high-score name is set.
                m_Game.m_GameStats.m_szUsername = AppResources.PLAYER;
            }
        }
    }
}
