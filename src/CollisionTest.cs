namespace Damaged
{

    using Microsoft.Xna.Framework;

    /// <summary>
    /// This class holds a simple collision test entry
    /// </summary>
    public class CollisionTest
    {
        public CollisionTest() { }

        public Vector2 pos;
        public ushort type;
        public ushort param;
    }
}
