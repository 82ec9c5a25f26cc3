/*
 * Runs a fixed pool of five pickups. SpawnPowerup claims a slot in the pwrUp_Initialize state.
 * Update, which must run inside an open SpriteBatch because it draws, both moves and draws each
 * occupied slot according to its numeric state: fade in, hover with a pulsing scale until grabbed
 * or expired, fly toward the robot while its name is shown, or fade out. A grab calls Collect,
 * which grants ammo, health, shield or points and stores the text shown during the fly-in.
 * TimeoutAllActivePowerups moves each live slot into the pwrUp_Timeout state.
 */
namespace Damaged
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    public class PoweUpManager
    {
        public PoweUpManager(Game1 game)
        {
            m_Game = game;

            for (int i = 0; i < MAX_POWERUPS; ++i)
            {
                m_PowerUp[i] = new pwrUp_Struct();
            }

            for (int i = 0; i < NUM_DIFFERENT_POWERUPS; ++i)
            {
                // Sprite cells sit side by side on row 959. Type 3 reads x 96, width 31 and height
                // 16.
                m_SpriteRects[i] = new Rectangle(i * POWERUP_WIDTH, POWERUP_UV_Y, POWERUP_WIDTH - 1, POWERUP_HEIGHT);
            }

            // Starts above any real type, so the first random pick never counts as a repeat.
            m_LastType = byte.MaxValue;
        }

        public void TimeoutAllActivePowerups()
        {
            for (int i = 0; i < MAX_POWERUPS; ++i)
            {
                // Free slots stay free, and slots that are already timing out are left alone.
                if (m_PowerUp[i].state == (ushort)pwrUp_Struct.tPowerUpState.pwrUp_Initialize || m_PowerUp[i].state == (ushort)pwrUp_Struct.tPowerUpState.pwrUp_Timeout)
                        continue;

                m_PowerUp[i].state = (ushort)pwrUp_Struct.tPowerUpState.pwrUp_Timeout;
            }
        }

        //-----------------------------------------------------------------------
        public void Update()
        {
            for (int i = 0; i < MAX_POWERUPS; ++i)
            {
                int state = m_PowerUp[i].state;

                // A state of zero or less marks a free slot, which is neither updated nor drawn.
                if (state <= 0) continue;

                m_PowerUp[i].frame++;

                // Bounds are taken before this frame's movement and are used for both the grab
                // test and the draw. At scale 1.5 and relativescale 1, the pickup is 48 by 24.
                Rectangle oBounds = new Rectangle((int)m_PowerUp[i].pos.X, (int)m_PowerUp[i].pos.Y, (int)(POWERUP_WIDTH * m_PowerUp[i].scale * m_PowerUp[i].relativescale), (int)(POWERUP_HEIGHT * m_PowerUp[i].scale * m_PowerUp[i].relativescale));

                // While paused, the states are frozen but every live slot is still drawn below.
                if (!m_Game.m_GameStats.m_bPaused)
                {
                    // Fade in: alpha rises by 0.12 and scale falls from 2, clamped at 1. Starting
                    // from 0, the 9th update reaches 1.08, which is clamped to 1, and the slot
                    // moves on.
                    if (state == 1)
                    {
                        m_PowerUp[i].alpha += POWERUP_ALPHA_SPEED;
                        m_PowerUp[i].alpha = MathHelper.Clamp(m_PowerUp[i].alpha, 0, 1);

                        m_PowerUp[i].scale -= POWERUP_ALPHA_SPEED;
                        m_PowerUp[i].scale = MathHelper.Clamp(m_PowerUp[i].scale, 1, 2);

                        if (m_PowerUp[i].alpha >= 1)
                        {
                            m_PowerUp[i].state++;
                        }

                        // Resetting frame means the hover pulse below always starts at cycler 0.
                        m_PowerUp[i].frame = 0;
                    }
                    else if (state == 2)
                    {
                        // With cycler running 0 to 19, the scale on the hover path pulses from 1.5
                        // to 2.26 and then snaps back.
                        ushort cycler = (ushort)(m_PowerUp[i].frame % 20);

                        float desiredYHeight = m_Game.m_GameStats.SCREEN_HEIGHT - m_Game.m_ScrollLayersManager.m_VISUAL_FLOOR_HEIGHT;

                        if (m_PowerUp[i].pos.Y < desiredYHeight)
                        {
                            // Eases 2% of the remaining gap per update. A gap of 100 moves 2, then
                            // 1.96, and so on, so it closes without overshooting.
                            m_PowerUp[i].pos.Y += 0.02f * (desiredYHeight - m_PowerUp[i].pos.Y);
                        }
                        else if (m_PowerUp[i].pos.Y > desiredYHeight)
                        {
                            m_PowerUp[i].pos.Y -= 0.02f * (m_PowerUp[i].pos.Y - desiredYHeight);
                        }

                        // Ages about 1/30 per update, so POWERUP_LIFE of 6 is reached after
                        // roughly 180 hovering updates.
                        m_PowerUp[i].life += .033333333332f;//(1/30)

                        bool bGrab = false;

                        // Both robot Vector4 values are read as x, y, width, height. Touching
                        // either the cursor or the robot's body counts as a grab.
                        if ((oBounds.Intersects(new Rectangle((int)m_Game.m_Robot.m_RenderRectCursor.X, (int)m_Game.m_Robot.m_RenderRectCursor.Y, (int)m_Game.m_Robot.m_RenderRectCursor.Z, (int)m_Game.m_Robot.m_RenderRectCursor.W)))
                            || (oBounds.Intersects(new Rectangle((int)m_Game.m_Robot.m_PosSize.X, (int)m_Game.m_Robot.m_PosSize.Y, (int)m_Game.m_Robot.m_PosSize.Z, (int)m_Game.m_Robot.m_PosSize.W))))
                        {
                            bGrab = true;
                        }

                        if (bGrab)
                        {   // success			
                            Collect(i);
                            // Alpha above 1 is clamped wherever the absorb state uses it.
                            m_PowerUp[i].alpha = 1.5f;
                            m_PowerUp[i].state = (ushort)pwrUp_Struct.tPowerUpState.pwrUp_Absorb;
                            // continue skips this frame's scroll drift and draw, so the absorb
                            // effect starts on the next update.
                            continue;
                        }
                        else if (m_PowerUp[i].life >= POWERUP_LIFE)
                        {
                            m_PowerUp[i].state = (ushort)pwrUp_Struct.tPowerUpState.pwrUp_Timeout;
                            continue;
                        }
                        else
                        {
                            m_PowerUp[i].scale = 1.5f + 0.04f * cycler;
                        }
                    }
                    else if (state == 3)
                    {
                        // Grows by 0.12 up to 4. The Y and X steps below grow with the scale, so
                        // the pickup speeds up as it heads for the robot.
                        m_PowerUp[i].scale += POWERUP_ALPHA_SPEED;
                        m_PowerUp[i].scale = MathHelper.Clamp(m_PowerUp[i].scale, 1, 4);

                        float desiredYHeight = m_Game.m_Robot.m_PosSize.Y;

                        if (m_PowerUp[i].pos.Y < desiredYHeight)
                        {
                            m_PowerUp[i].pos.Y += (m_PowerUp[i].scale - 1);
                        }

                        if (m_PowerUp[i].pos.Y > desiredYHeight)
                        {
                            m_PowerUp[i].pos.Y -= (m_PowerUp[i].scale - 1);
                        }

                        // Horizontal travel stops once the pickup is within 35 units right of the
                        // robot's X.
                        if (m_PowerUp[i].pos.X > (m_Game.m_Robot.m_PosSize.X + 35))
                        {
                            m_PowerUp[i].pos.X -= m_PowerUp[i].scale * 1.5f;
                        }

                        Vector2 textcursorpos = new Vector2(m_PowerUp[i].pos.X + 5 * m_PowerUp[i].scale, m_PowerUp[i].pos.Y - 20);
                        Color textcursorcolor = Color.LightGoldenrodYellow;
                        textcursorcolor.A = (byte)(MathHelper.Clamp(m_PowerUp[i].alpha, 0, 1) * 255);
                        // The name stored by Collect is drawn 20 units above the pickup. Its alpha
                        // follows the pickup's alpha.
                        m_Game.m_SpriteBatch.DrawString(m_Game.m_HudManager.m_FontHudMedium, m_PowerUp[i].sz, textcursorpos, textcursorcolor);

                        if (m_PowerUp[i].scale >= 4)
                        {
                            m_PowerUp[i].alpha -= POWERUP_ALPHA_SPEED;
                            m_PowerUp[i].alpha = MathHelper.Clamp(m_PowerUp[i].alpha, 0, 1);

                            // Clamp returns exactly 0, so this equality test is reached even
                            // though repeated 0.12 steps are not exact.
                            if (m_PowerUp[i].alpha == 0)
                            {
                                m_PowerUp[i].state = (ushort)pwrUp_Struct.tPowerUpState.pwrUp_Initialize;
                                continue;
                            }
                        }
                        else
                        {
                            // Holds full alpha while still growing. The fade only starts once the
                            // scale hits 4.
                            m_PowerUp[i].alpha = 1;
                        }
                    }
                    else if (state == 4)
                    {
                        // Fades and grows to 4.5 while rising by scale - 1 each update. From alpha
                        // 1, it frees the slot after 9 updates.
                        m_PowerUp[i].alpha -= POWERUP_ALPHA_SPEED;
                        m_PowerUp[i].alpha = MathHelper.Clamp(m_PowerUp[i].alpha, 0, 1);

                        m_PowerUp[i].scale += POWERUP_ALPHA_SPEED;
                        m_PowerUp[i].scale = MathHelper.Clamp(m_PowerUp[i].scale, 1, 4.5f);

                        m_PowerUp[i].pos.Y -= (m_PowerUp[i].scale - 1);

                        if (m_PowerUp[i].alpha == 0)
                        {
                            m_PowerUp[i].state = (ushort)pwrUp_Struct.tPowerUpState.pwrUp_Initialize;
                            continue;
                        }
                    }

                    // Scroll drift is scaled by the spawn-height factor, so pickups that spawned
                    // higher move faster.
                    m_PowerUp[i].pos.X -= m_Game.m_ScrollLayersManager.m_fCurrentSpeed * m_PowerUp[i].relativescale;
                }

                // type must stay below NUM_DIFFERENT_POWERUPS to index the sprite cells.
                m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, oBounds, m_SpriteRects[m_PowerUp[i].type], new Color(1, 1, 1, m_PowerUp[i].alpha));
            }
        }

        public void Collect(int idx)
        {
            // Runs once, at the moment of the grab. The name stored in sz is what the absorb state
            // draws.
            m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_PowerupCollect);

            // Type 0 maps to 0x200000, and each higher type adds 0x100000, so type 9 is 0xB00000;
            // any other value matches no case.
            switch ((m_PowerUp[idx].type + 2) * PowerupType.POWERUP_TYPE_MASK_OFFSET)
            {
                case 0x200000L:
                    m_PowerUp[idx].sz = Damaged.AppResources.WPN_NAME_LASER;
                    m_Game.m_GameStats.IncrementAmmo(GameStats.INCREMENT_AMMO_LASER, GameStats.WEAPON_INDEX_SIMPLELASER, GameStats.MAX_AMMO_LASER);
                    break;

                case 0x300000L:
                    m_PowerUp[idx].sz = Damaged.AppResources.WPN_NAME_MISSILE;
                    m_Game.m_GameStats.IncrementAmmo(GameStats.INCREMENT_AMMO_MISSILE, GameStats.WEAPON_INDEX_MISSILE, GameStats.MAX_AMMO_MISSILE);
                    break;

                case 0x400000L:
                    m_PowerUp[idx].sz = Damaged.AppResources.WPN_NAME_AIRSTRIKE;
                    m_Game.m_GameStats.IncrementAmmo(GameStats.INCREMENT_AMMO_AIRSTRIKE, GameStats.WEAPON_INDEX_AIRSTRIKE, GameStats.MAX_AMMO_AIRSTRIKE);
                    break;

                case 0x500000L:
                    m_PowerUp[idx].sz = Damaged.AppResources.WPN_NAME_IONSTORM;
                    m_Game.m_GameStats.IncrementAmmo(GameStats.INCREMENT_AMMO_HAMMER, GameStats.WEAPON_INDEX_HAMMEROFFUCK, GameStats.MAX_AMMO_HAMMER);
                    break;

                case 0x600000L:
                    m_PowerUp[idx].sz = Damaged.AppResources.WPN_NAME_2XLASER;
                    m_Game.m_GameStats.IncrementAmmo(GameStats.INCREMENT_AMMO_DOUBLELASER, GameStats.WEAPON_INDEX_DOUBLELASER, GameStats.MAX_AMMO_DOUBLELASER);
                    break;

                case 0x700000L:
                    m_PowerUp[idx].sz = Damaged.AppResources.HEALTH;
                    m_Game.m_Robot.m_Health++;
                    // The clamp caps health at 1, so a pickup can at most refill it.
                    m_Game.m_Robot.m_Health = MathHelper.Clamp(m_Game.m_Robot.m_Health, 0, 1);
                    break;

                case 0x800000L:
                    m_PowerUp[idx].sz = Damaged.AppResources.WPN_NAME_SHIELD;
                    m_Game.m_GameStats.m_fShield++;
                    m_Game.m_GameStats.m_fShield = MathHelper.Clamp(m_Game.m_GameStats.m_fShield, 0, 1);
                    break;

                case 0x900000L:
                    m_PowerUp[idx].sz = Damaged.AppResources.WPN_NAME_FLAMETHROWER;
                    m_Game.m_GameStats.IncrementAmmo(GameStats.INCREMENT_AMMO_FLAMETHROWER, GameStats.WEAPON_INDEX_FLAMETHROWER, GameStats.MAX_AMMO_FLAMETHROWER);
                    break;

                case 0xA00000L:
                    m_PowerUp[idx].sz = Damaged.AppResources.WPN_NAME_BIGROUNDS;
                    m_Game.m_GameStats.IncrementAmmo(GameStats.INCREMENT_AMMO_BIGROUNDS, GameStats.WEAPON_INDEX_BIGROUNDS, GameStats.MAX_AMMO_BIGROUNDS);
                    break;

                case 0xB00000L:
                    m_PowerUp[idx].sz = Damaged.AppResources.DOLLARS;
                    // Grants 10 points, because NUM_DIFFERENT_POWERUPS is 10.
                    m_Game.m_GameStats.IncrementPointsToSpend(NUM_DIFFERENT_POWERUPS * 1, true);
                    break;
            }
        }

        //-----------------------------------------------
        public void SpawnPowerup(uint pwrUp, Vector2 pos)
        {

            // The first free slot is used. If all five are busy, the request is dropped.
            for (int i = 0; i < MAX_POWERUPS; ++i)
            {
                if (m_PowerUp[i].state == (ushort)pwrUp_Struct.tPowerUpState.pwrUp_Initialize)
                {
                    m_PowerUp[i].pos = pos;
                    m_PowerUp[i].alpha = 0.0f;
                    m_PowerUp[i].scale = 2;
                    m_PowerUp[i].state = (ushort)pwrUp_Struct.tPowerUpState.pwrUp_Spawn;

                    int type;

                    // A pwrUp of 0 means random. Otherwise the type is pwrUp - 1, so pwrUp 1 to 10
                    // gives types 0 to 9.
                    if (pwrUp == 0)
                    {
                        type = m_Game.RandomNumber(NUM_DIFFERENT_POWERUPS - 1);

                        if (m_LastType == type)
                        {    // Don't allow two consecutive 
                            // Breaks a repeat. A repeated 4 becomes 5, and a repeated 8 wraps to
                            // 0.
                            type = (type + 1) % (NUM_DIFFERENT_POWERUPS - 1);
                        }

                        m_LastType = (ushort)type;
                        m_PowerUp[i].type = m_LastType;
                    }
                    else
                    {
                        m_PowerUp[i].type = (ushort)(pwrUp - 1);
                    }

                    // Low health overrides any choice with type 5, which Collect maps to 0x700000,
                    // the health case. m_LastType is not changed here.
                    if (m_Game.m_Robot.m_Health <= 0.15f)
                    {
                        m_PowerUp[i].type = 5;
                    }

                    m_PowerUp[i].frame = 1;
                    m_PowerUp[i].life = 0;
                    // Maps spawn height to a scale factor. The clamped Y divided by the floor
                    // height gives r, and the factor is (1 - r) * 0.5 + 0.75. With a floor of 100,
                    // Y = 0 gives 1.25, Y = 50 gives 1.0 and Y = 100 or more gives 0.75.
                    float relativeheight = MathHelper.Clamp(m_PowerUp[i].pos.Y, 0, m_Game.m_ScrollLayersManager.m_VISUAL_FLOOR_HEIGHT);
                    relativeheight /= m_Game.m_ScrollLayersManager.m_VISUAL_FLOOR_HEIGHT;
                    relativeheight = (1 - relativeheight) * .5f + .75f;
                    m_PowerUp[i].relativescale = relativeheight;

                    return;
                }
            }
        }

        //----------------------------------------------
        ushort m_LastType;

        /// <summary>
        /// Pool size: at most this many pickups can be on screen at once.
        /// </summary>
        public const int MAX_POWERUPS = 5;
        public const int NUM_DIFFERENT_POWERUPS = 10;
        public const int POWERUP_UV_X = 0;
        public const int POWERUP_UV_Y = 959;
        public const int POWERUP_WIDTH = 32;
        public const int POWERUP_HEIGHT = 16;

        /// <summary>
        /// This step is used for both alpha and scale in every state.
        /// </summary>
        public const float POWERUP_ALPHA_SPEED = .12f;

        public const float POWERUP_LIFE = 6;

        /// <summary>
        /// Drop flags: type t is (t + 2) * POWERUP_TYPE_MASK_OFFSET, the scheme Collect reads.
        /// </summary>
        public static class PowerupType
        {
            /// <summary>
            /// Covers the hex digit that holds t + 2. Types 0 to 9 give 0x2 to 0xB there.
            /// </summary>
            public const uint POWERUP_TYPE_MASK_ALL = 0x00F00000;
            public const uint POWERUP_TYPE_MASK_OFFSET = 0x00100000;
            public const uint POWERUP_TYPE_OFFENSIVE = 0x00300000;          // missile
            public const uint POWERUP_TYPE_IMPROVED_FIRE_RATE = 0x00600000; // double laser
            public const uint POWERUP_TYPE_HEALTH = 0x00700000;
            public const uint POWERUP_TYPE_ENERGY_SMALL = 0x00800000;       // shield energy
            public const uint POWERUP_TYPE_DEFENSIVE = 0x00900000;          // flamethrower
            public const uint POWERUP_TYPE_EXP_DAMAGE_UP = 0x00A00000;      // big rounds
        }

        /// <summary>
        /// Each slot is reused. A slot returns to pwrUp_Initialize once it has faded out.
        /// </summary>
        pwrUp_Struct[] m_PowerUp = new pwrUp_Struct[MAX_POWERUPS];
        Rectangle[] m_SpriteRects = new Rectangle[NUM_DIFFERENT_POWERUPS];

        Game1 m_Game;

    }
}
