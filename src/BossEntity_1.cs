/*
 * Runs a boss made of a wide wall carrying six cannons, each destroyed and respawned on its own.
 * Each frame Update draws the wall and calls CannonUpdate for every live cannon, then, unless
 * paused, moves the wall through its states: descending from above the screen, bobbing while
 * chasing the robot horizontally, rising while exploding, and retreating at game over.
 * CannonUpdate draws one cannon and, in active states, sweeps its aim, fires when the aim line
 * passes near the robot and plays recoil. CollisionCheck tests a point against live cannons first
 * and falls through to the wall only when none contains it. The per-cannon arrays are parallel and
 * indexed by cannon number.
 */
using System;
using System.Linq;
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
    public class BossEntity_1 : BossEntity_Base
    {
        /// <summary>
        /// Cannons form three pairs: 0 and 1 use sprite frame 8 and fire blue lasers, 2 and 3 sit
        /// left of the wall centre, and 4 and 5 sit right of it; those last four use frame 9 and
        /// green lasers.
        /// </summary>
        private const int BOSS1_NUM_CANNONS = 6;
        /// <summary>
        /// Resting height of the wall centre before m_fScale; the constructor starts the wall at
        /// the negative of this, so it enters from above the top edge.
        /// </summary>
        private const float WALL_TARGET_Y = 47.0f;
        /// <summary>
        /// Pixels per frame that a respawned cannon slides back down; from the offset of 100 set on
        /// destruction this takes 50 frames.
        /// </summary>
        private const float BOSS1_CANNON_YMOVE_SPEED = 2.0f;
        private const float BOSS1_XSPEED_MAX = 3.0f;
        /// <summary>
        /// Per-frame change of m_BossSpeedX while chasing; also reused as the base machine-gun
        /// damage to a cannon and as the fixed part of the recoil decay.
        /// </summary>
        private const float BOSS1_XSPEED_STEP = 0.2f;
        /// <summary>
        /// One degree per frame, so a full sweep between the limits below takes 80 frames.
        /// </summary>
        private readonly float BOSS1_ROTATION_SPEED = MathHelper.ToRadians(1.0f);
        /// <summary>
        /// Shots leave along rotation plus 180 degrees, so 270 degrees fires straight down the
        /// screen, direction (0, +1).
        /// </summary>
        private readonly float BOSS1_ROTATION_IDEAL = MathHelper.ToRadians(270.0f);
        private readonly float BOSS1_ROTATION_OFFSET = MathHelper.ToRadians(40);
        /// <summary>
        /// The sweep limits sit 40 degrees either side of 270.
        /// </summary>
        private readonly float BOSS1_ROTATION_MIN = MathHelper.ToRadians(230);
        private readonly float BOSS1_ROTATION_MAX = MathHelper.ToRadians(310);

        /// <summary>
        /// Centre of the wall sprite, since the draw origin is the middle of the source rectangle;
        /// its Y is also the top edge of each cannon's hit rectangle.
        /// </summary>
        private Vector2 m_WallCoord;
        /// <summary>
        /// Recomputed in Update from the wall X only while a cannon is alive, so a destroyed cannon
        /// keeps its last position.
        /// </summary>
        float[] CannonXCoord = new float[BOSS1_NUM_CANNONS];
        /// <summary>
        /// Upward draw displacement of a cannon; set to 100 on destruction and held there while
        /// dead, then reduced after respawn. While above zero the cannon holds its ideal angle and
        /// cannot fire.
        /// </summary>
        float[] CannonYOffset = new float[BOSS1_NUM_CANNONS];
        /// <summary>
        /// Above zero means alive. Starts at 0.7; destruction sets it to -8, which counts back up
        /// and returns the cannon at 1.0.
        /// </summary>
        float[] CannonEnergy = new float[BOSS1_NUM_CANNONS];

        /// <summary>
        /// Set to 2 on each cannon hit and counted down once per CannonUpdate call.
        /// </summary>
        ushort[] CannonHit = new ushort[BOSS1_NUM_CANNONS];
        /// <summary>
        /// Width and height of each cannon's hit rectangle, whose top-left corner is the cannon X
        /// and the wall Y.
        /// </summary>
        Point[] CannonSize = new Point[BOSS1_NUM_CANNONS];
        /// <summary>
        /// Rises by 1/30 per active frame; a cannon may fire only once it passes 1.0, about 30
        /// frames after its last recoil ended.
        /// </summary>
        float[] CannonTime = new float[BOSS1_NUM_CANNONS];
        /// <summary>
        /// Recoil distance along the cannon's rotation; 4 on firing, decaying to 0. While nonzero
        /// the cannon neither sweeps nor fires.
        /// </summary>
        float[] CannonOffset = new float[BOSS1_NUM_CANNONS];
        float[] CannonRotation = new float[BOSS1_NUM_CANNONS];
        /// <summary>
        /// 0 turns the angle up towards the maximum, 1 down towards the minimum; seeding with i % 2
        /// makes neighbouring cannons sweep in opposite directions.
        /// </summary>
        ushort[] CannonDirection = new ushort[BOSS1_NUM_CANNONS];

        /// <summary>
        /// Horizontal velocity in pixels per frame, clamped to plus or minus BOSS1_XSPEED_MAX.
        /// </summary>
        float m_BossSpeedX;
        /// <summary>
        /// Does not call InitBoss, so none of the setup in the other constructor runs.
        /// </summary>
        public BossEntity_1()
        {
        }
        public BossEntity_1(Game1 game)
        {
            // InitBoss must come first because the lines below read m_Game. With m_fScale 1 the
            // wall starts centred horizontally at Y -47.
            InitBoss(game);
            m_WallCoord.X = m_Game.m_GameStats.SCREEN_WIDTH_HALF;
            m_WallCoord.Y = -(int)(WALL_TARGET_Y* m_Game.m_Robot.m_fScale);

            for (int i = 0; i < BOSS1_NUM_CANNONS; i++)
            {
                CannonYOffset[i] = 0.0f;
                CannonEnergy[i] = 0.7f;
                CannonHit[i] = 0;
                CannonTime[i] = 0.0f;
                CannonOffset[i] = 0.0f;
                CannonRotation[i] = BOSS1_ROTATION_IDEAL;
                CannonDirection[i] = (ushort)(i % 2);
            }
            // Cannons 0 and 1 get a 32-wide hit box, the rest 30; all are 55 tall.
            CannonSize[0].X = 32;
            CannonSize[0].Y = 55;

            CannonSize[1].X = 32;
            CannonSize[1].Y = 55;

            CannonSize[2].X = 30;
            CannonSize[2].Y = 55;

            CannonSize[3].X = 30;
            CannonSize[3].Y = 55;

            CannonSize[4].X = 30;
            CannonSize[4].Y = 55;

            CannonSize[5].X = 30;
            CannonSize[5].Y = 55;

            m_BossSpeedX = 0.0f;

            // Reflects the modifier around 1, e.g. 0.8 becomes 1.2 and 1.5 becomes 0.5; it scales
            // every damage value applied to the wall in CollisionCheck.
            m_EnergyDifficultyModifier = 1 + (1 - m_EnergyDifficultyModifier);
        }

        public override bool Update()
        {
            // When the base update fails nothing is drawn or moved this frame and false is passed
            // on.
            if (!base.Update())
            {
                return false;
            }

            // Origin is the middle of the source rectangle, so the destination position is the
            // wall centre.
            Vector2 origin = new Vector2(0.5f * m_BossSpriteSrcRects[BOSS_WALL_FRAME].Width, 0.5f * m_BossSpriteSrcRects[BOSS_WALL_FRAME].Height);
            // The 94 by 310 destination is rotated 270 degrees, so on screen the wall spans 310
            // wide by 94 tall, the same box CollisionCheck tests.
            Rectangle BossRect = new Rectangle((int)m_WallCoord.X, (int)m_WallCoord.Y, (int)(m_Game.m_Robot.m_fScale * 94), (int)(m_Game.m_Robot.m_fScale * 310));
            // m_Alpha tints both the wall and, in CannonUpdate, the cannons, so fading it during
            // death fades the whole boss.
            Color DiffCol = new Color(1.0f, 1.0f, 1.0f, m_Alpha);

            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, BossRect, m_BossSpriteSrcRects[BOSS_WALL_FRAME], DiffCol, MathHelper.ToRadians(270), origin, SpriteEffects.None, 0.0f);

            // Hit flash: on odd frames the wall is drawn again additively. Blend state is fixed
            // per Begin, so the batch is ended, restarted as Additive for one draw, then restarted
            // as NonPremultiplied for the rest of the frame. m_BossHit counts down here even while
            // paused, so a value of 2 lasts two frames and flashes on at most one.
            if (m_BossHit > 0)
            {
                if (m_Game.m_GameStats.m_FrameCounter % 2 == 1)
                {
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, BossRect, m_BossSpriteSrcRects[BOSS_WALL_FRAME], DiffCol, MathHelper.ToRadians(270), origin, SpriteEffects.None, 0.0f);
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                }
                m_BossHit--;
            }

            int i;
            // Places and updates each live cannon pair by pair. At scale 1 with wall X 240,
            // cannons 0 to 5 sit at X 240, 287, 170, 127, 330 and 373.
            for (i = 0; i < 2; ++i)
            {
                if (CannonEnergy[i] > 0.0f)
                {
                    CannonXCoord[i] = m_WallCoord.X + i * 47 * m_Game.m_Robot.m_fScale;
                    CannonUpdate(i, 8);
                }
                if (CannonEnergy[2 + i] > 0.0f)
                {
                    CannonXCoord[2 + i] = m_WallCoord.X - (70 + i * 43) * m_Game.m_Robot.m_fScale;
                    CannonUpdate(2 + i, 9);
                }
                if (CannonEnergy[4 + i] > 0.0f)
                {
                    CannonXCoord[4 + i] = m_WallCoord.X + (90 + i * 43) * m_Game.m_Robot.m_fScale;
                    CannonUpdate(4 + i, 9);
                }
            }

            // Respawn countdown: a destroyed cannon is set to -8 and gains 1/30 per unpaused
            // frame, so it returns after 240 frames. It then jumps to full energy 1.0.
            for (i = 0; i < BOSS1_NUM_CANNONS; ++i)
            {
                if (CannonEnergy[i] < 0.0f && !m_Game.m_GameStats.m_bPaused)
                {
                    CannonEnergy[i] += 1.0f / 30.0f;
                    if (CannonEnergy[i] > 0.0f)
                    {
                        CannonEnergy[i] = 1.0f;
                    }
                }
            }

            const float shakeAmt = 10.0f;
            // yShake swings between 0 and 20 with a 90-frame period, since the angle advances 4
            // degrees per frame. Subtracting it from the rest height bobs the wall between 27 and
            // 47 at scale 1.
            float yShake = shakeAmt + (shakeAmt * (float)Math.Sin(MathHelper.ToRadians((m_Game.m_GameStats.m_FrameCounter * 4) % 360)));

            // Paused frames stop after drawing, so no movement, state change or countdown happens.
            if (m_Game.m_GameStats.m_bPaused)
            {
                return true;
            }

            if (BOSS_STATE_GAMEOVER == m_State)
            {//ensure that he gets off the screen
                // Rises 1 pixel per frame and, once above the top edge, also adds 10 percent of
                // its negative Y, so it accelerates: -10 becomes -12.1 on the next frame. Movement
                // stops at -2000.
                if (m_WallCoord.Y > -2000.0f)
                {
                    m_WallCoord.Y -= 1.0f;
                    if (m_WallCoord.Y < 0.0f)
                    {
                        m_WallCoord.Y += (m_WallCoord.Y * 0.1f);
                    }
                }
            }
            else
            {
                if (m_State == 0)
                {
                    // State 0 descends 1 pixel per frame; the target moves with yShake, so arrival
                    // time varies slightly. The wall snaps to the whole-number target and switches
                    // to state 1.
                    m_WallCoord.Y += 1.0f;
                    float maxY = (WALL_TARGET_Y * m_Game.m_Robot.m_fScale) - yShake;
                    if (m_WallCoord.Y >= maxY)
                    {//we have arrived
                        m_WallCoord.Y = (int)maxY;
                        m_State = 1;
                    }
                }
                else
                {
                    if (m_State < BOSS_STATE_DYING)
                    {
                        // Active states lock Y to the bobbing height and steer X toward a point
                        // three quarters of the robot's width from its left edge. Speed changes
                        // 0.2 per frame and saturates at 3 after 15 frames, so the wall overshoots
                        // and swings back and forth around the robot.
                        m_WallCoord.Y = (int)(WALL_TARGET_Y * m_Game.m_Robot.m_fScale - yShake);

                        if (m_WallCoord.X < (m_Game.m_Robot.m_PosSize.X + m_Game.m_Robot.m_PosSize.Z * 0.75f))
                        {
                            m_BossSpeedX += BOSS1_XSPEED_STEP;
                        }
                        else
                        {
                            m_BossSpeedX -= BOSS1_XSPEED_STEP;
                        }

                        m_BossSpeedX = MathHelper.Clamp(m_BossSpeedX, -BOSS1_XSPEED_MAX, BOSS1_XSPEED_MAX);

                        m_WallCoord.X += m_BossSpeedX;
                    }


                    if (m_State == BOSS_STATE_DYING)
                    {
                        // Dying: the wall rises 0.8 pixels per frame and spawns 3 plus
                        // RandomNumber(4) explosions each frame, scattered over a 310-wide band
                        // starting 155 left of centre, across the wall's full width.
                        m_WallCoord.Y -= 0.8f;
                        int nExplosions = 3 + m_Game.RandomNumber(4);
                        float exX = m_WallCoord.X - 155 * m_Game.m_Robot.m_fScale;
                        float exY = m_WallCoord.Y + 31 * m_Game.m_Robot.m_fScale;
                        for (int n = 0; n < nExplosions; ++n)
                        {
                            if (m_Game.m_ExplosionManager.m_NumActiveExplosions > 18)
                            {//we are running low on explosions do not spawn any more ...
                                break;
                            }
                            // Square explosions of size 55 plus RandomNumber(25).
                            float fSize = 55 + m_Game.RandomNumber(25);
                            Vector4 ex = new Vector4(exX + m_Game.RandomNumber((int)(310 * m_Game.m_Robot.m_fScale)), exY - m_Game.RandomNumber((int)(WALL_TARGET_Y * m_Game.m_Robot.m_fScale)),
                                                     fSize, fSize);
                            m_Game.m_ExplosionManager.ActivateExplosion(ex, ExplosionManager.EXPLOSION_TYPE_5, false);

                        }
                        // Fading starts once the wall centre rises to -28.2 times the scale; from
                        // a rest height between 27 and 47 at scale 1 that takes about 69 to 94
                        // frames. Alpha then falls by BOSS_DYING_ALPHA_STEP per frame and
                        // OnBossDead runs once it reaches zero.
                        if (m_WallCoord.Y <= -28.2f * m_Game.m_Robot.m_fScale)
                        {
                            m_Alpha -= BOSS_DYING_ALPHA_STEP;
                            if (m_Alpha <= 0.0f)
                            {
                                m_Alpha = 0.0f;
                                OnBossDead();
                            }
                        }
                    }
                }
            }
            return true;
        }

        public override bool CollisionCheck(CollisionTest pCollision)
        {
            // Becomes true for machine-gun, laser, big-round and unlisted types on a cannon, and
            // for any point inside the wall; scatter, bomb and none hits on a cannon leave it
            // false.
            bool bRet = false;
            if (pCollision.type == CollisionTest.ECollisionTest.COLLIDE_TYPE_AREA)
            {
                return bRet;
            }

            bool bGotHit = false;
            for (int i = 0; i < BOSS1_NUM_CANNONS; ++i)
            {
                if (CannonEnergy[i] <= 0.0f)
                {
                    continue;
                }
                Rectangle CannonRect = new Rectangle((int)CannonXCoord[i], (int)m_WallCoord.Y, CannonSize[i].X, CannonSize[i].Y);

                // Points outside this cannon's box move on to the next cannon.
                if (!CannonRect.Contains(new Point((int)pCollision.pos.X, (int)pCollision.pos.Y)))
                {
                    continue;
                }
                switch (pCollision.type)
                {
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_MACHINE_GUN:
                        {
                            // Machine-gun damage is 0.2 plus 0.08 × 1.33 × the ammo selection;
                            // with selection 2 that is about 0.41, so a cannon at 1.0 falls on the
                            // third hit. The bullet is removed and a ricochet shown.
                            CannonEnergy[i] -= BOSS1_XSPEED_STEP + 0.08f * (m_Game.m_GameStats.GetAmmoSelection(0) * 1.33f);
                            CannonHit[i] = 2;
                            bRet = true;
                            m_Game.m_Robot.AddRicochet(pCollision.pos);
                            m_Game.m_Robot.DeactivateMachineGun(pCollision.param);
                        }break;
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_SCATTER:
                        {
                            // A scatter hit removes a full 1.0, enough to destroy a cannon at its
                            // 0.7 start or 1.0 respawn energy in one hit.
                            CannonEnergy[i] -= 1.0f;
                            CannonHit[i] = 2;
                        }break;
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_SIMPLE_LASER:
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_BIG_LASER:
                        {
                            m_Game.m_Robot.DeactivateSimpleLaser(pCollision.param);
                            bRet = true;
                            // Lasers and big rounds take 0.4: two hits from 0.7, three from 1.0.
                            CannonEnergy[i] -= 0.4f;
                            CannonHit[i] = 2;
                        }break;
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_BIG_ROUND:
                        {
                            m_Game.m_Robot.DeactivateBigRound(pCollision.param);
                            bRet = true;
                            CannonEnergy[i] -= 0.4f;
                            CannonHit[i] = 2;
                        }break;
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_FRIENDLY_BOMB:
                        {
                            CannonEnergy[i] -= 0.001f;
                            CannonHit[i] = 2;
                        }break;
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_NONE: break;
                    default:
                        {
                            CannonEnergy[i] -= BOSS_DYING_ALPHA_STEP;
                            CannonHit[i] = 2;
                            bRet = true;
                        }
                        break;
                }
                if (CannonEnergy[i] <= 0.0f)
                {
                    // Energy -8 starts the respawn countdown in Update, and the offset of 100
                    // makes the cannon reappear 100 pixels higher and slide down.
                    CannonEnergy[i] = -8.0f;
                    CannonYOffset[i] = 100.0f;
                    // Centres the explosion on the hit box and makes it square using the height,
                    // 55.
                    CannonRect.X = CannonRect.X + (int)(CannonRect.Width * 0.5f);
                    CannonRect.Y = CannonRect.Y + (int)(CannonRect.Height * 0.5f);
                    CannonRect.Width = CannonRect.Height;
                    Vector4 ExplosionRect = new Vector4(CannonRect.X, CannonRect.Y, CannonRect.Width, CannonRect.Height);
                    m_Game.m_ExplosionManager.ActivateExplosion(ExplosionRect, ExplosionManager.EXPLOSION_TYPE_6, false);
                    m_Game.m_ExplosionManager.ActivateExplosion(ExplosionRect, ExplosionManager.EXPLOSION_TYPE_6, true);

                    // Score is 10 × (1 + difficulty), e.g. 30 at difficulty 2.
                    int score = 10 * (1 + m_Game.m_GameStats.m_Difficulty);
                    m_Game.m_GameStats.AddScore(score);
                    m_Game.m_HudManager.ActivateEnemyScoreDisplay(new Vector2(ExplosionRect.X, ExplosionRect.Y), score);
                    //spawn a powerup
                    int powerup = m_Game.RandomNumber(100);
                    // Defaults to small energy; the roll is compared against 10, 40, 50, 60 and
                    // 70, each lower band picking a different type.
                    uint PUtype = PoweUpManager.PowerupType.POWERUP_TYPE_ENERGY_SMALL;
                    if (powerup < 10)
                    {
                        PUtype = PoweUpManager.PowerupType.POWERUP_TYPE_HEALTH;
                    }
                    else if (powerup < 40)
                    {
                        PUtype = PoweUpManager.PowerupType.POWERUP_TYPE_EXP_DAMAGE_UP;
                    }
                    else if (powerup < 50)
                    {
                        PUtype = PoweUpManager.PowerupType.POWERUP_TYPE_IMPROVED_FIRE_RATE;
                    }
                    else if (powerup < 60)
                    {
                        PUtype = PoweUpManager.PowerupType.POWERUP_TYPE_DEFENSIVE;
                    }
                    else if (powerup < 70)
                    {
                        PUtype = PoweUpManager.PowerupType.POWERUP_TYPE_OFFENSIVE;
                    }
                    // Converts the type constant to the index SpawnPowerup takes: after masking, a
                    // type equal to k times POWERUP_TYPE_MASK_OFFSET becomes k − 1.
                    PUtype &= PoweUpManager.PowerupType.POWERUP_TYPE_MASK_ALL;
                    PUtype -= PoweUpManager.PowerupType.POWERUP_TYPE_MASK_OFFSET;
                    PUtype /= PoweUpManager.PowerupType.POWERUP_TYPE_MASK_OFFSET;
                    m_Game.m_PowerUpManager.SpawnPowerup(PUtype, new Vector2(CannonRect.X, CannonRect.Y));
                }
                // Any live cannon containing the point counts as hit, even with type none, and the
                // loop stops, so one test damages at most one cannon.
                bGotHit = true;

                break;

            }
            if (!bGotHit)
            {
                // Wall damage applies only while the boss still has energy; once it is spent,
                // points over the wall return false.
                if (m_Energy > 0.0f)
                {
                    // Same 310 by 94 box, centred on m_WallCoord, as the rotated sprite.
                    Rectangle WallRect = new Rectangle((int)(m_WallCoord.X - m_Game.m_Robot.m_fScale * 310 * 0.5f), (int)(m_WallCoord.Y - m_Game.m_Robot.m_fScale * 94 * 0.5f),
                                      (int)(m_Game.m_Robot.m_fScale * 310), (int)(m_Game.m_Robot.m_fScale * 94));

                    if (!WallRect.Contains(new Point((int)pCollision.pos.X, (int)pCollision.pos.Y)))
                    {
                        return bRet;
                    }
                    bRet = true;
                    bool CreateExpl = true;
                    switch (pCollision.type)
                    {
                        case CollisionTest.ECollisionTest.COLLIDE_TYPE_MACHINE_GUN:
                            {
                                // Machine-gun rounds hurt the wall only above Y 40 plus
                                // RandomNumber(20); lower rounds pass on without being removed.
                                // The flash restarts only when not already running.
                                if (pCollision.pos.Y < 40.0f + m_Game.RandomNumber(20))
                                {
                                    m_Energy -= (BOSS_DYING_ALPHA_STEP + 0.01f * (m_Game.m_GameStats.GetAmmoSelection(0) * 1.33f)) * m_EnergyDifficultyModifier;
                                    if (m_BossHit < 1)
                                    {
                                        m_BossHit = 2;
                                    }
                                    m_Game.m_Robot.AddRicochet(pCollision.pos);
                                    m_Game.m_Robot.DeactivateMachineGun(pCollision.param);
                                }
                            }
                            break;
                        case CollisionTest.ECollisionTest.COLLIDE_TYPE_SCATTER:
                            {
                                // With a modifier of 1.2 a scatter hit takes 0.12.
                                m_Energy -= 0.1f * m_EnergyDifficultyModifier;
                                m_BossHit = 2;
                            }
                            break;
                        case CollisionTest.ECollisionTest.COLLIDE_TYPE_SIMPLE_LASER:
                        case CollisionTest.ECollisionTest.COLLIDE_TYPE_BIG_LASER:
                            {
                                m_Game.m_Robot.DeactivateSimpleLaser(pCollision.param);
                                bRet = true;
                                m_Energy -= BOSS_DYING_ALPHA_STEP * m_EnergyDifficultyModifier;
                                m_BossHit = 2;
                            }
                            break;
                        case CollisionTest.ECollisionTest.COLLIDE_TYPE_BIG_ROUND:
                            {
                                m_Game.m_Robot.DeactivateBigRound(pCollision.param);
                                bRet = true;
                                m_Energy -= 0.1f * m_EnergyDifficultyModifier;
                                m_BossHit = 2;
                            }
                            break;
                        case CollisionTest.ECollisionTest.COLLIDE_TYPE_FRIENDLY_BOMB:
                            {
                                m_Energy -= 0.001f * m_EnergyDifficultyModifier;
                                if (m_BossHit < 1)
                                {
                                    m_BossHit = 2;
                                }
                                // Bombs register a hit but skip the impact explosion below.
                                CreateExpl = false;
                            }break;
                        case CollisionTest.ECollisionTest.COLLIDE_TYPE_NONE: break;
                        default:
                            {
                                m_Energy -= 0.01f * m_EnergyDifficultyModifier;
                                m_BossHit = 2;
                                bRet = true;
                            }
                            break;
                    }
                    //play the hit animation
                    if (m_BossHit > 0)
                    {
                        // Zero energy switches to dying and credits the kill to this weapon type;
                        // the state change also stops cannon fire and steering.
                        if (m_Energy <= 0.0f)
                        {
                            m_State = BOSS_STATE_DYING;
                            m_Game.m_GameStats.IncrementWpnKills(pCollision.type);
                        }
                        else
                        {
                            // Impact explosion only when m_BossHit is 2, meaning it was set by
                            // this hit or earlier in the same frame, sized 50 plus
                            // RandomNumber(5).
                            if (CreateExpl && m_BossHit == 2)
                            {
                                int rnd = m_Game.RandomNumber(5);
                                Vector4 ExplosionRect = new Vector4(pCollision.pos.X, pCollision.pos.Y, 50 + rnd, 50 + rnd);
                                m_Game.m_ExplosionManager.ActivateExplosion(ExplosionRect, ExplosionManager.EXPLOSION_TYPE_6, false);
                            }
                        }
                    }
                }
            }
            return bRet;
        }

        private void CannonUpdate(int idx, int frame)
        {
            // Counts down even while paused or dying, since the checks below come later.
            if (CannonHit[idx] > 0)
            {
                CannonHit[idx]--;
            }
            // Recoil pushes the sprite along the rotation, opposite the firing direction: at 270
            // degrees an offset of 4 moves it 4 pixels up.
            float offsetX = (float)Math.Cos(CannonRotation[idx]) * CannonOffset[idx];
            float offsetY = (float)Math.Sin(CannonRotation[idx]) * CannonOffset[idx];


            // Y subtracts the respawn offset, so a cannon at offset 100 is drawn 100 pixels above
            // the wall.
            Rectangle CannonParams = new Rectangle((int)(CannonXCoord[idx] + offsetX), (int)(m_WallCoord.Y - CannonYOffset[idx] + offsetY),
                                                   (int)(m_Game.m_Robot.m_fScale * m_BossSpriteSrcRects[frame].Width), (int)(m_Game.m_Robot.m_fScale * m_BossSpriteSrcRects[frame].Height));
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, CannonParams,
                                      m_BossSpriteSrcRects[frame], new Color(1.0f, 1.0f, 1.0f, m_Alpha), CannonRotation[idx],
                                      new Vector2(0.5f * m_BossSpriteSrcRects[frame].Width, 0.5f * m_BossSpriteSrcRects[frame].Height),
                                      SpriteEffects.None, 0);


            // No aiming, firing or sweeping while arriving, in states at or above
            // BOSS_STATE_DYING, or while paused.
            if (m_State == 0 || m_State >= BOSS_STATE_DYING || m_Game.m_GameStats.m_bPaused)
            {
                return;
            }

            if (CannonYOffset[idx] > 0.0f)
            {
                // During the slide-in the angle is held at 270; at 2 per frame from 100 this lasts
                // 50 frames.
                CannonRotation[idx] = BOSS1_ROTATION_IDEAL;
                CannonYOffset[idx] -= BOSS1_CANNON_YMOVE_SPEED;
                if (CannonYOffset[idx] <= 0.0f)
                {
                    CannonYOffset[idx] = 0.0f;
                }
            }
            CannonTime[idx] += 1.0f / 30.0f;
            if (CannonOffset[idx] > 0)
            {
                // Recoil decays by 0.2 plus a tenth of itself: 4, 3.4, 2.86, 2.37 and so on,
                // reaching zero on the 11th frame, which also resets the fire timer.
                CannonOffset[idx] -= BOSS1_XSPEED_STEP + (0.1f * CannonOffset[idx]);
                if (CannonOffset[idx] <= 0)
                {
                    CannonTime[idx] = 0;
                    CannonOffset[idx] = 0;
                }
            }
            else if (CannonTime[idx] > 1.0f && CannonOffset[idx] == 0 && CannonYOffset[idx] == 0)
            {
                float angle = CannonRotation[idx] + MathHelper.ToRadians(180);
                float ux = (float)Math.Cos(angle);
                float uy = (float)Math.Sin(angle);
                // The ray runs 1000 pixels from the cannon X at the wall Y along the firing
                // direction; the shot fires when DistanceSquaredPointLine returns true with a
                // squared distance under 49, i.e. the robot centre within 7 pixels of the line.
                Vector2 rayStart = new Vector2(CannonXCoord[idx], m_WallCoord.Y + CannonYOffset[idx]);
                Vector2 rayEnd = rayStart;
                Vector2 boatCenter = new Vector2(m_Game.m_Robot.m_PosSize.X, m_Game.m_Robot.m_PosSize.Y);
                boatCenter.X = boatCenter.X + m_Game.m_Robot.m_PosSize.Z * 0.5f;//we need to test agains the middle of the boat
                boatCenter.Y = boatCenter.Y + m_Game.m_Robot.m_PosSize.W * 0.5f;//we need to test agains the middle of the boat
                rayEnd.X += ux * 1000;
                rayEnd.Y += uy * 1000;
                float dist;
                if (GlobalDefines.DistanceSquaredPointLine(boatCenter, rayStart, rayEnd, out dist))
                {
                    if (dist < 7.0f * 7.0f)
                    {//we need to shoot
                        // A 10 by 30 shot box starting 40 pixels out along the firing direction.
                        Rectangle shotRect = new Rectangle((int)CannonXCoord[idx], (int)m_WallCoord.Y, 10, 30);
                        shotRect.X += (int)(ux * 40);
                        shotRect.Y += (int)(uy * 40);

                        int shotType = EnemyShotsManager.GREENLASER_ENTITY_FRAME;
                        float shotDmg = BOSS_DYING_ALPHA_STEP;
                        // Damage 0.075 for cannons 0 and 1, BOSS_DYING_ALPHA_STEP for the rest.
                        if (idx < 2)
                        {
                            shotType = EnemyShotsManager.BLUELASER_ENTITY_FRAME;
                            shotDmg = 0.075f;
                        }

                        WeaponSetup rayParams = new WeaponSetup();
                        rayParams.fShootingAngle = angle;
                        rayParams.fSpeed = 4.0f;
                        rayParams.fDamageItDoes = shotDmg;


                        // Difficulty 0 scales damage by 0.4, so 0.075 becomes 0.03; difficulty 1
                        // scales it by 0.7; higher levels keep it.
                        if (m_Game.m_GameStats.m_Difficulty == 0)
                        {
                            rayParams.fDamageItDoes *= 0.4f;
                        }
                        else if (m_Game.m_GameStats.m_Difficulty == 1)
                        {
                            rayParams.fDamageItDoes *= 0.7f;
                        }

                        rayParams.ShotType = (int)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHT;

                        m_Game.m_EnemyShotsManager.ActivateEnemySimpleShot(shotRect, (uint)shotType, rayParams);
                        CannonTime[idx] = 0.0f;


                        // Starting recoil also halts the sweep until it decays.
                        CannonOffset[idx] = 4.0f;
                    }
                }
            }

            if (CannonOffset[idx] == 0)
            {
                // Rotation steps one degree and flips direction once it reaches a limit, so it can
                // pass the limit by up to one step before turning back.
                if (CannonDirection[idx] == 0)
                {
                    CannonRotation[idx] += BOSS1_ROTATION_SPEED;
                    if (CannonRotation[idx] >= BOSS1_ROTATION_MAX)
                    {
                        CannonDirection[idx] = 1;
                    }
                }
                else
                {
                    CannonRotation[idx] -= BOSS1_ROTATION_SPEED;
                    if (CannonRotation[idx] <= BOSS1_ROTATION_MIN)
                    {
                        CannonDirection[idx] = 0;
                    }
                }
            }
        }
    }
}
