/*
 * Holds the data for one particle: a timer, position and size packed into a Vector4, rotation,
 * animation frames and an active flag.
 */
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Damaged
{
    public class SimpleParticle
    {
        public float      time;
        public Vector4    posSize;

        public float      fRotation;
        public ushort     frame;
        public ushort     endFrame;

        public bool       bActive;
    }
}
