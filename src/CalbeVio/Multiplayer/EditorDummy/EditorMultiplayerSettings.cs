/*
 * Holds no settings; constructing it only logs when debugging is on.
 */
using UnityEngine;

using CalbeVio.Multiplayer;

namespace CalbeVio.Multiplayer.EditorDummy
{
    public class EditorMultiplayerSettings
    {
        public EditorMultiplayerSettings()
        {
            
            if(Logging.Logging.IsDebugging) {Logging.Logging.Info(this, "ctor" ) ; }
        }
    }
}
