using System;

namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// Class SapAcqCamIoControl
    /// </summary>
    public class SapAcqCamIoControl
    {
        /// <summary>
        /// Label stays null until set, so readers must handle a null label.
        /// </summary>
        private string m_label = null;

        private Int32 m_iConnectorInput = 0;

        private Int32 m_iNumBits = 0;

        /// <summary>
        /// Level, direction and polarity have no initializer, so each starts as its enum's zero
        /// value, even if no named member has that value.
        /// </summary>
        private SapAcquisition.SignalLevel m_Level;

        private SapAcquisition.SignalDirection m_direction;

        private SapAcquisition.SignalPolarity m_polarity;

        private Int32 m_Value = 0;

        /// <summary>
        /// SapAcqCamIoControl
        /// </summary>
        public SapAcqCamIoControl()
        { }
        /// <summary>
        /// SapAcqCamIoControl label.
        /// </summary>
        public string Label
        {
            // Any string is stored as given, including null or empty, with no check.
            set { m_label = value; }
            get { return m_label; }
        }
        /// <summary>
        /// SapAcqCamIoControl: connectorInput setter.
        /// </summary>
        public int ConnectorInput
        {
            // No range check is made, so negative or out-of-range inputs are kept as set.
            set { m_iConnectorInput = value; }
            get { return m_iConnectorInput; }
        }
        /// <summary>
        /// SapAcqCamIoControl: numBits setter.
        /// </summary>
        public int NumBits
        {
            // A bit count of zero or less is accepted, and nothing ties it to Value.
            set { m_iNumBits = value; }
            get { return m_iNumBits; }
        }
        /// <summary>
        /// SapAcqCamIoControl: Level setter.
        /// </summary>
        public SapAcquisition.SignalLevel Level
        {
            set { m_Level = value; }
            get { return m_Level; }
        }
        /// <summary>
        /// SapAcqCamIoControl: Direction ssetter.
        /// </summary>
        public SapAcquisition.SignalDirection Direction
        {
            set { m_direction = value; }
            get { return m_direction; }
        }
        /// <summary>
        /// SapAcqCamIoControl: Polarity setter.
        /// </summary>
        public SapAcquisition.SignalPolarity Polarity
        {
            set { m_polarity = value; }
            get { return m_polarity; }
        }
        /// <summary>
        /// SapAcqCamIoControl: Value setter.
        /// </summary>
        public int Value
        {
            // Value is not masked to NumBits; for example, 5 with NumBits 2 is stored as 5.
            set { m_Value = value; }
            get { return m_Value; }
        }
    };
}
