/*
 * Drives the third boss, a single hovering sprite. It starts above the screen, bobs in place while
 * enemies spawn, flies off in a random direction and resets, and finally explodes and fades once
 * its energy is gone. Update advances a state machine held in m_State, adds the hover's speed to
 * its position, steps its opacity transition, then draws a trail of up to 20 fading ghost copies
 * and the hover itself. CollisionCheck deals damage only while the effect state is off, which is
 * when the hover is fully opaque, and it switches to the dying state at zero energy. Update draws
 * through the shared SpriteBatch, so a batch must already be open when it is called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Damaged
{
    public class BossEntity_3 : BossEntity_Base
    {
        private const int BOSS3_NUM_FADE = 20;
        /// <summary>
        /// Per-frame opacity change during effect transitions; it is also reused as a small
        /// movement and energy factor below.
        /// </summary>
        private const float ALPHA_STEP = 0.1f;

        /// <summary>
        /// Effect states of the hover. Only OFF lets CollisionCheck register hits.
        /// </summary>
        private const int BOSS3_EFFECT_STATE_OFF = 0;
        private const int BOSS3_EFFECT_STATE_GOING_ON = 1;
        private const int BOSS3_EFFECT_STATE_ON = 2;
        private const int BOSS3_EFFECT_STATE_GOING_OFF = 3;


        private const int BOSS_STATE_SHOOTING_IDLE = 1;
        private const int BOSS_STATE_SHOOTING_LEFT = 2;
        private const int BOSS_STATE_SHOOTING_UPDOWN = 3;


        private const int BOSS_STATE_FLYOFF_RIGHT = 20;
        private const int BOSS_STATE_FLYOFF_LEFT = 21;
        private const int BOSS_STATE_FLYOFF_TOP = 22;

        private const float MAX_SPEED_X = 15f;
        private const float MAX_SPEED_Y = 5f;

        private const float SPEED_X_STEP = 0.2f;
        private const float SPEED_Y_STEP = 0.2f;

        /// <summary>
        /// Starting Y before scaling; ResetVars multiplies it by the robot scale.
        /// </summary>
        private float BOSS3_INITIAL_Y = (0f - 74f);
        private const float BOSS3_Y_TARGET1 = 48.84f;
        private const float HOVER_FLY_OFF_TIME = 5f;
        private float WALL_TARGET_Y;
        private float BOSS3_INITIAL_X;

        /// <summary>
        /// Rotation limit of 10 degrees in radians, about 0.1745. The bob uses 0.3 of it, about
        /// 0.052.
        /// </summary>
        private readonly float MAX_ROTATION = MathHelper.ToRadians(10f);


        private Vector2 m_BossCoord;
        /// <summary>
        /// Sprite size of 214 by 74 scaled by the robot scale. It serves as the draw rectangle, the
        /// hit rectangle and the explosion area.
        /// </summary>
        private Vector2 m_HoverSize;

        private Hover m_Hover = new Hover();
        /// <summary>
        /// Ghost copies left along the hover's path. A slot is free when its effect alpha is 0 or
        /// less.
        /// </summary>
        private Hover[] m_HoverFade = new Hover[20];

        public BossEntity_3(Game1 game)
        {
            InitBoss(game);
            
            // With a screen width of 800 and scale 1, the next line gives 800 - 214 - 20 = 566, so
            // the hover's right edge sits 20 pixels from the screen edge.
            WALL_TARGET_Y = m_Game.m_GameStats.SCREEN_HEIGHT - 47;
            BOSS3_INITIAL_X = m_Game.m_GameStats.SCREEN_WIDTH - 214 * m_Game.m_Robot.m_fScale - 20;

            m_HoverSize = new Vector2(214 * m_Game.m_Robot.m_fScale,
                                              74 * m_Game.m_Robot.m_fScale);

            m_fSpawnTimer = 0;
            m_MaxActiveEnemies = 3;

            // ResetVars reads BOSS3_INITIAL_X and m_HoverSize, so it must run after they are set.
            ResetVars();

            // Mirrors the modifier around 1: 0.8 becomes 1.2 and 1.2 becomes 0.8. Every energy
            // loss in CollisionCheck is multiplied by it.
            m_EnergyDifficultyModifier = 1f + (1f - m_EnergyDifficultyModifier);
        }

        /// <summary>
        /// Puts the hover back at its start point above the screen with a fresh, empty ghost pool
        /// and zero speed, and returns both state machines to 0. It is used by the constructor and
        /// by each fly-off state once the hover is off screen.
        /// </summary>
        private void ResetVars()
        {
            m_BossCoord.X = BOSS3_INITIAL_X;
            m_BossCoord.Y = BOSS3_INITIAL_Y * m_Game.m_Robot.m_fScale;

            m_Hover.m_Coord.X = m_BossCoord.X;
            m_Hover.m_Coord.Y = m_BossCoord.Y;
            m_Hover.m_bEffectOn = true;
            m_Hover.m_EffectAlpha = 1f;
            m_Hover.m_StandardAlpha = 0f;
            // Starting at GOING_ON with standard alpha 0 means the first HandleEffectState clamps
            // standard alpha up to 0.2 and switches to ON at once.
            m_Hover.m_EffectState = BOSS3_EFFECT_STATE_GOING_ON;
            m_Hover.m_fRotation = 0f;

            for (int i = 0; i < BOSS3_NUM_FADE; i++)
            {
                m_HoverFade[i] = new Hover(); 
                m_HoverFade[i].m_StandardAlpha = 0f;
                m_HoverFade[i].m_EffectAlpha = 0f;
            }

            m_Hover.m_Speed.X = 0f;
            m_Hover.m_Speed.Y = 0f;

            m_Hover.m_State = 0;
            m_State = 0;
        }

        /// <summary>
        /// On difficulty 2 the hover may not stay or return while the robot's X plus 0.3 times its
        /// Z component is past the middle of the screen. Every other difficulty always allows it.
        /// </summary>
        private bool HoverCanBeThere()
        {
            if (m_Game.m_GameStats.m_Difficulty == 2)
            {
                if (m_Game.m_Robot.m_PosSize.X + m_Game.m_Robot.m_PosSize.Z * 0.3f > m_Game.m_GameStats.SCREEN_WIDTH_HALF)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Returns false without moving or drawing when the base update fails. While paused, the
        /// state machine and movement are skipped, but the trail and the hover are still drawn.
        /// </summary>
        public override bool Update()
        {
            if (base.Update() == false)
            {
                return false;
            }

            if (!m_Game.m_GameStats.m_bPaused)
            {
                switch (m_State)
                {
                    // Entry state. A smaller Y means higher on screen, so while the hover is below
                    // the target it speeds upward. With a positive scale, the reset Y of -74 times
                    // scale is already above 48.84, so the first frame takes the else branch.
                    case 0:
                      
                        if (m_Hover.m_Coord.Y > BOSS3_Y_TARGET1)
                        {
                            m_Hover.m_Speed.Y -= SPEED_X_STEP;

                            m_Hover.m_fRotation = 3f * (float)Math.Sin(MathHelper.ToRadians((m_Game.m_GameStats.m_FrameCounter * 6) % 360));

                            m_Hover.m_EffectState = BOSS3_EFFECT_STATE_GOING_ON;
                        }
                        else
                        {
                            // Going off raises standard alpha back to 1 over about eight frames,
                            // which makes the boss hittable.
                            m_Hover.m_EffectState = BOSS3_EFFECT_STATE_GOING_OFF;

                            m_State = BOSS_STATE_SHOOTING_IDLE + m_Game.RandomNumber(3);
                            m_fTime = 0f;

                            // This assignment decides the state the hover enters after reaching
                            // the target.
                            m_State = BOSS_STATE_SHOOTING_UPDOWN;
                        }
                        break;
                    case BOSS_STATE_SHOOTING_UPDOWN:
                        case BOSS_STATE_SHOOTING_LEFT:
                        // Sways with a 60-frame period (6 degrees per frame) and nudges X by a
                        // tenth of the rotation, so the sprite drifts slightly with its tilt.
                        m_Hover.m_fRotation = 0.3f * MAX_ROTATION * (float)Math.Sin(MathHelper.ToRadians((m_Game.m_GameStats.m_FrameCounter * 6) % 360));
                        m_Hover.m_Coord.X -= m_Hover.m_fRotation * ALPHA_STEP;
                       
                        // Bobbing: it accelerates downward until Y passes 38.84, then upward until
                        // Y falls below 18.84. Momentum carries it somewhat past both limits.
                        if (m_Hover.m_State == 0)
                        {
                            m_Hover.m_Speed.Y += SPEED_X_STEP;
                            if (m_Hover.m_Coord.Y > BOSS3_Y_TARGET1 - 10f)
                            {
                                m_Hover.m_State = 1;
                            }
                        }
                        else
                        {
                            m_Hover.m_Speed.Y -= SPEED_X_STEP;
                            if (m_Hover.m_Coord.Y < BOSS3_Y_TARGET1 - 30f)
                            {
                                m_Hover.m_State = 0;
                            }
                        }

                        DecideToMoveOff();
                        
                        UpdateEnemySpawner();
                        break;


                    case BOSS_STATE_SHOOTING_IDLE:
                        m_Hover.m_fRotation = 0.3f * MAX_ROTATION * (float)Math.Sin(MathHelper.ToRadians((m_Game.m_GameStats.m_FrameCounter * 6) % 360));

                        // Eases both speed axes toward zero, so the hover settles after arriving
                        // with momentum.
                        StopSpeed();

                        {
                            // The value is the rotation in degrees, not a cosine. A 3-degree tilt
                            // moves X by 0.3 and Y by 0.6 pixels in that frame.
                            float cos = MathHelper.ToDegrees(m_Hover.m_fRotation);

                            m_Hover.m_Coord.X -= cos * ALPHA_STEP;
                            m_Hover.m_Coord.Y -= cos * SPEED_X_STEP;
                        }

                        DecideToMoveOff();

                        UpdateEnemySpawner();
                        break;

                    // Fly-off states accelerate the hover off one side while enemies keep
                    // spawning. Once it is past the edge it resets only if HoverCanBeThere allows
                    // it; otherwise it waits off screen and tries again each frame.
                    case BOSS_STATE_FLYOFF_RIGHT:
                        if (m_Hover.m_Coord.X < m_Game.m_GameStats.SCREEN_WIDTH + 250)
                        {
                            m_Hover.m_Speed.X += SPEED_X_STEP;
                            m_Hover.m_Speed.Y += SPEED_X_STEP * 0.3f;

                            // Tilts a little further each frame, clamped to plus or minus 10
                            // degrees.
                            m_Hover.m_fRotation = MathHelper.Clamp(m_Hover.m_fRotation - MathHelper.ToRadians(SPEED_X_STEP), -MAX_ROTATION, MAX_ROTATION);
                        }
                        else  if (HoverCanBeThere())
                        {
                            ResetVars();
                        }

                        UpdateEnemySpawner(); 
                        break;

                    case BOSS_STATE_FLYOFF_LEFT:
                        if (m_Hover.m_Coord.X > (0 - m_HoverSize.X - 150))
                        {
                            m_Hover.m_Speed.X -= SPEED_X_STEP * 1.5f;
                            m_Hover.m_Speed.Y -= SPEED_X_STEP * 0.3f;

                            m_Hover.m_fRotation = MathHelper.Clamp(m_Hover.m_fRotation + MathHelper.ToRadians(SPEED_X_STEP), -MAX_ROTATION, MAX_ROTATION);
                        }
                        else  if (HoverCanBeThere())
                        {
                            ResetVars();
                        }

                        UpdateEnemySpawner(); 
                        break;

                    case BOSS_STATE_FLYOFF_TOP:
                        // The limit uses the unscaled start Y, giving -74 - 150 = -224.
                        if (m_Hover.m_Coord.Y > (BOSS3_INITIAL_Y - 150))
                        {
                            m_Hover.m_Speed.Y -= SPEED_X_STEP;

                            m_Hover.m_fRotation = MAX_ROTATION * 0.3f * (float)Math.Sin(MathHelper.ToRadians((m_Game.m_GameStats.m_FrameCounter * 6) % 360));
                        }
                        else  if (HoverCanBeThere())
                        {
                              ResetVars();
                        }

                        UpdateEnemySpawner(); 
                        break;

                    // Dying: the boss stays hittable-state off, drifts right and slowly upward,
                    // eases its tilt back toward level by 0.1 degree per frame, and spawns
                    // explosions every frame.
                    case BOSS_STATE_DYING:

                        m_fTime += GlobalDefines.CT_INV;
                      

                        m_Hover.m_EffectState = BOSS3_EFFECT_STATE_OFF;

                        m_Hover.m_Speed.X += 0.020000001f;
                        m_Hover.m_Speed.Y -= 0.010000001f;

                        m_Hover.m_Speed.X = MathHelper.Clamp(m_Hover.m_Speed.X, -MAX_SPEED_X, MAX_SPEED_X);
                        // Upward speed is held to half the normal limit here. The general clamp
                        // after the switch leaves this range unchanged.
                        m_Hover.m_Speed.Y = MathHelper.Clamp(m_Hover.m_Speed.Y, -MAX_SPEED_Y * 0.5f, MAX_SPEED_Y);

                        if (m_Hover.m_fRotation > 0)
                        {
                            m_Hover.m_fRotation -= MathHelper.ToRadians(ALPHA_STEP);
                        }
                        else  if (m_Hover.m_fRotation < 0)
                        {
                             m_Hover.m_fRotation += MathHelper.ToRadians(ALPHA_STEP);
                        }

                        m_Hover.m_fRotation = MathHelper.Clamp(m_Hover.m_fRotation, -MAX_ROTATION, MAX_ROTATION);

                        // The explosion count comes from RandomNumber(6) added to 4. The loop
                        // stops adding once more than 18 explosions are active.
                        int nExplosions = 4 + m_Game.RandomNumber(6);
                        float xPos = m_Hover.m_Coord.X;
                        float yPos = m_Hover.m_Coord.Y + (m_HoverSize.Y * 0.25f);
                        for (int i = 0; i < nExplosions; i++)
                        {
                            if (m_Game.m_ExplosionManager.m_NumActiveExplosions > 18)
                            {
                                break;
                            }

                            float rad = 30 + m_Game.RandomNumber(10);

                            // Scatters explosions across the hover's width and the upper half of
                            // its height, starting a quarter of the way down.
                            Vector4 pos = new Vector4(xPos + m_Game.RandomNumber((int)m_HoverSize.X), yPos + m_Game.RandomNumber((int)(m_HoverSize.Y * 0.5f)), rad, rad);
                            m_Game.m_ExplosionManager.ActivateExplosion(pos, ExplosionManager.EXPLOSION_TYPE_5, false);
                        }

                        // After the dying time passes, the hover fades out and OnBossDead is
                        // called once standard alpha reaches 0.
                        if (m_fTime > BOSS_DYING_TIME)
                        {
                            m_Hover.m_StandardAlpha -= BOSS_DYING_ALPHA_STEP;
                            if (m_Hover.m_StandardAlpha <= 0)
                            {
                                m_Hover.m_StandardAlpha = 0;
                                OnBossDead();
                            }
                        }
                        break;
                }

                // Clamps speed to plus or minus 15 horizontally and 5 vertically for every state
                // before adding it to the position.
                m_Hover.m_Speed.X = MathHelper.Clamp(m_Hover.m_Speed.X, -MAX_SPEED_X, MAX_SPEED_X);
                m_Hover.m_Speed.Y = MathHelper.Clamp(m_Hover.m_Speed.Y, -MAX_SPEED_Y, MAX_SPEED_Y);

                m_Hover.m_Coord.X += m_Hover.m_Speed.X;
                m_Hover.m_Coord.Y += m_Hover.m_Speed.Y;

                HandleEffectState(m_Hover);
            }

            // The flag means no ghost may be spawned this frame. It starts false only in the entry
            // and fly-off states, and pausing sets it to true, so at most one ghost is spawned per
            // unpaused frame.
            bool hoverEffectOn = !IsEffectOn();

            if (m_Game.m_GameStats.m_bPaused)
            {
                hoverEffectOn = true;
            }
            for (int i = 0; i < BOSS3_NUM_FADE; i++)
            {
                if (m_HoverFade[i].m_EffectAlpha <= 0f)
                {
                    if (hoverEffectOn)
                    {
                        continue;
                    }
                    // A new ghost copies the hover's current position and tilt and starts at alpha
                    // 0.95.
                    m_HoverFade[i].m_Coord.X = m_Hover.m_Coord.X;
                    m_HoverFade[i].m_Coord.Y = m_Hover.m_Coord.Y;

                    m_HoverFade[i].m_fRotation = m_Hover.m_fRotation;
                    m_HoverFade[i].m_EffectAlpha = 0.95f;
                    m_HoverFade[i].m_StandardAlpha = 0f;

                    hoverEffectOn = true;
                }
                else
                {
                    Color col = new Color(1f, 1f, 1f, m_HoverFade[i].m_EffectAlpha);
                    Rectangle destRect = new Rectangle((int)m_HoverFade[i].m_Coord.X, (int)m_HoverFade[i].m_Coord.Y, (int)m_HoverSize.X, (int)m_HoverSize.Y);
                    
                    // Ghosts are drawn before the hover, so in a deferred batch the hover appears
                    // on top of its trail.
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destRect, m_BossSpriteSrcRects[BOSS_HOVER_FRAME],
                                              col, m_HoverFade[i].m_fRotation, new Vector2(0f, 0f), SpriteEffects.None, 1f);
                    if (!m_Game.m_GameStats.m_bPaused)
                    {
                        // Ghosts fade only while the game is unpaused; a ghost that reaches 0
                        // frees its slot.
                        m_HoverFade[i].m_EffectAlpha = MathHelper.Clamp(m_HoverFade[i].m_EffectAlpha - BOSS_DYING_ALPHA_STEP, 0, 1.0f);
                    }
                }
            }
            RenderHover(m_Hover);

            return true;
        }



        /// <summary>
        /// Ignores hits while the hover is fading in or out, for collision type 5, and once energy
        /// is already gone. The test checks the point against the unrotated hover rectangle. Every
        /// hit inside it returns true, including type 4, which deals no damage.
        /// </summary>
        public override bool CollisionCheck(CollisionTest pCollision)
        {
            bool bRet = false;

            if (m_Hover.m_EffectState != BOSS3_EFFECT_STATE_OFF)
            {
                return bRet;
            }

            if (pCollision.type != 5 && m_Energy > 0)
            {
                Rectangle collRect = new Rectangle((int)m_Hover.m_Coord.X, (int)m_Hover.m_Coord.Y, (int)m_HoverSize.X, (int)m_HoverSize.Y);
                if (collRect.Contains(new Point ((int)pCollision.pos.X, (int)pCollision.pos.Y)))
                {
                    bRet = true;
                    bool bAlpha = false;
                    switch (pCollision.type)
                    {
                        case 0:
                            // Damage rises with the chosen ammo level: level 3 adds 0.01 × 3 ×
                            // 1.33 = 0.0399 to the base step, and the modifier scales the total.
                            m_Energy -= (BOSS_DYING_ALPHA_STEP + 0.01f * (m_Game.m_GameStats.GetAmmoSelection(0) * 1.33f)) * m_EnergyDifficultyModifier;
                            // The flash counter is refreshed only when no flash is running, so
                            // rapid hits of this kind do not keep it lit.
                            if (m_BossHit < 1)
                            {
                                m_BossHit = 2;
                            }

                            bAlpha = false;
                            bRet = true;
                            // Bullet-type hits leave a ricochet and remove the projectile
                            // identified by param.
                            m_Game.m_Robot.AddRicochet(pCollision.pos);
                            m_Game.m_Robot.DeactivateMachineGun(pCollision.param);
                            break;

                        case 1:
                            m_Energy -= 0.3f * m_EnergyDifficultyModifier;
                            m_BossHit = 2;
                            break;

                        case 2:
                            m_Game.m_Robot.DeactivateSimpleLaser(pCollision.param);
                            bRet = true;
                            
                            m_Energy -= BOSS_DYING_ALPHA_STEP * m_EnergyDifficultyModifier;
                            m_BossHit = 2;
                            break;

                        case 7:
                            m_Game.m_Robot.DeactivateBigRound(pCollision.param);
                            bRet = true;
                            m_Energy -= ALPHA_STEP * m_EnergyDifficultyModifier;
                            m_BossHit = 2;
                            break;

                        case 6:
                            m_Energy -= 0.005f * m_EnergyDifficultyModifier;
                            if (m_BossHit < 1)
                            {
                                m_BossHit = 2;
                            }
                            bAlpha = false;
                            break;

                        case 4:
                            break;
                        default:
                            m_Energy -= 0.01f * m_EnergyDifficultyModifier;
                            m_BossHit = 2;
                            bRet = true;
                            break;
                    }
                    // Death is only checked when the flash counter is set, so a hit that sets no
                    // flash cannot start the dying state. Wpn kills are credited to the weapon
                    // type that dealt the final hit.
                    if (m_BossHit > 0)
                    {
                        if (m_Energy > 0)
                        {
                            Vector4 pos = new Vector4(pCollision.pos.X, pCollision.pos.Y, 50 + m_Game.RandomNumber(5), 50 + m_Game.RandomNumber(5));
                            if (bAlpha && m_BossHit == 2)
                            {
                                m_Game.m_ExplosionManager.ActivateExplosion(pos, ExplosionManager.EXPLOSION_TYPE_6, false);
                            }
                        }
                        else
                        {
                            m_fTime = 0f;
                            m_State = BOSS_STATE_DYING;
                            m_Game.m_GameStats.IncrementWpnKills(pCollision.type);
                        }
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Moves the hover one step through its fade. Going on raises effect alpha and lowers
        /// standard alpha to a floor of 0.2, then switches to ON. Going off reverses this until
        /// standard alpha reaches 1, then switches to OFF. The exact equality checks work because
        /// Clamp returns the bound itself once a step overshoots it.
        /// </summary>
        private void HandleEffectState(Hover pHover)
        {
            if (pHover.m_EffectState == BOSS3_EFFECT_STATE_GOING_ON)
            {
                pHover.m_EffectAlpha = MathHelper.Clamp(pHover.m_EffectAlpha + ALPHA_STEP, 0f, 1f);
                pHover.m_StandardAlpha = MathHelper.Clamp(pHover.m_StandardAlpha - ALPHA_STEP, 0.2f, 1f);
                if (pHover.m_StandardAlpha == 0.2f)
                {
                    pHover.m_EffectState = BOSS3_EFFECT_STATE_ON;
                    return;
                }
            }
            else if (pHover.m_EffectState == BOSS3_EFFECT_STATE_GOING_OFF)
            {
                pHover.m_EffectAlpha = MathHelper.Clamp(pHover.m_EffectAlpha - ALPHA_STEP, 0f, 1f);
                pHover.m_StandardAlpha = MathHelper.Clamp(pHover.m_StandardAlpha + ALPHA_STEP, 0f, 1f);
                if (pHover.m_StandardAlpha == 1f)
                {
                    pHover.m_EffectState = BOSS3_EFFECT_STATE_OFF;
                }
            }
        }

        /// <summary>
        /// Draws the hover at its standard alpha, rotated about its top-left corner.
        /// </summary>
        private void RenderHover(Hover pHover)
        {
            Color col = new Color(1f, 1f, 1f, pHover.m_StandardAlpha);
            Rectangle destRect = new Rectangle((int)pHover.m_Coord.X, (int)pHover.m_Coord.Y, (int)m_HoverSize.X, (int)m_HoverSize.Y);

            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destRect, m_BossSpriteSrcRects[BOSS_HOVER_FRAME],
                                      col, pHover.m_fRotation, new Vector2(0f, 0f), SpriteEffects.None, 1f);

            // A hit sets the counter to 2, and each call lowers it by one. On odd frames an
            // additive copy is drawn on top to make it flash.
            if (m_BossHit > 0)
            {
                if ((m_Game.m_GameStats.m_FrameCounter & 0x1) == 1)
                {
                    // Additive blending needs its own batch, so the open batch is ended and a
                    // NonPremultiplied one is begun again for the draws that follow.
                    m_Game.m_SpriteBatch.End();

                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, destRect, m_BossSpriteSrcRects[BOSS_HOVER_FRAME],
                                      col, pHover.m_fRotation, new Vector2(0f, 0f), SpriteEffects.None, 1f);

                    m_Game.m_SpriteBatch.End();

                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                }

                m_BossHit--;
            }

        }

        /// <summary>
        /// True in the entry state and in the three fly-off states (20, 21, 22). Update spawns
        /// trail ghosts only in these.
        /// </summary>
        private bool IsEffectOn()
        {
            bool bRet = false;
            switch (m_State)
            {
                case 0:
                    case 20:
                    case 21:
                    case 22:
                    bRet = true;
                    break;
            }
            return bRet;
        }

        /// <summary>
        /// Counts time while the hover holds its position and picks a fly-off state once more than
        /// 5 has accumulated. When HoverCanBeThere fails, the timer is set to 6, forcing an
        /// immediate exit.
        /// </summary>
        private void DecideToMoveOff()
        {
            if (!HoverCanBeThere())
            {
                m_fTime = 6f;
            }

            m_fTime += GlobalDefines.CT_INV;

            if (m_fTime > HOVER_FLY_OFF_TIME)
            {
                // A RandomNumber(3) result of 0, 1 or 2 selects right, left or top.
                m_State = BOSS_STATE_FLYOFF_RIGHT + m_Game.RandomNumber(3);
                m_fTime = 0;

                // Fading back in during the fly-off keeps the boss unhittable until its next
                // entry.
                m_Hover.m_EffectState = BOSS3_EFFECT_STATE_GOING_ON;
            }
        }

        /// <summary>
        /// Scales each speed axis by the matching component of multi, then clamps it to the speed
        /// limits; for example, (0.5, 0.5) halves both.
        /// </summary>
        private void ChangeSpeed(Vector2 multi)
        {
            m_Hover.m_Speed.X *= multi.X;
            m_Hover.m_Speed.Y *= multi.Y;

            m_Hover.m_Speed.X = MathHelper.Clamp(m_Hover.m_Speed.X, -MAX_SPEED_X, MAX_SPEED_X);
            m_Hover.m_Speed.Y = MathHelper.Clamp(m_Hover.m_Speed.Y, -MAX_SPEED_Y, MAX_SPEED_Y);
        }

        /// <summary>
        /// Moves each speed axis 0.2 toward zero without letting it cross zero: 0.3 becomes 0.1,
        /// then 0, since the clamp stops it at -0.1.
        /// </summary>
        private void StopSpeed()
        {
            if (m_Hover.m_Speed.Y > 0f)
            {
                m_Hover.m_Speed.Y -= SPEED_X_STEP;
                m_Hover.m_Speed.Y = MathHelper.Clamp(m_Hover.m_Speed.Y, 0f, 1000f);
            }
            else if (m_Hover.m_Speed.Y < 0f)
            {
                m_Hover.m_Speed.Y += SPEED_X_STEP;
                m_Hover.m_Speed.Y = MathHelper.Clamp(m_Hover.m_Speed.Y, -1000f, 0f);
            }

            if (m_Hover.m_Speed.X > 0f)
            {
                m_Hover.m_Speed.X -= SPEED_X_STEP;
                m_Hover.m_Speed.X = MathHelper.Clamp(m_Hover.m_Speed.X, 0f, 1000f);
            }
            else if (m_Hover.m_Speed.X < 0f)
            {
                m_Hover.m_Speed.X += SPEED_X_STEP;
                m_Hover.m_Speed.X = MathHelper.Clamp(m_Hover.m_Speed.X, -1000f, 0f);
            }
                
        }
    }
}
