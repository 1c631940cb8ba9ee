using System;

namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// EndReset event delegate.
    /// </summary>
    public delegate void SapResetHandler(object sender, SapResetEventArgs args);

    /// <summary>
    /// Data of the EndReset event.
    /// </summary>
    public class SapResetEventArgs : EventArgs
    {
        /// <summary>
        /// SapResetEventArgs Constructor.
        /// </summary>
        /// <param name="serverIndex">Index of the server whose reset ended.</param>
        /// <param name="context">The EndResetContext value when the reset ended.</param>
        public SapResetEventArgs(int serverIndex, object context)
        {
            ServerIndex = serverIndex;
            Context = context;
        }

        /// <summary>Index of the server whose reset ended.</summary>
        public int ServerIndex { get; }

        /// <summary>The EndResetContext value when the reset ended.</summary>
        public object Context { get; }
    }
}
