/*
 * Shared constants and small static helpers for the game: level and money counts, menu codes,
 * touch bit flags, collision codes, button states, angle conversion, point tests, text wrapping
 * and a touch-button state machine. Nothing here keeps state of its own. CheckBtnPress keeps a
 * button's progress in the int its caller passes by reference. CollisionTag restates the collision
 * codes as an enum so they can index per-weapon tables.
 */
using System;
using System.Text;

using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Damaged
{
    public static class GlobalDefines
    {
        // --GAMEPLAY CONSTANTS
        public const int    MAXPOSSIBLE_NUMLEVELSUNLOCKED = 4;

        public const int    NUM_LEVELS                    = 6;
        public const int    DOLLARS_COLLECT               = 10;
        public const int    DOLLARS_INITIAL               = 45;

        // --
        public const int    MENU_SHOW_LEADERBOARDS        = 1;
        public const int    MENU_SHOW_ACHIEVEMENTS        = 2;
        public const int    MENU_SHOW_TWITTER             = 3;
        public const int    MENU_SHOW_EMAIL               = 4;

        // --
        public static double DEGREES_TO_RADIANS(double __ANGLE__) 
        { 
            // Example: 90 degrees gives 90 / 180 * PI = PI/2, about 1.5708.
            return (__ANGLE__) / 180.0 * Math.PI; 
        }

        public static double RADIANS_TO_DEGREES(double __ANGLE__) 
        { 
            return (__ANGLE__) * 180.0 / Math.PI; 
        }

        // --Constants for controls and input
        public const int   NUM_ACCELEROMETERVALUES = 3;

        /// <summary>
        /// The touch values are distinct powers of two, so several can be OR-ed into one uint mask
        /// and tested with AND; TOUCH_NOTHING is the empty mask.
        /// </summary>
        public const uint  TOUCH_NOTHING           = 0;
        public const uint  TOUCH_LEFT              = 1;
        public const uint  TOUCH_RIGHT             = 2;
        public const uint  TOUCH_TARGET            = 4;
        public const uint  TOUCH_PAUSE             = 8;
        public const uint  TOUCH_PAUSEMENU_YES     = 16;
        public const uint  TOUCH_PAUSEMENU_NO      = 32;
        public const uint  TOUCH_SHIELD            = 64;
        public const uint  TOUCH_HAMMEROFFUCK      = 128;
        public const uint  TOUCH_ACCELRECALIBRATE  = 256;
        public const int   TOUCH_WPN_MASK          = 512;
        public const int   TOUCH_INSTRUCTIONWPN_MASK= 1024;

        // --Game specific stuff
        public const float WALKER_SPEED_PERFRAME  = 8.0f;
        public const uint UPDATE_LEG_EVERY_NTH_FRAME =  1;
        public const uint  kAccelerometerFrequency = 60;
        public const float kFilteringFactor        = 0.05f;     // because our update to headingsharp is 30 fps, and accelerometer reads at 60
        public const float kRenderingFPS           = 30.0f;      

        /// <summary>
        /// 1/30 of a second, about 0.0333, is the time step of one rendered frame; CT_INV holds the
        /// same value.
        /// </summary>
        public const float FIXEDFRAME_TIME = (1.0f/kRenderingFPS);
        public const float CT_INV = FIXEDFRAME_TIME;
        // Collision Stuff
        public const uint   COLLISIONTYPE_MACHINEGUN      = 0;
        /// <summary>
        /// The collision codes run contiguously from 0 to 8, which lets CollisionTag alias them and
        /// end in a count.
        /// </summary>
        public const uint   COLLISIONTYPE_MISSILE         = 1;
        public const uint   COLLISIONTYPE_SIMPLELASER     = 2;
        public const uint   COLLISIONTYPE_DOUBLELASER     = 3;
        public const uint   COLLISIONTYPE_FUCKHAMMER      = 4;
        public const uint   COLLISIONTYPE_AIRSTRIKE       = 5;
        public const uint   COLLISIONTYPE_FLAMETHROWER    = 6;
        public const uint   COLLISIONTYPE_BIGROUND        = 7;
        public const uint   COLLISIONTYPE_SHIELD          = 8;

        // --
        public const float INITIAL_COLOR_RED              = 1.0f;
        public const float INITIAL_COLOR_GREEN            = 1.0f;
        public const float INITIAL_COLOR_BLUE             = 1.0f;
        public const float MASTER_ALPHA                   = 1.0f;

        // --BUTTON STATES
        public const int BTN_STATE_NOACTION               =   0;
        /// <summary>
        /// CheckBtnPress only ever stores NOACTION or RELEASED in a button's state, with RELEASED
        /// meaning a finger is currently on the button; PRESSED, MOVEDINTO and MOVEDOUT are only
        /// returned as one-frame actions.
        /// </summary>
        public const int BTN_STATE_RELEASED               =   1;
        public const int BTN_STATE_PRESSED                =   2;
        public const int BTN_STATE_MOVEDINTO              =   3;
        public const int BTN_STATE_MOVEDOUT               =   4;

        // --
        // --

        public static bool CG2DVector4ContainsVector2 ( Vector4 v4, Vector2 v2 )
        {
            // The Vector4 is read as X, Y, width (Z) and height (W), and both edges count as
            // inside: v4 = (10, 20, 100, 50) contains (110, 70).
            return     (v2.X >= v4.X && v2.X <= v4.X + v4.Z)
                    && (v2.Y >= v4.Y && v2.Y <= v4.Y + v4.W);
        }

        // --
        public static bool DistanceSquaredPointLine(Vector2 p, Vector2 LineStart, Vector2 LineEnd, out float Distance )
        {
            // LineMag is the squared segment length, the divisor that turns the dot product below
            // into a fraction of the segment.
            float LineMag = Vector2.DistanceSquared( LineEnd, LineStart );

            // U is the projection of p onto the line as a fraction of the way from LineStart (0)
            // to LineEnd (1); e.g. start (0,0), end (10,0), p (4,3) gives U = 40 / 100 = 0.4.
            float U =  (((p.X - LineStart.X) * (LineEnd.X - LineStart.X)) + 
                        ((p.Y - LineStart.Y) * (LineEnd.Y - LineStart.Y))) / LineMag;

            // A projection falling before the start or past the end counts as no hit, and Distance
            // is set to 0.
            if( U < 0.0f || U > 1.0f ) {
                Distance = 0.0f;
                return false;
            }

            Vector2 intersection = new Vector2( LineStart.X + U * ( LineEnd.X - LineStart.X ), 
                                                LineStart.Y + U * ( LineEnd.Y - LineStart.Y ));

            // The result is squared, so callers compare it to a squared radius; in the example the
            // foot is (4,0) and the distance is 9.
            Distance = Vector2.DistanceSquared( p, intersection );
            return true;
        }

        // --
        public static string WrapText(  SpriteFont spriteFont, 
                                        string     text, 
                                        float      maxLineWidth )
        {
            // Words are split on single spaces only, and each is measured on its own with the
            // width of a space added after it.
            string[] words = text.Split(' ');
            StringBuilder sb = new StringBuilder();

            float lineWidth = 0f;
            float spaceWidth = spriteFont.MeasureString(" ").X;
            Vector2 size;

            foreach (string word in words)
            {
                size = spriteFont.MeasureString(word);

                // A word goes on the current line only if it fits strictly under the limit;
                // otherwise a newline comes before it and the running width restarts at that word
                // plus a space.
                if (lineWidth + size.X < maxLineWidth)
                {
                    sb.Append(word + " ");
                    lineWidth += size.X + spaceWidth;
                }
                else
                {
                    // A word wider than maxLineWidth still gets a line to itself. If it is the
                    // first word, the result begins with a newline. Every word, the last included,
                    // is followed by a space.
                    sb.Append("\n" + word + " ");
                    lineWidth = size.X + spaceWidth;
                }
            }

            return sb.ToString();
        }

        // --
        public static int CheckBtnPress( ref int                    stateBtn, 
                                         Point                      prevPoint, 
                                         Point                      curPoint, 
                                         TouchLocationState         touchState, 
                                         Rectangle                  btnRect )
        {
            // Returns the action for this frame and updates stateBtn. Example: Pressed inside
            // returns PRESSED and arms the button; Moved outside returns MOVEDOUT and disarms it;
            // Released inside while armed returns RELEASED, the click.
            int action = 0; //BTN_STATE_NOACTION;

            // CHECK THE FINGER STATE. 
            if( touchState == TouchLocationState.Invalid ) {

                // --
                if( stateBtn == GlobalDefines.BTN_STATE_RELEASED && btnRect.Contains(prevPoint) == true ) {

                    // An invalid touch after the finger was last seen on an armed button disarms
                    // it with no action reported.
                    stateBtn = GlobalDefines.BTN_STATE_NOACTION;
                }

            } else if( touchState == TouchLocationState.Moved ) {
                
                // --
                if(    stateBtn == GlobalDefines.BTN_STATE_RELEASED 
                    && btnRect.Contains(prevPoint) == true 
                    && btnRect.Contains(curPoint) == false               
                    ) {

                    // Leaving the button needs the previous point inside and the current point
                    // outside while armed.
                    stateBtn = GlobalDefines.BTN_STATE_NOACTION;
                    action   = GlobalDefines.BTN_STATE_MOVEDOUT;                   

                } else if( btnRect.Contains(curPoint) == true )
                {
                    // Any move that ends inside arms the button and reports MOVEDINTO. This
                    // happens on every such frame, including when the button was already armed.
                    stateBtn = GlobalDefines.BTN_STATE_RELEASED;
                    action   = GlobalDefines.BTN_STATE_MOVEDINTO;
                }

            } else if( touchState == TouchLocationState.Pressed ) {

                if( btnRect.Contains(curPoint) == true ) {

                    stateBtn = GlobalDefines.BTN_STATE_RELEASED;
                    action   = GlobalDefines.BTN_STATE_PRESSED;
                }
           
            } else if( touchState == TouchLocationState.Released ) {

                // A release counts as a click only if the button is still armed and the finger
                // lifts inside it.
                if( stateBtn == GlobalDefines.BTN_STATE_RELEASED && btnRect.Contains(curPoint) ) {

                    stateBtn = GlobalDefines.BTN_STATE_NOACTION;
                    action   = GlobalDefines.BTN_STATE_RELEASED;
                }
            }

            // --
            return action;
        }
    }

    /// <summary>
    /// The collision codes as the weapon-kill challenges name them; each is a row of the
    /// challenge tables and a slot of the stored kill counts.
    /// </summary>
    public enum CollisionTag : uint
    {
        kCollisionTag_Machinegun = GlobalDefines.COLLISIONTYPE_MACHINEGUN,
        kCollisionTag_Missile = GlobalDefines.COLLISIONTYPE_MISSILE,
        kCollisionTag_Laser = GlobalDefines.COLLISIONTYPE_SIMPLELASER,
        kCollisionTag_Xlaser = GlobalDefines.COLLISIONTYPE_DOUBLELASER,
        kCollisionTag_WreckingBall = GlobalDefines.COLLISIONTYPE_FUCKHAMMER,
        kCollisionTag_Jet = GlobalDefines.COLLISIONTYPE_AIRSTRIKE,
        kCollisionTag_Flame = GlobalDefines.COLLISIONTYPE_FLAMETHROWER,
        kCollisionTag_BigBullet = GlobalDefines.COLLISIONTYPE_BIGROUND,
        kCollisionTag_Shield = GlobalDefines.COLLISIONTYPE_SHIELD,
        /// <summary>
        /// With no value of its own this member is 9, one past kCollisionTag_Shield, so it counts
        /// the tags only while they run 0 to 8 with no gaps.
        /// </summary>
        kNumCollisionWeaponTypes
    }
}
