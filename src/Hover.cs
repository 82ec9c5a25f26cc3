/*
 * Holds public alpha, effect, rotation, position, speed and state values and has no behavior of
 * its own.
 */
using Microsoft.Xna.Framework;


namespace Damaged
{
	public class Hover
	{
		public Hover()
		{
		}

		public float m_StandardAlpha;
		public float m_EffectAlpha;
		public bool m_bEffectOn;
		public ushort m_EffectState;
		public float m_fRotation;

		public Vector2 m_Coord;
		public Vector2 m_Speed;

		public ushort m_State;
	}
}
