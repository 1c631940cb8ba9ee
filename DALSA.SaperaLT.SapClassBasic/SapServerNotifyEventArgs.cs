using System;

namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// ServerNotify event delegate.
    /// </summary>
    public delegate void SapServerNotifyHandler(object sender, SapServerNotifyEventArgs args);

    /// <summary>
    /// Data of the ServerNotify event.
    /// </summary>
    public class SapServerNotifyEventArgs : EventArgs
    {
        /// <summary>
        /// SapServerNotifyEventArgs Constructor.
        /// </summary>
        /// <param name="eventType">What happened to the server.</param>
        /// <param name="serverIndex">Index of the server.</param>
        /// <param name="connectionId">ID of the server's connection.</param>
        /// <param name="context">The ServerNotifyContext value when the event fired.</param>
        public SapServerNotifyEventArgs(SapManager.EventType eventType, int serverIndex, int connectionId, object context)
        {
            EventType = eventType;
            ServerIndex = serverIndex;
            ConnectionID = connectionId;
            Context = context;
        }

        /// <summary>What happened to the server.</summary>
        public SapManager.EventType EventType { get; }

        /// <summary>Index of the server.</summary>
        public int ServerIndex { get; }

        /// <summary>ID of the server's connection.</summary>
        public int ConnectionID { get; }

        /// <summary>The ServerNotifyContext value when the event fired.</summary>
        public object Context { get; }
    }
}
