using System;
using System.IO.IsolatedStorage;
using System.Windows;

namespace Damaged
{
    public class StoredScores { // Used to save scores under saved state

        private UInt32 scoreTotal;
        /// <summary>
        /// Fixed at six entries, one per level; scoreLevel[i] and fTimeLevel[i] describe the same
        /// level.
        /// </summary>
        private UInt32[] scoreLevel = new UInt32[6];
        private float[] fTimeLevel = new float[6];
    }
}
