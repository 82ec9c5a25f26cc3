using System;
using System.IO.IsolatedStorage;
using System.Windows;
using Damaged;

namespace Damaged {
    public class StoredWpnKills { // Used to save scores under saved state
        
        // various aspects of scoring      
        public UInt32[] kills = new UInt32[9];
    }
}
