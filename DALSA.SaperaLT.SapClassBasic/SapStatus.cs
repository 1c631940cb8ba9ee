namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// Status values reported by the native layer.
    /// </summary>
    public enum SapStatus
    {
        /// <summary>No failure; the status of a message shown with DisplayMessage.</summary>
        Success = 0,
        /// <summary>No server has the given name, user-defined name or index.</summary>
        ServerNotFound = 1,
        /// <summary>The server is known but not accessible.</summary>
        ServerNotAccessible = 2,
        /// <summary>The server has no resource of that name.</summary>
        ResourceNotFound = 3,
        /// <summary>An index is out of its range.</summary>
        InvalidIndex = 4,
        /// <summary>A local file could not be found.</summary>
        FileNotFound = 5,
    }
}
