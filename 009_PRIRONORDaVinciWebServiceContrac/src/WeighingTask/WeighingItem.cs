using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// Represents a weighing item of the task protocol, containing the most important data of a weighing result.
    /// </summary>
    [XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("Represents a weighing item of the task protocol, containing the most important data of a weighing result.")]
    public class WeighingItem
    {
        /// <summary>
        /// Gets or sets the result state.
        /// </summary>
        /// <value>The result state.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The state of the result.")]
        public ResultState ResultState { get; set; }

        /// <summary>
        /// Gets or sets the task ids.
        /// </summary>
        /// <value>The task ids.</value>
        [MessageBodyMember(Order = 3)]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [MultilineDescription("The task IDs. The list is empty if no IDs are available.")]
        public string[] TaskIds { get; set; }


        /// <summary>
        /// Gets or sets the result ids.
        /// </summary>
        /// <value>The result ids.</value>
        [MessageBodyMember(Order = 4)]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Only used by serializer.")]
        [MultilineDescription("The result IDs. The list is empty if no IDs are available.")]
        public string[] ResultIds { get; set; }

        /// <summary>
        /// Gets or sets the weight sample.
        /// </summary>
        /// <value>The weight sample.</value>
        [MessageBodyMember(Order = 5)]
        [MultilineDescription("The weight sample.")]
        public WeightSample WeightSample { get; set; }

        /// <summary>
        /// Gets or sets the alibi id. The value is null if there is no id set on the balance.
        /// </summary>
        /// <value>The alibi id.</value>
        [MessageBodyMember(Order = 6)]
        [MultilineDescription("The alibi ID or 'null', if not available.")]
        public int? AlibiId { get; set; }
    }
}
