/*
 * Keeps the Game1 instance given to its constructor and a public m_TargetDensity that callers may
 * read or set; SetActiveWeather takes a weather type and a density.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace Damaged
{
    public class WeatherManager
    {
        public ushort m_TargetDensity;
        private Game1 m_Game;

        public WeatherManager(Game1 game)
        {
            m_Game = game;
        }

        public void SetActiveWeather(uint type, ushort density)
        {

        }
    }
}
