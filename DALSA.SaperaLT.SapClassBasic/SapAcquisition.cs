namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// Class SapAcquisition: the acquisition settings that camera I/O controls use.
    /// </summary>
    public class SapAcquisition
    {
        /// <summary>
        /// Electrical level of an I/O signal.
        /// </summary>
        public enum SignalLevel
        {
            /// <summary>TTL level.</summary>
            TTL = 0x01,
            /// <summary>LVDS level.</summary>
            LVDS = 0x02,
            /// <summary>RS-422 level.</summary>
            RS422 = 0x04,
            /// <summary>12 volt level.</summary>
            Volts12 = 0x08,
            /// <summary>24 volt level.</summary>
            Volts24 = 0x10,
        }

        /// <summary>
        /// Direction of an I/O signal.
        /// </summary>
        public enum SignalDirection
        {
            /// <summary>Signal into the device.</summary>
            Input = 0x01,
            /// <summary>Signal out of the device.</summary>
            Output = 0x02,
        }

        /// <summary>
        /// Active state of an I/O signal.
        /// </summary>
        public enum SignalPolarity
        {
            /// <summary>Active when high.</summary>
            ActiveHigh = 0x01,
            /// <summary>Active when low.</summary>
            ActiveLow = 0x02,
        }
    }
}
