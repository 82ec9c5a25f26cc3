/*
 * Runs a boss made of a wide body and three cannons that slide down from above it. Update draws
 * the pieces and runs the cannon volleys, the movement states and the death sequence, and
 * CollisionCheck applies player hits; the two methods share the per-cannon arrays and the base's
 * energy, hit-flash and state fields. While any cannon has energy, the cannons take every hit and
 * the body is immune. Once all cannons are gone the body can be damaged, and if it stays alive for
 * 10 unpaused seconds the cannons respawn at full energy. When its energy runs out, the boss
 * spawns explosions, fades out and calls OnBossDead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace Damaged
{
    public class BossEntity_4 : BossEntity_Base
    {
        //======================================
        // States

        // Boss States
        private const int BOSS4_STATE_MOVE_RIGHT = 1;

        // Boss sprites
        private const int BOSS4_NUM_CANNONS = 3;
        /// <summary>
        /// Seconds the boss must spend with every cannon destroyed before RespawnCannons runs; also
        /// reused as the 10-unit lift of the middle cannon's target height.
        /// </summary>
        private const float BOSS4_CANNONS_RESPAWN_TIME = 10.0f;

        /// <summary>
        /// Amplitude of the vertical bob in HandleStandardYMovement, so the body swings between 7.5
        /// above and 7.5 below BOSS4_INITIAL_Y.
        /// </summary>
        private const float BOSS4_OFFSET_Y = 7.5f;

        /// <summary>
        /// A cannon fires once its timer exceeds this many seconds, and the timer is then reset to
        /// zero.
        /// </summary>
        private const float CANNON_SHOOT_FREQUENCY = 3.0f;

        /// <summary>
        /// Aliases of base states: this boss's normal phase is the base's intro value, and the
        /// rising exit phase is the base's game-over value.
        /// </summary>
        private const int BOSS_STATE_NORMAL = BOSS_STATE_INTRO;
        private const int BOSS_STATE_SHOW_BOSS = BOSS_STATE_GAMEOVER;
        private const int EasyDifficulty = (int)GameStats.DIFFICULTY_EASY;
        private const int MediumDifficulty = (int)GameStats.DIFFICULTY_MEDIUM;
        /// <summary>
        /// Shot type given to every cannon shot through WeaponSetup.ShotType.
        /// </summary>
        private const uint BK_SHOT_TYPE = (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHT;

        // Collision codes (GlobalDefines.COLLISIONTYPE_*) as this boss names them.
        private const int WPN_MACHINE_GUN_COL_PREFIX = (int)GlobalDefines.COLLISIONTYPE_MACHINEGUN;
        private const int WPN_RIFLE_COL_PREFIX = (int)GlobalDefines.COLLISIONTYPE_MISSILE;
        private const int WPN_SIMPLE_LASER_COL_PREFIX = (int)GlobalDefines.COLLISIONTYPE_SIMPLELASER;
        private const int PICKUP_ELEMENT_COL_PREFIX = (int)GlobalDefines.COLLISIONTYPE_FUCKHAMMER;
        private const int WPN_LASER_GUN_COL_PREFIX = (int)GlobalDefines.COLLISIONTYPE_FLAMETHROWER;
        private const int WPN_BIG_ROUND_COL_PREFIX = (int)GlobalDefines.COLLISIONTYPE_BIGROUND;
        /// <summary>
        /// Key passed to GetAmmoSelection, whose result scales machine-gun damage against cannons
        /// and body.
        /// </summary>
        private const int PISTOL_ANIM = WeaponSetup.MACHINEGUN;

        /// <summary>
        /// Mask and offset that turn a PowerupType flag into the index passed to SpawnPowerup; see
        /// the drop code in CollisionCheck.
        /// </summary>
        private const uint POWERUP_TYPE_FLAGS = PoweUpManager.PowerupType.POWERUP_TYPE_MASK_ALL;
        private const uint POWERUP_TYPE_OFFSET = PoweUpManager.PowerupType.POWERUP_TYPE_MASK_OFFSET;

        /// <summary>
        /// Drop flags in PoweUpManager's scheme.
        /// </summary>
        private enum PowerupType : uint
        {
            /// <summary>
            /// Flag values for cannon drops; they pass through POWERUP_TYPE_FLAGS and
            /// POWERUP_TYPE_OFFSET before SpawnPowerup receives them.
            /// </summary>
            LaserAmmo = 0x00200000,
            RifleAmmo = 0x00300000,
            VitalEnergyRecharge = PoweUpManager.PowerupType.POWERUP_TYPE_HEALTH,
            EnergyRecharge = 0x00800000,
            PistolAmmo = 0x00A00000
        }

        /// <summary>
        /// Centre line of the vertical bob; not const because the constructor sets it to 0.
        /// </summary>
        private float BOSS4_INITIAL_Y = -1.0f;

        /// <summary>
        /// Top-left of the body; every cannon position and collision rectangle is offset from it.
        /// </summary>
        private Vector2 m_BossCoord;

        /// <summary>
        /// Per-cannon energy, 1.0 when full; at 0 or below a cannon is neither drawn, fired nor
        /// hit-tested.
        /// </summary>
        private float[] CannonEnergy = new float[BOSS4_NUM_CANNONS];
        /// <summary>
        /// Seconds each cannon has accumulated toward its next volley.
        /// </summary>
        private float[] CannonShootTime = new float[BOSS4_NUM_CANNONS];

        /// <summary>
        /// Cannon positions relative to m_BossCoord; X is scaled, but Y starts at an unscaled -65
        /// and climbs toward CannonYTarget.
        /// </summary>
        private Vector2[] CannonCoord = new Vector2[BOSS4_NUM_CANNONS];

        /// <summary>
        /// Y offset at which each cannon stops sliding down.
        /// </summary>
        private float[] CannonYTarget = new float[BOSS4_NUM_CANNONS];

        /// <summary>
        /// Per-cannon hit counter, set to 2 on a hit and counted down by Update.
        /// </summary>
        private ushort[] CannonHit = new ushort[BOSS4_NUM_CANNONS];

        /// <summary>
        /// Seconds spent with every cannon destroyed while the body still has energy.
        /// </summary>
        private float m_fRespawnTimer;

        /// <summary>
        /// Copy of the robot's scale, applied to all sizes and offsets here.
        /// </summary>
        private float m_fScale = 1.0f;

        public BossEntity_4(Game1 game)
        {
            // The base must be initialised first, because the next lines read m_Game from it.
            InitBoss(game);
            m_fScale = m_Game.m_Robot.m_fScale;
            BOSS4_INITIAL_Y = 0.0f;
            // Starts the body at the right screen edge; BOSS_STATE_NORMAL then moves it left 4
            // pixels per update.
            m_BossCoord.X = m_Game.m_GameStats.SCREEN_WIDTH;
            m_BossCoord.Y = BOSS4_INITIAL_Y;

            for (int i = 0; i < BOSS4_NUM_CANNONS; i++)
            {
                CannonEnergy[i] = 1.0f;
                CannonHit[i] = 0;
                // Staggers the first volleys: timers start at 0, 1.5 and 3.0 seconds, so cannon 2
                // fires on its first unpaused update and cannon 0 fires after 3 seconds.
                CannonShootTime[i] = 1.5f * i;
            }

            // With scale 1 the targets are 53, 43 and 53, so the middle cannon stops 10 pixels
            // higher than its neighbours.
            CannonYTarget[0] = m_fScale * 53;
            CannonYTarget[1] = m_fScale * 53 - BOSS4_CANNONS_RESPAWN_TIME * m_fScale;
            CannonYTarget[2] = m_fScale * 53;

            m_fRespawnTimer = 0.0f;

            // Places the cannons above the body. RespawnCannons repeats the energy, hit and timer
            // reset from the loop above.
            RespawnCannons();

            // Mirrors the base's difficulty modifier around 1.0: for example, 0.8 becomes 1.2 and
            // 1.3 becomes 0.7. Every energy loss multiplied by it is scaled accordingly.
            m_EnergyDifficultyModifier = 1.0f + (1.0f - m_EnergyDifficultyModifier);
        }

        /// <summary>
        /// Restores all cannons to full energy and puts them back at Y -65, so they slide down
        /// again in Update. It does not touch m_fRespawnTimer; Update clears that before calling
        /// this method.
        /// </summary>
        private void RespawnCannons()
        {
            for (int i = 0; i < BOSS4_NUM_CANNONS; i++)
            {
                CannonEnergy[i] = 1.0f;
                CannonHit[i] = 0;
                CannonShootTime[i] = 1.5f * i;
            }

            CannonCoord[0].X = 135 * m_fScale;
            // The cannons start 65 pixels above their slide targets' origin and descend 1 pixel
            // per unpaused update; from -65 to 53 that takes 118 updates.
            CannonCoord[0].Y = -65;

            CannonCoord[1].X = 247 * m_fScale;
            CannonCoord[1].Y = -65;

            CannonCoord[2].X = 352 * m_fScale;
            CannonCoord[2].Y = -65;
        }

        public override bool Update()
        {
            // Call base  to update common elementes like the dying animation
            if (!base.Update())
            {
                // When the base reports false, nothing is drawn or updated for this boss.
                return false;
            }

            // Body rectangle, 282 by 65 scaled pixels; the second sprite begins one pixel before
            // its right edge and 2 pixels lower, so the two pieces overlap slightly.
            Rectangle BossRect = new Rectangle((int)(m_BossCoord.X), (int)(m_BossCoord.Y),
                                (int)(m_fScale * 282), (int)(m_fScale * 65));

            Rectangle CannonRect = new Rectangle(BossRect.X + BossRect.Width - 1, BossRect.Y + 2,
                                (int)(m_fScale * 206), (int)(m_fScale * 62));

            // Every piece is drawn with m_Alpha, so the fade during BOSS_STATE_DYING applies to
            // body and cannons alike.
            Color draw_color = new Color(1.0f, 1.0f, 1.0f, m_Alpha);
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, BossRect,
                        m_BossSpriteSrcRects[BOSS_TOP1_FRAME], draw_color);
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, CannonRect,
                        m_BossSpriteSrcRects[BOSS_TOP2_FRAME], draw_color);
            
            // While m_BossHit counts down, odd frames redraw the body additively on top of the
            // normal draw to make it flash. The batch must be ended and restarted, because the
            // blend state is fixed for each Begin. It then reopens with NonPremultiplied so that
            // later draws in this batch continue.
            if (m_BossHit > 0)
            {
                if (m_Game.m_GameStats.m_FrameCounter % 2 == 1)
                {
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate,
                                                BlendState.Additive);
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, BossRect,
                                m_BossSpriteSrcRects[BOSS_TOP1_FRAME], draw_color);
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, CannonRect,
                                m_BossSpriteSrcRects[BOSS_TOP2_FRAME], draw_color);
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Immediate,
                                                BlendState.NonPremultiplied);

                }
                // Counts down even while paused; since hits set it to 2, a flash lasts at most two
                // updates.
                m_BossHit--;
            }

            // Set false as soon as any cannon with energy is found; it decides between respawn and
            // death below.
            bool bAllCannonsDestroyed = true;

            for (int i = 0; i < BOSS4_NUM_CANNONS; i++)
            {
                if (CannonEnergy[i] > 0.0f)
                {
                    if (CannonHit[i] > 0)
                    {
                        CannonHit[i]--;
                    }

                    // Increase height until the cannon reaches its destination
                    // spawn point
                    if (CannonYTarget[i] > CannonCoord[i].Y && !m_Game.m_GameStats.m_bPaused)
                    {
                        CannonCoord[i].Y++;
                    }

                    // Cañon:
                    CannonRect = new Rectangle((int)(m_BossCoord.X + CannonCoord[i].X), (int)(m_BossCoord.Y + CannonCoord[i].Y),
                                (int)(m_fScale * 63), (int)(m_fScale * 28));

                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, CannonRect,
                                m_BossSpriteSrcRects[BOSS_BOMBDROPPER_FRAME], draw_color);

                    bAllCannonsDestroyed = false;
                    // Timers advance only for cannons that still have energy, and not while paused.
                    // A destroyed cannon keeps its old timer until RespawnCannons resets it.
                    if (!m_Game.m_GameStats.m_bPaused) CannonShootTime[i] += GameStats.UPDATE_TIME / 1000.0f;

                    // The comparison is strict, so a timer that lands exactly on 3.0 waits one
                    // more update.
                    if (CannonShootTime[i] > CANNON_SHOOT_FREQUENCY)
                    {
                        CannonShootTime[i] = 0.0f;
                        // The shot starts 15 scaled pixels into the cannon, at its bottom edge (28
                        // scaled pixels down); its 10 by 30 size is not scaled.
                        Rectangle r1 = new Rectangle((int)(CannonRect.X + 15 * m_fScale), CannonRect.Y + (int)(28 * m_fScale),
                                10, 30);

                        int iNumSmallShots = 10;
                        // Damage reuses the base's alpha-step constant, then difficulty scales it:
                        // easy takes 0.4 of it, medium 0.7, and any other setting the full amount.
                        float fDamageItDoes = BOSS_DYING_ALPHA_STEP;

                        WeaponSetup ws = new WeaponSetup();
                        // 90 degrees, the same direction for both shots of every volley.
                        ws.fShootingAngle = MathHelper.ToRadians(90);
                        ws.fSpeed = 4.0f;
                        ws.fDamageItDoes = fDamageItDoes;

                        switch (m_Game.m_GameStats.m_Difficulty)
                        {
                            case EasyDifficulty:
                                ws.fDamageItDoes *= 0.4f;
                                break;
                            case MediumDifficulty:
                                ws.fDamageItDoes *= 0.7f;
                                break;
                            default:
                                break;
                        }

                        ws.ShotType = BK_SHOT_TYPE;

                        // First small shot:
                        m_Game.m_EnemyShotsManager.ActivateEnemySimpleShot(r1,
                                        (uint)iNumSmallShots, ws);

                        // Second small shot:
                        r1.X += (int)(30 * m_fScale);
                        m_Game.m_EnemyShotsManager.ActivateEnemySimpleShot(r1,
                                        (uint)iNumSmallShots, ws);
                    }
                }
            }

            // Everything after this point, including the respawn timer, movement and death,
            // freezes while paused, as do the cannons' slide and shot timers above; drawing does
            // not.
            if (m_Game.m_GameStats.m_bPaused)
            {
                // Returning true keeps the boss alive while paused; the respawn timer and state
                // machine resume on the next unpaused update.
                return true;
            }

            if (bAllCannonsDestroyed)
            {
                // With all cannons down, a living body counts toward a respawn, while a body with
                // no energy left starts dying. This catches deaths that CollisionCheck did not
                // switch itself.
                if (m_Energy > 0.0f)
                {
                    // Handle cannon respawn
                    m_fRespawnTimer += GameStats.UPDATE_TIME / 1000.0f;
                    if (m_fRespawnTimer > BOSS4_CANNONS_RESPAWN_TIME)
                    {
                        m_fRespawnTimer = 0.0f;

                        RespawnCannons();
                    }
                }
                else
                {
                    // Only the two movement states move to dying, so a boss already dying or
                    // leaving is not restarted.
                    if ((m_State == BOSS_STATE_NORMAL) ||
                        (BOSS4_STATE_MOVE_RIGHT == m_State))
                    {
                        m_fTime = 0.0f;
                        m_State = BOSS_STATE_DYING;
                    }
                }
            }

            switch (m_State)
            {
                case BOSS_STATE_SHOW_BOSS:
                    // Moves the body up 1 pixel per update, and while above 0 also adds 10% of the
                    // current Y. From 0 this gives -1 and then -1.1, then -2.1 and -2.31, so the
                    // climb speeds up until Y passes -2000.
                    if (m_BossCoord.Y > -2000.0f)
                    {
                        m_BossCoord.Y--;
                        if (m_BossCoord.Y < 0.0f)
                        {
                            m_BossCoord.Y += m_BossCoord.Y * 0.1f;
                        }
                    }
                    // We do not change state her, is GameState which tells us when to finish this state
                    break;
                case BOSS_STATE_NORMAL:
                    // Slides left 4 pixels per update until X reaches the screen width minus 585.6
                    // scaled pixels; at width 800 and scale 1 that is X 214.4.
                    if (m_BossCoord.X > (m_Game.m_GameStats.SCREEN_WIDTH - 585.6f * m_fScale))
                    {
                        m_BossCoord.X -= 4;
                    }
                    else
                    {
                        m_State = BOSS4_STATE_MOVE_RIGHT;
                    }
                    HandleStandardYMovement();
                    break;
                case BOSS4_STATE_MOVE_RIGHT:
                    // Slides right 4 pixels per update until X reaches the screen width minus an
                    // unscaled 292.8; at width 800 that is X 507.2.
                    if (m_BossCoord.X < (m_Game.m_GameStats.SCREEN_WIDTH - 292.8f))
                    {
                        m_BossCoord.X += 4;
                    }
                    else
                    {
                        // Sets the state one below BOSS4_STATE_MOVE_RIGHT, which is 0; the switch
                        // routes that value to whichever case matches it, or to default.
                        m_State = BOSS4_STATE_MOVE_RIGHT - 1;
                    }
                    HandleStandardYMovement();
                    break;
                case BOSS_STATE_DYING:
                    {
                        m_fTime += GameStats.UPDATE_TIME / 1000.0f;
                        // Keeps the bob running while dying so the body doesn't snap to a fixed
                        // height.
                        HandleStandardYMovement();

                        // Produce explosions!
                        int iNumExplosions = 6 + m_Game.RandomNumber (4);
                        float pos_x = m_BossCoord.X;
                        float pos_y = m_BossCoord.Y;

                        for (int i = 0; i < iNumExplosions; i++)
                        {
                            // Stops adding explosions once more than 18 are active, which caps the
                            // number spawned each update.
                            if (m_Game.m_ExplosionManager.m_NumActiveExplosions > 18)
                            {
                                break;
                            }
                            float exp_size = 40 + m_Game.RandomNumber(15);
                            // Explosions are scattered horizontally by up to a screen width from
                            // the body's left edge and vertically within 62 pixels of its top.
                            Vector4 r = new Vector4(
                                pos_x + m_Game.RandomNumber(m_Game.m_GameStats.SCREEN_WIDTH),
                                pos_y + m_Game.RandomNumber(62),
                                exp_size,
                                exp_size);

                            m_Game.m_ExplosionManager.ActivateExplosion(r, ExplosionManager.EXPLOSION_TYPE_5, false);
                        }

                        // Fading starts only after BOSS_DYING_TIME seconds of explosions; from
                        // then on alpha drops by one step per unpaused update.
                        if (m_fTime > BOSS_DYING_TIME)
                        {
                            m_Alpha -= BOSS_DYING_ALPHA_STEP;

                            if (m_Alpha <= 0.0f)
                            {
                                // Clamped before OnBossDead so the last draw never uses a negative
                                // alpha.
                                m_Alpha = 0.0f;
                                OnBossDead();
                            }
                        }
                   } break;
                
                default:
                    HandleStandardYMovement();
                    break;
            }
            return true;
        }

        /// <summary>
        /// Overwrites Y instead of adding to it, over a 120-frame cycle because the angle grows 3
        /// degrees per frame. For example, frame 30 gives sin 90° and Y = -7.5.
        /// BOSS_STATE_SHOW_BOSS does not call this, so its climb is not overwritten.
        /// </summary>
        private void HandleStandardYMovement()
        {
            m_BossCoord.Y = BOSS4_INITIAL_Y - (BOSS4_OFFSET_Y *
                            (float)Math.Sin(MathHelper.ToRadians(((m_Game.m_GameStats.m_FrameCounter * 3 ) %360))));
        }

        public override bool CollisionCheck(CollisionTest pCollision)
        {
            bool bHitBoss = false;
            // Collisions of type 5 are ignored completely and return false.
            if (pCollision.type != 5)
            {
                bool bAllCannonsDestroyed = true;

                // Check collision with cannons first
                for (int i = 0; i < BOSS4_NUM_CANNONS; i++)
                {
                    // Cannons are tested in index order, and the first live one containing the
                    // point takes the whole hit. Because that path returns immediately, a single
                    // collision damages at most one cannon and never reaches the body.
                    if (CannonEnergy[i] > 0.0f)
                    {
                        bAllCannonsDestroyed = false;
                        Rectangle CannonRect = new Rectangle((int)(m_BossCoord.X + CannonCoord[i].X),
                            (int)(m_BossCoord.Y + CannonCoord[i].Y),
                            (int)(m_fScale * 63), (int)(m_fScale * 28));

                        if (CannonRect.Contains(new Point((int)(pCollision.pos.X), (int)(pCollision.pos.Y))))
                        {
                            switch (pCollision.type)
                            {
                                case WPN_MACHINE_GUN_COL_PREFIX:
                                    {
                                        m_Game.m_Robot.AddRicochet(pCollision.pos);
                                        m_Game.m_Robot.DeactivateMachineGun(pCollision.param);

                                        // For example, an ammo selection of 2 costs 0.1 + 0.02 ×
                                        // 2.66 = 0.1532 energy, so a full cannon takes 7 such
                                        // hits.
                                        CannonEnergy[i] -= (0.1f + 0.020f * (m_Game.m_GameStats.GetAmmoSelection (PISTOL_ANIM) * 1.33f));
                                        CannonHit[i] = 2;

                                        bHitBoss = true;
                                    }
                                    break;
                                case WPN_LASER_GUN_COL_PREFIX:
                                    {
                                        // The projectile is not deactivated, so this small loss
                                        // repeats for every contact; 50 contacts destroy a full
                                        // cannon.
                                        CannonEnergy[i] -= 0.02f;
                                        CannonHit[i] = 2;

                                        bHitBoss = true;
                                    }
                                    break;
                                case WPN_RIFLE_COL_PREFIX:
                                    {
                                        // One hit removes a full cannon's energy; bHitBoss stays
                                        // false for this type, and the projectile is not
                                        // deactivated.
                                        CannonEnergy[i] -= 1;
                                        CannonHit[i] = 2;
                                    }
                                    break;
                                case WPN_SIMPLE_LASER_COL_PREFIX:
                                    {
                                        m_Game.m_Robot.DeactivateSimpleLaser(pCollision.param);

                                        bHitBoss = true;

                                        CannonEnergy[i] -= 0.1f;
                                        CannonHit[i] = 2;
                                    }
                                    break;
                                case WPN_BIG_ROUND_COL_PREFIX:
                                    {
                                        // A big round that lands on a cannon damages the body's
                                        // energy rather than the cannon, even while the cannons
                                        // shield the body.
                                        m_Game.m_Robot.DeactivateBigRound(pCollision.param);

                                        bHitBoss = true;

                                        m_Energy -= 0.2f * m_EnergyDifficultyModifier;

                                        m_BossHit = 2;
                                    } break;
                                case PICKUP_ELEMENT_COL_PREFIX:
                                    {
                                    } break;
                                default:
                                    {
                                        CannonEnergy[i] -= 0.02f * m_EnergyDifficultyModifier;
                                        CannonHit[i] = 2;

                                        bHitBoss = true;
                                    } break;
                            }

                            // Produce Explosion?
                            if (CannonEnergy[i]<= 0)
                            {
                                // Moves the box down by half the cannon height and makes it
                                // square. Each pass then steps right by half its width: with scale
                                // 1 the boxes start 14, 28 and 42 pixels in, and only the middle
                                // one is big.
                                CannonRect.Y += (int)(CannonRect.Height * 0.5f);
                                CannonRect.Width = CannonRect.Height;

                                for (int e = 0; e < 3; e++)
                                {
                                    CannonRect.X += (int)(CannonRect.Width * 0.5f);
                                    Vector4 vExplosionRect = new Vector4(CannonRect.X, CannonRect.Y,
                                        CannonRect.Width, CannonRect.Height);

                                    bool bBigExp = (e == 1) ? true : false;

                                    m_Game.m_ExplosionManager.ActivateExplosion(
                                        vExplosionRect, ExplosionManager.EXPLOSION_TYPE_6, bBigExp);
                                }

                                // Drop bonus
                                int iRandom = m_Game.RandomNumber(100);

                                uint uiPowerup = (uint)PowerupType.EnergyRecharge;
                                if (iRandom < 25)
                                {
                                    uiPowerup = (uint)PowerupType.VitalEnergyRecharge;
                                }
                                else if (iRandom < 50)
                                {
                                    uiPowerup = (uint)PowerupType.PistolAmmo;
                                }
                                else if (iRandom < 60)
                                {
                                    uiPowerup = (uint)PowerupType.RifleAmmo;
                                }
                                else if (iRandom < 70)
                                {
                                    uiPowerup = (uint)PowerupType.LaserAmmo;
                                }
                                // Masks the flag, subtracts the offset and divides by it, so a
                                // flag equal to (k + 1) times POWERUP_TYPE_OFFSET becomes the
                                // index k.
                                uiPowerup &= POWERUP_TYPE_FLAGS;
                                uiPowerup -= POWERUP_TYPE_OFFSET;
                                uiPowerup /= POWERUP_TYPE_OFFSET;
                                // The drop appears at the last explosion box's corner, 42 scaled
                                // pixels right of where the cannon starts.
                                m_Game.m_PowerUpManager.SpawnPowerup(uiPowerup, 
                                        new Vector2(CannonRect.X, CannonRect.Y));
                            }

                            // Leaves as soon as one cannon is hit, whatever the weapon, so later
                            // cannons and the body are not tested.
                            return bHitBoss;
                        }
                    }
                }

                if (bAllCannonsDestroyed)
                {
                    // The body is hittable only once every cannon is down and while it still has
                    // energy; after it reaches zero, further hits here do nothing.
                    if (m_Energy > 0.0f)
                    {
                        const float CRITICAL_ZONE_HEIGHT = 65;

                        // Reads the robot's scale again instead of m_fScale; the zone spans the
                        // whole screen width from the body's left edge and is 65 scaled pixels
                        // tall.
                        float fScale = m_Game.m_Robot.m_fScale;
                        // Check collision with base
                        Rectangle BaseRect = new Rectangle(
                            (int)m_BossCoord.X, (int)m_BossCoord.Y,
                            m_Game.m_GameStats.SCREEN_WIDTH, (int)(fScale * CRITICAL_ZONE_HEIGHT));

                        if (BaseRect.Contains(new Point((int)(pCollision.pos.X), (int)(pCollision.pos.Y))))
                        {
                            // Any collision inside the zone counts as a hit, including rifle and
                            // pickup contacts.
                            bHitBoss = true;

                            bool bAddExplosion = true;

                            switch (pCollision.type)
                            {
                                case WPN_MACHINE_GUN_COL_PREFIX:
                                    {
                                        // The flash is refreshed only once it has fully run out,
                                        // so sustained fire flickers instead of staying lit; a
                                        // ricochet replaces the impact explosion.
                                        m_Energy -= (BOSS_DYING_ALPHA_STEP + 0.01f  * (m_Game.m_GameStats.GetAmmoSelection(PISTOL_ANIM) * 1.33f)) * m_EnergyDifficultyModifier;
                                        if (m_BossHit < 1)
                                            m_BossHit = 2;
                                        bHitBoss = true;
                                        bAddExplosion = false;
                                        m_Game.m_Robot.AddRicochet(pCollision.pos);
                                        m_Game.m_Robot.DeactivateMachineGun(pCollision.param);

                                    }
                                    break;
                                case WPN_RIFLE_COL_PREFIX:
                                    {
                                        m_Energy -= 0.3f * m_EnergyDifficultyModifier;
                                        m_BossHit = 2;
                                    }
                                    break;
                                case WPN_SIMPLE_LASER_COL_PREFIX:
                                    {
                                        m_Game.m_Robot.DeactivateSimpleLaser(pCollision.param);

                                        bHitBoss = true;

                                        m_Energy -= BOSS_DYING_ALPHA_STEP * m_EnergyDifficultyModifier;

                                        m_BossHit = 2;

                                    }
                                    break;
                                case WPN_BIG_ROUND_COL_PREFIX:
                                    {
                                        m_Game.m_Robot.DeactivateBigRound(pCollision.param);

                                        bHitBoss = true;

                                        m_Energy -= 0.1f * m_EnergyDifficultyModifier;

                                        m_BossHit = 2;

                                    } break;
                                case WPN_LASER_GUN_COL_PREFIX:
                                    {
                                        // A continuous contact drains only 0.005 per touch, scaled
                                        // by difficulty, and adds no impact explosion.
                                        m_Energy -= 0.005f * m_EnergyDifficultyModifier;
                                        if (m_BossHit < 1)
                                            m_BossHit = 2;
                                        bAddExplosion = false;
                                    }
                                    break;
                                case PICKUP_ELEMENT_COL_PREFIX:
                                    {
                                    }
                                    break;
                                default:
                                    {
                                        m_Energy -= 0.01f * m_EnergyDifficultyModifier;
                                        m_BossHit = 2;

                                        bHitBoss = true;

                                    } break;
                            }

                            // Hits that leave m_BossHit at 0 skip this block; if such a hit had
                            // emptied the energy, Update would start the death instead.
                            if (m_BossHit > 0)
                            {
                                if (m_Energy > 0.0f)
                                {
                                    // An impact explosion is added only while the flash counter is
                                    // still at its full value of 2, so a hit during an existing
                                    // flash adds none.
                                    if (bAddExplosion && (m_BossHit == 2))
                                    {
                                        Vector4 vExplosionRect = new Vector4(pCollision.pos.X, pCollision.pos.Y,
                                            50 + m_Game.RandomNumber (5), 50 + m_Game.RandomNumber(5));

                                        m_Game.m_ExplosionManager.ActivateExplosion(
                                            vExplosionRect, ExplosionManager.EXPLOSION_TYPE_6, false);
                                    }
                                }
                                else
                                {
                                    m_fTime = 0.0f;
                                    m_State = BOSS_STATE_DYING;
                                    // Credits the kill to the weapon type that landed the final
                                    // hit; the energy guard above stops later hits from crediting
                                    // it again.
                                    m_Game.m_GameStats.IncrementWpnKills(pCollision.type);
                                }
                            }
                        }
                    }
                }
            }

            return bHitBoss;
        }
    }
}
