using System;

namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// Thrown for a status the native layer reports while the status mode is Exception.
    /// </summary>
    public class SapLibraryException : Exception
    {
        /// <summary>
        /// SapLibraryException Constructor.
        /// </summary>
        /// <param name="status">The status the native layer reported.</param>
        /// <param name="message">The status message.</param>
        public SapLibraryException(SapStatus status, string message)
            : base(message)
        {
            Status = status;
        }

        /// <summary>
        /// The status the native layer reported.
        /// </summary>
        public SapStatus Status { get; }
    }

    /// <summary>
    /// Thrown when an object that needs its native object has none attached.
    /// </summary>
    public class SapNativePointerException : Exception
    {
        /// <summary>
        /// SapNativePointerException Constructor.
        /// </summary>
        public SapNativePointerException()
            : base("No native object is attached to this object.")
        {
        }
    }
}
