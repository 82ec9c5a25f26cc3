/*
 * Runs the shared boss logic and one concrete boss that stands on the floor at the right edge of
 * the screen. InitBoss resets energy, the health-bar animation and the helper-enemy slots, fills
 * the sprite source rectangles and turns scrolling off; BossEntity_2 calls it first in its
 * constructor and then sets its own position and slot count. Each frame the base Update shows a
 * pulsing warning and reports the boss as collidable only after BOSS_DYING_TIME; after that
 * BossEntity_2 draws its sprite and runs a state machine on m_State and the shared timer m_fTime.
 * CollisionCheck takes energy per kind of hit, scaled by difficulty, and at zero moves the boss to
 * the dying state, whose fade-out ends in OnBossDead. Helper enemies occupy a fixed array of slots
 * that are marked active on spawn and freed through TellBossEnemyHasDied.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;    // for TouchCollection
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace Damaged
{
    /// <summary>
    /// Base for bosses: holds the sprite and state constants, energy and health-bar values, and a
    /// fixed pool of helper-enemy slots; BossEntity_2 overrides Update and CollisionCheck and
    /// relies on InitBoss having run.
    /// </summary>
    public class BossEntity_Base
    {
        //
        // SPRITES
        //

        // WALL
        public const int SPRITE_BOSS_WALL_X = 808;
        /// <summary>
        /// Each sprite group is X, Y, width and height of a source rectangle; InitBoss packs every
        /// group into the m_BossSpriteSrcRects entry of the matching frame index, and BossEntity_2
        /// draws those rectangles from m_TextureEffects.
        /// </summary>
        public const int SPRITE_BOSS_WALL_Y = 0;
        public const int SPRITE_BOSS_WALL_WIDTH = 0x5e;
        public const int SPRITE_BOSS_WALL_HEIGHT = 0x136;

        // ROCKET
        public const int SPRITE_BOSS_ROCKET_X = 903;
        public const int SPRITE_BOSS_ROCKET_Y = 0x30;
        public const int SPRITE_BOSS_ROCKET_WIDTH = 0x79;
        public const int SPRITE_BOSS_ROCKET_HEIGHT = 0x106;

        // BOSS 2
        public const int SPRITE_BOSS_HOVER_X = 810;
        public const int SPRITE_BOSS_HOVER_Y = 0x2EF;
        public const int SPRITE_BOSS_HOVER_WIDTH = 0xd6;
        public const int SPRITE_BOSS_HOVER_HEIGHT = 0x4a;

        // BOSS 1
        public const int SPRITE_BOSS_TOP1_X = 520;
        public const int SPRITE_BOSS_TOP1_Y = 0x90;
        public const int SPRITE_BOSS_TOP1_WIDTH = 0x11a;
        public const int SPRITE_BOSS_TOP1_HEIGHT = 0x41;
        public const int SPRITE_BOSS_TOP2_X = 520;
        public const int SPRITE_BOSS_TOP2_Y = 210;
        public const int SPRITE_BOSS_TOP2_WIDTH = 0xce;
        public const int SPRITE_BOSS_TOP2_HEIGHT = 0x3e;
        public const int SPRITE_BOSS_BLOCK_X = 0x143;
        public const int SPRITE_BOSS_BLOCK_Y = 0x365;
        public const int SPRITE_BOSS_BLOCK_WIDTH = 0x5e;
        public const int SPRITE_BOSS_BLOCK_HEIGHT = 0x6b;
        public const int SPRITE_BOSS_LASER_X = 809;
        public const int SPRITE_BOSS_LASER_Y = 0x33B;
        public const int SPRITE_BOSS_LASER_WIDTH = 0x54;
        public const int SPRITE_BOSS_LASER_HEIGHT = 0x8e;

        public const int SPRITE_BOSS_BOMBDROPPER_X = 0x3be;
        public const int SPRITE_BOSS_BOMBDROPPER_Y = 0x273;
        public const int SPRITE_BOSS_BOMBDROPPER_WIDTH = 0x3f;
        public const int SPRITE_BOSS_BOMBDROPPER_HEIGHT = 0x1c;

        public const int SPRITE_BOSS_RIGHTCANNON_X = 0x3C5;
        public const int SPRITE_BOSS_RIGHTCANNON_Y = 0x291;
        public const int SPRITE_BOSS_RIGHTCANNON_WIDTH = 0x37;
        public const int SPRITE_BOSS_RIGHTCANNON_HEIGHT = 0x20;

        public const int SPRITE_BOSS_TOPCANNON_X = 0x3C4;
        public const int SPRITE_BOSS_TOPCANNON_Y = 0x2B5;
        public const int SPRITE_BOSS_TOPCANNON_WIDTH = 0x37;
        public const int SPRITE_BOSS_TOPCANNON_HEIGHT = 0x1e;

        public const int SPRITE_BOSS_BLOCKLASER_X = 0x3E1;
        public const int SPRITE_BOSS_BLOCKLASER_Y = 0x18B;
        public const int SPRITE_BOSS_BLOCKLASER_WIDTH = 0x1d;
        public const int SPRITE_BOSS_BLOCKLASER_HEIGHT = 0xac;

        //---------------------------
        // NICE GLOBAL ENUMS!!!!!
        //---------------------------
        // SPRITE FRAMES
        public const int BOSS_WALL_FRAME = 0;
        public const int BOSS_ROCKET_FRAME = 1;
        public const int BOSS_HOVER_FRAME = 2;
        public const int BOSS_TOP1_FRAME = 3;
        public const int BOSS_TOP2_FRAME = 4;
        public const int BOSS_BLOCK_FRAME = 5;
        public const int BOSS_LASER_FRAME = 6;
        public const int BOSS_BOMBDROPPER_FRAME = 7;
        public const int BOSS_RIGHTCANNON_FRAME = 8;
        public const int BOSS_TOPCANNON_FRAME = 9;
        public const int BOSS_BLOCK_LASER_FRAME = 10;
        /// <summary>
        /// One past the last frame index and the length of m_BossSpriteSrcRects, so a new frame
        /// needs an index below this count and the count raised with it.
        /// </summary>
        public const int BOSS_NUM_FRAMES = 11;

        // BOSS STATES
        public const int BOSS_STATE_INTRO = 0;
        /// <summary>
        /// Game-over, dying and dead sit far above the small sequential states a subclass counts up
        /// from BOSS_STATE_INTRO (BossEntity_2 uses INTRO and INTRO + 1), so they stay clear of
        /// them.
        /// </summary>
        public const int BOSS_STATE_GAMEOVER = 0xffff00;
        public const int BOSS_STATE_DYING = 0xfffff0;
        public const int BOSS_STATE_DEAD = 0xffffff;

        // DEFINES
        public const float BOSS1_ENERGY = 5f;
        /// <summary>
        /// BOSS_DYING_TIME also sets the length of the warning phase in the base Update, and
        /// BOSS_DYING_ALPHA_STEP doubles as a damage amount in CollisionCheck and as the easing
        /// rate of the health bar.
        /// </summary>
        public const float BOSS_DYING_TIME = 3.5f;
        public const float BOSS_DYING_ALPHA_STEP = 0.05f;
        /// <summary>
        /// BossEntity_2 uses BOSS2_SPAWN_MAX both as its slot count and as the limit on active
        /// enemies it will spawn beside.
        /// </summary>
        public const int BOSS2_SPAWN_MAX = 2;
        public const int BOSS3_SPAWN_MAX = 5;
        // Spawner
        public const int MAX_ACTIVE_ENEMIES = 10;

        /// <summary>
        /// Fixed pool of helper-enemy slots; InitBoss puts a new ActiveEnemy in every entry, but
        /// the spawn and bookkeeping methods only scan the first m_MaxActiveEnemies of them.
        /// </summary>
        protected ActiveEnemy[] m_ActiveEnemies = new ActiveEnemy[MAX_ACTIVE_ENEMIES];

        /// <summary>
        /// Compared against the BOSS_STATE_* values and against subclass states counted up from
        /// BOSS_STATE_INTRO; SetState writes it from outside.
        /// </summary>
        public int m_State;
        protected float m_Alpha;
        protected float m_Energy;            // Current energy
        /// <summary>
        /// Set in InitBoss to 0.4 on easy, 0.7 on medium and 1.0 otherwise; CollisionCheck adds (1
        /// - modifier) of the damage on top, so lower values make the boss weaker.
        /// </summary>
        protected float m_EnergyDifficultyModifier;
        // Health bar
        private float m_EnergyInitial;
        /// <summary>
        /// Starts at 0 in InitBoss, so the bar visibly fills up while the boss arrives.
        /// </summary>
        private float m_EnergyVisual;       // Current energy seen onscreen, moving down to energy
        private float m_fHealthBarOffsetY;   // Y offset of the healthbar (for the spawning animation)

        /// <summary>
        /// Each hit sets this to 2 and BossEntity_2.Update decrements it once per call, which gives
        /// two frames of possible flashing.
        /// </summary>
        protected UInt16 m_BossHit;          // Frames duration for displaying boss as hit
        /// <summary>
        /// Shared timer: the base Update counts the warning phase with it and resets it to 0 at the
        /// end, after which BossEntity_2 reuses it as intro delay, spawn countdown and dying clock.
        /// </summary>
        protected float m_fTime;
        /// <summary>
        /// Countdown for UpdateEnemySpawner; InitBoss does not set it, so it starts at the field
        /// default of 0 and the first call spawns at once.
        /// </summary>
        protected float m_fSpawnTimer;
        /// <summary>
        /// Count of leading slots in use; InitBoss sets 0 and a subclass raises it afterwards.
        /// </summary>
        protected UInt16 m_MaxActiveEnemies;

        /// <summary>
        /// False during the warning phase; the base Update sets it to true once the phase ends, and
        /// only InitBoss sets it back to false.
        /// </summary>
        public bool m_bCollidable;

        /// <summary>
        /// Number of warning sounds played; the next sound waits until m_fTime passes this count
        /// times 1.1.
        /// </summary>
        private int m_nWarningSoundCounter;

        protected Game1 m_Game;

        protected Rectangle[] m_BossSpriteSrcRects = new Rectangle[BOSS_NUM_FRAMES];


        public BossEntity_Base()
        {
        }

        public void SetState(int state)
        {
           m_State = state;
        }

        /// <summary>
        /// Sets m_Game, which every other method except the base CollisionCheck reads, so it has to
        /// run before them; subclasses call it at the start of their constructor.
        /// </summary>
        public void InitBoss(Game1 game)
        {
            m_Game = game;
            m_Alpha = 1;
            m_State = 0;
            m_BossHit = 0;
            m_fTime = 0;
            // The health bar divides by m_EnergyInitial, so both start equal here.
            m_Energy = m_EnergyInitial = BOSS1_ENERGY;
            m_EnergyVisual = 0;
            // The bar starts 13 pixels above its resting place; RenderBossHealth raises the offset
            // by 0.3 per call, so it reaches 0 after about 44 calls.
            m_fHealthBarOffsetY = -13f;

            m_Game.m_GameStats.bCanScroll = false;
            // Stays 0 until the subclass sets its own slot count after this method returns.
            m_MaxActiveEnemies = 0;

            for (int i = 0; i < m_ActiveEnemies.Count(); ++i)
            {
                m_ActiveEnemies[i] = new ActiveEnemy();
            }
            ClearActiveEnemies();

            // Store the number of bosses
            ++m_Game.m_EnemyManager.m_NumEnemiesEncountered;

            // Example: easy stores 0.4, and CollisionCheck then turns a damage multiplier of 1
            // into 1 + 1 * (1 - 0.4) = 1.6.
            if (GameStats.DIFFICULTY_EASY == m_Game.m_GameStats.m_Difficulty)
            {
                m_EnergyDifficultyModifier = 0.4f;
            }
            else if (GameStats.DIFFICULTY_MEDIUM == m_Game.m_GameStats.m_Difficulty)
            {
                m_EnergyDifficultyModifier = 0.7f;
            }
            else
            {
                m_EnergyDifficultyModifier = 1.0f;
            }

            // Hits are ignored by subclasses until the warning phase in Update finishes and sets
            // this back.
            m_bCollidable = false;
            m_nWarningSoundCounter = 0;

            // Source Quads

            m_BossSpriteSrcRects[BOSS_WALL_FRAME] = new Rectangle(SPRITE_BOSS_WALL_X, SPRITE_BOSS_WALL_Y, SPRITE_BOSS_WALL_WIDTH, SPRITE_BOSS_WALL_HEIGHT);
            // Entries are indexed by the BOSS_*_FRAME constants, one rectangle per sprite group
            // above.
            m_BossSpriteSrcRects[BOSS_ROCKET_FRAME] = new Rectangle(SPRITE_BOSS_ROCKET_X, SPRITE_BOSS_ROCKET_Y, SPRITE_BOSS_ROCKET_WIDTH, SPRITE_BOSS_ROCKET_HEIGHT);
            m_BossSpriteSrcRects[BOSS_HOVER_FRAME] = new Rectangle(SPRITE_BOSS_HOVER_X, SPRITE_BOSS_HOVER_Y, SPRITE_BOSS_HOVER_WIDTH, SPRITE_BOSS_HOVER_HEIGHT);
            m_BossSpriteSrcRects[BOSS_TOP1_FRAME] = new Rectangle(SPRITE_BOSS_TOP1_X, SPRITE_BOSS_TOP1_Y, SPRITE_BOSS_TOP1_WIDTH, SPRITE_BOSS_TOP1_HEIGHT);
            m_BossSpriteSrcRects[BOSS_TOP2_FRAME] = new Rectangle(SPRITE_BOSS_TOP2_X, SPRITE_BOSS_TOP2_Y, SPRITE_BOSS_TOP2_WIDTH, SPRITE_BOSS_TOP2_HEIGHT);
            m_BossSpriteSrcRects[BOSS_BLOCK_FRAME] = new Rectangle(SPRITE_BOSS_BLOCK_X, SPRITE_BOSS_BLOCK_Y, SPRITE_BOSS_BLOCK_WIDTH, SPRITE_BOSS_BLOCK_HEIGHT);
            m_BossSpriteSrcRects[BOSS_LASER_FRAME] = new Rectangle(SPRITE_BOSS_LASER_X, SPRITE_BOSS_LASER_Y, SPRITE_BOSS_LASER_WIDTH, SPRITE_BOSS_LASER_HEIGHT);
            m_BossSpriteSrcRects[BOSS_BOMBDROPPER_FRAME] = new Rectangle(SPRITE_BOSS_BOMBDROPPER_X, SPRITE_BOSS_BOMBDROPPER_Y, SPRITE_BOSS_BOMBDROPPER_WIDTH, SPRITE_BOSS_BOMBDROPPER_HEIGHT);
            m_BossSpriteSrcRects[BOSS_RIGHTCANNON_FRAME] = new Rectangle(SPRITE_BOSS_RIGHTCANNON_X, SPRITE_BOSS_RIGHTCANNON_Y, SPRITE_BOSS_RIGHTCANNON_WIDTH, SPRITE_BOSS_RIGHTCANNON_HEIGHT);
            m_BossSpriteSrcRects[BOSS_TOPCANNON_FRAME] = new Rectangle(SPRITE_BOSS_TOPCANNON_X, SPRITE_BOSS_TOPCANNON_Y, SPRITE_BOSS_TOPCANNON_WIDTH, SPRITE_BOSS_TOPCANNON_HEIGHT);
            m_BossSpriteSrcRects[BOSS_BLOCK_LASER_FRAME] = new Rectangle(SPRITE_BOSS_BLOCKLASER_X, SPRITE_BOSS_BLOCKLASER_Y, SPRITE_BOSS_BLOCKLASER_WIDTH, SPRITE_BOSS_BLOCKLASER_HEIGHT);
        }

        /// <summary>
        /// End of the dying fade: marks the boss dead and counts it as killed, the counterpart of
        /// the encounter count raised in InitBoss.
        /// </summary>
        public void OnBossDead()
        {
            m_State = BOSS_STATE_DEAD;
            m_Game.m_EnemyManager.m_NumEnemiesKilled++;
        }

        /// <summary>
        /// Returns false while the warning phase is still running, which BossEntity_2 takes as the
        /// signal to skip drawing and logic for that frame; draws into m_SpriteBatch, so it must be
        /// called while the batch is begun.
        /// </summary>
        public virtual bool Update()
        {
            if (!m_bCollidable)
            {
                if (m_Game.m_GameStats.m_bPaused)
                {
                    // While paused the timer does not advance and no warning text is drawn this
                    // frame.
                    return m_bCollidable;
                }
                m_fTime += GlobalDefines.CT_INV;
                String strWarning = AppResources.WARNING;
                // The frame counter times 10, wrapped into degrees, drives a sine pulse: frame 9
                // gives 90 degrees and sin 1, so full red; frame 18 gives 180 degrees and sin 0,
                // so gold.
                int nDegrees = (int)(m_Game.m_GameStats.m_FrameCounter*10) % 360;
                float degree = (float)System.Math.Sin(GlobalDefines.DEGREES_TO_RADIANS(nDegrees));
                // Centers the text horizontally by subtracting its measured width from the screen
                // width and halving; the Y position is fixed at 9.
                Vector2 pos = new Vector2(((m_Game.m_GameStats.SCREEN_WIDTH - m_Game.m_HudManager.m_FontHudBig.MeasureString(strWarning).X)*0.5f), 9);
                float fAbsDegree = (float)System.Math.Abs(degree);
                Color col = Color.Lerp(Color.Gold, Color.Red, fAbsDegree);
                m_Game.m_SpriteBatch.DrawString(m_Game.m_HudManager.m_FontHudBig, strWarning, pos, col);

                // With the counter at 0 the first sound plays on the first unpaused frame, then
                // again once m_fTime passes 1.1, 2.2 and 3.3, so four sounds fit before the 3.5
                // limit.
                if (m_nWarningSoundCounter * 1.1f < m_fTime)
                {
                    m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_Overheat);
                    m_nWarningSoundCounter++;
                }

                // Hands over to the subclass: the timer is reset so its states start counting from
                // 0, and from now on the method returns true.
                if (m_fTime > BOSS_DYING_TIME)
                {
                    m_fTime = 0;
                    m_bCollidable = true;
                }
            }
            
            return m_bCollidable;
        }

        /// <summary>
        /// The base boss takes no hits; BossEntity_2 supplies the real test.
        /// </summary>
        public virtual bool CollisionCheck(CollisionTest pCollision)
        {
            return false;
        }

        /// <summary>
        /// Called once per frame; animates both the slide of the bar and the eased energy value, so
        /// calling it more often speeds both up.
        /// </summary>
        public void RenderBossHealth()
        {
            // The bar slides up by 0.2 per call once energy is gone and down by 0.3 per call
            // otherwise, always clamped between -100 and 0.
            if ((m_Energy <= 0) || (m_EnergyInitial <= 0))
            {
                m_fHealthBarOffsetY = MathHelper.Clamp(m_fHealthBarOffsetY-0.2f, -100f, 0f);
            }
            else
            {
                m_fHealthBarOffsetY = MathHelper.Clamp(m_fHealthBarOffsetY+0.3f, -100f, 0f);
            }

            // Uses the eased value from the previous call, so the drawn fill lags one step behind
            // the update below.
            float fHealthNormalized = (m_EnergyVisual/m_EnergyInitial);
            // Rises with a step of 1% of the gap plus 0.01 (from 0 toward 5 the first step is
            // 0.06); falls by 5% of the gap each call (visual 5, energy 4 gives 4.95).
            if (m_EnergyVisual < m_Energy)
            {
                m_EnergyVisual += (0.01f * (m_Energy-m_EnergyVisual)) + 0.01f;
            }
            else
            {
                m_EnergyVisual -= BOSS_DYING_ALPHA_STEP * (m_EnergyVisual - m_Energy);
            }

            Color color = new Color(5, 5, 5, 1f);
            float fYStart = 3;

            // A bar 120 HUD-scaled pixels wide, centered on the screen (left edge at half the
            // width minus 60 times the scale), 9 pixels tall, 3 pixels down plus the slide offset.
            Rectangle dest_rect = new Rectangle((int)((m_Game.m_GameStats.SCREEN_WIDTH*0.5f) - (60 * m_Game.m_HudManager.m_fHUDScale)), (int)(fYStart + m_fHealthBarOffsetY), (int)(120 * m_Game.m_HudManager.m_fHUDScale), 9);

            Rectangle dest_rect_end1 = new Rectangle(dest_rect.X + 1, dest_rect.Y, HudManager.BTN_FRAME_HEALTH_BAR_RIGHT_WIDTH, HudManager.BTN_FRAME_HEALTH_BAR_RIGHT_HEIGHT);   // Left end
            // The end piece is moved to the right edge, overlapping the bar by one pixel.
            dest_rect_end1.X = dest_rect.X + dest_rect.Width - 1;
            dest_rect_end1.Width = HudManager.BTN_FRAME_HEALTH_BAR_RIGHT_WIDTH;
            
            // Render bar ending 1
            m_Game.m_SpriteBatch.Draw(
                m_Game.m_TextureEffects,
                dest_rect_end1,
                m_Game.m_HudManager.m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR_RIGHT],
                Color.White
            );
            // Render bar background
            m_Game.m_SpriteBatch.Draw(
               m_Game.m_TextureEffects,
               dest_rect,
               m_Game.m_HudManager.m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR],
               Color.White
            );

            // Render full bar
            dest_rect.X++;
            // Insets the fill by one pixel on every side so the background frame stays visible
            // around it.
            dest_rect.Y++;
            dest_rect.Width -= 2;
            dest_rect.Height -= 2;

            // Example: at HUD scale 1 the inner width is 118, and half health gives a fill 59
            // pixels wide.
            float fBarrWidth = dest_rect.Width * fHealthNormalized;
            dest_rect.Width = (int)fBarrWidth;
            // Fades from green at full health through (0.5, 0.5, 0) at half to red at zero, always
            // at 0.8 alpha.
            color = new Color(1.0f - fHealthNormalized, fHealthNormalized, 0, 0.8f);

            m_Game.m_SpriteBatch.Draw(
               m_Game.m_TextureEffects,
               dest_rect,
               m_Game.m_HudManager.m_SpriteSrcRects[(int)BtnFrames.BTN_FRAME_HEALTH_BAR],
               color
            );
 
        }


        /// <summary>
        /// Frees the first active slot among the first m_MaxActiveEnemies whose ID matches; an
        /// inactive match or an unknown ID changes nothing.
        /// </summary>
        public void TellBossEnemyHasDied(UInt32 enemyID)
        {
            for (int i = 0; i < m_MaxActiveEnemies; ++i)
            {
                if (m_ActiveEnemies[i].ID == enemyID)
                {
                    if (m_ActiveEnemies[i].active == true)
                    {
                        m_ActiveEnemies[i].active = false;
                        break;
                    }
                }
            }


        }

        /// <summary>
        /// Marks only the first m_MaxActiveEnemies slots inactive; later entries are left
        /// untouched.
        /// </summary>
        public void ClearActiveEnemies()
        {
            for (int i = 0; i < m_MaxActiveEnemies; ++i)
            {
                m_ActiveEnemies[i].active = false;
            }
        }

        /// <summary>
        /// Counts m_fSpawnTimer down once per call and, when it reaches zero, fills the first free
        /// slot and returns, so at most one enemy spawns per call; with every slot taken the timer
        /// stays at or below zero and the spawn is retried on the next call.
        /// </summary>
        public void UpdateEnemySpawner()
        {
            m_fSpawnTimer -= GlobalDefines.CT_INV;
            if (m_fSpawnTimer <= 0)
            {
                for (int i = 0; i < m_MaxActiveEnemies; ++i)
                {
                    if (m_ActiveEnemies[i].active == false)
                    {
                        m_ActiveEnemies[i].active = true;

                        // X is 350 minus RandomNumber(100); Y alternates by slot parity, 1 for
                        // even slots and 46 for odd ones.
                        uint position = SequenceManager.ENEMY_POS_X((uint)(350 - m_Game.RandomNumber(100))) |
                                        SequenceManager.ENEMY_POS_Y((uint)(1f + (i%2) * 45f));

                        // Flags start at 0x20000000 plus RandomNumber(30); bit 0x100 is added
                        // unless RandomNumber(100) comes out below 30, and bit 0x100000 when a
                        // second roll is below 50.
                        uint eFlags = (uint)(0x20000000 + m_Game.RandomNumber(30));
                        eFlags |= m_Game.RandomNumber(100) < 30 ? 0u : 0x100u;

                        uint power = 0;
                        if (m_Game.RandomNumber(100) < 50)
                        {
                            power |= 0x100000;
                        }
                        eFlags |= power;

                        // The ID returned by the enemy manager is kept in the slot so
                        // TellBossEnemyHasDied can match it later.
                        m_ActiveEnemies[i].ID = m_Game.m_EnemyManager.SpawnEnemy(eFlags, 0, position);
                        TankAEntity pEnemy = m_Game.m_EnemyManager.GetEnemyPtrThroughID((int)m_ActiveEnemies[i].ID);
                        // A spawned enemy whose weapon does no damage and whose behavior type is
                        // 0x100 has its behavior type reset to 0.
                        if ((pEnemy != null) && 
                            (pEnemy.m_WeaponSetup.fDamageItDoes == 0) && 
                            (pEnemy.m_BehaviorType == 0x100) )
                        {
                            pEnemy.m_BehaviorType = 0;
                        }

                        // Next spawn delay: 8, 4 or 2 plus RandomNumber(10) tenths on easy, medium
                        // and hard, so a roll of 3 on easy gives 8.3.
                        if ((GameStats.DIFFICULTY_EASY == m_Game.m_GameStats.m_Difficulty))
                        {
                            m_fSpawnTimer = 8f + m_Game.RandomNumber(10) * 0.1f;
                        }
                        else if ((GameStats.DIFFICULTY_MEDIUM == m_Game.m_GameStats.m_Difficulty))
                        {
                            m_fSpawnTimer = 4f + m_Game.RandomNumber(10) * 0.1f;
                        }
                        else if ((GameStats.DIFFICULTY_HARD == m_Game.m_GameStats.m_Difficulty))
                        {
                            m_fSpawnTimer = 2f + m_Game.RandomNumber(10) * 0.1f;
                        }

                        // Stops after one spawn so the remaining free slots wait for later timer
                        // expiries.
                        return;
                    }
                }
            }
        }

    }



    /// <summary>
    /// Boss that slides in from the right edge, spawns helper enemies from two slots at alternating
    /// heights, and fades out in a burst of explosions when its energy runs out.
    /// </summary>
    public class BossEntity_2 : BossEntity_Base
    {

        //
        // Boss 2
        //
 
        private const float WALL_TARGET_Y = 50;

        private const float BOSS2_ENERGY = 5f;

        /// <summary>
        /// Top-left of the rocket sprite; drawing, hit boxes and dying explosions are all placed
        /// relative to it.
        /// </summary>
        private Vector2 m_BossCoord = new Vector2(0,0);
        
        private UInt32 m_EnemyID = 0;

        private Int32 m_CurSpawnIdx = 0;

        /// <summary>
        /// Candidate enemy types for spawns; 0x2000001E fills 9 of the 15 entries, so with a
        /// uniform pick it comes up 9 times in 15.
        /// </summary>
        private readonly UInt32[] gBoss2EnemyTypes = new UInt32[]{
        0x20000011,
        0x20000012,
        0x20000013,
        0x20000014,
        0x20000015,
        0x20000016,
        0x2000001E,
        0x2000001E,
        0x2000001E,
        0x2000001E,
        0x2000001E,
        0x2000001E,
        0x2000001E,
        0x2000001E,
        0x2000001E,
        };

        /// <summary>
        /// Calls InitBoss before touching m_Game, then places the boss 10 pixels past the right
        /// edge of the screen.
        /// </summary>
        public BossEntity_2(Game1 game)
        {
            InitBoss(game);
            m_BossCoord.X = (float)(m_Game.m_GameStats.SCREEN_WIDTH) + 10;
            // Puts the bottom of the sprite on the visual floor: screen height minus floor height
            // minus sprite height.
            m_BossCoord.Y = m_Game.m_GameStats.SCREEN_HEIGHT - m_Game.m_ScrollLayersManager.m_VISUAL_FLOOR_HEIGHT - SPRITE_BOSS_ROCKET_HEIGHT;

            m_MaxActiveEnemies = BOSS2_SPAWN_MAX;

            // Starts spawning from a random one of the two slots.
            m_CurSpawnIdx = m_Game.RandomNumber(m_MaxActiveEnemies);
        }

        public override bool Update()
        {
            // During the warning phase the boss is neither drawn nor updated.
            if (!base.Update())
            {
                return false;
            }

            // Drawn every frame at the current fade alpha, including while dying.
            Rectangle rocketRect = new Rectangle((int)m_BossCoord.X, (int)m_BossCoord.Y, SPRITE_BOSS_ROCKET_WIDTH, SPRITE_BOSS_ROCKET_HEIGHT);
            Color color = new Color(1, 1, 1, m_Alpha);
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rocketRect, m_BossSpriteSrcRects[BOSS_ROCKET_FRAME], color);
            // For two updates after a hit the sprite is drawn a second time with additive blending
            // on odd frames, which makes it flash.
            if (m_BossHit > 0)
            {
                if ((m_Game.m_GameStats.m_FrameCounter & 1) == 1)
                {
                    // The additive draw needs its own batch, so the running batch is ended and
                    // later restarted as Deferred with NonPremultiplied blending for the draws
                    // that follow.
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rocketRect, m_BossSpriteSrcRects[BOSS_ROCKET_FRAME], color);
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                }

                m_BossHit--;
            }


            switch (m_State)
            {
                case BOSS_STATE_INTRO:
                {
                    // Moves left one pixel per unpaused update from 10 pixels past the edge until
                    // the full sprite width (121) is on screen, 131 steps in all, then switches to
                    // the spawn state.
                    if ((m_BossCoord.X > m_Game.m_GameStats.SCREEN_WIDTH - SPRITE_BOSS_ROCKET_WIDTH) && (!m_Game.m_GameStats.m_bPaused))
                    {
                        m_BossCoord.X--;
                        if (m_BossCoord.X <= m_Game.m_GameStats.SCREEN_WIDTH - SPRITE_BOSS_ROCKET_WIDTH)
                        {
                            m_State++;                   
                            // A first spawn delay of 0 to 0.9, in steps of 0.1, from a freshly
                            // created Random.
                            m_fTime = (new Random().Next(10)) * 0.1f;
                        }

                        m_fTime += GlobalDefines.CT_INV;
                    }

                    break;
                }
                
                case (BOSS_STATE_INTRO + 1):
                {
                    
                    if (!m_Game.m_GameStats.m_bPaused)
                    {
                        m_fTime -= GlobalDefines.CT_INV;
                    }

                    // Spawns only when the countdown has run out and the enemy manager reports no
                    // more than BOSS2_SPAWN_MAX active enemies.
                    if ((m_fTime <= 0) && (m_Game.m_EnemyManager.GetNumActiveEnemies() <= BOSS2_SPAWN_MAX))
                    {


                        Boolean bWasActive = false;
                        // If the current slot is busy, steps forward through the slots, wrapping
                        // to 0, looking for a free one.
                        if (m_ActiveEnemies[m_CurSpawnIdx].active == true)
                        {
                            Boolean bFound = false;
                            bWasActive = true;
                            // Check for inactive ones
                            for (int i = 0; i < m_MaxActiveEnemies; ++i)
                            {
                                if (++m_CurSpawnIdx >= m_MaxActiveEnemies)
                                {
                                    m_CurSpawnIdx = 0;
                                }

                                if (m_ActiveEnemies[m_CurSpawnIdx].active == false)
                                {
                                    bFound = true;
                                    break;
                                }
                            }


                            if (!bFound)
                            {
                                // With every slot busy this break leaves the whole switch; the
                                // timer stays at or below zero, so the search repeats next update.
                                break;
                            }
                        }

                        // X is 440 minus RandomNumber(50); the Y band depends on the slot.
                        uint spawnPos = SequenceManager.ENEMY_POS_X((uint)(440 - m_Game.RandomNumber(50)));

                        // Slot 0 spawns high (5 plus RandomNumber(3)) and other slots low (50 plus
                        // RandomNumber(5)).
                        if (m_CurSpawnIdx == 0)
                        {
                            // upper one
                            spawnPos |= SequenceManager.ENEMY_POS_Y((uint)(5 + m_Game.RandomNumber(3)));
                        }
                        else
                        {
                            // bottom one
                            spawnPos |= SequenceManager.ENEMY_POS_Y((uint)(50 + m_Game.RandomNumber(5)));
                        }

                        int enemyTypesNum = gBoss2EnemyTypes.Count();
                        // Seeded with the frame counter, so two spawns on the same frame count
                        // pick the same table entry.
                        int randomIndex = (new Random((int)(m_Game.m_GameStats.m_FrameCounter))).Next(enemyTypesNum);

                        // Now create it
                        UInt32 eFlags = gBoss2EnemyTypes[randomIndex];
                        // Bit 0x100 is always set here, unlike the base spawner, which leaves it
                        // off 30% of the time.
                        eFlags |= 0x100;

                        // Set power ups
                        UInt32 power = 0;
                        // The thresholds 20, 40, 60 and 80 split RandomNumber(100) into five
                        // bands, each adding a different power value.
                        int powerRand = m_Game.RandomNumber(100);
                        if (powerRand < 20)
                        {
                            power = 0x700000;
                        }
                        else if (powerRand < 40)
                        {
                            power = 0x800000;
                        }
                        else if (powerRand < 60)
                        {
                            power = 0xA00000;
                        }
                        else if (powerRand < 80)
                        {
                            power = 0x600000;
                        }
                        else
                        {
                            power = 0x200000;
                        }

                        eFlags |= power;

                        // Spawn the enemy
                        m_ActiveEnemies[m_CurSpawnIdx].ID = m_Game.m_EnemyManager.SpawnEnemy(eFlags, 0, spawnPos);
                        // Marked active so the slot search and TellBossEnemyHasDied can see it.
                        m_ActiveEnemies[m_CurSpawnIdx].active = true;

                        // Set the next spawner index
                        if (!bWasActive)
                        {
                            // Only a spawn into the slot originally pointed at advances the index;
                            // after a search it stays on the slot just filled, and the next spawn
                            // searches on from there.
                            if (++m_CurSpawnIdx >= m_MaxActiveEnemies)
                            {
                                m_CurSpawnIdx = 0;
                            }
                        }
           
                        // Set spawner
                        if (GameStats.DIFFICULTY_EASY == m_Game.m_GameStats.m_Difficulty)
                        {
                            // Same delays as the base spawner: 8, 4 or 2 plus RandomNumber(10)
                            // tenths by difficulty.
                            m_fTime = 8f + m_Game.RandomNumber(10) * 0.1f;
                        }
                        else if (GameStats.DIFFICULTY_MEDIUM == m_Game.m_GameStats.m_Difficulty)
                        {
                            m_fTime = 4f + m_Game.RandomNumber(10) * 0.1f;
                        }
                        else if (GameStats.DIFFICULTY_HARD == m_Game.m_GameStats.m_Difficulty)
                        {
                            m_fTime = 2f + m_Game.RandomNumber(10) * 0.1f;
                        }
                    }

                    break;
                }

                // Reached from CollisionCheck with m_fTime reset; explosions run throughout, and
                // the fade starts only after BOSS_DYING_TIME.
                case BOSS_STATE_DYING:
                {
                    if (!m_Game.m_GameStats.m_bPaused)
                    {
                        m_fTime += GlobalDefines.CT_INV;
                        if (m_fTime > BOSS_DYING_TIME)
                        {
                            // Falls by 0.05 per update, so the fade from 1 to 0 takes 20 updates
                            // before OnBossDead moves the state out of this switch.
                            m_Alpha -= BOSS_DYING_ALPHA_STEP;
                            if (m_Alpha <= 0)
                            {
                                m_Alpha = 0;
                                // This is the end of the boss
                                OnBossDead();
                            }
                        }
   
                        // Boss is dying
                        int nNum = 3 + m_Game.RandomNumber(3);

                        // Create the explosion
                        float xTarget = m_BossCoord.X + (52 - 6);
                        // Each update spawns 3 plus RandomNumber(3) explosions in a strip from 46
                        // pixels right of the sprite's left edge and RandomNumber(52) wide,
                        // anywhere down the sprite's height.
                        float yTarget = m_BossCoord.Y;
                        for (int i = 0; i < nNum; ++i)
                        {
                            // Stops adding explosions for this update once more than 18 are
                            // already active.
                            if (m_Game.m_ExplosionManager.m_NumActiveExplosions > 18)
                            {
                                break;
                            }

                            // Radius 30 plus RandomNumber(10), used for both width and height of
                            // the explosion.
                            float rad = 30 + m_Game.RandomNumber(10);
                            Vector4 position = new Vector4(
                                                    xTarget + m_Game.RandomNumber(52),
                                                    yTarget + m_Game.RandomNumber(SPRITE_BOSS_ROCKET_HEIGHT),
                                                    rad, rad);
                            m_Game.m_ExplosionManager.ActivateExplosion(position, ExplosionManager.EXPLOSION_TYPE_5, false);
                        }
                    }
     
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the hit kind consumes the projectile (types 0, 2, 7 and any type
        /// without its own case); types 1, 4 and 6 still return false even when they land.
        /// </summary>
        public override bool CollisionCheck(CollisionTest pCollision)
        {
            Boolean bHaveCollided = false;

            // Type 5 is ignored entirely, and so is everything once energy has reached zero.
            if ((pCollision.type != 5) && (m_Energy > 0))
            {
                // Check for the rocket level
                Rectangle boundingRect = new Rectangle((int)m_BossCoord.X, (int)m_BossCoord.Y, (int)(0.683f * 128), (int)(0.683f * 289));
                Boolean boundary = false;

                // The point is tested against a wide box at the sprite's top-left, 87 by 197
                // pixels (0.683 times 128 and 289, truncated), and failing that against a strip 32
                // pixels wide and the full sprite height, 56 pixels to the right.
                Point pt = new Point((int)pCollision.pos.X, (int)pCollision.pos.Y);
                if (boundingRect.Contains(pt))
                {
                    boundary = true;
                }
                else
                {
                    // Check for the thin level
                    boundingRect = new Rectangle((int)(m_BossCoord.X + 56f), (int)m_BossCoord.Y, (int)(0.683f * 47), SPRITE_BOSS_ROCKET_HEIGHT);
                    if (boundingRect.Contains(pt))
                    {
                        boundary = true;
                    }
                }

                if (boundary)
                {
                    // The gun does damage
                    Boolean bActivateExplosion = true;
                    // Calculate the damage it has to do
                    float energyMultiplier = 1.0f;
                    // In the intro state the multiplier drops to 0.05, so hits there do a
                    // twentieth of the normal damage.
                    if (m_State == BOSS_STATE_INTRO)
                    {
                        energyMultiplier = BOSS_DYING_ALPHA_STEP; // This has to increase a lot, there are lots of bullets on this phase
                    }

                    // Add difficulty based damage
                    energyMultiplier += energyMultiplier * (1 - m_EnergyDifficultyModifier);

                    // Example: on easy a normal-state multiplier becomes 1.6, so a type 7 hit
                    // removes 0.16 energy of the initial 5.
                    switch (pCollision.type)
                    {
                        // Damage grows with the machine-gun ammo selection: a selection of 3 gives
                        // 0.05 + 0.01 * 3 * 1.33 = 0.0899 before the multiplier; the flash is only
                        // restarted if it has already finished.
                        case 0:
                        {
                            // damage the boss
                            m_Energy -= (BOSS_DYING_ALPHA_STEP + (0.01f * (m_Game.m_GameStats.GetAmmoSelection(0) * 1.33f))) * energyMultiplier; // Machinegun0 level
                            if (m_BossHit < 1)
                            {
                                m_BossHit = 2;
                            }
                            bActivateExplosion = false;
                            bHaveCollided = true;
                            // Add for effect
                            m_Game.m_Robot.AddRicochet(pCollision.pos);
                            // Kill the bullet
                            m_Game.m_Robot.DeactivateMachineGun(pCollision.param);
                            break;
                        }

                        // Takes 0.3 scaled energy and always restarts the flash, but leaves the
                        // projectile alone.
                        case 1: // Machinegun1
                        {
                            // damage the boss
                            m_Energy -= 0.3f * energyMultiplier;
                            m_BossHit = 2;
                            break;
                        }

                        // Removes the laser shot and takes 0.05 scaled energy.
                        case 2:
                        {
                            // Kill the bullet
                            m_Game.m_Robot.DeactivateSimpleLaser(pCollision.param);
                            bHaveCollided = true;

                            m_Energy -=  BOSS_DYING_ALPHA_STEP * energyMultiplier;
                            m_BossHit = 2;
                            break;
                        }


                        // Removes the round and takes 0.1 scaled energy.
                        case 7:
                        {
                            // Kill the round
                            m_Game.m_Robot.DeactivateBigRound(pCollision.param);
                            bHaveCollided = true;

                            m_Energy -= 0.1f * energyMultiplier;
                            m_BossHit = 2;
                            break;
                        }

                        // A tiny 0.001 per contact, with no explosion and no projectile removal.
                        case 6:
                        {
                            // damage the boss
                            m_Energy -= 0.001f*energyMultiplier;
                            if (m_BossHit < 1)
                            {
                                m_BossHit = 2;
                            }
                            bActivateExplosion = false;
                            break;
                        }
           
                        // No damage and no flash change; m_BossHit may still be positive from an
                        // earlier hit.
                        case 4:
                        {
                            break;
                        }

                        // Every other type takes 0.01 scaled energy and counts as a consuming hit.
                        default:
                        {
                            m_Energy -= 0.01f* energyMultiplier;
                            m_BossHit = 2;
                            bHaveCollided = true;
                            break;
                        }
                    }

                    // Runs whenever the flash counter is positive, including leftover flashes from
                    // earlier hits.
                    if (m_BossHit > 0)
                    {
                        if (m_Energy > 0)
                        {
                            // A hit explosion of size 50 plus RandomNumber(5) appears only when
                            // the case allows it and the flash counter is at its fresh value of 2.
                            if (bActivateExplosion == true && m_BossHit == 2)
                            {
                                int rand = m_Game.RandomNumber(5);
                                Vector4 position = new Vector4(pCollision.pos.X, pCollision.pos.Y, 50 + rand, 50 + rand);
                                m_Game.m_ExplosionManager.ActivateExplosion(position, ExplosionManager.EXPLOSION_TYPE_6, false);
                            }
                        }
                        else if (m_State != BOSS_STATE_INTRO)
                        {
                            // Start the agony
                            m_State = BOSS_STATE_DYING;
                            // In the intro state reaching zero energy does not start dying here;
                            // otherwise the timer resets so the dying state counts BOSS_DYING_TIME
                            // from this hit, and the kill goes to this weapon type.
                            m_fTime = 0;
                            m_Game.m_GameStats.IncrementWpnKills(pCollision.type);
                        }
                    }

                 
                }
            }

            // False for misses, for types 5 and 4, and once energy is gone.
            return bHaveCollided;
        }

    }
  

}
