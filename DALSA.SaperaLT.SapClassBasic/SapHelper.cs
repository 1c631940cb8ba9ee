using System;
using System.Runtime.InteropServices;

namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// Conversions between managed values and the values the native layer takes and returns.
    /// </summary>
    internal static class SapHelper
    {
        /// <summary>
        /// Returns an unmanaged, zero-terminated copy of the string, or null for a null string;
        /// release it with ReleaseNativeString.
        /// </summary>
        internal static unsafe sbyte* NativeString(string value)
        {
            return (sbyte*)Marshal.StringToHGlobalAnsi(value);
        }

        /// <summary>
        /// Frees a string made by NativeString; null is ignored.
        /// </summary>
        internal static unsafe void ReleaseNativeString(sbyte* value)
        {
            Marshal.FreeHGlobal((IntPtr)value);
        }

        /// <summary>
        /// Copies a zero-terminated unmanaged string into a managed string; null gives null.
        /// </summary>
        internal static unsafe string ManagedString(sbyte* value)
        {
            return Marshal.PtrToStringAnsi((IntPtr)value);
        }

        /// <summary>
        /// Turns a native status value into a SapStatus.
        /// </summary>
        internal static SapStatus StatusCode(int status)
        {
            return (SapStatus)status;
        }
    }
}
