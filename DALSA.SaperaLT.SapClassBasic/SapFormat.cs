namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// Pixel formats.
    /// </summary>
    public enum SapFormat
    {
        /// <summary>Unsigned 8-bit monochrome.</summary>
        Mono8 = 0x0108,
        /// <summary>Unsigned monochrome of 9 to 16 bits.</summary>
        Mono16 = 0x0110,
        /// <summary>Signed 8-bit integer.</summary>
        Int8 = 0x0208,
        /// <summary>Signed integer of 9 to 16 bits.</summary>
        Int16 = 0x0210,
        /// <summary>32-bit floating point.</summary>
        Float = 0x0320,
        /// <summary>Unsigned 24-bit colour, 8 bits for each of red, green and blue.</summary>
        RGB888 = 0x0418,
    }

    /// <summary>
    /// Kind of value a pixel format holds.
    /// </summary>
    /// <seealso cref="SapManagerBase.GetFormatType"/>
    public enum SapFormatType
    {
        /// <summary>Not a known format.</summary>
        Unknown = 0,
        /// <summary>Floating point.</summary>
        Float = 1,
        /// <summary>Unsigned integer.</summary>
        Unsigned = 2,
        /// <summary>Signed integer.</summary>
        Signed = 3,
    }
}
