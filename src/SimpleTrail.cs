namespace Damaged
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    /// <summary>
    /// This class holds a simple quad bounds
    /// </summary>
	public class QuadBounds
	{
	    //----------------------------------------------
		public Vector2 UpperLeft;
		public Vector2 UpperRight;
		public Vector2 LowerLeft;
		public Vector2 LowerRight;
        /// <summary>
        /// Per-corner alpha, indexed in order UpperLeft, UpperRight, LowerLeft, LowerRight.
        /// </summary>
        public float[] alpha = new float[4]; // alpha for dynamic trails
	}	
	
    /// <summary>
    /// This class holds a simple trail element
    /// </summary>
	public class TrailElement
	{
		public TrailElement(){ }

		public bool active;
		public QuadBounds Bounds = new QuadBounds();
	}

    /// <summary>
    /// This class holds a simple trail
    /// </summary>
    public class SimpleTrail
    {
        public SimpleTrail(Game1 game, int frame, float fInitialOffset, float fOffsetIncrement)
        {
            m_Game = game;

            // Setup our variables
            SetupVariables(frame, fInitialOffset, fOffsetIncrement);

            // Reset the trail
            Reset();
        }

        /// <summary>
        /// Setup our variables.
        /// </summary>
        public void SetupVariables(int frame, float fInitialOffset, float fOffsetIncrement)
        {
            // Internal trailelement states
            for (int j = 0; j < MAX_TRAIL_ELEMENTS; ++j)
            {
                m_TrailElement[j] = new TrailElement();
                m_TrailElement[j].active = false;

                // alpha for dynamic trails
                for (int i = 0; i < 4; ++i)
                {
                    m_TrailElement[j].Bounds.alpha[i] = 1;
                }
            }

            m_fInitialStartOffOffset = fInitialOffset;
            m_fOffsetIncrement = fOffsetIncrement;
            m_nFrame = frame;
        }

        /// <summary>
        /// Reset the trail.
        /// </summary>
        public void Reset()
        {
            // -1 means no quad yet, so the next new quad starts from the given position.
            m_PreviousTrail = m_NewestTrail = -1;
            m_fStartOffOffset = m_fInitialStartOffOffset;
        }

        /// <summary>
        /// Updates the trail.
        /// </summary>
        //////////////////////////////////////////////////////////////////////////
        public void UpdateTrail(Vector2 Pos, Vector2 vDir, float fOffset, bool bActivateNew)
        {
            // normalize the input cone; a zero direction is left as it is
            float fLength = vDir.Length();
            if (fLength > 0)
            {
                vDir.X = vDir.X / fLength;
                vDir.Y = vDir.Y / fLength;
            }
            vDir.X = vDir.X * m_fStartOffOffset;
            vDir.Y = vDir.Y * m_fStartOffOffset;
            // Width grows by m_fOffsetIncrement per update until it reaches fOffset; it may
            // overshoot by one step.
            if (m_fStartOffOffset < fOffset)
            {
                m_fStartOffOffset = m_fStartOffOffset + m_fOffsetIncrement;
            }

            // Turned a right angle so the quad edges stand across the direction of motion.
            vDir = new Vector2(-(vDir.Y), vDir.X);
            m_bNotFinished = true;

            for (int i = 0; i < MAX_TRAIL_ELEMENTS; ++i)
            {

                // If the trailelement is active
                if (m_TrailElement[i].active)
                {
                    // If this is our newest trail
                    if (m_NewestTrail == i)
                    {
                        // Update the right bounds so we match the input direction
                        m_TrailElement[i].Bounds.alpha[1] = 1;
                        m_TrailElement[i].Bounds.alpha[3] = 1;
                        m_TrailElement[i].Bounds.UpperRight.X = Pos.X + vDir.X;
                        m_TrailElement[i].Bounds.UpperRight.Y = Pos.Y + vDir.Y;
                        m_TrailElement[i].Bounds.LowerRight.X = Pos.X - vDir.X;
                        m_TrailElement[i].Bounds.LowerRight.Y = Pos.Y - vDir.Y;
                    }

                    // Decrement the alpha of each node, and if they alll
                    // equal 0, then turn off the trail
                    int uAlpha = 0;
                    for (int j = 0; j < 4; ++j)
                    {
                        // Each corner loses 0.05 a frame, so a quad starting at 1 is gone after 20
                        // updates.
                        m_TrailElement[i].Bounds.alpha[j] = MathHelper.Clamp(m_TrailElement[i].Bounds.alpha[j] - .05f, 0, 1000);
                        if (m_TrailElement[i].Bounds.alpha[j] <= 0)
                        {
                            ++uAlpha;
                        }
                    }

                    if (uAlpha >= 4)
                    {
                        m_TrailElement[i].active = false;
                    }
                }
                else // The trailelement isn't active
                {
                    // Set the newest trail to this one if were currently
                    // updating the trails for the newest trail
                    if (bActivateNew)
                    {
                        // At most one quad is opened per update, in the first free slot.
                        bActivateNew = false;

                        m_TrailElement[i].active = true;

                        m_PreviousTrail = m_NewestTrail;
                        m_NewestTrail = i;

                        // If there is a previous trail, connect to the right, making it
                        // the left
                        if (m_PreviousTrail != -1)
                        {
                            // Copies the previous right edge; Vector2 is a value type, so later
                            // edits to it do not reach this quad.
                            m_TrailElement[i].Bounds.UpperLeft = m_TrailElement[m_PreviousTrail].Bounds.UpperRight;
                            m_TrailElement[i].Bounds.LowerLeft = m_TrailElement[m_PreviousTrail].Bounds.LowerRight;
                        }
                        else // Otherwise start the left based on the initial point
                        {
                            m_TrailElement[i].Bounds.UpperLeft.X = Pos.X + vDir.X;
                            m_TrailElement[i].Bounds.UpperLeft.Y = Pos.Y + vDir.Y;
                            m_TrailElement[i].Bounds.LowerLeft.X = Pos.X - vDir.X;
                            m_TrailElement[i].Bounds.LowerLeft.Y = Pos.Y - vDir.Y;
                        }

                        // Set the right = to leff every time a new element is created
                        m_TrailElement[i].Bounds.UpperRight = m_TrailElement[i].Bounds.UpperLeft;
                        m_TrailElement[i].Bounds.LowerRight = m_TrailElement[i].Bounds.LowerLeft;

                        // Inherit an alpha for dynamic trails
                        for (int j = 0; j < 4; ++j)
                        {
                            // The new quad takes the previous quad's current alpha, so the ribbon
                            // fades evenly along its length.
                            if (m_PreviousTrail != -1)
                            {
                                m_TrailElement[i].Bounds.alpha[j] = m_TrailElement[m_PreviousTrail].Bounds.alpha[j];
                            }
                            else
                            {
                                m_TrailElement[i].Bounds.alpha[j] = 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finishes the existing trail.
        /// </summary>
        public void FinishExistingTrail()
        {
            // Runs only after at least one UpdateTrail; it is never cleared here, so later calls
            // keep fading the quads.
            if (m_bNotFinished)
            {
                // Moves the remaining quads with the scrolling world.
                float fDisplacement = -m_Game.m_ScrollLayersManager.m_fCurrentSpeed;

                for (int i = 0; i < MAX_TRAIL_ELEMENTS; ++i)
                {
                    // If the trailelement is active
                    if (m_TrailElement[i].active)
                    {

                        // Decrement the alpha of each node, and if they alll
                        // equal 0, then turn off the trail
                        int uAlpha = 0;
                        for (int j = 0; j < 4; ++j)
                        {
                            m_TrailElement[i].Bounds.alpha[j] = MathHelper.Clamp(m_TrailElement[i].Bounds.alpha[j] - .05f, 0, 1000);
                            if (m_TrailElement[i].Bounds.alpha[j] <= 0)
                            {
                                ++uAlpha;
                            }
                        }

                        if (uAlpha >= 4)
                        {
                            m_TrailElement[i].active = false;
                        }

                        // drift
                        m_TrailElement[i].Bounds.UpperLeft.X += fDisplacement;
                        m_TrailElement[i].Bounds.UpperRight.X += fDisplacement;
                        m_TrailElement[i].Bounds.LowerLeft.X += fDisplacement;
                        m_TrailElement[i].Bounds.LowerRight.X += fDisplacement;
                    }
                }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        const int MAX_TRAIL_ELEMENTS = 32;
        public const int TRAIL_FRAME_MISSILE = 1;        // Double torch for missiles
        public const int TRAIL_FRAME_ROCKETVEHICLE = 3;    // rocket vehicle
        public const int SPRITE_NUM_VERTICES = 4;

        int m_NewestTrail;
        int m_PreviousTrail;

        int m_nFrame;
        TrailElement[] m_TrailElement = new TrailElement[MAX_TRAIL_ELEMENTS];

        bool m_bNotFinished;
        float m_fStartOffOffset; // we are going to start off very small and grow in length
        float m_fInitialStartOffOffset; // our initial offset
        float m_fOffsetIncrement; // amount each update we inc the offoffset
        ScrollLayersManager m_ScrollLayersManager;
        Game1 m_Game;
    }
}
