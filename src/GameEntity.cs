using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;    // for TouchCollection
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Damaged
{
    public class WeaponSetup
    {
        public Vector2 offset;
        public Vector2 speed;
        public Vector2 SpeedChange;       // change of speed in time aka acceleration
        public float fSpeed;
        public float fShootingAngle;
        public float fDamageItDoes;
        public UInt32 ShotType;
        public float fExplosionSize;
        public UInt16 ExplosionType;

        /// <summary>
        /// Index of the machine gun in GameStats' ammo selection.
        /// </summary>
        public const int MACHINEGUN = 0;

        // The robot's shots as collision codes (GlobalDefines.COLLISIONTYPE_*).
        public const ushort SHOTTYPE_BULLET = (ushort)GlobalDefines.COLLISIONTYPE_MACHINEGUN;
        public const ushort SHOTTYPE_NUKE = (ushort)GlobalDefines.COLLISIONTYPE_MISSILE;
        public const ushort SHOTTYPE_SIMPLE_LASER_BLUE = (ushort)GlobalDefines.COLLISIONTYPE_SIMPLELASER;
        public const ushort SHOTTYPE_SIMPLE_LASER_SCATTER = (ushort)GlobalDefines.COLLISIONTYPE_DOUBLELASER;
        public const ushort SHOTTYPE_SIMPLE_LASER_GIANT = (ushort)GlobalDefines.COLLISIONTYPE_FUCKHAMMER;
        public const ushort SHOTTYPE_NUKE_II = (ushort)GlobalDefines.COLLISIONTYPE_AIRSTRIKE;
        public const ushort SHOTTYPE_LARGE_PLASMA_FAST = (ushort)GlobalDefines.COLLISIONTYPE_FLAMETHROWER;
        public const ushort SHOTTYPE_LARGE_PLASMA = (ushort)GlobalDefines.COLLISIONTYPE_BIGROUND;

        /// <summary>
        /// The shot-type byte of a sequence's weapon code.
        /// </summary>
        public const uint SHOTTYPE_MASK = EnemyShotsManager.ENEMYSHOT_TYPE_MASK;
    }


    /// <summary>
    /// Base for game objects. It keeps a per-frame timer, a fade-in/out alpha state machine and a
    /// bit-flag state.
    /// </summary>
    public class GameEntity : IDisposable
    {
                
        public const float INITIAL_HEALTH = 1.0f;
        public const int INITIAL_STATE = 0;
        public const float ALPHA_FREQUENCY = 0.1f;      // how much the alpha changes every update

        // Alpha state
        public const int ALPHA_STATE_NOTHING = 0;
        public const int ALPHA_STATE_FADE_OUT = 1;
        public const int ALPHA_STATE_FADE_IN = 2;
        // Callback messages
        public const int ALPHA_CALLBACK_FADED_OUT = 16;
        public const int ALPHA_CALLBACK_FADED_IN = 32;

        //
        // Members
        //
        public float m_fScale;
        public UInt32 m_State;

        // Properties
        public float m_Health
        {
            get;
            set;
        }

        protected UInt32 m_ScoreItGives
        {
            get;
            set;
        }

        // Animation state
        protected float m_Time;


        protected int m_FiredAt // To control frames elapsed since last shot
        {
            get;
            set;
        }


        public float m_CurrentAlpha
        {
            get;
            set;
        }

        public UInt16 m_AlphaState;           // Alpha target, fadeout, fadein



        public Vector4 m_PosSize;             // Rect with Position + Size (using a Vector4)

        protected float m_PosYNormal;        // Value between 0 & 1. 0 if Pos.Y = floor, 1 if pos.Y = top of the screen
        
        //
        // Methods
        //
        
        public GameEntity()
        {
            m_fScale = 1.0f;
            m_State = 0;
            m_Health = INITIAL_HEALTH;
            m_Time = 0;
            m_FiredAt = 0;
            m_CurrentAlpha = 0;
            m_AlphaState = ALPHA_STATE_NOTHING;
            m_PosYNormal = 1.0f;
        }


        public virtual void Update(GameTime gameTime)
        {
            
            // Advances by a fixed step per update, not by gameTime.
            m_Time += GlobalDefines.CT_INV; // assuming that 30fps was choosen

            // update alpha state
            if (m_AlphaState != ALPHA_STATE_NOTHING)
            {
                // fading out
                if (ALPHA_STATE_FADE_OUT == m_AlphaState)
                {
                    // At 0.1 per update, a full fade takes 10 updates.
                    m_CurrentAlpha -= ALPHA_FREQUENCY;
                    if (m_CurrentAlpha <= 0)
                    {
                        m_CurrentAlpha = 0;
                        // The state is cleared before the callback runs, so the callback fires
                        // once and may start a new fade.
                        m_AlphaState = ALPHA_STATE_NOTHING;  // to block multiple messages
                        AlphaFadedCallBack(ALPHA_CALLBACK_FADED_OUT);
                    }
                }
                    // fading in
                else if (ALPHA_STATE_FADE_IN == m_AlphaState)
                {
                    m_CurrentAlpha += ALPHA_FREQUENCY;
                    if (m_CurrentAlpha >= 1.0f)
                    {
                        m_CurrentAlpha = 1.0f;
                        m_AlphaState = ALPHA_STATE_NOTHING;  // to block multiple messages
                        AlphaFadedCallBack(ALPHA_CALLBACK_FADED_IN);
                    }
                }
            }


        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        // Dispose methods for IDisposable so it doesn't complain
        #region IDisposable_Members
        public void Dispose() { }

        public virtual void Dispose(bool disposing) { }
        #endregion

        public void AddState(UInt32 state)
        {
            m_State |= state;
        }

        /// <summary>
        /// Clears the given bits when any of them is set, and leaves every other bit as it is.
        /// </summary>
        public void RemoveState(UInt32 state)
        {
            if ((m_State & state) != 0)
            {
                m_State &= ~state;
            }
        }

        public void IncrementXPos(float fX)
        {
            m_PosSize.X += fX;
        }

        /// <summary>
        /// Called once when a fade completes, with ALPHA_CALLBACK_FADED_OUT or
        /// ALPHA_CALLBACK_FADED_IN.
        /// </summary>
        public virtual void AlphaFadedCallBack(int msg)
        {
        }

    }

}
