using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    /// <summary>
    /// Defines the low-level tag data layout for a specific type of tag content. A tag data layout defines how the
    /// separate parts of a tag are being read and written.
    /// </summary>
    internal interface ITagDataLayout
    {
        /// <summary>
        /// Gets the collection of data block definitions that describe the layout of an rfid tag.
        /// </summary>
        IEnumerable<DataBlockDefinition> BlockDefinitions
        {
            // The definitions are returned as an enumerable, so callers that need repeated passes
            // or a count should materialize them once rather than enumerate again.
            get;
        }
    }
}
