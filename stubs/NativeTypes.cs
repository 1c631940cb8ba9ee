// Stand-in: the native types that the runtime hands to the library. Not the real runtime.
using System;

/// <summary>
/// The native manager object; the stand-in keeps its open state here.
/// </summary>
internal struct SapManager
{
    internal int IsOpen;
}

/// <summary>
/// The data a native callback passes: an error, or a server, file or reset notification.
/// </summary>
internal unsafe struct SapManCallbackInfo
{
    internal int ErrorValue;
    internal sbyte* ErrorMessage;
    internal int ServerEvent;
    internal int ServerIndex;
    internal int ConnectionId;
    internal IntPtr FileHandle;
}
