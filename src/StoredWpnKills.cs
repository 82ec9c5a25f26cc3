using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Damaged;

namespace Damaged {
    public class StoredWpnKills { // Used to save scores under saved state
        
        // various aspects of scoring      
        public UInt32[] kills = new UInt32[9];
    }
}
