/*
 * A plain mutable record of public fields with no behaviour, read and written directly by whatever
 * code holds the instances.
 */
using Microsoft.Xna.Framework;

namespace Damaged
{
    public class EnemyShot
    {
        /// <summary>
        /// The empty constructor leaves every field at its default: numbers zero, bActive false and
        /// m_Trail null until assigned.
        /// </summary>
        public EnemyShot()
        {

        }

        public float time;
        public float fFloorY;
        public Vector2 SpeedChange;
        public Vector4 posSize;
        public Vector2 speed;
        public float fRotationSpeed;
        public float fRotation;
        public float fDamageItDoes;
        public float fScale;
        public uint frame, type;
        public ushort state;
        public short weaponIdx;
        public ushort explosionType;
        public float fExplosionSize;
        public bool bActive;
        public SimpleTrail m_Trail;

    }
}
