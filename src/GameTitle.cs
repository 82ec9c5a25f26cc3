/*
 * Shows the title graphic centred on screen and fades it out. Update returns 1 once the fade has
 * finished and 0 otherwise, which lets the caller know when to move on. Pressing back at any point
 * exits the game.
 */
namespace Damaged
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    /// <summary>
    /// This is a simple game title
    /// </summary>
    public class GameTitle : IDisposable
    {
        static int REDTHINGTITLE_WIDTH = 480;
        static int REDTHINGTITLE_HEIGHT = 116;

        Rectangle m_sourceTitleRect = new Rectangle();
        Color m_MainColor;
        Game1 m_Game;

        public GameTitle(Game1 game)
        {

            m_Game = game;

            // The source area is 480 by 116 pixels taken from x 481 of the shared texture. Draw
            // uses the same width and height for the destination, so the image is never scaled.
            m_sourceTitleRect = new Rectangle(481, 0, REDTHINGTITLE_WIDTH, REDTHINGTITLE_HEIGHT);
            m_MainColor = new Color(1f, 1f, 1f, 1f);
        }

        public void Dispose() { }

        public int Update(GameTime gameTime)
        {
            // Exit is requested, but the method still returns 0, so the caller does not see the
            // title as finished.
            if (m_Game.m_bPressedBack)
            {
                    m_Game.Exit();
                return 0;
            }

            // Seconds is only the seconds part of the total time, so fading starts once two whole
            // seconds have passed.
            if (gameTime.TotalGameTime.Seconds > 1)
            {
                // The test is done in int, so the byte never wraps. Starting from 255, the alpha
                // steps down to 5 over 25 updates. The 26th update finds 5 - 10 <= 0, sets 0 and
                // returns 1.
                if ((m_MainColor.A - 10) <= 0)
                {
                    m_MainColor.A = 0;
                    return 1;
                }
                else
                {
                    m_MainColor.A -= 10;
                }
            }

            return 0;
        }

        public void Draw(Texture2D texture, SpriteBatch spriteBatch, int width, int height)
        {
            // Centres the title. With an 800 by 480 target, x is 0.5 * (800 - 480) = 160 and y is
            // 0.5 * (480 - 116) = 182.
            Rectangle destTitleRect = new Rectangle((int)((0.5f) * (width - REDTHINGTITLE_WIDTH)), (int)((0.5f) * (height - REDTHINGTITLE_HEIGHT)), REDTHINGTITLE_WIDTH, REDTHINGTITLE_HEIGHT);
            spriteBatch.Draw(texture, destTitleRect, m_sourceTitleRect, m_MainColor);
        }
    }
}
