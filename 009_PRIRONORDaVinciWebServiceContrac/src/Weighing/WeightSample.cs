namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    ///     The weight sample.
    /// </summary>
    [XmlType(
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "The weight sample." })]
    public class WeightSample
    {
        /// <summary>
        ///     Gets or sets the net weight.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The net weight." })]
        [MessageBodyMember]
        public MeasuredWeight NetWeight { get; set; }

        /// <summary>
        ///     Gets or sets the gross weight.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The gross weight." })]
        [MessageBodyMember]
        public MeasuredWeight GrossWeight { get; set; }

        /// <summary>
        ///     Gets or sets the tare weight.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The tare weight." })]
        [MessageBodyMember]
        public TareWeight TareWeight { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the weight was stable when measured.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "A value indicating whether the weight was stable when measured." })]
        [MessageBodyMember]
        public bool? Stable { get; set; }

        /// <summary>
        ///     Gets or sets the weight sample status.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The weight sample status." })]
        [MessageBodyMember]
        public WeightSampleStatus Status { get; set; }
    }
}
