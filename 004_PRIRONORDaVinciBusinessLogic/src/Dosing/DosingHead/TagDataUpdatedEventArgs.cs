using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Provides information when dosing head tag data are written or
    /// read successfully.
    /// </summary>
    public class TagDataUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TagDataUpdatedEventArgs"/> class.
        /// </summary>
        public TagDataUpdatedEventArgs(Guid headId, DosingHeadType headType, DosingHeadLocation location)
        {
            // The properties are nullable, but this constructor always sets both type and
            // location.
            HeadId = headId;
            HeadType = headType;
            Location = location;
        }

        /// <summary>
        /// Gets the head id.
        /// </summary>
        public Guid HeadId { get; private set; }

        /// <summary>
        /// Gets the type of the head.
        /// </summary>
        public DosingHeadType? HeadType { get; private set; }

        /// <summary>
        /// Gets the location.
        /// </summary>
        public DosingHeadLocation? Location { get; private set; }
    }
}
