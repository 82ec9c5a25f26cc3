/*
 * Builds two lookup tables of source rectangles, in texture pixels, for two sprite sheets; each
 * entry's array index is the frame number used to pick it. The constructor fills them in one pass
 * with a running index j, mostly by loops that step across a row of equal-sized cells. The first
 * table receives exactly 196 entries and the second exactly 91, matching the array lengths, so
 * adding or removing a rectangle shifts every later frame number and must be matched by the
 * constant.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Damaged
{
    public class SpriteManager
    {
        /// <summary>
        /// Spawn-word flag of an enemy that damages the robot by touching it.
        /// </summary>
        public const uint DAMAGEROBOT_FLAG = SequenceManager.COLLIDING_YES;

        /// <summary>
        /// Must equal the number of rectangles the constructor writes: one more throws
        /// IndexOutOfRangeException, one fewer leaves a zero-sized default Rectangle in the last
        /// slot.
        /// </summary>
        public const int NUM_FRAMES_SHEET_1 = 196;
        public const int NUM_FRAMES_SHEET_2 = 91;

        /// <summary>
        /// Indexed by frame number; filled once in the constructor.
        /// </summary>
        public Rectangle[] m_TankASrcRects = new Rectangle[NUM_FRAMES_SHEET_1];
        public Rectangle[] m_TankBSrcRects = new Rectangle[NUM_FRAMES_SHEET_2];

        public SpriteManager()
        {
            // j is the next free slot and carries across all groups; i only steps within a row.
            int i, j;
            i = j = 0;

            for (i = 0; i < 10; i++)
            {
                // Frames 0–9: ten 72 by 56 cells at Y 0, X from 0 to 648.
                m_TankASrcRects[j++] = new Rectangle(i * 72, 0, 72, 56);
            }

            // Frames 10–13 are single cells of differing sizes finishing the top row.
            m_TankASrcRects[j++] = new Rectangle(720, 0, 72, 42);
            m_TankASrcRects[j++] = new Rectangle(792, 0, 72, 42);
            m_TankASrcRects[j++] = new Rectangle(864, 0, 72, 32);
            m_TankASrcRects[j++] = new Rectangle(938, 0, 68, 44);

            //////////////////////////////////////////////////////////////////

            for (i = 0; i < 10; i++)
            {
                // Frames 14–23: 68-wide cells at Y 56; the last starts at X 612.
                m_TankASrcRects[j++] = new Rectangle(i * 68, 56, 68, 52);
            }

            //////////////////////////////////////////////////////////////////

            for (i = 0; i < 5; i++)
            {
                // Frames 24–28 continue the Y 56 band from X 680.
                m_TankASrcRects[j++] = new Rectangle(680 + i * 68, 58, 68, 48);
            }
            for (i = 0; i < 4; i++)
            {
                // Frames 29–32 cover X 0 to 271; the next group starts at 272 = 4 × 68, so the row
                // continues without a gap.
                m_TankASrcRects[j++] = new Rectangle(i * 68, 110, 68, 48);
            }
            for (i = 0; i < 10; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 68 + 272, 109, 68, 48);
            }

            //////////////////////////////////////////////////////////////////

            for (i = 0; i < 13; i++)
            {
                // Frames 43–55, 77 wide at Y 162.
                m_TankASrcRects[j++] = new Rectangle(i * 77, 162, 77, 55);
            }
            for (i = 0; i < 3; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 77, 221, 77, 55);
            }

            for (i = 0; i < 10; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 77 + 227, 217, 77, 59);
            }

            ////////////////////////////////////////////////////////////////
            for (i = 0; i < 10; i++)
            {
                // Frames 69–78; the step is 77 but each cell is 75 wide, leaving 2 pixels between
                // cells.
                m_TankASrcRects[j++] = new Rectangle(i * 77, 275, 75, 54);
            }
            for (i = 0; i < 3; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 77 + 768, 275, 75, 49);
            }
            for (i = 0; i < 5; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 77, 330, 75, 49);
            }
            for (i = 0; i < 7; i++)
            {
                // Frames 87–93, 90 by 62, X from 388.
                m_TankASrcRects[j++] = new Rectangle(i * 90 + 388, 330, 90, 62);
            }

            ///////////////////////////////////////////////////////////////////
            for (i = 0; i < 7; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 90, 392, 90, 62);
            }
            for (i = 0; i < 4; i++)
            {
                // Frames 101–104 start at X 630, right after the seven 90-wide cells of frames
                // 94–100.
                m_TankASrcRects[j++] = new Rectangle(i * 86 + 630, 392, 86, 57);
            }
            for (i = 0; i < 11; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 86, 454, 86, 57);
            }
            for (i = 0; i < 3; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 86, 511, 86, 57);
            }

            ///////////////////////////////////////////////////////////////////
            m_TankASrcRects[j++] = new Rectangle(260, 511, 86, 47);

            // Frames 120–123 follow frame 119 at X 260 on the Y 511 row.
            for (i = 0; i < 4; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 90 + 347, 511, 90, 52);
            }
            for (i = 0; i < 2; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 116 + 707 + 1, 511, 115, 54);
            }
            for (i = 0; i < 8; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 116 + 1, 568, 115, 54);
            }
            m_TankASrcRects[j++] = new Rectangle(1, 622, 115, 54);

            for (i = 0; i < 10; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 90 + 118, 624, 90, 73);
            }
            for (i = 0; i < 4; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 90, 695, 90, 73);
            }
            for (i = 0; i < 7; i++)
            {
                // Frames 149–155 start at X 360 = 4 × 90, after frames 145–148.
                m_TankASrcRects[j++] = new Rectangle(i * 90 + 360, 697, 90, 67);
            }
            m_TankASrcRects[j++] = new Rectangle(0, 770, 90, 67);

            for (i = 0; i < 10; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 90 + 90, 766, 90, 60);
            }
            for (i = 0; i < 2; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 90, 837, 90, 60);
            }
            for (i = 0; i < 7; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 90 + 180, 830, 90, 56);
            }
            for (i = 0; i < 2; i++)
            {
                // Frames 176–177 start at X 810 = 180 + 7 × 90, after frames 169–175.
                m_TankASrcRects[j++] = new Rectangle(i*81 + 810, 830, 81, 64);
            }

            for (i = 0; i < 3; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 81, 901, 81, 64);
            }


            for (i = 0; i < 7; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 103 + 247, 895, 103, 48);
            }
            for (i = 0; i < 2; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 103 + 5, 966, 103, 48);
            }
            
            for (i = 0; i < 2; i++)
            {
                m_TankASrcRects[j++] = new Rectangle(i * 101 + 245, 953, 101, 46);
            }
            m_TankASrcRects[j++] = new Rectangle(453, 946, 88, 53);


            for (i = 0; i < 2; i++)
            {
                // Frames 193–194, the widest cells at 240 pixels.
                m_TankASrcRects[j++] = new Rectangle(i * 240 + 541, 947, 240, 57);
            }
            // Frame 195, the last slot, is written without advancing j.
            m_TankASrcRects[j] = new Rectangle(977, 899, 46, 46);


            // j restarts at 0 for the second sheet's table.
            j = 0;

            for (i = 0; i < 9; i++)
            {
                // Frames 0–8 of the second sheet, 108 by 66 at Y 385.
                m_TankBSrcRects[j++] = new Rectangle(i * 108, 385, 108, 66);
            }
            for (i = 0; i < 2; i++)
            {
                m_TankBSrcRects[j++] = new Rectangle(i * 108, 451, 108, 66);
            }
            for (i = 0; i < 7; i++)
            {
                m_TankBSrcRects[j++] = new Rectangle(i * 108 + 216, 451, 108, 66);
            }
            for (i = 0; i < 9; i++)
            {
                m_TankBSrcRects[j++] = new Rectangle(i * 108, 517, 108, 66);
            }
            for (i = 0; i < 2; i++)
            {
                m_TankBSrcRects[j++] = new Rectangle(i * 108, 580, 108, 66);
            }
            for (i = 0; i < 7; i++)
            {
                m_TankBSrcRects[j++] = new Rectangle(i * 103 + 214, 581, 103, 66);
            }

            m_TankBSrcRects[j++] = new Rectangle(934, 583, 90, 42);

            for (i = 0; i < 9; i++)
            {
                m_TankBSrcRects[j++] = new Rectangle(i * 105, 647, 105, 47);
            }
            m_TankBSrcRects[j++] = new Rectangle(3, 694, 105, 47);
            for (i = 0; i < 9; i++)
            {
                m_TankBSrcRects[j++] = new Rectangle(i * 94 + 105, 694, 94, 62);
            }
            //////////////////////////////////////////////////////////////////////
            for (i = 0; i < 3; i++)
            {
                // Frames 56–58 jump back to the top of the sheet at Y 0.
                m_TankBSrcRects[j++] = new Rectangle(i * 85 + 512, 0, 85, 49);
            }


            m_TankBSrcRects[j++] = new Rectangle(219, 909, 101, 42);

            for (i = 0; i < 4; i++)
            {
                // Frames 60–63, 161 by 72.
                m_TankBSrcRects[j++] = new Rectangle(i * 161 + 385, 311, 161, 72);
            }

            // Frames 64 and 65 share a 275 by 39 size on different rows.
            m_TankBSrcRects[j++] = new Rectangle(520, 104, 275, 39);
            m_TankBSrcRects[j++] = new Rectangle(520, 273, 275, 39);

            for (i = 0; i < 8; i++)
            {
                m_TankBSrcRects[j++] = new Rectangle(i * 30 + 460, 924, 30, 40);
            }
            for (i = 0; i < 5; i++)
            {
                m_TankBSrcRects[j++] = new Rectangle(i * 38 + 465, 881, 38, 41);
            }
            for (i = 0; i < 5; i++)
            {
                m_TankBSrcRects[j++] = new Rectangle(i * 30 + 655, 881, 30, 36);
            }
            for (i = 0; i < 7; i++)
            {
                // Frames 84–90 fill the last seven slots, ending exactly at index 90.
                m_TankBSrcRects[j++] = new Rectangle(i * 43 + 720, 968, 43, 56);
            }
        }
    }
}
