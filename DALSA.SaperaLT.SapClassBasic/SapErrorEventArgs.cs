using System;

namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// Error event delegate.
    /// </summary>
    public delegate void SapErrorHandler(object sender, SapErrorEventArgs args);

    /// <summary>
    /// Data of the Error event.
    /// </summary>
    public class SapErrorEventArgs : EventArgs
    {
        /// <summary>
        /// SapErrorEventArgs Constructor.
        /// </summary>
        /// <param name="status">The reported status.</param>
        /// <param name="message">The status message.</param>
        /// <param name="context">The ErrorContext value when the error fired.</param>
        public SapErrorEventArgs(SapStatus status, string message, object context)
        {
            Status = status;
            Message = message;
            Context = context;
        }

        /// <summary>The reported status.</summary>
        public SapStatus Status { get; }

        /// <summary>The status message.</summary>
        public string Message { get; }

        /// <summary>The ErrorContext value when the error fired.</summary>
        public object Context { get; }
    }
}
