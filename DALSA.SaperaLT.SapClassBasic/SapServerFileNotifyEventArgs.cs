using System;

namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// ServerFileNotify event delegate.
    /// </summary>
    public delegate void SapServerFileNotifyHandler(object sender, SapServerFileNotifyEventArgs args);

    /// <summary>
    /// Data of the ServerFileNotify event.
    /// </summary>
    public class SapServerFileNotifyEventArgs : EventArgs
    {
        /// <summary>
        /// SapServerFileNotifyEventArgs Constructor.
        /// </summary>
        /// <param name="eventType">The event type, ServerFile.</param>
        /// <param name="fileHandle">Handle of the file on the server.</param>
        /// <param name="context">The ServerNotifyContext value when the event fired.</param>
        public SapServerFileNotifyEventArgs(SapManager.EventType eventType, IntPtr fileHandle, object context)
        {
            EventType = eventType;
            FileHandle = fileHandle;
            Context = context;
        }

        /// <summary>The event type, ServerFile.</summary>
        public SapManager.EventType EventType { get; }

        /// <summary>Handle of the file on the server.</summary>
        public IntPtr FileHandle { get; }

        /// <summary>The ServerNotifyContext value when the event fired.</summary>
        public object Context { get; }
    }
}
