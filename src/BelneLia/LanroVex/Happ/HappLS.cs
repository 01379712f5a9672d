using System;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Happ
{
    /// <summary>An update message of the engine: its code, hint, object and source handle.</summary>
    public delegate void HappLSUpdateMessageEventHandler(int msg_code, string msg_hint, object msg_object, int source_handle);

    /// <summary>
    /// The engine's live-data source that a plot attaches its events to: it raises
    /// OnUpdateMessage with each update message the engine sends while it is open.
    /// </summary>
    public class HappLS : IDisposable
    {
        public event HappLSUpdateMessageEventHandler OnUpdateMessage;

        public HappLS()
        {
            HappFuncs.UpdateMessage += Engine_UpdateMessage;
        }

        private void Engine_UpdateMessage(int msg_code, string msg_hint, object msg_object, int source_handle)
        {
            HappLSUpdateMessageEventHandler handler = OnUpdateMessage;
            if (handler != null)
            {
                handler(msg_code, msg_hint, msg_object, source_handle);
            }
        }

        /// <summary>Stops listening to the engine.</summary>
        public void Dispose()
        {
            HappFuncs.UpdateMessage -= Engine_UpdateMessage;
        }
    }
}
