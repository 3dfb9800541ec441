using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    /// <summary>
    /// Defines a converter that is able to convert an object of the specified generic data type
    /// into a collection of TagDataBlocks (represented by IEnumerable[TagDataBlock]), which are
    /// used for reading and writing to tags.
    /// </summary>
    /// <typeparam name="TDataType">
    /// The data type that shall be converted into tag data blocks.
    /// </typeparam>
    public interface ITagDataConverter<TDataType> where TDataType : class
    {
        /// <summary>
        /// Converts the specified tag data blocks into a type instance of TDataType.
        /// </summary>
        /// <param name="dataBlocks">
        /// Data blocks which contain unparsed data to be converted into a type instance of TDataType.
        /// </param>
        /// <returns>
        /// A type instance of TDataType.
        /// </returns>
        TDataType Convert(IEnumerable<TagDataBlock> dataBlocks);

        /// <summary>
        /// Converts the specified type instance of TDataType into a collection of raw tag data blocks.
        /// </summary>
        /// <param name="dataType">
        /// Data to be converted into unparsed tag data blocks.
        /// </param>
        /// <returns>
        /// Collection of raw tag data blocks, each containing parts of the specified data.
        /// </returns>
        IEnumerable<TagDataBlock> ConvertBack(TDataType dataType);
    }
}
