/*
 * Describes one collision check as a position, a collision kind and an extra parameter. The nested
 * ECollisionTest class gives the kind codes as ushort constants, so they fit straight into the
 * type field.
 */
namespace Damaged
{

    using Microsoft.Xna.Framework;

    /// <summary>
    /// This class holds a simple collision test entry
    /// </summary>
    public class CollisionTest
    {
        public CollisionTest() { }

        /// <summary>
        /// The collision codes (GlobalDefines.COLLISIONTYPE_*) as the bosses name them.
        /// </summary>
        public static class ECollisionTest
        {
            /// <summary>
            /// Each constant casts a GlobalDefines collision code to ushort. Any GlobalDefines
            /// value above 65535 would be truncated by the cast.
            /// </summary>
            public const ushort COLLIDE_TYPE_MACHINE_GUN = (ushort)GlobalDefines.COLLISIONTYPE_MACHINEGUN;
            public const ushort COLLIDE_TYPE_SCATTER = (ushort)GlobalDefines.COLLISIONTYPE_MISSILE;
            public const ushort COLLIDE_TYPE_SIMPLE_LASER = (ushort)GlobalDefines.COLLISIONTYPE_SIMPLELASER;
            public const ushort COLLIDE_TYPE_BIG_LASER = (ushort)GlobalDefines.COLLISIONTYPE_DOUBLELASER;
            public const ushort COLLIDE_TYPE_NONE = (ushort)GlobalDefines.COLLISIONTYPE_FUCKHAMMER;
            public const ushort COLLIDE_TYPE_AREA = (ushort)GlobalDefines.COLLISIONTYPE_AIRSTRIKE;
            public const ushort COLLIDE_TYPE_FRIENDLY_BOMB = (ushort)GlobalDefines.COLLISIONTYPE_FLAMETHROWER;
            public const ushort COLLIDE_TYPE_BIG_ROUND = (ushort)GlobalDefines.COLLISIONTYPE_BIGROUND;
        }

        /// <summary>
        /// Where the check is made, in the same float coordinates the other game objects use.
        /// </summary>
        public Vector2 pos;
        /// <summary>
        /// Holds one of the ECollisionTest codes.
        /// </summary>
        public ushort type;
        public ushort param;
    }
}
