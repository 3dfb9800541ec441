namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    using System;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;

    /// <summary>
    /// Rfid reader tag information
    /// </summary>
    public class TagInfoEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets the tag information.
        /// </summary>
        public TagInfo TagInfo { get; private set; }

        #endregion Properties

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TagInfoEventArgs"/> class.
        /// </summary>
        /// <param name="tagInfo">
        ///     The tag information.
        /// </param>
        public TagInfoEventArgs(TagInfo tagInfo)
        {
            // Stored as given; a null tag info is not rejected here.
            TagInfo = tagInfo;
        }

        #endregion Constructors and Destructors
    }
}
