/*
 * A boss block that slides in from the right edge, then loops between an idle pause and firing a
 * vertical laser down to the screen bottom. Update advances the state machine in m_State with the
 * timer m_fTime and draws the block and laser every frame. CollisionCheck lowers m_Energy by
 * weapon type, sets the hit-flash counter m_BossHit that Update counts down, and moves the boss
 * into the dying state. Update expects a sprite batch already begun, and while firing it restarts
 * that batch in Deferred, NonPremultiplied mode.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Damaged
{
    public class BossEntity_5 : BossEntity_Base
    {
        /// <summary>
        /// Top-left corner of the block in screen pixels. It starts at the screen width, just off
        /// the right edge, and sits 40 pixels above the screen bottom.
        /// </summary>
        private Vector2 m_BossCoord;
        /// <summary>
        /// Extra wait added to the idle state. A draw of 7 gives 0.7, so state 1 ends once m_fTime
        /// passes 3.7.
        /// </summary>
        private float m_fRand;

        public BossEntity_5(Game1 game)
        {
            InitBoss(game);
            m_BossCoord.X = m_Game.m_GameStats.SCREEN_WIDTH;
            m_BossCoord.Y = m_Game.m_GameStats.SCREEN_HEIGHT - 40 - SPRITE_BOSS_BLOCK_HEIGHT;
            // Mirrors the value set before it around 1.0, so 0.8 becomes 1.2 and 1.2 becomes 0.8.
            // This reverses the damage scaling that CollisionCheck applies for this boss.
            m_EnergyDifficultyModifier = 1.0f + (1.0f - m_EnergyDifficultyModifier);
        }

        private void GenerateRandom()
        {
            m_fRand = 0.1f * m_Game.RandomNumber(20);
        }

        public override bool Update()
        {
            // When the base update declines, the boss neither advances nor draws this frame.
            if (!base.Update()) return false;

            Rectangle rectCollected = new Rectangle((int)m_BossCoord.X, (int)m_BossCoord.Y, SPRITE_BOSS_BLOCK_WIDTH, SPRITE_BOSS_BLOCK_HEIGHT);
            switch (m_State)
            {
                case BOSS_STATE_INTRO:
                    // Slides left 2 pixels per unpaused frame until the whole block is on screen.
                    // It then goes straight to firing, skipping the idle wait.
                    if (m_BossCoord.X > m_Game.m_GameStats.SCREEN_WIDTH - SPRITE_BOSS_BLOCK_WIDTH)
                    {
                        if (!m_Game.m_GameStats.m_bPaused) m_BossCoord.X -= 2.0f;
                    }
                    else
                    {
                        GenerateRandom();
                        m_fTime = 0.0f;
                        m_State = 2;
                    }
                    break;
                // Idle: waits 3 plus m_fRand, then fires.
                case 1:
                    {
                        if (!m_Game.m_GameStats.m_bPaused) m_fTime += GlobalDefines.CT_INV;
                        if (m_fTime > 3.0f + m_fRand)
                        {
                            m_fTime = 0.0f;
                            m_State = 2;
                        }
                    }
                    break;
                // Firing lasts 1.5 before returning to idle with a new random wait. The beam is
                // still drawn on that switching frame, at its faintest.
                case 2:
                    {
                        if (!m_Game.m_GameStats.m_bPaused) m_fTime += GlobalDefines.CT_INV;
                        if (m_fTime > 1.5f)
                        {
                            m_State = 1;
                            GenerateRandom();
                            m_fTime = 0.0f;
                        }

                        // Fade-in factor. It stays at 0.3 until m_fTime reaches 0.27, then rises
                        // to 1 at 0.9. For example, m_fTime 0.45 gives 0.5.
                        float fPow = MathHelper.Clamp(m_fTime / 0.9f, 0.3f, 1);

                        Rectangle r = rectCollected;
                        // The beam starts 5 pixels above the block's bottom and runs down to the
                        // screen bottom. It narrows by up to 6 pixels as fPow grows. With fPow
                        // 0.5, the X offset is 33 and the width is the laser width minus 3.
                        r.X += (int)(32 + fPow * 3);
                        r.Y += (rectCollected.Height - 5);

                        r.Width = (int)(SPRITE_BOSS_BLOCKLASER_WIDTH - fPow * 6);
                        r.Height = m_Game.m_GameStats.SCREEN_HEIGHT - r.Y;

                        Color col = new Color(1.0f, 1.0f, 1.0f, fPow);
                        m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, r, m_BossSpriteSrcRects[BOSS_BLOCK_LASER_FRAME], col);

                        // The inner core is inset by fPow*5 on the left and is fPow*10 narrower
                        // than the outer beam.
                        r.X += (int)(fPow * 5);
                        r.Width -= (int)(fPow * 10);

                        fPow = 0.4f + (m_Game.m_GameStats.m_FrameCounter % 4) * 0.2f;

                        // The core must be drawn in its own additive batch to brighten what lies
                        // beneath it. The batch is then reopened as Deferred, NonPremultiplied so
                        // that the block and any later draws go into a normal batch.
                        m_Game.m_SpriteBatch.End();
                        m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                        m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, r, m_BossSpriteSrcRects[BOSS_BLOCK_LASER_FRAME], col);
                        m_Game.m_SpriteBatch.End();
                        m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    }
                    break;

                case BOSS_STATE_DYING:
                    // Dying progresses only while unpaused. After BOSS_DYING_TIME the block fades
                    // by BOSS_DYING_ALPHA_STEP each frame, and OnBossDead runs once alpha reaches
                    // 0.
                    if (!m_Game.m_GameStats.m_bPaused)
                    {
                        m_fTime += GlobalDefines.CT_INV;
                        if (m_fTime > BOSS_DYING_TIME)
                        {
                            m_Alpha -= BOSS_DYING_ALPHA_STEP;
                            if (m_Alpha <= 0)
                            {
                                m_Alpha = 0;
                                OnBossDead();
                            }
                        }

                        // Spawns 3 plus a random count of explosions every frame. It stops early
                        // once more than 18 are active.
                        int nCount = 3 + m_Game.RandomNumber(4);
                        float fX = m_BossCoord.X;
                        float fY = m_BossCoord.Y;
                        for (int i = 0; i < nCount; ++i)
                        {
                            if (m_Game.m_ExplosionManager.m_NumActiveExplosions > 18) break;

                            float fSize = 30 + m_Game.RandomNumber(10);
                            // Each explosion is placed at a random point inside the block, with a
                            // size of 30 plus a random amount.
                            Vector4 vDest = new Vector4(fX + m_Game.RandomNumber(rectCollected.Width),
                                                        fY + m_Game.RandomNumber(rectCollected.Height),
                                                        fSize, fSize);

                            m_Game.m_ExplosionManager.ActivateExplosion(vDest, ExplosionManager.EXPLOSION_TYPE_5, false);
                        }
                    }
                    break;
            }

            // The block is drawn after the state code, so it sits on top of the laser.
            Color colorF = new Color(1.0f, 1.0f, 1.0f, m_Alpha);
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rectCollected, m_BossSpriteSrcRects[BOSS_BLOCK_FRAME], colorF);
            // Hit flash: while m_BossHit is positive, the block is drawn a second time on odd
            // frames. The counter drops by one per Update, so the value 2 set by CollisionCheck
            // lasts two frames.
            if (m_BossHit > 0)
            {
                if ((m_Game.m_GameStats.m_FrameCounter % 2) == 1)
                {
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rectCollected, m_BossSpriteSrcRects[BOSS_BLOCK_FRAME], colorF);
                }
                --m_BossHit;
            }

            return true;
        }

        public override bool CollisionCheck(CollisionTest pCollision)
        {
            // Tells the caller whether to play a hit sound.
            bool bPlaySound = false;

            // Area hits are ignored, and so is everything once energy is gone, so a dying boss
            // can't be killed twice.
            if (pCollision.type == CollisionTest.ECollisionTest.COLLIDE_TYPE_AREA) return bPlaySound;
            if (m_Energy <= 0) return bPlaySound;

            Rectangle rectCollected = new Rectangle((int)m_BossCoord.X, (int)m_BossCoord.Y, SPRITE_BOSS_BLOCK_WIDTH, SPRITE_BOSS_BLOCK_HEIGHT);

            bool bCollision = false;
            // Only the projectile's position point is tested against the block, not the
            // projectile's size.
            if (rectCollected.Contains(new Point((int)pCollision.pos.X, (int)pCollision.pos.Y))) bCollision = true;

            if (bCollision)
            {
                bool bExplose = true;
                switch (pCollision.type)
                {
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_MACHINE_GUN:
                        // Damage grows with the ammo selection. A selection of 3 gives 0.025 +
                        // 0.005 * 3.99 = 0.04495, before the modifier.
                        m_Energy -= (0.025f + 0.005f * (m_Game.m_GameStats.GetAmmoSelection(0) * 1.33f)) * m_EnergyDifficultyModifier;
                        // Re-arms the flash only after the previous one has finished, so sustained
                        // fire does not restart it every hit.
                        if (m_BossHit < 1) m_BossHit = 2;
                        bExplose = false;
                        bPlaySound = true;
		                // The bullet is removed by its index in param and a ricochet is shown in
		                // its place.
		                m_Game.m_Robot.AddRicochet(pCollision.pos);
                        m_Game.m_Robot.DeactivateMachineGun(pCollision.param);
                        break;
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_SCATTER:
                        m_Energy -= 0.3f * m_EnergyDifficultyModifier; m_BossHit = 2;		
                        break;
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_SIMPLE_LASER:
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_BIG_LASER:
                        m_Game.m_Robot.DeactivateSimpleLaser(pCollision.param);
                        bPlaySound = true;
                        m_Energy -= BOSS_DYING_ALPHA_STEP * m_EnergyDifficultyModifier; m_BossHit = 2;
                        break;
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_BIG_ROUND:
                        m_Game.m_Robot.DeactivateBigRound(pCollision.param);
                        bPlaySound = true;
                        m_Energy -= 0.1f * m_EnergyDifficultyModifier; m_BossHit = 2;
                        break;
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_FRIENDLY_BOMB:
                        m_Energy -= 0.001f * m_EnergyDifficultyModifier;
                        if (m_BossHit < 1) m_BossHit = 2;
                        bExplose = false;
                        break;
                    // No damage here. A flash still pending from an earlier hit lets the block
                    // below run anyway.
                    case CollisionTest.ECollisionTest.COLLIDE_TYPE_NONE:
                        break;
                    default:
                        m_Energy -= 0.01f * m_EnergyDifficultyModifier; 
                        m_BossHit = 2;
                        bPlaySound = true;
                        break;
                }

                // When energy reaches zero or below, the boss enters dying and the kill is
                // credited to this weapon type. The energy check above then rejects every later
                // hit.
                if (m_BossHit > 0)
                {
                    if (m_Energy > 0)
                    {
                        // Only a fresh hit, where m_BossHit is 2 and bExplose is still set, spawns
                        // an impact explosion. Machine gun and flamethrower hits never do.
                        if (bExplose && m_BossHit == 2)
                        {
                            // The impact explosion is centred on the hit point, with a size of 50
                            // plus a small random amount.
                            Vector4 vDest = new Vector4(pCollision.pos.X, pCollision.pos.Y, 50 + m_Game.RandomNumber(5), 50 + m_Game.RandomNumber(5));
                            m_Game.m_ExplosionManager.ActivateExplosion(vDest, ExplosionManager.EXPLOSION_TYPE_6, false);
                        }
                    }
                    else
                    {
                        m_State = BOSS_STATE_DYING;
                        m_Game.m_GameStats.IncrementWpnKills(pCollision.type);
                    }
                }
            }

            return bPlaySound;
        }
    }
}
