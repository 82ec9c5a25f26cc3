using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Damaged
{
	/// <summary>
	/// A floating power-up label: its text, position, fade and scale, plus a lifetime, type, state
	/// and animation frame.
	/// </summary>
	public class pwrUp_Struct
	{
		public string				sz;
		public Vector2				pos;
		public float				alpha;
		public float				scale;
		public float				relativescale;
		public float				life;
		public ushort				type;
		public ushort				state;
		public ushort				frame;

		/// <summary>
		/// Values of state: a free slot, fading in, (2: live), being collected, fading out.
		/// </summary>
		public enum tPowerUpState : ushort
		{
			pwrUp_Initialize = 0,
			pwrUp_Spawn = 1,
			pwrUp_Absorb = 3,
			pwrUp_Timeout = 4
		}
	}
}
